/*
 * Describes one roulette term row: an int id and a start and end held as longs. Pass-through
 * properties wrap the short fields, and the column table maps startDate to sd and endDate to ed.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class RouletteTermModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int i;							// id
			/// <summary>
			/// Nothing here checks that sd is at or before ed.
			/// </summary>
			public long sd;							// 開催開始日
			public long ed;							// 開催終了日
			

			public int Id
			{
				get { return this.i; }
				set { this.i = value; }
			}
			
			public long StartDate
			{
				get { return this.sd; }
				set { this.sd = value; }
			}
			
			public long EndDate
			{
				get { return this.ed; }
				set { this.ed = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected RouletteTermModelAbstract()
		{
		}

		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("startDate", "sd");
			dictionary.Add("endDate", "ed");
			return dictionary;
		}
	}
}
