/*
 * Drives one pooled bull enemy through its life. InitializeVariables stores the type, facing and
 * game manager and hands the bull to its model. InitializeMovement then clears old tweens, freezes
 * the rigidbody, turns the bull and subscribes to TileSlider events. Those events fade the model
 * near the destination and, on arrival, freeze the bull and return it to the spawner through the
 * game manager. GetBlownAway is the death path: it stops sliding, notifies audio and the game
 * manager, and switches to free physics with a spin and a push; after a pause-aware timer it
 * reports the bull off screen the same way.
 */
using UnityEngine;

public class Bull : MonoBehaviour
{

    /// <summary>
    /// Seconds of unpaused time the blown-away coroutine waits before handing the bull back to the
    /// spawner.
    /// </summary>
    public float BLOWN_AWAY_DURATION = 5.0f;

    private const float EASY_SLIDE_SPEED = 1.5f;
    private const float MEDIUM_SLIDE_SPEED = 2.0f;
    private const float HARD_SLIDE_SPEED = 3.0f;

    public GameObject spawnParticle;
    public GameObject swordOnDeath;

    private BullType _bullType;

    private float _slideSpeed;
    private GameManager _gameManager;
    /// <summary>
    /// Set only while the death coroutine runs; NearMissCollider reads it through isBlownAway, so a
    /// bull being knocked away does not count as a near miss.
    /// </summary>
    private bool _isBlownAway = false;

    /// <summary>
    /// InitializeMovement reads this to set the Y rotation; NONE is not an accepted value.
    /// </summary>
    public Direction faceDirection;

    private TileSlider _tileSlider;
    private BullModel _bullModel;
    private BullAnimator _bullAnimator;

    public BullType bullType
    {
        get { return _bullType; }
    }

    public float slideSpeed
    {
        get { return _slideSpeed; }
    }

    public bool isBlownAway
    {
        get { return _isBlownAway; }
    }

    /// <summary>
    /// Caches the component references before deactivating the object, so the pooled bull already
    /// holds them when it is used again.
    /// </summary>
    public void Despawn()
    {
        _tileSlider = this.gameObject.GetComponent<TileSlider>();
        _bullAnimator = this.gameObject.GetComponentInChildren<BullAnimator>();
        _bullModel = this.gameObject.GetComponentInChildren<BullModel>();

        this.gameObject.SetActive(false);
    }

    public void InitializeVariables(BullType bullType, Direction faceDirection, GameManager gameManager)
    {
        _tileSlider = this.gameObject.GetComponent<TileSlider>();

        _bullType = bullType;
        // _bullType must be assigned first because GetSlideSpeed reads it through the bullType
        // property.
        _slideSpeed = GetSlideSpeed();

        this.faceDirection = faceDirection;
        _gameManager = gameManager;

        _bullAnimator = this.gameObject.GetComponentInChildren<BullAnimator>();
        _bullModel = this.gameObject.GetComponentInChildren<BullModel>();
        _bullModel.Initialize(this);
    }

    public void InitializeMovement()
    {
        _tileSlider = this.gameObject.GetComponent<TileSlider>();
        // Clears any death coroutine or tween left from a previous use, so stale work cannot move
        // or return a recycled bull.
        StopAllCoroutines();
        LeanTween.cancel(this.gameObject);
        // Puts the rigidbody back to kinematic with frozen position and rotation, undoing the free
        // physics that SetBullPhysics turns on during a death.
        SetBullFrozen();

        _bullType = this.bullType;
        // Speed is recomputed on every start, so a change in Registry.multiplier or in the bull
        // powerup applies to reused bulls.
        _slideSpeed = GetSlideSpeed();
        FaceDirection(this.faceDirection);

        // Needs InitializeVariables to have run first so that _gameManager is set for the
        // near-miss collider.
        NearMissCollider nearMissCollider = this.gameObject.GetComponentInChildren<NearMissCollider>();
        nearMissCollider.Initialize(_gameManager, this);

        // Removed first, so a re-initialised pooled bull keeps one subscription each.
        _tileSlider.onPlacedAtStartingPosition -= OnPlacedAtStartingPosition;
        _tileSlider.onAlmostToDestination -= OnBullReadyToFade;
        _tileSlider.onReachedDestination -= OnReachedOffScreen;
        _tileSlider.onPlacedAtStartingPosition += OnPlacedAtStartingPosition;
        _tileSlider.onAlmostToDestination += OnBullReadyToFade;
        _tileSlider.onReachedDestination += OnReachedOffScreen;
    }

    public void StopAnimating()
    {
        _bullAnimator.animationComponent.Stop();
    }

    public void PlayParticleSpawn()
    {
        // Hides the death sword and restarts the spawn particle from an empty state; toggling the
        // object off and on makes it replay.
        swordOnDeath.SetActive(false);

        this.spawnParticle.GetComponent<ParticleSystem>().Clear();
        this.spawnParticle.GetComponent<ParticleSystem>().Stop();

        this.spawnParticle.SetActive(false);
        this.spawnParticle.SetActive(true);
    }

    public void StopMoving()
    {
        _tileSlider.CancelMoving();
    }

    public void GetBlownAway()
    {
        // Set before the game manager is told, so near-miss checks already see this bull as
        // knocked away.
        _isBlownAway = true;

        StopMoving();

        _gameManager._audioManager.PlayBullDeath();
        _gameManager.OnBullDeath();
        StartCoroutine(BlownAwayCoroutine());
    }

    private System.Collections.IEnumerator BlownAwayCoroutine()
    {
        _bullModel.StartFadingOut();
        swordOnDeath.SetActive(true);

        float moveDuration = BLOWN_AWAY_DURATION;
        float moveTime = 0f;

        Vector3 startPosition = transform.position;

        float lerpStep = 0f;

        // Random spin axis, scaled to set the strength of the torque.
        Vector3 randomRotationAxes = new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), Random.Range(-1, 1)) * 120;
        // Physics must be enabled before forces are added, because a kinematic body ignores them.
        SetBullPhysics();
        this.GetComponent<Rigidbody>().AddTorque(randomRotationAxes);
        this.GetComponent<Rigidbody>().AddForce(Vector3.up * 100);
        // Pushes the bull along the direction the game manager returns for this position, on top
        // of the upward lift.
        this.GetComponent<Rigidbody>().AddForce(_gameManager.GetDirectionToPlayer(this.transform.position) * 400);

        while (lerpStep < 1f)
        {
            // Time only advances while the game is not paused, so with the 5 second default the
            // bull returns after 5 unpaused seconds, however long the game sits paused.
            if (!GamePauseManager._instance.isPaused)
            {
                moveTime += Time.deltaTime;

                lerpStep = moveTime / moveDuration;
            }

            yield return null;
        }

        _isBlownAway = false;
        // Reuses the normal arrival path, which freezes the body and returns the bull to the
        // spawner.
        OnReachedOffScreen();
    }

    public void ToggleBullColliders(bool val)
    {
        this.GetComponent<BoxCollider>().enabled = val;
    }

    private void SetBullFrozen()
    {
        this.GetComponent<BoxCollider>().enabled = true;
        this.GetComponent<Rigidbody>().isKinematic = true;
        this.GetComponent<Rigidbody>().useGravity = false;
        this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
    }

    private void SetBullPhysics()
    {
        this.GetComponent<BoxCollider>().enabled = false;
        this.GetComponent<Rigidbody>().isKinematic = false;
        this.GetComponent<Rigidbody>().useGravity = true;
        this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    /// <summary>
    /// Maps a direction to a fixed Y angle in 90 degree steps: LEFT is 0, UP 90, RIGHT 180 and DOWN
    /// 270.
    /// </summary>
    private void FaceDirection(Direction directionToFace)
    {
        if (directionToFace == Direction.UP)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        else if (directionToFace == Direction.RIGHT)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else if (directionToFace == Direction.DOWN)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        else if (directionToFace == Direction.LEFT)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            Debug.LogError("There should not be a directin of none!");
        }
    }

    /// <summary>
    /// Base speed is 3 for EASY, 4 for MEDIUM and 6 for any other type, scaled by
    /// Registry.multiplier and cut by 20% while the bull powerup is active. For example, MEDIUM
    /// with a multiplier of 1.5 gives 6, or 4.8 with the powerup.
    /// </summary>
    private float GetSlideSpeed()
    {
        //First determine your speed.
        float val = 0f;
        if (bullType == BullType.EASY)
        {
            val = 3.0f * Registry.multiplier;
        }
        else if (bullType == BullType.MEDIUM)
        {
            val = 4.0f * Registry.multiplier;
        }
        else
        {
            val = 6.0f * Registry.multiplier;
        }

        if (PlayerData.GetInstance().isPowerupActive_Bulls)
        {
            val *= 0.8f;
        }

        return val;
    }

    /// <summary>
    /// Subscribed to onReachedDestination and also called at the end of the death coroutine.
    /// </summary>
    private void OnReachedOffScreen()
    {
        SetBullFrozen();
        _gameManager.bullSpawner.OnBullOffScreen(this);
    }

    private void OnPlacedAtStartingPosition()
    {
        _bullModel.OnPlacedAtStartingPosition();
    }

    /// <summary>
    /// Fires on onAlmostToDestination, so the model starts fading before the bull arrives.
    /// </summary>
    private void OnBullReadyToFade()
    {
        _bullModel.StartFadingOut();
    }
}
