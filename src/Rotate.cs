/*
 * Spins the object each frame by the given degrees per second on each axis, except while the pause
 * manager reports paused.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public float rotateXAmount;
    public float rotateYAmount;
    public float rotateZAmount;

    void Update () {
        // If no pause manager exists, rotation simply continues.
        if (GamePauseManager._instance != null && GamePauseManager._instance.isPaused)
        {
            return;
        }

        gameObject.transform.Rotate(new Vector3(rotateXAmount * Time.deltaTime, rotateYAmount * Time.deltaTime, rotateZAmount*Time.deltaTime));
    }
}
