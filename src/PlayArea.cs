/*
 * Builds the board and places objects on it. Awake sets the static instance, has each child
 * TileRow number itself and collect its tiles, then copies the tiles into a 7x7 grid indexed [row,
 * column] and stamps each one's arrayRow and arrayCol. Lookups go either through the rows, with
 * bounds checks that return null, or through the fixed grid. The placement methods first record
 * the object as the tile's resident, then move it there at once, by tween, or by a drop from
 * above.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayArea : MonoBehaviour {
    private TileRow[] _tileRowArray;

    /// <summary>
    /// Rows and tiles are written here by their child order, so the grid scans expect exactly 7
    /// rows of 7 tiles; more throws, and fewer leaves null cells.
    /// </summary>
    private Tile[,] _tileGrid = new Tile[7,7];
    string[,]       strArr    = new string[2,3];
    /// <summary>
    /// Holds the last PlayArea to run Awake.
    /// </summary>
    public static PlayArea _instance;

	void Awake () {
        _instance = this;
        InitializeTileRows();
        InitializeTileGrid();
    }

    // Update is called once per frame
    void Update()
    {
    }

	/// <summary>
	/// Takes column first, then row; it returns null when either index is off the board (the row is
	/// checked here, the column by TileRow).
	/// </summary>
	public Tile GetWalkableTileAt(int column, int row) {
        TileRow tileRow = GetTileRowAt(row);
        if (tileRow != null) {
            return tileRow.GetTileAtColumn(column);
        } else {
            return null;
        }
    }

    public int GetColCount() {
       // Reads the width from row 0, so it needs at least one row and rows of equal length.
       return _tileRowArray[0].walkableTileArray.Length;
    }

    public int GetRowCount() {
        return _tileRowArray.Length;
    }


    public int GetRandomColumn() {
        // The seed is advanced before each draw; the int Random.Range leaves out the count, so the
        // result is a valid index from 0 to count-1.
        NemesisGameManager.instance.AdvanceRandomSeed();
        return Random.Range(0, GetColCount());
    }

    public int GetRandomRow() {
        NemesisGameManager.instance.AdvanceRandomSeed();
        return Random.Range(0, GetRowCount());
    }

    public void PlaceTileObjectAt(TileObject tileObject, Tile tile) {
        tile.SetResident(tileObject);
        
        float targetX       = tile.transform.position.x;
        float targetZ       = tile.transform.position.z;
        // Keeps the tile's x and z and sets y to 0.
        Vector3 targetPos   = new Vector3(targetX, 0 , targetZ);

        
        tileObject.gameObject.transform.position = targetPos;
        
    }

    public void LeanTweenObjectAt(TileObject tileObject, Tile tile) {
        tile.SetResident(tileObject);
        
        float targetX       = tile.transform.position.x;
        float targetZ       = tile.transform.position.z;
        Vector3 targetPos   = new Vector3(targetX, 0 , targetZ);

        // Residency is recorded at once, while the object takes 1 second to arrive.
        LeanTween.move(tileObject.gameObject, targetPos, 1.0f);
    }

    public void PlaceTileObjectAbove(TileObject tileObject, Tile tile, float timeToLerpDown, System.Action CallOnLanding) {
        tile.SetResident(tileObject);
               
        float targetX       = tile.transform.position.x;
        float targetZ       = tile.transform.position.z;
        // Starts the object 10 units above the tile; PickUp is given a resting height of -0.45.
        Vector3 targetPos   = new Vector3(targetX, 10f , targetZ);
        tileObject.gameObject.transform.position = targetPos;
        targetPos.y = -0.45f;
        tileObject.GetComponent<PickUp>().OnMoveToARandomPosition(targetPos, timeToLerpDown);

        // Only Rose and Sword objects get a fall coroutine and the landing callback; a new fall of
        // the same kind stops the running one, so at most one runs per kind.
        if (tileObject.gameObject.name.Contains("Rose")) {
            if (roseFallCoroutine != null)
                StopCoroutine(roseFallCoroutine);
            roseFallCoroutine   = LerpObjectDownward(tileObject, timeToLerpDown, CallOnLanding);
            StartCoroutine(roseFallCoroutine);
        }
        if (tileObject.gameObject.name.Contains("Sword")) {
            if (swordFallCoroutine != null)
            StopCoroutine(swordFallCoroutine);
            swordFallCoroutine   = LerpObjectDownward(tileObject, timeToLerpDown, CallOnLanding);
            StartCoroutine(swordFallCoroutine);

        }
    }

    /// <summary>
    /// Each field keeps the running fall of its kind so it can be stopped.
    /// </summary>
    private IEnumerator swordFallCoroutine;
    private IEnumerator roseFallCoroutine;

    /// <summary>
    /// Moves y to 0 over timeToLerpDown seconds of unpaused time. For example, with 0.5 s, after
    /// 0.25 s lerpStep is 0.5 and the object is halfway down. With 0 s, the first unpaused frame
    /// makes lerpStep infinite and Lerp clamps it to the end.
    /// </summary>
    private IEnumerator LerpObjectDownward(TileObject tileObject, float timeToLerpDown, System.Action CallOnLanding) {
        Vector3 startPos    = tileObject.transform.position;
        Vector3 endPos      = tileObject.transform.position;
        endPos.y            = 0f;

        float lerpStep      = 0;
        float timeer        = 0f;
        float timeToComplete    = timeToLerpDown;
        while (lerpStep < 1f) {
            if (!GamePauseManager._instance.isPaused) {
                timeer      += Time.deltaTime;

                lerpStep    = timeer / timeToComplete;

                if (tileObject != null)
                    tileObject.transform.position   = Vector3.Lerp(startPos, endPos, lerpStep);
            }
            yield return null;
        }
        // CallOnLanding must not be null; it runs even when tileObject is gone.
        CallOnLanding();
        if (tileObject != null && tileObject.gameObject.name.Contains("Rose"))
            tileObject.transform.GetChild(0).GetComponent<Animation>().Play();
        
    }

    public float GetDistanceBetweenTiles() {
        // Uses the first two rows, so it needs at least two.
        return Vector3.Distance(_tileRowArray[0].transform.position, _tileRowArray[1].transform.position);
    }



    /// <summary>
    /// Checks all 49 cells and returns the last match, or null if none matches.
    /// </summary>
    public Tile FindTileInGrid(int arrayRow, int arrayCol) {
        Tile targetTile = null;
        for (int row = 0; row < 7; row++) {
            for (int col = 0; col < 7; col++) {
                if (_tileGrid[row,col].arrayRow == arrayRow && _tileGrid[row,col].arrayCol == arrayCol) {
                    targetTile = _tileGrid[row,col];
                }
            }
        }
        return targetTile;
    }

    /// <summary>
    /// Returns the tiles at both ends of the base tile's column and row; for example, base (2,4)
    /// gives (0,4), (6,4), (2,0) and (2,6). A base on an edge can appear in its own list.
    /// </summary>
    public List<Tile> FindEndTilesFromGivenTile(Tile baseTile) {
        int baseCol         = baseTile.arrayCol;
        int baseRow         = baseTile.arrayRow;
        List<Tile> endTiles = new List<Tile>();

        endTiles.Add(_tileGrid[0, baseCol]);
        endTiles.Add(_tileGrid[6, baseCol]);
        endTiles.Add(_tileGrid[baseRow, 0]);
        endTiles.Add(_tileGrid[baseRow, 6]);

        return endTiles;
    }
    
    private void InitializeTileRows() {
        _tileRowArray   = GetComponentsInChildren<TileRow>();

        int rowCount    = 0;
        foreach (TileRow tileRow in _tileRowArray) {
            // Initialize must run before InitializeWalkableTiles, which passes this row index to
            // every tile.
            tileRow.Initialize(rowCount);
            tileRow.InitializeWalkableTiles();
            rowCount++;
        }
    }

    /// <summary>
    /// The values written match each tile's rowPos and colPos, because both come from the same row
    /// and child order.
    /// </summary>
    private void InitializeTileGrid() {
        for (int i = 0; i < _tileRowArray.Length; i++) {
            if (_tileRowArray[i].walkableTileArray == null) {
                Debug.Log("Walkable Tiles NULL");
            }
            for (int j = 0; j < _tileRowArray[i].walkableTileArray.Length; j++) {
                _tileRowArray[i].walkableTileArray[j].name = "(" + i + "," + j + ")";

                _tileGrid[i,j]          = _tileRowArray[i].walkableTileArray[j].GetComponent<Tile>();
                _tileGrid[i,j].arrayCol = j;
                _tileGrid[i,j].arrayRow = i;
            }
        }
    }

    private TileRow GetTileRowAt(int rowNumber) {
        if (rowNumber < 0 || rowNumber >= _tileRowArray.Length) {
            return null;
        } else {
            return _tileRowArray[rowNumber];
        }
    }
}
