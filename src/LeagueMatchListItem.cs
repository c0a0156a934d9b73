/*
 * Fills one opponent row in the league match list from user, opponent and match-rule data, and
 * starts a match against that opponent when clicked. SetData stores all three params, and
 * OnClickItem later reads them, so SetData must run with a non-null opponent before the row is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;
using Soccer.Common;
using System.Collections.Generic;
using Soccer.Common.Util;

/// <summary>
/// リーグ情報の対戦相手リストのアイテムのイベント.
/// </summary>
public class LeagueMatchListItem : MonoBehaviour {

	#region 定数
	private const string TIME_FORMAT_FULL = "{00}:00/{00}:00";
	private const string TIME_FORMAT_HALF_F = "{00}:00/--:--";
	private const string TIME_FORMAT_HALF_S = "--:--/{00}:00";
	#endregion

	#region ステータス.
	// enum
	private enum Rank
	{
		S,
		A,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
	}
	
	// Set値.
	Soccer.Common.UserCommonModel.Param UserData;
	Soccer.Common.UserLeagueModel.Param OppData;
	Soccer.Common.LeagueRankConditionModel.Param matchData;
	
	// Switch.
	[SerializeField] ImageSelector[] m_SwitchImages = null;
	#endregion
	
	#region インスペクタ
	
	// Status系.
	[SerializeField][Space(10)] Image m_Emblem = null; // エンブレム.
	[SerializeField] UnityEngine.UI.Text m_TeamName = null;
	[SerializeField] UnityEngine.UI.Text m_UserName = null;
	[SerializeField] UnityEngine.UI.Text m_Time = null;
	
	[SerializeField][Space(10)]
	UnityEngine.UI.Text m_TotalPower = null;
	
	
	[SerializeField] UnityEngine.UI.Text m_Level = null;
	
	[SerializeField] UnityEngine.UI.Text m_BonusTitle = null;
	
	[SerializeField] UnityEngine.UI.Text m_Bonus = null;
	
	[SerializeField][Space(10)] UnityEngine.UI.Text m_Message = null;
	
	#endregion

	/// <summary>
	/// リーグデータのセット
	/// </summary>
	public void SetData(
		Soccer.Common.UserCommonModel.Param userdata,
		Soccer.Common.UserLeagueModel.Param opp,
		Soccer.Common.LeagueRankConditionModel.Param match,
		List<PlayPointModel.Param> points
	    )
	{
		UserData = userdata; OppData = opp; matchData = match;
		
		// データなければ.
		if(UserData != null){
			m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(UserData.TeamId));
			m_TeamName.text = UserData.Name;
			m_UserName.text = UserData.UserName;
			if(opp != null) m_TotalPower.text = string.Format("{0}",opp.StatusTotalValue);
			m_Level.text = UserData.Level.ToString();
			// This is only a fallback; when opp is given, the opponent's comment overwrites it
			// below.
			m_Message.text = UserData.AppealComment;
		}
		
		if(OppData != null)
		{
			m_Message.text = OppData.AppealComment;
			
			PlayPointModel.Param giantKillingPlayPoint = null;
			// The bonus entry is searched only for a positive id, and points must then be
			// non-null; an id with no matching entry counts as no bonus.
			if (opp.GiantKillingPlayPointId > 0)
				giantKillingPlayPoint = points.Find(x => x.Id == opp.GiantKillingPlayPointId);
			if (giantKillingPlayPoint != null)
			{
				m_BonusTitle.gameObject.SetActive(true);
				m_Bonus.gameObject.SetActive(true);
				
				// E.g. a point named X worth 30 shows "X +30pt".
				m_Bonus.text = string.Format("{0} +{1}pt",  giantKillingPlayPoint.Name, giantKillingPlayPoint.LeaguePt);
				
				// Every selector shows image 0 while a bonus is shown and image 1 otherwise.
				foreach(ImageSelector isel in m_SwitchImages){
					isel.SetImage(0);
				}
			}
			else
			{
				m_BonusTitle.gameObject.SetActive(false);
				m_Bonus.gameObject.SetActive(false);
				m_Bonus.text = string.Empty;
				
				foreach(ImageSelector isel in m_SwitchImages){
					isel.SetImage(1);
				}
			}
		}
		
		if(matchData != null)
		{
			// PeriodType 0, 1 and 2 pick the format, and any other value leaves m_Time as it was.
			// "{00}" is argument 0, so Minute 45 gives "45:00/45:00" and Minute 5 gives
			// "5:00/5:00".
			switch(match.PeriodType)
			{
			case 0:	// １試合.
				m_Time.text = string.Format(TIME_FORMAT_FULL, match.Minute);
				break;
			case 1:	// 前半.
				m_Time.text = string.Format(TIME_FORMAT_HALF_F, match.Minute);
				break;
			case 2:	// 後半.
				m_Time.text = string.Format(TIME_FORMAT_HALF_S, match.Minute);
				break;
			}

		}
	}

	public void OnClickItem()
	{
		// Takes the first UI_LeagueMatchListDialog found in the scene.
		GameObject.FindObjectOfType<UI_LeagueMatchListDialog>().StartMatch(OppData.UserId);
	}

	/// <summary>
	/// リストの切り替えに呼び出し
	/// </summary>
	/// <param name="isMain">If set to <c>true</c> is main.</param>
	public void OnChangeView(bool isMain)
	{
	}
}
