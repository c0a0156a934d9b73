/*
 * Carries the error code and message of a response, exposes the code as Network.Error, classifies
 * it by ranges of that enum and picks the text to show.
 */
using System;

namespace Soccer.Common
{
	/// <summary>
	/// サーバー応答のエラー. code は Soccer.Network.Error の値
	/// </summary>
	[Serializable]
	public class Error
	{
		public int code;
		public string message;

		public Network.Error Code
		{
			// The raw int is what gets serialized; the property casts both ways, so codes without
			// a named enum member still round-trip.
			get { return (Network.Error)code; }
			set { code = (int)value; }
		}

		public bool IsCustomError()
		{
			// Both bounds are inclusive.
			return Network.Error.CustomMin <= Code && Code <= Network.Error.CustomMax;
		}

		public bool IsCustomWarning()
		{
			return Network.Error.CustomWarningMin <= Code && Code <= Network.Error.CustomWarningMax;
		}

		public bool IsCustomWarningNothingDo()
		{
			return Code == Network.Error.CustomWarningNothingDo;
		}

		public bool IsNotConnectedNetwork()
		{
			return Code == Network.Error.NotReachable;
		}

		/// <summary>
		/// サーバーのメッセージ. 無ければコードに応じた文言
		/// </summary>
		public string GetErrorMessage()
		{
			if (!string.IsNullOrEmpty(message))
			{
				return message;
			}
			switch (Code)
			{
			case Network.Error.TimeOut:
				return TextManager.I.Translate(Lang.ERROR_TIME_OUT);
			case Network.Error.NotReachable:
				return TextManager.I.Translate(Lang.ERROR_NOT_REACHABLE);
			// Any code other than timeout and not-reachable gets the generic unknown-error text.
			default:
				return TextManager.I.Translate(Lang.ERROR_UNKNOWN);
			}
		}
	}
}
