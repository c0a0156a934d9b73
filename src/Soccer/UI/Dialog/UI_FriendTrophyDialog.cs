/*
 * Shows a user's trophies ten to a page. ShowTrophyDialog requests the trophy list for a user id
 * and creates, opens and initializes the dialog inside the response callback. Init moves the
 * appeal trophy into its own node, removes it from the paged list and works out the last page
 * index. It renders page 0, or shows the empty message and locks paging when nothing is owned.
 * SetTrophies is the only page renderer, used by Init and both arrow buttons: it clamps the page,
 * destroys the old nodes, clones the template per trophy, and resets the scroll position, page
 * text and buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// フレンド表彰盾一覧ダイアログ
    /// </summary>
    public class UI_FriendTrophyDialog : UI_DialogAbstract
    {
        /// <summary>
        /// Trophies per page; also the divisor for the last page index.
        /// </summary>
        private const int PAGE_COUNT = 10;

        /// <summary>
        /// アピール中の盾
        /// </summary>
        [SerializeField]
        private UI_TrophyNode m_AppealTrophy;

        /// <summary>
        /// 盾一覧の親
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesParent;

        /// <summary>
        ///　盾のprefab
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesPrefab;

        /// <summary>
        /// 中身のScrollRect
        /// </summary>
        [SerializeField]
        private ScrollRect m_TrophiesScroll;

        /// <summary>
        /// ヘッダーObject
        /// </summary>
        [SerializeField]
        private GameObject m_TrophiesHeader;

        /// <summary>
        /// Shows pageIndex + 1, or 0 when nothing is owned.
        /// </summary>
        [SerializeField]
        [Space(10f)]
        /// <summary>
        /// 現在のページ数
        /// </summary>
        private Text m_CurrentPageText;

        /// <summary>
        /// 最大ページ数
        /// </summary>
        [SerializeField]
        private Text m_maxPageText;

        /// <summary>
        /// 獲得数
        /// </summary>
        [SerializeField]
        private Text m_HaveNumText;

        /// <summary>
        /// リストを戻すボタン
        /// </summary>
        [SerializeField]
        private Button m_LeftButton;

        /// <summary>
        /// リストを進めるボタン
        /// </summary>
        [SerializeField]
        private Button m_RightButton;

        /// <summary>
        /// Shown only when userTrophies is empty, in place of m_TrophyContent.
        /// </summary>
        [SerializeField]
        [Space(10f)]
        /// <summary>
        /// 盾未所持の場合のメッセージ
        /// </summary>
        private GameObject m_NoTrophyText;

        /// <summary>
        /// 盾内容
        /// </summary>
        [SerializeField]
        private GameObject m_TrophyContent;

        public System.Action onClose;

        /// <summary>
        /// trophies holds definitions matched by Id; userTrophies holds owned entries that point to
        /// a definition through TrophyId.
        /// </summary>
        AjaxTrophyController.List.Model.Param mModel;

        /// <summary>
        /// totalTrophyもしくはユーザーの獲得済みの賞
        /// </summary>
        List<UserTrophyModelAbstract.Param> listTrophies;

        /// <summary>
        /// アピール中の盾ID
        /// </summary>
        int appealTrophyId;

        /// <summary>
        /// Zero-based page shown now; maxPageIndex is the last valid page.
        /// </summary>
        int pageIndex = 0;
        int maxPageIndex = 0;

        #region 共通処理
        /// <summary>
        /// 生成時に呼ぶメソッド
        /// </summary>
        public static void ShowTrophyDialog(int userId, int trophyId, System.Action onClose = null)
        {
            // The dialog is built only in the callback, so Init always receives a loaded model;
            // onClose is set before Open and Init.
            AjaxTrophyController.List.Action(userId,
                                            (model) =>
                                            {
                                                var dialog = Singleton<UIManager>.I.CreateDialog<UI_FriendTrophyDialog>(ResourceInfo.UI.MenuDialog.CreateFriendTrophyDialog(), true);
                                                dialog.onClose = onClose;
                                                dialog.Open();
                                                dialog.Init(model, trophyId);
                                            });
        }

        public override void Open()
        {

        }

        public override void Close()
        {
            Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// 閉じるボタン押下
        /// </summary>
        public void OnClickClose()
        {
            Close();
        }

        /// <summary>
        /// 前ページ押下
        /// </summary>
        public void OnClickLeft()
        {
            // SetTrophies clamps, so pressing past the first or last page stays in range.
            SetTrophies(pageIndex - 1);
        }

        /// <summary>
        /// 次ページ押下
        /// </summary>
        public void OnClickRight()
        {
            SetTrophies(pageIndex + 1);
        }

        #endregion

        #region 盾リストのセット

        /// <summary>
        /// アピールトロフィーの生成
        /// </summary>
        void SetAppealTrophyData(TrophyModelAbstract.Param newTrophy, int uuid)
        {
            m_AppealTrophy.SetTorophyData(newTrophy, uuid);
            m_AppealTrophy.gameObject.SetActive(true);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(AjaxTrophyController.List.Model.Param model, int trophyId)
        {
            mModel = model;
            appealTrophyId = trophyId;

            if (mModel.userTrophies.Count > 0)
            {
                if (appealTrophyId > 0)
                {
                    // The owned entry's Id serves as the node's uuid, while the definition is
                    // looked up by its own Id.
                    int uuid = mModel.userTrophies.Find(p => p.TrophyId == appealTrophyId).Id;
                    SetAppealTrophyData(mModel.trophies.Find(p => p.Id == appealTrophyId), uuid);

                    m_AppealTrophy.gameObject.SetActive(true);

                    //アピール中の盾も所持リストには入っているので、弾いたlistを作成しておく
                    listTrophies = new List<UserTrophyModelAbstract.Param>(mModel.userTrophies);
                    // Remove takes out only the first entry with the appeal TrophyId.
                    listTrophies.Remove(listTrophies.Find(p => p.TrophyId == appealTrophyId));
                }
                else
                {
                    m_AppealTrophy.gameObject.SetActive(false);
                    listTrophies = new List<UserTrophyModelAbstract.Param>(mModel.userTrophies);
                }

                m_NoTrophyText.SetActive(false);
                m_TrophyContent.SetActive(true);

                //獲得数
                m_HaveNumText.text = mModel.userTrophies.Count.ToString();

                //総ページ数
                maxPageIndex = ((listTrophies.Count - 1) / PAGE_COUNT);
                // Integer division gives the last page: 10 entries give 0 (one page), 11 give 1
                // (two pages). If the appeal trophy is the only one owned, (0 - 1) / 10 truncates
                // to 0, so one empty page is shown. The owned count above still includes the
                // appeal trophy.
                m_maxPageText.text = (maxPageIndex + 1).ToString();

                SetTrophies(0);
            }
            else
            {
                m_NoTrophyText.SetActive(true);
                m_TrophyContent.SetActive(false);

                //獲得数
                m_HaveNumText.text = 0.ToString();

                // With nothing owned, both page texts read 0 and SetTrophies is never called.
                maxPageIndex = 0;
                pageIndex = 0;

                m_maxPageText.text = 0.ToString();
                m_CurrentPageText.text = 0.ToString();

                //進まないように
                m_LeftButton.interactable = false;
                m_RightButton.interactable = false;
            }
        }

        /// <summary>
        /// 盾のセット
        /// </summary>
        void SetTrophies(int page)
        {
            //表示ページ
            pageIndex = Mathf.Clamp(page, 0, maxPageIndex);

            // Removes the previous page's nodes but keeps the template prefab, which is checked
            // for among the same parent's children.
            foreach (Transform child in m_TrophiesParent.transform)
            {
                // 親と Prefab は消去しない
                if (child != m_TrophiesParent.transform && child != m_TrophiesPrefab.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }

            m_TrophiesHeader.SetActive(listTrophies.Count > 0);

            // The template is active only while cloning, so the copies come out active while the
            // template itself stays hidden.
            m_TrophiesPrefab.SetActive(true);

            // Covers one page, e.g. page 1 runs i from 10 to 19 and stops early at
            // listTrophies.Count.
            for (int i = PAGE_COUNT * pageIndex; i < (PAGE_COUNT * (pageIndex + 1)) && i < listTrophies.Count; i++)
            {
                var trophy = mModel.trophies.Find(p => p.Id == listTrophies[i].TrophyId);

                // Entries with no matching definition are skipped, so a page can hold fewer than
                // ten nodes.
                if (trophy != null)
                {
                    var node = this.InstantiateChild(m_TrophiesPrefab, m_TrophiesParent).GetComponent<UI_TrophyNode>();

                    node.SetTorophyData(trophy, listTrophies[i].Id);
                }
            }

            m_TrophiesPrefab.SetActive(false);

            // Scrolls back to the top for each new page.
            m_TrophiesScroll.normalizedPosition = Vector2.up;

            //進みすぎた時に戻ってくるのを解消
            m_TrophiesParent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            m_CurrentPageText.text = (pageIndex + 1).ToString();

            // Arrows are enabled only when a page exists in that direction.
            m_LeftButton.interactable = pageIndex > 0;
            m_RightButton.interactable = pageIndex < maxPageIndex;
        }

        #endregion
    }
}
