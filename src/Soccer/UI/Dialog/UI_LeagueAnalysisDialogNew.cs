/*
 * Fills a league analysis panel with the current period's class, points, ranks and results, plus
 * an all-time summary, and shows the appeal trophy. Init routes the league to mInfoController by
 * state, with a notice-then-League-scene callback for NO_LEAGUE and any state other than
 * AGGREGATING. It then fills the current and summary fields and toggles the trophy button from
 * UserModelCache. Close defers destruction, the onClose call and the fade-in until the fade-out
 * callback runs.
 */
using System;
using Action = System.Action;
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueAnalysisDialogNew : UI_DialogAbstract
    {
        /// <summary>
        /// All three formats wrap the unit text in &lt;size=22&gt; tags so the numbers stand larger
        /// than their units. Ranks and points are passed in as strings already formatted with "n0",
        /// while FORMAT_RESULT takes raw counts.
        /// </summary>
        private const string FORMAT_RANK = "{0}<size=22>位</size>";
        private const string FORMAT_POINT = "{0}<size=22>pt</size>";
        /// <summary>
        /// Arguments go in the order win, lose, draw. Example: 3, 1, 0 gives
        /// "3&lt;size=22&gt;勝&lt;/size&gt; 1&lt;size=22&gt;敗&lt;/size&gt;
        /// 0&lt;size=22&gt;引分&lt;/size&gt;".
        /// </summary>
        private const string FORMAT_RESULT = "{0}<size=22>勝</size> {1}<size=22>敗</size> {2}<size=22>引分</size>";

        [SerializeField]
        private LeagueInfoController mInfoController;
        [Space(10), SerializeField]
        private Text m_CurrentResult;
        [SerializeField]
        private Text m_TodayResult;
        [SerializeField]
        private Text m_CurrentClass;
        [SerializeField]
        private Text m_CurrentPoint;
        [SerializeField]
        private Text m_CurrentRank;
        [SerializeField]
        private Text m_CurrentHiscore;
        [SerializeField]
        private Text m_CurrentHiscoreRank;
        [Space(10), SerializeField]
        private Text m_SummaryResult;
        [SerializeField]
        private Text m_SummaryRanking;
        [SerializeField]
        private Text m_SummaryHiRanking;
        [SerializeField]
        private Text m_SummaryHiScore;
        [Space(10), SerializeField]
        private Button m_TrophyBtn;
        [SerializeField]
        private Image m_TrophyImg;

        /// <summary>
        /// Run from the fade-out callback in Close through Util.Action.CallOnce, after the
        /// GameObject is destroyed.
        /// </summary>
        public Action onClose = null;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open()
        {
            UIManager.I.SetDisplayHeader(false);
            UIManager.I.SetDisplayFooter(false);
        }

        public override void Close()
        {
            // Teardown waits for the fade-out callback. The null check there stops it when Unity
            // has already destroyed the object.
            UIManager.I.UIFade.OutCoroutine(() =>
            {
                if (this == null) return;    // coroutine対策
                GameObject.Destroy(this.gameObject);
                Util.Action.CallOnce(ref onClose);
                UIManager.I.UIFade.InCoroutine();
            }, 0.12f);
        }

        /// <summary>
        /// NO_LEAGUE uses SetOyasumiData, AGGREGATING uses SetAggregatingData without a callback,
        /// and any other state uses SetData. Both callbacks show a message and then change to the
        /// League scene, at a time mInfoController decides.
        /// </summary>
        public void Init(UI_League.LEAGUE_STATE st, LeagueModelAbstract.Param league, UserLeagueModel.Param userLeague, UserLeagueSummaryModelAbstract.Param summary)
        {
            if (st == UI_League.LEAGUE_STATE.NO_LEAGUE)
            {
                mInfoController.SetOyasumiData(league, () =>
                {
                    UIManager.I.UIDialog.Show("新しいグランプリが\n始まりました", () =>
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.League);
                    });

                });

            }
            else if (st == UI_League.LEAGUE_STATE.AGGREGATING)
            {
                mInfoController.SetAggregatingData(league);
            }
            else
            {
                mInfoController.SetData(league, () =>
                {
                    UIManager.I.UIDialog.Show("グランプリの開催期間が\n終了しました", () =>
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.League);
                    });

                });
            }

            // userLeague is read only outside NO_LEAGUE, while summary is read in every state.
            SetCurrentData(st, userLeague);
            SetSummaryData(summary);

            // The trophy button is visible only for a positive AppealTrophyId with a non-null
            // trophy; the false argument is passed straight through to UserModelCache.Get.
            UserModelCache.I.Get(model =>
            {
                if (model.AppealTrophyId > 0 && model.trophy != null)
                {
                    m_TrophyBtn.gameObject.SetActive(true);
                    m_TrophyImg.SetAssetBundleSprite(AssetBundleManager.Trophy.Icon(model.trophy.ImageId));
                }
                else
                {
                    m_TrophyBtn.gameObject.SetActive(false);
                }
            }, false);

        }

        /// <summary>
        /// In NO_LEAGUE every current field gets a placeholder with its unit markup and userLeague
        /// is not read. In the other states the class text is built from userLeague._leagueRankName
        /// with a suffix appended, and this happens while aggregating too.
        /// </summary>
        private void SetCurrentData(UI_League.LEAGUE_STATE st, UserLeagueModel.Param userLeague)
        {
            if (st == UI_League.LEAGUE_STATE.NO_LEAGUE)
            {
                m_CurrentClass.text = " --- ";
                m_CurrentResult.text = " --- ";
                m_TodayResult.text = " --- ";

                m_CurrentClass.text = " --- ";
                m_CurrentPoint.text = " --- " + "<size=22>pt</size>";
                m_CurrentRank.text = " --- " + "<size=22>位</size>";
                m_CurrentHiscore.text = " --- " + "<size=22>pt</size>";
                m_CurrentHiscoreRank.text = " --- " + "<size=22>位</size>";
            }
            else
            {
                m_CurrentClass.text = userLeague._leagueRankName + "クラス";
                // While aggregating, both rank fields show the aggregating message and neither
                // Ranking nor MaxScoreRanking is read; points and results are still filled below.
                if (st == UI_League.LEAGUE_STATE.AGGREGATING)
                {
                    m_CurrentRank.text = "現在集計中！";
                    m_CurrentHiscoreRank.text = "現在集計中！";
                }
                else
                {
                    if (userLeague.Ranking > 0)
                    {
                        m_CurrentRank.text = string.Format(FORMAT_RANK, userLeague.Ranking.ToString("n0"));
                    }
                    else
                    {
                        m_CurrentRank.text = string.Format(FORMAT_RANK, " --- ");
                    }

                    // MaxScoreRanking has its own positive check, so the point rank and the
                    // high-score rank can differ in whether they show a number. Example: 87
                    // renders as "87<size=22>位</size>".
                    if (userLeague.MaxScoreRanking > 0)
                    {
                        m_CurrentHiscoreRank.text = string.Format(FORMAT_RANK, userLeague.MaxScoreRanking.ToString("n0"));
                    }
                    else
                    {
                        m_CurrentHiscoreRank.text = string.Format(FORMAT_RANK, " --- ");
                    }
                }

                // Example: Point 2500 gives "2,500<size=22>pt</size>". The placeholder branch
                // writes the same unit markup directly instead of going through FORMAT_POINT.
                if (userLeague.Point > 0)
                {
                    m_CurrentPoint.text = string.Format(FORMAT_POINT, userLeague.Point.ToString("n0"));
                }
                else
                {
                    m_CurrentPoint.text = " --- <size=22>pt</size>";
                }

                if (userLeague.MaxScore > 0)
                {
                    m_CurrentHiscore.text = string.Format(FORMAT_POINT, userLeague.MaxScore.ToString("n0"));
                }
                else
                {
                    m_CurrentHiscore.text = " --- <size=22>pt</size>";
                }

                // PlayCount gates both result lines. With no plays in the period, today's line
                // also shows the placeholder; with plays, a today line of all zeros is still shown
                // as numbers.
                if (userLeague.PlayCount > 0)
                {
                    m_CurrentResult.text = string.Format(FORMAT_RESULT, userLeague.WinCount, userLeague.LoseCount, userLeague.DrawCount);
                    m_TodayResult.text = string.Format(FORMAT_RESULT, userLeague.TodayWinCount, userLeague.TodayLoseCount, userLeague.TodayDrawCount);
                }
                else
                {
                    m_CurrentResult.text = " --- ";
                    m_TodayResult.text = " --- ";
                }

            }


        }

        /// <summary>
        /// The total result line is written without any check, so a player with no plays sees "0 0
        /// 0" counts rather than a placeholder. The other three fields follow the
        /// positive-or-placeholder rule.
        /// </summary>
        private void SetSummaryData(UserLeagueSummaryModelAbstract.Param summary)
        {
            m_SummaryResult.text = string.Format(FORMAT_RESULT, summary.TotalWinCount, summary.TotalLoseCount, summary.TotalDrawCount);

            if (summary.MaxRanking > 0)
            {
                m_SummaryRanking.text = string.Format(FORMAT_RANK, summary.MaxRanking.ToString("n0"));
            }
            else
            {
                m_SummaryRanking.text = " --- <size=22>位</size>";
            }

            if (summary.MaxScoreRanking > 0)
            {
                m_SummaryHiRanking.text = string.Format(FORMAT_RANK, summary.MaxScoreRanking.ToString("n0"));
            }
            else
            {
                m_SummaryHiRanking.text = " --- <size=22>位</size>";
            }

            if (summary.TotalMaxScore > 0)
            {
                m_SummaryHiScore.text = string.Format(FORMAT_POINT, summary.TotalMaxScore.ToString("n0"));
            }
            else
            {
                m_SummaryHiScore.text = " --- <size=22>pt</size>";
            }
        }

        /// <summary>
        /// Back navigation uses the same faded Close.
        /// </summary>
        public override void OnBackButton()
        {
            Close();
        }

        /// <summary>
        /// Replaces the icon only when the picker returns a non-null trophy; the button stays as it
        /// is.
        /// </summary>
        public void OnButtonTrophy()
        {
            UI_TrophyDialog.ShowTrophyDialog(trophy =>
            {

                if (trophy != null)
                {
                    m_TrophyImg.SetAssetBundleSprite(AssetBundleManager.Trophy.Icon(trophy.ImageId));
                }
            });
        }
    }
}
