using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// チーム初期デッキ
    /// </summary>
    public abstract class TeamDefaultDeckModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. The numbered columns use irregular keys: cardId1
        /// maps to ci while cardId2 maps to ci2, and supervisionOrder1 through supervisionOrder3
        /// map to so, so0 and so1. Always look up the key in GetColumnNameConverterDictionary
        /// rather than deriving it from the column number.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="description" columnName="d" dataType="nvarchar" isPk="false" isNullable="false" maxLength="128" />
            public string d; // 説明


            //<column name="formationId" columnName="fi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int fi; // フォーメーションID


            //<column name="offenseDefense" columnName="od" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int od; // 攻撃・守備


            //<column name="offenseLR" columnName="olr" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int olr; // 攻SW


            //<column name="offenseStyle" columnName="os" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int os; // 攻OS


            //<column name="defenseStyle" columnName="ds" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ds; // 守OS


            //<column name="defenseLine" columnName="dl" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int dl; // 守DL


            //<column name="supervisionOrder1" columnName="so" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int so; // 監督指示Ⅰ


            //<column name="supervisionOrder2" columnName="so0" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int so0; // 監督指示Ⅱ


            //<column name="supervisionOrder3" columnName="so1" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int so1; // 監督指示Ⅲ


            //<column name="isCardSetting" columnName="ics" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ics; // カードセット利用


            //<column name="leaderCardId" columnName="lci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int lci; // キープレーヤー


            //<column name="cornerKickCardId" columnName="ckci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ckci; // セットプレー(CK)利用


            //<column name="freeKickCardId" columnName="fkci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int fkci; // セットプレー(FK)


            //<column name="penaltyKickCardId" columnName="pkci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int pkci; // セットプレー(PK)


            //<column name="cardId1" columnName="ci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci; // カード設定1


            //<column name="cardId2" columnName="ci2" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci2; // カード設定2


            //<column name="cardId3" columnName="ci3" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci3; // カード設定3


            //<column name="cardId4" columnName="ci4" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci4; // カード設定4


            //<column name="cardId5" columnName="ci5" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci5; // カード設定5


            //<column name="cardId6" columnName="ci6" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci6; // カード設定6


            //<column name="cardId7" columnName="ci7" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci7; // カード設定7


            //<column name="cardId8" columnName="ci8" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci8; // カード設定8


            //<column name="cardId9" columnName="ci9" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci9; // カード設定9


            //<column name="cardId10" columnName="ci10" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci10; // カード設定10


            //<column name="cardId11" columnName="ci11" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci11; // カード設定11


            //<column name="cardId12" columnName="ci12" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci12; // カード設定12


            //<column name="cardId13" columnName="ci13" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci13; // カード設定13


            //<column name="cardId14" columnName="ci14" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci14; // カード設定14


            //<column name="cardId15" columnName="ci15" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int ci15; // カード設定15


            //<column name="pickupCardId1" columnName="pci" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int pci; // ピックアップ1


            //<column name="pickupCardId2" columnName="pci16" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int pci16; // ピックアップ2


            //<column name="pickupCardId3" columnName="pci17" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int pci17; // ピックアップ3

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string Description
            {
                get { return d; }
                set { d = value; }
            }

            public int FormationId
            {
                get { return fi; }
                set { fi = value; }
            }

            public int OffenseDefense
            {
                get { return od; }
                set { od = value; }
            }

            public int OffenseLR
            {
                get { return olr; }
                set { olr = value; }
            }

            public int OffenseStyle
            {
                get { return os; }
                set { os = value; }
            }

            public int DefenseStyle
            {
                get { return ds; }
                set { ds = value; }
            }

            public int DefenseLine
            {
                get { return dl; }
                set { dl = value; }
            }

            /// <summary>
            /// SupervisionOrder1 returns so, not so1. so1 is the field behind SupervisionOrder3.
            /// </summary>
            public int SupervisionOrder1
            {
                get { return so; }
                set { so = value; }
            }

            public int SupervisionOrder2
            {
                get { return so0; }
                set { so0 = value; }
            }

            public int SupervisionOrder3
            {
                get { return so1; }
                set { so1 = value; }
            }

            public int IsCardSetting
            {
                get { return ics; }
                set { ics = value; }
            }

            public int LeaderCardId
            {
                get { return lci; }
                set { lci = value; }
            }

            public int CornerKickCardId
            {
                get { return ckci; }
                set { ckci = value; }
            }

            public int FreeKickCardId
            {
                get { return fkci; }
                set { fkci = value; }
            }

            public int PenaltyKickCardId
            {
                get { return pkci; }
                set { pkci = value; }
            }

            /// <summary>
            /// CardId1 returns ci. Each of the other slots returns the field with its own number.
            /// </summary>
            public int CardId1
            {
                get { return ci; }
                set { ci = value; }
            }

            public int CardId2
            {
                get { return ci2; }
                set { ci2 = value; }
            }

            public int CardId3
            {
                get { return ci3; }
                set { ci3 = value; }
            }

            public int CardId4
            {
                get { return ci4; }
                set { ci4 = value; }
            }

            public int CardId5
            {
                get { return ci5; }
                set { ci5 = value; }
            }

            public int CardId6
            {
                get { return ci6; }
                set { ci6 = value; }
            }

            public int CardId7
            {
                get { return ci7; }
                set { ci7 = value; }
            }

            public int CardId8
            {
                get { return ci8; }
                set { ci8 = value; }
            }

            public int CardId9
            {
                get { return ci9; }
                set { ci9 = value; }
            }

            public int CardId10
            {
                get { return ci10; }
                set { ci10 = value; }
            }

            public int CardId11
            {
                get { return ci11; }
                set { ci11 = value; }
            }

            public int CardId12
            {
                get { return ci12; }
                set { ci12 = value; }
            }

            public int CardId13
            {
                get { return ci13; }
                set { ci13 = value; }
            }

            public int CardId14
            {
                get { return ci14; }
                set { ci14 = value; }
            }

            public int CardId15
            {
                get { return ci15; }
                set { ci15 = value; }
            }

            /// <summary>
            /// PickupCardId2 and PickupCardId3 return pci16 and pci17, matching the converter map.
            /// </summary>
            public int PickupCardId1
            {
                get { return pci; }
                set { pci = value; }
            }

            public int PickupCardId2
            {
                get { return pci16; }
                set { pci16 = value; }
            }

            public int PickupCardId3
            {
                get { return pci17; }
                set { pci17 = value; }
            }
        }

        /// <summary>
        /// Holds a single default-deck record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map. Each value must match the field name exactly, including the irregular
        /// ones: "supervisionOrder1" maps to so, "cardId1" to ci, and "pickupCardId2" to pci16. A
        /// repeated long name makes Add throw. A wrong value here sends the column to the wrong
        /// field.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("description", "d");
            dic.Add("formationId", "fi");
            dic.Add("offenseDefense", "od");
            dic.Add("offenseLR", "olr");
            dic.Add("offenseStyle", "os");
            dic.Add("defenseStyle", "ds");
            dic.Add("defenseLine", "dl");
            dic.Add("supervisionOrder1", "so");
            dic.Add("supervisionOrder2", "so0");
            dic.Add("supervisionOrder3", "so1");
            dic.Add("isCardSetting", "ics");
            dic.Add("leaderCardId", "lci");
            dic.Add("cornerKickCardId", "ckci");
            dic.Add("freeKickCardId", "fkci");
            dic.Add("penaltyKickCardId", "pkci");
            dic.Add("cardId1", "ci");
            dic.Add("cardId2", "ci2");
            dic.Add("cardId3", "ci3");
            dic.Add("cardId4", "ci4");
            dic.Add("cardId5", "ci5");
            dic.Add("cardId6", "ci6");
            dic.Add("cardId7", "ci7");
            dic.Add("cardId8", "ci8");
            dic.Add("cardId9", "ci9");
            dic.Add("cardId10", "ci10");
            dic.Add("cardId11", "ci11");
            dic.Add("cardId12", "ci12");
            dic.Add("cardId13", "ci13");
            dic.Add("cardId14", "ci14");
            dic.Add("cardId15", "ci15");
            dic.Add("pickupCardId1", "pci");
            dic.Add("pickupCardId2", "pci16");
            dic.Add("pickupCardId3", "pci17");
            return dic;
        }
    }


}
