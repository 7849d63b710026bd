/*
 * Fades each item of a scroll list by how much of its height lies inside this object's rect, and
 * writes the result to the item's CanvasGroup alpha. UpdateContents must set the items, and Start
 * must have run, before UpdateAlphas is called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class FadeScroller : MonoBehaviour
{
    private RectTransform rectTransform;
    public float fadeOutExponentiator = 1f;

    public RectTransform[] contents { get; protected set; }

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void UpdateContents(RectTransform[] newContent)
    {
        contents = newContent;
    }

    public void UpdateAlphas(Vector2 v)
    {
        Rect rectTransformRect = rectTransform.rect;

        for (int i = 0; i < contents.Length; i++)
        {
            RectTransform content = contents[i];
            Rect contentRect = content.rect;

            // The local y is negated so depth grows downward from this rect's pivot, and the
            // item's bottom is its top plus its height.
            float localContentTop = -rectTransform.InverseTransformPoint(
                    content.position).y;
            float localContentBottom = localContentTop + content.rect.height;
            float alpha = 0f;
            if (localContentTop < 0f && localContentBottom < 0f
                || localContentTop > rectTransformRect.height
                && localContentBottom > rectTransformRect.height)
            {
                alpha = 0f;
            }
            else if (localContentTop < 0f && localContentBottom > 0f)
            {
                // Item straddles the top edge, so the hidden share fades it: top -20 and height
                // 100 give alpha 0.8.
                alpha = 1f - Mathf.Abs(localContentTop) / contentRect.height;
            }
            else if (localContentTop < rectTransformRect.height && localContentBottom > rectTransformRect.height)
            {
                alpha = 1f - Mathf.Abs(localContentBottom - rectTransformRect.height) / contentRect.height;
            }
            else
            {
                alpha = 1f;
            }
            // Each item needs a CanvasGroup; an exponent above 1 steepens the fade, so 0.8 becomes
            // 0.64 at 2.
            content.GetComponent<CanvasGroup>().alpha 
                = Mathf.Pow(alpha, fadeOutExponentiator);
        }


    }

}
