// Stand-in for DOTween's Tweener: takes one value from its start (read when it starts) to its end.
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		readonly float duration;
		bool started;
		internal Action capture;             // reads the start value (and the end, when relative)
		internal Action<float> apply;        // sets the value at a progress (0 start .. 1 end, beyond for increments)

		internal Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			DOTween.Register(this);
		}

		internal override double LoopDuration { get { return duration; } }

		internal override void Render(int loop, double inLoop, bool internalCallbacks)
		{
			if (apply == null) return;
			if (!started)
			{
				started = true;
				if (capture != null) capture();
			}
			float p = duration > 0 ? (float)(inLoop / duration) : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			else if (loopType == LoopType.Incremental) p += loop;
			apply(p + outerIncrement);
		}
	}
}
