// DOTween stand-in: the DO... shortcuts on Unity objects (Transform, RectTransform, UI graphics, CanvasGroup, AudioSource, Material); each tween's target is the object.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static readonly System.Random s_Random = new System.Random();

		static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, ValueMath<T> math, bool snapping = false)
		{
			TweenerCore<T> t = new TweenerCore<T>(getter, setter, endValue, duration, math);
			t.target = target;
			t.options.snapping = snapping;
			return t;
		}

		// ---- Transform ----
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, ValueMath.OfVector3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.x, x => { Vector3 v = target.localScale; v.x = x; target.localScale = v; }, endValue, duration, ValueMath.OfFloat);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.y, y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration, ValueMath.OfFloat);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position, x => target.position = x, endValue, duration, ValueMath.OfVector3, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, duration, ValueMath.OfFloat, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, ValueMath.OfVector3, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue, duration, ValueMath.OfFloat, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.y, y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, duration, ValueMath.OfFloat, snapping);
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.z, z => { Vector3 v = target.localPosition; v.z = z; target.localPosition = v; }, endValue, duration, ValueMath.OfFloat, snapping);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, false, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, true, endValue, duration, mode);
		}

		/// <summary>Fast: to the rotation of the euler angles by the shortest way; WorldAxisAdd: the angles are added around the world axes.</summary>
		static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			Quaternion start = Quaternion.identity;
			DOGetter<float> getter = () =>
			{
				start = local ? target.localRotation : target.rotation;
				return 0f;
			};
			DOSetter<float> setter = f =>
			{
				Quaternion q = mode == RotateMode.WorldAxisAdd
					? Quaternion.Euler(endValue * f) * start
					: Quaternion.SlerpUnclamped(start, Quaternion.Euler(endValue), f);
				if (local) target.localRotation = q;
				else target.rotation = q;
			};
			return Make(target, getter, setter, 1f, duration, ValueMath.OfFloat);
		}

		/// <summary>Punches the scale towards the given amount and back, vibrato times, ending where it began.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			TweenerCore<Vector3> t = (TweenerCore<Vector3>)DOScale(target, Vector3.zero, duration);
			// The punch follows the sine of Punch below, not DOTween's path of punch points, so
			// the values between start and end differ from DOTween's.
			t.evaluate = (start, time) => start + punch * Punch(time, vibrato, elasticity);
			return t;
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			TweenerCore<Vector3> t = (TweenerCore<Vector3>)DOMove(target, Vector3.zero, duration, snapping);
			Func<float, Vector3> shake = Shake(strength, duration, vibrato, randomness, fadeOut);
			t.evaluate = (start, time) => start + shake(time);
			return t;
		}

		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			Quaternion start = Quaternion.identity;
			Func<float, Vector3> shake = Shake(new Vector3(strength, strength, strength), duration, vibrato, randomness, fadeOut);
			TweenerCore<float> t = (TweenerCore<float>)Make(target, () => { start = target.localRotation; return 0f; },
				f => target.localRotation = start * Quaternion.Euler(shake(f)), 1f, duration, ValueMath.OfFloat);
			t.easeType = Ease.Linear;
			return t;
		}

		// ---- RectTransform ----
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, ValueMath.OfVector2, snapping);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, ValueMath.OfVector2, snapping);
		}

		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			TweenerCore<Vector2> t = (TweenerCore<Vector2>)DOAnchorPos(target, Vector2.zero, duration, snapping);
			Func<float, Vector3> shake = Shake(new Vector3(strength, strength, 0f), duration, vibrato, randomness, fadeOut);
			t.evaluate = (start, time) => { Vector3 s = shake(time); return new Vector2(start.x + s.x, start.y + s.y); };
			return t;
		}

		// ---- UI graphics (Image, Text, RawImage...), CanvasGroup, AudioSource, Material ----
		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return Make(target, () => target.color, x => target.color = x, endValue, duration, ValueMath.OfColor);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ValueMath.OfFloat);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Make(target, () => target.alpha, a => target.alpha = a, endValue, duration, ValueMath.OfFloat);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			if (endValue < 0f) endValue = 0f;
			else if (endValue > 1f) endValue = 1f;
			return Make(target, () => target.volume, v => target.volume = v, endValue, duration, ValueMath.OfFloat);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return Make(target, () => target.color, x => target.color = x, endValue, duration, ValueMath.OfColor);
		}

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return Make(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ValueMath.OfFloat);
		}

		// ---- controls by target ----
		/// <summary>Kills the tweens of this component (first jumping them to their end when complete is true); answers how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		// ---- punch and shake curves ----
		/// <summary>Offset factor of a punch at time t (0..1): vibrato swings that die out; the swings back are scaled by elasticity.</summary>
		static float Punch(float t, int vibrato, float elasticity)
		{
			if (t <= 0f || t >= 1f) return 0f;
			float swing = (float)Math.Sin(t * Math.PI * Math.Max(1, vibrato));
			if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
			return swing * (1f - t);
		}

		/// <summary>A random shake offset by time (0..1): vibrato random points a second, from and back to no offset, fading out when asked.</summary>
		static Func<float, Vector3> Shake(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
		{
			int steps = Math.Max(2, (int)Math.Round(Math.Max(1, vibrato) * Math.Max(duration, 0.1f)));
			Vector3[] points = new Vector3[steps + 1];
			for (int i = 1; i < steps; i++)
			{
				// Randomness here only chooses between offsets alternating at plus and minus
				// strength (0 or less) and offsets random on each axis up to strength (any
				// positive value), while DOTween reads it as an angle in degrees.
				Vector3 dir = randomness <= 0f
					? (i % 2 == 0 ? Vector3.one : -Vector3.one)
					: new Vector3(Next(), Next(), Next());
				points[i] = Vector3.Scale(dir, strength);
			}
			return time =>
			{
				if (time <= 0f || time >= 1f) return Vector3.zero;
				float at = time * steps;
				int i = (int)at;
				Vector3 p = Vector3.LerpUnclamped(points[i], points[i + 1], at - i);
				return fadeOut ? p * (1f - time) : p;
			};
		}

		static float Next()
		{
			return (float)(s_Random.NextDouble() * 2.0 - 1.0);
		}
	}
}
