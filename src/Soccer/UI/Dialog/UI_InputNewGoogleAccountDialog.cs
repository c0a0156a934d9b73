/*
 * Collects the fields of a new-account form into a NewAccountData and hands it to the onSubmit
 * callback. Open creates the data object and Init fills the secret-question dropdown, so both must
 * run before the input handlers or the submit button are used. Each OnEnter handler copies one
 * field's text into the data object. OnSubmitButton then turns the dropdown's selected index into
 * a question id and passes the object on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog {
    public class UI_InputNewGoogleAccountDialog : UI_DialogAbstract {

        [SerializeField]
        private InputField mMailAddress;

        [SerializeField]
        private InputField mPassword;

        [SerializeField]
        private InputField mReEnterPassword;
        
        [SerializeField]
        private Dropdown m_QuestionDropdown;
        
        [SerializeField]
        private InputField mSecretQuestionAnswer;
        
        private NewAccountData mNewAccountData;

        private Dictionary<int, int> m_DropDown_SecretPair;

        public Action onClose;
        public Action<NewAccountData> onSubmit;

        public override void Open() {
            mNewAccountData = new NewAccountData();
        }

        public override void Close() {
            Destroy(gameObject);
        }
        
        /// <summary>
        /// Builds the dropdown from UserModel.SecretQuestionArray in key enumeration order and
        /// records index-to-id pairs, because dropdown positions need not match question ids; with
        /// keys 3 and 7, index 0 maps to 3 and index 1 maps to 7.
        /// </summary>
        public void Init() {
            List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
            m_DropDown_SecretPair = new Dictionary<int, int>();
            int i = 0;
            foreach(int id in UserModel.SecretQuestionArray.Keys) {
                m_DropDown_SecretPair.Add(i, id);
                list.Add( new Dropdown.OptionData(UserModel.SecretQuestionArray.GetValueOrNull(id)) );
                i++;
            }
            m_QuestionDropdown.options = list;
        }

        public void OnCloseButton() {
            Soccer.Common.Util.Action.CallOnce(ref onClose);
        }

        public void OnSubmitButton() {
            mNewAccountData.secretQuestionId = m_DropDown_SecretPair.GetValueOrNull(m_QuestionDropdown.value);
            Soccer.Common.Util.Action.CallOnce(ref onSubmit, mNewAccountData);
        }

        public void OnEnterAnswer(string answer) {
            mNewAccountData.secretQuestAnswer = answer;
        }

        public void OnEnterMailAddress(string mail_address) {
            mNewAccountData.mailAddress = mail_address;
        }

        public void OnEnterPassword(string password) {
            mNewAccountData.password = password;
        }

        public void OnEnterReEnterPassword(string password) {
            mNewAccountData.reEnterPassword = password;
        }
    }
}
