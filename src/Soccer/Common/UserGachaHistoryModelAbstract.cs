/*
 * Base model for one gacha history row of a user. Param holds the gacha id, a payment type, a card
 * count and three id lists, and GetColumnNameConverterDictionary maps each of the eight column
 * names to its Param field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserGachaHistoryModelAbstract : BaseModel
    {
        /// <summary>
        /// Null until assigned from outside this class.
        /// </summary>
        public UserGachaHistoryModelAbstract.Param result;
        
        protected UserGachaHistoryModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("gachaId", "gi");
            c.Add("paymentType", "pt");
            c.Add("numberOfCards", "noc");
            // cardIds maps to ci, the short name that means the int cardId in the card models;
            // here it is a string.
            c.Add("cardIds", "ci");
            c.Add("goldHistoryIds", "ghi");
            c.Add("userLimitBreakItemIds", "ulbii");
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

	        public int gi; 
            public int GachaId
            {
                get { return this.gi; }
                set { this.gi = value; }
            }

	        public int pt; 
            public int PaymentType
            {
                get { return this.pt; }
                set { this.pt = value; }
            }

	        /// <summary>
	        /// NumberOfCards is stored on its own, and nothing in Param checks it against how many
	        /// ids CardIds holds.
	        /// </summary>
	        public int noc; 
            public int NumberOfCards
            {
                get { return this.noc; }
                set { this.noc = value; }
            }

	        /// <summary>
	        /// CardIds, GoldHistoryIds and UserLimitBreakItemIds are single strings, and Param does
	        /// not split or parse them.
	        /// </summary>
	        public string ci; 
            public string CardIds
            {
                get { return this.ci; }
                set { this.ci = value; }
            }

	        public string ghi; 
            public string GoldHistoryIds
            {
                get { return this.ghi; }
                set { this.ghi = value; }
            }

	        public string ulbii; 
            public string UserLimitBreakItemIds
            {
                get { return this.ulbii; }
                set { this.ulbii = value; }
            }
        }
    }
}
