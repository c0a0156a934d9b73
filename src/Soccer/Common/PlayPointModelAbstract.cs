/*
 * Abstract base for PlayPoint. It holds one Param record in result and maps long column names to
 * Param's short fields. Besides the id and name, the record is a row of Int32 counts: combo, match
 * and league points, a group of tre-prefixed points and a baseball point. Adding a point column
 * means adding a key, a field and a property with matching short names.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PlayPointModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PlayPointModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PlayPointModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Sixteen entries. Names that would share initials get a digit: trePk maps to tp and
        /// tre3vs3Pt to tp0. baseballPt maps to bp.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("name", "n");
            rDict.Add("combo", "c");
            rDict.Add("matchPt", "mp");
            rDict.Add("leaguePt", "lp");
            rDict.Add("treKickPt", "tkp");
            rDict.Add("trePassPt", "tpp");
            rDict.Add("treKickTargetPt", "tktp");
            rDict.Add("treDribblePt", "tdp");
            rDict.Add("treTacklePt", "ttp");
            rDict.Add("treValleyPt", "tvp");
            rDict.Add("trePk", "tp");
            rDict.Add("tre3vs3Pt", "tp0");
            rDict.Add("treBallKickTargetPt", "tbktp");
            rDict.Add("treRelayDribblePt", "trdp");
            rDict.Add("baseballPt", "bp");
            return rDict;
        }


        #region ParamClass

        /// <summary>
        /// Every field except the string n is Int32, so a point value above Int32.MaxValue cannot
        /// be held in this record.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public string n;
            public Int32 c;
            public Int32 mp;
            public Int32 lp;
            public Int32 tkp;
            public Int32 tpp;
            public Int32 tktp;
            public Int32 tdp;
            public Int32 ttp;
            public Int32 tvp;
            public Int32 tp;
            public Int32 tp0;
            public Int32 tbktp;
            public Int32 trdp;
            public Int32 bp;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public string Name { get { return this.n; } set { this.n = value; } }
            public Int32 Combo { get { return this.c; } set { this.c = value; } }
            public Int32 MatchPt { get { return this.mp; } set { this.mp = value; } }
            public Int32 LeaguePt { get { return this.lp; } set { this.lp = value; } }
            public Int32 TreKickPt { get { return this.tkp; } set { this.tkp = value; } }
            public Int32 TrePassPt { get { return this.tpp; } set { this.tpp = value; } }
            public Int32 TreKickTargetPt { get { return this.tktp; } set { this.tktp = value; } }
            public Int32 TreDribblePt { get { return this.tdp; } set { this.tdp = value; } }
            public Int32 TreTacklePt { get { return this.ttp; } set { this.ttp = value; } }
            public Int32 TreValleyPt { get { return this.tvp; } set { this.tvp = value; } }
            /// <summary>
            /// TrePk reads tp while Tre3vs3Pt reads tp0, so the similar short names must not be
            /// swapped.
            /// </summary>
            public Int32 TrePk { get { return this.tp; } set { this.tp = value; } }
            public Int32 Tre3vs3Pt { get { return this.tp0; } set { this.tp0 = value; } }
            public Int32 TreBallKickTargetPt { get { return this.tbktp; } set { this.tbktp = value; } }
            public Int32 TreRelayDribblePt { get { return this.trdp; } set { this.trdp = value; } }
            public Int32 BaseballPt { get { return this.bp; } set { this.bp = value; } }
        }

        #endregion

        
        #endregion

    }
}
