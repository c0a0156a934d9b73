/*
 * Fills a league analysis dialog with the current league period's standings and the player's
 * overall summary, and shows the chosen appeal trophy. A caller passes the league state and three
 * data parameters to Init. Init gives the league to mInfoController with a callback that shows a
 * notice and then changes to the League scene. It then writes every Text field through
 * SetCurrentData and SetSummaryData, and shows or hides the trophy button from an asynchronous
 * UserModelCache lookup. Close fades the screen out, destroys the dialog, hands onClose to
 * Util.Action.CallOnce and fades back in.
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
    public class UI_LeagueAnalysisDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Rank format: {0} receives a number already formatted as a string or a placeholder,
        /// followed by the rank suffix at a smaller rich-text size. Example: Ranking 1234 with "n0"
        /// in a comma-grouping culture becomes "1,234&lt;size=28&gt;位&lt;/size&gt;".
        /// </summary>
        private const string FORMAT_RANK = "{0}<size=28>位</size>";

        [SerializeField]
        private LeagueInfoController mInfoController;
        [Space(10)]
        [SerializeField]
        private Text m_CurrentRanking;
        [SerializeField]
        private Text m_CurrentPoint;
        [SerializeField]
        private Text m_CurrentHiScore;
        [SerializeField]
        private Text m_CurrentResults;
        [SerializeField]
        private Text m_CurrentCount;
        [SerializeField]
        private Text m_TodayCount;
        [SerializeField]
        private Text m_CurrentWinCount;
        [SerializeField]
        private Text m_TodayWinCount;
        [SerializeField]
        private Text m_CurrentLoseCount;
        [SerializeField]
        private Text m_TodayLoseCount;
        [SerializeField]
        private Text m_CurrentDrawCount;
        [SerializeField]
        private Text m_TodayDrawCount;
        [Space(10)]
        [SerializeField]
        private Text m_SummaryRanking;
        [SerializeField]
        private Text m_SummaryHiScore;
        [SerializeField]
        private Text m_SummaryCount;
        [SerializeField]
        private Text m_SummaryWinCount;
        [SerializeField]
        private Text m_SummaryLoseCOunt;
        [SerializeField]
        private Text m_SummaryDrawCOunt;
        [Space(10)]
        [SerializeField]
        private Button m_TrophyBtn;
        [SerializeField]
        private Image m_TrophyImg;

        /// <summary>
        /// Run from the fade-out callback in Close through Util.Action.CallOnce, after the
        /// GameObject has been destroyed.
        /// </summary>
        public Action onClose = null;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Hides the shared header and footer while the dialog is up; nothing else is set up here,
        /// so all displayed data comes from Init.
        /// </summary>
        public override void Open()
        {
            UIManager.I.SetDisplayHeader(false);
            UIManager.I.SetDisplayFooter(false);
        }

        public override void Close()
        {
            // The destroy, the onClose call and the fade-in are all deferred into the callback
            // given to UIFade.OutCoroutine, so they happen after the fade-out step rather than at
            // the moment Close is called.
            UIManager.I.UIFade.OutCoroutine(() =>
            {
                // Unity's overloaded == reports a destroyed object as null, so if the dialog is
                // already gone when the callback fires, neither onClose nor the fade-in runs.
                if (this == null) return;    // coroutine対策
                // Unity's Destroy takes effect at the end of the frame, so the lines after it in
                // this callback still run.
                GameObject.Destroy(this.gameObject);
                Util.Action.CallOnce(ref onClose);
                UIManager.I.UIFade.InCoroutine();
            }, 0.12f);
        }

        /// <summary>
        /// The state decides how mInfoController renders the league: NO_LEAGUE uses SetOyasumiData,
        /// AGGREGATING uses SetAggregatingData with no callback, and any other state uses SetData.
        /// The callbacks given in the first and third cases show a message dialog whose confirm
        /// action changes to the League scene; when they fire is decided inside mInfoController.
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

            // Both setters write their Text fields synchronously, so the panels are filled before
            // the trophy lookup answers. summary is read in every state, so passing null throws
            // here.
            SetCurrentData(st, userLeague);
            SetSummaryData(summary);

            // The trophy button is shown only when the cached user model has a positive
            // AppealTrophyId and a non-null trophy; otherwise it is hidden. The trailing false is
            // passed straight to UserModelCache.Get.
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
            },false);

        }

        /// <summary>
        /// In NO_LEAGUE every current-period field gets a " --- " placeholder and the today fields
        /// are emptied without reading userLeague. In the other states each value is shown only
        /// when it is positive; otherwise it falls back to the placeholder.
        /// </summary>
        private void SetCurrentData(UI_League.LEAGUE_STATE st, UserLeagueModel.Param userLeague)
        {
            if (st == UI_League.LEAGUE_STATE.NO_LEAGUE)
            {
                m_CurrentRanking.text = " --- " + "<size=28>位</size>";
                m_CurrentPoint.text = " --- pt";
                m_CurrentHiScore.text = " --- pt";
                m_CurrentResults.text = " --- ";
                m_CurrentCount.text = " --- ";
                m_TodayCount.text = string.Empty;
                m_CurrentWinCount.text =" --- ";
                m_TodayWinCount.text = string.Empty;
                m_CurrentLoseCount.text = " --- ";
                m_TodayLoseCount.text = string.Empty;
                m_CurrentDrawCount.text = " --- ";
                m_TodayDrawCount.text = string.Empty;
            }
            else
            {
                // AGGREGATING replaces only the rank text; points, high score and counts are still
                // filled from userLeague below.
                if (st == UI_League.LEAGUE_STATE.AGGREGATING)
                {
                    m_CurrentRanking.text = "現在集計中！";
                }
                else if (userLeague.Ranking > 0)
                {
                    // A Ranking of 0 or less is treated as no rank and gets the placeholder inside
                    // FORMAT_RANK, so the suffix markup stays the same in both branches.
                    m_CurrentRanking.text = string.Format(FORMAT_RANK, userLeague.Ranking.ToString("n0"));
                }
                else
                {
                    m_CurrentRanking.text = string.Format(FORMAT_RANK, " --- ");
                }

                if (userLeague.Point > 0)
                {
                    // Example: Point 15000 renders as "15,000pt", while a Point of 0 falls to "
                    // --- pt". The high score below follows the same rule.
                    m_CurrentPoint.text = string.Format("{0:n0}pt", userLeague.Point);
                }
                else
                {
                    m_CurrentPoint.text = " --- pt";
                }

                if (userLeague.MaxScore > 0)
                {
                    m_CurrentHiScore.text = string.Format("{0:n0}pt", userLeague.MaxScore);
                }
                else
                {
                    m_CurrentHiScore.text = " --- pt";
                }

                // PlayCount, not the separate counts, gates the results line. With PlayCount 5 and
                // 3 wins, 1 loss and 1 draw, it reads "3勝1敗1分".
                if (userLeague.PlayCount > 0)
                {
                    m_CurrentResults.text = string.Format("{0}勝{1}敗{2}分", userLeague.WinCount, userLeague.LoseCount, userLeague.DrawCount);
                }
                else
                {
                    m_CurrentResults.text = " --- ";
                }

                // Uses the same PlayCount gate. Each total gets its today count in parentheses in
                // a separate field; for example, PlayCount 12 with TodayPlayCount 2 shows "12" and
                // "(本日2)". With no plays the today fields are emptied rather than given a
                // placeholder.
                if (userLeague.PlayCount > 0)
                {
                    m_CurrentCount.text = userLeague.PlayCount.ToString();
                    m_TodayCount.text = string.Format("(本日{0})", userLeague.TodayPlayCount);
                    m_CurrentWinCount.text = userLeague.WinCount.ToString();
                    m_TodayWinCount.text = string.Format("(本日{0})", userLeague.TodayWinCount);
                    m_CurrentLoseCount.text = userLeague.LoseCount.ToString();
                    m_TodayLoseCount.text = string.Format("(本日{0})", userLeague.TodayLoseCount);
                    m_CurrentDrawCount.text = userLeague.DrawCount.ToString();
                    m_TodayDrawCount.text = string.Format("(本日{0})", userLeague.TodayDrawCount);
                }
                else
                {
                    m_CurrentCount.text = " --- ";
                    m_TodayCount.text = string.Empty;
                    m_CurrentWinCount.text = " --- ";
                    m_TodayWinCount.text = string.Empty;
                    m_CurrentLoseCount.text = " --- ";
                    m_TodayLoseCount.text = string.Empty;
                    m_CurrentDrawCount.text = " --- ";
                    m_TodayDrawCount.text = string.Empty;
                }
            }


        }

        /// <summary>
        /// The summary uses the same positive-or-placeholder rule. Here MaxRanking is shown as a
        /// bare grouped number without the rank suffix markup, and TotalPlayCount alone decides all
        /// four count fields together.
        /// </summary>
        private void SetSummaryData(UserLeagueSummaryModelAbstract.Param summary)
        {
            if (summary.MaxRanking > 0)
            {
                m_SummaryRanking.text = summary.MaxRanking.ToString("n0");
            }
            else
            {
                m_SummaryRanking.text = " --- ";
            }

            if (summary.TotalMaxScore > 0)
            {
                m_SummaryHiScore.text = string.Format("{0:n0}pt", summary.TotalMaxScore);
            }
            else
            {
                m_SummaryHiScore.text = " --- pt";
            }

            if (summary.TotalPlayCount > 0)
            {
                m_SummaryCount.text = summary.TotalPlayCount.ToString();
                m_SummaryWinCount.text = summary.TotalWinCount.ToString();
                m_SummaryDrawCOunt.text = summary.TotalDrawCount.ToString();
                m_SummaryLoseCOunt.text = summary.TotalLoseCount.ToString();
            }
            else
            {
                m_SummaryCount.text = " --- ";
                m_SummaryWinCount.text = " --- ";
                m_SummaryDrawCOunt.text = " --- ";
                m_SummaryLoseCOunt.text = " --- ";
            }
        }

        /// <summary>
        /// Back navigation goes through the same faded Close as any other close.
        /// </summary>
        public override void OnBackButton()
        {
            Close();
        }

        /// <summary>
        /// Opens the trophy picker and swaps the icon as soon as a non-null trophy is returned. A
        /// null result leaves the current icon, and the button's visibility is not changed here.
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
