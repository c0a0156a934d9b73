/*
 * Holds one gacha row in Param: a name and description, a cabinet id, a type, a required cost and
 * a ticket id. The dictionary maps each column name to the short field that the matching property
 * reads and writes. A column added in one place but not the others leaves the three out of step.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string n;
            public string Name{ get{ return n; } set{ n = value; } }
            public string d;
            public string Description{ get{ return d; } set{ d = value; } }
            public int ci;
            /// <summary>
            /// CabinetId and GachaTicketId are plain int ids. This class holds no reference to the
            /// cabinet or ticket models themselves.
            /// </summary>
            public int CabinetId{ get{ return ci; } set{ ci = value; } }
            public int t;
            public int Type{ get{ return t; } set{ t = value; } }
            public int rc;
            public int RequiredCost{ get{ return rc; } set{ rc = value; } }
            public int gti;
            public int GachaTicketId{ get{ return gti; } set{ gti = value; } }
        }
		public Param result;       

        protected GachaModelAbstract(){}

		/// <summary>
		/// Returns a new seven-entry dictionary on every call, so a caller changing its copy
		/// affects no one else.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("description", "d");
            dictionary.Add("cabinetId", "ci");
            dictionary.Add("type", "t");
            dictionary.Add("requiredCost", "rc");
            dictionary.Add("gachaTicketId", "gti");
			return dictionary;
		}

	}
}
