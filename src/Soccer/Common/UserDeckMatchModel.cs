/*
 * Extends a deck with match data: a sixteenth card slot, the friend's user id and position, and
 * three supervision order rates and times. UserCardId16 reads uci35, but falls back to the
 * inherited uci34 while uci35 is still -1, and HasHelper reports whether uci35 was set.
 * UserCardIds and GetPlayerNo read the sixteen slots in order. ChangeListCardIds reorders them by
 * swapping and writes all sixteen back, including slot 16.
 */
namespace Soccer.Common
{
    public class UserDeckMatchModel : UserDeckModel
    {
        /// <summary>
        /// Typed as this class's Param, which hides the base deck Param and adds the match fields.
        /// </summary>
        public Param result;
        /// <summary>
        /// Paramは必ず用意します.
        /// ただし中身が空でも動作します.
        /// ここに用意したフィールド名がAPIレスポンスのフィールド名と一致する場合、自動的に変数にコピーされます.
        /// </summary>
        [System.Serializable]
        public new class Param : UserDeckModel.Param
        {
            public int _fui;
            public int _fpi;
            public int _sor1;
            public int _sor2;
            public int _sor3;
            public int _sot1;
            public int _sot2;
            public int _sot3;

            /// <summary>
            /// -1 marks that no sixteenth card has been set; both UserCardId16 and HasHelper test
            /// for that value.
            /// </summary>
            public long uci35 = -1;

            /// <summary>
            /// While uci35 is -1, reading this returns uci34 instead, so slot 16 never reports -1
            /// unless uci34 holds it. Setting it always writes uci35, which changes HasHelper.
            /// </summary>
            public long UserCardId16
            {
                get
                {
                    if (uci35 == -1)
                    {
                        return this.uci34;
                    }

                    return uci35;
                }

                set
                {
                    this.uci35 = value;
                }
            }

            /// <summary>
            /// Looks only at uci35, not at what UserCardId16 returns, so a fallback to uci34 still
            /// counts as no helper.
            /// </summary>
            public bool HasHelper()
            {
                return uci35 != -1;
            }

            public int FriendUserId
            {
                get { return _fui; }
                set { _fui = value; }
            }

            /// <summary>
            /// GetPlayerNo returns this position for card id 0 when it is greater than 0.
            /// </summary>
            public int FriendCardPositionIndex
            {
                get { return _fpi; }
                set { _fpi = value; }
            }
            /// <summary>
            /// The three rates and times are kept in separate numbered pairs; nothing here ties
            /// rate 1 to time 1 except the numbering.
            /// </summary>
            public int SupervisionOrderRate1
            {
                get { return _sor1; }
                set { _sor1 = value; }
            }
            public int SupervisionOrderRate2
            {
                get { return _sor2; }
                set { _sor2 = value; }
            }
            public int SupervisionOrderRate3
            {
                get { return _sor3; }
                set { _sor3 = value; }
            }
            public int SupervisionOrderTime1
            {
                get { return _sot1; }
                set { _sot1 = value; }
            }
            public int SupervisionOrderTime2
            {
                get { return _sot2; }
                set { _sot2 = value; }
            }
            public int SupervisionOrderTime3
            {
                get { return _sot3; }
                set { _sot3 = value; }
            }

            /// <summary>
            /// Builds a new array of sixteen slots on each read, with index k holding
            /// UserCardId(k+1). Changing the array does not change the deck; use the setters or
            /// ChangeListCardIds for that.
            /// </summary>
            public long[] UserCardIds
            {
                get
                {
                    long[] idArray = new long[16];

                    idArray[0] = UserCardId1;
                    idArray[1] = UserCardId2;
                    idArray[2] = UserCardId3;
                    idArray[3] = UserCardId4;
                    idArray[4] = UserCardId5;
                    idArray[5] = UserCardId6;
                    idArray[6] = UserCardId7;
                    idArray[7] = UserCardId8;
                    idArray[8] = UserCardId9;
                    idArray[9] = UserCardId10;
                    idArray[10] = UserCardId11;
                    idArray[11] = UserCardId12;
                    idArray[12] = UserCardId13;
                    idArray[13] = UserCardId14;
                    idArray[14] = UserCardId15;
                    idArray[15] = UserCardId16;

                    return idArray;
                }
            }

            /// <summary>
            /// 引数の選手が何番目かを返します。居なければ0を返します。
            /// </summary>
            /// <returns>The player no.</returns>
            /// <param name="userCardId">User card identifier.</param>
            public int GetPlayerNo(long userCardId)
            {
                // Card id 0 with a friend position set returns that position straight away, before
                // any slot is compared.
                if (userCardId == 0 && FriendCardPositionIndex > 0)
                {
                    return FriendCardPositionIndex;
                }

                // Slots are tested from 1 up, so if an id sits in more than one slot the lowest
                // slot number wins.
                if (UserCardId1 == userCardId)
                {
                    return 1;
                }
                if (UserCardId2 == userCardId)
                {
                    return 2;
                }
                if (UserCardId3 == userCardId)
                {
                    return 3;
                }
                if (UserCardId4 == userCardId)
                {
                    return 4;
                }
                if (UserCardId5 == userCardId)
                {
                    return 5;
                }
                if (UserCardId6 == userCardId)
                {
                    return 6;
                }
                if (UserCardId7 == userCardId)
                {
                    return 7;
                }
                if (UserCardId8 == userCardId)
                {
                    return 8;
                }
                if (UserCardId9 == userCardId)
                {
                    return 9;
                }
                if (UserCardId10 == userCardId)
                {
                    return 10;
                }
                if (UserCardId11 == userCardId)
                {
                    return 11;
                }
                if (UserCardId12 == userCardId)
                {
                    return 12;
                }
                if (UserCardId13 == userCardId)
                {
                    return 13;
                }
                if (UserCardId14 == userCardId)
                {
                    return 14;
                }
                if (UserCardId15 == userCardId)
                {
                    return 15;
                }
                // Slot 16 compares against UserCardId16, so it can match the fallback uci34 value.
                if (UserCardId16 == userCardId)
                {
                    return 16;
                }

                return 0;
            }

            /// <summary>
            /// リストで変更する選手ID一覧を受け取り、
            /// 変更する選手が同フォーメーションの
            /// ポジションであれば選手を変更します。
            /// </summary>
            /// <param name="changeList">List.</param>
            public void ChangeListCardIds(long[] changeList)
            {
                // Copies the sixteen slots into a working array; all swaps happen there and are
                // written back only at the end.
                long[] newIds = new long[16];

                newIds[0] = UserCardId1;
                newIds[1] = UserCardId2;
                newIds[2] = UserCardId3;
                newIds[3] = UserCardId4;
                newIds[4] = UserCardId5;
                newIds[5] = UserCardId6;
                newIds[6] = UserCardId7;
                newIds[7] = UserCardId8;
                newIds[8] = UserCardId9;
                newIds[9] = UserCardId10;
                newIds[10] = UserCardId11;
                newIds[11] = UserCardId12;
                newIds[12] = UserCardId13;
                newIds[13] = UserCardId14;
                newIds[14] = UserCardId15;
                newIds[15] = UserCardId16;

                // For each entry i, the first slot holding that id is swapped with index i + 1, so
                // changeList[0] moves to slot 2. For example, [A, B, C, D] with changeList [C, A]
                // becomes [A, C, B, D], then [B, C, A, D]. Ids not found are skipped, and index 0
                // is only ever changed when it swaps with a listed id.
                for (int i = 0; i < changeList.Length; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (changeList[i] == newIds[j])
                        {
                            // newIndex reaches 16 once i is 15, which is past the end of the
                            // array, so at most 15 list entries can be matched without an
                            // IndexOutOfRangeException.
                            int newIndex = i + 1;
                            long tmpId = newIds[newIndex];
                            newIds[newIndex] = newIds[j];
                            newIds[j] = tmpId;
                            break;
                        }
                    }
                }

                UserCardId1 = newIds[0];
                UserCardId2 = newIds[1];
                UserCardId3 = newIds[2];
                UserCardId4 = newIds[3];
                UserCardId5 = newIds[4];
                UserCardId6 = newIds[5];
                UserCardId7 = newIds[6];
                UserCardId8 = newIds[7];
                UserCardId9 = newIds[8];
                UserCardId10 = newIds[9];
                UserCardId11 = newIds[10];
                UserCardId12 = newIds[11];
                UserCardId13 = newIds[12];
                UserCardId14 = newIds[13];
                UserCardId15 = newIds[14];
                // Writing slot 16 goes through the UserCardId16 setter, so if uci35 was -1 it now
                // takes the value read from uci34, and HasHelper returns true unless that value is
                // -1.
                UserCardId16 = newIds[15];
            }
        }
    }
}
