using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the bull's model child; fades the model out near the end of a charge and makes it
/// opaque again when the bull is placed at a starting position.
/// </summary>
public class BullModel : MonoBehaviour
{
    public float fadeDuration = 0.3f;

    private Bull _bull;

    public void Initialize(Bull bull)
    {
        _bull = bull;
    }

    public void StartFadingOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine());
    }

    public void OnPlacedAtStartingPosition()
    {
        StopAllCoroutines();
        SetAlpha(1f);
    }

    private IEnumerator FadeOutCoroutine()
    {
        float time = 0f;
        while (time < fadeDuration)
        {
            time += Time.deltaTime;
            SetAlpha(1f - Mathf.Min(time / fadeDuration, 1f));
            yield return null;
        }
    }

    private void SetAlpha(float alpha)
    {
        foreach (Renderer modelRenderer in this.gameObject.GetComponentsInChildren<Renderer>())
        {
            Color color = modelRenderer.material.color;
            color.a = alpha;
            modelRenderer.material.color = color;
        }
    }
}
