/*
 * After an initial delay, moves the object back and forth forever between its starting local
 * position and targetLocalPosition, holding for sustainTime at the target and waitTime at the
 * start. Each leg sets isAnimating, starts a tween whose completion clears it, and checks it every
 * frame before the pause.
 */
using UnityEngine;
using System.Collections;

public class TweenMoveLooped : MonoBehaviour {

	public Vector3 targetLocalPosition;
	public float duration;
	public float delay;
	public float sustainTime;
	public float waitTime;
	public LeanTweenType ease = LeanTweenType.linear;

	private Vector3 startingLocalPosition;
	private bool isAnimating;

	// Use this for initialization
	void Start () {
		startingLocalPosition = transform.localPosition;
		StartCoroutine(MoveLoop());
	}
	
	IEnumerator MoveLoop(){
		yield return new WaitForSeconds(delay);
		while(true){
			isAnimating = true;
			LeanTween.moveLocal(gameObject, targetLocalPosition, duration).setEase(ease).setOnComplete(OnCompleteAnimation);
			while(isAnimating){
				yield return null;
			}
			yield return new WaitForSeconds(sustainTime);

			isAnimating = true;
			LeanTween.moveLocal(gameObject, startingLocalPosition, duration).setEase(ease).setOnComplete(OnCompleteAnimation);
			while(isAnimating){
				yield return null;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}

	void OnCompleteAnimation(){
		isAnimating = false;
	}
}
