/*
 * Moves this object between three anchors set in the scene: two LeanTween moves, to the mid-air
 * and landed positions, that call back when done, and an instant snap back to the throne position.
 */
using UnityEngine;

public class DummyKingLerper : MonoBehaviour
{
    public Transform thronePosition;
    public Transform midAirPosition;
    public Transform landedPosition;

    public void LerpToMidAirPosition(float time, System.Action onComplete)
    {
        // The callback runs when the tween completes, which lets the caller chain the landing move
        // after this one.
        LeanTween.move(this.gameObject, midAirPosition.position, time).setOnComplete(onComplete);
    }

    public void LerpToLandedPosition(float time, System.Action onComplete)
    {
        LeanTween.move(this.gameObject, landedPosition.position, time).setOnComplete(onComplete);
    }

    public void ForceToThronePosition()
    {
        transform.position = thronePosition.position;
    }
}
