/*
 * A pickup that, when collected, hides its shadow, plays its sound, tells its spawner and
 * deactivates itself.
 */
using UnityEngine;

public class PowerUp : PickUp
{
    private PowerUpSpawner _powerUpSpawner;

    public void Initialize(PowerUpSpawner powerUpSpawner)
    {
        _powerUpSpawner = powerUpSpawner;
    }

    public override void OnPickedUp()
    {
        base.OnPickedUp();

        this.PlayPickupEffect();
        _powerUpSpawner.OnPickedUp(this);
        // Deactivating triggers PickUp.OnDisable after the spawner has been told.
        this.gameObject.SetActive(false);
    }
}
