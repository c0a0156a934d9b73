/*
 * Describes one quest stage caution row for BaseModel. GetColumnNameConverterDictionary maps its
 * four long column names to short keys, and the nested serializable Param holds each column in a
 * public field of that short name, with a property over it. The class is abstract with an empty
 * protected constructor. Its result field holds one Param and is null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestStageCautionMasterを表すクラスです。
    /// </summary>
    public abstract class QuestStageCautionModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestStageCautionModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A fresh dictionary is built each call. Dictionary.Add throws ArgumentException on a
            // repeated long name.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            convDic.Add("id", "i");
            convDic.Add("questStageId", "qsi");
            // number maps to the bare "n" here because this model has no name column. The stage
            // model maps number to "n0", so read the keys model by model.
            convDic.Add("number", "n");
            convDic.Add("message", "m");

            return convDic;
        }
        /// <summary>
		/// QuestStageCautionMasterのカラムをフィールドに保持するパラメータクラスです。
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
            /// クエストステージID
            /// </summary>
            public int QuestStageId
            {
                get { return this.qsi; }
                set { this.qsi = value; }
            }
            /// <summary>
            /// QuestStageId is a plain int link. Nothing here checks that the stage exists.
            /// </summary>
            public int qsi;
            /// <summary>
            /// 番
            /// </summary>
            public int Number
            {
                get { return this.n; }
                set { this.n = value; }
            }
            public int n;
            /// <summary>
            /// メッセージ
            /// </summary>
            public string Message
            {
                get { return this.m; }
                set { this.m = value; }
            }
            /// <summary>
            /// Message is a string that stays null until set, while the three int fields read 0.
            /// </summary>
            public string m;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
