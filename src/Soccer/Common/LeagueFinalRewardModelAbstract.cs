/*
 * Holds one league final reward record: an id, a group id, a ranking and an items string. The
 * values sit in short-named fields behind long-named properties, and the override returns the
 * column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class LeagueFinalRewardModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int gi;
			public int r;
			/// <summary>
			/// Id already uses i, so Items is stored under i0; the mapping keeps "id" and "items"
			/// on separate fields.
			/// </summary>
			public string i0;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int GroupId
			{
				get { return gi; }
				set { gi = value; }
			}
			public int Ranking
			{
				get { return r; }
				set { r = value; }
			}
			public string Items
			{
				get { return i0; }
				set { i0 = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected LeagueFinalRewardModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a new four-entry table on each call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("groupId", "gi");
			dictionary.Add("ranking", "r");
			dictionary.Add("items", "i0");
			return dictionary;
		}
	}
}
