/*
 * Shows a league match result as a timed sequence of panels, then hands control back through
 * onFinish. Init fills each panel from the server result Param, collapses the panels to zero
 * height and hidden, and starts the Direction coroutine. Direction plays the score, sub-mission,
 * rank-up, daily mission and point reward panels in turn, then waits for the OK button. If the
 * daily mission or point reward presents list anything, it collapses the panels and shows a reward
 * list before a second OK. The nextFlg field is shared by the OK wait and the skippable timed
 * waits, and OnButtonOK is what sets it.
 */
using System;
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Soccer.Common;
using static Soccer.Common.AjaxLeagueController.Clear.Model;
using Soccer.Common.Util;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueMatchResultDialog : UI_DialogAbstract
    {
        private const string RANKUP_CONDITION = "{0}リーグ昇格条件";
        private const string FORMAT_RANKUP_TEXT = "グランプリ昇格条件({0} → {1}クラス)";

        /// <summary>
        /// Result data kept from Init for the Direction coroutines; it stays null until Init runs.
        /// </summary>
        private Param mData;

        #region INPUT
        [SerializeField]
        private LeagueInfoController m_Info;

        [SerializeField]
        private GameObject m_OKButton;

        [SerializeField]
        private UI_Result_League_Gain m_GainsPlate;

        [SerializeField]
        private UI_Result_League_Subquest m_SubQuest;

        [SerializeField]
        private LeagueDailyMissionController m_Daily;

        [SerializeField]
        private UI_LeagueResult_PointRewards m_PointReward;

        [SerializeField]
        private UI_Result_Rewards m_Rewareds;

        [SerializeField]
        private UI_Result_Technics m_TechWindow;

        [SerializeField]
        private UI_Result_LeagueRankUp m_RankUpPanel;

        [SerializeField]
        private Text m_RankConditionHeaderText;
        #endregion
        [Space(10)]
        [SerializeField]
        private GameObject BGPrefab;

        /// <summary>
        /// Background instance made in Open and destroyed in Close; it is not a child of the
        /// dialog, so destroying the dialog alone would not remove it.
        /// </summary>
        private GameObject BGObj;

        /// <summary>
        /// Invoked through Util.Action.CallOnce at the end of Direction, after the last OK tap.
        /// </summary>
        public Action onFinish;

        public Action<int, Action> onFollow;

        public override void Open()
        {
            // Instantiated with no parent, so it sits at the scene root rather than under the
            // dialog.
            BGObj = GameObject.Instantiate(BGPrefab);
        }

        //破棄
        public override void Close()
        {
            if (BGObj != null)
            {
                GameObject.Destroy(BGObj);
            }

            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Fills every panel from param, hides them, then starts Direction, so param must be
        /// complete before this call.
        /// </summary>
        public void Init(int teamId, Param param)
        {
            m_Info.SetData(param.league, null, true);
            mData = param;
            // On a rank rise the code treats userLeague as already holding the new rank and takes
            // the previous one as LeagueRank - 1; rank 3 gives the header LEAGUE_RANK(2) →
            // LEAGUE_RANK(3) and labels the gains plate with rank 2's enum name.
            if (mData.riseLeagueRank)
            {
                m_GainsPlate.Init(teamId, mData.opponentTeamId, mData.ownScore, mData.opponentScore, mData.totalPlayPoint,
                            ((UIScene.UI_League.LEAGUE_RANK)(mData.userLeague.LeagueRank - 1)).ToString(), param.bonusRatio,
                            mData.beforeMaxScore);
                m_RankConditionHeaderText.text = string.Format(FORMAT_RANKUP_TEXT, (UIScene.UI_League.LEAGUE_RANK)(mData.userLeague.LeagueRank - 1),
                            (UIScene.UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank);
                m_RankUpPanel.Init((UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank
                                , mData.leagueRankCondition.PointValueInt
                                , mData.nextLeagueRankCondition.PointValueInt);
            }
            else
            {
                m_GainsPlate.Init(teamId, mData.opponentTeamId, mData.ownScore, mData.opponentScore, mData.totalPlayPoint, mData.userLeague.LeagueRankName, param.bonusRatio, mData.beforeMaxScore);
                // Without a rank rise the header shows the current rank and the next one, e.g.
                // rank 3 gives LEAGUE_RANK(3) → LEAGUE_RANK(4).
                m_RankConditionHeaderText.text = string.Format(FORMAT_RANKUP_TEXT, (UIScene.UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank, (UIScene.UI_League.LEAGUE_RANK)(mData.userLeague.LeagueRank + 1));
            }

            m_SubQuest.Init(mData.submissions, mData.leagueRankCondition, mData.preSubMissionStates, mData.riseLeagueRank);
            m_Daily.SetData(mData.leagueDailyMission, mData.leagueDailyMissionReward, mData.leagueDailyMissionExpiredAt, null);

            // funcs holds the indices 0..n-1 in step with list, so three play points give three
            // evaluation entries and funcs [0, 1, 2].
            var funcs = new List<int>();
            var list = new List<ClearEvaluationData>();
            for (int i = 0; i < mData.playPoints.Count; i++)
            {
                var evaluation = mData.playPoints[i];
                funcs.Add(i);
                var data = new ClearEvaluationData
                {
                    index = i,
                    title = evaluation.Name,
                    point = evaluation.Point,
                };

                list.Add(data);
            }
            m_TechWindow.Init(funcs, list);

            m_OKButton.SetActive(false);

            // Each panel starts with zero Y scale and inactive so Direction can switch it on and
            // grow it with DOScaleY(1); without this the panels would appear at full size before
            // their animation.
            m_GainsPlate.transform.localScale = new Vector3(1, 0, 1);
            m_GainsPlate.gameObject.SetActive(false);
            m_SubQuest.transform.localScale = new Vector3(1, 0, 1);
            m_SubQuest.gameObject.SetActive(false);
            m_Daily.transform.localScale = new Vector3(1, 0, 1);
            m_Daily.gameObject.SetActive(false);
            m_PointReward.transform.localScale = new Vector3(1, 0, 1);
            m_PointReward.gameObject.SetActive(false);

            // Needs the dialog's GameObject to be active, since Unity does not start coroutines on
            // inactive objects.
            StartCoroutine(Direction());
        }

        //演出全般
        private IEnumerator Direction()
        {
            //演出
            yield return StartCoroutine(Direction_Score_ResultShow());
            yield return StartCoroutine(WaitForOkClick());


            // Rewards for the second screen, daily mission presents first and point reward
            // presents after them, each in list order.
            List<QuestClearRewardData> rewards = new List<QuestClearRewardData>();
            QuestClearRewardData data;
            foreach (var p in mData.leagueDailyMissionUserPresents)
            {
                data = new QuestClearRewardData();
                data.itemId = p.ValueId;
                data.rewardName = p.ResultText;
                data.type = p.Type;
                rewards.Add(data);
            }

            foreach (var p in mData.leaguePointRewardsUserPresents)
            {
                data = new QuestClearRewardData();
                data.itemId = p.ValueId;
                data.rewardName = p.ResultText;
                data.type = p.Type;
                rewards.Add(data);
            }

            // Model UIs are hidden whether or not a reward screen follows.
            Singleton<ModelUIManager>.I.RequestHideAll();
            // With no presents the reward screen and its second OK are skipped, and onFinish runs
            // right after the first OK.
            if (rewards.Count > 0)
            {
                yield return StartCoroutine(Direction_Score_ResultHide());
                yield return StartCoroutine(m_Rewareds.ShowReward(rewards));
                yield return StartCoroutine(WaitForOkClick());
            }
            Util.Action.CallOnce(ref onFinish);
        }

        /// <summary>
        /// Yields one frame, then brings the panels in one after another, each step waiting for its
        /// own animation before the next starts.
        /// </summary>
        private IEnumerator Direction_Score_ResultShow()
        {
            yield return null;

            m_GainsPlate.gameObject.SetActive(true);
            Singleton<SoundUtil>.I.CallSE(103);
            m_GainsPlate.transform.DOScaleY(1, 0.2f).SetEase(Ease.Linear);
            yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));
            // The third argument is the league point total minus this match's gain, e.g. Point
            // 1500 with 200 play points and 50 bonus gives 1250 as the starting value for the
            // count-up.
            yield return StartCoroutine(m_GainsPlate.StartPointCount(mData.totalPlayPoint, mData.bonusPlayPoint, mData.userLeague.Point - (mData.totalPlayPoint + mData.bonusPlayPoint)));

            // The sub-mission panel, and the rank-up animation after it, play only when the
            // condition's LeagueRank is below 8.
            if (mData.leagueRankCondition.LeagueRank < 8)
            {
                m_SubQuest.gameObject.SetActive(true);
                Singleton<SoundUtil>.I.CallSE(103);
                m_SubQuest.transform.DOScaleY(1, 0.2f).SetEase(Ease.Linear);

                yield return StartCoroutine(m_SubQuest.StartAnim());

                if (mData.riseLeagueRank)
                {
                    yield return new WaitForSeconds(0.3f);
                    yield return StartCoroutine(m_RankUpPanel.StartLeagueUpAnim());
                }
                yield return new WaitForSeconds(0.1f);
            }
            // The empty branch skips the daily panel when the mission count has reached its target
            // and no presents came with this result, e.g. Count 5 of TargetCount 5 with no
            // presents; a present or an unmet target shows it.
            if ((mData.leagueDailyMission.Count >= mData.leagueDailyMission.TargetCount) && mData.leagueDailyMissionUserPresents.Count == 0)
            {
            }
            else
            {
                m_Daily.gameObject.SetActive(true);
                Singleton<SoundUtil>.I.CallSE(103);
                m_Daily.transform.DOScaleY(1, 0.2f).SetEase(Ease.Linear);

                if (mData.leagueDailyMissionUserPresents.Count > 0)
                {
                    yield return new WaitForSeconds(0.2f);
                    m_Daily.ShowClear();
                    yield return new WaitForSeconds(0.5f);
                }

                yield return StartCoroutine(WaitForSecondsOrSkip(0.5f));
            }
            yield return new WaitForSeconds(0.1f);
            m_PointReward.gameObject.SetActive(true);
            // This panel is switched on without the DOScaleY tween used for the others, and the
            // sequence ends when co_GetRewards finishes.
            yield return StartCoroutine(m_PointReward.co_GetRewards(mData.userLeague.Point, mData.leaguePointRewards, mData.nextLeaguePointReward));
        }

        /// <summary>
        /// Collapses all four panels at once; the 0.3 s wait outlasts the 0.2 s tweens so they
        /// finish before the reward list appears.
        /// </summary>
        private IEnumerator Direction_Score_ResultHide()
        {
            m_GainsPlate.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_SubQuest.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_Daily.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_PointReward.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Shared flag set by OnButtonOK and cleared at the start of each wait, so a tap made
        /// before a wait begins does not end it.
        /// </summary>
        bool nextFlg;
        public void OnButtonOK()
        {
            nextFlg = true;
        }

        /// <summary>
        /// Shows the OK button only while waiting and polls the flag once per frame.
        /// </summary>
        private IEnumerator WaitForOkClick()
        {
            m_OKButton.SetActive(true);
            nextFlg = false;
            while (!nextFlg)
            {
                yield return null;
            }
            m_OKButton.SetActive(false);
        }

        //指定時間待ち or プレイヤー入力でスキップ
        private IEnumerator WaitForSecondsOrSkip(float time)
        {
            // Ends at the deadline or on the next OnButtonOK call, whichever comes first;
            // DOTween.CompleteAll then jumps every running tween to its end, so a skipped scale-up
            // shows its panel at full size at once.
            float goalTime = Time.time + time;
            nextFlg = false;
            while (!nextFlg && Time.time < goalTime)
            {
                yield return null;
            }
            DOTween.CompleteAll();
        }

        //モデルUI
        private IEnumerator ShowModelUI(ModelUIManager.ModelType type)
        {
            Singleton<ModelUIManager>.I.RequestShow(type);
            yield return new WaitForSeconds(0.5f);
        }

        //戻るボタン
        public override void OnBackButton()
        {
            // Back only closes the technique window while it is showing; otherwise the press is
            // ignored and the dialog stays open.
            if (m_TechWindow.gameObject.activeInHierarchy)
            {
                m_TechWindow.CloseDialog();
                return;
            }
        }

    }
}
