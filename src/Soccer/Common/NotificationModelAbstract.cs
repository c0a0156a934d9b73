/*
 * Abstract base for a notification model. It holds one Param record in result and reports how each
 * long column name maps to a short Param field. Each entry's value names a field of Param, and
 * each Param property only reads or writes that field, so both spellings reach the same value.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class NotificationModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public NotificationModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected NotificationModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Returns a fresh dictionary on each call. Dictionary.Add throws ArgumentException on a
        /// repeated key, so a new column needs both a key and a short name not already used here.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("recieverUserId", "rui");
            rDict.Add("senderUserId", "sui");
            rDict.Add("category", "c");
            rDict.Add("params", "p");
            rDict.Add("read", "r");
            rDict.Add("fedAt", "fa");
            return rDict;
        }


        #region ParamClass

        /// <summary>
        /// Of the numeric fields, i and fa are Int64 and the rest are Int32. A property's type
        /// matches its field, so no conversion happens on get or set.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public Int64 i;
            public Int32 rui;
            public Int32 sui;
            public Int32 c;
            public string p;
            public Int32 r;
            public Int64 fa;

            public Int64 Id { get { return this.i; } set { this.i = value; } }
            public Int32 RecieverUserId { get { return this.rui; } set { this.rui = value; } }
            public Int32 SenderUserId { get { return this.sui; } set { this.sui = value; } }
            public Int32 Category { get { return this.c; } set { this.c = value; } }
            public string Params { get { return this.p; } set { this.p = value; } }
            public Int32 Read { get { return this.r; } set { this.r = value; } }
            public Int64 FedAt { get { return this.fa; } set { this.fa = value; } }
        }

        #endregion

        
        #endregion

    }
}
