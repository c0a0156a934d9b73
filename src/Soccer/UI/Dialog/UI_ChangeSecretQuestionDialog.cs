/*
 * Lets the player pick a secret question from a dropdown and enter an answer, then passes the
 * chosen question id and the answer to onSubmit. Init fills the dropdown from
 * UserModel.SecretQuestionArray and records which question id sits at each option index.
 * OnSubmitButton uses that record to map the dropdown's selected index back to an id. An empty
 * answer shows a message instead of submitting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_ChangeSecretQuestionDialog : UI_DialogAbstract
	{
		[SerializeField]
		private Dropdown m_QuestionDropdown;

		[SerializeField]
		private InputField mSecretQuestionAnswer;

		private string mInputedSecretQuestAnswer;

		/// <summary>
		/// Maps a dropdown option index to a question id, in the order the dictionary's keys were
		/// enumerated.
		/// </summary>
		private Dictionary<int, int> m_DropDown_SecretPair;

		public Action onClose;

		public Action<int, string> onSubmit;

		public override void Open()
		{
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Init()
		{
			List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
			this.m_DropDown_SecretPair = new Dictionary<int, int>();
			int optionIdx = 0;
			foreach (int questionId in UserModel.SecretQuestionArray.Keys)
			{
				// If the keys enumerate as 3 then 7, option 0 maps to 3 and option 1 maps to 7.
				this.m_DropDown_SecretPair.Add(optionIdx, questionId);
				list.Add(new Dropdown.OptionData(DictionaryExtensions.GetValueOrNull<int, string>(UserModel.SecretQuestionArray, questionId)));
				optionIdx++;
			}
			this.m_QuestionDropdown.options = list;
		}

		public void OnCloseButton()
		{
			Soccer.Common.Util.Action.CallOnce(ref this.onClose);
		}

		public void OnSubmitButton()
		{
			if (string.IsNullOrEmpty(this.mInputedSecretQuestAnswer))
			{
				Singleton<UIManager>.I.UIDialog.Show("秘密の質問の答えを\n入力してください", null, null);
			}
			else
			{
				// value is the selected option index, turned back into the question id recorded in
				// Init, so Init must run first.
				int secretQuestionId = DictionaryExtensions.GetValueOrNull<int, int>(this.m_DropDown_SecretPair, this.m_QuestionDropdown.value);
				Soccer.Common.Util.Action.CallOnce<int, string>(ref this.onSubmit, secretQuestionId, this.mInputedSecretQuestAnswer);
			}
		}

		public void OnEnterAnswer(string answer)
		{
			this.mInputedSecretQuestAnswer = answer;
		}
	}
}
