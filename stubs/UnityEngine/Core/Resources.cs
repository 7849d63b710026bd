// Plain stand-in for UnityEngine.Resources, TextAsset, Debug, WWW and LayerMask (Unity engine stand-in): data
// files from the Resources folder beside the game, a text log, a network request that never downloads, and
// layer numbers by name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// Text files give a TextAsset, images a placeholder Texture2D (or Sprite); the same path gives the same object.
		static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			if (!Directory.Exists(folder))
				return null;
			bool sprite = type == typeof(Sprite);
			foreach (string f in Directory.GetFiles(folder, file + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(f) != file)
					continue;
				string ext = Path.GetExtension(f).ToLowerInvariant();
				bool text = ext == ".json" || ext == ".txt";
				bool image = ext == ".png" || ext == ".jpg";
				if (text && !type.IsAssignableFrom(typeof(TextAsset)))
					continue;
				if (image && !sprite && !type.IsAssignableFrom(typeof(Texture2D)))
					continue;
				if (!text && !image)
					continue;
				string key = (sprite ? "sprite:" : "") + f;
				Object o;
				if (_cache.TryGetValue(key, out o) && !Object.IsNull(o))
					return o;
				if (text)
					o = new TextAsset(File.ReadAllText(f));
				else if (sprite)
					o = new Sprite(file);
				else
					o = new Texture2D(file);
				o.name = file;
				_cache[key] = o;
				return o;
			}
			return null;
		}

		internal static void ClearCache()
		{
			_cache.Clear();
		}
	}

	public class TextAsset : Object
	{
		string _text;

		public TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }
	}

	public static class Debug
	{
		static TextWriter _output;

		// Host-facing: where log lines go (default Console.Out), and an event for each line.
		public static TextWriter Output
		{
			get { return _output ?? Console.Out; }
			set { _output = value; }
		}

		public static event Action<string> Logged;

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("ERROR: " + (message == null ? "Null" : message.ToString()));
		}

		public static void Break()
		{
		}

		static void Write(string line)
		{
			Output.WriteLine(line);
			Action<string> handler = Logged;
			if (handler != null)
				handler(line);
		}
	}

	// There is no network: the request is done at once with nothing downloaded.
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
		}

		public bool isDone { get { return true; } }
		public int bytesDownloaded { get { return 0; } }

		public void Dispose()
		{
		}
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		// Unity's built-in layers keep their numbers; other names get stable numbers from 8 up.
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!_layers.TryGetValue(layerName, out layer))
			{
				layer = 8 + _layers.Count - 5;
				_layers[layerName] = layer;
			}
			return layer;
		}
	}
}
