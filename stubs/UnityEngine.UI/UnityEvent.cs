// Plain stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity engine stand-in): a list of listeners
// that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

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

		public void Invoke()
		{
			UnityAction[] calls = _listeners.ToArray();
			for (int i = 0; i < calls.Length; i++)
				calls[i]();
		}
	}
}
