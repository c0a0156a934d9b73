/*
 * Adds an item kind to the roulette item record: the serialized it field stores a
 * RouletteItemType, and getRouletteItemType reads and writes that same field.
 */
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ルーレットアイテムマスタモデル
	/// </summary>
	public class RouletteItemModel : RouletteItemModelAbstract
	{
		/// <summary>
		/// ルーレットアイテムタイプ
		/// </summary>
        public enum RouletteItemType
        {
            /// <summary>お金</summary>
            Money = 1,
			/// <summary>金</summary>
			Gold = 2,
			/// <summary>スピリット</summary>
			Spirit = 3,
			/// <summary>アイテム</summary>
			Item = 4,
			/// <summary>カード</summary>
			Card = 5,
			/// <summary>練習ガチャ</summary>
			GachaTicket = 10,
			/// <summary>ランクアップ演出</summary>
			RunkUp = 9998,
			/// <summary>ダブルランクアップ演出</summary>
			DoubleRunkUp = 9999,
        }


		[System.Serializable]
        public new class Param : RouletteItemModelAbstract.Param
        {
			/// <summary>
			/// Holds the item kind as an enum; a number with no named member is not rejected here.
			/// </summary>
			public RouletteItemType it;      // アイテムタイプ( RouletteItem.RouletteItemType)

			public RouletteItemType getRouletteItemType
			{
				set { this.it = value; }
				get { return this.it; }
			}
            
        }
    }
}
