/*
 * Offers the ways of taking over an existing account: login by mail address, login by device
 * account, or contact. Each button creates the matching dialog through UIManager. It gives that
 * dialog a close handler that closes the dialog itself, then opens it.
 */
namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	using System;
	using UnityEngine;
	using Soccer.Common;
	using UnityEngine.UI;

	/// <summary>
	/// 引き継ぎする場合のダイアログ
	/// </summary>
	public class UI_OtherLoginDialog : UI_DialogAbstract
	{
		public Action onClose;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			Destroy(this.gameObject);
		}

		#region Private methods
		private void ShowLoginDialog(bool is_google_account)
		{
			if (is_google_account)
			{
				// The device-account dialog is only created once Native.CheckAndRequestPermission
				// invokes its callback.
				Native.CheckAndRequestPermission(() =>
					{
						var dialog = UIManager.I.CreateDialog<UI_LoginGoogleAccountDialog>(Soccer.Common.ResourceInfo.UI.TitleDialog.CreateLoginGoogleAccountDialog(), true);
						// The created dialog's close button closes only that dialog. This dialog
						// stays open underneath.
						dialog.onClose = () => dialog.Close();
						dialog.Open();
					}
				);
			}
			else
			{
				var dialog = UIManager.I.CreateDialog<UI_LoginAccountDialog>(Soccer.Common.ResourceInfo.UI.TitleDialog.CreateLoginAccountDialog(), true);
				dialog.onClose = () => dialog.Close();
				dialog.Open();
			}
		}
		#endregion

		#region Button methods
		public void OnCloseButton()
		{
			Common.Util.Action.CallOnce(ref this.onClose);
		}

		public void OnLoginForMailAddressButton()
		{
			ShowLoginDialog(false);
		}

		public void OnLoginForGoogleButton()
		{
			ShowLoginDialog(true);
		}

		public void OnContactMeButton()
		{
			var dialog = UIManager.I.CreateDialog<UI_ContactMeDialog>(Soccer.Common.ResourceInfo.UI.TitleDialog.CreateContactMeDialog(), true);
			dialog.onClose = () => dialog.Close();
			dialog.Open();
		}
		#endregion
	}
}
