/*
 * Holds one action skill record in a nested serializable Param. Its public fields have short
 * names, and its properties expose the same values under long names. The abstract model keeps one
 * Param in its result field. It overrides GetColumnNameConverterDictionary to return a table that
 * maps each camelCase column name to the short field that stores it. The field list, the
 * properties and the table have to change together, or a column ends up without a property or
 * without a table entry. Nothing here validates, converts or parses any value.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    /// <summary>
    /// The class is abstract and its constructor is protected, so only a derived class can create
    /// it. On top of BaseModel it adds just the result field and the column table.
    /// </summary>
    public abstract class ActionSkillModelAbstract : BaseModel
    {
        /// <summary>
        /// Because Param is marked [Serializable], field-based serializers see the short names
        /// below and never the property names. Each property reads and writes exactly one of these
        /// fields, so writing through either form changes the same value.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public int i; // Id, 
            public string n; // Name, 
            public string d; // Description, 
            public string aan; // AnimationAssetName, 
            public int oeci; // OmenEffectCategoryId, 
            /// <summary>
            /// oecr and oecc, like ki and ss further down, each hold one raw string. Nothing in
            /// this class splits or parses them, so any code that reads them has to do that itself.
            /// </summary>
            public string oecr; // OmenEffectChangeRaritys, 
            public string oecc; // OmenEffectChangeCards, 
            public int oecci; // OmenEffectChangeCategoryId, 
            public int mi; // MarkId, 
            public int st; // SkillType, 
            public string ki; // KickdataIds, 
            public int p; // Point, 
            public int oep; // OnExecutePoint, 
            public int osp; // OnSuccessPoint, 
            /// <summary>
            /// cs, tgs and sss are floats, while the point fields next to them are ints and cannot
            /// hold a fraction.
            /// </summary>
            public float cs; // ComboSecond, 
            public float tgs; // ToGoalSecond, 
            public float sss; // SkillSuccessSecond, 
            public int ssct; // SkillSuccessCkType, 
            public int tgp; // ToGoalPoint, 
            public int igp; // InGoalPoint, 
            public float or; // OnRate, 
            public int pti; // PlayerTeamId, 
            public int eti; // EnemyTeamId, 
            public int pa; // PlAffiliation, 
            public int pd; // PointDifference, 
            public int tz; // TimeZone, 
            public int fc; // FormCenter, 
            public int sp; // SetPlay, 
            public int gs; // GameScene, 
            public int psoi; // PlayerSupervisionOrderId, 
            public int esoi; // EnemySupervisionOrderId, 
            public int bp; // BallPossession, 
            public int bh; // BallHigh, 
            /// <summary>
            /// bdom and bdlt are two independent floats, and the class keeps no order between them,
            /// so bdom may be larger than bdlt. The same is true of the stamina, tension and target
            /// distance pairs below.
            /// </summary>
            public float bdom; // BallDistOrMore, 
            public float bdlt; // BallDistLessThan, 
            public int bga; // BallGridArea, 
            public int ps; // PositionSetting, 
            public float spom; // StaminaPercentOrMore, 
            public float splt; // StaminaPercentLessThan, 
            public float som; // StaminaOrMore, 
            public float slt; // StaminaLessThan, 
            public float tom; // TensionOrMore, 
            public float tlt; // TensionLessThan, 
            public int pga; // PlayerGridArea, 
            public int pt; // PlayingTime, 
            public int tt; // TargetType, 
            public int tf; // TargetFrendly, 
            public float tdom; // TargetDistOrMore, 
            public float tdlt; // TargetDistLessThan, 
            public int ta; // TargetAction, 
            public int tga; // TargetGridArea, 
            public string ss; // SubStamina, 
            /// <summary>
            /// um, ul and every Use field after them are ints, not bools, so any integer is stored
            /// as given. This class gives no value a meaning.
            /// </summary>
            public int um; // UseMatch, 
            public int ul; // UseLeague, 
            public int utk; // UseTreKick, 
            public int utp; // UseTrePass, 
            public int utkt; // UseTreKickTarget, 
            public int utd; // UseTreDribble, 
            public int utt; // UseTreTackle, 
            public int utv; // UseTreValley, 
            /// <summary>
            /// utp already stores UseTrePass, so UseTrePk is kept in utp0. Any new field also needs
            /// a name that Param does not use yet.
            /// </summary>
            public int utp0; // UseTrePk, 
            /// <summary>
            /// The short names follow no single pattern (ut belongs to UseTre3vs3), so find a field
            /// through its trailing comment or its property, not by its letters.
            /// </summary>
            public int ut; // UseTre3vs3, 
            public int utbkt; // UseTreBallKickTarget, 
            public int utrd; // UseTreRelayDribble, 
            public int ub; // UseBaseball, 
            public int sc; // SortCategory, 
            public int cc; // CategoryColor, 

            /// <summary>
            /// Each property passes straight through to the field in its body, with no checks and
            /// no conversion. For example, setting Point to 5 sets p to 5, and reading p afterwards
            /// returns 5.
            /// </summary>
            public int Id { get { return i; } set { i = value; } }
            public string Name { get { return n; } set { n = value; } }
            public string Description { get { return d; } set { d = value; } }
            public string AnimationAssetName { get { return aan; } set { aan = value; } }
            public int OmenEffectCategoryId { get { return oeci; } set { oeci = value; } }
            public string OmenEffectChangeRaritys { get { return oecr; } set { oecr = value; } }
            public string OmenEffectChangeCards { get { return oecc; } set { oecc = value; } }
            public int OmenEffectChangeCategoryId { get { return oecci; } set { oecci = value; } }
            public int MarkId { get { return mi; } set { mi = value; } }
            public int SkillType { get { return st; } set { st = value; } }
            public string KickdataIds { get { return ki; } set { ki = value; } }
            public int Point { get { return p; } set { p = value; } }
            public int OnExecutePoint { get { return oep; } set { oep = value; } }
            public int OnSuccessPoint { get { return osp; } set { osp = value; } }
            public float ComboSecond { get { return cs; } set { cs = value; } }
            public float ToGoalSecond { get { return tgs; } set { tgs = value; } }
            public float SkillSuccessSecond { get { return sss; } set { sss = value; } }
            public int SkillSuccessCkType { get { return ssct; } set { ssct = value; } }
            public int ToGoalPoint { get { return tgp; } set { tgp = value; } }
            public int InGoalPoint { get { return igp; } set { igp = value; } }
            public float OnRate { get { return or; } set { or = value; } }
            public int PlayerTeamId { get { return pti; } set { pti = value; } }
            public int EnemyTeamId { get { return eti; } set { eti = value; } }
            public int PlAffiliation { get { return pa; } set { pa = value; } }
            public int PointDifference { get { return pd; } set { pd = value; } }
            public int TimeZone { get { return tz; } set { tz = value; } }
            public int FormCenter { get { return fc; } set { fc = value; } }
            public int SetPlay { get { return sp; } set { sp = value; } }
            public int GameScene { get { return gs; } set { gs = value; } }
            public int PlayerSupervisionOrderId { get { return psoi; } set { psoi = value; } }
            public int EnemySupervisionOrderId { get { return esoi; } set { esoi = value; } }
            public int BallPossession { get { return bp; } set { bp = value; } }
            public int BallHigh { get { return bh; } set { bh = value; } }
            public float BallDistOrMore { get { return bdom; } set { bdom = value; } }
            public float BallDistLessThan { get { return bdlt; } set { bdlt = value; } }
            public int BallGridArea { get { return bga; } set { bga = value; } }
            public int PositionSetting { get { return ps; } set { ps = value; } }
            public float StaminaPercentOrMore { get { return spom; } set { spom = value; } }
            public float StaminaPercentLessThan { get { return splt; } set { splt = value; } }
            public float StaminaOrMore { get { return som; } set { som = value; } }
            public float StaminaLessThan { get { return slt; } set { slt = value; } }
            public float TensionOrMore { get { return tom; } set { tom = value; } }
            public float TensionLessThan { get { return tlt; } set { tlt = value; } }
            public int PlayerGridArea { get { return pga; } set { pga = value; } }
            public int PlayingTime { get { return pt; } set { pt = value; } }
            public int TargetType { get { return tt; } set { tt = value; } }
            public int TargetFrendly { get { return tf; } set { tf = value; } }
            public float TargetDistOrMore { get { return tdom; } set { tdom = value; } }
            public float TargetDistLessThan { get { return tdlt; } set { tdlt = value; } }
            public int TargetAction { get { return ta; } set { ta = value; } }
            public int TargetGridArea { get { return tga; } set { tga = value; } }
            public string SubStamina { get { return ss; } set { ss = value; } }
            public int UseMatch { get { return um; } set { um = value; } }
            public int UseLeague { get { return ul; } set { ul = value; } }
            public int UseTreKick { get { return utk; } set { utk = value; } }
            public int UseTrePass { get { return utp; } set { utp = value; } }
            public int UseTreKickTarget { get { return utkt; } set { utkt = value; } }
            public int UseTreDribble { get { return utd; } set { utd = value; } }
            public int UseTreTackle { get { return utt; } set { utt = value; } }
            public int UseTreValley { get { return utv; } set { utv = value; } }
            /// <summary>
            /// This reads utp0, not utp; utp belongs to UseTrePass, so mixing up the two would swap
            /// their values.
            /// </summary>
            public int UseTrePk { get { return utp0; } set { utp0 = value; } }
            public int UseTre3vs3 { get { return ut; } set { ut = value; } }
            public int UseTreBallKickTarget { get { return utbkt; } set { utbkt = value; } }
            public int UseTreRelayDribble { get { return utrd; } set { utrd = value; } }
            public int UseBaseball { get { return ub; } set { ub = value; } }
            public int SortCategory { get { return sc; } set { sc = value; } }
            public int CategoryColor { get { return cc; } set { cc = value; } }

        }

        /// <summary>
        /// The constructor does not assign this field, so it stays null until other code sets it.
        /// Reading result.Id before then throws NullReferenceException.
        /// </summary>
        public Param result;

        /// <summary>
        /// Only derived classes can call this constructor. The explicit base() is the same call C#
        /// would make on its own, and the body sets nothing.
        /// </summary>
        protected ActionSkillModelAbstract():base()
        {
        }

        /// <summary>
        /// A fresh table is built on every call, so a caller can change the returned dictionary
        /// without affecting the next call. Each key is the property name with its first letter
        /// lower-cased, and each value is the field that property wraps.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so "PlayerTeamId" would not match the "playerTeamId" key.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Add throws ArgumentException if the key is already present, so a repeated column
            // name makes the whole call fail instead of replacing the earlier entry.
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("description", "d");
            dictionary.Add("animationAssetName", "aan");
            dictionary.Add("omenEffectCategoryId", "oeci");
            dictionary.Add("omenEffectChangeRaritys", "oecr");
            dictionary.Add("omenEffectChangeCards", "oecc");
            dictionary.Add("omenEffectChangeCategoryId", "oecci");
            dictionary.Add("markId", "mi");
            dictionary.Add("skillType", "st");
            dictionary.Add("kickdataIds", "ki");
            dictionary.Add("point", "p");
            dictionary.Add("onExecutePoint", "oep");
            dictionary.Add("onSuccessPoint", "osp");
            dictionary.Add("comboSecond", "cs");
            dictionary.Add("toGoalSecond", "tgs");
            dictionary.Add("skillSuccessSecond", "sss");
            dictionary.Add("skillSuccessCkType", "ssct");
            dictionary.Add("toGoalPoint", "tgp");
            dictionary.Add("inGoalPoint", "igp");
            dictionary.Add("onRate", "or");
            dictionary.Add("playerTeamId", "pti");
            dictionary.Add("enemyTeamId", "eti");
            dictionary.Add("plAffiliation", "pa");
            dictionary.Add("pointDifference", "pd");
            dictionary.Add("timeZone", "tz");
            dictionary.Add("formCenter", "fc");
            dictionary.Add("setPlay", "sp");
            dictionary.Add("gameScene", "gs");
            dictionary.Add("playerSupervisionOrderId", "psoi");
            dictionary.Add("enemySupervisionOrderId", "esoi");
            dictionary.Add("ballPossession", "bp");
            dictionary.Add("ballHigh", "bh");
            dictionary.Add("ballDistOrMore", "bdom");
            dictionary.Add("ballDistLessThan", "bdlt");
            dictionary.Add("ballGridArea", "bga");
            dictionary.Add("positionSetting", "ps");
            dictionary.Add("staminaPercentOrMore", "spom");
            dictionary.Add("staminaPercentLessThan", "splt");
            dictionary.Add("staminaOrMore", "som");
            dictionary.Add("staminaLessThan", "slt");
            dictionary.Add("tensionOrMore", "tom");
            dictionary.Add("tensionLessThan", "tlt");
            dictionary.Add("playerGridArea", "pga");
            dictionary.Add("playingTime", "pt");
            dictionary.Add("targetType", "tt");
            dictionary.Add("targetFrendly", "tf");
            dictionary.Add("targetDistOrMore", "tdom");
            dictionary.Add("targetDistLessThan", "tdlt");
            dictionary.Add("targetAction", "ta");
            dictionary.Add("targetGridArea", "tga");
            dictionary.Add("subStamina", "ss");
            dictionary.Add("useMatch", "um");
            dictionary.Add("useLeague", "ul");
            dictionary.Add("useTreKick", "utk");
            dictionary.Add("useTrePass", "utp");
            dictionary.Add("useTreKickTarget", "utkt");
            dictionary.Add("useTreDribble", "utd");
            dictionary.Add("useTreTackle", "utt");
            dictionary.Add("useTreValley", "utv");
            // This maps to utp0 rather than utp, because useTrePass above already uses utp.
            dictionary.Add("useTrePk", "utp0");
            dictionary.Add("useTre3vs3", "ut");
            dictionary.Add("useTreBallKickTarget", "utbkt");
            dictionary.Add("useTreRelayDribble", "utrd");
            dictionary.Add("useBaseball", "ub");
            dictionary.Add("sortCategory", "sc");
            dictionary.Add("categoryColor", "cc");
            // The table has 67 entries, one for each of the 67 fields in Param. A field given no
            // entry here would get no column name from this table.
            return dictionary;
        }
    }
}
