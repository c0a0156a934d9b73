/*
 * Describes a town navigation row: an id, a level, an x and z position, a range, a group and a
 * paths string. They sit in short public fields with readable properties. The column table maps
 * the seven readable names to those fields, and result holds one record.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownNavigationModelAbstract : BaseModel
    {
        #region constructor


        protected TownNavigationModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Stays null until a subclass or caller sets it.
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
            /// The fields x and z already carry their readable names, so their table entries map
            /// each name to itself.
            /// </summary>
            public int x;
            /// <summary>
            /// x
            /// </summary>
            public int X { get {
                    return x;
          }set{x = value;}}
            public int z;
            /// <summary>
            /// z
            /// </summary>
            public int Z { get {
                    return z;
          }set{z = value;}}
            public int r;
            /// <summary>
            /// range
            /// </summary>
            public int Range { get {
                    return r;
          }set{r = value;}}
            public int g;
            /// <summary>
            /// group
            /// </summary>
            public int Group { get {
                    return g;
          }set{g = value;}}
            /// <summary>
            /// Paths is a single raw string; nothing here splits or checks it.
            /// </summary>
            public string p;
            /// <summary>
            /// paths
            /// </summary>
            public string Paths { get {
                    return p;
          }set{p = value;}}

        }
        #endregion

        /// <summary>
        /// Seven pairs, built fresh on each call. "x" and "z" map to identical field names, while
        /// "paths" maps to "p".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("level", "l");
returnDictionary.Add("x", "x");
returnDictionary.Add("z", "z");
returnDictionary.Add("range", "r");
returnDictionary.Add("group", "g");
returnDictionary.Add("paths", "p");
        
            return returnDictionary;
        }
    }
}
