/*
 * Pools of short on-screen phrases grouped by event: rose pickup, bull dodge, bull kill, and two
 * sets of achievement encouragement. Each array is public, static and mutable, so a runtime edit
 * reaches every reader.
 */
using UnityEngine;

public static class OnScoreStrings 
{
	public static string[] onGetRose =  {"GOT IT!", "GRABBED IT!", "FOR ROSE!", "GOT A ROSE", "EXCELLENT","NICE!"};
	public static string[] onDodgeBull =  {"CLOSE CALL!","MISSED ME!","NEO MOVES","NINJA SKILLS", "YOLO!", "DEX SAVE!"};
	public static string[] onKillBull =  {"GET REKT!", "FINISH HIM!", "GODLIKE!", "NOT SORRY!", "STEAK DINNER","FRESH MEAT!"};

	public static string[] incompleteAchievement = {"Keep playing!", "Can you do it?", "It isn't impossible!", "What about this one?", "Challenge accepted!"};
	public static string[] almostDoneAchievement = {"Almost there", "You can do it!", "Don't give up" , "You got the skills!!"};
}
