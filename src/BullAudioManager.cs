/*
 * Plays the bull's roar clip once, at volume scale 5, each time the TileSlider found on this
 * object or a parent reports that the bull started moving. Start checks the slider and the clip,
 * logs an error for each one that is missing, and then subscribes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BullAudioManager : MonoBehaviour
{

    public AudioClip bullRoarSFX;

    private TileSlider _tileSlider;

    private void Start()
    {
        _tileSlider = this.gameObject.GetComponentInParent<TileSlider>();
        if (_tileSlider == null)
        {
            Debug.LogError("_tileSlider should not be null!");
        }

        if (bullRoarSFX == null)
        {
            Debug.LogError("bullRoarSFX should not be null!");
        }

        SetupListeners();
    }

    private void PlayBullChargeSFX()
    {
        AudioSource source = this.gameObject.GetComponent<AudioSource>();
        source.PlayOneShot(bullRoarSFX, 5f);
    }

    private void SetupListeners()
    {
        _tileSlider.onStartedMoving += PlayBullChargeSFX;
    }
}
