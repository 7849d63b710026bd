/*
 * Marks the instructions as seen in PlayerData when this popup starts.
 */
using UnityEngine;

public class InstructionsPopup : MonoBehaviour
{

    private void Start()
    {
        PlayerData.GetInstance().hasSeenInstructions = true;
        Debug.Log("Setting instructions off.");
    }
}
