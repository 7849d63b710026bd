using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class AchievementTracker{
	TextAsset achievementJSON;
	JSONNode achievementsNode;
	JSONNode playerCountNode;
	
	public AchievementTracker(){
		InitializeAchievementTracker();
	}

	/// <summary>
	/// Builds a new list on each call from the loader's shared objects.
	/// </summary>
	public List<Achievement> GetIncompleteAchievements(){
		List<Achievement> incompletedAchievements = new List<Achievement>();
		
		Achievement[] achievements = AchievementLoader.GetInstance().achievements;
		for(int i = 0; i < achievements.Length; i++){
			if(!achievements[i].isAchieved){
				incompletedAchievements.Add(achievements[i]);
			}
		}		
		
		return incompletedAchievements;
	}
	
	/// <summary>
	/// category is compared with the lower-cased categories, so pass it in lower case.
	/// Every unachieved match gains one, in memory only.
	/// </summary>
	public void CheckAchievementStatus(string category){
		bool newAchievementFound = false;
		Achievement[] achievements = AchievementLoader.GetInstance().achievements;
		for(int i = 0; i < achievements.Length; i++){
			if(achievements[i].category.ToLower() == category && !achievements[i].isAchieved){
				// Capped at maxCount, so repeated calls never overshoot.
				achievements[i].IncrementCount();
				string title = achievements[i].title;
				string count = achievements[i].currentCount + "/" + achievements[i].maxCount;
				// The popup shows the first match, the nearest goal of its category.
				if(!newAchievementFound)
					AchievementTrackerPopup._instance.ShowPopup(title, count);
				newAchievementFound = true;
			}
		}
	}
	
	public void SaveAchievements(){
		// Reads the saved counts when present, else the bundled list; the constructor must have
		// loaded achievementJSON first.
		if(!PlayerPrefs.HasKey("achievementsJSONCount")){
			achievementsNode = JSONNode.Parse(achievementJSON.text);
		}else{
			achievementsNode = JSONNode.Parse(PlayerPrefs.GetString("achievementsJSONCount"));
		}
	}
	
	public void InitializeAchievementTracker(){
		achievementJSON = Resources.Load<TextAsset>("ValraroAchievementsRevised");
	}

}
