/*
 * Describes one quest stage row for BaseModel. GetColumnNameConverterDictionary maps each long
 * column name to a short key, and the nested serializable Param keeps each column in a public
 * field of that short name, with a property over it. The row holds names, area and event links,
 * stadium settings, a clear condition, three sub-mission ids, reward ids, five grade thresholds
 * with five grade reward ids, reward strings, flags, tutorial ids and a start and end time. The
 * class is abstract with an empty protected constructor. Its result field holds one Param and is
 * null until assigned.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestStageMasterを表すクラスです。
    /// </summary>
    public abstract class QuestStageModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestStageModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on each call, so edits to the returned map do not carry
            // over to the next call. Dictionary.Add throws ArgumentException on a repeated long
            // name.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            // Each value matches a Param field name exactly; "i" is the field behind Id. Rename
            // the key and the field together.
            convDic.Add("id", "i");
            convDic.Add("name", "n");
            convDic.Add("placeName", "pn");
            convDic.Add("numberPlateName", "npn");
            // number would repeat name's "n", so it becomes "n0", the first digit of this list's
            // collision count.
            convDic.Add("number", "n0");
            convDic.Add("questAreaId", "qai");
            convDic.Add("questEventId", "qei");
            convDic.Add("type", "t");
            convDic.Add("isAway", "ia");
            convDic.Add("stadiumId", "si");
            convDic.Add("stadiumLevel", "sl");
            convDic.Add("goalType", "gt");
            convDic.Add("bgLong", "bl");
            convDic.Add("stadiumName", "sn");
            convDic.Add("clearConditionType", "cct");
            // subMissionId1 keeps "smi", subMissionId2 becomes "smi1" and subMissionId3 becomes
            // "smi2". The digit is one below the slot number, not equal to it.
            convDic.Add("subMissionId1", "smi");
            convDic.Add("subMissionId2", "smi1");
            convDic.Add("subMissionId3", "smi2");
            convDic.Add("scenarioSettingId", "ssi");
            convDic.Add("firstReward", "fr");
            convDic.Add("subMissionReward", "smr");
            convDic.Add("clearMissionReward", "cmr");
            // The grade threshold keys and grade reward keys carry the grade letters instead of a
            // digit: scoreGradeSS is "sgss" and questRewardIdC is "qric". None of these ten
            // collide.
            convDic.Add("scoreGradeSS", "sgss");
            convDic.Add("scoreGradeS", "sgs");
            convDic.Add("scoreGradeA", "sga");
            convDic.Add("scoreGradeB", "sgb");
            convDic.Add("scoreGradeC", "sgc");
            convDic.Add("questRewardIdSS", "qriss");
            convDic.Add("questRewardIdS", "qris");
            convDic.Add("questRewardIdA", "qria");
            convDic.Add("questRewardIdB", "qrib");
            convDic.Add("questRewardIdC", "qric");
            convDic.Add("firstClearReward", "fcr");
            convDic.Add("subMissionClearReward", "smcr");
            // subMissionCompleteReward would repeat subMissionClearReward's "smcr", so it takes
            // "smcr3", continuing the count after "smi2".
            convDic.Add("subMissionCompleteReward", "smcr3");
            convDic.Add("imageBoardPath", "ibp");
            convDic.Add("disableEventPresent", "dep");
            convDic.Add("status", "s");
            // tutorialIds maps to "ti". The enemy deck model uses "ti" for an int column, but here
            // the ti field is a string.
            convDic.Add("tutorialIds", "ti");
            convDic.Add("startAt", "sa");
            convDic.Add("endAt", "ea");

            // Returns the 41-entry map just built; the caller owns it.
            return convDic;
        }
        /// <summary>
		/// QuestStageMasterのカラムをフィールドに保持するパラメータクラスです。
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
            /// Properties read and write their fields directly with no validation. Unset ints and
            /// longs read 0, and unset strings read null.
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
            /// 場所の名称
            /// </summary>
            public string PlaceName
            {
                get { return this.pn; }
                set { this.pn = value; }
            }
            public string pn;
            /// <summary>
            /// ナンバリングプレートの表示名称
            /// </summary>
            public string NumberPlateName
            {
                get { return this.npn; }
                set { this.npn = value; }
            }
            public string npn;
            /// <summary>
            /// 番
            /// </summary>
            public int Number
            {
                get { return this.n0; }
                set { this.n0 = value; }
            }
            /// <summary>
            /// Number is stored in n0, not n; n is the string field behind Name.
            /// </summary>
            public int n0;
            /// <summary>
            /// クエストエリアID
            /// </summary>
            public int QuestAreaId
            {
                get { return this.qai; }
                set { this.qai = value; }
            }
            public int qai;
            /// <summary>
            /// クエストイベントID
            /// </summary>
            public int QuestEventId
            {
                get { return this.qei; }
                set { this.qei = value; }
            }
            public int qei;
            /// <summary>
            /// クエストステージ種別
            /// </summary>
            public int Type
            {
                get { return this.t; }
                set { this.t = value; }
            }
            public int t;
            /// <summary>
            /// アウェイマッチ
            /// </summary>
            public int IsAway
            {
                get { return this.ia; }
                set { this.ia = value; }
            }
            /// <summary>
            /// IsAway is an int rather than a bool, so it can hold any number and reads 0 when
            /// unset.
            /// </summary>
            public int ia;
            /// <summary>
            /// 試合スタジアム
            /// </summary>
            public int StadiumId
            {
                get { return this.si; }
                set { this.si = value; }
            }
            public int si;
            /// <summary>
            /// 試合スタジアムのレベル
            /// </summary>
            public int StadiumLevel
            {
                get { return this.sl; }
                set { this.sl = value; }
            }
            /// <summary>
            /// StadiumId, StadiumLevel, GoalType and BgLong are plain int codes. No enum or range
            /// is defined for them here.
            /// </summary>
            public int sl;
            /// <summary>
            /// ゴールタイプ
            /// </summary>
            public int GoalType
            {
                get { return this.gt; }
                set { this.gt = value; }
            }
            public int gt;
            /// <summary>
            /// 背景の長さ
            /// </summary>
            public int BgLong
            {
                get { return this.bl; }
                set { this.bl = value; }
            }
            public int bl;
            /// <summary>
            /// スタジアムの名称
            /// </summary>
            public string StadiumName
            {
                get { return this.sn; }
                set { this.sn = value; }
            }
            public string sn;
            /// <summary>
            /// クリア条件
            /// </summary>
            public int ClearConditionType
            {
                get { return this.cct; }
                set { this.cct = value; }
            }
            public int cct;
            /// <summary>
            /// サブミッションID 1
            /// </summary>
            public int SubMissionId1
            {
                get { return this.smi; }
                set { this.smi = value; }
            }
            /// <summary>
            /// The three sub-mission ids are separate fields, not an array: smi, smi1 and smi2.
            /// </summary>
            public int smi;
            /// <summary>
            /// サブミッションID 2
            /// </summary>
            public int SubMissionId2
            {
                get { return this.smi1; }
                set { this.smi1 = value; }
            }
            public int smi1;
            /// <summary>
            /// サブミッションID 3
            /// </summary>
            public int SubMissionId3
            {
                get { return this.smi2; }
                set { this.smi2 = value; }
            }
            public int smi2;
            /// <summary>
            /// シナリオガチャ設定ID
            /// </summary>
            public int ScenarioSettingId
            {
                get { return this.ssi; }
                set { this.ssi = value; }
            }
            public int ssi;
            /// <summary>
            /// 初回クリア報酬ID
            /// </summary>
            public int FirstReward
            {
                get { return this.fr; }
                set { this.fr = value; }
            }
            /// <summary>
            /// FirstReward, SubMissionReward and ClearMissionReward are int ids. They are distinct
            /// from the string reward columns FirstClearReward, SubMissionClearReward and
            /// SubMissionCompleteReward further down.
            /// </summary>
            public int fr;
            /// <summary>
            /// サブミッション達成報酬ID
            /// </summary>
            public int SubMissionReward
            {
                get { return this.smr; }
                set { this.smr = value; }
            }
            public int smr;
            /// <summary>
            /// クリアミッション達成報酬ID
            /// </summary>
            public int ClearMissionReward
            {
                get { return this.cmr; }
                set { this.cmr = value; }
            }
            public int cmr;
            /// <summary>
            /// 評価グレードSS成功条件
            /// </summary>
            public int ScoreGradeSS
            {
                get { return this.sgss; }
                set { this.sgss = value; }
            }
            /// <summary>
            /// The five grade conditions are independent ints. Nothing here orders them or checks
            /// one against another.
            /// </summary>
            public int sgss;
            /// <summary>
            /// 評価グレードS成功条件
            /// </summary>
            public int ScoreGradeS
            {
                get { return this.sgs; }
                set { this.sgs = value; }
            }
            public int sgs;
            /// <summary>
            /// 評価グレードA成功条件
            /// </summary>
            public int ScoreGradeA
            {
                get { return this.sga; }
                set { this.sga = value; }
            }
            public int sga;
            /// <summary>
            /// 評価グレードB成功条件
            /// </summary>
            public int ScoreGradeB
            {
                get { return this.sgb; }
                set { this.sgb = value; }
            }
            public int sgb;
            /// <summary>
            /// 評価グレードC成功条件
            /// </summary>
            public int ScoreGradeC
            {
                get { return this.sgc; }
                set { this.sgc = value; }
            }
            public int sgc;
            /// <summary>
            /// 評価グレードSSリワード
            /// </summary>
            public int QuestRewardIdSS
            {
                get { return this.qriss; }
                set { this.qriss = value; }
            }
            /// <summary>
            /// Each grade has its own reward id field. ScoreGradeX is paired with QuestRewardIdX
            /// only by the letter in the name; the class has no structure that ties them together.
            /// </summary>
            public int qriss;
            /// <summary>
            /// 評価グレードSリワード
            /// </summary>
            public int QuestRewardIdS
            {
                get { return this.qris; }
                set { this.qris = value; }
            }
            public int qris;
            /// <summary>
            /// 評価グレードAリワード
            /// </summary>
            public int QuestRewardIdA
            {
                get { return this.qria; }
                set { this.qria = value; }
            }
            public int qria;
            /// <summary>
            /// 評価グレードBリワード
            /// </summary>
            public int QuestRewardIdB
            {
                get { return this.qrib; }
                set { this.qrib = value; }
            }
            public int qrib;
            /// <summary>
            /// 評価グレードCリワード
            /// </summary>
            public int QuestRewardIdC
            {
                get { return this.qric; }
                set { this.qric = value; }
            }
            public int qric;
            /// <summary>
            /// クリア最初報酬（今は使ってない）
            /// </summary>
            public string FirstClearReward
            {
                get { return this.fcr; }
                set { this.fcr = value; }
            }
            /// <summary>
            /// The three reward strings are kept raw and are not parsed here.
            /// </summary>
            public string fcr;
            /// <summary>
            /// サブミッション達成報酬
            /// </summary>
            public string SubMissionClearReward
            {
                get { return this.smcr; }
                set { this.smcr = value; }
            }
            public string smcr;
            /// <summary>
            /// サブミション全達成報酬
            /// </summary>
            public string SubMissionCompleteReward
            {
                get { return this.smcr3; }
                set { this.smcr3 = value; }
            }
            public string smcr3;
            /// <summary>
            /// 掲示板画像パス
            /// </summary>
            public string ImageBoardPath
            {
                get { return this.ibp; }
                set { this.ibp = value; }
            }
            public string ibp;
            /// <summary>
            /// クリア時イベントプレゼントガチャを行うフラグ
            /// </summary>
            public int DisableEventPresent
            {
                get { return this.dep; }
                set { this.dep = value; }
            }
            /// <summary>
            /// DisableEventPresent is an int flag, not a bool, and reads 0 when unset.
            /// </summary>
            public int dep;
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
            /// チュートリアルを実行するID一覧
            /// </summary>
            public string TutorialIds
            {
                get { return this.ti; }
                set { this.ti = value; }
            }
            /// <summary>
            /// TutorialIds is a single string. Nothing in this class splits it into separate ids.
            /// </summary>
            public string ti;
            /// <summary>
            /// 開始日時
            /// </summary>
            public long StartAt
            {
                get { return this.sa; }
                set { this.sa = value; }
            }
            /// <summary>
            /// StartAt and EndAt are longs, with no check that the start precedes the end.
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
