/*
 * Fades a UI Image from startColor to endColor over colorFadeTime seconds, then deactivates the
 * object; BeginFade restarts the fade, and Awake must cache the Image before it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class SparkleParticle : MonoBehaviour
{
    public float colorFadeTime;
    public Color startColor;
    public Color endColor;
    private Image image;
    private Coroutine fadeRoutine;
    
    public void BeginFade()
    {
        // Stopping the running fade keeps two coroutines from writing the color at once.
        if (fadeRoutine != null)
            StopCoroutine(fadeRoutine);
        fadeRoutine = StartCoroutine(SparkleAndFade());
    }

    void Awake()
    {
        image = GetComponent<Image>();
    }

    IEnumerator SparkleAndFade()
    {
        var lerpStep = 0f;
        var lerpTime = 0f;

        while (lerpStep < 1)
        {
            yield return null;

            lerpTime += Time.deltaTime;
            // At 60 fps with colorFadeTime 0.5, lerpStep reaches 1 after about 30 frames;
            // Color.Lerp clamps any overshoot to endColor.
            lerpStep = lerpTime / colorFadeTime;

            image.color = Color.Lerp(startColor, endColor, lerpStep);
        }

        gameObject.SetActive(false);
    }
}
