/*
 * Base class for UI animations; subclasses override the two methods and signal they have finished
 * by calling OnCompleteAnimation.
 */
using UnityEngine;

public class UIAnimator : MonoBehaviour {

	public event System.Action EventOnCompleteAnimation = () => {};

	public virtual void EntranceAnimation(){}

	protected void OnCompleteAnimation(){
		EventOnCompleteAnimation();
	}

	public virtual void ExitAnimation(){}
}
