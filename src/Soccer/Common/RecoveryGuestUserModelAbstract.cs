/*
 * Holds one guest user recovery record, linking a user ID, a user agent string and a fixed guest
 * ID under a relation ID, together with the recovery time. The fields have short names behind
 * pass-through properties, and GetColumnNameConverterDictionary maps the five long column keys to
 * them.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// ゲストユーザー引き継ぎマスタ(001_共通:RecoveryGuestUser)
	/// </summary>
	public abstract class RecoveryGuestUserModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// リレーションID
			/// </summary>
			public int i;
			public int Id
			{
				get
				{
					return i;
				}
				set
				{
					i = value;
				}
			}

			/// <summary>
			/// ユーザーID
			/// </summary>
			public int ui;
			public int UserId
			{
				get
				{
					return ui;
				}
				set
				{
					ui = value;
				}
			}

			/// <summary>
			/// ユーザーエージェント
			/// </summary>
			public string ua;
			public string UserAgent
			{
				get
				{
					return ua;
				}
				set
				{
					ua = value;
				}
			}

			/// <summary>
			/// 固定ゲストユーザーID
			/// </summary>
			public int fgi;
			public int FixedGuestId
			{
				get
				{
					return fgi;
				}
				set
				{
					fgi = value;
				}
			}

			/// <summary>
			/// 引き継ぎ日時
			/// </summary>
			public long ra;
			/// <summary>
			/// RecoveredAt is a long whose unit is not fixed here.
			/// </summary>
			public long RecoveredAt
			{
				get
				{
					return ra;
				}
				set
				{
					ra = value;
				}
			}

		}

		/// <summary>
		/// Builds a new dictionary on each call; the values must match the field names exactly.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("userId", "ui");
			keyvalue.Add("userAgent", "ua");
			keyvalue.Add("fixedGuestId", "fgi");
			keyvalue.Add("recoveredAt", "ra");
			return keyvalue;
		}
	}
}
