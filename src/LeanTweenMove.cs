/*
 * On Start, tweens the local position once to targetLocalPosition, which is taken relative to the
 * current position when isOffset is set and as an absolute position otherwise.
 */
using UnityEngine;

public class LeanTweenMove : MonoBehaviour {

	public Vector3 targetLocalPosition;
	public bool isOffset;
	public float duration;
	public float delay;
	public LeanTweenType ease = LeanTweenType.linear;
	public bool destroyOnComplete = true;

	[Header("Looping")]
	public int loopTimes;
	public bool pingPong;

	// Use this for initialization
	void Start () {
		LTDescr desc = LeanTween.moveLocal(gameObject, (isOffset ? transform.localPosition : Vector3.zero) + targetLocalPosition, duration).setEase(ease);
		if(delay > 0){
			desc.setDelay(delay);
		}
		if(loopTimes != 0){
			desc.setRepeat(loopTimes);
			desc.setLoopPingPong();
		}
		if(destroyOnComplete){
			// Destroy(this) removes only this component and leaves the GameObject in place.
			desc.setOnComplete(() => {Destroy(this);});
		}
	}
}
