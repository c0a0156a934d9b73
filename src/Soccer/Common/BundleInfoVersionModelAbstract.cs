/*
 * Holds one bundle info version record (id, type, OS type and version, all ints) in a serializable
 * Param whose properties wrap short fields. It also returns a table that maps each camelCase
 * column name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class BundleInfoVersionModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public int t; // Type, 
            public int ot; // OsType, 
            public int v; // Version, 

            public int Id { get { return i; } set { i = value; } }
            public int Type { get { return t; } set { t = value; } }
            public int OsType { get { return ot; } set { ot = value; } }
            public int Version { get { return v; } set { v = value; } }

        }

        public Param result;

        protected BundleInfoVersionModelAbstract():base()
        {
        }

        /// <summary>
        /// The table has four entries, one per field. The "type", "osType" and "version" keys map
        /// to t, ot and v, the same letters the bundle info table uses.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("type", "t");
            dictionary.Add("osType", "ot");
            dictionary.Add("version", "v");
            return dictionary;
        }
    }
}
