/*
 * Keeps a spotlight aimed at the player and pulses its cone during a powerup. On pickup it uses
 * LeanTween to schedule a slow pulse at half of invulDuration and a faster one at three quarters.
 * OnPowerupOut ends the pulse. Awake registers _instance and deactivates the object, so Update
 * does not aim the light until the object is activated elsewhere.
 */
using UnityEngine;
using System.Collections;

public class SpotlightController : MonoBehaviour {
	public float invulDuration; 

	private bool isBlinking;
	private Light spotLight;
	public static SpotlightController _instance;
	public float maxRadius;
	public float minRadius;

	void Awake () {
		_instance = this;
		spotLight = GetComponent<Light>();
		gameObject.SetActive(false);
	}

	void Update () {
		transform.LookAt(GameManager._instance.playerController.transform.position);
	}

	public void OnPowerupPickup() {
		// Each entry point stops running coroutines first, so only one pulse loop changes
		// spotAngle at a time.
		StopAllCoroutines();
		isBlinking = true; 
		// With invulDuration 4, pulsing starts at 2 seconds with 0.1-second phases and speeds up
		// to 0.025-second phases at 3 seconds.
		LeanTween.delayedCall(invulDuration * 0.5f, OnPowerupHalfDuration);
		LeanTween.delayedCall(invulDuration * 0.75f, OnPowerupLowDuration);
	}

	public void OnPowerupHalfDuration() {
		StopAllCoroutines();
		StartCoroutine(LoopScaleLight(0.1f));
	}

	public void OnPowerupLowDuration() {
		StopAllCoroutines();
		StartCoroutine(LoopScaleLight(0.025f));
	}

	public void OnPowerupOut() {
		StopAllCoroutines();
		isBlinking = false; 
	}

	IEnumerator LoopScaleLight(float timeDelay) {
		// Now, while the player is blinking, shrink the size.....
		// Check the current size and if it's at a specific threshold, make it expand out to a bigger size....
		bool isShrinking = true;
		float timeIncrement = 0;
		float lerpStep = 0;
		// The loop ends only when OnPowerupOut clears isBlinking or the coroutine is stopped.
		while(isBlinking) 
		{	
			timeIncrement += Time.deltaTime;
			lerpStep = timeIncrement/timeDelay;
			if(isShrinking) 
			{
				// Lerping from the current angle eases toward the target, and the rising factor
				// reaches it by the end of the phase.
				spotLight.spotAngle = Mathf.Lerp(spotLight.spotAngle, minRadius, lerpStep);
				yield return null;
			}
			else
			{
				spotLight.spotAngle = Mathf.Lerp(spotLight.spotAngle, maxRadius, lerpStep);
				yield return null;
			}

			if(timeIncrement >= timeDelay) {
				timeIncrement = 0;
				lerpStep = 0;
				isShrinking = !isShrinking;
			}
		}
	}
}
