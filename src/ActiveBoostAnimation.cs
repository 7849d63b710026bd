/*
 * Pops this object from zero scale up to 1.5 times startScale, waits delayTime seconds, then moves
 * it to endingPos while scaling to endScale, each stage chained from the previous one's completion
 * callback.
 */
using System;
using UnityEngine;


public class ActiveBoostAnimation : MonoBehaviour
{
    public Transform startingPos;
    public Transform endingPos;
    public Vector3 startScale;
    public Vector3 endScale;

    public Action onAnimationFinish;

    public float popTime = 0.75f;
    public float moveTime = 1.0f;
    public float delayTime = 1.0f;
   
    public void PopIcon() {

        this.gameObject.transform.localScale = Vector3.zero;

        LeanTween.scale(gameObject, startScale * 1.5f, popTime).setEase(LeanTweenType.easeInOutQuart).setOnComplete(WaitBeforeLerping);
    }

    private void WaitBeforeLerping() {
        LeanTween.delayedCall(delayTime, MoveAndLerpIcon);
    }

    private void MoveAndLerpIcon() {
        LeanTween.move(gameObject, endingPos.position, moveTime).setEase(LeanTweenType.easeOutBack);
        // Both tweens last moveTime, so the finish callback on the scale tween also marks the end
        // of the move.
        LeanTween.scale(gameObject, endScale, moveTime).setOnComplete(onAnimationFinish);
    }
}
