// Stand-in for DOTween's static DOTween class: creates tweens and sequences, finds them by target, and moves every running one each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static float defaultEaseOvershootOrAmplitude = 1.70158f;

		static readonly List<Tween> running = new List<Tween>();
		static readonly List<Tween> starting = new List<Tween>();   // made in (or after) the current frame: first moved in the next one
		static bool hooked;

		internal static void Register(Tween t)
		{
			if (!hooked)
			{
				hooked = true;
				EngineHost.FrameTick += Tick;
			}
			t.createdFrame = Time.frameCount;
			starting.Add(t);
		}

		// One frame: each running top-level tween moves on by the frame's time (unscaled where asked), so a
		// tween made at game time T with duration d ends in the frame whose time is T + d.
		static void Tick()
		{
			foreach (Tween t in starting)
				if (t.createdFrame != Time.frameCount && t.active && !t.nested) running.Add(t);
			starting.RemoveAll(t => t.createdFrame != Time.frameCount || !t.active || t.nested);
			float dt = Time.deltaTime;
			float udt = Time.unscaledDeltaTime;
			for (int i = 0; i < running.Count; i++)
			{
				Tween t = running[i];
				if (!t.active || t.nested) continue;
				try
				{
					t.MoveTo(Math.Max(t.position, 0) + (t.ignoreTimeScale ? udt : dt), true, true);
				}
				catch (Exception e)
				{
					// Safe mode: a tween whose value can no longer be read or set (a null target) is killed with a warning.
					t.active = false;
					Debug.LogWarning("A tween failed and was killed by safe mode: " + e);
				}
				if (t.completed) t.active = false;
			}
			running.RemoveAll(t => !t.active || t.nested);
		}

		// The top-level tweens still alive, running or about to start.
		static List<Tween> Live()
		{
			List<Tween> all = new List<Tween>();
			foreach (Tween t in running) if (t.active && !t.nested) all.Add(t);
			foreach (Tween t in starting) if (t.active && !t.nested) all.Add(t);
			return all;
		}

		// A tween matches its shortcut's receiver; a tween passed itself matches itself.
		static List<Tween> Find(object targetOrId)
		{
			List<Tween> found = new List<Tween>();
			if (targetOrId == null) return found;
			foreach (Tween t in Live())
				if (ReferenceEquals(t, targetOrId) || (t.target != null && ReferenceEquals(t.target, targetOrId))) found.Add(t);
			return found;
		}

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Make(null, () => getter(), v => setter(v), endValue, duration);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Make(null, () => getter(), v => setter(v), endValue, duration);
		}

		// A tweener from the value read at its start to endValue (or start + endValue when relative).
		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			Tweener tw = new Tweener(target, duration);
			T from = default(T);
			T to = endValue;
			tw.capture = () =>
			{
				from = get();
				if (tw.relative) to = add(from, endValue);
			};
			tw.apply = p => set(lerp(from, to, p));
			return tw;
		}

		internal static Tweener Make(object target, Func<float> get, Action<float> set, float endValue, float duration)
		{
			return Make(target, get, set, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
		}

		internal static Tweener Make(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
		{
			return Make(target, get, set, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return Find(targetOrId).Count > 0;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			List<Tween> found = Find(targetOrId);
			foreach (Tween t in found) t.Kill(complete);
			return found.Count;
		}

		public static int KillAll(bool complete = false)
		{
			List<Tween> all = Live();
			foreach (Tween t in all) t.Kill(complete);
			return all.Count;
		}

		// Completes every tween that can end; a sequence's own callbacks fire only withCallbacks.
		public static int CompleteAll(bool withCallbacks = false)
		{
			int n = 0;
			foreach (Tween t in Live())
			{
				if (t.loops < 0) continue;
				t.CompleteNow(withCallbacks);
				n++;
			}
			return n;
		}

		// Tweens play from their creation, so there is nothing to start.
		public static int Play(object targetOrId)
		{
			return Find(targetOrId).Count;
		}

		// Kills every tween without callbacks; tweens made afterwards run as usual.
		public static void Clear(bool destroy = false)
		{
			foreach (Tween t in running) t.active = false;
			foreach (Tween t in starting) t.active = false;
			running.Clear();
			starting.Clear();
		}
	}
}
