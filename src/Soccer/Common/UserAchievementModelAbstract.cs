/*
 * Describes a user achievement row: an id, a user id, an achievement id and a status, all ints in
 * short fields behind readable properties. A four-entry table maps the readable column names to
 * those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserAchievementModelAbstract : BaseModel
    {
        #region constructor


        protected UserAchievementModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Null until assigned; nothing in this class sets it.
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
            public int ui;
            /// <summary>
            /// userId
            /// </summary>
            public int UserId { get {
                    return ui;
          }set{ui = value;}}
            public int ai;
            /// <summary>
            /// achievementId
            /// </summary>
            public int AchievementId { get {
                    return ai;
          }set{ai = value;}}
            /// <summary>
            /// Status is a plain int; nothing here lists or checks its values.
            /// </summary>
            public int s;
            /// <summary>
            /// status
            /// </summary>
            public int Status { get {
                    return s;
          }set{s = value;}}

        }
        #endregion

        /// <summary>
        /// Returns a fresh dictionary on each call, for example mapping "achievementId" to "ai".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("userId", "ui");
returnDictionary.Add("achievementId", "ai");
returnDictionary.Add("status", "s");
        
            return returnDictionary;
        }
    }
}
