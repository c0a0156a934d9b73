/*
 * Abstract base for QuestArea. It holds one Param record in result and maps long column names to
 * Param's short fields. The record places an area inside a quest world by number and type. It also
 * holds a float position, reward and background data as strings, secret-area settings and Int64
 * start and end values.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class QuestAreaModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public QuestAreaModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected QuestAreaModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Sixteen entries. name and number both start with n, so number becomes n0. clearReward
        /// and completeReward share cr, so completeReward becomes cr1. The dictionary is built anew
        /// on each call.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("name", "n");
            rDict.Add("questWorldId", "qwi");
            rDict.Add("number", "n0");
            rDict.Add("areaType", "at");
            rDict.Add("status", "s");
            rDict.Add("positionX", "px");
            rDict.Add("positionY", "py");
            rDict.Add("clearReward", "cr");
            rDict.Add("completeReward", "cr1");
            rDict.Add("baseBgData", "bbd");
            rDict.Add("secretAreaType", "sat");
            rDict.Add("fromNumber", "fn");
            rDict.Add("secretAreaConditionGroupId", "sacgi");
            rDict.Add("startAt", "sa");
            rDict.Add("endAt", "ea");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public string n;
            public Int32 qwi;
            public Int32 n0;
            public Int32 at;
            public Int32 s;
            /// <summary>
            /// positionX and positionY are floats and the only non-integer numbers in this record.
            /// </summary>
            public float px;
            public float py;
            /// <summary>
            /// The clear reward, complete reward and base background data are strings, so any
            /// structure inside them is read elsewhere.
            /// </summary>
            public string cr;
            public string cr1;
            public string bbd;
            public Int32 sat;
            public Int32 fn;
            public Int32 sacgi;
            /// <summary>
            /// sa and ea are Int64, and the code does not check their order.
            /// </summary>
            public Int64 sa;
            public Int64 ea;

            /// <summary>
            /// Each property only copies to or from its field, so Number reads n0 and Name reads n.
            /// </summary>
            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public string Name { get { return this.n; } set { this.n = value; } }
            public Int32 QuestWorldId { get { return this.qwi; } set { this.qwi = value; } }
            public Int32 Number { get { return this.n0; } set { this.n0 = value; } }
            public Int32 AreaType { get { return this.at; } set { this.at = value; } }
            public Int32 Status { get { return this.s; } set { this.s = value; } }
            public float PositionX { get { return this.px; } set { this.px = value; } }
            public float PositionY { get { return this.py; } set { this.py = value; } }
            public string ClearReward { get { return this.cr; } set { this.cr = value; } }
            public string CompleteReward { get { return this.cr1; } set { this.cr1 = value; } }
            public string BaseBgData { get { return this.bbd; } set { this.bbd = value; } }
            public Int32 SecretAreaType { get { return this.sat; } set { this.sat = value; } }
            public Int32 FromNumber { get { return this.fn; } set { this.fn = value; } }
            public Int32 SecretAreaConditionGroupId { get { return this.sacgi; } set { this.sacgi = value; } }
            public Int64 StartAt { get { return this.sa; } set { this.sa = value; } }
            public Int64 EndAt { get { return this.ea; } set { this.ea = value; } }
        }

        #endregion

        
        #endregion

    }
}
