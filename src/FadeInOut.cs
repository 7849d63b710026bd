/*
 * Pulses the renderer's material alpha between minimumValue and maximumValue while enabled.
 * StartFade sets alpha to the maximum and starts descending. Update then moves alpha by fadeSpeed
 * per second and reverses at each bound. StopFade halts the pulse and leaves alpha at the maximum.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))] 
public class FadeInOut : MonoBehaviour {
    public float minimumValue = 0.0f;
    public float fadeSpeed = 1.0f;
    public float maximumValue = 1.0f;
    private Renderer _renderer;
    /// <summary>
    /// Gates Update, so fading runs only between StartFade and StopFade calls.
    /// </summary>
    private bool _isEnabled = false;
    private bool _isGoingDown = true;

    public void StartFade() {
        _isEnabled = true;
        _isGoingDown = true;
        SetMaterialAlphaTo(maximumValue);
    }

    public void StopFade() {
        _isEnabled = false;
        SetMaterialAlphaTo(maximumValue);
    }

    public void SetFadeSpeed(float amount) {
        fadeSpeed = amount;
    }

	void Start () {
        _renderer = gameObject.GetComponent<Renderer>();
	}

	void Update () {
        if (_isEnabled)
        {
            if (_isGoingDown)
            {
                // Alpha is not clamped, so it can pass a bound by up to one frame's step before
                // the direction flips.
                var currentValue = _renderer.material.color.a - Time.deltaTime * fadeSpeed;
                SetMaterialAlphaTo(currentValue);
                if (_renderer.material.color.a <= minimumValue)
                {
                    _isGoingDown = false;
                }
            }
            else
            {
                var currentValue = _renderer.material.color.a + Time.deltaTime * fadeSpeed;
                SetMaterialAlphaTo(currentValue);
                if (_renderer.material.color.a >= maximumValue)
                {
                    _isGoingDown = true;
                }
            }
        }
    }

    private void SetMaterialAlphaTo(float amount) {
        // Reading Renderer.material gives this renderer its own material instance, so only this
        // object's colour changes.
        var currentColor = _renderer.material.color;
        _renderer.material.color = new Color(currentColor.r, currentColor.g, currentColor.b, amount);
    }
}
