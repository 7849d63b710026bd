/*
 * Tile-side visuals. Start caches the Renderer and gives the material a random side texture. Fades
 * and frame animation then work on that cached material: a fade blends _MainTex into _Texture2
 * through _Blend and ends with the target in _MainTex. AnimateTextureArray steps through the
 * frames, holding each for frameChangeTime seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Renderer))]
public class SideTile : MonoBehaviour {
    
    private Renderer renderer;
    /// <summary>
    /// Seconds each frame is held; a frame changes only after the timer exceeds this value.
    /// </summary>
    public float frameChangeTime;
    
    // Use this for initialization
    void Start ()
    {
        renderer = GetComponent<Renderer>();
        RandomizeMaterialTexture();
    }
    
    void RandomizeMaterialTexture() {
        // The int Random.Range leaves out 3, so this loads side1 or side2.
        int randomTexAtlas  = Random.Range(1, 3);

        // Resources.Load returns null when no asset has that path, and the material then gets a
        // null texture.
        Texture texture          = Resources.Load("Images/Tiles/side" + randomTexAtlas) as Texture;

        GetComponent<Renderer>().material.SetTexture ("_MainTex", texture);

    }

    public void FadeBetweenTwoTextures(Texture from, Texture to) {
        StartCoroutine(fadeCoroutine(from, to));
    }

    public void FadeBetweenTwoTextures(Texture to) {
        // Reads the cached renderer, so it needs Start to have run.
        StartCoroutine(fadeCoroutine(renderer.material.mainTexture, to));
    }

    public void AnimateTextureArray(Texture[] textureArray) {
        StartCoroutine(textureSwapCoroutine(textureArray));
    }

    /// <summary>
    /// _Blend grows by frame time and clamps at 1, so the fade takes about one second; at 0.5 s per
    /// frame it takes two steps.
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
        
        // Index 0 is read before any check, so the array needs at least one entry.
        renderer.material.SetTexture("_MainTex", textureArray[index]);

        // Frame 0 is set at once; each later step moves on, then sets the frame at the new
        // index.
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
