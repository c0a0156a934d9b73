/*
 * Holds one account record with an id, a user id, a password and a guest id, stored in short-named
 * serializable fields behind long-named properties. The override returns the table linking each
 * long column name to its short field, so the same record can be addressed by either name.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class GoogleUserAccountModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int ui;
			public string p;
			public int gi;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int UserId
			{
				get { return ui; }
				set { ui = value; }
			}
			public string Password
			{
				get { return p; }
				set { p = value; }
			}
			public int GuestId
			{
				get { return gi; }
				set { gi = value; }
			}
		}
	
		/// <summary>
		/// Holds the record; as a class-typed field it is null until something assigns it.
		/// </summary>
		public Param result;
		
		protected GoogleUserAccountModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new dictionary on every call, so a caller may change the returned table without
		/// affecting later calls; Add throws if a key is repeated.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("userId", "ui");
			dictionary.Add("password", "p");
			dictionary.Add("guestId", "gi");
			return dictionary;
		}
	}
}
