/*
 * Describes one granted present: a numeric type, value id, amount, expiry and text and, depending
 * on the grant, embedded card, person or town building data. The Type enum names the numeric codes
 * that Param.Type holds as a plain int.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// AS 付与詳細データ
    /// </summary>
    public class PresentDetailModel : BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            /// <summary>付与タイプ</summary>
            public int t;
            /// <summary>指定値ID</summary>
            public int v;
            /// <summary>付与数</summary>
            public int a;
            /// <summary>有効期限</summary>
            public int e;
            /// <summary>文言</summary>
            public string tt;
            /// <summary>カードデータ</summary>
            public CardModel.Param ca;
            /// <summary>個人データ</summary>
            public PersonCustomModel.Param pe;
            /// <summary>設備データ</summary>
            public TownBuildingModelAbstract.Param tb;

			/// <summary>
			/// Returns the raw int with no conversion to the enum, so compare it against a cast
			/// such as (int)PresentDetailModel.Type.Card.
			/// </summary>
			public int Type { get { return this.t; } }
			public int ValueId { get { return this.v; } }
			public int Amount { get { return this.a; } }
			public int ExpiredAt { get { return this.e; } }
			public string Text { get { return this.tt; } }
			public CardModel.Param Card { get { return this.ca; } }
			public PersonCustomModel.Param Person { get { return this.pe; } }
			public TownBuildingModelAbstract.Param TownBuilding { get { return this.tb; } }

        }

        /// <summary>
        /// 付与タイプ (Param.Type); the numbers are the server's present types (UserPresentModel.PresentType).
        /// </summary>
        public enum Type
        {
            Gold = 1,
            Diamond = 2,
            Spirit = 3,
            Item = 4,
            Card = 5,
            BuildingIcon = 6,
            GachaTicket = 10,

            // 別名
            Customize = Card,
            Building = BuildingIcon,
        }

        public Param result;

        /// <summary>
        /// モデルの適用
        /// </summary>
        public override void Apply()
        {
            base.Apply();
        }
    }
}
