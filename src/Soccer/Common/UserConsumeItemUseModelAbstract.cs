/*
 * Base model for a record of a consumable item a user used, mapping five column names to the short
 * Param fields i, ui, cii, ua and ea.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserConsumeItemUseModelAbstract : BaseModel
    {
        public UserConsumeItemUseModelAbstract.Param result;
        
        protected UserConsumeItemUseModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            // consumeItemId abbreviates to cii, one initial per camel-case word, the same rule
            // that yields ui for userId.
            c.Add("consumeItemId", "cii");
            c.Add("usedAt", "ua");
            c.Add("expiredAt", "ea");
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

	        public int cii; 
            public int ConsumeItemId
            {
                get { return this.cii; }
                set { this.cii = value; }
            }

	        /// <summary>
	        /// UsedAt and ExpiredAt are both longs; Param does not check that one comes before the
	        /// other.
	        /// </summary>
	        public long ua; 
            public long UsedAt
            {
                get { return this.ua; }
                set { this.ua = value; }
            }

	        public long ea; 
            public long ExpiredAt
            {
                get { return this.ea; }
                set { this.ea = value; }
            }
        }
    }
}
