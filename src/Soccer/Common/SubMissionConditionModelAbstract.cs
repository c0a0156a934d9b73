/*
 * Holds one row of the sub-mission condition table as a serializable Param, whose short fields i
 * and c are filled from the columns id and condition. GetColumnNameConverterDictionary gives the
 * BaseModel side the pairing from each column name to its short field name. The condition text can
 * be up to 128 characters.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// サブミッション進行条件
    /// </summary>
    public abstract class SubMissionConditionModelAbstract : BaseModel
    {
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="condition" columnName="c" dataType="nvarchar" isPk="false" isNullable="false" maxLength="128" />
            public string c; // サブミッションID

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string Condition
            {
                get { return c; }
                set { c = value; }
            }
        }

        /// <summary>
        /// The single row this model holds. It stays null until something assigns it, since no code
        /// in this class creates a Param.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Builds a new dictionary on every call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("condition", "c");
            return dic;
        }
    }


}
