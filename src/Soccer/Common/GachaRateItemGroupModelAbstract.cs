/*
 * Holds one rate row in Param, linking a gacha cabinet id to a group id with a float rate. The
 * dictionary maps each column name to its short field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaRateItemGroupModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public int gci;
            public int GachaCabinetId{ get{ return gci; } set{ gci = value; } }
            public int gi;
            public int GroupId{ get{ return gi; } set{ gi = value; } }
            /// <summary>
            /// Rate is the only float in this record. The other three values are ints.
            /// </summary>
            public float r;
            public float Rate{ get{ return r; } set{ r = value; } }
        }
		public Param result;       

        protected GachaRateItemGroupModelAbstract(){}

		/// <summary>
		/// Returns a new four-entry dictionary on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("gachaCabinetId", "gci");
            dictionary.Add("groupId", "gi");
            dictionary.Add("rate", "r");
			return dictionary;
		}

	}
}
