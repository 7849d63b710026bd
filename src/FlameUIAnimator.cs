/*
 * Moves each UI Image up from y 0 to maxYDelta and fades it in and out once per cycle. Start
 * points are spread evenly so the flames overlap, and draw order comes from sibling index.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameUIAnimator : MonoBehaviour {

	public Image[] flames;
	float[] flameProgresses;
	public float cycleDuration;
	public float maxYDelta;
	float progress;

	// Use this for initialization
	void Start () {
		flameProgresses = new float[flames.Length];
		for(int i = 0; i < flameProgresses.Length; i ++){
			flameProgresses[i] = 1f / flames.Length * i;
		}
		UpdateSortingLayers();
	}

	void UpdateSortingLayers(){
		int front = 0;

		for(int i = 1; i < flameProgresses.Length; i ++){
			if(flameProgresses[i] > flameProgresses[front])
				front = i;
		}


		for(int i = 0; i < flameProgresses.Length; i ++){
			// Starts just after the flame with the highest progress and assigns siblings from 0
			// upward, so that flame comes last and draws on top: with progresses 0.1, 0.4 and 0.7,
			// indices 0, 1 and 2 get siblings 0, 1 and 2.
			int index = (front + 1 + i) % flameProgresses.Length;
			flames[index].rectTransform.SetSiblingIndex(i);
		}
	}

	void Update () {
		float delta = Time.deltaTime / cycleDuration;

		for(int i = 0; i < flameProgresses.Length; i ++){
			flameProgresses[i] += delta;
			flameProgresses[i] = flameProgresses[i] % 1;
		}

		for(int i = 0; i < flameProgresses.Length; i ++){
			flames[i].transform.localPosition = new Vector3(flames[i].transform.localPosition.x, 0, flames[i].transform.localPosition.z) + Vector3.up * Mathf.Lerp(0, maxYDelta, flameProgresses[i]);
		}

		for(int i = 0; i < flameProgresses.Length; i ++){
			Color c = flames[i].color;
			c.a = Mathf.Lerp(0, 1, flameProgresses[i] < 0.5f ? flameProgresses[i] * 2 : 1 - (flameProgresses[i] - 0.5f) * 2);
			flames[i].color = c;
		}

		UpdateSortingLayers();
	}
}
