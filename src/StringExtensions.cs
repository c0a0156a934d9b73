/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtensions
{
	// サーバー・テキストのHTMLの改行(&lt;br /&gt;)を改行にする
	public static string ReplaceHTML(this string text)
	{
		// Each of the three spellings becomes a newline; for example, "a<br/>b" gives "a\nb".
		return text.Replace("<br />", "\n").Replace("<br/>", "\n").Replace("<br>", "\n");
	}

	// サーバーでエスケープされた文字(&amp;amp; など)を戻す
	public static string DecodeHtmlSpecialChars(this string text)
	{
		// Turns entities back into characters; for example, "&amp;" becomes "&".
		return System.Net.WebUtility.HtmlDecode(text);
	}
}
