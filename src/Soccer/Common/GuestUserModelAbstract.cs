/*
 * Holds one guest user record with the same five fields, short names and column mapping as the
 * guest history model: id, guest id, guest token, user id and user type. The override returns the
 * table that maps each long column name to its short field.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class GuestUserModelAbstract : BaseModel
	{
		/// <summary>
		/// The properties pass values straight through to the short fields, so setting GuestId and
		/// then reading gi gives the same number.
		/// </summary>
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int gi;
			public string gt;
			public int ui;
			public int ut;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public int GuestId
			{
				get { return gi; }
				set { gi = value; }
			}
			public string GuestToken
			{
				get { return gt; }
				set { gt = value; }
			}
			public int UserId
			{
				get { return ui; }
				set { ui = value; }
			}
			public int UserType
			{
				get { return ut; }
				set { ut = value; }
			}
		}
	
		/// <summary>
		/// Holds the record and stays null until assigned.
		/// </summary>
		public Param result;
		
		protected GuestUserModelAbstract()
		{
		}
		
		/// <summary>
		/// Each call allocates a new five-entry dictionary; adding a duplicate key here would throw
		/// when the method runs.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("guestId", "gi");
			dictionary.Add("guestToken", "gt");
			dictionary.Add("userId", "ui");
			dictionary.Add("userType", "ut");
			return dictionary;
		}
	}
}
