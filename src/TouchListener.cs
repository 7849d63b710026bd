/*
 * Turns the first touch into swipe events. The position is recorded when the touch begins. On
 * release, vertical and horizontal travel are checked against their thresholds, vertical first.
 * onSwipe is raised with at most one direction.
 */
using UnityEngine;

public class TouchListener : MonoBehaviour {

	public delegate void UISwipeDetectorDetectedSwipe(Direction direction);
	/// <summary>
	/// Subscribers get one direction per qualifying release; a short tap raises nothing.
	/// </summary>
	public event UISwipeDetectorDetectedSwipe onSwipe;

    public float minSwipeDistY;
    public float minSwipeDistX;

    private GUIText Swipe;
    private Vector2 startPos;

    void Update ()
	{
        if (Input.touchCount > 0)
        {
            // Only touches[0] is read, so other fingers are ignored.
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    OnTouchBegan(touch);

                    break;
                case TouchPhase.Ended:
                    OnTouchEnded(touch);

                    break;
            }
        }
    }

    void OnTouchBegan(Touch touch)
    {
        startPos = touch.position;
    }

    void OnTouchEnded(Touch touch)
    {
        // Projecting both points onto one axis makes each magnitude the absolute travel along that
        // axis alone.
        Vector3 startPosVerticle = new Vector3 (0, startPos.y, 0);
        Vector3 startPosHorizontal = new Vector3 (startPos.x, 0, 0);
        Vector3 currentPosVertical = new Vector3 (0, touch.position.y, 0);
        Vector3 currentPosHorizontal = new Vector3 (touch.position.x, 0, 0);
        var swipeDistVertical = (currentPosVertical - startPosVerticle).magnitude;
        var swipeDistHorizontal = (currentPosHorizontal - startPosHorizontal).magnitude;

		// Vertical wins whenever it passes its threshold. With both thresholds 50, a swipe of 80
		// up and 200 right raises UP, not RIGHT.
		if (swipeDistVertical > minSwipeDistY)

		{
			float swipeValue = Mathf.Sign(touch.position.y - startPos.y);

            if (swipeValue > 0)

			{
				onSwipe(Direction.UP);

            }
            else if (swipeValue < 0)

			{
				onSwipe(Direction.DOWN);

            }
        }
        else if (swipeDistHorizontal > minSwipeDistX)

		{
			// The sign of the raw x difference chooses RIGHT for positive travel and LEFT for
			// negative.
			float swipeValue = Mathf.Sign(touch.position.x - startPos.x);

            if (swipeValue > 0)

			{
				onSwipe(Direction.RIGHT);

            }
            else if (swipeValue < 0)

			{
				onSwipe(Direction.LEFT);

            }
        }
    }
}
