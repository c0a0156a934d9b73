/*
 * Holds one home record: an id, a team id, a name and a bgLong value. The values are kept in
 * short-named serializable fields, and the override returns the table that maps each long column
 * name to its short field.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class HomeModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int ti;
			public string n;
			/// <summary>
			/// Stored as an int even though the property is named BgLong.
			/// </summary>
			public int bl;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int TeamId
			{
				get { return ti; }
				set { ti = value; }
			}
			public string Name
			{
				get { return n; }
				set { n = value; }
			}
			public int BgLong
			{
				get { return bl; }
				set { bl = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned, since Param is a class.
		/// </summary>
		public Param result;
		
		protected HomeModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new four-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("teamId", "ti");
			dictionary.Add("name", "n");
			dictionary.Add("bgLong", "bl");
			return dictionary;
		}
	}
}
