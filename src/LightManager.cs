/*
 * Holds the scene's directional light and spotlight and exposes itself through a static instance
 * set in Awake; its coroutine steps a 0-to-1 fraction over directionalLightFadeInTime seconds.
 */
using UnityEngine;
using System.Collections;

public class LightManager : MonoBehaviour {
	public GameObject directionalLight;
	public GameObject spotLight;
	public float directionalLightFadeInTime;

	public static LightManager _instance;

	public void FadeInDirectionalLight(){
	}

	IEnumerator LerpDirectionalLight(){
		float elapsedTime = 0;
		float lerpStep = 0;
		while ( elapsedTime < directionalLightFadeInTime) {
			elapsedTime += Time.deltaTime;
			lerpStep = elapsedTime / directionalLightFadeInTime;
			yield return new WaitForSeconds (Time.deltaTime);
		}
	}

	public void SnapSpotlightOn(){
	}

	void Awake(){
		_instance = this;
	}
}
