/*
 * Runs a sign-in flow across three panels: one to pick the account type, then a form to log in
 * with the game's email-and-password account or a form to register a Google account. Panels are
 * shown and hidden by moving them on or off screen. Every step finds the panels and their input
 * fields by scene object name. Both submit handlers set HttpRequestLock on entry and clear it in
 * the request's last callback, so a second tap during a pending request does nothing. Closing
 * destroys the dialog's GameObject.
 */
using UnityEngine;
using Soccer.Common;
using Soccer.UI.Common;
using Soccer.Common.Util;
using System;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_LoginDialog : UI_DialogAbstract
    {
        public UI_LoginDialog()
        {
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        protected override void Awake()
        {
            base.Awake();
            // Starts with only the account-type panel in view, and OnBackButton restores this same
            // layout.
            SetDisplayObject(GameObject.Find("SelectAccountTypePanel"), true);
            SetDisplayObject(GameObject.Find("RegisterSoccerAccountPanel"), false);
            SetDisplayObject(GameObject.Find("RegisterGoogleAccountPanel"), false);
        }

        private void SetDisplayObject(GameObject go, bool b)
        {
            // Panels stay active and are moved rather than disabled, because GameObject.Find
            // returns only active objects and every method here uses it to reach them.
            if (b)
            {
                go.transform.localPosition = Vector2.zero;
            }
            else
            {
                // Hides the panel by placing it at local position (10000, 10000, 0), far outside
                // the visible area.
                go.transform.localPosition = Vector2.one * 10000.0f;
            }
        }

        private void SetDisplaySelectAccountTypePanel(bool b)
        {
            SetDisplayObject(GameObject.Find("SelectAccountTypePanel"), b);
        }

        private void SetRegisterSoccerAccountPanel(bool b)
        {
            SetDisplayObject(GameObject.Find("RegisterSoccerAccountPanel"), b);
        }

        private void SetRegisterGoogleAccountPanel(bool b)
        {
            SetDisplayObject(GameObject.Find("RegisterGoogleAccountPanel"), b);
        }

        public void OnSelectSoccerAccountButton()
        {
            SetDisplaySelectAccountTypePanel(false);
            SetRegisterSoccerAccountPanel(true);
        }

        public void OnSelectGoogleAccountButton()
        {
            SetDisplaySelectAccountTypePanel(false);
            SetRegisterGoogleAccountPanel(true);
        }

        // 共通のバックボタン
        public void OnBackButton()
        {
            SetDisplayObject(GameObject.Find("SelectAccountTypePanel"), true);
            SetDisplayObject(GameObject.Find("RegisterSoccerAccountPanel"), false);
            SetDisplayObject(GameObject.Find("RegisterGoogleAccountPanel"), false);
        }

        private string GetInputFieldText(string gameObjectId)
        {
            return GameObject.Find(gameObjectId).GetComponent<InputField>().text;
        }

        // サッカーアカウントでログイン
        public void OnOKSoccerAccountButton()
        {
            if (HttpRequestLock){
                return;
            }

            HttpRequestLock = true;

            var email = GetInputFieldText("EMailInputField");
            var password = GetInputFieldText("PasswordInputField");

            Soccer.Common.AjaxAccountController.LoginSoccerAccount.Action(email, password, (result) =>
            {
                NetworkNative.CreateRegistrationId();
                Native.PublishInstallToFacebook();

                // The device identifier is sent only when the user id is positive.
                if (result.user.Id > 0)
                {
                    Native.SendIdfaOrAdidWithUid(result.user.Id.ToString(), false);
                }

                // The scene changes to Quest only after the player dismisses the result message.
                UIManager.I.UIDialog.Show(result.message, () =>
                {
                    SceneManager.I.ChangeScene(SceneManager.Scene.Quest, false);
                });
            }, (error) =>
            {
                UIManager.I.UIDialog.Show(error);
            }, (model) =>
            {
                HttpRequestLock = false;
            });
        }

        // Googleアカウントでログイン
        public void OnOKGoogleAccountButton()
        {
            if (HttpRequestLock){
                return;
            }

            HttpRequestLock = true;

            var googleAccountsData = NetworkNative.GetGoogleAccounts();

            // When no Google account list comes back, the lock is released and nothing else
            // happens.
            if (googleAccountsData == null)
            {
                HttpRequestLock = false;
                return;
            }

            var comboBox = GameObject.Find("GoogleMailComboBox").GetComponent<UI_ComboBox>();
            var email = comboBox.SelectedNodeItem.Caption;
            var password = GetInputFieldText("GooglePasswordInputField");
            var passwordConfirm = GetInputFieldText("GooglePasswordConfirmInputField");

            GoogleAccountData googleAccountData = null;
            // Takes the first account whose name equals the caption chosen in the combo box, and
            // uses that account's key for the request.
            foreach (GoogleAccountData gad in googleAccountsData.googleAccounts)
            {
                if (email == gad.name)
                {
                    googleAccountData = gad;
                    break;
                }
            }

            // With no matching account, the lock is released and no request or message follows.
            if (googleAccountData == null)
            {
                HttpRequestLock = false;
                return;
            }

            Soccer.Common.AjaxAccountController.RegisterGoogleAccount.Action(googleAccountData.name, googleAccountData.key, password, passwordConfirm, (model) =>
            {
                UIManager.I.UIDialog.Show(model.message, () =>
                {
                    Close();
                });
                // The user model is cached right after the message is shown, without waiting for
                // the player to dismiss it.
                UserModelCache.I.Set(model.user, true);
            }, (error) =>
            {
                // On error the dialog also closes once the message is dismissed, so the form is
                // not kept for another try.
                UIManager.I.UIDialog.Show(error, () =>
                {
                    Close();
                });
            }, (model) =>
            {
                HttpRequestLock = false;
            });
        }

        // 閉じるボタン
        public void OnCloseButton()
        {
            Close();
        }
    }
}
