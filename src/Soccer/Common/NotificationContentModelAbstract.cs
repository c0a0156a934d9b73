/*
 * Abstract base for a notification-content model. It keeps one Param record in result and supplies
 * the table that maps each long column name to the short Param field that stores it. Subclasses
 * create it through the protected constructor, and the mapping has to stay in step with Param's
 * fields.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class NotificationContentModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public NotificationContentModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected NotificationContentModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Builds a new dictionary on every call, so changing one returned copy never affects later
        /// calls. For example, the column thumbnailPath maps to tp, which the ThumbnailPath
        /// property reads and writes.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("subject", "s");
            rDict.Add("body", "b");
            rDict.Add("url", "u");
            rDict.Add("thumbnailPath", "tp");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int64 i;
            public string s;
            public string b;
            public string u;
            public string tp;

            public Int64 Id { get { return this.i; } set { this.i = value; } }
            public string Subject { get { return this.s; } set { this.s = value; } }
            public string Body { get { return this.b; } set { this.b = value; } }
            public string Url { get { return this.u; } set { this.u = value; } }
            public string ThumbnailPath { get { return this.tp; } set { this.tp = value; } }
        }

        #endregion

        
        #endregion

    }
}
