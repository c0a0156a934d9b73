/*
 * Describes one card record as a serializable parameter bag, and gives the table that links each
 * long column name to the short field that stores it. Param keeps every value in a public field
 * with a short name and wraps it in a property with a readable name. The field and its property
 * read and write the same storage, so setting ShootPower and then reading sp gives the same value.
 * GetColumnNameConverterDictionary pairs the 72 column names with those 72 fields, in the order
 * they are declared. The class is abstract and its constructor is protected, so any instance is a
 * derived card model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// カードのパラメータ群
    /// </summary>
    public abstract class CardModelAbstract :BaseModel
    {
        /// <summary>
        /// Marked Serializable so Unity's serializer can handle it. That serializer stores public
        /// fields and skips properties, so the short fields such as i, pi and r are what get
        /// written and read. The properties only give code readable names. The new modifier hides
        /// any member named Param inherited from BaseModel, so lookup through BaseModel does not
        /// reach this class.
        /// </summary>
        [Serializable]
        public new class Param : BaseParam
        {
            /// <summary>
            /// Each field pairs with the property on the next line. The getter and setter touch
            /// only that field and do no checks, so any int, including zero or a negative value, is
            /// stored as given.
            /// </summary>
            public int i;
            public int Id { set { i = value; } get { return i; } }
            public int pi;
            public int PersonId { set { pi = value; } get { return pi; } }
            public int r;
            public int Rarity { set { r = value; } get { return r; } }
            public int rbn;
            public int RarityBehaviorNo { set { rbn = value; } get { return rbn; } }
            public int ct;
            public int CardType { set { ct = value; } get { return ct; } }
            /// <summary>
            /// String fields such as sn, gan and igan are null, not empty, until something assigns
            /// them. The int fields start at 0.
            /// </summary>
            public string sn;
            public string SpecialName { set { sn = value; } get { return sn; } }
            public string gan;
            public string GoalAnimationName { set { gan = value; } get { return gan; } }
            public string igan;
            public string InGameAnimationName { set { igan = value; } get { return igan; } }
            public int sp;
            public int ShootPower { set { sp = value; } get { return sp; } }
            public int sb;
            public int ShootBlur { set { sb = value; } get { return sb; } }
            public int svb;
            public int ShootVolleyBlur { set { svb = value; } get { return svb; } }
            public int shp;
            public int ShootHeadPower { set { shp = value; } get { return shp; } }
            public int shb;
            public int ShootHeadBlur { set { shb = value; } get { return shb; } }
            public int sa;
            public int ShootAbility { set { sa = value; } get { return sa; } }
            public int sr;
            public int ShootRange { set { sr = value; } get { return sr; } }
            public int dms;
            public int DribbleMaxSpeed { set { dms = value; } get { return dms; } }
            public int tp;
            public int TacklePower { set { tp = value; } get { return tp; } }
            public int tft;
            public int TackleFreezeTime { set { tft = value; } get { return tft; } }
            public int tfr;
            public int TackleFoulRate { set { tfr = value; } get { return tfr; } }
            public int pcp;
            public int PassCutPower { set { pcp = value; } get { return pcp; } }
            public int pcr;
            public int PassCutRange { set { pcr = value; } get { return pcr; } }
            public int pp;
            public int PassPower { set { pp = value; } get { return pp; } }
            public int pb;
            public int PassBlur { set { pb = value; } get { return pb; } }
            public int pbr;
            public int PassBlurRange { set { pbr = value; } get { return pbr; } }
            public int pvb;
            public int PassVolleyBlur { set { pvb = value; } get { return pvb; } }
            public int phb;
            public int PassHeadBlur { set { phb = value; } get { return phb; } }
            public int btfr;
            public int BallTrapFailRate { set { btfr = value; } get { return btfr; } }
            public int btr;
            public int BallTrapResponse { set { btr = value; } get { return btr; } }
            public int bkp;
            public int BallKeepPower { set { bkp = value; } get { return bkp; } }
            /// <summary>
            /// pcp0 backs PowerChargePower and is a separate field from pcp, which backs
            /// PassCutPower. Keep the two apart when editing the mapping below.
            /// </summary>
            public int pcp0;
            public int PowerChargePower { set { pcp0 = value; } get { return pcp0; } }
            public int pdfp;
            public int PowerDogFightPower { set { pdfp = value; } get { return pdfp; } }
            public int pti;
            public int PowerThrowIn { set { pti = value; } get { return pti; } }
            public int sm;
            public int SpeedMax { set { sm = value; } get { return sm; } }
            public int srr;
            public int SpeedRunResponse { set { srr = value; } get { return srr; } }
            public int sbcr;
            public int SpeedBallChaseRate { set { sbcr = value; } get { return sbcr; } }
            /// <summary>
            /// sm1 backs StaminaMax, while sm backs SpeedMax a few lines above. Both are separate
            /// ints.
            /// </summary>
            public int sm1;
            public int StaminaMax { set { sm1 = value; } get { return sm1; } }
            public int ss;
            public int StaminaSub { set { ss = value; } get { return ss; } }
            /// <summary>
            /// sa2 backs StaminaAdd and is unrelated to sa, which backs ShootAbility.
            /// </summary>
            public int sa2;
            public int StaminaAdd { set { sa2 = value; } get { return sa2; } }
            public int gfoms;
            public int GkFlyOutMaxSpeed { set { gfoms = value; } get { return gfoms; } }
            public int gfor;
            public int GkFlyOutRange { set { gfor = value; } get { return gfor; } }
            public int grms;
            public int GkResponseMaxSpeed { set { grms = value; } get { return grms; } }
            public int gr;
            public int GkResponse { set { gr = value; } get { return gr; } }
            public int grft;
            public int GkResponseFreezeTime { set { grft = value; } get { return grft; } }
            public int gcr;
            public int GkCatchRange { set { gcr = value; } get { return gcr; } }
            public int gcp;
            public int GkCatchPower { set { gcp = value; } get { return gcp; } }
            public int ghp;
            public int GkHighPower { set { ghp = value; } get { return ghp; } }
            public int ghr;
            public int GkHighResponse { set { ghr = value; } get { return ghr; } }
            public int gpt;
            public int GkPowerThrow { set { gpt = value; } get { return gpt; } }
            public int spm;
            public int SkillPointMax { set { spm = value; } get { return spm; } }
            public int spa;
            public int SkillPointAdd { set { spa = value; } get { return spa; } }
            public int fka;
            public int FreeKickAbility { set { fka = value; } get { return fka; } }
            public int pka;
            public int PenaltyKickAbility { set { pka = value; } get { return pka; } }
            public int zdw;
            public int ZoneDefenceWidth { set { zdw = value; } get { return zdw; } }
            public int gcs;
            public int GkColliderSize { set { gcs = value; } get { return gcs; } }
            public int br;
            public int BodyRange { set { br = value; } get { return br; } }
            public int gpc;
            public int GkPoorCourse { set { gpc = value; } get { return gpc; } }
            public int c;
            public int Creativity { set { c = value; } get { return c; } }
            /// <summary>
            /// c3 backs Cooperativeness, while c backs Creativity just above.
            /// </summary>
            public int c3;
            public int Cooperativeness { set { c3 = value; } get { return c3; } }
            public int e;
            public int Emotionality { set { e = value; } get { return e; } }
            public int s;
            public int Solidity { set { s = value; } get { return s; } }
            public int asi;
            public int ActionSkillId { set { asi = value; } get { return asi; } }
            /// <summary>
            /// Passive skill slot numbers do not match their field numbers. Slot 1 uses psi and
            /// slots 2 to 6 use psi4 to psi8, so PassiveSkillId3, for example, reads and writes
            /// psi5.
            /// </summary>
            public int psi;
            public int PassiveSkillId1 { set { psi = value; } get { return psi; } }
            public int psi4;
            public int PassiveSkillId2 { set { psi4 = value; } get { return psi4; } }
            public int psi5;
            public int PassiveSkillId3 { set { psi5 = value; } get { return psi5; } }
            public int psi6;
            public int PassiveSkillId4 { set { psi6 = value; } get { return psi6; } }
            public int psi7;
            public int PassiveSkillId5 { set { psi7 = value; } get { return psi7; } }
            public int psi8;
            public int PassiveSkillId6 { set { psi8 = value; } get { return psi8; } }
            public int lsi;
            public int LeaderSkillId { set { lsi = value; } get { return lsi; } }
            public int sti;
            public int SkillTreeId { set { sti = value; } get { return sti; } }
            public int ga;
            public int GoodArea { set { ga = value; } get { return ga; } }
            /// <summary>
            /// ConvertItem is a string, unlike the int IDs around it, so it keeps whatever text is
            /// stored and nothing here parses it.
            /// </summary>
            public string ci;
            public string ConvertItem { set { ci = value; } get { return ci; } }
            public int up;
            public int UsePurpose { set { up = value; } get { return up; } }
        };
        /// <summary>
        /// The single card record this model holds. Nothing in this class assigns it, so it stays
        /// null until other code sets it.
        /// </summary>
        public Param result;

        /// <summary>
        /// Empty apart from chaining to BaseModel's constructor, so any setup happens in BaseModel
        /// or in the derived class.
        /// </summary>
        protected CardModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Builds a fresh dictionary on every call, so a caller can change the returned map without
		/// affecting later calls. Keys are camelCase column names. Each value spells the exact name
		/// of a Param field, not the name of its property.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			// This local named result hides the result field for the rest of the method. The
			// returned dictionary has nothing to do with the card record.
			Dictionary<string, string> result = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException on a repeated key, so listing a column name
            // twice would make every call fail. Keep the keys unique. If a field is renamed, its
            // value string here has to change with it, or the pairing breaks.
            result.Add("id",                    "i");
            result.Add("personId",              "pi");
            result.Add("rarity",                "r");
            result.Add("rarityBehaviorNo",      "rbn");
            result.Add("cardType",              "ct");
            result.Add("specialName",           "sn");
            result.Add("goalAnimationName",     "gan");
            result.Add("inGameAnimationName",   "igan");
            result.Add("shootPower",            "sp");
            result.Add("shootBlur",             "sb");
            result.Add("shootVolleyBlur",       "svb");
            result.Add("shootHeadPower",        "shp");
            result.Add("shootHeadBlur",         "shb");
            result.Add("shootAbility",          "sa");
            result.Add("shootRange",            "sr");
            result.Add("dribbleMaxSpeed",       "dms");
            result.Add("tacklePower",           "tp");
            result.Add("tackleFreezeTime",      "tft");
            result.Add("tackleFoulRate",        "tfr");
            result.Add("passCutPower",          "pcp");
            result.Add("passCutRange",          "pcr");
            result.Add("passPower",             "pp");
            result.Add("passBlur",              "pb");
            result.Add("passBlurRange",         "pbr");
            result.Add("passVolleyBlur",        "pvb");
            result.Add("passHeadBlur",          "phb");
            result.Add("ballTrapFailRate",      "btfr");
            result.Add("ballTrapResponse",      "btr");
            result.Add("ballKeepPower",         "bkp");
            // Goes to pcp0, not pcp, because pcp is already the target of passCutPower above.
            result.Add("powerChargePower",      "pcp0");
            result.Add("powerDogFightPower",    "pdfp");
            result.Add("powerThrowIn",          "pti");
            result.Add("speedMax",              "sm");
            result.Add("speedRunResponse",      "srr");
            result.Add("speedBallChaseRate",    "sbcr");
            // staminaMax, staminaSub and staminaAdd go to sm1, ss and sa2. sm and sa already
            // belong to speedMax and shootAbility.
            result.Add("staminaMax",            "sm1");
            result.Add("staminaSub",            "ss");
            result.Add("staminaAdd",            "sa2");
            result.Add("gkFlyOutMaxSpeed",      "gfoms");
            result.Add("gkFlyOutRange",         "gfor");
            result.Add("gkResponseMaxSpeed",    "grms");
            result.Add("gkResponse",            "gr");
            result.Add("gkResponseFreezeTime",  "grft");
            result.Add("gkCatchRange",          "gcr");
            result.Add("gkCatchPower",          "gcp");
            result.Add("gkHighPower",           "ghp");
            result.Add("gkHighResponse",        "ghr");
            result.Add("gkPowerThrow",          "gpt");
            result.Add("skillPointMax",         "spm");
            result.Add("skillPointAdd",         "spa");
            result.Add("freeKickAbility",       "fka");
            result.Add("penaltyKickAbility",    "pka");
            result.Add("zoneDefenceWidth",      "zdw");
            result.Add("gkColliderSize",        "gcs");
            result.Add("bodyRange",             "br");
            result.Add("gkPoorCourse",          "gpc");
            result.Add("creativity",            "c");
            result.Add("cooperativeness",       "c3");
            result.Add("emotionality",          "e");
            result.Add("solidity",              "s");
            result.Add("actionSkillId",         "asi");
            // passiveSkillId1 maps to psi and passiveSkillId2 to psi4. A column's index therefore
            // cannot be used to work out its field name; read the pairing here.
            result.Add("passiveSkillId1",       "psi");
            result.Add("passiveSkillId2",       "psi4");
            result.Add("passiveSkillId3",       "psi5");
            result.Add("passiveSkillId4",       "psi6");
            result.Add("passiveSkillId5",       "psi7");
            result.Add("passiveSkillId6",       "psi8");
            result.Add("leaderSkillId",         "lsi");
            result.Add("skillTreeId",           "sti");
            result.Add("goodArea",              "ga");
            result.Add("convertItem",           "ci");
            // Last of the 72 pairs. A new column needs both a Param field and a matching entry
            // here.
            result.Add("usePurpose",            "up");
			return result;
		}
	}
}
