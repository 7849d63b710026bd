/*
 * Turns off every powerup in PlayerData when the object starts.
 */
using UnityEngine;

public class PowerupClearer : MonoBehaviour {
	void Start () {
		PlayerData.GetInstance().DisableAllPowerups();
	}
}
