/*
 * Holds one item group record with an id, a name, a description and an order value, in short-named
 * fields behind long-named properties. The override returns the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class ItemGroupModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public string n;
			public string d;
			/// <summary>
			/// An int order value; nothing here checks it for uniqueness.
			/// </summary>
			public int o;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public string Name
			{
				get { return n; }
				set { n = value; }
			}
			public string Description
			{
				get { return d; }
				set { d = value; }
			}
			public int Order
			{
				get { return o; }
				set { o = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected ItemGroupModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new four-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("name", "n");
			dictionary.Add("description", "d");
			dictionary.Add("order", "o");
			return dictionary;
		}
	}
}
