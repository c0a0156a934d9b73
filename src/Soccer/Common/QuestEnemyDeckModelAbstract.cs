/*
 * Describes one enemy deck row for BaseModel. GetColumnNameConverterDictionary pairs each long
 * column name with a short key, and the nested serializable Param class keeps each column in a
 * public field named by that short key, with a property over it. The row holds level, team,
 * formation, five tactic settings, three supervision orders with a rate and time each, four
 * special card ids and fifteen numbered card ids. The class is abstract with an empty protected
 * constructor, so only a subclass can be created. Its result field holds one Param and is null
 * until something assigns it.
 */
namespace Soccer.Common
{
    /// <summary>
    /// QuestEnemyDeckMasterを表すクラスです。
    /// </summary>
    public abstract class QuestEnemyDeckModelAbstract : global::BaseModel
    {
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        protected QuestEnemyDeckModelAbstract()
        {
        }

        /// <summary>
        /// カラム名を変換するディクショナリです。
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            // A new dictionary is built on every call, so a caller that edits the returned map
            // does not change what the next caller gets. Dictionary.Add throws ArgumentException
            // on a repeated key, so every long name below must appear once.
            var convDic = new System.Collections.Generic.Dictionary<string, string>();
            // Each value is spelled exactly like a field of Param: "i" is the field behind Id.
            // That shared spelling is the only link between a column and its storage, so rename
            // both together.
            convDic.Add("id", "i");
            convDic.Add("level", "l");
            convDic.Add("teamId", "ti");
            convDic.Add("formationId", "fi");
            convDic.Add("offenseDefense", "od");
            convDic.Add("offenseLR", "olr");
            convDic.Add("offenseStyle", "os");
            convDic.Add("defenseStyle", "ds");
            convDic.Add("defenseLine", "dl");
            // Where short keys would repeat, a digit is added, and the digit counts collisions
            // through this list instead of copying the column's number. supervisionOrder1 keeps
            // the bare "so", supervisionOrder2 becomes "so0", supervisionOrderRate2 becomes "sor1"
            // and supervisionOrderTime2 becomes "sot2".
            convDic.Add("supervisionOrder1", "so");
            convDic.Add("supervisionOrderRate1", "sor");
            convDic.Add("supervisionOrderTime1", "sot");
            convDic.Add("supervisionOrder2", "so0");
            convDic.Add("supervisionOrderRate2", "sor1");
            convDic.Add("supervisionOrderTime2", "sot2");
            // The third order continues the same count as "so3", "sor4" and "sot5", so the digit
            // in a key says nothing about which slot it belongs to.
            convDic.Add("supervisionOrder3", "so3");
            convDic.Add("supervisionOrderRate3", "sor4");
            convDic.Add("supervisionOrderTime3", "sot5");
            convDic.Add("leaderCardId", "lci");
            convDic.Add("cornerKickCardId", "ckci");
            convDic.Add("freeKickCardId", "fkci");
            convDic.Add("penaltyKickCardId", "pkci");
            // cardId1 takes the bare "ci", and the count resumes at 6 with cardId2. For N from 2
            // to 15, cardIdN maps to "ci" plus N+4: cardId2 gives 2+4 = 6 ("ci6") and cardId15
            // gives 15+4 = 19 ("ci19").
            convDic.Add("cardId1", "ci");
            convDic.Add("cardId2", "ci6");
            convDic.Add("cardId3", "ci7");
            convDic.Add("cardId4", "ci8");
            convDic.Add("cardId5", "ci9");
            convDic.Add("cardId6", "ci10");
            convDic.Add("cardId7", "ci11");
            convDic.Add("cardId8", "ci12");
            convDic.Add("cardId9", "ci13");
            convDic.Add("cardId10", "ci14");
            convDic.Add("cardId11", "ci15");
            convDic.Add("cardId12", "ci16");
            convDic.Add("cardId13", "ci17");
            convDic.Add("cardId14", "ci18");
            // This is the last of the 37 entries. A new column needs both an entry here and a
            // Param field with the same short name.
            convDic.Add("cardId15", "ci19");

            // Hands back the freshly filled map; ownership passes to the caller.
            return convDic;
        }
        /// <summary>
		/// QuestEnemyDeckMasterのカラムをフィールドに保持するパラメータクラスです。
		/// </summary>
        [System.Serializable]
        public class Param : global::BaseParam
        {
            /// <summary>
            /// ID
            /// </summary>
            public int Id
            {
                // Every property in Param reads and writes its field directly, with no range
                // check. Any int, including 0 or a negative, is kept as given, and a field that
                // was never set reads 0.
                get { return this.i; }
                set { this.i = value; }
            }
            public int i;
            /// <summary>
            /// 難易度
            /// </summary>
            public int Level
            {
                get { return this.l; }
                set { this.l = value; }
            }
            public int l;
            /// <summary>
            /// 国ID
            /// </summary>
            public int TeamId
            {
                get { return this.ti; }
                set { this.ti = value; }
            }
            public int ti;
            /// <summary>
            /// フォーメーションID
            /// </summary>
            public int FormationId
            {
                get { return this.fi; }
                set { this.fi = value; }
            }
            public int fi;
            /// <summary>
            /// 作戦：攻めか守り
            /// </summary>
            public int OffenseDefense
            {
                get { return this.od; }
                set { this.od = value; }
            }
            /// <summary>
            /// od, olr, os, ds and dl hold the tactic settings as plain ints. The class defines no
            /// enum or allowed range for them.
            /// </summary>
            public int od;
            /// <summary>
            /// 作戦：左右指定
            /// </summary>
            public int OffenseLR
            {
                get { return this.olr; }
                set { this.olr = value; }
            }
            public int olr;
            /// <summary>
            /// スタイル(オフェンス作戦)
            /// </summary>
            public int OffenseStyle
            {
                get { return this.os; }
                set { this.os = value; }
            }
            public int os;
            /// <summary>
            /// スタイル(ディフェンス作戦)
            /// </summary>
            public int DefenseStyle
            {
                get { return this.ds; }
                set { this.ds = value; }
            }
            public int ds;
            /// <summary>
            /// ライン(ディフェンス作戦)
            /// </summary>
            public int DefenseLine
            {
                get { return this.dl; }
                set { this.dl = value; }
            }
            public int dl;
            /// <summary>
            /// １つ目の指示
            /// </summary>
            public int SupervisionOrder1
            {
                get { return this.so; }
                set { this.so = value; }
            }
            /// <summary>
            /// The three supervision order slots are separate fields, not an array. Slot 1 uses so,
            /// sor and sot; slot 2 uses so0, sor1 and sot2; slot 3 uses so3, sor4 and sot5.
            /// </summary>
            public int so;
            /// <summary>
            /// ０～１の明示での戦略の確率
            /// </summary>
            public int SupervisionOrderRate1
            {
                get { return this.sor; }
                set { this.sor = value; }
            }
            /// <summary>
            /// The rate is held as an int like every other column of this row. Nothing in this
            /// class scales or clamps it.
            /// </summary>
            public int sor;
            /// <summary>
            /// 戦略時間
            /// </summary>
            public int SupervisionOrderTime1
            {
                get { return this.sot; }
                set { this.sot = value; }
            }
            public int sot;
            /// <summary>
            /// ２つ目の指示
            /// </summary>
            public int SupervisionOrder2
            {
                get { return this.so0; }
                set { this.so0 = value; }
            }
            public int so0;
            /// <summary>
            /// ０～１の明示での戦略の確率
            /// </summary>
            public int SupervisionOrderRate2
            {
                get { return this.sor1; }
                set { this.sor1 = value; }
            }
            public int sor1;
            /// <summary>
            /// 戦略時間
            /// </summary>
            public int SupervisionOrderTime2
            {
                get { return this.sot2; }
                set { this.sot2 = value; }
            }
            public int sot2;
            /// <summary>
            /// ３つ目の指示
            /// </summary>
            public int SupervisionOrder3
            {
                get { return this.so3; }
                set { this.so3 = value; }
            }
            public int so3;
            /// <summary>
            /// ０～１の明示での戦略の確率
            /// </summary>
            public int SupervisionOrderRate3
            {
                get { return this.sor4; }
                set { this.sor4 = value; }
            }
            public int sor4;
            /// <summary>
            /// 戦略時間
            /// </summary>
            public int SupervisionOrderTime3
            {
                get { return this.sot5; }
                set { this.sot5 = value; }
            }
            public int sot5;
            /// <summary>
            /// 監督カード
            /// </summary>
            public int LeaderCardId
            {
                get { return this.lci; }
                set { this.lci = value; }
            }
            /// <summary>
            /// LeaderCardId and the three set-piece card ids (corner, free and penalty kick) are
            /// kept apart from the fifteen numbered card slots.
            /// </summary>
            public int lci;
            /// <summary>
            /// コーナーキックカード
            /// </summary>
            public int CornerKickCardId
            {
                get { return this.ckci; }
                set { this.ckci = value; }
            }
            public int ckci;
            /// <summary>
            /// フリーキックカード
            /// </summary>
            public int FreeKickCardId
            {
                get { return this.fkci; }
                set { this.fkci = value; }
            }
            public int fkci;
            /// <summary>
            /// ペナルティキックカード
            /// </summary>
            public int PenaltyKickCardId
            {
                get { return this.pkci; }
                set { this.pkci = value; }
            }
            public int pkci;
            /// <summary>
            /// FP1
            /// </summary>
            public int CardId1
            {
                get { return this.ci; }
                set { this.ci = value; }
            }
            /// <summary>
            /// CardId1 to CardId5 are documented as FP1 to FP5, CardId6 to CardId10 as MF1 to MF5,
            /// and CardId11 to CardId15 as DF1 to DF5. The field suffix differs from the slot
            /// index: CardId6 is stored in ci10.
            /// </summary>
            public int ci;
            /// <summary>
            /// FP2
            /// </summary>
            public int CardId2
            {
                get { return this.ci6; }
                set { this.ci6 = value; }
            }
            public int ci6;
            /// <summary>
            /// FP3
            /// </summary>
            public int CardId3
            {
                get { return this.ci7; }
                set { this.ci7 = value; }
            }
            public int ci7;
            /// <summary>
            /// FP4
            /// </summary>
            public int CardId4
            {
                get { return this.ci8; }
                set { this.ci8 = value; }
            }
            public int ci8;
            /// <summary>
            /// FP5
            /// </summary>
            public int CardId5
            {
                get { return this.ci9; }
                set { this.ci9 = value; }
            }
            public int ci9;
            /// <summary>
            /// MF1
            /// </summary>
            public int CardId6
            {
                get { return this.ci10; }
                set { this.ci10 = value; }
            }
            /// <summary>
            /// CardId6, the first MF slot, reads ci10, which matches the cardId6 entry of the map
            /// (6+4 = 10).
            /// </summary>
            public int ci10;
            /// <summary>
            /// MF2
            /// </summary>
            public int CardId7
            {
                get { return this.ci11; }
                set { this.ci11 = value; }
            }
            public int ci11;
            /// <summary>
            /// MF3
            /// </summary>
            public int CardId8
            {
                get { return this.ci12; }
                set { this.ci12 = value; }
            }
            public int ci12;
            /// <summary>
            /// MF4
            /// </summary>
            public int CardId9
            {
                get { return this.ci13; }
                set { this.ci13 = value; }
            }
            public int ci13;
            /// <summary>
            /// MF5
            /// </summary>
            public int CardId10
            {
                get { return this.ci14; }
                set { this.ci14 = value; }
            }
            public int ci14;
            /// <summary>
            /// DF1
            /// </summary>
            public int CardId11
            {
                get { return this.ci15; }
                set { this.ci15 = value; }
            }
            /// <summary>
            /// CardId11, the first DF slot, reads ci15 (11+4 = 15).
            /// </summary>
            public int ci15;
            /// <summary>
            /// DF2
            /// </summary>
            public int CardId12
            {
                get { return this.ci16; }
                set { this.ci16 = value; }
            }
            public int ci16;
            /// <summary>
            /// DF3
            /// </summary>
            public int CardId13
            {
                get { return this.ci17; }
                set { this.ci17 = value; }
            }
            public int ci17;
            /// <summary>
            /// DF4
            /// </summary>
            public int CardId14
            {
                get { return this.ci18; }
                set { this.ci18 = value; }
            }
            public int ci18;
            /// <summary>
            /// DF5
            /// </summary>
            public int CardId15
            {
                get { return this.ci19; }
                set { this.ci19 = value; }
            }
            /// <summary>
            /// ci19 is the last column field. CardId15 reads it, which matches the cardId15 entry
            /// of the map.
            /// </summary>
            public int ci19;
        }

        /// <summary>
        /// result
        /// </summary>
        public Param result;
    }
}
