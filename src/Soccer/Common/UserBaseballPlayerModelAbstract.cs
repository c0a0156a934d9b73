/*
 * Describes one user deck row: a long id, a user id, a deck number and nine long user card ids in
 * fixed slots. Each value sits in a short public field behind a readable property. The column
 * table maps all twelve readable names to those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserBaseballPlayerModelAbstract : BaseModel
    {
        #region constructor


        protected UserBaseballPlayerModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// The record for this model; null until something outside this class sets it.
        /// </summary>
        public Param result;

        [Serializable]
        public class Param : BaseParam
        {

            /// <summary>
            /// Id is a long here, while UserId and DeckNo are ints.
            /// </summary>
            public long i;
            /// <summary>
            /// id
            /// </summary>
            public long Id { get {
                    return i;
          }set{i = value;}}
            public int ui;
            /// <summary>
            /// userId
            /// </summary>
            public int UserId { get {
                    return ui;
          }set{ui = value;}}
            public int dn;
            /// <summary>
            /// deckNo
            /// </summary>
            public int DeckNo { get {
                    return dn;
          }set{dn = value;}}
            /// <summary>
            /// The card slot fields are numbered one behind their properties. uci holds card 1,
            /// uci0 holds card 2, and so on, up to uci7 for card 9. For example, UserCardId5 reads
            /// uci3.
            /// </summary>
            public long uci;
            /// <summary>
            /// userCardId1
            /// </summary>
            public long UserCardId1 { get {
                    return uci;
          }set{uci = value;}}
            public long uci0;
            /// <summary>
            /// userCardId2
            /// </summary>
            public long UserCardId2 { get {
                    return uci0;
          }set{uci0 = value;}}
            public long uci1;
            /// <summary>
            /// userCardId3
            /// </summary>
            public long UserCardId3 { get {
                    return uci1;
          }set{uci1 = value;}}
            public long uci2;
            /// <summary>
            /// userCardId4
            /// </summary>
            public long UserCardId4 { get {
                    return uci2;
          }set{uci2 = value;}}
            public long uci3;
            /// <summary>
            /// userCardId5
            /// </summary>
            public long UserCardId5 { get {
                    return uci3;
          }set{uci3 = value;}}
            /// <summary>
            /// The slots are independent fields; nothing here stops the same card id from appearing
            /// in two slots or requires a slot to be filled.
            /// </summary>
            public long uci4;
            /// <summary>
            /// userCardId6
            /// </summary>
            public long UserCardId6 { get {
                    return uci4;
          }set{uci4 = value;}}
            public long uci5;
            /// <summary>
            /// userCardId7
            /// </summary>
            public long UserCardId7 { get {
                    return uci5;
          }set{uci5 = value;}}
            public long uci6;
            /// <summary>
            /// userCardId8
            /// </summary>
            public long UserCardId8 { get {
                    return uci6;
          }set{uci6 = value;}}
            public long uci7;
            /// <summary>
            /// userCardId9
            /// </summary>
            public long UserCardId9 { get {
                    return uci7;
          }set{uci7 = value;}}

        }
        #endregion

        /// <summary>
        /// Twelve pairs on each call; the card entries run from "userCardId1" to "uci" through
        /// "userCardId9" to "uci7".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary each time; Add throws ArgumentException on a repeated key.
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("userId", "ui");
returnDictionary.Add("deckNo", "dn");
returnDictionary.Add("userCardId1", "uci");
returnDictionary.Add("userCardId2", "uci0");
returnDictionary.Add("userCardId3", "uci1");
returnDictionary.Add("userCardId4", "uci2");
returnDictionary.Add("userCardId5", "uci3");
returnDictionary.Add("userCardId6", "uci4");
returnDictionary.Add("userCardId7", "uci5");
returnDictionary.Add("userCardId8", "uci6");
returnDictionary.Add("userCardId9", "uci7");
        
            return returnDictionary;
        }
    }
}
