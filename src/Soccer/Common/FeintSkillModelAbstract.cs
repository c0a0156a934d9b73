/*
 * Describes one feint skill master row as a serializable Param of 33 short public fields, each
 * read and written through a property with a readable name. It also supplies the map from the 33
 * camelCase column names to those field names. The fields mix int and float. The Is, Has and Can
 * values, the frame counts and DamageKindRate are int. ActionPassCutPower, AnimatorSpeed, the
 * timers, KickBallAngle, KickBallForce and the run-up rates are float.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// フェイントスキルマスタのパラメータ群
    /// </summary>
    public abstract class FeintSkillModelAbstract :BaseModel
    {
        /// <summary>
        /// The properties add only a plain getter and setter, so a field's declared type is the
        /// only limit on its value.
        /// </summary>
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            /// <summary>
            /// Yes-or-no values such as UsePlayerDirection, IsPassCut and IsKickFeint are ints, not
            /// bools. Any integer is accepted, and nothing here limits them to 0 and 1.
            /// </summary>
            public int upd;
            public int UsePlayerDirection { set { upd = value; } get { return upd; } }
            public int ipc;
            public int IsPassCut { set { ipc = value; } get { return ipc; } }
            public int ikf;
            public int IsKickFeint { set { ikf = value; } get { return ikf; } }
            public float apcp;
            public float ActionPassCutPower { set { apcp = value; } get { return apcp; } }
            public int dk;
            public int DamageKind { set { dk = value; } get { return dk; } }
            public int ac;
            public int AnimationsCount { set { ac = value; } get { return ac; } }
            /// <summary>
            /// as0 is the field behind AnimatorSpeed, and it is the name the mapping uses for
            /// animatorSpeed.
            /// </summary>
            public float as0;
            public float AnimatorSpeed { set { as0 = value; } get { return as0; } }
            public float nbct;
            public float NoBallChsTime { set { nbct = value; } get { return nbct; } }
            public int sem;
            public int SkipEnemyMotion { set { sem = value; } get { return sem; } }
            public int mcf;
            /// <summary>
            /// The three Motion...Frames values are whole int counts, while DamageTimer, RunUpTimer
            /// and FinalRunUpTimer are floats.
            /// </summary>
            public int MotionCancelFrames { set { mcf = value; } get { return mcf; } }
            public int mswf;
            public int MotionShootWaitFrames { set { mswf = value; } get { return mswf; } }
            public int mrbf;
            public int MotionRunBoostFrames { set { mrbf = value; } get { return mrbf; } }
            public float dt;
            public float DamageTimer { set { dt = value; } get { return dt; } }
            public int dkr;
            public int DamageKindRate { set { dkr = value; } get { return dkr; } }
            public float mbd;
            public float MotionBoostDistance { set { mbd = value; } get { return mbd; } }
            public int icb;
            public int IsCurvedBoost { set { icb = value; } get { return icb; } }
            public float kba;
            public float KickBallAngle { set { kba = value; } get { return kba; } }
            public float kbf;
            public float KickBallForce { set { kbf = value; } get { return kbf; } }
            /// <summary>
            /// RunUpTimer, RunUpRate, FinalRunUpTimer, FinalRunUpRate and FinalRunSpeed are five
            /// separate floats. IsCancelRunUp below is an int, and no code here ties it to them.
            /// </summary>
            public float rut;
            public float RunUpTimer { set { rut = value; } get { return rut; } }
            public float rur;
            public float RunUpRate { set { rur = value; } get { return rur; } }
            public float frut;
            public float FinalRunUpTimer { set { frut = value; } get { return frut; } }
            public float frur;
            public float FinalRunUpRate { set { frur = value; } get { return frur; } }
            public float frs;
            public float FinalRunSpeed { set { frs = value; } get { return frs; } }
            public int icru;
            public int IsCancelRunUp { set { icru = value; } get { return icru; } }
            public float ert;
            public float ExtendedRunTime { set { ert = value; } get { return ert; } }
            /// <summary>
            /// IgnoreEnemyCollider, RandomShootChance and FreeMovement are floats, while IsCtrlKeep
            /// and CanFlickShoot beside them are ints.
            /// </summary>
            public float iec;
            public float IgnoreEnemyCollider { set { iec = value; } get { return iec; } }
            public float rsc;
            public float RandomShootChance { set { rsc = value; } get { return rsc; } }
            public int ick;
            public int IsCtrlKeep { set { ick = value; } get { return ick; } }
            public float fm;
            public float FreeMovement { set { fm = value; } get { return fm; } }
            public int cfs;
            public int CanFlickShoot { set { cfs = value; } get { return cfs; } }
            public int hem;
            public int HasEndMotion { set { hem = value; } get { return hem; } }
            public int hdf;
            public int HasDribbleFlag { set { hdf = value; } get { return hdf; } }
        };
        public Param result;

        protected FeintSkillModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Builds a new 33-entry dictionary on each call. Keys have to stay unique, because
		/// Dictionary.Add throws ArgumentException on a repeat. Each value has to match a Param
		/// field name exactly.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",                   "i");
            result.Add("usePlayerDirection",   "upd");
            result.Add("isPassCut",            "ipc");
            result.Add("isKickFeint",          "ikf");
            result.Add("actionPassCutPower",   "apcp");
            result.Add("damageKind",           "dk");
            result.Add("animationsCount",      "ac");
            result.Add("animatorSpeed",        "as0");
            // The key keeps the spelling noBallChsTime, matching the property NoBallChsTime, and
            // maps to nbct.
            result.Add("noBallChsTime",        "nbct");
            result.Add("skipEnemyMotion",      "sem");
            result.Add("motionCancelFrames",   "mcf");
            result.Add("motionShootWaitFrames","mswf");
            result.Add("motionRunBoostFrames", "mrbf");
            // damageTimer maps to dt, damageKindRate to dkr and damageKind to dk, so these three
            // columns are told apart only by their short field names.
            result.Add("damageTimer",          "dt");
            result.Add("damageKindRate",       "dkr");
            result.Add("motionBoostDistance",  "mbd");
            result.Add("isCurvedBoost",        "icb");
            result.Add("kickBallAngle",        "kba");
            result.Add("kickBallForce",        "kbf");
            result.Add("runUpTimer",           "rut");
            result.Add("runUpRate",            "rur");
            result.Add("finalRunUpTimer",      "frut");
            result.Add("finalRunUpRate",       "frur");
            result.Add("finalRunSpeed",        "frs");
            result.Add("isCancelRunUp",        "icru");
            result.Add("extendedRunTime",      "ert");
            result.Add("ignoreEnemyCollider",  "iec");
            result.Add("randomShootChance",    "rsc");
            result.Add("isCtrlKeep",           "ick");
            result.Add("freeMovement",         "fm");
            result.Add("canFlickShoot",        "cfs");
            result.Add("hasEndMotion",         "hem");
            result.Add("hasDribbleFlag",       "hdf");
			return result;
		}
	}
}
