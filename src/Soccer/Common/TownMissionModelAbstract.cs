using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    /// <summary>
    /// Describes one town mission row with the same short-field layout. The record holds the level
    /// and scene, links to a condition row, a building and a quest stage, a target to reach,
    /// rewards, a status flag, and a start and end value. GetColumnNameConverterDictionary lists
    /// all 28 readable column names against their short fields, and result holds one record. Id,
    /// Scene, Event and TownMissionConditionId are unsigned ints, TargetValue, StartAt and EndAt
    /// are longs, and the rest are ints or strings.
    /// </summary>
    public abstract class TownMissionModelAbstract : BaseModel
    {
        #region constructor


        protected TownMissionModelAbstract ()
        {}
        #endregion


        #region property


        /// <summary>
        /// The record for this model. It is null until something outside this class assigns it.
        /// </summary>
        public Param result;

        /// <summary>
        /// Short names collide often in this record, so suffixes tell them apart. The fields s, s0
        /// and s2 hold scene, spirit and status, with no s1. The fields i, ii and i1 hold id, item
        /// id and items.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            /// <summary>
            /// Id is a uint, so it cannot hold a negative value, unlike the int ids in most of the
            /// other models here.
            /// </summary>
            public uint i;
            /// <summary>
            /// id
            /// </summary>
            public uint Id { get {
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
            /// Scene is unsigned, like Id, Event and TownMissionConditionId below.
            /// </summary>
            public uint s;
            /// <summary>
            /// scene
            /// </summary>
            public uint Scene { get {
                    return s;
          }set{s = value;}}
            public int mi;
            /// <summary>
            /// missionId
            /// </summary>
            public int MissionId { get {
                    return mi;
          }set{mi = value;}}
            public int n;
            /// <summary>
            /// number
            /// </summary>
            public int Number { get {
                    return n;
          }set{n = value;}}
            public uint e;
            /// <summary>
            /// event
            /// </summary>
            public uint Event { get {
                    return e;
          }set{e = value;}}
            /// <summary>
            /// Holds the id of a condition row, such as a TownMissionConditionModel record, but as
            /// a uint, while that model's own Id is an int.
            /// </summary>
            public uint tmci;
            /// <summary>
            /// townMissionConditionId
            /// </summary>
            public uint TownMissionConditionId { get {
                    return tmci;
          }set{tmci = value;}}
            public int bi;
            /// <summary>
            /// buildingId
            /// </summary>
            public int BuildingId { get {
                    return bi;
          }set{bi = value;}}
            /// <summary>
            /// The four quest ids that follow name a world, an area, a stage and an event. Each is
            /// a separate int field, and nothing here checks that they belong together.
            /// </summary>
            public int qwi;
            /// <summary>
            /// questWorldId
            /// </summary>
            public int QuestWorldId { get {
                    return qwi;
          }set{qwi = value;}}
            public int qai;
            /// <summary>
            /// questAreaId
            /// </summary>
            public int QuestAreaId { get {
                    return qai;
          }set{qai = value;}}
            public int qsi;
            /// <summary>
            /// questStageId
            /// </summary>
            public int QuestStageId { get {
                    return qsi;
          }set{qsi = value;}}
            public int qei;
            /// <summary>
            /// questEventId
            /// </summary>
            public int QuestEventId { get {
                    return qei;
          }set{qei = value;}}
            public int smn;
            /// <summary>
            /// subMissionNo
            /// </summary>
            public int SubMissionNo { get {
                    return smn;
          }set{smn = value;}}
            public int ii;
            /// <summary>
            /// itemId
            /// </summary>
            public int ItemId { get {
                    return ii;
          }set{ii = value;}}
            public int ti;
            /// <summary>
            /// teamId
            /// </summary>
            public int TeamId { get {
                    return ti;
          }set{ti = value;}}
            public int pi;
            /// <summary>
            /// personId
            /// </summary>
            public int PersonId { get {
                    return pi;
          }set{pi = value;}}
            public int tr;
            /// <summary>
            /// targetRank
            /// </summary>
            public int TargetRank { get {
                    return tr;
          }set{tr = value;}}
            public int tp;
            /// <summary>
            /// targetPoint
            /// </summary>
            public int TargetPoint { get {
                    return tp;
          }set{tp = value;}}
            /// <summary>
            /// TargetValue is a long, so it can exceed the int range that TargetPoint and
            /// TargetRank are limited to.
            /// </summary>
            public long tv;
            /// <summary>
            /// targetValue
            /// </summary>
            public long TargetValue { get {
                    return tv;
          }set{tv = value;}}
            public int cov;
            /// <summary>
            /// carryOverValue
            /// </summary>
            public int CarryOverValue { get {
                    return cov;
          }set{cov = value;}}
            public int m;
            /// <summary>
            /// money
            /// </summary>
            public int Money { get {
                    return m;
          }set{m = value;}}
            /// <summary>
            /// The field is s0 because s already holds Scene.
            /// </summary>
            public int s0;
            /// <summary>
            /// spirit
            /// </summary>
            public int Spirit { get {
                    return s0;
          }set{s0 = value;}}
            public int c;
            /// <summary>
            /// crystal
            /// </summary>
            public int Crystal { get {
                    return c;
          }set{c = value;}}
            /// <summary>
            /// Items is one raw string, named i1 because i is the id and ii the item id.
            /// </summary>
            public string i1;
            /// <summary>
            /// items
            /// </summary>
            public string Items { get {
                    return i1;
          }set{i1 = value;}}
            /// <summary>
            /// IsSecretArea is an int flag, not a bool; nothing here limits its values.
            /// </summary>
            public int isa;
            /// <summary>
            /// isSecretArea
            /// </summary>
            public int IsSecretArea { get {
                    return isa;
          }set{isa = value;}}
            /// <summary>
            /// Status is stored in s2; s and s0 are already taken.
            /// </summary>
            public int s2;
            /// <summary>
            /// status
            /// </summary>
            public int Status { get {
                    return s2;
          }set{s2 = value;}}
            /// <summary>
            /// StartAt and EndAt are longs; this class does not convert them or check their order.
            /// </summary>
            public long sa;
            /// <summary>
            /// startAt
            /// </summary>
            public long StartAt { get {
                    return sa;
          }set{sa = value;}}
            public long ea;
            /// <summary>
            /// endAt
            /// </summary>
            public long EndAt { get {
                    return ea;
          }set{ea = value;}}

        }
        #endregion

        /// <summary>
        /// Twenty-eight entries, one per field. The odd spellings follow the fields: "spirit" goes
        /// to "s0", "status" to "s2" and "items" to "i1".
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // Built fresh on each call; a duplicate key would make Add throw ArgumentException.
            var returnDictionary = new Dictionary<string, string>();
returnDictionary.Add("id", "i");
returnDictionary.Add("level", "l");
returnDictionary.Add("scene", "s");
returnDictionary.Add("missionId", "mi");
returnDictionary.Add("number", "n");
returnDictionary.Add("event", "e");
returnDictionary.Add("townMissionConditionId", "tmci");
returnDictionary.Add("buildingId", "bi");
returnDictionary.Add("questWorldId", "qwi");
returnDictionary.Add("questAreaId", "qai");
returnDictionary.Add("questStageId", "qsi");
returnDictionary.Add("questEventId", "qei");
returnDictionary.Add("subMissionNo", "smn");
returnDictionary.Add("itemId", "ii");
returnDictionary.Add("teamId", "ti");
returnDictionary.Add("personId", "pi");
returnDictionary.Add("targetRank", "tr");
returnDictionary.Add("targetPoint", "tp");
returnDictionary.Add("targetValue", "tv");
returnDictionary.Add("carryOverValue", "cov");
returnDictionary.Add("money", "m");
returnDictionary.Add("spirit", "s0");
returnDictionary.Add("crystal", "c");
returnDictionary.Add("items", "i1");
returnDictionary.Add("isSecretArea", "isa");
returnDictionary.Add("status", "s2");
returnDictionary.Add("startAt", "sa");
returnDictionary.Add("endAt", "ea");
        
            return returnDictionary;
        }
    }
}
