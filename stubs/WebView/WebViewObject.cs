// unity-webview stand-in: WebViewObject, a native web view over the game's screen; there is none here, so it shows nothing and says so once.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static bool s_Told;

	/// <summary>cb would get the messages that the page sends to the game: no page runs here.</summary>
	public void Init(Action<string> cb = null)
	{
		if (s_Told) return;
		s_Told = true;
		Debug.Log("WebViewObject: there is no web view here; pages are not shown.");
	}

	public void LoadURL(string url)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void EvaluateJS(string js)
	{
	}

	public void SetCookie(string host, string name, string value)
	{
	}
}
