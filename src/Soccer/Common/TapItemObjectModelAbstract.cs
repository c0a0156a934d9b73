using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// ばらまきキャンペーンのオブジェクトデータ
    /// </summary>
    public abstract class TapItemObjectModelAbstract : BaseModel
    {
        /// <summary>
        /// タップ種別 (tt)
        /// </summary>
        public enum TAP_TYPE
        {
            App = 0,
            Area = 1,
        }

        /// <summary>
        /// Short field keys are the serialized names. Several keys gain a digit suffix (r0, d1)
        /// where the plain letter is already taken by another column, such as r for rate and d for
        /// description.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="name" columnName="n" dataType="nvarchar" isPk="false" isNullable="false" maxLength="50" />
            public string n; // 名前


            //<column name="description" columnName="d" dataType="nvarchar" isPk="false" isNullable="true" maxLength="128" />
            public string d; // 説明文


            //<column name="modelId" columnName="mi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int mi; // モデルID


            //<column name="worldId" columnName="wi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int wi; // ワールドID


            //<column name="tapType" columnName="tt" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int tt; // タップ種別


            //<column name="respawnTime" columnName="rt" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int rt; // リスポーン時間


            //<column name="rate" columnName="r" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int r; // 出現レート


            //<column name="rewards" columnName="r0" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string r0; // タップ時報酬


            //<column name="direction" columnName="d1" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int d1; // 向き


            //<column name="hitArea" columnName="ha" dataType="nvarchar" isPk="false" isNullable="false" maxLength="64" />
            public string ha; // ヒットエリア


            //<column name="posRand" columnName="pr" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string pr; // ポジションランダム


            //<column name="startAt" columnName="sa" dataType="bigint" isPk="false" isNullable="false" maxLength="19" />
            public long sa; // 開始日時


            //<column name="endAt" columnName="ea" dataType="bigint" isPk="false" isNullable="false" maxLength="19" />
            public long ea; // 終了日時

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

            public int ModelId
            {
                get { return mi; }
                set { mi = value; }
            }

            public int WorldId
            {
                get { return wi; }
                set { wi = value; }
            }

            public int TapType
            {
                get { return tt; }
                set { tt = value; }
            }

            /// <summary>
            /// A raw int in units the consumer defines. Zero is passed through unchanged.
            /// </summary>
            public int RespawnTime
            {
                get { return rt; }
                set { rt = value; }
            }

            /// <summary>
            /// Raw weight or rate with no normalization applied here.
            /// </summary>
            public int Rate
            {
                get { return r; }
                set { r = value; }
            }

            public string Rewards
            {
                get { return r0; }
                set { r0 = value; }
            }

            public int Direction
            {
                get { return d1; }
                set { d1 = value; }
            }

            public string HitArea
            {
                get { return ha; }
                set { ha = value; }
            }

            public string PosRand
            {
                get { return pr; }
                set { pr = value; }
            }

            public long StartAt
            {
                get { return sa; }
                set { sa = value; }
            }

            public long EndAt
            {
                get { return ea; }
                set { ea = value; }
            }
        }

        /// <summary>
        /// Holds a single tap-object record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Each value must match a field name, and "rewards" and "direction"
        /// must point to r0 and d1. A duplicate long name throws on Add.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("name", "n");
            dic.Add("description", "d");
            dic.Add("modelId", "mi");
            dic.Add("worldId", "wi");
            dic.Add("tapType", "tt");
            dic.Add("respawnTime", "rt");
            dic.Add("rate", "r");
            dic.Add("rewards", "r0");
            dic.Add("direction", "d1");
            dic.Add("hitArea", "ha");
            dic.Add("posRand", "pr");
            dic.Add("startAt", "sa");
            dic.Add("endAt", "ea");
            return dic;
        }
    }


}
