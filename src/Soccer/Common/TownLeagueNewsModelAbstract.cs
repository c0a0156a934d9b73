/*
 * Describes a town league news row as an id, a rank and a message. They are held in short fields
 * with readable properties, plus a table that pairs the three readable column names with those
 * fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownLeagueNewsModelAbstract : BaseModel
    {
        #region constructor


        protected TownLeagueNewsModelAbstract ()
        {}
        #endregion


        #region property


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
            public int r;
            /// <summary>
            /// rank
            /// </summary>
            public int Rank { get {
                    return r;
          }set{r = value;}}
            public string m;
            /// <summary>
            /// message
            /// </summary>
            public string Message { get {
                    return m;
          }set{m = value;}}

        }
        #endregion

        /// <summary>
        /// Builds a fresh three-entry table on each call; the values "i", "r" and "m" are the field
        /// names in Param.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("rank", "r");
returnDictionary.Add("message", "m");
        
            return returnDictionary;
        }
    }
}
