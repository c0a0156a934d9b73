/*
 * Holds one league daily mission record: an id, a group id, a day number, a sub-mission id and a
 * rewards string. The values sit in short-named fields behind long-named properties, and the
 * override returns the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class LeagueDailyMissionModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int gi;
			/// <summary>
			/// Day is a plain int with no range set here.
			/// </summary>
			public int d;
			public int smi;
			/// <summary>
			/// Rewards is kept as a single string; this class does not split or parse it.
			/// </summary>
			public string r;
		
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
			public int Day
			{
				get { return d; }
				set { d = value; }
			}
			public int SubMissionId
			{
				get { return smi; }
				set { smi = value; }
			}
			public string Rewards
			{
				get { return r; }
				set { r = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected LeagueDailyMissionModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new five-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("groupId", "gi");
			dictionary.Add("day", "d");
			dictionary.Add("subMissionId", "smi");
			dictionary.Add("rewards", "r");
			return dictionary;
		}
	}
}
