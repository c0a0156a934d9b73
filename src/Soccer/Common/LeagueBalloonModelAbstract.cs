/*
 * Holds one league balloon record: an id, a type, a window type and a message string. The values
 * sit in short-named fields with long-named properties, and the override returns the
 * column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class LeagueBalloonModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int t;
			/// <summary>
			/// Type and WindowType are separate int columns.
			/// </summary>
			public int wt;
			public string m;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int Type
			{
				get { return t; }
				set { t = value; }
			}
			public int WindowType
			{
				get { return wt; }
				set { wt = value; }
			}
			public string Message
			{
				get { return m; }
				set { m = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected LeagueBalloonModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a fresh four-entry table on each call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("type", "t");
			dictionary.Add("windowType", "wt");
			dictionary.Add("message", "m");
			return dictionary;
		}
	}
}
