/*
 * Describes one roulette definition row. A serializable Param stores five int columns in short
 * public fields behind pass-through properties, and the abstract model holds one Param in result.
 * GetColumnNameConverterDictionary maps each lowercase-initial property name to its field, such as
 * useAmount to ua.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class RouletteModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			/// <summary>
			/// UseItemId and UseAmount read uii and ua. Both are plain ints with no range check, so
			/// zero or negative values pass through unchanged.
			/// </summary>
			public int uii;							// 使用するアイテムId
			public int ua;							// アイテムの使用所持数
			public int tai;							// タイトルのアセット
			public int bai;							// ボタン画像
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public int UseItemId
			{
				get { return this.uii; }
				set { this.uii = value; }
			}
			
			public int UseAmount
			{
				get { return this.ua; }
				set { this.ua = value; }
			}
			
			public int TitleAssetId
			{
				get { return this.tai; }
				set { this.tai = value; }
			}
			
			public int ButtonAssetId
			{
				get { return this.bai; }
				set { this.bai = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected RouletteModelAbstract()
		{
		}

		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("useItemId", "uii");
			dictionary.Add("useAmount", "ua");
			dictionary.Add("titleAssetId", "tai");
			dictionary.Add("buttonAssetId", "bai");
			return dictionary;
		}
	}
}
