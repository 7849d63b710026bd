/*
 * Replaces the built-in hatObject with a hat prefab chosen by costume id, parented under toParent
 * at its CostumePropOffset.
 */
using UnityEngine;

public class CostumeLoader_Hat : CostumeLoader 
{
	public Transform toParent;
	public GameObject hatObject;
	
	public override void Load(string idToLoad)
	{
		LoadPrefabOntoLocation("CostumeHats/" + idToLoad + "Hat");

		UpdateDefaultMaterials();
	}
	
	private void LoadPrefabOntoLocation( string resourceURL  )
	{
		GameObject prefabToInstantiate = Resources.Load<GameObject>(resourceURL);
		
		// Hidden whether or not a prefab exists, so an id without a hat resource shows no hat.
		hatObject.SetActive(false);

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
