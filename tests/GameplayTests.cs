/*
 * Plays whole single-player rounds through the command runner and single engine frames. After each
 * step it checks scene objects, scores, sounds and logged text. Each test restarts the World with
 * a fixed random seed, so spawn order and tile choices repeat from run to run. The helpers share
 * the live GameManager instance: Until steps frames until a condition holds or its time runs out,
 * NextBull waits for the spawner's index to move, and WalkTo and IntoLane turn a target tile into
 * arrow-key commands. Every test ends by requiring World.Errors to be empty, so any logged error
 * fails it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A single-player round in the host's GameScene, played through typed commands and frames.
public class GameplayTests
{
	#region Jobs

	/// <summary>
	/// The round begins only after the 3, 2, 1, OLE! popup, about one second after the scene loads.
	/// At that point the player stands on the middle tile (3,3) of the 7 by 7 board, the score is
	/// 0, the clock shows 44 s, and all 10 pooled bulls are idle.
	/// </summary>
	[Fact]
	public void TheRoundStartsAfterThePopupOnACentredPlayerWithTheBullsPooled()
	{
		// Play's setup is written out inline here so the popup can be watched frame by frame until
		// gameplay starts.
		World.Restart();
		UnityEngine.Random.seed = 1;
		Scenes.Start();
		Run("click PlayButton");
		Text popup = Engine.Find("StartPopupText").GetComponent<Text>();
		List<string> shown = new List<string>();
		Assert.True(Until(() =>
		{
			// A text is recorded only while the popup is shown and only when it differs from the
			// last one recorded. Frames that repeat a count therefore add nothing, and the list
			// holds each step once.
			if (popup.gameObject.activeInHierarchy && (shown.Count == 0 || shown[shown.Count - 1] != popup.text))
				shown.Add(popup.text);
			return World.Log.Contains("Start Gameplay!");
		}, 2f));

		GameManager game = GameManager._instance;
		Assert.Equal(new string[] { "3", "2", "1", "OLE!" }, shown);
		// The start message must come between 0.95 and 1.1 s after the level loaded, which allows
		// for frame length around one second.
		Assert.InRange(Time.timeSinceLevelLoad, 0.95f, 1.1f);
		Assert.False(popup.gameObject.activeInHierarchy);
		Assert.Equal(7, game.playArea.GetRowCount());
		Assert.Equal(7, game.playArea.GetColCount());
		AssertTile(3, 3);
		Assert.Equal(0, Registry.currentScore);
		Assert.Equal(44f, game._clampedGameTime);
		Assert.Equal(10, game.bullSpawner.bullList.Count);
		Assert.Equal(0, game.bullSpawner.GetActiveBullCount());
		Assert.Empty(World.Errors);
	}

	/// <summary>
	/// A tile (row, column) sits at world x = column − 3 and z = row + 1, so tile (4,1) is (-2, 0,
	/// 5). Space repeats the last move, here LeftArrow. IntoLane relies on the same mapping.
	/// </summary>
	[Fact]
	public void EachArrowKeyMovesOneTileAndSpaceRepeatsTheLastWithAStepSound()
	{
		Play(1);
		AudioSource steps = Engine.Find("StepSFX").GetComponent<AudioSource>();
		Run("key UpArrow");
		AssertTile(4, 3);
		Run("key LeftArrow");
		AssertTile(4, 2);
		Run("key Space");
		AssertTile(4, 1);
		Assert.Equal(new Vector3(-2f, 0f, 5f), GameManager._instance.playerController.transform.position);
		Assert.Equal(3, steps.played.Count);
		// Each of the three moves plays one clip whose name begins with Step.
		Assert.All(steps.played, s => Assert.StartsWith("Step", s.clip.name));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SeveralKeysInOneCommandEachMoveOneTile()
	{
		Play(1);
		// Three keys in one command give three separate moves, taking the player from column 3 to
		// column 0.
		Run("key LeftArrow LeftArrow LeftArrow");
		AssertTile(3, 0);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ASwipeMovesInItsMainDirectionAndAStillTouchRepeatsTheLastMove()
	{
		Play(1);
		// A swipe runs from screen point (x1,y1) to (x2,y2), and the larger delta picks the
		// direction. Here dy is 400 against dx 20, so the move is up, to row 4. The next swipe has
		// dx −400, so it moves left to column 2, and a swipe that starts and ends at the same
		// point repeats that move.
		Run("swipe 540 900 560 1300");
		AssertTile(4, 3);
		Run("swipe 700 1000 300 1040");
		AssertTile(4, 2);
		Run("swipe 540 900 540 900");
		AssertTile(4, 1);
		Run("swipe 540 900 540 1300");
		AssertTile(5, 1);
		Run("key DownArrow");
		// After a DownArrow to row 4, a still touch repeats Down to row 3, so the repeated move
		// follows keys as well as swipes.
		Run("swipe 540 900 540 900");
		AssertTile(3, 1);

		// A TouchListener in the scene raises its swipe event for whoever subscribes.
		TouchListener listener = new GameObject("SwipeListener").AddComponent<TouchListener>();
		// With 50 px minimums, 100,100→300,140 is right (dx 200) and 540,1300→560,900 is down (dy
		// −400).
		listener.minSwipeDistX = 50f;
		listener.minSwipeDistY = 50f;
		List<Direction> swipes = new List<Direction>();
		listener.onSwipe += swipes.Add;
		Run("swipe 100 100 300 140");
		Run("swipe 540 1300 560 900");
		Assert.Equal(new Direction[] { Direction.RIGHT, Direction.DOWN }, swipes);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APooledBullChargesAcrossItsLaneAtItsSpeedFadesAndWaits()
	{
		GameManager game = Play(1);
		Registry.multiplier = 2f;
		PlayerData.GetInstance().isPowerupActive_Bulls = true;
		Bull bull = NextBull();
		TileSlider slider = bull.GetComponent<TileSlider>();
		Vector3 start = bull.transform.position;
		// By the tile mapping the board spans x −3..3 and z 1..7, so these bounds put the spawn
		// point at least half a unit outside it.
		Assert.True(Mathf.Abs(start.x) > 3.5f || start.z < 0.5f || start.z > 7.5f, "starts off the board at " + start);
		// The expected speed is 3 × the multiplier 2 × 0.8 with the bull powerup on, which is 4.8.
		// The Moving phase is then expected to last 5 / 4.8 ≈ 1.04 s, within 0.05 s.
		Assert.Equal(3f * 2f * 0.8f, bull.slideSpeed, 3);

		Assert.True(Until(() => slider.myState == TileSlider.State.Moving, 0.5f));
		float moving = Time.time;
		Assert.True(Until(() => slider.myState == TileSlider.State.Resetting, 3f));
		Assert.InRange(Time.time - moving, 5f / 4.8f - 0.05f, 5f / 4.8f + 0.05f);
		Vector3 end = bull.transform.position;
		// The whole trip covers 10 units and ends at least two units past the board's edge tiles.
		Assert.Equal(10f, Vector3.Distance(start, end), 0);
		Assert.True(Mathf.Abs(end.x) > 5.5f || end.z < -1.5f || end.z > 9.5f, "ends off the board at " + end);
		Material model = bull.gameObject.GetComponentInChildren<Renderer>().material;
		// When the slide ends, the model's alpha is already below 1 and reaches 0 within 0.3 s.
		// The object stays active so the pool can send it out again.
		Assert.True(model.color.a < 1f && Until(() => model.color.a == 0f, 0.3f), "faded out");
		Assert.True(bull.gameObject.activeSelf);

		// Made hard and sent out again, it shakes the camera until it leaves.
		bull.InitializeVariables(BullType.HARD, bull.faceDirection, game);
		game.bullSpawner.SkipBullIndexesBy(45);
		Assert.Same(bull, NextBull());
		Transform camera = Camera.main.transform;
		// The camera rests at (0, 10, 4), so any other position counts as shaking.
		Assert.True(Until(() => camera.position != new Vector3(0f, 10f, 4f), 0.5f));
		Assert.Equal(6f * 2f * 0.8f, bull.slideSpeed, 3);
		Assert.True(Until(() => slider.myState == TileSlider.State.Resetting, 2f));
		// 0.1 s after the slide ends the camera has stopped, and it stays at the same spot over
		// the next 0.2 s.
		Engine.Run(0.1f);
		Vector3 still = camera.position;
		Engine.Run(0.2f);
		Assert.Equal(still, camera.position);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APlainRoseScoresTenShowsItsLinesFillsAPetalAndDropsOnTheNextTile()
	{
		GameManager game = Play(2);
		RoseSpawner roses = game.playArea.GetComponent<RoseSpawner>();
		Rose rose = roses.currentRose;
		Assert.Same(roses.presetTiles[0], rose.GetComponent<TileObject>().parentTile);
		// With seed 2 the first rose's bonus runs out within 4 s, before the player walks to it,
		// so the pickup pays the plain 10.
		Assert.True(Until(() => rose.duration <= 0f, 4f));
		Assert.Equal(0f, rose.transform.position.y);
		Tile tile = roses.presetTiles[0];
		WalkTo(tile.rowPos, tile.colPos);

		Assert.Equal(10, Registry.currentScore);
		string line = Engine.Find("AddScoreLabel").GetComponent<Text>().text;
		Assert.EndsWith("+10", line);
		// The label is one of OnScoreStrings' rose lines followed by "+10"; dropping the last
		// three characters leaves that line.
		Assert.Contains(line.Substring(0, line.Length - 3), OnScoreStrings.onGetRose);
		Assert.Equal("+10", Engine.Find("ScoreBubble").GetComponent<Text>().text);
		// Once picked up, the rose moves to the next preset tile and hangs more than 5 units up.
		// 1.5 s later it has landed, and the first head's first petal has turned the first
		// milestone colour while the second petal stays grey.
		Assert.Same(roses.presetTiles[1], rose.GetComponent<TileObject>().parentTile);
		Assert.True(rose.transform.position.y > 5f);
		Run("wait 1.5");
		Assert.Equal(RoseCountManager._instance.milestoneColors[0], Engine.Find("RoseHead0Petal0").GetComponent<Image>().color);
		Assert.Equal(Color.grey, Engine.Find("RoseHead0Petal1").GetComponent<Image>().color);
		Assert.Equal(0f, rose.transform.position.y);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ANearMissScoresTenPerActiveBullRaisesTheComboAndShowsAnOle()
	{
		GameManager game = Play(1);
		NextBull();
		// The first bull is sent and ignored. The player steps into the lane beside the second
		// bull's, so it passes without hitting.
		IntoLane(NextBull(), 1);
		Assert.True(Until(() => Registry.currentScore > 0, 2f));
		Assert.Equal(2, game.bullSpawner.GetActiveBullCount());
		// With two bulls active the near miss pays 10 each, 20 in all, and it raises the combo to
		// 1 with the Ole1 clip.
		Assert.Equal(20, Registry.currentScore);
		Assert.Equal(1, game.GetComponent<ScoreManager>().comboCount);
		Assert.Equal("Ole1", Engine.Find("BGMSource").GetComponent<AudioSource>().played.Last().clip.name);
		Assert.Contains(Engine.AllObjects, go => go.GetComponent<OleIndicator>() != null && go.GetComponent<Animation>().isPlaying);
		string line = Engine.Find("AddScoreLabel").GetComponent<Text>().text;
		Assert.Contains(line.Substring(0, line.Length - 3), OnScoreStrings.onDodgeBull);
		Assert.False(game.gameScene.player.isDead);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void FromTheEleventhBullOnABullRoarsAndPlaysItsChargeClipAsItCharges()
	{
		GameManager game = Play(1);
		BullSpawner spawner = game.bullSpawner;
		string heard = "";
		// Waits up to 400 × 0.1 s = 40 s until the sequence index reaches 11, keeping every
		// command's output in order so the first roar line can be found.
		for (int i = 0; i < 400 && spawner._sequenceIndex < 11; i++)
			heard += Run("wait 0.1");
		// A bull's first charge comes before its Start, so the first one reused is the first heard.
		string roar = heard.Substring(heard.IndexOf("sound BullRoar"));
		Assert.StartsWith("sound BullRoar on BULL_EASY_10" + Environment.NewLine, roar);
		// The bull in pool slot 0 played its clip at volume 5 and is running the "charge"
		// animation, while slot 1 plays no clip.
		Assert.Equal(5f, spawner.bullList[0].GetComponent<AudioSource>().played.Last().volume);
		Assert.Equal("charge", spawner.bullList[0].gameObject.GetComponentInChildren<Animation>().playingClip);
		Assert.Null(spawner.bullList[1].gameObject.GetComponentInChildren<Animation>().playingClip);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AFullRoseHeadPopsTheMeterWithPetalsAndTheNextRoseFillsTheNextHead()
	{
		GameManager game = Play(2);
		// Cheat mode keeps charging bulls from hurting the player while it walks to the roses.
		Run("click CheatButton");
		RoseCountManager meter = RoseCountManager._instance;
		Color red = meter.milestoneColors[0];
		for (int i = 0; i < 5; i++)
			PickUpTheRose();
		// Five pickups fill one head and move the meter to stage 1. 0.05 s later the main popper
		// is scaled above 1, and a petal shows in the first milestone colour, compared without
		// alpha.
		Assert.True(Until(() => meter.currentStage == 1, 1f));
		Engine.Run(0.05f);
		Assert.True(meter.mainPoppper.transform.localScale.x > 1f);
		Image petal = Engine.Find("Petal0").GetComponent<Image>();
		Assert.True(petal.gameObject.activeInHierarchy);
		Assert.Equal(red, new Color(petal.color.r, petal.color.g, petal.color.b, red.a));
		Assert.Contains("RoseFill", Engine.Find("RoseFillSource").GetComponent<AudioSource>().played.Select(s => s.clip.name));
		// The bits thrown with that rose fly on to the next head, also those still on their way.
		List<RoseBit> dummies = RoseBitsManager._instance.dummyBits;
		Run("wait 1");
		Vector3 next = meter.roseHeads[1].transform.position;
		// After one second every dummy bit is inactive and lies within one unit of the second
		// head.
		Assert.All(dummies, b => Assert.True(!b.gameObject.activeSelf && Vector3.Distance(b.transform.position, next) < 1f));

		PickUpTheRose();
		Assert.Contains("sound RoseFill on RoseHead1", Run("wait 1"));
		// The sixth rose fills the second head's first petal, and achievement 3 counts 6, one per
		// rose.
		Assert.Equal(6, AchievementLoader.GetInstance().achievements[3].currentCount);
		Assert.Equal(red, Engine.Find("RoseHead1Petal0").GetComponent<Image>().color);
		Assert.Equal(Color.grey, Engine.Find("RoseHead1Petal1").GetComponent<Image>().color);

		// After the last head the next milestone colour begins on the first head again.
		for (int i = 0; i < 9; i++)
		{
			// Calling the meter directly adds pickups without walking, each followed by the same
			// one-second wait.
			meter.OnPickupRose();
			Run("wait 1");
		}
		// After these fifteen pickups in all, the stage is back to 0 and the current colour is the
		// second milestone colour. The next rose paints the first head's first petal in that
		// colour and tints the new rose the same.
		Assert.Equal(0, meter.currentStage);
		Assert.Equal(meter.milestoneColors[1], meter.currentMilestoneColor);
		PickUpTheRose();
		Run("wait 1");
		Assert.Equal(meter.milestoneColors[1], Engine.Find("RoseHead0Petal0").GetComponent<Image>().color);
		Assert.Equal(meter.milestoneColors[1], game.playArea.GetComponent<RoseSpawner>().currentRose.roseGraphic.material.color);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ANearMissShowsItsAchievementsProgressWhichTheListShowsAndAReachedCountPays()
	{
		GameManager game = Play(1);
		NextBull();
		IntoLane(NextBull(), 1);
		Assert.True(Until(() => Registry.currentScore > 0, 2f));
		// The screen dump lists visible texts as "Name: text". The near miss has raised the Nimble
		// Feet achievement to 1 of 10.
		string screen = Run("screen");
		Assert.Contains("AchievementTitle: Nimble Feet", screen);
		Assert.Contains("AchievementCount: 1/10", screen);

		Run("click PauseButton");
		Run("click ExitButton");
		Run("click AchievementsButton");
		Run("wait 1");
		AchievementController plate = Engine.Find("AchievementList").GetComponent<AchievementList>().achievementControllers.First(p => p.titleText.text == "Nimble Feet");
		// One of ten fills the plate's slider to 0.1, and the unclaimed icon stays hidden.
		Assert.Equal(0.1f, plate.progressSlider.fillAmount);
		Assert.False(plate.unclaimedIcon.gameObject.activeSelf);

		// Nine more reach its count, and its claim pays the coins.
		for (int i = 0; i < 9; i++)
			PlayerData.GetInstance().achievementTracker.CheckAchievementStatus("dodge");
		int coins = PlayerData.GetInstance().playerCoins;
		Run("click BackButton");
		Run("click AchievementsButton");
		Run("wait 1");
		Run("click ClaimButton");
		// The claim adds exactly COINS_REWARD to the coins held before it.
		Assert.Equal(coins + AchievementController.COINS_REWARD, PlayerData.GetInstance().playerCoins);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AHitPopsThePlayerThenThePopupPutsItBackBlinkingAndInvulnerableOnTheCentre()
	{
		GameManager game = Play(1);
		Player player = game.gameScene.player;
		// Offset 0 puts the player in the bull's own path.
		IntoLane(NextBull(), 0);
		Assert.True(Until(() => player.isDead, 2f));
		Tile hitTile = game.playerController.GetPlayerTile();
		Assert.True(Engine.Find("Confetti").activeInHierarchy);
		Assert.False(Engine.Find("Body").activeInHierarchy);
		Assert.False(game.playerController.GetComponent<TileObjectMover>().enabled);
		Assert.False(game.playerController.GetComponent<PlayerTouchListener>().enabled);
		Assert.Equal(new string[] { "BullImpact", "FailBGM", "AudienceLose" }, Engine.Find("AltSFXSource").GetComponent<AudioSource>().played.Select(s => s.clip.name));
		Assert.True(Engine.Find("StartPopup").activeInHierarchy);
		// While the popup is up the player cannot move, so the swipe leaves it on the tile where
		// it was hit.
		Run("swipe 540 900 560 1300");
		Assert.Same(hitTile, game.playerController.GetPlayerTile());

		// Within a second the popup closes and the player is back on (3,3), world (0, 0, 4), with
		// the confetti gone. It is invulnerable but can move again.
		Assert.True(Until(() => !Engine.Find("StartPopup").activeInHierarchy, 1f));
		AssertTile(3, 3);
		Assert.Equal(new Vector3(0f, 0f, 4f), player.transform.position);
		Assert.False(Engine.Find("Confetti").activeInHierarchy);
		Assert.True(player.isInvulnerable);
		Run("key UpArrow");
		AssertTile(4, 3);
		Material model = Engine.Find("PlayerModel").GetComponent<Renderer>().material;
		// While invulnerable the model blinks, so its alpha is at most 0.9.
		Assert.InRange(model.color.a, 0f, 0.9f);
		// Invulnerability still holds 9.5 s later and has ended after 0.8 s more, with the model
		// back to opaque white.
		Run("wait 9.5");
		Assert.True(player.isInvulnerable);
		Run("wait 0.8");
		Assert.False(player.isInvulnerable);
		Assert.Equal(Color.white, model.color);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSwordMakesThePlayerInvulnerableAndBullsItTouchesAreKilledForAStreak()
	{
		GameManager game = Play(1);
		PlayerData.GetInstance().isPowerupActive_Shield = true;
		Player player = game.gameScene.player;
		PowerUpSpawner swords = game.playArea.GetComponent<PowerUpSpawner>();
		PowerUp sword = swords._currentPowerup;
		// The first sword shows within 16 s, when the clock reads 30, 14 s into the 44 s round.
		Assert.True(Until(() => sword.gameObject.activeSelf, 16f));
		Assert.Equal(30f, game._clampedGameTime);
		Tile tile = sword.GetComponent<TileObject>().parentTile;
		Assert.Same(swords.presetTiles[0], tile);
		// It lands within 1.1 s.
		Assert.True(Until(() => sword.transform.position.y == 0f, 1.1f));
		WalkTo(tile.rowPos, tile.colPos);
		float pickedUp = Time.time;
		Assert.True(player.isInvulnerable);
		Assert.False(sword.gameObject.activeSelf);
		Run("wait 0.2");
		Assert.True(Engine.Find("PowerupFlame").activeInHierarchy);
		Assert.True(player.gameObject.GetComponentInChildren<PlayerModel>().hands.activeInHierarchy);
		Slider slider = Engine.Find("PowerupTimeSlider").GetComponent<Slider>();
		// 0.2 s after the pickup the powerup timer slider reads between 0.9 and 0.999.
		Assert.InRange(slider.value, 0.9f, 0.999f);

		// Bulls it runs into are blown away for 10 points times the streak.
		Text streak = Engine.Find("KillDisplay").GetComponent<Text>();
		// Kill k adds 10 × k, so 10 then 20, and the streak text reads X1, then X2.
		for (int kill = 1; kill <= 2; kill++)
		{
			int score = Registry.currentScore;
			Bull bull = NextBull();
			IntoLane(bull, 0);
			Assert.True(Until(() => bull.isBlownAway, 2f), "kill " + kill);
			Assert.Equal(score + 10 * kill, Registry.currentScore);
			Run("wait 0.1");
			Assert.Equal("X" + kill, streak.text);
		}
		Assert.False(player.isDead);
		// Achievement 2 counts both kills.
		Assert.Equal(2, AchievementLoader.GetInstance().achievements[2].currentCount);

		// It drops again at 15 s; with the shield boost the first lasts 1.5 times 10 s.
		Assert.True(Until(() => sword.gameObject.activeSelf, 15f));
		Assert.Equal(15f, game._clampedGameTime);
		Assert.Same(swords.presetTiles[1], sword.GetComponent<TileObject>().parentTile);
		// Still invulnerable 14.8 s after the pickup, then no longer 0.5 s later.
		Assert.True(Until(() => Time.time > pickedUp + 14.8f, 15f) && player.isInvulnerable);
		Run("wait 0.5");
		Assert.False(player.isInvulnerable);
		Assert.False(Engine.Find("PowerupFlame").activeInHierarchy);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void AtZeroTheTimeUpPopupStopsTheRoundAndTheResultsShowItsScore()
	{
		GameManager game = Play(1);
		// 46 s covers the 44 s clock with margin.
		Assert.True(Until(() => game.isGameOver, 46f));
		float over = Time.time;
		Assert.Equal(0f, game._clampedGameTime);
		Assert.Contains("TimeUpText: TIME UP!", Run("screen"));
		int score = Registry.currentScore;
		Assert.True(score > 0);
		// Bull positions and the player's tile are recorded here; after keys, a swipe and a second
		// of frames, none has changed.
		Vector3[] bulls = game.bullSpawner.bullList.Select(b => b.transform.position).ToArray();
		Tile tile = game.playerController.GetPlayerTile();
		Run("key UpArrow");
		Run("swipe 540 900 560 1300");
		Run("wait 1");
		Assert.Equal(bulls, game.bullSpawner.bullList.Select(b => b.transform.position).ToArray());
		Assert.Same(tile, game.playerController.GetPlayerTile());
		Assert.Equal(score, Registry.currentScore);

		Assert.True(Until(() => Application.loadedLevelName == "PostGameScene", 2.5f));
		// PostGameScene loads 3 s after game over, within 0.05 s.
		Assert.InRange(Time.time - over, 2.95f, 3.05f);
		Assert.True(Engine.Find("SingleplayerSet").activeInHierarchy);
		Assert.False(Engine.Find("MultiplayerSet").activeInHierarchy);
		Assert.Contains("SingleplayerScore: " + score, Run("screen"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void PauseHoldsTheRoundResumeGoesOnAndExitAndReloadLoadTheirScenes()
	{
		GameManager game = Play(1);
		Bull bull = NextBull();
		Assert.True(Until(() => bull.GetComponent<TileSlider>().myState == TileSlider.State.Moving, 0.5f));
		// A sword is forced to spawn and activated, so the pause is also checked on a falling
		// sword and a running powerup timer.
		game.ForceSpawnSword();
		Transform sword = game.playArea.GetComponent<PowerUpSpawner>()._currentPowerup.transform;
		game.playArea.GetComponent<PowerUpSpawner>().ForceActivatePowerup();
		Slider powerup = Engine.Find("PowerupTimeSlider").GetComponent<Slider>();
		Run("wait 0.3");
		Run("click PauseButton");
		Assert.True(GamePauseManager._instance.isPaused);
		Vector3 bullAt = bull.transform.position;
		float swordY = sword.position.y;
		float left = powerup.value;
		Assert.True(swordY > 1f && left < 1f);
		Run("wait 1");
		Run("key UpArrow");
		Run("swipe 540 900 560 1300");
		// While paused, the bull, the sword and the timer all hold still, and neither key nor
		// swipe moves the player off (3,3).
		Assert.Equal(bullAt, bull.transform.position);
		Assert.Equal(swordY, sword.position.y);
		Assert.Equal(left, powerup.value);
		AssertTile(3, 3);

		Run("click ResumeButton");
		Run("wait 0.1");
		Assert.False(GamePauseManager._instance.isPaused);
		// 0.1 s after resume all three have moved on and the player moves again.
		Assert.NotEqual(bullAt, bull.transform.position);
		Assert.True(sword.position.y < swordY && powerup.value < left);
		Run("key UpArrow");
		AssertTile(4, 3);

		Run("click PauseButton");
		Run("click ReloadButton");
		Assert.Equal("GameScene", Application.loadedLevelName);
		// Reload builds a new GameManager. The 1.25 s wait covers its start popup again, and the
		// score and pause state start fresh.
		Assert.NotSame(game, GameManager._instance);
		Assert.True(Until(() => GameManager._instance.gameIsUpdating, 1.25f));
		AssertTile(3, 3);
		Assert.Equal(0, Registry.currentScore);
		Assert.False(GamePauseManager._instance.isPaused);
		Run("click PauseButton");
		Run("click ExitButton");
		// Exit goes back to FrontScene with its PlayButton.
		Assert.Equal("FrontScene", Application.loadedLevelName);
		Assert.NotNull(Engine.Find("PlayButton"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheCheatButtonTogglesCheatModeAndACheatingPlayerIsNotHurt()
	{
		GameManager game = Play(1);
		Image button = Engine.Find("CheatButton").GetComponent<Image>();
		// The button is red with cheat mode off and green with it on.
		Assert.Equal(Color.red, button.color);
		Run("click CheatButton");
		Assert.Equal(Color.green, button.color);
		Assert.True(Registry.isCheatMode && game.playerController.isCheating);

		Bull bull = NextBull();
		IntoLane(bull, 0);
		// The player stands in the bull's column, found from its x by the tile mapping.
		Assert.Equal(Mathf.RoundToInt(bull.transform.position.x) + 3, game.playerController.GetPlayerTile().colPos);
		// The bull passes through without a hit: no confetti, no popup, and no hit sounds. The
		// player can still move afterwards.
		Assert.True(Until(() => bull.GetComponent<TileSlider>().myState == TileSlider.State.Resetting, 2.5f));
		Assert.False(Engine.Find("Confetti").activeInHierarchy);
		Assert.False(Engine.Find("StartPopup").activeInHierarchy);
		Assert.Empty(Engine.Find("AltSFXSource").GetComponent<AudioSource>().played);
		Tile tile = game.playerController.GetPlayerTile();
		Run("key UpArrow");
		Assert.Equal(tile.rowPos + 1, game.playerController.GetPlayerTile().rowPos);

		Run("click CheatButton");
		Assert.Equal(Color.red, button.color);
		Assert.False(Registry.isCheatMode || game.playerController.isCheating);
		Assert.Empty(World.Errors);
	}

	#endregion

	#region Rules

	[Fact]
	public void MovesPastTheEdgeAndKeysDuringAStepAreDropped()
	{
		Play(1);
		// DownArrow's release starts a step in the frame UpArrow is pressed; UpArrow's release comes during it.
		Input.SetKey(KeyCode.DownArrow, true);
		Engine.Step();
		Input.SetKey(KeyCode.DownArrow, false);
		Run("key UpArrow");
		// The Down step from row 3 to 2 is taken, and UpArrow, released during it, is dropped.
		AssertTile(2, 3);
		Run("key DownArrow DownArrow");
		// From row 2, two downs reach row 0; every further Down is dropped at the edge.
		Run("key DownArrow");
		AssertTile(0, 3);
		Run("key DownArrow");
		AssertTile(0, 3);
		Run("key LeftArrow");
		Run("key LeftArrow");
		Run("key LeftArrow");
		Run("key LeftArrow");
		// Three lefts reach column 0 and the fourth is dropped. The player ends at world (-3, 0,
		// 1) by the tile mapping, unhurt.
		AssertTile(0, 0);
		Assert.Equal(new Vector3(-3f, 0f, 1f), GameManager._instance.playerController.transform.position);
		Assert.False(GameManager._instance.gameScene.player.isDead);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void EachWholeSecondCountsDownToTheNextSpawnAndThePoolIsReused()
	{
		GameManager game = Play(1);
		BullSpawner spawner = game.bullSpawner;
		float countdown = spawner.secondsUntilNextSpawn;
		int spawned = spawner.spawnIndex;
		float clock = game._clampedGameTime;
		Assert.Equal(1f, countdown);
		// Steps about 8 s of frames, one frame at a time.
		for (int frame = 0; frame < 8 / Engine.FrameTime; frame++)
		{
			Engine.Step();
			// The clock changes only in whole seconds, each time by exactly 1.
			if (game._clampedGameTime != clock)
			{
				Assert.Equal(clock - 1f, game._clampedGameTime);
				// When the countdown would reach 0, one bull is spawned and a new countdown of 1
				// to 3 s begins. Otherwise the countdown drops by 1 with no spawn.
				if (countdown - 1f <= 0f)
				{
					Assert.Equal(spawned + 1, spawner.spawnIndex);
					Assert.InRange(spawner.secondsUntilNextSpawn, 1f, 3f);
				}
				else
				{
					Assert.Equal(spawned, spawner.spawnIndex);
					Assert.Equal(countdown - 1f, spawner.secondsUntilNextSpawn);
				}
				clock = game._clampedGameTime;
				countdown = spawner.secondsUntilNextSpawn;
				spawned = spawner.spawnIndex;
			}
			// Between clock ticks the countdown never changes.
			Assert.Equal(countdown, spawner.secondsUntilNextSpawn);
		}
		Assert.True(spawned >= 3);

		// After the last pooled bull the first one charges again.
		spawner.SkipBullIndexesBy(9 - spawner.spawnIndex);
		Assert.Same(spawner.bullList[9], NextBull());
		Bull first = spawner.bullList[0];
		Assert.Same(first, NextBull());
		// The reused first bull is not left in Resetting, and the scene still holds exactly 10
		// bulls, so the pool did not grow.
		Assert.NotEqual(TileSlider.State.Resetting, first.GetComponent<TileSlider>().myState);
		Assert.Equal(10, Engine.AllObjects.Count(go => go.GetComponent<Bull>() != null));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ARosePickedUpWhileItsBonusLastsScoresTwenty()
	{
		GameManager game = Play(1);
		RoseSpawner roses = game.playArea.GetComponent<RoseSpawner>();
		Rose rose = roses.currentRose;
		// With seed 1 the rose lands within 1.5 s with more than 1.5 s of bonus left and its
		// particles on, so the pickup pays 20.
		Assert.True(Until(() => rose.transform.position.y == 0f, 1.5f));
		Assert.True(rose.duration > 1.5f && rose.particleSystem.isPlaying);
		WalkTo(roses.presetTiles[0].rowPos, roses.presetTiles[0].colPos);
		Assert.Equal(20, Registry.currentScore);
		Assert.EndsWith("+20", Engine.Find("AddScoreLabel").GetComponent<Text>().text);
		Assert.Equal("+20", Engine.Find("ScoreBubble").GetComponent<Text>().text);

		// The next drop starts a new 3 s bonus, which then runs out.
		Assert.InRange(rose.duration, 2.8f, 3f);
		Run("wait 2.7");
		Assert.True(rose.duration > 0f && rose.particleSystem.isPlaying);
		Run("wait 0.4");
		Assert.True(rose.duration <= 0f && !rose.particleSystem.isPlaying);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheComboStopsAtThreeAndDropsToZeroOneSecondAfterTheLastNearMiss()
	{
		GameManager game = Play(1);
		ScoreManager scores = game.GetComponent<ScoreManager>();
		List<int> combos = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			// Four near misses in one frame give combos 1, 2, 3, 3 and clips Ole1, Ole2, Ole3,
			// then Ole3 again.
			game.OnNearlyMissedBull();
			combos.Add(scores.comboCount);
		}
		Assert.Equal(new int[] { 1, 2, 3, 3 }, combos);
		Assert.Equal(new string[] { "Ole1", "Ole2", "Ole3", "Ole3" }, Engine.Find("BGMSource").GetComponent<AudioSource>().played.Select(s => s.clip.name));
		// The combo is still 3 after 0.9 s and drops to 0 by 1.1 s.
		Run("wait 0.9");
		Assert.Equal(3, scores.comboCount);
		Run("wait 0.2");
		Assert.Equal(0, scores.comboCount);

		// A second near miss 0.6 s after the first keeps the combo at 2 a full 1.2 s after the
		// first, so the one-second timer restarts on each. It is 0 again 1.1 s after the second.
		game.OnNearlyMissedBull();
		Run("wait 0.6");
		game.OnNearlyMissedBull();
		Run("wait 0.6");
		Assert.Equal(2, scores.comboCount);
		Run("wait 0.5");
		Assert.Equal(0, scores.comboCount);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void NoScoreIsAddedOnceTheRoundIsOver()
	{
		GameManager game = Play(1);
		game.OnPickedUpRose();
		Assert.Equal(10, Registry.currentScore);
		// Running the remaining 44 s off the clock ends the round within 1.5 s.
		game.AccelerateRoundTimer(44f);
		Assert.True(Until(() => game.isGameOver, 1.5f));
		// None of the four scoring calls after game over changes the score. It stays 10 in
		// Registry, in Nemesis's player 0, and on the P1Score label, and each refusal is logged.
		game.OnPickedUpRose();
		game.OnPickedUpBonusRose();
		game.OnNearlyMissedBull();
		game.OnBullDeath();
		Assert.Equal(10, Registry.currentScore);
		Assert.Equal(10, Nemesis.getPlayerScore(0));
		Assert.Contains("P1Score: 10", Run("screen"));
		Assert.Contains("NOPE CANT ADD SCORE KEK", World.Log);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void APauseHoldsABullMidSlideAndTheSlideEndsThatMuchLater()
	{
		Play(1);
		Bull bull = NextBull();
		TileSlider slider = bull.GetComponent<TileSlider>();
		Vector3 start = bull.transform.position;
		Assert.True(Until(() => slider.myState == TileSlider.State.Moving, 0.5f));
		float moving = Time.time;
		// The Moving phase is expected to last 5/3 ≈ 1.67 s plus exactly the time spent paused,
		// within 0.05 s, and still cover 10 units.
		Run("wait 0.5");
		Run("click PauseButton");
		float paused = Time.time;
		Vector3 held = bull.transform.position;
		Run("wait 1");
		Assert.Equal(held, bull.transform.position);
		Run("click ResumeButton");
		paused = Time.time - paused;
		// Right after resume the bull is only 0.05 to 0.15 units from where it was held, so it
		// carries on from there instead of catching up.
		Assert.InRange(Vector3.Distance(held, bull.transform.position), 0.05f, 0.15f);
		Assert.True(Until(() => slider.myState == TileSlider.State.Resetting, 2f));
		Assert.InRange(Time.time - moving, 5f / 3f + paused - 0.05f, 5f / 3f + paused + 0.05f);
		Assert.Equal(10f, Vector3.Distance(start, bull.transform.position), 0);
		Assert.Empty(World.Errors);
	}

	#endregion

	#region Helpers

	// A fresh program run with a seeded random: FrontScene, the play button, then frames until
	// gameplay has started.
	static GameManager Play(int seed)
	{
		World.Restart();
		UnityEngine.Random.seed = seed;
		Scenes.Start();
		Run("click PlayButton");
		// The 2 s limit covers the one-second start popup.
		Assert.True(Until(() => World.Log.Contains("Start Gameplay!"), 2f));
		return GameManager._instance;
	}

	static string Run(string line)
	{
		// Returns the command's text output, which tests search for sound lines and screen dumps.
		return Commands.Run(line);
	}

	// Runs frames until done holds, for at most that many seconds.
	static bool Until(Func<bool> done, float seconds)
	{
		// The condition is checked before each frame, so one that already holds costs no frames.
		// The loop runs at most ceil(seconds / FrameTime) frames, and a last check after the final
		// frame gives the result.
		for (int i = 0; i < seconds / Engine.FrameTime; i++)
		{
			if (done())
				return true;
			Engine.Step();
		}
		return done();
	}

	// Waits for the next pooled bull to be sent out and returns it.
	static Bull NextBull()
	{
		BullSpawner spawner = GameManager._instance.bullSpawner;
		int index = spawner.spawnIndex;
		// Fails if no bull is sent within 4 s.
		Assert.True(Until(() => spawner.spawnIndex != index, 4f), "no bull spawned");
		// Returns the bull at the index from before the change, wrapped by the pool size: with 10
		// bulls, index 12 gives slot 2.
		return spawner.bullList[index % spawner.bullList.Count];
	}

	// Walks the player to a tile with arrow keys, rows first.
	static void WalkTo(int row, int column)
	{
		// Twelve rounds cover the longest walk on the 7 by 7 board, 6 rows plus 6 columns. Each
		// round reads the tile again, so a dropped key is retried in a later round.
		for (int i = 0; i < 12; i++)
		{
			Tile tile = GameManager._instance.playerController.GetPlayerTile();
			if (tile.rowPos != row)
				Run(tile.rowPos < row ? "key UpArrow" : "key DownArrow");
			else if (tile.colPos != column)
				Run(tile.colPos < column ? "key RightArrow" : "key LeftArrow");
		}
	}

	// Waits for the rose to land and walks onto it.
	static void PickUpTheRose()
	{
		Rose rose = GameManager._instance.playArea.GetComponent<RoseSpawner>().currentRose;
		// The rose must land within 2 s before the walk starts.
		Assert.True(Until(() => rose.transform.position.y == 0f, 2f));
		Tile tile = rose.GetComponent<TileObject>().parentTile;
		WalkTo(tile.rowPos, tile.colPos);
	}

	// Walks the player into the bull's lane (offset 0) or the lane next to it on the player's side.
	static void IntoLane(Bull bull, int offset)
	{
		Tile tile = GameManager._instance.playerController.GetPlayerTile();
		Vector3 p = bull.transform.position;
		// A bull facing up or down runs along a column, round(x) + 3; any other bull runs along a
		// row, round(z) − 1. The offset leans toward the player: with the lane at 4, the player in
		// column 2 and offset 1, the target is column 3.
		if (bull.faceDirection == Direction.UP || bull.faceDirection == Direction.DOWN)
		{
			int lane = Mathf.RoundToInt(p.x) + 3;
			WalkTo(tile.rowPos, lane + (tile.colPos < lane ? -offset : offset));
		}
		else
		{
			int lane = Mathf.RoundToInt(p.z) - 1;
			WalkTo(lane + (tile.rowPos < lane ? -offset : offset), tile.colPos);
		}
	}

	static void AssertTile(int row, int column)
	{
		Tile tile = GameManager._instance.playerController.GetPlayerTile();
		// Comparing "row,column" strings puts both values into one failure message.
		Assert.Equal(row + "," + column, tile.rowPos + "," + tile.colPos);
	}

	#endregion
}
