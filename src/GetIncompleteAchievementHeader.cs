/*
 * Puts a random line from OnScoreStrings.incompleteAchievement into the text field on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetIncompleteAchievementHeader : MonoBehaviour {
	public Text text;
	// Use this for initialization
	void Start () {
		// Integer Range excludes its maximum, so the index stays in bounds.
		int currentIndex = Random.Range(0, OnScoreStrings.incompleteAchievement.Length);
		text.text = OnScoreStrings.incompleteAchievement[currentIndex];
	}
}
