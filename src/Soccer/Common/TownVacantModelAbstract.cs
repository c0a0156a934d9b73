/*
 * Describes a town vacant row: an id, a level, an x and z position, and an sx and sz pair. Each is
 * an int in a short field behind a readable property. The column table maps the six readable names
 * to their fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownVacantModelAbstract : BaseModel
    {
        #region constructor


        protected TownVacantModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// The record for this model; null until assigned elsewhere.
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
            /// <summary>
            /// Sx is stored in s and Sz in s0, so the short names do not follow the x/z pattern of
            /// the fields above.
            /// </summary>
            public int s;
            /// <summary>
            /// sx
            /// </summary>
            public int Sx { get {
                    return s;
          }set{s = value;}}
            public int s0;
            /// <summary>
            /// sz
            /// </summary>
            public int Sz { get {
                    return s0;
          }set{s0 = value;}}

        }
        #endregion

        /// <summary>
        /// Six pairs on each call: "x" and "z" map to themselves, "sx" maps to "s" and "sz" maps to
        /// "s0".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("level", "l");
returnDictionary.Add("x", "x");
returnDictionary.Add("z", "z");
returnDictionary.Add("sx", "s");
returnDictionary.Add("sz", "s0");
        
            return returnDictionary;
        }
    }
}
