/*
 * Animates one audience member's RectTransform with LeanTween: public methods pick a mode, and a
 * coroutine checks that mode every frame to decide whether to start the next tween. In Random and
 * Cheer modes the loop starts a tween only while isLeanTweening is false, and completion callbacks
 * clear that flag so a later pass starts another one. StandUp, SitDown and MoveBack cancel this
 * object's tweens and run their own one-off moves, and the loop starts nothing in their modes.
 */
using UnityEngine;
using System.Collections;

public class AudienceAnimator : MonoBehaviour {

	public const float JIGGLE_AMOUNT = 0.1f;

	public enum AudienceAnimationType{
		Random,
		Cheer,
		StandLaugh,
		SitDown,
		MoveBack,
		None
	}

	public AudienceAnimationType animationType {get; protected set;}
	public bool startAnimation = true;

	[Header("Random Movement")]
	public Vector2 maxMovement = new Vector2(14, 20);
	public float minInterval = 8;
	public float maxInterval = 20;

	[Header("Cheer Animation")]
	public float maxCheerMovement = 20;

	[Header("Stand Animation")]
	public float standDeltaY = 150;
	public float standDuration = 1;

	/// <summary>
	/// Set when the loop starts a tween and cleared by OnCompleteTween or by a mode switch, so the
	/// loop never stacks tweens.
	/// </summary>
	private bool isLeanTweening;
	/// <summary>
	/// When true, the next tween the loop starts gets a random start delay, so members switched
	/// into the same mode at once begin out of step.
	/// </summary>
	private bool willDelay;
	private RectTransform rectTransform;
	private Vector2 startAnchoredPosition;

	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform>();
		startAnchoredPosition = rectTransform.anchoredPosition;
		StartCoroutine(AnimationLoop());

		if(startAnimation){
			RandomizedMovement();
		}else{
			animationType = AudienceAnimationType.None;
		}
	}
	
	IEnumerator AnimationLoop(){
		// Waits one frame so the mode chosen at the end of Start is in place before the first
		// pass.
		yield return null;
		while(true){
			switch(animationType){
				case AudienceAnimationType.Random:
					if(!isLeanTweening){
						Vector3 newPosition = new Vector3(startAnchoredPosition.x + Random.Range(-maxMovement.x, maxMovement.x), 
							startAnchoredPosition.y + Random.Range(-maxMovement.y, maxMovement.y), 0);

						// Speed is fixed at 28 units per second, so a 14-unit move takes 0.5 s.
						float duration = Vector3.Distance(rectTransform.anchoredPosition3D, newPosition) / 28;
						LTDescr md = LeanTween.move(rectTransform, newPosition, duration);

						// The flag clears only after the move plus an idle pause of minInterval to
						// maxInterval seconds, which spaces out the wanders.
						LTDescr dd = LeanTween.delayedCall(gameObject, duration + Random.Range(minInterval, maxInterval), OnCompleteTween);

						if(willDelay){
							float delay = Random.Range(0, minInterval);
							md.setDelay(delay);
							dd.setDelay(delay);
						}

						isLeanTweening = true;
						willDelay = false;
					}
					break;
				case AudienceAnimationType.Cheer:

					if(!isLeanTweening){
						Vector3 newPosition = rectTransform.anchoredPosition + (Vector2)(Vector3.up * maxCheerMovement * GetRandomJiggle());

						// The int Random.Range(1, 3) returns 1 or 2, so the bounce loops 2 or 4
						// times, and with ping-pong an even count ends back at the starting point.
						LTDescr md = LeanTween.move(rectTransform, newPosition, 0.15f * GetRandomJiggle()).setLoopCount(2 *Random.Range(1, 3)).setLoopPingPong().setOnComplete(OnCompleteTween);

						if(willDelay){
							float delay = Random.Range(0, 1f);
							md.setDelay(delay);
						}

						isLeanTweening = true;
						willDelay = false;
					}
					break;
				case AudienceAnimationType.StandLaugh:
					// Starts no tweens here, because StandUp and SitDown drive the motion
					// themselves.
					break;
			}

			yield return null;
		}
	}

	void OnCompleteTween(){
		isLeanTweening = false;
	}

	public void RandomizedMovement(){
		animationType = AudienceAnimationType.Random;
		willDelay = true;
	}

	public void Cheer(){
		animationType = AudienceAnimationType.Cheer;

		// Cancelling drops any pending delayed call from Random mode, which would otherwise clear
		// isLeanTweening partway through a cheer.
		LeanTween.cancel(gameObject);
		isLeanTweening = false;
		willDelay = true;
	}

	public void StandUp(){
		animationType = AudienceAnimationType.StandLaugh;
		
		LeanTween.cancel(gameObject);
		isLeanTweening = false;
		willDelay = false;

		// The cheer that follows bounces around this raised point, because Cheer moves from the
		// current position.
		Vector3 newPosition = rectTransform.anchoredPosition + (Vector2)(Vector3.up * standDeltaY);
		LeanTween.move(rectTransform, newPosition, standDuration);
		LeanTween.delayedCall(gameObject, standDuration, Cheer);
	}

	public void SitDown(){
		animationType = AudienceAnimationType.StandLaugh;

		LeanTween.cancel(gameObject);
		isLeanTweening = false;
		willDelay = false;

		LeanTween.move(rectTransform, startAnchoredPosition, standDuration).setEase(LeanTweenType.linear).setOnComplete(OnCompleteTween).setDelay(1);

	}

	public void MoveBack(){
		animationType = AudienceAnimationType.MoveBack;

		LeanTween.cancel(gameObject);
		isLeanTweening = false;
		willDelay = false;

		LeanTween.move(rectTransform, rectTransform.anchoredPosition3D + Vector3.down * 60, .3f).setEase(LeanTweenType.easeOutCubic);
	}

	float GetRandomJiggle(){
		// With JIGGLE_AMOUNT at 0.1, this returns a factor between 0.9 and 1.1.
		return Random.Range(1f - JIGGLE_AMOUNT, 1f + JIGGLE_AMOUNT);
	}
}
