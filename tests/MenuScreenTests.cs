/*
 * Tests for the costume carousel and the achievement list screens. Each test restarts the world,
 * saves a coin count, starts the front menu and clicks into a screen. It then checks the engine's
 * objects and the text dump from the "screen" command. Saved state is checked by calling
 * World.Restart(true) and expecting the saved coins, equipped costume or claim to come back.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuScreenTests
{
	// The program's start with the given coins saved, then a click on a front-menu button and a frame.
	static void Open(string button, int coins)
	{
		// The coin count is saved before Scenes.Start, so it is already in storage when the opened
		// screen first reads it.
		PlayerData.GetInstance().playerCoins = coins;
		PlayerData.GetInstance().SaveData();
		Scenes.Start();
		Commands.Run("click " + button);
		Commands.Run("wait 0.1");
	}

	static string Screen()
	{
		return Commands.Run("screen");
	}

	static Color Shade(SelectableValraro costume)
	{
		// The cast assumes every costume's body loader is a CostumeLoader_Body; any other type
		// makes the test throw instead of failing an assert.
		return ((CostumeLoader_Body)costume.costumeLoader.bodyLoader).bodyMesh.material.color;
	}

	[Fact]
	public void CarouselLaysOutLoadsShadesSnapsAndBuysAndEquipsThroughThePanel()
	{
		World.Restart();
		Open("CostumesButton", 1000);
		// Sorting by local x gives the carousel's left-to-right order, so index i is the costume
		// with id "0i", as the next assert checks.
		SelectableValraro[] costumes = Engine.AllObjects.Select(o => o.GetComponent<SelectableValraro>()).Where(c => c != null).OrderBy(c => c.transform.localPosition.x).ToArray();
		Assert.Equal(new[] { "00", "01", "02", "03" }, costumes.Select(c => c.valraroCostume.id));
		CostumeLoader_Body body = (CostumeLoader_Body)costumes[2].costumeLoader.bodyLoader;
		Assert.Equal("02Body", body.bodyMesh.material.mainTexture.name);
		Assert.Equal("02Head", ((CostumeLoader_Head)costumes[2].costumeLoader.headLoader).headMesh.material.mainTexture.name);
		// Costume 02 has no hat or face shown, while costume 00 keeps its face, so face visibility
		// varies by costume.
		Assert.False(((CostumeLoader_Hat)costumes[2].costumeLoader.hatLoader).hatObject.activeSelf);
		Assert.False(((CostumeLoader_Face)costumes[2].costumeLoader.faceLoader).faceObject.activeSelf);
		Assert.True(((CostumeLoader_Face)costumes[0].costumeLoader.faceLoader).faceObject.activeSelf);
		// The weapon lookup for 02 only has to reach World.Log; World.Errors must still be empty
		// at the end.
		Assert.Contains("CostumeWeapons/02Wpn No match", World.Log);
		// The owned costume 00 is drawn white, while the unowned 01 has its red channel set to
		// BLACKNESS_RGB; after the buy below, 01 turns white too.
		Assert.Equal(Color.white, Shade(costumes[0]));
		Assert.Equal(SelectableValraro.BLACKNESS_RGB, Shade(costumes[1]).r);
		Assert.Contains("Name: Classic Matador", Screen());

		// A short swipe left drags and flings one costume on; the carousel snaps it to the centre.
		Commands.Run("swipe 700 900 300 900");
		Commands.Run("wait 1");
		Transform carousel = Engine.Find("Carousel").transform;
		// One costume step is 3 units: the first costume centres at x 0, so the second centres at
		// -3.
		Assert.Equal(-3f, carousel.position.x, 2);
		string screen = Screen();
		Assert.Contains("Name: Red Baron", screen);
		Assert.Contains("BuyButton: buy", screen);
		// The centred costume keeps turning: its rotation differs after a single engine step.
		Quaternion turn = costumes[1].transform.rotation;
		Engine.Step();
		Assert.NotEqual(turn, costumes[1].transform.rotation);

		Commands.Run("click BuyButton");
		Assert.Equal(Color.white, Shade(costumes[1]));
		Commands.Run("click EquipButton");
		screen = Screen();
		// 1000 - 600 shows costume 01 costs 400, and once it is bought and equipped, neither the
		// buy nor the equip button shows.
		Assert.Contains("Coins: 600", screen);
		Assert.DoesNotContain("BuyButton", screen);
		Assert.DoesNotContain("EquipButton", screen);

		// A long swipe right is held at the first costume.
		Commands.Run("swipe 100 900 1000 900");
		Commands.Run("wait 1");
		// The long swipe would pass the first costume, but the carousel is clamped and rests at x
		// 0.
		Assert.Equal(0f, carousel.position.x, 2);
		Assert.Empty(World.Errors);

		World.Restart(true);
		// Both the paid coins and the equipped id come back from storage after the restart.
		Assert.Equal(600, PlayerData.GetInstance().playerCoins);
		Assert.Equal("01", PlayerData.GetInstance().costumeTracker.equippedValraroCostume.id);
	}

	// The entrance scroll moves the list's content from its bottom to its top, and FadeScroller fades each plate
	// by where that puts it: out of the view, across one of its edges, or inside it.
	[Fact]
	public void TheAchievementListsEntranceScrollFadesThePlatesAtTheViewsEdges()
	{
		World.Restart();
		Open("AchievementsButton", 0);
		AchievementList list = Engine.Find("AchievementList").GetComponent<AchievementList>();
		float start = list.achievementControllerHolder.localPosition.y;
		// 1.15 s is taken mid-scroll: the holder has moved down from its start, plates 0 and 9 sit
		// at the edges, and plate 5 is inside.
		Commands.Run("wait 1.15");
		float[] alphas = list.achievementControllers.Select(p => p.GetComponent<CanvasGroup>().alpha).ToArray();
		Assert.True(list.achievementControllerHolder.localPosition.y < start);
		Assert.Equal(0f, alphas[0]);
		Assert.InRange(alphas[1], 0.01f, 0.99f);
		Assert.Equal(1f, alphas[5]);
		Assert.InRange(alphas[9], 0.01f, 0.99f);
		Commands.Run("wait 1.5");
		Assert.Equal(1f, list.achievementControllers[0].GetComponent<CanvasGroup>().alpha);
		// After the scroll, the first plate is fully shown and the last is fully faded.
		Assert.Equal(0f, list.achievementControllers[9].GetComponent<CanvasGroup>().alpha);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AchievementListOrdersPlatesAndAClaimPaysAndIsSaved()
	{
		World.Restart();
		// Getting the loader first makes the "achievements" key exist, so the next line can parse
		// and edit it.
		AchievementLoader.GetInstance();
		JSONNode saved = JSONNode.Parse(PlayerPrefs.GetString("achievements"));
		saved["counts"]["rosesCollected"] = "15";
		saved["counts"]["bullsKilled"] = "9";
		foreach (string count in new[] { "killedByBrown", "killedByRed", "killedByYellow", "killedbyminoking", "killedminoking" })
			saved["counts"][count] = "1";
		saved["claimed"]["kill_5"].AsBool = true;
		PlayerPrefs.SetString("achievements", saved.ToString());
		// Restarting with saved data makes the loader read the edited counts and the kill_5 claim.
		World.Restart(true);
		// The shield flag is set before the screen opens, so ActiveBoost shows the shield's large
		// sprite.
		PlayerData.GetInstance().isPowerupActive_Shield = true;
		Open("AchievementsButton", 100);

		AchievementController[] plates = Engine.Find("AchievementList").GetComponent<AchievementList>().achievementControllers.ToArray();
		Assert.Equal(10, plates.Length);
		Assert.Equal(new[] { "Brown Out", "Seeing Red", "Mellow Yellow", "Royal Defeat", "Regicide", "Swordsman", "Rose Collector" },
			plates.Take(7).Select(p => p.titleText.text));
		// Achieved but unclaimed plates come first, then claimed ones (Swordsman), then locked
		// ones. Rose Collector's fill is 15 of 20, which is 0.75.
		Assert.True(plates[0].unclaimedIcon.gameObject.activeSelf);
		Assert.True(plates[5].unlockedIcon.gameObject.activeSelf);
		Assert.True(plates[6].lockedIcon.gameObject.activeSelf);
		Assert.Equal(0.75f, plates[6].progressSlider.fillAmount);
		// Plate 0 is the parent's second child, so another child always comes before the plates.
		Assert.Equal(plates[0].transform, plates[0].transform.parent.GetChild(1));
		Assert.Equal("shieldduration_large", Engine.Find("ActiveBoost").GetComponent<Image>().sprite.name);

		string screen = Screen();
		Assert.Contains(OnScoreStrings.incompleteAchievement, line => screen.Contains("IncompleteHeader: " + line));
		string incomplete = Engine.Find("IncompleteAchievement").GetComponent<AchievementController>().titleText.text;
		Assert.Contains(incomplete, new[] { "Nimble Feet", "Untouchable", "Rose Collector", "Royal Audience" });

		Commands.Run("click ClaimButton");
		Commands.Run("wait 0.5");
		int shown = int.Parse(Engine.Find("Coins").GetComponent<Text>().text);
		// Half a second into the claim, the coin text is between the old 100 and the new 500, so
		// the count climbs over time.
		Assert.InRange(shown, 101, 499);
		Commands.Run("wait 1");
		Assert.Contains("Coins: 500", Screen());
		Assert.True(plates[0].unlockedIcon.gameObject.activeSelf);
		Assert.Empty(World.Errors);

		World.Restart(true);
		Assert.Equal(500, PlayerData.GetInstance().playerCoins);
		// The claim is written to storage and is read back as achievements[4].isClaimed.
		Assert.True(AchievementLoader.GetInstance().achievements[4].isClaimed);
	}
}
