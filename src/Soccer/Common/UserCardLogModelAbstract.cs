/*
 * Base model pairing a user card id with a card id, with a two-entry map from the column names to
 * the short Param fields uci and ci.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCardLogModelAbstract : BaseModel
    {
        public UserCardLogModelAbstract.Param result;
        
        protected UserCardLogModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("userCardId", "uci");
            c.Add("cardId", "ci");
            return c;
        }

		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        /// <summary>
	        /// UserCardId is a long while CardId is an int, matching the types used for these ids
	        /// in UserCardModelAbstract.
	        /// </summary>
	        public long uci; 
            public long UserCardId
            {
                get { return this.uci; }
                set { this.uci = value; }
            }

	        public int ci; 
            public int CardId
            {
                get { return this.ci; }
                set { this.ci = value; }
            }
        }
    }
}
