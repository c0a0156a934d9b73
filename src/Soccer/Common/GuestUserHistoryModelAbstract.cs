/*
 * Holds one guest history record: an id, a guest id, a guest token, a user id and a user type.
 * Each value is stored in a short-named serializable field, and the override returns the table
 * that links each long column name to its short field.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class GuestUserHistoryModelAbstract : BaseModel
	{
		/// <summary>
		/// Each property only reads or writes its short field with no checks, so both forms always
		/// hold the same value.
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
		/// Null until assigned, since Param is a class.
		/// </summary>
		public Param result;
		
		protected GuestUserHistoryModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a fresh table per call; the keys are case-sensitive under the default comparer,
		/// so "guestId" and "GuestId" would be different keys.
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
