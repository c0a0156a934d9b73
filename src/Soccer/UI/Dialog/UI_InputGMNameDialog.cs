/*
 * Collects a name string and a checkbox state, then hands both to okCallback when OK is pressed.
 * Open resets the text and checkbox and starts an endless fading pulse on the input background. It
 * saves the input field's characterLimit to textLimit and then lifts the limit, so the user can
 * type past it. OnEndInput later truncates the finished text to the saved limit and writes it back
 * to the field. OnChangeToggle stops the pulsing checkbox background while checked and restarts
 * scale and color pulses when unchecked. The terms-of-service button opens a web view dialog
 * through UIManager.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_InputGMNameDialog : UI_DialogAbstract
    {
        [SerializeField]
        private InputField mInputField;
        [SerializeField]
        private Toggle mCheckBox;
        [SerializeField]
        private RectTransform mBoxBackgroundRT;
        [SerializeField]
        private Image mBoxBackgroundImg;
        [SerializeField]
        private Image mInputBackgroundImg;

        private string mInputText;
        private bool mIsCheck;
        /// <summary>
        /// Copied from the inspector's characterLimit in Open; before Open runs it is 0, and
        /// OnEndInput would then cut any non-empty input down to an empty string.
        /// </summary>
        private int textLimit;

        public System.Action<string, bool> okCallback;

        public override void Open()
        {
            this.mInputText = string.Empty;
            this.mInputField.text = this.mInputText;
            this.mIsCheck = false;
            this.mCheckBox.isOn = this.mIsCheck;

            // Starts fully transparent and fades to alpha 0.5 over one second, repeating forever
            // (-1 loops) back and forth.
            this.mInputBackgroundImg.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
            this.mInputBackgroundImg.DOColor(new Color(0.5f, 0.5f, 0.5f, 0.5f), 1.0f)
                .SetEase(Ease.InOutSine)
                .SetLoops(-1, LoopType.Yoyo);

            // 最大文字数制限をこえて入力できるようにする
            this.textLimit = this.mInputField.characterLimit;
            // In Unity's InputField, a limit of 0 means no limit, so OnEndInput does the
            // truncation instead.
            this.mInputField.characterLimit = 0;
        }

        public override void Close()
        {
            Object.Destroy(this.gameObject);
        }

        public void OnButtonOK()
        {
            // Sends the last values stored by OnEndInput and OnChangeToggle, not the field's
            // current text.
            Soccer.Common.Util.Action.Call(this.okCallback, this.mInputText, this.mIsCheck);
        }

        public void OnEndInput(string input_text)
        {
            // With a limit of 8 and 10 typed characters, the first 8 are kept and the field is
            // updated so that the display matches the stored value.
            if (this.textLimit < input_text.Length)
            {
                input_text = input_text.Substring(0, this.textLimit);
                this.mInputField.text = input_text;
            }
            this.mInputText = input_text;
        }

        public void OnChangeToggle(bool is_on)
        {
            this.mIsCheck = is_on;
            if (is_on)
            {
                // DOKill stops the looping tweens started by the unchecked branch; otherwise they
                // would keep overwriting the fixed scale and color set here.
                this.mBoxBackgroundRT.DOKill();
                this.mBoxBackgroundRT.localScale = Vector3.one * 1.5f;
                this.mBoxBackgroundImg.DOKill();
                this.mBoxBackgroundImg.color = Color.white;
            }
            else
            {
                // Unchecked state: scale pulses between 1.4 and 1.6 and color between gray and
                // white, one second per direction, looping forever.
                this.mBoxBackgroundRT.localScale = Vector3.one * 1.4f;
                this.mBoxBackgroundRT.DOScale(1.6f, 1.0f)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);

                this.mBoxBackgroundImg.color = Color.gray;
                this.mBoxBackgroundImg.DOColor(Color.white, 1.0f)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }
        
        //--------------------------------------------------------
        //Webページを開く
        private void OpenWebView(string url)
        {
            UI_WebViewDialog dlg = Singleton<UIManager>.I.CreateDialog<UI_WebViewDialog>(ResourceInfo.UI.Dialog.CreateWebViewDialog(), true);
            dlg.OpenURL(url);
            // The URL is set before Start is called on the web view dialog.
            dlg.Start();
        }
        
        /// <summary>
        /// 利用規約
        /// </summary>
        public void OnButtonTermOfService()
        {
            OpenWebView("help/terms");
        }
    }
}
