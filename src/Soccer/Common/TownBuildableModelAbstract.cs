using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// 施設建築可能リスト
    /// </summary>
    public abstract class TownBuildableModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. Each row ties a level to one building id with its
        /// level and maximum count.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="level" columnName="l" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int l; // 適応レベル


            //<column name="buildFirstLevel" columnName="bfl" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bfl; // 初期建築可能建物レベル


            //<column name="buildingId" columnName="bi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bi; // 建物id


            //<column name="buildingLevel" columnName="bl" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bl; // 建物レベル


            //<column name="buildingNum" columnName="bn" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bn; // 建物最大建築数

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public int Level
            {
                get { return l; }
                set { l = value; }
            }

            public int BuildFirstLevel
            {
                get { return bfl; }
                set { bfl = value; }
            }

            public int BuildingId
            {
                get { return bi; }
                set { bi = value; }
            }

            public int BuildingLevel
            {
                get { return bl; }
                set { bl = value; }
            }

            public int BuildingNum
            {
                get { return bn; }
                set { bn = value; }
            }
        }

        /// <summary>
        /// Holds a single buildable record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Every value must equal a Param field name, and a repeated long name
        /// throws on Add.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("level", "l");
            dic.Add("buildFirstLevel", "bfl");
            dic.Add("buildingId", "bi");
            dic.Add("buildingLevel", "bl");
            dic.Add("buildingNum", "bn");
            return dic;
        }
    }


}
