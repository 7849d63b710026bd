/*
 * Keeps one rose pickup cycling around the board. Initialize creates it once, precomputes
 * maximumRoseSpawns landing tiles and drops it onto the first; every pickup scores it, resets it
 * and drops the same rose onto the next preset tile, wrapping around.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoseSpawner : Spawner
{
    public int maximumRoseSpawns = 0;
    public int tileIndex = 0;
    public List<Tile> presetTiles;
    public Object rosePrefab;
    public Transform pickupsContainer;
    public Transform rightSpawn;
    public Transform topSpawn;

    #region HiddenVariables
    public Rose currentRose;
    #endregion

    #region Public Functions

    public void PresetTileSpawns(GameObject toMove)
    {
        for (int i = 0; i < maximumRoseSpawns; i++)
        {
            Vector2 newPos = getNewValidPosition(toMove);
            Tile tileToMoveTo = _gameManager.playArea.GetWalkableTileAt((int)newPos.x, (int)newPos.y);
            presetTiles.Add(tileToMoveTo);
        }
    }

    public void DespawnActiveObject() {
        currentRose.fakeShadowObject.gameObject.SetActive(false);
        currentRose.gameObject.SetActive(false);
    }

    /// <summary>
    /// A rose that already exists is left where it is, so calling this twice creates no second
    /// rose.
    /// </summary>
    public void Initialize(GameManager gameManager)
    {
        _gameManager = gameManager;
        if (currentRose == null)
        {
            Rose rose = SpawnARose();
            currentRose = rose;
            rose.transform.position = GetRandomSpawnPos();
            // Tiles must be preset before MoveToARandomPosition, which indexes presetTiles
            // directly.
            PresetTileSpawns(currentRose.gameObject);
            MoveToARandomPosition(rose.gameObject, ToCallOnLanding);
        }
    }

    public void OnRoseHasBeenPickedUp(Rose rose)
    {
        // After StopSpawning the pickup is ignored entirely, so neither score nor respawn happens.
        if(canSpawn == false) {
            return;
        }
        
       currentRose = rose;

        rose.GetComponent<TileObject>().StopAllCoroutines();

        // A positive duration marks a bonus rose, which goes through the bonus pickup handler
        // instead.
        if (rose.duration > 0.0f)
        {
            _gameManager.OnPickedUpBonusRose();
        }
        else
        {
            _gameManager.OnPickedUpRose();
        }

        rose.ReinitColor();
        rose.ResetDuration();

        Vector3 pos = GetRandomSpawnPos();

        MoveToARandomPosition(rose.gameObject, ToCallOnLanding);
    }

    public Rose SpawnARose()
    {
        GameObject roseObj = (GameObject)Instantiate(rosePrefab);
        roseObj.transform.parent = pickupsContainer;
        Rose rose = roseObj.GetComponent<Rose>();
        rose.Initialize(_gameManager.playArea, this);
        return rose;
    }
    #endregion
    #region Private Functions

    /// <summary>
    /// Picks the top or right spawn point with equal odds; AdvanceRandomSeed is called before the
    /// draw.
    /// </summary>
    private Vector3 GetRandomSpawnPos()
    {
        Vector3 spawnPos = Vector3.zero;

        NemesisGameManager.instance.AdvanceRandomSeed();
        int rand = UnityEngine.Random.Range(0, 2);

        switch (rand)
        {
            case 0:
                spawnPos = topSpawn.position;
                break;
            case 1:
                spawnPos = rightSpawn.position;
                break;
        }
        return spawnPos;
    }

    /// <summary>
    /// Unlike the base overload, takes the landing tile from presetTiles in rotation, so
    /// presetTiles must not be empty.
    /// </summary>
    private void MoveToARandomPosition(GameObject toMove, System.Action CallOnLanding)
    {
        Vector2 newPos = getNewValidPosition(toMove); 
        TileObject tileObject = toMove.GetComponent<TileObject>();
        PlayArea playArea = base.gameObject.GetComponent<PlayArea>();
        playArea.PlaceTileObjectAbove(tileObject, presetTiles[tileIndex], objectDownTravelTime, CallOnLanding);
        tileIndex ++;
        if(tileIndex >= presetTiles.Count) {
            tileIndex = 0;
        }
    }

    private void ToCallOnLanding()
    {
        // Passed as the landing callback to PlaceTileObjectAbove, so the sound plays once the rose
        // is placed.
        GameManager._instance._audioManager.PlayOnRoseLandSFX();
    }

    #endregion

    #region Monobehaviour Callbacks
    void Start ()
    {	
	}
    #endregion
}
