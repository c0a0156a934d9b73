/*
 * Declares the base for a model whose row data lives in a nested Param object with five values. It
 * also supplies the table that maps each long column name to the short field name Param actually
 * uses. The keys of GetColumnNameConverterDictionary are column names, and each value matches one
 * public field of Param, so the two must be changed together.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCardCollectionModelAbstract : BaseModel
    {
        public UserCardCollectionModelAbstract.Param result;
        
        protected UserCardCollectionModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("cardId", "ci");
            // The checked flag is held as an int, so the type allows any value, not only zero and
            // one.
            c.Add("checked", "c");
            c.Add("checkedAt", "ca");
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

	        public int ci; 
            public int CardId
            {
                get { return this.ci; }
                set { this.ci = value; }
            }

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
