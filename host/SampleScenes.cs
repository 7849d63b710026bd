// The platform SDK sample's own build: 0 its boot with the platform client and ExampleGameController,
// 1 exampleGameScene2 with the level generator, the camera and the GUI. Only what the Example* scripts use.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SampleScenes
{
	public static void Register()
	{
		Engine.RegisterScene("ExampleBoot", 0, BuildBoot);
		Engine.RegisterScene("exampleGameScene2", 1, BuildGameScene);
	}

	// What the program does at the sample's start: its boot and one frame; the platform then drives it.
	public static void Start()
	{
		Register();
		Engine.LoadScene(0);
		Engine.Step();
	}

	// The client sits under the controller's object, so it persists with it.
	public static void BuildBoot()
	{
		GameObject root = Scenes.Make("ExampleGameController", null);
		ExampleGameController game = root.AddComponent<ExampleGameController>();
		Scenes.Make("Nemesis", root).AddComponent<Nemesis>();
		game.playerPrefab = MakePlayer("Player", false);
		game.playerPrefab.tag = "Player";
		game.playerPrefab.AddComponent<BoxCollider>();
		game.playerPrefab.AddComponent<ExampleplayerController>();
		// The opponent is moved by the messages only.
		game.opponentPrefab = MakePlayer("Opponent", true);
	}

	static GameObject MakePlayer(string name, bool kinematic)
	{
		GameObject go = Scenes.Make(name, null, new Vector3(5f, 5f, 0f));
		go.AddComponent<Rigidbody>().isKinematic = kinematic;
		// A prefab is an asset in Unity: it outlives the boot scene.
		Object.DontDestroyOnLoad(go);
		return Scenes.Prefab(go);
	}

	public static void BuildGameScene()
	{
		ExampleLevelGenerator level = Scenes.Make("levelGenerator", null).AddComponent<ExampleLevelGenerator>();
		level.levelElementPrefabs = new GameObject[] { MakeElement(1f), MakeElement(2f), MakeElement(3f) };

		GameObject camera = Scenes.Make("Main Camera", null, new Vector3(10f, 5f, -10f));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<ExampleCameraController>();

		GameObject canvas = Scenes.Make("Canvas", null);
		ExampleGUIController gui = canvas.AddComponent<ExampleGUIController>();
		gui.myScore = Scenes.MakeText("MyScore", canvas, "");
		gui.timeText = Scenes.MakeText("TimeText", canvas, "");
		gui.gameoverText = Scenes.MakeText("GameOverText", canvas, "");
		gui.gameoverText.gameObject.SetActive(false);
		gui.myName = Scenes.MakeText("MyName", canvas, "");
		gui.opponentName = Scenes.MakeText("OpponentName", canvas, "");
		gui.opponentscore = Scenes.MakeText("OpponentScore", canvas, "");
		gui.myavatar = Scenes.Make("MyAvatar", canvas).AddComponent<RawImage>();
		gui.opponentavatar = Scenes.Make("OpponentAvatar", canvas).AddComponent<RawImage>();
		gui.startMultiplayerBtn = Scenes.MakeButton("StartMultiplayerButton", canvas, gui.startNemesis).gameObject;
		gui.startMultiplayerBtn.SetActive(false);
	}

	// For the host's state line: where the sample's player, opponent and camera are; the player's velocity and health.
	public static string State()
	{
		if (Object.FindObjectOfType<ExampleLevelGenerator>() == null)
			return "";
		string s = "";
		string[] names = { "Player(Clone)", "Opponent(Clone)", "Main Camera" };
		string[] labels = { "player", "opponent", "camera" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject go = Engine.Find(names[i]);
			if (go != null)
				s += " | " + labels[i] + " " + At(go.transform.position);
		}
		GameObject player = Engine.Find(names[0]);
		if (player == null)
			return s;
		// The player's health, a private field of its controller.
		object health = typeof(ExampleplayerController).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.GetComponent<ExampleplayerController>());
		return s + " | velocity " + At(player.GetComponent<Rigidbody>().velocity) + " | health " + health;
	}

	static string At(Vector3 p)
	{
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", p.x, p.y, p.z);
	}

	// A level piece of the given height; the generator rests it on y = 0 or hangs it from y = 10.
	static GameObject MakeElement(float height)
	{
		GameObject go = Scenes.Make("LevelElement" + height, null);
		go.tag = "GameController";
		go.transform.localScale = new Vector3(1f, height, 1f);
		go.AddComponent<BoxCollider>();
		return Scenes.Prefab(go);
	}
}
