/*
 * Makes a light's range swell and shrink between minSize and maxSize in an endless loop. It
 * reverses direction whenever timeToChange seconds of accumulated time have passed.
 */
using UnityEngine;
using System.Collections;

public class LightHaloManip : MonoBehaviour 
{
	private Light light;
	public float maxSize;
	public float minSize;
	public float timeToChange;

	void Start () {
		light = GetComponent<Light>();
		StartCoroutine(GrowAndShrink());
	}

	IEnumerator GrowAndShrink() {
		light.range = minSize;
		bool isGrowing = true;
		float lerpTime = 0;
		while(true)
		{
			yield return new WaitForSeconds(Time.deltaTime * (Random.Range(0.25f, 1f)));
			// lerpTime grows by one deltaTime per step whatever the random wait was.
			lerpTime += Time.deltaTime;
			float lerpStep = lerpTime/timeToChange;

			float newRadius = light.range;
			if(isGrowing)
			{
				newRadius = Mathf.Lerp(minSize, maxSize, lerpStep);
			}
			else
			{
				newRadius = Mathf.Lerp(maxSize, minSize, lerpStep);
			}

			light.range = newRadius;

			// With timeToChange 2, the range reaches its target when lerpTime reaches 2, and the
			// next phase lerps the other way starting from 0.
			if(lerpTime >= timeToChange)
			{
				lerpTime = 0;
				isGrowing = !isGrowing;
			}
		}
	}
}
