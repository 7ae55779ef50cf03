// Stand-in for Unity's Instantiate: copies an object tree with its components' fields, re-pointing references inside the copied tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CopyAsset(original);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyTree(source, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			clone.name = source.name + "(Clone)";

			Transform t = clone.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			else Engine.roots.Add(clone);
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			else if (worldPositionStays || parent == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
			// While a scene is being built, the copy is not woken here, while Unity's Instantiate
			// runs Awake and OnEnable on an active copy before returning.
			if (!Engine.building) Engine.Activate(clone);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, false)
			{
				activeSelfFlag = src.activeSelfFlag, tag = src.tag, layer = src.layer,
				placeholder = src.placeholder, placeholderDepth = src.placeholderDepth
			};
			map[src] = dst;
			RectTransform s = (RectTransform)src.transform, d = (RectTransform)dst.transform;
			map[s] = d;
			d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
			d.anchorMin = s.anchorMin; d.anchorMax = s.anchorMax; d.pivot = s.pivot; d.sizeDelta = s.sizeDelta;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component.pendingOwner = dst;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = dst;
				dst.components.Add(copy);
				if (copy is MonoBehaviour mb) Engine.behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.gameObject.destroyed) continue;
				Transform ct = CopyTree(child.gameObject, map).transform;
				ct.parentT = d;
				d.children.Add(ct);
			}
			return dst;
		}

		// Every instance field from the class down to (not including) Component; of the engine's own state only Behaviour.enabled.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (t == typeof(Behaviour)) { ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag; continue; }
				// Every instance field is copied, private and unserialized ones included, while
				// Unity's Instantiate copies only serialized fields and leaves the rest of the
				// clone as its constructor made it.
				foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		// Objects inside the copy are re-pointed; arrays and lists are new; the engine's own helper classes (UnityEvent...) are copied deep.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			// A listener on an object of the copy is re-pointed at the copy, as Unity does for one set in the Inspector.
			if (v is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target)) return Delegate.CreateDelegate(d.GetType(), target, d.Method);
			if (v is Object || v is string || v is Delegate || v.GetType().IsValueType) return v;
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			// An object of any other class, such as a Dictionary or a plain class instance, is
			// shared by reference between original and copy, while Unity gives the clone its own
			// copy of a serialized class and does not copy a Dictionary.
			if (type.Assembly != typeof(Object).Assembly) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, type, map);
			return copy;
		}

		static Object CopyAsset(Object original)
		{
			Object copy = original is Material m ? new Material(m) : Placeholders.Blank(original.GetType(), "");
			if (!(original is Material)) CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
