/*
 * Swaps and blends textures on a tile's material. Start caches the Renderer, and the one-argument
 * fade and both coroutines use it, so those calls need Start to have run first. A fade writes the
 * two textures into _MainTex and _Texture2, steps _Blend from 0 to 1, and then leaves only the
 * target in _MainTex. The array animation shows each frame in turn.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Renderer))]
public class CornerTile : MonoBehaviour {
    
    private Renderer renderer;
    /// <summary>
    /// Seconds each animation frame is held; the frame changes only once the timer goes past this,
    /// so 0 still holds each frame for one rendered frame.
    /// </summary>
    public float frameChangeTime;
    
    // Use this for initialization
    void Start ()
    {
        renderer = GetComponent<Renderer>();
    }
    
    void RandomizeMaterialTexture() {
        // Random.Range with ints leaves out the top bound, so this picks 1 or 2.
        int randomTexAtlas  = Random.Range(1, 3);

        Texture texture          = Resources.Load("Images/Tiles/corner" + randomTexAtlas) as Texture;

        GetComponent<Renderer>().material.SetTexture ("_MainTex", texture);

    }

    public void FadeBetweenTwoTextures(Texture from, Texture to) {
        StartCoroutine(fadeCoroutine(from, to));
    }

    public void FadeBetweenTwoTextures(Texture to) {
        StartCoroutine(fadeCoroutine(renderer.material.mainTexture, to));
    }

    public void AnimateTextureArray(Texture[] textureArray) {
        StartCoroutine(textureSwapCoroutine(textureArray));
    }

    /// <summary>
    /// Blend grows by frame time, so the fade lasts about one second at any frame rate; for
    /// example, at 0.4 s per frame _Blend goes 0.4, 0.8, then clamps from 1.2 to 1.
    /// </summary>
    IEnumerator fadeCoroutine(Texture from, Texture to) {
        float fade = 0;
        
        renderer.material.SetTexture("_MainTex", from);
        renderer.material.SetTexture ("_Texture2", to);
        renderer.material.SetFloat ("_Blend", 0);

        while (fade < 1f) {
            fade += Time.deltaTime;
            if(fade >= 1f) {
                fade = 1f;
            }
            renderer.material.SetFloat ("_Blend", fade);
            yield return null;
        }

        renderer.material.SetTexture("_MainTex", to);
        renderer.material.SetTexture("_Texture2", null);
        renderer.material.SetFloat ("_Blend", 0);
    }
    
    IEnumerator textureSwapCoroutine(Texture[] textureArray) {
        int index   = 0;

        float timer = 0f;
        
        // The array needs at least one entry, because index 0 is read before the loop.
        renderer.material.SetTexture("_MainTex", textureArray[index]);

        // Frame 0 is shown at once; after each wait the index advances and that frame is shown, so
        // every entry is shown once, ending on the last.
        while (index < textureArray.Length - 1) { // -1 to not include the last on the array. No changing is needed.

            while (timer <= frameChangeTime) {

                timer   += Time.deltaTime;

                yield return null;
            }

            index++;
            renderer.material.SetTexture("_MainTex", textureArray[index]);
            timer   = 0f;
        }
    }
}
