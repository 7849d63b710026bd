/*
 * Fills the assigned controller with an achievement: with autoInit, Start initializes the tracker
 * and picks a random incomplete achievement; otherwise InitController supplies one.
 */
using UnityEngine;

public class IncompleteAchievementManager : MonoBehaviour {
	public AchievementController controller;
	public bool autoInit;

	void Start () {
		if (autoInit) {
			PlayerData.GetInstance ().achievementTracker.InitializeAchievementTracker ();
			controller.Init (AchievementLoader.GetInstance ().GetRandomIncompleteAchievement ());
		}
	}
	
	public void InitController(Achievement achievement){
		controller.Init (achievement);
	}

}
