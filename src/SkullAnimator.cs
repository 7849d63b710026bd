/*
 * Loops one chosen skull animation. NextAnimation cancels the skull's tweens and starts the
 * routine for loopAnimation, and each routine calls NextAnimation again when it finishes, so the
 * animation repeats until loopAnimation is None. Shaking and Laughing are chains of short tweens
 * whose completion callback runs the next step, counting phases in fields. Spinning is a single
 * value tween, and rotation tweens write the z angle through SetRotation.
 */
using UnityEngine;

public class SkullAnimator : MonoBehaviour {
	
	public enum SkullAnimation{
		None,
		Shaking,
		Spinning,
		Laughing
	}

	public SkullAnimation loopAnimation;

	public bool animateOnStart = true;
	public float zRotationRange = 20;

	[Header("Spinning Animation")]
	public float spinDuration = 4;
	public int maxNumRotations = 2;

	[Header("Shaking Animation")]
	public float shakeAngle = 35;
	public int minShakeCycles = 6;
	public int maxShakeCycles = 12;
	public float shakeDuration = .5f;

	public GameObject jaw;
	[Header("Laughing Animation")]
	public Transform jawPt1;
	public Transform jawPt2;
	public int laughCyclesMin = 5;
	public int laughCyclesMax = 10;
	public float halfAnimationDuration = .075f;

	private Vector3 jawDefaultPosition;
	private int shakeCycles = 0;
	private int shakePhase = 0;
	private int laughCycles = 0;
	private int laughingPhase = 0;

	// Use this for initialization
	void Start () {
		// Stores the jaw's rest position so laughing can put it back; jaw must be assigned.
		jawDefaultPosition = jaw.transform.localPosition;
		if(animateOnStart){
			StartAnimation();
		}
	}

	public void StartAnimation(){
		NextAnimation();
	}

	void NextAnimation(){
		LeanTween.cancel(gameObject);

		switch(loopAnimation){
			case SkullAnimation.None:
				// Idle
				break;

			case SkullAnimation.Shaking:
				Shake();
				break;

			case SkullAnimation.Spinning:
				Spin();
				break;

			case SkullAnimation.Laughing:
				Laugh();
				break;
		}
	}

	void Spin(){
		// The int overload excludes its max, so this picks 1 to maxNumRotations turns, which with
		// the defaults means 1 or 2 turns over 4 or 8 seconds.
		int numRotations = Random.Range(1, maxNumRotations + 1);
		float totalDuration = spinDuration * numRotations;
		float startAngle = MathfExtensions.GetMinimumAngle(transform.eulerAngles.z);
		// Ends on a whole number of turns plus a tilt within ±zRotationRange.
		float endAngle = Random.Range(-zRotationRange, zRotationRange) + numRotations * 360;
		LeanTween.value(gameObject, startAngle, endAngle, totalDuration).setEase(LeanTweenType.easeInOutElastic).setOnUpdate(SetRotation).setOnComplete(NextAnimation);
	}

	void Shake(){
		// The max is excluded, so the defaults give 6 to 11 cycles of two swings each.
		shakeCycles = Random.Range(minShakeCycles, maxShakeCycles);
		shakePhase = 0;
		NextShakeAnimation();
	}

	void NextShakeAnimation(){
		if(shakePhase != 0){
			LeanTween.cancel(gameObject);
			// After shakeCycles * 2 swings, which is 12 for 6 cycles, the shake ends and
			// NextAnimation restarts the loop.
			if(shakePhase >= shakeCycles * 2){
				float startAngle = MathfExtensions.GetMinimumAngle(transform.eulerAngles.z);
				LeanTween.value(gameObject, startAngle, Random.Range(-zRotationRange, zRotationRange), shakeDuration).setEase(LeanTweenType.easeInOutQuad).setOnUpdate(SetRotation).setOnComplete(NextShakeAnimation);

				NextAnimation();
				return;
			}
		}
		LTDescr desc;
		float sAngle = MathfExtensions.GetMinimumAngle(transform.eulerAngles.z);
		// Even phases swing to +shakeAngle and odd phases to -shakeAngle, each starting from the
		// current angle.
		if(shakePhase % 2 == 0){
			desc = LeanTween.value(gameObject, sAngle, shakeAngle, shakeDuration).setEase(LeanTweenType.easeInOutQuad);
		}else{
			desc = LeanTween.value(gameObject, sAngle, -shakeAngle, shakeDuration).setEase(LeanTweenType.easeInOutQuad);
		}
		desc.setOnUpdate(SetRotation);
		desc.setOnComplete(NextShakeAnimation);
		shakePhase ++;
	}

	void Laugh(){
		laughCycles = Random.Range(laughCyclesMin, laughCyclesMax);
		laughingPhase = 0;
		NextLaughAnimation();
	}

	void NextLaughAnimation(){
		if(laughingPhase != 0){
			LeanTween.cancel(jaw);
			// Each cycle is a move to jawPt2 and back to jawPt1, and once all cycles are done the
			// jaw snaps to its rest position.
			if(laughingPhase >= laughCycles * 2){
				jaw.transform.localPosition = jawDefaultPosition;
				NextAnimation();
				return;
			}
		}
		LTDescr desc;
		if(laughingPhase % 2 == 0){
			desc = LeanTween.moveLocal(jaw, jawPt2.localPosition, halfAnimationDuration).setEase(LeanTweenType.easeOutQuint);
		}else{
			desc = LeanTween.moveLocal(jaw, jawPt1.localPosition, halfAnimationDuration).setEase(LeanTweenType.easeOutQuint);
		}
		desc.setOnComplete(NextLaughAnimation);
		laughingPhase ++;
	}

	void SetRotation(float f){
		Vector3 temp = transform.eulerAngles;
		temp.z = f;
		transform.eulerAngles = temp;
	}
}
