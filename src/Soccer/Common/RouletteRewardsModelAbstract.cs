/*
 * Describes one roulette reward row for a term and rank. It holds three medal requirements, a
 * string pick-up slot and twelve reward item ids. A serializable Param keeps these in short public
 * fields behind pass-through properties, and the abstract model holds one Param in result.
 * GetColumnNameConverterDictionary maps each lowercase-initial property name to the field that
 * stores it.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class RouletteRewardsModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// i is the row id. The reward fields i0 to i11 share its letter but are separate
			/// columns.
			/// </summary>
			public int i;							// id
			public int ti;							// ルーレットターム
			public int r;							// 順位
			/// <summary>
			/// The gold, silver and bronze requirements are independent ints with no range checks
			/// in this class.
			/// </summary>
			public int ugm;							// 必要金メダル
			public int usm;							// 必要銀メダル
			public int ubm;							// 必要銅メダル
			/// <summary>
			/// pus is the only string among these columns, and this class does not parse it.
			/// </summary>
			public string pus;						// 選出枠
			/// <summary>
			/// Reward slots here are numbered from 0, so Item0 through Item11 give twelve slots.
			/// The roulette item table numbers its slots from 1.
			/// </summary>
			public int i0;							// 1個目の報酬アイテムID
			public int i1;							// 2個目の報酬アイテムID
			public int i2;							// 3個目の報酬アイテムID
			public int i3;							// 4個目の報酬アイテムID
			public int i4;							// 5個目の報酬アイテムID
			public int i5;							// 6個目の報酬アイテムID
			public int i6;							// 7個目の報酬アイテムID
			public int i7;							// 8個目の報酬アイテムID
			public int i8;							// 9個目の報酬アイテムID
			public int i9;							// 10個目の報酬アイテムID
			public int i10;							// 11個目の報酬アイテムID
			public int i11;							// 12個目の報酬アイテムID
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public int TermId
			{
				get { return this.ti; }
				set { this.ti = value; }
			}
			
			public int Rank
			{
				get { return this.r; }
				set { this.r = value; }
			}
			
			public int UseGoldMedal
			{
				get { return this.ugm; }
				set { this.ugm = value; }
			}
			
			public int UseSilverMedal
			{
				get { return this.usm; }
				set { this.usm = value; }
			}
			
			public int UseBronzeMedal
			{
				get { return this.ubm; }
				set { this.ubm = value; }
			}
			
			public string PickUpSlot
			{
				get { return this.pus; }
				set { this.pus = value; }
			}
			
			public int Item0
			{
				get { return this.i0; }
				set { this.i0 = value; }
			}
			
			public int Item1
			{
				get { return this.i1; }
				set { this.i1 = value; }
			}
			
			public int Item2
			{
				get { return this.i2; }
				set { this.i2 = value; }
			}
			
			public int Item3
			{
				get { return this.i3; }
				set { this.i3 = value; }
			}
			
			public int Item4
			{
				get { return this.i4; }
				set { this.i4 = value; }
			}
			
			public int Item5
			{
				get { return this.i5; }
				set { this.i5 = value; }
			}
			
			public int Item6
			{
				get { return this.i6; }
				set { this.i6 = value; }
			}
			
			public int Item7
			{
				get { return this.i7; }
				set { this.i7 = value; }
			}
			
			public int Item8
			{
				get { return this.i8; }
				set { this.i8 = value; }
			}
			
			public int Item9
			{
				get { return this.i9; }
				set { this.i9 = value; }
			}
			
			public int Item10
			{
				get { return this.i10; }
				set { this.i10 = value; }
			}
			
			public int Item11
			{
				get { return this.i11; }
				set { this.i11 = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected RouletteRewardsModelAbstract()
		{
		}

		/// <summary>
		/// Reward keys keep their number, so item7 maps to i7. The key id maps to i, not to any
		/// reward slot.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("termId", "ti");
			dictionary.Add("rank", "r");
			dictionary.Add("useGoldMedal", "ugm");
			dictionary.Add("useSilverMedal", "usm");
			dictionary.Add("useBronzeMedal", "ubm");
			dictionary.Add("pickUpSlot", "pus");
			dictionary.Add("item0", "i0");
			dictionary.Add("item1", "i1");
			dictionary.Add("item2", "i2");
			dictionary.Add("item3", "i3");
			dictionary.Add("item4", "i4");
			dictionary.Add("item5", "i5");
			dictionary.Add("item6", "i6");
			dictionary.Add("item7", "i7");
			dictionary.Add("item8", "i8");
			dictionary.Add("item9", "i9");
			dictionary.Add("item10", "i10");
			dictionary.Add("item11", "i11");
			return dictionary;
		}
	}
}
