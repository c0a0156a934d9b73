/*
 * Abstract base for PlayMemberBonus. It keeps one Param record in result and maps long column
 * names to Param's short fields. The record ties a card id to an Int32 leagueBonusPercent and to
 * Int64 startAt and endAt values.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PlayMemberBonusModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PlayMemberBonusModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PlayMemberBonusModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Five entries, built fresh on each call. For example, leagueBonusPercent maps to lbp, and
        /// endAt maps to ea.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("cardId", "ci");
            rDict.Add("leagueBonusPercent", "lbp");
            rDict.Add("startAt", "sa");
            rDict.Add("endAt", "ea");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 ci;
            public Int32 lbp;
            /// <summary>
            /// sa and ea are Int64. The code does not check that one comes before the other.
            /// </summary>
            public Int64 sa;
            public Int64 ea;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 CardId { get { return this.ci; } set { this.ci = value; } }
            public Int32 LeagueBonusPercent { get { return this.lbp; } set { this.lbp = value; } }
            public Int64 StartAt { get { return this.sa; } set { this.sa = value; } }
            public Int64 EndAt { get { return this.ea; } set { this.ea = value; } }
        }

        #endregion

        
        #endregion

    }
}
