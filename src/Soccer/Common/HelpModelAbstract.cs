/*
 * Holds one help entry: an id, a memo, an image path, a text, a redirect link, a permalink, a
 * priority and two per-platform show values. Each value sits in a short-named serializable field
 * behind a long-named property, and the override returns the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class HelpModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public string m;
			public string ip;
			public string t;
			public string rl;
			/// <summary>
			/// Permalink already uses p, so Priority is stored under p0. The mapping below keeps
			/// "permalink" on p and "priority" on p0 so they do not collide.
			/// </summary>
			public string p;
			public int p0;
			/// <summary>
			/// The show values are ints, not bools, so any integer can be stored; nothing here
			/// limits them to 0 or 1.
			/// </summary>
			public int sa;
			public int sp;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public string Memo
			{
				get { return m; }
				set { m = value; }
			}
			public string ImagePath
			{
				get { return ip; }
				set { ip = value; }
			}
			public string Text
			{
				get { return t; }
				set { t = value; }
			}
			public string RedirectLink
			{
				get { return rl; }
				set { rl = value; }
			}
			public string Permalink
			{
				get { return p; }
				set { p = value; }
			}
			public int Priority
			{
				get { return p0; }
				set { p0 = value; }
			}
			public int ShowAndroid
			{
				get { return sa; }
				set { sa = value; }
			}
			public int ShowiPhone
			{
				get { return sp; }
				set { sp = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected HelpModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a new nine-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("memo", "m");
			dictionary.Add("imagePath", "ip");
			dictionary.Add("text", "t");
			dictionary.Add("redirectLink", "rl");
			dictionary.Add("permalink", "p");
			dictionary.Add("priority", "p0");
			dictionary.Add("showAndroid", "sa");
			dictionary.Add("showiPhone", "sp");
			return dictionary;
		}
	}
}
