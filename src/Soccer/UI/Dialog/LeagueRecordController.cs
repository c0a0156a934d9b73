/*
 * Shows the player's league record panel: the league image, point total, weekly win/loss/draw
 * record, rank, and up to three sub-mission markers, chosen by league state. In the aggregating
 * and default states, when earlier data is passed and the points rose or the rank improved, a
 * coroutine counts the text from the old value to the new one over one second, then loops a
 * DOTween scale pulse. The final values are stored in fields because Unity stops coroutines when
 * the object is deactivated. OnEnable rewrites those final numbers so that an interrupted count-up
 * does not leave a middle value on screen.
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
    public class LeagueRecordController : MonoBehaviour
    {

        public enum State
        {
            Normal,
            Aggregating,
            Oyasumi,
        }

        private const string FORMAT_RANK = "{0}<size=28>位</size>";
        private const string FORMAT_POINT = "{0}pt";
        private const string FORMAT_RECORD = "{0}勝{1}敗{2}引分";
        private const string NO_NUMBER = "---";
        private const string FORMAT_LEAGUE = "{0}リーグ";

        [SerializeField]
        private ImageSelector m_CurrentLeague;

        [SerializeField]
        private Text m_LeagueRank;

        [SerializeField]
        private Text mLeaguePoint;

        [SerializeField]
        private Text mWeeklyRecord;

        [SerializeField]
        private Image m_LeagueCondition1;

        [SerializeField]
        private Image m_LeagueCondition2;

        [SerializeField]
        private Image m_LeagueCondition3;


        /// <summary>
        /// Both stored scores start at -1. OnEnable rewrites only values above 0, so a zero point
        /// total is never restored there.
        /// </summary>
        private int mLeaguePointScoer = -1;
        private int mLeagueRankScore = -1;

        public void SetData(UI_League.LEAGUE_STATE st, UserLeagueModel.Param userLeague, LeagueRankConditionModel.Param conditions, AjaxLeagueController.Top.Model.Param lastLeagueData = null)
        {
            switch (st)
            {
                case UI_League.LEAGUE_STATE.AGGREGATING:
                    mLeaguePointScoer = userLeague.Point;
                    // The count-up runs only with earlier data and a strictly higher point total;
                    // otherwise the final value is written at once.
                    if ((lastLeagueData != null) && (userLeague.Point > lastLeagueData.userLeague.Point))
                    {
                        mLeaguePoint.text = string.Format(FORMAT_POINT, lastLeagueData.userLeague.Point.ToString("N0"));
                        StartCoroutine(SetTextCountUp(mLeaguePoint, FORMAT_POINT, lastLeagueData.userLeague.Point, userLeague.Point, 0.0f, () =>
                            {
                                // SetLoops(-1, Yoyo) scales to 1.1 and back forever, one second in
                                // each direction.
                                mLeaguePoint.transform.DOScale(1.1f, 1.0f).SetLoops(-1, LoopType.Yoyo);
                                return;
                            }));
                    }
                    else
                    {
                        mLeaguePoint.text = string.Format(FORMAT_POINT, userLeague.Point.ToString("N0"));
                    }
                    // Draws are derived rather than read: 10 played, 6 wins and 3 losses give
                    // "6勝3敗1引分".
                    mWeeklyRecord.text = string.Format(FORMAT_RECORD, userLeague.WinCount, userLeague.LoseCount, userLeague.PlayCount - userLeague.WinCount - userLeague.LoseCount);
                    // While results are being aggregated, the rank is replaced by a fixed message
                    // and is not stored.
                    m_LeagueRank.text = "現在集計中！";
                    m_CurrentLeague.SetImage(userLeague.LeagueRank);
                    break;
                // In the no-league state every number becomes the "---" placeholder and the league
                // image index is 0.
                case UI_League.LEAGUE_STATE.NO_LEAGUE:
                    mLeaguePoint.text = string.Format(FORMAT_POINT, NO_NUMBER);
                    mWeeklyRecord.text = NO_NUMBER;
                    m_LeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                    m_CurrentLeague.SetImage(0);
                    break;
                default:
                    mLeaguePointScoer = userLeague.Point;
                    if ((lastLeagueData != null) && (userLeague.Point > lastLeagueData.userLeague.Point))
                    {
                        mLeaguePoint.text = string.Format(FORMAT_POINT, lastLeagueData.userLeague.Point.ToString("N0"));
                        StartCoroutine(SetTextCountUp(mLeaguePoint, FORMAT_POINT, lastLeagueData.userLeague.Point, userLeague.Point, 0.0f, () =>
                            {
                                mLeaguePoint.transform.DOScale(1.1f, 1.0f).SetLoops(-1, LoopType.Yoyo);
                                return;
                            }));
                    }
                    else
                    {
                        mLeaguePoint.text = string.Format(FORMAT_POINT, userLeague.Point.ToString("N0"));
                    }
                    mWeeklyRecord.text = string.Format(FORMAT_RECORD, userLeague.WinCount, userLeague.LoseCount, userLeague.PlayCount - userLeague.WinCount - userLeague.LoseCount);

                    // A ranking of 0 means unranked, so the placeholder is shown and
                    // mLeagueRankScore is left unchanged.
                    if (userLeague.Ranking == 0)
                    {
                        m_LeagueRank.text = string.Format(FORMAT_RANK, NO_NUMBER);
                    }
                    else
                    {
                        mLeagueRankScore = userLeague.Ranking;
                        // A smaller rank number is better, so the count-up runs only when the rank
                        // number dropped.
                        if ((lastLeagueData != null) && (userLeague.Ranking < lastLeagueData.userLeague.Ranking))
                        {
                            // An earlier rank of 0 means unranked, so the count starts from
                            // 10,000,000. Going from unranked to 250 counts down from 10,000,000
                            // to 250 after a 0.7 second delay.
                            int start = 10000000;
                            if (lastLeagueData.userLeague.Ranking > 0)
                            {
                                start = lastLeagueData.userLeague.Ranking;
                            }
                            m_LeagueRank.text = string.Format(FORMAT_RANK, start.ToString("N0"));
                            StartCoroutine(SetTextCountUp(m_LeagueRank, FORMAT_RANK, start, userLeague.Ranking, 0.7f, () =>
                                {
                                    m_LeagueRank.transform.DOScale(1.1f, 1.0f).SetLoops(-1, LoopType.Yoyo);
                                    return;
                                }));
                        }
                        else
                        {
                            m_LeagueRank.text = string.Format(FORMAT_RANK, userLeague.Ranking.ToString("N0"));
                        }
                    }
                    m_CurrentLeague.SetImage(userLeague.LeagueRank);
                    break;
            }

            // Each marker's parent is shown only when its condition id is positive, and the image
            // is enabled when that sub-mission is cleared. In the no-league state they keep their
            // previous state, and conditions is not read.
            if (st != UI_League.LEAGUE_STATE.NO_LEAGUE)
            {
                m_LeagueCondition1.transform.parent.gameObject.SetActive(conditions.SubMissionId1 > 0);
                m_LeagueCondition1.enabled = userLeague.IsClearSubMission1;

                m_LeagueCondition2.transform.parent.gameObject.SetActive(conditions.SubMissionId2 > 0);
                m_LeagueCondition2.enabled = userLeague.IsClearSubMission2;

                m_LeagueCondition3.transform.parent.gameObject.SetActive(conditions.SubMissionId3 > 0);
                m_LeagueCondition3.enabled = userLeague.IsClearSubMission3;
            }
        }

        /// <summary>
        /// After the delay, the value moves linearly over one second: fraction = 1 - (goal -
        /// Time.time), and value = start + (end - start) * fraction, truncated to an int. From 100
        /// to 300, 0.25 s in, the fraction is 0.25 and the text shows 150. A count-up sound is
        /// played on every frame of the loop.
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
            // The last frame's fraction is below 1, so the exact end value is written after the
            // loop before onEnd runs.
            textObj.text = string.Format(format, end.ToString("N0"));

            Soccer.Common.Util.Action.CallOnce(ref onEnd);
            yield break;
        }

        /// <summary>
        /// This restores the final numbers after reactivation. A count-up that was cut short by
        /// deactivation is not resumed.
        /// </summary>
        void OnEnable()
        {
            if (mLeagueRankScore > 0)
            {
                m_LeagueRank.text = string.Format(FORMAT_RANK, mLeagueRankScore.ToString("N0"));
            }
            if (mLeaguePointScoer > 0)
            {
                mLeaguePoint.text = string.Format(FORMAT_POINT, mLeaguePointScoer.ToString("N0"));
            }
        }
    }
}
