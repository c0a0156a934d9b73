/*
 * Builds a contact form for account recovery and hands the result to the platform mail client.
 * Open fills the secret-question dropdown from UserModel.SecretQuestionArray and the account-type
 * dropdown from ACCOUNT_TYPE_LIST, then shows the window. The OnChange and OnEnter handlers each
 * store one input in a field. OnSubmitButton checks those fields in a fixed order and, once every
 * required one is set, formats them into a mail body and opens a mailto URL. The secret-question
 * fields are sent only for the first account type, which is also the type that shows soccerObj.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_ContactMeDialog : UI_DialogAbstract
	{
		private UI_DialogWindow.DialogOption m_Option = UI_DialogWindow.DialogOption.CloseButton | UI_DialogWindow.DialogOption.Caption;

		[SerializeField]
		private string m_Caption = string.Empty;

		[SerializeField]
		private UI_DialogWindow mDialog;

		[SerializeField]
		private Dropdown mAccountTypeDropDown;

		[SerializeField]
		private Dropdown mQuestionDropDown;

		[SerializeField]
		private GameObject soccerObj;

		[SerializeField]
		private GameObject googleObj;

		/// <summary>
		/// Maps a dropdown option index to the key of the matching entry in
		/// UserModel.SecretQuestionArray, so that a selection can be turned back into its question
		/// text. It is rebuilt on each Open, following the dictionary's enumeration order.
		/// </summary>
		private Dictionary<int, int> m_DropDown_SecretPair;

		/// <summary>
		/// Order matters here: the dropdown index is used directly as an index into this list, and
		/// index 0 selects the branch that shows soccerObj and asks for the secret answer.
		/// </summary>
		private readonly List<string> ACCOUNT_TYPE_LIST = new List<string>
		{
			"\u30e1\u30fc\u30eb\u30a2\u30c9\u30ec\u30b9",
			"Google\u30a2\u30ab\u30a6\u30f3\u30c8"
		};

		private string mAccountType;

		/// <summary>
		/// Holds the question text, not its key, because the text is what gets written on the
		/// mail's question line.
		/// </summary>
		private string mSecretAnswerType;

		private string mMailAddress;

		private string mSecretQuestionAnswer;

		private string mUserName;

		private string mUserRank;

		public Action onClose;

		public UI_ContactMeDialog()
		{
		}

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
			List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
			// Index and key are paired as they are added. For example, if the dictionary yields
			// keys 3 then 7, option 0 maps to 3 and option 1 maps to 7.
			m_DropDown_SecretPair = new Dictionary<int, int>();
			var dict = UserModel.SecretQuestionArray;
			int optionIdx = 0;
			foreach (KeyValuePair<int,string> item in dict)
			{
				m_DropDown_SecretPair.Add(optionIdx, item.Key);
				list.Add(new Dropdown.OptionData(item.Value));
				optionIdx++;
			}
			mQuestionDropDown.options = list;
			list = new List<Dropdown.OptionData>();
			foreach (string current2 in ACCOUNT_TYPE_LIST)
			{
				list.Add(new Dropdown.OptionData(current2));
			}
			mAccountTypeDropDown.options = list;
			// Applying index 0 here sets mAccountType, mSecretAnswerType and the visible panel
			// even if the user never touches the dropdowns.
			OnChangeAccountType(0);
			OnChangeSecretType(0);
			mDialog.OpenWindow(m_Option, m_Caption);
		}

		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void OnCloseButton()
		{
			Util.Action.CallOnce(ref onClose);
			mDialog.CloseWindow();
		}

		public void OnSubmitButton()
		{
			// Checks run in this order, and only the first failing one shows its message. The
			// secret-answer check applies only while soccerObj is active in the hierarchy.
			if (string.IsNullOrEmpty(mMailAddress))
			{
				Singleton<UIManager>.I.UIDialog.Show(Lang.ACCOUNT_INQUIRY_EMAIL, delegate
				{
				});
			}
			else if (soccerObj.activeInHierarchy && string.IsNullOrEmpty(mSecretQuestionAnswer))
			{
				Singleton<UIManager>.I.UIDialog.Show(Lang.ACCOUNT_INQUIRY_SECRET_ANSWER, delegate
				{
				});
			}
			else if (string.IsNullOrEmpty(mUserName))
			{
				Singleton<UIManager>.I.UIDialog.Show("\u30af\u30e9\u30d6\u540d\u3092\u5165\u529b\u3057\u3066\u304f\u3060\u3055\u3044", delegate
				{
				}, null);
			}
			else if (string.IsNullOrEmpty(mUserRank))
			{
				Singleton<UIManager>.I.UIDialog.Show("\u30e9\u30f3\u30af\u3092\u5165\u529b\u3057\u3066\u304f\u3060\u3055\u3044", delegate
				{
				}, null);
			}
			else
			{
				SendEmail(mAccountType, mMailAddress, mUserName, mUserRank, mSecretAnswerType, mSecretQuestionAnswer);
			}
		}

		/// <summary>
		/// Picks the body format by account type: the first type includes question and answer
		/// lines, and any other type leaves them out. Both bodies end with the device's default
		/// user agent after a fixed separator text.
		/// </summary>
		private void SendEmail(string accountType, string mailAddress, string clubName, string userRank, string question = "", string questionAnswer = "")
		{
			string defaultUserAgent = NetworkNative.GetDefaultUserAgent();
			if (accountType == ACCOUNT_TYPE_LIST[0])
			{
				SendEmail("support@mail.example", "\u30d1\u30b9\u30ef\u30fc\u30c9\u7d1b\u5931\u6642\u306e\u304a\u554f\u5408\u305b", string.Format("account:{0}\nmail:{1}\nclub:{2}\nrank:{3}\nquestion:{4}\nanswer:{5}\n\n\n\n\u203b\u4ee5\u4e0b\u306f\u524a\u9664\u3057\u306a\u3044\u3067\u304f\u3060\u3055\u3044\n{6}", accountType, mailAddress, clubName, userRank, question, questionAnswer, defaultUserAgent));
			}
			else
			{
				SendEmail("support@mail.example", "\u30d1\u30b9\u30ef\u30fc\u30c9\u7d1b\u5931\u6642\u306e\u304a\u554f\u5408\u305b", string.Format("account:{0}\nmail:{1}\nclub:{2}\nrank:{3}\n\n\n\n\u203b\u4ee5\u4e0b\u306f\u524a\u9664\u3057\u306a\u3044\u3067\u304f\u3060\u3055\u3044\n{4}", accountType, mailAddress, clubName, userRank, defaultUserAgent));
			}
		}

		private void SendEmail(string address, string subject, string body)
		{
			// Subject and body are URL-escaped so that newlines and non-ASCII text survive inside
			// the mailto query string.
			subject = WWW.EscapeURL(subject);
			body = WWW.EscapeURL(body);
			Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", address, subject, body));
		}

		public void OnChangeAccountType(int type)
		{
			// type is the dropdown index. 0 shows soccerObj and any other value shows googleObj. A
			// value past the end of ACCOUNT_TYPE_LIST would throw on the list lookup.
			soccerObj.SetActive(type == 0);
			googleObj.SetActive(type != 0);
			mAccountType = ACCOUNT_TYPE_LIST[type];
		}

		public void OnChangeSecretType(int type)
		{
			// Converts the option index back to its dictionary key through m_DropDown_SecretPair,
			// then looks up the text. This relies on Open having built the map first.
			mSecretAnswerType = UserModel.SecretQuestionArray.GetValueOrNull(m_DropDown_SecretPair[type]);
		}

		public void OnEnterMailAddress(string address)
		{
			// The input handlers store raw text; nothing is validated until submit.
			mMailAddress = address;
		}

		public void OnEnterSecretQuestionAnswer(string answer)
		{
			mSecretQuestionAnswer = answer;
		}

		public void OnEnterUsername(string user_name)
		{
			mUserName = user_name;
		}

		public void OnEnterUserRank(string user_rank)
		{
			mUserRank = user_rank;
		}
	}
}
