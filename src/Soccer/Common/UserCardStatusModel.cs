/*
 * Holds one user card's status as read from the API. Short-named public fields receive the
 * response values, and each has a readable property that reads and writes that same field.
 * GetParameterList folds the stats into six display values, using goalkeeper or field-player sums
 * depending on IsGK. GetTotalPower adds those six values, and GetSubParameterList subtracts two
 * such lists item by item. GetColumnNameConverterDictionary maps long API column names onto the
 * short field names, so those columns can still land in the right fields.
 */
namespace Soccer.Common
{
    /// <summary>
    /// The card data lives in the nested Param; this outer class adds only the column-name map used
    /// for conversion.
    /// </summary>
    public class UserCardStatusModel : BaseModel
    {
        /// <summary>
        /// Every calculation below is a member of Param, so callers reach GetParameterList, Level,
        /// IsGK and the rest through this field.
        /// </summary>
        public Param result;
        /// <summary>
        /// Paramは必ず用意します.
        /// ただし中身が空でも動作します.
        /// ここに用意したフィールド名がAPIレスポンスのフィールド名と一致する場合、自動的に変数にコピーされます.
        /// </summary>
        [System.Serializable]
        public class Param : BaseParam
        {
            /// <summary>
            /// Each short field here is paired with a property further down that gets and sets it
            /// directly, so writing through either name changes the same stored value.
            /// </summary>
            public int pi;
            public int r;
            public int ct;
            public int rbn;
            public string sn;
            public string gan;
            public string igan;
            public int sp;
            public int sb;
            public int svb;
            public int shp;
            public int shb;
            public int sa;
            public int sr;
            public int dms;
            public int tp;
            public int tft;
            public int tfr;
            public int pcp;
            public int pcr;
            public int pp;
            public int pb;
            public int pbr;
            public int pvb;
            public int phb;
            public int btfr;
            public int btr;
            public int bkp;
            /// <summary>
            /// pcp0 backs PowerChargePower, while pcp is a separate field that backs PassCutPower;
            /// the converter keeps them apart as powerChargePower and passCutPower.
            /// </summary>
            public int pcp0;
            public int pdfp;
            public int pti;
            /// <summary>
            /// sm backs SpeedMax, but sm1 below backs StaminaMax; both feed GetParameterList, so
            /// swapping them would change the fourth and sixth display values.
            /// </summary>
            public int sm;
            public int srr;
            public int sbcr;
            public int sm1;
            public int ss;
            /// <summary>
            /// sa2 backs StaminaAdd and is distinct from sa, which backs ShootAbility.
            /// </summary>
            public int sa2;
            public int gfoms;
            public int gfor;
            public int grms;
            public int gr;
            public int grft;
            public int gcr;
            public int gcp;
            public int ghp;
            public int ghr;
            public int gpt;
            public int spm;
            public int spa;
            public int fka;
            public int pka;
            public int zdw;
            public int gcs;
            public int br;
            public int gpc;
            /// <summary>
            /// c backs Creativity and c3 backs Cooperativeness; the digit does not line up with any
            /// slot number.
            /// </summary>
            public int c;
            public int c3;
            public int e;
            public int s;
            public int asi;
            public int asi2;
            public int asi3;
            public int asi4;
            public int asi5;
            public int aslv;
            public int aslv2;
            public int aslv3;
            public int aslv4;
            public int aslv5;
            /// <summary>
            /// PassiveSkillId1 reads psi, while PassiveSkillId2 to PassiveSkillId6 read psi4 to
            /// psi8, so a field's suffix is not its slot number; GetPasiveSkillId follows the
            /// property numbering.
            /// </summary>
            public int psi;
            public int psi4;
            public int psi5;
            public int psi6;
            public int psi7;
            public int psi8;
            public int lsi;
            public int ga;
            public int rn;
            public string n;
            public string sn2;
            public int un0;
            public int ti;
            public int df;
            public int p1;
            public int mi;
            /// <summary>
            /// These two wrappers sit among the fields, but they behave like the property block
            /// below; their fields are reached by the goalAnimationName and inGameAnimationName
            /// converter keys.
            /// </summary>
            public string GoalAnimationName { get { return gan; } set { gan = value; } }
            public string InGameAnimationName { get { return igan; } set { igan = value; } }
            /// <summary>
            /// i is a long, unlike the other ids here, and IsHelper treats a value of 0 as the
            /// helper case.
            /// </summary>
            public long i;
            public int ui;
            public int ci;
            public int suco;
            public int sucd;
            public int suct;
            public int sucp;
            public int sucs;
            public int sucs0;
            public int sucas;
            /// <summary>
            /// lbc is wrapped by LimitBreakCount, but it is not part of Level and has no converter
            /// entry.
            /// </summary>
            public int lbc;

            public int PersonId { get { return pi; } set { pi = value; } }
            public int Rarity { get { return r; } set { r = value; } }
            public int CardType { get { return ct; } set { ct = value; } }
            public int RarityBehaviorNo { get { return rbn; } set { rbn = value; } }
            public string SpecialName { get { return sn; } set { sn = value; } }
            public int ShootPower { get { return sp; } set { sp = value; } }
            public int ShootBlur { get { return sb; } set { sb = value; } }
            public int ShootVolleyBlur { get { return svb; } set { svb = value; } }
            public int ShootHeadPower { get { return shp; } set { shp = value; } }
            public int ShootHeadBlur { get { return shb; } set { shb = value; } }
            public int ShootAbility { get { return sa; } set { sa = value; } }
            public int ShootRange { get { return sr; } set { sr = value; } }
            public int DribbleMaxSpeed { get { return dms; } set { dms = value; } }
            public int TacklePower { get { return tp; } set { tp = value; } }
            public int TackleFreezeTime { get { return tft; } set { tft = value; } }
            public int TackleFoulRate { get { return tfr; } set { tfr = value; } }
            public int PassCutPower { get { return pcp; } set { pcp = value; } }
            public int PassCutRange { get { return pcr; } set { pcr = value; } }
            public int PassPower { get { return pp; } set { pp = value; } }
            public int PassBlur { get { return pb; } set { pb = value; } }
            public int PassBlurRange { get { return pbr; } set { pbr = value; } }
            public int PassVolleyBlur { get { return pvb; } set { pvb = value; } }
            public int PassHeadBlur { get { return phb; } set { phb = value; } }
            public int BallTrapFailRate { get { return btfr; } set { btfr = value; } }
            public int BallTrapResponse { get { return btr; } set { btr = value; } }
            public int BallKeepPower { get { return bkp; } set { bkp = value; } }
            public int PowerChargePower { get { return pcp0; } set { pcp0 = value; } }
            public int PowerDogFightPower { get { return pdfp; } set { pdfp = value; } }
            public int PowerThrowIn { get { return pti; } set { pti = value; } }
            public int SpeedMax { get { return sm; } set { sm = value; } }
            public int SpeedRunResponse { get { return srr; } set { srr = value; } }
            public int SpeedBallChaseRate { get { return sbcr; } set { sbcr = value; } }
            public int StaminaMax { get { return sm1; } set { sm1 = value; } }
            public int StaminaSub { get { return ss; } set { ss = value; } }
            public int StaminaAdd { get { return sa2; } set { sa2 = value; } }
            public int GkFlyOutMaxSpeed { get { return gfoms; } set { gfoms = value; } }
            public int GkFlyOutRange { get { return gfor; } set { gfor = value; } }
            public int GkResponseMaxSpeed { get { return grms; } set { grms = value; } }
            public int GkResponse { get { return gr; } set { gr = value; } }
            public int GkResponseFreezeTime { get { return grft; } set { grft = value; } }
            public int GkCatchRange { get { return gcr; } set { gcr = value; } }
            public int GkCatchPower { get { return gcp; } set { gcp = value; } }
            public int GkHighPower { get { return ghp; } set { ghp = value; } }
            public int GkHighResponse { get { return ghr; } set { ghr = value; } }
            public int GkPowerThrow { get { return gpt; } set { gpt = value; } }
            public int SkillPointMax { get { return spm; } set { spm = value; } }
            public int SkillPointAdd { get { return spa; } set { spa = value; } }
            public int FreeKickAbility { get { return fka; } set { fka = value; } }
            public int PenaltyKickAbility { get { return pka; } set { pka = value; } }
            public int ZoneDefenceWidth { get { return zdw; } set { zdw = value; } }
            public int GkColliderSize { get { return gcs; } set { gcs = value; } }
            public int BodyRange { get { return br; } set { br = value; } }
            public int GkPoorCourse { get { return gpc; } set { gpc = value; } }
            public int Creativity { get { return c; } set { c = value; } }
            public int Cooperativeness { get { return c3; } set { c3 = value; } }
            public int Emotionality { get { return e; } set { e = value; } }
            public int Solidity { get { return s; } set { s = value; } }
            public int ActionSkillId { get { return asi; } set { asi = value; } }
            public int ActionSkillId2 { get { return asi2; } set { asi2 = value; } }
            public int ActionSkillId3 { get { return asi3; } set { asi3 = value; } }
            public int ActionSkillId4 { get { return asi4; } set { asi4 = value; } }
            public int ActionSkillId5 { get { return asi5; } set { asi5 = value; } }
            public int ActionSkillLv { get { return aslv; } set { aslv = value; } }
            public int ActionSkillLv2 { get { return aslv2; } set { aslv2 = value; } }
            public int ActionSkillLv3 { get { return aslv3; } set { aslv3 = value; } }
            public int ActionSkillLv4 { get { return aslv4; } set { aslv4 = value; } }
            public int ActionSkillLv5 { get { return aslv5; } set { aslv5 = value; } }
            public int PassiveSkillId1 { get { return psi; } set { psi = value; } }
            public int PassiveSkillId2 { get { return psi4; } set { psi4 = value; } }
            public int PassiveSkillId3 { get { return psi5; } set { psi5 = value; } }
            public int PassiveSkillId4 { get { return psi6; } set { psi6 = value; } }
            public int PassiveSkillId5 { get { return psi7; } set { psi7 = value; } }
            public int PassiveSkillId6 { get { return psi8; } set { psi8 = value; } }
            public int LeaderSkillId { get { return lsi; } set { lsi = value; } }
            public int GoodArea { get { return ga; } set { ga = value; } }
            public int RegistrationNumber { get { return rn; } set { rn = value; } }
            public string Name { get { return n; } set { n = value; } }
            public string ShortName { get { return sn2; } set { sn2 = value; } }
            public int UniformNumber { get { return un0; } set { un0 = value; } }
            public int TeamId { get { return ti; } set { ti = value; } }
            public int DominantFoot { get { return df; } set { df = value; } }
            public int Position { get { return p1; } set { p1 = value; } }
            public int ModelId { get { return mi; } set { mi = value; } }
            public long Id { get { return i; } set { i = value; } }
            public int UserId { get { return ui; } set { ui = value; } }
            public int CardId { get { return ci; } set { ci = value; } }
            public int SkillUpCountOffense { get { return suco; } set { suco = value; } }
            public int SkillUpCountDefense { get { return sucd; } set { sucd = value; } }
            public int SkillUpCountTechnique { get { return suct; } set { suct = value; } }
            public int SkillUpCountPower { get { return sucp; } set { sucp = value; } }
            public int SkillUpCountSpeed { get { return sucs; } set { sucs = value; } }
            public int SkillUpCountStamina { get { return sucs0; } set { sucs0 = value; } }
            public int SkillUpCountActionSkill { get { return sucas; } set { sucas = value; } }
            public int LimitBreakCount { get { return lbc; } set { lbc = value; } }

            /// <summary>
            /// The FP/GK model types and uniform ids come in pairs, one per role, and none of these
            /// underscore fields has a key in GetColumnNameConverterDictionary.
            /// </summary>
            public CharaLoadDataPlayer.ModelType _mtFP;
            public CharaLoadDataPlayer.ModelType _mtGK;
            public int _uFP;
            public int _uGK;

            public CharaLoadDataPlayer.ModelType ModelTypeFP { get { return _mtFP; } set { _mtFP = value; } }
            public CharaLoadDataPlayer.ModelType ModelTypeGK { get { return _mtGK; } set { _mtGK = value; } }
            public int UniformIdFP { get { return _uFP; } set { _uFP = value; } }
            public int UniformIdGK { get { return _uGK; } set { _uGK = value; } }

            /// <summary>
            /// These have no converter entry either; they change only through a matching response
            /// field name or through the setters below.
            /// </summary>
            public string _snf;
            public string _gnf;
            public string _bdst;
            public int _cmnFP;
            public int _cmnGK;

            public string SpikeNameFix { get { return _snf; } set { _snf = value; } }
            public string GloveNameFix { get { return _gnf; } set { _gnf = value; } }
            public string BirthDayString { get { return _bdst; } set { _bdst = value; } }
            public int captainMarkNoFP { get { return _cmnFP; } set { _cmnFP = value; } }
            public int captainMarkNoGK { get { return _cmnGK; } set { _cmnGK = value; } }

            #region カードパラメータ 算出関連
            /// <summary>
            /// Returns a new six-item list each call, in a fixed order that GetSubParameterList and
            /// GetTotalPower depend on: three averaged pairs, then SpeedMax, PowerChargePower and
            /// StaminaMax taken as they are.
            /// </summary>
            public System.Collections.Generic.List<int> GetParameterList()
            {
                System.Collections.Generic.List<int> paramList;
                // scoutのレーダーチャートのパラメーター取得の計算をもとに算出

                if (IsGK)
                {
                    paramList = new System.Collections.Generic.List<int>();
                    // Dividing by 2f keeps the half before CeilToInt rounds up; for example
                    // GkFlyOutRange 71 and GkResponseMaxSpeed 80 give 151 / 2f = 75.5, which
                    // becomes 76, whereas integer division would give 75.
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.GkFlyOutRange + GkResponseMaxSpeed) / 2f));
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.GkCatchPower + GkHighPower) / 2f));
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.PassBlur + BallKeepPower) / 2f));
                    // The last three values are the same fields in both branches, so only the
                    // first two items differ between goalkeepers and field players.
                    paramList.Add(this.SpeedMax);
                    paramList.Add(this.PowerChargePower);
                    paramList.Add(this.StaminaMax);

                    return paramList;
                }
                else
                {
                    paramList = new System.Collections.Generic.List<int>();
                    // For field players the first pair is shooting and dribbling, and the second
                    // is tackling and pass cutting; for example ShootPower 60 and DribbleMaxSpeed
                    // 65 give 62.5, rounded up to 63.
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.ShootPower + DribbleMaxSpeed) / 2f));
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.TacklePower + PassCutPower) / 2f));
                    // This third item uses the same PassBlur and BallKeepPower average as the
                    // goalkeeper branch.
                    paramList.Add(UnityEngine.Mathf.CeilToInt((this.PassBlur + BallKeepPower) / 2f));
                    paramList.Add(this.SpeedMax);
                    paramList.Add(this.PowerChargePower);
                    paramList.Add(this.StaminaMax);


                    return paramList;
                }

            }

            /// <summary>
            /// Adds the six values from GetParameterList, so it inherits that method's rounding.
            /// For example, averages 76, 63 and 50 plus 40, 55 and 70 give 354.
            /// </summary>
            public int GetTotalPower()
            {
                int total = 0;

                foreach (int param in GetParameterList())
                {
                    total += param;
                }

                return total;
            }

            /// <summary>
            /// Builds a new list of subFrom[k] - sub[k], for example [80, 70] minus [75, 72] gives
            /// [5, -2]. The loop length comes from subFrom, so sub must have at least as many
            /// items, or the List indexer throws ArgumentOutOfRangeException. Extra items in sub
            /// are ignored.
            /// </summary>
            public static System.Collections.Generic.List<int> GetSubParameterList(System.Collections.Generic.List<int> subFrom, System.Collections.Generic.List<int> sub)
            {

                System.Collections.Generic.List<int> paramList = new System.Collections.Generic.List<int>();
                for (int idx = 0; idx < subFrom.Count; idx++)
                {
                    // Results can be negative when sub holds the larger value; nothing clamps
                    // them.
                    paramList.Add(subFrom[idx] - sub[idx]);
                }

                return paramList;

            }

            /// <summary>
            /// Maps slot numbers 1 to 6 onto the passive skill properties. Any other number,
            /// including 0 or 7, matches no case and returns the starting value of 0.
            /// </summary>
            public int GetPasiveSkillId(int no)
            {
                // 0 is returned both for an out-of-range slot and for a slot whose stored id is 0,
                // so callers cannot tell the two apart.
                var id = 0;
                switch (no)
                {
                    case 1:
                        id = PassiveSkillId1;
                        break;
                    case 2:
                        id = PassiveSkillId2;
                        break;
                    case 3:
                        id = PassiveSkillId3;
                        break;
                    case 4:
                        id = PassiveSkillId4;
                        break;
                    case 5:
                        id = PassiveSkillId5;
                        break;
                    case 6:
                        id = PassiveSkillId6;
                        break;
                }
                return id;
            }


            /// <summary>
            /// Adds the six skill-up counts for offense, defense, technique, power, speed and
            /// stamina, then adds 1, so a card with no skill-ups is level 1.
            /// SkillUpCountActionSkill and LimitBreakCount are not counted; counts of 2, 0, 1, 0, 0
            /// and 3 give level 7.
            /// </summary>
            public int Level
            {
                get
                {
                    return SkillUpCountOffense + SkillUpCountDefense + SkillUpCountTechnique + SkillUpCountPower + SkillUpCountSpeed + SkillUpCountStamina + 1;
                }
            }

            /// <summary>
            /// True whenever Id is 0, which is also the value a long field has when nothing sets
            /// it.
            /// </summary>
            public bool IsHelper
            {
                get
                {
                    return Id == 0;
                }
            }

            /// <summary>
            /// GetParameterList picks its goalkeeper branch from this, based only on Position being
            /// 4.
            /// </summary>
            public bool IsGK
            {
                get
                {
                    return Position == 4;
                }
            }
            #endregion
        }


        /// <summary>
        /// ddlIndex　取得失敗時などで　usercardstatus カラムで検業
        /// </summary>
        /// <returns>The column name converter dictionary.</returns>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {

            // Builds a new dictionary on each call. Adding a key that is already present would
            // make Dictionary.Add throw ArgumentException, so every key below must stay unique.
            System.Collections.Generic.Dictionary<string, string> dicList = new System.Collections.Generic.Dictionary<string, string>();
            // Only the columns listed here are converted; fields such as ct, rbn, sn, n and the
            // underscore fields have no entry.
            dicList.Add("id", "i");
            dicList.Add("personId", "pi");
            dicList.Add("rarity", "r");
            dicList.Add("shootPower", "sp");
            dicList.Add("shootBlur", "sb");
            dicList.Add("shootVolleyBlur", "svb");
            dicList.Add("shootHeadPower", "shp");
            dicList.Add("shootHeadBlur", "shb");
            dicList.Add("shootAbility", "sa");
            dicList.Add("shootRange", "sr");
            dicList.Add("dribbleMaxSpeed", "dms");
            dicList.Add("tacklePower", "tp");
            dicList.Add("tackleFreezeTime", "tft");
            dicList.Add("tackleFoulRate", "tfr");
            dicList.Add("passCutPower", "pcp");
            dicList.Add("passCutRange", "pcr");
            dicList.Add("passPower", "pp");
            dicList.Add("passBlur", "pb");
            dicList.Add("passBlurRange", "pbr");
            dicList.Add("passVolleyBlur", "pvb");
            dicList.Add("passHeadBlur", "phb");
            dicList.Add("ballTrapFailRate", "btfr");
            dicList.Add("ballTrapResponse", "btr");
            dicList.Add("ballKeepPower", "bkp");
            dicList.Add("powerChargePower", "pcp0");
            dicList.Add("powerDogFightPower", "pdfp");
            dicList.Add("powerThrowIn", "pti");
            dicList.Add("speedMax", "sm");
            dicList.Add("speedRunResponse", "srr");
            dicList.Add("speedBallChaseRate", "sbcr");
            dicList.Add("staminaMax", "sm1");
            dicList.Add("staminaSub", "ss");
            dicList.Add("staminaAdd", "sa2");
            dicList.Add("gkFlyOutMaxSpeed", "gfoms");
            dicList.Add("gkFlyOutRange", "gfor");
            dicList.Add("gkResponseMaxSpeed", "grms");
            dicList.Add("gkResponse", "gr");
            dicList.Add("gkResponseFreezeTime", "grft");
            dicList.Add("gkCatchRange", "gcr");
            dicList.Add("gkCatchPower", "gcp");
            dicList.Add("gkHighPower", "ghp");
            dicList.Add("gkHighResponse", "ghr");
            dicList.Add("gkPowerThrow", "gpt");
            dicList.Add("skillPointMax", "spm");
            dicList.Add("skillPointAdd", "spa");
            dicList.Add("freeKickAbility", "fka");
            dicList.Add("penaltyKickAbility", "pka");
            dicList.Add("zoneDefenceWidth", "zdw");
            dicList.Add("gkColliderSize", "gcs");
            dicList.Add("bodyRange", "br");
            dicList.Add("gkPoorCourse", "gpc");
            dicList.Add("creativity", "c");
            dicList.Add("cooperativeness", "c3");
            dicList.Add("emotionality", "e");
            dicList.Add("solidity", "s");
            dicList.Add("actionSkillId", "asi");
            dicList.Add("actionSkillId2", "asi2");
            dicList.Add("actionSkillId3", "asi3");
            dicList.Add("actionSkillId4", "asi4");
            dicList.Add("actionSkillId5", "asi5");
            dicList.Add("actionSkillLv", "aslv");
            dicList.Add("actionSkillLv2", "aslv2");
            dicList.Add("actionSkillLv3", "aslv3");
            dicList.Add("actionSkillLv4", "aslv4");
            dicList.Add("actionSkillLv5", "aslv5");
            dicList.Add("passiveSkillId1", "psi");
            dicList.Add("passiveSkillId2", "psi4");
            dicList.Add("passiveSkillId3", "psi5");
            dicList.Add("passiveSkillId4", "psi6");
            dicList.Add("passiveSkillId5", "psi7");
            dicList.Add("passiveSkillId6", "psi8");
            dicList.Add("leaderSkillId", "lsi");
            dicList.Add("skillTreeId", "sti");
            dicList.Add("goodArea", "ga");
            // convertItem maps onto cvi, which has no matching field in Param, so CardId is left as is.
            dicList.Add("convertItem", "cvi");
            dicList.Add("tradeFlag", "tf");
            dicList.Add("goalAnimationName", "gan");
            dicList.Add("inGameAnimationName", "igan");

            return dicList;
        }
    }
}
