using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// 施設建設組み合わせ
    /// </summary>
    public abstract class TownBuildingCombinationModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. Each row gives one building id with a cost and a
        /// list of required buildings.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="buildingId" columnName="bi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bi; // 建物id


            //<column name="money" columnName="m" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int m; // お金


            //<column name="needBuildings" columnName="nb" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string nb; // 必要建築物

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public int BuildingId
            {
                get { return bi; }
                set { bi = value; }
            }

            public int Money
            {
                get { return m; }
                set { m = value; }
            }

            public string NeedBuildings
            {
                get { return nb; }
                set { nb = value; }
            }
        }

        /// <summary>
        /// Holds a single combination record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Each value must match a field name, and a repeated long name throws
        /// on Add.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("buildingId", "bi");
            dic.Add("money", "m");
            dic.Add("needBuildings", "nb");
            return dic;
        }
    }


}
