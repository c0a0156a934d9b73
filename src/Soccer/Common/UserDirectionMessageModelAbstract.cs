/*
 * Base model for a message row for one user, with a title, a body, a checked flag and a checked
 * time. The column map ties each name to the Param field that stores it.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserDirectionMessageModelAbstract : BaseModel
    {
        public UserDirectionMessageModelAbstract.Param result;
        
        protected UserDirectionMessageModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("title", "t");
            c.Add("body", "b");
            c.Add("checked", "c");
            c.Add("checkedAt", "ca");
            return c;
        }

		[Serializable]
        public class Param : BaseParam
        {
            public Param() { }
            
	        /// <summary>
	        /// Id is an int here, unlike the long ids in the card models, so its range tops out at
	        /// int.MaxValue, 2,147,483,647.
	        /// </summary>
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

	        /// <summary>
	        /// Title and Body are strings and are null on a new Param.
	        /// </summary>
	        public string t; 
            public string Title
            {
                get { return this.t; }
                set { this.t = value; }
            }

	        public string b; 
            public string Body
            {
                get { return this.b; }
                set { this.b = value; }
            }

	        /// <summary>
	        /// Checked is an int and CheckedAt a long; Param does not keep them in step, so setting
	        /// one leaves the other unchanged.
	        /// </summary>
	        public int c; 
            public int Checked
            {
                get { return this.c; }
                set { this.c = value; }
            }

	        public long ca; 
            public long CheckedAt
            {
                get { return this.ca; }
                set { this.ca = value; }
            }
        }
    }
}
