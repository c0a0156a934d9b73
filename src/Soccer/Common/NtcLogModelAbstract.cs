/*
 * Abstract base for the NtcLog model. It holds one Param record in result and supplies the map
 * from long column names to Param's short fields. The record pairs a user id and an error code
 * with a cookie token, a file hash and APK signature data, all stored as given.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class NtcLogModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public NtcLogModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected NtcLogModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Seven entries, each naming a distinct Param field. apkSignatureHash maps to ash and
        /// apkSignature to as0, so the two signature columns stay separate.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("userId", "ui");
            rDict.Add("errorCode", "ec");
            rDict.Add("cookieToken", "ct");
            rDict.Add("fileHash", "fh");
            rDict.Add("apkSignatureHash", "ash");
            rDict.Add("apkSignature", "as0");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int64 i;
            public Int32 ui;
            public string ec;
            public string ct;
            public string fh;
            public string ash;
            /// <summary>
            /// as is a C# keyword and cannot name a field without @, so the field for apkSignature
            /// is as0 and the dictionary maps to that spelling.
            /// </summary>
            public string as0;

            public Int64 Id { get { return this.i; } set { this.i = value; } }
            public Int32 UserId { get { return this.ui; } set { this.ui = value; } }
            public string ErrorCode { get { return this.ec; } set { this.ec = value; } }
            public string CookieToken { get { return this.ct; } set { this.ct = value; } }
            public string FileHash { get { return this.fh; } set { this.fh = value; } }
            public string ApkSignatureHash { get { return this.ash; } set { this.ash = value; } }
            public string ApkSignature { get { return this.as0; } set { this.as0 = value; } }
        }

        #endregion

        
        #endregion

    }
}
