// The menu screens reached from FrontScene: the costume carousel with its panel, and the achievements
// list. Each builder makes only the objects and field values the game's scripts use.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("CostumeScene", 4, BuildCostumeScene);
		Engine.RegisterScene("AchievementScene", 5, BuildAchievementScene);
	}

	// The carousel lies on the plane z = 0 in front of a camera looking along z; the panel shows the
	// costume in front with its buy and equip buttons.
	public static void BuildCostumeScene()
	{
		GameObject canvas = Scenes.Make("Canvas", null);
		GameObject eye = Scenes.Make("Main Camera", null, new Vector3(0f, 0f, -10f));
		eye.tag = "MainCamera";
		CharacterSelectionSpawner carousel = Scenes.Make("Carousel", null).AddComponent<CharacterSelectionSpawner>();
		carousel.camera = eye.AddComponent<Camera>();
		carousel.costumePrefab = MakeCostumePrefab();
		carousel.spaceWidth = 3f;
		carousel.maxScaleAmount = 1.5f;
		carousel.maxOutOfBoundsDistance = 1.5f;
		carousel.decelerationMultiplier = 300f;
		carousel.elasticDuration = 0.5f;

		ActiveValraroPanel panel = Scenes.Make("ActiveValraroPanel", canvas).AddComponent<ActiveValraroPanel>();
		panel.nameText = Scenes.MakeText("Name", panel.gameObject, "");
		panel.descriptionText = Scenes.MakeText("Description", panel.gameObject, "");
		panel.priceText = Scenes.MakeText("Price", panel.gameObject, "");
		panel.coinsText = Scenes.MakeText("Coins", canvas, "");
		panel.buyButton = LabelledButton("BuyButton", panel.gameObject, "buy");
		panel.equipButton = LabelledButton("EquipButton", panel.gameObject, "equip");
		panel.characterSelectionSpawner = carousel;
		// Hidden until the panel shows a costume.
		panel.buyButton.gameObject.SetActive(false);
		panel.equipButton.gameObject.SetActive(false);
		carousel.activeValraroPanel = panel;
		BackButton(canvas);
	}

	// A costume: its model holds the five part loaders, each over the renderers it dresses.
	public static GameObject MakeCostumePrefab()
	{
		GameObject go = Scenes.Make("Costume", null);
		SelectableValraro costume = go.AddComponent<SelectableValraro>();
		costume.costumeModel = Scenes.Make("Model", go);
		costume.costumeLoader = AddCostumeLoaders(costume.costumeModel);
		return Scenes.Prefab(go);
	}

	// The part loaders on a model, the carousel's costumes' and the player's in the round.
	public static CostumeLoaderManager AddCostumeLoaders(GameObject model)
	{
		CostumeLoaderManager loaders = model.AddComponent<CostumeLoaderManager>();

		CostumeLoader_Body body = Part<CostumeLoader_Body>("Body", loaders);
		body.bodyMesh = Mesh<MeshRenderer>("BodyMesh", body);
		body.handsMesh = Mesh<MeshRenderer>("Hands", body);
		body.capeMesh = Mesh<SkinnedMeshRenderer>("Cape", body);
		loaders.bodyLoader = body;

		CostumeLoader_Head head = Part<CostumeLoader_Head>("Head", loaders);
		head.eyesMesh = Mesh<MeshRenderer>("Eyes", head);
		head.headMesh = Mesh<MeshRenderer>("HeadMesh", head);
		head.moustacheA = Mesh<MeshRenderer>("MoustacheA", head);
		head.moustacheB = Mesh<MeshRenderer>("MoustacheB", head);
		head.backupEyeTexture = Resources.Load<Texture>("CostumeTextures/00Eyes");
		loaders.headLoader = head;

		CostumeLoader_Hat hat = Part<CostumeLoader_Hat>("Hat", loaders);
		hat.toParent = head.transform;
		hat.hatObject = Mesh<MeshRenderer>("DefaultHat", hat).gameObject;
		loaders.hatLoader = hat;

		CostumeLoader_Weapon weapon = Part<CostumeLoader_Weapon>("Weapon", loaders);
		weapon.toParent = body.transform;
		weapon.propObject = Mesh<MeshRenderer>("DefaultSword", weapon).gameObject;
		loaders.weaponLoader = weapon;

		CostumeLoader_Face face = Part<CostumeLoader_Face>("Face", loaders);
		face.toParent = head.transform;
		face.faceObject = Mesh<MeshRenderer>("DefaultFace", face).gameObject;
		loaders.faceLoader = face;
		return loaders;
	}

	static T Part<T>(string name, CostumeLoaderManager loaders) where T : CostumeLoader
	{
		return Scenes.Make(name, loaders.gameObject).AddComponent<T>();
	}

	static T Mesh<T>(string name, CostumeLoader part) where T : Renderer
	{
		T mesh = Scenes.Make(name, part.gameObject).AddComponent<T>();
		mesh.material = new Material();
		return mesh;
	}

	// The list of plates in a scroll view, the coins, a random unfinished achievement with its
	// header, and the active boost's icon.
	public static void BuildAchievementScene()
	{
		GameObject canvas = Scenes.Make("Canvas", null);
		AchievementList list = Scenes.Make("AchievementList", canvas).AddComponent<AchievementList>();
		list.entranceScrollAnimation = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		list.coinsDisplay = Scenes.MakeText("Coins", canvas, PlayerData.GetInstance().playerCoins.ToString()).gameObject.AddComponent<AnimatedNumberDisplay>();
		GameObject view = Scenes.Make("ScrollView", list.gameObject);
		TopRect(view, 1200f);
		list.scrollRect = view.AddComponent<ScrollRect>();
		list.fadeScroller = view.AddComponent<FadeScroller>();
		// The content stacks the header, the plates and the footer from its top down.
		GameObject content = Scenes.Make("Content", view);
		list.achievementControllerHolder = TopRect(content, 0f);
		content.AddComponent<VerticalLayoutGroup>();
		// As the scene's inspector joins them: the scroll moves the content, each change goes to the fades.
		list.scrollRect.content = list.achievementControllerHolder;
		list.scrollRect.onValueChanged.AddListener(list.fadeScroller.UpdateAlphas);
		TopRect(Scenes.Make("Header", content), 160f);
		TopRect(Scenes.Make("Footer", content), 160f);
		list.achievementControllerPrefab = Scenes.Prefab(MakePlate("Achievement", null).gameObject);
		list.achievementControllers = new List<AchievementController>();

		GameObject incomplete = Scenes.Make("Incomplete", canvas);
		Text header = Scenes.MakeText("IncompleteHeader", incomplete, "");
		header.gameObject.AddComponent<GetIncompleteAchievementHeader>().text = header;
		IncompleteAchievementManager manager = incomplete.AddComponent<IncompleteAchievementManager>();
		manager.autoInit = true;
		manager.controller = MakePlate("IncompleteAchievement", incomplete);

		GameObject boost = Scenes.Make("ActiveBoost", canvas);
		boost.AddComponent<Image>();
		ActiveBoostDisplay display = boost.AddComponent<ActiveBoostDisplay>();
		display.bullIcon = BonusType.slowMotionBulls.GetSprite();
		display.roseIcon = BonusType.roseBoost.GetSprite();
		display.doublerIcon = BonusType.scoreMultiplier.GetSprite();
		display.shieldIcon = BonusType.shieldDuration.GetSprite();
		BackButton(canvas);
	}

	// A plate: title, description, progress fill and the three state icons, each with a label;
	// the claimable icon is the claim button.
	public static AchievementController MakePlate(string name, GameObject parent)
	{
		GameObject go = Scenes.Make(name, parent);
		TopRect(go, 160f);
		go.AddComponent<CanvasGroup>();
		AchievementController plate = go.AddComponent<AchievementController>();
		plate.titleText = Scenes.MakeText("Title", go, "");
		plate.descriptionText = Scenes.MakeText("Description", go, "");
		plate.progressSlider = Scenes.Make("Progress", go).AddComponent<Image>();
		plate.lockedIcon = Icon("Locked", go, "locked");
		plate.unclaimedIcon = Scenes.MakeButton("ClaimButton", go, plate.ClaimPrize).GetComponent<Image>();
		Scenes.MakeText("State", plate.unclaimedIcon.gameObject, "claim " + AchievementController.COINS_REWARD + " coins");
		plate.unlockedIcon = Icon("Unlocked", go, "claimed");
		return plate;
	}

	// A rect 900 wide with its pivot at its top edge, as the list's view, content and plates have.
	static RectTransform TopRect(GameObject go, float height)
	{
		RectTransform rect = go.AddComponent<RectTransform>();
		rect.sizeDelta = new Vector2(900f, height);
		rect.pivot = new Vector2(0.5f, 1f);
		return rect;
	}

	static Image Icon(string name, GameObject parent, string label)
	{
		Image icon = Scenes.Make(name, parent).AddComponent<Image>();
		Scenes.MakeText("State", icon.gameObject, label);
		return icon;
	}

	static void BackButton(GameObject canvas)
	{
		LabelledButton("BackButton", canvas, "back").gameObject.AddComponent<LoadSceneButton>().toLoad = "FrontScene";
	}

	// A button with a label of the same name, so the screen shows it while it is active.
	static Button LabelledButton(string name, GameObject parent, string label)
	{
		Button button = Scenes.MakeButton(name, parent, null);
		Scenes.MakeText(name, button.gameObject, label);
		return button;
	}
}
