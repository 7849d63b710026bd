/*
 * Plays or stops the bull's charge animation in step with the TileSlider found on this object or a
 * parent: moving starts the clip, and being placed at the start position stops it. It also holds a
 * rocking routine that alternates a local X rotation between plus and minus maxRotationValue using
 * LeanTween and repeated Invoke calls.
 */
using UnityEngine;

public class BullAnimator : MonoBehaviour
{

    public Animation animationComponent;

    public float rotationSpeed = 1.0f;
    public float maxRotationValue = 10f;

    private Direction _rotationDirection = Direction.RIGHT;

    /// <summary>
    /// The swing time is the inverse of slide speed, so a slide speed of 2 gives 0.5 seconds per
    /// swing.
    /// </summary>
    public void Initialize(float slideSpeed)
    {
        rotationSpeed = 1f / slideSpeed;
    }

    public void StartRockingMovement()
    {
        // The animation reference is optional; without it, both start and stop do nothing.
        if (animationComponent != null)
        {
            animationComponent.Play("charge");
        }
    }

    public void StopRockingMovement()
    {
        if (animationComponent != null)
        {
            animationComponent.Stop();
        }
    }

    private void Start()
    {
        SetupListeners();
    }

    private void SetupListeners()
    {
        TileSlider _tileSlider = this.gameObject.GetComponentInParent<TileSlider>();
        _tileSlider.onPlacedAtStartingPosition += OnPlacedAtStartingPosition;
        _tileSlider.onStartedMoving += OnStartedMoving;
    }

    private void RotateToOtherDirection()
    {
        // Flips the direction and then tweens; starting from RIGHT, the first swing goes to LEFT,
        // which is -maxRotationValue.
        _rotationDirection = GetOppositeDirection(_rotationDirection);
        float rotationValue = GetRotationValue(_rotationDirection);

        LeanTween.rotateLocal(this.gameObject, new Vector3(rotationValue, 0, 0), rotationSpeed);

        // Reschedules itself after one swing, so the rocking continues until the pending Invoke is
        // cancelled.
        Invoke("RotateToOtherDirection", rotationSpeed);
    }

    private float GetRotationValue(Direction rotationDirection)
    {
        if (rotationDirection == Direction.RIGHT)
        {
            return maxRotationValue;
        }
        return -maxRotationValue;
    }

    private Direction GetOppositeDirection(Direction rotationDirection)
    {
        if (rotationDirection == Direction.LEFT)
        {
            return Direction.RIGHT;
        }
        return Direction.LEFT;
    }

    private void OnPlacedAtStartingPosition()
    {
        StopRockingMovement();
    }

    private void OnStartedMoving()
    {
        StartRockingMovement();
    }
}
