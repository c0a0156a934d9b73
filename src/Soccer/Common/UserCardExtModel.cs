using System;
using UnityEngine;

namespace Soccer.Common
{
	public class UserCardExtModel : BaseModel
	{
		public Param result;

		[Serializable]
		public new class Param : BaseParam
		{
			public bool isNew;	// 新規獲得フラグ
			public bool dup;		// 重複獲得フラグ
			public int lbItemId;		// 限界突破アイテム
			/// <summary>
			/// Set when the surplus went to the present box instead of the card list.
			/// </summary>
			public bool isPBox;		// プレゼントBOXに在庫の数が加算されたという判定

			/// <summary>
			/// 新規獲得フラグ
			/// </summary>
			public bool IsNewCard{ get{ return this.isNew; } }

			/// <summary>
			/// 重複獲得フラグ
			/// </summary>
			public bool IsDuplicated{ get{ return this.dup; } }

			/// <summary>
			/// 限界突破アイテムID
			/// </summary>
			public int LimitBreakItemId{ get{ return this.lbItemId; } }

			/// <summary>
			/// プレゼントBOXに在庫の数が加算されたという判定
			/// </summary>
			public bool IsPresentBox{ get{ return this.isPBox; } }
		}
	}
}
