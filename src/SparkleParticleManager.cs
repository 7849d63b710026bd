using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SparkleParticleManager : MonoBehaviour
{
    public Image[] sparkleInstances;

    public float emissionDelay;

    //How far from the center attractor point the particles will travel before fading?
    public float rangeFromCenter;
    private int particleIndex = 0;

    void OnEnable()
    {
        StartCoroutine(LoopParticleFountain());
    }

    /// <summary>
    /// Reuses a fixed pool of sparkle images in round-robin order, one every emissionDelay seconds;
    /// an empty pool throws on the first pass.
    /// </summary>
    private IEnumerator LoopParticleFountain()
    {
        while(true)
        {
            ThrowSparkle(sparkleInstances[particleIndex]);
            particleIndex++;

            if(particleIndex >= sparkleInstances.Length)
            {
                particleIndex = 0;
            }

            yield return new WaitForSeconds(emissionDelay);
        }
    }

    //distance from center. We just pick a random position from the center.
    private void ThrowSparkle(Image sparkle)
    {
        sparkle.gameObject.SetActive(true);
        // The random factor can be negative, which only flips the direction, so offsets stay
        // within rangeFromCenter of this transform.
        var range = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(-rangeFromCenter, rangeFromCenter);
        var posToMoveTo = this.transform.position;
        posToMoveTo.y += range.y;
        posToMoveTo.x += range.x;
        
        sparkle.transform.position = posToMoveTo;
        sparkle.GetComponent<SparkleParticle>().BeginFade();
    }
}
