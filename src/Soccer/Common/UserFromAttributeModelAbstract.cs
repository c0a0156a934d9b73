/*
 * Base model for a user's sign-up source data: codes, an affiliate, an application id, a referring
 * friend user id, a phone value and the sign-up time. A map links each of the nine column names to
 * its short Param field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserFromAttributeModelAbstract : BaseModel
    {
        public UserFromAttributeModelAbstract.Param result;
        
        protected UserFromAttributeModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("fromCode", "fc");
            c.Add("fromParam", "fp");
            c.Add("fromAffiliate", "fa");
            // fromApplicationId and fromFriendUserId take fai and ffui, one letter per camel-case
            // word, so they stay distinct from fa and from each other.
            c.Add("fromApplicationId", "fai");
            c.Add("fromFriendUserId", "ffui");
            // phone maps to p, the same short name the deck model uses for position2x.
            c.Add("phone", "p");
            c.Add("signupAt", "sa");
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

	        /// <summary>
	        /// FromCode, FromParam and FromAffiliate are strings and default to null, while the two
	        /// id fields default to 0.
	        /// </summary>
	        public string fc; 
            public string FromCode
            {
                get { return this.fc; }
                set { this.fc = value; }
            }

	        public string fp; 
            public string FromParam
            {
                get { return this.fp; }
                set { this.fp = value; }
            }

	        public string fa; 
            public string FromAffiliate
            {
                get { return this.fa; }
                set { this.fa = value; }
            }

	        public int fai; 
            public int FromApplicationId
            {
                get { return this.fai; }
                set { this.fai = value; }
            }

	        public int ffui; 
            public int FromFriendUserId
            {
                get { return this.ffui; }
                set { this.ffui = value; }
            }

	        /// <summary>
	        /// Phone is a string, so leading zeros and symbols are kept as given.
	        /// </summary>
	        public string p; 
            public string Phone
            {
                get { return this.p; }
                set { this.p = value; }
            }

	        public long sa; 
            public long SignupAt
            {
                get { return this.sa; }
                set { this.sa = value; }
            }
        }
    }
}
