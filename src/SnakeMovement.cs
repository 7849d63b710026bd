/*
 * Keeps the player stepping in the last swiped or pressed direction. A swipe or key press records
 * the direction and allows continuation. Each time TileObjectMover reports arrival, and only while
 * PlayerController is enabled, the next step is scheduled 0.2 s later. A tap or a Direction.NONE
 * press stops the stepping.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerTouchListener))]
[RequireComponent(typeof(TileObjectMover))]
public class SnakeMovement : MonoBehaviour
{
    private const float DELAY_BETWEEN_MOVEMENT = 0.2f;

    private PlayerTouchListener _touchListener;
    private TileObjectMover _tileObjectMover;

    private Direction _previousDirection;
    private PlayerController _playerController;
    private Player _playerScript;
    private bool _canContinueMovement;

    #region Unity Functions

    private void Start()
    {
        _touchListener = gameObject.GetComponent<PlayerTouchListener>();
        _tileObjectMover = gameObject.GetComponent<TileObjectMover>();
        _playerScript = gameObject.GetComponent<Player>();
        _playerController = gameObject.GetComponent<PlayerController>();
        SetupListeners();
    }

    private void Awake()
    {
        // Starts disabled, so Start and its subscriptions run only once something enables the
        // component. PlayerController also reads this flag to decide whether a tap repeats the
        // last direction.
        enabled = false;
    }

    #endregion Unity Functions

    #region Custom Functions

    private void SetupListeners()
    {
        _tileObjectMover.onReachedDestination += OnReachedDestination;
        _touchListener.onSwipe += OnMovementReceived;
        _touchListener.onTap += CancelContinousMovement;
        _playerController.onKeyboardPress += OnMovementReceived;
    }

    private void OnMovementReceived(Direction direction)
    {
        // Cancelling first drops any step already scheduled in the old direction.
        CancelContinousMovement();
        _previousDirection = direction;
        _canContinueMovement = true;
    }

    private void OnReachedDestination()
    {
        if (!_playerController.isEnabled)
        {
            return;
        }

        // Invoke works by method name, and CancelContinousMovement cancels by the same string, so
        // both have to match the method.
        Invoke("ContinueMovement", DELAY_BETWEEN_MOVEMENT);
    }

    private void ContinueMovement()
    {
        if (!_canContinueMovement)
        {
            return;
        }

        if (_previousDirection == Direction.NONE)
        {
            CancelContinousMovement();
            return;
        }

        _tileObjectMover.MoveTowards(_previousDirection, _playerScript.movementSpeed);
    }

    private void CancelContinousMovement()
    {
        CancelInvoke("ContinueMovement");
        _canContinueMovement = false;
    }
    #endregion Custom FUncitons
}
