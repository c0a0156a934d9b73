/*
 * Drives a full-screen image panel that fades to opaque (Out) or to transparent (In) so it can
 * cover the screen. In and Out advance frame by frame in Update on unscaled time, with an optional
 * delay, and their callback runs one frame after the fade ends. OutCoroutine and InCoroutine do
 * the same work with coroutines on scaled time. During Out the alpha never decreases and during In
 * it never increases, so a fade never reverses the panel's current alpha. The object is
 * deactivated after a fade-in completes.
 */
using Soccer.UI.Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	public class UI_Fade : MonoBehaviour
	{
		public const float DEFAULT_FADE_SECONDS = 0.12f;

		FadeState mFadeState = FadeState.None;
		/// <summary>
		/// Remembers which fade just finished, so that Update deactivates the object only after a
		/// fade-in.
		/// </summary>
		FadeState mEndedFadeState = FadeState.None;

		[SerializeField]
		GameObject PanelGo = null;
		Image ImgPanel;

		float PastTime;
		float FadeTime;
		float DelayTime;

		/// <summary>
		/// This is set when a fade completes. The next Update with no fade running then calls
		/// Callback and clears the flag.
		/// </summary>
		bool		EndCallbackFlag = false;
		Action		Callback		= null;

		Color FadeColor = Color.black;

		public Color FadeColorValue
		{
			set
			{
				FadeColor = value;
			}
		}

		void Awake()
		{
			ImgPanel = PanelGo.GetComponent<Image>();

			// The object starts inactive, and every fade entry point reactivates it.
			gameObject.SetActive( false );

			var canvas = GetComponent<Canvas>();
			if ( canvas != null )
				Singleton<UI_CameraManager>.I.ChangeRenderModeCamera( GetComponent<Canvas>(), true );
		}

		public float GetCurrentAlpha()
		{
			return ImgPanel.color.a;
		}

		/// <summary>
		/// 画面全体を覆い何もタップを受け付けないフェードを表示しているかどうか
		/// </summary>
		/// <returns>true: フェード中 false: フェードはしていない</returns>
		public bool IsFadeNow()
		{
			// SetInputOff leaves the panel enabled at alpha 0, and in that state this method still
			// returns false.
			return GetCurrentAlpha() > 0;
		}

		public void SetInputOff()
		{
			ImgPanel.enabled = true;
			ImgPanel.color = Color.clear;
		}

		public void SetInputOn()
		{
			ImgPanel.enabled = false;
		}

		public void Out()
		{
			Out( null, DEFAULT_FADE_SECONDS );
		}

		public void Out( Action onComplete, float seconds = DEFAULT_FADE_SECONDS, float delay = 0 )
		{
			// A callback left pending by an interrupted fade is passed to CallOnce before
			// onComplete replaces it.
			Soccer.Common.Util.Action.CallOnce( ref Callback );

			ImgPanel.enabled = true;
			mFadeState = FadeState.Out;
			FadeTime = seconds;
			DelayTime = delay;
			PastTime = 0.0f;
			Callback = onComplete;

			EndCallbackFlag = false;

			gameObject.SetActive( true );
		}

		/// <summary>
		/// 引数の時間でフェードアウトし onComplete を呼び出す
		/// </summary>
		public void OutCoroutine( Action onComplete = null, float seconds = DEFAULT_FADE_SECONDS, float delay = 0 )
		{
			gameObject.SetActive( true );

			ImgPanel.enabled = true;
			StartCoroutine( coOut( onComplete, seconds, delay ) );
		}

		IEnumerator coOut( Action onComplete, float seconds, float delay )
		{
			// WaitForSeconds and Time.time follow Time.timeScale, unlike Update, which uses
			// unscaled time.
			yield return new WaitForSeconds( delay );

			float goal = Time.time + seconds;

			Color FadeColor = ImgPanel.color;

			while ( goal > Time.time )
			{
				// Example: with seconds 0.12 and 0.06 left, ratio is 0.5. Max keeps a panel that
				// is already darker from getting lighter.
				float ratio = 1.0f - ((goal - Time.time) / seconds);

				FadeColor.a = Mathf.Max( FadeColor.a, ratio );

				ImgPanel.color = FadeColor;

				yield return null;
			}

			// The loop exits before ratio reaches 1, so the final alpha is set exactly here.
			FadeColor.a = 1.0f;
			ImgPanel.color = FadeColor;

			Soccer.Common.Util.Action.CallOnce( ref onComplete );
		}

		/// <summary>
		/// 引数の時間でフェードインし onComplete を呼び出す
		/// </summary>
		public void InCoroutine( Action onComplete = null, float seconds = DEFAULT_FADE_SECONDS, float delay = 0 )
		{
			gameObject.SetActive( true );

			ImgPanel.enabled = true;
			StartCoroutine( coIn( onComplete, seconds, delay ) );
		}

		IEnumerator coIn( Action onComplete, float seconds, float delay )
		{
			yield return new WaitForSeconds( delay );

			float goal = Time.time + seconds;

			Color FadeColor = ImgPanel.color;

			while ( goal > Time.time )
			{
				float ratio = (goal - Time.time) / seconds;

				FadeColor.a = Mathf.Min( FadeColor.a, ratio );

				ImgPanel.color = FadeColor;

				yield return null;
			}

			FadeColor.a = 0.0f;
			ImgPanel.color = FadeColor;

			Soccer.Common.Util.Action.CallOnce( ref onComplete );

			gameObject.SetActive( false );
		}

		public void In()
		{
			In( null, DEFAULT_FADE_SECONDS );
		}

		public void In( Action onComplete, float seconds = DEFAULT_FADE_SECONDS, float delay = 0 )
		{
			Soccer.Common.Util.Action.CallOnce( ref Callback );

			ImgPanel.enabled = true;
			mFadeState = FadeState.In;
			FadeTime = seconds;
			DelayTime = delay;
			PastTime = 0.0f;
			Callback = onComplete;

			EndCallbackFlag = false;
			gameObject.SetActive( true );
		}

		void Update()
		{
			if ( mFadeState == FadeState.None )
			{
				if ( EndCallbackFlag )
				{
					bool isFadeIn = (mEndedFadeState == FadeState.In);

					Soccer.Common.Util.Action.CallOnce( ref Callback );

					if ( isFadeIn )
					{
						gameObject.SetActive( false );
					}

					EndCallbackFlag = false;
				}
				return;
			}

			// Unscaled time keeps fades running while Time.timeScale is 0.
			PastTime += Time.unscaledDeltaTime;

			if ( PastTime < DelayTime )
			{
				return;
			}

			// Example: with delay 0.1, FadeTime 0.12 and PastTime 0.16, ratio is 0.5. Values above
			// 1 are clamped below.
			float ratio = (PastTime - DelayTime) / FadeTime;

			FadeColor = ImgPanel.color;

			if ( ratio > 1.0f )
			{
				ratio = 1f;
			}

			if ( mFadeState == FadeState.Out )
			{
				FadeColor.a = Mathf.Max( FadeColor.a, ratio );
			}
			
			if ( mFadeState == FadeState.In )
			{
				FadeColor.a = Mathf.Min( FadeColor.a, 1 - ratio );
			}

			ImgPanel.color = FadeColor;

			if ( ratio >= 1.0f )
			{
				if ( mFadeState == FadeState.In )
				{
					// Disabling the panel after a fade-in stops it from covering the screen.
					ImgPanel.enabled = false;
				}

				mEndedFadeState = mFadeState;
				mFadeState = FadeState.None;

				EndCallbackFlag = true;
			}
		}

		public enum FadeState
		{
			None,

			Out,
			In,
		}
	}
}
