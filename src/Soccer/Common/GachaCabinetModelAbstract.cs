/*
 * Holds one gacha cabinet row in the nested Param class and gives the shared base model a table
 * from column names to Param's short field names. The short public fields hold the values. The
 * long-named properties only read and write those fields. Adding a column takes three matching
 * edits: a field, its property and a dictionary entry.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GachaCabinetModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string t;
            public string Title{ get{ return t; } set{ t = value; } }
            public string d;
            public string Description{ get{ return d; } set{ d = value; } }
            public int bi;
            public int BackgroundId{ get{ return bi; } set{ bi = value; } }
            public int bi0;
            /// <summary>
            /// ButtonId has the same initials as BackgroundId, so its field takes a 0 suffix, and
            /// buttonId maps to bi0 rather than bi.
            /// </summary>
            public int ButtonId{ get{ return bi0; } set{ bi0 = value; } }
            public int p;
            public int Priority{ get{ return p; } set{ p = value; } }
            public string hip;
            public string HeaderImagePath{ get{ return hip; } set{ hip = value; } }
            public string bip;
            public string BannerImagePath{ get{ return bip; } set{ bip = value; } }
            public string mbip;
            public string MiniBannerImagePath{ get{ return mbip; } set{ mbip = value; } }
            public long sa;
            public long StartAt{ get{ return sa; } set{ sa = value; } }
            public long ea;
            public long EndAt{ get{ return ea; } set{ ea = value; } }
        }
		/// <summary>
		/// Starts null, because neither this field nor the constructor assigns it.
		/// </summary>
		public Param result;       

        protected GachaCabinetModelAbstract(){}

		/// <summary>
		/// Builds a new dictionary on every call. Dictionary.Add throws on a repeated key, so each
		/// column name may appear only once.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("title", "t");
            dictionary.Add("description", "d");
            dictionary.Add("backgroundId", "bi");
            dictionary.Add("buttonId", "bi0");
            dictionary.Add("priority", "p");
            dictionary.Add("headerImagePath", "hip");
            dictionary.Add("bannerImagePath", "bip");
            dictionary.Add("miniBannerImagePath", "mbip");
            dictionary.Add("startAt", "sa");
            dictionary.Add("endAt", "ea");
			return dictionary;
		}

	}
}
