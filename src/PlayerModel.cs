/*
 * Child visual and collision body of the player. It plays hop, pickup and death animations, turns
 * to face the movement direction, and resolves trigger contacts. FaceDirection rotates the model
 * with a short tween and takes the next hop clip from one of two lists, chosen by
 * Player.isInvulnerable. It then schedules a crossfade back to Idle after the clip's length. A
 * pickup contact notifies the pickup. A bull contact either blows the bull away during
 * invulnerability, or kills the player and reports the hit direction to the game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class PlayerModel : MonoBehaviour
{
    public ParticleSystem confettiPop;

    public TextPopper oleIndicator;

    public Player playerComponent;
    public Animation animationBody;
    public GameObject hands;

    /// <summary>
    /// Checked by PlayerController before every move and set through ToggleCanMove.
    /// </summary>
    public bool canMove;

    public int animationIndex;

    public string[] hopAnims;

    public string[] hopSwordAnims;

    #region Additional Methods

    private FadeInOut _fadeInOut;
    #endregion Additional Methods

    /// <summary>
    /// Cycles through the list in order rather than picking at random; animationIndex is shared
    /// between both lists, so it is wrapped to the length of the list it reads.
    /// </summary>
    private string GetRandomAnimation(string[] animList)
    {
        // For example, index 4 with a three-entry list reads entry 1. The modulo covers an index
        // left high by the other, longer list.
        string result = animList[animationIndex % animList.Length];

        animationIndex++;
        // Wraps against the list just read. In the same example the index becomes 5, which is at
        // least 3, so it resets to 0.
        if (animationIndex >= animList.Length)
        {
            animationIndex = 0;
        }

        return result;
    }
    #region Unity Functions

    public void ToggleCanMove(bool val)
    {
        canMove = val;
    }

    /// <summary>
    /// Flips the model's collider, which switches off trigger contacts while it is disabled. The
    /// image shows red while the collider is on and green while it is off.
    /// </summary>
    public void CheatToggle(Image image)
    {
        GetComponent<Collider>().enabled = !GetComponent<Collider>().enabled;

        if (GetComponent<Collider>().enabled)
        {
            image.color = Color.red;
        }
        else
        {
            image.color = Color.green;
        }
    }

    public void UseOle()
    {
        oleIndicator.PopText();
    }

    /// <summary>
    /// Up, right, down and left map to local Y rotations of 0, 90, 180 and 270 degrees over 0.125
    /// s. Any other value only logs an error, and a hop clip still plays.
    /// </summary>
    public void FaceDirection(Direction directionToFace)
    {
        if (directionToFace == Direction.UP)
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 0, 0), 0.125f);
        }

        else if (directionToFace == Direction.RIGHT)
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 90, 0), 0.125f);
        }

        else if (directionToFace == Direction.DOWN)
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 180, 0), 0.125f);
        }

        else if (directionToFace == Direction.LEFT)
        {
            LeanTween.rotateLocal(gameObject, new Vector3(0, 270, 0), 0.125f);
        }

        else
        {
            Debug.LogError("There should not be a directin of none!");
        }

        string animSelect = string.Empty;
        if (playerComponent.isInvulnerable)
        {
            animSelect = GetRandomAnimation(hopSwordAnims);
        }
        else
        {
            animSelect = GetRandomAnimation(hopAnims);
        }

        animationBody.Stop();
        animationBody.Play(animSelect);

        // Cancels the pending return-to-idle from the previous hop, so the old timer cannot cut a
        // quick next hop short.
        StopAllCoroutines();
        StartCoroutine(WaitAndReturnToIdle(animationBody[animSelect].length));
    }

    public void PlayPowerupAnimation()
    {
        animationBody.Play("OnPickupSword");

        StopAllCoroutines();
        StartCoroutine(WaitAndReturnToIdle(animationBody["OnPickupSword"].length));
    }

    private IEnumerator WaitAndReturnToIdle(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        animationBody.CrossFade("Idle", 0.1f);
    }

    public void TurnOnInvulnerability()
    {
        _fadeInOut.StartFade();
    }

    public void StartVulnerabilityTransition()
    {
        _fadeInOut.StartFade();
    }

    /// <summary>
    /// Renderer.material gives this object its own material instance, and it is reset to white
    /// after the fade stops.
    /// </summary>
    public void TurnOffInvulnerability()
    {
        _fadeInOut.StopFade();
        Renderer renderer = gameObject.GetComponent<Renderer>();
        renderer.material.color = Color.white;
    }

    public void HideHands()
    {
        hands.gameObject.SetActive(false);
    }

    public void ShowHands()
    {
        hands.gameObject.SetActive(true);
    }

    /// <summary>
    /// Swaps the animated body for the confetti effect; ShowPlayerBody reverses the swap.
    /// </summary>
    public void PopConfetti()
    {
        confettiPop.gameObject.SetActive(true);
        animationBody.gameObject.SetActive(false);
    }

    public void ShowPlayerBody()
    {
        confettiPop.gameObject.SetActive(false);
        animationBody.gameObject.SetActive(true);
    }

    public void Flatten()
    {
        animationBody.Play("SquishDeath");
    }

    private void Start()
    {
        _fadeInOut = gameObject.GetComponent<FadeInOut>();
    }


    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Pickup")
        {
            // The PickUp script sits on the parent of the tagged collider.
            collider.transform.parent.GetComponent<PickUp>().OnPickedUp();
        }
        else if (collider.tag == "Obstacle")
        {
            Bull bullScript = collider.gameObject.GetComponent<Bull>();

            // Obstacles without a Bull component are ignored.
            if (bullScript == null)
            {
                return;
            }

            // Player lives on this model's parent object.
            Player player = gameObject.transform.parent.gameObject.GetComponent<Player>();

            if (player.isInvulnerable)
            {
                bullScript.GetBlownAway();
                return;
            }

            // Unit vector from the model toward the bull, passed to OnHitByBull together with the
            // bull type.
            Vector3 awayFromContactDir = collider.transform.position - transform.position;
            awayFromContactDir.Normalize();

            player.Kill();
            player.gameManager.OnHitByBull(awayFromContactDir, bullScript.bullType);
        }
        else if (collider.tag == "Boss")
        {
            Player player = gameObject.transform.parent.gameObject.GetComponent<Player>();
            if (player.isInvulnerable)
            {
                return;
            }

            Vector3 contactDir = collider.transform.position - transform.position;
            contactDir.Normalize();
        }
    }
    #endregion Unity Functions
}
