/*
 * Base class for pickup spawners, holding the shared game manager and the canSpawn switch, and
 * finding a random tile inside the board's border that differs from the object's current tile.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public float objectDownTravelTime = 0.0f;

    #region Hidden Public Variables

    protected GameManager _gameManager;

    public bool canSpawn = true;

    #endregion

    public void StopSpawning() {
        canSpawn = false;
    }

    #region Private Functions

    /// <summary>
    /// Does nothing once StopSpawning has been called; otherwise drops the object onto the walkable
    /// tile at the chosen column and row.
    /// </summary>
    protected void MoveToARandomPosition(GameObject toMove)
    {
        if(canSpawn == false) {
            return;
        }

        Vector2 newPos = getNewValidPosition(toMove);
        Tile tileToMoveTo = _gameManager.playArea.GetWalkableTileAt((int)newPos.x, (int)newPos.y);
        TileObject tileObject = toMove.GetComponent<TileObject>();
        PlayArea playArea = base.gameObject.GetComponent<PlayArea>();
        playArea.PlaceTileObjectAbove(tileObject, tileToMoveTo, objectDownTravelTime, ToCallOnLanding);
    }

    private void ToCallOnLanding()
    {

    }

    protected Vector2 getNewValidPosition(GameObject toMove)
    {
        TileObject tileObject = toMove.GetComponent<TileObject>();
        PlayArea playArea = base.gameObject.GetComponent<PlayArea>();

        int tileXPos = 0;
        int tileYPos = 0;

        if (tileObject.parentTile != null)
        {
            tileXPos = tileObject.parentTile.colPos;
            tileYPos = tileObject.parentTile.rowPos;
        }

        int randomX = 0;
        int randomY = 0;

        int triesCount = 0;

        // Int Range excludes the maximum, so with 9 columns x is 1 to 7 and the outer ring is
        // never chosen; redraws stop after 1001 tries even if the current tile came up again.
        do
        {
            randomX = UnityEngine.Random.Range(1, playArea.GetColCount() - 1);
            randomY = UnityEngine.Random.Range(1, playArea.GetRowCount() - 1);
            triesCount++;
        }
        while (randomX == tileXPos && randomY == tileYPos && triesCount <= 1000);

        return new Vector2(randomX, randomY);
    }
    #endregion
}
