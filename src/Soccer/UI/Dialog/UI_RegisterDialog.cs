using System;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ユーザー名登録. The name entry of registration: the same checks (2 to 8 characters, terms
	/// checked), then the server validates and saves the name, and SuccessCallback is called.
	/// </summary>
	public class UI_RegisterDialog : UI_InputGMNameDialog
	{
		public Action SuccessCallback;

		protected override void Awake()
		{
			base.Awake();
			okCallback = OnOK;
		}

		private void OnOK(string input_name, bool is_check)
		{
			if (input_name.Length <= 0) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_ZERO), null, null);
			} else if (input_name.Length < 2) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_LOW), null, null);
			} else if (input_name.Length > 8) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_LENGTH_OVER), null, null);
			} else if (!is_check) {
				UIManager.I.UIDialog.Show(TextManager.I.Translate(Lang.REGIST_NAME_NEED_CHECK_KIYAKU), null, null);
			} else {
				AjaxUserController.UsernameValidate.Action(input_name, ret =>
				{
					AjaxUserController.UpdateUserName.Action(ret.userName, res =>
					{
						Close();
						Soccer.Common.Util.Action.Call(SuccessCallback);
					});
				});
			}
		}
	}
}
