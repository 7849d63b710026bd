// Plain stand-in for UnityEngine.GameObject (Unity engine stand-in): components (AddComponent honours
// [RequireComponent]), active state, tag, layer and the Find functions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _keep;
		internal bool _prefab;
		string _tag = "Untagged";
		int _layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag that is not defined in its tag list
		/// is set.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public int layer { get { return _layer; } set { _layer = value; } }
		public bool activeSelf { get { return _activeSelf; } }

		// A prefab asset is never active in the hierarchy.
		public bool activeInHierarchy
		{
			get { return !_destroyed && ActiveChain() && !InPrefab(); }
		}

		internal bool ActiveChain()
		{
			for (Transform t = _transform; (object)t != null; t = t._parent)
			{
				if (!t._gameObject._activeSelf)
					return false;
			}
			return true;
		}

		internal bool InPrefab()
		{
			for (Transform t = _transform; (object)t != null; t = t._parent)
			{
				if (t._gameObject._prefab)
					return true;
			}
			return false;
		}

		internal GameObject Root()
		{
			Transform t = _transform;
			while ((object)t._parent != null)
				t = t._parent;
			return t._gameObject;
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
					ReplaceTransform();
				return _transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req._type != null && !req._type.IsAbstract && !req._type.IsAssignableFrom(componentType) && IsNull(GetComponent(req._type)))
					AddComponent(req._type);
			}
			Component c = CreateComponent(componentType);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				b.Sync();
			return c;
		}

		internal Component CreateComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.RegisterComponent(c);
			return c;
		}

		// A RectTransform takes the Transform's place, keeping parent, children and local values.
		internal void ReplaceTransform()
		{
			Transform old = _transform;
			RectTransform rt = new RectTransform();
			rt._gameObject = this;
			rt._localPosition = old._localPosition;
			rt._localRotation = old._localRotation;
			rt._localScale = old._localScale;
			rt._parent = old._parent;
			if ((object)old._parent != null)
				old._parent._children[old._parent._children.IndexOf(old)] = rt;
			rt._children.AddRange(old._children);
			foreach (Transform child in rt._children)
				child._parent = rt;
			old._children.Clear();
			old._parent = null;
			old._destroyed = true;
			_components[0] = rt;
			_transform = rt;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		// Like Unity, the children searches only look at active objects.
		public T GetComponentInChildren<T>()
		{
			return ActiveChain() ? FirstInTree<T>(this) : default(T);
		}

		static T FirstInTree<T>(GameObject go)
		{
			T c = go.GetComponent<T>();
			if (c != null)
				return c;
			foreach (Transform child in go._transform._children)
			{
				if (!child._gameObject._activeSelf)
					continue;
				c = FirstInTree<T>(child._gameObject);
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			if (ActiveChain())
				AllInTree(this, list);
			return list.ToArray();
		}

		static void AllInTree<T>(GameObject go, List<T> list)
		{
			foreach (Component c in go._components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			foreach (Transform child in go._transform._children)
			{
				if (child._gameObject._activeSelf)
					AllInTree(child._gameObject, list);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; (object)t != null; t = t._parent)
			{
				if (!t._gameObject.ActiveChain())
					continue;
				T c = t._gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// Only the whole name is compared. Unity also accepts a path with slashes, such as a
			// parent name followed by a child name, and searches down that path.
			foreach (GameObject go in Engine._objects)
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub. Unity throws for a tag that is
			// not defined.
			foreach (GameObject go in Engine._objects)
			{
				if (go._tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// A tag that is not defined gives an empty array in this stub. Unity throws for a tag
			// that is not defined.
			foreach (GameObject go in Engine._objects)
			{
				if (go._tag == tag && go.activeInHierarchy)
					list.Add(go);
			}
			return list.ToArray();
		}
	}
}
