/*
 * Stores one user's hash string against the user id in a serializable Param, with a map from the
 * two long column names to the Param field names.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserHashModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserHashModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("userId","ui");
			dict.Add("hash","h");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// ハッシュ
			///</summary>
			public string h;   // Hash
			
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

			/// <summary>
			/// Hash is a reference type, so it stays null until set, and the setter does no check.
			/// </summary>
			public string Hash
			{
				get
				{
				    return this.h;
				}
				set
				{
				    this.h = value;
				}
			}
		}
	}
}
