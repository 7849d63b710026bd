/*
 * Holds one achievement's definition and its progress toward maxCount. Both count setters clamp at
 * maxCount, so progress stops at 1 once it is reached.
 */
using UnityEngine;

public class Achievement {

	public bool isClaimed;
	public Achievement(string id, string title, int maxCount, string category, string description){
		this.id = id;
		this.title = title;
		this.maxCount = maxCount;
		this.category = category;
		this.description = description;
	}

	public string id{get;internal set;}
	public string title{get;internal set;}
	public string category{get;internal set;}
	public string description{get;internal set;}
	public int maxCount{get;internal set;}
	public int currentCount{get;internal set;}
	public float progress{get{return (float)currentCount/ (float)maxCount;}}
	public bool isAchieved{get{return currentCount >= maxCount;}}

	/// <summary>
	/// For example, with maxCount 10, SetCurrentCount(15) stores 10, so isAchieved is true and
	/// progress is 1.
	/// </summary>
	public void SetCurrentCount(int val){currentCount = Mathf.Min (val, maxCount);}
	public void IncrementCount(){currentCount = Mathf.Min (currentCount + 1, maxCount);}

	public void DebugStatus(){
		Debug.Log ("Achievement: " + this.title + " , " + this.currentCount  + " / " + this.maxCount + " , Is Achieved: " + isAchieved);
	}
}
