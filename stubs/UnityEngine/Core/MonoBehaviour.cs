// Plain stand-in for UnityEngine.MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds (Unity engine
// stand-in): the script base class with message state, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _live;
		internal bool _started;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
		Messages _messages;

		internal Messages Msgs
		{
			get
			{
				if (_messages == null)
					_messages = Messages.For(GetType());
				return _messages;
			}
		}

		internal override void EnabledChanged()
		{
			Sync();
		}

		// Brings the message state in line with the object: Awake the first time it is active, then OnEnable or
		// OnDisable when "active and enabled" changes. An inactive object's coroutines stop.
		internal void Sync()
		{
			if (_destroyed || (object)_gameObject == null || Engine._deferDepth > 0)
				return;
			bool active = _gameObject.activeInHierarchy;
			if (active && !_awoken)
			{
				_awoken = true;
				Engine.Send(this, Msgs.Awake, null);
				if (_destroyed)
					return;
				active = _gameObject.activeInHierarchy;
			}
			bool live = active && _enabled;
			if (live && !_live)
			{
				_live = true;
				Engine.Send(this, Msgs.OnEnable, null);
			}
			else if (!live && _live)
			{
				_live = false;
				Engine.Send(this, Msgs.OnDisable, null);
			}
			if (!_gameObject.activeInHierarchy)
				StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Msgs.Named(methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartRoutine((IEnumerator)Engine.Send(this, m, null), methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if ((object)_gameObject == null || !_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			_coroutines.Add(c);
			Engine._coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._routine == routine)
					c.Stop();
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine._owner == this)
				routine.Stop();
		}

		// As in Unity, only stops coroutines started by name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._methodName == methodName)
					c.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
				c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			MethodInfo m = Msgs.Named(methodName);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Engine._invokes.Add(new Invocation(this, methodName, m, Time._time + time));
		}

		public void CancelInvoke()
		{
			CancelInvoke(null);
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Invocation inv in Engine._invokes)
			{
				if (inv._owner == this && (methodName == null || inv._name == methodName))
					inv._cancelled = true;
			}
			Engine._invokes.RemoveAll(delegate(Invocation inv) { return inv._cancelled; });
		}
	}

	internal sealed class Invocation
	{
		internal readonly MonoBehaviour _owner;
		internal readonly string _name;
		internal readonly MethodInfo _method;
		internal readonly double _due;
		internal bool _cancelled;

		internal Invocation(MonoBehaviour owner, string name, MethodInfo method, double due)
		{
			_owner = owner;
			_name = name;
			_method = method;
			_due = due;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal readonly string _methodName;
		internal bool _done;
		internal int _resumeFrame;
		internal double _waitUntil;
		internal Coroutine _waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner;
			_routine = routine;
			_methodName = methodName;
		}

		internal void Stop()
		{
			if (_done)
				return;
			_done = true;
			_owner._coroutines.Remove(this);
		}
	}
}
