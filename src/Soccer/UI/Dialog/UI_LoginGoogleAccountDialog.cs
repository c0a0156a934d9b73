/*
 * Lets the user pick a device account from a dropdown, enter a password and log in with it. Open
 * lists the accounts and maps each dropdown position to its account. SendRequest re-reads the
 * accounts, matches the chosen name and sends the login. On success it runs the post-login
 * registration calls and switches to the quest scene. HttpRequestLock stops overlapping requests.
 */
namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Soccer.Common;

	public class UI_LoginGoogleAccountDialog : UI_DialogAbstract
	{
		[SerializeField]
		private Dropdown mGoogleAccountDropDown;

		private Dictionary<int, GoogleAccountData> m_DropDown_GoogleAccountPair = null;

		private string mInputMailAddress;
		private string mInputPassword;

		public Action onClose;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
			var options = new List<Dropdown.OptionData>();

			int i = 0;

			var data = NetworkNative.GetGoogleAccounts();

			// With no accounts available, a message is shown and the dialog closes instead of
			// showing an empty dropdown.
			if (data == null || 0 >= data.googleAccounts.Count)
			{
				UIManager.I.UIDialog.Show("アカウント情報が取得できません", null, null);
				this.Close();

				this.HttpRequestLock = false;
				return;
			}

			//ドロップダウンにセット
			options = new List<Dropdown.OptionData>();
			// Keys are the dropdown option indexes, so mGoogleAccountDropDown.value can be used to
			// look up the chosen account.
			m_DropDown_GoogleAccountPair = new Dictionary<int, GoogleAccountData>();

			i = 0;

			//ドロップダウン内に乗っけて
			foreach (var account in data.googleAccounts)
			{
				m_DropDown_GoogleAccountPair.Add(i, account);
				options.Add(new Dropdown.OptionData(account.name));
				++i;
			}

			this.mGoogleAccountDropDown.options = options;
		}

		public override void Close()
		{
			Destroy(this.gameObject);
		}

		#region Button methods

		/// <summary>
		/// Raises the close button event.
		/// </summary>
		public void OnCloseButton()
		{
			Common.Util.Action.CallOnce(ref this.onClose);
		}

		/// <summary>
		/// Raises the submit button event.
		/// </summary>
		public void OnSubmitButton()
		{
			// Only the password is required before sending. An empty or null password shows a
			// message and stops.
			if (string.IsNullOrEmpty(mInputPassword))
			{
				UIManager.I.UIDialog.Show("パスワードを入力してください", null, null);
				return;
			}

			this.SendRequest();
		}
		#endregion

		public void SendRequest()
		{
			// Returns at once while a request is in flight. The lock is released on early exit or
			// in the final callback of the login call.
			if (this.HttpRequestLock)
				return;
			this.HttpRequestLock = true;

			// The accounts are fetched again, and the chosen entry is matched by name against this
			// fresh list, not the one read in Open.
			var data = NetworkNative.GetGoogleAccounts();
			if (data == null)
			{
				this.HttpRequestLock = false;
				return;
			}

			var pass = mInputPassword;
			var name = m_DropDown_GoogleAccountPair.GetValueOrNull(mGoogleAccountDropDown.value).name;
			GoogleAccountData accountData = null;
			foreach (var account in data.googleAccounts)
			{
				if (name == account.name)
				{
					accountData = account;
					break;
				}
			}

			AjaxAccountController.LoginGoogleAccountAndroid.Action(accountData.name, accountData.key, pass,
				result =>
				{
					// On success the UI is re-enabled, the device is registered, and the user id
					// is reported when positive, before moving to the quest scene.
					UIManager.I.SetEventEnable(true);

					NetworkNative.CreateRegistrationId();

					Native.PublishInstallToFacebook();
					if (0 < result.user.Id)
					{
						Native.SendIdfaOrAdidWithUid(result.user.Id.ToString(), false);
					}

					SceneManager.I.ChangeScene(SceneManager.Scene.Quest, false, false);
				},
				(error) =>
				{
					// On failure the error is shown, and dismissing it closes this dialog.
					UIManager.I.UIDialog.Show(error,  () => this.Close());
				},
				model =>
				{
					// Runs after the request ends, so another submit becomes possible.
					this.HttpRequestLock = false;
				}
			);
		}

		#region UIInputField event

		public void OnEnterMailAddress(string mail_address)
		{
			this.mInputMailAddress = mail_address;
		}

		public void OnEnterPassword(string password)
		{
			this.mInputPassword = password;
		}
		#endregion

		public void OnOpenUrl()
		{
			string url = "http://support.google.com/googleplay/bin/request.py?contact_type=contact_policy&policy=apps";
			Application.OpenURL(url);
		}
	}
}
