/*
 * Holds one sub-mission row as a serializable Param: its id, the id of a sub-mission condition
 * row, and a params string of up to 128 characters holding the condition value.
 * GetColumnNameConverterDictionary links each column name, such as subMissionConditionId, to the
 * short field it fills, such as smci.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// サブミッション
    /// </summary>
    public abstract class SubMissionModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="subMissionConditionId" columnName="smci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int smci; // サブミッション進行条件ID


            //<column name="params" columnName="p" dataType="nvarchar" isPk="false" isNullable="false" maxLength="128" />
            public string p; // 条件値

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public int SubMissionConditionId
            {
                get { return smci; }
                set { smci = value; }
            }

            /// <summary>
            /// The condition value stays as raw text. Nothing here parses or checks it against the
            /// linked condition.
            /// </summary>
            public string Params
            {
                get { return p; }
                set { p = value; }
            }
        }

        public Param result;

    


        /// <summary>
        /// Keys repeat the column names in the tags above. Each key must appear only once, because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("subMissionConditionId", "smci");
            dic.Add("params", "p");
            return dic;
        }
    }


}
