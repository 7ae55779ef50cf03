// Stand-in for UnityEngine.GameObject: components, activation, tags, lookups by name/path/tag, and placeholder answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly RectTransform rectTransform;
		internal bool activeSelfFlag = true;
		internal bool asset;          // a prefab template from Resources: kept out of the scene, never awake
		internal bool dontDestroy;
		internal bool placeholder;    // answers a missing component or child by adding it
		internal int placeholderDepth;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool sceneRoot)
		{
			this.name = name;
			Component.pendingOwner = this;
			// Every object gets a RectTransform here, while Unity gives a plain Transform unless a
			// UI component calls for a RectTransform.
			rectTransform = new RectTransform();
			components.Add(rectTransform);
			if (sceneRoot) Engine.roots.Add(this);
		}

		public Transform transform { get { return rectTransform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		/// <summary>
		/// Any string is compared as is; Unity reports an error for a tag that is not defined in
		/// the tag manager.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { Transform p = rectTransform.parent; return activeSelfFlag && !destroyed && (p == null ? !asset : p.gameObject.activeInHierarchy); }
		}

		// Active within a prefab asset's own tree: what the child lookups of an asset go by, as in Unity.
		bool activeInAsset { get { Transform p = rectTransform.parent; return activeSelfFlag && !destroyed && (p == null ? asset : p.gameObject.activeInAsset); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActiveChanged(this, was);
		}

		// "Name" finds the first active scene object so named; "A/b/c" then walks down from it (adding children under a placeholder).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				if (go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			foreach (GameObject go in Engine.ActiveObjects()) if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && FindComponent(r.m_Type0) == null) AddComponent(Placeholders.Concrete(r.m_Type0) ?? r.m_Type0);
			Component.pendingOwner = this;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Engine.behaviours.Add(mb);
			if (placeholder) Placeholders.Fill(c, placeholderDepth);
			if (mb != null && activeInHierarchy && !Engine.building) Engine.Wake(mb);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && placeholder && !destroyed && typeof(Component).IsAssignableFrom(type))
			{
				Type concrete = Placeholders.Concrete(type);
				if (concrete != null) c = AddComponent(concrete);
			}
			return c;
		}

		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
		public Component[] GetComponents(Type type) { return Collect(type, false, true); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component[] all = Collect(type, includeInactive, false);
			if (all.Length > 0) return all[0];
			// Under a placeholder, a miss anywhere in the tree adds the component to this object
			// itself; Unity would return null.
			return placeholder ? GetComponent(type) : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, includeInactive, false); }

		Component[] Collect(Type type, bool includeInactive, bool selfOnly)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, selfOnly, found);
			return found.ToArray();
		}

		static void Collect(GameObject go, Type type, bool includeInactive, bool selfOnly, List<Component> found)
		{
			if (!selfOnly && !includeInactive && !go.activeInHierarchy && !go.activeInAsset) return;
			foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			if (selfOnly) return;
			foreach (Transform child in go.transform.children) Collect(child.gameObject, type, includeInactive, false, found);
		}
	}
}
