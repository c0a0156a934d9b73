/*
 * Header of the league reward view: it shows the team emblem, team and user names, total power,
 * and two rank texts for the current ranking and the best ranking. SetData only writes to the UI;
 * it does not touch the two model fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    public class LeagueRewardHeader : MonoBehaviour
    {
        private const string FORMAT_RANK = "{0:N0}位";

        [SerializeField]
        [Space(10)]
        private Image m_Emblem;

        [SerializeField]
        private Text m_TeamName;

        [SerializeField]
        private Text m_UserName;

        [SerializeField]
        private Text m_TotalPower;

        [SerializeField]
        private Text m_Point;

        [SerializeField]
        private Text m_MaxPoint;

        private UserLeagueModel.Param m_UserLeague;
        private UserCommonModel.Param m_User;

        public void SetData(int ranking, int max_ranking, int team_id, string teamname, string username, int total, bool isShowRank)
        {
            // エンブレム
            m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(team_id));

            m_TeamName.text = teamname;
            m_UserName.text = username;
            m_TotalPower.text = total.ToString();

            // With isShowRank false, both texts get a fixed placeholder. Otherwise, a ranking of 0
            // or less shows "圏外" on both, even when max_ranking is positive. For example, ranking
            // 0 with max_ranking 12 still shows "圏外" twice.
            if (isShowRank)
            {
                if (ranking > 0)
                {
                    // N0 adds group separators, so 1500 gives "1,500位".
                    m_Point.text = String.Format(FORMAT_RANK, ranking);
                    m_MaxPoint.text = String.Format(FORMAT_RANK, max_ranking);
                }
                else
                {
                    m_Point.text = "圏外";
                    m_MaxPoint.text = "圏外";
                }
            }
            else
            {
                m_Point.text = " --- 位";
                m_MaxPoint.text = " --- 位";
            }
        }
    }
}
