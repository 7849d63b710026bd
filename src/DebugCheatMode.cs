/*
 * Toggles the global cheat flag from a UI button and tells the player controller. The button's
 * Image turns green while cheating is on and red while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCheatMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ColorButton();
	}

	void ColorButton()
	{
		if(Registry.isCheatMode)
		{
			GetComponent<Image>().color = Color.green;
		}
		else
		{
			GetComponent<Image>().color = Color.red;
		}
	}

	public void ToggleCheatmode()
	{
		Registry.isCheatMode = !Registry.isCheatMode;
		GameManager._instance.playerController.ToggleIsCheating();
		ColorButton();
	}
}
