/*
 * Fills a popup from a PopupModel.Param and sends every button press through Select. Select
 * empties the three button callbacks, closes the dialog, and then either calls the chosen callback
 * or hands it to a follow-up dialog that shows AfterMessage.
 */
using System;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// サーバーからのお知らせポップアップ. ViewType OK shows one button, YesNo two. After the choice the
	/// dialog closes, shows AfterMessage if there is one, then calls the button's callback.
	/// </summary>
	public class UI_PopupDialog : UI_DialogAbstract
	{
		[SerializeField]
		private Text mTitle;
		[SerializeField]
		private Text mMessage;
		[SerializeField]
		private RawImage mImage;
		[SerializeField]
		private GameObject mOkButton;
		[SerializeField]
		private GameObject mYesButton;
		[SerializeField]
		private GameObject mNoButton;

		private PopupModel.Param mPopup;
		private Action mYesCallback;
		private Action mNoCallback;
		private Action mOkCallback;
		private Action mCloseCallback;

		public void Show(PopupModel.Param popup, Action yesCallback, Action noCallback, Action okCallback, Action closeCallback)
		{
			mPopup = popup;
			mYesCallback = yesCallback;
			mNoCallback = noCallback;
			mOkCallback = okCallback;
			mCloseCallback = closeCallback;

			mTitle.text = popup.Title;
			// Line-break tags from the server text become newlines here.
			mMessage.text = popup.Message.ReplaceHTML();
			bool isYesNo = popup.ViewType == PopupModel.ViewType.YesNo;
			mOkButton.SetActive(!isYesNo);
			mYesButton.SetActive(isYesNo);
			mNoButton.SetActive(isYesNo);
			if (mImage != null)
			{
				// The image stays hidden until a texture has arrived, so the popup never shows an
				// empty frame.
				mImage.enabled = false;
				if (!string.IsNullOrEmpty(popup.ImageURL))
				{
					TextureManager.I.GetTexture(popup.ImageURL, (Texture2D tex) =>
					{
						// Unity's null check is true once the dialog has been destroyed, so a
						// texture that arrives after closing is dropped. A null texture leaves the
						// image hidden.
						if (this != null && tex != null)
						{
							mImage.texture = tex;
							mImage.enabled = true;
						}
					});
				}
			}
			Open();
		}

		public override void Open()
		{
			gameObject.SetActive(true);
		}

		public override void Close()
		{
			Soccer.Common.Util.Action.CallOnce(ref mCloseCallback);
			Destroy(gameObject);
		}

		public override void OnBackButton()
		{
			// Back acts as No on a yes/no popup and as OK otherwise, which includes a popup that
			// was never filled.
			if (mPopup != null && mPopup.ViewType == PopupModel.ViewType.YesNo)
			{
				OnButtonNo();
			}
			else
			{
				OnButtonOK();
			}
		}

		public void OnButtonYes() { Select(mYesCallback); }

		public void OnButtonNo() { Select(mNoCallback); }

		public void OnButtonOK() { Select(mOkCallback); }

		private void Select(Action callback)
		{
			// The callbacks are emptied before Close, so the one already chosen is the only one
			// that can run.
			mYesCallback = mNoCallback = mOkCallback = null;
			Close();
			if (mPopup != null && !string.IsNullOrEmpty(mPopup.AfterMessage))
			{
				// The callback is handed to the follow-up dialog, so it runs from there and not
				// right away.
				Singleton<UIManager>.I.UIDialog.Show(mPopup.AfterMessage, callback, null);
			}
			else
			{
				Soccer.Common.Util.Action.Call(callback);
			}
		}
	}
}
