/*
 * Abstract base for the PassSkillOmen model. It holds one Param record in result and gives the
 * dictionary that maps long column names to Param's short fields. The angle and scale values are
 * kept as strings, while the id, type, color and curve_off are Int32.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PassSkillOmenModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PassSkillOmenModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PassSkillOmenModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// The digit in a short name does not match the long name's suffix: angle_0 maps to a,
        /// angle_1 to a0, sca_z to s1 and curve_off to c2. Read the field from this table, not from
        /// the digit.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("type", "t");
            rDict.Add("angle_0", "a");
            rDict.Add("angle_1", "a0");
            rDict.Add("color", "c");
            rDict.Add("sca_x", "s");
            rDict.Add("sca_z", "s1");
            rDict.Add("curve_off", "c2");
            return rDict;
        }


        #region ParamClass

        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 t;
            /// <summary>
            /// The angles and scales are strings, so turning them into numbers is left to the code
            /// that reads them.
            /// </summary>
            public string a;
            public string a0;
            public Int32 c;
            public string s;
            public string s1;
            public Int32 c2;

            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 Type { get { return this.t; } set { this.t = value; } }
            public string Angle_0 { get { return this.a; } set { this.a = value; } }
            public string Angle_1 { get { return this.a0; } set { this.a0 = value; } }
            public Int32 Color { get { return this.c; } set { this.c = value; } }
            public string Sca_x { get { return this.s; } set { this.s = value; } }
            public string Sca_z { get { return this.s1; } set { this.s1 = value; } }
            public Int32 Curve_off { get { return this.c2; } set { this.c2 = value; } }
        }

        #endregion

        
        #endregion

    }
}
