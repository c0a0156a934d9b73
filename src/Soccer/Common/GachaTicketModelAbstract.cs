/*
 * Holds one gacha ticket row, with an id, a name and a description, in Param. The dictionary maps
 * each column name to the short field behind its property.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaTicketModelAbstract : BaseModel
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
        }
		public Param result;       

        protected GachaTicketModelAbstract(){}

		/// <summary>
		/// Builds the three-entry mapping anew on each call. A repeated key would make Add throw.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("description", "d");
			return dictionary;
		}

	}
}
