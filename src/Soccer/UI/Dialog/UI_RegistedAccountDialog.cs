/*
 * Shows the registered account and forwards each button to an owner-assigned delegate. Init fills
 * in the account text and, for Google accounts, hides the secret-question button. OnCloseButton
 * only raises onClose, while Close only destroys the object.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_RegistedAccountDialog : UI_DialogAbstract
	{
		[SerializeField]
		UnityEngine.UI.Text mMailAddress;

		public System.Action onClose;
		public System.Action onChangePassword;
		public System.Action onChangeSecretQuestion;
		public System.Action onContinuedNewGame;

		public override void Open() {
		}

		public override void Close() {
			GameObject.Destroy(this.gameObject);
		}

		public void Init(AjaxAccountController.AccountType type, string acount) {
			mMailAddress.text = acount;
			if(type == AjaxAccountController.AccountType.GOOGLE) {
				gameObject.transform.GetTargetTransformEq("ButtonChangeSecretQuestion").gameObject.SetActive(false);
			}
		}

		public void OnCloseButton() {
			Soccer.Common.Util.Action.CallOnce(ref onClose);
		}

		public void OnChangePasswordButton() {
			Util.Action.Call(onChangePassword);
		}

		public void OnChangeSecretQuestionButton() {
			Util.Action.Call(onChangeSecretQuestion);
		}

		public void OnNewGameButton() {
			Util.Action.Call(onContinuedNewGame);
		}
	}
}
