/*
 * Shows a smoke trail behind a moving bull. The particle system is stopped at Start, played when
 * the parent TileSlider reports movement, and cleared and stopped when the bull is placed back at
 * its start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class BullSmokeTrail : MonoBehaviour
{

    private TileSlider _tileSlider;
    private ParticleSystem _particleSystem;

    private void Start()
    {
        // Only the direct parent is searched, so this object must be an immediate child of the
        // slider.
        _tileSlider = transform.parent.gameObject.GetComponent<TileSlider>();
        if (_tileSlider == null)
        {
            Debug.LogError("_tileSlider should not be null!");
        }

        _particleSystem = this.gameObject.GetComponent<ParticleSystem>();
        _particleSystem.Stop();

        SetupListeners();
    }

    private void SetupListeners()
    {
        _tileSlider.onPlacedAtStartingPosition += OnPlacedAtStartingPosition;
        _tileSlider.onStartedMoving += OnStartedMoving;
    }

    private void OnPlacedAtStartingPosition()
    {
        // Passing true also clears child particle systems, so no smoke from the last run remains
        // at the new start.
        _particleSystem.Clear(true);
        _particleSystem.Stop();
    }

    private void OnStartedMoving()
    {
        _particleSystem.Play();
    }
}
