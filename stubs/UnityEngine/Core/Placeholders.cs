// Stand-in for scene/prefab data: placeholder objects (scene roots, prefabs, their clones) fill their serialized object fields with blank children and assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 3;
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

		internal static GameObject New(string name, Transform parent, int depth)
		{
			GameObject go = new GameObject(name, parent == null) { placeholder = true, placeholderDepth = depth };
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		internal static Transform NewChild(GameObject parent, string name) { return New(name, parent.transform, parent.placeholderDepth + 1).transform; }

		// The type itself, or for an abstract class the first concrete subclass in its assembly (Collider2D gives BoxCollider2D).
		internal static Type Concrete(Type type)
		{
			if (!type.IsAbstract && !type.IsInterface) return type;
			if (!concrete.TryGetValue(type, out Type found))
				concrete[type] = found = type.IsInterface ? null : type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
			return found;
		}

		// Serialized fields (public, or [SerializeField]; not [HideInInspector]) of the game's and plug-ins' classes that are null.
		internal static void Fill(Component c, int depth)
		{
			if (depth >= MaxDepth) return;
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
					if (f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft.IsArray && ft.GetArrayRank() > 1) continue;   // Unity serializes no multidimensional array
					if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object)) v = ForField(c.gameObject, f.Name, ft);
					if (v != null) f.SetValue(c, v);
				}
		}

		// A GameObject field gets the child named after the field; a component field that child's component; an asset field a blank asset.
		static object ForField(GameObject go, string name, Type type)
		{
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Blank(type, name);
			Transform child = go.transform.children.Find(ch => ch.gameObject.name == name) ?? NewChild(go, name);
			return type == typeof(GameObject) ? (object)child.gameObject : child.gameObject.GetComponent(type);
		}

		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract) return null;
			Object o = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? (Object)Activator.CreateInstance(type, true) : (Object)RuntimeHelpers.GetUninitializedObject(type);
			o.name = name;
			return o;
		}
	}
}
