/*
 * Holds one entry of a user's name history, with an id, user id, an int type code and the name. It
 * sits in a serializable Param under result, and GetColumnNameConverterDictionary maps the four
 * camelCase column names onto the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserNameHistoryModelAbstract : BaseModel
	{
		public Param result;

		protected UserNameHistoryModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			/// <summary>
			/// Type is an int code, and its values are not defined in this class.
			/// </summary>
			public int t;
			public int Type { set { t = value; } get { return t; } }
			public string n;
			public string Name { set { n = value; } get { return n; } }
		}

		/// <summary>
		/// Returns a fresh dictionary each call; for example "type" maps to "t".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("type", "t");
			dic.Add("name", "n");
			return dic;
		}
	}
}
