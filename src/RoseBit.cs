/*
 * Animates one petal image. Its Rigidbody gives it a random push and spin, and after a random
 * delay it is pulled to a target point. There it adds its color to a RoseFiller, plays a sound and
 * deactivates itself. SpawnAndThrowBit has to run first, because it caches the Image and Rigidbody
 * that RepurposeRose reuses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RoseBit : MonoBehaviour
{
    public float forcePush;
    public float fillValue;
    /// <summary>
    /// When set, the bit still flies and plays the sound but does not fill the target rose.
    /// </summary>
    public bool isDummied = false;

    RectTransform destination;
    Rigidbody rigidBody;
    Image image;
    public float delayBeforeLerp;
    public float lerpDuration;
    Vector3 startPosition;
    Vector3 endPosition;
    public RoseFiller fillerTarget;

    public void RepurposeRose(Vector3 endPosition, Color color, RoseFiller fillTarget)
    {
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        StopAllCoroutines();
        fillerTarget = fillTarget;
        image.color = color;
        startPosition = transform.position;
        this.endPosition = endPosition;

        gameObject.SetActive(true);
        GetComponent<RectTransform>().localPosition = startPosition;
        StartCoroutine(RoseBitCoroutine());
    }

    public void SpawnAndThrowBit(Vector3 startPosition, Vector3 endPosition, Color color, RoseFiller fillTarget)
    {
        StopAllCoroutines();
        image = gameObject.GetComponent<Image>();
        image.color = color;

        fillerTarget = fillTarget;
        this.startPosition = startPosition;
        this.endPosition = endPosition;
        rigidBody = gameObject.GetComponent<Rigidbody>();

        gameObject.SetActive(true);
        GetComponent<RectTransform>().localPosition = startPosition;
        StartCoroutine(RoseBitCoroutine());
    }

    private IEnumerator RoseBitCoroutine()
    {
        rigidBody.position = GetComponent<RectTransform>().localPosition;
        rigidBody.isKinematic = false;

        Vector3 randomDir = Vector3.zero;

        randomDir.x = UnityEngine.Random.Range(1f, -1f);
        randomDir.y = UnityEngine.Random.Range(1f, -1f);

        rigidBody.AddForce(randomDir * UnityEngine.Random.Range(1f, 2f) * forcePush);

        // z is set only after the push, so the force stays in the x-y plane while the torque uses
        // all three axes.
        randomDir.z = UnityEngine.Random.Range(1f, -1f);

        rigidBody.AddTorque(randomDir * forcePush);

        yield return new WaitForSeconds(UnityEngine.Random.Range(.5f, 1f) * delayBeforeLerp);

        startPosition = rigidBody.position;
        rigidBody.isKinematic = true;
        float lerpStep = 0;
        float lerpTime = 0;
        while (lerpStep < 1)
        {
            lerpTime += Time.deltaTime;
            // The accumulated time is also scaled up by 10% every frame, so the approach speeds up
            // and ends before lerpDuration has passed. The overshoot on the last frame is clamped
            // by Lerp.
            lerpTime = lerpTime * 1.1f;
            lerpStep = lerpTime / lerpDuration;

            rigidBody.position = Vector3.Lerp(startPosition, endPosition, lerpStep);

            yield return null;
        }

        if (!isDummied)
        {
            fillerTarget.FillRose(image.color);
        }

        GameManager._instance._audioManager.PlayOnPetalFillSFX();
        gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
