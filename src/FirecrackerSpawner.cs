/*
 * Places a single firecracker at startup: Initialize instantiates it under pickupsContainer, sets
 * it at the top or right spawn point, then drops it onto a random tile through the base Spawner,
 * which does nothing once spawning has stopped.
 */
using UnityEngine;

public class FirecrackerSpawner : Spawner
{
    public Object firecrackerPrefab;

    public Transform pickupsContainer;
    public Transform rightSpawn;
    public Transform topSpawn;

    #region Public Functions
    public void Initialize(GameManager gameManager)
    {
        _gameManager = gameManager;

        // _gameManager must be set first, since SpawnAFirecracker passes its play area to the
        // firecracker.
        Firecracker firecracker = SpawnAFirecracker();
        firecracker.transform.position = GetRandomSpawnPos();

        MoveToARandomPosition(firecracker.gameObject);
    }

    public void OnFirecrackerPickup(Firecracker firecracker)
    {

    }
    #endregion
    #region Private Functions
    public Firecracker SpawnAFirecracker()
    {   
        GameObject firecrackerObj = (GameObject) Instantiate(firecrackerPrefab);
        firecrackerObj.transform.parent = pickupsContainer;
        Firecracker firecracker = firecrackerObj.GetComponent<Firecracker>();
        firecracker.Initialize(_gameManager.playArea, this);
        return firecracker;
    }

    private Vector3 GetRandomSpawnPos()
    {
        Vector3 spawnPos = Vector3.zero;

        // Int Range excludes 2, so the result is 0 or 1 and each spawn point is equally likely.
        int rand = Random.Range(0, 2);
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
    #endregion

    #region Monobehaviour Callbacks
    void Start ()
    {
	
	}
    #endregion
}
