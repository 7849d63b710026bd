/*
 * Tests for the menu and match flow, driven by commands that stand for the multiplayer platform:
 * mode, join, prepare, start, opponent, message and over. They check scene changes, labels, the
 * mute and pause buttons, and the results screen for each mode. The last test checks that the same
 * seed gives the same game. Each test begins with World.Restart, so every test starts from empty
 * saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static string Run(string line) { return Commands.Run(line); }

	/// <summary>
	/// activeInHierarchy is false if the object or any parent is inactive.
	/// </summary>
	static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

	static string TextOf(string name) { return Engine.Find(name).GetComponent<Text>().text; }

	// A multiplayer match as the platform plays it: mode, join, prepare with the seed, start.
	static void StartMatch(int seed)
	{
		Scenes.Start();
		Run("platform mode multi");
		Run("platform join Ana Bruno");
		Run("platform prepare " + seed);
		Run("platform start");
	}

	[Fact]
	public void FrontMenuModesPauseMuteButtonsPopupsPlayAndQuit()
	{
		World.Restart();
		Scenes.Start();
		Assert.Contains("gameModeLabel: SINGLEPLAYER", Run("screen"));
		NemesisGameManager.instance.AdvanceRandomSeed();
		// AdvanceRandomSeed keeps Random.seed in the range -1000 to 999.
		Assert.InRange(Random.seed, -1000, 999);
		Run("platform mode practice");
		Assert.Equal("PRACTICE", TextOf("gameModeLabel"));

		// Only the button matching the listener volume shows; each swaps to its partner.
		Assert.True(Shown("MuteButton"));
		Assert.False(Shown("UnmuteButton"));
		Run("click MuteButton");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Shown("MuteButton"));
		Assert.True(Shown("UnmuteButton"));
		// After reloading FrontScene, the muted state still shows, because the buttons follow the
		// listener volume rather than scene state.
		Run("load FrontScene");
		Assert.False(Shown("MuteButton"));
		Assert.True(Shown("UnmuteButton"));
		Assert.Contains("sound ButtonClick on SFXManager", Run("click UnmuteButton"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Shown("MuteButton"));
		List<AudioSource.Sound> clicks = Engine.Find("SFXManager").GetComponent<AudioSource>().played;
		// After unmuting, the button click sound plays at full volume.
		Assert.Equal(1f, clicks[clicks.Count - 1].volume);

		Assert.Contains("[Nemesis] startNemesisApp", Run("click NemesisButton"));
		Assert.False(PlayerData.GetInstance().hasSeenInstructions);
		Run("click InstructionsButton");
		Assert.True(PlayerData.GetInstance().hasSeenInstructions);

		Run("click PlayButton");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Run("load FrontScene");
		Assert.False(Shown("PausePopup"));
		Run("key Escape");
		Assert.True(Shown("PausePopup"));
		// The quit click makes Execute return false and sets Application.hasQuit; TextWriter.Null
		// throws away the command output.
		Assert.False(Commands.Execute("click QuitButton", System.IO.TextWriter.Null));
		Assert.True(Application.hasQuit);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ResultsShowTheRoundsScoreForSingleAndPracticeAndRetryStartsOver()
	{
		World.Restart();
		Scenes.Start();
		foreach (string mode in new[] { "Singleplayer", "Practice" })
		{
			Run("platform mode " + (mode == "Practice" ? "practice" : "single"));
			Run("click PlayButton");
			// The round runs for 8 s before the platform ends it; 3.5 s later PostGameScene is
			// loaded.
			Run("wait 8");
			Run("platform over");
			Run("wait 3.5");
			Assert.Equal("PostGameScene", Application.loadedLevelName);
			Assert.True(Nemesis.Data.getPlayersData(0).IsFinished);
			Assert.True(Shown(mode + "Set"));
			Assert.False(Shown("MultiplayerSet"));
			// The results score for each mode is the text of Registry.currentScore.
			Assert.Equal(Registry.currentScore.ToString(), TextOf(mode + "Score"));
		}
		Assert.False(Shown("SingleplayerSet"));
		// The multiplier is raised so the test can show that Retry resets it to 1 along with the
		// score.
		Registry.multiplier = 3f;
		Run("click RetryButton");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(0, Registry.currentScore);
		Assert.Equal(1f, Registry.multiplier);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void MultiplayerMatchFromJoinToTheVersusResults()
	{
		World.Restart();
		Scenes.Start();
		Run("platform mode multi");
		// Choosing multiplayer alone stays on FrontScene; only "prepare" after a join loads
		// GameScene.
		Assert.Equal("FrontScene", Application.loadedLevelName);
		Run("platform mode single");
		Run("platform mode multi");
		Run("platform join Ana Bruno");
		Run("platform prepare 5");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Run("platform start");
		Assert.False(Shown("NemesisGUI"));
		Assert.Equal("Ana", TextOf("P1Name"));
		Assert.Equal("Bruno", TextOf("P2Name"));
		Assert.Equal("0", TextOf("P1Score"));
		Assert.Equal("0", TextOf("P2Score"));
		Assert.True(Shown("P2Score"));
		// 4 s passes before gameIsUpdating is true, so the round is not live straight after
		// "start".
		Run("wait 4");
		Assert.True(GameManager._instance.gameIsUpdating);
		Run("platform opponent 500");
		Assert.Equal("500", TextOf("P2Score"));
		Assert.Contains("message received: hi there", Run("platform message hi there"));
		Run("platform over");
		Assert.True(GameManager._instance.isGameOver);
		Run("wait 3.5");
		Assert.Equal("PostGameScene", Application.loadedLevelName);
		string screen = Run("screen");
		Assert.Contains("P1Name: Ana", screen);
		Assert.Contains("P2Name: Bruno", screen);
		Assert.Contains("P1Score: " + Nemesis.getPlayerScore(0), screen);
		Assert.Contains("P2Score: 500", screen);
		// Ana's own score is below Bruno's 500, so the results show YouLose.
		Assert.Contains("ResultIndicator: [YouLose]", screen);
		Assert.Contains("Ana " + Nemesis.getPlayerScore(0) + ", finished, lost | Bruno 500", Run("platform"));
		Assert.Empty(World.Errors);
	}

	// StartMatch loads Boot again: its second manager destroys itself and handles no event.
	[Fact]
	public void BackToBootAMatchStartsOnce()
	{
		World.Restart();
		Scenes.Start();
		StartMatch(5);
		Run("wait 2");
		// Exactly one "Start Gameplay!" line means the start event was handled once, even though
		// Boot loaded twice.
		Assert.Single(World.Log.FindAll(line => line == "Start Gameplay!"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void ResultSpriteIsWinLossOrDrawByTheScores()
	{
		World.Restart();
		Scenes.Start();
		Run("platform mode multi");
		Run("load PostGameScene");
		Image result = Engine.Find("ResultIndicator").GetComponent<Image>();
		int[][] scores = { new[] { 5, 3 }, new[] { 3, 5 }, new[] { 4, 4 } };
		string[] sprites = { "YouWin", "YouLose", "YouDraw" };
		for (int i = 0; i < 3; i++)
		{
			// The first argument is the local player's score: higher gives YouWin, lower gives
			// YouLose, and equal gives YouDraw.
			PostGameScene._instance.InitPlayerScores(scores[i][0], scores[i][1]);
			Assert.Equal(sprites[i], result.sprite.name);
		}
	}

	[Fact]
	public void OpponentScoreIsIgnoredOutsideALiveRound()
	{
		World.Restart();
		Scenes.Start();
		// Opponent scores sent before the match, before the 4 s lead-in ends and after "over" all
		// leave P2Score at 0.
		Run("platform opponent 7");
		StartMatch(3);
		Run("platform opponent 8");
		Assert.Equal("0", TextOf("P2Score"));
		Run("wait 4");
		Run("platform over");
		Run("platform opponent 9");
		Assert.Equal("0", TextOf("P2Score"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void TheSameSeedGivesTheSameSpawns()
	{
		List<string>[] runs = new List<string>[3];
		int[] seeds = { 11, 11, 12 };
		for (int r = 0; r < 3; r++)
		{
			World.Restart();
			StartMatch(seeds[r]);
			runs[r] = new List<string>();
			for (int i = 0; i < 20; i++)
			{
				Run("wait 0.5");
				runs[r].Add(Commands.State());
			}
		}
		// At least one snapshot must lack " 0 charging", so the runs are compared after the state
		// has changed.
		Assert.Contains(runs[0], s => !s.Contains(" 0 charging"));
		Assert.Equal(runs[0], runs[1]);
		// Runs 0 and 1 share seed 11 and must match at all 20 half-second snapshots; seed 12 must
		// differ.
		Assert.NotEqual(runs[0], runs[2]);
	}
}
