// Stand-in for SimpleJSON's JSONNode: the base of every JSON value, with the game's indexers and conversions.
using System.Globalization;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		// The node's text: a string's characters, a number's digits, "true"/"false"; empty for the rest.
		public virtual string Value { get { return string.Empty; } }

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set { }
		}

		public virtual void Add(JSONNode aItem) { }

		public virtual double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
			}
		}

		public int AsInt { get { return (int)AsDouble; } }

		public float AsFloat { get { return (float)AsDouble; } }

		// A JSON bool gives its value; text "true"/"false" is parsed; a number (or numeric text) is true when
		// nonzero, so flags the game sends as 1/0 read back the same; other text is true when not empty.
		public virtual bool AsBool
		{
			get
			{
				bool b;
				if (bool.TryParse(Value, out b)) return b;
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d != 0;
				return !string.IsNullOrEmpty(Value);
			}
		}

		// Not an array: an empty one, so a foreach over a missing list does nothing.
		public virtual JSONArray AsArray { get { return new JSONArray(); } }

		internal abstract void Write(System.Text.StringBuilder sb);

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(aJSON))
			{
				return FromElement(doc.RootElement);
			}
		}

		static JSONNode FromElement(System.Text.Json.JsonElement e)
		{
			switch (e.ValueKind)
			{
				case System.Text.Json.JsonValueKind.Object:
					JSONObject o = new JSONObject();
					foreach (System.Text.Json.JsonProperty p in e.EnumerateObject()) o[p.Name] = FromElement(p.Value);
					return o;
				case System.Text.Json.JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (System.Text.Json.JsonElement item in e.EnumerateArray()) a.Add(FromElement(item));
					return a;
				case System.Text.Json.JsonValueKind.String: return new JSONString(e.GetString());
				case System.Text.Json.JsonValueKind.Number: return new JSONNumber(e.GetDouble());
				case System.Text.Json.JsonValueKind.True: return new JSONBool(true);
				case System.Text.Json.JsonValueKind.False: return new JSONBool(false);
				default: return new JSONNull();
			}
		}

		// A missing key (lazy node) and a JSON null count as null.
		internal static bool IsNullish(object o)
		{
			return o is null || o is JSONNull || o is JSONLazyCreator;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool aNull = IsNullish(a);
			bool bNull = IsNullish(b);
			if (aNull || bNull) return aNull && bNull;
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		// A value node equals a string of its text (e.g. node != "" tests for empty text).
		public override bool Equals(object obj)
		{
			if (obj is string s && (this is JSONString || this is JSONNumber || this is JSONBool)) return Value == s;
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
		}

		public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
		public static implicit operator JSONNode(long n) { return new JSONNumber(n); }
		// A float keeps its shortest text (0.1f stays 0.1).
		public static implicit operator JSONNode(float n) { return new JSONNumber(double.Parse(n.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); }
		public static implicit operator JSONNode(double n) { return new JSONNumber(n); }
		public static implicit operator JSONNode(bool b) { return new JSONBool(b); }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
		public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }
		public static implicit operator float(JSONNode d) { return d == null ? 0 : d.AsFloat; }
		public static implicit operator double(JSONNode d) { return d == null ? 0 : d.AsDouble; }
		public static implicit operator bool(JSONNode d) { return d == null ? false : d.AsBool; }
	}
}
