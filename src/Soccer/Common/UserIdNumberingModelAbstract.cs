/*
 * Carries a single id value in a serializable Param, with a one-entry map from the column name id
 * to the field i.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserIdNumberingModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserIdNumberingModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ユーザID
			///</summary>
			public int i;   // Id
			
			/// <summary>
			/// Plain pass-through to i with no range check; zero is the field's default until
			/// something sets it.
			/// </summary>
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
		}
	}
}
