/*
 * A rose pickup tinted with the current milestone color from RoseCountManager. Its particle effect
 * runs for startDuration seconds of unpaused time and is then stopped and cleared, and
 * ResetDuration restarts both. Picking it up hides the shadow, plays the rose burst, counts the
 * rose and hands it back to its spawner.
 */
using UnityEngine;

public class Rose : PickUp
{
    public float duration;
    public float startDuration;

    public ParticleSystem particleSystem;

    public Renderer roseGraphic;

    private RoseSpawner _roseSpawner;

    public void Initialize(PlayArea playArea, RoseSpawner roseSpawner)
    {
        roseGraphic.material.color = RoseCountManager._instance.currentMilestoneColor;
        _roseSpawner = roseSpawner;
        TileObject tileObject = this.gameObject.GetComponent<TileObject>();
        tileObject.Initialize(playArea);

        ResetDuration();
    }

    public void ReinitColor()
    {
        roseGraphic.material.color = RoseCountManager._instance.currentMilestoneColor;
    }

    public void ResetDuration()
    {
        duration = startDuration;

        // Stopping and clearing before Play restarts the effect from empty instead of continuing
        // an old burst.
        particleSystem.Stop();
        particleSystem.Clear();
        particleSystem.Play();
    }

    private void Update()
    {
        // Returning early freezes the countdown while the game is paused.
        if (GamePauseManager._instance.isPaused) { return; }

        if (duration > 0f)
        {
            duration -= Time.deltaTime;
        }
        else
        {
            // Runs every frame once time is up, which keeps the effect off until ResetDuration is
            // called.
            particleSystem.Stop();
            particleSystem.Clear();
        }
    }

    public override void OnPickedUp()
    {
        base.OnPickedUp();
        ParticleEmitterManager._instance.PlayRoseParticle(this.transform.position);
        RoseCountManager._instance.OnPickupRose();
        _roseSpawner.OnRoseHasBeenPickedUp(this);
    }
}
