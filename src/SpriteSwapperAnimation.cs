/*
 * Shows the sprites on this object's Image in order, wrapping back to the first, and holds each
 * for a random time between minSwapDuration and maxSwapDuration seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpriteSwapperAnimation : MonoBehaviour {

	public Sprite[] sprites;
	public float minSwapDuration = 1, maxSwapDuration = 1;

	int currentIndex = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine(SwapEnumerator());
	}
	
	IEnumerator SwapEnumerator(){
		Image img = GetComponent<Image>();
		while(true){
			// Index 0 is read first, so sprites needs at least one entry.
			img.sprite = sprites[currentIndex];
			currentIndex = (currentIndex + 1) % sprites.Length;
			yield return new WaitForSeconds(Random.Range(minSwapDuration, maxSwapDuration));
		}
	}
}
