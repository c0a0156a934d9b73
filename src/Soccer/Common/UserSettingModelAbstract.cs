/*
 * Holds per-user settings: a data string, a password string, an agreement flag and a birthday
 * value. They sit in a serializable Param under result, keyed by UserId with no separate id.
 * GetColumnNameConverterDictionary maps the five camelCase column names to the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserSettingModelAbstract : BaseModel
	{
		public Param result;

		protected UserSettingModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public string d;
			public string Data { set { d = value; } get { return d; } }
			public string p;
			public string Password { set { p = value; } get { return p; } }
			public int a;
			public int Agreement { set { a = value; } get { return a; } }
			/// <summary>
			/// Birthday is stored as a long, and this class does not define its encoding.
			/// </summary>
			public long b;
			public long Birthday { set { b = value; } get { return b; } }
		}

		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("userId", "ui");
			dic.Add("data", "d");
			dic.Add("password", "p");
			dic.Add("agreement", "a");
			dic.Add("birthday", "b");
			return dic;
		}
	}
}
