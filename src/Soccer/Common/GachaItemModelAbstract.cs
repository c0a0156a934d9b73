/*
 * Holds one gacha item row in Param: its group, its card, a deleted marker with a time, and a
 * start and end. The dictionary maps each column name to its short field. The properties only wrap
 * those fields, so a new column needs all three pieces added together.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaItemModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public int gi;
            public int GroupId{ get{ return gi; } set{ gi = value; } }
            public int ci;
            public int CardId{ get{ return ci; } set{ ci = value; } }
            public int d;
            /// <summary>
            /// Deleted is an int and DeletedAt a separate long. Nothing in this class ties the two
            /// together.
            /// </summary>
            public int Deleted{ get{ return d; } set{ d = value; } }
            public long da;
            public long DeletedAt{ get{ return da; } set{ da = value; } }
            public long sa;
            public long StartAt{ get{ return sa; } set{ sa = value; } }
            public long ea;
            public long EndAt{ get{ return ea; } set{ ea = value; } }
        }
		public Param result;       

        protected GachaItemModelAbstract(){}

		/// <summary>
		/// Builds the mapping anew on each call. Keys must be unique, because Dictionary.Add throws
		/// on a repeat.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("groupId", "gi");
            dictionary.Add("cardId", "ci");
            dictionary.Add("deleted", "d");
            dictionary.Add("deletedAt", "da");
            dictionary.Add("startAt", "sa");
            dictionary.Add("endAt", "ea");
			return dictionary;
		}

	}
}
