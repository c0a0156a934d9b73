/*
 * Holds one gold reward log row in Param: a user, a count, a gold history id and a type. The
 * dictionary maps each column name to the short field its property wraps.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GoldRewardLogModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            /// <summary>
            /// Id is a long, while the user and gold history references are ints.
            /// </summary>
            public long i;
            public long Id{ get{ return i; } set{ i = value; } }
            public int ui;
            public int UserId{ get{ return ui; } set{ ui = value; } }
            public int c;
            public int Count{ get{ return c; } set{ c = value; } }
            public int ghi;
            public int GoldHistoryId{ get{ return ghi; } set{ ghi = value; } }
            public int t;
            public int Type{ get{ return t; } set{ t = value; } }
        }
		public Param result;       

        protected GoldRewardLogModelAbstract(){}

		/// <summary>
		/// Returns a new five-entry dictionary per call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("userId", "ui");
            dictionary.Add("count", "c");
            dictionary.Add("goldHistoryId", "ghi");
            dictionary.Add("type", "t");
			return dictionary;
		}

	}
}
