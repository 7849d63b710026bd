/*
 * Camera image effect that renders each frame through the base class material with its _SatValue
 * set to strength, limited to 0 to 1 in the inspector.
 */
using System;
using UnityEngine;

using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu ("Image Effects/Color Adjustments/Sepia Tone")]
public class ValraroSepiaTone : ImageEffectBase
{
    [Range(0.0f, 1.0f)]
    public float strength = 0.05f;

    // Called by camera to apply image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_SatValue", strength);
        Graphics.Blit (source, destination, material);
    }
}
