/*
 * Holds one item status for the user: a string item ID and the number held. Each sits in a short
 * serialized field behind a read-write property.
 */
using System;

namespace Soccer.Common
{
	public class UserBaseballStatusInfoModel : BaseModel
	{
		public Param result;

		[Serializable]
		public new class Param : BaseParam
		{
			public string i;			// アイテムID
			public int n;			// 所持数

			/// <summary>
			/// アイテムID
			/// </summary>
			public string Item{ set{ this.i = value; } get{ return this.i; } }

			/// <summary>
			/// 所持数
			/// </summary>
			public int Number{ set{ this.n = value; } get{ return this.n; } }
		}
	}
}
