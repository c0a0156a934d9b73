/*
 * Sets a gold password. Typed and re-typed values are stored on each input edit. The register
 * button sends both with an empty current password and the flag true. On success it shows the
 * server message, refreshes the user cache, marks safety as on in the owning option dialog, and
 * closes; on error it shows the error and closes. AjaxFlg blocks repeat presses once a request
 * starts and is never cleared, since the dialog is destroyed afterwards.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// ゴールドパスワード設定のダイアログ
    /// </summary>
    public class UI_GoldPasswordOnDialog : UI_DialogAbstract
    {
        private string mPassword = string.Empty;
        private string mReEnterPassword = string.Empty;

        public System.Action onClose;
        /// <summary>
        /// Set by Init and used in the success callback, so Init must come before a request.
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
        /// パスワードを再入力した場合に呼ばれる
        /// </summary>
        public void OnReEnterPassword(string password)
        {
            mReEnterPassword = password;
        }


        /// <summary>
        /// 登録ボタン押下時の処理
        /// </summary>
        public void OnSettingPassword()
        {
            if(AjaxFlg)
            {
                return;
            }

            // Both fields must be non-empty. Whether they match is not checked here; the request
            // receives both values.
            if (mPassword == string.Empty || mReEnterPassword == string.Empty)
            {
                Singleton<UIManager>.I.UIDialog.Show(Lang.NOT_GOLD_PASSWORD);
                return;
            }

            // Raised before sending so further presses return early while the request is pending.
            AjaxFlg = true;

            AjaxUserController.UpdateGoldPassword.Action(string.Empty, mPassword, mReEnterPassword, true, 
                (param) =>
                {
                    Singleton<UIManager>.I.UIDialog.Show(param.message);
                    UserModelCache.I.Set(param.user);
                    mUiOptionDialog.ChangeSafetySetting(true);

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
