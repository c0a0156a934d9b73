/*
 * Holds one gold history row in Param: a user, a gold amount, a yen amount, two type codes and a
 * body string. The dictionary maps each column name to the short field behind the matching
 * property. A column needs its field, property and entry kept in step.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GoldHistoryModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            /// <summary>
            /// Id is a long, while UserId and the amounts are ints.
            /// </summary>
            public long i;
            public long Id{ get{ return i; } set{ i = value; } }
            public int ui;
            public int UserId{ get{ return ui; } set{ ui = value; } }
            public int g;
            public int Gold{ get{ return g; } set{ g = value; } }
            public int y;
            public int Yen{ get{ return y; } set{ y = value; } }
            public int tt;
            public int TransactionType{ get{ return tt; } set{ tt = value; } }
            public int st;
            public int SettlementType{ get{ return st; } set{ st = value; } }
            public string b;
            public string Body{ get{ return b; } set{ b = value; } }
        }
		public Param result;       

        protected GoldHistoryModelAbstract(){}

		/// <summary>
		/// Builds a fresh seven-entry dictionary on each call. A repeated key would make Add throw.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("userId", "ui");
            dictionary.Add("gold", "g");
            dictionary.Add("yen", "y");
            dictionary.Add("transactionType", "tt");
            dictionary.Add("settlementType", "st");
            dictionary.Add("body", "b");
			return dictionary;
		}

	}
}
