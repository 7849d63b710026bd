/*
 * Shakes the object horizontally around the position it had when Trigger was called. Each frame
 * the strength is multiplied by shakeDecayRate until it drops below 0.25 and is zeroed. A
 * transitioning CameraManager on the object blocks new triggers and zeroes a running shake.
 */
using UnityEngine;

public class ObjectShaker : MonoBehaviour {
	private Vector3 originalPosition;
	public float shakeIntensity; 
	public float shakeDecayRate;
	private bool isTriggered;

	private void UpdateShake() { 
		if(GetComponent<CameraManager>() != null && GetComponent<CameraManager>().isTransitioning) {
			shakeIntensity = 0;
			return;
		}
		
		Vector3 calculatedShakePosition = originalPosition;
		if(shakeIntensity > 0)
		{
			Vector3 nextPosition = Random.insideUnitSphere * shakeIntensity;
			nextPosition.y = 0;
			calculatedShakePosition = originalPosition + nextPosition;
			// With decay 0.9 and a starting intensity of 1, the strength goes 0.9, 0.81 and so on,
			// and is zeroed after 14 frames.
			shakeIntensity *= shakeDecayRate;
		}
		// Once the intensity reaches zero, the object is still set back to originalPosition every
		// frame while it stays triggered.
		transform.position = calculatedShakePosition;

		if(shakeIntensity < 0.25f) 
		{
			shakeIntensity = 0;
		}
	}

	public void StopAllShake() {
		isTriggered = false;
		shakeIntensity = 0;
	}

	public void Trigger(float shakeIntensity) {
		if(GetComponent<CameraManager>() != null && GetComponent<CameraManager>().isTransitioning) {
			return;
		}
		originalPosition = transform.position;
		gameObject.SetActive(true);
		isTriggered = true;
		this.shakeIntensity = shakeIntensity;
	}

	/// <summary>
	/// Moves the rest position that a triggered shaker keeps snapping back to.
	/// </summary>
	public void ForceSetOriginalPosition(Vector3 position) {
		originalPosition = position;
	}

	void Update() {
		if(isTriggered) {
			UpdateShake();
		}
	}
}
