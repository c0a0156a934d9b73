/*
 * Base model for a log entry tied to a user card. The column map translates each long column name
 * into the short field name that the nested Param stores, and Param exposes each field through a
 * full-name property.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCardLogActionModelAbstract : BaseModel
    {
        public UserCardLogActionModelAbstract.Param result;
        
        protected UserCardLogActionModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userCardId", "uci");
            c.Add("userId", "ui");
            // Both action and attributes abbreviate to a, so attributes takes a0; the map's values
            // must stay unique and equal to the Param field names.
            c.Add("action", "a");
            c.Add("attributes", "a0");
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

	        public long uci; 
            public long UserCardId
            {
                get { return this.uci; }
                set { this.uci = value; }
            }

	        public int ui; 
            public int UserId
            {
                get { return this.ui; }
                set { this.ui = value; }
            }

	        public int a; 
            public int Action
            {
                get { return this.a; }
                set { this.a = value; }
            }

	        /// <summary>
	        /// Attributes is kept as an opaque string; Param does not parse it.
	        /// </summary>
	        public string a0; 
            public string Attributes
            {
                get { return this.a0; }
                set { this.a0 = value; }
            }
        }
    }
}
