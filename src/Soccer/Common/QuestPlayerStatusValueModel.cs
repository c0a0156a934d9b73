/*
 * Holds one card's base status amount keyed by user card id; Id and UserCardId both return the
 * same uci field.
 */
using System;

namespace Soccer.Common
{
	/// <summary>
	/// プレイヤーステータス量情報取得
	/// result
	/// </summary>
	public class QuestPlayerStatusValueModel : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public long uci; // ユーザーカードID
			public int v;	 // ベースステータス量

			public long Id { get { return uci; } }
			public long UserCardId { get { return uci; } }	
			public int Value { get { return v; } }
		}

		public Param result;

		/// <summary>
		/// Adds nothing to BaseModel.Apply.
		/// </summary>
		public override void Apply()
		{
			base.Apply();
		}
	}
}
