using UnityEngine;

public class PlayerDataInitializer : MonoBehaviour 
{
	void Awake()
	{
		// Builds the singleton before the wipe, so the in-memory data outlives the deletion below.
		Debug.Log(PlayerData.GetInstance().playerCoins);
		
		// Erases every PlayerPrefs key, including coins and costumes, each time this object wakes.
		PlayerPrefs.DeleteAll();
	}
}
