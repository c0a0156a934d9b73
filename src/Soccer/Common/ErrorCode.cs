/*
 * Holds error-code constants; NONE is Network.Error.None.
 */
namespace Soccer.Common
{
	/// <summary>
	/// エラーコードの定数
	/// </summary>
	public static class ErrorCode
	{
		public const Network.Error NONE = Network.Error.None;
	}
}
