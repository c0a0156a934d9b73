// DOTween stand-in: DG.Tweening.DOTween, the settings and the manager that plays every tween once a frame on the Unity stand-in's loop (EngineLoop.Tick).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTween
	{
		/// <summary>Speed of every tween (1 = normal).</summary>
		public static float timeScale = 1f;
		public static Ease defaultEaseType = Ease.OutQuad;
		public static LoopType defaultLoopType = LoopType.Restart;
		public static bool defaultAutoKill = true;
		public static bool defaultRecyclable;
		/// <summary>Safe mode: a tween whose target was destroyed, or whose setter throws, is killed quietly.</summary>
		public static bool useSafeMode = true;
		public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

		static readonly List<Tween> s_Tweens = new List<Tween>();
		static bool s_Hooked;
		static int s_LastFrame;

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
			if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
			if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
			Hook();
		}

		static void Hook()
		{
			if (s_Hooked) return;
			s_Hooked = true;
			EngineLoop.Tick += Update;
		}

		internal static void Register(Tween t)
		{
			Hook();
			CheckReset();
			s_Tweens.Add(t);
		}

		/// <summary>Once a frame: every playing tween that is not inside a sequence moves on by the frame's time.</summary>
		static void Update(float deltaTime)
		{
			CheckReset();
			float scaled = Time.deltaTime * timeScale;
			float unscaled = Time.unscaledDeltaTime * timeScale;
			Exception first = null;
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.active || !t.isPlaying || t.sequenceParent != null) continue;
				if (useSafeMode && t.TargetDestroyed())
				{
					t.KillNow(false);
					continue;
				}
				try
				{
					t.Update(t.isIndependentUpdate ? unscaled : scaled);
				}
				catch (Exception e)
				{
					if (useSafeMode) t.KillNow(false);
					if (first == null) first = e;
				}
			}
			s_Tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
			if (first != null) ExceptionDispatchInfo.Capture(first).Throw();
		}

		/// <summary>When the loop was reset (a new run), the tweens of the old run go, without callbacks.</summary>
		static void CheckReset()
		{
			if (Time.frameCount < s_LastFrame) KillAllNow();
			s_LastFrame = Time.frameCount;
		}

		static void KillAllNow()
		{
			foreach (Tween t in s_Tweens.ToArray()) t.KillNow(false);
			s_Tweens.Clear();
		}

		/// <summary>Tweens (not inside a sequence) whose target or id is the given one, or all of them.</summary>
		internal static List<Tween> Find(object targetOrId, bool all = false)
		{
			return s_Tweens.FindAll(t => t.active && t.sequenceParent == null &&
				(all || (targetOrId != null && (Equals(targetOrId, t.target) || Equals(targetOrId, t.id)))));
		}

		static int Each(List<Tween> tweens, Action<Tween> action)
		{
			foreach (Tween t in tweens) action(t);
			return tweens.Count;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, ValueMath.OfFloat);
		}

		/// <summary>A tween of no target: the setter gets the values from fromValue to endValue.</summary>
		public static Tweener To(DOSetter<float> setter, float fromValue, float endValue, float duration)
		{
			float value = fromValue;
			return new TweenerCore<float>(() => value, x => { value = x; setter(x); }, endValue, duration, ValueMath.OfFloat);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Kills the tweens of the target or id (first jumping them to their end when complete is true); answers how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return Each(Find(targetOrId), t => t.DoKill(complete));
		}

		public static int KillAll(bool complete = false)
		{
			return Each(Find(null, true), t => t.DoKill(complete));
		}

		/// <summary>Jumps the tweens of the target or id to their end, calling OnComplete; answers how many.</summary>
		public static int Complete(object targetOrId, bool withCallbacks = false)
		{
			return Each(Find(targetOrId), t => t.Complete(withCallbacks));
		}

		public static int CompleteAll(bool withCallbacks = false)
		{
			return Each(Find(null, true), t => t.Complete(withCallbacks));
		}

		public static bool IsTweening(object targetOrId)
		{
			return Find(targetOrId).Exists(t => t.IsPlaying());
		}
	}
}
