/*
 * Abstract base for an outside-user model. It keeps one Param record in result and maps long
 * column names to the short fields of Param. The record links an outside id and a token to a user
 * id, a guest id and a user type.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class OutsideUserModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public OutsideUserModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected OutsideUserModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Six entries, one for each Param field. For example, guestId maps to gi, which GuestId
        /// exposes. A new dictionary is returned on each call.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("outsideId", "oi");
            rDict.Add("token", "t");
            rDict.Add("userId", "ui");
            rDict.Add("guestId", "gi");
            rDict.Add("userType", "ut");
            return rDict;
        }


        #region ParamClass

        /// <summary>
        /// Every field except the string t is Int32. The properties only copy to and from the
        /// fields, so setting UserId changes ui directly.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 oi;
            public string t;
            public Int32 ui;
            public Int32 gi;
            public Int32 ut;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 OutsideId { get { return this.oi; } set { this.oi = value; } }
            public string Token { get { return this.t; } set { this.t = value; } }
            public Int32 UserId { get { return this.ui; } set { this.ui = value; } }
            public Int32 GuestId { get { return this.gi; } set { this.gi = value; } }
            public Int32 UserType { get { return this.ut; } set { this.ut = value; } }
        }

        #endregion

        
        #endregion

    }
}
