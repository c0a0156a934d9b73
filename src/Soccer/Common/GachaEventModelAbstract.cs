/*
 * Holds one gacha event row in Param and gives the base model a table from each column name to its
 * short field. Each property only wraps its field. A new column therefore needs a field, a
 * property and an entry added together.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaEventModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string t;
            public string Title{ get{ return t; } set{ t = value; } }
            public int t0;
            /// <summary>
            /// Title already uses the initial t, so Type's field becomes t0 and the type column
            /// maps there.
            /// </summary>
            public int Type{ get{ return t0; } set{ t0 = value; } }
            public long sa;
            public long StartAt{ get{ return sa; } set{ sa = value; } }
            public long ea;
            public long EndAt{ get{ return ea; } set{ ea = value; } }
            public int ni;
            public int NewsId{ get{ return ni; } set{ ni = value; } }
            public string bp;
            public string BannerPath{ get{ return bp; } set{ bp = value; } }
        }
		public Param result;       

        /// <summary>
        /// The constructor is protected, so only derived classes can create instances, and it
        /// assigns nothing.
        /// </summary>
        protected GachaEventModelAbstract(){}

		/// <summary>
		/// Returns a new seven-entry dictionary on each call. Keys are column names and values are
		/// Param field names.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("title", "t");
            dictionary.Add("type", "t0");
            dictionary.Add("startAt", "sa");
            dictionary.Add("endAt", "ea");
            dictionary.Add("newsId", "ni");
            dictionary.Add("bannerPath", "bp");
			return dictionary;
		}

	}
}
