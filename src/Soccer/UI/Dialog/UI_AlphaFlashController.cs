/*
 * Fades every Graphic under this object, inactive ones included, by rewriting only their alpha.
 * Update runs one of two modes: a looping flash until SetIn or SetOut is called, then a one-way
 * fade that calls its completion action when it reaches the target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// αの点滅. Added alone it flashes its graphics; SetIn / SetOut fade them in or out over a time
	/// instead, then stop.
	/// </summary>
	public class UI_AlphaFlashController : MonoBehaviour
	{
		[SerializeField]
		private float mFlashTime = 0.8f;
		[SerializeField]
		private float mMinAlpha = 0.2f;

		private bool mIsFlash = true;
		private float mTimer;
		private float mFadeTime;
		private float mFromAlpha;
		private float mToAlpha;
		private Action mOnComplete;

		public void SetIn(float time, Action onComplete = null)
		{
			SetFade(0f, 1f, time, onComplete);
		}

		public void SetOut(float time, Action onComplete = null)
		{
			SetFade(1f, 0f, time, onComplete);
		}

		private void SetFade(float from, float to, float time, Action onComplete)
		{
			mIsFlash = false;
			mFromAlpha = from;
			mToAlpha = to;
			mFadeTime = time;
			mTimer = 0f;
			mOnComplete = onComplete;
			SetAlpha(from);
		}

		private void Update()
		{
			mTimer += Time.deltaTime;
			if (mIsFlash)
			{
				// 1 -> mMinAlpha -> 1 once every mFlashTime
				float t = Mathf.PingPong(mTimer * 2f / mFlashTime, 1f);
				SetAlpha(Mathf.Lerp(1f, mMinAlpha, t));
				return;
			}
			// Once a fade is past its time and its action is spent, the alpha is no longer
			// rewritten, so other code can set colours freely.
			if (mOnComplete == null && mTimer > mFadeTime)
			{
				return;
			}
			// A time of zero or less jumps straight to the target alpha on the next frame.
			float rate = mFadeTime <= 0f ? 1f : Mathf.Clamp01(mTimer / mFadeTime);
			SetAlpha(Mathf.Lerp(mFromAlpha, mToAlpha, rate));
			if (rate >= 1f)
			{
				// The action is passed by reference, so the field itself can be emptied, which
				// lets this branch end the fade.
				Soccer.Common.Util.Action.CallOnce(ref mOnComplete);
			}
		}

		private void SetAlpha(float alpha)
		{
			foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
			{
				Color c = g.color;
				c.a = alpha;
				g.color = c;
			}
		}
	}
}
