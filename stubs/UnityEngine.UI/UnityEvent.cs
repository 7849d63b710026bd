// Plain stand-in for UnityEngine.Events.UnityEvent, UnityEvent<T0>, UnityAction and UnityAction<T0> (Unity engine
// stand-in): a list of listeners that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			_listeners.Remove(call);
		}

		// Instantiate copies the listeners as Unity copies a prefab's persistent ones: a listener on an object of
		// the copied hierarchy calls that object's copy.
		internal UnityEvent CopyFor(System.Func<object, object> remap)
		{
			UnityEvent copy = (UnityEvent)System.Activator.CreateInstance(GetType());
			foreach (UnityAction call in _listeners)
			{
				object target = remap(call.Target);
				copy._listeners.Add(target == call.Target ? call : (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
			}
			return copy;
		}

		public void Invoke()
		{
			UnityAction[] calls = _listeners.ToArray();
			for (int i = 0; i < calls.Length; i++)
				calls[i]();
		}
	}

	public abstract class UnityEvent<T0>
	{
		private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			_listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			_listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			UnityAction<T0>[] calls = _listeners.ToArray();
			for (int i = 0; i < calls.Length; i++)
				calls[i](arg0);
		}
	}
}
