// Plain stand-in for the MiniJSON library: Json.Serialize/Deserialize handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Gives Dictionary<string, object>, List<object>, string, long (integers), double, bool or null;
		// null when the text is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return FromElement(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = FromElement(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(FromElement(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			MemoryStream ms = new MemoryStream();
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
				Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object obj)
		{
			IDictionary dict = obj as IDictionary;
			IEnumerable list = obj as IEnumerable;
			if (obj == null)
				w.WriteNullValue();
			else if (obj is string || obj is char)
				w.WriteStringValue(obj.ToString());
			else if (obj is bool)
				w.WriteBooleanValue((bool)obj);
			else if (obj is float)
				w.WriteNumberValue((float)obj);
			else if (obj is double || obj is decimal)
				w.WriteNumberValue(Convert.ToDouble(obj));
			else if (obj is int || obj is long || obj is short || obj is byte || obj is sbyte || obj is uint || obj is ushort || obj is ulong)
				w.WriteRawValue(Convert.ToString(obj, CultureInfo.InvariantCulture));
			else if (dict != null)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry e in dict)
				{
					w.WritePropertyName(e.Key.ToString());
					Write(w, e.Value);
				}
				w.WriteEndObject();
			}
			else if (list != null)
			{
				w.WriteStartArray();
				foreach (object item in list)
					Write(w, item);
				w.WriteEndArray();
			}
			else
				w.WriteStringValue(obj.ToString());
		}
	}
}
