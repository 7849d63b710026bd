/*
 * Pops a UI element by scaling it from zero to full size on entrance and back to zero on exit,
 * reporting completion through OnCompleteAnimation. When a start-next percentage is positive, a
 * parallel 0-to-1 value tween with the same ease calls OnCompleteAnimation early, once its
 * progress passes that fraction, so the next animation can overlap this one. Otherwise completion
 * fires when the scale tween ends.
 */
using UnityEngine;

public class UIPopper : UIAnimator
{
  private bool hasCalledCompleteAnimation;

  public bool animateOnStart = true;

  [Header("Entrance Animation")]
  public LeanTweenType easeType = LeanTweenType.linear;
  public float animationDuration = 0.5f;
  public float startNextAnimationPercentage = -1f;

  [Header("Exit Animation")]
  public bool useEntranceVariables = true;
  public LeanTweenType exitEaseType = LeanTweenType.linear;
  public float exitAnimationDuration = 0.5f;
  public float startNextExitAnimationPercentage = -1f;

  void Start()
  {
    // Starts hidden; without animateOnStart it stays at scale zero until EntranceAnimation is
    // called.
    transform.localScale = Vector3.zero;

    if (animateOnStart)
    {
      EntranceAnimation();
    }
  }

  public override void EntranceAnimation()
  {
    LTDescr tween = LeanTween.scale(gameObject, Vector3.one, animationDuration)
      .setEase(easeType);

    // For example, 0.6 with a 0.5 s linear tween triggers completion after about 0.3 s. The scale
    // tween then runs on to its end without a completion call.
    if (startNextAnimationPercentage > 0f)
    {
      LeanTween.value(gameObject, 0f, 1f, animationDuration)
        .setEase(easeType)
        .setOnUpdate(OnUpdate);
    }
    else
    {
      tween.setOnComplete(OnCompleteAnimation);
    }
  }

  public override void ExitAnimation()
  {
    // Reuses the entrance ease, duration and start-next percentage.
    if (useEntranceVariables)
    {
      LTDescr tween = LeanTween.scale(gameObject, Vector3.zero, animationDuration)
        .setEase(easeType);

      if (startNextAnimationPercentage > 0f)
      {
        LeanTween.value(gameObject, 0f, 1f, animationDuration)
          .setEase(easeType)
          .setOnUpdate(OnUpdate);
      }
      else
      {
        tween.setOnComplete(OnCompleteAnimation);
      }
    }
    else
    {
      LTDescr tween = LeanTween.scale(gameObject, Vector3.zero, exitAnimationDuration)
        .setEase(exitEaseType);

      if (startNextExitAnimationPercentage > 0f)
      {
        LeanTween.value(gameObject, 0f, 1f, exitAnimationDuration)
          .setEase(exitEaseType)
          .setOnUpdate(OnUpdate);
      }
      else
      {
        tween.setOnComplete(OnCompleteAnimation);
      }
    }
  }
  
  private void OnUpdate(float f)
  {
    // Progress is the eased value, so the trigger point follows the curve. The flag is set after
    // the first early trigger and not cleared here, so this early call happens at most once per
    // instance.
    if (!hasCalledCompleteAnimation && f > startNextAnimationPercentage)
    {
      OnCompleteAnimation();
      hasCalledCompleteAnimation = true;
    }
  }
}
