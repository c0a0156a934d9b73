/*
 * Describes a tutorial row: an id, a first flag, a name, a key string and a start and end value.
 * They are kept in short fields with readable properties. A six-entry table maps readable column
 * names to those fields, and result holds one record.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TutorialModelAbstract : BaseModel
    {
        #region constructor


        protected TutorialModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Null until a subclass or caller assigns it.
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
            /// <summary>
            /// FirstFlg is an int, not a bool; nothing here limits it to 0 and 1.
            /// </summary>
            public int ff;
            /// <summary>
            /// firstFlg
            /// </summary>
            public int FirstFlg { get {
                    return ff;
          }set{ff = value;}}
            public string n;
            /// <summary>
            /// name
            /// </summary>
            public string Name { get {
                    return n;
          }set{n = value;}}
            /// <summary>
            /// The property and its column keep the spelling "criantKey"; the table key has to
            /// match that spelling for the column to reach ck.
            /// </summary>
            public string ck;
            /// <summary>
            /// criantKey
            /// </summary>
            public string CriantKey { get {
                    return ck;
          }set{ck = value;}}
            /// <summary>
            /// StartAt and EndAt are longs; nothing here converts them or checks that the start
            /// comes first.
            /// </summary>
            public long sa;
            /// <summary>
            /// startAt
            /// </summary>
            public long StartAt { get {
                    return sa;
          }set{sa = value;}}
            public long ea;
            /// <summary>
            /// endAt
            /// </summary>
            public long EndAt { get {
                    return ea;
          }set{ea = value;}}

        }
        #endregion

        /// <summary>
        /// Builds a new table on each call; Add throws ArgumentException if a key repeats.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("firstFlg", "ff");
returnDictionary.Add("name", "n");
returnDictionary.Add("criantKey", "ck");
returnDictionary.Add("startAt", "sa");
returnDictionary.Add("endAt", "ea");
        
            return returnDictionary;
        }
    }
}
