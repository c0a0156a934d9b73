/*
 * Fills one NPC opponent row in the league match list and, on click, starts that match through
 * UI_LeagueMatchListDialogNew.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;
using Soccer.Common;

public class LeagueMatchListItemNPC : MonoBehaviour {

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
	Soccer.Common.LeagueNpcModelAbstract.Param NPCData;
	Soccer.Common.LeagueRankConditionModel.Param matchData;
	
	#endregion
	
	#region インスペクタ
	
	// Status系.
	[SerializeField] Image m_Emblem = null; // エンブレム.
	[SerializeField] Text m_TeamName = null;
	[SerializeField] Text m_Time = null;
	[SerializeField][Space(10)] Text m_TotalPower = null;
	[SerializeField] Text m_GiKillBonus = null;
	[SerializeField] Text m_DeckBonus = null;

	#endregion

	/// <summary>
	/// リーグデータのセット
	/// </summary>
	public void SetData(
		Soccer.Common.UserCommonModel.Param userdata,
		Soccer.Common.UserLeagueModel.Param opp,
		Soccer.Common.LeagueRankConditionModel.Param match,
		Soccer.Common.LeagueNpcModelAbstract.Param npc
		)
	{
		UserData = userdata; OppData = opp; NPCData = npc; matchData = match;

		// データなければ.
		if(NPCData != null && OppData != null){
			// Emblem, name, power and deck bonus need both npc and opp, yet the emblem comes from
			// userdata's TeamId, so userdata must also be non-null here. A Bonus of 15 shows
			// "15%".
			m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(UserData.TeamId));
			m_TeamName.text = NPCData.Name;
			m_TotalPower.text = string.Format("{0}",OppData.StatusTotalValue);
			m_DeckBonus.text = string.Format("{0}%",opp.Bonus);
		}
		if(NPCData != null){
			// E.g. caption X with Point 20 gives "X+20pt", with no space before the plus.
			m_GiKillBonus.text = string.Format("{0}+{1}pt", NPCData.PointCaption, NPCData.Point);
		}
		
		if(matchData != null)
		{
			// Other PeriodType values leave m_Time unchanged; Minute 30 with type 1 gives
			// "30:00/--:--".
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
		// Unlike the player rows, the match is started with userdata's Id, so userdata must be set
		// before a click.
		GameObject.FindObjectOfType<UI_LeagueMatchListDialogNew>().StartMatch(UserData.Id);
	}
}
