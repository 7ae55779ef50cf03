// Stand-in for DOTween's ShortcutExtensions: tweens on a Transform (move, scale, rotate, punch, path, blendable move), a Camera shake, and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here and in the other move shortcuts below; in DOTween,
		/// true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
		}

		// Fast turns each axis the short way to the end angles; FastBeyond360 turns by the whole difference.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
		}

		static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener tw = new Tweener(target, duration);
			Vector3 from = Vector3.zero, to = endValue;
			tw.capture = () =>
			{
				from = get();
				to = tw.relative ? from + endValue : endValue;
				if (mode == RotateMode.Fast)
					to = from + new Vector3(ShortWay(from.x, to.x), ShortWay(from.y, to.y), ShortWay(from.z, to.z));
			};
			tw.apply = p => set(Vector3.LerpUnclamped(from, to, p));
			return tw;
		}

		static float ShortWay(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}

		// A shake that swings vibrato times about the start, dying out, and ends back at the start.
		static float Punch(float p, int vibrato)
		{
			return (float)(Math.Sin(p * Math.PI * vibrato) * (1 - p));
		}

		static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato)
		{
			Tweener tw = new Tweener(target, duration);
			Vector3 from = Vector3.zero;
			tw.capture = () => from = get();
			tw.apply = p => set(from + punch * Punch(Mathf.Clamp01(p), vibrato));
			return tw;
		}

		/// <summary>
		/// Elasticity is ignored here and in DOPunchRotation; in DOTween it sets how far the punch
		/// swings back past the start.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato);
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato);
		}

		// Moves by byValue, adding only its own change each frame, so other moves on the same transform add up.
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
		{
			Tweener tw = new Tweener(target, duration);
			float last = 0;
			tw.apply = p =>
			{
				target.position = target.position + byValue * (p - last);
				last = p;
			};
			return tw;
		}

		// Follows straight lines from the current position through each point, at an even speed.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathType, resolution and gizmoColor are ignored, so a path is always straight
			// segments; in DOTween, CatmullRom gives a curve through the points.
			Tweener tw = new Tweener(target, duration);
			Vector3[] points = null;
			float[] lengths = null;
			float total = 0;
			tw.capture = () =>
			{
				points = new Vector3[path.Length + 1];
				points[0] = target.position;
				path.CopyTo(points, 1);
				lengths = new float[path.Length];
				for (int i = 0; i < path.Length; i++)
				{
					lengths[i] = Vector3.Distance(points[i], points[i + 1]);
					total += lengths[i];
				}
			};
			tw.apply = p =>
			{
				float dist = Mathf.Clamp01(p) * total;
				for (int i = 0; i < lengths.Length; i++)
				{
					if (dist <= lengths[i] || i == lengths.Length - 1)
					{
						target.position = Vector3.LerpUnclamped(points[i], points[i + 1], lengths[i] > 0 ? Mathf.Clamp01(dist / lengths[i]) : 1);
						return;
					}
					dist -= lengths[i];
				}
			};
			return tw;
		}

		// Moves the camera about its start by up to strength (fading out if asked), then puts it back.
		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			// Randomness and vibrato are ignored here: each frame picks any direction in the x-y
			// plane, whereas DOTween uses them to limit how random and how frequent the shake is.
			Tweener tw = new Tweener(target, duration);
			Vector3 from = Vector3.zero;
			System.Random random = new System.Random();
			tw.capture = () => from = target.transform.localPosition;
			tw.apply = p =>
			{
				if (p >= 1)
				{
					target.transform.localPosition = from;
					return;
				}
				float size = strength * (fadeOut ? 1 - p : 1);
				double angle = random.NextDouble() * Math.PI * 2;
				target.transform.localPosition = from + new Vector3((float)Math.Cos(angle) * size, (float)Math.Sin(angle) * size, 0);
			};
			return tw;
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
