/*
 * Describes one town building row with the same layout as the other models here. A serializable
 * Param holds short public fields behind readable properties, a public result slot carries one
 * such record, and a table maps readable column names to those short field names. Name and
 * description are strings. Everything else is an int, including the grid position, the priority
 * and the per-level counts.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class TownBuildingModelAbstract : BaseModel
    {
        #region constructor


        protected TownBuildingModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// The one record for this model. This class never sets it, so it is null until something
        /// assigns it.
        /// </summary>
        public Param result;

        /// <summary>
        /// Properties only forward to the short fields, so any code that writes the fields directly
        /// is seen at once through the properties.
        /// </summary>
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
            public string n;
            /// <summary>
            /// name
            /// </summary>
            public string Name { get {
                    return n;
          }set{n = value;}}
            public string d;
            /// <summary>
            /// description
            /// </summary>
            public string Description { get {
                    return d;
          }set{d = value;}}
            public int c;
            /// <summary>
            /// category
            /// </summary>
            public int Category { get {
                    return c;
          }set{c = value;}}
            public int m;
            /// <summary>
            /// move
            /// </summary>
            public int Move { get {
                    return m;
          }set{m = value;}}
            public int k;
            /// <summary>
            /// keep
            /// </summary>
            public int Keep { get {
                    return k;
          }set{k = value;}}
            /// <summary>
            /// LevelUpGoldOnly is an int, not a bool; nothing here limits it to 0 and 1.
            /// </summary>
            public int lugo;
            /// <summary>
            /// levelUpGoldOnly
            /// </summary>
            public int LevelUpGoldOnly { get {
                    return lugo;
          }set{lugo = value;}}
            public int punbl;
            /// <summary>
            /// personUpNumByLevel
            /// </summary>
            public int PersonUpNumByLevel { get {
                    return punbl;
          }set{punbl = value;}}
            public int funbl;
            /// <summary>
            /// followUpNumByLevel
            /// </summary>
            public int FollowUpNumByLevel { get {
                    return funbl;
          }set{funbl = value;}}
            public int si;
            /// <summary>
            /// stadiumId
            /// </summary>
            public int StadiumId { get {
                    return si;
          }set{si = value;}}
            /// <summary>
            /// GridX and GridZ form a pair of ints; this record has no third axis.
            /// </summary>
            public int gx;
            /// <summary>
            /// gridX
            /// </summary>
            public int GridX { get {
                    return gx;
          }set{gx = value;}}
            public int gz;
            /// <summary>
            /// gridZ
            /// </summary>
            public int GridZ { get {
                    return gz;
          }set{gz = value;}}
            public int p;
            /// <summary>
            /// priority
            /// </summary>
            public int Priority { get {
                    return p;
          }set{p = value;}}

        }
        #endregion

        /// <summary>
        /// Thirteen pairs, one for each Param field, each long name mapped to the field that stores
        /// it; for example, "levelUpGoldOnly" maps to "lugo".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A fresh dictionary on every call; Add would throw ArgumentException if a key were
            // listed twice.
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("name", "n");
returnDictionary.Add("description", "d");
returnDictionary.Add("category", "c");
returnDictionary.Add("move", "m");
returnDictionary.Add("keep", "k");
returnDictionary.Add("levelUpGoldOnly", "lugo");
returnDictionary.Add("personUpNumByLevel", "punbl");
returnDictionary.Add("followUpNumByLevel", "funbl");
returnDictionary.Add("stadiumId", "si");
returnDictionary.Add("gridX", "gx");
returnDictionary.Add("gridZ", "gz");
returnDictionary.Add("priority", "p");
        
            return returnDictionary;
        }
    }
}
