/*
 * Holds a user's opinion text with version and OS type strings in a serializable Param under
 * result. GetColumnNameConverterDictionary maps each of the five camelCase column names to its
 * short field.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserOpinionModelAbstract : BaseModel
	{
		public Param result;

		protected UserOpinionModelAbstract() : base()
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
			/// <summary>
			/// Here v is Version; each Param is its own class, so other models reuse v for
			/// unrelated fields such as Value.
			/// </summary>
			public string v;
			public string Version { set { v = value; } get { return v; } }
			public string ot;
			public string OsType { set { ot = value; } get { return ot; } }
		}

		/// <summary>
		/// Returns a new dictionary each call; for example "osType" maps to "ot".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("body", "b");
			dic.Add("version", "v");
			dic.Add("osType", "ot");
			return dic;
		}
	}
}
