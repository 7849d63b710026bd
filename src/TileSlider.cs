/*
 * Slides an object in a straight line and respawns it, using three states. Setup through
 * InitalizeVariables and InitializeMovement is accepted only in Resetting. InitializeMovement
 * places and faces the object, then StartMoving moves to Readying. After a starting delay the
 * coroutine switches to Moving and lerps toward the target, counting only unpaused time. Past 85%
 * of the path it raises the almost-there callback. At the end it raises the reached callback and
 * starts DelayRespawn, which sets Resetting again and waits for the respawn delay. Owners hook in
 * through the four Action fields.
 */
using UnityEngine;
using System.Collections;
using System;

public class TileSlider : MonoBehaviour {
    public enum State {
        Resetting,
        Readying,
        Moving
    }
    /// <summary>
    /// Starts as Readying, so both setup methods are ignored until DelayRespawn has run or a caller
    /// sets myState to Resetting.
    /// </summary>
    public State myState = State.Readying;    

    private Direction _slideDirection;
    /// <summary>
    /// Travel time is SPEED_CONSTANT divided by speed; for example, speed 2 gives 2.5 s. Speed 0
    /// gives an infinite time, and the object never moves.
    /// </summary>
    public const float  SPEED_CONSTANT  = 5f;
    private float       _slideSpeed     = 1f;
    private float       _nextSlideSpeed = 1f;

    private Vector3 _startingPos;
    private float   _startingDelay;
    /// <summary>
    /// Distance in world units along the slide direction.
    /// </summary>
    private float   _numOfStepsToTake;

    private float _respawnDelay;

    //Call-Throughs
    public Action onPlacedAtStartingPosition;
    public Action onStartedMoving;
    public Action onReachedDestination;
    public Action onAlmostToDestination;

    /// <summary>
    /// Reset only in InitalizeVariables, so without it the almost-there callback fires on the first
    /// run only.
    /// </summary>
    private bool _hasAlmostReached = false;

    public void InitalizeVariables(Vector3 startingPosition, Direction slideDirection, float slideSpeed, float numOfStepsToTake, float startingDelay, float respawnDelay) {
        // Ignored outside Resetting.
        if (myState != State.Resetting)
            return;

        _numOfStepsToTake   = numOfStepsToTake;
        _slideDirection     = slideDirection;
        _startingPos        = startingPosition;
        _startingDelay      = startingDelay;
        _nextSlideSpeed     = _slideSpeed;
        _respawnDelay       = respawnDelay;
        _hasAlmostReached   = false;
    }

    public void InitializeMovement(float slideSpeed) {
        if (myState != State.Resetting)
            return;

        // Cancels a pending respawn or slide, so the new run starts alone.
        StopAllCoroutines();
        CancelMoving();
        if (GetComponent<Rigidbody>() != null) {
            // Zeroed so leftover physics motion does not carry the object off the path.
            GetComponent<Rigidbody>().velocity          = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity   = Vector3.zero;
        }

        SetSpeed(slideSpeed);
        
        // Placing comes before facing, because FaceDirection aims from the current position.
        PlaceAtStartingPosition();
        FaceDirection(_slideDirection);
        
        StartMoving();
    }

    /// <summary>
    /// Skips the state check; the new values take effect at the next placement or target
    /// calculation.
    /// </summary>
    public void ChangeSpawns(Vector3 startingPosition, Direction slideDirection) {
        _slideDirection  = slideDirection;
        _startingPos     = startingPosition;
    }

    public void Reinitialize() {
        if (GetComponent<Rigidbody>() != null) {
            GetComponent<Rigidbody>().velocity          = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity   = Vector3.zero;
        }
        RandomizeStartingPos();
    }

    public void SetSpeed(float slideSpeed) {
        _slideSpeed  = slideSpeed;
    }

    /// <summary>
    /// Needs a Bull component on the same object; its spawn particles play before the slide
    /// coroutine starts.
    /// </summary>
    public void StartMoving() {
        myState = State.Readying;
        if (onStartedMoving != null) {
            onStartedMoving();
        }
        float moveDuration  = SPEED_CONSTANT / _slideSpeed;

        Vector3 targetPosition  = GetTargetPosition(_slideDirection);


        GetComponent<Bull>().PlayParticleSpawn();
        if (this != null)
        StartCoroutine(MovingCoroutine());
    }

    /// <summary>
    /// Lerps from wherever the object is now, not from _startingPos, toward a target at y 0. Time
    /// stops while paused. Lerp clamps, so the last frame sets the target exactly.
    /// </summary>
    IEnumerator MovingCoroutine() {
        float moveDuration   = SPEED_CONSTANT / _slideSpeed;
        float moveTime       = 0f;

        Vector3 targetPosition  = GetTargetPosition(_slideDirection);
        Vector3 startPosition = transform.position;

        float lerpStep = 0;

        // The starting delay is counted in real wait time, and the state stays Readying until it
        // ends.
        yield return new WaitForSeconds(_startingDelay);
        myState = State.Moving;
        while (lerpStep < 1) {
            if (!GamePauseManager._instance.isPaused) {
                moveTime += Time.deltaTime;

                lerpStep    = moveTime / moveDuration;
                transform.position  = Vector3.Lerp(startPosition, targetPosition, lerpStep);

                // For example, with a 5 s trip this fires on the first frame at or past 4.25 s.
                if (lerpStep >= 0.85f && !_hasAlmostReached) 
                    OnAlmostReachedDestination();
            }
            yield return null;
        }
        OnReachedDestination();
    }

    /// <summary>
    /// Sets Resetting before waiting, so setup calls are accepted during the wait. With a zero
    /// delay, 0/0 is NaN, the loop is skipped, and the wait ends at once.
    /// </summary>
    IEnumerator DelayRespawn() {
        float respawnTimer  = 0f;

        float lerpStep   = respawnTimer / _respawnDelay;

        myState = State.Resetting;
        while (lerpStep < 1) {
            if (!GamePauseManager._instance.isPaused) {
                respawnTimer   += Time.deltaTime;

                lerpStep         = respawnTimer / _respawnDelay;
            }
            yield return null;
        }
        RandomizeStartingPos();
    }

    public void StartDelayedRespawn() {
        StartCoroutine(DelayRespawn());
    }
	
    public void CancelMoving() {
        // Stops every coroutine, including a pending respawn, and leaves myState unchanged.
        StopAllCoroutines();
    }

    public void PauseMoving() {
        // Affects only LeanTween tweens on this object; the slide itself runs in MovingCoroutine,
        // which checks GamePauseManager instead.
        LeanTween.pause(gameObject);
    }

    public void ResumeMoving() {
        LeanTween.resume(gameObject);
    }

    #region Private Helpers
    // Use this for initialization
	void Start () {
        // Uses _startingPos as it stands at Start, which is the zero vector unless it was set
        // earlier.
        gameObject.transform.position  = _startingPos;
	}

    private void PlaceAtStartingPosition() {
        if (onPlacedAtStartingPosition != null) {
            // Fires before the move, so a listener still sees the old position.
            onPlacedAtStartingPosition();
        }
        gameObject.transform.position  = _startingPos;
    }

    private void RandomizeStartingPos() {
    }

    /// <summary>
    /// UP adds along +z, RIGHT along +x, DOWN along -z, and any other value along -x, always at y
    /// 0. For example, start (2,0,-3), UP and 6 steps give (2,0,3).
    /// </summary>
    private Vector3 GetTargetPosition(Direction slideDirection) {
        float _startX = _startingPos.x;
        float _startZ = _startingPos.z;
        Vector3 target;

        if (slideDirection == Direction.UP) {
            target = new Vector3(_startX, 0f, _startZ) + (Vector3.forward * _numOfStepsToTake);
        } else if (slideDirection == Direction.RIGHT) {
            target = new Vector3(_startX, 0f, _startZ) + (Vector3.right * _numOfStepsToTake);
        } else if (slideDirection == Direction.DOWN) {
            target = new Vector3(_startX, 0f, _startZ) + (Vector3.back * _numOfStepsToTake);
        } else {
            target = new Vector3(_startX, 0f, _startZ) + (Vector3.left * _numOfStepsToTake);
        }

        return target;
    }

    private void FaceDirection(Direction slideDirection) {
        float _startX   = _startingPos.x;
        float _startZ   = _startingPos.z;
        Vector3 target  = Vector3.zero;

        if (slideDirection == Direction.UP) {
            target  = new Vector3(_startX, 0f, _startZ) + (Vector3.forward * _numOfStepsToTake);
        }
        else if (slideDirection == Direction.RIGHT) {
            target  = new Vector3(_startX, 0f, _startZ) + (Vector3.right * _numOfStepsToTake);
        }
        else if (slideDirection == Direction.DOWN) {
            target  = new Vector3(_startX, 0f, _startZ) + (Vector3.back * _numOfStepsToTake);
        }
        else {
            target  = new Vector3(_startX, 0f, _startZ) + (Vector3.left * _numOfStepsToTake);
        }

        // When the start has y 0 and the object sits there, this is exactly the unit slide
        // direction.
        transform.forward   = Vector3.Normalize(target - transform.position);
    }

    private void OnReachedDestination() {
        if (onReachedDestination != null) {
            // Runs while the state is still Moving; DelayRespawn then sets Resetting before its
            // first yield.
            onReachedDestination();
        }
        StartCoroutine(DelayRespawn());
        
    }

    private void OnAlmostReachedDestination() {
        // Set before the callback, so it fires once per run.
        _hasAlmostReached = true;
        if (onAlmostToDestination != null) {
            onAlmostToDestination();
        }
    }
    #endregion
}
