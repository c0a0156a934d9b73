/*
 * Base model for a friend link from one user to another, with a mutual flag and a last-use time,
 * and a map from each column name to its Param field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserFriendModelAbstract : BaseModel
    {
        public UserFriendModelAbstract.Param result;
        
        protected UserFriendModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            // toUserId takes tui, so it stays distinct from userId's ui.
            c.Add("toUserId", "tui");
            c.Add("mutual", "m");
            c.Add("lastUseAt", "lua");
            return c;
        }

		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        public long i; 
            public long Id
            {
                get { return this.i; }
                set { this.i = value; }
            }

	        public int ui; 
            public int UserId
            {
                get { return this.ui; }
                set { this.ui = value; }
            }

	        public int tui; 
            public int ToUserId
            {
                get { return this.tui; }
                set { this.tui = value; }
            }

	        /// <summary>
	        /// Mutual is an int, not a bool, so the type alone does not limit it to two values.
	        /// </summary>
	        public int m; 
            public int Mutual
            {
                get { return this.m; }
                set { this.m = value; }
            }

	        /// <summary>
	        /// LastUseAt is a long and defaults to 0 on a new Param.
	        /// </summary>
	        public long lua; 
            public long LastUseAt
            {
                get { return this.lua; }
                set { this.lua = value; }
            }
        }
    }
}
