// Stand-in for UnityEngine.Object: names, "destroyed equals null", Destroy at the frame's end, Instantiate and object lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string objectName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objectName = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj, float t = 0) { if (!IsNull(obj)) Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyObject(Object obj, float t = 0) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		// Only a root object (or a component on one) is kept across scene loads, as in Unity.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Cloner.Instantiate(original, parent, worldPositionStays, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, false, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// Active scene objects only (prefab templates and inactive objects are not seen).
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { Object[] all = Find(type, true); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(Find(typeof(T), false), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type) { return Find(type, false); }

		static Object[] Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (first && found.Count > 0) break;
			}
			return found.ToArray();
		}
	}
}
