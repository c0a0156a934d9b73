/*
 * Describes one quest reward row for BaseModel. GetColumnNameConverterDictionary maps each long
 * column name to a short key, and the nested serializable Param keeps each column in a public
 * field of that short name, with a property over it. The class is abstract with an empty protected
 * constructor. Its result field holds one Param and is null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestRewardMasterを表すクラスです。
    /// </summary>
    public abstract class QuestRewardModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestRewardModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on each call. Dictionary.Add throws ArgumentException on a
            // repeated long name.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            convDic.Add("id", "i");
            convDic.Add("exp", "e");
            convDic.Add("money", "m");
            convDic.Add("spirit", "s");
            // items would repeat id's "i", so it gets "i0", and Id keeps the bare "i".
            convDic.Add("items", "i0");

            return convDic;
        }
        /// <summary>
		/// QuestRewardMasterのカラムをフィールドに保持するパラメータクラスです。
		/// </summary>
        [System.Serializable]
        public class Param : global::BaseParam
        {
            /// <summary>
            /// ID
            /// </summary>
            public int Id
            {
                get { return this.i; }
                set { this.i = value; }
            }
            public int i;
            /// <summary>
            /// チーム経験値報酬
            /// </summary>
            public int Exp
            {
                get { return this.e; }
                set { this.e = value; }
            }
            /// <summary>
            /// Exp, Money and Spirit are ints with no lower or upper bound set here, and each reads
            /// 0 when unset.
            /// </summary>
            public int e;
            /// <summary>
            /// 金銭報酬
            /// </summary>
            public int Money
            {
                get { return this.m; }
                set { this.m = value; }
            }
            public int m;
            /// <summary>
            /// 精神力報酬
            /// </summary>
            public int Spirit
            {
                get { return this.s; }
                set { this.s = value; }
            }
            public int s;
            /// <summary>
            /// アイテム
            /// </summary>
            public string Items
            {
                get { return this.i0; }
                set { this.i0 = value; }
            }
            /// <summary>
            /// Items is a raw string, null by default. Nothing in this class parses it.
            /// </summary>
            public string i0;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
