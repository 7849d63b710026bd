/*
 * Drives the sample game end to end through the engine and the Nemesis platform calls, checking
 * scene loading, level layout, scoring, regeneration, health, multiplayer sync and game-over text.
 * Each test starts from World.Restart and SampleScenes.Start, picks a mode through Nemesis, then
 * advances frames with Engine.Step or Engine.Run before asserting on tagged objects, labels, sent
 * messages and the World log. The helpers keep no state of their own and read whatever world is
 * current, so they only make sense after Load or StartMatch.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = Nemesis.Data.NemesisGameMode;

// The platform SDK's sample game, through its own build's scenes and the platform stand-in.
public class SampleTests
{
	/// <summary>
	/// The two frames after setting the mode are what the tests rely on for the scene, level and
	/// player to exist before they assert.
	/// </summary>
	static void Load(Mode mode)
	{
		World.Restart();
		SampleScenes.Start();
		Nemesis.SetGameMode(mode);
		Engine.Step();
		Engine.Step();
	}

	// Multiplayer: mode, join, prepare (loads the scene), start (spawns both players), one frame.
	static void StartMatch()
	{
		// In multiplayer, setting the mode alone leaves the boot level (index 0) loaded.
		Load(Mode.MULTIPLAYER);
		Assert.Equal(0, Application.loadedLevel);
		Nemesis.JoinGame("Ann", "Bob");
		Nemesis.PrepareGame(7);
		// Two frames let the prepared scene load, and the null check shows no player spawns until
		// StartGame.
		Engine.Step();
		Engine.Step();
		Assert.Null(Player());
		Nemesis.StartGame();
		Engine.Step();
	}

	static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }

	/// <summary>
	/// Level pieces carry the GameController tag; a full level has 200 of them.
	/// </summary>
	static GameObject[] Pieces() { return GameObject.FindGameObjectsWithTag("GameController"); }

	static string Label(string name) { return Engine.Find(name).GetComponent<Text>().text; }

	/// <summary>
	/// The key is held for exactly one frame and released on the next, giving a single jump input.
	/// </summary>
	static void Space()
	{
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Input.SetKey(KeyCode.Space, false);
		Engine.Step();
	}

	// Still, without gravity, so the test places it.
	static Rigidbody Hold()
	{
		Rigidbody rb = Player().GetComponent<Rigidbody>();
		rb.useGravity = false;
		rb.velocity = Vector3.zero;
		return rb;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// A distance tolerance of 0.1 absorbs physics drift, and the message prints both vectors
		// on failure.
		Assert.True((expected - actual).magnitude < 0.1f, expected + " vs " + actual);
	}

	[Fact]
	public void SingleOrPracticeLoadsTheSceneWithOnePlayerAndTheLevel()
	{
		foreach (Mode mode in new Mode[] { Mode.SINGLEPLAYER, Mode.PRACTICE })
		{
			Load(mode);
			Assert.Equal("exampleGameScene2", Application.loadedLevelName);
			Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
			GameObject[] pieces = Pieces();
			// Half the pieces rest on y 0, with their centre at half their height, and half hang
			// from y 10, so the playable band is 0 to 10.
			Assert.Equal(100, pieces.Count(p => p.transform.position.y == p.transform.localScale.y / 2));
			Assert.Equal(100, pieces.Count(p => p.transform.position.y == 10 - p.transform.localScale.y / 2));
			Assert.Equal(200, pieces.Length);
			Assert.Equal(101f, Engine.Find("levelGenerator").GetComponent<ExampleLevelGenerator>().lastElemXpos);
			Assert.True(Nemesis.Data.GameIsRunning);
			Assert.Empty(World.Errors);
		}
	}

	[Fact]
	public void SpaceJumpsAndScoresTheCameraFollowsAndFallingOutRegenerates()
	{
		Load(Mode.SINGLEPLAYER);
		GameObject player = Player();
		Space();
		Rigidbody rb = player.GetComponent<Rigidbody>();
		// With x speed 1 the score is 2, twice the speed.
		Assert.Equal(1f, rb.velocity.x);
		Assert.True(rb.velocity.y > 4f);
		Assert.Equal(2, Nemesis.getPlayerScore(0));
		Assert.Equal("max speed: 2", Label("MyScore"));
		// The camera stays about 5 units ahead of the player in x.
		Assert.InRange(Engine.Find("Main Camera").transform.position.x - player.transform.position.x, 4.9f, 5.1f);

		GameObject piece = Pieces()[0];
		// A y of -1 is below the band, so the player is reset to (5,5,0) and the level is rebuilt.
		player.transform.position = new Vector3(20f, -1f, 0f);
		Engine.Step();
		Near(new Vector3(5f, 5f, 0f), player.transform.position);
		// Unity's overloaded equality makes a destroyed object compare equal to null, which
		// Assert.Null would not detect.
		Assert.True(piece == null);
		Assert.Equal(200, Pieces().Length);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void MultiplayerSyncsPositionsAndShowsBothPlayers()
	{
		StartMatch();
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Engine.Step();
		Assert.Equal(2, Nemesis.SentMessages.Count);
		Dictionary<string, object> sent = (Dictionary<string, object>)Json.Deserialize(Nemesis.SentMessages[1]);
		List<object> pos = (List<object>)sent["pos"];
		// MiniJSON parses whole numbers as long, hence 5L and 0L.
		Assert.Equal(new object[] { 5L, 0L }, new object[] { pos[0], pos[2] });
		Assert.Equal(Nemesis.Data.RemainingTimeRaw, (double)sent["time"], 3);

		Nemesis.DeliverMessage("{\"pos\":[1,2,3]}");
		Assert.Equal(new Vector3(1f, 2f, 3f), Engine.Find("Opponent(Clone)").transform.position);

		Assert.Equal("Ann", Label("MyName"));
		Assert.Equal("Bob", Label("OpponentName"));
		// With the opponent finished on 9 and one second run, the labels show both scores, a red
		// avatar and 119 seconds left.
		Nemesis.Data.getPlayersData(1).IsFinished = true;
		Nemesis.SetOpponentScore(9);
		Engine.Run(1f);
		Assert.Equal("max speed:0", Label("MyScore"));
		Assert.Equal("max speed: 9", Label("OpponentScore"));
		Assert.Equal(Color.red, Engine.Find("OpponentAvatar").GetComponent<RawImage>().color);
		Assert.Equal("time:119  Raw:119", Label("TimeText"));

		// Inside a match, setting the info to true still keeps the button hidden.
		Nemesis.SetMultiplayerInfo(true);
		Assert.False(Engine.Find("StartMultiplayerButton").activeSelf);
		Nemesis.GameOver();
		Assert.True(Engine.Find("GameOverText").activeSelf);
		// My score 0 against the opponent's 9 gives a loss.
		Assert.Equal("You Lost", Label("GameOverText"));
		Assert.Empty(World.Errors);
	}

	// Back to the boot: its second controller destroys itself and handles no event.
	[Fact]
	public void BackToTheBootAMatchSpawnsOnePlayer()
	{
		World.Restart();
		SampleScenes.Start();
		// Text commands drive the same flow that StartMatch runs through direct calls.
		foreach (string line in new string[] { "load ExampleBoot", "platform mode multi", "platform join Ann Bob", "platform prepare 7", "platform start" })
			Commands.Run(line);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void MultiplayerInfoShowsOrHidesTheStartButtonOutsideAMatch()
	{
		Load(Mode.SINGLEPLAYER);
		GameObject button = Engine.Find("StartMultiplayerButton");
		Nemesis.SetMultiplayerInfo(true);
		Assert.True(button.activeSelf);
		// A click only logs the platform request to start the app.
		button.GetComponent<Button>().onClick.Invoke();
		Assert.Contains("[Nemesis] startNemesisApp", World.Log);
		Nemesis.SetMultiplayerInfo(false);
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void TheScoreIsTwiceTheBestSpeedSentAsADeltaFromTheCurrentScore()
	{
		// Score is twice the best speed, rounded and sent as a delta: 3.4 gives 7, so 2 is added
		// to 5. Raising it to 17 externally stays while 2 is slower, and 3.6 gives 7.2, rounded to
		// 7, so -10 is sent.
		Load(Mode.SINGLEPLAYER);
		Rigidbody rb = Hold();
		Nemesis.addScoreDelta(5);
		rb.velocity = new Vector3(3.4f, 0f, 0f);
		Engine.Step();
		Assert.Equal(7, Nemesis.getPlayerScore(0));
		rb.velocity = new Vector3(2f, 0f, 0f);
		Nemesis.addScoreDelta(10);
		Engine.Step();
		Assert.Equal(17, Nemesis.getPlayerScore(0));
		rb.velocity = new Vector3(3.6f, 0f, 0f);
		Engine.Step();
		Assert.Equal(7, Nemesis.getPlayerScore(0));
	}

	[Fact]
	public void LeavingTheBandOrPassingTheLevelEndRegeneratesOnlyPastTheBounds()
	{
		Load(Mode.SINGLEPLAYER);
		Transform player = Hold().transform;
		// The bounds are inclusive: x 101 with y 0 or 10 leaves the player untouched.
		foreach (Vector3 inside in new Vector3[] { new Vector3(101f, 0f, 0f), new Vector3(101f, 10f, 0f) })
		{
			player.position = inside;
			Engine.Step();
			Assert.Equal(inside, player.position);
		}
		// Just past each bound (y -0.1, y 10.1, x 101.1), the player is reset and all pieces are
		// replaced.
		foreach (Vector3 outside in new Vector3[] { new Vector3(50f, -0.1f, 0f), new Vector3(50f, 10.1f, 0f), new Vector3(101.1f, 5f, 0f) })
		{
			GameObject piece = Pieces()[0];
			player.position = outside;
			Engine.Step();
			Assert.Equal(new Vector3(5f, 5f, 0f), player.position);
			Assert.True(piece == null);
			Assert.Equal(200, Pieces().Length);
		}
	}

	[Fact]
	public void TheTenthCollisionUsesUpTheHealthAndFinishesTheGame()
	{
		Load(Mode.SINGLEPLAYER);
		Rigidbody rb = Hold();
		// Each round trip lands on the floor once; the host test below shows one landing costs 10
		// health, so the tenth ends the game.
		for (int i = 1; i <= 10; i++)
		{
			Assert.True(Nemesis.Data.GameIsRunning);
			rb.position = new Vector3(5f, 1f, 0f);
			Engine.Step();
			rb.position = new Vector3(5f, 5f, 0f);
			Engine.Step();
		}
		Assert.False(Nemesis.Data.GameIsRunning);
		Assert.True(Nemesis.Data.getPlayersData(0).IsFinished);
		Assert.Contains("player died...", World.Log);
		// After death the jump key no longer moves the player.
		Space();
		Assert.Equal(Vector3.zero, rb.velocity);
	}

	// Through the host: the player lands on its floor piece and stays; a jump to a piece as high costs one landing.
	[Fact]
	public void ThePlayerStaysOnTheFloorAndAJumpCostsOneLanding()
	{
		World.Restart();
		// A fixed seed makes the level repeatable, so the floor under x 5 is at a known height.
		Random.seed = 6;
		SampleScenes.Start();
		Commands.Run("platform mode single");
		Commands.Run("wait 5");
		string state = Commands.Run("state");
		Assert.Contains("player (5.0,3.5,0.0)", state);
		Assert.Contains("health 90", state);
		Commands.Run("key Space");
		Commands.Run("wait 1.3");
		state = Commands.Run("state");
		Assert.Contains("player (6.3,3.5,0.0)", state);
		Assert.Contains("health 80", state);
		Assert.Empty(World.Errors);
	}

	// The next match loads the scene again: the last scene's GUI handles no event.
	[Fact]
	public void TheNextMatchsGameOverIsHandledOnce()
	{
		StartMatch();
		// Preparing again reloads the scene; only the new scene's GUI may log OnGameOver.
		Nemesis.PrepareGame(8);
		Engine.Step();
		Engine.Step();
		Nemesis.GameOver();
		Assert.Single(World.Log.FindAll(line => line == "event OnGameOver"));
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void GameOverShowsWonDrawOrLostByIsWon()
	{
		StartMatch();
		// Against my score of 0, opponent scores -1, 0 and 1 give won (1), draw (2) and lost (0).
		int[] opponentScores = { -1, 0, 1 };
		string[] texts = { "You won!", "Draw", "You Lost" };
		int[] isWon = { 1, 2, 0 };
		for (int i = 0; i < 3; i++)
		{
			Nemesis.SetOpponentScore(opponentScores[i]);
			Nemesis.GameOver();
			Assert.Equal(isWon[i], Nemesis.Data.getPlayersData(0).isWon);
			Assert.Equal(texts[i], Label("GameOverText"));
		}
	}
}
