/*
 * Base model for running totals of wins, losses and draws between a user and a friend, with a
 * column map to the short Param fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserFriendMatchTotalModelAbstract : BaseModel
    {
        public UserFriendMatchTotalModelAbstract.Param result;
        
        protected UserFriendMatchTotalModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            // There is no id column, and unlike most maps here the first entry is userId, so the
            // pair of user and friend is the only identity this row carries.
            c.Add("userId", "ui");
            c.Add("friendId", "fi");
            c.Add("winCount", "wc");
            c.Add("loseCount", "lc");
            c.Add("drawCount", "dc");
            return c;
        }

		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        public int ui; 
            public int UserId
            {
                get { return this.ui; }
                set { this.ui = value; }
            }

	        public int fi; 
            public int FriendId
            {
                get { return this.fi; }
                set { this.fi = value; }
            }

	        /// <summary>
	        /// Each count is an int starting at 0; Param keeps no total, so a reader who wants one
	        /// must add wins, losses and draws together.
	        /// </summary>
	        public int wc; 
            public int WinCount
            {
                get { return this.wc; }
                set { this.wc = value; }
            }

	        public int lc; 
            public int LoseCount
            {
                get { return this.lc; }
                set { this.lc = value; }
            }

	        public int dc; 
            public int DrawCount
            {
                get { return this.dc; }
                set { this.dc = value; }
            }
        }
    }
}
