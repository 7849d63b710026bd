/*
 * Holds the player profile in a lazily created singleton. Construction reads the coins, intro
 * flags and four powerup flags from PlayerPrefs as strings, then builds the achievement and
 * costume trackers. SaveData writes changes back, and each mutating method here calls it. Buying
 * and equipping costumes check the costume tracker first, then update the coins or the equipped
 * costume through it.
 */
using SimpleJSON;

using UnityEngine;

public class PlayerData
{
	static PlayerData __instance = null;
	
	public AchievementTracker achievementTracker;
	public CostumeTracker costumeTracker;
	
	public int playerCoins;
	public int nextFreeCoins_InMinutes;
	public bool hasSeenIntro;
	public bool hasSeenInstructions;
	
	public bool isPowerupActive_Bulls;
	public bool isPowerupActive_Double;
	public bool isPowerupActive_Rose;
	public bool isPowerupActive_Shield;
	
	private PlayerData()
	{
		this.LoadData();
		
		this.achievementTracker = new AchievementTracker();
		this.costumeTracker = new CostumeTracker();
	}

	public static PlayerData GetInstance()
	{
		if (__instance == null)
		{
			__instance = new PlayerData();
			return __instance;
		}
		else
		{
			return __instance;
		}
	}
	
	public bool isAnyPowerupAvailable()
	{
		if (isPowerupActive_Bulls ||
			isPowerupActive_Double ||
			isPowerupActive_Rose ||
			isPowerupActive_Shield)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void LoadData()
	{
		// LoadKey returns the stored string, or stores and returns the field's current value; on
		// first run playerCoins is 0, so "0" is written. A stored value that is not a valid int or
		// bool makes Parse throw.
		playerCoins =  int.Parse(LoadKey("coins",playerCoins.ToString()));
		hasSeenIntro = bool.Parse(LoadKey("hasseenintro", hasSeenIntro.ToString()));
		hasSeenInstructions = bool.Parse(LoadKey("hasseeninstructions", hasSeenInstructions.ToString()));
		
		isPowerupActive_Bulls = bool.Parse(LoadKey("ispowerupactive_bulls", hasSeenIntro.ToString()));
		isPowerupActive_Double = bool.Parse(LoadKey("ispowerupactive_double", hasSeenIntro.ToString()));
		isPowerupActive_Rose = bool.Parse(LoadKey("ispowerupactive_rose", hasSeenIntro.ToString()));
		isPowerupActive_Shield = bool.Parse(LoadKey("ispowerupactive_shield", hasSeenIntro.ToString()));


	}
	
	public void SaveData()
	{
		SaveKey("coins", playerCoins.ToString());
		SaveKey("hasseenintro", hasSeenIntro.ToString());
		SaveKey("hasseeninstructions", hasSeenInstructions.ToString());
		
		SaveKey("ispowerupactive_bulls", isPowerupActive_Bulls.ToString());
		SaveKey("ispowerupactive_double", isPowerupActive_Double.ToString());
		SaveKey("ispowerupactive_rose", isPowerupActive_Rose.ToString());
		SaveKey("ispowerupactive_shield", isPowerupActive_Shield.ToString());
		
		// Reloads straight after writing, so the fields always match what PlayerPrefs now holds.
		this.LoadData();
	}
	
	public void DisableAllPowerups()
	{
		this.isPowerupActive_Bulls = false;
		this.isPowerupActive_Double = false;
		this.isPowerupActive_Rose = false;
		this.isPowerupActive_Shield = false;	
		
		SaveData();
	}

	public bool TryToBuyCostume( string costumeID)
	{
		bool success = false;

		// Example: 150 coins and a price of "100" pass the check, leaving 50. An unknown id fails
		// both the afford and owned checks and falls into the not-enough-coins branch.
		if (costumeTracker.CanAffordCostume(costumeID,this.playerCoins) && !costumeTracker.IsCostumeAlreadyOwned(costumeID))
		{
			// Takes the price from the coins and saves the ownership with the costume list.
			playerCoins -= int.Parse(costumeTracker.valraroCostumeData.Find(c => c.id == costumeID).price);
			costumeTracker.SetCostumeIDAsOwned(costumeID, true);
			success = true;
		}
		else if (!costumeTracker.CanAffordCostume(costumeID,this.playerCoins) && !costumeTracker.IsCostumeAlreadyOwned(costumeID))
		{
			Debug.Log("ERROR: Cannot purchase costume. Not enough coins.");
			success = false;
		}
		else if (costumeTracker.IsCostumeAlreadyOwned(costumeID))
		{
			Debug.Log("ERROR: You already own this costume.");
			success = false;
		}

		// Saves the coins and flags; a bought costume's ownership was saved just above.
		SaveData();

		return success;
	}

	public bool TryToEquipCostume( string costumeID)
	{
		// Only owned ids reach SetCostumeIDAsEquipped, so only ids found in the list reach it.
		if (costumeTracker.IsCostumeAlreadyOwned(costumeID))
		{
			costumeTracker.SetCostumeIDAsEquipped(costumeID);
			SaveData();
			return true;
		}
		else
		{
			Debug.Log("ERROR: Unable to equip. Not owned.");
			return false;
		}
	}
	
	
	private string LoadKey( string key, string value )
	{
		string keyToLoad = string.Empty;
		// On a miss the default is written back, so the next load finds the key.
		if (PlayerPrefs.HasKey(key))
		{
			keyToLoad = PlayerPrefs.GetString(key);
		}
		else
		{
			PlayerPrefs.SetString(key,value);
			keyToLoad = value;
		}
		
		return keyToLoad;
	}
	
	private void SaveKey( string key, string value )
	{
		PlayerPrefs.SetString(key,value);
	}
}
