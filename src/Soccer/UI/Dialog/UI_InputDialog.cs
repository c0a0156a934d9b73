using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 一行入力ダイアログ. Shows a caption and a field holding the given text; OK hands the typed
	/// text to the callback, which closes the dialog when it is done with it.
	/// </summary>
	public class UI_InputDialog : UI_DialogAbstract
	{
		[SerializeField]
		protected Text mCaption;
		[SerializeField]
		protected InputField mInputField;

		protected Action<string> mOkCallback;

		public void SetData(string caption, string defaultText, Action<string> okCallback)
		{
			mCaption.text = caption;
			mInputField.text = defaultText ?? string.Empty;
			mOkCallback = okCallback;
		}

		public override void Open()
		{
			gameObject.SetActive(true);
		}

		public override void Close()
		{
			Destroy(gameObject);
		}

		public void OnButtonOK()
		{
			Soccer.Common.Util.Action.Call(mOkCallback, mInputField.text);
		}
	}
}
