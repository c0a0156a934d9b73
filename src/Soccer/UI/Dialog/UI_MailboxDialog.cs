/*
 * Shows direct messages one at a time, fetching each by its position from the server. m_offset is
 * the shared state: Init and the arrow handlers pass it to SetData, and SetContent reads it again
 * when the response returns to set the arrows and page counter. A missing response or message
 * resets every field to an empty one-page view.
 */
using System;
using Action = System.Action;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
    public class UI_MailboxDialog : UI_DialogAbstract {
        /// <summary>
        /// The Unix epoch converted to local time; DateTime.ToLocalTime treats this
        /// unspecified-kind value as UTC.
        /// </summary>
        private readonly DateTime BASE_TIME = new DateTime(1970, 1, 1).ToLocalTime();

        [SerializeField]
        private Text m_NoMessage = null;

        [SerializeField, Space(10)]
        private Text m_Title = null;

        [SerializeField]
        private Text m_Message = null;

        [SerializeField]
        private Text m_UpdateDate = null;

        [SerializeField]
        private Text m_CurrentPage = null;

        [SerializeField]
        private Text m_MaxPage = null;

        [SerializeField]
        private Image m_isNew = null;

        [SerializeField]
        private Button m_LeftArrow = null;

        [SerializeField]
        private Button m_RightArrow = null;


        private int m_offset;

        public Action onClose;

        public static void CreateDialog(Action close) {
            var dialog = Singleton<UIManager>.I.CreateDialog<UI_MailboxDialog>(ResourceInfo.UI.MenuDialog.CreateMailboxDialog());
            dialog.onClose = close;
            dialog.Init();
            dialog.Open();
        }

        public override void Open() {
        }

        public override void Close() {
            Util.Action.CallOnce(ref onClose);
            UnityEngine.Object.Destroy(gameObject);
        }

        public void Init() {
            SetData(m_offset);
        }

        public void SetData(int offset) {
            AjaxDirectionMessageController.Get.Action(offset, delegate(AjaxDirectionMessageController.Get.Model.Param res) {
                SetContent(res);
            });
        }

        private void SetContent(AjaxDirectionMessageController.Get.Model.Param param) {
            if (param != null && param.userDirectionMessage != null) {
                m_NoMessage.enabled = false;
                m_Title.text = param.userDirectionMessage.Title;
                m_Message.text = param.userDirectionMessage.Body;
                // CheckedAt counts seconds from the epoch, so a value of 90 shows the local epoch
                // time plus one minute thirty seconds, in year/month/day hour:minute form.
                m_UpdateDate.text = (BASE_TIME + TimeSpan.FromSeconds(param.userDirectionMessage.CheckedAt)).ToString("yyyy/M/d HH:mm");
                m_isNew.enabled = param.userDirectionMessage.Checked == 0;
                m_LeftArrow.interactable  = m_offset > 0;
                // With 3 messages and m_offset at 2, the right arrow is disabled and the counter
                // reads 3 of 3.
                m_RightArrow.interactable = m_offset < param.userDirectionMessageAllNum - 1;
                m_CurrentPage.text = (m_offset + 1).ToString();
                m_MaxPage.text = param.userDirectionMessageAllNum.ToString();

            } else {
                m_NoMessage.enabled = true;
                m_Title.text = string.Empty;
                m_Message.text = string.Empty;
                m_UpdateDate.text = string.Empty;
                m_isNew.enabled = false;
                m_LeftArrow.interactable = false;
                m_RightArrow.interactable = false;
                m_CurrentPage.text = "1";
                m_MaxPage.text = "1";
            }
        }

        public void OnClickLeft() {
            // The field changes before the request, so SetContent uses the new offset. Only the
            // arrows' interactable state keeps it between 0 and the message count minus one.
            m_offset--;
            SetData(m_offset);
        }

        public void OnClickRight() {
            m_offset++;
            SetData(m_offset);
        }
    }
}
