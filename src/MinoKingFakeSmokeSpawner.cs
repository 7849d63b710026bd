/*
 * Repeatedly moves one smoke object to a random spot from possiblePositions and re-enables it, at
 * random intervals between the min and max delay, until stopped.
 */
using UnityEngine;
using System.Collections;

public class MinoKingFakeSmokeSpawner : MonoBehaviour {

    public Transform[] possiblePositions;

    public GameObject smokeInstance;

    public bool canSpawnSmoke = false;

    public float minDelayBetweenSmoke;
    public float maxDelayBetweenSmoke;

	public void StartRandomSpawning()
    {
        canSpawnSmoke = true;
        // Started by name so StopSpawningSmoke can stop it with the same string; clearing
        // canSpawnSmoke alone would end the loop only after the current wait.
        StartCoroutine("RandomSpawnCoroutine");
    }

    public void StopSpawningSmoke() {
        canSpawnSmoke = false;
        StopCoroutine("RandomSpawnCoroutine");
    }
    
    private IEnumerator RandomSpawnCoroutine() {
        
        while(canSpawnSmoke)
        {
            yield return new WaitForSeconds(Random.Range(minDelayBetweenSmoke, maxDelayBetweenSmoke));
            
            if(GamePauseManager._instance.isPaused == false)
            {
                int randIndex = Random.Range(0,possiblePositions.Length);
                smokeInstance.transform.position = possiblePositions[randIndex].position;
                smokeInstance.gameObject.SetActive(false);
                smokeInstance.gameObject.SetActive(true);
            }
        }
    }

}
