/*
 * Static tables: a letter sequence and a list of score requirements indexed by number of bulls.
 */
using UnityEngine;

public class GameData : MonoBehaviour 
{
	public const string GAME_DATA_AD_ID = "YOUR_AD_ID";

	/// <summary>
	/// Holds 55 letters in rows of five: each row turns one more E into M, then each row turns one
	/// more M into H, ending all H.
	/// </summary>
	public static string[] enemySequence = {	"E","E","E","E","E",
												"M","E","E","E","E",
												"M","M","E","E","E",
												"M","M","M","E","E",
												"M","M","M","M","E",

												"M","M","M","M","M",
												"H","M","M","M","M",
												"H","H","M","M","M",
												"H","H","H","M","M",
												"H","H","H","H","M",

												"H","H","H","H","H"	};

	/// <summary>
	/// Holds 14 entries; the requirements never decrease.
	/// </summary>
	public static int[] scoreRequirementPerNumOfBull = {10,10,20,20,20,20,50,50,50,50,100,100,100,200};
}
