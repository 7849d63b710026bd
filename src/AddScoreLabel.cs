/*
 * Shows a short score popup: OnScoreIncrease picks a random phrase for the score type, appends the
 * amount, pops the label and its background in, and hides both one second later.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class AddScoreLabel : MonoBehaviour
{
    public GameObject bgWindow;

    private const float FADE_SPEED = 1.0f;
    private const float FADE_IN_OUT_DURATION = 0.5f;
    private const float TEXT_STAY_DURATION = 0.5f;

    #region UnityCallbacks
    /// <summary>
    /// Both start hidden and only appear through OnScoreIncrease.
    /// </summary>
    void Start()
    {
        bgWindow.SetActive(false);
        this.gameObject.SetActive(false);
    }
    #endregion

    #region Public Functions
    public void OnScoreIncrease(int increaseAmount, ScoreType scoreType)
    {
        UpdateTextValue(increaseAmount, scoreType);
        PlayEnterAnimation();
    }
    #endregion

    #region Private Functions
    private void UpdateTextValue(int increaseAmount, ScoreType scoreType)
    {
        Text text = this.gameObject.GetComponent<Text>();
        
        // Only these three types replace the text; any other type keeps whatever the label showed
        // before.
        if(scoreType == ScoreType.NEAR_MISS) {
            text.text = OnScoreStrings.onDodgeBull[Random.Range(0, OnScoreStrings.onDodgeBull.Length)];
        }

        if(scoreType == ScoreType.ROSE_PICKUP) {
            text.text = OnScoreStrings.onGetRose[Random.Range(0, OnScoreStrings.onGetRose.Length)];
        }

        if(scoreType == ScoreType.BULL_KILL) {
            text.text = OnScoreStrings.onKillBull[Random.Range(0, OnScoreStrings.onKillBull.Length)];
        }

        // For example, an amount of 10 adds "+10" directly after the chosen phrase.
        text.text = text.text + "+" + increaseAmount;

    }

    private void PlayEnterAnimation()
    {
        this.gameObject.SetActive(true);
        bgWindow.SetActive(true);
        bgWindow.GetComponent<TextPopper>().PopText();
        this.GetComponent<TextPopper>().PopText();
        // Cancelling the pending hide means a second score inside the window restarts the full 0.5
        // + 0.5 = 1 second display instead of being cut short.
        CancelInvoke();
        Invoke("PlayHideAnimation", FADE_IN_OUT_DURATION + TEXT_STAY_DURATION);        
    }

    private void PlayHideAnimation()
    {
        bgWindow.SetActive(false);
        this.gameObject.SetActive(false);
    }
    #endregion
}
