/*
 * Animates a fire material every frame. It scrolls the main texture offset diagonally and fades
 * the color between dimColor and brightColor, reversing direction each time lerpVal reaches 1.
 */
using System.Collections;
using UnityEngine;

public class FireShaderController : MonoBehaviour
{


    Renderer renderer;
    public float multiplier;
    public Color dimColor, brightColor;

    Color colorUsed = Color.white;

    bool increasing;

    float lerpVal;

    void Start()
    {
        renderer = GetComponent<Renderer>();

        StartCoroutine(OscillateColors());
    }

    IEnumerator OscillateColors()
    {

        while (true)
        {
            if (lerpVal >= 1f)
            {
                lerpVal = 0f;
                increasing = !increasing;
            }
            // With multiplier 0.5, one fade takes 2 seconds; lerpVal is reset to 0 and the
            // direction flips at the start of the next frame.
            lerpVal += Time.deltaTime * multiplier;

            // The offset equals lerpVal, so the texture scrolls from 0 to 1 and jumps back to 0 on
            // each reset.
            renderer.material.mainTextureOffset = new Vector2(lerpVal, lerpVal);

            if (increasing)
            {
                colorUsed = Color.Lerp(dimColor, brightColor, lerpVal);
            }


            if (!increasing)
            {
                colorUsed = Color.Lerp(brightColor, dimColor, lerpVal);
            }

            renderer.material.color = colorUsed;

            yield return null;
        }
    }
}
