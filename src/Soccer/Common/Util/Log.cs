/*
 * Wraps text in Unity rich-text color tags, e.g. "hi" with "red" gives "<color=red>hi</color>".
 */
namespace Soccer.Common.Util
{
	/// <summary>
	/// ログ出力の補助
	/// </summary>
	public class Log
	{
		protected Log()
		{
		}

		// リッチテキストの色指定を付ける
		public static string AddColorToLog(string log, string color)
		{
			return "<color=" + color + ">" + log + "</color>";
		}
	}
}
