/*
 * Records which tile an object sits on. Initialize passes the play area on to a TileObjectMover on
 * the same object when there is one.
 */
using UnityEngine;

public class TileObject : MonoBehaviour 
{
    private Tile _parentTile;

    public Tile parentTile
    {
        get { return _parentTile; }
    }

    public void SetParent(Tile tile)
    {
        _parentTile = tile;
    }

    public void Initialize(PlayArea playArea)
    {
        TileObjectMover tileObjectMover = gameObject.GetComponent<TileObjectMover>();

        if (tileObjectMover != null)
        {
            tileObjectMover.Initialize(playArea);
        }
    }
    
    private void Start()
    {
    }

    private void Update()
    {
    }
}
