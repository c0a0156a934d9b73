using System;
using System.Collections.Generic;

namespace Soccer.Common
{

    /// <summary>
    /// チーム
    /// </summary>
    public abstract class TeamModelAbstract : BaseModel
    {
        /// <summary>
        /// Short keys are the serialized names. Repeated column groups get irregular keys: mark1 to
        /// mark4 map to m, m0, m1 and m2, cheerGirlModelId1 to 6 map to cgmi and then cgmi3 to
        /// cgmi7, cheerGirlShapeId1 to 6 map to cgsi and then cgsi8 to cgsi12, and the second
        /// background ids map to bml13 and bms14. Never derive a key from its column number. Always
        /// use GetColumnNameConverterDictionary.
        /// </summary>
        [Serializable]
        public class Param : BaseParam
        {

            //<column name="id" columnName="i" dataType="int" isPk="true" isNullable="false" maxLength="10" />
            public int i; // id


            //<column name="name" columnName="n" dataType="nvarchar" isPk="false" isNullable="false" maxLength="50" />
            public string n; // 名前


            //<column name="omitName" columnName="on" dataType="nvarchar" isPk="false" isNullable="false" maxLength="20" />
            public string on; // 略称


            //<column name="order" columnName="o" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int o; // 順序


            //<column name="type" columnName="t" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int t; // 種別


            //<column name="formationId" columnName="fi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int fi; // フォーメーションID


            //<column name="mark1" columnName="m" dataType="nvarchar" isPk="false" isNullable="false" maxLength="260" />
            public string m; // AIマーク1


            //<column name="mark2" columnName="m0" dataType="nvarchar" isPk="false" isNullable="false" maxLength="260" />
            public string m0; // AIマーク2


            //<column name="mark3" columnName="m1" dataType="nvarchar" isPk="false" isNullable="false" maxLength="260" />
            public string m1; // AIマーク3


            //<column name="mark4" columnName="m2" dataType="nvarchar" isPk="false" isNullable="false" maxLength="260" />
            public string m2; // AIマーク4


            //<column name="supervisionModelId" columnName="smi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int smi; // 監督用アセットID


            //<column name="supervisionModelBodyType" columnName="smbt" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int smbt; // 監督用アセット体型


            //<column name="supervisionModelBodyTextureId" columnName="smbti" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int smbti; // 監督用アセットBodyテクスチャID


            //<column name="supervisionIconId" columnName="sii" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int sii; // 監督用アイコンID


            //<column name="mascotModelId" columnName="mmi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int mmi; // マスコットアセットID


            //<column name="mascotType" columnName="mt" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int mt; // マスコットアセット種別


            //<column name="bearModelId" columnName="bmi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bmi; // クマアセットID


            //<column name="cheerGirlModelId1" columnName="cgmi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi; // チアリーダーアセットID1


            //<column name="cheerGirlModelId2" columnName="cgmi3" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi3; // チアリーダーアセットID2


            //<column name="cheerGirlModelId3" columnName="cgmi4" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi4; // チアリーダーアセットID3


            //<column name="cheerGirlModelId4" columnName="cgmi5" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi5; // チアリーダーアセットID4


            //<column name="cheerGirlModelId5" columnName="cgmi6" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi6; // チアリーダーアセットID5


            //<column name="cheerGirlModelId6" columnName="cgmi7" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgmi7; // チアリーダーアセットID6


            //<column name="cheerGirlShapeId1" columnName="cgsi" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi; // チアリーダー体型ID1


            //<column name="cheerGirlShapeId2" columnName="cgsi8" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi8; // チアリーダー体型ID2


            //<column name="cheerGirlShapeId3" columnName="cgsi9" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi9; // チアリーダー体型ID3


            //<column name="cheerGirlShapeId4" columnName="cgsi10" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi10; // チアリーダー体型ID4


            //<column name="cheerGirlShapeId5" columnName="cgsi11" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi11; // チアリーダー体型ID5


            //<column name="cheerGirlShapeId6" columnName="cgsi12" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int cgsi12; // チアリーダー体型ID6


            //<column name="halfTimeDirect" columnName="htd" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int htd; // ハーフタイム時演出ID


            //<column name="supporterTextureId" columnName="sti" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int sti; // サポーターテクスチャID


            //<column name="bgMiddleLarge0" columnName="bml" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bml; // Ｌホーム背景ID0


            //<column name="bgMiddleLarge1" columnName="bml13" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bml13; // Ｌホーム背景ID1


            //<column name="bgMiddleSmall0" columnName="bms" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bms; // Ｓホーム背景ID0


            //<column name="bgMiddleSmall1" columnName="bms14" dataType="int" isPk="false" isNullable="false" maxLength="10" />
            public int bms14; // Ｓホーム背景ID1

            public int Id
            {
                get { return i; }
                set { i = value; }
            }

            public string Name
            {
                get { return n; }
                set { n = value; }
            }

            public string OmitName
            {
                get { return on; }
                set { on = value; }
            }

            public int Order
            {
                get { return o; }
                set { o = value; }
            }

            public int Type
            {
                get { return t; }
                set { t = value; }
            }

            public int FormationId
            {
                get { return fi; }
                set { fi = value; }
            }

            /// <summary>
            /// Mark1 returns m, and Mark2 to Mark4 return m0 to m2, so each suffix is one less than
            /// the mark number.
            /// </summary>
            public string Mark1
            {
                get { return m; }
                set { m = value; }
            }

            public string Mark2
            {
                get { return m0; }
                set { m0 = value; }
            }

            public string Mark3
            {
                get { return m1; }
                set { m1 = value; }
            }

            public string Mark4
            {
                get { return m2; }
                set { m2 = value; }
            }

            public int SupervisionModelId
            {
                get { return smi; }
                set { smi = value; }
            }

            public int SupervisionModelBodyType
            {
                get { return smbt; }
                set { smbt = value; }
            }

            public int SupervisionModelBodyTextureId
            {
                get { return smbti; }
                set { smbti = value; }
            }

            public int SupervisionIconId
            {
                get { return sii; }
                set { sii = value; }
            }

            public int MascotModelId
            {
                get { return mmi; }
                set { mmi = value; }
            }

            public int MascotType
            {
                get { return mt; }
                set { mt = value; }
            }

            public int BearModelId
            {
                get { return bmi; }
                set { bmi = value; }
            }

            public int CheerGirlModelId1
            {
                get { return cgmi; }
                set { cgmi = value; }
            }

            /// <summary>
            /// CheerGirlModelId2 returns cgmi3. The field suffix does not match the slot number.
            /// </summary>
            public int CheerGirlModelId2
            {
                get { return cgmi3; }
                set { cgmi3 = value; }
            }

            public int CheerGirlModelId3
            {
                get { return cgmi4; }
                set { cgmi4 = value; }
            }

            public int CheerGirlModelId4
            {
                get { return cgmi5; }
                set { cgmi5 = value; }
            }

            public int CheerGirlModelId5
            {
                get { return cgmi6; }
                set { cgmi6 = value; }
            }

            public int CheerGirlModelId6
            {
                get { return cgmi7; }
                set { cgmi7 = value; }
            }

            public int CheerGirlShapeId1
            {
                get { return cgsi; }
                set { cgsi = value; }
            }

            /// <summary>
            /// CheerGirlShapeId2 returns cgsi8, another field whose suffix differs from its slot
            /// number.
            /// </summary>
            public int CheerGirlShapeId2
            {
                get { return cgsi8; }
                set { cgsi8 = value; }
            }

            public int CheerGirlShapeId3
            {
                get { return cgsi9; }
                set { cgsi9 = value; }
            }

            public int CheerGirlShapeId4
            {
                get { return cgsi10; }
                set { cgsi10 = value; }
            }

            public int CheerGirlShapeId5
            {
                get { return cgsi11; }
                set { cgsi11 = value; }
            }

            public int CheerGirlShapeId6
            {
                get { return cgsi12; }
                set { cgsi12 = value; }
            }

            public int HalfTimeDirect
            {
                get { return htd; }
                set { htd = value; }
            }

            public int SupporterTextureId
            {
                get { return sti; }
                set { sti = value; }
            }

            public int BgMiddleLarge0
            {
                get { return bml; }
                set { bml = value; }
            }

            /// <summary>
            /// BgMiddleLarge1 returns bml13 and BgMiddleSmall1 returns bms14.
            /// </summary>
            public int BgMiddleLarge1
            {
                get { return bml13; }
                set { bml13 = value; }
            }

            public int BgMiddleSmall0
            {
                get { return bms; }
                set { bms = value; }
            }

            public int BgMiddleSmall1
            {
                get { return bms14; }
                set { bms14 = value; }
            }
        }

        /// <summary>
        /// Holds a single team record.
        /// </summary>
        public Param result;

    


        /// <summary>
        /// Long-to-short map for all 35 columns. Every value must be a field name above, and since
        /// Add throws on a duplicate long name, each column is listed once. When adding a column,
        /// add the field, the property and this entry together.
        /// </summary>
        public override Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var dic = new Dictionary<string, string>();
            dic.Add("id", "i");
            dic.Add("name", "n");
            dic.Add("omitName", "on");
            dic.Add("order", "o");
            dic.Add("type", "t");
            dic.Add("formationId", "fi");
            dic.Add("mark1", "m");
            dic.Add("mark2", "m0");
            dic.Add("mark3", "m1");
            dic.Add("mark4", "m2");
            dic.Add("supervisionModelId", "smi");
            dic.Add("supervisionModelBodyType", "smbt");
            dic.Add("supervisionModelBodyTextureId", "smbti");
            dic.Add("supervisionIconId", "sii");
            dic.Add("mascotModelId", "mmi");
            dic.Add("mascotType", "mt");
            dic.Add("bearModelId", "bmi");
            dic.Add("cheerGirlModelId1", "cgmi");
            dic.Add("cheerGirlModelId2", "cgmi3");
            dic.Add("cheerGirlModelId3", "cgmi4");
            dic.Add("cheerGirlModelId4", "cgmi5");
            dic.Add("cheerGirlModelId5", "cgmi6");
            dic.Add("cheerGirlModelId6", "cgmi7");
            dic.Add("cheerGirlShapeId1", "cgsi");
            dic.Add("cheerGirlShapeId2", "cgsi8");
            dic.Add("cheerGirlShapeId3", "cgsi9");
            dic.Add("cheerGirlShapeId4", "cgsi10");
            dic.Add("cheerGirlShapeId5", "cgsi11");
            dic.Add("cheerGirlShapeId6", "cgsi12");
            dic.Add("halfTimeDirect", "htd");
            dic.Add("supporterTextureId", "sti");
            dic.Add("bgMiddleLarge0", "bml");
            dic.Add("bgMiddleLarge1", "bml13");
            dic.Add("bgMiddleSmall0", "bms");
            dic.Add("bgMiddleSmall1", "bms14");
            return dic;
        }
    }


}
