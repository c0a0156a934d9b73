/*
 * Divider row for one ranking tier: draws the rank range and enables nowImage when the player's
 * rank falls inside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueRewards_RankingDivide : MonoBehaviour
{
	[SerializeField] private UI_RankNumber m_Rank = null;
	[SerializeField] private Image nowImage = null;

	/// <summary>
	/// maxRank comes first here but is passed second; SetRank orders the pair itself.
	/// </summary>
	public void SetData(int maxRank, int minRank, bool isShowNow)
	{
		m_Rank.SetRank(minRank, maxRank);
		nowImage.enabled = isShowNow;
	}
}
