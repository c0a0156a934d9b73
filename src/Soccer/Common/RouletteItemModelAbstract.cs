/*
 * Describes one roulette item row. Its nested serializable Param keeps the data in short public
 * fields, and long-named properties read and write those fields directly. The abstract model holds
 * one Param in result. GetColumnNameConverterDictionary supplies a table from long camelCase
 * column names to the short field names. Each key is the matching property name with its first
 * letter lowered, so a property, its key and its field must be renamed together. A row carries
 * twelve pairs of type and item data.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// Abstract, so a concrete subclass supplies any further behaviour. The protected parameterless
	/// constructor assigns nothing, so result stays null until some caller sets it.
	/// </summary>
	public abstract class RouletteItemModelAbstract : BaseModel
	{
		/// <summary>
		/// Only the public fields hold state. Each property below passes straight through to one
		/// field with no checks, so a value set under either name is seen under the other.
		/// </summary>
		[System.Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// Row identifier. Do not confuse it with the field named id below, which holds the
			/// first slot's item data.
			/// </summary>
			public int i;							// id
			public int ri;							// ルーレットId
			public int n;							// 順番(初期配置用)
			public long sa;							// 配置開始日時
			public long ea;							// 配置終了日時
			/// <summary>
			/// The slot fields share one running suffix: slot 1 is t/id, slot 2 is t0/id1, slot 3
			/// is t2/id3, and so on. For slot k of 2 or more, the type field ends in 2k-4 and the
			/// item field in 2k-3, so slot 12 is t20/id21.
			/// </summary>
			public int t;							// アイテムの種類(配置初期はセット済み)1
			public string id;						// 報酬アイテムID(配置初期はセット済み)1
			public int t0;							// アイテムの種類(配置初期はセット済み)2
			public string id1;						// 報酬アイテムID(配置初期はセット済み)2
			public int t2;							// アイテムの種類(配置初期はセット済み)3
			public string id3;						// 報酬アイテムID(配置初期はセット済み)3
			public int t4;							// アイテムの種類(配置初期はセット済み)4
			public string id5;						// 報酬アイテムID(配置初期はセット済み)4
			public int t6;							// アイテムの種類(配置初期はセット済み)5
			public string id7;						// 報酬アイテムID(配置初期はセット済み)5
			public int t8;							// アイテムの種類(配置初期はセット済み)6
			public string id9;						// 報酬アイテムID(配置初期はセット済み)6
			public int t10;							// アイテムの種類(配置初期はセット済み)7
			public string id11;						// 報酬アイテムID(配置初期はセット済み)7
			public int t12;							// アイテムの種類(配置初期はセット済み)8
			public string id13;						// 報酬アイテムID(配置初期はセット済み)8
			public int t14;							// アイテムの種類(配置初期はセット済み)9
			public string id15;						// 報酬アイテムID(配置初期はセット済み)9
			public int t16;							// アイテムの種類(配置初期はセット済み)10
			public string id17;						// 報酬アイテムID(配置初期はセット済み)10
			public int t18;							// アイテムの種類(配置初期はセット済み)11
			public string id19;						// 報酬アイテムID(配置初期はセット済み)11
			public int t20;							// アイテムの種類(配置初期はセット済み)12
			public string id21;						// 報酬アイテムID(配置初期はセット済み)12
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public int RouletteId
			{
				get { return this.ri; }
				set { this.ri = value; }
			}
			
			public int No
			{
				get { return this.n; }
				set { this.n = value; }
			}
			
			public long StartAt
			{
				get { return this.sa; }
				set { this.sa = value; }
			}
			
			public long EndAt
			{
				get { return this.ea; }
				set { this.ea = value; }
			}
			
			public int Type1
			{
				get { return this.t; }
				set { this.t = value; }
			}
			
			/// <summary>
			/// ItemData1 reads the field id, while Id reads i.
			/// </summary>
			public string ItemData1
			{
				get { return this.id; }
				set { this.id = value; }
			}
			
			public int Type2
			{
				get { return this.t0; }
				set { this.t0 = value; }
			}
			
			public string ItemData2
			{
				get { return this.id1; }
				set { this.id1 = value; }
			}
			
			public int Type3
			{
				get { return this.t2; }
				set { this.t2 = value; }
			}
			
			public string ItemData3
			{
				get { return this.id3; }
				set { this.id3 = value; }
			}
			
			public int Type4
			{
				get { return this.t4; }
				set { this.t4 = value; }
			}
			
			public string ItemData4
			{
				get { return this.id5; }
				set { this.id5 = value; }
			}
			
			public int Type5
			{
				get { return this.t6; }
				set { this.t6 = value; }
			}
			
			public string ItemData5
			{
				get { return this.id7; }
				set { this.id7 = value; }
			}
			
			public int Type6
			{
				get { return this.t8; }
				set { this.t8 = value; }
			}
			
			public string ItemData6
			{
				get { return this.id9; }
				set { this.id9 = value; }
			}
			
			public int Type7
			{
				get { return this.t10; }
				set { this.t10 = value; }
			}
			
			public string ItemData7
			{
				get { return this.id11; }
				set { this.id11 = value; }
			}
			
			public int Type8
			{
				get { return this.t12; }
				set { this.t12 = value; }
			}
			
			public string ItemData8
			{
				get { return this.id13; }
				set { this.id13 = value; }
			}
			
			public int Type9
			{
				get { return this.t14; }
				set { this.t14 = value; }
			}
			
			public string ItemData9
			{
				get { return this.id15; }
				set { this.id15 = value; }
			}
			
			public int Type10
			{
				get { return this.t16; }
				set { this.t16 = value; }
			}
			
			public string ItemData10
			{
				get { return this.id17; }
				set { this.id17 = value; }
			}
			
			public int Type11
			{
				get { return this.t18; }
				set { this.t18 = value; }
			}
			
			public string ItemData11
			{
				get { return this.id19; }
				set { this.id19 = value; }
			}
			
			public int Type12
			{
				get { return this.t20; }
				set { this.t20 = value; }
			}
			
			public string ItemData12
			{
				get { return this.id21; }
				set { this.id21 = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected RouletteItemModelAbstract()
		{
		}

		/// <summary>
		/// Builds a new dictionary on every call. Each value is the Param field that stores the
		/// column, so the key type3 yields t2. Dictionary.Add throws ArgumentException on a
		/// repeated key, so every added column needs a distinct key.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("rouletteId", "ri");
			dictionary.Add("no", "n");
			dictionary.Add("startAt", "sa");
			dictionary.Add("endAt", "ea");
			dictionary.Add("type1", "t");
			// The key itemData1 maps to the field id, while the key id maps to i. These are two
			// separate columns.
			dictionary.Add("itemData1", "id");
			dictionary.Add("type2", "t0");
			dictionary.Add("itemData2", "id1");
			dictionary.Add("type3", "t2");
			dictionary.Add("itemData3", "id3");
			dictionary.Add("type4", "t4");
			dictionary.Add("itemData4", "id5");
			dictionary.Add("type5", "t6");
			dictionary.Add("itemData5", "id7");
			dictionary.Add("type6", "t8");
			dictionary.Add("itemData6", "id9");
			dictionary.Add("type7", "t10");
			dictionary.Add("itemData7", "id11");
			dictionary.Add("type8", "t12");
			dictionary.Add("itemData8", "id13");
			dictionary.Add("type9", "t14");
			dictionary.Add("itemData9", "id15");
			dictionary.Add("type10", "t16");
			dictionary.Add("itemData10", "id17");
			dictionary.Add("type11", "t18");
			dictionary.Add("itemData11", "id19");
			dictionary.Add("type12", "t20");
			dictionary.Add("itemData12", "id21");
			// A new instance is returned each time, so a caller can change it without affecting
			// later calls.
			return dictionary;
		}
	}
}
