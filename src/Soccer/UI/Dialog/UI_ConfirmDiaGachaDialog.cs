/*
 * Shows a confirmation with a message, a formatted count of held diamonds and a count to be spent,
 * and hands OK, cancel and back presses to callbacks set by the caller. Open does nothing, and
 * Close destroys the dialog's object.
 */
namespace Soccer.UI.Dialog {

	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using Soccer.Common;
	using Util = Soccer.Common.Util;

	public class UI_ConfirmDiaGachaDialog : UI_DialogAbstract {

		[SerializeField]
		protected Text mCaption;

		[SerializeField]
		protected Text mDiaNumPossesion;

		[SerializeField]
		protected Text mDiaNumUse;

		[SerializeField]
		protected Text mOKButtonText;

		public Action okCallback = null;
		public Action cancelCallback = null;

		public override void Open() {}
		public override void Close() {
			// Closing removes the whole game object, so a closed dialog cannot be opened again.
			UnityEngine.Object.Destroy(gameObject);
		}

		public void ChangeTitle(string title)
		{
			gameObject.GetComponent<UI_DialogWindowController>().CaptionText = title;

			// The title is set on the window controller and also on the caption text found under
			// this child path.
			var window_transform = gameObject.transform.FindChild("UI_NoBgDialogWindow(Clone)/Window/Caption");
			window_transform.GetComponentInChildren<Text>().text = title;
		}

		public void ChangeOKButtonText(string title)
		{
			mOKButtonText.text = title;
		}

		public void Init(string message, int pos_num, int use_num)
		{
			mCaption.text = message;
			// The held count is clamped to 0..999999 before formatting, so -5 shows as 0 and
			// 1234567 as 999999; the spend count is not clamped.
			mDiaNumPossesion.text = TextManager.I.Translate(Lang.COMMON_POSSESSION_FORMAT, Mathf.Clamp(pos_num,0, 999999) );
			mDiaNumUse.text = use_num.ToString();
		}

		public void setPossesion(int pos_num)
		{
			mDiaNumPossesion.text = TextManager.I.Translate(Lang.COMMON_POSSESSION_FORMAT, Mathf.Clamp(pos_num,0,999999));
		}


		/// <summary>
		/// OK.
		/// </summary>
		public void OnButtonOK() {
			Util.Action.Call(okCallback);
		}

		/// <summary>
		/// Cancel.
		/// </summary>
		public void OnButtonCancel() {
			Util.Action.Call(cancelCallback);
		}

		/// <summary>
		/// The back button acts exactly like cancel.
		/// </summary>
		public override void OnBackButton() {
			OnButtonCancel();
		}
	}
}
