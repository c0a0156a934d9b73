using System;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 大きい入力ダイアログ: an input dialog with a message and a note, and a length limit.
	/// </summary>
	public class UI_LargeInputDialog : UI_InputDialog
	{
		[SerializeField]
		private Text mMessage;
		[SerializeField]
		private Text mNote;

		public void SetData(string caption, string message, string note, string defaultText, int limit, Action<string> okCallback)
		{
			SetData(caption, defaultText, okCallback);
			mMessage.text = message;
			mNote.text = note;
			mInputField.characterLimit = limit;
		}
	}
}
