/*
 * On Start, snaps the scale to startScale and then tweens it to targetScale, so the tween always
 * begins from startScale whatever scale the object was authored with.
 */
using UnityEngine;

public class LeanTweenScale : MonoBehaviour {

	public Vector3 startScale;
	public Vector3 targetScale;
	public float duration;
	public float delay;
	public LeanTweenType ease = LeanTweenType.linear;

	[Header("Looping")]
	public int loopTimes;
	public bool pingPong;

	// Use this for initialization
	void Start () {
		transform.localScale = startScale;
		LTDescr desc = LeanTween.scale(gameObject, targetScale, duration).setEase(ease);
		if(delay > 0){
			desc.setDelay(delay);
		}
		if(loopTimes != 0){
			desc.setRepeat(loopTimes);
			desc.setLoopPingPong();
		}
	}
}
