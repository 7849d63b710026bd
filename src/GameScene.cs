/*
 * Puts the player on the walkable tile at column 3, row 3 and gives it this object's GameManager.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {
    public PlayArea playArea;
    public Player player;
    

    // Use this for initialization
    void Start () {
        if (playArea == null) {
            Debug.LogError("playArea should not be null!");
        }
        if (player == null) {
            Debug.LogError("player should not be null!");
        }
        // In Start, PlayArea's Awake has already built its rows; the null checks only log, so
        // setup still runs.
        SetupPlayer();
    }

    void SetupPlayer() {
        Tile targetTile = playArea.GetWalkableTileAt(3,3);
        player.Initialize(targetTile, gameObject.GetComponent<GameManager>());
    }
}
