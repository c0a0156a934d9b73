using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// サウンド：PlayByPlay用名前
    /// </summary>
    public abstract class SoundPlaybyplayNameModelAbstract : BaseModel
    {
        /// <summary>
        /// Each public field name is the short serialized key for one column, so renaming a field
        /// without changing its entry in GetColumnNameConverterDictionary breaks the mapping for
        /// that column.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="playerName" columnName="pn" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string pn; // 選手名


            //<column name="cardId" columnName="ci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci; // カードID


            //<column name="assetbundlePath" columnName="ap" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string ap; // アセットバンドルパス


            //<column name="soundNameShoot" columnName="sns" dataType="nvarchar" isPk="false" isNullable="false" maxLength="256" />
            public string sns; // サウンド名

            /// <summary>
            /// Properties only wrap the short fields; they add no validation, so any value written
            /// here goes straight into the serialized field.
            /// </summary>
            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string PlayerName
            {
                get { return pn; }
                set { pn = value; }
            }

            public int CardId
            {
                get { return ci; }
                set { ci = value; }
            }

            public string AssetbundlePath
            {
                get { return ap; }
                set { ap = value; }
            }

            public string SoundNameShoot
            {
                get { return sns; }
                set { sns = value; }
            }
        }

        /// <summary>
        /// Holds a single record of this table.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Maps each long column name to the short field key. Dictionary.Add throws on a duplicate
        /// key, so every long name must appear only once. Every value must match a field name in
        /// Param exactly.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("playerName", "pn");
            dic.Add("cardId", "ci");
            // The path and the sound name below are kept as separate columns. Playing a line needs
            // both to be set.
            dic.Add("assetbundlePath", "ap");
            dic.Add("soundNameShoot", "sns");
            return dic;
        }
    }


}
