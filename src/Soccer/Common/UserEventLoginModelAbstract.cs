/*
 * Base model for a user's event login row holding an event id and an event count, with a map from
 * each of its four column names to a Param field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserEventLoginModelAbstract : BaseModel
    {
        public UserEventLoginModelAbstract.Param result;
        
        protected UserEventLoginModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("eventId", "ei");
            // eventCount maps to ec, which in the card equipment model stands for equipCard1; the
            // meaning of a short name depends on the model.
            c.Add("eventCount", "ec");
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

	        public int ei; 
            public int EventId
            {
                get { return this.ei; }
                set { this.ei = value; }
            }

	        /// <summary>
	        /// EventCount is a bare int; Param adds no logic, so any increment and its overflow are
	        /// left to the caller.
	        /// </summary>
	        public int ec; 
            public int EventCount
            {
                get { return this.ec; }
                set { this.ec = value; }
            }
        }
    }
}
