/*
 * Holds references to the score, name and round-timer UI elements. It offers setters for the
 * player names, the second player's score and the timer fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	public Image roundTimer;
	public AddScoreLabel addScoreLabel;
	public GameObject addScoreWindow;
	public ScoreLabel p1_score;
	public ScoreLabel p2_score;
	public Text p1_Name;
	public Text p2_Name;

	public void SetPlayerNames(string p1Name, string p2Name) {
		p1_Name.text = p1Name;
		p2_Name.text = p2Name;
	}

	public void UpdateP2Score(int score) {
		p2_score.SetScore(score);
	}

	/// <summary>
	/// fillAmount is clamped to 0 to 1, so pass a fraction such as 0.5 rather than 50.
	/// </summary>
	public void UpdateRoundTimer(float percentage) {
		roundTimer.fillAmount = percentage; 
	}

	public void AnimateAddScoreWindow() {
	}
}
