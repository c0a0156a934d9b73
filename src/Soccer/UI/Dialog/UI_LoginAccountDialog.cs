/*
 * Logs in with a mail address and password. The input handlers store the text, OnSubmitButton
 * validates it, and SendRequest calls one of two account-login actions chosen by mAccountType.
 * HttpRequestLock makes a second submit do nothing until the request's completion callback
 * releases it. On success, both paths run the same post-login steps and switch to the Quest scene.
 * On error, a dialog is shown, and dismissing it closes this dialog.
 */
using System;
using Soccer.Common;
using LoginGoogleAccount_iOS = Soccer.Common.AjaxAccountController.LoginGoogleAccount_iOS;
using LoginSoccerAccount = Soccer.Common.AjaxAccountController.LoginSoccerAccount;
using UnityEngine;

namespace Soccer.UI.Dialog
{
	public class UI_LoginAccountDialog : UI_DialogAbstract
	{
		public enum AccountType
		{
			MailAddress,
			GoogleAccount
		}

		private string mInputMailAddress;

		private string mInputPassword;

		public Action onClose;

		/// <summary>
		/// Hidden from the inspector, so it has to be set from code; it selects which login action
		/// SendRequest uses.
		/// </summary>
		[HideInInspector]
		public AccountType mAccountType;

		public UI_LoginAccountDialog()
		{
		}

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void OnCloseButton()
		{
			// Only invokes onClose; this method does not itself close or destroy the dialog.
			Util.Action.CallOnce(ref onClose);
		}

		public void OnSubmitButton()
		{
			// Checks run in order: empty address, address format via Util.Mail.IsValidMailAddress,
			// then empty password. The first failure shows its message and nothing is sent.
			if (string.IsNullOrEmpty(mInputMailAddress))
			{
				Singleton<UIManager>.I.UIDialog.Show("\u30e1\u30fc\u30eb\u30a2\u30c9\u30ec\u30b9\u3092\u5165\u529b\u3057\u3066\u304f\u3060\u3055\u3044", null, null);
			}
			else if (!Util.Mail.IsValidMailAddress(mInputMailAddress))
			{
				Singleton<UIManager>.I.UIDialog.Show("\u305d\u306e\u30e1\u30fc\u30eb\u30a2\u30c9\u30ec\u30b9\u306f\n\u4f7f\u7528\u3067\u304d\u307e\u305b\u3093", null, null);
			}
			else if (string.IsNullOrEmpty(mInputPassword))
			{
				Singleton<UIManager>.I.UIDialog.Show("\u30d1\u30b9\u30ef\u30fc\u30c9\u3092\u5165\u529b\u3057\u3066\u304f\u3060\u3055\u3044", null, null);
			}
			else
			{
				SendRequest();
			}
		}

		private void SendRequest()
		{
			// A submit while the lock is held is dropped without any message.
			if (!HttpRequestLock)
			{
				HttpRequestLock = true;
				string strMailAddress = mInputMailAddress;
				string password = mInputPassword;
				switch (mAccountType)
				{
				case AccountType.GoogleAccount:
					LoginGoogleAccount_iOS.Action(strMailAddress, password, delegate(LoginGoogleAccount_iOS.Model.Param result)
					{
						// Success path: re-enable UI events, create the registration id, publish
						// the install event, and send the advertising id only when the returned
						// user id is positive. Then switch to the Quest scene.
						Singleton<UIManager>.I.SetEventEnable(true);
						NetworkNative.CreateRegistrationId();
						Native.PublishInstallToFacebook();
						if (result.user.Id > 0)
						{
							Native.SendIdfaOrAdidWithUid(result.user.Id.ToString(), false);
						}
						Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, false, false);
					}, delegate(Error error)
					{
						Singleton<UIManager>.I.UIDialog.Show(error, delegate
						{
							// Dismissing the error dialog destroys this dialog through Close.
							Close();
						});
					}, delegate(LoginGoogleAccount_iOS.Model model)
					{
						// The third callback is the only place in this class that releases the
						// lock.
						HttpRequestLock = false;
					});
					break;
				// Mirrors the GoogleAccount branch step for step, using the mail-address login
				// action.
				case AccountType.MailAddress:
					LoginSoccerAccount.Action(strMailAddress, password, delegate(LoginSoccerAccount.Model.Param result)
					{
						Singleton<UIManager>.I.SetEventEnable(true);
						NetworkNative.CreateRegistrationId();
						Native.PublishInstallToFacebook();
						if (result.user.Id > 0)
						{
							Native.SendIdfaOrAdidWithUid(result.user.Id.ToString(), false);
						}
						Singleton<SceneManager>.I.ChangeScene(SceneManager.Scene.Quest, false, false);
					}, delegate(Error error)
					{
						Singleton<UIManager>.I.UIDialog.Show(error, delegate
						{
							Close();
						});
					}, delegate(LoginSoccerAccount.Model model)
					{
						HttpRequestLock = false;
					});
					break;
				}
			}
		}

		public void OnEnterMailAddress(string mail_address)
		{
			mInputMailAddress = mail_address;
		}

		public void OnEnterPassword(string password)
		{
			mInputPassword = password;
		}
	}
}
