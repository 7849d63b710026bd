/*
 * Moves this object to where the target appears through uiCamera, keeping its depth from
 * objectCamera; runs at Start and can be called again.
 */
using UnityEngine;

public class MatchWorldToUI : MonoBehaviour {
    public Camera uiCamera;
    public Camera objectCamera;
    public GameObject target;

    void Start () {
        MatchUI();
    }

    public void MatchUI () {
        Vector3 worldPosition;
        Vector3 screenPosition;

        screenPosition = uiCamera.WorldToScreenPoint (target.transform.position);
        // Reusing this object's own screen depth keeps its distance from objectCamera unchanged.
        screenPosition.z = objectCamera.WorldToScreenPoint (transform.position).z;
        worldPosition = objectCamera.ScreenToWorldPoint (screenPosition);
        transform.position = worldPosition;
    }
}
