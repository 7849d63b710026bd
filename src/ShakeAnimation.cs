/*
 * Moves an object every frame along a cosine-sine path around its start position, in world space
 * or local space.
 */
using UnityEngine;

public class ShakeAnimation : MonoBehaviour {
	public Vector2 shakeDistance;
	public Vector2 timeMultipliers;
	public Vector2 shakeAmounts = new Vector2(.1f, .1f);
	public bool useWorldSpace;

	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		startPosition = useWorldSpace ? transform.position : transform.localPosition;
		// Scales each multiplier by a random factor of 1 ± shakeAmounts, so 2 becomes 1.8 to 2.2
		// with an amount of 0.1, and copies with equal settings drift out of step.
		timeMultipliers = new Vector2(timeMultipliers.x * (1 + Random.Range(-shakeAmounts.x, shakeAmounts.x)), timeMultipliers.y * (1 + Random.Range(-shakeAmounts.y, shakeAmounts.y)));
	}
	
	// Update is called once per frame
	void Update () {
		if(useWorldSpace)
			transform.position = startPosition + new Vector3(Mathf.Cos(Time.time * timeMultipliers.x) * shakeDistance.x, Mathf.Sin(Time.time * timeMultipliers.y) * shakeDistance.y);
		else
			transform.localPosition = startPosition + new Vector3(Mathf.Cos(Time.time * timeMultipliers.x) * shakeDistance.x, Mathf.Sin(Time.time * timeMultipliers.y) * shakeDistance.y);
	}
}
