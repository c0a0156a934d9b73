/*
 * Fills one player opponent row for the newer match list dialog and, on click, starts a match
 * against the opponent's UserId.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;
using Soccer.Common;

public class LeagueMatchListItemNew : MonoBehaviour {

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
	
	#endregion
	
	#region インスペクタ
	
	// Status系.
	[SerializeField] Image m_Emblem = null; // エンブレム.
	[SerializeField] Text m_TeamName = null;
	[SerializeField] Text m_UserName = null;
	[SerializeField] Text m_Time = null;
	[SerializeField][Space(10)] Text m_TotalPower = null;
	
	[SerializeField][Space(10)] Text m_Message = null;
	
	[SerializeField]Text m_DeckBonus = null;
	#endregion

	/// <summary>
	/// リーグデータのセット
	/// </summary>
	public void SetData(
		Soccer.Common.UserCommonModel.Param userdata,
		Soccer.Common.UserLeagueModel.Param opp,
		Soccer.Common.LeagueRankConditionModel.Param match
		)
	{
		UserData = userdata; OppData = opp; matchData = match;
		
		// データなければ.
		if(UserData != null){
			m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(UserData.TeamId));

			m_TeamName.text = UserData.Name;
			m_UserName.text = UserData.UserName;
			// Power needs both userdata and opp.
			if(opp != null) m_TotalPower.text = string.Format("{0}",opp.StatusTotalValue);
			// This is only a fallback; when opp is given, its comment replaces this one below.
			m_Message.text = UserData.AppealComment;
		}
		
		if(OppData != null)
		{
			m_Message.text = OppData.AppealComment;
			// A Bonus of 15 shows "15%"; this label is left untouched when opp is null.
			m_DeckBonus.text = string.Format("{0}%",opp.Bonus);
		}
		
		if(matchData != null)
		{
			// Types 0, 1 and 2 choose the full, first-half or second-half format. Minute 45 with
			// type 2 gives "--:--/45:00", and other types leave m_Time unchanged.
			switch(matchData.PeriodType)
			{
			case 0:	// １試合.
				m_Time.text = string.Format(TIME_FORMAT_FULL, matchData.Minute);
				break;
			case 1:	// 前半.
				m_Time.text = string.Format(TIME_FORMAT_HALF_F, matchData.Minute);
				break;
			case 2:	// 後半.
				m_Time.text = string.Format(TIME_FORMAT_HALF_S, matchData.Minute);
				break;
			}
		}
	}

	public void OnClickItem()
	{
		// Finds the first UI_LeagueMatchListDialogNew in the scene; OppData must be non-null from
		// the last SetData.
		GameObject.FindObjectOfType<UI_LeagueMatchListDialogNew>().StartMatch(OppData.UserId);
	}
}
