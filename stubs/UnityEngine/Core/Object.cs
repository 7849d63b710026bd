// Plain stand-in for UnityEngine.Object (Unity engine stand-in): names, destroyed objects equal null,
// Instantiate (clones a whole hierarchy with its field values), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal int _id;
		internal bool _destroyed;
		string _name;

		public Object()
		{
			_id = ++_nextId;
		}

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override string ToString()
		{
			return _destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy._id = ++_nextId;
			copy._destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, true, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		// Keeps the object's root (with all its children) across scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (!IsNull(c))
				go = c.gameObject;
			if (!IsNull(go))
				go.Root()._keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine._objects)
			{
				if (go._destroyed || !go.activeInHierarchy)
					continue;
				// Only components can match here, so FindObjectOfType<GameObject>() always returns
				// null in this stub. Unity returns an active GameObject.
				T c = go.GetComponent<T>();
				if (!IsNull(c))
					return c;
			}
			return null;
		}
	}

	// Instantiate's copying: new components of the same types, then serialized field values, with references
	// into the original hierarchy pointed at the clones.
	internal static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();
		static readonly object Skip = new object();

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				// Every field is copied, serialized or not, and any arrays, lists or other objects
				// the fields point to are shared with the original. Unity's Instantiate copies
				// only serialized data, into new collections.
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = go != null ? go : comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> order = new List<Component>();
			GameObject clone = CloneTree(root, null, map, order);
			clone.name = root.name + "(Clone)";
			Transform t = clone.transform;
			t._localPosition = place ? position : root.transform.position;
			t._localRotation = place ? rotation : root.transform.rotation;
			foreach (Component c in order)
				CopyFields(c, (Component)map[c], map);
			foreach (Component c in order)
			{
				MonoBehaviour b = map[c] as MonoBehaviour;
				if (b != null)
					b.Sync();
			}
			return comp != null ? map[comp] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> order)
		{
			GameObject dst = new GameObject(src.name);
			dst._activeSelf = src._activeSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			Transform st = src.transform;
			RectTransform srt = st as RectTransform;
			if (srt != null)
			{
				dst.ReplaceTransform();
				((RectTransform)dst.transform)._sizeDelta = srt._sizeDelta;
				((RectTransform)dst.transform)._pivot = srt._pivot;
			}
			Transform dt = dst.transform;
			map[st] = dt;
			dt._localPosition = st._localPosition;
			dt._localRotation = st._localRotation;
			dt._localScale = st._localScale;
			if (parent != null)
			{
				dt._parent = parent;
				parent._children.Add(dt);
			}
			for (int i = 1; i < src._components.Count; i++)
			{
				Component c = src._components[i];
				map[c] = dst.CreateComponent(c.GetType());
				order.Add(c);
			}
			foreach (Transform child in st._children.ToArray())
				CloneTree(child.gameObject, dt, map, order);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null)
				((Behaviour)dst)._enabled = sb._enabled;
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				bool stub = f.DeclaringType.Assembly == typeof(Object).Assembly;
				object v = CopyValue(f.GetValue(src), map, stub);
				if (!ReferenceEquals(v, Skip))
					f.SetValue(dst, v);
			}
		}

		// Game classes: public (or [SerializeField]) fields, as Unity serializes them. Stand-in classes: all their
		// fields, since their state stands for what Unity serializes for engine components.
		static List<FieldInfo> FieldsOf(Type type)
		{
			List<FieldInfo> list;
			if (_fields.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type x = type; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
			{
				bool stub = x.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in x.GetFields(flags))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!stub && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || HasSerializeField(f))))
						continue;
					list.Add(f);
				}
			}
			_fields[type] = list;
			return list;
		}

		static bool HasSerializeField(FieldInfo f)
		{
			foreach (object a in f.GetCustomAttributes(false))
			{
				if (a.GetType().Name == "SerializeField")
					return true;
			}
			return false;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool stub)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Object)
				return Remap(v, map);
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < n.Length; i++)
						n.SetValue(Remap(n.GetValue(i), map), i);
				}
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					n.Add(Remap(e, map));
				return n;
			}
			IDictionary d = v as IDictionary;
			if (stub && d != null)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d)
					n[e.Key] = Remap(e.Value, map);
				return n;
			}
			UnityEngine.Events.UnityEvent unityEvent = v as UnityEngine.Events.UnityEvent;
			if (unityEvent != null)
				return unityEvent.CopyFor(delegate(object o) { return Remap(o, map); });
			// Other collections are not serialized by Unity; other objects of stand-in classes stay as made.
			if (stub || v is IEnumerable)
				return Skip;
			// Plain objects of game classes are shared with the original, and so are such objects
			// held in arrays and lists. Unity copies [Serializable] class fields by value into new
			// instances.
			return v;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object m;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out m))
				return m;
			return v;
		}
	}
}
