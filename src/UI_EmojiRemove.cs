/*
 * Attaches to an InputField and, from Start on, runs a regular expression over every changed
 * value, removing each match and writing the result back into the field's text.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class UI_EmojiRemove : MonoBehaviour
{
	private const string PETTERN = "";
	private InputField mInput;
	private Regex mRegex;
	private void Start()
	{
		this.mRegex = new Regex(PETTERN);
		this.mInput = base.GetComponent<InputField>();
		this.mInput.onValueChange.AddListener(delegate(string str)
		{
			this.mInput.text = this.mRegex.Replace(str, string.Empty);
		});
	}
}
