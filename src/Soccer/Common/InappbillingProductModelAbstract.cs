/*
 * Holds one in-app billing product record: an id, a product id string, a product name, and
 * validated and expired values stored as longs. The override returns the table that maps each long
 * column name to its short field.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class InappbillingProductModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			/// <summary>
			/// ProductId is a string here, unlike the int Id on the line above.
			/// </summary>
			public string pi;
			public string pn;
			/// <summary>
			/// Both time-like values are longs, and nothing in this class orders them; ExpiredAt is
			/// not checked against ValidatedAt.
			/// </summary>
			public long va;
			public long ea;
		
			public int Id
			{
				get { return i; }
				set { i = value; }
			}
			public string ProductId
			{
				get { return pi; }
				set { pi = value; }
			}
			public string ProductName
			{
				get { return pn; }
				set { pn = value; }
			}
			public long ValidatedAt
			{
				get { return va; }
				set { va = value; }
			}
			public long ExpiredAt
			{
				get { return ea; }
				set { ea = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected InappbillingProductModelAbstract()
		{
		}
		
		/// <summary>
		/// Builds a new five-entry table on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("productId", "pi");
			dictionary.Add("productName", "pn");
			dictionary.Add("validatedAt", "va");
			dictionary.Add("expiredAt", "ea");
			return dictionary;
		}
	}
}
