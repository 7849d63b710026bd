/*
 * Plays one of three step clips at random through the attached AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StepSFX : MonoBehaviour {

  public AudioClip stepSFX1;
  public AudioClip stepSFX2;
  public AudioClip stepSFX3;
  AudioSource _audioSource;

  public void PlayRandomClip()
  {
    AudioClip clip = null;
    // Integer Random.Range excludes the upper bound, so 0, 1 and 2 each have a one-in-three
    // chance. PlayRandomClip needs Start to have run first, since that is where _audioSource is
    // set.
    switch(Random.Range(0, 3))
    {
      case 0:
        clip = stepSFX1;
        break;
      case 1:
        clip = stepSFX2;
        break;
      case 2:
        clip = stepSFX3;
        break;
    }
    _audioSource.PlayOneShot(clip);
  }

  // Use this for initialization
  void Start () {
	
    _audioSource = gameObject.GetComponent<AudioSource>();
  }
}
