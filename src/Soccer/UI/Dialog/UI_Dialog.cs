/*
 * Shows one shared message dialog in one of two layouts: a Close button alone, or Yes and No
 * buttons. Every Show and ShowYesNo overload ends in the private Open, which resets the view, sets
 * the message, picks the buttons and stores up to three callbacks. The error overloads first build
 * translated text from the error. Each button handler hides the dialog through Reset, clears the
 * other two callbacks and runs its own. ShowBackground sets a flag that affects only the next
 * Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI;

namespace Soccer.UI.Dialog
{
	public class UI_Dialog : UI_DialogAbstract
	{
		/// <summary>
		/// Open compares types with equality, so only single values select a layout, and None shows
		/// nothing.
		/// </summary>
		[Flags]
		public enum DialogType
		{
			None	= 0,
			YesNo	= 1 << 0,
			Close	= 1 << 1,
		}

		/// <summary>
		/// Remembered so Close can choose between the No handler and the Close handler.
		/// </summary>
		private UI_Dialog.DialogType m_Type;
		[SerializeField]
		private Text Message;
		[SerializeField]
		private Button YesButton;
		[SerializeField]
		private Button NoButton;
		[SerializeField]
		private Button CloseButton;

		private Action YesCallback;
		private Action NoCallback;
		private Action CloseCallback;

		private List<Transform> mListBackground;
		private bool mIsShowBackground = true;

		public override void Open()
		{
		}

		protected override void Awake()
		{
			base.Awake();
			// Reset ends by deactivating the object, so the dialog stays hidden until a Show call.
			Reset();
		}

		public override void Close()
		{
			// For a Yes/No dialog, closing from outside counts as answering No and runs the No
			// callback.
			if(m_Type == UI_Dialog.DialogType.YesNo)
			{
				OnNoButton();
				return;
			}
			OnCloseButton();
		}

		private void Reset()
		{
			Message.text = string.Empty;
			YesButton.gameObject.SetActive(false);
			NoButton.gameObject.SetActive(false);
			CloseButton.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Background objects are looked up once, on first use, by searching the owner's transforms
		/// for the name "Backgroud". Later calls reuse the cached list even if the hierarchy has
		/// changed since.
		/// </summary>
		private void ShowBackgound(GameObject ownerGo, bool show = true)
		{
			if(mListBackground == null)
			{
				mListBackground = new List<Transform>();
				TransformExtender.GetTargetTransformsEq(ownerGo.transform, ref mListBackground, "Backgroud", false, false);
			}
			List<Transform> list = this.mListBackground;
			int j = 0;
			int count = list.Count;
			while (j < count)
			{
				list[j].gameObject.SetActive(show);
				j++;
			}
		}

		private void Open(UI_Dialog.DialogType dialogType, string message, Action yesCallback = null, Action noCallback = null, Action closeCallback = null, Action openCallback = null)
		{
			if(dialogType == UI_Dialog.DialogType.None)
			{
				return;
			}
			this.Reset();
			base.gameObject.SetActive(true);
			this.m_Type = dialogType;
			this.Message.text = message.ReplaceHTML();
			if(dialogType == UI_Dialog.DialogType.YesNo)
			{
				this.YesButton.gameObject.SetActive(true);
				this.NoButton.gameObject.SetActive(true);
				this.CloseButton.gameObject.SetActive(false);
			}
			if(dialogType == UI_Dialog.DialogType.Close)
			{
				this.YesButton.gameObject.SetActive(false);
				this.NoButton.gameObject.SetActive(false);
				this.CloseButton.gameObject.SetActive(true);
			}
			// Callbacks are overwritten on every Open. Opening a new message while one is shown
			// drops the earlier callbacks unless ShowYesNo(error) has already chained them in.
			this.YesCallback = yesCallback;
			this.NoCallback = noCallback;
			this.CloseCallback = closeCallback;

			// openCallback runs synchronously after the layout is set and before background
			// visibility is applied.
			if(openCallback != null)
			{
				openCallback();
			}

			ShowBackgound(base.gameObject, mIsShowBackground);
			// Restoring true means a ShowBackground(false) call applies to one Open only.
			mIsShowBackground = true;
		}

		public void Show(string text, Action closeCallback = null, Action openCallback = null)
		{
			this.Open(UI_Dialog.DialogType.Close, text, null, null, closeCallback, openCallback);
		}

		public void Show(Lang langCode, Action closeCallback = null)
		{
			this.Show(TextManager.I.Translate(langCode), closeCallback, null);
		}

		public void Show(Soccer.Common.Error error, Action closeCallback = null)
		{
			if (error.IsCustomWarning())
			{
				// Custom warnings use a format with only the message. Other errors also pass the
				// numeric code, so an error with Code 12 fills both its message and 12 into the
				// format.
				string text = TextManager.I.Translate(Lang.COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT, new object[]{error.GetErrorMessage()});
				this.Show(text, closeCallback, null);
				return;
			}
			string message = TextManager.I.Translate(Lang.COMMON_ERROR_MESSAGE_FORMAT, new object[]{error.GetErrorMessage(), (int)error.Code});
			this.Show(message, closeCallback, null);
		}

		public void ShowYesNo(Soccer.Common.Error error, Action yesCallback, Action noCallback = null)
		{
			// If callbacks are still stored from a shown dialog, they are appended after the new
			// ones. A retry prompt that replaces an open Yes/No dialog therefore still runs the
			// earlier handlers, after its own.
			if(YesCallback != null)
			{
				yesCallback += YesCallback;
			}
			if(NoCallback != null)
			{
				if(noCallback != null)
				{
					noCallback += NoCallback;
				}
				else
				{
					noCallback = NoCallback;
				}
			}
			if (error.IsCustomWarning())
			{
				string text = TextManager.I.Translate(Lang.COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT_WITH_RETRY, new object[]{error.GetErrorMessage()});
				this.ShowYesNo(text, yesCallback, noCallback);
				return;
			}
			string message = TextManager.I.Translate(Lang.COMMON_ERROR_MESSAGE_FORMAT_WITH_RETRY, new object[]{error.GetErrorMessage(), (int)error.Code});
			this.ShowYesNo(message, yesCallback, noCallback);
		}

		public void ShowYesNo(Soccer.Network.Error networkError, Action yesCallback, Action noCallback = null)
		{
			Soccer.Common.Error error = new Soccer.Common.Error();
			// The network error's enum value becomes the common error's numeric code.
			error.code = (int)networkError;

			ShowYesNo(error, yesCallback, noCallback);
		}

		public void ShowYesNo(string text, Action yesCallback, Action noCallback = null)
		{
			this.Open(UI_Dialog.DialogType.YesNo, text, yesCallback, noCallback, null, null);
		}

		public void OnYesButton()
		{				
			// Reset hides the dialog before the callback runs, so the callback may open a new
			// dialog.
			CloseInternal(()=>{ 
				NoCallback = null; 
				CloseCallback = null; 
				// The callback is copied to a local and its field is cleared before it is invoked.
				// If the callback opens a new dialog, the callbacks that new dialog stores are not
				// wiped afterwards.
				Action yesCallback = YesCallback;
				YesCallback = null;
				Soccer.Common.Util.Action.CallOnce(ref yesCallback); 
			});
		}

		public void OnNoButton()
		{				
			CloseInternal(()=>{ 
				YesCallback = null; 
				CloseCallback = null; 
				Action noCallback = NoCallback;
				NoCallback = null;
				Soccer.Common.Util.Action.CallOnce(ref noCallback); 
			});
		}

		public void OnCloseButton()
		{				
			CloseInternal(()=>{ 
				YesCallback = null; 
				NoCallback = null; 
				Action closeCallback = CloseCallback;
				CloseCallback = null;
				Soccer.Common.Util.Action.CallOnce(ref closeCallback);
			});
		}

		private void CloseInternal(Action callback)
		{
			Reset();
			Soccer.Common.Util.Action.Call (callback);
		}

		public void ShowBackground(bool show = true)
		{
			// 次の1回だけ有効な背景表示フラグ
			this.mIsShowBackground = show;
		}
	}

}
