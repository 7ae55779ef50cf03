// Stand-in for SimpleJSON's lazy node: a missing key or index reads as it (null/0/false); writing through it creates the object or array in its parent.
namespace SimpleJSON
{
	internal class JSONLazyCreator : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;   // null: append to the parent array

		public JSONLazyCreator(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		void Set(JSONNode node)
		{
			if (key == null) parent.Add(node);
			else parent[key] = node;
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONObject o = new JSONObject();
				o[aKey] = value;
				Set(o);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set
			{
				JSONArray a = new JSONArray();
				a.Add(value);
				Set(a);
			}
		}

		public override void Add(JSONNode aItem)
		{
			JSONArray a = new JSONArray();
			a.Add(aItem);
			Set(a);
		}

		public override bool AsBool { get { return false; } }

		internal override void Write(System.Text.StringBuilder sb)
		{
			sb.Append("null");
		}
	}
}
