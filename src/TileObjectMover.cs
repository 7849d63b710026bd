/*
 * Moves a TileObject one board tile at a time. Initialize must supply the PlayArea first. A
 * direction becomes a neighbour of the object's parent tile, and MoveToPosition ignores the
 * request while a move is running or when the neighbour is off the board. Otherwise it tweens x
 * and z, then a timer coroutine records the new tile, clears the moving flag and raises
 * onReachedDestination. StopMoving cancels both the tween and the timer.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(TileObject))]
public class TileObjectMover : MonoBehaviour {

    public delegate void DestinationEvent();
    /// <summary>
    /// Raised when each completed or stopped-timer move finishes, with no arguments.
    /// </summary>
    public event DestinationEvent onReachedDestination;

    private bool _isMoving;
    public bool isMoving {
        get {
            return _isMoving;
        }
    }

    private PlayArea _playArea;

    public void Initialize(PlayArea playArea) {
        _playArea = playArea;
    }

    public void placeAt (Tile targetTile){
    }

    /// <summary>
    /// Direction values other than the four listed do nothing.
    /// </summary>
    public void MoveTowards(Direction directionToMove, float movementSpeed) {
        switch (directionToMove) {
            case Direction.UP:
            {
                MoveUp(movementSpeed);
            } break;
            case Direction.RIGHT:
            {
                MoveRight(movementSpeed);
            } break;
            case Direction.DOWN:
            {
                MoveDown(movementSpeed);
            } break;
            case Direction.LEFT:
            {
                MoveLeft(movementSpeed);
            } break;
            default:
                break;
        }
    }

    public void MoveUp(float moveSpeed) {
        TileObject tileObj   = gameObject.GetComponent<TileObject>();

        // Up adds 1 to the parent tile's row, down subtracts 1; right adds 1 to the column, left
        // subtracts 1.
        int colPos   = tileObj.parentTile.colPos;
        int rowPos   = tileObj.parentTile.rowPos + 1;

        MoveToPosition(colPos, rowPos, moveSpeed);
    }

    public void MoveRight(float moveSpeed) {
        TileObject tileObj   = gameObject.GetComponent<TileObject>();

        int colPos   = tileObj.parentTile.colPos + 1;
        int rowPos   = tileObj.parentTile.rowPos;

        MoveToPosition(colPos, rowPos, moveSpeed);

    }

    public void MoveDown(float moveSpeed) {
        TileObject tileObj   = gameObject.GetComponent<TileObject>();

        int colPos   = tileObj.parentTile.colPos;
        int rowPos   = tileObj.parentTile.rowPos - 1;

        MoveToPosition(colPos, rowPos, moveSpeed);
    }

    public void MoveLeft(float moveSpeed) {
        TileObject tileObj   = gameObject.GetComponent<TileObject>();

        int colPos   = tileObj.parentTile.colPos - 1;
        int rowPos   = tileObj.parentTile.rowPos;

        MoveToPosition(colPos, rowPos, moveSpeed);

    }

    /// <summary>
    /// The object stays where the tween left it, and its tile is not updated, because the placing
    /// coroutine is also stopped.
    /// </summary>
    public void StopMoving() {
        _isMoving   = false;
        LeanTween.cancel(gameObject);
        StopAllCoroutines();
    }

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    private void MoveToPosition(int colPos, int rowPos, float moveSpeed) {
        // Blocks a second move until the first one's timer ends.
        if (_isMoving == true)
            return;

        // Column then row, matching GetWalkableTileAt; null means the neighbour is off the board.
        Tile targetTile   = _playArea.GetWalkableTileAt(colPos, rowPos);

        if (targetTile == null) {
            return;
        }

        float targetX   = targetTile.transform.position.x;
        float targetZ   = targetTile.transform.position.z;

        // moveSpeed is a duration in seconds; for example, 0.3 reaches the tile after 0.3 s, and
        // larger values are slower.
        LeanTween.moveX(gameObject, targetX, moveSpeed);
        LeanTween.moveZ(gameObject, targetZ, moveSpeed);
        _isMoving   = true;

        StartCoroutine(OnReachedDestination(moveSpeed, targetTile));
    }

    private IEnumerator OnReachedDestination(float delay, Tile targetTile) {
        // Arrival is decided by the same delay as the tween, not by tween completion.
        yield return new WaitForSeconds(delay);
        TileObject tileObject   = gameObject.GetComponent<TileObject>();
        // StopMoving clears _isMoving and stops this coroutine, so a stopped move neither claims the
        // target tile nor raises the listener below.
        if (_isMoving == true)
            _playArea.PlaceTileObjectAt(tileObject, targetTile);
        // Cleared before the listener runs, so a listener can start the next move without it being
        // blocked.
        _isMoving   = false;
        if (onReachedDestination != null) {
            onReachedDestination();
        }
    }
}
