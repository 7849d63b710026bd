/*
 * One board cell. TileRow sets its logical row and column through Initialize, and PlayArea stores
 * the same values in arrayRow and arrayCol. The cell keeps one resident TileObject and makes
 * itself that object's parent. Its texture code works like the other tiles: the renderer is cached
 * in Start, a fade blends two textures through _Blend, and AnimateTextureArray shows frames in
 * turn.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Renderer))]
public class Tile : MonoBehaviour {
    private int _rowPos;
    public int rowPos {
        get {
            return _rowPos;
        }
    }

    private int _colPos;
    public int colPos {
        get {
            return _colPos;
        }
    }

    private TileObject _resident;

    /// <summary>
    /// Written by PlayArea when building its grid; FindTileInGrid searches by these.
    /// </summary>
    public int arrayRow;
    public int arrayCol;
    private Renderer renderer;
    /// <summary>
    /// Seconds each animation frame is held before moving to the next.
    /// </summary>
    public float frameChangeTime;

    /// <summary>
    /// Holds one resident; a later call replaces it, and a null tileObject throws at SetParent.
    /// </summary>
    public void SetResident(TileObject tileObject) {
        _resident   = tileObject;
        _resident.SetParent(this);
    }

    /// <summary>
    /// Takes the column before the row.
    /// </summary>
    public void Initialize(int colPos, int rowPos) {
        _rowPos = rowPos;
        _colPos = colPos;
    }


    // Use this for initialization
    void Start ()
    {
        renderer = GetComponent<Renderer>();
    }
    void Update ()
    {
    }


    void RandomizeMaterialTexture() {
        // The int Random.Range leaves out 4, so this loads main1, main2 or main3.
        int randomTexAtlas  = Random.Range(1, 4);

        Texture texture          = Resources.Load("Images/Tiles/main" + randomTexAtlas) as Texture;

        GetComponent<Renderer>().material.SetTexture ("_MainTex", texture);

    }

    public void FadeBetweenTwoTextures(Texture from, Texture to) {
        StartCoroutine(fadeCoroutine(from, to));
    }

    public void FadeBetweenTwoTextures(Texture to) {
        // Reads the renderer cached in Start, so it needs Start to have run first.
        StartCoroutine(fadeCoroutine(renderer.material.mainTexture, to));
    }

    public void AnimateTextureArray(Texture[] textureArray) {
        StartCoroutine(textureSwapCoroutine(textureArray));
    }

    /// <summary>
    /// _Blend rises by frame time and clamps at 1, so the blend takes about a second; afterwards
    /// only the target stays in _MainTex.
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
        
        // Index 0 is read before the loop, so an empty array throws here.
        renderer.material.SetTexture("_MainTex", textureArray[index]);

        // Frame 0 is shown at once; each step advances, then sets the frame at the new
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
