using UnityEngine;

/// <summary>
/// Marker that tells TileRow which children count as walkable tiles.
/// </summary>
public class Walkable : MonoBehaviour {
	public Walkable () { }

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}
}
