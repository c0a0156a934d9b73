/*
 * Describes one quest portal row for BaseModel. GetColumnNameConverterDictionary pairs each long
 * column name with a short key, and the nested serializable Param stores each column in a public
 * field of that short name, with a property over it. The class is abstract with an empty protected
 * constructor. Its result field holds one Param and is null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestPortalMasterを表すクラスです。
    /// </summary>
    public abstract class QuestPortalModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestPortalModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A fresh dictionary is built on every call. Dictionary.Add throws ArgumentException
            // if the same long name is added twice.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            convDic.Add("id", "i");
            convDic.Add("name", "n");
            convDic.Add("description", "d");
            convDic.Add("bgmName", "bn");
            // startAt and endAt use "sa" and "ea", the same keys the event and stage models use.
            // In Param they are long fields.
            convDic.Add("startAt", "sa");
            convDic.Add("endAt", "ea");

            return convDic;
        }
        /// <summary>
		/// QuestPortalMasterのカラムをフィールドに保持するパラメータクラスです。
		/// </summary>
        [System.Serializable]
        public class Param : global::BaseParam
        {
            /// <summary>
            /// ポータルID
            /// </summary>
            public int Id
            {
                get { return this.i; }
                set { this.i = value; }
            }
            /// <summary>
            /// Properties read and write their fields directly with no checks. Id reads 0 when
            /// unset.
            /// </summary>
            public int i;
            /// <summary>
            /// クエストポータル用の名称
            /// </summary>
            public string Name
            {
                get { return this.n; }
                set { this.n = value; }
            }
            /// <summary>
            /// Name, Description and BgmName are strings and stay null until set.
            /// </summary>
            public string n;
            /// <summary>
            /// クエストポータル用の概要
            /// </summary>
            public string Description
            {
                get { return this.d; }
                set { this.d = value; }
            }
            public string d;
            /// <summary>
            /// BGM名
            /// </summary>
            public string BgmName
            {
                get { return this.bn; }
                set { this.bn = value; }
            }
            public string bn;
            /// <summary>
            /// 開始日時
            /// </summary>
            public long StartAt
            {
                get { return this.sa; }
                set { this.sa = value; }
            }
            /// <summary>
            /// StartAt and EndAt are independent longs, and nothing here checks their order.
            /// </summary>
            public long sa;
            /// <summary>
            /// 終了日時
            /// </summary>
            public long EndAt
            {
                get { return this.ea; }
                set { this.ea = value; }
            }
            public long ea;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
