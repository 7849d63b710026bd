// Plain stand-in for UnityEngine.Component and Behaviour (Unity engine stand-in): a part of a GameObject, and
// a part that can be enabled and disabled.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform
		{
			get { return (object)_gameObject == null ? null : _gameObject._transform; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public override string name
		{
			get { return (object)_gameObject == null ? base.name : _gameObject.name; }
			set
			{
				if ((object)_gameObject == null)
					base.name = value;
				else
					_gameObject.name = value;
			}
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged()
		{
		}
	}
}
