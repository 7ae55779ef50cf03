// Stand-in for DOTween's TweenExtensions: control of one tween (Kill, Complete, IsActive, IsComplete, Duration).
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		// As in DOTween, a null tween is left alone (and is not active).
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete) t.CompleteNow(true);
			t.active = false;
		}

		// Sends the tween to its end and fires its OnComplete; a sequence's inner callbacks are skipped.
		public static void Complete(this Tween t)
		{
			t.CompleteNow(false);
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsComplete(this Tween t)
		{
			return t.completed;
		}

		public static float Duration(this Tween t, bool includeLoops = true)
		{
			return (float)(includeLoops ? t.FullDuration - t.delay : t.LoopDuration);
		}
	}
}
