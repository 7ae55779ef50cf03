// Stand-in for Unity's message dispatch (OnMouseDown, OnTriggerEnter2D, ...): calls a named method on a GameObject's components.
using System;
using System.Reflection;

namespace UnityEngine
{
	internal static class HostMessages
	{
		// Calls method `name` (any access level, taking no argument or one) on each enabled component of an
		// active object; an exception is logged and the other components still get the message.
		internal static void Send(GameObject go, string name, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
			{
				if (c == null || !c.enabled) continue;
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == name && x.GetParameters().Length <= 1);
					if (m == null) continue;
					try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					break;
				}
			}
		}
	}
}
