/*
 * Checks visual effects, camera moves and UI animators by building small object setups, or
 * starting the program's own scenes through Scenes and Commands, then moving the engine clock and
 * asserting on transforms, colours, materials and events at set times. Of the helpers, RunTo,
 * Turns, MaxShake and Unchanged advance the clock while they sample; the others build objects or
 * read state. Several tests set Random.seed first, so the stub's System.Random gives the same
 * sequence on every run.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Effects, cameras and UI animators in small setups (or the host's scenes), checked after given times.
public class EffectsTests
{
	/// <summary>
	/// Parenting with worldPositionStays false keeps the child's local position, rotation and scale
	/// as they were.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Euler angles default to zero, giving an unturned marker.
	/// </summary>
	static Transform Marker(Vector3 position, Vector3 euler = default(Vector3))
	{
		Transform t = new GameObject("Marker").transform;
		t.position = position;
		t.eulerAngles = euler;
		return t;
	}

	/// <summary>
	/// Distance is the straight-line length of the difference, so a tolerance of 0.01 bounds all
	/// three axes together.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " got " + actual);
	}

	static Material Mat(Component c)
	{
		return c.GetComponent<Renderer>().material;
	}

	/// <summary>
	/// Tests compare its results with negative angles such as -2.5 and ranges like -13 to -9, so it
	/// is expected to give signed angles for both sides of a swing.
	/// </summary>
	static float Angle(float z)
	{
		return MathfExtensions.GetMinimumAngle(z);
	}

	/// <summary>
	/// The 1E-4 slack lets sums of frame times that land just under the target, such as six steps
	/// of 1/60 giving 0.09999 instead of 0.1, stop there without stepping one frame too many.
	/// </summary>
	static void RunTo(float time)
	{
		while (Time.time < time - 1E-4f)
			Engine.Step();
	}

	// How often a spot angle turns between growing and shrinking.
	static int Turns(Light light, float seconds)
	{
		// A turn is a frame whose change has the opposite sign to the last nonzero change; last
		// starts at 0, so the first frame never counts, and frames with no change keep the
		// previous direction.
		int turns = 0;
		float last = 0f;
		for (float end = Time.time + seconds; Time.time < end; )
		{
			float before = light.spotAngle;
			Engine.Step();
			float d = light.spotAngle - before;
			turns += d * last < 0f ? 1 : 0;
			last = d != 0f ? d : last;
		}
		return turns;
	}

	// The largest offset on an axis from rest over n shakes (0.05 s each).
	static float MaxShake(Transform t, Vector3 rest, int n)
	{
		// Each sample comes after 0.05 s of run, so n samples cover n × 0.05 s; the largest
		// single-axis offset is kept, not the length of the offset vector.
		float max = 0f;
		for (int i = 0; i < n; i++)
		{
			Engine.Run(0.05f);
			Vector3 d = t.position - rest;
			max = Mathf.Max(max, Mathf.Max(Mathf.Abs(d.x), Mathf.Max(Mathf.Abs(d.y), Mathf.Abs(d.z))));
		}
		return max;
	}

	// What can be seen of an object: its place, turn and size, sprite, colours, texture offset and light.
	static string Look(GameObject go)
	{
		Transform t = go.transform;
		// Vectors print with one decimal, so a change smaller than that rounding may not show in
		// the look string.
		string look = t.localPosition + " " + t.localRotation + " " + t.localScale;
		Image image = go.GetComponent<Image>();
		if (image != null && image.sprite != null)
			look += " " + image.sprite.name;
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null)
			look += " " + graphic.color;
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
			look += " " + sprite.color + " " + sprite.sortingOrder;
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null)
			look += " " + renderer.material.color + " " + renderer.material.mainTextureOffset;
		Light light = go.GetComponent<Light>();
		if (light != null)
			look += " " + light.range;
		return look;
	}

	// The named objects that looked the same all through the given time.
	static List<string> Unchanged(float seconds, params string[] names)
	{
		// A name is dropped the first frame its look differs from the one taken at the start, so
		// the result lists objects that never changed; an empty result means every named object
		// moved or changed.
		List<string> still = new List<string>(names);
		string[] first = new string[names.Length];
		for (int i = 0; i < names.Length; i++)
			first[i] = Look(Engine.Find(names[i]));
		for (float end = Time.time + seconds; Time.time < end; )
		{
			Engine.Step();
			for (int i = 0; i < names.Length; i++)
				if (Look(Engine.Find(names[i])) != first[i])
					still.Remove(names[i]);
		}
		return still;
	}

	// Boot's frame rate and the front menu's decorations, as the program starts them.
	[Fact]
	public void FrontSceneDecorationsAnimateByThemselves()
	{
		World.Restart();
		Scenes.Start();
		// Each listed decoration must change on its own within 1.5 s, while the title ends at full
		// scale.
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Empty(Unchanged(1.5f, "Title", "Flame0", "FrontBull", "FloatingRose", "Cloud", "Flag", "HintFinger", "TapToPlay", "LoadingIcon"));
		Near(Vector3.one, Engine.Find("Title").transform.localScale);
		// The most risen title flame is drawn last, on top.
		Transform flames = Engine.Find("TitleFlames").transform;
		// The flame drawn last (child index 2) must sit higher than the two before it.
		for (int i = 0; i < 2; i++)
			Assert.True(flames.GetChild(i).localPosition.y < flames.GetChild(2).localPosition.y);
		// The matador model stands at its spot's screen point (540, 760), as the object camera sees it.
		Near(new Vector3(0f, -101.04f, 0f), Engine.Find("FrontMatador").transform.position);
		Assert.Empty(World.Errors);
	}

	// Tilting the phone turns the front menu's background toward one of its tilt markers, and back when level.
	[Fact]
	public void TiltingThePhoneTurnsTheFrontMenusBackground()
	{
		World.Restart();
		Scenes.Start();
		Transform background = Engine.Find("Background").transform;
		Commands.Run("tilt 1 0 0");
		Commands.Run("wait 1");
		// A tilt of 1 on x gives 5 degrees and -0.5 gives -2.5, so the background turns 5 degrees
		// per unit of tilt, and back to 0 when level.
		Assert.Equal(5f, Angle(background.eulerAngles.z), 1);
		Commands.Run("tilt -0.5 0 0");
		Commands.Run("wait 1");
		Assert.Equal(-2.5f, Angle(background.eulerAngles.z), 1);
		Commands.Run("tilt 0 0 0");
		Commands.Run("wait 1");
		Assert.Equal(0f, Angle(background.eulerAngles.z), 1);
		Assert.Empty(World.Errors);
	}

	// A round as the program plays it after a costume was bought and equipped: the player wears it; the
	// board's border, the arena and the bulls' parts do their work; the camera fits the screen.
	[Fact]
	public void GameSceneWearsTheCostumeAndItsArenaBorderAndBullsAnimate()
	{
		World.Restart();
		// Enough coins to buy the costume; the purchase and the equipped choice must hold through
		// the restart below, as the worn textures show.
		PlayerData.GetInstance().playerCoins = 1000;
		PlayerData.GetInstance().TryToBuyCostume("01");
		PlayerData.GetInstance().TryToEquipCostume("01");
		World.Restart(true);
		Scenes.Start();
		Commands.Run("click PlayButton");
		Engine.Step();
		HashSet<string> worn = new HashSet<string>();
		foreach (Renderer part in Engine.Find("PlayerModel").GetComponentsInChildren<Renderer>())
			worn.Add(part.material.mainTexture == null ? "" : part.material.mainTexture.name);
		// Every renderer of the player model must wear one of the four costume textures; an
		// untextured part would add "" to the set and fail the check.
		Assert.Superset(new HashSet<string> { "01Body", "01Cape", "01Eyes", "01Head" }, worn);
		Assert.StartsWith("side", Mat(Engine.Find("SideTile").transform).mainTexture.name);
		// The main camera is expected to cover 0.75 of the screen height to fit it.
		Assert.Equal(0.75f, Camera.main.rect.height, 4);
		// Fans wander, skulls shake, spin and laugh, flames rise, the fire and the light pulse.
		Assert.Empty(Unchanged(2.5f, "Fan0", "Skull0", "Skull1", "Jaw2", "Flame00", "Fire0", "Glow0"));
		// The most risen brazier flame has the highest sorting order.
		SpriteRenderer[] flames = Engine.Find("Flames0").GetComponentsInChildren<SpriteRenderer>();
		System.Array.Sort(flames, delegate(SpriteRenderer a, SpriteRenderer b) { return a.sortingOrder.CompareTo(b.sortingOrder); });
		Assert.True(flames[0].transform.localPosition.y < flames[1].transform.localPosition.y && flames[1].transform.localPosition.y < flames[2].transform.localPosition.y);

		// The bulls' parts listen from their Start, after a new bull's first charge has begun; when the
		// pool comes round the first bull charges again: its smoke trails, its model rocks.
		GameObject bull = Object.FindObjectOfType<BullSpawner>().bullList[0].gameObject;
		ParticleSystem smoke = bull.GetComponentInChildren<BullSmokeTrail>().GetComponent<ParticleSystem>();
		Transform model = bull.GetComponentInChildren<BullRocker>().transform;
		// The wait is capped at 40 s of game time, so a bull whose smoke never starts fails the
		// check below instead of looping forever.
		while (!smoke.isPlaying && Time.time < 40f)
			Engine.Step();
		float swing = 0f;
		for (int i = 0; i < 30; i++)
		{
			Engine.Step();
			// Over 30 frames the model must rock close to its ±10 degree limit, between 8 and
			// 10.01.
			swing = Mathf.Max(swing, Mathf.Abs(Angle(model.localEulerAngles.x)));
		}
		Assert.True(smoke.isPlaying);
		Assert.InRange(swing, 8f, 10.01f);
		Assert.Empty(World.Errors);
	}

	// The results as the program shows them after a boosted round: the sign drops and swings, the ribbon
	// widens once the swing is below half and the retry button pops, in turn; the boost is spent.
	[Fact]
	public void PostGameSceneAnimatesInTurnAndSpendsTheBoost()
	{
		World.Restart();
		// The double-score boost is saved as active before the session, so the results screen
		// starts with it.
		PlayerData.GetInstance().isPowerupActive_Double = true;
		PlayerData.GetInstance().SaveData();
		Scenes.Start();
		Commands.Run("load PostGameScene");
		Transform sign = Engine.Find("ResultsSign").transform, retry = Engine.Find("RetryButton").transform;
		LayoutElement ribbon = Engine.Find("ResultsRibbon").GetComponent<LayoutElement>();
		// The sign starts at y 1300 tilted 15 degrees, is between its ends at 0.5 s and has landed
		// at y 700 by 1 s.
		Near(new Vector3(0f, 1300f, 0f), sign.localPosition);
		Assert.Equal(15f, Angle(sign.eulerAngles.z), 3);
		Commands.Run("wait 0.5");
		Assert.InRange(sign.localPosition.y, 701f, 1299f);
		Assert.Equal(0f, ribbon.minWidth);
		Commands.Run("wait 0.5");
		Near(new Vector3(0f, 700f, 0f), sign.localPosition);
		float least = 15f, end = Time.time + 0.5f;
		while (Time.time < end)
		{
			Engine.Step();
			least = Mathf.Min(least, Angle(sign.eulerAngles.z));
		}
		// During the next half second it swings past zero to between -13 and -9 degrees and comes
		// back to the start side, yet the ribbon stays closed.
		Assert.InRange(least, -13f, -9f);
		Assert.InRange(Angle(sign.eulerAngles.z), 1f, 15f);
		Assert.Equal(0f, ribbon.minWidth);
		Commands.Run("wait 0.4");
		// Only later does the ribbon widen, part way to its 800 width, while the retry button is
		// still at zero scale.
		Assert.InRange(ribbon.minWidth, 100f, 700f);
		Assert.Equal(Vector3.zero, retry.localScale);
		Commands.Run("wait 5");
		Assert.InRange(Angle(sign.eulerAngles.z), -1f, 1f);
		Assert.Equal(800f, ribbon.minWidth);
		Near(Vector3.one, retry.localScale);
		Assert.Empty(World.Errors);
		World.Restart(true);
		// After restarting with the saved data, no boost is left, so showing the results spent it.
		Assert.False(PlayerData.GetInstance().isAnyPowerupAvailable());
	}

	[Fact]
	public void CamerasZoomFollowAndShake()
	{
		World.Restart();
		// A fixed seed makes the shake offsets repeatable.
		Random.seed = 3;
		Transform over = Marker(new Vector3(0f, 10f, 0f), new Vector3(90f, 0f, 0f));
		Transform mino = Marker(new Vector3(0f, 4f, 6f), new Vector3(30f, 0f, 0f));
		Transform jump = Marker(new Vector3(0f, 2f, 6f));
		Transform body = Marker(new Vector3(0f, 1f, 12f));
		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		Transform t = cam.transform;
		t.position = over.position;
		t.rotation = over.rotation;
		ObjectShaker os = cam.gameObject.AddComponent<ObjectShaker>();
		os.shakeDecayRate = 0.9f;
		CameraShaker cs = cam.gameObject.AddComponent<CameraShaker>();
		cs.intensityChangeAmount = 1f;
		CameraManager cm = cam.gameObject.AddComponent<CameraManager>();
		cm.overworldMode = over;
		cm.minoMode = mino;
		cm.minoJumpMode = jump;
		cm.minoKingBody = body;
		cm.lerpLength = 1f;
		Engine.Step();

		// Shakes stay within half the intensity; raised, further; lowered, they stop at the initial one.
		float small = MaxShake(t, over.position, 10);
		Assert.InRange(small, 1E-5f, 0.005f);
		cs.IncreaseIntensity();
		Assert.InRange(MaxShake(t, over.position, 10), 0.05f, 0.505f);
		cs.DecreaseIntensity();
		cs.DecreaseIntensity();
		Assert.InRange(MaxShake(t, over.position, 10), 1E-5f, 0.005f);

		// Jump and overworld modes are refused from the overworld; the zoom takes lerpLength, unshaken.
		cm.LerpToOverworldMode();
		// From the overworld, neither the overworld nor the jump request starts a transition; only
		// the zoom into the boss does.
		cm.LerpToMinoJumpMode();
		Assert.False(cm.isTransitioning);
		cm.LerpToZoomintoMino();
		Assert.True(cm.isTransitioning);
		Engine.Run(0.5f);
		// Half way through the 1 s lerp the camera is near the midpoint of the two markers, within
		// 0.2.
		Near(Vector3.Lerp(over.position, mino.position, 0.5f), t.position, 0.2f);
		Engine.Run(0.55f);
		Assert.False(cm.isTransitioning);
		Near(mino.position, t.position, 0.0001f);
		Assert.True(Quaternion.Angle(mino.rotation, t.rotation) < 0.1f);
		// Both shakers are rebased on the zoom's end.
		Assert.InRange(MaxShake(t, mino.position, 4), 1E-5f, 0.005f);

		// Jump mode follows the boss's body, during the lerp and after.
		cm.LerpToMinoJumpMode();
		Engine.Run(1.05f);
		Near(jump.position, t.position, 0.01f);
		body.position = new Vector3(4f, 1f, 12f);
		Engine.Step();
		// After the body moves to x = 4, a single frame turns the camera to face it to within
		// 0.01.
		Near((body.position - t.position).normalized, t.forward, 0.01f);

		cm.LerpToOverworldMode();
		Engine.Run(1.05f);
		Near(over.position, t.position, 0.01f);
		Assert.True(Quaternion.Angle(over.rotation, t.rotation) < 0.1f);

		// The object shaker moves sideways, decays by 0.9 a frame, and is still after 14 frames.
		cs.StopShaking();
		Vector3 rest = t.position;
		// The y checks each frame prove the object shaker moves the camera only off the vertical
		// axis.
		os.Trigger(1f);
		float moved = 0f;
		for (int i = 0; i < 14; i++)
		{
			Engine.Step();
			Assert.Equal(rest.y, t.position.y, 5);
			moved = Mathf.Max(moved, Vector3.Distance(rest, t.position));
		}
		Assert.InRange(moved, 0.01f, 1f);
		Assert.Equal(0f, os.shakeIntensity);
		Engine.Step();
		// Assert.Equal on vectors goes through Equals, which compares components exactly, unlike
		// the approximate ==, so the camera must be back exactly at rest.
		Assert.Equal(rest, t.position);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void SequentialAnimatorRunsEntrancesInTurnThenCompletes()
	{
		World.Restart();
		GameObject canvas = new GameObject("Canvas");
		SequentialAnimator seq = Add<SequentialAnimator>("Sequence", canvas);
		UIPopper popper = Add<UIPopper>("Popper", canvas);
		popper.animateOnStart = false;
		popper.useEntranceVariables = false;
		popper.exitAnimationDuration = 0.2f;
		AnimatedNumberDisplay number = Add<AnimatedNumberDisplay>("Number", canvas);
		number.actualValue = 100;
		seq.entryAnimators = new List<UIAnimator> { popper, number };
		seq.exitAnimators = new List<UIAnimator> { popper };
		// A popper that reports completion half way through its entrance, once only.
		UIPopper early = Add<UIPopper>("Early", canvas);
		early.startNextAnimationPercentage = 0.5f;
		int done = 0, earlyDone = 0;
		seq.EventOnCompleteAnimation += delegate { done++; };
		early.EventOnCompleteAnimation += delegate { earlyDone++; };

		// At 0.25 s the sequence's delay has not run out, so its popper is still at zero scale.
		Engine.Run(0.25f);
		Assert.Equal(0, earlyDone);
		Assert.Equal(Vector3.zero, popper.transform.localScale);
		// The sequence starts after its 0.25 s delay: the popper grows for 0.5 s, then the number counts.
		Engine.Run(0.25f);
		Assert.Equal(1, earlyDone);
		// At 0.5 s the popper is a quarter second into its half second growth, so its scale is
		// about 0.5.
		Near(Vector3.one * 0.5f, popper.transform.localScale, 0.04f);
		Engine.Run(0.5f);
		Near(Vector3.one, popper.transform.localScale);
		early.ExitAnimation();
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, early.transform.localScale);
		// The number starts counting once the popper has finished at 0.75 s; at 1.5 s it shows 70
		// to 80 of 100 and the sequence has not completed.
		Assert.InRange(int.Parse(number.GetComponent<Text>().text), 70, 80);
		Assert.Equal(0, done);
		Engine.Run(0.3f);
		Assert.Equal("100", number.GetComponent<Text>().text);
		Assert.Equal(1, done);
		Assert.Equal(1, earlyDone);

		// The exit shrinks the popper with its own exit time, then the sequence completes again.
		seq.ExitAnimation();
		Engine.Run(0.1f);
		Near(Vector3.one * 0.5f, popper.transform.localScale, 0.05f);
		Engine.Run(0.15f);
		Assert.Equal(Vector3.zero, popper.transform.localScale);
		Assert.Equal(2, done);

		// A sign set to idle swings again once its swing has died down and its pause passed; it reports
		// done once.
		UIDropAndSwing sign = Add<UIDropAndSwing>("Sign", canvas);
		sign.startAngle = 10f;
		sign.swingAfterDrop = true;
		sign.delayAfterSwing = 0.5f;
		int signDone = 0;
		sign.EventOnCompleteAnimation += delegate { signDone++; };
		// A frame runs before the entrance is started, so the sign is set up first.
		Engine.Step();
		sign.EntranceAnimation();
		// Long after the drop, a swing of 5 to 10 degrees within one second shows it swings again,
		// yet completion was reported only once.
		Engine.Run(7.5f);
		float swing = 0f;
		for (float end = Time.time + 1f; Time.time < end; Engine.Step())
			swing = Mathf.Max(swing, Mathf.Abs(Angle(sign.transform.eulerAngles.z)));
		Assert.InRange(swing, 5f, 10.01f);
		Assert.Equal(1, signDone);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void CrowdCheersStandsSitsAndScrollerFades()
	{
		World.Restart();
		Random.seed = 5;
		RectTransform fan = Add<RectTransform>("Fan");
		AudienceAnimator crowd = fan.gameObject.AddComponent<AudienceAnimator>();
		crowd.minInterval = 0.1f;
		crowd.maxInterval = 0.2f;
		// With a wander interval of 0.1 to 0.2 s, one second is enough for the fan to have moved
		// off zero within its ±14 by ±20 box.
		RunTo(1f);

		// The fan wanders in its box, cheers, stands, sits back and moves back.
		Vector2 p = fan.anchoredPosition;
		Assert.True(p != Vector2.zero && Mathf.Abs(p.x) <= 14f && Mathf.Abs(p.y) <= 20f, p.ToString());
		crowd.Cheer();
		float high = p.y;
		// While cheering, x must not change and y must rise 15 to 23 above where the cheer began.
		while (Time.time < 2.2f)
		{
			Engine.Step();
			Assert.Equal(p.x, fan.anchoredPosition.x, 3);
			high = Mathf.Max(high, fan.anchoredPosition.y);
		}
		Assert.InRange(high - p.y, 15f, 23f);
		p = fan.anchoredPosition;
		crowd.StandUp();
		RunTo(3.2f);
		Assert.InRange(fan.anchoredPosition.y - p.y, 148f, 175f);
		p = fan.anchoredPosition;
		crowd.SitDown();
		RunTo(4.1f);
		// By 4.1 s sitting down has not moved the fan yet; by 5.3 s it is back at zero.
		Assert.Equal(p, fan.anchoredPosition);
		RunTo(5.3f);
		Assert.Equal(Vector2.zero, fan.anchoredPosition);
		crowd.MoveBack();
		RunTo(5.65f);
		// Moving back ends 60 below zero.
		Near(new Vector3(0f, -60f, 0f), fan.anchoredPosition3D);

		// Scrolled contents fade by the share outside the view (300 high), squared.
		RectTransform view = Add<RectTransform>("View");
		view.sizeDelta = new Vector2(100f, 300f);
		FadeScroller scroller = view.gameObject.AddComponent<FadeScroller>();
		scroller.fadeOutExponentiator = 2f;
		float[] ys = { 0f, 20f, -250f, -400f, 150f };
		RectTransform[] items = new RectTransform[ys.Length];
		for (int i = 0; i < ys.Length; i++)
		{
			items[i] = Add<RectTransform>("Item" + i, view.gameObject);
			items[i].gameObject.AddComponent<CanvasGroup>();
			items[i].localPosition = new Vector3(0f, ys[i], 0f);
		}
		Engine.Step();
		// Contents are given to the scroller directly and alphas computed for a zero scroll.
		scroller.UpdateContents(items);
		scroller.UpdateAlphas(Vector2.zero);
		// With the exponent 2, alpha is the share kept squared: 0.64 is 0.8 squared and 0.25 is
		// 0.5 squared, while items far enough out are fully faded.
		float[] alphas = { 1f, 0.64f, 0.25f, 0f, 0f };
		for (int i = 0; i < ys.Length; i++)
			Assert.Equal(alphas[i], items[i].GetComponent<CanvasGroup>().alpha, 3);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void IconsAndTweensAnimateAsTheirFieldsSay()
	{
		World.Restart();
		ActiveBoostAnimation boost = Add<ActiveBoostAnimation>("Boost");
		boost.startScale = Vector3.one;
		boost.endScale = Vector3.one * 0.5f;
		boost.endingPos = Marker(new Vector3(5f, 5f, 0f));
		bool finished = false;
		boost.onAnimationFinish = delegate { finished = true; };
		// At 90 degrees a second, 0.6 s of rotation gives the 54 degrees checked below.
		Add<Rotate>("Rotate").rotateZAmount = 90f;
		LeanTweenMove move = Add<LeanTweenMove>("Move");
		move.transform.localPosition = Vector3.right;
		move.isOffset = true;
		// As an offset move, x goes from 1 to 3 over 1 s, so at 0.6 s it is 1 + 2 × 0.6 = 2.2.
		move.targetLocalPosition = Vector3.right * 2f;
		move.duration = 1f;
		LeanTweenRotation turn = Add<LeanTweenRotation>("Turn");
		turn.targetRotation = 90f;
		turn.duration = 0.5f;
		// Two loops of a 0.5 s turn to 90 degrees: at 0.6 s it is in the second loop, between 60
		// and 85; by 1.1 s it is done and back at 0.
		turn.loopTimes = 2;
		LeanTweenScale grow = Add<LeanTweenScale>("Grow");
		grow.targetScale = Vector3.one * 2f;
		grow.duration = 1f;
		// After the 0.5 s delay, 0.1 s of a 1 s growth to 2 gives the 0.2 checked at 0.6 s.
		grow.delay = 0.5f;
		TextPopper popper = Add<TextPopper>("Popper");
		// The pop is expected to reach 2.6, 1.3 times the starting scale of 2, at 0.1 s.
		popper.transform.localScale = Vector3.one * 2f;
		popper.PopText();
		boost.PopIcon();

		RunTo(0.1f);
		Near(Vector3.one * 2.6f, popper.transform.localScale);
		popper.PopText();
		// Popping again restores the starting scale at once rather than growing from the current
		// one.
		Near(Vector3.one * 2f, popper.transform.localScale);
		RunTo(0.6f);
		Near(Vector3.one * 2f, popper.transform.localScale);
		Assert.InRange(boost.transform.localScale.x, 0.5f, 1.5f);
		Assert.Equal(54f, Angle(Engine.Find("Rotate").transform.eulerAngles.z), 0);
		Assert.Equal(2.2f, move.transform.localPosition.x, 1);
		Assert.InRange(Angle(turn.transform.eulerAngles.z), 60f, 85f);
		Assert.Equal(0.2f, grow.transform.localScale.y, 1);
		RunTo(1.1f);
		Near(Vector3.one * 1.5f, boost.transform.localScale);
		Near(Vector3.zero, boost.transform.position);
		// Both tweens remove their component when done, while their objects keep the end pose.
		Assert.True(move == null && turn == null);
		Assert.Equal(new Vector3(3f, 0f, 0f), Engine.Find("Move").transform.localPosition);
		Assert.Equal(0f, Angle(Engine.Find("Turn").transform.eulerAngles.z), 3);
		RunTo(1.6f);
		Near(Vector3.one * 2f, grow.transform.localScale);
		// The boost icon's finish callback has not run at 1.6 s but has by 3 s, when the icon sits
		// at its end marker and end scale.
		Assert.False(finished);
		RunTo(3f);
		Assert.True(finished);
		Near(boost.endingPos.position, boost.transform.position);
		Near(boost.endScale, boost.transform.localScale);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void FadesPulseFadeInAndParticlesFadeOut()
	{
		World.Restart();
		Random.seed = 2;
		FadeInOut pulse = Add<FadeInOut>("Pulse");
		pulse.minimumValue = 0.2f;
		Fader fader = Add<Fader>("Fader");
		fader.gameObject.SetActive(false);
		SparkleParticleManager sparkles = null;
		PetalParticleManager petals = Add<PetalParticleManager>("Petals");
		petals.timeActive = 0.5f;
		petals.forcePush = 100f;
		petals.petals = new Rigidbody[2];
		// The sparkles and petals, with their children, are built in Engine.Build, and each child
		// starts inactive.
		Engine.Build(delegate
		{
			sparkles = Add<SparkleParticleManager>("Sparkles");
			sparkles.transform.position = new Vector3(100f, 0f, 0f);
			sparkles.emissionDelay = 0.3f;
			sparkles.rangeFromCenter = 10f;
			sparkles.sparkleInstances = new Image[2];
			for (int i = 0; i < 2; i++)
			{
				SparkleParticle s = Add<SparkleParticle>("Sparkle" + i, sparkles.gameObject);
				s.colorFadeTime = 0.5f;
				s.startColor = Color.white;
				sparkles.sparkleInstances[i] = s.gameObject.AddComponent<Image>();
				s.gameObject.SetActive(false);
				petals.petals[i] = Add<Rigidbody>("Petal" + i, petals.gameObject);
				petals.petals[i].useGravity = false;
				petals.petals[i].gameObject.AddComponent<Image>();
				petals.petals[i].gameObject.SetActive(false);
			}
		});
		Image[] sparks = sparkles.sparkleInstances;
		Engine.Step();
		pulse.StartFade();
		fader.StartFader();
		petals.PlayParticle(Color.red);

		RunTo(0.25f);
		// At 0.25 s the fader is expected between 0.2 and 0.3 alpha and reaches 1 by 1.1 s.
		Assert.InRange(fader.GetComponent<Image>().color.a, 0.2f, 0.3f);
		// With a 0.3 s emission delay only the first sparkle is out at 0.25 s, half faded, within
		// 10 of the centre.
		Assert.True(sparks[0].gameObject.activeSelf && !sparks[1].gameObject.activeSelf);
		Assert.InRange(sparks[0].color.a, 0.4f, 0.6f);
		Assert.True(Vector3.Distance(sparks[0].transform.position, sparkles.transform.position) <= 10f);
		// The petals are half faded at 0.25 s of their 0.5 s active time and nearly clear at 0.65
		// s.
		Assert.InRange(petals.petals[0].GetComponent<Image>().color.a, 0.4f, 0.6f);
		Assert.True(petals.petals[0].transform.localPosition != Vector3.zero && petals.petals[1].gameObject.activeSelf);
		RunTo(0.55f);
		// The first sparkle ends its 0.5 s fade and is hidden by 0.55 s, and is shown again by
		// 0.65 s.
		Assert.True(!sparks[0].gameObject.activeSelf && sparks[1].gameObject.activeSelf);
		Assert.Equal(0.5f, Mat(pulse).color.a, 1);
		RunTo(0.65f);
		Assert.True(sparks[0].gameObject.activeSelf);
		Assert.InRange(petals.petals[1].GetComponent<Image>().color.a, 0f, 0.05f);
		RunTo(1.1f);
		Assert.Equal(1f, fader.GetComponent<Image>().color.a, 3);
		// Once done, both petals are hidden and their velocity cleared.
		Assert.False(petals.petals[0].gameObject.activeSelf || petals.petals[1].gameObject.activeSelf);
		Assert.Equal(Vector3.zero, petals.petals[0].velocity);
		// The pulse turned at its minimum and is rising again; stopped, it rests at its maximum.
		RunTo(1.25f);
		Assert.InRange(Mat(pulse).color.a, 0.55f, 0.62f);
		pulse.StopFade();
		Engine.Run(0.2f);
		// Stopping the pulse leaves its alpha at the maximum of 1.
		Assert.Equal(1f, Mat(pulse).color.a);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void EffectComponentsChangeMaterialsAndObjects()
	{
		World.Restart();
		Random.seed = 4;
		BillboardedWarning warning = Add<MeshRenderer>("Warning").gameObject.AddComponent<BillboardedWarning>();
		Renderer warningMesh = warning.GetComponent<MeshRenderer>();
		warningMesh.enabled = false;
		Texture[] textures = { new Texture2D("t0"), new Texture2D("t1"), new Texture2D("t2") };
		Colorizer colorizer = Add<MeshRenderer>("Colorizer").gameObject.AddComponent<Colorizer>();
		colorizer.displayRGB = Add<Text>("RGB");
		Tile tile = Add<Tile>("Tile");
		SideTile side = Add<SideTile>("Side");
		CornerTile corner = Add<CornerTile>("Corner");
		corner.frameChangeTime = 0.2f;
		TileSlider slider = Add<TileSlider>("Bull");
		BullRocker rocker = Add<BullRocker>("Rocker", slider.gameObject);
		rocker.Initialize(4f);
		BullAnimator bull = Add<BullAnimator>("Model", slider.gameObject);
		bull.animationComponent = bull.gameObject.AddComponent<Animation>();
		bull.animationComponent.AddClip("charge", 1f);
		ParticleSystem smoke = Add<BullSmokeTrail>("Smoke", slider.gameObject).GetComponent<ParticleSystem>();
		DummyKingLerper king = Add<DummyKingLerper>("King");
		king.thronePosition = Marker(new Vector3(0f, 5f, 0f));
		king.midAirPosition = Marker(new Vector3(0f, 10f, 5f));
		king.landedPosition = Marker(new Vector3(0f, 0f, 10f));
		Animation ole = Add<Animation>("Ole");
		ole.AddClip("Ole", 1f);
		ole.gameObject.AddComponent<OleIndicator>();
		Engine.Step();

		warning.Open(0.5f);
		Assert.True(warningMesh.enabled);
		colorizer.Set_R(0.5f);
		Assert.Equal(new Color(0.5f, 1f, 1f, 1f), colorizer.GetComponent<MeshRenderer>().material.color);
		// 0.5 × 255 = 127.5 shows as 127, not 128, so the channel value is cut rather than
		// rounded.
		Assert.Equal(" R: 127 G: 255 B: 255", colorizer.displayRGB.text);
		tile.FadeBetweenTwoTextures(textures[0], textures[1]);
		side.FadeBetweenTwoTextures(textures[2]);
		corner.AnimateTextureArray(textures);
		Assert.Same(textures[0], Mat(corner).mainTexture);
		// Starting a slide plays the smoke and the charge clip on the bull's model; placing it
		// back stops both.
		slider.onStartedMoving();
		Assert.True(smoke.isPlaying);
		Assert.Equal("charge", bull.animationComponent.playingClip);
		bool landed = false;
		king.LerpToMidAirPosition(0.5f, delegate { landed = true; });
		ole.GetComponent<OleIndicator>().PlayOle(new Vector3(1f, 2f, 3f));
		Assert.True(ole.isPlaying && ole.transform.position == new Vector3(1f, 2f, 3f));

		// The rocker swings between -10 and +10 in quarter seconds while its bull slides.
		float lo = 0f, hi = 0f;
		while (Time.time < 0.52f)
		{
			Engine.Step();
			lo = Mathf.Min(lo, Angle(rocker.transform.localEulerAngles.x));
			hi = Mathf.Max(hi, Angle(rocker.transform.localEulerAngles.x));
		}
		Assert.True(lo <= -8f && lo >= -10.01f && hi >= 8f && hi <= 10.01f, lo + " " + hi);
		// The warning opened for 0.5 s is hidden again by 0.52 s.
		Assert.False(warningMesh.enabled);
		// Half way through, the tile's blend is 0.5 with the second texture set, and at the end
		// the second texture is its main one.
		Assert.Equal(0.5f, Mat(tile).GetFloat("_Blend"), 1);
		Assert.Same(textures[1], Mat(tile).GetTexture("_Texture2"));
		// With a 0.2 s frame time the corner's three textures have reached the last by 0.52 s and
		// stay there.
		Assert.Same(textures[2], Mat(corner).mainTexture);
		// The callback has run once the king stands at the mid-air marker.
		Assert.True(landed && king.transform.position == king.midAirPosition.position);
		slider.onPlacedAtStartingPosition();
		// The angle the rocker had when its bull was placed back must hold to 1.05 s.
		float rest = rocker.transform.localEulerAngles.x;
		Assert.False(smoke.isPlaying || bull.animationComponent.isPlaying);
		king.LerpToLandedPosition(0.5f, null);

		RunTo(1.05f);
		Assert.Equal(rest, rocker.transform.localEulerAngles.x);
		Assert.Same(textures[1], Mat(tile).mainTexture);
		Assert.Same(textures[2], Mat(side).mainTexture);
		Assert.Same(textures[2], Mat(corner).mainTexture);
		Assert.Equal(king.landedPosition.position, king.transform.position);
		// Each texture array ends on its last entry.
		tile.AnimateTextureArray(textures);
		side.AnimateTextureArray(new[] { textures[2], textures[0] });
		RunTo(1.1f);
		Assert.Same(textures[2], Mat(tile).mainTexture);
		Assert.Same(textures[0], Mat(side).mainTexture);
		king.ForceToThronePosition();
		Assert.Equal(king.thronePosition.position, king.transform.position);
		Assert.Empty(World.Errors);
	}

	// Both cutscenes' cameras as the program loads them: sepia-toned, their scratches changing.
	[Fact]
	public void CutsceneCamerasLookAsAnOldFilm()
	{
		World.Restart();
		Random.seed = 6;
		Scenes.Register();
		foreach (string cutscene in new[] { "BullsCinematic", "MinoCinematic" })
		{
			Commands.Run("load " + cutscene);
			Camera camera = Camera.main;
			HashSet<Texture> seen = new HashSet<Texture>();
			for (int i = 0; i < 90; i++)
			{
				Engine.Step();
				// Over 90 frames the scratch texture must change at least once.
				seen.Add(camera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().scratchTexture);
			}
			Assert.True(seen.Count > 1);
			// The sepia material is a non-public instance property of ImageEffectBase, so it is
			// read through reflection to check its saturation of 0.6.
			object sepia = typeof(UnityStandardAssets.ImageEffects.ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(camera.GetComponent<ValraroSepiaTone>());
			Assert.Equal(0.6f, ((Material)sepia).GetFloat("_SatValue"));
		}
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void CinematicsPlayTheirStagesAndReloadWithR()
	{
		World.Restart();
		Scenes.Register();
		Commands.Run("load BullsCinematic");
		BullsCinematicManager bulls = Object.FindObjectOfType<BullsCinematicManager>();
		Transform cam = Camera.main.transform;
		Commands.Run("wait 1");
		// At 1 s the camera is at the sword marker and Valraro near his second mark.
		Near(bulls.cameraPosSword.position, cam.position);
		Near(bulls.valraroPosB.position, bulls.valraroObject.position, 0.1f);
		Commands.Run("wait 0.7");
		// By 1.7 s the sword is held in the hands and the first bull is still hidden.
		Assert.Same(bulls.handsObject.transform, bulls.swordObject.transform.parent);
		Near(bulls.swordObjectHeld.transform.position, bulls.swordObject.transform.position);
		Assert.False(bulls.bullInstances[0].activeSelf);
		Commands.Run("wait 1.1");
		// By 2.8 s the last bull shows, the hands are hidden and Valraro plays lookAtBulls.
		Assert.True(bulls.bullInstances[2].activeSelf && !bulls.handsObject.activeSelf);
		Assert.Equal("lookAtBulls", bulls.valraroAnim.playingClip);
		Commands.Run("wait 1");
		Near(bulls.valraroPosC.position, bulls.valraroObject.position);
		Near(bulls.cameraPosBull.position, cam.position);
		Assert.True(Quaternion.Angle(bulls.cameraPosBull.rotation, cam.rotation) < 0.1f);
		// R reloads the scene, so the manager is found again and its start state is back.
		Commands.Run("key R");
		bulls = Object.FindObjectOfType<BullsCinematicManager>();
		Assert.False(bulls.bullInstances[0].activeSelf);
		Near(bulls.valraroPosA.position, bulls.valraroObject.position, 0.1f);
		// Frames of uneven length: the first move still takes its second, so the camera is at the sword.
		for (int i = 0; Time.timeSinceLevelLoad < 1f; i++)
		{
			Engine.FrameTime = i % 2 == 0 ? 1f / 60f : 1f / 90f;
			Engine.Step();
		}
		// Frame time is set back to 1/60 s for the mino cinematic below.
		Engine.FrameTime = 1f / 60f;
		Near(bulls.cameraPosSword.position, Camera.main.transform.position);

		// The boss: camera to the throne; he stands, jumps watched by the camera, lands; impact, shake.
		Commands.Run("load MinoCinematic");
		MinoCinematicManager mino = Object.FindObjectOfType<MinoCinematicManager>();
		cam = Camera.main.transform;
		Commands.Run("wait 1");
		Near(mino.throneCamera.position, cam.position);
		Assert.Equal("stand", mino.minoKingAnimations.playingClip);
		Commands.Run("wait 1.5");
		Assert.Equal("jump", mino.minoKingAnimations.playingClip);
		Assert.InRange(mino.minoKingObject.position.y, 3.5f, 11.5f);
		// While the king jumps, the camera must face him to within 0.05.
		Near((mino.minoKingObject.position - cam.position).normalized, cam.forward, 0.05f);
		Assert.False(mino.impactParticle.isPlaying);
		Commands.Run("wait 1.5");
		Assert.True(mino.impactParticle.isPlaying);
		Near(mino.kingGroundTransform.position, mino.minoKingObject.position);
		// At 4 s the impact has played, the king is at the ground marker and the camera shakes at
		// the ground camera's height.
		Assert.True(cam.GetComponent<ObjectShaker>().shakeIntensity > 0f);
		Assert.Equal(mino.groundCamera.position.y, cam.position.y, 3);
		Commands.Run("key R");
		// After R the impact particle is stopped again and the camera is near the air camera.
		Assert.False(Object.FindObjectOfType<MinoCinematicManager>().impactParticle.isPlaying);
		Near(mino.airCamera.position, Camera.main.transform.position, 0.5f);
		Assert.Empty(World.Errors);
	}

	[Fact]
	public void GameSceneBubbleRoseBitSpotlightAndSmoke()
	{
		World.Restart();
		// A fixed seed makes the random positions and delays repeatable.
		Random.seed = 1;
		Scenes.Start();
		Commands.Run("click PlayButton");
		ScorePopper popper = Object.FindObjectOfType<ScorePopper>();
		popper.ShowScoreBubble(50);
		float y = popper.scoreShow.transform.position.y;
		RoseFiller filler = RoseCountManager._instance.roseHeads[0];
		RoseCountManager._instance.OnPickupRose();
		Light light = Add<Light>("Spotlight");
		SpotlightController spot = light.gameObject.AddComponent<SpotlightController>();
		spot.invulDuration = 1f;
		spot.minRadius = 10f;
		spot.gameObject.SetActive(true);
		spot.OnPowerupPickup();
		MinoKingFakeSmokeSpawner smoke = Add<MinoKingFakeSmokeSpawner>("Smoke");
		smoke.possiblePositions = new Transform[] { Marker(Vector3.one) };
		// The only possible position is (1, 1, 1), so each spawn puts the puff exactly there.
		Transform puff = (smoke.smokeInstance = new GameObject("Puff")).transform;
		smoke.minDelayBetweenSmoke = smoke.maxDelayBetweenSmoke = 0.2f;
		smoke.StartRandomSpawning();

		Engine.Run(0.5f);
		Assert.Equal("+50", popper.scoreShow.text);
		// After 0.5 s the bubble has risen 115 to 135 and is half faded.
		Assert.InRange(popper.scoreShow.transform.position.y - y, 115f, 135f);
		Assert.InRange(popper.scoreShow.color.a, 0.4f, 0.6f);
		Near((GameManager._instance.playerController.transform.position - spot.transform.position).normalized, spot.transform.forward);
		Assert.Equal(Vector3.one, puff.position);
		smoke.StopSpawningSmoke();
		// The spotlight pulses every 0.1 s from half its time, every 0.025 s from three quarters.
		int slow = Turns(light, 0.2f);
		Engine.Run(0.06f);
		Assert.True(Turns(light, 0.2f) > 2 * slow && slow > 0);
		// Moving the puff and finding it unmoved later proves spawning stopped.
		puff.position = Vector3.zero;
		Engine.Run(0.6f);
		Assert.Equal(Vector3.zero, puff.position);
		Assert.Equal(0f, popper.scoreShow.color.a, 3);
		// The rose bit flew to its filler and coloured a petal; five petals fill the rose and wrap.
		Assert.Equal(RoseCountManager._instance.milestoneColors[0], filler.roseParts[0].color);
		Assert.Equal(1, filler.count);
		for (int i = 0; i < 4; i++)
			filler.FillRose(Color.red);
		Assert.Equal(0, filler.count);
		Assert.Equal(Color.red, filler.roseParts[4].color);
		// The message lists all errors when the check fails.
		Assert.True(World.Errors.Count == 0, string.Join("\n", World.Errors));
	}
}
