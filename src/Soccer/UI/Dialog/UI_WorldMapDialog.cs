/*
 * Drives the world map dialog: a slide-out list of teams, a place panel showing the chosen team's
 * name and normal clear rate, and buttons for year change, event quests and a tutorial match. Init
 * builds one menu node per non-Close entry of the world node list, picks the current team and
 * updates the place panel one frame later. A first menu tap on a team previews it through
 * onPreSelect, and a second tap on the same team sends its data through onSelect. Menu open and
 * close tweens share one id, so each move cancels the previous one.
 */
namespace Soccer.UI.Dialog
{
    using Soccer.Common;
    using DG.Tweening;
    using Soccer.UIScene;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ワールドマップ（コミック）画面でありダイアログでもある。
    /// </summary>
    public class UI_WorldMapDialog : UI_DialogAbstract
    {
#pragma warning disable 0649
        /// <summary>
        /// Gets its sprite from the portal id in Init.
        /// </summary>
        [SerializeField]private Image m_WorldMapHeader;
#pragma warning restore 0649

        /// <summary>
        /// 年度を切り替える
        /// </summary>
        public System.Action onShiftThisFiscalYear;

        /// <summary>
        /// チームが選択された
        /// </summary>
        public System.Action<QuestWorldNodeData> onSelect;

        /// <summary>
        /// チームがプリ選択された
        /// </summary>
        public System.Action<int, bool> onPreSelect;

        /// <summary>
        /// ボタン：切り替え
        /// </summary>
        private GameObject mButtonChangeYear;

        /// <summary>
        /// テキスト：選手権名
        /// </summary>
        private Text mTextPlace;

        /// <summary>
        /// スプライトナンバー：クリア率～難易度ノーマル
        /// </summary>
        private UI_SpriteNum mNormalClearRate;

        /// <summary>
        /// 画面中央を０としてこのXまでチームリストが動く
        /// </summary>
        private readonly float MENU_MOVE_DURATION = 0.25f;
        /// <summary>
        /// Set in Awake to half the canvas width. The closed menu rests at this x and the open menu
        /// at this x minus its own width. For example, a 1136-wide canvas gives 568.
        /// </summary>
        private float mTargetListMenuPosX;

        /// <summary>
        /// 選手権が選択されるとネーム付きコミック画面に切り替わる
        /// </summary>
        private QuestMapWorld mWorldObj;

        /// <summary>
        /// チームリスト、メニューRectTransform
        /// </summary>
        private RectTransform mListMenu;
        [SerializeField] private GameObject mListMenuRoot;
        [SerializeField] private GameObject mListMenuNodeBase;
        [SerializeField] private UI_FixedScrollViewController mListMenuScrollCtrl;

        /// <summary>
        /// 新着
        /// </summary>
        [SerializeField] private GameObject mEventNew;

        /// <summary>
        /// 別のポータルに新着がある
        /// </summary>
        [SerializeField] private GameObject mAnotherPortalNew;

        /// <summary>
        /// ボタン：開く
        /// </summary>
        private GameObject mButtonOpen;
        
        /// <summary>
        /// ボタン：閉じる
        /// </summary>
        private GameObject mButtonClose;

        /// <summary>
        /// ボタン：限定選手権
        /// </summary>
        private GameObject mButtonEventQuest;

        /// <summary>
        /// Holds every entry in Init order, including Close ones. Menu indices count only the
        /// non-Close entries, so the two index spaces differ whenever a Close entry comes before a
        /// team.
        /// </summary>
        private List<QuestWorldNodeData> mWorldNodeDataList;

        /// <summary>
        /// DOTween用
        /// </summary>
        private int mTweenId;

        /// <summary>
        /// 現在選択しているチーム
        /// </summary>
        private int mCurrentTeamId;

        protected override void Awake()
        {
            base.Awake();

            mWorldNodeDataList = new List<QuestWorldNodeData>();

            var found_contents = transform.FindChild("Contents");

            mButtonChangeYear = found_contents.FindChild("ButtonChangeYear").gameObject;

            mTextPlace = found_contents.FindChild("PlacePanel/TextPlace").GetComponent<Text>();
            mNormalClearRate = found_contents.FindChild("PlacePanel/NormalPanel/Rate").GetComponent<UI_SpriteNum>();
            // The rate shows 0 until a team's status is applied.
            mNormalClearRate.Value = 0;

            mListMenu = found_contents.FindChild("ListMenu").GetComponent<RectTransform>();
            mButtonOpen = mListMenu.FindChild("ButtonOpen").gameObject;
            mButtonClose = mListMenu.FindChild("ButtonClose").gameObject;
            // The menu starts closed, so only the open button is visible.
            mButtonClose.SetActive(false);

            mButtonEventQuest = found_contents.FindChild("ButtonEventQuest").gameObject;

            mTargetListMenuPosX = GetComponent<Canvas>().GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            // Parks the menu two screen widths to the right until Open slides it to its rest
            // position.
            mListMenu.anchoredPosition = new Vector2(Screen.width * 2, mListMenu.anchoredPosition.y);
            // The instance id is used as the tween id, so DOTween.Kill(mTweenId) stops only this
            // dialog's menu moves.
            mTweenId = gameObject.GetInstanceID();

            mListMenuScrollCtrl.onFinishScroll = OnFinishScrollListMenu;
        }

        /// <summary>
        /// ダイアログを開く
        /// </summary>
        public override void Open()
        {
            // The menu slides to its closed rest position over 1 s while the place panel fades
            // from 0 to 1 alpha. Neither tween has mTweenId set.
            mListMenu.DOAnchorPos(new Vector2(mTargetListMenuPosX, mListMenu.anchoredPosition.y), 1);

            var cg = transform.FindChild("Contents/PlacePanel").GetComponent<CanvasGroup>();
            DOTween.To((val) =>
            {
                cg.alpha = val;
            }, 0, 1, 1)
            ;

        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public override void Close()
        {
            // Closing destroys the whole dialog object, so it must be created again to be
            // reopened.
            if (this != null && gameObject != null)
            {
                Destroy(gameObject);
            }
        }

        /// <param name="open_new_world">0:開く 1:ダイアログを開いた後チームメニュー閉じる</param>
        public void Init(int current_team_id, bool canChangeYear, int open_new_world, List<QuestWorldNodeData> world_node_list, int portalId, bool anotherPortalNew = false)
        {
            // -1 marks "no current team found yet" for the fallback below.
            mCurrentTeamId = -1;
            mWorldNodeDataList = world_node_list;
            m_WorldMapHeader.SetAssetBundleSprite(AssetBundleManager.Quest.WorldMapHeader(portalId));

            var idx = 0;
            var last_team_id = -1;
            foreach (var md in mWorldNodeDataList)
            {
                if (md.progress != QuestWorldNodeData.Progress.Close)
                {
                    GameObject branch = null;
                    // The first visible entry reuses the template node and later entries clone it
                    // under mListMenuRoot. idx therefore counts only non-Close entries. For
                    // example, with [A, B(Close), C], node 0 is A and node 1 is C.
                    if (idx == 0)
                    {
                        branch = mListMenuNodeBase;
                    }
                    else
                    {
                        branch = this.InstantiateChild(mListMenuNodeBase, mListMenuRoot);
                    }

                    var node = branch.GetComponent<UI_WorldListMenuNode>();
                    node.SetData(idx, md.teamId, md.clearRateOnNormal);
                    node.onSelect = OnSelectFromMenu;
                    last_team_id = md.teamId;

                    if (md.teamId == current_team_id)
                    {
                        mCurrentTeamId = md.teamId;
                    }

                    idx += 1;
                }
            }

            // If current_team_id is not among the visible entries, the last visible team is used.
            // If no entry is visible, the id stays -1 and no status is shown.
            if (mCurrentTeamId < 0)
            {
                mCurrentTeamId = last_team_id;
            }

            mButtonChangeYear.gameObject.SetActive(canChangeYear);
            // The status update is delayed one frame, so the menu nodes created above exist before
            // the scroll position is set.
            StartCoroutine(ChangeTargetStatusViewLater(mCurrentTeamId, true));

            if (open_new_world != 1)
            {
                // Any value other than 1 opens the list menu after 1 s. The method is invoked by
                // its name string, so renaming OnButtonShowListMenu stops this without an error.
                Invoke("OnButtonShowListMenu", 1);
            }

            // イベント新着表示
            if (Singleton<DataManager>.I.SceneData.SelectQuestNewEventCount > 0 && !Soccer.UI.Tutorial.TutorialProgress.IsTutorial())
            {
                // The event badge shows only when there is at least one new event quest and the
                // tutorial is not running.
                mEventNew.SetActive(true);
            }
            else
            {
                mEventNew.SetActive(false);
            }

            // This field can be left empty in the inspector, so it is checked before use.
            if (mAnotherPortalNew != null)
            {
                mAnotherPortalNew.SetActive(anotherPortalNew);
            }
        }

        /// <summary>
        /// メニューが構築された後に呼んで指定されたチームの状態表示を構築
        /// </summary>
        private IEnumerator ChangeTargetStatusViewLater(int team_id, bool is_current)
        {
            // Waits one frame before building the status view.
            yield return null;
            ChangeTargetStatusView(team_id, is_current);
        }

        /// <summary>
        /// 歓声画面出さずに、このダイアログからベースマップに行く用
        /// </summary>
        /// <param name="team_id"></param>
        public void PreSelectBaseMap(int team_id)
        {
            // Updates the place panel and menu position only. It does not change mCurrentTeamId or
            // raise any callback.
            ChangeTargetStatusView(team_id, false);
        }

        /// <summary>
        /// 指定された項目の状態表示を構築
        /// </summary>
        /// <param name="team_id"></param>
        private void ChangeTargetStatusView(int team_id, bool is_current)
        {
            //　状態View切り替え
            for (int cnt = 0, max = mWorldNodeDataList.Count; cnt < max; ++cnt)
            {
                var qw = mWorldNodeDataList[cnt];
                // On a match, the menu index is the number of non-Close entries before this one.
                // For example, with [A, B(Close), C], team C sits at cnt 2, GetRange(0, 2) holds A
                // and B, and one of them is open, so SetIdx(1) is used. If no team matches,
                // nothing changes.
                if (qw.teamId == team_id)
                {
                    mTextPlace.text = qw.name;
                    mNormalClearRate.Value = qw.clearRateOnNormal;

                    // メニュー位置調整
                    mListMenuScrollCtrl.SetIdx(mWorldNodeDataList.GetRange(0, cnt).FindAll(w => w.progress != QuestWorldNodeData.Progress.Close).Count);

                    break;
                }
            }

        }

        /// <summary>
        /// ボタン：切り替え
        /// </summary>
        public void OnButtonChangeYear()
        {
            Util.Action.Call(onShiftThisFiscalYear);
        }

        /// <summary>
        /// ボタン：リストメニューを出す
        /// </summary>
        public void OnButtonShowListMenu()
        {
            mButtonOpen.SetActive(false);
            mButtonClose.SetActive(true);
            DOTween.Kill(mTweenId);
            // Any running menu tween is killed first, so a half-finished close cannot fight this
            // move. The open position is the rest x minus the menu width.
            mListMenu.DOAnchorPos(new Vector2(mTargetListMenuPosX - mListMenu.rect.width, mListMenu.anchoredPosition.y), MENU_MOVE_DURATION).SetId(mTweenId);
        }

        /// <summary>
        /// ボタン：リストメニューを消す
        /// </summary>
        public void OnButtonCloseListMenu()
        {
            mButtonOpen.SetActive(true);
            mButtonClose.SetActive(false);

            // 選択中アイテムを中央に持ってくる
            mListMenuScrollCtrl.SetIdx(mListMenuScrollCtrl.Idx);

            // Like opening, this kills the running move before tweening back to the rest x.
            DOTween.Kill(mTweenId);
            mListMenu.DOAnchorPos(new Vector2(mTargetListMenuPosX, mListMenu.anchoredPosition.y), MENU_MOVE_DURATION).SetId(mTweenId);
        }

        /// <summary>
        /// リストメニューから選択された
        /// </summary>
        /// <param name="list_idx"></param>
        private void OnSelectFromMenu(int list_idx)
        {
            // 画面遷移中にタップできてしまうと通信してしまったりするので、何かしらのタップを塞いでいる時は押せないようにする。
            if (FindObjectOfType<QuestMapChr>().isMove)
                return;

            // list_idx is a menu index, so it is mapped onto the teams shown in the menu;
            // out-of-range taps just return.
            var node_data = mWorldNodeDataList == null ? null : GetMenuNodeData(list_idx);
            // A null result means list_idx is past the last visible team.
            if (node_data == null)
            {
                return;
            }

            var team_id = node_data.teamId;
            // A tap on a team other than the current one makes it current, refreshes the panel and
            // raises onPreSelect. A tap on the already current team raises onSelect with its full
            // data.
            if (mCurrentTeamId != team_id)
            {
                mCurrentTeamId = team_id;
                ChangeTargetStatusView(mCurrentTeamId, false);
                Util.Action.Call(onPreSelect, mCurrentTeamId, true);
            }
            else
            {
                Util.Action.Call(onSelect, node_data);
            }
        }
        
        /// <summary>
        /// Returns the menu_idx-th entry that is neither null nor Close, or null if there are fewer
        /// such entries. For example, with [A, B(Close), C], menu_idx 1 returns C and menu_idx 2
        /// returns null.
        /// </summary>
        private QuestWorldNodeData GetMenuNodeData(int menu_idx)
        {
            var idx = 0;
            foreach (var md in mWorldNodeDataList)
            {
                if (md != null && md.progress != QuestWorldNodeData.Progress.Close)
                {
                    if (idx == menu_idx)
                    {
                        return md;
                    }
                    idx += 1;
                }
            }
            return null;
        }

        private void OnFinishScrollListMenu()
        {
        }

        public void OnClickEventButton()
        {
            // Hands the event-quest display to the UI_Quest found in the scene.
            FindObjectOfType<Soccer.UIScene.UI_Quest>().ShowEventQuestFromQuest();
        }
        /// <summary>
        /// プレイヤースキルチュートリアル用ボタン
        /// </summary>
        public void OnClickPuniconTrainingButton()
        {
            // The button is found by its full hierarchy path, so it matches only while this dialog
            // is the clone under /UIView. If it is absent, the fade and match request still run.
            var puniconTrainingButton = GameObject.Find("/UIView/UI_WorldMapDialog(Clone)/Contents/RetryPuniconTutorial");
            if (puniconTrainingButton != null)
            {
                // ボタンを押して処理を行えないようにする。
                var graphic = puniconTrainingButton.GetComponent<Graphic>();
                if (graphic != null)
                {
                    // Turning off raycastTarget blocks further taps on the button while the fade
                    // and match request are in progress.
                    graphic.raycastTarget = false;
                }
            }

            // After the fade out, a tutorial match is requested. Its model is stored on SceneData
            // before switching to the InGameTuto scene, which reads it.
            Singleton<UIManager>.I.UIFade.Out(() =>
                {
                    var paramModel = new GameMatchModel.Param();
                    AjaxTutorialController.PuniconMatch.Action(matchModel =>
                    {
                        // 対戦
                        Singleton<DataManager>.I.SceneData.GameMatchModel = matchModel;
                        Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.InGameTuto, false, false);
                    }, null);
                });
        }
    }
}
