/*
 * Holds a memo attached to a user, with a body, an account, a creator and a deleted flag, in a
 * serializable Param under result. GetColumnNameConverterDictionary maps each camelCase column
 * name to the short field that stores it.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserMemoModelAbstract : BaseModel
	{
		public Param result;

		protected UserMemoModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public string b;
			public string Body { set { b = value; } get { return b; } }
			public string a;
			public string Account { set { a = value; } get { return a; } }
			public string cb;
			public string CreatedBy { set { cb = value; } get { return cb; } }
			/// <summary>
			/// Deleted is stored as an int rather than a bool, and the code here sets no range for
			/// it.
			/// </summary>
			public int d;
			public int Deleted { set { d = value; } get { return d; } }
		}

		/// <summary>
		/// Maps six columns; for example "createdBy" maps to "cb".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("body", "b");
			dic.Add("account", "a");
			dic.Add("createdBy", "cb");
			dic.Add("deleted", "d");
			return dic;
		}
	}
}
