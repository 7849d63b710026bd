/*
 * Pulses a UI Text's alpha between minimumValue and maximumValue from the first frame, with no
 * enable switch. Start sets alpha to the maximum. Update moves it by fadeSpeed per second,
 * reversing at each bound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Text))]
public class FadeInOutText : MonoBehaviour {
    public float minimumValue = 0.0f;
    public float fadeSpeed = 1.0f;
    public float maximumValue = 1.0f;

    private Text _textLabel;
    private bool _isGoingDown = true;

    void Start () {
        _textLabel = gameObject.GetComponent<Text>();
        _isGoingDown = true;
        SetTextAlphaTo(maximumValue);
    }

    void Update () {
        if (_isGoingDown)
        {
            var currentValue = _textLabel.color.a - Time.deltaTime * fadeSpeed;
            SetTextAlphaTo(currentValue);
            // With fadeSpeed 1, minimum 0 and maximum 1, the fade down takes about one second and
            // a full cycle about two.
            if (_textLabel.color.a <= minimumValue)
            {
                _isGoingDown = false;
            }
        }
        else
        {
            var currentValue = _textLabel.color.a + Time.deltaTime * fadeSpeed;
            SetTextAlphaTo(currentValue);
            if (_textLabel.color.a >= maximumValue)
            {
                _isGoingDown = true;
            }
        }
    }

    private void SetTextAlphaTo(float amount)
    {
        _textLabel.color = new Color(_textLabel.color.r, _textLabel.color.g, _textLabel.color.b, amount);
    }
}
