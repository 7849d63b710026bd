/*
 * Attaches a face prop prefab chosen by costume id under toParent and hides the built-in
 * faceObject; the id "00" skips everything and keeps the built-in face.
 */
using UnityEngine;

public class CostumeLoader_Face : CostumeLoader 
{
	public Transform toParent;
	public GameObject faceObject;

	public override void Load(string idToLoad)
	{
		if (idToLoad == "00")
		{
			return;
		}

		LoadPrefabOntoLocation("CostumeFace/" + idToLoad + "Face");

		UpdateDefaultMaterials();
	}
	
	private void LoadPrefabOntoLocation( string resourceURL  )
	{
		GameObject prefabToInstantiate = Resources.Load<GameObject>(resourceURL);

		// Hidden before the null check, so a missing prefab leaves no face at all.
		faceObject.SetActive(false);
		
		if (prefabToInstantiate == null)
		{
			return;
		}
		
		GameObject instantiatedSprite = Instantiate(prefabToInstantiate, Vector3.zero, Quaternion.identity) as GameObject;
		instantiatedSprite.transform.parent = toParent;
		instantiatedSprite.transform.localScale = Vector3.one;		
		instantiatedSprite.GetComponent<CostumePropOffset>().OffsetObject();
	}
}
