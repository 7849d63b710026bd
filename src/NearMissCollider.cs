/*
 * Detects a near miss. When the player leaves this trigger, it waits delay seconds and then
 * reports a near miss to the game manager, but only if the bull is not blown away and the player
 * is still alive.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NearMissCollider : MonoBehaviour
{
    private GameManager _gameManager;
    private Bull _bullScript;

    public float delay = 0.05f;

    private System.Collections.IEnumerator WaitAndConfirmOle()
    {
        // The check runs after the wait, so it reflects the bull and player state delay seconds
        // after the exit, not at the exit itself.
        yield return new WaitForSeconds(delay);

        if (_bullScript.isBlownAway == false && _gameManager.playerController.isAlive == true)
        {
            _gameManager.OnNearlyMissedBull();
        }
    }

    public void Initialize(GameManager gameManager, Bull bullScript)
    {
        _gameManager = gameManager;
        _bullScript = bullScript;
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            StartCoroutine(WaitAndConfirmOle());
        }
    }
}
