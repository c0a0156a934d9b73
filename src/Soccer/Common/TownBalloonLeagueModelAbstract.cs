using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// タウン吹き出し用マスタ(リーグランク)
    /// </summary>
    public abstract class TownBalloonLeagueModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. This table differs from TownBalloonModelAbstract
        /// only in keying by rank instead of team and home.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // ID


            //<column name="rank" columnName="r" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int r; // リーグランク


            //<column name="gender" columnName="g" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int g; // 男性か否か


            //<column name="message" columnName="m" dataType="nvarchar" isPk="false" isNullable="false" maxLength="2048" />
            public string m; // 吹き出しメッセージ

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public int Rank
            {
                get { return r; }
                set { r = value; }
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
        /// Holds a single league balloon record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. A repeated long name throws on Add.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("rank", "r");
            dic.Add("gender", "g");
            dic.Add("message", "m");
            return dic;
        }
    }


}
