/*
 * Shows one direct message's title, body and checked-at time in a pop-up window. CreateDialog sets
 * the close callback, fills the texts through Init and then calls Open, which grows the window
 * from zero to full scale over 0.15 seconds.
 */
using System;
using Action = System.Action;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
    public class UI_MailItemDialog : UI_DialogAbstract {
        private readonly DateTime BASE_TIME = new DateTime(1970, 1, 1).ToLocalTime();

        [SerializeField]
        private RectTransform m_Window = null;

        [SerializeField, Space(10)]
        private Text m_Title = null;

        [SerializeField]
        private Text m_Message = null;

        [SerializeField]
        private Text m_UpdateDate = null;

        private int m_offset;

        public Action onClose;

        public static void CreateDialog(UserDirectionMessageModelAbstract.Param param, Action close) {
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_MailItemDialog>(ResourceInfo.UI.MenuDialog.CreateMailItemDialog());
            dialog.onClose = close;
            dialog.Init(param);
            dialog.Open();
        }

        public override void Open() {
            m_Window.localScale = Vector3.zero;
            m_Window.DOScale(Vector3.one, 0.15F);
        }

        /// <summary>
        /// Runs the close callback first, then turns off raycast hits on every selectable child so
        /// nothing can be tapped while the window shrinks. The object is destroyed only when the
        /// 0.15-second shrink tween completes.
        /// </summary>
        public override void Close() {
            Util.Action.CallOnce(ref onClose);

            var list = GetComponentsInChildren<Selectable>();
            for (int i = 0; i < list.Length; i++) {
                list[i].GetComponent<Graphic>().raycastTarget = false;
            }

            m_Window.DOScale(0F, 0.15F).OnComplete(delegate {
                UnityEngine.Object.Destroy(gameObject);
            });
        }

        public void Init(UserDirectionMessageModelAbstract.Param param) {
            m_Title.text = param.Title;
            m_Message.text = param.Body;
            m_UpdateDate.text = DataManager.I.TimeData.GetTimeStringFormLong(param.CheckedAt);
        }
    }
}
