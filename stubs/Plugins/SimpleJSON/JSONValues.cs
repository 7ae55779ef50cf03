// Stand-in for SimpleJSON's value nodes: JSONString, JSONNumber, JSONBool and JSONNull.
using System.Globalization;

namespace SimpleJSON
{
	public class JSONString : JSONNode
	{
		readonly string text;

		public JSONString(string aData) { text = aData; }

		public override string Value { get { return text; } }

		internal override void Write(System.Text.StringBuilder sb) { WriteText(sb, text); }

		static readonly System.Text.Json.JsonSerializerOptions Relaxed = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal static void WriteText(System.Text.StringBuilder sb, string s)
		{
			sb.Append(System.Text.Json.JsonSerializer.Serialize(s, Relaxed));
		}
	}

	public class JSONNumber : JSONNode
	{
		readonly double number;

		public JSONNumber(double aData) { number = aData; }

		public override string Value { get { return number.ToString("R", CultureInfo.InvariantCulture); } }

		public override double AsDouble { get { return number; } }

		internal override void Write(System.Text.StringBuilder sb) { sb.Append(Value); }
	}

	public class JSONBool : JSONNode
	{
		readonly bool data;

		public JSONBool(bool aData) { data = aData; }

		public override string Value { get { return data ? "true" : "false"; } }

		public override double AsDouble { get { return data ? 1 : 0; } }

		public override bool AsBool { get { return data; } }

		internal override void Write(System.Text.StringBuilder sb) { sb.Append(Value); }
	}

	public class JSONNull : JSONNode
	{
		public override bool AsBool { get { return false; } }

		internal override void Write(System.Text.StringBuilder sb) { sb.Append("null"); }
	}
}
