using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// スタジアムタイプ
    /// </summary>
    public abstract class StadiumTypeModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized field names. The isUse* columns are ints rather than
        /// bools, matching the int data type in the column definitions.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="name" columnName="n" dataType="nvarchar" isPk="false" isNullable="false" maxLength="50" />
            public string n; // 名前


            //<column name="isUseBgLong" columnName="iubl" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iubl; // ロングBG利用


            //<column name="isUseBgMiddleLarge" columnName="iubml" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iubml; // ミドルで利用


            //<column name="isUseBgMiddleSmall" columnName="iubms" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iubms; // スモールで利用


            //<column name="isUseHomeSupporterTexture" columnName="iuhst" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iuhst; // ★不要


            //<column name="isUseAwaySupporterTexture" columnName="iuast" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iuast; // ★不要


            //<column name="isUseAd" columnName="iua" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int iua; // 広告利用


            //<column name="ballId" columnName="bi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bi; // ボールID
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

            /// <summary>
            /// A flag stored as an int. This class does not define which non-zero values count as
            /// set, so callers must agree on that rule.
            /// </summary>
            public int IsUseBgLong
            {
                get { return iubl; }
                set { iubl = value; }
            }

            public int IsUseBgMiddleLarge
            {
                get { return iubml; }
                set { iubml = value; }
            }

            public int IsUseBgMiddleSmall
            {
                get { return iubms; }
                set { iubms = value; }
            }

            /// <summary>
            /// Still present in both the serialized data and the converter map. Removing it means
            /// removing the field, the property and the dictionary entry together.
            /// </summary>
            public int IsUseHomeSupporterTexture
            {
                get { return iuhst; }
                set { iuhst = value; }
            }

            public int IsUseAwaySupporterTexture
            {
                get { return iuast; }
                set { iuast = value; }
            }

            public int IsUseAd
            {
                get { return iua; }
                set { iua = value; }
            }

            /// <summary>
            /// Holds the id of a ball record. No check here confirms that the id exists.
            /// </summary>
            public int BallId
            {
                get { return bi; }
                set { bi = value; }
            }
        }

        /// <summary>
        /// Holds a single stadium-type record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short column map. Each long name is added once, because Dictionary.Add throws on
        /// a repeat. Values must match the field names above.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("name", "n");
            dic.Add("isUseBgLong", "iubl");
            dic.Add("isUseBgMiddleLarge", "iubml");
            dic.Add("isUseBgMiddleSmall", "iubms");
            // Both supporter-texture columns stay mapped so that existing data still deserializes.
            dic.Add("isUseHomeSupporterTexture", "iuhst");
            dic.Add("isUseAwaySupporterTexture", "iuast");
            dic.Add("isUseAd", "iua");
            dic.Add("ballId", "bi");
            return dic;
        }
    }


}
