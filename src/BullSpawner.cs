/*
 * Keeps a pool of bulls that slide across the play area. PrePopulateBulls instantiates the pool
 * inactive, each with a random slide direction and an edge starting position;
 * IncrementTimedBullSpawn and SpawnABullAtRandom then reactivate pooled bulls in list order,
 * wrapping at the end. Starting rows and columns avoid the player's tile and those already taken.
 * Awake creates the lists and Initialize supplies the game manager and camera shaker, both needed
 * before spawning.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[RequireComponent(typeof(PlayArea))]
public class BullSpawner : MonoBehaviour {

    
    public UnityEngine.Object bullPrefab;
    public Transform bullsContainer;

    public int bullsSpawned = 0;
    public int bullIndex = 0;

    
    /// <summary>
    /// Counts bulls reactivated by SetBullAsNew; it goes into their names and is the position
    /// GetCurrentBullType reads in _sequenceArray.
    /// </summary>
    public int _sequenceIndex = 0;

    /// <summary>
    /// Set in Initialize, not Awake, so it stays null until Initialize runs.
    /// </summary>
    public static BullSpawner _instance;

    public int minimumSpawnAmount = 45;
    public int maximumSpawnAmount = 50;

    public float secondsUntilNextSpawn = 0.0f;
    public float maxSpawnDelay;
    public float minSpawnDelay;
    public int spawnIndex = 0;

    #region Hidden Public Variables
    public List<Bull> _bullList;
    private List<int> _takenRowList;
    private List<int> _takenColList;
    public string[] _sequenceArray;
    private CameraShaker _cameraShaker;

    #endregion

    #region Hidden Private Variables

    private bool _canSpawnBull = true;
    private PlayArea _playArea;
    private GameManager _gameManager;

    private const float CONSTANT_STARTING_DELAY = 0.25f;
    private const int MAX_TRIES_FOR_GETTING_POSITION = 1000;

    private int _scoreOnLastSpawnedBull;

    #endregion

    #region Properties

    public List<Bull> bullList 
    {
        get
        {
            return _bullList;
        }
    }
    #endregion

    #region Public Functions

    public void Initialize(GameManager gameManager)
    {
        _instance = this;
        _gameManager = gameManager;
        _cameraShaker = Camera.main.GetComponent<CameraShaker>();
    }

    public void DespawnAllBulls() {
        for (int i = 0; i < _bullList.Count; i++) {
            _bullList[i].Despawn();
        }
    }


    public void PrePopulateBulls()
    {
        for (int i = 0; i < minimumSpawnAmount; i++)
        {
            NemesisGameManager.instance.AdvanceRandomSeed();
            SpawnOrientation spawn = Utils.GetRandomEnum<SpawnOrientation>();
            Direction random = GetRandomSlideDirection(spawn);
            BullType type = BullType.EASY;
            // Range(0, 1) is the int overload with an exclusive maximum, so it returns 0 and every
            // delay is 0.25 seconds.
            float randomDelay = UnityEngine.Random.Range(0, 1) + CONSTANT_STARTING_DELAY;
            SpawnBull(type, random, randomDelay);
        }
    }
  
    /// <summary>
    /// Reactivates pool slots in order, not by a random pick: with 45 bulls it uses slots 0 to 44,
    /// then 0 again.
    /// </summary>
    public void SpawnABullAtRandom()
    {   
        if(_canSpawnBull == false) {
            return;
        }

        if(spawnIndex == _bullList.Count) {
            spawnIndex = 0;
        }

        SetBullAsNew(spawnIndex);
        spawnIndex++;
    }

    public void OnBullOffScreen(Bull bull)
    {
        // Only HARD bulls start the camera shake on spawn, so only they stop it on leaving the
        // screen.
        if (bull.bullType == BullType.HARD)
        {
            _cameraShaker.StopShaking();
        }
    }

    public bool CanSpawnNewBull()
    {
        return true;
    }

    /// <summary>
    /// Blocks SpawnABullAtRandom and the timed countdown; RandomizeTileSlider and bulls already
    /// moving are unaffected.
    /// </summary>
    public void StopSpawning() {
        _canSpawnBull = false;
    }

    public void PauseAllBullAnimations()
    {
        for(int i = 0; i < this.bullList.Count; i++) {
            this.bullList[i].StopAnimating();
        }
    }

    public int GetActiveBullCount() {
        int activeBull = 0;
        
        for(int i = 0; i < bullList.Count; i++) {
            if(bullList[i].gameObject.activeSelf) {
                activeBull++;
            }
        }

        return activeBull;
    }

    /// <summary>
    /// Overshooting the end resets to slot 0 rather than wrapping the remainder: at slot 40 with 45
    /// bulls, skipping 10 gives 0, not 5.
    /// </summary>
    public void SkipBullIndexesBy(int skipAmount) {
        Debug.Log("Skip Bull Spawn from " + spawnIndex + " to " + (spawnIndex + skipAmount));
        spawnIndex += skipAmount;


        if(spawnIndex >= _bullList.Count) {
            spawnIndex = 0;
        }
    }

    /// <summary>
    /// Each call lowers the countdown by 1; at zero or below a new delay is drawn between
    /// minSpawnDelay and maxSpawnDelay and the next pooled bull is reactivated. A draw of 2.5 fires
    /// on the third call after it: 1.5, 0.5, then -0.5.
    /// </summary>
    public void IncrementTimedBullSpawn()
    {
        NemesisGameManager.instance.AdvanceRandomSeed();

        if(_canSpawnBull == false) {
            return;
        }

        this.secondsUntilNextSpawn -= 1;

        if(secondsUntilNextSpawn <= 0.0f) {
            this.secondsUntilNextSpawn = UnityEngine.Random.Range(minSpawnDelay, maxSpawnDelay);
            SpawnABullAtRandom();
        }
    }
    #endregion

    #region Monobehaviour Callbacks

    void Awake()
    {
        SetupBullList();
        GetPlayArea();
    }

    void Start () {
        if (bullPrefab == null)
        {
            Debug.LogError("bullPrefab should not be null!");
        }

        if (bullsContainer == null)
        {
            Debug.LogError("bullContainer should not be null!");
        }

        GetSpawnSequence();
    }

    #endregion

    #region UpdateFunctions

    #endregion

    #region Private Functions

    private void GetPlayArea()
    {
        _playArea = gameObject.GetComponent<PlayArea>();
    }

    private void SetupBullList()
    {
        _bullList = new List<Bull>();
        _takenRowList = new List<int>();
        _takenColList = new List<int>();
    }

    void GetSpawnSequence() {
        _sequenceArray = GameData.enemySequence;
    }

    public void ToggleAllBullColiders(bool val) {
        for(int i = 0; i < _bullList.Count; i ++) {
            _bullList[i].ToggleBullColliders(val);
        }
    }

    #region NewSpawnFunctions

    /// <summary>
    /// Re-rolls a bull's slide direction and starting position while keeping its type, then
    /// reinitializes the Bull and its TileSlider, whose travel length is the column count plus 3.
    /// </summary>
    public void RandomizeTileSlider(Bull bull)
    {
        NemesisGameManager.instance.AdvanceRandomSeed();

         SpawnOrientation spawn = Utils.GetRandomEnum<SpawnOrientation>();
         Direction direction = GetRandomSlideDirection(spawn);

         float intialDelay = UnityEngine.Random.Range(0, 1) + CONSTANT_STARTING_DELAY;
         // Float Range gives 0 to 1, so the first stop lasts 0 to 0.25 seconds, while the delay
         // above is always 0.25.
         float intialStopDuration = UnityEngine.Random.Range(0.0f, 1.0f) * CONSTANT_STARTING_DELAY;
         Vector3 position = GetStartingPosition(direction);

         bull.InitializeVariables(bull.bullType, direction, _gameManager);
         bull.InitializeMovement();

         bull.GetComponent<TileSlider>().InitalizeVariables(position, direction, bull.slideSpeed, _playArea.GetColCount() + 3, intialDelay, intialStopDuration);
         bull.GetComponent<TileSlider>().InitializeMovement(bull.slideSpeed);

        if(bull.bullType == BullType.HARD) {
            _cameraShaker.StartShaking();
        }
    }

    /// <summary>
    /// Activates pool slot indexToUse, renames it with its type and _sequenceIndex, restarts its
    /// movement and starts the shake for HARD bulls. The GetStartingPosition call still records a
    /// row or column in the taken lists for the bull's facing.
    /// </summary>
    private void SetBullAsNew(int indexToUse) {
        NemesisGameManager.instance.AdvanceRandomSeed();

        if(_bullList.Count >= indexToUse) {
            _bullList[indexToUse].gameObject.SetActive(true);
        }

        float randomDelay = UnityEngine.Random.Range(0, 1) + CONSTANT_STARTING_DELAY;

        if(indexToUse != -1) {
            Vector3 position = GetStartingPosition(_bullList[indexToUse].faceDirection);
            TileSlider tileslider = _bullList[indexToUse].GetComponent<TileSlider>();
            _bullList[indexToUse].gameObject.name = "BULL_" + _bullList[indexToUse].bullType.ToString() + "_" + _sequenceIndex;
            
            _bullList[indexToUse].InitializeMovement();
            tileslider.InitializeMovement(_bullList[indexToUse].slideSpeed);

            _sequenceIndex ++;
        }
        
        if(_bullList[indexToUse].bullType == BullType.HARD) {
            _cameraShaker.StartShaking();
        }

        if(spawnIndex >= _bullList.Count) {
            spawnIndex = 0;
        }
    }
    #endregion
    /// <summary>
    /// Instantiates one pool bull under bullsContainer at its edge position, uses startingDelay as
    /// both its TileSlider delay and stop duration, and leaves it inactive until SetBullAsNew wakes
    /// it.
    /// </summary>
    private void SpawnBull(BullType bullType, Direction slideDirection, float startingDelay)
    {   
        Vector3 vectorPosition = GetStartingPosition(slideDirection);
        
        GameObject bullObj = (GameObject)Instantiate(bullPrefab);
        bullObj.transform.parent = bullsContainer;

        Bull bull = bullObj.GetComponent<Bull>();
        bull.InitializeVariables(bullType, slideDirection, _gameManager);
        _bullList.Add(bull);
        bullObj.name = "BULL_" + bullType.ToString() + "_" + bullsSpawned;
        bullObj.gameObject.transform.position = vectorPosition;
        TileSlider tileSlider = bullObj.GetComponent<TileSlider>();
        tileSlider.InitalizeVariables(vectorPosition, slideDirection, bull.slideSpeed, _playArea.GetColCount() + 3, startingDelay, startingDelay);
        bullObj.SetActive(false);
    } 

    /// <summary>
    /// COLUMN gives a vertical slide and any other orientation a horizontal one, each way with
    /// equal odds.
    /// </summary>
    private Direction GetRandomSlideDirection(SpawnOrientation spawnOrientation)
    {
        if (spawnOrientation == SpawnOrientation.COLUMN)
        {
            return UnityEngine.Random.value < 0.5 ? Direction.UP : Direction.DOWN;
        }
        else
        {
            return UnityEngine.Random.value < 0.5 ? Direction.LEFT : Direction.RIGHT;
        }
    }

    /// <summary>
    /// Avoids the player's row and every taken row for up to 1000 draws; after that the last draw
    /// is returned even if it breaks both rules.
    /// </summary>
    private int GetRandomRow()
    {
        NemesisGameManager.instance.AdvanceRandomSeed();
        TileObject playerObject = _gameManager.gameScene.player.gameObject.GetComponent<TileObject>();
        int playerRow = playerObject.parentTile.rowPos;
        int triesCount = 0;
        int row = 0;
        do
        {
            row = UnityEngine.Random.Range(0, _playArea.GetRowCount());
            triesCount++;

            if(triesCount >= MAX_TRIES_FOR_GETTING_POSITION)
            {
                break;
            }
        }
        while (row == playerRow || _takenRowList.Contains(row));

        return row;
    }


    /// <summary>
    /// Same rule as GetRandomRow for columns, without calling AdvanceRandomSeed first.
    /// </summary>
    private int GetRandomCol()
    {
        TileObject playerObject = _gameManager.gameScene.player.gameObject.GetComponent<TileObject>();
        int playerCol = playerObject.parentTile.colPos;
        int triesCount = 0;
        int col = 0;
        do
        {
            col = UnityEngine.Random.Range(0, _playArea.GetColCount());
            triesCount++;

            if(triesCount >= MAX_TRIES_FOR_GETTING_POSITION)
            {
                break;
            }
        }
        while (col == playerCol || _takenColList.Contains(col));

        return col;
    }

    /// <summary>
    /// Horizontal slides use z = row + 1, so vertical ones start at z = 0 or rowCount + 1, just
    /// past either end; columns are centred by subtracting colCount / 2. With 9 columns and 7 rows,
    /// column 6 going UP starts at (2, 0, 0) and DOWN at (2, 0, 8); row 3 going RIGHT starts at
    /// (-5, 0, 4) and LEFT at (5, 0, 4).
    /// </summary>
    private Vector3 GetStartingPosition(Direction slideDirection)
    {
        int rowCount = _playArea.GetRowCount();
        int colCount = _playArea.GetColCount();

        Vector3 position = new Vector3();
        if (slideDirection == Direction.UP || slideDirection == Direction.DOWN)
        {
            int startingX = GetRandomCol();
            _takenColList.Add(startingX);
            startingX -= (_playArea.GetColCount() / 2);

            if (slideDirection == Direction.UP)
            {
                position = new Vector3(startingX, 0, 0);
            }
            else if (slideDirection == Direction.DOWN)
            {
                position = new Vector3(startingX, 0, rowCount + 1);
            }
        }
        else
        {
            int startingY = GetRandomRow();
            _takenRowList.Add(startingY);
            
            if (slideDirection == Direction.RIGHT)
            {
                position = new Vector3(-(colCount / 2) - 1, 0, startingY + 1);
            }
            else if (slideDirection == Direction.LEFT)
            {
                position = new Vector3((colCount / 2) + 1, 0, startingY + 1);
            }
        }
        return position;
    }

    /// <summary>
    /// E, M and H map to EASY, MEDIUM and HARD; indexes past the sequence's end count as H, and any
    /// other string logs an error and returns NONE.
    /// </summary>
    private BullType GetCurrentBullType()
    {
        BullType bullType = BullType.NONE;
        
        string bullTypeString;

        if (_sequenceIndex >= _sequenceArray.Length)
        {
            bullTypeString = "H";
        }
        else
        {
            bullTypeString = _sequenceArray[_sequenceIndex];
        }


        if (bullTypeString == "E")
        {
            bullType = BullType.EASY;
        }
        else if (bullTypeString == "M")
        {
            bullType = BullType.MEDIUM;
        }
        else if (bullTypeString == "H")
        {
            bullType = BullType.HARD;
        }
        else
        {
            Debug.LogError("bullTypeString " + bullTypeString + " is not valid!");
        }

        return bullType;
    }


    /// <summary>
    /// True once bullCount reaches the length of the score requirement table.
    /// </summary>
    private bool hasReachedLastRequirement(int bullCount) {
        return bullCount >= GameData.scoreRequirementPerNumOfBull.Length;
    }
    #endregion
}
