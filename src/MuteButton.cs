/*
 * One of a pair of buttons that switch the global AudioListener volume between 0 and 1; on click
 * it hides itself and shows its partner. Start hides the button that doesn't match the current
 * volume, and a volume strictly between 0 and 1 hides both.
 */
using UnityEngine;

public class MuteButton : GameButton
{
  public bool isMuteButton;

  public GameObject partnerButton;

  protected override void Start()
  {
    base.Start();

    if ((isMuteButton && AudioListener.volume < 1f) || (!isMuteButton && AudioListener.volume > 0f))
    {
      gameObject.SetActive(false);
    }
  }

  protected override void OnClick()
  {
    base.OnClick();

    partnerButton.SetActive(true);
    gameObject.SetActive(false);

    if (isMuteButton)
    {
      AudioListener.volume = 0f;
    }
    else
    {
      AudioListener.volume = 1f;
    }
  }
}
