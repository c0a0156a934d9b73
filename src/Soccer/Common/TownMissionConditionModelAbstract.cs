/*
 * Describes a town mission condition row as an id and a condition string, with a table that maps
 * "id" and "condition" to the short fields i and c.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownMissionConditionModelAbstract : BaseModel
    {
        #region constructor


        protected TownMissionConditionModelAbstract ()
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
            /// <summary>
            /// The condition is stored as a raw string; nothing here parses or checks it.
            /// </summary>
            public string c;
            /// <summary>
            /// condition
            /// </summary>
            public string Condition { get {
                    return c;
          }set{c = value;}}

        }
        #endregion

        /// <summary>
        /// A new two-entry dictionary is built on each call.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("condition", "c");
        
            return returnDictionary;
        }
    }
}
