/*
 * Adds an extension that sets the layer of a GameObject and, by recursion, of every descendant.
 */
using UnityEngine; 

public static class GameObjectExtensions {
	public static void SetLayerRecursively(this GameObject obj, int layer)
	{
   	obj.layer = layer;
 
   	foreach (Transform child in obj.transform)
   	{
      SetLayerRecursively(child.gameObject, layer);
   	}
	}
}
