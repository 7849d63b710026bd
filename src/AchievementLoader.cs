/*
 * A lazily created singleton that loads achievement definitions from a JSON text asset in
 * Resources. It fills their counts and claimed flags from one JSON string stored in PlayerPrefs
 * under "achievements". That string holds a counts object of named totals, shared by every
 * achievement of a matching category, and a claimed object keyed by achievement id. The
 * achievements property returns a new array on each read, but the Achievement objects in it are
 * shared, so claiming or incrementing through any copy changes the loader's state.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class AchievementLoader {
	static AchievementLoader __instance;
	private List<Achievement> _achievements;
	Dictionary<string, int> counts;
	
	/// <summary>
	/// The instance is stored before loading, and GetInstance builds one only while none exists, so
	/// the definitions are parsed on first access only.
	/// </summary>
	AchievementLoader(){
		__instance = this;
		GenerateAchievements ();
		UpdateAchievementCounts();
	}

	public static AchievementLoader GetInstance(){
		if(__instance == null)
			return new AchievementLoader();
		else
			return __instance;
	}

	public Achievement[] achievements{get{return _achievements.ToArray();}}

	void GenerateAchievements(){
		TextAsset achievementFile = Resources.Load<TextAsset>("ValraroAchievementsRevised");

		JSONNode resourceNode = JSONNode.Parse(achievementFile.text);

		_achievements = new List<Achievement>();
	    // Each entry's count field becomes maxCount.
	    for (int i=0; i< resourceNode.Count; i++)
	    {
			var id = (string)resourceNode[i]["id"];
			var title = (string)resourceNode[i]["title"];
			var category= (string)resourceNode[i]["category"];
			var description =(string)resourceNode[i]["description"];
			int maxCount = resourceNode[i]["count"].AsInt;
			Achievement a = new Achievement(id, title, maxCount,category,description);
			_achievements.Add(a);
	    }
	}

	void UpdateAchievementCounts(){
		if(!PlayerPrefs.HasKey("achievements")){
			InitPlayerAchievementsCount();
		}

		// On first run this parses the zeroed data that InitPlayerAchievementsCount has just
		// written.
		JSONNode savedNode = JSONNode.Parse(PlayerPrefs.GetString("achievements"));
		if(_achievements.Count < 0) return;

    	for (int i=0; i< _achievements.Count; i++){
    		// Categories are tested in this order and the first match wins; dodge and rose match as
    		// substrings, the rest exactly.
    		if(_achievements[i].category.ToLower().Contains("dodge")){
				// Several achievements can read one shared total, and SetCurrentCount clamps it
				// per achievement. For example, bullsDodged 120 gives 50/50 for a goal of 50 and
				// 120/200 for a goal of 200.
				_achievements[i].SetCurrentCount(savedNode["counts"]["bullsDodged"].AsInt);
			}
			else if(_achievements[i].category.ToLower() == "kill"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["bullsKilled"].AsInt);
			}
			else if(_achievements[i].category.ToLower().Contains("rose")){
				_achievements[i].SetCurrentCount(savedNode["counts"]["rosesCollected"].AsInt);
			}
			else if(_achievements[i].category == "killedbybrown"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["killedByBrown"].AsInt);
			}
			else if(_achievements[i].category == "killedbyred"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["killedByRed"].AsInt);
			}
			else if(_achievements[i].category == "killedbyyellow"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["killedByYellow"].AsInt);
			}
			else if(_achievements[i].category == "reachedminoking"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["reachedminoking"].AsInt);
			}
			else if(_achievements[i].category == "killedbyminoking"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["killedbyminoking"].AsInt);
			}
			else if(_achievements[i].category == "killedminoking"){
				_achievements[i].SetCurrentCount(savedNode["counts"]["killedminoking"].AsInt);
			}

	    	_achievements[i].isClaimed = savedNode["claimed"][_achievements[i].id].AsBool;
	    }
	}

	void InitPlayerAchievementsCount(){
		JSONNode n = new JSONClass();
		JSONNode countNode = new JSONClass();
		countNode["bullsDodged"] = 0.ToString();
		countNode["bullsKilled"] = 0.ToString();
		countNode["rosesCollected"] = 0.ToString();
		countNode["killedByRed"] = 0.ToString();
		countNode["killedByYellow"] = 0.ToString();
		countNode["killedByBrown"] = 0.ToString();
		countNode["killedminoking"] = 0.ToString();
		countNode["killedbyminoking"] = 0.ToString();
		countNode["reachedminoking"] = 0.ToString();
		n["counts"] = countNode;

		JSONNode claimedAchievementsNode = new JSONClass();
		for(int i = 0; i < _achievements.Count; i++){
			claimedAchievementsNode[_achievements[i].id].AsBool = false;
		}
		n["claimed"] = claimedAchievementsNode;
		PlayerPrefs.SetString("achievements", n.ToString());
	}

	/// <summary>
	/// The stored JSON is re-read, so the counts object is written back as stored and only each
	/// id's claimed flag is replaced.
	/// </summary>
	public void SaveClaimedAchievements(){
		var node = JSONNode.Parse(PlayerPrefs.GetString("achievements"));
		for(int i = 0; i < _achievements.Count; i++){
			Debug.Log("IsClaimed: "+_achievements[i].isClaimed);
			node["claimed"][_achievements[i].id].AsBool = _achievements[i].isClaimed;
		}
		PlayerPrefs.SetString("achievements", node.ToString());
	}

	/// <summary>
	/// Shuffles the copy, leaving the loader's order as it is, then returns the first unachieved
	/// entry. Returns null when there are none.
	/// </summary>
	public Achievement GetRandomIncompleteAchievement(){
		Achievement[] achievements = this.achievements;
		ArrayExtensions.Shuffle(achievements);
		for(int i = 0; i < achievements.Length; i++){
			if(!achievements[i].isAchieved){
				return achievements[i];
			}
		}
		return null;
	}

}
