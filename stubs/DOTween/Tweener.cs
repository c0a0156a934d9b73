// DOTween stand-in: DG.Tweening.Tweener, a tween that moves one value from its start to its end through a getter and a setter.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
		}

		/// <summary>Turns the tween into a From tween: the target jumps to the given value now and tweens back to where it was.</summary>
		internal abstract void SetFrom(bool relative);
	}

	/// <summary>The value arithmetic a tweener needs for its type.</summary>
	internal sealed class ValueMath<T>
	{
		internal readonly Func<T, T, T> Add;
		internal readonly Func<T, T, T> Sub;
		internal readonly Func<T, float, T> Scale;
		internal readonly Func<T, T> Round;

		internal ValueMath(Func<T, T, T> add, Func<T, T, T> sub, Func<T, float, T> scale, Func<T, T> round)
		{
			Add = add;
			Sub = sub;
			Scale = scale;
			Round = round;
		}
	}

	internal static class ValueMath
	{
		internal static readonly ValueMath<float> OfFloat = new ValueMath<float>(
			(a, b) => a + b, (a, b) => a - b, (a, t) => a * t, a => (float)Math.Round(a));
		internal static readonly ValueMath<Vector2> OfVector2 = new ValueMath<Vector2>(
			(a, b) => new Vector2(a.x + b.x, a.y + b.y), (a, b) => new Vector2(a.x - b.x, a.y - b.y),
			(a, t) => new Vector2(a.x * t, a.y * t), a => new Vector2((float)Math.Round(a.x), (float)Math.Round(a.y)));
		internal static readonly ValueMath<Vector3> OfVector3 = new ValueMath<Vector3>(
			(a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z), (a, b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z),
			(a, t) => new Vector3(a.x * t, a.y * t, a.z * t),
			a => new Vector3((float)Math.Round(a.x), (float)Math.Round(a.y), (float)Math.Round(a.z)));
		internal static readonly ValueMath<Color> OfColor = new ValueMath<Color>(
			(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), (a, b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a),
			(a, t) => new Color(a.r * t, a.g * t, a.b * t, a.a * t), a => a);
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> m_Getter;
		readonly DOSetter<T> m_Setter;
		readonly ValueMath<T> m_Math;
		internal T startValue;
		internal T endValue;
		internal VectorOptions options;
		/// <summary>For shakes and punches: the value from the start value and the eased time (the end value is then the start).</summary>
		internal Func<T, float, T> evaluate;
		bool m_StartupDone;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, ValueMath<T> math)
		{
			m_Getter = getter;
			m_Setter = setter;
			m_Math = math;
			this.endValue = endValue;
			this.duration = duration < 0f ? 0f : duration;
		}

		internal override void Startup()
		{
			if (m_StartupDone) return;
			m_StartupDone = true;
			startValue = m_Getter();
			if (evaluate != null) endValue = startValue;
			else if (isRelative) endValue = m_Math.Add(startValue, endValue);
		}

		internal override void SetFrom(bool relative)
		{
			T current = m_Getter();
			T from = relative ? m_Math.Add(current, endValue) : endValue;
			startValue = from;
			endValue = current;
			m_StartupDone = true;
			m_Setter(from);
		}

		internal override void Apply(int loopIndex, float loopTime, bool callbacks)
		{
			float t = duration > 0f ? loopTime / duration : 1f;
			if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1f - t;
			float eased = EaseCurve.Evaluate(easeType, t, easeOvershoot, easePeriod);
			T from = startValue;
			T to = endValue;
			if (loopType == LoopType.Incremental && loopIndex > 0)
			{
				T step = m_Math.Scale(m_Math.Sub(endValue, startValue), loopIndex);
				from = m_Math.Add(from, step);
				to = m_Math.Add(to, step);
			}
			T value = evaluate != null ? evaluate(from, eased) : m_Math.Add(from, m_Math.Scale(m_Math.Sub(to, from), eased));
			if (options.snapping) value = m_Math.Round(value);
			m_Setter(value);
		}
	}
}
