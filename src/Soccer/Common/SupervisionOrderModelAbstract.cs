using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// 監督指示
    /// </summary>
    public abstract class SupervisionOrderModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized field names. intervalSecond maps to is0, because "is" is a
        /// reserved word in C# and cannot name a field.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="name" columnName="n" dataType="nvarchar" isPk="false" isNullable="false" maxLength="50" />
            public string n; // 名前


            //<column name="description" columnName="d" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string d; // 説明


            //<column name="obtainLevel" columnName="ol" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ol; // 取得可能レベル


            //<column name="durationSecond" columnName="ds" dataType="float" isPk="false" isNullable="false" maxLength="38" />
            public float ds; // 継続時間(秒)


            //<column name="intervalSecond" columnName="is0" dataType="float" isPk="false" isNullable="false" maxLength="38" />
            public float is0; // 再発動可能時間(秒)


            //<column name="type" columnName="t" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int t; // 指示効果タイプ

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string Name
            {
                get { return n; }
                set { n = value; }
            }

            public string Description
            {
                get { return d; }
                set { d = value; }
            }

            /// <summary>
            /// Stored as a raw int. Nothing here compares it to a player level.
            /// </summary>
            public int ObtainLevel
            {
                get { return ol; }
                set { ol = value; }
            }

            /// <summary>
            /// Both durations are float seconds. Zero or negative values are not rejected here.
            /// </summary>
            public float DurationSecond
            {
                get { return ds; }
                set { ds = value; }
            }

            public float IntervalSecond
            {
                get { return is0; }
                set { is0 = value; }
            }

            /// <summary>
            /// An int effect code. Its meanings are defined wherever the code is consumed.
            /// </summary>
            public int Type
            {
                get { return t; }
                set { t = value; }
            }
        }

        /// <summary>
        /// Holds a single order record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. The "intervalSecond" entry must point to is0, the real field name.
        /// Add throws on a duplicate long name.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("name", "n");
            dic.Add("description", "d");
            dic.Add("obtainLevel", "ol");
            dic.Add("durationSecond", "ds");
            dic.Add("intervalSecond", "is0");
            dic.Add("type", "t");
            return dic;
        }
    }


}
