// Stand-in for UnityEngine.UI.InputField and Dropdown: the text, the choice and their events are real; there is no keyboard or drop-down list shown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = "";
		[SerializeField] int m_CharacterLimit;
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[NonSerialized] bool m_Focused;

		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		[Obsolete("onValueChange has been renamed to onValueChanged")]
		public OnChangeEvent onValueChange { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public bool isFocused { get { return m_Focused; } }

		// cut to characterLimit (0: no limit); onValueChanged is raised when the text changes
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (m_Text == v) return;
				m_Text = v;
				m_OnValueChanged.Invoke(m_Text);
			}
		}
		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = Math.Max(0, value); text = m_Text; }
		}

		/// <summary>
		/// Unity marks the field for focus and sets isFocused at a later update. This stub sets it
		/// at once.
		/// </summary>
		public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }
			public string text;
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] Text m_CaptionText;
		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
		public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }

		// kept within the options; the caption shows the choice, and onValueChanged is raised when it changes
		public int value
		{
			get { return m_Value; }
			set
			{
				int v = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
				if (m_Value == v) return;
				m_Value = v;
				RefreshShownValue();
				onValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			if (m_CaptionText != null) m_CaptionText.text = m_Value < m_Options.Count && m_Options[m_Value] != null ? m_Options[m_Value].text : "";
		}
	}
}
