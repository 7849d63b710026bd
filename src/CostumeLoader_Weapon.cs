/*
 * Swaps the built-in propObject for a weapon prefab named by costume id and parents it under
 * toParent at its CostumePropOffset.
 */
using UnityEngine;

public class CostumeLoader_Weapon : CostumeLoader 
{
	public Transform toParent;
	public GameObject propObject;

	public override void Load(string idToLoad)
	{
		LoadPrefabOntoLocation("CostumeWeapons/" + idToLoad + "Wpn");
	
		UpdateDefaultMaterials();
	}
	
	private void LoadPrefabOntoLocation( string resourceURL  )
	{
		GameObject prefabToInstantiate = Resources.Load<GameObject>(resourceURL);

		// Hidden first, so an id without a weapon resource leaves the character with no prop, only
		// a log line.
		propObject.SetActive(false);
		
		if (prefabToInstantiate == null)
		{
			Debug.Log(resourceURL + " No match");
			return;
		}
		
		GameObject instantiatedSprite = Instantiate(prefabToInstantiate, Vector3.zero, Quaternion.identity) as GameObject;
		instantiatedSprite.transform.parent = toParent;
		instantiatedSprite.transform.localScale = Vector3.one;		
		instantiatedSprite.GetComponent<CostumePropOffset>().OffsetObject();
	}
}
