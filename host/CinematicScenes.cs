// The two cutscenes, each a scene of its own after the game's scenes: the hero jumping to the sword
// before the bulls, and the boss king leaving his throne. They hold the objects their managers name.
using UnityEngine;

public static class CinematicScenes
{
	public static void Register()
	{
		Engine.RegisterScene("BullsCinematic", 6, BuildBulls);
		Engine.RegisterScene("MinoCinematic", 7, BuildMino);
	}

	static Transform Point(string name, Vector3 position, Vector3 euler)
	{
		GameObject go = Scenes.Make(name, null, position);
		go.transform.eulerAngles = euler;
		return go.transform;
	}

	// The cutscene's camera looks as an old film: sepia-toned, with scratches that change.
	static Camera MainCamera(Transform at)
	{
		GameObject go = Scenes.Make("Main Camera", null, at.position);
		go.tag = "MainCamera";
		go.transform.rotation = at.rotation;
		Camera camera = go.AddComponent<Camera>();
		go.AddComponent<ValraroSepiaTone>().strength = 0.6f;
		ScratchRandomizer scratches = go.AddComponent<ScratchRandomizer>();
		scratches.randomTextures = new Texture[] { new Texture2D("Scratches0"), new Texture2D("Scratches1"), new Texture2D("Scratches2") };
		scratches.minDurationChange = 0.1f;
		scratches.maxDurationChange = 0.4f;
		return camera;
	}

	// The hero jumps A to B to C while the camera follows him; he takes the sword into his hands,
	// then the bulls show and the camera pans to them.
	public static void BuildBulls()
	{
		BullsCinematicManager cinematic = Scenes.Make("BullsCinematicManager", null).AddComponent<BullsCinematicManager>();
		cinematic.lookAtValraro = true;
		cinematic.valraroPosA = Point("ValraroPosA", new Vector3(0f, 0f, 0f), Vector3.zero);
		cinematic.valraroPosB = Point("ValraroPosB", new Vector3(0f, 0f, 3f), Vector3.zero);
		cinematic.valraroPosC = Point("ValraroPosC", new Vector3(0f, 0f, 6f), Vector3.zero);
		cinematic.cameraPosStart = Point("CameraPosStart", new Vector3(0f, 3f, -6f), new Vector3(15f, 0f, 0f));
		cinematic.cameraPosSword = Point("CameraPosSword", new Vector3(3f, 2f, 4f), new Vector3(10f, -60f, 0f));
		cinematic.cameraPosBull = Point("CameraPosBull", new Vector3(0f, 3f, 4f), new Vector3(10f, 0f, 0f));
		MainCamera(cinematic.cameraPosStart);

		GameObject valraro = Scenes.Make("Valraro", null, cinematic.valraroPosA.position);
		cinematic.valraroObject = valraro.transform;
		cinematic.valraroAnim = Scenes.MakeAnimation(Scenes.Make("ValraroModel", valraro), 0.5f, "Jump");
		cinematic.valraroAnim.AddClip("OnPickupSword_ShowSword", 1f);
		cinematic.valraroAnim.AddClip("lookAtBulls", 1f);
		cinematic.handsObject = Scenes.Make("Hands", valraro, new Vector3(0f, 1f, 0.3f));
		cinematic.swordObjectHeld = Scenes.Make("SwordHeld", cinematic.handsObject, new Vector3(0f, 0.2f, 0f));
		cinematic.swordObjectHeld.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
		cinematic.swordObject = Scenes.Make("Sword", null, new Vector3(0.5f, 0f, 6.5f));
		cinematic.swordObject.transform.eulerAngles = new Vector3(0f, 0f, 80f);
		cinematic.swordObject.AddComponent<MeshRenderer>();

		GameObject bulls = Scenes.Make("Bulls", null, new Vector3(0f, 0f, 14f));
		cinematic.bullsObject = bulls.transform;
		cinematic.bullInstances = new GameObject[3];
		for (int i = 0; i < cinematic.bullInstances.Length; i++)
		{
			GameObject bull = Scenes.Make("Bull" + i, bulls, new Vector3(i * 2f - 2f, 0f, 0f));
			bull.AddComponent<MeshRenderer>();
			bull.SetActive(false);
			cinematic.bullInstances[i] = bull;
		}
	}

	// The camera flies from the air to the throne; the king stands, jumps, lands with the impact
	// particle and the camera shakes.
	public static void BuildMino()
	{
		MinoCinematicManager cinematic = Scenes.Make("MinoCinematicManager", null).AddComponent<MinoCinematicManager>();
		cinematic.airCamera = Point("AirCamera", new Vector3(0f, 20f, -10f), new Vector3(60f, 0f, 0f));
		cinematic.throneCamera = Point("ThroneCamera", new Vector3(0f, 6f, 4f), new Vector3(20f, 0f, 0f));
		cinematic.groundCamera = Point("GroundCamera", new Vector3(0f, 4f, -6f), new Vector3(15f, 0f, 0f));
		cinematic.kingThroneTransform = Point("KingThrone", new Vector3(0f, 3f, 12f), new Vector3(0f, 180f, 0f));
		cinematic.kingAirTransform = Point("KingAir", new Vector3(0f, 12f, 8f), new Vector3(0f, 180f, 0f));
		cinematic.kingGroundTransform = Point("KingGround", new Vector3(0f, 0f, 4f), new Vector3(0f, 180f, 0f));
		Camera camera = MainCamera(cinematic.airCamera);
		camera.gameObject.AddComponent<ObjectShaker>().shakeDecayRate = 0.9f;

		GameObject king = Scenes.Make("MinoKing", null, cinematic.kingThroneTransform.position);
		king.transform.rotation = cinematic.kingThroneTransform.rotation;
		cinematic.minoKingObject = king.transform;
		cinematic.minoKingAnimations = Scenes.MakeAnimation(Scenes.Make("MinoKingModel", king), 1f, "throneIdle", "stand", "jump", "land");
		cinematic.impactParticle = Scenes.Make("ImpactParticle", null, cinematic.kingGroundTransform.position).AddComponent<ParticleSystem>();
	}

	// For the host's state line: where a cutscene's camera and actors are and what they play.
	public static string State()
	{
		BullsCinematicManager bulls = Object.FindObjectOfType<BullsCinematicManager>();
		MinoCinematicManager mino = Object.FindObjectOfType<MinoCinematicManager>();
		if (bulls == null && mino == null)
			return "";
		string s = " | camera " + At(Camera.main.transform);
		if (bulls != null)
		{
			int shown = 0;
			foreach (GameObject bull in bulls.bullInstances)
				shown += bull.activeSelf ? 1 : 0;
			bool held = bulls.swordObject.transform.parent == bulls.handsObject.transform;
			return s + " | valraro " + At(bulls.valraroObject) + " " + bulls.valraroAnim.playingClip + " | sword " + (held ? "in hands" : At(bulls.swordObject.transform)) + " | bulls shown " + shown;
		}
		return s + " | king " + At(mino.minoKingObject) + " " + mino.minoKingAnimations.playingClip + (mino.impactParticle.isPlaying ? " | impact" : "");
	}

	static string At(Transform t)
	{
		Vector3 p = t.position;
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", p.x, p.y, p.z);
	}
}
