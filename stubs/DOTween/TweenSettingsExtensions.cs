// DOTween stand-in: the chained settings and controls of a tween (SetEase, SetLoops, OnComplete, Pause, Play...), returning the tween itself.
using System;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.easeType = ease;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
		{
			if (t != null)
			{
				t.easeType = ease;
				t.easeOvershoot = overshoot;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t == null || t.started) return t;
			t.delay = delay;
			t.delayComplete = delay <= 0f;
			return t;
		}

		/// <summary>loops -1 = endlessly.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			// Values below -1 are kept here as given, whereas DOTween turns them into -1, which
			// loops endlessly.
			if (t != null && !t.started) t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.started)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>isIndependentUpdate: the tween runs on unscaled time (Time.timeScale does not slow it).</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null) t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null) t.target = target;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null) t.id = id;
			return t;
		}

		public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween
		{
			if (t != null) t.isRecyclable = recyclable;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			if (t != null) t.autoKill = autoKillOnCompletion;
			return t;
		}

		/// <summary>The end value is taken as an offset from the start value.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null && !t.started) t.isRelative = isRelative;
			return t;
		}

		/// <summary>The target jumps to the given end value now and tweens back to its current value.</summary>
		public static T From<T>(this T t, bool isRelative = false) where T : Tweener
		{
			if (t != null && !t.started) t.SetFrom(isRelative || t.isRelative);
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onUpdate = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onKill = action;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null) t.isPlaying = false;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null && !t.isComplete) t.isPlaying = true;
			return t;
		}
	}
}
