/*
 * Spins the icon clockwise by 5 degrees each frame, and resets it upright each time it is enabled.
 */
using UnityEngine;

public class loadingIconController : MonoBehaviour {

	RectTransform rt;

	void OnEnable(){
		rt = GetComponent<RectTransform> ();
		rt.rotation = Quaternion.identity;
	}

	void Update () {
		rt.Rotate (new Vector3 (0, 0, 1), -5);
	}
}
