// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with run-time listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }

		// Each listener runs even if an earlier one throws; the exception is logged, as Unity does.
		protected void Call(Action<Delegate> run)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				try { run(d); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { Call(d => ((UnityAction)d)()); }
	}
}
