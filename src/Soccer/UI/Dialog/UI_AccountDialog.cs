/*
 * Runs an account registration dialog with three panels: an account type chooser, a form for a
 * game account, and a form for a Google account. Awake shows only the chooser. The select buttons
 * fill the chosen form's combo box and show that form, and the back button returns to the chooser.
 * Each OK button reads the form fields and posts them through the account controller. On success
 * it shows the server message, stores the returned user in the user model cache, and closes the
 * dialog once that message is dismissed. The Google path blocks repeat taps with the base class's
 * HttpRequestLock, which is released in the request's final callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;
using Soccer.UI;
using Soccer.UI.Common;


namespace Soccer.UI.Dialog
{
	public class UI_AccountDialog : UI_DialogAbstract
	{
		public override void Open()
		{
		}

		public override void Close()
		{
			// Closing destroys the dialog's GameObject, so it is not reused after closing.
			Destroy(this.gameObject);
		}

		protected override void Awake()
		{
			base.Awake();

			SetDisplayObject(GameObject.Find("SelectAccountTypePanel"), true);
			SetDisplayObject(GameObject.Find("RegisterSoccerAccountPanel"), false);
			SetDisplayObject(GameObject.Find("RegisterGoogleAccountPanel"), false);
		}

		/// <summary>
		/// Panels are never deactivated. Hiding moves them to local (10000, 10000, 0), far off
		/// screen, and showing puts them back at the origin. Keeping them active matters because
		/// GameObject.Find only finds active objects, and every method here looks up panels and
		/// fields by name.
		/// </summary>
		private void SetDisplayObject(GameObject go, bool b)
		{
			if(b){
				go.transform.localPosition = Vector2.zero;
			}else{
				go.transform.localPosition = Vector2.one * 10000;
			}
		}

		private void SetDisplaySelectAccountTypePanel(bool b)
		{
			SetDisplayObject(GameObject.Find("SelectAccountTypePanel"), b);
		}

		private void SetRegisterSoccerAccountPanel(bool b)
		{
			UI_ComboBox combo = GameObject.Find("QuestionComboBox").GetComponent<UI_ComboBox>();
			int count = UserModel.SecretQuestionArray.Count;
			// Entries are read with keys 1 through Count inclusive. Each key becomes the item's
			// id, which OnOKSoccerAccountButton later sends as the secret question id.
			for(int i = 1; i <= count; i++){
				combo.AddNodeItem( new NodeItem(UserModel.SecretQuestionArray[i], i));
			}

			SetDisplayObject(GameObject.Find("RegisterSoccerAccountPanel"), b);
		}

		private void SetRegisterGoogleAccountPanel(bool b)
		{
			UI_ComboBox combo = GameObject.Find("GoogleMailComboBox").GetComponent<UI_ComboBox>();
			GoogleAccountsData googleAccounts = NetworkNative.GetGoogleAccounts();
			// When the native call returns null, no accounts are added, but the top item is still
			// selected and the panel is still shown.
			if(googleAccounts != null){
				foreach(GoogleAccountData googleAccount in googleAccounts.googleAccounts){
					combo.AddNodeItem( new NodeItem(googleAccount.name));
				}
			}

			combo.SelectTopNodeItem();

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

		public void OnOKSoccerAccountButton()
		{
			string mail = GetInputFieldText("EMailInputField");
			string password = GetInputFieldText("PasswordInputField");
			string confirmPassword = GetInputFieldText("PasswordConfirmInputField");
			// The selected item's Id is the key the question was added with in
			// SetRegisterSoccerAccountPanel.
			int secretQuestionId = GameObject.Find("QuestionComboBox").GetComponent<UI_ComboBox>().SelectedNodeItem.Id;
			string answer = GetInputFieldText("AnswerInputField");

			AjaxAccountController.RegisterSoccerAccount.Action(mail, password, confirmPassword, secretQuestionId, answer,
				(model) => {
					UIManager.I.UIDialog.Show(model.message, ()=>{ Close(); });
					ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Set(model.user, true);
				},
				(error) =>
				{
					UIManager.I.UIDialog.Show(error);
				},
				(model) => {
					// The third callback runs after the request finishes and clears the shared
					// request lock.
					HttpRequestLock = false;
				});
		}

		public void OnOKGoogleAccountButton()
		{
			// A second tap while a request is in flight returns here. Every early return below
			// must clear the lock again, or later taps would be ignored.
			if(HttpRequestLock){
				return;
			}
			HttpRequestLock = true;

			// Googleアカウント情報
			GoogleAccountsData googleAccounts = NetworkNative.GetGoogleAccounts();
			// The accounts are fetched again rather than read from the combo box, because the
			// combo items hold only the name and the request also needs the account key.
			if(googleAccounts == null){
				HttpRequestLock = false;
				return;
			}

			// Googleアカウントリスト
			UI_ComboBox combo = GameObject.Find("GoogleMailComboBox").GetComponent<UI_ComboBox>();
			string name = combo.SelectedNodeItem.Caption;
			// パスワード
			string password = GetInputFieldText("GooglePasswordInputField");
			// パスワード確認
			string confirmPassword = GetInputFieldText("GooglePasswordConfirmInputField");

			// 選択しているGoogleアカウント情報を取得
			GoogleAccountData current = null;
			// The selected caption is matched by name to find the account. If nothing matches, for
			// example when the list is empty, the lock is released and nothing is sent.
			foreach (var googleAccount in googleAccounts.googleAccounts) {
				if(name == googleAccount.name){
					current = googleAccount;
					break;
				}
			}
			if(current == null){
				HttpRequestLock = false;
				return;
			}

			AjaxAccountController.RegisterGoogleAccount.Action(current.name, current.key, password, confirmPassword, 
				(model) => {
					UIManager.I.UIDialog.Show(model.message, ()=>{ Close(); });
					ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Set(model.user, true);
				},
				(error) =>
				{
					// Unlike the game-account path, an error here also closes the dialog when its
					// message is dismissed.
					UIManager.I.UIDialog.Show(error, ()=>{ Close(); });
				},
				(model) => {
					HttpRequestLock = false;
				});
		}

		public void OnCloseButton()
		{
			Close();
		}
	}
}
