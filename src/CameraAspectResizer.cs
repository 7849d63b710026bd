/*
 * At start, rescales the camera viewport height from the ratio of the base aspect to the screen's
 * height-over-width, and keeps it centred vertically.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))] 
public class CameraAspectResizer : MonoBehaviour {

    public float baseAspectRatio = 4.0f / 3.0f;

    void Start () {
        var camera = GetComponent<Camera> ();

        var currentAspectRatio = (float) Screen.height / (float) Screen.width;

        var rect = camera.rect;
        var originalHeight = rect.height;
        rect.height = (originalHeight * baseAspectRatio) / currentAspectRatio;
        // Moving y down by half the height change keeps the viewport's centre where it was.
        rect.y -= ((rect.height - originalHeight) / 2.0f);
        camera.rect = rect;

        Debug.Log ("[CameraAspectResizer] Resizing aspect ratio: " + rect);
    }
}
