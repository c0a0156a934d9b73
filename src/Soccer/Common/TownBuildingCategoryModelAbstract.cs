using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// 建物カテゴリ
    /// </summary>
    public abstract class TownBuildingCategoryModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. The description column is nullable, unlike name.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="name" columnName="n" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string n; // 名前


            //<column name="description" columnName="d" dataType="nvarchar" isPk="false" isNullable="true" maxLength="256" />
            public string d; // 説明文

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
        }

        /// <summary>
        /// Holds a single category record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Add throws on a duplicate long name.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("name", "n");
            dic.Add("description", "d");
            return dic;
        }
    }


}
