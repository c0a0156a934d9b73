/*
 * Holds one gacha item group row, with an id, a name and a rarity, in Param. The dictionary maps
 * each column name to the short field behind the matching property.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaItemGroupModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string n;
            public string Name{ get{ return n; } set{ n = value; } }
            public int r;
            public int Rarity{ get{ return r; } set{ r = value; } }
        }
		public Param result;       

        protected GachaItemGroupModelAbstract(){}

		/// <summary>
		/// Returns a new three-entry dictionary on each call. A repeated key would make Add throw.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("rarity", "r");
			return dictionary;
		}

	}
}
