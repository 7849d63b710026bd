// The typed commands: each one feeds input or reads the game, and runs frames until it is done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	private const int SwipeMoveFrames = 3;
	private const int MaxMoveFrames = 60;
	private static TextWriter _output = Console.Out;

	// Runs one command and returns everything it printed, the game's log lines included.
	public static string Run(string line)
	{
		StringWriter writer = new StringWriter();
		TextWriter old = Debug.Output;
		Debug.Output = writer;
		try
		{
			Execute(line, writer);
		}
		finally
		{
			Debug.Output = old;
		}
		return writer.ToString();
	}

	// Runs one command, printing to output; false once the host should stop.
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		_output = output;
		try
		{
			string name = words[0].ToLowerInvariant();
			if (name == "quit")
			{
				Application.Quit();
				return false;
			}
			else if (name == "key" && words.Length > 1)
				Key(words);
			else if (name == "swipe" && words.Length == 5)
				Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
			else if (name == "click" && words.Length == 2)
				Click(words[1]);
			else if (name == "wait" && words.Length == 2)
				Wait(Number(words[1]));
			else if (name == "load" && words.Length == 2)
			{
				Engine.LoadScene(words[1]);
				Step();
			}
			else if (name == "tilt" && words.Length == 4)
				Tilt(Number(words[1]), Number(words[2]), Number(words[3]));
			else if (name == "platform")
				Platform(words);
			else if (name == "state")
				output.WriteLine(State());
			else if (name == "screen")
				PrintScreen();
			else
				output.WriteLine("commands: key NAME [NAME...], swipe X1 Y1 X2 Y2, click NAME, wait SECONDS, load NAME, tilt X Y Z, state, screen, platform [...], quit");
		}
		catch (Exception e)
		{
			output.WriteLine("ERROR: " + e.GetType().Name + ": " + e.Message);
		}
		return !Application.hasQuit;
	}

	// One frame, then the sounds it played.
	static void Step()
	{
		Engine.Step();
		PrintSounds();
	}

	// Runs that much time in frames, as Engine.Run does, frame by frame.
	static void Wait(float seconds)
	{
		int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1E-4);
		for (int i = 0; i < frames && !Application.hasQuit; i++)
			Step();
	}

	// Presses and releases each key in turn (a press frame, then a release frame), letting a
	// player's step finish before the next key.
	static void Key(string[] words)
	{
		for (int i = 1; i < words.Length; i++)
		{
			KeyCode key;
			if (!Enum.TryParse<KeyCode>(words[i], true, out key))
			{
				_output.WriteLine("unknown key " + words[i]);
				continue;
			}
			Input.SetKey(key, true);
			Step();
			Input.SetKey(key, false);
			Step();
			FinishMove();
		}
	}

	// One touch: Began at the first point, Moved over a few frames, Ended at the second point. The
	// mouse follows the touch, held down while it lasts, as on a phone.
	static void Swipe(float x1, float y1, float x2, float y2)
	{
		Vector2 from = new Vector2(x1, y1);
		Vector2 to = new Vector2(x2, y2);
		TouchFrame(TouchPhase.Began, from);
		for (int i = 1; i <= SwipeMoveFrames; i++)
			TouchFrame(TouchPhase.Moved, from + (to - from) * (i / (float)(SwipeMoveFrames + 1)));
		TouchFrame(TouchPhase.Ended, to);
		Input.SetTouches();
		Input.SetMouseButton(0, false);
		Step();
		FinishMove();
	}

	static void TouchFrame(TouchPhase phase, Vector2 position)
	{
		Input.SetTouches(new Touch(phase, position));
		Input.SetMousePosition(new Vector3(position.x, position.y, 0f));
		Input.SetMouseButton(0, true);
		Step();
	}

	// The phone held tilted: the accelerometer reads (x, y, z), and from now on the phone reports a
	// gyroscope, as a phone that has one does. One frame.
	static void Tilt(float x, float y, float z)
	{
		Input.SetAcceleration(new Vector3(x, y, z));
		SystemInfo.SetSupportsGyroscope(true);
		Step();
	}

	static void Click(string name)
	{
		// A frame first, so a scene loaded by the last command has started its buttons' listeners.
		Step();
		Button button = null;
		foreach (GameObject go in Engine.AllObjects)
		{
			if (button == null && go.name == name && go.activeInHierarchy)
				button = go.GetComponent<Button>();
		}
		if (button == null)
		{
			_output.WriteLine("no active button " + name);
			return;
		}
		button.onClick.Invoke();
		Step();
	}

	static void FinishMove()
	{
		for (int i = 0; i < MaxMoveFrames && PlayerMover() != null && PlayerMover().isMoving; i++)
			Step();
	}

	static TileObjectMover PlayerMover()
	{
		GameManager game = GameManager._instance;
		if (game == null || game.playerController == null)
			return null;
		return game.playerController.GetComponent<TileObjectMover>();
	}

	// The platform's side of a match, through the platform client stand-in; bare
	// "platform" prints the platform's state.
	static void Platform(string[] words)
	{
		string what = words.Length > 1 ? words[1].ToLowerInvariant() : "";
		string arg = words.Length > 2 ? words[2] : "";
		if (what == "")
		{
			_output.WriteLine(PlatformState());
			return;
		}
		if (what == "mode" && Array.IndexOf(Modes, arg.ToLowerInvariant()) >= 0)
			Nemesis.SetGameMode((Nemesis.Data.NemesisGameMode)Array.IndexOf(Modes, arg.ToLowerInvariant()));
		else if (what == "join" && words.Length == 4)
			Nemesis.JoinGame(words[2], words[3]);
		else if (what == "prepare" && words.Length == 3)
			Nemesis.PrepareGame(int.Parse(arg, CultureInfo.InvariantCulture));
		else if (what == "start")
			Nemesis.StartGame();
		else if (what == "opponent" && words.Length == 3)
			Nemesis.SetOpponentScore(int.Parse(arg, CultureInfo.InvariantCulture));
		else if (what == "message" && words.Length > 2)
			Nemesis.DeliverMessage(string.Join(" ", words, 2, words.Length - 2));
		else if (what == "info")
			Nemesis.SetMultiplayerInfo(arg.ToLowerInvariant() != "off");
		else if (what == "over")
			Nemesis.GameOver();
		else
		{
			_output.WriteLine("platform: mode single|multi|practice, join NICK1 NICK2, prepare SEED, start, opponent SCORE, message TEXT, info [on|off], over");
			return;
		}
		// Two frames, so a scene that the platform's event loads has started.
		Step();
		Step();
	}

	// In the order of Nemesis.Data.NemesisGameMode.
	private static readonly string[] Modes = { "single", "multi", "practice" };

	// Mode, match clock, both players (nick, score, finished and outcome) and what the game sent.
	public static string PlatformState()
	{
		NemesisPlayerData me = Nemesis.Data.getPlayersData(0);
		NemesisPlayerData them = Nemesis.Data.getPlayersData(1);
		string s = "platform " + Nemesis.Data.GameMode + (Nemesis.Data.GameIsRunning ? ", running, " + Nemesis.Data.RemainingTime + " s left" : ", not running");
		s += " | " + me.nick + " " + me.score + (me.IsFinished ? ", finished, " + new string[] { "lost", "won", "draw" }[me.isWon] : "");
		s += " | " + them.nick + " " + them.score + " | sent " + Nemesis.SentMessages.Count;
		return Nemesis.SentMessages.Count == 0 ? s : s + ", last " + Nemesis.SentMessages[Nemesis.SentMessages.Count - 1];
	}

	// One line: scene, player tile (row,column), score, seconds left, the rose's and the sword's
	// tiles, the charging bulls (world x,z and direction), dead/invulnerable, paused.
	public static string State()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName);
		GameManager game = GameManager._instance;
		if (game == null || game.gameScene == null)
			return s.ToString() + CinematicScenes.State() + SampleScenes.State();
		Player player = game.gameScene.player;
		s.Append(" | player " + TileText(player.GetComponent<TileObject>().parentTile));
		s.Append(" | score " + Registry.currentScore);
		s.Append(" | time " + game._clampedGameTime.ToString(CultureInfo.InvariantCulture));
		s.Append(" | rose " + PickupText(game.playArea.GetComponent<RoseSpawner>().currentRose));
		s.Append(" | sword " + PickupText(game.playArea.GetComponent<PowerUpSpawner>()._currentPowerup));
		BullSpawner spawner = game.playArea.GetComponent<BullSpawner>();
		int charging = 0;
		int waiting = 0;
		StringBuilder bulls = new StringBuilder();
		foreach (Bull bull in spawner.bullList)
		{
			if (!bull.gameObject.activeSelf)
				continue;
			if (bull.GetComponent<TileSlider>().myState == TileSlider.State.Resetting && !bull.isBlownAway)
			{
				waiting++;
				continue;
			}
			charging++;
			Vector3 p = bull.transform.position;
			bulls.Append(" " + bull.name + " (" + F(p.x) + "," + F(p.z) + ") " + bull.faceDirection + (bull.isBlownAway ? " blown-away" : "") + ";");
		}
		s.Append(" | bulls " + spawner.bullList.Count + " pooled, " + waiting + " waiting, " + charging + " charging:" + bulls);
		s.Append(" | " + (player.isDead ? "dead" : "alive") + (player.isInvulnerable ? ", invulnerable" : "") + (game.playerController.isCheating ? ", cheating" : ""));
		s.Append(" | " + (GamePauseManager._instance.isPaused ? "paused" : "running") + (game.isGameOver ? ", over" : ""));
		return s.ToString();
	}

	static string TileText(Tile tile)
	{
		return tile == null ? "-" : "(" + tile.rowPos + "," + tile.colPos + ")";
	}

	static string PickupText(PickUp pickup)
	{
		if (pickup == null || !pickup.gameObject.activeSelf)
			return "-";
		string tile = TileText(pickup.GetComponent<TileObject>().parentTile);
		return pickup.transform.position.y > 0.01f ? tile + " falling" : tile;
	}

	static string F(float value)
	{
		return value.ToString("0.0", CultureInfo.InvariantCulture);
	}

	// The plain stand-in for looking at the screen: every active, visible Text and Image sprite, by
	// object name.
	static void PrintScreen()
	{
		foreach (GameObject go in Engine.AllObjects)
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && go.activeInHierarchy && text.color.a > 0f)
				_output.WriteLine(go.name + ": " + text.text);
			// An image shows its sprite, e.g. the results' win, lose or draw image.
			Image image = go.GetComponent<Image>();
			if (image != null && image.sprite != null && image.enabled && go.activeInHierarchy)
				_output.WriteLine(go.name + ": [" + image.sprite.name + "]");
		}
	}

	// The plain stand-in for hearing: each sound played since the last frame, by clip and source,
	// marked when the listener's volume was 0.
	static void PrintSounds()
	{
		List<AudioSource.Sound> heard = AudioSource.TakeHeard();
		// Repeats of one clip on one source print once, with their count.
		for (int i = 0; i < heard.Count; )
		{
			AudioSource.Sound sound = heard[i];
			int repeats = 1;
			while (i + repeats < heard.Count && heard[i + repeats].clip == sound.clip && heard[i + repeats].source == sound.source && heard[i + repeats].muted == sound.muted)
				repeats++;
			_output.WriteLine("sound " + sound.clip.name + " on " + sound.source + (repeats > 1 ? " x" + repeats : "") + (sound.muted ? " (muted)" : ""));
			i += repeats;
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
