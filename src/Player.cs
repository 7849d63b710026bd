/*
 * Holds the player's state flags and wires the player into the play area. Initialize registers the
 * TileObject with the game manager's play area, places it on the starting tile and caches the
 * PlayerModel. Kill, the invulnerability methods and UseOle change flags and pass visual changes
 * to the model, while StopMoving disables input and halts the tile mover.
 */
using UnityEngine;

[RequireComponent(typeof(TileObjectMover))]
[RequireComponent(typeof(TileObject))]
public class Player : MonoBehaviour
{

    private const float INVULNERABILITY_DURATION = 5.0f;
    private const float INVULNERABILITY_TRANSITION_DURATION = 2.0f;

    private float _movementSpeed;
    private GameManager _gameManager;
    private bool _isDead = false;

    private bool _isInvulnerable = false;

    public float movementSpeed
    {
        get { return _movementSpeed; }
    }

    public GameManager gameManager
    {
        get { return _gameManager; }
    }

    public bool isDead
    {
        get { return _isDead; }
    }

    public bool isInvulnerable
    {
        get { return _isInvulnerable; }
    }

    private PlayerModel _playerModel;

    /// <summary>
    /// Must run before any invulnerability or ole call, because those use the cached _playerModel.
    /// </summary>
    public void Initialize(Tile initialTile, GameManager gameManager)
    {
        _gameManager = gameManager;
        TileObject tileObject = this.gameObject.GetComponent<TileObject>();
        tileObject.Initialize(_gameManager.playArea);
        _gameManager.playArea.PlaceTileObjectAt(tileObject, initialTile);

        _playerModel = this.gameObject.GetComponentInChildren<PlayerModel>();
    }

    public void StopMoving()
    {
        this.gameObject.GetComponent<PlayerController>().Disable();
        this.gameObject.GetComponent<TileObjectMover>().StopMoving();
    }

    public void Kill()
    {
        // Only sets the flag; visuals and game flow are left to the callers.
        _isDead = true;
    }

    public void TurnInvulnerable()
    {
        _isInvulnerable = true;
        _playerModel.TurnOnInvulnerability();
    }

    public void RemoveInvulnerable()
    {
        _isInvulnerable = false;
        _playerModel.TurnOffInvulnerability();
    }

    public void UseOle()
    {
        _playerModel.UseOle();
        Debug.Log("OLE YOU BASTARD");
    }

	// Use this for initialization
	void Start()
    {
        // Set in Start, so movementSpeed reads 0 until this object has started.
        _movementSpeed = 0.10f;
	}

    private void StartVulnerabilityTransition()
    {
        _playerModel.StartVulnerabilityTransition();

        // Subscribes after activating, so RemoveInvulnerability runs when the powerup manager
        // raises its deactivate event; each call adds one more subscription.
        PowerupManager._instance.ActivatePowerup();
        PowerupManager._instance.onDeactivatePowerup += RemoveInvulnerability;
    }

    /// <summary>
    /// Same effect as RemoveInvulnerable, in the form of a parameterless handler for
    /// onDeactivatePowerup.
    /// </summary>
    private void RemoveInvulnerability()
    {
        Debug.Log("Remove invulnerable");
        _isInvulnerable = false;
        _playerModel.TurnOffInvulnerability();
    }
}
