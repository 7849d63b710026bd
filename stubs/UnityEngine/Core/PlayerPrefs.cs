// Plain stand-in for UnityEngine.PlayerPrefs (Unity engine stand-in): ints and strings kept in a JSON text file
// (key -> {"type", "value"}), so they survive a restart. Every change writes the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string _filePath;
		static Dictionary<string, object> _values;

		// Host-facing: the file; default from GAME_PREFS_FILE, else playerprefs.json in the current directory.
		public static string FilePath
		{
			get
			{
				if (_filePath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
					_filePath = string.IsNullOrEmpty(env) ? "playerprefs.json" : env;
				}
				return _filePath;
			}
			set
			{
				_filePath = value;
				_values = null;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
					_values = Read();
				return _values;
			}
		}

		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return values;
			try
			{
				JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
				if (root == null)
					return values;
				foreach (KeyValuePair<string, JsonNode> e in root)
				{
					JsonObject entry = e.Value as JsonObject;
					if (entry == null)
						continue;
					if ((string)entry["type"] == "int")
						values[e.Key] = (int)entry["value"];
					else
						values[e.Key] = (string)entry["value"];
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
			}
			return values;
		}

		public static void Save()
		{
			JsonObject root = new JsonObject();
			foreach (KeyValuePair<string, object> e in Values)
			{
				JsonObject entry = new JsonObject();
				if (e.Value is int)
				{
					entry["type"] = "int";
					entry["value"] = (int)e.Value;
				}
				else
				{
					entry["type"] = "string";
					entry["value"] = (string)e.Value;
				}
				root[e.Key] = entry;
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		/// <summary>
		/// Every set writes the whole file at once in this stub. Unity instead keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			Save();
		}

		/// <summary>
		/// Like the setters, this saves at once, but only when the key was present. DeleteAll
		/// always rewrites the file.
		/// </summary>
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
