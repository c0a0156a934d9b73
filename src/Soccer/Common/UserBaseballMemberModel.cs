/*
 * Holds one member card for a user: user card ID, card ID, person ID, rarity, card type, name,
 * position and model ID. Each value sits in a short-named serialized field with a read-write
 * property over it.
 */
using System;

namespace Soccer.Common
{
	public class UserBaseballMemberModel : BaseModel
	{
		public Param result;

		[Serializable]
		public new class Param : BaseParam
		{
			public int uci;		// ユーザーカードID
			public int ci;		// カードID
			public int pi;			// 人物ID
			public int r;			// レアリティ [1-5]
			public int ct;			// カードタイプ
			public string n;		// 人物名
			public int p;			// ポジション
			public int mi;

			public int UserCardId{ set{ this.uci = value; } get{ return this.uci; } }	// ユーザーカードID
			public int CardId{ set{ this.ci = value; } get{ return this.ci; } }				// カードID
			public int PersonId{ set{ this.pi = value; } get{ return this.pi; } }			// 人物ID
			/// <summary>
			/// The [1-5] range is not checked, so any int is stored as given.
			/// </summary>
			public int Rarity{ set{ this.r = value; } get{ return this.r; } }				// レアリティ [1-5]
			public int CardType{ set{ this.ct = value; } get{ return this.ct; } }			// カードタイプ
			public string Name{ set{ this.n = value; } get{ return this.n; } }			// 人物名
			public int Position{ set{ this.p = value; } get{ return this.p; } }			// ポジション
			public int ModelId{ set{ this.mi = value; } get{ return this.mi; } }			// モデルID
		}
	}
}
