/*
 * Base model for a user's device log row, holding the OS type, version, user agent and free-form
 * info, with a map from each column name to its short Param field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserDeviceLogModelAbstract : BaseModel
    {
        public UserDeviceLogModelAbstract.Param result;
        
        protected UserDeviceLogModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("osType", "ot");
            c.Add("version", "v");
            // In this model ua means userAgent, a string, while in the consumable-use model ua is
            // the long usedAt; short names carry meaning only inside their own map.
            c.Add("userAgent", "ua");
            // info also abbreviates to i, which id already uses, so it becomes i0.
            c.Add("info", "i0");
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

	        public int ot; 
            public int OsType
            {
                get { return this.ot; }
                set { this.ot = value; }
            }

	        /// <summary>
	        /// Version is an int, so it holds a single number, not a dotted version string.
	        /// </summary>
	        public int v; 
            public int Version
            {
                get { return this.v; }
                set { this.v = value; }
            }

	        public string ua; 
            public string UserAgent
            {
                get { return this.ua; }
                set { this.ua = value; }
            }

	        public string i0; 
            public string Info
            {
                get { return this.i0; }
                set { this.i0 = value; }
            }
        }
    }
}
