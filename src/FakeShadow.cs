/*
 * Manages a shadow under a pickup that grows from zero to maxScale over a set time. PositionShadow
 * detaches the shadow from its parent, moves it to a world point and restarts the growth. The
 * ScaleShadow coroutine advances only while the game is not paused.
 */
using UnityEngine;

public class FakeShadow : MonoBehaviour
{

    public float maxScale;

    private float timeToLerp;


    public void DisableShadow()
    {
        // Unity's overloaded equality makes this true for a destroyed component, so calls after
        // destruction are ignored.
        if (this == null) { return; }
        StopCoroutine(ScaleShadow());
        this.gameObject.SetActive(false);
    }

    public void EnableShadow()
    {
        if (this == null) { return; }
        this.gameObject.SetActive(true);
        StartCoroutine("ScaleShadow");
    }

    public void PositionShadow(Vector3 localWorldPos, float scaleTime)
    {
        // Unparenting keeps the shadow at the given world position independent of the pickup's
        // transform.
        transform.parent = null;

        this.gameObject.SetActive(true);

        this.timeToLerp = scaleTime;
        this.transform.position = localWorldPos;

        StartScalingShadow();
    }

    public void StartScalingShadow()
    {
        transform.localScale = Vector3.zero;
        // Stopping by name first makes sure only one growth coroutine runs at a time.
        StopCoroutine("ScaleShadow");
        StartCoroutine("ScaleShadow");
    }

    private System.Collections.IEnumerator ScaleShadow()
    {
        float lerpStep = 0f;
        float lerpTime = 0f;

        while (lerpStep < 1f)
        {
            // Yields before the first step, so the scale stays at zero for the first frame.
            yield return null;

            if (!GamePauseManager._instance.isPaused)
            {
                lerpTime += Time.deltaTime;

                // With timeToLerp 2 and frames of 0.5 seconds, lerpStep goes 0.25, 0.5, 0.75 and
                // 1, reaching maxScale on the fourth unpaused frame.
                lerpStep = lerpTime / this.timeToLerp;

                this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * maxScale, lerpStep);
            }
        }
    }
}
