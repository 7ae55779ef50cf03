// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes; foreach yields the nodes.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> list = new List<JSONNode>();

		// An index past the end reads as a missing node; writing there appends.
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONLazyCreator(this, null); }
			set
			{
				if (value is null || value is JSONLazyCreator) value = new JSONNull();
				if (aIndex >= 0 && aIndex < list.Count) list[aIndex] = value;
				else list.Add(value);
			}
		}

		public override void Add(JSONNode aItem)
		{
			list.Add(aItem is null || aItem is JSONLazyCreator ? new JSONNull() : aItem);
		}

		public override JSONArray AsArray { get { return this; } }

		public List<JSONNode>.Enumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		internal override void Write(System.Text.StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				list[i].Write(sb);
			}
			sb.Append(']');
		}
	}
}
