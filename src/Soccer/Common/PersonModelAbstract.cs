/*
 * Abstract base for the Person model. It holds one Param record in result and maps long column
 * names to Param's short fields. The record gives a person's names in several forms, a uniform
 * name and number, a team id, a dominant foot, a birthday, a country and prefecture, height,
 * weight, position, text and ids for a model and a call voice, plus spike and glove names. Where
 * initials collide, a digit marks the later field.
 */
using System;
using System.Collections.Generic;


namespace Soccer.Common
{
    public abstract class PersonModelAbstract : BaseModel
    {
        #region /*** Original Methods ***/

        #region /*** Instance Methods or Fields ***/
        public PersonModelAbstract.Param result;       //!< APIのレスポンス(JSONをそのままオブジェクトにします)
        
        protected PersonModelAbstract() : base()
        {
            return;
        }
        #endregion

        /// <summary>
        /// Twenty-three entries. uniformName and uniformNumber both start as un, so the number
        /// becomes un0. prefecture and position share p, so position becomes p1. shortName and
        /// spikeName share sn, so spikeName becomes sn2.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            Dictionary<string, string> rDict = new Dictionary<string, string>();

            rDict.Add("id", "i");
            rDict.Add("versionId", "vi");
            rDict.Add("registrationNumber", "rn");
            rDict.Add("name", "n");
            rDict.Add("shortName", "sn");
            rDict.Add("kanaName", "kn");
            rDict.Add("enName", "en");
            rDict.Add("uniformName", "un");
            rDict.Add("uniformNumber", "un0");
            rDict.Add("teamId", "ti");
            rDict.Add("dominantFoot", "df");
            rDict.Add("birthday", "b");
            rDict.Add("country", "c");
            rDict.Add("prefecture", "p");
            rDict.Add("height", "h");
            rDict.Add("weight", "w");
            rDict.Add("position", "p1");
            rDict.Add("text", "t");
            rDict.Add("modelId", "mi");
            rDict.Add("callVoiceId", "cvi");
            rDict.Add("spikeName", "sn2");
            rDict.Add("gloveName", "gn");
            rDict.Add("favoriteModelType", "fmt");
            return rDict;
        }


        #region ParamClass

        /// <summary>
        /// The field types differ by column, so pick the right one when adding a column.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {
            public Int32 i;
            public Int32 vi;
            public Int32 rn;
            public string n;
            public string sn;
            public string kn;
            public string en;
            public string un;
            public Int32 un0;
            public Int32 ti;
            public Int32 df;
            /// <summary>
            /// b is Int64, unlike the other numeric fields, which are Int32.
            /// </summary>
            public Int64 b;
            /// <summary>
            /// Country and prefecture are strings, while height, weight and position are Int32.
            /// </summary>
            public string c;
            public string p;
            public Int32 h;
            public Int32 w;
            public Int32 p1;
            public string t;
            public Int32 mi;
            public Int32 cvi;
            public string sn2;
            public string gn;
            public Int32 fmt;

            /// <summary>
            /// The properties add no conversion or checks. Setting UniformNumber writes un0 and
            /// leaves the UniformName field un alone.
            /// </summary>
            public Int32 Id { get { return this.i; } set { this.i = value; } }
            public Int32 VersionId { get { return this.vi; } set { this.vi = value; } }
            public Int32 RegistrationNumber { get { return this.rn; } set { this.rn = value; } }
            public string Name { get { return this.n; } set { this.n = value; } }
            public string ShortName { get { return this.sn; } set { this.sn = value; } }
            public string KanaName { get { return this.kn; } set { this.kn = value; } }
            public string EnName { get { return this.en; } set { this.en = value; } }
            public string UniformName { get { return this.un; } set { this.un = value; } }
            public Int32 UniformNumber { get { return this.un0; } set { this.un0 = value; } }
            public Int32 TeamId { get { return this.ti; } set { this.ti = value; } }
            public Int32 DominantFoot { get { return this.df; } set { this.df = value; } }
            public Int64 Birthday { get { return this.b; } set { this.b = value; } }
            public string Country { get { return this.c; } set { this.c = value; } }
            public string Prefecture { get { return this.p; } set { this.p = value; } }
            public Int32 Height { get { return this.h; } set { this.h = value; } }
            public Int32 Weight { get { return this.w; } set { this.w = value; } }
            public Int32 Position { get { return this.p1; } set { this.p1 = value; } }
            public string Text { get { return this.t; } set { this.t = value; } }
            public Int32 ModelId { get { return this.mi; } set { this.mi = value; } }
            public Int32 CallVoiceId { get { return this.cvi; } set { this.cvi = value; } }
            public string SpikeName { get { return this.sn2; } set { this.sn2 = value; } }
            public string GloveName { get { return this.gn; } set { this.gn = value; } }
            public Int32 FavoriteModelType { get { return this.fmt; } set { this.fmt = value; } }
        }

        #endregion

        
        #endregion

    }
}
