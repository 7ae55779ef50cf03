// Stand-in for Unity's player loop: object lists, message dispatch by reflection, activation, destruction, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool building;   // a scene is being built: Awake/OnEnable wait until it is complete
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const float Eps = 1e-4f;

		internal sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal MethodInfo info;
			internal float due, rate;
			internal bool cancelled;
		}

		// Active scene objects, depth first in sibling order.
		internal static List<GameObject> ActiveObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) AddActive(root, all);
			return all;
		}
		static void AddActive(GameObject go, List<GameObject> all)
		{
			if (!go.activeInHierarchy) return;
			all.Add(go);
			foreach (Transform c in go.transform.children) AddActive(c.gameObject, all);
		}

		// --- messages ---

		// A parameterless method of that name on the class or its bases (any access); cached per class.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[(type, name)] = m;
			return m;
		}

		internal static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			return m == null ? null : Run(m, mb, null);
		}

		// Every method of that name taking nothing or one bool, on active objects (OnApplicationPause / OnApplicationFocus).
		internal static void Broadcast(string name, bool arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.go.activeInHierarchy) continue;
				HashSet<RuntimeMethodHandle> called = new HashSet<RuntimeMethodHandle>();   // an override and its base are one message
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name != name || !called.Add(m.GetBaseDefinition().MethodHandle)) continue;
						if (ps.Length == 0) Run(m, mb, null);
						else if (ps.Length == 1 && ps[0].ParameterType == typeof(bool)) Run(m, mb, new object[] { arg });
					}
			}
		}

		// --- lifecycle ---

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledFlag && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
		}
		internal static void Enable(MonoBehaviour mb) { mb.onEnabled = true; Call(mb, "OnEnable"); }
		internal static void Disable(MonoBehaviour mb) { mb.onEnabled = false; Call(mb, "OnDisable"); }

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (building) return;
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		// Unity stops an object's coroutines when it is deactivated.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (mb.onEnabled) Disable(mb);
				mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				SendOnDestroy(go);
				MarkDestroyed(go);
				Transform p = go.transform.parentT;
				if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) { if (mb.onEnabled) Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void SendOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray()) SendOnDestroy(child.gameObject);
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		// --- coroutines and invokes ---

		// Runs the coroutine until it yields something to wait for; a yielded IEnumerator (or CustomYieldInstruction) runs nested.
		internal static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y is WaitForEndOfFrame || y is Coroutine || y is AsyncOperation || y is WaitForSeconds ? y : null;
				if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
				return;
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				bool ready;
				if (endOfFrame) ready = co.wait is WaitForEndOfFrame;
				else if (co.steppedFrame == Time.frameCount) ready = false;
				else if (co.wait is Coroutine c) ready = c.done;
				else if (co.wait is AsyncOperation op) ready = op.isDone;
				else if (co.wait is WaitForSeconds) ready = Time.time + Eps >= co.until;
				else ready = co.wait == null;
				if (ready) Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
			invokes.Add(new InvokeEntry { owner = mb, method = name, info = m, due = Time.time + time, rate = rate });
		}

		// A due invoke of an inactive object is dropped (a repeating one skips this turn).
		static void RunInvokes()
		{
			int n = invokes.Count;
			for (int i = 0; i < n; i++)
			{
				InvokeEntry inv = invokes[i];
				if (inv.cancelled) continue;
				if (inv.owner.destroyed) { inv.cancelled = true; continue; }
				if (Time.time + Eps < inv.due) continue;
				if (inv.rate > 0) inv.due += inv.rate; else inv.cancelled = true;
				if (inv.owner.go.activeInHierarchy) Run(inv.info, inv.owner, null);
			}
		}

		// --- the frame ---

		static bool Ready(MonoBehaviour mb) { return mb.started && !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy; }

		static void Pass(string message)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++) { MonoBehaviour mb = behaviours[i]; if (Ready(mb)) Call(mb, message); }
		}

		internal static void Frame()
		{
			Time.Advance();
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledFlag || !mb.go.activeInHierarchy) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
			}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + Eps) { Time.fixedTime += Time.fixedDeltaTime; Pass("FixedUpdate"); }
			Pass("Update");
			StepCoroutines(false);
			RunInvokes();
			Pass("LateUpdate");
			try { EngineHost.RaiseFrameTick(); } catch (Exception e) { Debug.LogException(e); }
			StepCoroutines(true);
			// Objects passed to Destroy are removed only after the end-of-frame coroutines have
			// run, while Unity removes them before rendering, so before WaitForEndOfFrame resumes.
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
				if (d.Value <= Time.time + Eps) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			SceneManager.FrameEnd();
			Input.EndFrame();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		// Forgets every object without sending messages (for tests).
		internal static void Clear()
		{
			foreach (GameObject root in roots.ToArray()) MarkDestroyed(root);
			foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			building = false;
		}
	}
}
