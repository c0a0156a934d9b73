/*
 * Base model for a card a user owns: Param carries its ids, seven skill-up counters, a limit break
 * count, status, a favorite flag and an acquisition time. GetColumnNameConverterDictionary maps
 * each of these fourteen column names to the Param field holding it. The map builds a fresh
 * Dictionary on every call, and Dictionary.Add throws ArgumentException on a repeated key, so each
 * column name may appear only once.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCardModelAbstract : BaseModel
    {
        /// <summary>
        /// Starts null; nothing in this class fills it.
        /// </summary>
        public UserCardModelAbstract.Param result;
        
        protected UserCardModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("cardId", "ci");
            c.Add("skillUpCountOffense", "suco");
            c.Add("skillUpCountDefense", "sucd");
            c.Add("skillUpCountTechnique", "suct");
            c.Add("skillUpCountPower", "sucp");
            // Speed and stamina both abbreviate to sucs, so stamina becomes sucs0; mapping both to
            // sucs would leave two columns naming one field.
            c.Add("skillUpCountSpeed", "sucs");
            c.Add("skillUpCountStamina", "sucs0");
            c.Add("skillUpCountActionSkill", "sucas");
            c.Add("limitBreakCount", "lbc");
            c.Add("status", "s");
            // The short name is if1 because if is a C# keyword, and a field by that name could
            // only be written as @if.
            c.Add("isFavorite", "if1");
            c.Add("acquiredAt", "aa");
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

	        /// <summary>
	        /// The skill-up counters are plain ints with no bounds check; any value, including a
	        /// negative one, is stored as given.
	        /// </summary>
	        public int suco; 
            public int SkillUpCountOffense
            {
                get { return this.suco; }
                set { this.suco = value; }
            }

	        public int sucd; 
            public int SkillUpCountDefense
            {
                get { return this.sucd; }
                set { this.sucd = value; }
            }

	        public int suct; 
            public int SkillUpCountTechnique
            {
                get { return this.suct; }
                set { this.suct = value; }
            }

	        public int sucp; 
            public int SkillUpCountPower
            {
                get { return this.sucp; }
                set { this.sucp = value; }
            }

	        public int sucs; 
            public int SkillUpCountSpeed
            {
                get { return this.sucs; }
                set { this.sucs = value; }
            }

	        public int sucs0; 
            public int SkillUpCountStamina
            {
                get { return this.sucs0; }
                set { this.sucs0 = value; }
            }

	        public int sucas; 
            public int SkillUpCountActionSkill
            {
                get { return this.sucas; }
                set { this.sucas = value; }
            }

	        public int lbc; 
            public int LimitBreakCount
            {
                get { return this.lbc; }
                set { this.lbc = value; }
            }

	        /// <summary>
	        /// Status and IsFavorite are ints rather than an enum and a bool, so Param puts no
	        /// limit on the values they accept.
	        /// </summary>
	        public int s; 
            public int Status
            {
                get { return this.s; }
                set { this.s = value; }
            }

	        public int if1; 
            public int IsFavorite
            {
                get { return this.if1; }
                set { this.if1 = value; }
            }

	        /// <summary>
	        /// AcquiredAt is a long like the other time fields in these models; this class does not
	        /// fix its unit.
	        /// </summary>
	        public long aa; 
            public long AcquiredAt
            {
                get { return this.aa; }
                set { this.aa = value; }
            }
        }
    }
}
