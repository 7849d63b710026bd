/*
 * Plays a list of child UIAnimators one at a time for the entrance and a second list for the exit,
 * then raises its own completion event so it can be nested inside another sequence. For each child
 * it subscribes to the child's completion event, starts the child, waits frame by frame until the
 * event fires, and unsubscribes before moving on.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

public class SequentialAnimator : UIAnimator {

	public bool animateOnStart = true;
	public float startDelay = .25f;
	[Header("Entrance Animation")]
	[FormerlySerializedAs("animators")]
	public List<UIAnimator> entryAnimators;

	[Header("Exit Animation")]
	public List<UIAnimator> exitAnimators;

	Coroutine coroutine;
	bool isNextAnimationReady;

	void Start(){
		if(animateOnStart){
			if(startDelay > 0){
				LeanTween.delayedCall(startDelay, EntranceAnimation);
			}else{
				EntranceAnimation();
			}
		}
	}

	public override void EntranceAnimation(){
		base.EntranceAnimation();
		coroutine = StartCoroutine(EntranceAnimationLoop());
	}
	
	IEnumerator EntranceAnimationLoop(){
		for(int i = 0; i < entryAnimators.Count; i ++){
			// The flag is reset before the child starts, so a completion raised inside
			// EntranceAnimation itself is still seen. A child that never raises its event holds
			// the sequence at this step.
			isNextAnimationReady = false;
			entryAnimators[i].EventOnCompleteAnimation += OnCompleteCurrentAnimation;

			entryAnimators[i].EntranceAnimation();
			while(!isNextAnimationReady){
				yield return null;
			}

			entryAnimators[i].EventOnCompleteAnimation -= OnCompleteCurrentAnimation;
		}

		// With an empty list, this fires in the same frame the loop starts.
		OnCompleteAnimation();
	}

	void OnCompleteCurrentAnimation(){
		isNextAnimationReady = true;
	}

	public override void ExitAnimation(){
		base.ExitAnimation();
		StartCoroutine(ExitAnimationLoop());
	}
	
	IEnumerator ExitAnimationLoop(){
		for(int i = 0; i < exitAnimators.Count; i ++){
			isNextAnimationReady = false;
			exitAnimators[i].EventOnCompleteAnimation += OnCompleteCurrentAnimation;

			exitAnimators[i].ExitAnimation();
			while(!isNextAnimationReady){
				yield return null;
			}

			exitAnimators[i].EventOnCompleteAnimation -= OnCompleteCurrentAnimation;
		}

		OnCompleteAnimation();
	}
}
