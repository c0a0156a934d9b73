/*
 * Holds one user's gacha ticket record as a serializable Param of short-named fields, plus a map
 * from long column names to those field names. Each map value names one Param field, and each
 * property reads or writes its field with no checks, so renaming a field needs its map entry
 * changed in step.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserGachaTicketModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserGachaTicketModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			// A new dictionary is built on each call; Dictionary.Add throws on a repeated key, so
			// each column name may appear only once.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("ticketId","ti");
			dict.Add("drew","d");
			dict.Add("drewAt","da");
			dict.Add("expireAt","ea");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// gacha_ticketID
			///</summary>
			public int i;   // Id
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// 1:UR確定チケット
			///</summary>
			public int ti;   // TicketId
			///<summary>
			/// 引き済フラグ
			///</summary>
			public int d;   // Drew
			///<summary>
			/// 引いた日
			///</summary>
			public long da;   // DrewAt
			///<summary>
			/// 利用期限
			///</summary>
			public long ea;   // ExpireAt
			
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

			public int TicketId
			{
				get
				{
				    return this.ti;
				}
				set
				{
				    this.ti = value;
				}
			}

			/// <summary>
			/// Drew is an int flag rather than a bool, so the setter stores any integer it is
			/// given.
			/// </summary>
			public int Drew
			{
				get
				{
				    return this.d;
				}
				set
				{
				    this.d = value;
				}
			}

			public long DrewAt
			{
				get
				{
				    return this.da;
				}
				set
				{
				    this.da = value;
				}
			}

			public long ExpireAt
			{
				get
				{
				    return this.ea;
				}
				set
				{
				    this.ea = value;
				}
			}
		}
	}
}
