/*
 * Offers account registration choices, and each button only invokes a delegate the owner has
 * assigned. OnCloseButton only raises onClose, while Close destroys the dialog without raising it.
 */
using UnityEngine;

using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_RegistAccountDialog : UI_DialogAbstract
	{
		public System.Action onClose;
		public System.Action onStartRegist;
		public System.Action onStartGoogleRegist;

		public GameObject mGoogleButton;

		public override void Open() {
		}

		public override void Close() {
			GameObject.Destroy(this.gameObject);
		}

		public void OnCloseButton() {
			Soccer.Common.Util.Action.CallOnce(ref onClose);
		}

		public void OnRegistButton() {
			Util.Action.Call(onStartRegist);
		}
		public void OnRegistGoogleButton() {
			Util.Action.Call(onStartGoogleRegist);
		}
	}
}
