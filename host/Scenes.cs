// The host's scenes: each builder makes a scene's objects in code, with only the objects and field
// values the game's scripts use. Prefabs are template objects marked with Engine.MakePrefab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene of the "game" build in code. Program.Main calls Start for that build, and the
/// objects made here only come to life as Engine steps frames.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The number after each name is the scene's index. Boot to PostGameScene take 0 to 3, and the
	/// two helper classes add 4 to 7. SampleScenes registers its own 0 and 1, but Program.Main runs
	/// only one of the two Start methods, so the two sets never meet in one run.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Boot", 0, BuildBoot);
		Engine.RegisterScene("FrontScene", 1, BuildFrontScene);
		Engine.RegisterScene("GameScene", 2, BuildGameScene);
		Engine.RegisterScene("PostGameScene", 3, BuildPostGameScene);
		MenuScenes.Register();
		CinematicScenes.Register();
	}

	// What the program does at its start: Boot, one frame, then FrontScene and one frame.
	public static void Start()
	{
		// Registration comes first, so both names loaded below are already known to Engine.
		Register();
		Engine.LoadScene("Boot");
		// One frame runs Boot's objects before FrontScene is loaded over them.
		Engine.Step();
		Engine.LoadScene("FrontScene");
		Engine.Step();
	}

	#region Boot, FrontScene, PostGameScene

	// The platform client and NemesisGameManager; the client and the GUI sit under the manager's
	// object, so they persist with it. ForceFPS sets the frame rate.
	public static void BuildBoot()
	{
		GameObject root = Make("NemesisGameManager", null);
		NemesisGameManager manager = root.AddComponent<NemesisGameManager>();
		// The client sits on a child of the manager's root, like the GUI below it.
		Make("Nemesis", root).AddComponent<Nemesis>();
		manager.nemesisUI = Make("NemesisGUI", root);
		manager.gameModeLabel = MakeText("gameModeLabel", manager.nemesisUI, "");
		// ForceFPS sits at the scene root, not under the manager.
		Make("ForceFPS", null).AddComponent<ForceFPS>();
	}

	// Escape shows the pause popup, which holds the quit button; every button clicks through the
	// SFXManager; the mute and unmute buttons swap with each other.
	public static void BuildFrontScene()
	{
		GameObject canvas = Make("Canvas", null);
		SFXManager sfx = Make("SFXManager", null).AddComponent<SFXManager>();
		// Only one clip. Every button reads index 0 of this array further down.
		sfx.clips = new AudioClip[] { Clip("ButtonClick") };
		FrontScene front = Make("FrontScene", null).AddComponent<FrontScene>();
		front.pausePopup = Make("PausePopup", canvas);
		MakeButton("QuitButton", front.pausePopup, front.QuitGame);
		// The Popup is added to the pause popup inside this call, so this button closes the popup
		// it sits in.
		MakeButton("ClosePauseButton", front.pausePopup, front.pausePopup.AddComponent<Popup>().ClosePopup);
		// These names are the scene names given in Register. Two of the targets are built by
		// MenuScenes.
		MakeButton("PlayButton", canvas, null).gameObject.AddComponent<LoadSceneButton>().toLoad = "GameScene";
		MakeButton("CostumesButton", canvas, null).gameObject.AddComponent<LoadSceneButton>().toLoad = "CostumeScene";
		MakeButton("AchievementsButton", canvas, null).gameObject.AddComponent<LoadSceneButton>().toLoad = "AchievementScene";
		// Both buttons get a MuteButton, but only the first is flagged as the mute one. Each names
		// the other as its partner.
		MuteButton mute = MakeButton("MuteButton", canvas, null).gameObject.AddComponent<MuteButton>();
		MuteButton unmute = MakeButton("UnmuteButton", canvas, null).gameObject.AddComponent<MuteButton>();
		mute.isMuteButton = true;
		mute.partnerButton = unmute.gameObject;
		unmute.partnerButton = mute.gameObject;
		Button open = MakeButton("NemesisButton", canvas, null);
		// The listener is added after the button is made, because NemesisOpen must exist on its
		// object before its method can be passed.
		open.onClick.AddListener(open.gameObject.AddComponent<NemesisOpen>().CheckForNet);
		GameObject instructions = Make("InstructionsPopup", canvas);
		Popup popup = instructions.AddComponent<Popup>();
		instructions.AddComponent<InstructionsPopup>();
		MakeButton("CloseInstructionsButton", instructions, popup.ClosePopup);
		// Opens the same Popup that CloseInstructionsButton closes.
		MakeButton("InstructionsButton", canvas, popup.OpenPopup);
		// Runs after every button exists and before the two popups are hidden below. Unity's
		// GetComponentsInChildren skips inactive objects by default, so hiding the popups first
		// could leave their buttons without the click sound.
		foreach (Button button in canvas.GetComponentsInChildren<Button>())
			button.gameObject.AddComponent<ButtonOnClickSFX>().clip = sfx.clips[0];
		front.pausePopup.SetActive(false);
		instructions.SetActive(false);
		// The decorations come after the loop, and they hold no Button.
		BuildFrontDecorations(canvas);
	}

	// The menu's decorations, each animating by itself: the background tilts with the device, the
	// title pops in with flames rising behind it, the bull snorts, a rose floats, a cloud drifts,
	// the flag waves, a finger taps at the play button, the hint blinks, the loading icon spins,
	// and the matador model stands where its spot on the canvas is on screen.
	static void BuildFrontDecorations(GameObject canvas)
	{
		GameObject background = Make("Background", canvas);
		background.AddComponent<Image>().sprite = new Sprite("FrontBackground");
		// The background rotates between the two empty canvas children below, -5 and +5 degrees
		// about z. They serve only as rotation limits.
		GyroscopeRotation tilt = background.AddComponent<GyroscopeRotation>();
		tilt.smoothnessFilter = 5f;
		tilt.minRotTransform = Make("TiltLeft", canvas).transform;
		tilt.minRotTransform.localEulerAngles = new Vector3(0f, 0f, -5f);
		tilt.maxRotTranform = Make("TiltRight", canvas).transform;
		tilt.maxRotTranform.localEulerAngles = new Vector3(0f, 0f, 5f);

		GameObject title = Make("Title", canvas, new Vector3(0f, 600f, 0f));
		title.AddComponent<Image>().sprite = new Sprite("Title");
		// The title's scale goes from zero to one over 0.5 seconds with an easeOutBack curve.
		LeanTweenScale pop = title.AddComponent<LeanTweenScale>();
		pop.startScale = Vector3.zero;
		pop.targetScale = Vector3.one;
		pop.duration = 0.5f;
		pop.ease = LeanTweenType.easeOutBack;
		FlameUIAnimator flames = Make("TitleFlames", title).AddComponent<FlameUIAnimator>();
		flames.flames = new Image[3];
		for (int i = 0; i < flames.flames.Length; i++)
			flames.flames[i] = Make("Flame" + i, flames.gameObject, new Vector3(i * 150f - 150f, 0f, 0f)).AddComponent<Image>();
		flames.cycleDuration = 1.5f;
		flames.maxYDelta = 80f;

		GameObject bull = Make("FrontBull", canvas, new Vector3(-250f, 100f, 0f));
		bull.AddComponent<Image>();
		SpriteSwapperAnimation snort = bull.AddComponent<SpriteSwapperAnimation>();
		// Two sprites for the snort, with swap durations bounded by 0.3 and 0.8 seconds.
		snort.sprites = new Sprite[] { new Sprite("FrontBull0"), new Sprite("FrontBull1") };
		snort.minSwapDuration = 0.3f;
		snort.maxSwapDuration = 0.8f;
		GameObject rose = Make("FloatingRose", canvas, new Vector3(300f, 300f, 0f));
		rose.AddComponent<Image>().sprite = new Sprite("Rose");
		ShakeAnimation bob = rose.AddComponent<ShakeAnimation>();
		bob.shakeDistance = new Vector2(10f, 20f);
		bob.timeMultipliers = new Vector2(1f, 2f);

		// The cloud starts at x = -400 near the top of the canvas. With isOffset set, its target
		// is an offset of 800 along x.
		LeanTweenMove drift = Make("Cloud", canvas, new Vector3(-400f, 850f, 0f)).AddComponent<LeanTweenMove>();
		drift.isOffset = true;
		drift.targetLocalPosition = new Vector3(800f, 0f, 0f);
		drift.duration = 20f;
		drift.loopTimes = -1;
		drift.destroyOnComplete = false;
		// The flag is a child of the title, so it shares the title's pop-in scale.
		LeanTweenRotation wave = Make("Flag", title, new Vector3(300f, 100f, 0f)).AddComponent<LeanTweenRotation>();
		wave.targetRotation = 10f;
		wave.duration = 1f;
		wave.loopTimes = -1;
		wave.destroyOnComplete = false;
		// The finger taps from (200, -350) to (160, -310), which is 40 units left and 40 up.
		TweenMoveLooped tap = Make("HintFinger", canvas, new Vector3(200f, -350f, 0f)).AddComponent<TweenMoveLooped>();
		tap.targetLocalPosition = new Vector3(160f, -310f, 0f);
		tap.duration = 0.2f;
		tap.sustainTime = 0.1f;
		tap.waitTime = 1f;
		tap.delay = 1f;
		// The hint's alpha goes no lower than 0.3.
		FadeInOutText blink = MakeText("TapToPlay", canvas, "TAP PLAY TO FIGHT!").gameObject.AddComponent<FadeInOutText>();
		blink.minimumValue = 0.3f;
		GameObject loading = Make("LoadingIcon", canvas, new Vector3(450f, -850f, 0f));
		loading.AddComponent<Image>();
		loading.AddComponent<loadingIconController>();

		// The matador is a world object, not a canvas child, and has its own camera placed 10
		// units behind it at the same height.
		MatchWorldToUI matador = Make("FrontMatador", null, new Vector3(0f, -100f, 0f)).AddComponent<MatchWorldToUI>();
		matador.gameObject.AddComponent<MeshRenderer>();
		matador.uiCamera = Make("UICamera", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		// An orthographic size of 960 makes the UI camera 1920 units tall. That matches the canvas
		// positions used here, from about y = 880 down to y = -850.
		matador.uiCamera.orthographicSize = 960f;
		matador.objectCamera = Make("ObjectCamera", null, new Vector3(0f, -100f, -10f)).AddComponent<Camera>();
		// The canvas spot at y = -200 is the target the world model is matched to.
		matador.target = Make("MatadorSpot", canvas, new Vector3(0f, -200f, 0f));
	}

	public static void BuildPostGameScene()
	{
		GameObject canvas = Make("Canvas", null);
		// The three result sets below are all hidden here.
		PostGameScene results = Make("PostGameScene", null).AddComponent<PostGameScene>();
		// Boosts last one round, as their descriptions say: the results spend them.
		results.gameObject.AddComponent<PowerupClearer>();
		results.multiplayerSet = Make("MultiplayerSet", canvas);
		results.p1_name = MakeText("P1Name", results.multiplayerSet, "");
		results.p2_name = MakeText("P2Name", results.multiplayerSet, "");
		results.p1_score = MakeText("P1Score", results.multiplayerSet, "0").gameObject.AddComponent<ScoreLabel>();
		results.p2_score = MakeText("P2Score", results.multiplayerSet, "0").gameObject.AddComponent<ScoreLabel>();
		results.resultIndicator = Make("ResultIndicator", results.multiplayerSet).AddComponent<Image>();
		results.youWin = new Sprite("YouWin");
		results.youLose = new Sprite("YouLose");
		results.youDraw = new Sprite("YouDraw");
		// The field name singeplayerSet is used as declared.
		results.singeplayerSet = Make("SingleplayerSet", canvas);
		results.singlePlayer_Score = MakeText("SingleplayerScore", results.singeplayerSet, "0");
		results.practiceSet = Make("PracticeSet", canvas);
		results.practice_Score = MakeText("PracticeScore", results.practiceSet, "0");
		results.multiplayerSet.SetActive(false);
		results.singeplayerSet.SetActive(false);
		results.practiceSet.SetActive(false);
		// The results' animators, in turn after a moment: the results sign drops in tilted, the ribbon
		// widens, the retry button pops in; sparkles play around it.
		results.mainUIAnimator = canvas.AddComponent<SequentialAnimator>();
		UIDropAndSwing sign = Make("ResultsSign", canvas, new Vector3(0f, 700f, 0f)).AddComponent<UIDropAndSwing>();
		sign.gameObject.AddComponent<Image>().sprite = new Sprite("ResultsSign");
		// The sign starts 600 units above its resting y of 700 and is tilted 15 degrees.
		sign.startPosition = new Vector3(0f, 1300f, 0f);
		sign.startAngle = 15f;
		GameObject ribbon = Make("ResultsRibbon", canvas, new Vector3(0f, 500f, 0f));
		ribbon.AddComponent<Image>().sprite = new Sprite("ResultsRibbon");
		// The ribbon gets a minimum width of 800 for the layout scaler to work on.
		ribbon.AddComponent<LayoutElement>().minWidth = 800f;
		UILayoutScaler widen = ribbon.AddComponent<UILayoutScaler>();
		// The ribbon and the retry button have animateOnStart turned off. The sign keeps its
		// default.
		widen.animateOnStart = false;
		UIPopper retry = MakeButton("RetryButton", canvas, results.RetryGame).gameObject.AddComponent<UIPopper>();
		retry.animateOnStart = false;
		results.mainUIAnimator.entryAnimators = new List<UIAnimator> { sign, widen, retry };
		results.mainUIAnimator.exitAnimators = new List<UIAnimator>();
		results.sparkleParticleManager = Make("Sparkles", canvas).AddComponent<SparkleParticleManager>();
		results.sparkleParticleManager.emissionDelay = 0.2f;
		results.sparkleParticleManager.rangeFromCenter = 200f;
		results.sparkleParticleManager.sparkleInstances = new Image[3];
		// Three sparkle images. Each fades from white over 0.6 seconds and starts inactive.
		for (int i = 0; i < 3; i++)
		{
			GameObject sparkle = Make("Sparkle" + i, results.sparkleParticleManager.gameObject);
			results.sparkleParticleManager.sparkleInstances[i] = sparkle.AddComponent<Image>();
			SparkleParticle fade = sparkle.AddComponent<SparkleParticle>();
			fade.colorFadeTime = 0.6f;
			fade.startColor = Color.white;
			sparkle.SetActive(false);
		}
	}

	#endregion

	#region GameScene

	public static void BuildGameScene()
	{
		GameObject canvas = Make("Canvas", null);
		// The camera is built first because both BuildGameManager and BuildArena take it.
		Camera camera = BuildMainCamera();
		// The managers come first: GameManager's Awake reaches RoseCountManager._instance.
		PowerupManager powerups = BuildManagers(canvas);
		// The play area is built before the player because BuildPlayer reads the centre tile from
		// its children.
		PlayArea playArea = BuildPlayArea();
		// BuildPlayer also fills the PowerupManager's flame and particle fields, which is why it
		// takes the manager BuildManagers returned.
		PlayerController player = BuildPlayer(playArea, powerups);
		GameManager game = BuildGameManager(canvas, playArea, player, camera);
		BuildGameButtons(canvas, game);
		BuildArena(canvas, camera);
	}

	// Looks straight down on the board, so screen up is the board's UP (rows) and screen right its
	// RIGHT (columns); the centre tile is at the middle of the screen.
	public static Camera BuildMainCamera()
	{
		// The camera sits 10 units up, at z = 4, right above tile (3, 3), which BuildPlayArea
		// places at x = 0, z = 4.
		GameObject go = Make("Main Camera", null, new Vector3(0f, 10f, 4f));
		go.tag = "MainCamera";
		go.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		Camera camera = go.AddComponent<Camera>();
		// An orthographic size of 7 shows 14 units vertically. The board with its border spans z =
		// 0 to 8, which is 9 tiles.
		camera.orthographicSize = 7f;
		// This ObjectShaker is the one GameManager.cameraShaker is set to in BuildGameManager.
		go.AddComponent<ObjectShaker>().shakeDecayRate = 0.9f;
		go.AddComponent<CameraShaker>().shakeOnAwake = false;
		go.AddComponent<CameraManager>();
		return camera;
	}

	// The arena around the board: the main camera fits the screen's aspect; the crowd in the stands
	// (fans wander, skulls shake, spin and laugh); braziers at the far corners with rising flames, a
	// flickering fire and a glowing light.
	static void BuildArena(GameObject canvas, Camera camera)
	{
		// The aspect resizer is added last, after everything else in the scene exists.
		camera.gameObject.AddComponent<CameraAspectResizer>();
		GameObject stands = Make("Stands", canvas, new Vector3(0f, 750f, 0f));
		for (int i = 0; i < 3; i++)
		{
			// The fans sit at x = -450, -150 and 150. The skulls below sit at -300, 0 and 300, 50
			// units higher, so they fall between the fans.
			GameObject fan = Make("Fan" + i, stands, new Vector3(i * 300f - 450f, 0f, 0f));
			fan.AddComponent<Image>();
			AudienceAnimator crowd = fan.AddComponent<AudienceAnimator>();
			crowd.minInterval = 1f;
			crowd.maxInterval = 3f;

			GameObject skull = Make("Skull" + i, stands, new Vector3(i * 300f - 300f, 50f, 0f));
			skull.AddComponent<Image>();
			SkullAnimator skullAnimator = skull.AddComponent<SkullAnimator>();
			// i + 1 gives the SkullAnimation values 1, 2 and 3, so value 0 is never picked here.
			skullAnimator.loopAnimation = (SkullAnimator.SkullAnimation)(i + 1);
			skullAnimator.jaw = Make("Jaw" + i, skull, new Vector3(0f, -30f, 0f));
			skullAnimator.jaw.AddComponent<Image>();
			// The jaw starts on the shut point at y = -30. The open point is 20 units lower.
			skullAnimator.jawPt1 = Make("JawShut" + i, skull, new Vector3(0f, -30f, 0f)).transform;
			skullAnimator.jawPt2 = Make("JawOpen" + i, skull, new Vector3(0f, -50f, 0f)).transform;
		}

		for (int i = 0; i < 2; i++)
		{
			// The braziers sit at x = -5 and 5, z = 9. That is one unit past the border tiles,
			// which reach x = ±4 and z = 8.
			GameObject brazier = Make("Brazier" + i, null, new Vector3(i * 10f - 5f, 0f, 9f));
			FlameAnimator flames = Make("Flames" + i, brazier).AddComponent<FlameAnimator>();
			flames.flames = new SpriteRenderer[3];
			for (int j = 0; j < flames.flames.Length; j++)
				flames.flames[j] = Make("Flame" + i + j, flames.gameObject, new Vector3(j * 0.2f - 0.2f, 0f, 0f)).AddComponent<SpriteRenderer>();
			flames.orderLayer = 10;
			flames.cycleDuration = 1f;
			flames.maxYDelta = 0.6f;
			GameObject fire = Make("Fire" + i, brazier);
			fire.AddComponent<MeshRenderer>();
			FireShaderController fireShader = fire.AddComponent<FireShaderController>();
			fireShader.multiplier = 0.5f;
			fireShader.dimColor = new Color(0.6f, 0.2f, 0f);
			fireShader.brightColor = new Color(1f, 0.8f, 0.3f);
			GameObject glow = Make("Glow" + i, brazier, new Vector3(0f, 1f, 0f));
			glow.AddComponent<Light>();
			LightHaloManip halo = glow.AddComponent<LightHaloManip>();
			// The halo size stays between 2 and 4, with a change time of 1.
			halo.minSize = 2f;
			halo.maxSize = 4f;
			halo.timeToChange = 1f;
		}
	}

	// The managers the scripts reach through _instance, with their UI.
	public static PowerupManager BuildManagers(GameObject canvas)
	{
		// All these managers share one object with no parent.
		GameObject go = Make("Managers", null);
		go.AddComponent<GamePauseManager>();
		go.AddComponent<ParticleEmitterManager>();

		RoseCountManager roseCount = go.AddComponent<RoseCountManager>();
		roseCount.milestoneColors = new Color[] { new Color(0.85f, 0.1f, 0.2f), new Color(1f, 0.8f, 0.1f), Color.white };
		// roseHeads is sized from maxStages below, so the three fillers match the three stages and
		// the three milestone colours.
		roseCount.maxStages = 3;
		GameObject meter = Make("RoseMeter", canvas, new Vector3(-400f, 880f, 0f));
		roseCount.mainPoppper = meter.AddComponent<TextPopper>();
		roseCount.roseHeads = new RoseFiller[roseCount.maxStages];
		for (int i = 0; i < roseCount.roseHeads.Length; i++)
			roseCount.roseHeads[i] = MakeRoseFiller("RoseHead" + i, meter, new Vector3(i * 130f, 0f, 0f));
		roseCount.petalParticle = Make("Petals", meter).AddComponent<PetalParticleManager>();
		roseCount.petalParticle.timeActive = 0.5f;
		roseCount.petalParticle.forcePush = 300f;
		// Five petal bodies without gravity, each inactive until used.
		roseCount.petalParticle.petals = new Rigidbody[5];
		for (int i = 0; i < roseCount.petalParticle.petals.Length; i++)
		{
			GameObject petal = Make("Petal" + i, roseCount.petalParticle.gameObject);
			petal.AddComponent<Image>();
			Rigidbody body = petal.AddComponent<Rigidbody>();
			body.useGravity = false;
			roseCount.petalParticle.petals[i] = body;
			petal.SetActive(false);
		}

		RoseBitsManager roseBits = go.AddComponent<RoseBitsManager>();
		// Both lists start empty but not null.
		roseBits.roseBits = new List<RoseBit>();
		roseBits.dummyBits = new List<RoseBit>();
		GameObject bit = Make("RoseBit", null);
		bit.AddComponent<Image>();
		bit.AddComponent<Rigidbody>().useGravity = false;
		RoseBit roseBit = bit.AddComponent<RoseBit>();
		roseBit.forcePush = 200f;
		roseBit.delayBeforeLerp = 0.3f;
		roseBit.lerpDuration = 0.5f;
		// The rose bit is a prefab template, not a live object in the scene.
		roseBits.roseBitPrefab = Prefab(bit);

		KillChainManager kills = go.AddComponent<KillChainManager>();
		kills.killTimerReset = 3f;
		// The crowd streak starts at 3 kills and steps by 3.
		kills.minimumCrowdStreak = 3;
		kills.crowdStreakIncrement = 3;
		kills.killDisplayUIObject = Make("KillChain", canvas);
		// Popper returns the component it was given, so the Image itself is what is stored here.
		kills.killDisplayHolder = Popper(Make("KillDisplayHolder", kills.killDisplayUIObject).AddComponent<Image>());
		kills.killDisplay = Popper(MakeText("KillDisplay", kills.killDisplayUIObject, ""));

		GameObject achievement = Make("AchievementPopup", canvas);
		AchievementTrackerPopup popup = Popper(achievement.AddComponent<AchievementTrackerPopup>());
		popup.titleText = MakeText("AchievementTitle", achievement, "");
		popup.countText = MakeText("AchievementCount", achievement, "");

		OleManager oles = go.AddComponent<OleManager>();
		oles.offsetFromPlayer = new Vector3(0f, 1f, 0f);
		// This list already holds three null entries, so its Count is 3 from the start. It is not
		// an empty list with room for 3.
		oles.oleInstances = new List<OleIndicator>(new OleIndicator[3]);
		GameObject ole = Make("OleIndicator", null);
		// A one-clip Animation named "Ole" on the indicator template.
		ole.AddComponent<Animation>().AddClip("Ole", 1f);
		ole.AddComponent<OleIndicator>();
		oles.olePrefab = Prefab(ole);

		PowerupManager powerups = go.AddComponent<PowerupManager>();
		// Boosts last 10. The slider shows the time left.
		powerups.powerupActiveTime = 10f;
		powerups.startColor = new Color(1f, 0.6f, 0.1f);
		powerups.maxColor = new Color(1f, 0.1f, 0f);
		powerups.minColor = new Color(1f, 1f, 1f, 0.2f);
		powerups.powerupTimeRemaining = Make("PowerupTimeSlider", canvas).AddComponent<Slider>();
		return powerups;
	}

	static RoseFiller MakeRoseFiller(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<Image>();
		// Each rose head has its own AudioSource preset with the RoseFill clip.
		go.AddComponent<AudioSource>().clip = Clip("RoseFill");
		RoseFiller filler = go.AddComponent<RoseFiller>();
		filler.bgImage = Make(name + "BG", go).AddComponent<Image>();
		filler.roseParts = new Image[5];
		for (int i = 0; i < filler.roseParts.Length; i++)
		{
			// Five petals per head, each with a TextPopper, all starting grey.
			filler.roseParts[i] = Popper(Make(name + "Petal" + i, go).AddComponent<Image>());
			filler.roseParts[i].color = Color.grey;
		}
		return filler;
	}

	// 7 rows of 7 walkable tiles: tile (row, column) at x = column - 3, z = row + 1, in the lanes
	// BullSpawner's start positions use; the spawners sit on the same object.
	public static PlayArea BuildPlayArea()
	{
		GameObject go = Make("PlayArea", null);
		PlayArea playArea = go.AddComponent<PlayArea>();
		// Rows are created before any other child, so TileRow k is child k of PlayArea and tile c
		// is child c of its row. BuildPlayer relies on this with GetChild(3).GetChild(3). Adding
		// children before these loops would shift those indices.
		for (int row = 0; row < 7; row++)
		{
			GameObject tileRow = Make("TileRow" + row, go, new Vector3(0f, 0f, row + 1));
			tileRow.AddComponent<TileRow>();
			for (int column = 0; column < 7; column++)
			{
				// World position works out as x = column - 3 and z = row + 1. Tile (0, 0) is at
				// (-3, 0, 1), tile (6, 6) at (3, 0, 7), and tile (3, 3) at (0, 0, 4).
				GameObject tile = Make("Tile", tileRow, new Vector3(column - 3, 0f, 0f));
				tile.AddComponent<MeshRenderer>();
				tile.AddComponent<Tile>();
				tile.AddComponent<Walkable>();
			}
		}
		// The border around the board, in the bulls' starting lanes: side tiles, and corner tiles at
		// the corners.
		GameObject border = Make("Border", go);
		// The 9 × 9 ring from -1 to 7, with the 7 × 7 inside skipped, gives 81 - 49 = 32 border
		// tiles: 4 corners and 28 sides. For example, row -1, column -1 is a corner at x = -4, z =
		// 0.
		for (int row = -1; row <= 7; row++)
		{
			for (int column = -1; column <= 7; column++)
			{
				bool edgeRow = row == -1 || row == 7, edgeColumn = column == -1 || column == 7;
				if (!edgeRow && !edgeColumn)
					continue;
				GameObject tile = Make(edgeRow && edgeColumn ? "CornerTile" : "SideTile", border, new Vector3(column - 3, 0f, row + 1));
				tile.AddComponent<MeshRenderer>();
				if (edgeRow && edgeColumn)
					tile.AddComponent<CornerTile>();
				else
					tile.AddComponent<SideTile>();
			}
		}
		// One container is shared by both spawners and holds the sword landing effect.
		GameObject pickups = Make("Pickups", null);

		// All three spawners are added to the PlayArea's own object.
		BullSpawner bulls = go.AddComponent<BullSpawner>();
		bulls.bullPrefab = MakeBullPrefab();
		bulls.bullsContainer = Make("Bulls", null).transform;
		bulls.secondsUntilNextSpawn = 1f;
		// A pool of 10, so bulls are reused within a round.
		bulls.minimumSpawnAmount = 10;
		// The spawn delay is bounded by 1 and 3. The first spawn comes after 1.
		bulls.minSpawnDelay = 1f;
		bulls.maxSpawnDelay = 3f;

		RoseSpawner roses = go.AddComponent<RoseSpawner>();
		roses.rosePrefab = MakeRosePrefab();
		roses.pickupsContainer = pickups.transform;
		roses.presetTiles = new List<Tile>();
		roses.maximumRoseSpawns = 20;
		roses.objectDownTravelTime = 1f;
		// Both spawn points are 10 units up. The top one is beyond the far border at z = 10. The
		// right one is at x = 6, level with the centre row at z = 4.
		roses.topSpawn = Make("TopSpawn", null, new Vector3(0f, 10f, 10f)).transform;
		roses.rightSpawn = Make("RightSpawn", null, new Vector3(6f, 10f, 4f)).transform;

		PowerUpSpawner swords = go.AddComponent<PowerUpSpawner>();
		swords.powerUpPrefab = MakeSwordPrefab();
		swords.pickupsContainer = pickups.transform;
		swords.presetTiles = new List<Tile>();
		// At most 2 swords, against 20 roses.
		swords.maximumPowerupSpawns = 2;
		swords.objectDownTravelTime = 1f;
		swords.OnLandingFX = Make("SwordLandingFX", pickups);
		swords.OnLandingFX.AddComponent<ParticleSystem>();
		// The landing effect starts inactive.
		swords.OnLandingFX.SetActive(false);
		return playArea;
	}

	// Tagged Obstacle with its collider on the root, as PlayerModel expects; the near-miss trigger
	// reaches one lane to each side. The TileSlider starts Resetting so the pool can set it up.
	public static GameObject MakeBullPrefab()
	{
		GameObject go = Make("Bull", null);
		go.tag = "Obstacle";
		// The collider is 0.8 wide, narrower than the 1-unit tile pitch.
		go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 0.8f);
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Kinematic with no gravity, so physics never moves the bull. Its position comes from its
		// scripts.
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<TileSlider>().myState = TileSlider.State.Resetting;
		Bull bull = go.AddComponent<Bull>();
		go.AddComponent<PauseComponent>();
		go.AddComponent<BullAudioManager>().bullRoarSFX = Clip("BullRoar");

		GameObject model = Make("BullModel", go);
		model.AddComponent<MeshRenderer>();
		model.AddComponent<BullModel>();
		// One "charge" clip of length 0.5 for the bull model.
		model.AddComponent<BullAnimator>().animationComponent = MakeAnimation(model, 0.5f, "charge");
		// The model rocks while the bull charges, the smoke trail (a child of the root) puffs behind it.
		model.AddComponent<BullRocker>().rotationSpeed = 0.25f;
		Make("SmokeTrail", go).AddComponent<BullSmokeTrail>();

		GameObject nearMiss = Make("NearMissCollider", go);
		BoxCollider zone = nearMiss.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		// A trigger 2.5 wide reaches 1.25 to each side of the bull's centre, past the 1-unit lane
		// pitch.
		zone.size = new Vector3(2.5f, 1f, 0.6f);
		nearMiss.AddComponent<NearMissCollider>();

		bull.spawnParticle = Make("SpawnParticle", go);
		bull.spawnParticle.AddComponent<ParticleSystem>();
		bull.swordOnDeath = Make("SwordOnDeath", go);
		// The sword shown on death starts hidden.
		bull.swordOnDeath.SetActive(false);
		return Prefab(go);
	}

	// Child 0 is the graphic whose Animation plays on landing; the pickup collider is a child.
	public static GameObject MakeRosePrefab()
	{
		GameObject go = Make("Rose", null);
		go.AddComponent<TileObject>();
		// The graphic is made before MakePickupCollider adds its child, which keeps the graphic at
		// child 0.
		GameObject graphic = Make("RoseGraphic", go);
		MakeAnimation(graphic, 0.5f, "RoseLand");
		MakePickupCollider(go);
		Rose rose = go.AddComponent<Rose>();
		rose.roseGraphic = graphic.AddComponent<MeshRenderer>();
		// The particle system is on the rose's root, not on the graphic.
		rose.particleSystem = go.AddComponent<ParticleSystem>();
		rose.startDuration = 3f;
		rose.fakeShadowObject = MakeShadow(go);
		go.AddComponent<PauseComponent>();
		return Prefab(go);
	}

	public static GameObject MakeSwordPrefab()
	{
		GameObject go = Make("Sword", null);
		go.AddComponent<TileObject>();
		// As with the rose, the graphic is created before the collider, so it comes first among
		// the children.
		Make("SwordGraphic", go).AddComponent<MeshRenderer>();
		MakePickupCollider(go);
		PowerUp sword = go.AddComponent<PowerUp>();
		sword.pickupSFX = Clip("SwordPickup");
		sword.fakeShadowObject = MakeShadow(go);
		go.AddComponent<PauseComponent>();
		return Prefab(go);
	}

	static void MakePickupCollider(GameObject pickup)
	{
		// The collider's object is named after the pickup, giving RosePickup or SwordPickup.
		GameObject go = Make(pickup.name + "Pickup", pickup);
		go.tag = "Pickup";
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 1f, 0.5f);
	}

	static FakeShadow MakeShadow(GameObject pickup)
	{
		GameObject go = Make("Shadow", pickup);
		go.AddComponent<MeshRenderer>();
		FakeShadow shadow = go.AddComponent<FakeShadow>();
		// The shadow's scale is capped at 1.
		shadow.maxScale = 1f;
		return shadow;
	}

	// The player root moves on the board; child 0 is the model with the Player-tagged trigger.
	public static PlayerController BuildPlayer(PlayArea playArea, PowerupManager powerups)
	{
		// The root starts at (0, 0, 4), the world position of the centre tile.
		GameObject go = Make("Player", null, new Vector3(0f, 0f, 4f));
		go.AddComponent<TileObject>();
		go.AddComponent<TileObjectMover>();
		Player player = go.AddComponent<Player>();
		PlayerController controller = go.AddComponent<PlayerController>();
		// Row 3, column 3 of the 7 × 7 board.
		controller.centerTile = playArea.transform.GetChild(3).GetChild(3).GetComponent<Tile>();
		PlayerTouchListener touch = go.AddComponent<PlayerTouchListener>();
		touch.minSwipeDistX = 50f;
		touch.minSwipeDistY = 50f;
		go.AddComponent<PlayerAnimator>();
		go.AddComponent<SnakeMovement>();
		go.AddComponent<PauseComponent>();

		// The model hangs 0.45 below the root.
		GameObject model = Make("PlayerModel", go, new Vector3(0f, -0.45f, 0f));
		model.tag = "Player";
		BoxCollider box = model.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 1f, 0.5f);
		// A kinematic body on the trigger's object. Unity reports trigger contacts only when one
		// of the two colliders has a Rigidbody.
		Rigidbody body = model.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		model.AddComponent<MeshRenderer>();
		model.AddComponent<FadeInOut>();
		PlayerModel playerModel = model.AddComponent<PlayerModel>();
		playerModel.playerComponent = player;
		playerModel.canMove = true;
		// The names in both hop arrays must be among the clips added to animationBody below, where
		// every clip is 0.2 long.
		playerModel.hopAnims = new string[] { "Hop1", "Hop2" };
		playerModel.hopSwordAnims = new string[] { "SwordHop1", "SwordHop2" };
		playerModel.animationBody = MakeAnimation(Make("Body", model), 0.2f, "Idle", "Hop1", "Hop2", "SwordHop1", "SwordHop2", "OnPickupSword", "lookAroundAndFall", "SquishDeath");
		// The body wears the equipped costume.
		MenuScenes.AddCostumeLoaders(playerModel.animationBody.gameObject);
		// Hands, confetti and the fall indicator all start inactive.
		playerModel.hands = Make("Hands", model);
		playerModel.hands.SetActive(false);
		playerModel.confettiPop = Make("Confetti", model).AddComponent<ParticleSystem>();
		playerModel.confettiPop.gameObject.SetActive(false);
		playerModel.oleIndicator = Make("OleText", model).AddComponent<TextPopper>();

		GameObject steps = Make("StepSFX", go);
		steps.AddComponent<AudioSource>();
		StepSFX stepSFX = steps.AddComponent<StepSFX>();
		// Three step clips share the one AudioSource on StepSFX.
		stepSFX.stepSFX1 = Clip("Step1");
		stepSFX.stepSFX2 = Clip("Step2");
		stepSFX.stepSFX3 = Clip("Step3");
		controller.fallIndicator = Make("FallIndicator", go);
		controller.fallIndicator.SetActive(false);

		// The boost flame and particle are children of the player root, so they follow the player.
		powerups.powerupFlame = Make("PowerupFlame", go);
		powerups.powerupFlameRenderer = powerups.powerupFlame.AddComponent<MeshRenderer>();
		powerups.powerupFlame.SetActive(false);
		powerups.powerupActivationParticle = Make("PowerupActivationParticle", go);
		powerups.powerupActivationParticle.AddComponent<ParticleSystem>();
		powerups.powerupActivationParticle.SetActive(false);
		return controller;
	}

	// The GameManager object: UIManager with its labels, ScoreManager with its ScorePopper,
	// AudioManager with named clips, GameScene and GameManager with its popups.
	public static GameManager BuildGameManager(GameObject canvas, PlayArea playArea, PlayerController player, Camera camera)
	{
		GameObject go = Make("GameManager", null);
		UIManager ui = go.AddComponent<UIManager>();
		ui.roundTimer = Make("RoundTimer", canvas).AddComponent<Image>();
		ui.addScoreWindow = Make("AddScoreWindow", canvas);
		// Only the TextPopper matters here. The Image that Popper returns is not kept.
		Popper(ui.addScoreWindow.AddComponent<Image>());
		ui.addScoreLabel = Popper(MakeText("AddScoreLabel", canvas, "")).gameObject.AddComponent<AddScoreLabel>();
		// The score label's window is the AddScoreWindow created just above.
		ui.addScoreLabel.bgWindow = ui.addScoreWindow;
		ui.p1_Name = MakeText("P1Name", canvas, "");
		ui.p2_Name = MakeText("P2Name", canvas, "");
		// Both score texts start at "0" and carry a TextPopper and a ScoreLabel.
		ui.p1_score = Popper(MakeText("P1Score", canvas, "0")).gameObject.AddComponent<ScoreLabel>();
		ui.p2_score = Popper(MakeText("P2Score", canvas, "0")).gameObject.AddComponent<ScoreLabel>();

		ScoreManager scores = go.AddComponent<ScoreManager>();
		// The ScorePopper lives on the GameManager object. Its bubble is a separate inactive
		// canvas text.
		scores.scorePopper = go.AddComponent<ScorePopper>();
		scores.scorePopper.scoreShow = Popper(MakeText("ScoreBubble", canvas, ""));
		scores.scorePopper.scoreShow.gameObject.AddComponent<Rigidbody>().useGravity = false;
		scores.scorePopper.scoreShow.gameObject.SetActive(false);
		scores.scorePopper.fadeTime = 1f;
		scores.scorePopper.startColor = Color.white;
		// Only alpha changes over the 1-second fade, from opaque white to transparent white.
		scores.scorePopper.endColor = new Color(1f, 1f, 1f, 0f);

		BuildAudioManager(go.AddComponent<AudioManager>());
		// GameScene links the play area with the Player component on the controller's object.
		GameScene scene = go.AddComponent<GameScene>();
		scene.playArea = playArea;
		scene.player = player.GetComponent<Player>();

		// GameManager is added after UIManager, ScoreManager, AudioManager and GameScene on the
		// same object.
		GameManager game = go.AddComponent<GameManager>();
		game.playerController = player;
		game.cameraShaker = camera.GetComponent<ObjectShaker>();
		game.crackShaker = Make("CameraCrack", canvas).AddComponent<ObjectShaker>();
		game.crackShaker.gameObject.SetActive(false);
		game.fader = Make("Fader", canvas).AddComponent<Fader>();
		game.fader.gameObject.SetActive(false);
		game.activeBoostAnim = Make("BoostIcon", canvas).AddComponent<ActiveBoostAnimation>();
		game.activeBoostAnim.gameObject.AddComponent<Image>();
		// The boost icon starts at its own transform and ends at (-400, 800), shrinking from scale
		// 1 to 0.5.
		game.activeBoostAnim.startingPos = game.activeBoostAnim.transform;
		game.activeBoostAnim.endingPos = Make("BoostIconEnd", canvas, new Vector3(-400f, 800f, 0f)).transform;
		game.activeBoostAnim.startScale = Vector3.one;
		game.activeBoostAnim.endScale = Vector3.one * 0.5f;

		GameObject popup = Make("StartPopup", canvas);
		game.networkStartPopup = popup.AddComponent<NetworkStartPopup>();
		game.networkStartPopup.text = Popper(MakeText("StartPopupText", popup, ""));
		// The four countdown strings are shown with a delay of 0.25.
		game.networkStartPopup.strings = new string[] { "3", "2", "1", "OLE!" };
		game.networkStartPopup.timeDelay = 0.25f;
		popup.SetActive(false);

		game.timeUpPopup = Make("TimeUpPopup", canvas);
		MakeText("TimeUpText", game.timeUpPopup, "TIME UP!");
		game.timeUpPopup.SetActive(false);
		return game;
	}

	static void BuildAudioManager(AudioManager audio)
	{
		// Four sources, each a child of the AudioManager's object.
		audio.bgmAudioSource = Make("BGMSource", audio.gameObject).AddComponent<AudioSource>();
		audio.roseFillAudioSource = Make("RoseFillSource", audio.gameObject).AddComponent<AudioSource>();
		audio.altSFXAudioSource = Make("AltSFXSource", audio.gameObject).AddComponent<AudioSource>();
		audio.minokingAudioSource = Make("MinoKingSource", audio.gameObject).AddComponent<AudioSource>();
		audio.bullHit = new AudioClip[] { Clip("BullHit1"), Clip("BullHit2") };
		audio.minoKingHit = new AudioClip[] { Clip("MinoKingHit1"), Clip("MinoKingHit2") };
		audio.bullDeath = new AudioClip[] { Clip("BullDeath1"), Clip("BullDeath2") };
		audio.bullDeathGoat = new AudioClip[] { Clip("BullDeathGoat") };
		audio.audienceCheerSFX = new AudioClip[] { Clip("AudienceCheer1"), Clip("AudienceCheer2") };
		audio.rosePickUpSFX = new AudioClip[] { Clip("RosePickUp1"), Clip("RosePickUp2") };
		// These music clips get explicit lengths of 4, 30, 60, 5 and 3. Every clip made through
		// Clip gets 1.
		audio.bossBGM_Intro = new AudioClip("BossBGMIntro", 4f);
		audio.bossBGM_Main = new AudioClip("BossBGMMain", 30f);
		audio.mainBGM = new AudioClip("MainBGM", 60f);
		audio.winBGM = new AudioClip("WinBGM", 5f);
		audio.failBGM = new AudioClip("FailBGM", 3f);
		audio.audienceLoseSFX = Clip("AudienceLose");
		audio.bullImpact = Clip("BullImpact");
		audio.ole1SFX = Clip("Ole1");
		audio.ole2SFX = Clip("Ole2");
		audio.ole3SFX = Clip("Ole3");
		audio.onRoseLand = Clip("RoseLand");
		audio.onRoseFill = Clip("RoseFill");
		audio.onPetalFill = Clip("PetalFill");
		audio.minoKingHurtSFX = Clip("MinoKingHurt");
		audio.minoKingDeathSFX = Clip("MinoKingDeath");
		audio.minoKingAttackSFX = Clip("MinoKingAttack");
		audio.minoKingIntroSFX = Clip("MinoKingIntro");
		audio.minoKingJump = Clip("MinoKingJump");
		audio.minoKingLand = Clip("MinoKingLand");
		audio.smokePoofIn = Clip("SmokePoofIn");
		audio.smokePoofOut = Clip("SmokePoofOut");
		audio.fallingWhistle = Clip("FallingWhistle");
		audio.valraroBlinkSFX = Clip("ValraroBlink");
		audio.bgmFadeTime = 1f;
	}

	// Wired as the scene wires them: pause opens the pause popup, whose buttons resume, exit to
	// the front scene and reload; the cheat button toggles cheat mode.
	public static void BuildGameButtons(GameObject canvas, GameManager game)
	{
		GameObject pausePopup = Make("PausePopup", canvas);
		// The delegates capture the local popup and the game, so the pause button on the canvas
		// can show the popup that holds the other buttons.
		MakeButton("PauseButton", canvas, delegate { game.PauseGame(); pausePopup.SetActive(true); });
		MakeButton("ResumeButton", pausePopup, delegate { game.ResumeGame(); pausePopup.SetActive(false); });
		MakeButton("ExitButton", pausePopup, game.ExitLevel);
		MakeButton("ReloadButton", pausePopup, game.Reload);
		// The popup is hidden only after its buttons have been made inside it.
		pausePopup.SetActive(false);
		Button cheat = MakeButton("CheatButton", canvas, null);
		// The listener is added once the DebugCheatMode component exists on the button.
		cheat.onClick.AddListener(cheat.gameObject.AddComponent<DebugCheatMode>().ToggleCheatmode);
	}

	#endregion

	#region Helpers

	/// <summary>
	/// With a null parent the object stays at the scene root, wherever creation placed it. With a
	/// parent, zeroing the local position after parenting puts it on the parent's origin.
	/// </summary>
	public static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject();
		go.name = name;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	/// <summary>
	/// The position is local to the parent, or the world position when the parent is null. For
	/// example, a tile at local x = -3 under TileRow3 at z = 4 ends up at world (-3, 0, 4).
	/// </summary>
	public static GameObject Make(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static Text MakeText(string name, GameObject parent, string text)
	{
		// The label object is made under the parent with its starting text. An empty string is
		// used where a script fills the text later.
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Button MakeButton(string name, GameObject parent, UnityAction onClick)
	{
		GameObject go = Make(name, parent);
		// Every button gets an Image first.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// A null action adds no listener. Callers then attach behaviour themselves, such as
		// LoadSceneButton, MuteButton, or a listener added afterwards.
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	// Adds a TextPopper beside a component, for the scripts that pop it.
	public static T Popper<T>(T component) where T : Component
	{
		// The same component is returned, so the call can wrap a field assignment inline.
		component.gameObject.AddComponent<TextPopper>();
		return component;
	}

	public static Animation MakeAnimation(GameObject go, float length, params string[] clips)
	{
		// Every clip gets the same length. With no names the Animation is left empty.
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips)
			animation.AddClip(clip, length);
		return animation;
	}

	public static AudioClip Clip(string name)
	{
		// Every clip made here has length 1.
		return new AudioClip(name, 1f);
	}

	public static GameObject Prefab(GameObject go)
	{
		// Marks the object as a template and returns that same object, so builders can assign it
		// directly to a prefab field.
		Engine.MakePrefab(go);
		return go;
	}

	#endregion
}
