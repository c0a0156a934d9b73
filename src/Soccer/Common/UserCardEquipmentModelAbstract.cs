/*
 * Base model for one user's card equipment row: the nested Param holds the ids and the slot
 * number, and GetColumnNameConverterDictionary pairs each column name with the Param field that
 * stores it. Every value in the map is a field name in Param, so renaming a field means editing
 * the map too.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class UserCardEquipmentModelAbstract : BaseModel
    {
        /// <summary>
        /// Null until some caller assigns it; this class never sets it.
        /// </summary>
        public UserCardEquipmentModelAbstract.Param result;
        
        protected UserCardEquipmentModelAbstract() { }

        override public Dictionary<string, string> GetColumnNameConverterDictionary()
        {
            var c = new Dictionary<string, string>();
            c.Add("id", "i");
            c.Add("userId", "ui");
            c.Add("userCardId", "uci");
            c.Add("slotNum", "sn");
            // The four equip card columns share the initials ec, so the short names get suffixes
            // that run one behind the column number: equipCard1 is plain ec, equipCard2 is stored
            // in ec0 and equipCard4 in ec2.
            c.Add("equipCard1", "ec");
            c.Add("equipCard2", "ec0");
            c.Add("equipCard3", "ec1");
            c.Add("equipCard4", "ec2");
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

	        public long uci; 
            public long UserCardId
            {
                get { return this.uci; }
                set { this.uci = value; }
            }

	        public int sn; 
            public int SlotNum
            {
                get { return this.sn; }
                set { this.sn = value; }
            }

	        public long ec; 
            public long EquipCard1
            {
                get { return this.ec; }
                set { this.ec = value; }
            }

	        public long ec0; 
            public long EquipCard2
            {
                get { return this.ec0; }
                set { this.ec0 = value; }
            }

	        public long ec1; 
            public long EquipCard3
            {
                get { return this.ec1; }
                set { this.ec1 = value; }
            }

	        public long ec2; 
            public long EquipCard4
            {
                get { return this.ec2; }
                set { this.ec2 = value; }
            }
        }
    }
}
