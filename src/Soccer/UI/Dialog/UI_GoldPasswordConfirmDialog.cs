/*
 * Asks for the gold password, confirms it with the server, then destroys itself. Open(success,
 * failure) must run first, because both close paths call a stored callback: a confirmed password
 * calls the success callback, and any other close calls the failure callback. m_RequestLock blocks
 * a second request while one is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_GoldPasswordConfirmDialog : UI_DialogAbstract
	{
		[SerializeField]
		private InputField m_Password;

		private bool m_RequestLock;
		private System.Action m_OnSuccess;
		private System.Action m_OnFailed;

		public InputField password
		{
			get{ return m_Password; }
		}

		public override void Open()
		{
		}

		public void Open(System.Action succesCallback, System.Action faildCallback)
		{
			this.m_OnSuccess = succesCallback;
			this.m_OnFailed = faildCallback;
		}

		public override void Close()
		{
			// Any close not caused by a successful confirmation reports failure before destroying
			// the dialog.
			this.m_OnFailed();
			Close(false);
		}

		private void Close(bool isNext)
		{
			if (isNext)
			{
				this.m_OnSuccess();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void OnChangeButton()
		{
			string empty = string.Empty;
			// An empty field shows a prompt to enter the password and sends nothing.
			if (string.IsNullOrEmpty(m_Password.text))
			{
				empty = "パスワードを入力してください";
			}
			if (!string.IsNullOrEmpty(empty))
			{
				UIManager.I.UIDialog.Show(empty, delegate
				{
				}, null);
				return;
			}
			if (this.m_RequestLock)
			{
				return;
			}
			this.m_RequestLock = true;
			string newGoldPassword = this.m_Password.text;
			AjaxUserController.ConfirmGoldPassword.Action(newGoldPassword, delegate(AjaxUserController.ConfirmGoldPassword.Model.Param model)
			{
				this.m_Password.text = string.Empty;
				// Close(true) runs only the success callback, never the failure one.
				this.Close(true);
			}, delegate(global::Soccer.Common.Error error)
			{
				UIManager.I.UIDialog.Show(error, delegate
				{
				});
			}, delegate(AjaxUserController.ConfirmGoldPassword.Model model)
			{
				// The lock is released in the final callback, after success or error.
				this.m_RequestLock = false;
			});
		}
	}

}
