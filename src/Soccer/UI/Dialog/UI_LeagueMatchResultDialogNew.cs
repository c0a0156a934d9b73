/*
 * Shows a league match result as a timed sequence of panels, covering score, score boost, daily
 * mission, experience, supervision order and town unlock panels, sub-missions and rank-up, then
 * hands control back through onFinish. Init passes the whole Param to the gains plate, fills the
 * sub-mission, daily and technique panels, and hides everything. For each unlock list it picks
 * either the scroll or the scalable panel variant, then starts Direction. Direction runs the
 * panels in order and waits for OK. It gathers daily mission, point reward and NPC reward presents
 * into one list and shows it with a second OK if non-empty, then calls onFinish. nextFlg is shared
 * between OnButtonOK, the OK wait and the skippable waits.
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
    using Common = Soccer.Common;
    public class UI_LeagueMatchResultDialogNew : UI_DialogAbstract
    {
        private const string RANKUP_CONDITION = "{0}リーグ昇格条件";
        private const string FORMAT_RANKUP_TEXT = "グランプリ昇格条件({0} → {1}クラス)";

        /// <summary>
        /// Result data kept from Init for the Direction coroutines; it stays null until Init runs.
        /// </summary>
        private Param mData;

        #region INPUT
        [SerializeField]
        private GameObject m_OKButton;

        [SerializeField]
        private UI_Result_League_GainNew m_GainsPlate;

        [SerializeField]
        private UI_ResultExp m_ExpPlate;

        [SerializeField]
        private UI_Result_League_Subquest m_SubQuest;

        [SerializeField]
        private LeagueDailyMissionController m_Daily;

        [SerializeField]
        private UI_Result_Rewards m_Rewareds;

        [SerializeField]
        private UI_Result_Technics m_TechWindow;

        [SerializeField]
        private UI_Result_LeagueRankUp m_RankUpPanel;

        [SerializeField]
        private Text m_RankConditionHeaderText;
        #endregion

        /// <summary>
        /// Not serialized; Init points it at either m_SuperVisiorScroll or m_SuperVisiorScalable,
        /// and the show sequence activates whichever was chosen.
        /// </summary>
        [Header("レベルアップ回り")]
        GameObject m_SuperVisior;

        [SerializeField]
        GameObject m_SuperVisiorScroll;

        [SerializeField]
        GameObject m_SuperVisiorScalable;

        /// <summary>
        /// Not serialized; Init points it at either m_TownReleaseScroll or m_TownReleaseScalable
        /// depending on how many town entries were obtained.
        /// </summary>
        GameObject m_TownRelease;

        [SerializeField]
        GameObject m_TownReleaseScroll;

        [SerializeField]
        GameObject m_TownReleaseScalable;

        [Space(10)]
        [SerializeField]
        private GameObject BGPrefab;

        /// <summary>
        /// Background made in Open and destroyed in Close; it has no parent, so destroying the
        /// dialog alone would not remove it.
        /// </summary>
        private GameObject BGObj;

        /// <summary>
        /// Invoked through Util.Action.CallOnce at the end of Direction, after the last OK tap.
        /// </summary>
        public Action onFinish;

        public Action<int, Action> onFollow;

        public override void Open()
        {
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
        /// The gains plate takes the whole Param here, while its later count-up only receives
        /// whether there were play points.
        /// </summary>
        public void Init(int teamId, Param param)
        {
            mData = param;
            m_GainsPlate.Init(teamId, mData);
            // On a rank rise the code takes LeagueRank - 1 as the previous rank; rank 3 gives the
            // header LEAGUE_RANK(2) → LEAGUE_RANK(3).
            if (mData.riseLeagueRank)
            {
                m_RankConditionHeaderText.text = string.Format(FORMAT_RANKUP_TEXT, (UIScene.UI_League.LEAGUE_RANK)(mData.userLeague.LeagueRank - 1),
                            (UIScene.UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank);
                m_RankUpPanel.Init((UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank
                                , mData.leagueRankCondition.PointValueInt
                                , mData.nextLeagueRankCondition.PointValueInt);
            }
            else
            {
                // Without a rise the header shows the current and next rank, e.g. rank 3 gives
                // LEAGUE_RANK(3) → LEAGUE_RANK(4).
                m_RankConditionHeaderText.text = string.Format(FORMAT_RANKUP_TEXT, (UIScene.UI_League.LEAGUE_RANK)mData.userLeague.LeagueRank, (UIScene.UI_League.LEAGUE_RANK)(mData.userLeague.LeagueRank + 1));
            }

            m_SubQuest.Init(mData.submissions, mData.leagueRankCondition, mData.preSubMissionStates, mData.riseLeagueRank);
            // The daily panel is filled only when both mission and reward exist; the show step
            // checks the mission and presents for null on its own.
            if (mData.leagueDailyMission != null && mData.leagueDailyMissionReward != null)
            {
                m_Daily.SetDataNoGet(mData.leagueDailyMission, mData.leagueDailyMissionReward, mData.leagueDailyMissionExpiredAt, null);
            }

            // funcs holds the indices 0..n-1 in step with list, so three play points give funcs
            // [0, 1, 2] and three evaluation entries.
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

            // Each panel starts with zero Y scale and inactive so the show sequence can activate
            // it and grow it with DOScaleY(1).
            m_GainsPlate.transform.localScale = new Vector3(1, 0, 1);
            m_GainsPlate.gameObject.SetActive(false);
            m_ExpPlate.transform.localScale = new Vector3(1, 0, 1);
            m_ExpPlate.gameObject.SetActive(false);
            m_SubQuest.transform.localScale = new Vector3(1, 0, 1);
            m_SubQuest.gameObject.SetActive(false);
            m_Daily.transform.localScale = new Vector3(1, 0, 1);
            m_Daily.gameObject.SetActive(false);

            // All four unlock panels start inactive; only the chosen variant of each is activated
            // later, and only when its list has entries.
            m_SuperVisiorScalable.SetActive(false);
            m_SuperVisiorScroll.SetActive(false);
            m_TownReleaseScalable.SetActive(false);
            m_TownReleaseScroll.SetActive(false);
            // More than six entries selects the scroll variant: seven supervision orders pick
            // m_SuperVisiorScroll, six or fewer pick m_SuperVisiorScalable. Both unlock lists must
            // be non-null, since Count is read directly here and in the show sequence.
            if (param.obtainSupervisionOrders.Count > 6)
            {
                m_SuperVisior = m_SuperVisiorScroll;
            }
            else
            {
                m_SuperVisior = m_SuperVisiorScalable;
            }


            if (param.obtainTownBuildables.Count > 6)
            {
                m_TownRelease = m_TownReleaseScroll;
            }
            else
            {
                m_TownRelease = m_TownReleaseScalable;
            }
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

            // Rewards are gathered in order: daily mission presents, then point rewards, then NPC
            // reward presents; each source is skipped when null.
            List<QuestClearRewardData> rewards = new List<QuestClearRewardData>();
            QuestClearRewardData data;
            if (mData.leagueDailyMissionUserPresents != null)
            {
                foreach (var p in mData.leagueDailyMissionUserPresents)
                {
                    data = new QuestClearRewardData();
                    data.itemId = p.ValueId;
                    data.rewardName = p.ResultText;
                    data.type = p.Type;
                    rewards.Add(data);
                }
            }

            // Each point reward adds a SelectCard entry when SelectableCardType is non-zero, then
            // one entry per PresentDetail; a reward with a selectable card and two details adds
            // three entries.
            if (mData.leaguePointRewards != null)
            {
                for (int i = 0; i < mData.leaguePointRewards.Count; i++)
                {
                    var p = mData.leaguePointRewards[i];
                    if (p.SelectableCardType != 0)
                    {
                        data = new QuestClearRewardData();
                        data.itemId = (int)p.SelectableCardType;
                        data.rewardName = p.SelectableCardTypeText;
                        data.type = UserPresentModel.PresentType.SelectCard;
                        rewards.Add(data);
                    }

                    for (int j = 0; j < p.PresentDetails.Count; j++)
                    {
                        PresentDetailModel.Param detail = p.PresentDetails[j];
                        data = new QuestClearRewardData();
                        data.itemId = detail.ValueId;
                        data.rewardName = detail.Text;
                        // detail.Type is cast straight to PresentType, so its numeric values have
                        // to match that enum.
                        data.type = (UserPresentModel.PresentType)detail.Type;
                        rewards.Add(data);
                    }
                }
            }

            if (mData.leagueNpcRewardsUserPresents != null)
            {
                foreach (var p in mData.leagueNpcRewardsUserPresents)
                {
                    data = new QuestClearRewardData();
                    data.itemId = p.ValueId;
                    data.rewardName = p.ResultText;
                    data.type = p.Type;
                    rewards.Add(data);
                }
            }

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
        /// Yields one frame first, then shows each panel in turn; every step waits for its own
        /// animation or panel before the next begins.
        /// </summary>
        private IEnumerator Direction_Score_ResultShow()
        {
            yield return null;

            //ブースト表示
            //パチンコブースト
            if (Singleton<DataManager>.I.TimeData.IsInTime(mData.userLeague.BoostExpiredAt))
            {
                //さらに表示
                Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_ResultBoost, 0, 14f);
            }


            m_GainsPlate.gameObject.SetActive(true);
            Singleton<SoundUtil>.I.CallSE(103);
            m_GainsPlate.transform.DOScaleY(1, 0.2f).SetEase(Ease.Linear);
            yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));
            // The count-up receives only whether this match produced any play points; the values
            // came from Param in Init.
            yield return StartCoroutine(m_GainsPlate.StartPointCount( mData.playPoints.Count > 0 ));
            
            //パチンコブースト表示解除
            if (Singleton<ModelUIManager>.I.IsActive(ModelUIManager.ModelType.League_ResultBoost))
            {
                // Hidden only if the manager still reports the boost model active.
                Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_ResultBoost);
            }

            yield return new WaitForSeconds(0.1f);
            // && binds tighter than ||, so the daily panel is skipped when the mission or presents
            // are null, or when the target is met and no presents came; Count 5 of TargetCount 5
            // with one present still shows it and plays coMissionClear.
            if (mData.leagueDailyMission == null || mData.leagueDailyMissionUserPresents == null ||
                (mData.leagueDailyMission.Count >= mData.leagueDailyMission.TargetCount) && mData.leagueDailyMissionUserPresents.Count == 0)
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
                    yield return StartCoroutine(m_Daily.coMissionClear());
                }

                yield return StartCoroutine(WaitForSecondsOrSkip(0.5f));
            }
            // The experience plate appears only for a positive LeagueExpGroupId; a multiExp above
            // 1 also requests the item model and two item effects, each with the arguments 0 and
            // 5.0f.
            if (mData.league.LeagueExpGroupId > 0)
            {
                //上振れ演出
                if(mData.multiExp > 1)
                {
                    //エフェクト表示
                    Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.ItemEffect, 0, 5.0f);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.ItemEffectB, 0, 5.0f);
                    Singleton<EffectUIManager>.I.RequestShow(EffectUIManager.EffectType.ItemEffectF, 0, 5.0f);
                }
                m_ExpPlate.gameObject.SetActive(true);
                Singleton<SoundUtil>.I.CallSE(103);
                m_ExpPlate.transform.DOScaleY(1, 0.2f).SetEase(Ease.Linear);
                
                yield return StartCoroutine(WaitForSecondsOrSkip(0.3f));
                yield return StartCoroutine(m_ExpPlate.StartExpAdd(mData));

                //エフェクト非表示
                if (Singleton<ModelUIManager>.I.IsActive(ModelUIManager.ModelType.ItemEffect))
                {
                    // Each effect is hidden only if its manager still reports it active after the
                    // experience count.
                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.ItemEffect);
                }
                if (Singleton<EffectUIManager>.I.IsActive((int)EffectUIManager.EffectType.ItemEffectB))
                {
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.ItemEffectB);
                }
                if (Singleton<EffectUIManager>.I.IsActive((int)EffectUIManager.EffectType.ItemEffectF))
                {
                    Singleton<EffectUIManager>.I.RequestHide(EffectUIManager.EffectType.ItemEffectF);
                }
            }

            //監督報酬
            if (mData.obtainSupervisionOrders.Count > 0)
            {
                // onOpen is assigned before the panel is activated, so the Init callback is
                // already in place when the panel calls it. The loop then polls each frame until
                // the panel is no longer active in the hierarchy, and the sequence only moves on
                // once it has been deactivated.
                var superVisior = m_SuperVisior.GetComponent<UI_Result_SuperVisior>();
                superVisior.onOpen = () =>
                {
                    superVisior.Init(mData.obtainSupervisionOrders);
                };
                m_SuperVisior.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                // The jingle and the MuteBgmTime call run 0.2 s after the panel is activated.
                Singleton<SoundUtil>.I.CallJingle("jingle_106", null);
                Singleton<SoundUtil>.I.MuteBgmTime(1.2f, 0.25f, 0.25f, 0.0f);
                while (m_SuperVisior.activeInHierarchy)
                {
                    yield return null;
                }
            }

            //街開放
            if (mData.obtainTownBuildables.Count > 0)
            {
                // Same open, jingle and wait pattern as the supervision panel, using the town
                // variant chosen in Init.
                var townRelease = m_TownRelease.GetComponent<UI_Result_TownRelease>();
                townRelease.onOpen = () =>
                {
                    townRelease.Init(mData.obtainTownBuildables);
                };
                m_TownRelease.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                Singleton<SoundUtil>.I.CallJingle("jingle_106", null);
                Singleton<SoundUtil>.I.MuteBgmTime(1.2f, 0.25f, 0.25f, 0.0f);
                while (m_TownRelease.activeInHierarchy)
                {
                    yield return null;
                }
            }


            // Sub-missions and the rank-up animation come last, after the unlock panels, and only
            // when the condition's LeagueRank is below 8.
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

        }

        /// <summary>
        /// Collapses the four panels at once; the 0.3 s wait outlasts the 0.2 s tweens, and the
        /// unlock panels are not part of this step.
        /// </summary>
        private IEnumerator Direction_Score_ResultHide()
        {
            m_GainsPlate.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_SubQuest.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_ExpPlate.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            m_Daily.transform.DOScaleY(0, 0.2f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Shared flag set by OnButtonOK and cleared at the start of each wait, so an earlier tap
        /// does not end a later wait.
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
            // Ends at the deadline or on the next OnButtonOK call; DOTween.CompleteAll then jumps
            // every running tween to its end, including tweens started outside this dialog.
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
            // Back only closes the technique window while it is showing; otherwise the press does
            // nothing.
            if (m_TechWindow.gameObject.activeInHierarchy)
            {
                m_TechWindow.CloseDialog();
                return;
            }
        }

    }
}
