using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its text from startingValue up to actualValue, then raises the completion event.
/// </summary>
[RequireComponent(typeof(Text))]
public class AnimatedNumberDisplay : UIAnimator {

	public int startingValue;
	public int actualValue;
	public float countDuration = 1f;

	public override void EntranceAnimation(){
		SetValue(startingValue);
		LeanTween.value(gameObject, startingValue, actualValue, countDuration).setOnUpdate(SetValue).setOnComplete(OnCompleteAnimation);
	}

	private void SetValue(float value){
		GetComponent<Text>().text = Mathf.RoundToInt(value).ToString();
	}
}
