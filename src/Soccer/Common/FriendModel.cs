/*
 * Friend record bundling a user's common info, personal settings, card and total card status,
 * along with display names for skills and an optional trophy. The id properties read through to
 * the nested records, and Apply only defers to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class FriendModel : BaseModel
	{
		public FriendModel.Param result;

		[Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// ユーザー基本情報
			/// </summary>
			public UserCommonModel.Param userCommon;

			/// <summary>
			/// 個人設定情報
			/// </summary>
			public PersonCustomModel.Param person;

			/// <summary>
			/// カード
			/// </summary>
			public CardModel.Param card;

			/// <summary>
			/// カードステータス
			/// </summary>
			public UserCardStatusModel.Param userCardStatusTotal;

			/// <summary>
			/// 表示用アクションスキル名
			/// </summary>
			[SerializeField]
			public string actionSkillName;

			/// <summary>
			/// 表示用リーダースキル名
			/// </summary>
			[SerializeField]
			public string leaderSkillName;

			/// <summary>
			/// 表示用スキル名一覧
			/// </summary>
			[SerializeField]
			public List<string> actionSkillNames;

            /// <summary>
            /// フレンド検索時required_seasonの場合にセットされる
            /// </summary>
            public TrophyModelAbstract.Param trophy;

			/// <summary>
			/// Public backing field read and written directly by the FollowStatus property.
			/// </summary>
			public UserFriendModel.FollowStatus _fs;
			public UserFriendModel.FollowStatus FollowStatus
			{
				get
				{
					return _fs;
				}
				set
				{
					_fs = value;
				}
			}

			/// <summary>
			/// Throws if userCommon is null; unlike UserCardId, there is no fallback value.
			/// </summary>
			public int UserId
			{
				get
				{
					return userCommon.Id;
				}
			}

			/// <summary>
			/// Falls back to 0 when userCardStatusTotal is null instead of throwing.
			/// </summary>
			public long UserCardId
			{
				get
				{
					return userCardStatusTotal != null ? userCardStatusTotal.Id : 0L;
				}
			}
		}

		public override void Apply()
		{
			base.Apply();
		}
	}
}
