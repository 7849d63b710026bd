/*
 * Swaps the scratch texture of the NoiseAndScratches effect at random, holding each choice for a
 * random time between minDurationChange and maxDurationChange seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(NoiseAndScratches))]
public class ScratchRandomizer : MonoBehaviour
{
    public Texture[] randomTextures; 
    public float minDurationChange = 2.0f;
    public float maxDurationChange = 10.0f; 
    
    void Start () {
        StartCoroutine(ChangeScratches());
    }

    IEnumerator ChangeScratches() {
        NoiseAndScratches imageEffect = GetComponent<NoiseAndScratches>();

        for(;;) {
           // randomTextures must not be empty, since int Range(0, 0) returns 0 and would index an
           // empty array.
           imageEffect.scratchTexture = randomTextures[(Random.Range(0,randomTextures.Length))];
            yield return new WaitForSeconds(Random.Range(minDurationChange, maxDurationChange));
        }
    }


}
