/*
 * Holds one important-news record: a news id, a title, a display type and a last-modified value.
 * The values are kept in short-named fields with long-named properties, and the override returns
 * the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class ImportantNewsModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// The news id is a uint, so it cannot be negative. This record has no separate "id"
			/// column.
			/// </summary>
			public uint ni;
			public string t;
			public int dt;
			/// <summary>
			/// Stored as a 64-bit long.
			/// </summary>
			public long lma;
		
			public uint NewsId
			{
				get { return ni; }
				set { ni = value; }
			}
			public string Title
			{
				get { return t; }
				set { t = value; }
			}
			public int DisplayType
			{
				get { return dt; }
				set { dt = value; }
			}
			public long LastModifiedAt
			{
				get { return lma; }
				set { lma = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected ImportantNewsModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a fresh table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("newsId", "ni");
			dictionary.Add("title", "t");
			dictionary.Add("displayType", "dt");
			dictionary.Add("lastModifiedAt", "lma");
			return dictionary;
		}
	}
}
