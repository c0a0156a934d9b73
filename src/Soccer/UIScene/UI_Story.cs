/*
 * Plays a story in the ADV dialog, either for a quest stage or for the tutorial event;
 * SceneData.IsTutoEvent decides which, and the flag is cleared once read. The dialog is created
 * and opened first with the finish handler for its path, and the server reply then fills it
 * through InitStoryData. When a quest story ends, its end is reported for the selected stage, a
 * reward dialog appears if there are rewards, and the scene moves to Town, League or Quest. When a
 * tutorial story ends, its end is reported and the scene returns to Quest whether or not the
 * request succeeds. Open reports completion at once, before any story data has arrived.
 */
using Soccer.UI.Dialog;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.UIScene
{
    /// <summary>
    /// ストーリーシーン
    /// </summary>
	public class UI_Story : UI_Scene<UI_Story>
	{
        /// <summary>
        /// ADVダイアログ
        /// </summary>
        private UI_AdvDialog mAdvDialog;

        private UI_QuestStoryResultDialog mQuestResultDialog;

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake() { base.Awake(); }

        /// <summary>
        /// 開始時
        /// </summary>
        /// <param name="onComplete"></param>
        public override void Open(System.Action<bool> onComplete)
        {
            if (DataManager.I.SceneData.IsTutoEvent)
            {
                this.ShowStoryTutorialEvent(DataManager.I.SceneData.ScenarioSettingId);
            }
            else
            {
                this.ShowStory(DataManager.I.SceneData.SelectQuestStageId);
            }
            
            // Cleared after the branch has read it, so a later opening takes the quest path unless
            // the flag is set again.
            DataManager.I.SceneData.IsTutoEvent = false;

            // onComplete is called without waiting for the story request, and a null callback is
            // skipped.
            if (onComplete != null)
            {
                onComplete(true);
            }
        }

        /// <summary>
        /// 終了時
        /// </summary>
        public override void Close() { base.Close(); }

        /// <summary>
        /// クエスト用のストーリー再生
        /// </summary>
        /// <param name="selectedQuestStageId"></param>
        private void ShowStory(int selectedQuestStageId)
        {
            this.CreateStoryDialog(false);

            AjaxQuestController.ShowStoryStart.Action(selectedQuestStageId, (result) =>
            {
                this.InitStoryData(result.scenarioSetting.Id, result.scenarioSetting, result.scenarioDataAll);
            },
            (error) =>
            {
                // On error the event and stage selection are reset and QuestTopAreaMap is set
                // before the Quest scene opens.
                UIManager.I.UIDialog.Show(error.message,
                    () =>
                    {
                        DataManager.I.SceneData.QuestTopAreaMap = true;
                        DataManager.I.SceneData.SelectQuestEventId = 0;
                        DataManager.I.SceneData.SelectQuestStageId = 0;
                        //クエストホーム画面に戻る
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    });
            });
        }

        /// <summary>
        /// Tutorial counterpart of ShowStory: it loads by scenario setting id and, on error,
        /// returns to Quest without touching the quest selection.
        /// </summary>
        private void ShowStoryTutorialEvent(int scenarioSettingId)
        {
            this.CreateStoryDialog(true);

            AjaxTutorialController.ShowStory.Action(scenarioSettingId, (result) =>
            {
                this.InitStoryData(result.scenarioSetting.Id, result.scenarioSetting, result.scenarioDataAll);
            },
            (error) =>
            {
                UIManager.I.UIDialog.Show(error.message,
                    () =>
                    {
                        // チュートリアルイベント初回は、クエストセレクトに戻してからガチャのチュートリアルを開始する
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    });
            });
        }

        /// <summary>
        /// ADVダイアログ生成
        /// </summary>
        private void CreateStoryDialog(bool isTutorialEvent)
        {
            mAdvDialog = UIManager.I.CreateDialog<UI_AdvDialog>(ResourceInfo.UI.AdvDialog.CreateAdvDialog(), true);

            // ストーリー再生終了時の処理
            if (isTutorialEvent)
                mAdvDialog.OnFinish = this.OnStoryFinishTutorialEvent;
            else
                mAdvDialog.OnFinish = this.OnStoryFinish;

            mAdvDialog.Open();
        }

        /// <summary>
        /// データをセットしてシナリオ再生
        /// </summary>
        /// <param name="scenarioSettingId"></param>
        /// <param name="scenarioSetting"></param>
        /// <param name="scenarioDataAll"></param>
        private void InitStoryData(int scenarioSettingId, ScenarioSettingModelAbstract.Param scenarioSetting, List<ScenarioDataModelAbstract.Param> scenarioDataAll)
        {
            // The quest path and the tutorial path both pass QuestStory as the caller.
            var callFrom = UI_AdvDialog.CallFrom.QuestStory;
            mAdvDialog.Setup(scenarioSettingId, scenarioSetting, scenarioDataAll, true, callFrom);
        }

        /// <summary>
        /// ストーリー終了時の処理
        /// </summary>
        private void OnStoryFinish()
        {
            mAdvDialog.Close();

            // The stage id is read from SceneData at the moment the story ends.
            AjaxQuestController.ShowStoryEnd.Action(DataManager.I.SceneData.SelectQuestStageId, (result) =>
            {
                // Any positive areaCleared sets QuestTopAreaMap, even when the reward check below
                // returns early.
                if (result.areaCleared > 0)
                {
                    DataManager.I.SceneData.QuestTopAreaMap = true;
                }

                // クエスト報酬がない場合
                var questRewardInfo = result.questRewardInfo;
                // A null or empty reward list skips the result dialog and goes straight to Quest,
                // so the Town and League routing below never applies.
                if (questRewardInfo == null || questRewardInfo.Count <= 0)
                {
                    SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    return;
                }

                // ストーリー終了時のクエスト報酬表示
                mQuestResultDialog = UIManager.I.CreateDialog<UI_QuestStoryResultDialog>(ResourceInfo.UI.QuestResultDialog.CreateQuestStoryResultDialog(), true);

                // Set before Open and Init, so the handler is in place from the moment the dialog
                // opens.
                mQuestResultDialog.onFinish = () =>
                {
                    // Only the last stage of an event quest clears the selection and sets
                    // isCallFromEventBanner; for other stages SelectQuestEventId and
                    // SelectQuestStageId stay as they are.
                    if (DataManager.I.SceneData.SelectQuestEventId > 0 && result.isLastStageNumber)
                    {
                        DataManager.I.SceneData.QuestTopAreaMap = true;
                        DataManager.I.SceneData.isCallFromEventBanner = true;
                        DataManager.I.SceneData.SelectQuestEventId = 0;
                        DataManager.I.SceneData.SelectQuestStageId = 0;
                    }

                    // Town is checked first, so when both unlock flags are true only the Town flag
                    // is set and Town opens.
                    if (result.isOpenTownByLevelUp == true)
                    {
                        //タウン初回フラグを立てる
                        UserModelCache.I.Get(username =>
                        {
                            username.ext.ftt = 1;
                            UserModelCache.I.Set(username);
                        });

                        SceneManager.I.ChangeScene(SceneManager.Scene.Town, false, false);
                    }
                    else if (result.isOpenLeagueByLevelUp == true) // lvupでリーグ
                    {
                        //リーグ初回フラグを立てる
                        UserModelCache.I.Get(username =>
                        {
                            username.ext.ftl = 1;
                            UserModelCache.I.Set(username);
                        });

                        SceneManager.I.ChangeScene(SceneManager.Scene.League, false, false);
                    }
                    else
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    }
                };

                mQuestResultDialog.Open();

                // The name passed to Init is the area name for area stages and the event name
                // otherwise; the full result is passed in both cases.
                if (result.questStage.isArea())
                {
                    var area = result.questArea;
                    //エリア用結果
                    mQuestResultDialog.Init(area.Name, result);
                }
                else
                {
                    var evt = result.questEvent;
                    //イベント用結果
                    mQuestResultDialog.Init(evt.Name, result);
                }
            },
            (error) =>
            {
                UIManager.I.UIDialog.Show(error.message,
                    () =>
                    {
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    });
            });
        }

        /// <summary>
        /// ストーリー終了時の処理
        /// </summary>
        private void OnStoryFinishTutorialEvent()
        {
            mAdvDialog.Close();

            // Success and failure both end in the Quest scene; failure shows the error message
            // first.
            AjaxTutorialController.End.Action(DataManager.I.SceneData.SelectQuestStageId, (result) =>
            {
                // チュートリアルイベント初回はクエストセレクトに戻してからガチャのチュートリアルを開始する
                SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
            },
            (error) =>
            {
                UIManager.I.UIDialog.Show(error.message,
                    () =>
                    {
                        // チュートリアルイベント初回は、クエストセレクトに戻してからガチャのチュートリアルを開始する
                        SceneManager.I.ChangeScene(SceneManager.Scene.Quest, true, false);
                    });
            });
        }

        /// <summary>
        /// バックキー
        /// </summary>
        /// <returns></returns>
        public override bool OnBackButton()
        {
            // While the ADV dialog is present, the back key asks for confirmation and Yes triggers
            // its skip; otherwise an open result dialog handles the key. True is returned on every
            // path.
            if (this.mAdvDialog != null)
            {
                UIManager.I.UIDialog.ShowYesNo("ストーリーをスキップしますか?",
                    () =>
                    {
                        this.mAdvDialog.OnSkipButtonClicked();
                    });
            }
            else if (this.mQuestResultDialog != null)
            {
                this.mQuestResultDialog.OnBackButton();
            }
            return true;
        }
	}
}
