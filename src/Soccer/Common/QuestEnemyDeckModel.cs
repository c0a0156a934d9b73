/*
 * Gives an enemy deck's fifteen inherited card id slots two views: an array in slot order, and a
 * lookup from a card id to its 1-based slot number.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestEnemyDeckModel : QuestEnemyDeckModelAbstract
    {
        [Serializable]
        public new class Param : QuestEnemyDeckModelAbstract.Param
        {
            public int[] CardIds
            {
                get {
                    // A fresh array is built on every get, so writing into it never changes the
                    // CardId fields; index i holds CardId(i+1), e.g. cardIds[0] is CardId1 and
                    // cardIds[14] is CardId15.
                    var cardIds = new int[15];
                    cardIds[0] = CardId1;
                    cardIds[1] = CardId2;
                    cardIds[2] = CardId3;
                    cardIds[3] = CardId4;
                    cardIds[4] = CardId5;
                    cardIds[5] = CardId6;
                    cardIds[6] = CardId7;
                    cardIds[7] = CardId8;
                    cardIds[8] = CardId9;
                    cardIds[9] = CardId10;
                    cardIds[10] = CardId11;
                    cardIds[11] = CardId12;
                    cardIds[12] = CardId13;
                    cardIds[13] = CardId14;
                    cardIds[14] = CardId15;
                    return cardIds;
                }
            }

            /// <summary>
            /// Slots are checked in order and the first match wins, so an id present in slots 3 and
            /// 7 gives 3.
            /// </summary>
            public int GetPlayerNo(int cardId)
            {
                if(CardId1 == cardId) return 1;
                if(CardId2 == cardId) return 2;
                if(CardId3 == cardId) return 3;
                if(CardId4 == cardId) return 4;
                if(CardId5 == cardId) return 5;
                if(CardId6 == cardId) return 6;
                if(CardId7 == cardId) return 7;
                if(CardId8 == cardId) return 8;
                if(CardId9 == cardId) return 9;
                if(CardId10 == cardId) return 10;
                if(CardId11 == cardId) return 11;
                if(CardId12 == cardId) return 12;
                if(CardId13 == cardId) return 13;
                if(CardId14 == cardId) return 14;
                if(CardId15 == cardId) return 15;
                // Returns 0 when no slot holds the id; a cardId of 0 matches the first slot whose
                // id is 0.
                return 0;
            }
        }

        public Param result;
    }
}
