// Plain stand-in for the LeanTween tweening library (LeanTween, LTDescr, LeanTweenType): tweens advanced
// once per frame by the engine stand-in's frame loop (LeanTween.Tick) in scaled game time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only ten easing types are declared here, while LeanTween's own enum has many more, such as
/// easeOutQuad, easeInCubic and punch.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeInQuad,
	easeInOutQuad,
	easeInOutQuart,
	easeOutBack,
	easeOutCubic,
	easeOutElastic,
	easeInOutElastic,
	easeOutExpo,
	easeOutQuint
}

public class LTDescr
{
	internal GameObject _gameObject;
	internal bool _hasObject;
	internal bool _removed;
	internal bool _paused;
	// Reads the start value when the tween starts; applies an eased ratio and gives the value for onUpdate.
	internal Action _begin;
	internal Func<float, float> _apply;
	private int _id;
	private float _time;
	private float _delay;
	private float _passed;
	private bool _started;
	private int _loopCount;
	private bool _pingPong;
	private bool _backwards;
	private LeanTweenType _ease = LeanTweenType.linear;
	private AnimationCurve _curve;
	private Action _onComplete;
	private Action<float> _onUpdate;

	internal LTDescr(int id, GameObject gameObject, bool hasObject, float time)
	{
		_id = id;
		_gameObject = gameObject;
		_hasObject = hasObject;
		_time = time;
	}

	public int id { get { return _id; } }

	public LTDescr setDelay(float delay) { _delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { _ease = easeType; _curve = null; return this; }
	public LTDescr setEase(AnimationCurve easeCurve) { _curve = easeCurve; return this; }
	// Number of passes; below zero loops forever.
	public LTDescr setLoopCount(int loopCount) { _loopCount = loopCount; return this; }
	public LTDescr setRepeat(int repeat) { _loopCount = repeat; return this; }

	// Back and forth; forever unless a loop count is set.
	public LTDescr setLoopPingPong()
	{
		_pingPong = true;
		if (_loopCount == 0)
			_loopCount = -1;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { _onUpdate = onUpdate; return this; }

	// One frame; true when the tween has finished and its onComplete should run.
	internal bool Advance(float deltaTime)
	{
		if (_delay > 0f)
		{
			_delay -= deltaTime;
			if (_delay > 0f)
				return false;
			deltaTime = -_delay;
			_delay = 0f;
		}
		if (!_started)
		{
			_started = true;
			if (_begin != null)
				_begin();
		}
		_passed += deltaTime;
		float ratio = _time > 0f ? Math.Min(1f, _passed / _time) : 1f;
		float eased = Ease(_backwards ? 1f - ratio : ratio);
		float value = _apply != null ? _apply(eased) : eased;
		if (_onUpdate != null)
			_onUpdate(value);
		if (ratio < 1f || _removed)
			return false;
		if (_loopCount == 0 || _loopCount == 1)
			return true;
		if (_loopCount > 1)
			_loopCount--;
		if (_pingPong)
			_backwards = !_backwards;
		_passed = Math.Max(0f, _passed - _time);
		return false;
	}

	internal void Complete() { if (_onComplete != null) _onComplete(); }

	private float Ease(float t)
	{
		if (_curve != null)
			return _curve.Evaluate(t);
		switch (_ease)
		{
			case LeanTweenType.easeInQuad:
				return t * t;
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - Pow(-2f * t + 2f, 2f) / 2f;
			case LeanTweenType.easeInOutQuart:
				return t < 0.5f ? 8f * Pow(t, 4f) : 1f - Pow(-2f * t + 2f, 4f) / 2f;
			case LeanTweenType.easeOutBack:
				return 1f + 2.70158f * Pow(t - 1f, 3f) + 1.70158f * Pow(t - 1f, 2f);
			case LeanTweenType.easeOutCubic:
				return 1f - Pow(1f - t, 3f);
			case LeanTweenType.easeOutElastic:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				return Pow(2f, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * (2.0 * Math.PI / 3.0)) + 1f;
			case LeanTweenType.easeInOutElastic:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				float s = (float)Math.Sin((20f * t - 11.125f) * (2.0 * Math.PI / 4.5));
				return t < 0.5f ? -(Pow(2f, 20f * t - 10f) * s) / 2f : Pow(2f, -20f * t + 10f) * s / 2f + 1f;
			case LeanTweenType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
			case LeanTweenType.easeOutQuint:
				return 1f - Pow(1f - t, 5f);
			default:
				return t;
		}
	}

	private static float Pow(float x, float y) { return (float)Math.Pow(x, y); }
}

public class LeanTween : MonoBehaviour
{
	/// <summary>
	/// This list grows without limit, while LeanTween itself keeps a fixed pool of tween slots: 400
	/// unless it is initialised with another size.
	/// </summary>
	private static List<LTDescr> _tweens = new List<LTDescr>();
	private static int _lastId;

	// Called by the engine stand-in's frame loop once per frame, with the scaled frame time.
	internal static void Tick(float deltaTime)
	{
		// Callbacks may start or cancel tweens, so walk a copy.
		LTDescr[] current = _tweens.ToArray();
		foreach (LTDescr d in current)
		{
			if (d._removed || d._paused)
				continue;
			if (d._hasObject && d._gameObject == null)
			{
				Remove(d);
				continue;
			}
			if (d.Advance(deltaTime) && !d._removed)
			{
				Remove(d);
				d.Complete();
			}
		}
	}

	internal static void ResetAll()
	{
		foreach (LTDescr d in _tweens)
			d._removed = true;
		_tweens.Clear();
	}

	private static void Remove(LTDescr d) { d._removed = true; _tweens.Remove(d); }

	private static LTDescr Add(GameObject gameObject, bool hasObject, float time)
	{
		LTDescr d = new LTDescr(++_lastId, gameObject, hasObject, time);
		_tweens.Add(d);
		return d;
	}

	// A tween of a Vector3 read by get when it starts and written by set each frame (eases may overshoot).
	private static LTDescr Vector(GameObject gameObject, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to, bool angles)
	{
		LTDescr d = Add(gameObject, true, time);
		Vector3 from = Vector3.zero;
		Vector3 target = to;
		d._begin = delegate
		{
			from = get();
			if (angles)
				target = new Vector3(ClosestAngle(from.x, to.x), ClosestAngle(from.y, to.y), ClosestAngle(from.z, to.z));
		};
		d._apply = delegate(float r)
		{
			set(from + (target - from) * r);
			return r;
		};
		return d;
	}

	private static LTDescr Single(GameObject gameObject, float time, Func<float> get, Action<float> set, float to, bool angle)
	{
		LTDescr d = Add(gameObject, true, time);
		float from = 0f;
		float target = to;
		d._begin = delegate
		{
			from = get();
			if (angle)
				target = ClosestAngle(from, to);
		};
		d._apply = delegate(float r)
		{
			float v = from + (target - from) * r;
			set(v);
			return v;
		};
		return d;
	}

	// The angle equal to `to` (mod 360) that is nearest to `from`.
	private static float ClosestAngle(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f)
			delta -= 360f;
		else if (delta < -180f)
			delta += 360f;
		return from + delta;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Vector(gameObject, time, delegate { return gameObject.transform.position; }, delegate(Vector3 v) { gameObject.transform.position = v; }, to, false);
	}

	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		return Vector(rectTrans.gameObject, time, delegate { return rectTrans.anchoredPosition3D; }, delegate(Vector3 v) { rectTrans.anchoredPosition3D = v; }, to, false);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Vector(gameObject, time, delegate { return gameObject.transform.localPosition; }, delegate(Vector3 v) { gameObject.transform.localPosition = v; }, to, false);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return Single(gameObject, time, delegate { return gameObject.transform.position.x; }, delegate(float v)
		{
			Vector3 p = gameObject.transform.position;
			gameObject.transform.position = new Vector3(v, p.y, p.z);
		}, to, false);
	}

	public static LTDescr moveZ(GameObject gameObject, float to, float time)
	{
		return Single(gameObject, time, delegate { return gameObject.transform.position.z; }, delegate(float v)
		{
			Vector3 p = gameObject.transform.position;
			gameObject.transform.position = new Vector3(p.x, p.y, v);
		}, to, false);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Vector(gameObject, time, delegate { return gameObject.transform.localScale; }, delegate(Vector3 v) { gameObject.transform.localScale = v; }, to, false);
	}

	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Vector(gameObject, time, delegate { return gameObject.transform.localEulerAngles; }, delegate(Vector3 v) { gameObject.transform.localEulerAngles = v; }, to, true);
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		return Single(gameObject, time, delegate { return gameObject.transform.localEulerAngles.z; }, delegate(float v)
		{
			Vector3 e = gameObject.transform.localEulerAngles;
			gameObject.transform.localEulerAngles = new Vector3(e.x, e.y, v);
		}, to, true);
	}

	// Turns by `add` degrees in all around the local axis.
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(gameObject, true, time);
		Quaternion start = Quaternion.identity;
		d._begin = delegate { start = gameObject.transform.localRotation; };
		d._apply = delegate(float r)
		{
			gameObject.transform.localRotation = start * Quaternion.AngleAxis(add * r, axis);
			return r;
		};
		return d;
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		LTDescr d = Add(gameObject, true, time);
		d._apply = delegate(float r) { return from + (to - from) * r; };
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(null, false, delayTime).setOnComplete(callback);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(gameObject, true, delayTime).setOnComplete(callback);
	}

	// Cancelled tweens are dropped without running their callbacks.
	public static void cancel(GameObject gameObject)
	{
		if ((object)gameObject == null)
			return;
		foreach (LTDescr d in _tweens.ToArray())
			if (ReferenceEquals(d._gameObject, gameObject))
				Remove(d);
	}

	public static void cancel(GameObject gameObject, int uniqueId)
	{
		foreach (LTDescr d in _tweens.ToArray())
			if (d.id == uniqueId && ReferenceEquals(d._gameObject, gameObject))
				Remove(d);
	}

	public static void pause(GameObject gameObject) { SetPaused(gameObject, true); }
	public static void resume(GameObject gameObject) { SetPaused(gameObject, false); }

	private static void SetPaused(GameObject gameObject, bool paused)
	{
		if ((object)gameObject == null)
			return;
		foreach (LTDescr d in _tweens)
			if (ReferenceEquals(d._gameObject, gameObject))
				d._paused = paused;
	}
}
