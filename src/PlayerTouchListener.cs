/*
 * Reads the first touch and turns it into swipe or tap events for subscribers. A Began phase
 * records the start point and arms a gesture. An Ended phase reports a tap when the finger moved
 * less than the minimums on both axes. Otherwise the larger axis of movement is compared with a
 * threshold scaled to the screen, and one onSwipe direction is raised. Nothing is read while the
 * game is paused or over.
 */
using UnityEngine;

public class PlayerTouchListener : MonoBehaviour
{
    //For detecting swipe distance required, lower value = easier detection / more sensitive finger flick
    public float minSwipeDistY;
    public float minSwipeDistX;

    /// <summary>
    /// These two come from Input.mousePosition and drive swipes in OnTouchEnded, while _startPos
    /// comes from the touch itself and drives tap detection.
    /// </summary>
    private Vector3 _touchStart;
    private Vector3 _touchEnd;

    //For mobile touch support

    private Vector2 _startPos;

    public delegate void SwipeEvent(Direction direction);
    public event SwipeEvent onSwipe;

    public delegate void TapEvent();
    public event TapEvent onTap;

    #region Custom Functions

    /// <summary>
    /// Set when a touch begins. The tap check and the swipe handlers all require it.
    /// </summary>
    private bool _onTouchBegan;
    #endregion Custom Functions

    #region Unity Functions

    private void Update()
    {
        if (GamePauseManager._instance.isPaused) { return; }
        if (GameManager._instance.isGameOver) { return; }

        if (Input.touchCount > 0)
        {
            // Only the first touch is considered; any other fingers are ignored.
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    OnTouchBegan(touch);
                    break;

                case TouchPhase.Ended:
                    OnTouchEnded(touch);
                    break;

                // Moved phases do nothing, so swipes are judged only when the finger lifts.
                case TouchPhase.Moved:
                    break;
            }
        }
    }

    private void OnTouchBegan(Touch touch)
    {
        _startPos = touch.position;
        _touchStart = Input.mousePosition;
        _onTouchBegan = true;
    }

    /// <summary>
    /// Detects a swipe as soon as the finger passes the scaled minimum on one axis, checking
    /// vertical first, then disarms the gesture so it fires once.
    /// </summary>
    private void OnTouchMoved(Touch touch)
    {
        if (!enabled)
        {
            return;
        }

        if (!_onTouchBegan)
        {
            return;
        }

        float valueSwitch;
        float distY = (new Vector3(0, touch.position.y, 0) - new Vector3(0, _startPos.y, 0)).magnitude;
        float distX = (new Vector3(touch.position.x, 0, 0) - new Vector3(_startPos.x, 0, 0)).magnitude;

        float scaleDifference = GetScreenScaleDifference();
        if (distY > minSwipeDistY * scaleDifference)
        {
            valueSwitch = Mathf.Sign(touch.position.y - _startPos.y);

            if (valueSwitch > 0)
            {
                onSwipe(Direction.UP);
            }

            else if (valueSwitch < 0)
            {
                onSwipe(Direction.DOWN);
            }

            _onTouchBegan = false;
        }

        else if (distX > minSwipeDistX * scaleDifference)
        {
            valueSwitch = Mathf.Sign(touch.position.x - _startPos.x);

            if (valueSwitch > 0)
            {
                onSwipe(Direction.RIGHT);
            }

            else if (valueSwitch < 0)
            {
                onSwipe(Direction.LEFT);
            }

            _onTouchBegan = false;
        }
    }

    private void OnTouchEnded(Touch touch)
    {
        if (!enabled)
        {
            return;
        }
        // A touch that moved less than the minimum on both axes is a tap.
        if (HasDetectedTap(touch))
        {
            // Invoked without a null check, so a subscriber has to be attached first;
            // PlayerController attaches one in its Start.
            onTap();
            return;
        }
        if (!_onTouchBegan)
        {
            return;
        }

        _touchEnd = Input.mousePosition;

        float valueSwitch;
        // The axis with the larger absolute change decides the swipe. If both axes change by
        // exactly the same amount, no swipe is raised.
        Vector3 direction = _touchEnd - _touchStart;
        // The pixel distances are compared against the scaled minimums.
        float verticalValue = Mathf.Abs(direction.y);
        float horizontalValue = Mathf.Abs(direction.x);

        // On a 1080x1920 screen the scale is min(560/1080, 960/1920) = 0.5, so a minSwipeDistY of
        // 100 needs a vertical move of more than 50 pixels.
        float scaleDifference = GetScreenScaleDifference();
        //While touch ended
        if (verticalValue > horizontalValue)
        {
            if (verticalValue > minSwipeDistY * scaleDifference)
            {
                valueSwitch = direction.y;

                if (valueSwitch > 0)
                {
                    onSwipe(Direction.UP);
                }

                else if (valueSwitch < 0)
                {
                    onSwipe(Direction.DOWN);
                }

                _onTouchBegan = false;
            }
        }

        else if (verticalValue < horizontalValue && horizontalValue > minSwipeDistX * scaleDifference)
        {
            valueSwitch = direction.x;

            if (valueSwitch > 0)
            {
                onSwipe(Direction.RIGHT);
            }

            else if (valueSwitch < 0)
            {
                onSwipe(Direction.LEFT);
            }
        }
    }

    /// <summary>
    /// Uses the raw minimums without the screen scale, unlike the swipe checks. With both minimums
    /// at 100, a lift 30 pixels right and 40 up counts as a tap.
    /// </summary>
    private bool HasDetectedTap(Touch touch)
    {
        if (!_onTouchBegan)
        {
            return false;
        }

        float distY = (new Vector3(0, touch.position.y, 0) - new Vector3(0, _startPos.y, 0)).magnitude;
        float distX = (new Vector3(touch.position.x, 0, 0) - new Vector3(_startPos.x, 0, 0)).magnitude;

        if (distY < minSwipeDistY && distX < minSwipeDistX)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Divides 560 and 960 by the screen width and height and keeps the smaller ratio, so larger
    /// screens get a smaller threshold factor.
    /// </summary>
    private float GetScreenScaleDifference()
    {
        float widthDifference = 560f / Screen.width;
        float heightDifference = 960f / Screen.height;

        return Mathf.Min(widthDifference, heightDifference);
    }

    #endregion Unity Functions
}
