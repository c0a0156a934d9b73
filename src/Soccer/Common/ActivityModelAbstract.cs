/*
 * Holds one activity record of five ints (id, user id, type, paramater and count) in a
 * serializable Param whose properties wrap short-named fields. It also returns a table that maps
 * each camelCase column name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class ActivityModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public int ui; // UserId, 
            public int t; // Type, 
            public int p; // Paramater, 
            public int c; // Count, 

            public int Id { get { return i; } set { i = value; } }
            public int UserId { get { return ui; } set { ui = value; } }
            public int Type { get { return t; } set { t = value; } }
            public int Paramater { get { return p; } set { p = value; } }
            public int Count { get { return c; } set { c = value; } }

        }

        /// <summary>
        /// This field is null until other code sets it, because the constructor assigns nothing.
        /// </summary>
        public Param result;

        protected ActivityModelAbstract():base()
        {
        }

        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("userId", "ui");
            dictionary.Add("type", "t");
            // The key is "paramater", spelled the same as the Paramater property. The default
            // comparer is case-sensitive and exact, so only this spelling matches.
            dictionary.Add("paramater", "p");
            dictionary.Add("count", "c");
            return dictionary;
        }
    }
}
