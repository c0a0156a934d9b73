/*
 * Abstract base for a model that ties a user to a device token for notifications. result holds one
 * Param record, and the converter dictionary maps each long column name to the short Param field
 * that stores it.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class NotificationTargetDeviceModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public NotificationTargetDeviceModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected NotificationTargetDeviceModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Five entries, one per Param field. For example, deviceToken maps to dt, which
        /// DeviceToken reads and writes. The dictionary is built anew on each call.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("userId", "ui");
            rDict.Add("deviceToken", "dt");
            rDict.Add("clientType", "ct");
            rDict.Add("clientVer", "cv");
            return rDict;
        }


        #region ParamClass

        /// <summary>
        /// The user id is Int32, and the token, client type and client version are strings. The
        /// setters store any value, including null, without checks.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 ui;
            public string dt;
            public string ct;
            public string cv;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 UserId { get { return this.ui; } set { this.ui = value; } }
            public string DeviceToken { get { return this.dt; } set { this.dt = value; } }
            public string ClientType { get { return this.ct; } set { this.ct = value; } }
            public string ClientVer { get { return this.cv; } set { this.cv = value; } }
        }

        #endregion

        
        #endregion

    }
}
