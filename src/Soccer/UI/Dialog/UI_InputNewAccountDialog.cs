/*
 * Collects data for registering an account; accountType, set in the inspector, chooses between a
 * SOCCER account (mail, password, secret question) and a GOOGLE account picked from the device.
 * Open must run first, since it creates the two data holders that every input handler writes into.
 * Init fills the shared dropdown with secret questions or Google accounts and records which key or
 * account each position stands for. OnSubmitButton validates the active type's fields in order and
 * passes them to onSoccerSubmit or onGoogleSubmit. SendReqRegister then sends what was collected
 * and routes the outcome to the caller's callbacks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.UIScene;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// 現在のアカウントの登録/変更画面
    /// </summary>
    public class UI_InputNewAccountDialog : UI_DialogAbstract
    {
        /// <summary>
        /// 登録するアカウントのタイプを指定できる
        /// </summary>
        public enum AccountType
        {
            SOCCER,
            GOOGLE,
        }

        /// <summary>
        /// Chooses which branch Init, the input handlers, OnSubmitButton and SendReqRegister take.
        /// </summary>
        [SerializeField]
        private AccountType accountType;


        [SerializeField]
        private InputField mMailAddress;

        [SerializeField]
        private InputField mPassword;

        [SerializeField]
        private InputField mReEnterPassword;

        /// <summary>
        /// Lists secret questions for SOCCER or Google accounts for GOOGLE.
        /// </summary>
        [SerializeField]
        private Dropdown m_QuestionOrAccountDropdown;

        [SerializeField]
        private InputField mSecretQuestionAnswer;

        NewAccountData mNewAccountData;
        NewGoogleAccountData mNewGoogleAccountData;

        /// <summary>
        /// Dropdown position to secret question key, filled only for SOCCER.
        /// </summary>
        private Dictionary<int, int> m_DropDown_SecretPair;
        /// <summary>
        /// Dropdown position to Google account, filled only for GOOGLE.
        /// </summary>
        private Dictionary<int, GoogleAccountData> m_DropDown_GoogleAccountPair;

        /// <summary>
        /// Invoked only by the close button; Close destroys the dialog without it.
        /// </summary>
        public System.Action onClose;
        public Action<NewAccountData> onSoccerSubmit;
        public Action<GoogleAccountData> onGoogleSubmit;

        public override void Open()
        {
            mNewAccountData = new NewAccountData();
            mNewGoogleAccountData = new NewGoogleAccountData();
        }

        public override void Close()
        {
            GameObject.Destroy(gameObject);
        }

        public void Init()
        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

            int index = 00;
            switch (accountType)
            {
                case AccountType.SOCCER:
                    m_DropDown_SecretPair = new Dictionary<int, int>();

                    index = 0;
                    // One loop fills both the map and the options, so option i always matches map
                    // entry i.
                    foreach (int key in UserModel.SecretQuestionArray.Keys)
                    {
                        m_DropDown_SecretPair.Add(index, key);

                        options.Add(new Dropdown.OptionData(UserModel.SecretQuestionArray.GetValueOrNull(key)));

                        index++;
                    }
                    break;

                case AccountType.GOOGLE:

                    GoogleAccountsData googleData = NetworkNative.GetGoogleAccounts();

                    // With no accounts available, a message is shown, the dialog closes and Init
                    // returns before the dropdown is touched.
                    if (googleData == null || googleData.googleAccounts == null || googleData.googleAccounts.Count == 0)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("アカウント情報が取得できません");
                        Close();
                        HttpRequestLock = false;
                        return;
                    }

                    options = new List<Dropdown.OptionData>();

                    m_DropDown_GoogleAccountPair = new Dictionary<int, GoogleAccountData>();

                    index = 0;
                    foreach (var account in googleData.googleAccounts)
                    {
                        m_DropDown_GoogleAccountPair.Add(index, account);

                        options.Add(new Dropdown.OptionData(account.name));

                        index++;
                    }
                    break;
            }
            // Replaces all dropdown options with the list built for the current type.
            m_QuestionOrAccountDropdown.options = options;
        }


        /// <summary>
        /// 閉じるボタン押下時の処理
        /// </summary>
        public void OnCloseButton()
        {
            // Only notifies the owner; the dialog stays until Close is called.
            Util.Action.CallOnce(ref onClose);
        }


        /// <summary>
        /// 送信ボタンが押された時に呼ばれる
        /// </summary>
        public void OnSubmitButton()
        {
            switch (accountType)
            {
                case AccountType.SOCCER:

                    // Turns the selected dropdown position back into the secret question key.
                    mNewAccountData.secretQuestionId = m_DropDown_SecretPair.GetValueOrNull(m_QuestionOrAccountDropdown.value);

                    // Checks run in order and stop at the first failure: it shows a message and
                    // returns without invoking the submit callback.
                    if (string.IsNullOrEmpty(mNewAccountData.mailAddress))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("メールアドレスを入力してください");
                        return;
                    }

                    //不正な文字列のメールアドレスは拒否(キーチェーンの古いID対策も兼ねて)
                    if (!Util.Mail.IsValidMailAddress(mNewAccountData.mailAddress))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("そのメールアドレスは\n使用できません");
                        return;
                    }

                    if (string.IsNullOrEmpty(mNewAccountData.password))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("パスワードを入力してください");
                        return;
                    }
                    // パスワードのバリデーターは8文字から.
                    else if (mNewAccountData.password.Length < 8)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("8文字以上12文字以下の\nパスワードを入力してください");
                        return;
                    }

                    if (string.IsNullOrEmpty(mNewAccountData.reEnterPassword))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("確認用パスワードを\n入力してください");
                        return;
                    }
                    // Both entries must be identical, compared exactly.
                    if (mNewAccountData.password != mNewAccountData.reEnterPassword)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("パスワードが一致しません\n再度入力してください");
                        return;
                    }
                    if (string.IsNullOrEmpty(mNewAccountData.secretQuestAnswer))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("秘密の質問の答えを\n入力してください");
                        return;
                    }

                    // Sends the collected data to the owner, which can then call SendReqRegister.
                    Util.Action.Call(onSoccerSubmit, mNewAccountData);
                    break;

                case AccountType.GOOGLE:

                    // Null when the selected position has no recorded account.
                    var selectedGoogleAccount = m_DropDown_GoogleAccountPair.GetValueOrNull(m_QuestionOrAccountDropdown.value);

                    if (selectedGoogleAccount == null)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("Googleアカウントを選択してください");
                        return;
                    }

                    if (string.IsNullOrEmpty(mNewGoogleAccountData.password))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("パスワードを入力してください");
                        return;
                    }
                    // パスワードのバリデーターは8文字から.
                    else if (mNewGoogleAccountData.password.Length < 8)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("8文字以上12文字以下の\nパスワードを入力してください");
                        return;
                    }

                    if (string.IsNullOrEmpty(mNewGoogleAccountData.reEnterPassword))
                    {
                        Singleton<UIManager>.I.UIDialog.Show("確認用パスワードを\n入力してください");
                        return;
                    }
                    if (mNewGoogleAccountData.password != mNewGoogleAccountData.reEnterPassword)
                    {
                        Singleton<UIManager>.I.UIDialog.Show("パスワードが一致しません\n再度入力してください");
                        return;
                    }

                    // These copies feed SendReqRegister; the submit callback itself receives the
                    // selected account.
                    mNewGoogleAccountData.account = selectedGoogleAccount.name;
                    mNewGoogleAccountData.accountKey = selectedGoogleAccount.key;

                    Util.Action.Call(onGoogleSubmit, selectedGoogleAccount);
                    break;
            }
        }


        /// <summary>
        /// 秘密の質問の回答が入力された時に呼ばれる
        /// </summary>
        /// <param name="answer">Answer.</param>
        public void OnEnterAnswer(string answer)
        {
            // Stored only for SOCCER; the Google data has no answer field.
            mNewAccountData.secretQuestAnswer = answer;
        }


        /// <summary>
        /// メールアドレスが入力された時に呼ばれる
        /// </summary>
        public void OnEnterMailAddress(string mail_address)
        {
            mNewAccountData.mailAddress = mail_address;
            // Written to both holders, but a GOOGLE submit replaces the account with the dropdown
            // choice.
            mNewGoogleAccountData.account = mail_address;
        }


        /// <summary>
        /// パスワードが入力された時に呼ばれる
        /// </summary>
        public void OnEnterPassword(string password)
        {
            switch (accountType)
            {
                case AccountType.SOCCER:
                    mNewAccountData.password = password;
                    break;

                case AccountType.GOOGLE:
                    mNewGoogleAccountData.password = password;
                    break;
            }
        }


        /// <summary>
        /// 確認用パスワードが入力された時に呼ばれる
        /// </summary>
        public void OnEnterReEnterPassword(string password)
        {
            switch (accountType)
            {
                case AccountType.SOCCER:
                    mNewAccountData.reEnterPassword = password;
                    break;

                case AccountType.GOOGLE:
                    mNewGoogleAccountData.reEnterPassword = password;
                    break;
            }
        }

        /// <summary>
        /// Sends the stored data without checking it again. For GOOGLE, account and accountKey are
        /// filled only by a successful OnSubmitButton, so that must come first.
        /// </summary>
        public void SendReqRegister(System.Action onSuccess, System.Action onError)
        {
            switch (accountType)
            {
                case AccountType.SOCCER:
                    AjaxAccountController.RegisterSoccerAccount.Action(mNewAccountData.mailAddress,
                                                                       mNewAccountData.password,
                                                                       mNewAccountData.reEnterPassword,
                                                                       mNewAccountData.secretQuestionId,
                                                                       mNewAccountData.secretQuestAnswer,
                                                                       (success) =>
                                                                       {
                                                                           onSuccess.Invoke();
                                                            },
                                                                       (error) =>
                                                            {
                                                                // Errors are shown here before onError runs, so the
                                                                // caller does not need to show them again.
                                                                Singleton<UIManager>.I.UIDialog.Show(error);
                                                                onError.Invoke();
                                                            });

                    break;

                case AccountType.GOOGLE:
                    AjaxAccountController.RegisterGoogleAccount.Action(mNewGoogleAccountData.account,
                                                                       mNewGoogleAccountData.accountKey,
                                                                       mNewGoogleAccountData.password,
                                                                       mNewGoogleAccountData.reEnterPassword,
                                                                       (success) =>
                                                                       {
                                                                           onSuccess.Invoke();
                                                        },
                                                                       (error) =>
                                                            {
                                                                Singleton<UIManager>.I.UIDialog.Show(error);
                                                                onError.Invoke();
                                                            });
                    break;
            }
        }
    }
}
