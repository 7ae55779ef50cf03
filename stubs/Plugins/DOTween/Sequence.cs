// Stand-in for DOTween's Sequence: a timeline of tweens, intervals and callbacks, built by Append, Join, Insert and their kin.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		class Item
		{
			public double start;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		double intervalsEnd;      // end of the appended parts
		double lastStart;         // where the last appended tween started, for Join
		int currentLoop = -1;
		double innerTime = -1;

		internal Sequence()
		{
			DOTween.Register(this);
		}

		internal override double LoopDuration
		{
			get
			{
				double d = intervalsEnd;
				// A callback inserted past the end lengthens the sequence to reach it.
				foreach (Item it in items)
					d = Math.Max(d, it.start + (it.tween != null ? it.tween.FullDuration : 0));
				return d;
			}
		}

		Sequence Add(double start, Tween t, TweenCallback cb)
		{
			if (t != null) t.nested = true;
			items.Add(new Item { start = start, tween = t, callback = cb });
			return this;
		}

		public Sequence Append(Tween t)
		{
			lastStart = LoopDuration;
			intervalsEnd = Math.Max(intervalsEnd, lastStart + t.FullDuration);
			return Add(lastStart, t, null);
		}

		public Sequence Join(Tween t) { return Add(lastStart, t, null); }
		public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }
		public Sequence AppendCallback(TweenCallback callback) { return Add(LoopDuration, null, callback); }
		public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(atPosition, null, callback); }

		public Sequence AppendInterval(float interval)
		{
			intervalsEnd = LoopDuration + interval;
			return this;
		}

		internal override void Rewind(int increment)
		{
			base.Rewind(increment);
			currentLoop = -1;
			innerTime = -1;
			foreach (Item it in items)
				if (it.tween != null) it.tween.Rewind(increment);
		}

		internal override void Render(int loop, double inLoop, bool internalCallbacks)
		{
			int me = moveCount;
			double d = LoopDuration;
			if (currentLoop < 0) currentLoop = loop;
			// Finish the loops passed since the last move, then start the new one.
			while (currentLoop < loop)
			{
				RenderInner(LoopForward(currentLoop) ? d : 0, internalCallbacks);
				if (me != moveCount || !active) return;
				currentLoop++;
				if (loopType != LoopType.Yoyo)
				{
					int increment = outerIncrement + (loopType == LoopType.Incremental ? currentLoop : 0);
					innerTime = -1;
					foreach (Item it in items)
						if (it.tween != null) it.tween.Rewind(increment);
				}
			}
			RenderInner(LoopForward(loop) ? inLoop : d - inLoop, internalCallbacks);
		}

		bool LoopForward(int loop)
		{
			return loopType != LoopType.Yoyo || loop % 2 == 0;
		}

		// Moves the inside of one loop to time t: tweens follow, callbacks passed going forward fire.
		void RenderInner(double t, bool internalCallbacks)
		{
			int me = moveCount;
			double prev = innerTime;
			bool forward = t >= prev;
			innerTime = t;
			for (int i = 0; i < items.Count; i++)
			{
				Item it = items[i];
				if (it.tween != null)
				{
					if (!it.tween.active) continue;
					double local = t - it.start;
					if (local >= -Eps || it.tween.position >= 0)
						it.tween.MoveTo(Math.Max(0, local), internalCallbacks && forward, internalCallbacks && forward);
				}
				else if (forward && internalCallbacks && prev < it.start - Eps && t >= it.start - Eps)
				{
					Call(it.callback);
				}
				if (me != moveCount || !active) return;
			}
		}
	}
}
