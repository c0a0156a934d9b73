/*
 * Holds a present for a user: text, type, value id, amount, reward type, an accepted flag, and the
 * accepted and expiry timestamps. It sits in a serializable Param under result.
 * GetColumnNameConverterDictionary maps the ten camelCase column names to the short fields. Text
 * takes t, so Type falls to t0; Amount takes a, so Accepted falls to a1.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserPresentModelAbstract : BaseModel
	{
		public Param result;

		protected UserPresentModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public string t;
			public string Text { set { t = value; } get { return t; } }
			public int t0;
			public int Type { set { t0 = value; } get { return t0; } }
			public int vi;
			public int ValueId { set { vi = value; } get { return vi; } }
			public int a;
			public int Amount { set { a = value; } get { return a; } }
			/// <summary>
			/// The property is spelled RewordType, and its column key below is spelled "rewordType"
			/// to match.
			/// </summary>
			public int rt;
			public int RewordType { set { rt = value; } get { return rt; } }
			public int a1;
			public int Accepted { set { a1 = value; } get { return a1; } }
			public long aa;
			public long AcceptedAt { set { aa = value; } get { return aa; } }
			public long ea;
			public long ExpireAt { set { ea = value; } get { return ea; } }
		}

		/// <summary>
		/// Returns a fresh dictionary each call. "accepted" maps to "a1", not to "a", which
		/// "amount" already uses.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("text", "t");
			dic.Add("type", "t0");
			dic.Add("valueId", "vi");
			dic.Add("amount", "a");
			dic.Add("rewordType", "rt");
			dic.Add("accepted", "a1");
			dic.Add("acceptedAt", "aa");
			dic.Add("expireAt", "ea");
			return dic;
		}
	}
}
