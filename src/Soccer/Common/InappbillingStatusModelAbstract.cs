/*
 * Holds one in-app billing status record of thirteen values: ids, order and item identifiers, a
 * payload, an amount in yen, state values, tokens, the carrier type, the user agent and a
 * deposited value. Each value is kept in a short-named field behind a long-named property, and the
 * override returns the column-to-field table.
 */
namespace Soccer.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public abstract class InappbillingStatusModelAbstract : BaseModel
	{
		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int ui;
			public string oi;
			/// <summary>
			/// Here p holds Payload. The same short name stands for other columns in other models,
			/// so each class's mapping applies only to itself.
			/// </summary>
			public string p;
			/// <summary>
			/// The amount is an int.
			/// </summary>
			public int y;
			/// <summary>
			/// State is a string, while PurchaseState below is an int. They are separate columns.
			/// </summary>
			public string s;
			public int ps;
			public string mt;
			/// <summary>
			/// PurchaseTime is kept as a string, whereas DepositedAt is a long, so the two are not
			/// directly comparable.
			/// </summary>
			public string pt;
			public string ii;
			public string ct;
			public string ua;
			public long da;
		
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
			public string OrderId
			{
				get { return oi; }
				set { oi = value; }
			}
			public string Payload
			{
				get { return p; }
				set { p = value; }
			}
			public int Yen
			{
				get { return y; }
				set { y = value; }
			}
			public string State
			{
				get { return s; }
				set { s = value; }
			}
			public int PurchaseState
			{
				get { return ps; }
				set { ps = value; }
			}
			public string MainToken
			{
				get { return mt; }
				set { mt = value; }
			}
			public string PurchaseTime
			{
				get { return pt; }
				set { pt = value; }
			}
			public string ItemId
			{
				get { return ii; }
				set { ii = value; }
			}
			public string CarrierType
			{
				get { return ct; }
				set { ct = value; }
			}
			public string UserAgent
			{
				get { return ua; }
				set { ua = value; }
			}
			public long DepositedAt
			{
				get { return da; }
				set { da = value; }
			}
		}
	
		/// <summary>
		/// Null until assigned.
		/// </summary>
		public Param result;
		
		protected InappbillingStatusModelAbstract()
		{
		}
		
		/// <summary>
		/// Returns a new thirteen-entry table on each call; a repeated key would make Add throw.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("id", "i");
			dictionary.Add("userId", "ui");
			dictionary.Add("orderId", "oi");
			dictionary.Add("payload", "p");
			dictionary.Add("yen", "y");
			dictionary.Add("state", "s");
			dictionary.Add("purchaseState", "ps");
			dictionary.Add("mainToken", "mt");
			dictionary.Add("purchaseTime", "pt");
			dictionary.Add("itemId", "ii");
			dictionary.Add("carrierType", "ct");
			dictionary.Add("userAgent", "ua");
			dictionary.Add("depositedAt", "da");
			return dictionary;
		}
	}
}
