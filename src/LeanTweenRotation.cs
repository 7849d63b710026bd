/*
 * On Start, tweens the z rotation once. With isOffset set it turns by targetRotation degrees about
 * the local forward axis; otherwise it rotates to targetRotation as an absolute z angle.
 */
using UnityEngine;

public class LeanTweenRotation : MonoBehaviour {

	public float targetRotation;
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
		Vector3 originalLocalRot = transform.localEulerAngles;

		LTDescr desc;
		if(isOffset){
			desc = LeanTween.rotateAroundLocal(gameObject, Vector3.forward, targetRotation, duration);
		}else{
			desc = LeanTween.rotateZ(gameObject, targetRotation, duration);
		}
		desc.setEase(ease);
		if(delay > 0){
			desc.setDelay(delay);
		}
		if(loopTimes != 0){
			// Any nonzero loopTimes makes the rotation both repeat and ping-pong.
			desc.setRepeat(loopTimes);
			desc.setLoopPingPong();
		}
		if(destroyOnComplete){
			desc.setOnComplete(() => {Destroy(this);});
		}
	}
}
