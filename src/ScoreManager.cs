using UnityEngine;

[RequireComponent(typeof(UIManager))] // score manager should reference UI manager. Not sure if doing this here is the best way to do that but whatsa compiler gotta do, amirite
public class ScoreManager : MonoBehaviour 
{
	private const int MAX_COMBO_COUNT = 3;
	private const float DELAY_BEFORE_RESETTING_COMBO = 1.0f;
	public ScorePopper scorePopper;

	private int _comboCount;
	public int comboCount { get { return _comboCount; } }

	private AudioManager _audioManager; 

	/// <summary>
	/// Resets the shared score to zero, so call it before the first IncreaseScore of a run.
	/// </summary>
	public void Initialize(AudioManager audioManager) {
		_audioManager = audioManager;
		Registry.currentScore = 0;
	}

	/// <summary>
	/// Does nothing once the game is over. Otherwise it adds to Registry.currentScore and refreshes
	/// the score label, popup and bubble.
	/// </summary>
	public void IncreaseScore(int amount, ScoreType scoreType) {
		if(GameManager._instance.isGameOver == true) { Debug.Log("NOPE CANT ADD SCORE KEK"); return; }

		int currentHighScore = PlayerPrefs.GetInt("HIGH_SCORE", 0);

		UIManager uiManager = gameObject.GetComponent<UIManager>();
		Registry.currentScore += amount;
		uiManager.p1_score.SetScore(Registry.currentScore);
		uiManager.p1_score.GetComponent<TextPopper>().PopText();
		uiManager.addScoreLabel.OnScoreIncrease(amount, scoreType);
		uiManager.AnimateAddScoreWindow();
		scorePopper.ShowScoreBubble(amount);
		Nemesis.addScoreDelta(amount);
	}

	/// <summary>
	/// The combo caps at 3 and drops to 0 one second after the last increase. For example, hits 0.5
	/// s apart keep it alive until 1 s after the final one.
	/// </summary>
	public void IncreaseCombo() {
		CancelInvoke("ResetCombo"); // cancel it before resetting to clear the current timer. If not. It'll start counting from the last time the combo got increased
		_comboCount++;
		if(_comboCount > MAX_COMBO_COUNT) _comboCount = MAX_COMBO_COUNT;
		Invoke("ResetCombo", DELAY_BEFORE_RESETTING_COMBO);
	}
	
	void ResetCombo() {
		_comboCount = 0;
		CancelInvoke("ResetCombo");
	}
}
