/*
 * Describes one town level row: an id, the level, and four int counts. They are stored in short
 * public fields with readable properties. The column table below maps each readable name to its
 * short field, and one record can be kept in result.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownLevelModelAbstract : BaseModel
    {
        #region constructor


        protected TownLevelModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Stays null until a subclass or caller assigns it; nothing in this class does.
        /// </summary>
        public Param result;

        [Serializable]
        public class Param : BaseParam
        {

            public int i;
            /// <summary>
            /// id
            /// </summary>
            public int Id { get {
                    return i;
          }set{i = value;}}
            public int l;
            /// <summary>
            /// level
            /// </summary>
            public int Level { get {
                    return l;
          }set{l = value;}}
            /// <summary>
            /// The four counts from here on are plain ints; nothing here keeps them non-negative or
            /// ties them to Level.
            /// </summary>
            public int mn;
            /// <summary>
            /// mascotNum
            /// </summary>
            public int MascotNum { get {
                    return mn;
          }set{mn = value;}}
            public int sn;
            /// <summary>
            /// supervisionNum
            /// </summary>
            public int SupervisionNum { get {
                    return sn;
          }set{sn = value;}}
            public int cln;
            /// <summary>
            /// cheerLeaderNum
            /// </summary>
            public int CheerLeaderNum { get {
                    return cln;
          }set{cln = value;}}
            public int smn;
            /// <summary>
            /// startingMemberNum
            /// </summary>
            public int StartingMemberNum { get {
                    return smn;
          }set{smn = value;}}

        }
        #endregion

        /// <summary>
        /// Maps six names to fields, for example "startingMemberNum" to "smn". Each value is
        /// spelled exactly as a field in Param, including case.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("level", "l");
returnDictionary.Add("mascotNum", "mn");
returnDictionary.Add("supervisionNum", "sn");
returnDictionary.Add("cheerLeaderNum", "cln");
returnDictionary.Add("startingMemberNum", "smn");
        
            return returnDictionary;
        }
    }
}
