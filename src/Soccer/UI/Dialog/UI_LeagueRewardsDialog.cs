/*
 * Shows a league rewards dialog with three tabs (total ranking rewards, high-score ranking rewards
 * and point rewards) above a header with the player's own standing. Init stores the league and
 * user-league data, starts fetching the point reward list, shows or hides the card banner, and
 * fills the header through SetLeagueData. Tab toggles call SetData, which empties the lists and
 * then either draws the cached reward model for that tab or requests it. A response callback draws
 * only if its model was not cached yet and its tab is still the selected one. Close fades out,
 * destroys the dialog, fires onClose once and fades back in.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueRewardsDialog : UI_DialogAbstract
    {

        /// <summary>
        /// Set from Init's close argument and fired through Util.Action.CallOnce when the fade-out
        /// in Close completes.
        /// </summary>
        public System.Action onClose;

        [SerializeField, Space(10)]
        LeagueInfoController mInfoController = null;

        [SerializeField]
        LeagueRewardHeader mUserInfoNew = null;

        [SerializeField]
        LeagueRankingListItem mUserInfo = null;

        [SerializeField]
        UI_LeagueRewardRanking mRankingList = null;

        [SerializeField]
        UI_LeagueRewardPoint mPointList = null;

        [SerializeField]
        Transform m_ScrollContent = null;

        [SerializeField]
        ImageSelector[] m_LeftTabs = null;

        [SerializeField]
        ImageSelector[] m_CenterTabs = null;

        [SerializeField]
        ImageSelector[] m_RightTabs = null;

        [SerializeField]
        Image m_CardBanner = null;

        /// <summary>
        /// Stored by Init; m_League's Id builds the banner's web view path, and m_UserLeague
        /// supplies the Point, Ranking and MaxScoreRanking values handed to the lists.
        /// </summary>
        LeagueModelAbstract.Param m_League;
        UserLeagueModel.Param m_UserLeague;

        /// <summary>
        /// When false, the header shows aggregating data and the ranking lists receive -1 instead
        /// of the user's own ranking.
        /// </summary>
        bool isNotAggregating;

        /// <summary>
        /// Per-tab response caches, null until the first response arrives; once one is set, later
        /// responses for that tab are ignored.
        /// </summary>
        AjaxLeagueController.PointRewardList.Model.Param m_PointModel;
        AjaxLeagueController.RankingRewardList.Model.Param m_TotalRankingModel;
        AjaxLeagueController.RankingRewardList.Model.Param m_HiscoreRankingModel;

        /// <summary>
        /// Starts at GetPoint, so the point tab counts as already selected: the request made in
        /// Init fills the point list, and OnClickPointTab does nothing until another tab has been
        /// chosen.
        /// </summary>
        RewardType m_type = RewardType.GetPoint;

        //-------------------------------------------------------------------------------------------------------------

        enum RewardType
        {
            TotalRanking,
            HiScoreRanking,
            GetPoint
        }

        //-------------------------------------------------------------------------------------------------------------

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open()
        {
        }
        
        public override void Close()
        {
            // The dialog is destroyed only after the 0.12 s fade-out finishes. The this == null
            // check covers the case where Unity has already destroyed the object, and the fade-in
            // always runs afterwards so the screen does not stay dark.
            Singleton<UIManager>.I.UIFade.OutCoroutine(
                () => 
                {
                    if (this == null) { return; }
                    Destroy(gameObject); 
                    if (onClose != null)
                    {
                        Util.Action.CallOnce(ref onClose);
                    }
                    Singleton<UIManager>.I.UIFade.InCoroutine(null, 0.12f, 0.0f);
                },
                0.12f, 0.0f);
        }
       
        public void Init(bool isNotAggregating, LeagueModelAbstract.Param league, UserLeagueModel.Param userLeague, bool isShowBanner, System.Action close)
        {
            onClose = close;
            this.isNotAggregating = isNotAggregating;

            m_League = league;
            m_UserLeague = userLeague;
            // Requested at once because GetPoint is the starting tab. If the user switches away
            // and back before this answers, SetData issues a second request; whichever response
            // arrives first is drawn and the other is dropped by the isCached check.
            AjaxLeagueController.PointRewardList.Action((p) =>
            {
                bool isCached = m_PointModel != null;
                m_PointModel = p;
                if (isCached || m_type != RewardType.GetPoint)
                {
                    return;
                }
                // Uses the userLeague argument, the same object just stored in m_UserLeague.
                mPointList.SetData(userLeague.Point, p);
            }, null, null);

            // The banner is optional; when it is not assigned, isShowBanner has no effect.
            if (m_CardBanner != null)
            {
                if (isShowBanner)
                {
                    m_CardBanner.gameObject.SetActive(true);
                    m_CardBanner.SetAssetBundleSprite(AssetBundleManager.Grandprix.PresentPlayerBanner());
                }
                else
                {
                    m_CardBanner.gameObject.SetActive(false);
                }
            }

            SetLeagueData(isNotAggregating, league, userLeague);
        }

        /// <summary>
        /// Switches the visible tab: it returns early if the tab is unchanged, then clears all list
        /// content and draws the chosen tab from cache or after a request. Drawing also calls
        /// SetTabBG to highlight the tab's images.
        /// </summary>
        void SetData(RewardType type)
        {
            if (m_type == type)
            {
                return;
            }
            m_type = type;

            // Every child of the scroll content is destroyed, and both lists clear their own
            // children, so only the chosen tab's list is rebuilt.
            ClearContent();
            mRankingList.ClearChildren();
            mPointList.ClearChildren();

            switch (m_type)
            {
                case RewardType.GetPoint:
                    if (m_PointModel == null)
                    {
                        // The callback redraws only if this is the first point response and the
                        // point tab is still selected; otherwise the model is just kept for later.
                        AjaxLeagueController.PointRewardList.Action((p) =>
                        {
                            bool isCached = m_PointModel != null;
                            m_PointModel = p;
                            if (isCached || m_type != RewardType.GetPoint)
                            {
                                return;
                            }
                            SetTabBG(RewardType.GetPoint);
                            mPointList.SetData(m_UserLeague.Point, m_PointModel);
                        }, null, null);
                    }
                    else
                    {
                        mPointList.SetData(m_UserLeague.Point, m_PointModel);
                        SetTabBG(RewardType.GetPoint);
                    }
                    break;

                case RewardType.TotalRanking:
                    if (m_TotalRankingModel == null)
                    {
                        AjaxLeagueController.RankingRewardList.Action(AjaxLeagueController.RankingRewardType.Point
                        , (r) =>
                        {
                            bool isCached = m_TotalRankingModel != null;
                            m_TotalRankingModel = r;
                            if (isCached || m_type != RewardType.TotalRanking)
                            {
                                return;
                            }
                            SetTabBG(RewardType.TotalRanking);
                            // A live league passes the user's total ranking so the list can place
                            // the user; an aggregating league passes -1 instead.
                            if (isNotAggregating)
                            {
                                mRankingList.SetData(m_UserLeague.Ranking, m_TotalRankingModel);
                            }
                            else
                            {
                                mRankingList.SetData(-1, m_TotalRankingModel); ;
                            }
                        }, null, null);
                    }
                    else
                    {
                        SetTabBG(RewardType.TotalRanking);

                        if (isNotAggregating)
                        {
                            mRankingList.SetData(m_UserLeague.Ranking, m_TotalRankingModel);
                        }
                        else
                        {
                            mRankingList.SetData(-1, m_TotalRankingModel);
                        }
                    }

                    break;

                case RewardType.HiScoreRanking:
                    if (m_HiscoreRankingModel == null)
                    {
                        AjaxLeagueController.RankingRewardList.Action(AjaxLeagueController.RankingRewardType.HighScore
                        , (r) =>
                        {
                            bool isCached = m_HiscoreRankingModel != null;
                            m_HiscoreRankingModel = r;
                            if (isCached || m_type != RewardType.HiScoreRanking)
                            {
                                return;
                            }
                            SetTabBG(RewardType.HiScoreRanking);

                            if (isNotAggregating)
                            {
                                // The high-score list uses MaxScoreRanking rather than Ranking for
                                // the user's position.
                                mRankingList.SetData(m_UserLeague.MaxScoreRanking, m_HiscoreRankingModel);
                            }
                            else
                            {
                                mRankingList.SetData(-1, m_HiscoreRankingModel);
                            }
                        }, null, null);
                    }
                    else
                    {
                        SetTabBG(RewardType.HiScoreRanking);

                        if (isNotAggregating)
                        {
                            mRankingList.SetData(m_UserLeague.MaxScoreRanking, m_HiscoreRankingModel);
                        }
                        else
                        {
                            mRankingList.SetData(-1, m_HiscoreRankingModel);
                        }
                    }
                    break;
            }
        }

        void ClearContent()
        {
            // Iterating a Transform visits its direct children; Unity's Destroy is deferred to the
            // end of the frame, so the child list does not change during the loop.
            foreach (Transform tr in m_ScrollContent)
            {
                if (tr != m_ScrollContent)
                {
                    Destroy(tr.gameObject);
                }
            }
        }

        void SetLeagueData(bool isNotAggregating, LeagueModelAbstract.Param league, UserLeagueModel.Param userLeague)
        {
            // While aggregating, only the league is passed. Otherwise mInfoController also gets a
            // callback that, when it is invoked, shows a message that the Grand Prix period has
            // ended and then changes to the League scene.
            if (isNotAggregating == false)
            {
                mInfoController.SetAggregatingData(league);
            }
            else
            {
                mInfoController.SetData(league, () => 
                {
                    Singleton<UIManager>.I.UIDialog.Show("グランプリの開催期間が\n終了しました", () => Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.League));
                });
            }

            // The user model arrives through the model cache's callback. Both header widgets are
            // optional, and the last flag passed to each is true only for a live league.
            ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((UserModel.Param model) =>
            {
                if (isNotAggregating)
                {
                    if (mUserInfo != null)
                    {
                        mUserInfo.SetData(userLeague.Ranking, model.TeamId, model.Name, model.UserName, userLeague.StatusTotalValue, userLeague.Point,
                            userLeague.LeagueRankName, true, true);
                    }
                    if (mUserInfoNew != null)
                    {
                        mUserInfoNew.SetData(userLeague.Ranking, userLeague.MaxScoreRanking, model.TeamId, model.Name, model.UserName,
                                             userLeague.StatusTotalValue, true);
                    }
                }
                else
                {
                    if (mUserInfo != null)
                    {
                        mUserInfo.SetData(userLeague.Ranking, model.TeamId, model.Name, model.UserName, userLeague.StatusTotalValue, userLeague.Point,
                            userLeague.LeagueRankName, true, false);
                    }
                    if (mUserInfoNew != null)
                    {
                        mUserInfoNew.SetData(userLeague.Ranking, userLeague.MaxScoreRanking, model.TeamId, model.Name, model.UserName,
                                             userLeague.StatusTotalValue, false);
                    }
                }
            });
        }

        /// <summary>
        /// Selector image 1 marks the chosen tab's group and 0 marks the others; each group may
        /// contain several selectors, and all of them are set together.
        /// </summary>
        void SetTabBG(RewardType type)
        {
            switch (type)
            {
                case RewardType.TotalRanking:
                    // 左 on
                    for (int i = 0; i < m_LeftTabs.Length; i++)
                    {
                        m_LeftTabs[i].SetImage(1);
                    }
                    // 中央 off
                    for (int i = 0; i < m_CenterTabs.Length; i++)
                    {
                        m_CenterTabs[i].SetImage(0);
                    }
                    // 右 off
                    for (int i = 0; i < m_RightTabs.Length; i++)
                    {
                        m_RightTabs[i].SetImage(0);
                    }

                    break;

                case RewardType.HiScoreRanking:
                    // 左 off
                    for (int i = 0; i < m_LeftTabs.Length; i++)
                    {
                        m_LeftTabs[i].SetImage(0);
                    }
                    // 中央 on
                    for (int i = 0; i < m_CenterTabs.Length; i++)
                    {
                        m_CenterTabs[i].SetImage(1);
                    }
                    // 右 off
                    for (int i = 0; i < m_RightTabs.Length; i++)
                    {
                        m_RightTabs[i].SetImage(0);
                    }
                    break;

                case RewardType.GetPoint:
                    // 左 off
                    for (int i = 0; i < m_LeftTabs.Length; i++)
                    {
                        m_LeftTabs[i].SetImage(0);
                    }
                    // 中央 off
                    for (int i = 0; i < m_CenterTabs.Length; i++)
                    {
                        m_CenterTabs[i].SetImage(0);
                    }
                    // 右 on
                    for (int i = 0; i < m_RightTabs.Length; i++)
                    {
                        m_RightTabs[i].SetImage(1);
                    }
                    break;
            }
        }

        public void OnBackButton()
        {
            Close();
        }


        /// <summary>
        /// Only the toggle being switched on acts, so the previous tab's toggle turning off does
        /// not trigger a reload.
        /// </summary>
        public void OnClickTotalRankingTab(bool isOn)
        {
            if (isOn)
            {
                SetData(RewardType.TotalRanking);
            }
        }

        public void OnClickHiScoreRankingTab(bool isOn)
        {
            if (isOn)
            {
                SetData(RewardType.HiScoreRanking);
            }
        }

        public void OnClickPointTab(bool isOn)
        {
            if (isOn)
            {
                SetData(RewardType.GetPoint);
            }
        }

        public void OnClickBanner()
        {
            // The league Id is appended directly to the path, for example Id 12 gives
            // "news/leagueCard12".
            UI_WebViewDialog.ShowWebview("news/leagueCard" + m_League.Id);
        }

    }
}
