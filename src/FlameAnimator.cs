/*
 * Makes a stack of flame sprites each rise from y 0 to maxYDelta and fade in and out once per
 * cycle. The start points are staggered so the stack looks continuous, and draw order is
 * recomputed every frame.
 */
using UnityEngine;

public class FlameAnimator : MonoBehaviour {
	public SpriteRenderer[] flames;
	float[] flameProgresses;
	public int orderLayer;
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
			// Walks backwards from the flame with the highest progress, so the highest flame draws
			// on top: with progresses 0.1, 0.4 and 0.7 and orderLayer 0, indices 2, 1 and 0 get
			// orders 2, 1 and 0.
			int index = (front + flameProgresses.Length - i) % flameProgresses.Length;
			flames[index].sortingOrder = orderLayer + flameProgresses.Length - 1 - i;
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
			// Alpha peaks at 1 at progress 0.5 and returns to 0 at 1, which hides the jump back to
			// y 0.
			c.a = Mathf.Lerp(0, 1, flameProgresses[i] < 0.5f ? flameProgresses[i] * 2 : 1 - (flameProgresses[i] - 0.5f) * 2);
			flames[i].color = c;
		}

		UpdateSortingLayers();
	}
}
