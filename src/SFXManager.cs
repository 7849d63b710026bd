/*
 * Holds the scene's sound library and a single instance, through which static calls play one-shot
 * sounds or create standalone AudioPlayer objects. Awake registers the instance and makes sure an
 * AudioListener exists. Every static method goes through GetInstance, so they all need an
 * SFXManager in the scene that has run Awake. Clips are looked up by name in the clips array, and
 * new players get the current sfxMultiplier.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SFXManager : MonoBehaviour
{
  public const float BGM_CROSSFADE_DURATION = 1f;

	public AudioClip[] clips;

  private List<AudioPlayer> players;
  private AudioSource source;
  private float sfxMultiplier = 1f;
  private float bgmMultiplier;
  private AudioPlayer testSFX;
  private static SFXManager __instance;

  void Awake()
  {
    // If more than one manager exists, the most recent Awake wins.
    __instance = this;

    AudioListener listener = FindObjectOfType<AudioListener>();
    // A listener tagged DontFind is treated as absent, so this object gets its own.
    if (listener == null || listener.gameObject.tag == "DontFind")
      gameObject.AddComponent<AudioListener>();

    players = new List<AudioPlayer>();
    source = GetComponent<AudioSource>();
  }

  #region Static Functions
  public static void PlayOneShot(string clipName, float volume = 1f)
  {
    PlayOneShot(GetClip(clipName), volume);
  }

  public static void PlayOneShot(AudioClip clip, float volume = 1f)
  {
    // sfxMultiplier starts at full volume (1).
    GetInstance().source.PlayOneShot(clip, volume * GetInstance().sfxMultiplier);
  }

  public static AudioPlayer MakePlayer(string clipName)
  {
    AudioPlayer player = InstantiatePlayer();
    GetInstance().players.Add(player);
    player.SetClip(GetClip(clipName));
    player.SetVolumeMultiplier(GetInstance().sfxMultiplier);
    return player;
  }

  public static AudioPlayer MakePlayer(AudioClip clip)
  {
    AudioPlayer player = InstantiatePlayer();
    GetInstance().players.Add(player);
    player.SetClip(clip);
    player.SetVolumeMultiplier(GetInstance().sfxMultiplier);
    return player;
  }

  /// <summary>
  /// Linear search that returns the first clip with that name. On no match it logs and returns
  /// null, and a player made with that null clip then reports it from Play.
  /// </summary>
  private static AudioClip GetClip(string name)
  {
    AudioClip clip = null;
    foreach (AudioClip c in GetInstance().clips)
    {
      if (c.name == name)
      {
        clip = c;
        break;
      }
    }

    if (clip == null)
      Debug.LogError("[AudioManager] No SFX Found: " + name);

    return clip;
  }

  private static AudioPlayer InstantiatePlayer()
  {
    // The AudioSource is added first so that AudioPlayer.Awake finds it when AddComponent runs.
    GameObject temp = new GameObject();
    temp.AddComponent<AudioSource>();
    return temp.AddComponent<AudioPlayer>();
  }
  #endregion

  /// <summary>
  /// Returns null until some SFXManager has run Awake.
  /// </summary>
  public static SFXManager GetInstance()
  {
    return __instance;
  }
}
