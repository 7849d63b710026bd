// Plain stand-in for UnityEngine.Application, SceneManagement.SceneManager, Screen and SystemInfo (Unity engine
// stand-in): level loading requests, quitting, and screen and device facts the host sets.
namespace UnityEngine
{
	public static class Application
	{
		internal static int _loadedLevel;
		internal static string _loadedLevelName = "";
		static int _targetFrameRate = -1;
		static bool _hasQuit;

		public static int loadedLevel { get { return _loadedLevel; } }
		public static string loadedLevelName { get { return _loadedLevelName; } }
		public static int targetFrameRate { get { return _targetFrameRate; } set { _targetFrameRate = value; } }

		// Host-facing: true once Quit was called.
		public static bool hasQuit { get { return _hasQuit; } }

		// Loads at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static void Quit()
		{
			_hasQuit = true;
			foreach (MonoBehaviour b in Engine._behaviours.ToArray())
			{
				if (!b._destroyed && b._awoken && b._gameObject.activeInHierarchy)
					Engine.Send(b, b.Msgs.Named("OnApplicationQuit"), null);
			}
		}

		internal static void Reset()
		{
			_loadedLevel = 0;
			_loadedLevelName = "";
			_targetFrameRate = -1;
			_hasQuit = false;
		}
	}

	public static class Screen
	{
		static int _width = 1080;
		static int _height = 1920;

		public static int width { get { return _width; } }
		public static int height { get { return _height; } }

		public static void SetSize(int width, int height)
		{
			_width = width;
			_height = height;
		}
	}

	public static class SystemInfo
	{
		static bool _supportsGyroscope;

		public static bool supportsGyroscope { get { return _supportsGyroscope; } }

		public static void SetSupportsGyroscope(bool value)
		{
			_supportsGyroscope = value;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			Engine.RequestLoad(sceneName);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The game only has `using UnityEngine.SocialPlatforms;`, so the namespace just has to exist.
	internal static class NamespacePlaceholder
	{
	}
}
