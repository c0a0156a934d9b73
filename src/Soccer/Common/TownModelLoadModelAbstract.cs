/*
 * Describes a town model load row: an id, a path, a model level and an icon path. They are kept in
 * short fields with readable properties. A four-entry table maps each readable column name to its
 * field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownModelLoadModelAbstract : BaseModel
    {
        #region constructor


        protected TownModelLoadModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Null until assigned; nothing in this class fills it.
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
            /// Path and IconPath are stored as strings exactly as given; nothing here checks them
            /// or joins them.
            /// </summary>
            public string p;
            /// <summary>
            /// path
            /// </summary>
            public string Path { get {
                    return p;
          }set{p = value;}}
            public int ml;
            /// <summary>
            /// modelLevel
            /// </summary>
            public int ModelLevel { get {
                    return ml;
          }set{ml = value;}}
            public string ip;
            /// <summary>
            /// iconPath
            /// </summary>
            public string IconPath { get {
                    return ip;
          }set{ip = value;}}

        }
        #endregion

        /// <summary>
        /// Returns a new table on each call, for example mapping "iconPath" to "ip".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("path", "p");
returnDictionary.Add("modelLevel", "ml");
returnDictionary.Add("iconPath", "ip");
        
            return returnDictionary;
        }
    }
}
