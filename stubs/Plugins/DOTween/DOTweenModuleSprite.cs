// Stand-in for DOTween's sprite module: a fade on a SpriteRenderer's colour.
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenModuleSprite
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}
	}
}
