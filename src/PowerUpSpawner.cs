/*
 * Manages one pooled powerup pickup. Initialize creates it inactive and precomputes
 * maximumPowerupSpawns landing tiles; TryToSpawnPowerup then activates it at most once in each of
 * two time windows, dropping it onto the next preset tile in turn. Picking it up makes the player
 * invulnerable and subscribes RemoveInvulnerable to PowerupManager's deactivation event.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpSpawner : Spawner
{
    public Object powerUpPrefab;

    public Transform pickupsContainer;
    public int maximumPowerupSpawns = 0;
    public int tileIndex = 0;
    /// <summary>
    /// Landing tiles used in rotation by MoveToARandomPosition; it must hold at least one tile
    /// before the first spawn.
    /// </summary>
    public List<Tile> presetTiles;

    private const int LEVEL_TO_SPAWN_POWERUP_TRIAL = 4;
    private const int MAX_LEVEL_TO_SPAWN_POWER_UP = 7;

    private int powerupGate = 0;
    public GameObject OnLandingFX;

    private GameObject powerupInstance;

    public bool hasSpawnedAt30 = false;
    public bool hasSpawnedAt15 = false;

    #region Hiden Public Variables
    public PowerUp _currentPowerup;
    #endregion

    private bool _playerHasTriedPowerUp;

    #region
    public void PresetTileSpawns(GameObject toMove)
    {
        for (int i = 0; i < maximumPowerupSpawns; ++i)
        {
            Vector2 newPos = getNewValidPosition(toMove);
            Tile tileToMoveTo = _gameManager.playArea.GetWalkableTileAt((int)newPos.x, (int)newPos.y);
            presetTiles.Add(tileToMoveTo);
        }
    }

    #endregion
    #region Public Functions

    /// <summary>
    /// Order matters: PresetTileSpawns needs the instance created by InitializeBasePowerup.
    /// </summary>
    public void Initialize(GameManager gameManager)
    {
        _gameManager = gameManager;
        InitializeBasePowerup();
        PresetTileSpawns(_currentPowerup.gameObject);
    }

    public void SpawnPowerUp()
    {
        _currentPowerup.gameObject.SetActive(true);
        MoveToARandomPosition(_currentPowerup.gameObject, ToCallOnLanding);
    }

    /// <summary>
    /// Grants the powerup without a pickup; unlike OnPickedUp it leaves the pickup object and its
    /// coroutines alone.
    /// </summary>
    public void ForceActivatePowerup()
    {
        _gameManager.gameScene.player.TurnInvulnerable();
        _gameManager.playerController.OnPickupPowerup();

        PowerupManager._instance.ActivatePowerup();
        PowerupManager._instance.onDeactivatePowerup += _gameManager.gameScene.player.RemoveInvulnerable;
    }

    public void OnPickedUp(PowerUp powerUp)
    {
        _currentPowerup.GetComponent<TileObject>().StopAllCoroutines();

        _gameManager.gameScene.player.TurnInvulnerable();
        _gameManager.playerController.OnPickupPowerup();
        
        PowerupManager._instance.ActivatePowerup();
        PowerupManager._instance.onDeactivatePowerup += _gameManager.gameScene.player.RemoveInvulnerable;

        _currentPowerup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Windows are checked on the passed time: above 15 up to 30, then 15 or below; above 30
    /// nothing happens. Each window's flag is set before the active check, so if the powerup is
    /// still out when a window opens, that window's spawn is used up. For example, a call at 20
    /// spawns it; if it is still active at a call at 12, the second spawn never happens.
    /// </summary>
    public void TryToSpawnPowerup(float currentGameTime)
    {
        if(_currentPowerup == null)
        {
            Debug.Log("WOAH WAIT WHY DOES IT NOT EXIST");
            Debug.Break();
        }

        if(currentGameTime <= 30.0f && currentGameTime > 15.0f) {
            if(hasSpawnedAt30) {
                return;
            }

            hasSpawnedAt30 = true;

            if(_currentPowerup.gameObject.activeSelf) {
                return;
            }

            SpawnPowerUp();
        }

        if(currentGameTime <= 15.0f) {
            if(hasSpawnedAt15) {
                return;
            }

            hasSpawnedAt15 = true;

            if(_currentPowerup.gameObject.activeSelf) {
                return;
            }

            SpawnPowerUp();
        }
    }



    #endregion

    #region Monobehaviour Callbacks

    void Start ()
    {
        if (powerUpPrefab == null)
        {
            Debug.LogError("powerUpPrefab should not be null!");
        }

        if (pickupsContainer == null)
        {
            Debug.LogError("pickupsContainer should not be null!");
        }
    }
    #endregion
    #region Private Functions

    private void InitializeBasePowerup()
    {
        GameObject powerUpObj = (GameObject)Instantiate(powerUpPrefab);
        powerUpObj.transform.parent = pickupsContainer;
        PowerUp powerUp = powerUpObj.GetComponent<PowerUp>();
        powerupInstance = powerUpObj;
        powerUp.Initialize(this);
        _currentPowerup = powerUp;
        _currentPowerup.gameObject.SetActive(false);
    }


    /// <summary>
    /// Lands the object on presetTiles[tileIndex] and advances the index, wrapping to 0; with three
    /// preset tiles spawns cycle through tiles 0, 1, 2, 0.
    /// </summary>
    private void MoveToARandomPosition(GameObject toMove, System.Action CallOnLanding)
    {
        Vector2 newPos = getNewValidPosition(toMove);
        Tile tileToMoveTo = presetTiles[tileIndex];
        TileObject tileObject = toMove.GetComponent<TileObject>();
        PlayArea playArea = base.gameObject.GetComponent<PlayArea>();
        playArea.PlaceTileObjectAbove(tileObject, tileToMoveTo, objectDownTravelTime, CallOnLanding);
        tileIndex ++;
        if(tileIndex >= presetTiles.Count) {
            tileIndex = 0;
        }
    }

    /// <summary>
    /// Shakes the camera briefly and restarts the landing effect under the powerup at y = -0.5;
    /// toggling it off and on re-runs its enable behaviour even if it was already showing.
    /// </summary>
    private void ToCallOnLanding()
    {
        if(powerupInstance != null)
        {
            Camera.main.GetComponent<ObjectShaker>().Trigger(0.25f);
            Vector3 position = powerupInstance.transform.position;
            position.y = -0.5f;
            OnLandingFX.transform.position = position;
            OnLandingFX.SetActive(false);
            OnLandingFX.SetActive(true);
        }
    }

    /// <summary>
    /// Range(0, 5) yields 0 to 4, so this returns true one time in five.
    /// </summary>
    private bool Get5050Chance()
    {
        bool hasMetChance = false;
        int rand = Random.Range(0, 5);
        if(rand == 0)
        {
            hasMetChance = true;
        }
        else
        {
            hasMetChance = false;
        }

        return hasMetChance;
    }
    #endregion
}
