/*
 * Lists direct messages in two tabs, unread and read, ten per page, with pager buttons. Init
 * requests the full list, splits it by the Checked flag into two arrays and shows the first unread
 * page once the response arrives. SetData rebuilds the visible page from a hidden template node,
 * and SetPager updates the counter and arrows from the same currentType and pageIndex state.
 */
using System;
using Action = System.Action;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
    public class UI_MailListDialog : UI_DialogAbstract {
        private AjaxDirectionMessageController.List.Model.Param mParam;
        private UserDirectionMessageModelAbstract.Param[] listNotRead;
        private UserDirectionMessageModelAbstract.Param[] listReaded;

        private enum ListType {
            NotRead,
            Readed,
        }
        private ListType currentType;
        private const int PAGE_VIEW = 10;
        /// <summary>
        /// Starts at -1 so the first SetData(NotRead, 0) is not skipped; currentType already
        /// defaults to NotRead, so a start value of 0 would match the guard and nothing would be
        /// built.
        /// </summary>
        private int pageIndex = -1;


        [SerializeField]
        private RectTransform m_Window = null;

        [SerializeField]
        private GameObject m_ListParent = null;
        [SerializeField]
        private GameObject m_ListNode = null;

        [SerializeField]
        private Button m_LeftButton = null;
        [SerializeField]
        private Button m_RightButton = null;
        [SerializeField]
        private Text m_Current = null;
        [SerializeField]
        private Text m_Max = null;

        [SerializeField, Space(10)]
        private Text m_TextNoMessage = null;

        public Action onClose;

        #region ボタン
        [SerializeField, Space(10)]
        private Text m_NotReadOnText = null;

        [SerializeField]
        private Text m_NotReadOffText = null;

        [SerializeField]
        private Text m_ReadedOnText = null;

        [SerializeField]
        private Text m_ReadedOffText = null;
        #endregion


        public static void CreateDialog(Action close) {
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_MailListDialog>(ResourceInfo.UI.MenuDialog.CreateMailListDialog());
            dialog.onClose = close;
            dialog.Init();
            dialog.Open();
        }

        public override void Open() {
            m_ListNode.SetActive(false);
        }

        public override void Close() {
            Util.Action.CallOnce(ref onClose);

            var list = GetComponentsInChildren<Selectable>();
            for(int i = 0; i < list.Length; i++) {
                list[i].GetComponent<Graphic>().raycastTarget = false;
            }

            m_Window.DOScale(0F, 0.25F).OnComplete(delegate {
                UnityEngine.Object.Destroy(gameObject);
            });
        }

        /// <summary>
        /// The window stays at zero scale until the list response arrives, then grows in over 0.25
        /// seconds.
        /// </summary>
        public void Init() {
            m_Window.localScale = Vector3.zero;

            AjaxDirectionMessageController.List.Action(
                (AjaxDirectionMessageController.List.Model.Param ret) => {
                m_Window.DOScale(Vector3.one, 0.25F);
                mParam = ret;
                // The two arrays are built only here, so a message checked later in this dialog
                // keeps its place in listNotRead.
                listNotRead = mParam.userDirectionMessages.Where(p => p.Checked == 0).ToArray();
                listReaded = mParam.userDirectionMessages.Where(p => p.Checked != 0).ToArray();
                SetData(ListType.NotRead, 0);
            });
        }

        private void SetData(ListType type, int page) {
            if (type == currentType && page == pageIndex) { return; }
            currentType = type;
            pageIndex = page;

            ListClear();

            // Page bounds are half-open: page 1 covers indexes 10 to 19. The loop conditions below
            // also stop at the array's length, so the last page may hold fewer nodes.
            int start = pageIndex * PAGE_VIEW;
            int end = (pageIndex + 1) * PAGE_VIEW;

            GameObject clone;
            bool isMessageNothing = true;
            switch (currentType) {
                case ListType.NotRead:
                    for (int i = start; i < end && i < listNotRead.Length; i++) {
                        isMessageNothing = false;
                        clone = this.InstantiateChild(m_ListNode, m_ListParent);
                        clone.SetActive(true);
                        // The node receives i, the absolute array position rather than the
                        // position on the page, and the handler indexes listNotRead with the index
                        // it is given.
                        clone.GetComponent<UI_MessageNode>().SetData(i, listNotRead[i],
                            delegate(int index) {
                                // The check request is sent only for a message still marked
                                // unread, and Checked is updated from the server's answer. The
                                // item dialog opens right away without waiting for that answer.
                                if (listNotRead[index].Checked == 0) {
                                    AjaxDirectionMessageController.Check.Action(listNotRead[index].Id, delegate(AjaxDirectionMessageController.Check.Model.Param param) {
                                        listNotRead[index].Checked = param.check ? 1 : 0;
                                    });
                                }
                                UI_MailItemDialog.CreateDialog(listNotRead[index], delegate {
                                });
                            });
                    }
                    // The no-message text shows only when the loop added no node, which also
                    // happens on a page past the array's end.
                    m_TextNoMessage.enabled = isMessageNothing;
                    if (isMessageNothing) {
                        m_TextNoMessage.text = "未読メッセージはありません";
                    }
                    break;
                case ListType.Readed:
                    for (int i = start; i < end && i < listReaded.Length; i++) {
                        isMessageNothing = false;
                        clone = this.InstantiateChild(m_ListNode, m_ListParent);
                        clone.SetActive(true);
                        clone.GetComponent<UI_MessageNode>().SetData(i, listReaded[i],
                            delegate(int index) {
                                UI_MailItemDialog.CreateDialog(listReaded[index], delegate {
                                });
                            });
                    }
                    m_TextNoMessage.enabled = isMessageNothing;
                    if (isMessageNothing) {
                        m_TextNoMessage.text = "既読メッセージはありません";
                    }
                    break;
            }

            SetPager();
        }

        private void ListClear() {
            // Destroys every cloned node but keeps the template so later pages can clone it again.
            // Object.Destroy is deferred to the end of the frame, so the children being iterated
            // stay in place during the loop.
            foreach (Transform item in m_ListParent.transform) {
                if (item == m_ListParent.transform || item == m_ListNode.transform) { continue; }
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }

        private void SetPager() {
            // maxIndex is the last zero-based page: 25 messages give 24 / 10 = 2, shown as page
            // count 3. An empty array gives -1 / 10, which C# truncates to 0, so the counter reads
            // 1 of 1 with both arrows off.
            int maxIndex = 0;
            switch (currentType) {
                case ListType.NotRead: maxIndex = (listNotRead.Length - 1) / PAGE_VIEW; break;
                case ListType.Readed:  maxIndex = (listReaded.Length - 1) / PAGE_VIEW; break;
            }

            m_LeftButton.interactable = pageIndex > 0;
            m_RightButton.interactable = pageIndex < maxIndex;
            m_Current.text = (pageIndex + 1).ToString();
            m_Max.text = (maxIndex + 1).ToString();
        }

        public void OnClickLeft() {
            SetData(currentType, pageIndex - 1);
        }

        public void OnClickRight() {
            SetData(currentType, pageIndex + 1);
        }

        /// <summary>
        /// Runs for both on and off toggle changes, and the tap sound plays only when the toggle
        /// turns on. SetData's guard skips the rebuild when this tab's first page is already shown.
        /// </summary>
        public void OnClickNotRead(bool isOn) {
            m_NotReadOffText.enabled = !isOn;
            m_NotReadOnText.enabled = isOn;
            if (isOn) { Singleton<SoundUtil>.I.CallSysSE_Tap(); }
            SetData(ListType.NotRead, 0);
        }

        public void OnClickReaded(bool isOn) {
            m_ReadedOffText.enabled = !isOn;
            m_ReadedOnText.enabled  = isOn;
            if (isOn) { Singleton<SoundUtil>.I.CallSysSE_Tap(); }
            SetData(ListType.Readed, 0);
        }
    }
}
