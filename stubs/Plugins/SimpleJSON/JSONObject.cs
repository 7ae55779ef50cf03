// Stand-in for SimpleJSON's JSONObject: string keys to nodes, kept in insertion order.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONObject : JSONNode
	{
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				return items.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (value is null || value is JSONLazyCreator) value = new JSONNull();
				if (!items.ContainsKey(aKey)) keys.Add(aKey);
				items[aKey] = value;
			}
		}

		internal override void Write(System.Text.StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONString.WriteText(sb, keys[i]);
				sb.Append(':');
				items[keys[i]].Write(sb);
			}
			sb.Append('}');
		}
	}
}
