/*
 * Base model for one match between a user and a friend. Param stores both scores, a status and a
 * confirm value, a result id, and start and end times, and GetColumnNameConverterDictionary maps
 * the ten column names to those short fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserFriendMatchHistoryModelAbstract : BaseModel
    {
        public UserFriendMatchHistoryModelAbstract.Param result;
        
        protected UserFriendMatchHistoryModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("friendId", "fi");
            // status and confirm are separate ints, and their values are not interpreted here.
            c.Add("status", "s");
            c.Add("confirm", "c");
            // os here is ownScore, while in the deck model the same short name is offenseStyle.
            c.Add("ownScore", "os");
            c.Add("friendScore", "fs");
            c.Add("inGameResultId", "igri");
            c.Add("startAt", "sa");
            c.Add("endAt", "ea");
            return c;
        }

		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        public int i; 
            public int Id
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

	        public int fi; 
            public int FriendId
            {
                get { return this.fi; }
                set { this.fi = value; }
            }

	        public int s; 
            public int Status
            {
                get { return this.s; }
                set { this.s = value; }
            }

	        public int c; 
            public int Confirm
            {
                get { return this.c; }
                set { this.c = value; }
            }

	        /// <summary>
	        /// The two scores are independent ints; Param neither compares them nor derives a
	        /// winner from them.
	        /// </summary>
	        public int os; 
            public int OwnScore
            {
                get { return this.os; }
                set { this.os = value; }
            }

	        public int fs; 
            public int FriendScore
            {
                get { return this.fs; }
                set { this.fs = value; }
            }

	        /// <summary>
	        /// InGameResultId is an int id, not a result object, and Param does not resolve it.
	        /// </summary>
	        public int igri; 
            public int InGameResultId
            {
                get { return this.igri; }
                set { this.igri = value; }
            }

	        /// <summary>
	        /// StartAt and EndAt are longs with no check that EndAt follows StartAt; both are 0 on
	        /// a new Param.
	        /// </summary>
	        public long sa; 
            public long StartAt
            {
                get { return this.sa; }
                set { this.sa = value; }
            }

	        public long ea; 
            public long EndAt
            {
                get { return this.ea; }
                set { this.ea = value; }
            }
        }
    }
}
