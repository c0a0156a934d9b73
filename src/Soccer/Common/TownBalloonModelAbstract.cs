using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// タウン吹き出し用マスタ(通常)
    /// </summary>
    public abstract class TownBalloonModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. This table is keyed by team and home, while the
        /// league variant is keyed by rank.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // ID


            //<column name="teamId" columnName="ti" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ti; // チームID


            //<column name="homeId" columnName="hi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int hi; // ホームID


            //<column name="gender" columnName="g" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int g; // 男性か否か


            //<column name="message" columnName="m" dataType="nvarchar" isPk="false" isNullable="false" maxLength="2048" />
            public string m; // 吹き出しメッセージ

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public int TeamId
            {
                get { return ti; }
                set { ti = value; }
            }

            public int HomeId
            {
                get { return hi; }
                set { hi = value; }
            }

            public int Gender
            {
                get { return g; }
                set { g = value; }
            }

            public string Message
            {
                get { return m; }
                set { m = value; }
            }
        }

        /// <summary>
        /// Holds a single balloon record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Each long name is added once, because Add throws on a duplicate.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("teamId", "ti");
            dic.Add("homeId", "hi");
            dic.Add("gender", "g");
            dic.Add("message", "m");
            return dic;
        }
    }


}
