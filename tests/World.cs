using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Test helper: each test begins as a fresh run of the program: the engine and the game's static state
// start over and saved data lives in a temporary file.
static class World
{
	// Exceptions the engine caught in the game's scripts (it logs them as Unity does).
	public static readonly List<string> Errors = new List<string>();
	public static readonly List<string> Log = new List<string>();

	static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".prefs.json");

	static World()
	{
		Debug.Output = TextWriter.Null;
		Debug.Logged += delegate(string line)
		{
			Log.Add(line);
			if (line.Contains("Exception"))
				Errors.Add(line);
		};
	}

	// A new program run; with keepSavedData the saved data of the last run is still there.
	public static void Restart(bool keepSavedData = false)
	{
		Engine.Reset();
		if (!keepSavedData)
			File.Delete(PrefsFile);
		PlayerPrefs.FilePath = PrefsFile;
		SetStatic(typeof(PlayerData), "__instance", null);
		SetStatic(typeof(AchievementLoader), "__instance", null);
		Registry.currentScore = 0;
		Registry.multiplier = 1f;
		Registry.isCheatMode = false;
		AudioListener.volume = 1f;
		Errors.Clear();
		Log.Clear();
	}

	static void SetStatic(System.Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}
}
