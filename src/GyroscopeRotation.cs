/*
 * On devices that report a gyroscope, tilts the object between two reference rotations according
 * to the device's sideways acceleration.
 */
using UnityEngine;

public class GyroscopeRotation : MonoBehaviour {
	public float smoothnessFilter;
	public Transform minRotTransform;
	public Transform maxRotTranform;

	private Quaternion minRot;
	private Quaternion maxRot;
	private Quaternion midRot;
	private float accelLerp;
	// Use this for initialization
	void Start () {
		midRot = transform.rotation;
		minRot = minRotTransform.rotation;
		maxRot = maxRotTranform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if(SystemInfo.supportsGyroscope)
		{
			// The smoothed reading leans toward maxRot when positive and toward minRot when
			// negative, and 0 gives the starting rotation. Quaternion.Lerp clamps its factor, so
			// readings beyond 1 hold the end rotation.
			accelLerp = Mathf.Lerp(accelLerp, Input.acceleration.x, smoothnessFilter * Time.deltaTime);
			if(accelLerp > 0)
			{
				transform.rotation = Quaternion.Lerp(midRot, maxRot, accelLerp);
			}
			else
			{
				transform.rotation = Quaternion.Lerp(midRot, minRot, Mathf.Abs(accelLerp));
			}
		}
	}
}
