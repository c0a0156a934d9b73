/*
 * The result dialog shown after a story quest. Awake finds the text fields and objects under
 * "Contents". Init fills in the names, hides the OK button, reward list and both town panels,
 * picks a town panel, splits the rewards and starts Direction. Direction runs its steps in a fixed
 * order, each waiting for the one before: town release, big rewards, the normal reward list with
 * an OK wait, then one notice per unlocked feature, and finally onFinish.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer.Common;

namespace Soccer.UI.Dialog
{   
    using Common = Soccer.Common;
    public class UI_QuestStoryResultDialog : UI_DialogAbstract
    {
        Text mTextAreaName;
        Text mTextQuestName;
        GameObject m_OKButton;
        [SerializeField]
        GameObject m_TownReleaseScalable;
        [SerializeField]
        GameObject m_TownReleaseScroll;
        GameObject m_TownRelease;
        GameObject m_RewardList;
        [SerializeField]
        UI_ResultBigReward m_BigReward;
        [SerializeField]
        UI_GetNewFeatureDialog m_GetNewFeature;

        public Action onFinish;

        Common.AjaxQuestController.ShowStoryEnd.Model.Param mModel;

        /// <summary>
        /// Set by OnButtonOK, and cleared and polled by the two wait coroutines.
        /// </summary>
        bool nextFlg = false;

        protected override void Awake()
        {
            base.Awake();
            
            // The child paths are fixed; if FindChild returns null for any of them, the
            // GetComponent or gameObject access after it throws.
            var contents = transform.FindChild("Contents");
            mTextAreaName = contents.FindChild("PlateArea/TextAreaName").GetComponent<Text>();
            mTextQuestName = contents.FindChild("PlateArea/TextQuestName").GetComponent<Text>();
            m_OKButton = contents.FindChild("OKButton").gameObject;
            m_RewardList = contents.Find("RewardList").gameObject;
        }

        public override void Open()
        {
            UIManager.I.UIFade.In();
        }

        public override void Close()
        {
            GameObject.Destroy(gameObject);
        }

        public void Init(string areaName, Common.AjaxQuestController.ShowStoryEnd.Model.Param param)
        {
            mModel = param;
            var contents = transform.FindChild("Contents");
            mTextAreaName.text = areaName;
            mTextQuestName.text = param.questStage.Name;
            m_OKButton.SetActive(false);
            m_RewardList.SetActive(false);
            m_TownReleaseScroll.SetActive(false);
            m_TownReleaseScalable.SetActive(false);

            // More than six buildables use the scrolling panel, otherwise the scalable one; for
            // example, 7 uses scroll and 6 uses scalable.
            if( mModel.obtainTownBuildables.Count >6 )
            {
                m_TownRelease = m_TownReleaseScroll;
            }
            else
            {
                m_TownRelease = m_TownReleaseScalable;
            }
            List<QuestClearRewardData> rewards = new List<QuestClearRewardData>();
            List<Common.UserPresentModel.Param> bigRewards = new List<Common.UserPresentModel.Param>();
            // IsDetail rewards go unchanged to the big-reward view; all others become
            // QuestClearRewardData entries for the list.
            foreach (var r in param.questRewardInfo)
            {
                if (!r.IsDetail)
                {
                    QuestClearRewardData data = new QuestClearRewardData();
                    data.itemId = r.ValueId;
                    data.type = r.Type;
                    data.rewardName = r.ResultText;
                    rewards.Add(data);
                }
                else
                {
                    bigRewards.Add(r);
                }
            }

            StartCoroutine(Direction(rewards,bigRewards,param.rewardTrophy, param.isOpenTownByLevelUp, param.isOpenLeagueByLevelUp, param.isOpenFirstTimeTapPass,param.isShow2015Tour));
        }

        IEnumerator Direction(List<QuestClearRewardData> rewards, List<Common.UserPresentModel.Param> bigRewards, Common.TrophyModelAbstract.Param trophy, bool releaseTown, bool releaseGrandprix, bool releaseTappass, bool isShowTour2015)
        {
            // This step runs only when there is at least one buildable. The panel's Init runs
            // through onOpen, and the coroutine checks every frame until the panel becomes
            // inactive.
            if (mModel.obtainTownBuildables.Count > 0)
            {
                var townRelease = m_TownRelease.GetComponent<UI_Result_TownRelease>();
                townRelease.onOpen = () =>
                {
                    townRelease.Init(mModel.obtainTownBuildables);
                };
                m_TownRelease.SetActive(true);
                while (m_TownRelease.activeInHierarchy)
                {
                    yield return null;
                }
            }
            // The big-reward step is started on every run, even when bigRewards is empty.
            yield return StartCoroutine(m_BigReward.SetUpAndShow(bigRewards, trophy));
            // The normal list replaces the big-reward view and waits for OK only when there is at
            // least one normal reward.
            if (rewards.Count > 0)
            {
                m_BigReward.SetBigRewardActive(false);
                yield return StartCoroutine(m_RewardList.GetComponent<UI_Result_Rewards>().ShowReward(rewards));
                yield return StartCoroutine(WaitForOkClick());
            }
            if (releaseTown)
            {
                // Each feature notice is active only while its coroutine runs, so the notices
                // appear one after another in this order.
                m_GetNewFeature.gameObject.SetActive(true);
                yield return StartCoroutine(m_GetNewFeature.ShowGetNewFeature("<color=red>タウン</color>が開放されました\n\n早速タウンに行ってみましょう", ModelUIManager.ModelType.OpenTown, false));
                m_GetNewFeature.gameObject.SetActive(false);
            }
            if (releaseGrandprix)
            {
                m_GetNewFeature.gameObject.SetActive(true);
                yield return StartCoroutine(m_GetNewFeature.ShowGetNewFeature("<color=red>グランプリ</color>が開放されました\n\n早速グランプリに行ってみましょう", ModelUIManager.ModelType.OpenGrandprix, false));
                m_GetNewFeature.gameObject.SetActive(false);
            }
            if (releaseTappass)
            {
                m_GetNewFeature.gameObject.SetActive(true);
                yield return StartCoroutine(m_GetNewFeature.ShowGetNewFeature("<color=red>タップパス</color>機能が開放されました\n\n早速タップパスについて\n練習してみましょう", ModelUIManager.ModelType.OpenTapPass, false));
                m_GetNewFeature.gameObject.SetActive(false);
            }
            if ( isShowTour2015 )
            {
                m_GetNewFeature.gameObject.SetActive(true);
                yield return StartCoroutine(m_GetNewFeature.ShowGetNewFeature("<color=red>2015ツアー</color>が開放されました", ModelUIManager.ModelType.OpenTour2015, true));
                m_GetNewFeature.gameObject.SetActive(false);
            }
            // Reports completion once all the steps above have finished.
            Common.Util.Action.CallOnce(ref onFinish);
        }

        #region 内部処理
        public void OnButtonOK()
        {
            nextFlg = true;
        }

        IEnumerator WaitForOkClick(bool showOKButton = true)
        {
            // The flag is cleared before waiting so a tap made earlier does not skip this wait.
            m_OKButton.SetActive(showOKButton);
            nextFlg = false;
            while (!nextFlg)
            {
                yield return null;
            }
            m_OKButton.SetActive(false);
        }

        IEnumerator WaitForSecondsOrSkip(float time)
        {
            // Ends when the time passes or OK is pressed; for example, time 2 at Time.time 10 ends
            // by 12. It then completes every running DOTween tween so skipped animations jump to
            // their end.
            float goalTime = Time.time + time;
            nextFlg = false;
            while (!nextFlg && Time.time < goalTime)
            {
                yield return null;
            }
            DG.Tweening.DOTween.CompleteAll();
        }
        #endregion

        #region Callback From Inspector
        public override void OnBackButton()
        {
            // While the town panel is open, the back button asks it to close; Direction's town
            // step moves on once the panel is inactive.
            if (m_TownRelease.activeInHierarchy)
            {
                m_TownRelease.GetComponent<UI_Result_TownRelease>().CloseDialog();
                return;
            }
            //何も処理を行わない
            return;
        }

        #endregion
    }
}
