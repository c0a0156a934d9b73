/*
 * Shows the player's league record in a layout with both the current and the best-score point
 * total and rank, plus the weekly win/loss/draw record, chosen by league state. SetData writes
 * every value at once, without animation. SetTextCountUp runs a one-second linear count from a
 * start value to an end value, then writes the exact end value and invokes a callback.
 */
using System;
using System.Collections;
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class LeagueRecordControllerNew : MonoBehaviour
    {

        public enum State
        {
            Normal,
            Aggregating,
            Oyasumi,
        }

        /// <summary>
        /// The size tags shrink the unit text; for example, 1234 points gives
        /// "1,234&lt;size=18&gt;pt&lt;/size&gt;" before rich-text rendering.
        /// </summary>
        private const string FORMAT_RANK = "{0}<size=26>位</size>";
        private const string FORMAT_POINT = "{0}<size=18>pt</size>";
        private const string FORMAT_RECORD = "{0}<size=18>勝</size>{1}<size=18>敗</size>{2}<size=18>引分</size>";
        private const string NO_NUMBER = "---";
        private const string FORMAT_LEAGUE = "{0}リーグ";

        [SerializeField]
        private Text m_LeagueRank;

        [SerializeField]
        private Text m_LeaguePoint;

        [SerializeField]
        private Text m_HiLeagueRank;

        [SerializeField]
        private Text m_HiLeaguePoint;

        [SerializeField]
        private Text m_WeeklyRecord;

        private int mLeaguePointScore = -1;
        private int mLeagueRankScore  = -1;
        private int mLeagueHiPointScore = -1;
        private int mLeagueHiRankScore = -1;

        public void SetData(UI_League.LEAGUE_STATE st, UserLeagueModel.Param userLeague, LeagueRankConditionModel.Param conditions)
        {
            switch (st)
            {
                // While results are being aggregated, both point totals are shown but both ranks
                // are replaced by a fixed message.
                case UI_League.LEAGUE_STATE.AGGREGATING:
                    
                    mLeaguePointScore = userLeague.Point;
                    mLeagueHiPointScore = userLeague.MaxScore;

                    m_LeaguePoint.text = string.Format(FORMAT_POINT, userLeague.Point.ToString("N0"));
                    m_HiLeaguePoint.text = string.Format(FORMAT_POINT, userLeague.MaxScore.ToString("N0"));

                    // Draws are PlayCount minus wins minus losses: 8 played, 5 wins and 2 losses
                    // give 1 draw.
                    m_WeeklyRecord.text = string.Format(FORMAT_RECORD, userLeague.WinCount, userLeague.LoseCount, userLeague.PlayCount - userLeague.WinCount - userLeague.LoseCount);
                    m_LeagueRank.text = "現在集計中！";
                    m_HiLeagueRank.text = "現在集計中！";
                    break;

                // In the no-league state every number becomes the "---" placeholder and no score
                // field changes.
                case UI_League.LEAGUE_STATE.NO_LEAGUE:
                    
                    m_LeaguePoint.text = string.Format(FORMAT_POINT, NO_NUMBER);
                    m_HiLeaguePoint.text = string.Format(FORMAT_POINT, NO_NUMBER);
                    m_WeeklyRecord.text = NO_NUMBER;
                    m_LeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                    m_HiLeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                    break;

                default:
                    
                    mLeaguePointScore = userLeague.Point;
                    mLeagueHiPointScore = userLeague.MaxScore;
                   
                    m_LeaguePoint.text = string.Format(FORMAT_POINT, userLeague.Point.ToString("N0"));
                    m_HiLeaguePoint.text = string.Format(FORMAT_POINT, userLeague.MaxScore.ToString("N0"));
                    
                    m_WeeklyRecord.text = string.Format(FORMAT_RECORD, userLeague.WinCount, userLeague.LoseCount, userLeague.PlayCount - userLeague.WinCount - userLeague.LoseCount);

                    // Ranking 0 blanks both rank texts, even when MaxScoreRanking is nonzero, and
                    // leaves both stored ranks unchanged.
                    if (userLeague.Ranking == 0)
                    {
                        m_LeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                        m_HiLeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                    }
                    else
                    {
                        mLeagueRankScore = userLeague.Ranking;
                        mLeagueHiRankScore = userLeague.MaxScoreRanking;
                       
                        
                        m_LeagueRank.text = string.Format(FORMAT_RANK, userLeague.Ranking.ToString("N0"));
                        m_HiLeagueRank.text = string.Format(FORMAT_RANK, userLeague.MaxScoreRanking.ToString("N0"));
                    }
                    break;
            }
        }

        /// <summary>
        /// After the delay, the fraction 1 - (goal - Time.time) grows from 0 toward 1 over one
        /// second, and the value is start + (end - start) * fraction, truncated. From 1000 to 2000,
        /// 0.4 s in, the text shows 1,400.
        /// </summary>
        private IEnumerator SetTextCountUp(Text textObj, string format, int start, int end, float delay, Action onEnd)
        {
            textObj.text = string.Format(format, start.ToString("N0"));
            yield return new WaitForSeconds(delay);
            textObj.text = string.Format(format, start.ToString("N0"));
            float goal = Time.time + 1.0f;
            while (goal > Time.time)
            {
                SoundUtil.I.CallSysSE_Result_CountUp();
                textObj.text = string.Format(format, ((int)((end - start) * (1.0f - (goal - Time.time)) + start)).ToString("N0"));
                yield return null;
            }
            // The last loop frame stays short of the end, so the exact end value is written here
            // before the callback.
            textObj.text = string.Format(format, end.ToString("N0"));

            Soccer.Common.Util.Action.CallOnce(ref onEnd);
            yield break;
        }
    }
}
