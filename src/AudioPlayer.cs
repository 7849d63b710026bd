/*
 * Wraps one AudioSource as a playable sound with chainable setters, scheduled follow-up actions
 * and coroutine volume fades. The setters return the same instance, so calls can be chained before
 * Play, Loop or FadeIn. Play then schedules LeanTween delayed calls on this GameObject, timed to
 * the clip's length, to run the completion callback, to start the queued clip through SFXManager
 * or to destroy the object. The volume the caller asks for is kept apart from the multiplier, and
 * the source is given their product. Only one fade runs at a time, tracked through
 * currentFadeEnum, and OnDestroy cancels this object's pending tweens.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
  public const float FADE_UPDATE_INTERVAL = 0.1f;
  /// <summary>
  /// Volume before the multiplier. Fades start from it, and SetVolume and SetVolumeMultiplier
  /// multiply it into source.volume.
  /// </summary>
  private float actualVolume = 1f;

  private float volumeMultiplier = 1f;
  private bool destroyOnComplete;
  private System.Action onCompletePlayback;
  private string queuedClip;
  /// <summary>
  /// LeanTween id of the pending destroy scheduled by StopAndDestroy(float), or -1 when there is
  /// none. CancelDestroy reads it and resets it.
  /// </summary>
  private int delayedDestroyTweenID = -1;
  /// <summary>
  /// The running VolumeLerp, kept so that a new fade or StopFadeOut can stop it. VolumeLerp sets it
  /// back to null when it finishes.
  /// </summary>
  private IEnumerator currentFadeEnum;

  /// <summary>
  /// Counter shared by all players. Ids are handed out as 1, 2, 3 and so on in the order Start
  /// runs, so id reads 0 until Start has run.
  /// </summary>
  private static int nextSourceID = 1;
  public int id
  {
    get; private set;
  }

  public bool isPersist
  {
    get; private set;
  }

  public bool isPlaying
  {
    get { return source.isPlaying; }
  }

  /// <summary>
  /// 1 while fading up, -1 while fading down and 0 otherwise; set by VolumeLerp.
  /// </summary>
  public int fadingDirection
  {
    get; private set;
  }

  public AudioSource source
  {
    get; private set;
  }

  private bool isApplicationQuitting;
  
  void Awake()
  {
    source = GetComponent<AudioSource>();
  }

  void Start()
  {
    id = nextSourceID++;
    fadingDirection = 0;
  }

  #region Setup Functions
  public AudioPlayer SetClip(AudioClip clip)
  {
    source.clip = clip;
    return this;
  }

  public AudioPlayer SetOnComplete(System.Action onComplete)
  {
    onCompletePlayback = onComplete;
    return this;
  }

  public AudioPlayer SetNextClip(string clipName)
  {
    queuedClip = clipName;
    return this;
  }

  /// <summary>
  /// Stores the requested volume and writes the scaled one to the source. For example, volume 0.5
  /// with multiplier 0.8 gives source.volume 0.4.
  /// </summary>
  public AudioPlayer SetVolume(float volume)
  {
    actualVolume = volume;
    source.volume = volume * volumeMultiplier;
    return this;
  }

  public AudioPlayer SetVolumeMultiplier(float volumeMultiplier)
  {
    this.volumeMultiplier = volumeMultiplier;
    source.volume = actualVolume * volumeMultiplier;
    return this;
  }

  public AudioPlayer SetLoop(bool loop)
  {
    source.loop = loop;
    return this;
  }

  public AudioPlayer SetDestroyOnComplete(bool destroy)
  {
    destroyOnComplete = destroy;
    return this;
  }
  #endregion

  #region Playback Control
  public AudioPlayer Play()
  {
    if (source.clip == null)
    {
      Debug.LogError("Clip is null.");
      return this;
    }

    source.Play();
    
    // Each follow-up below is its own delayed call timed to one clip length, so several of them
    // fire independently at the same moment. They fire once even if the source loops.
    if (onCompletePlayback != null)
    {
      LeanTween.delayedCall(gameObject, source.clip.length, onCompletePlayback);
    }

    if (queuedClip != null)
    {
      // Hands playback over to a new player for the queued clip name, then stops and destroys this
      // one.
      LeanTween.delayedCall(gameObject, source.clip.length, () =>
      {
        SFXManager.MakePlayer(queuedClip).Play();
        StopAndDestroy();
      });
    }

    if (destroyOnComplete)
    {
      LeanTween.delayedCall(gameObject, source.clip.length, StopAndDestroy);
    }

    return this;
  }

  /// <summary>
  /// Unlike Play, this schedules no completion, queued-clip or destroy calls. A source that is
  /// already playing keeps its position and only switches looping on; a stopped one starts playing.
  /// </summary>
  public AudioPlayer Loop()
  {
    if (source.clip == null)
    {
      Debug.LogError("Clip is null.");
      return this;
    }

    if (isPlaying)
    {
      if (source.loop)
      {
        return this;
      }

      source.loop = true;
    }
    else
    {
      source.loop = true;
      source.Play();
    }

    return this;
  }

  public AudioPlayer FadeIn(float volume = 1f, float duration = 1f, bool loop = false)
  {
    if (source.clip == null)
    {
      Debug.LogError("Clip is null.");
      return this;
    }

    // Starting silent lets the fade bring the volume up from 0. A source that is already playing
    // fades from its current volume instead.
    if (!source.isPlaying)
    {
      if (loop)
      {
        SetVolume(0f).Loop();
      }
      else
      {
        SetVolume(0f).Play();
      }
    }

    // The previous fade coroutine is stopped so that two fades don't fight over the volume.
    if (currentFadeEnum != null)
      StopCoroutine(currentFadeEnum);
    StartCoroutine(currentFadeEnum = VolumeLerp(duration, volume, false, false));
    return this;
  }

  public void Persist()
  {
    isPersist = true;
    DontDestroyOnLoad(gameObject);
  }

  public void Resume()
  {
    if (source.isPlaying)
      return;

    source.UnPause();
  }

  public void Pause()
  {
    if (!source.isPlaying)
      return;

    source.Pause();
  }

  private void OnApplicationQuit()
  {
    isApplicationQuitting = true;
  }

  /// <summary>
  /// Removes the delayed calls scheduled by Play and StopAndDestroy(float) so they don't fire after
  /// the object is destroyed. The cancel is skipped while the application is quitting.
  /// </summary>
  private void OnDestroy()
  {
    if (!isApplicationQuitting)
    {
      LeanTween.cancel(gameObject);
    }
  }

  public void Stop()
  {
    if (source != null)
      source.Stop();
  }

  /// <summary>
  /// Only the delay set by StopAndDestroy(float) is tracked. Destroys scheduled by Play through
  /// SetDestroyOnComplete are not affected.
  /// </summary>
  public void CancelDestroy()
  {
    if (delayedDestroyTweenID != -1)
    {
      LeanTween.cancel(gameObject, delayedDestroyTweenID);
      delayedDestroyTweenID = -1;
    }
  }

  /// <summary>
  /// A delay of zero or less stops and destroys at once.
  /// </summary>
  public void StopAndDestroy(float delayDuration)
  {
    if (delayDuration > 0)
    {
      delayedDestroyTweenID = LeanTween.delayedCall(gameObject, delayDuration, StopAndDestroy).id;
    }
    else
    {
      StopAndDestroy();
    }
  }

  public void StopAndDestroy()
  {
    Stop();
    DestroyThis();
  }

  private void DestroyThis()
  {
    Destroy(gameObject);
  }

  /// <summary>
  /// Halts the running fade where it is, leaving the volume at its last step.
  /// </summary>
  public void StopFadeOut()
  {
    if (currentFadeEnum != null)
      StopCoroutine(currentFadeEnum);
  }

  public void FadeOut(float duration = 1f, bool destroyAfter = true, bool pauseAfter = false)
  {
    StopFadeOut();
    StartCoroutine(currentFadeEnum = VolumeLerp(duration, 0f, destroyAfter, pauseAfter));
  }

  /// <summary>
  /// Steps the volume every FADE_UPDATE_INTERVAL seconds by an equal share of the distance to the
  /// target; for example, going from 0 to 1 over 1 s takes 10 steps of 0.1. A final wait shorter
  /// than the interval covers durations that aren't a multiple of it. The closing assignment puts
  /// the volume exactly on target despite float drift. With duration 0 the loop is skipped and the
  /// volume jumps straight to the target.
  /// </summary>
  private IEnumerator VolumeLerp(float duration, float target, bool destroyAfter, bool pauseAfter)
  {
    // positive addInterv means fade in 
    float addInterval = (target - actualVolume)/(duration / FADE_UPDATE_INTERVAL);
    if (addInterval > 0)
    {
      fadingDirection = 1;
    }
    else if (addInterval < 0)
    {
      fadingDirection = -1;
    }
    else
    {
      fadingDirection = 0;
    }

    float v = actualVolume;
    
    while (duration > 0)
    {
      float waitTime = FADE_UPDATE_INTERVAL;
      if (duration < FADE_UPDATE_INTERVAL)
      {
        waitTime = duration;
      }
      yield return new WaitForSeconds(waitTime);
      duration -= waitTime;
      // v is tracked separately because SetVolume overwrites actualVolume on each step.
      v += addInterval;
      SetVolume(v);
    }
    actualVolume = target;
    source.volume = target * volumeMultiplier;

    if (destroyAfter)
    {
      DestroyThis();
    }

    if (pauseAfter)
    {
      Pause();
    }

    fadingDirection = 0;
    currentFadeEnum = null;
  }
  #endregion
}
