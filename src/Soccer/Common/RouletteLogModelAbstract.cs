/*
 * Describes one roulette log row. A serializable Param keeps the values in short public fields
 * behind pass-through properties, and the abstract model holds one Param in result.
 * GetColumnNameConverterDictionary maps each lowercase-initial property name to its field, for
 * example consumed to c.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class RouletteLogModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// Id is a long, while the user and item ids are uint. Negative values or values above
			/// 4294967295 cannot be held in ui or ii.
			/// </summary>
			public long i;							// id
			public uint ui;							// ユーザid
			public uint ii;							// 消費アイテムid
			public string c;						// 消費記録
			

			public long Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public uint UserId
			{
				get { return this.ui; }
				set { this.ui = value; }
			}
			
			public uint ItemId
			{
				get { return this.ii; }
				set { this.ii = value; }
			}
			
			public string Consumed
			{
				get { return this.c; }
				set { this.c = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected RouletteLogModelAbstract()
		{
		}

		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("userId", "ui");
			dictionary.Add("itemId", "ii");
			dictionary.Add("consumed", "c");
			return dictionary;
		}
	}
}
