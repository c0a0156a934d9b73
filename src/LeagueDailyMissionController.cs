/*
 * Shows one daily league mission: its condition row, reward icon and amount, and a countdown to
 * the day's end that fires a timeout callback. SetData or SetDataNoGet loads the mission and
 * stores endTime and onTimeout; Update then recomputes restTime against server time every frame.
 * ShowClear reveals the clear stamp and schedules its sound, and coMissionClear forwards to the
 * condition row's stamp animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Soccer.Common;
using Soccer.Common.Util;
using PlayerReward = Soccer.Common.PresentDetailModel;

/// <summary>
/// リーグデイリーミッション表示Controller
/// </summary>
public class LeagueDailyMissionController : MonoBehaviour 
{
	#region 定数
	/// <summary>
	/// ＜あと n日＞
	/// </summary>
	private const string FORMAT_LIMIT_DAY = "＜あと {0}日＞";

	/// <summary>
	/// ＜あと n時間＞
	/// </summary>
	private const string FORMAT_LIMIT_HOUR = "＜あと {0}時間＞";

	/// <summary>
	/// ＜あと n分＞
	/// </summary>
	private const string FORMAT_LIMIT_MINUTE = "＜あと {0}分＞";

	/// <summary>
	/// ＜あと n秒＞
	/// </summary>
	private const string FORMAT_LIMIT_SECOND = "＜あと {0}秒＞";
	#endregion

	#region インスペクタ変数
	/// <summary>
	/// ミッション
	/// </summary>
	[SerializeField]
	LeagueConditionNode m_Condition;

	/// <summary>
	/// 報酬画像
	/// </summary>
	[SerializeField]
	Image m_RewardImage;

	/// <summary>
	/// 報酬数
	/// </summary>
	[SerializeField]
	Text m_RewardAmount;

	/// <summary>
	/// ＋画像
	/// </summary>
	[SerializeField]
	Image m_AddImage;

	/// <summary>
	/// 時間制限
	/// </summary>
	[SerializeField]
	Text m_Timelimit;

	/// <summary>
	/// クリア画像
	/// </summary>
	[SerializeField]
	GameObject m_Clear;
	#endregion

	#region 変数
	/// <summary>
	/// 終了時刻
	/// </summary>
	DateTime endTime;

	/// <summary>
	/// 終了時コールバック
	/// </summary>
	System.Action onTimeout = null;

	/// <summary>
	/// 残り時間
	/// </summary>
	TimeSpan restTime;
	#endregion

	/// <summary>
	/// リーグデータのセット
	/// </summary>
	public void SetData( SubMissionModel.Param sub, PresentDetailModel.Param reward, int dailyEndTime, System.Action timeout = null)
	{
		// dailyEndTime is in Unix seconds and the epoch is converted to local time first, so
		// endTime is a local DateTime; e.g. 86400 gives one day after the epoch in local time.
		endTime = new DateTime(1970, 1, 1).ToLocalTime() + TimeSpan.FromSeconds(dailyEndTime);
		onTimeout = timeout;
		// Clear state is Count >= TargetCount, e.g. 5 of 5 shows the mark.
		m_Condition.SetData((sub.Count >= sub.TargetCount),sub.Text, sub.Count, sub.TargetCount);
		
		// The countdown label is hidden once Count reaches TargetCount, but Update still writes
		// its text, since Update checks only for null.
		if (m_Timelimit != null)
			m_Timelimit.enabled = sub.Count < sub.TargetCount;

		// Reward type selects the icon source, and a type not listed here keeps whatever sprite
		// and scale the image had before. Player cards are squeezed to 0.8 horizontally; every
		// other listed type resets to unit scale.
		switch ((PlayerReward.Type)reward.Type) {
		case PlayerReward.Type.Customize:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(reward.ValueId, true));
			m_RewardImage.transform.localScale = new Vector3(0.8f, 1f, 1f);
			break;
		
		case PlayerReward.Type.Diamond:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Gold:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Gold(false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Item:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(reward.ValueId, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Spirit:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit(false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.GachaTicket:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket(reward.ValueId, 0));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Building:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(reward.ValueId, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		}
		// An Amount of 100 shows as "×100".
		m_RewardAmount.text = string.Format ("×{0}", reward.Amount );
		// A fresh load always hides the clear stamp; ShowClear brings it back.
		if (m_Clear != null) {
			m_Clear.SetActive(false);
		}
		if (m_AddImage != null) {
			m_AddImage.enabled = sub.Count >= sub.TargetCount;
		}
	}

	public void ShowClear ()
	{
		if (m_Clear != null) {
			m_Clear.SetActive(true);
			// Invoke calls by method name, so renaming PlayClearSE stops the sound without a
			// compile error; the sound plays 0.7 s after the stamp is activated.
			Invoke("PlayClearSE", 0.7f);
		}
	}

	void PlayClearSE ()
	{
		Singleton<SoundUtil>.I.CallSE(SoundUtil.SE.MISSION_CLEAR);
	}

	/// <summary>
	/// スタンプ未取得のデータのセット
	/// </summary>
	public void SetDataNoGet(SubMissionModel.Param sub, PresentDetailModel.Param reward, int dailyEndTime, System.Action timeout = null)
	{
		endTime = new DateTime(1970, 1, 1).ToLocalTime() + TimeSpan.FromSeconds(dailyEndTime);
		onTimeout = timeout;
		// Unlike SetData, the clear mark is forced off even when the target is reached, and the
		// clear stamp and plus image keep their previous state.
		m_Condition.SetData(false,sub.Text, sub.Count, sub.TargetCount);
		
		if (m_Timelimit != null)
			m_Timelimit.enabled = sub.Count < sub.TargetCount;

		switch ((PlayerReward.Type)reward.Type) {
		case PlayerReward.Type.Customize:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(reward.ValueId, true));
			m_RewardImage.transform.localScale = new Vector3(0.8f, 1f, 1f);
			break;
		
		case PlayerReward.Type.Diamond:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Gold:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Gold(false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Item:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(reward.ValueId, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Spirit:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit(false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.GachaTicket:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket(reward.ValueId, 0));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		case PlayerReward.Type.Building:
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(reward.ValueId, false));
			m_RewardImage.transform.localScale = Vector3.one;
			break;
		}
		m_RewardAmount.text = string.Format ("×{0}", reward.Amount );
	}

	/// <summary>
	/// ミッションが達成されたときのアニメーション
	/// </summary>
	public IEnumerator coMissionClear()
	{
		// Waits until the condition row's stamp animation ends or its isSkip is set.
		yield return StartCoroutine(m_Condition.StartGetAnim());
	}

	void Update()
	{
		if (m_Timelimit != null)
		{
			// restTime is recomputed from server time every frame, and its components are shown
			// coarsest first. E.g. 1 day 5 hours shows the day format with 1; 3 h 20 min shows the
			// hour format with 3.
			restTime = endTime - Singleton<DataManager>.I.TimeData.GetServerNow();

			if (restTime.Days > 0)
			{
				m_Timelimit.text = string.Format(FORMAT_LIMIT_DAY, restTime.Days);
			}
			else if (restTime.Hours > 0)
			{
				m_Timelimit.text = string.Format(FORMAT_LIMIT_HOUR, restTime.Hours);
			}
			else if (restTime.Minutes > 0)
			{
				m_Timelimit.text = string.Format(FORMAT_LIMIT_MINUTE, restTime.Minutes);
			}
			else if (restTime.Seconds > 0)
			{
				m_Timelimit.text = string.Format(FORMAT_LIMIT_SECOND, restTime.Seconds);
			}
			else
			{
				// Reached when every component is zero or negative, including under one second
				// left, e.g. 0.4 s. This branch runs again on every later frame; onTimeout is
				// passed by ref so CallOnce can change the field.
				m_Timelimit.text = string.Empty;
				Soccer.Common.Util.Action.CallOnce(ref onTimeout);
			}
		}
	}
}
