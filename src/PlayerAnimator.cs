/*
 * Entry points for the player's jump and powerup animations; the jump one logs a message.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{

    public void PlayJumpAnimation(float jumpDuration)
    {
        Debug.Log("PLAYER ANIMATE");
    }

    public void PlayPowerupAnimation()
    {
    }
}
