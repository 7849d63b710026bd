/*
 * A popup reached through the static _instance set in Awake; ShowPopup sets both texts, then
 * triggers the attached TextPopper.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementTrackerPopup : MonoBehaviour {

	public Text titleText;
	public Text countText;

	public static AchievementTrackerPopup _instance;

	void Awake(){
		_instance = this;
	}

	public void ShowPopup(string title, string count){
		titleText.text = title;
		countText.text = count;
		GetComponent<TextPopper>().PopText();
	}
}
