// Stand-in for UnityEngine.Resources: nothing is on disk, so each path answers a blank placeholder asset (a prefab: a placeholder template).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// The same path and type give the same asset each time (the code mutates prefab assets before instantiating them).
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object)) type = typeof(GameObject);
			if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object o) && o) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				GameObject template = new GameObject(name, false) { asset = true, placeholder = true };
				if (prefabs.TryGetValue(path, out Action<GameObject> build)) build(template);
				o = template;
			}
			else o = Placeholders.Blank(type, name);
			loaded[key] = o;
			return o;
		}

		// The assets of that type loaded so far from the folder.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = typeof(T).FullName + ":" + path.TrimEnd('/') + "/";
			List<T> all = new List<T>();
			foreach (KeyValuePair<string, Object> e in loaded) if (e.Key.StartsWith(prefix) && e.Value) all.Add((T)e.Value);
			return all.ToArray();
		}

		internal static void Clear()
		{
			foreach (Object o in loaded.Values) if (o is GameObject go) Engine.MarkDestroyed(go); else o.destroyed = true;
			loaded.Clear();
		}
	}
}
