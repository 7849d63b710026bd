/*
 * Turns arrow-key, space, swipe and tap input into single tile moves for the player, and runs the
 * scripted death and reset sequences on the child PlayerModel. Input reaches MovePlayerToDirection
 * only while the controller is enabled through Enable or SetCanMove and the model's canMove flag
 * is set. That method records the direction, asks TileObjectMover for one step at
 * Player.movementSpeed, turns the model and plays a step sound. Key presses are also rebroadcast
 * through onKeyboardPress, which SnakeMovement uses to keep stepping the same way. The death
 * methods hand the model's Rigidbody over to physics, and ResetPlayerModel makes it kinematic
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Player))]
[RequireComponent(typeof(TileObjectMover))]
public class PlayerController : MonoBehaviour
{
    public delegate void KeyboardEvent(Direction direction);
    /// <summary>
    /// Raised after each handled key release with the pressed direction, or Direction.NONE for
    /// space. It fires even when MovePlayerToDirection refused the move.
    /// </summary>
    public event KeyboardEvent onKeyboardPress;

    public bool isCheating = false;
    public Tile centerTile;

    /// <summary>
    /// Blinked on and off three times by FallCoroutine before the model drops.
    /// </summary>
    public GameObject fallIndicator;

    /// <summary>
    /// Gates both keyboard polling in Update and every move in MovePlayerToDirection. It defaults
    /// to false, so no input moves the player until Enable or SetCanMove sets it.
    /// </summary>
    private bool _isEnabled;

    private PlayerModel _playerModel;

    private TileObject _tileObject;
    private PlayerAnimator _playerAnimator;
    private PlayerTouchListener _playerTouchListener;
    private SnakeMovement _snakeMovement;
    private TileObjectMover _tileObjectMover;

    /// <summary>
    /// Written before the mover's busy check, so a tap repeats the most recent request even if that
    /// request was dropped mid-step.
    /// </summary>
    private Direction _previousDirection;

    public bool isEnabled
    {
        get { return _isEnabled; }
    }

    public bool isAlive = true;

    public void Enable()
    {
        _isEnabled = true;
    }

    public void Disable()
    {
        _isEnabled = false;
    }

    #region Unity Functions

    // Use this for initialization
    private void Start()
    {
        _tileObject = GetComponent<TileObject>();
        _tileObjectMover = GetComponent<TileObjectMover>();
        _playerAnimator = GetComponent<PlayerAnimator>();
        _playerTouchListener = GetComponent<PlayerTouchListener>();
        _snakeMovement = GetComponent<SnakeMovement>();
        // The model lives on a child object. Later methods use _playerModel without null checks,
        // so that child has to exist.
        _playerModel = gameObject.GetComponentInChildren<PlayerModel>();

        if (_playerModel == null)
        {
            Debug.LogError("_playerModel should not be null!");
        }
        // Swipes and taps are routed into the same move path as the keyboard.
        PlayerTouchListener playerTouchListener = gameObject.GetComponent<PlayerTouchListener>();
        playerTouchListener.onSwipe += OnSwipeDetected;
        playerTouchListener.onTap += OnTapDetected;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!_isEnabled)
        {
            return;
        }
        // Pause is checked here only for keys; PlayerTouchListener checks pause for touch input
        // itself.
        if (GamePauseManager._instance.isPaused)
        {
            return;
        }
        HandleKeyboardInput();
    }

    /// <summary>
    /// The hands stay visible until OnEndPowerup hides them.
    /// </summary>
    public void OnPickupPowerup()
    {
        _playerModel.PlayPowerupAnimation();
        _playerModel.ShowHands();
    }

    public void OnEndPowerup()
    {
        _playerModel.HideHands();
    }

    #endregion Unity Functions

    #region Bad Spike Functions
    /// <summary>
    /// Snaps this object's TileObject onto the inspector-set centerTile through the PlayArea
    /// singleton.
    /// </summary>
    public void PlaceAtCenterOfMap()
    {
        PlayArea._instance.PlaceTileObjectAt(GetComponent<TileObject>(), centerTile);
    }
    public void StopAnimating()
    {

        _playerModel.animationBody.Stop();
        Debug.Log("Stop Animating");
    }

    /// <summary>
    /// Turns off the tile, mover, animator, touch and snake components, plus the first child's
    /// BoxCollider and gravity. ResetPlayerModel turns most of them back on.
    /// </summary>
    public void DisableControls()
    {
        _tileObject.enabled = false;
        _tileObjectMover.enabled = false;
        _playerAnimator.enabled = false;
        _playerTouchListener.enabled = false;
        _snakeMovement.enabled = false;
        transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
        transform.GetChild(0).GetComponent<Rigidbody>().useGravity = false;
    }

    public void ResetPlayerModel()
    {
        _tileObject.enabled = true;
        _tileObjectMover.enabled = true;
        _playerAnimator.enabled = true;
        _playerTouchListener.enabled = true;
        // SnakeMovement stays off after a reset, which matches the default it sets in its own
        // Awake.
        _snakeMovement.enabled = false;
        _playerModel.ShowPlayerBody();

        // Puts the model back to a kinematic, motionless body at its rest offset and rotation,
        // undoing the physics state left by a death sequence.
        _playerModel.GetComponent<Rigidbody>().isKinematic = true;
        _playerModel.GetComponent<Rigidbody>().useGravity = false;
        _playerModel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        _playerModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
        _playerModel.transform.localPosition = new Vector3(0, -0.45f, 0);
        _playerModel.transform.localRotation = Quaternion.identity;
        transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
    }

    #region Valraro's Death Sequence

    /// <summary>
    /// Releases the model to physics without gravity and spins it with an impulse torque.
    /// CoroutineLerp then carries it into the camera.
    /// </summary>
    public void TurnIntoRagdoll_AndThrow(Vector3 forceThrow, Vector3 forceSpin)
    {
        _playerModel.GetComponent<Rigidbody>().isKinematic = false;
        _playerModel.GetComponent<Rigidbody>().useGravity = false;
        _playerModel.GetComponent<Rigidbody>().AddTorque(forceSpin, ForceMode.Impulse);

        LerpIntoCamera();
    }

    public void LookAroundAndFall()
    {
        StartCoroutine(FallCoroutine());
    }

    public void TurnIntoPinata_AndPop()
    {
        _playerModel.PopConfetti();
    }

    /// <summary>
    /// Plays the squash clip and sets the velocity directly, so mass does not change the launch.
    /// Upward speed is 10. The sideways parts come from integer Range(-10, 10), which gives -10 to
    /// 9. The spin is one value from -45 to 44, applied to all three axes.
    /// </summary>
    public void Squish_AndFlyAway()
    {
        _playerModel.Flatten();

        _playerModel.GetComponent<Rigidbody>().isKinematic = false;
        Vector3 throwForce = Vector3.zero;
        throwForce += Vector3.up * 10;
        throwForce += Vector3.right * UnityEngine.Random.Range(-10, 10);
        throwForce += Vector3.forward * UnityEngine.Random.Range(-10, 10);

        Vector3 spinForce = Vector3.one * UnityEngine.Random.Range(-45, 45);
        _playerModel.GetComponent<Rigidbody>().angularVelocity = spinForce;
        _playerModel.GetComponent<Rigidbody>().velocity = throwForce;
    }
    #endregion Valraro's Deathesss

    #endregion Bad Spike Functions

    public void ToggleIsCheating()
    {
        isCheating = !isCheating;
    }

    /// <summary>
    /// Sets both gates that MovePlayerToDirection checks in one call: this controller's flag and
    /// the model's canMove.
    /// </summary>
    public void SetCanMove(bool val)
    {
        _isEnabled = val;
        _playerModel.ToggleCanMove(val);
    }

    public Tile GetPlayerTile()
    {
        return _tileObject.parentTile;
    }

    private void LerpIntoCamera()
    {
        StartCoroutine(CoroutineLerp());
    }

    /// <summary>
    /// Moves the model from its current position to one unit in front of the main camera over 0.33
    /// s. Position is written after each yield, so the final frame uses a lerpStep at or above 1,
    /// which Vector3.Lerp clamps to the end point. At 60 fps this takes about 20 frames. The method
    /// then cracks the camera and freezes the model.
    /// </summary>
    private IEnumerator CoroutineLerp()
    {
        Vector3 startPosition = _playerModel.GetComponent<Rigidbody>().position;
        Vector3 endPosition = Camera.main.transform.position + Camera.main.transform.forward;

        float lerpStep = 0;
        float lerpTimer = 0;
        float lerpTime = 0.33f;
        while (lerpStep < 1)
        {
            lerpTimer += Time.deltaTime;
            lerpStep = lerpTimer / lerpTime;

            yield return null;
            _playerModel.GetComponent<Rigidbody>().position = Vector3.Lerp(startPosition, endPosition, lerpStep);
        }

        GameManager._instance.CrackCamera();
        FreezeValraroAndApplyGravity();
    }

    /// <summary>
    /// Plays the look-around clip and blinks fallIndicator three times. Each on or off phase lasts
    /// a tenth of the clip, so the blinking covers 60% of it; a 2 s clip gives six 0.2 s phases.
    /// The model is then freed to fall, the whistle plays, and the fader starts three seconds
    /// later.
    /// </summary>
    private IEnumerator FallCoroutine()
    {
        _playerModel.animationBody.Stop();
        _playerModel.animationBody.Play("lookAroundAndFall");
        float lookAroundAnimTime = _playerModel.animationBody["lookAroundAndFall"].length;

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(true);

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(false);

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(true);

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(false);

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(true);

        yield return new WaitForSeconds(lookAroundAnimTime * 0.1f);
        fallIndicator.SetActive(false);

        _playerModel.GetComponent<Rigidbody>().useGravity = true;
        _playerModel.GetComponent<Rigidbody>().isKinematic = false;
        // Clearing the constraints lets the body tumble freely, and the extra downward force adds
        // to gravity.
        _playerModel.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        _playerModel.GetComponent<Rigidbody>().AddForce(Vector3.down * 500);

        GameManager._instance._audioManager.PlayFallingWhistle();
        yield return new WaitForSeconds(3f);
        GameManager._instance.PlayFader();
        Debug.Log("CHANGE LEVEL TIME");
    }

    /// <summary>
    /// Cancels any motion left over from the lerp, lets gravity take the model and turns the child
    /// collider back on.
    /// </summary>
    private void FreezeValraroAndApplyGravity()
    {
        _playerModel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        _playerModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
        _playerModel.GetComponent<Rigidbody>().useGravity = true;
        transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        _playerModel.animationBody.Stop();
    }

    /// <summary>
    /// Keys act on release. The else-if chain handles at most one key per frame, checking Up first.
    /// Space repeats the previous direction like a tap and reports Direction.NONE, which makes
    /// SnakeMovement stop.
    /// </summary>
    private void HandleKeyboardInput()
    {
        // This is the component's own enabled flag, separate from the _isEnabled flag that Update
        // checks.
        if (!enabled)
        {
            return;
        }
     
        // Check input up.
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            MovePlayerToDirection(Direction.UP);

            if (onKeyboardPress != null)
            {
                onKeyboardPress(Direction.UP);
            }
        }

        // Check input right.
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            MovePlayerToDirection(Direction.RIGHT);

            if (onKeyboardPress != null)
            {
                onKeyboardPress(Direction.RIGHT);
            }
        }

        // Check input down.
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            MovePlayerToDirection(Direction.DOWN);

            if (onKeyboardPress != null)
            {
                onKeyboardPress(Direction.DOWN);
            }
        }

        // Check input left.
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            MovePlayerToDirection(Direction.LEFT);

            if (onKeyboardPress != null)
            {
                onKeyboardPress(Direction.LEFT);
            }
        }

        else if (Input.GetKeyUp(KeyCode.Space))
        {
            OnTapDetected();
            if (onKeyboardPress != null)
            {
                onKeyboardPress(Direction.NONE);
            }
        }
    }

    private void OnSwipeDetected(Direction direction)
    {
        MovePlayerToDirection(direction);
    }

    private void OnTapDetected()
    {
        MoveUsingPreviousDirection();
    }

    /// <summary>
    /// Shared move path for keys, swipes and taps. Facing the new direction and the step sound
    /// happen only when a step actually starts.
    /// </summary>
    private void MovePlayerToDirection(Direction directionToMove)
    {
        if (!_isEnabled)
        {
            return;
        }

        if (!_playerModel.canMove)
        {
            return;
        }

        _previousDirection = directionToMove;

        TileObjectMover mover = gameObject.GetComponent<TileObjectMover>();

        // A request made while a step is in progress is dropped, not queued.
        if (mover.isMoving)
        {
            return;
        }

        Player player = gameObject.GetComponent<Player>();
        mover.MoveTowards(directionToMove, player.movementSpeed);
        _playerModel.FaceDirection(directionToMove);

        StepSFX stepSFX = gameObject.GetComponentInChildren<StepSFX>();
        stepSFX.PlayRandomClip();
    }

    private void MoveUsingPreviousDirection()
    {
        if (!CanMoveUsingPreviousDirection())
        {
            return;
        }

        MovePlayerToDirection(_previousDirection);
    }

    /// <summary>
    /// Projects the player's position to screen pixels and zeroes the depth, leaving a flat screen
    /// coordinate.
    /// </summary>
    public Vector3 GetScreenPosition()
    {
        Vector3 screenPosition = Vector3.zero;
        screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        screenPosition.z = 0;
        return screenPosition;
    }

    /// <summary>
    /// A tap repeats the last direction only when SnakeMovement exists and is disabled. While snake
    /// movement is on, a tap instead cancels its continuous stepping.
    /// </summary>
    private bool CanMoveUsingPreviousDirection()
    {
        SnakeMovement snakeMovement = gameObject.GetComponent<SnakeMovement>();

        if (snakeMovement == null || snakeMovement.enabled)
        {
            return false;
        }

        return true;
    }

    
}
