/*
 * Grows an element from scale zero while its LayoutElement minWidth grows from 0 to the authored
 * value with the same ease and duration, so neighbouring elements make room in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILayoutScaler : UIAnimator {

	[Header("Entrance Animation")]
	public LeanTweenType easeType = LeanTweenType.linear;
	public float animationDuration = .5f;
	public bool animateOnStart = true;

	private float targetMinWidth;
	private LayoutElement layoutComponent;

	// Use this for initialization
	void Start () {
		layoutComponent = GetComponent<LayoutElement>();
		targetMinWidth = layoutComponent.minWidth;
		layoutComponent.minWidth = 0;

		transform.localScale = Vector3.zero;

		if(animateOnStart){
			EntranceAnimation();
		}
	}

	public override void EntranceAnimation(){
		LeanTween.scale(gameObject, Vector3.one, animationDuration).setEase(easeType).setOnComplete(OnCompleteAnimation);
		LeanTween.value(gameObject, 0, 1, animationDuration).setEase(easeType).setOnUpdate(OnUpdate);
	}

	void OnUpdate(float f){
		// With a target of 200, f = 0.5 gives a minWidth of 100.
		layoutComponent.minWidth = f * targetMinWidth;
	}
}
