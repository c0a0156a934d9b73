/*
 * Holds one deck's tactics, role assignments and ordered player list, and converts that list into
 * position records for saving. A DeckData is built in one of two ways: by copying another
 * DeckData, or from a server deck model plus lookup maps of user cards, cards, persons and status
 * totals. The two position-list methods turn players back into AjaxDeckController.PlayerPosition
 * entries, making indices one-based and scaling positions by 100 into integers. ExtUserCardId is a
 * value type pairing a user id with a user card id, used for the leader and set-piece roles.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using System;

namespace Soccer.UIScene
{
    /// <summary>
    /// Marked serializable so serializers, such as Unity's, can include its public fields.
    /// </summary>
    [Serializable]
    public class DeckData
    {
        public long userDeckId;
        public int userId;
        public int deckNo;

        public int formationId;
        public int offenseDeffense;
        public int offenseLR;
        public int offenseStyle;
        public int defenseStyle;
        public int defenseLine;

        public int supervisionOrder1;
        public int supervisionOrder2;
        public int supervisionOrder3;

        /// <summary>
        /// The four role fields keep both a user id and a user card id; the server-model
        /// constructor fills userId from the deck owner for all four.
        /// </summary>
        public ExtUserCardId leaderUserCardId;
        public ExtUserCardId cornerKickUserCardId;
        public ExtUserCardId freeKickUserCardId;
        public ExtUserCardId penaltyKickUserCardId;

        /// <summary>
        /// Entries follow the order of the deck's UserCardIds slots, with a friend helper appended
        /// last when one is added.
        /// </summary>
        public List<DeckPlayerData> playerDataList;



        public DeckData() { }

        /// <summary>
        /// Value fields and the ExtUserCardId structs are copied by value, and the player list is
        /// rebuilt with a new DeckPlayerData per entry, so adding or removing entries in the copy
        /// leaves the source list unchanged. A null dd.playerDataList throws NullReferenceException
        /// at the Count read.
        /// </summary>
        public DeckData(DeckData dd)
        {
            userDeckId = dd.userDeckId;
            userId = dd.userId;
            deckNo = dd.deckNo;

            formationId = dd.formationId;
            offenseDeffense = dd.offenseDeffense;
            offenseLR = dd.offenseLR;
            offenseStyle = dd.offenseStyle;
            defenseStyle    = dd.defenseStyle;
            defenseLine = dd.defenseLine;

            supervisionOrder1 = dd.supervisionOrder1;
            supervisionOrder2 = dd.supervisionOrder2;
            supervisionOrder3 = dd.supervisionOrder3;

            leaderUserCardId = dd.leaderUserCardId;
            cornerKickUserCardId = dd.cornerKickUserCardId;
            freeKickUserCardId = dd.freeKickUserCardId;
            penaltyKickUserCardId = dd.penaltyKickUserCardId;

            // The new list is sized to the source count up front, since the loop adds exactly that
            // many entries.
            playerDataList = new List<DeckPlayerData>(dd.playerDataList.Count);
            for (int i = 0; i < dd.playerDataList.Count; i++)
            {
                playerDataList.Add(new DeckPlayerData(dd.playerDataList[i]));
            }
        }

        /// <summary>
        /// Each map is read with the dictionary indexer, so a user card, card, person or status id
        /// missing from its map throws KeyNotFoundException and no DeckData is produced.
        /// uniformPath defaults to empty and is passed unchanged to every DeckPlayerData built
        /// here.
        /// </summary>
        public DeckData(UserDeckModel.Param userDeck,
                        Dictionary<long, UserCardModel.Param> userCardMap,
                        Dictionary<int, CardModel.Param> cardMap,
                        Dictionary<int, PersonCustomModel.Param> personMap,
                        Dictionary<long, UserCardStatusModel.Param> userCardStatusTotalMap,
                        FriendModel.Param friend,
                        bool isTraining,
                        string uniformPath="")
        {
            userDeckId = userDeck.Id;
            userId = userDeck.UserId;
            deckNo = userDeck.DeckNo;

            formationId = userDeck.FormationId;
            offenseDeffense = userDeck.OffenseDefense;
            offenseLR = userDeck.OffenseLR;
            offenseStyle = userDeck.OffenseStyle;
            defenseStyle = userDeck.DefenseStyle;
            defenseLine = userDeck.DefenseLine;

            supervisionOrder1 = userDeck.SupervisionOrder1;
            supervisionOrder2 = userDeck.SupervisionOrder2;
            supervisionOrder3 = userDeck.SupervisionOrder3;

            leaderUserCardId = new ExtUserCardId(userDeck.UserId, userDeck.LeaderUserCardId);
            cornerKickUserCardId = new ExtUserCardId(userDeck.UserId, userDeck.CornerKickUserCardId);
            freeKickUserCardId = new ExtUserCardId(userDeck.UserId, userDeck.FreeKickUserCardId);
            penaltyKickUserCardId = new ExtUserCardId(userDeck.UserId, userDeck.PenaltyKickUserCardId);

            playerDataList = new List<DeckPlayerData>();
            var ids = userDeck.UserCardIds;
            UserCardModel.Param uc = null;
            CardModel.Param c = null;
            PersonModel.Param p = null;
            UserCardStatusModel.Param sp = null;
            // Slot j becomes the player's zero-based index, while GetPositionForView takes a
            // one-based slot: for j = 0 the player gets idx 0 and the position for slot 1.
            for (var j = 0; j < ids.Length; j++)
            {
                uc = userCardMap[ids[j]];
                c = cardMap[uc.CardId];
                p = personMap[c.PersonId];
                // Status totals are keyed by the user card id, not by the card master id used for
                // cardMap.
                sp = userCardStatusTotalMap[uc.Id];
                playerDataList.Add(new DeckPlayerData(j, uc.UserId, uc.Id, userDeck.GetPositionForView(j + 1), c, p, sp, uniformPath));
            }

            // A helper is added only outside training and only when a friend is given; it always
            // takes the fixed index 15.
            if (!isTraining && friend != null)
            {
                playerDataList.Add(new DeckPlayerData(15, friend, uniformPath));
            }
        }

        /// <summary>
        /// 保存用ポジションデータ取得
        /// </summary>
        public List<AjaxDeckController.PlayerPosition> getPlayerPositionList()
        {
            // A helper entry sends its friendUserCardId as the card id, while other entries send
            // userCardId. Example: idx 0 is sent as 1, and a position of (0.456, -0.2) becomes x =
            // 46, y = -20 after scaling by 100 and rounding.
            List<AjaxDeckController.PlayerPosition> positionList = new List<AjaxDeckController.PlayerPosition>(playerDataList.Count);
            for (int i = 0; i < playerDataList.Count; i++)
            {
                var cardId = playerDataList[i].isHelper ? playerDataList[i].friendUserCardId : playerDataList[i].userCardId;

                positionList.Add(new AjaxDeckController.PlayerPosition(
                    idx: playerDataList[i].idx + 1,
                    userId: playerDataList[i].userId,
                    cardId: cardId,
                    x: Mathf.RoundToInt(playerDataList[i].position.x * 100),
                    y: Mathf.RoundToInt(playerDataList[i].position.y * 100)
                ));
            }
            return positionList;
        }

        /// <summary>
        /// トレーニング用
        /// </summary>
        public List<AjaxDeckController.PlayerPosition> getTrainingPlayerPositionList(List<long> user_card_id_list)
        {
            // The output follows the order of user_card_id_list, not of playerDataList: for ids
            // [B, A], B's entry comes first. Ids with no matching player are skipped, so the
            // result can be shorter than the input. Matching uses userCardId only, so a helper is
            // found by its userCardId rather than its friendUserCardId.
            List<AjaxDeckController.PlayerPosition> positionList = new List<AjaxDeckController.PlayerPosition>();
            for (int j = 0; j < user_card_id_list.Count; j++)
            {
                for (int i = 0; i < playerDataList.Count; i++)
                {
                    if (playerDataList[i].userCardId == user_card_id_list[j])
                    {
                        positionList.Add(new AjaxDeckController.PlayerPosition(
                            idx: playerDataList[i].idx + 1,
                            userId: playerDataList[i].userId,
                            cardId: playerDataList[i].userCardId,
                            x: Mathf.RoundToInt(playerDataList[i].position.x * 100),
                            y: Mathf.RoundToInt(playerDataList[i].position.y * 100)
                        ));
                        // Only the first player with a matching userCardId is emitted for each
                        // requested id.
                        break;
                    }
                }
            }
            return positionList;
        }

        /// <summary>
        /// Sums total_param over every entry, helper included when one was added; an empty list
        /// gives 0.
        /// </summary>
        public int GetTotalPower()
        {
            var totalPower = 0;
            foreach (var player in this.playerDataList)
            {
                totalPower += player.total_param;
            }
            return totalPower;
        }
    }

    /// <summary>
    /// A default-constructed value has userId 0 and userCardId 0.
    /// </summary>
    public struct ExtUserCardId
    {
        public int userId;
        public long userCardId;

        public ExtUserCardId(int userId, long userCardId)
        {
            this.userId = userId;
            this.userCardId = userCardId;
        }

        public ExtUserCardId(DeckPlayerData p)
        {
            this.userId = p.userId;
            this.userCardId = p.userCardId;
        }

        public ExtUserCardId(UserCardModel.Param p)
        {
            this.userId = p.UserId;
            this.userCardId = p.Id;
        }

        /// <summary>
        /// An overload rather than an override of object.Equals; it compares only userCardId and
        /// ignores userId.
        /// </summary>
        public bool Equals(long user_card_id) { return (this.userCardId == user_card_id) ? true : false; }

        /// <summary>
        /// The card id comes first: userCardId 123 and userId 45 give "123:45".
        /// </summary>
        public string toExtString()
        {
            return userCardId + ":" + userId;
        }
    }

}
