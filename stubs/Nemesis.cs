// Plain stand-in for the Nemesis game platform's client SDK: the platform's server and app are not rebuilt;
// the match, its clock and both players' data are kept locally, and static host-facing members play the
// platform's side (mode, join, prepare, start, opponent score, messages, game over).
using System;
using System.Collections.Generic;
using UnityEngine;

public class NemesisPlayerData
{
	public string nick;
	public int score;
	public string scoreText = "0";
	public string userID;
	public bool IsFinished;
	public int isWon;
}

public class Nemesis : MonoBehaviour
{
	public enum Loglevel { INFO }

	public static class Data
	{
		public enum NemesisGameMode { SINGLEPLAYER, MULTIPLAYER, PRACTICE }

		internal static NemesisPlayerData[] _players = NewPlayers();

		public static NemesisGameMode GameMode { get; set; }
		public static bool GameIsRunning { get; set; }
		public static bool multiplayerButtonEnabled { get; internal set; }
		public static float RemainingTimeRaw { get; internal set; }
		public static int RandomSeed { get; internal set; }
		public static Texture2D player1AvatarTexture { get; internal set; }
		public static Texture2D player2AvatarTexture { get; internal set; }
		public static NemesisPlayerData[] getAllPlayersData { get { return _players; } }

		// Whole seconds left, as text.
		public static string RemainingTime
		{
			get { return Math.Max(0, (int)Math.Ceiling(RemainingTimeRaw - 0.0001f)).ToString(); }
		}

		public static NemesisPlayerData getPlayersData(int index)
		{
			return index >= 0 && index < _players.Length ? _players[index] : null;
		}

		internal static NemesisPlayerData[] NewPlayers()
		{
			NemesisPlayerData p1 = new NemesisPlayerData();
			p1.nick = "Player 1";
			p1.userID = "player1";
			NemesisPlayerData p2 = new NemesisPlayerData();
			p2.nick = "Player 2";
			p2.userID = "player2";
			return new NemesisPlayerData[] { p1, p2 };
		}
	}

	private const float MatchSeconds = 120f;

	public static Nemesis instance;
	// What sendMessage sent, in order (host and tests read it).
	public static readonly List<string> SentMessages = new List<string>();

	public static event Action OnGameCanPrepare;
	public static event Action OnGameJoined;
	public static event Action OnGameModeChanged;
	public static event Action OnGameOver;
	public static event Action OnMultiplayerInfoReceived;
	public static event Action OnOpponentAvatarLoaded;
	public static event Action OnOpponentPressedReady;
	public static event Action OnOpponentStateChanged;
	public static event Action OnPlayerAvatarLoaded;
	public static event Action OnPlayerPressedReady;
	public static event Action OnTimeTick;
	public static event Action<int> OnGameStarted;
	public static event Action<string> OnMessageArrived;

	// Game seconds counted since the clock (re)started; a double so whole seconds land on time.
	private static double _elapsed;

	void Awake() { instance = this; }

	void Update()
	{
		if (!Data.GameIsRunning || Data.RemainingTimeRaw <= 0f)
			return;
		int before = (int)Math.Floor(_elapsed + 0.0001);
		_elapsed += Time.deltaTime;
		Data.RemainingTimeRaw = Math.Max(0f, (float)(MatchSeconds - _elapsed));
		int after = (int)Math.Floor(_elapsed + 0.0001);
		for (int i = before; i < after; i++)
			Raise(OnTimeTick);
	}

	public void ForceRestartTimeTick() { RestartClock(); }

	public static void clientLoaded()
	{
		Data.GameIsRunning = true;
		RestartClock();
	}

	public static void addScoreDelta(int delta) { SetScore(Data._players[0], Data._players[0].score + delta); }

	public static int getPlayerScore(int index)
	{
		NemesisPlayerData p = Data.getPlayersData(index);
		return p == null ? 0 : p.score;
	}

	public static string getPlayerScoreText(int index)
	{
		NemesisPlayerData p = Data.getPlayersData(index);
		return p == null ? "" : p.scoreText;
	}

	public static void playerFinishedTheGame()
	{
		Data._players[0].IsFinished = true;
		Data.GameIsRunning = false;
		SetOutcome();
	}

	public static void sendMessage(string message, string userID, bool reliable) { SentMessages.Add(message); }

	public static void startNemesisApp() { Debug.Log("[Nemesis] startNemesisApp"); }

	public static void Log(string message, Loglevel level) { Debug.Log("[Nemesis " + level + "] " + message); }

	// Host-facing: the platform's side of a match.
	public static void SetGameMode(Data.NemesisGameMode mode)
	{
		Data.GameMode = mode;
		Raise(OnGameModeChanged);
	}

	// A joined match starts both players afresh.
	public static void JoinGame(string nick1, string nick2)
	{
		Data._players = Data.NewPlayers();
		Data._players[0].nick = nick1;
		Data._players[1].nick = nick2;
		Raise(OnGameJoined);
	}

	public static void PrepareGame(int seed)
	{
		Data.RandomSeed = seed;
		Raise(OnGameCanPrepare);
	}

	public static void StartGame()
	{
		if (OnGameStarted != null)
			OnGameStarted(0);
	}

	public static void SetOpponentScore(int score)
	{
		SetScore(Data._players[1], score);
		Raise(OnOpponentStateChanged);
	}

	public static void DeliverMessage(string text)
	{
		if (OnMessageArrived != null)
			OnMessageArrived(text);
	}

	public static void SetMultiplayerInfo(bool buttonEnabled)
	{
		Data.multiplayerButtonEnabled = buttonEnabled;
		Raise(OnMultiplayerInfoReceived);
	}

	public static void GameOver()
	{
		Data.GameIsRunning = false;
		SetOutcome();
		Raise(OnGameOver);
	}

	// Called by the engine stand-in's Engine.Reset: clears all state and every event's handlers.
	internal static void ResetAll()
	{
		instance = null;
		SentMessages.Clear();
		_elapsed = 0;
		Data._players = Data.NewPlayers();
		Data.GameMode = Data.NemesisGameMode.SINGLEPLAYER;
		Data.GameIsRunning = false;
		Data.multiplayerButtonEnabled = false;
		Data.RemainingTimeRaw = 0f;
		Data.RandomSeed = 0;
		Data.player1AvatarTexture = null;
		Data.player2AvatarTexture = null;
		OnGameCanPrepare = null;
		OnGameJoined = null;
		OnGameModeChanged = null;
		OnGameOver = null;
		OnMultiplayerInfoReceived = null;
		OnOpponentAvatarLoaded = null;
		OnOpponentPressedReady = null;
		OnOpponentStateChanged = null;
		OnPlayerAvatarLoaded = null;
		OnPlayerPressedReady = null;
		OnTimeTick = null;
		OnGameStarted = null;
		OnMessageArrived = null;
	}

	private static void RestartClock()
	{
		_elapsed = 0;
		Data.RemainingTimeRaw = MatchSeconds;
	}

	private static void SetScore(NemesisPlayerData p, int score)
	{
		p.score = score;
		p.scoreText = score.ToString();
	}

	// isWon for player 0: 1 win, 2 draw, 0 loss.
	private static void SetOutcome()
	{
		int mine = Data._players[0].score;
		int theirs = Data._players[1].score;
		Data._players[0].isWon = mine > theirs ? 1 : (mine == theirs ? 2 : 0);
	}

	private static void Raise(Action e)
	{
		if (e != null)
			e();
	}
}
