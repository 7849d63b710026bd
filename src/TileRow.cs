/*
 * One row of board tiles. Initialize stores the row index. InitializeWalkableTiles then collects
 * the Walkable children in hierarchy order and gives each Tile its column and this row, so
 * Initialize must come first. Column lookup returns null when out of range.
 */
using UnityEngine;

public class TileRow : MonoBehaviour {
    private Walkable[] _walkableTileArray;
    public Walkable[] walkableTileArray {
        get {
            return _walkableTileArray;
        }
    }

    private int _rowCount;

	public void Initialize(int rowCount) {
        _rowCount = rowCount;
    }    

    public Tile GetTileAtColumn(int columnNumber) {
        // A column outside 0 to Length-1 gives null.
        if (columnNumber < 0 || columnNumber >= _walkableTileArray.Length) {
            return null;
        } else {
            return _walkableTileArray[columnNumber].gameObject.GetComponent<Tile>();
        }
    }

    public Walkable GetFirstWalkableTile() {
        // Reads without bounds checks, so the row needs at least one tile.
        return walkableTileArray[0];
    }

    public Walkable GetLastWalkableTile() {
        return walkableTileArray[walkableTileArray.Length - 1];
    }

	// Update is called once per frame
	void Update () {
	   
	}

    // Use this for initialization
    public void InitializeWalkableTiles () {
        // Child order sets the column numbers, so reordering children in the hierarchy renumbers
        // columns.
        _walkableTileArray = transform.GetComponentsInChildren<Walkable>();
        int colCount = 0;
        foreach (Walkable walkable in _walkableTileArray) {
            walkable.GetComponent<Tile>().Initialize(colCount, _rowCount);
            colCount++;
        }
    }
}
