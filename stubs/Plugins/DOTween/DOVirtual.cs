// Stand-in for DOTween's DOVirtual: a delayed call is a tween with no value whose OnComplete is the call.
namespace DG.Tweening
{
	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tweener t = new Tweener(null, delay);
			t.ignoreTimeScale = ignoreTimeScale;
			t.onComplete = callback;
			return t;
		}
	}
}
