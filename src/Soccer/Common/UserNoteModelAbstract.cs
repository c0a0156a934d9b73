/*
 * Holds a per-user key/value note, a string keytype and a string value, in a serializable Param
 * under result. GetColumnNameConverterDictionary translates the four camelCase column names to the
 * short field names.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserNoteModelAbstract : BaseModel
	{
		public Param result;

		protected UserNoteModelAbstract() : base()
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
			/// The property is named Keytype, so its column key is "keytype" with a lower-case t,
			/// not "keyType".
			/// </summary>
			public string k;
			public string Keytype { set { k = value; } get { return k; } }
			public string v;
			public string Value { set { v = value; } get { return v; } }
		}

		/// <summary>
		/// Returns a new dictionary each call, mapping "keytype" to "k" and "value" to "v".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("keytype", "k");
			dic.Add("value", "v");
			return dic;
		}
	}
}
