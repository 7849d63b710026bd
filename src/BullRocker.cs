/*
 * Rocks a bull part back and forth around its local X axis while the TileSlider found on this
 * object or a parent moves it. onStartedMoving starts a chain of LeanTween rotations in which each
 * swing schedules the next through Invoke. onPlacedAtStartingPosition cancels both the tween and
 * the pending Invoke.
 */
using UnityEngine;

public class BullRocker : MonoBehaviour
{

    public float rotationSpeed = 1.0f;
    public float maxRotationValue = 10f;

    private Direction _rotationDirection = Direction.RIGHT;

    public void Initialize(float slideSpeed)
    {
        // Each swing lasts 1/slideSpeed seconds, so a speed of 4 gives 0.25 seconds.
        rotationSpeed = 1f / slideSpeed;
    }

    public void StartRockingMovement()
    {
        RotateToOtherDirection();
    }

    public void StopRockingMovement()
    {
        // Both must be cancelled: cancelling the tween stops the current swing, and CancelInvoke
        // stops the next one from being scheduled.
        LeanTween.cancel(this.gameObject);
        CancelInvoke("RotateToOtherDirection");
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
        // The direction persists between runs, so restarted rocking continues from the side it
        // last reached instead of resetting.
        _rotationDirection = GetOppositeDirection(_rotationDirection);
        float rotationValue = GetRotationValue(_rotationDirection);

        LeanTween.rotateLocal(this.gameObject, new Vector3(rotationValue, 0, 0), rotationSpeed);

        // The next swing starts exactly when this tween ends, which gives a continuous swing
        // between +max and -max.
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
