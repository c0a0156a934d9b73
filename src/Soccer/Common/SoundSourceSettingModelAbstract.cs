using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// サウンドソース管理
    /// </summary>
    public abstract class SoundSourceSettingModelAbstract : BaseModel
    {
        /// <summary>
        /// Short field keys are the serialized names. Renaming one also requires updating its entry
        /// in GetColumnNameConverterDictionary.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="prefabName" columnName="pn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string pn; // プレファブ名


            //<column name="mixerName" columnName="mn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string mn; // ミキサー名


            //<column name="soundGroupName" columnName="sgn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string sgn; // サウンドグループ名


            //<column name="priority" columnName="p" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int p; // 優先度

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string PrefabName
            {
                get { return pn; }
                set { pn = value; }
            }

            /// <summary>
            /// The mixer and group names are stored as plain strings, so a misspelling is not
            /// caught here. It only surfaces where the name is looked up.
            /// </summary>
            public string MixerName
            {
                get { return mn; }
                set { mn = value; }
            }

            public string SoundGroupName
            {
                get { return sgn; }
                set { sgn = value; }
            }

            /// <summary>
            /// Stored as a raw int. No range is enforced.
            /// </summary>
            public int Priority
            {
                get { return p; }
                set { p = value; }
            }
        }

        /// <summary>
        /// Holds a single sound-source record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short column map. Adding a duplicate long name throws, and every value must
        /// equal a Param field name.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("prefabName", "pn");
            dic.Add("mixerName", "mn");
            dic.Add("soundGroupName", "sgn");
            dic.Add("priority", "p");
            return dic;
        }
    }


}
