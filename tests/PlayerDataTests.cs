/*
 * Tests for saved player data and what reads it: first-run defaults, the clearers, the boost icon
 * and the bull slowdown. They also cover buying and equipping costumes, loading achievement counts
 * and bonus sprites. Values are stored in PlayerPrefs as text, so the tests read them back as
 * strings. World.Restart(true) then checks that each value survives a restart.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerDataTests
{
	static T Spawn<T>() where T : Component
	{
		T c = new GameObject(typeof(T).Name).AddComponent<T>();
		// One engine step lets the new component run its start-up work before the caller checks
		// the result.
		Engine.Step();
		return c;
	}

	[Fact]
	public void FirstRunDefaultsAreSavedAsTextAndSurviveARestart()
	{
		World.Restart();
		PlayerData data = PlayerData.GetInstance();
		Assert.Equal(0, data.playerCoins);
		Assert.False(data.hasSeenIntro || data.hasSeenInstructions || data.isAnyPowerupAvailable());
		Assert.Equal("0", PlayerPrefs.GetString("coins"));
		// Numbers and flags are saved as their text form, so "0" and "False" here, and "True"
		// after the popup.
		Assert.Equal("False", PlayerPrefs.GetString("ispowerupactive_shield"));

		// Spawning the instructions popup is enough to mark the instructions as seen.
		Spawn<InstructionsPopup>();
		data.playerCoins = 250;
		data.isPowerupActive_Shield = true;
		data.SaveData();

		World.Restart(true);
		data = PlayerData.GetInstance();
		Assert.Equal(250, data.playerCoins);
		Assert.True(data.hasSeenInstructions && data.isPowerupActive_Shield);
		Assert.Equal("True", PlayerPrefs.GetString("hasseeninstructions"));

		// PowerupClearer clears every boost but leaves the 250 coins.
		Spawn<PowerupClearer>();
		World.Restart(true);
		Assert.False(PlayerData.GetInstance().isAnyPowerupAvailable());
		Assert.Equal(250, PlayerData.GetInstance().playerCoins);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void InitializerAndClearerWipeSavedData()
	{
		World.Restart();
		PlayerData.GetInstance().playerCoins = 90;
		PlayerData.GetInstance().SaveData();
		Spawn<PlayerDataInitializer>();
		Assert.False(PlayerPrefs.HasKey("coins") || PlayerPrefs.HasKey("mortycostumesowned"));
		// The initializer deletes the coin and costume keys, but the old coin value 90 still shows
		// up in the log.
		Assert.Contains("90", World.Log);

		AchievementLoader.GetInstance();
		Assert.True(PlayerPrefs.HasKey("achievements"));
		Spawn<AchievementClearer>();
		Assert.False(PlayerPrefs.HasKey("achievements"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void BoostIconShowsTheLastActiveBoostOrHides()
	{
		World.Restart();
		GameObject icon = new GameObject("boost");
		Image image = icon.AddComponent<Image>();
		ActiveBoostDisplay display = icon.AddComponent<ActiveBoostDisplay>();
		display.bullIcon = new Sprite("bull");
		display.shieldIcon = new Sprite("shield");
		PlayerData.GetInstance().isPowerupActive_Bulls = true;
		PlayerData.GetInstance().isPowerupActive_Shield = true;
		Engine.Step();
		// With both boosts active, the shield sprite is shown.
		Assert.Equal("shield", image.sprite.name);

		World.Restart();
		icon = new GameObject("boost");
		icon.AddComponent<Image>();
		icon.AddComponent<ActiveBoostDisplay>();
		Engine.Step();
		// With no boost active, the display hides its own GameObject.
		Assert.False(icon.activeSelf);
	}

	// The first bull's distance over 0.3 s of a round started from the front menu.
	static float BullRun(bool bullsBoost, bool shieldBoost)
	{
		World.Restart();
		// A fixed seed keeps the bull spawns the same between calls, so the two distances can be
		// compared.
		UnityEngine.Random.seed = 5;
		PlayerData.GetInstance().isPowerupActive_Bulls = bullsBoost;
		PlayerData.GetInstance().isPowerupActive_Shield = shieldBoost;
		Scenes.Start();
		Commands.Run("click PlayButton");
		// 2.3 s after Play a bull exists; its x position is then sampled 0.3 s apart.
		Engine.Run(2.3f);
		Transform bull = GameObject.FindObjectOfType<Bull>().transform;
		float x = bull.position.x;
		Engine.Run(0.3f);
		return bull.position.x - x;
	}

	[Fact]
	public void BoostsSlowTheBullsAndLengthenTheSwordAndAreClearedOnQuit()
	{
		float normal = BullRun(false, false);
		Assert.True(normal > 1f);
		// With both boosts on, the bull covers 0.8 times the normal distance, to 3 decimal places.
		Assert.Equal(0.8f * normal, BullRun(true, true), 3);
		GameObject flame = PowerupManager._instance.powerupFlame;
		PowerupManager._instance.ActivatePowerup();
		// With the shield bonus, the powerup lasts 15 s: the flame is still on at 14 s and off by
		// 15.5 s.
		Engine.Run(14f);
		Assert.True(flame.activeSelf);
		Engine.Run(1.5f);
		Assert.False(flame.activeSelf);
		Assert.Contains("[PowerupManager] Shield Bonus detected! Powerup time should be 15 Long", World.Log);

		// Quitting clears the boosts, so none is available after the restart.
		Commands.Run("quit");
		World.Restart(true);
		Assert.False(PlayerData.GetInstance().isAnyPowerupAvailable());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void CostumesBuyAndEquipFollowPriceOwnershipAndSurviveARestart()
	{
		World.Restart();
		CostumeTracker costumes = PlayerData.GetInstance().costumeTracker;
		Assert.Equal(4, costumes.valraroCostumeData.Count);
		Assert.Equal("00", costumes.equippedValraroCostume.id);
		Assert.True(costumes.IsCostumeAlreadyOwned("00"));
		Assert.True(PlayerPrefs.HasKey("mortycostumesowned"));
		// Costume 01 costs exactly 400; the unknown id "99" is never affordable.
		Assert.True(costumes.CanAffordCostume("01", 400));
		Assert.False(costumes.CanAffordCostume("01", 399));
		Assert.False(costumes.CanAffordCostume("99", 10000));

		PlayerData data = PlayerData.GetInstance();
		data.playerCoins = 500;
		Assert.True(data.TryToBuyCostume("01"));
		Assert.Equal(100, data.playerCoins);
		// A failed buy logs its reason and leaves the coins unchanged at 100, whether the costume
		// is owned, too expensive or not owned for equip.
		Assert.False(data.TryToBuyCostume("01"));
		Assert.Contains("ERROR: You already own this costume.", World.Log);
		Assert.False(data.TryToBuyCostume("02"));
		Assert.Contains("ERROR: Cannot purchase costume. Not enough coins.", World.Log);
		Assert.False(data.TryToEquipCostume("02"));
		Assert.Contains("ERROR: Unable to equip. Not owned.", World.Log);
		Assert.Equal(100, data.playerCoins);

		World.Restart(true);
		data = PlayerData.GetInstance();
		Assert.Equal(100, data.playerCoins);
		Assert.True(data.costumeTracker.IsCostumeAlreadyOwned("01"));
		// Buying does not equip: 00 stays equipped until TryToEquipCostume("01") is called.
		Assert.Equal("00", data.costumeTracker.equippedValraroCostume.id);
		Assert.True(data.TryToEquipCostume("01"));

		World.Restart(true);
		costumes = PlayerData.GetInstance().costumeTracker;
		Assert.Equal("01", costumes.equippedValraroCostume.id);
		// Equipping 01 also unequips 00 in the saved data.
		Assert.False(costumes.valraroCostumeData[0].isEquipped);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AchievementsLoadSavedCountsByCategoryAndCountProgressInMemory()
	{
		World.Restart();
		Achievement[] list = AchievementLoader.GetInstance().achievements;
		Assert.Equal(10, list.Length);
		Assert.All(list, delegate(Achievement a) { Assert.Equal(0, a.currentCount); Assert.False(a.isClaimed); });

		// Counted in a round, where its popup shows the nearest unreached goal.
		Scenes.Start();
		Commands.Run("click PlayButton");
		AchievementTracker tracker = PlayerData.GetInstance().achievementTracker;
		// After 12 dodges, achievement 0 stops at 10 and is achieved, while achievement 1 keeps
		// counting to 12.
		for (int i = 0; i < 12; i++)
			tracker.CheckAchievementStatus("dodge");
		Assert.Contains("AchievementTitle: Untouchable", Commands.Run("screen"));
		Assert.Equal(10, list[0].currentCount);
		Assert.True(list[0].isAchieved);
		Assert.Equal(12, list[1].currentCount);
		Assert.Equal(list[2], tracker.GetIncompleteAchievements()[1]);
		tracker.CheckAchievementStatus("kill");
		Assert.Equal(1, list[2].currentCount);
		// A kill raises achievement 2 but not achievement 4, so the two follow different
		// categories.
		Assert.Equal(0, list[4].currentCount);

		// Saved counts: each category reads its own count.
		JSONNode saved = JSONNode.Parse(PlayerPrefs.GetString("achievements"));
		saved["counts"]["bullsDodged"] = "7";
		saved["counts"]["bullsKilled"] = "3";
		saved["counts"]["rosesCollected"] = "25";
		saved["counts"]["reachedminoking"] = "1";
		saved["counts"]["killedByRed"] = "1";
		saved["claimed"]["rose_20"].AsBool = true;
		PlayerPrefs.SetString("achievements", saved.ToString());
		World.Restart(true);
		list = AchievementLoader.GetInstance().achievements;
		// The dodged count 7 feeds achievements 0 and 1. Kills go to 2, and roses go to 3, where
		// 25 is capped at 20. reachedminoking goes to 5 and killedByRed to 7.
		Assert.Equal(new[] { 7, 7, 3, 20, 0, 1, 0, 1, 0, 0 }, System.Array.ConvertAll(list, delegate(Achievement a) { return a.currentCount; }));
		Assert.True(list[3].isClaimed);

		UnityEngine.Random.seed = 3;
		Achievement pick = AchievementLoader.GetInstance().GetRandomIncompleteAchievement();
		Assert.False(pick.isAchieved);
		foreach (Achievement a in list)
			a.SetCurrentCount(a.maxCount);
		// Once every count is at its maximum, no achievement is incomplete and the random pick is
		// null.
		Assert.Null(AchievementLoader.GetInstance().GetRandomIncompleteAchievement());
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void EachBonusTypeLoadsItsLargeAndSmallSprite()
	{
		World.Restart();
		foreach (BonusType type in System.Enum.GetValues(typeof(BonusType)))
		{
			Assert.Equal(type.ToString().ToLower() + "_large", type.GetSprite().name);
			// Sprite names are the lowercased enum name plus "_large" or "_small"; GetSprite()
			// with no argument returns the large sprite.
			Assert.Equal(type.ToString().ToLower() + "_small", type.GetSprite(false).name);
		}
	}
}
