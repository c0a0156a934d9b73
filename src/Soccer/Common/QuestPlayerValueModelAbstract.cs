/*
 * Describes one quest player value row for BaseModel. GetColumnNameConverterDictionary maps its
 * five long column names to short keys, and the nested serializable Param keeps each column in a
 * public int field with that short name, with a property over it. The class is abstract with an
 * empty protected constructor. Its result field holds one Param and stays null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestPlayerValueMasterを表すクラスです。
    /// </summary>
    public abstract class QuestPlayerValueModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestPlayerValueModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on each call. Dictionary.Add would throw ArgumentException
            // on a repeated long name.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            convDic.Add("id", "i");
            // None of the five short keys collide, so none needs a digit. Each value matches a
            // Param field name exactly.
            convDic.Add("groupId", "gi");
            convDic.Add("statusType", "st");
            convDic.Add("statusValue", "sv");
            convDic.Add("value", "v");

            return convDic;
        }
        /// <summary>
		/// QuestPlayerValueMasterのカラムをフィールドに保持するパラメータクラスです。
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
            /// <summary>
            /// Each property reads and writes its field directly with no range check. All five
            /// fields are ints and read 0 when unset.
            /// </summary>
            public int i;
            /// <summary>
            /// リンクID
            /// </summary>
            public int GroupId
            {
                get { return this.gi; }
                set { this.gi = value; }
            }
            public int gi;
            /// <summary>
            /// ステータス種別
            /// </summary>
            public int StatusType
            {
                get { return this.st; }
                set { this.st = value; }
            }
            /// <summary>
            /// StatusType, StatusValue and Value are three separate ints, and the class does not
            /// relate them to each other.
            /// </summary>
            public int st;
            /// <summary>
            /// ステータス値
            /// </summary>
            public int StatusValue
            {
                get { return this.sv; }
                set { this.sv = value; }
            }
            public int sv;
            /// <summary>
            /// 値
            /// </summary>
            public int Value
            {
                get { return this.v; }
                set { this.v = value; }
            }
            public int v;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
