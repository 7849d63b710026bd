/*
 * A pickup that is placed on the play area through its TileObject. When picked up, it plays the
 * rose particle at its position and reports itself to its spawner.
 */
using UnityEngine;

public class Firecracker : PickUp
{
    FirecrackerSpawner _spawner;

    public void Initialize(PlayArea playArea, FirecrackerSpawner spawner)
    {
        _spawner = spawner;
        TileObject tileObject = this.gameObject.GetComponent<TileObject>();
        tileObject.Initialize(playArea);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void OnPickedUp()
    {
        ParticleEmitterManager._instance.PlayRoseParticle(this.transform.position);
        // Uses the spawner stored by Initialize, so Initialize must run before any pickup.
        _spawner.OnFirecrackerPickup(this);
    }
}
