/*
 * Describes one level row of a town building. A serializable Param record keeps each value in a
 * short public field, and wraps that field in a property with a readable name.
 * GetColumnNameConverterDictionary pairs every readable column name with the short field that
 * stores it, and one record sits in the public result field. The protected constructor on this
 * abstract class means only a subclass can be created.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    /// <summary>
    /// The override below must stay in step with Param: a key whose value names no field, or a
    /// field with no key, leaves that column unpaired.
    /// </summary>
    public abstract class TownBuildingLevelModelAbstract : BaseModel
    {
        #region constructor


        protected TownBuildingLevelModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// Holds the single record this model carries. Nothing in this class assigns it, so it
        /// stays null until a subclass or caller sets it.
        /// </summary>
        public Param result;

        /// <summary>
        /// Every value lives in a public field with a short name. Its property only reads or writes
        /// that field, so field and property never disagree. Renaming a field means changing its
        /// entry in the column table as well.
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
            public int bi;
            /// <summary>
            /// buildingId
            /// </summary>
            public int BuildingId { get {
                    return bi;
          }set{bi = value;}}
            public int l;
            /// <summary>
            /// level
            /// </summary>
            public int Level { get {
                    return l;
          }set{l = value;}}
            public int mi;
            /// <summary>
            /// modelId
            /// </summary>
            public int ModelId { get {
                    return mi;
          }set{mi = value;}}
            public int m;
            /// <summary>
            /// money
            /// </summary>
            public int Money { get {
                    return m;
          }set{m = value;}}
            /// <summary>
            /// NeedItems is kept as one raw string; nothing here splits, parses or checks it.
            /// </summary>
            public string ni;
            /// <summary>
            /// needItems
            /// </summary>
            public string NeedItems { get {
                    return ni;
          }set{ni = value;}}
            public int nd;
            /// <summary>
            /// needDia
            /// </summary>
            public int NeedDia { get {
                    return nd;
          }set{nd = value;}}
            public int bt;
            /// <summary>
            /// buildTime
            /// </summary>
            public int BuildTime { get {
                    return bt;
          }set{bt = value;}}
            public int ep;
            /// <summary>
            /// effectPosition
            /// </summary>
            public int EffectPosition { get {
                    return ep;
          }set{ep = value;}}
            public int ec;
            /// <summary>
            /// effectClub
            /// </summary>
            public int EffectClub { get {
                    return ec;
          }set{ec = value;}}
            /// <summary>
            /// The six stat values from Offense to Power are floats, unlike the int costs above, so
            /// fractional amounts are kept as they are.
            /// </summary>
            public float o;
            /// <summary>
            /// offense
            /// </summary>
            public float Offense { get {
                    return o;
          }set{o = value;}}
            public float d;
            /// <summary>
            /// defense
            /// </summary>
            public float Defense { get {
                    return d;
          }set{d = value;}}
            public float t;
            /// <summary>
            /// technique
            /// </summary>
            public float Technique { get {
                    return t;
          }set{t = value;}}
            public float s;
            /// <summary>
            /// stamina
            /// </summary>
            public float Stamina { get {
                    return s;
          }set{s = value;}}
            /// <summary>
            /// The field is s0 because s already holds stamina; the column table maps "speed" to
            /// "s0" to match.
            /// </summary>
            public float s0;
            /// <summary>
            /// speed
            /// </summary>
            public float Speed { get {
                    return s0;
          }set{s0 = value;}}
            public float p;
            /// <summary>
            /// power
            /// </summary>
            public float Power { get {
                    return p;
          }set{p = value;}}
            /// <summary>
            /// AddMoney is a float while its cap AddMoneyMax is an int, so any comparison between
            /// them mixes the two types.
            /// </summary>
            public float am;
            /// <summary>
            /// addMoney
            /// </summary>
            public float AddMoney { get {
                    return am;
          }set{am = value;}}
            public int amm;
            /// <summary>
            /// addMoneyMax
            /// </summary>
            public int AddMoneyMax { get {
                    return amm;
          }set{amm = value;}}
            public int smi;
            /// <summary>
            /// stadiumModelId
            /// </summary>
            public int StadiumModelId { get {
                    return smi;
          }set{smi = value;}}

        }
        #endregion

        /// <summary>
        /// Returns the readable column name mapped to the short field name, one entry per Param
        /// field, 19 in all. For example, "stadiumModelId" maps to "smi".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on each call, so a caller may change the one it gets
            // without affecting later calls. Add throws ArgumentException on a repeated key, so no
            // column name can appear twice.
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("buildingId", "bi");
returnDictionary.Add("level", "l");
returnDictionary.Add("modelId", "mi");
returnDictionary.Add("money", "m");
returnDictionary.Add("needItems", "ni");
returnDictionary.Add("needDia", "nd");
returnDictionary.Add("buildTime", "bt");
returnDictionary.Add("effectPosition", "ep");
returnDictionary.Add("effectClub", "ec");
returnDictionary.Add("offense", "o");
returnDictionary.Add("defense", "d");
returnDictionary.Add("technique", "t");
returnDictionary.Add("stamina", "s");
returnDictionary.Add("speed", "s0");
returnDictionary.Add("power", "p");
returnDictionary.Add("addMoney", "am");
returnDictionary.Add("addMoneyMax", "amm");
returnDictionary.Add("stadiumModelId", "smi");
        
            return returnDictionary;
        }
    }
}
