/*
 * Base class for collectible items. It ties a FakeShadow's visibility to the item's enabled state,
 * places the shadow when the item moves to a new position, hides it on pickup, and can play a
 * pickup sound through the game manager's audio manager. Subclasses override OnPickedUp and
 * OnMoveToARandomPosition.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    public FakeShadow fakeShadowObject;

    public AudioClip pickupSFX;

    public GameObject onlandingFX;

    private AudioSource source;

    private void OnEnable()
    {
        this.fakeShadowObject.EnableShadow();
    }

    private void OnDisable()
    {
        this.fakeShadowObject.DisableShadow();
    }

    public virtual void OnMoveToARandomPosition(Vector3 position, float scaleTime)
    {
        if (fakeShadowObject != null)
        {
            // Renaming keeps the shadow identifiable after PositionShadow detaches it from the
            // item.
            fakeShadowObject.gameObject.name = this.gameObject.name + "'s shadow";
            fakeShadowObject.PositionShadow(position, scaleTime);
        }
    }

    public virtual void OnPickedUp()
    {
        if (fakeShadowObject != null)
        {
            fakeShadowObject.DisableShadow();
        }
    }

    public void PlayPickupEffect()
    {
        if (pickupSFX != null)
        {
            GameManager._instance._audioManager.PlayCustomClip(pickupSFX);
        }
    }
}
