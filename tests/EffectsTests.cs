using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Effects, cameras and UI animators, each built as a small object setup and checked after a given time.
public class EffectsTests
{
	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static Transform Marker(Vector3 position, Vector3 euler)
	{
		Transform t = new GameObject("Marker").transform;
		t.position = position;
		t.eulerAngles = euler;
		return t;
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " got " + actual);
	}

	static float Angle(float z)
	{
		return MathfExtensions.GetMinimumAngle(z);
	}

	// The largest offset of t from rest over n shakes of the camera shaker (0.05 s each).
	static float MaxShake(Transform t, Vector3 rest, int n)
	{
		float max = 0f;
		for (int i = 0; i < n; i++)
		{
			Engine.Run(0.05f);
			Vector3 d = t.position - rest;
			max = Mathf.Max(max, Mathf.Max(Mathf.Abs(d.x), Mathf.Max(Mathf.Abs(d.y), Mathf.Abs(d.z))));
		}
		return max;
	}

	[Fact]
	public void CamerasZoomFollowShakeAndFit()
	{
		World.Restart();
		Random.seed = 3;
		Transform over = Marker(new Vector3(0f, 10f, 0f), new Vector3(90f, 0f, 0f));
		Transform mino = Marker(new Vector3(0f, 4f, 6f), new Vector3(30f, 0f, 0f));
		Transform jump = Marker(new Vector3(0f, 2f, 6f), Vector3.zero);
		Transform body = Marker(new Vector3(0f, 1f, 12f), Vector3.zero);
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
		Camera fitted = Add<CameraAspectResizer>("Fitted").GetComponent<Camera>();
		Camera ui = Add<Camera>("UICamera");
		ui.transform.position = new Vector3(0f, 0f, -10f);
		Camera objects = Add<Camera>("ObjectCamera");
		objects.transform.position = new Vector3(100f, 0f, -10f);
		objects.orthographicSize = 10f;
		MatchWorldToUI match = Add<MatchWorldToUI>("Matched");
		match.uiCamera = ui;
		match.objectCamera = objects;
		match.target = new GameObject("Target");
		match.target.transform.position = new Vector3(1f, 2f, 0f);
		match.transform.position = new Vector3(100f, 0f, 5f);
		Engine.Step();

		// 1080x1920 at base 4:3: height 0.75, raised 0.125; the matched object sits on the target's screen point at its own depth.
		Assert.Equal(0.75f, fitted.rect.height, 4);
		Assert.Equal(0.125f, fitted.rect.y, 4);
		Near(new Vector3(102f, 4f, 5f), match.transform.position, 0.001f);

		// The shaker jitters within half its intensity; raised it goes further; lowered it stops at the initial intensity.
		float small = MaxShake(t, over.position, 10);
		Assert.InRange(small, 1E-5f, 0.005f);
		cs.IncreaseIntensity();
		Assert.InRange(MaxShake(t, over.position, 10), 0.05f, 0.505f);
		cs.DecreaseIntensity();
		cs.DecreaseIntensity();
		Assert.InRange(MaxShake(t, over.position, 10), 1E-5f, 0.005f);

		// Overworld and jump modes are refused from the overworld; the zoom runs over lerpLength, shaking paused.
		cm.LerpToOverworldMode();
		cm.LerpToMinoJumpMode();
		Assert.False(cm.isTransitioning);
		cm.LerpToZoomintoMino();
		Assert.True(cm.isTransitioning);
		Assert.Equal(CameraManager.CameraMode.MinoZoom, cm.cameraMode);
		Engine.Run(0.5f);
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
		Assert.Equal(CameraManager.CameraMode.MinoJumpFollow, cm.cameraMode);
		Near(jump.position, t.position, 0.01f);
		body.position = new Vector3(4f, 1f, 12f);
		Engine.Step();
		Near((body.position - t.position).normalized, t.forward, 0.01f);

		cm.LerpToOverworldMode();
		Engine.Run(1.05f);
		Assert.Equal(CameraManager.CameraMode.Overworld, cm.cameraMode);
		Near(over.position, t.position, 0.01f);
		Assert.True(Quaternion.Angle(over.rotation, t.rotation) < 0.1f);

		// The object shaker moves sideways only, decaying by 0.9 a frame, and is still after 14 frames.
		cs.StopShaking();
		Vector3 rest = t.position;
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
		UIDropAndSwing drop = Add<UIDropAndSwing>("Drop", canvas);
		drop.transform.localPosition = new Vector3(0f, 50f, 0f);
		drop.startPosition = new Vector3(0f, 500f, 0f);
		drop.startAngle = 20f;
		LayoutElement layout = Add<LayoutElement>("Scaler", canvas);
		layout.minWidth = 200f;
		UILayoutScaler scaler = layout.gameObject.AddComponent<UILayoutScaler>();
		scaler.animateOnStart = false;
		AnimatedNumberDisplay number = Add<AnimatedNumberDisplay>("Number", canvas);
		number.actualValue = 100;
		seq.entryAnimators = new List<UIAnimator> { popper, drop, scaler, number };
		seq.exitAnimators = new List<UIAnimator> { popper };
		// A popper that reports completion half way through its entrance, once only.
		UIPopper early = Add<UIPopper>("Early", canvas);
		early.startNextAnimationPercentage = 0.5f;
		int done = 0, earlyDone = 0;
		seq.EventOnCompleteAnimation += delegate { done++; };
		early.EventOnCompleteAnimation += delegate { earlyDone++; };

		Engine.Run(0.25f);
		Assert.Equal(0, earlyDone);
		Assert.Equal(Vector3.zero, popper.transform.localScale);
		Near(new Vector3(0f, 500f, 0f), drop.transform.localPosition);
		Assert.Equal(20f, Angle(drop.transform.eulerAngles.z), 3);
		Assert.Equal(0f, layout.minWidth);
		// The sequence starts after its 0.25 s delay: the popper grows for 0.5 s.
		Engine.Run(0.25f);
		Assert.Equal(1, earlyDone);
		Near(Vector3.one * 0.5f, popper.transform.localScale, 0.04f);
		Near(new Vector3(0f, 500f, 0f), drop.transform.localPosition);
		Engine.Run(0.5f);
		Near(Vector3.one, popper.transform.localScale);
		Assert.InRange(drop.transform.localPosition.y, 100f, 450f);
		early.ExitAnimation();
		Engine.Run(0.5f);
		Near(new Vector3(0f, 50f, 0f), drop.transform.localPosition);
		Assert.Equal(20f, Angle(drop.transform.eulerAngles.z), 3);
		Near(Vector3.one * 0.5f, scaler.transform.localScale, 0.04f);
		Assert.InRange(layout.minWidth, 90f, 110f);
		Assert.Equal(Vector3.zero, early.transform.localScale);
		Engine.Run(0.75f);
		Assert.Equal(200f, layout.minWidth, 3);
		Assert.InRange(int.Parse(number.GetComponent<Text>().text), 45, 55);
		Assert.Equal(0, done);
		Engine.Run(0.55f);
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
		Assert.Empty(World.Errors);
	}
}
