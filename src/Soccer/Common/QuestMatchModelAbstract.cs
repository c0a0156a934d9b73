/*
 * Describes one quest match row for BaseModel. GetColumnNameConverterDictionary maps each long
 * column name to a short key, and the nested serializable Param stores each column in a public
 * field with that short name, with a property over it. The row links a stage and an enemy deck by
 * id and holds names, initial points, timing, referee, demo choices and several int flags. The
 * abstract class with its empty protected constructor has to be subclassed. Its result field holds
 * one Param and is null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestMatchMasterを表すクラスです。
    /// </summary>
    public abstract class QuestMatchModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestMatchModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is created on every call. Dictionary.Add throws ArgumentException
            // on a repeated long name, so each column appears once.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            // Each value is spelled the same as a Param field; "qsi" is the field behind
            // QuestStageId. Renaming one without the other separates the column from its storage.
            convDic.Add("id", "i");
            convDic.Add("questStageId", "qsi");
            convDic.Add("questEnemyDeckId", "qedi");
            convDic.Add("name", "n");
            convDic.Add("omitName", "on");
            convDic.Add("ownPoint", "op");
            // opponentPoint would repeat ownPoint's "op", so it takes "op0", and OwnPoint stays on
            // the bare "op".
            convDic.Add("opponentPoint", "op0");
            convDic.Add("periodType", "pt");
            convDic.Add("realPlaySecond", "rps");
            convDic.Add("minute", "m");
            convDic.Add("additionalMinuteFirst", "amf");
            convDic.Add("additionalMinuteSecond", "ams");
            convDic.Add("gameExplain", "ge");
            convDic.Add("refereeId", "ri");
            convDic.Add("bigMatch", "bm");
            // openingDemo maps to "od". The enemy deck model uses "od" for a different column, so
            // short keys are unique only within one model.
            convDic.Add("openingDemo", "od");
            convDic.Add("halfTimeDemo", "htd");
            convDic.Add("onReplayFlag", "orf");
            convDic.Add("autoPlayFlag", "apf");
            convDic.Add("listDisplayType", "ldt");
            convDic.Add("quickMatchType", "qmt");
            convDic.Add("changePlayerId", "cpi");
            convDic.Add("disableHelper", "dh");

            // Returns the map just built; the caller owns it.
            return convDic;
        }
        /// <summary>
		/// QuestMatchMasterのカラムをフィールドに保持するパラメータクラスです。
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
            /// Properties read and write their fields directly with no validation. Int fields
            /// default to 0, and the string fields (Name, OmitName, GameExplain) default to null.
            /// </summary>
            public int i;
            /// <summary>
            /// クエストステージID
            /// </summary>
            public int QuestStageId
            {
                get { return this.qsi; }
                set { this.qsi = value; }
            }
            public int qsi;
            /// <summary>
            /// クエスト敵デッキID
            /// </summary>
            public int QuestEnemyDeckId
            {
                get { return this.qedi; }
                set { this.qedi = value; }
            }
            /// <summary>
            /// The stage and enemy deck links are plain int ids. Nothing here checks that the
            /// referenced rows exist.
            /// </summary>
            public int qedi;
            /// <summary>
            /// 試合名
            /// </summary>
            public string Name
            {
                get { return this.n; }
                set { this.n = value; }
            }
            public string n;
            /// <summary>
            /// 省略名
            /// </summary>
            public string OmitName
            {
                get { return this.on; }
                set { this.on = value; }
            }
            public string on;
            /// <summary>
            /// 自軍初期ポイント
            /// </summary>
            public int OwnPoint
            {
                get { return this.op; }
                set { this.op = value; }
            }
            public int op;
            /// <summary>
            /// 敵軍初期ポイント
            /// </summary>
            public int OpponentPoint
            {
                get { return this.op0; }
                set { this.op0 = value; }
            }
            public int op0;
            /// <summary>
            /// ピリオドタイプ
            /// </summary>
            public int PeriodType
            {
                get { return this.pt; }
                set { this.pt = value; }
            }
            /// <summary>
            /// PeriodType, RealPlaySecond, Minute and the two additional-minute fields are separate
            /// ints. Nothing in this class derives one from another.
            /// </summary>
            public int pt;
            /// <summary>
            /// ピリオドの実プレイ秒数
            /// </summary>
            public int RealPlaySecond
            {
                get { return this.rps; }
                set { this.rps = value; }
            }
            public int rps;
            /// <summary>
            /// 試合時間（分単位）
            /// </summary>
            public int Minute
            {
                get { return this.m; }
                set { this.m = value; }
            }
            public int m;
            /// <summary>
            /// 前半ロスタイム
            /// </summary>
            public int AdditionalMinuteFirst
            {
                get { return this.amf; }
                set { this.amf = value; }
            }
            public int amf;
            /// <summary>
            /// 後半ロスタイム
            /// </summary>
            public int AdditionalMinuteSecond
            {
                get { return this.ams; }
                set { this.ams = value; }
            }
            public int ams;
            /// <summary>
            /// 試合説明
            /// </summary>
            public string GameExplain
            {
                get { return this.ge; }
                set { this.ge = value; }
            }
            public string ge;
            /// <summary>
            /// 審判ID
            /// </summary>
            public int RefereeId
            {
                get { return this.ri; }
                set { this.ri = value; }
            }
            public int ri;
            /// <summary>
            /// ビッグマッチかどうか
            /// </summary>
            public int BigMatch
            {
                get { return this.bm; }
                set { this.bm = value; }
            }
            /// <summary>
            /// BigMatch, like OnReplayFlag, AutoPlayFlag and DisableHelper, is an int rather than a
            /// bool. It can hold any number and reads 0 when unset.
            /// </summary>
            public int bm;
            /// <summary>
            /// 試合開始前のデモ種類
            /// </summary>
            public int OpeningDemo
            {
                get { return this.od; }
                set { this.od = value; }
            }
            /// <summary>
            /// OpeningDemo and HalfTimeDemo are kept as bare int codes, and no enum is defined
            /// here.
            /// </summary>
            public int od;
            /// <summary>
            /// ハーフタイム（前後半間）のデモ種類
            /// </summary>
            public int HalfTimeDemo
            {
                get { return this.htd; }
                set { this.htd = value; }
            }
            public int htd;
            /// <summary>
            /// リプレイ再生の有効フラグ
            /// </summary>
            public int OnReplayFlag
            {
                get { return this.orf; }
                set { this.orf = value; }
            }
            public int orf;
            /// <summary>
            /// オートプレイ再生の有効フラグ
            /// </summary>
            public int AutoPlayFlag
            {
                get { return this.apf; }
                set { this.apf = value; }
            }
            public int apf;
            /// <summary>
            /// 対戦一覧に表示するかどうか
            /// </summary>
            public int ListDisplayType
            {
                get { return this.ldt; }
                set { this.ldt = value; }
            }
            public int ldt;
            /// <summary>
            /// クイックマッチのタイプ
            /// </summary>
            public int QuickMatchType
            {
                get { return this.qmt; }
                set { this.qmt = value; }
            }
            public int qmt;
            /// <summary>
            /// 選手交代画面で対象となるプレイヤーID
            /// </summary>
            public int ChangePlayerId
            {
                get { return this.cpi; }
                set { this.cpi = value; }
            }
            public int cpi;
            /// <summary>
            /// ヘルパーの設定
            /// </summary>
            public int DisableHelper
            {
                get { return this.dh; }
                set { this.dh = value; }
            }
            /// <summary>
            /// dh is the last column field; DisableHelper reads it under the "dh" key from the map.
            /// </summary>
            public int dh;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
