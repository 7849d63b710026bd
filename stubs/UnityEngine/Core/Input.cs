// Plain stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine stand-in): input state the
// host sets. A key's down and up are seen for one frame each, computed when the frame starts.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	/// <summary>
	/// This struct holds only phase and position. Unity's Touch also has fingerId, deltaPosition,
	/// tapCount and more, and its properties can be set.
	/// </summary>
	public struct Touch
	{
		TouchPhase _phase;
		Vector2 _position;

		public Touch(TouchPhase phase, Vector2 position)
		{
			_phase = phase;
			_position = position;
		}

		public TouchPhase phase { get { return _phase; } }
		public Vector2 position { get { return _position; } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _set = new HashSet<KeyCode>();
		static HashSet<KeyCode> _now = new HashSet<KeyCode>();
		static HashSet<KeyCode> _previous = new HashSet<KeyCode>();
		static Vector3 _mousePosition;
		static Vector3 _acceleration;
		static Touch[] _touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return _now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _now.Contains(key) && !_previous.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !_now.Contains(key) && _previous.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return _mousePosition; } }
		/// <summary>
		/// The value stays at whatever SetAcceleration last gave, or zero after Reset. Unity reads
		/// the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return _acceleration; } }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

		// Host-facing setters.
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				_set.Add(key);
			else
				_set.Remove(key);
		}

		public static void SetMouseButton(int button, bool held)
		{
			SetKey(KeyCode.Mouse0 + button, held);
		}

		public static void SetMousePosition(Vector3 p)
		{
			_mousePosition = p;
		}

		public static void SetTouches(params Touch[] touches)
		{
			_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		public static void SetAcceleration(Vector3 a)
		{
			_acceleration = a;
		}

		internal static void BeginFrame()
		{
			_previous = _now;
			_now = new HashSet<KeyCode>(_set);
		}

		internal static void Reset()
		{
			_set.Clear();
			_now = new HashSet<KeyCode>();
			_previous = new HashSet<KeyCode>();
			_mousePosition = Vector3.zero;
			_acceleration = Vector3.zero;
			_touches = new Touch[0];
		}
	}
}
