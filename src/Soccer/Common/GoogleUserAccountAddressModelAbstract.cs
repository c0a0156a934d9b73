/*
 * Holds one row pairing a user id with an account string in Param, and maps the two column names
 * to their short fields. Unlike the other models shown, this row has no Id column, and userId is
 * its first entry.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GoogleUserAccountAddressModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int ui;
            public int UserId{ get{ return ui; } set{ ui = value; } }
            public string ga;
            public string GoogleAccount{ get{ return ga; } set{ ga = value; } }
        }
		public Param result;       

        protected GoogleUserAccountAddressModelAbstract(){}

		/// <summary>
		/// Builds the two-entry mapping anew on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("userId", "ui");
            dictionary.Add("googleAccount", "ga");
			return dictionary;
		}

	}
}
