/*
 * Abstract base for PassiveSkillData. It holds one Param record in result and maps long column
 * names to Param's short fields. The record has an id, an inv_type and two matching groups marked
 * 0 and 1, each with a name, a calk type, a value and a time, all Int32.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PassiveSkillDataModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PassiveSkillDataModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PassiveSkillDataModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Ten entries. Each group's suffix carries over to its short names: name_0, calk_type_0,
        /// val_0 and time_0 map to n0, ct0, v0 and t0, and the suffix 1 gives n1, ct1, v1 and t1.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("inv_type", "it");
            rDict.Add("name_0", "n0");
            rDict.Add("calk_type_0", "ct0");
            rDict.Add("val_0", "v0");
            rDict.Add("time_0", "t0");
            rDict.Add("name_1", "n1");
            rDict.Add("calk_type_1", "ct1");
            rDict.Add("val_1", "v1");
            rDict.Add("time_1", "t1");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 it;
            /// <summary>
            /// n0 and n1 are Int32, so Name0 and Name1 return numbers rather than text.
            /// </summary>
            public Int32 n0;
            public Int32 ct0;
            public Int32 v0;
            public Int32 t0;
            public Int32 n1;
            public Int32 ct1;
            public Int32 v1;
            public Int32 t1;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 InvType { get { return this.it; } set { this.it = value; } }
            public Int32 Name0 { get { return this.n0; } set { this.n0 = value; } }
            public Int32 CalkType0 { get { return this.ct0; } set { this.ct0 = value; } }
            public Int32 Val0 { get { return this.v0; } set { this.v0 = value; } }
            public Int32 Time0 { get { return this.t0; } set { this.t0 = value; } }
            public Int32 Name1 { get { return this.n1; } set { this.n1 = value; } }
            public Int32 CalkType1 { get { return this.ct1; } set { this.ct1 = value; } }
            public Int32 Val1 { get { return this.v1; } set { this.v1 = value; } }
            public Int32 Time1 { get { return this.t1; } set { this.t1 = value; } }
        }

        #endregion

        
        #endregion

    }
}
