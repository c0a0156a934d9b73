/*
 * Table of per-player status rows, either loaded from json/player_status_table or built from two
 * decks. The deck constructor adds one PlStatus per card id of the user's deck, then, when a
 * target deck is given, one per card of that deck, so the user's rows always come first. Each row
 * wraps the card status looked up by its id in the matching status dictionary, and GetPlStatusTbl
 * reads rows by position in that combined order.
 */
using System;
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class PlStatusTblClass : BaseModel
	{
		[SerializeField]
		public List<PlStatus> player_status_table;

		/// <summary>
		/// Set from userDeck.HasHelper() in the deck constructor; stays false with the
		/// parameterless constructor.
		/// </summary>
		public bool hasHelper = false;

		// コンストラクタ
		public PlStatusTblClass()
		{
		}

		/// <summary>
		/// パフォーマンス値から算出した値のデータ（ゲーム中で使用する可能性あり）
		/// </summary>
		/// <param name="userDeck"></param>
		/// <param name="userCardStatuses"></param>
		/// <param name="targetUserDeck"></param>
		/// <param name="targetUserCardStatuses"></param>
		public PlStatusTblClass(UserDeckMatchModel.Param userDeck, Dictionary<long, UserCardStatusModel.Param> userCardStatuses, UserDeckMatchModel.Param targetUserDeck, Dictionary<long, UserCardStatusModel.Param> targetUserCardStatuses)
		{
			player_status_table = new List<PlStatus>();
			var userCardIds = userDeck.UserCardIds;
			hasHelper = userDeck.HasHelper();
			// Rows follow the order of UserCardIds, so GetPlStatusTbl(0) is the first card of the
			// user's deck.
			foreach (long usercardId in userCardIds)
			{
				player_status_table.Add(CreatePlStatus(usercardId, userCardStatuses));
			}

			// A null target deck leaves only the user's rows, and targetUserCardStatuses is then
			// not read.
			if (targetUserDeck != null)
			{
				var targetUserCardIds = targetUserDeck.UserCardIds;
				foreach (long targetUserCardId in targetUserCardIds)
				{
					player_status_table.Add(CreatePlStatus(targetUserCardId, targetUserCardStatuses));
				}
			}
		}

		PlStatus CreatePlStatus(long userCardId, Dictionary<long, UserCardStatusModel.Param> userCardStatuses)
		{
			var userCardStatus = userCardStatuses.GetValueOrNull(userCardId);
			return new PlStatus(userCardStatus);
		}

		PlStatus CreatePlStatusEnemy(int cardId, Dictionary<long, UserCardStatusModel.Param> userCardStatuses)
		{
			var userCardStatus = userCardStatuses.GetValueOrNull(cardId);
			return new PlStatus(userCardStatus);
		}

		public override string GetResourcePath(int id = 0)
		{
			return "json/player_status_table";
		}
		/// <summary>
		/// Zero-based index into the combined list; throws when no is out of range.
		/// </summary>
		public PlStatus GetPlStatusTbl(int no)
		{
			return player_status_table[no];
		}
	}
}
