/*
 * Shows a league's title, start and end dates, logo and a live countdown. Four setters put the
 * view into running, past, off-season or aggregating mode. Each fills the texts, decides through
 * isCountDown whether Update should count down, and sets the target time countTime and the
 * callback. Update then recalculates the remaining time against server time each frame; when time
 * runs out it stops counting, shows the finished text and invokes the callback. isOyasumi chooses
 * between the until-end and until-opening wordings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// リーグ情報表示Controller
	/// </summary>
	public class LeagueInfoController : MonoBehaviour 
	{
		#region 定数
		/// <summary>
		/// ＜終了まであと n日＞
		/// </summary>
		private const string FORMAT_LIMIT_DAY = "＜終了まであと {0}日＞";
	
		/// <summary>
		/// ＜終了まであと n時間＞
		/// </summary>
		private const string FORMAT_LIMIT_HOUR = "＜終了まであと {0}時間＞";
	
		/// <summary>
		/// ＜終了まであと n分＞
		/// </summary>
		private const string FORMAT_LIMIT_MINUTE = "＜終了まであと {0}分＞";
	
		/// <summary>
		/// ＜終了まであと n秒＞
		/// </summary>
		private const string FORMAT_LIMIT_SECOND = "＜終了まであと {0}秒＞";

		/// <summary>
		/// ＜開催まであと n日＞
		/// </summary>
		private const string FORMAT_START_DAY = "＜開催まであと {0}日＞";

		/// <summary>
		/// ＜開催まであと n時間＞
		/// </summary>
		private const string FORMAT_START_HOUR = "＜開催まであと {0}時間＞";

		/// <summary>
		/// ＜開催まであと n分＞
		/// </summary>
		private const string FORMAT_START_MINUTE = "＜開催まであと {0}分＞";

		/// <summary>
		/// ＜開催まであと n秒＞
		/// </summary>
		private const string FORMAT_START_SECOND = "＜開催まであと {0}秒＞";
		#endregion

		#region インスペクタ変数
		/// <summary>
		/// グランプリロゴ
		/// </summary>
		[SerializeField]
		Image m_GrandprixIimage;

		/// <summary>
		/// リーグ名
		/// </summary>
		[SerializeField]
		Text m_Title;

		/// <summary>
		/// 開始時間
		/// </summary>
		[SerializeField]
		Text m_StartDate;

		/// <summary>
		/// 終了時間
		/// </summary>
		[SerializeField]
		Text m_EndDate;

		/// <summary>
		/// 残り時間
		/// </summary>
		[SerializeField]
		Text m_Timelimt;
		#endregion

		#region 変数
		/// <summary>
		/// 基準時間
		/// </summary>
		readonly System.DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0).ToLocalTime();

		/// <summary>
		/// 終了までの時間
		/// </summary>
		DateTime countTime;

		/// <summary>
		/// 時間切れコールバック
		/// </summary>
		System.Action onCountFinish;

		/// <summary>
		/// カウントダウン中か
		/// </summary>
		bool isCountDown;

		/// <summary>
		/// お休み中か
		/// </summary>
		bool isOyasumi;

		/// <summary>
		/// The logo sprite is captured from the image on the first setter call, before any caption
		/// image replaces it, so every later call without a caption can restore it.
		/// </summary>
		Sprite defaultLogo;

		/// <summary>
		/// 残り時間
		/// </summary>
		TimeSpan restTime;
		#endregion

		/// <summary>
		/// リーグデータのセット
		/// </summary>
		public void SetData(LeagueModelAbstract.Param param, System.Action onCountFinish, bool forceShow = false)
		{
			// Running mode counts toward CloseAt with the until-end wording.
			isOyasumi = false;

			// With a league given, forceShow shows it even after CloseAt.
			if (param != null && (Singleton<DataManager>.I.TimeData.IsInTime(param.CloseAt) || forceShow))
			{
				m_Title.text = param.Name;
				// Timestamps are Unix seconds added to the local-time epoch. "M/d" drops leading
				// zeros, e.g. 3/5 14:07, while the other setters use "MM/dd", giving 03/05 14:07.
				m_StartDate.text = (baseTime + TimeSpan.FromSeconds(param.OpenAt)).ToString("M/d HH:mm");
				countTime = baseTime + TimeSpan.FromSeconds(param.CloseAt);
				m_EndDate.text = countTime.ToString("M/d HH:mm");
				
				if (m_Timelimt != null)
				{
					this.onCountFinish = onCountFinish;
					// The countdown starts only when there is a label and time is left.
					// isCountDown is set true only inside these m_Timelimt null checks, so Update
					// never writes to a missing label.
					isCountDown = (countTime - Singleton<DataManager>.I.TimeData.GetServerNow()).TotalSeconds > 0;

					if (!isCountDown)
					{
						m_Timelimt.text = "＜  終了  ＞";
					}
				}
			}
			else
			{
				m_Title.text = "開催しておりません";
				m_StartDate.text = "--/-- --:--";
				// The pattern has no date or time specifiers, so countTime's value, possibly left
				// from an earlier call, does not show; '/' and ':' become the culture's
				// separators.
				m_EndDate.text = countTime.ToString("--/-- --:--");
				// Clearing the callback keeps an earlier league's callback from being invoked
				// later.
				this.onCountFinish = null;

				if (m_Timelimt != null)
				{
					isCountDown = false;
					m_Timelimt.text = string.Empty;
				}
			}

			// The fallback logo is captured only once, so a caption sprite set by an earlier call
			// is never taken for it.
			if(defaultLogo == null && m_GrandprixIimage != null){
				defaultLogo = m_GrandprixIimage.sprite;
			}
			
			if (m_GrandprixIimage != null) {
				if(param != null && param.CaptionImageId > 0){
					m_GrandprixIimage.SetAssetBundleSprite (AssetBundleManager.Grandprix.CaptionImage (param.CaptionImageId));	
				}else{
					m_GrandprixIimage.enabled = true;
					m_GrandprixIimage.sprite = defaultLogo;
				}
			}
		}


		/// <summary>
		/// リーグデータのセット
		/// </summary>
		public void SetPastData(LeagueModelAbstract.Param param)
		{
			// Past mode shows dates only, with no countdown and no callback.
			isOyasumi = false;

			if (param != null)
			{
				m_Title.text = param.Name;
				m_StartDate.text = (baseTime + TimeSpan.FromSeconds(param.OpenAt)).ToString("MM/dd HH:mm");
				countTime = baseTime + TimeSpan.FromSeconds(param.CloseAt);
				m_EndDate.text = countTime.ToString("MM/dd HH:mm");
				onCountFinish = null;

				if (m_Timelimt != null)
				{
					isCountDown = false;
					m_Timelimt.text = string.Empty;
				}
			}
			else
			{
				m_Title.text = "開催しておりません";
				m_StartDate.text = "--/-- --:--";
				m_EndDate.text = countTime.ToString("--/-- --:--");
				onCountFinish = null;

				if (m_Timelimt != null)
				{
					isCountDown = false;
					m_Timelimt.text = string.Empty;
				}
			}

			if(defaultLogo == null && m_GrandprixIimage != null){
				defaultLogo = m_GrandprixIimage.sprite;
			}
			
			if (m_GrandprixIimage != null) {
				if(param != null && param.CaptionImageId > 0){
					m_GrandprixIimage.SetAssetBundleSprite (AssetBundleManager.Grandprix.CaptionImage (param.CaptionImageId));	
				}else{
					m_GrandprixIimage.enabled = true;
					m_GrandprixIimage.sprite = defaultLogo;
				}
			}
		}

		/// <summary>
		/// リーグデータのセット
		/// </summary>
		public void SetOyasumiData(LeagueModelAbstract.Param param, System.Action onCountFinish)
		{
			// Off-season mode counts toward OpenAt with the until-opening wording, while the
			// league is still within CloseAt.
			isOyasumi = true;

			if (param != null && Singleton<DataManager>.I.TimeData.IsInTime(param.CloseAt))
			{
				m_Title.text = param.Name;
				countTime = baseTime + TimeSpan.FromSeconds(param.OpenAt);
				m_StartDate.text = (baseTime + TimeSpan.FromSeconds(param.OpenAt)).ToString("MM/dd HH:mm");
				m_EndDate.text = (baseTime + TimeSpan.FromSeconds(param.CloseAt)).ToString("MM/dd HH:mm");
				
				if (m_Timelimt != null)
				{
					this.onCountFinish = onCountFinish;
					isCountDown = (countTime - Singleton<DataManager>.I.TimeData.GetServerNow()).TotalSeconds > 0;

					if (!isCountDown)
					{
						m_Timelimt.text = "＜  終了  ＞";
					}
				}
			}
			else
			{
				m_Title.text = "開催しておりません";
				m_StartDate.text = "--/-- --:--";
				m_EndDate.text = countTime.ToString("--/-- --:--");
				this.onCountFinish = null;

				if (m_Timelimt != null)
				{
					isCountDown = false;
					// With no league in time, the label shows a wait-for-next-league message
					// instead of being emptied.
					m_Timelimt.text = "次回開催までお待ちください";
				}
			}

			if(defaultLogo == null && m_GrandprixIimage != null){
				defaultLogo = m_GrandprixIimage.sprite;
			}
			
			if (m_GrandprixIimage != null) {
				if(param != null && param.CaptionImageId > 0){
					m_GrandprixIimage.SetAssetBundleSprite (AssetBundleManager.Grandprix.CaptionImage (param.CaptionImageId));	
				}else{
					m_GrandprixIimage.enabled = true;
					m_GrandprixIimage.sprite = defaultLogo;
				}
			}
		}

		/// <summary>
		/// リーグデータのセット
		/// </summary>
		public void SetAggregatingData(LeagueModelAbstract.Param param)
		{
			// Aggregating mode shows the dates, but counting always stops and the callback is
			// dropped, whatever param is.
			isOyasumi = false;

			if (param != null)
			{
				m_Title.text = param.Name;
				m_StartDate.text = (baseTime + TimeSpan.FromSeconds(param.OpenAt)).ToString("MM/dd HH:mm");
				countTime = baseTime + TimeSpan.FromSeconds(param.CloseAt);
				m_EndDate.text = countTime.ToString("MM/dd HH:mm");
			}
			else
			{
				m_Title.text = "開催しておりません";
				m_StartDate.text = "--/-- --:--";
				m_EndDate.text = countTime.ToString("--/-- --:--");
			}

			onCountFinish = null;

			if (m_Timelimt != null)
			{
				isCountDown = false;
				if(param != null && param.BeAggregatedAt > 0){
					// Literal characters pass through the custom format, so a BeAggregatedAt of
					// 3/5 14:00 local shows "3/5 14" followed by the announcement text.
					m_Timelimt.text = (baseTime + TimeSpan.FromSeconds(param.BeAggregatedAt)).ToString("M/d H時発表予定");
				}else{
					m_Timelimt.text = "ただいま集計中";
				}
			}

			if(defaultLogo == null && m_GrandprixIimage != null){
				defaultLogo = m_GrandprixIimage.sprite;
			}
			
			if (m_GrandprixIimage != null) {
				if(param != null && param.CaptionImageId > 0){
					m_GrandprixIimage.SetAssetBundleSprite (AssetBundleManager.Grandprix.CaptionImage (param.CaptionImageId));	
				}else{
					m_GrandprixIimage.enabled = true;
					m_GrandprixIimage.sprite = defaultLogo;
				}
			}
		}

		void Update()
		{
			// This is true only after SetData or SetOyasumiData found time left and a label
			// exists.
			if (isCountDown)
			{
				if(!isOyasumi){
					restTime = countTime - Singleton<DataManager>.I.TimeData.GetServerNow();

					// Components are checked coarsest first: e.g. 2 days 3 hours shows 2 days, and
					// 45 min 10 s shows 45 minutes.
					if (restTime.Days > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_LIMIT_DAY, restTime.Days);
					}
					else if (restTime.Hours > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_LIMIT_HOUR, restTime.Hours);
					}
					else if (restTime.Minutes > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_LIMIT_MINUTE, restTime.Minutes);
					}
					else if (restTime.Seconds > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_LIMIT_SECOND, restTime.Seconds);
					}
					else
					{
						// Reached at zero, at negative time, or with under one second left such as
						// 0.4 s. Clearing isCountDown first means Update takes this path only
						// once, until a setter restarts the countdown.
						isCountDown = false;
						m_Timelimt.text = "＜  終了  ＞";
						Soccer.Common.Util.Action.CallOnce(ref onCountFinish);
					}
				}else{
					restTime = countTime - Singleton<DataManager>.I.TimeData.GetServerNow();
					
					if (restTime.Days > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_START_DAY, restTime.Days);
					}
					else if (restTime.Hours > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_START_HOUR, restTime.Hours);
					}
					else if (restTime.Minutes > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_START_MINUTE, restTime.Minutes);
					}
					else if (restTime.Seconds > 0)
					{
						m_Timelimt.text = string.Format(FORMAT_START_SECOND, restTime.Seconds);
					}
					else
					{
						// This branch ends the same way as the running branch, so the finished
						// text is shown in off-season mode too once the opening time is reached.
						isCountDown = false;
						m_Timelimt.text = "＜  終了  ＞";
						Soccer.Common.Util.Action.CallOnce(ref onCountFinish);
					}
				}
			}
		}
	}
}
