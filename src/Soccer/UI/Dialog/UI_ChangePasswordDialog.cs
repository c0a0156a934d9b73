/*
 * Collects the current, new and confirmation passwords and hands them to the caller's onSubmit
 * once they pass local checks. The text-entry handlers store each field into its own string.
 * OnSubmitButton validates those strings in a fixed order and shows a message dialog for the first
 * failure. The close button only invokes onClose, while Close itself destroys the dialog without
 * calling it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_ChangePasswordDialog : UI_DialogAbstract
	{
		[SerializeField]
		private InputField mInputNowPassword;

		[SerializeField]
		private InputField mInputNewPassword;

		[SerializeField]
		private InputField mInputReEnterPassword;

		private string mNewPassword;

		private string mInputedNowPassword;

		private string mInputedReEnterPassword;

		public Action onClose;

		public Action<string, string, string> onSubmit;

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Init()
		{
		}

		public void OnCloseButton()
		{
			Soccer.Common.Util.Action.CallOnce(ref this.onClose);
		}

		public void OnSubmitButton()
		{
			// Nothing is validated or shown when no submit handler is attached.
			if (this.onSubmit != null)
			{
				if (string.IsNullOrEmpty(this.mInputedNowPassword))
				{
					Singleton<UIManager>.I.UIDialog.Show("現在のパスワードを入力してください", null, null);
				}
				else if (string.IsNullOrEmpty(this.mNewPassword))
				{
					Singleton<UIManager>.I.UIDialog.Show("新しいパスワードを入力してください", null, null);
				}
				else if (this.mNewPassword.Length < 8)
				{
					Singleton<UIManager>.I.UIDialog.Show("8文字以上12文字以下の\nパスワードを入力してください", null, null);
				}
				else if (string.IsNullOrEmpty(this.mInputedReEnterPassword))
				{
					Singleton<UIManager>.I.UIDialog.Show("確認用パスワードを\n入力してください", null, null);
				}
				else if (this.mNewPassword != this.mInputedReEnterPassword)
				{
					Singleton<UIManager>.I.UIDialog.Show("新しいパスワードが一致しません\n再度入力してください", null, null);
				}
				else
				{
					// onSubmit is not cleared, so pressing submit again with valid input calls it
					// again.
					this.onSubmit(this.mInputedNowPassword, this.mNewPassword, this.mInputedReEnterPassword);
				}
			}
		}

		public void OnEnterNowPassword(string password)
		{
			this.mInputedNowPassword = password;
		}

		public void OnEnterNewPassword(string password)
		{
			this.mNewPassword = password;
		}

		public void OnEnterReEnterPassword(string password)
		{
			this.mInputedReEnterPassword = password;
		}
	}
}
