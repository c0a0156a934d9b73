/*
 * Abstract base for the PassiveSkill model. It holds one Param record in result and supplies the
 * dictionary that maps each long column name to the short Param field that stores it. The record
 * has a name, a description and a float onRate, followed by team, score, time, set-play, scene,
 * ball, position, stamina, tension and target fields. Several quantities come as a float pair
 * ending in OrMore and LessThan. The mapping, the fields and the properties must change together.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PassiveSkillModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PassiveSkillModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PassiveSkillModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Thirty-four entries, one for each Param field, with unique keys and values. For example,
        /// staminaPercentOrMore maps to spom, and targetDistLessThan maps to tdlt. Dictionary.Add
        /// throws ArgumentException on a repeated key, so a new key must not collide with these.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("name", "n");
            rDict.Add("description", "d");
            rDict.Add("onRate", "or");
            rDict.Add("playerTeamId", "pti");
            rDict.Add("enemyTeamId", "eti");
            rDict.Add("plAffiliation", "pa");
            rDict.Add("pointDifference", "pd");
            rDict.Add("timeZone", "tz");
            rDict.Add("formCenter", "fc");
            rDict.Add("setPlay", "sp");
            rDict.Add("gameScene", "gs");
            rDict.Add("playerSupervisionOrderId", "psoi");
            rDict.Add("enemySupervisionOrderId", "esoi");
            rDict.Add("ballPossession", "bp");
            rDict.Add("ballHigh", "bh");
            rDict.Add("ballDistOrMore", "bdom");
            rDict.Add("ballDistLessThan", "bdlt");
            rDict.Add("ballGridArea", "bga");
            rDict.Add("positionSetting", "ps");
            rDict.Add("staminaPercentOrMore", "spom");
            rDict.Add("staminaPercentLessThan", "splt");
            rDict.Add("staminaOrMore", "som");
            rDict.Add("staminaLessThan", "slt");
            rDict.Add("tensionOrMore", "tom");
            rDict.Add("tensionLessThan", "tlt");
            rDict.Add("playerGridArea", "pga");
            rDict.Add("playingTime", "pt");
            rDict.Add("targetType", "tt");
            rDict.Add("targetFrendly", "tf");
            rDict.Add("targetDistOrMore", "tdom");
            rDict.Add("targetDistLessThan", "tdlt");
            rDict.Add("targetAction", "ta");
            rDict.Add("targetGridArea", "tga");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public string n;
            public string d;
            /// <summary>
            /// onRate is the only float outside the OrMore and LessThan pairs. Every other non-text
            /// field up to bga is Int32.
            /// </summary>
            public float or;
            public Int32 pti;
            public Int32 eti;
            public Int32 pa;
            public Int32 pd;
            public Int32 tz;
            public Int32 fc;
            public Int32 sp;
            public Int32 gs;
            public Int32 psoi;
            public Int32 esoi;
            public Int32 bp;
            public Int32 bh;
            /// <summary>
            /// The ball-distance pair is float. bdom is filled from ballDistOrMore and bdlt from
            /// ballDistLessThan. The code does not enforce any order between the two.
            /// </summary>
            public float bdom;
            public float bdlt;
            public Int32 bga;
            public Int32 ps;
            /// <summary>
            /// The stamina percent, stamina and tension pairs are six floats. Each OrMore field
            /// sits next to its LessThan partner and maps to it in the dictionary by the same
            /// initials plus om or lt.
            /// </summary>
            public float spom;
            public float splt;
            public float som;
            public float slt;
            public float tom;
            public float tlt;
            public Int32 pga;
            public Int32 pt;
            public Int32 tt;
            public Int32 tf;
            /// <summary>
            /// The target-distance pair is float, like the ball-distance pair. The target type,
            /// friendly flag, action and grid area are Int32.
            /// </summary>
            public float tdom;
            public float tdlt;
            public Int32 ta;
            public Int32 tga;

            /// <summary>
            /// Each property reads and writes only its field. TargetFrendly keeps the spelling of
            /// its key targetFrendly, and a column under any other spelling finds no entry.
            /// </summary>
            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public string Name { get { return this.n; } set { this.n = value; } }
            public string Description { get { return this.d; } set { this.d = value; } }
            public float OnRate { get { return this.or; } set { this.or = value; } }
            public Int32 PlayerTeamId { get { return this.pti; } set { this.pti = value; } }
            public Int32 EnemyTeamId { get { return this.eti; } set { this.eti = value; } }
            public Int32 PlAffiliation { get { return this.pa; } set { this.pa = value; } }
            public Int32 PointDifference { get { return this.pd; } set { this.pd = value; } }
            public Int32 TimeZone { get { return this.tz; } set { this.tz = value; } }
            public Int32 FormCenter { get { return this.fc; } set { this.fc = value; } }
            public Int32 SetPlay { get { return this.sp; } set { this.sp = value; } }
            public Int32 GameScene { get { return this.gs; } set { this.gs = value; } }
            public Int32 PlayerSupervisionOrderId { get { return this.psoi; } set { this.psoi = value; } }
            public Int32 EnemySupervisionOrderId { get { return this.esoi; } set { this.esoi = value; } }
            public Int32 BallPossession { get { return this.bp; } set { this.bp = value; } }
            public Int32 BallHigh { get { return this.bh; } set { this.bh = value; } }
            public float BallDistOrMore { get { return this.bdom; } set { this.bdom = value; } }
            public float BallDistLessThan { get { return this.bdlt; } set { this.bdlt = value; } }
            public Int32 BallGridArea { get { return this.bga; } set { this.bga = value; } }
            public Int32 PositionSetting { get { return this.ps; } set { this.ps = value; } }
            public float StaminaPercentOrMore { get { return this.spom; } set { this.spom = value; } }
            public float StaminaPercentLessThan { get { return this.splt; } set { this.splt = value; } }
            public float StaminaOrMore { get { return this.som; } set { this.som = value; } }
            public float StaminaLessThan { get { return this.slt; } set { this.slt = value; } }
            public float TensionOrMore { get { return this.tom; } set { this.tom = value; } }
            public float TensionLessThan { get { return this.tlt; } set { this.tlt = value; } }
            public Int32 PlayerGridArea { get { return this.pga; } set { this.pga = value; } }
            public Int32 PlayingTime { get { return this.pt; } set { this.pt = value; } }
            public Int32 TargetType { get { return this.tt; } set { this.tt = value; } }
            public Int32 TargetFrendly { get { return this.tf; } set { this.tf = value; } }
            public float TargetDistOrMore { get { return this.tdom; } set { this.tdom = value; } }
            public float TargetDistLessThan { get { return this.tdlt; } set { this.tdlt = value; } }
            public Int32 TargetAction { get { return this.ta; } set { this.ta = value; } }
            public Int32 TargetGridArea { get { return this.tga; } set { this.tga = value; } }
        }

        #endregion

        
        #endregion

    }
}
