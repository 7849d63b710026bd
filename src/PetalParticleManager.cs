/*
 * Bursts a fixed set of UI petal rigidbodies outward in a given color, fades them to transparent
 * over timeActive, waits timeActive more and then hides them. EmitParticles resets each petal to
 * the local origin with zero velocity before applying a random force and torque scaled by
 * forcePush.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PetalParticleManager : MonoBehaviour
{
    public float timeActive;
    public float forcePush;

    public Rigidbody[] petals;

    Color petalColor;

    public void PlayParticle(Color newPetalColor)
    {
        petalColor = newPetalColor;
        StartCoroutine(Emit());
    }

    IEnumerator Emit()
    {

        float timePassed = 0f;

        Color startColor = petalColor;
        // The fade target keeps the RGB values and only drops alpha to zero.
        Color fadeColor = startColor;
        fadeColor.a = 0f;

        EmitParticles();

        //until done, lerp colors
        while (timePassed < timeActive)
        {
            // With timeActive 2, the petals are at half alpha after 1 second.
            SetPetalColors(Color.Lerp(startColor, fadeColor, timePassed / timeActive));

            yield return null;

            timePassed += Time.deltaTime;
        }

        // The petals stay invisible but active for another timeActive seconds before cleanup, so
        // the whole effect lasts about twice timeActive.
        yield return new WaitForSeconds(timeActive);

        CleanupParticles();
    }


    void SetPetalColors(Color color)
    {
        for (int i = 0; i < petals.Length; i++)
        {
            petals[i].GetComponent<Image>().color = color;
        }
    }

    void EmitParticles()
    {
        for (int i = 0; i < petals.Length; i++)
        {
            petals[i].GetComponent<Image>().color = petalColor;

            petals[i].GetComponent<RectTransform>().localPosition = Vector3.zero;
            petals[i].gameObject.SetActive(true);
            // Velocity is zeroed so that a petal reused mid-flight starts the new burst from rest.
            petals[i].velocity = Vector3.zero;
            Vector3 force = Vector3.zero;
            force.x = Random.Range(1f, -1f);
            force.y = Random.Range(1f, -1f);

            petals[i].AddForce(force * forcePush);

            // The force is applied before the z component is set, so the push stays in the XY
            // plane while the torque uses all three axes.
            force.z = Random.Range(1f, -1f);
            petals[i].AddTorque(force * forcePush);
        }
    }

    void CleanupParticles()
    {
        for (int i = 0; i < petals.Length; i++)
        {
            petals[i].gameObject.SetActive(false);
            petals[i].velocity = Vector3.zero;
        }
    }
}
