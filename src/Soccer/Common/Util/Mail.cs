/*
 * Checks the shape of an email address with a regular expression.
 */
using System.Text.RegularExpressions;

namespace Soccer.Common.Util
{
	/// <summary>
	/// メールアドレスの補助
	/// </summary>
	public class Mail
	{
		protected Mail()
		{
		}

		// 書式としてメールアドレスかどうか
		public static bool IsValidMailAddress(string address)
		{
			// Requires one "@", no whitespace, and a dot after it with text on both sides, so text
			// with no dot after the "@" fails.
			return !string.IsNullOrEmpty(address) && Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}
	}
}
