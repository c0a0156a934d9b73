/*
 * Shows the player's trophies: the trophy set for self-PR sits in its own node, and the rest are
 * listed ten per page with left and right paging. ShowTrophyDialog first fetches the trophy list
 * from the server, then reads the current appeal trophy id from the cached user model, and only
 * then builds the dialog and calls Init. Init splits the owned trophies into the appeal trophy and
 * listTrophies, works out the page count and draws page 0 through SetTrophies. Each listed node
 * can ask to become the appeal trophy; when the server replies, the list, page count and current
 * page are rebuilt. Close hands the last appeal trophy shown to onClose.
 */
using Soccer.Common;
using static Soccer.Common.AjaxTrophyController;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    using Common = Soccer.Common;
    /// <summary>
    /// トロフィーダイアログ
    /// </summary>
    public class UI_TrophyDialog : UI_DialogAbstract
    {
        /// <summary>
        /// 1ページに表示する数
        /// </summary>
        private const int PAGE_COUNT = 10;

        /// <summary>
        /// 自己PR表示トロフィー
        /// </summary>
        [SerializeField]
        private UI_TrophyNode m_AppealTrophy;

        /// <summary>
        /// トロフィーList親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesParent;

        /// <summary>
        /// トロフィーPrefab
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesPrefab;

        /// <summary>
        /// トロフィーリスト部分ScrollView
        /// </summary>
        [SerializeField]
        private ScrollRect m_TrophiesScroll;

        /// <summary>
        /// トロフィーヘッダー
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesHeader;

        /// <summary>
        /// ページ現在表示されているページ
        /// </summary>
        [SerializeField]
        [Space(10f)]
        private Text m_CurrentPageText;

        /// <summary>
        /// ページ最大ページ
        /// </summary>
        [SerializeField]
        private Text m_maxPageText;

        /// <summary>
        /// ページ所持数
        /// </summary>
        [SerializeField]
        private Text m_HaveNumText;

        /// <summary>
        /// 左ボタン
        /// </summary>
        [SerializeField]
        private Button m_LeftButton;

        /// <summary>
        /// 右ボタン
        /// </summary>
        [SerializeField]
        private Button m_RightButton;

        /// <summary>
		/// トロフィー一枚も持ってない隊の表示オブジェクト
		/// </summary>
		[SerializeField]
        [Space(10f)]
        private GameObject m_NoTrophyText;

        /// <summary>
        /// トロフィー所持すると表示されるリストなどの親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject m_TrophyContent;

        /// <summary>
        /// ダイアログを閉じた際に呼ばれるコールバック
        /// </summary>
        public Action<TrophyModelAbstract.Param> onClose;

        /// <summary>
        /// サーバーから取得したトロフィーの所持情報
        /// </summary>
        private Common.AjaxTrophyController.List.Model.Param mModel;

        /// <summary>
        /// 所持リストトロフィーリスト
        /// </summary>
        private List<UserTrophyModelAbstract.Param> listTrophies;

        /// <summary>
        /// 自己PRトロフィーID
        /// </summary>
        private int appealTrophyId;

        /// <summary>
        /// 切り替えるトロフィーパラメータ
        /// </summary>
        private TrophyModelAbstract.Param newTrophy;

        /// <summary> 現在のページ </summary>
        private int pageIndex;

        /// <summary> 最大ページ </summary>
        private int maxPageIndex;
        /// <summary>
        /// トロフィーダイアログ
        /// </summary>
        /// <param name="onClose"></param>
        public static void ShowTrophyDialog(Action<TrophyModelAbstract.Param> onClose)
        {
            // The dialog is only created inside this server callback, so nothing appears until the
            // trophy list has arrived; model carries both the owned user trophies and the master
            // trophy data used to look them up.
            Common.AjaxTrophyController.List.Action(model =>
            {
                // The appeal trophy id comes from the cached user model, not from the trophy list
                // response; the dialog is then created, opened and initialised in that order, and
                // since Open is empty, Init does all the drawing.
                UserModelCache.I.Get(m =>
                {
                    // ダイアログのopen
                    var dialog = UIManager.I.CreateDialog<UI_TrophyDialog>(
                        ResourceInfo.UI.MenuDialog.CreateTrophyDialog(), true);

                    // 引数で受け取ったイベントの登録
                    dialog.onClose = onClose;

                    // ダイアログのオープン
                    dialog.Open();

                    // 情報を反映
                    dialog.Init(model, m.AppealTrophyId);
                    
                }, false);
            });
        }

        /// <summary>
        /// ダイアログ開く
        /// </summary>
        public override void Open()
        {
        }

        /// <summary>
        /// ダイアログ閉じる
        /// </summary>
        public override void Close()
        {
            // Reports newTrophy, which SetAppealTrophyData sets both in Init and in the
            // appeal-change callback, so it stays null only if no appeal trophy was ever set while
            // the dialog was open; onClose is handed to CallOnce by reference.
            Common.Util.Action.CallOnce(ref onClose, newTrophy);

            // Destroying the GameObject also removes every trophy node created under it.
            Destroy(gameObject);
        }

        /// <summary>
        /// 閉じる時のボタン
        /// </summary>
        public void OnClickClose()
        {
            Close();
        }

        /// <summary>
        /// 左ボタン
        /// </summary>
        public void OnClickLeft()
        {
            // The requested page is clamped inside SetTrophies, so going left from page 0 stays on
            // page 0.
            SetTrophies(pageIndex - 1);
        }

        /// <summary>
        /// 右ボタン
        /// </summary>
        public void OnClickRight()
        {
            // Going right from the last page is clamped back to maxPageIndex by SetTrophies.
            SetTrophies(pageIndex + 1);
        }
        
        /// <summary>
        /// 自己PRトロフィーデータ設定
        /// </summary>
        /// <param name="newTrophy"> 設定するトロフィーパラメータ</param>
        /// <param name="userTropyId">ユーザートロフィーID</param>
        private void SetAppealTrophyData(TrophyModelAbstract.Param newTrophy, int userTropyId)
        {
            // Draws the trophy in the top node and records it in newTrophy, which Close later
            // reports to the caller.
            m_AppealTrophy.SetTorophyData(newTrophy, userTropyId);
            m_AppealTrophy.gameObject.SetActive(true);
            this.newTrophy = newTrophy;
        }


        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="model"> サーバーから取得したトロフィーの所持情報</param>
        /// <param name="trophyId">アピールトロフィーID</param>
        public void Init(Common.AjaxTrophyController.List.Model.Param model, int trophyId)
        {
            // The model is kept because the appeal-change callback in SetTrophies rebuilds
            // listTrophies from mModel.userTrophies and looks up master data in mModel.trophies.
            mModel = model;
            appealTrophyId = trophyId;

            //// 所持しているのか
            if (mModel.userTrophies.Count > 0)
            {   
                //// 自己PR設定してるのか
                if (appealTrophyId > 0)
                {
                    // Finds the owned entry whose TrophyId equals the appeal id, then the master
                    // trophy with that id, so here the appeal id is matched as a trophy id.
                    int tid = mModel.userTrophies.Find(p => p.TrophyId == appealTrophyId).TrophyId;
                    SetAppealTrophyData(mModel.trophies.Find(p => p.Id == tid), appealTrophyId);

                    m_AppealTrophy.gameObject.SetActive(true);

                    // The list is copied before the removal, so mModel.userTrophies keeps every
                    // owned trophy for later rebuilds; Remove takes out only the first matching
                    // entry.
                    listTrophies = new List<UserTrophyModelAbstract.Param>(mModel.userTrophies);
                    listTrophies.Remove(listTrophies.Find(p => p.TrophyId == appealTrophyId));
                }
                else
                {
                    // With no appeal trophy set, the top node is hidden and every owned trophy
                    // goes into the list.
                    m_AppealTrophy.gameObject.SetActive(false);
                    listTrophies = new List<UserTrophyModelAbstract.Param>(mModel.userTrophies);
                }

                // トロフィーを持ってるので反映
                m_NoTrophyText.SetActive(false);
                // The owned count shown below uses mModel.userTrophies, so it includes the appeal
                // trophy that listTrophies leaves out.
                m_TrophyContent.SetActive(true);

                // 所持数
                m_HaveNumText.text = mModel.userTrophies.Count.ToString();

                // 1ページ10個なのでそれを元に最大ページを計算する
                maxPageIndex = Mathf.Max(listTrophies.Count - 1, 0) / PAGE_COUNT;

                // maxPageIndex is zero-based and the label shows it plus one: 25 listed trophies
                // give Max(24,0)/10 = 2 and a label of 3, 10 give 9/10 = 0 and 11 give 10/10 = 1,
                // and an empty list still yields one page.
                m_maxPageText.text = (maxPageIndex + 1).ToString();

                // Starting on page 0 also sets the page label and the arrow button states.
                SetTrophies(0);
            }
            else
            {
                // 表示
                m_NoTrophyText.SetActive(true);
                // SetTrophies is not called on this path, so the paging labels and buttons are
                // reset to zero directly here.
                m_TrophyContent.SetActive(false);

                // 変な数表示してるのでを消す
                m_HaveNumText.text = 0.ToString();
                maxPageIndex = 0;
                pageIndex = 0;
                m_maxPageText.text = 0.ToString();
                m_CurrentPageText.text = 0.ToString();
                // Both arrows are disabled, so OnClickLeft and OnClickRight cannot reach
                // SetTrophies when nothing is owned.
                m_LeftButton.interactable = false;
                m_RightButton.interactable = false;
            }
        }

        /// <summary>
        /// トロフィーリスト部分設定
        /// </summary>
        /// <param name="page"></param>
        private void SetTrophies(int page)
        {
            // ページを設定（ここで収まっていない数字が飛んでくることはまずないけど一様してる）
            pageIndex = Mathf.Clamp(page, 0, maxPageIndex);

            // 生成済みのトロフィーを削除する
            foreach (Transform child in m_TrophiesParent.transform)
            {
                // Every child except the template prefab is destroyed; Destroy is deferred to the
                // end of the frame, so the old nodes are still children while the new ones are
                // added.
                if (child != m_TrophiesParent.transform && child != m_TrophiesPrefab.transform)
                {
                    Destroy(child.gameObject);
                }
            }

            // 表示内容があるかどうか
            m_TrophiesHeader.SetActive(listTrophies.Count > 0);

            // TrophiesPrefabをアクティブにして10個分の情報をマスターデータにあるか確認して生成する
            m_TrophiesPrefab.SetActive(true);
            // Covers indices from PAGE_COUNT*pageIndex up to, but not including,
            // PAGE_COUNT*(pageIndex+1), stopping early at the end of the list; with 25 trophies,
            // page 2 shows indices 20 to 24.
            for (int i = PAGE_COUNT * pageIndex; i < PAGE_COUNT * (pageIndex + 1) && i < listTrophies.Count; ++i)
            {
                // Entries with no matching master trophy are skipped, so a page can hold fewer
                // than ten nodes.
                var trophy = mModel.trophies.Find(p => p.Id == listTrophies[i].TrophyId);
                if (trophy != null)
                {
                    // The template is active during this loop so each clone starts active; it is
                    // switched off again afterwards so the template itself stays hidden.
                    var trophyParam = this.InstantiateChild(m_TrophiesPrefab, m_TrophiesParent).GetComponent<UI_TrophyNode>();
                    // The node gets the user trophy's own Id, which comes back as utid when the
                    // player picks it.
                    trophyParam.SetTorophyData(trophy, listTrophies[i].Id);
                    trophyParam.onAppealTrophyChange = new Action<TrophyModelAbstract.Param, int>((t, utid) =>
                    {
                        // The appeal change is sent to the server with the user trophy id, and the
                        // dialog only updates inside the response callback.
                        SetAppealTrophy.Action(utid, model =>
                        {
                            // The top node is drawn from the picked trophy t, using the appeal id
                            // returned by the server.
                            SetAppealTrophyData(t, model.user.AppealTrophyId);
                            appealTrophyId = utid;
                            // The list is rebuilt from the full owned list so the previous appeal
                            // trophy returns to it; this removal matches on the user trophy Id,
                            // not on TrophyId as Init does.
                            listTrophies = new List<UserTrophyModelAbstract.Param>(mModel.userTrophies);
                            listTrophies.Remove(listTrophies.Find(p => p.Id == appealTrophyId));
                            // The page count is recomputed with the same formula as Init, and the
                            // current page is redrawn and clamped to the new maximum.
                            maxPageIndex = Mathf.Max(listTrophies.Count - 1, 0) / PAGE_COUNT;
                            m_maxPageText.text = (maxPageIndex + 1).ToString();
                            SetTrophies(pageIndex);
                        });
                    });
                }
            }
            m_TrophiesPrefab.SetActive(false);

            // リストの表示位置を先頭に戻す
            m_TrophiesParent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Labels are one-based while pageIndex is zero-based; the left arrow is off on the
            // first page and the right arrow is off on the last.
            m_CurrentPageText.text = (pageIndex + 1).ToString();
            m_LeftButton.interactable = pageIndex > 0;
            m_RightButton.interactable = pageIndex < maxPageIndex;

            // A normalized vertical position of 1 is the top of the list, and the coroutine
            // applies it a frame later.
            StartCoroutine(SetScrollPosOneFrameLater(1.0f));
        }

        private IEnumerator SetScrollPosOneFrameLater(float pos)
        {
            // Yielding null resumes on the next frame, after the nodes created in this frame have
            // been added.
            yield return null;
            m_TrophiesScroll.verticalNormalizedPosition = pos;
        }
    }
}
