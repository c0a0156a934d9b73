using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// サウンド：PlayByPlay用トリガー
    /// </summary>
    public abstract class SoundPlaybyplayTriggerModelAbstract : BaseModel
    {
        /// <summary>
        /// Param fields use short keys to keep the serialized data small. Each key must stay
        /// identical to its value in GetColumnNameConverterDictionary.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="triggerName" columnName="tn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string tn; // トリガー名


            //<column name="soundName" columnName="sn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string sn; // サウンド名


            //<column name="playPercent" columnName="pp" dataType="float" isPk="false" isNullable="false" maxLength="38" />
            public float pp; // 発声確立


            //<column name="priority" columnName="p" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int p; // 優先度


            //<column name="sameIntervalSecond" columnName="sis" dataType="float" isPk="false" isNullable="false" maxLength="38" />
            public float sis; // 同種リクエスト間隔

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string TriggerName
            {
                get { return tn; }
                set { tn = value; }
            }

            public string SoundName
            {
                get { return sn; }
                set { sn = value; }
            }

            /// <summary>
            /// A float as stored in the master data. Nothing here clamps it to a percent or
            /// probability range, so callers must handle out-of-range values.
            /// </summary>
            public float PlayPercent
            {
                get { return pp; }
                set { pp = value; }
            }

            /// <summary>
            /// A plain int with no ordering rule enforced here. How ties are broken is up to the
            /// consumer.
            /// </summary>
            public int Priority
            {
                get { return p; }
                set { p = value; }
            }

            /// <summary>
            /// Seconds, as a float. Zero or negative values pass through unchanged.
            /// </summary>
            public float SameIntervalSecond
            {
                get { return sis; }
                set { sis = value; }
            }
        }

        /// <summary>
        /// Holds a single trigger record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Maps long column names to short field keys. A repeated long name makes Dictionary.Add
        /// throw, so each column is added once.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("triggerName", "tn");
            dic.Add("soundName", "sn");
            dic.Add("playPercent", "pp");
            dic.Add("priority", "p");
            dic.Add("sameIntervalSecond", "sis");
            return dic;
        }
    }


}
