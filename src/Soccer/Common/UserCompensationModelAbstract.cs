/*
 * Base model for a compensation a user has gained. It follows the usual pair of a column-name map
 * and a nested Param whose short public fields back full-name properties.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCompensationModelAbstract : BaseModel
    {
        public UserCompensationModelAbstract.Param result;
        
        protected UserCompensationModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            // Here ci stands for compensationId, while the same short name means cardId in the
            // card models, so a short name only has meaning within one model.
            c.Add("compensationId", "ci");
            c.Add("status", "s");
            // attributes maps to plain a because no other column here abbreviates to a, unlike the
            // card log action model, where it becomes a0.
            c.Add("attributes", "a");
            c.Add("gainedAt", "ga");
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
            public int CompensationId
            {
                get { return this.ci; }
                set { this.ci = value; }
            }

	        public int s; 
            public int Status
            {
                get { return this.s; }
                set { this.s = value; }
            }

	        public string a; 
            public string Attributes
            {
                get { return this.a; }
                set { this.a = value; }
            }

	        public long ga; 
            public long GainedAt
            {
                get { return this.ga; }
                set { this.ga = value; }
            }
        }
    }
}
