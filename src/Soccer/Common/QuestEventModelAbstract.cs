/*
 * Describes one quest event row for BaseModel. GetColumnNameConverterDictionary maps each long
 * column name to a short key, and the nested serializable Param stores each column in a public
 * field of that short name, with a property over it. The abstract class with its empty protected
 * constructor has to be subclassed. Its result field holds a single Param and is null until
 * assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestEventMasterを表すクラスです。
    /// </summary>
    public abstract class QuestEventModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestEventModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A fresh dictionary is built on every call. Dictionary.Add throws ArgumentException
            // if a long name is added twice.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            // Each value matches a Param field name exactly: "i" is the field behind Id. Keep the
            // two in step.
            convDic.Add("id", "i");
            convDic.Add("name", "n");
            convDic.Add("dayOfWeek", "dow");
            convDic.Add("priority", "p");
            convDic.Add("questWorldId", "qwi");
            convDic.Add("showQuestStage", "sqs");
            convDic.Add("imagePath", "ip");
            convDic.Add("imageLargePath", "ilp");
            convDic.Add("clearReward", "cr");
            // completeReward would repeat clearReward's "cr", so it gets "cr0". The short keys
            // cannot tell the two rewards apart by their letters, so match them by the long name.
            convDic.Add("completeReward", "cr0");
            convDic.Add("eventPresentGroupId", "epgi");
            convDic.Add("status", "s");
            // startAt and endAt map to "sa" and "ea". In Param these two are long, unlike the
            // other int and string columns.
            convDic.Add("startAt", "sa");
            convDic.Add("endAt", "ea");

            return convDic;
        }
        /// <summary>
		/// QuestEventMasterのカラムをフィールドに保持するパラメータクラスです。
		/// </summary>
        [System.Serializable]
        public class Param : global::BaseParam
        {
            /// <summary>
            /// 章ID
            /// </summary>
            public int Id
            {
                get { return this.i; }
                set { this.i = value; }
            }
            /// <summary>
            /// Properties read and write their fields directly with no checks. Unset fields keep
            /// their defaults: 0 for the int and long columns, and null for Name, ImagePath,
            /// ImageLargePath, ClearReward and CompleteReward.
            /// </summary>
            public int i;
            /// <summary>
            /// 名称
            /// </summary>
            public string Name
            {
                get { return this.n; }
                set { this.n = value; }
            }
            public string n;
            /// <summary>
            /// 開催曜日
            /// </summary>
            public int DayOfWeek
            {
                get { return this.dow; }
                set { this.dow = value; }
            }
            /// <summary>
            /// DayOfWeek is a plain int, not System.DayOfWeek, so no conversion or range check
            /// happens here.
            /// </summary>
            public int dow;
            /// <summary>
            /// 優先度
            /// </summary>
            public int Priority
            {
                get { return this.p; }
                set { this.p = value; }
            }
            public int p;
            /// <summary>
            /// 所属する世界のID
            /// </summary>
            public int QuestWorldId
            {
                get { return this.qwi; }
                set { this.qwi = value; }
            }
            public int qwi;
            /// <summary>
            /// 表示するクエストステージ
            /// </summary>
            public int ShowQuestStage
            {
                get { return this.sqs; }
                set { this.sqs = value; }
            }
            public int sqs;
            /// <summary>
            /// GUI画像パス
            /// </summary>
            public string ImagePath
            {
                get { return this.ip; }
                set { this.ip = value; }
            }
            public string ip;
            /// <summary>
            /// GUI画像パス（大）
            /// </summary>
            public string ImageLargePath
            {
                get { return this.ilp; }
                set { this.ilp = value; }
            }
            public string ilp;
            /// <summary>
            /// クリア最初報酬
            /// </summary>
            public string ClearReward
            {
                get { return this.cr; }
                set { this.cr = value; }
            }
            /// <summary>
            /// Both reward columns are kept as raw strings. Nothing in this class parses them.
            /// </summary>
            public string cr;
            /// <summary>
            /// クリア時報酬
            /// </summary>
            public string CompleteReward
            {
                get { return this.cr0; }
                set { this.cr0 = value; }
            }
            public string cr0;
            /// <summary>
            /// イベントプレゼントガチャID
            /// </summary>
            public int EventPresentGroupId
            {
                get { return this.epgi; }
                set { this.epgi = value; }
            }
            public int epgi;
            /// <summary>
            /// ステータス
            /// </summary>
            public int Status
            {
                get { return this.s; }
                set { this.s = value; }
            }
            public int s;
            /// <summary>
            /// 開始日時
            /// </summary>
            public long StartAt
            {
                get { return this.sa; }
                set { this.sa = value; }
            }
            /// <summary>
            /// StartAt and EndAt are stored independently, and nothing here checks that the start
            /// comes before the end.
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
