/*
 * Fills one row of a league ranking list. The model-based SetData stores the models, the isMe flag
 * and the callback. It then picks either the high-score or the regular ranking and score, and
 * forwards them to the field-level SetData, which sets the emblem, the rank images, the texts and
 * the optional toggles. OnClickFormation hands the stored models back through the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// リーグ順位リストアイテム
    /// </summary>
    public class LeagueRankingListItem : MonoBehaviour
    {
        private const string FORMAT_POINT = "{0:N0}pt";

        private const string FORMAT_LEAGUE = "{0}クラス";

        [SerializeField]
        [Space(10)]
        private Image m_Emblem;

        [SerializeField]
        private UI_RankNumber m_Ranking;

        [SerializeField]
        private ImageSelector[] selectors;

        [SerializeField]
        private Text m_TeamName;

        [SerializeField]
        private Text m_UserName;

        [SerializeField]
        private Text m_TotalPower;

        [SerializeField]
        private Text m_Point;

        [SerializeField]
        private Text m_League;

        [SerializeField]
        private GameObject m_FormationBtn;

        [SerializeField]
        private Image m_Hiscore;

        [SerializeField]
        private Image m_Totalpoint;

        Soccer.Common.UserLeagueModel.Param m_UserLeague;
        Soccer.Common.UserCommonModel.Param m_User;

        bool m_IsMe;

        Action<Soccer.Common.UserLeagueModel.Param, Soccer.Common.UserCommonModel.Param, bool> onSelectFormation;

        public void SetData(UserLeagueModel.Param userLeague, UserCommonModel.Param user, bool isMe, bool isNow, bool isHiscore, Action<Soccer.Common.UserLeagueModel.Param, Soccer.Common.UserCommonModel.Param, bool> onSelect)
        {
            m_UserLeague = userLeague;
            m_User = user;
            m_IsMe = isMe;

            onSelectFormation = onSelect;
            // isHiscore switches the whole row between the MaxScoreRanking/MaxScore board and the
            // Ranking/Point board.
            int ranking = isHiscore ? userLeague.MaxScoreRanking : userLeague.Ranking;
            int score = isHiscore ? userLeague.MaxScore : userLeague.Point;
            SetData(ranking, user.TeamId, user.Name, user.UserName, userLeague.StatusTotalValue, score, userLeague.LeagueRankName, isNow, true, isHiscore);
        }

        public void SetData(int ranking, int team_id, string teamname, string username, int total,
                int point, string league, bool isNow = true, bool isShowRank = true, bool isHiscore = false)
        {
            // エンブレム
            m_Emblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(team_id));

            // The ranking is used directly as the image index when it is below the first
            // selector's ImageCount; otherwise index 0 is used. With ImageCount 4, ranking 2 shows
            // image 2 and ranking 10 shows image 0. Every selector uses the index derived from the
            // first one's count.
            if (selectors.Length > 0)
            {
                int idx = 0;
                if (ranking < selectors[0].ImageCount)
                {
                    idx = ranking;
                }
                foreach (ImageSelector selector in selectors)
                {
                    selector.SetImage(idx);
                }
            }

            if (isShowRank)
            {
                m_Ranking.SetRank(ranking);
            }
            else
            {
                m_Ranking.SetNoRank();
            }
            m_TeamName.text = teamname;
            m_UserName.text = username;
            m_TotalPower.text = total.ToString();
            // N0 adds group separators under the current culture, so 12345 becomes "12,345pt".
            m_Point.text = String.Format(FORMAT_POINT, point);
            m_League.text = String.Format(FORMAT_LEAGUE, league);

            // The formation button and both markers are optional; when one is assigned, its state
            // follows isNow or isHiscore.
            if (m_FormationBtn != null)
            {
                m_FormationBtn.SetActive(isNow);
            }
            if (m_Hiscore != null)
            {
                // Exactly one of the two marker images is enabled, matching the board the row
                // shows.
                m_Hiscore.enabled = isHiscore;
            }
            if (m_Totalpoint != null)
            {
                m_Totalpoint.enabled = !isHiscore;
            }
        }

        public void OnClickFormation()
        {
            // The models are set only by the model-based overload. A row filled only through the
            // field-level overload keeps them null, and the click does nothing.
            if (m_UserLeague != null && m_User != null)
            {
                Soccer.Common.Util.Action.Call(onSelectFormation, m_UserLeague, m_User, m_IsMe);
            }
        }
    }
}
