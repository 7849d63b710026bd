// Plain stand-in for the SimpleJSON library (old API with JSONClass): a small node tree; parsing and
// writing are handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	internal enum JSONKind { String, Number, Bool, Null }

	public class JSONNode
	{
		/// <summary>
		/// On a bare JSONNode both indexers read as an empty lazy node and ignore writes, while
		/// SimpleJSON's base indexers give null.
		/// </summary>
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(null, null); } set { } }
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(null, null); } set { } }
		public virtual string Value { get { return ""; } set { SetLeaf(value, JSONKind.String); } }
		public virtual int Count { get { return 0; } }

		public int AsInt
		{
			// Here text such as "3.7" is parsed as a double and truncated to 3, while SimpleJSON
			// uses int.TryParse, which gives 0 for it.
			get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
			set { SetLeaf(value.ToString(CultureInfo.InvariantCulture), JSONKind.Number); }
		}

		public bool AsBool
		{
			// Here only "true", "false" or a non-zero number reads as true, so "yes" is false,
			// while SimpleJSON counts any non-empty text that is not a bool as true.
			get
			{
				bool b;
				double d;
				if (bool.TryParse(Value, out b))
					return b;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
			}
			set { SetLeaf(value ? "true" : "false", JSONKind.Bool); }
		}

		// Containers ignore leaf writes; leaves and lazy nodes override.
		internal virtual void SetLeaf(string text, JSONKind kind) { }
		// The node this one stands for: itself, or for a lazy node what it created (null before).
		internal virtual JSONNode Real { get { return this; } }
		internal virtual bool IsLeaf { get { return false; } }
		internal virtual void Write(Utf8JsonWriter w) { w.WriteNullValue(); }

		public override string ToString()
		{
			JSONNode real = Real;
			if (real == null)
				return "";
			MemoryStream ms = new MemoryStream();
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
				real.Write(w);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				return FromElement(doc.RootElement);
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
						c[p.Name] = FromElement(p.Value);
					return c;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						a[-1] = FromElement(item);
					return a;
				case JsonValueKind.String:
					return new JSONData(e.GetString(), JSONKind.String);
				case JsonValueKind.Number:
					return new JSONData(e.GetRawText(), JSONKind.Number);
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JSONData(e.GetRawText(), JSONKind.Bool);
				default:
					return new JSONData(null, JSONKind.Null);
			}
		}

		public static implicit operator JSONNode(string s) { return new JSONData(s, s == null ? JSONKind.Null : JSONKind.String); }
		public static implicit operator string(JSONNode d) { return (object)d == null ? null : d.Value; }

		// Missing (lazy) nodes and JSON null equal null; leaves compare by value with strings and leaves.
		public static bool operator ==(JSONNode a, object b)
		{
			// Here leaves compare by their text and a JSON null equals null, while SimpleJSON's
			// operator is plain reference equality that is also true against null for a missing
			// (lazy) node.
			if (ReferenceEquals(a, b))
				return true;
			JSONNode ra = (object)a == null ? null : a.Real;
			JSONNode nb = b as JSONNode;
			JSONNode rb = (object)nb == null ? null : nb.Real;
			bool aNull = IsNullLike(ra);
			bool bNull = b == null || ((object)nb != null && IsNullLike(rb));
			if (aNull || bNull)
				return aNull && bNull;
			string s = b as string;
			if (s != null)
				return ra.IsLeaf && ra.Value == s;
			if ((object)rb != null)
				return ReferenceEquals(ra, rb) || (ra.IsLeaf && rb.IsLeaf && ra.Value == rb.Value);
			return false;
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		static bool IsNullLike(JSONNode n)
		{
			JSONData d = n as JSONData;
			return (object)n == null || ((object)d != null && d.Kind == JSONKind.Null);
		}

		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	internal class JSONData : JSONNode
	{
		string _text;
		internal JSONKind Kind;

		internal JSONData(string text, JSONKind kind) { _text = text; Kind = kind; }

		public override string Value { get { return _text ?? ""; } set { SetLeaf(value, JSONKind.String); } }
		internal override bool IsLeaf { get { return true; } }

		internal override void SetLeaf(string text, JSONKind kind)
		{
			_text = text;
			Kind = text == null ? JSONKind.Null : kind;
		}

		internal override void Write(Utf8JsonWriter w)
		{
			// Here numbers and bools are written unquoted, while SimpleJSON's JSONData writes
			// every value as a quoted string.
			if (Kind == JSONKind.String)
				w.WriteStringValue(_text);
			else if (Kind == JSONKind.Number)
				w.WriteRawValue(_text);
			else if (Kind == JSONKind.Bool)
				w.WriteBooleanValue(_text == "true");
			else
				w.WriteNullValue();
		}
	}

	// What a missing key or index reads as: empty; assigning to it adds it under its key in the parent.
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode _parent;
		string _key;
		JSONNode _node;

		internal JSONLazyCreator(JSONNode parent, string key) { _parent = parent; _key = key; }

		JSONNode Make(JSONNode n)
		{
			if ((object)_node != null)
				return _node;
			_node = n;
			if ((object)_parent == null)
				return n;
			if (_key == null)
				_parent[-1] = n;
			else
				_parent[_key] = n;
			return n;
		}

		internal override JSONNode Real { get { return _node; } }
		internal override bool IsLeaf { get { return (object)_node != null && _node.IsLeaf; } }
		public override string Value { get { return (object)_node == null ? "" : _node.Value; } set { SetLeaf(value, JSONKind.String); } }
		public override int Count { get { return (object)_node == null ? 0 : _node.Count; } }

		public override JSONNode this[string aKey]
		{
			get { return (object)_node == null ? new JSONLazyCreator(this, aKey) : _node[aKey]; }
			set { Make(new JSONClass())[aKey] = value; }
		}

		public override JSONNode this[int aIndex]
		{
			// Reading an index of a missing node gives a detached lazy node here, so a later write
			// through it is lost, while SimpleJSON's lazy node links back and creates an array.
			get { return (object)_node == null ? new JSONLazyCreator(null, null) : _node[aIndex]; }
			set { Make(new JSONArray())[aIndex] = value; }
		}

		internal override void SetLeaf(string text, JSONKind kind)
		{
			if ((object)_node == null)
				Make(new JSONData(text, kind));
			else
				_node.SetLeaf(text, kind);
		}
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		List<JSONNode> _list = new List<JSONNode>();

		public override int Count { get { return _list.Count; } }

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < _list.Count ? _list[aIndex] : new JSONLazyCreator(this, null); }
			set
			{
				JSONNode v = (object)value == null ? new JSONData(null, JSONKind.Null) : value;
				if (aIndex < 0 || aIndex >= _list.Count)
					_list.Add(v);
				else
					_list[aIndex] = v;
			}
		}

		public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartArray();
			foreach (JSONNode n in _list)
				n.Write(w);
			w.WriteEndArray();
		}
	}

	public class JSONClass : JSONNode, IEnumerable
	{
		// No key is ever removed, so the dictionary keeps insertion order.
		Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

		public override int Count { get { return _dict.Count; } }

		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return _dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
			set { _dict[aKey] = (object)value == null ? new JSONData(null, JSONKind.Null) : value; }
		}

		public override JSONNode this[int aIndex]
		{
			// Out of range this gives an empty lazy node, while SimpleJSON gives null. With no
			// setter here, writes by index are ignored, while SimpleJSON replaces the value at
			// that position.
			get { return aIndex >= 0 && aIndex < _dict.Count ? _dict.Values.ElementAt(aIndex) : new JSONLazyCreator(null, null); }
		}

		/// <summary>
		/// This enumerates only the values, while SimpleJSON's JSONClass enumerates key/value
		/// pairs.
		/// </summary>
		public IEnumerator GetEnumerator() { return _dict.Values.GetEnumerator(); }

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> p in _dict)
			{
				w.WritePropertyName(p.Key);
				p.Value.Write(w);
			}
			w.WriteEndObject();
		}
	}
}
