/*
 * Stores one user's item holding as a serializable Param of four int fields, with a map from the
 * long column names to those short field names. Every property reads or writes its field directly,
 * so the map is the one place that ties the two naming schemes together.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserItemModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserItemModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("itemId","ii");
			dict.Add("amount","a");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ID
			///</summary>
			public int i;   // Id
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// アイテムID
			///</summary>
			public int ii;   // ItemId
			///<summary>
			/// 数
			///</summary>
			public int a;   // Amount
			
			public int Id
			{
				get
				{
				    return this.i;
				}
				set
				{
				    this.i = value;
				}
			}

			public int UserId
			{
				get
				{
				    return this.ui;
				}
				set
				{
				    this.ui = value;
				}
			}

			public int ItemId
			{
				get
				{
				    return this.ii;
				}
				set
				{
				    this.ii = value;
				}
			}

			/// <summary>
			/// Amount takes any int, including zero or a negative number, since the setter checks
			/// nothing.
			/// </summary>
			public int Amount
			{
				get
				{
				    return this.a;
				}
				set
				{
				    this.a = value;
				}
			}
		}
	}
}
