// Plain stand-in for the Unity player loop (Unity engine stand-in): Engine runs frames and loads scenes that
// the host builds in code; Time is its clock; Messages finds the script messages Unity calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Scene
		{
			internal string _name;
			internal int _index;
			internal Action _build;
		}

		static float _frameTime = 1f / 60f;
		static readonly List<Scene> _scenes = new List<Scene>();
		static Scene _pendingLoad;
		static readonly List<Object> _destroyQueue = new List<Object>();
		static bool _anyDestroyed;
		internal static int _frame;
		internal static int _deferDepth;
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> _colliders = new List<Collider>();
		internal static readonly List<Rigidbody> _bodies = new List<Rigidbody>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> _invokes = new List<Invocation>();

		// Real seconds per frame.
		public static float FrameTime
		{
			get { return _frameTime; }
			set { _frameTime = value; }
		}

		// Every live object that is not a prefab, active or not.
		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in _objects)
				{
					if (!go._destroyed && !go.InPrefab())
						list.Add(go);
				}
				return list;
			}
		}

		// The first live object of that name, active or not (prefabs are not searched).
		public static GameObject Find(string name)
		{
			foreach (GameObject go in _objects)
			{
				if (!go._destroyed && go.name == name && !go.InPrefab())
					return go;
			}
			return null;
		}

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			_scenes.RemoveAll(delegate(Scene s) { return s._name == name || s._index == buildIndex; });
			Scene scene = new Scene();
			scene._name = name;
			scene._index = buildIndex;
			scene._build = build;
			_scenes.Add(scene);
		}

		public static void ClearScenes()
		{
			_scenes.Clear();
			_pendingLoad = null;
		}

		public static void LoadScene(string name)
		{
			Scene s = FindScene(name, -1);
			if (s == null)
				throw new ArgumentException("No scene registered with name " + name);
			LoadNow(s);
		}

		public static void LoadScene(int buildIndex)
		{
			Scene s = FindScene(null, buildIndex);
			if (s == null)
				throw new ArgumentException("No scene registered with build index " + buildIndex);
			LoadNow(s);
		}

		static Scene FindScene(string name, int index)
		{
			foreach (Scene s in _scenes)
			{
				if (s._name == name || s._index == index)
					return s;
			}
			return null;
		}

		// Game code's load request: happens at the end of the current frame.
		internal static void RequestLoad(string name)
		{
			Scene s = FindScene(name, -1);
			if (s == null)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else
				_pendingLoad = s;
		}

		static void LoadNow(Scene s)
		{
			_pendingLoad = null;
			ProcessDestroys();
			foreach (GameObject go in _objects.ToArray())
			{
				if (!go._destroyed && (object)go._transform._parent == null && !go._keep)
					DestroyNow(go, true);
			}
			Purge();
			Time._sinceLoad = 0;
			Application._loadedLevel = s._index;
			Application._loadedLevelName = s._name;
			Build(s._build);
			object[] args = new object[] { s._index };
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (!b._destroyed && b._awoken && b._gameObject.activeInHierarchy)
					Send(b, b.Msgs.OnLevelWasLoaded, args);
			}
		}

		// Runs build with Awake/OnEnable held back; then sends them, in creation order, as after a scene load.
		public static void Build(Action build)
		{
			_deferDepth++;
			try
			{
				build();
			}
			finally
			{
				_deferDepth--;
			}
			if (_deferDepth == 0)
			{
				foreach (MonoBehaviour b in _behaviours.ToArray())
					b.Sync();
			}
		}

		// A prefab asset: no messages, never active in the hierarchy, invisible to searches and physics.
		public static void MakePrefab(GameObject go)
		{
			go._prefab = true;
			SyncTree(go);
		}

		public static void Step()
		{
			_frame++;
			Time.BeginFrame(_frameTime);
			Input.BeginFrame();
			MonoBehaviour[] bs = _behaviours.ToArray();
			foreach (MonoBehaviour b in bs)
			{
				if (b._live && !b._started && !b._destroyed)
				{
					b._started = true;
					IEnumerator routine = Send(b, b.Msgs.Start, null) as IEnumerator;
					if (routine != null)
						b.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour b in bs)
			{
				if (b._live && b._started && !b._destroyed)
					Send(b, b.Msgs.Update, null);
			}
			RunCoroutines();
			RunInvokes();
			try
			{
				global::LeanTween.Tick(Time.deltaTime);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			foreach (MonoBehaviour b in bs)
			{
				if (b._live && b._started && !b._destroyed)
					Send(b, b.Msgs.LateUpdate, null);
			}
			Render();
			// Physics is advanced here once, after rendering, by the frame's scaled deltaTime; in
			// Unity physics runs before Update on its fixed timestep.
			PhysicsWorld.Step(Time.deltaTime);
			// Queued destroys are carried out after Render here; Unity carries them out after the
			// Update loop but before rendering.
			ProcessDestroys();
			if (_pendingLoad != null)
				LoadNow(_pendingLoad);
		}

		// The frame is "rendered": scripts on an enabled camera get OnRenderImage (nothing is drawn).
		static void Render()
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				Camera cam = b.Msgs.OnRenderImage == null || !b._live ? null : b.GetComponent<Camera>();
				// Both textures passed are null in this stub; Unity hands OnRenderImage the
				// frame's source and destination RenderTextures.
				if (cam != null && cam.enabled)
					Send(b, b.Msgs.OnRenderImage, new object[] { null, null });
			}
		}

		// Runs ceil(seconds / FrameTime) frames of real time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / _frameTime - 1E-4);
			for (int i = 0; i < frames; i++)
				Step();
		}

		public static void Reset()
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components)
					c._destroyed = true;
			}
			foreach (Coroutine c in _coroutines)
				c._done = true;
			_objects.Clear();
			_behaviours.Clear();
			_colliders.Clear();
			_bodies.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
			AudioSource._heard.Clear();
			_scenes.Clear();
			_pendingLoad = null;
			_deferDepth = 0;
			_frame = 0;
			PhysicsWorld.Reset();
			Time.Reset();
			Input.Reset();
			Screen.SetSize(1080, 1920);
			Application.Reset();
			SystemInfo.SetSupportsGyroscope(false);
			Resources.ClearCache();
			global::LeanTween.ResetAll();
			global::Nemesis.ResetAll();
		}

		internal static void Register(GameObject go)
		{
			_objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			if (c is MonoBehaviour)
				_behaviours.Add((MonoBehaviour)c);
			else if (c is Collider)
				_colliders.Add((Collider)c);
			else if (c is Rigidbody)
				_bodies.Add((Rigidbody)c);
		}

		internal static void SyncTree(GameObject go)
		{
			if (_deferDepth > 0 || Object.IsNull(go))
				return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go, list);
			foreach (MonoBehaviour b in list)
				b.Sync();
		}

		static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go._components)
			{
				if (c is MonoBehaviour)
					list.Add((MonoBehaviour)c);
			}
			foreach (Transform child in go._transform._children)
				CollectBehaviours(child._gameObject, list);
		}

		// Calls a message; like Unity, an exception in a script is logged and the frame goes on.
		internal static object Send(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void SendToAll(GameObject go, string message, object arg)
		{
			object[] args = new object[] { arg };
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b._awoken)
					Send(b, b.Msgs.Get(message), args);
			}
		}

		internal static void Advance(Coroutine c)
		{
			c._waitFor = null;
			c._waitUntil = 0;
			bool more;
			try
			{
				more = c._routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (c._done)
				return;
			if (!more)
			{
				c.Stop();
				return;
			}
			object y = c._routine.Current;
			c._resumeFrame = _frame + 1;
			WaitForSeconds w = y as WaitForSeconds;
			if (w != null)
				c._waitUntil = Time._time + w._seconds;
			else
				c._waitFor = y as Coroutine;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done || c._resumeFrame > _frame || c._waitUntil > Time._time + 1E-6)
					continue;
				if (c._waitFor != null && !c._waitFor._done)
					continue;
				Advance(c);
			}
			_coroutines.RemoveAll(delegate(Coroutine c) { return c._done; });
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in _invokes.ToArray())
			{
				if (inv._cancelled || inv._owner._destroyed)
				{
					_invokes.Remove(inv);
					continue;
				}
				if (inv._due > Time._time + 1E-6)
					continue;
				_invokes.Remove(inv);
				Send(inv._owner, inv._method, null);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			_destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (_destroyQueue.Count > 0)
			{
				Object[] queue = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o, true);
			}
			Purge();
		}

		static void DestroyNow(Object o, bool messages)
		{
			if (o._destroyed)
				return;
			_anyDestroyed = true;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				bool prefab = go.InPrefab();
				Transform t = go._transform;
				if ((object)t._parent != null)
					t._parent._children.Remove(t);
				t._parent = null;
				DestroyTree(go, messages && !prefab);
			}
			else if (c != null)
			{
				DestroyComponent(c, messages);
				if ((object)c._gameObject != null)
					c._gameObject._components.Remove(c);
			}
			else
				o._destroyed = true;
		}

		static void DestroyTree(GameObject go, bool messages)
		{
			foreach (Component c in go._components.ToArray())
				DestroyComponent(c, messages);
			go._destroyed = true;
			foreach (Transform child in go._transform._children.ToArray())
				DestroyTree(child._gameObject, messages);
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (c._destroyed)
				return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && messages)
			{
				if (b._live)
				{
					b._live = false;
					Send(b, b.Msgs.OnDisable, null);
				}
				if (b._awoken)
					Send(b, b.Msgs.OnDestroy, null);
			}
			c._destroyed = true;
			if ((object)b != null)
			{
				b._live = false;
				b.StopAllCoroutines();
				b.CancelInvoke();
			}
		}

		static void Purge()
		{
			if (!_anyDestroyed)
				return;
			_anyDestroyed = false;
			_objects.RemoveAll(delegate(GameObject go) { return go._destroyed; });
			_behaviours.RemoveAll(delegate(MonoBehaviour b) { return b._destroyed; });
			_colliders.RemoveAll(delegate(Collider c) { return c._destroyed; });
			_bodies.RemoveAll(delegate(Rigidbody r) { return r._destroyed; });
		}
	}

	public static class Time
	{
		internal static double _time;
		internal static double _sinceLoad;
		static double _unscaled;
		static float _deltaTime = 1f / 60f;
		static float _timeScale = 1f;

		public static float deltaTime { get { return _deltaTime; } }
		public static float time { get { return (float)_time; } }
		public static float timeSinceLevelLoad { get { return (float)_sinceLoad; } }
		public static float unscaledTime { get { return (float)_unscaled; } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(0f, value); }
		}

		internal static void BeginFrame(float frameTime)
		{
			_deltaTime = frameTime * _timeScale;
			_time += _deltaTime;
			_sinceLoad += _deltaTime;
			_unscaled += frameTime;
		}

		internal static void Reset()
		{
			_time = 0;
			_sinceLoad = 0;
			_unscaled = 0;
			_timeScale = 1f;
			_deltaTime = Engine.FrameTime;
		}
	}

	// The messages a script class implements, looked up once per class (its own and base classes, any access).
	internal sealed class Messages
	{
		static readonly Dictionary<Type, Messages> _cache = new Dictionary<Type, Messages>();
		readonly Type _type;
		readonly Dictionary<string, MethodInfo> _named = new Dictionary<string, MethodInfo>();
		internal readonly MethodInfo Awake;
		internal readonly MethodInfo OnEnable;
		internal readonly MethodInfo OnDisable;
		internal readonly MethodInfo Start;
		internal readonly MethodInfo Update;
		internal readonly MethodInfo LateUpdate;
		internal readonly MethodInfo OnDestroy;
		internal readonly MethodInfo OnLevelWasLoaded;
		internal readonly MethodInfo OnRenderImage;

		Messages(Type type)
		{
			_type = type;
			Awake = Named("Awake");
			OnEnable = Named("OnEnable");
			OnDisable = Named("OnDisable");
			Start = Named("Start");
			Update = Named("Update");
			LateUpdate = Named("LateUpdate");
			OnDestroy = Named("OnDestroy");
			OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", typeof(int));
			OnRenderImage = Find(type, "OnRenderImage", typeof(RenderTexture), typeof(RenderTexture));
		}

		internal static Messages For(Type type)
		{
			Messages m;
			if (!_cache.TryGetValue(type, out m))
			{
				m = new Messages(type);
				_cache[type] = m;
			}
			return m;
		}

		// A parameterless method by name.
		internal MethodInfo Named(string name)
		{
			MethodInfo m;
			if (!_named.TryGetValue(name, out m))
			{
				m = Find(_type, name, Type.EmptyTypes);
				_named[name] = m;
			}
			return m;
		}

		// A one-argument message (OnTriggerEnter(Collider) and the like), cached under its name.
		internal MethodInfo Get(string message)
		{
			MethodInfo m;
			string key = message + "/1";
			if (!_named.TryGetValue(key, out m))
			{
				m = null;
				if (message == "OnCollisionEnter")
					m = Find(_type, message, typeof(Collision));
				else
					m = Find(_type, message, typeof(Collider));
				_named[key] = m;
			}
			return m;
		}

		static MethodInfo Find(Type type, string name, params Type[] args)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, flags, null, args, null);
				if (m != null)
					return m;
			}
			return null;
		}
	}
}
