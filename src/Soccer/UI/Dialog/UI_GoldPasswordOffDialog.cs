/*
 * Turns off the gold password. Each edit of the input field stores the typed password. The release
 * button sends it with empty new-password fields and the flag false. On success it shows the
 * server message, refreshes the user cache, tells the owning option dialog that safety is off, and
 * closes; on error it shows the error and closes as well. AjaxFlg blocks repeat presses while a
 * request is pending, and it stays set because the dialog is destroyed after either result.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// ゴールドパスワード解除のダイアログ
    /// </summary>
    public class UI_GoldPasswordOffDialog : UI_DialogAbstract
    {
        private string mPassword = string.Empty;

        public System.Action onClose;
        /// <summary>
        /// Set by Init; the success callback uses it, so Init must run before a request is sent.
        /// </summary>
        UI_OptionDialog mUiOptionDialog;
        private bool AjaxFlg;

        public override void Open()
        {

        }

        /// <summary>
        /// Destroys the dialog without invoking onClose.
        /// </summary>
        public override void Close()
        {
            GameObject.Destroy(gameObject);
        }

        public void Init(UI_OptionDialog optionDialog)
        {
            mUiOptionDialog = optionDialog;
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public void OnCloseButton()
        {
            Close();
        }


        /// <summary>
        /// パスワードを入力した時に呼ばれる
        /// </summary>
        public void OnEnterPassword(string password)
        {
            mPassword = password;
        }


        /// <summary>
        /// 解除ボタンが押された時に呼ばれる
        /// </summary>
        public void OnDeletePassword()
        {
            if(AjaxFlg)
            {
                return;
            }

            // Nothing is sent while the field is empty; a message is shown instead.
            if (mPassword == string.Empty)
            {
                Singleton<UIManager>.I.UIDialog.Show(Lang.NOT_GOLD_PASSWORD);
                return;
            }

            // Set before sending so a second press returns at the top instead of starting another
            // request.
            AjaxFlg = true;

            AjaxUserController.UpdateGoldPassword.Action(mPassword, string.Empty, string.Empty, false, 
                (param) => 
                {
                    Singleton<UIManager>.I.UIDialog.Show(param.message);
                    UserModelCache.I.Set(param.user);
                    mUiOptionDialog.ChangeSafetySetting(false);

                    AjaxFlg = true;
                    Close();
                },
                (error) => 
                {
                    Singleton<UIManager>.I.UIDialog.Show(error);
                    AjaxFlg = true;
                    Close();
                }
            );
        }
    }
}
