// Stand-in for DOTween's Tween: the base of tweeners and sequences, a timeline (delay, then loops) moved by the frame loop.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal const double Eps = 1e-5;

		internal object target;
		internal float delay;
		internal int loops = 1;               // -1: forever
		internal LoopType loopType = LoopType.Restart;
		internal bool relative;
		internal bool ignoreTimeScale;
		internal TweenCallback onComplete;
		internal bool active = true;          // false once killed
		internal bool completed;              // reached the end of its last loop
		internal bool nested;                 // owned by a sequence, moved by it
		internal int outerIncrement;          // loops already run by an Incremental parent sequence
		internal double position = -1;        // time on its own timeline; -1 before its first move
		internal int moveCount;
		internal int createdFrame;

		// The length of one loop.
		internal abstract double LoopDuration { get; }

		internal double FullDuration
		{
			get { return loops < 0 ? double.PositiveInfinity : delay + LoopDuration * loops; }
		}

		// Shows the state at time inLoop of loop number loop; internalCallbacks says whether callbacks
		// inside it (a sequence's callbacks and its tweens' OnComplete) fire.
		internal abstract void Render(int loop, double inLoop, bool internalCallbacks);

		// Back to the start, as a looping parent sequence does before each loop.
		internal virtual void Rewind(int increment)
		{
			position = -1;
			completed = false;
			outerIncrement = increment;
		}

		// Moves to time t on its own timeline, rendering it there and firing OnComplete at the end; as in
		// DOTween's safe mode, a tween whose target is destroyed is killed instead, without its OnComplete.
		internal void MoveTo(double t, bool internalCallbacks, bool ownCallback)
		{
			if (TargetGone)
			{
				active = false;
				return;
			}
			int me = ++moveCount;
			double d = LoopDuration;
			if (d <= 0 && loops < 0) loops = 1;
			double full = FullDuration;
			if (t >= full - Eps) t = full;
			position = t;
			if (t < delay) return;
			double local = t - delay;
			int loop;
			double inLoop;
			if (d <= 0)
			{
				loop = loops - 1;
				inLoop = 0;
			}
			else if (double.IsPositiveInfinity(d))
			{
				loop = 0;
				inLoop = local;
			}
			else if (loops > 0 && local >= d * loops - Eps)
			{
				loop = loops - 1;
				inLoop = d;
			}
			else
			{
				loop = (int)Math.Floor(local / d);
				inLoop = local - loop * d;
			}
			Render(loop, inLoop, internalCallbacks);
			if (me != moveCount || !active) return;
			if (!completed && loops > 0 && t >= full)
			{
				completed = true;
				if (ownCallback && onComplete != null) Call(onComplete);
			}
		}

		// Jumps to the end (not for endless loops), firing OnComplete.
		internal void CompleteNow(bool internalCallbacks)
		{
			if (!active || loops < 0 || completed) return;
			MoveTo(FullDuration, internalCallbacks, true);
			if (!nested) active = false;
		}

		// DOTween's safe mode: an error thrown inside a tween's callback is logged as a warning, and the tween goes on.
		internal static void Call(TweenCallback callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("An error inside a tween callback was caught by safe mode: " + e);
			}
		}

		internal bool TargetGone
		{
			get { return target is UnityEngine.Object o && o == null; }
		}
	}
}
