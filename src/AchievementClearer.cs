using UnityEngine;

public class AchievementClearer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Wipes every PlayerPrefs key on start, not only achievement progress and claims.
		PlayerPrefs.DeleteAll ();
	}
}
