/*
 * Holds one named camera area row in Param as X and Z bounds stored in four floats. The dictionary
 * maps each column name to its short field, and the properties only wrap those fields.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
    public abstract class GameAnimationCameraAreaModelAbstract : BaseModel
    {
		[Serializable]
		public class Param : BaseParam
		{
            public int i;
            public int Id{ get{ return i; } set{ i = value; } }
            public string n;
            public string Name{ get{ return n; } set{ n = value; } }
            public float xm;
            public float XMin{ get{ return xm; } set{ xm = value; } }
            public float xm0;
            /// <summary>
            /// xMax and zMax repeat the initials of xMin and zMin, so they take suffixes from one
            /// running counter: xm0 for the first repeat and zm1 for the second.
            /// </summary>
            public float XMax{ get{ return xm0; } set{ xm0 = value; } }
            public float zm;
            public float ZMin{ get{ return zm; } set{ zm = value; } }
            public float zm1;
            public float ZMax{ get{ return zm1; } set{ zm1 = value; } }
        }
		public Param result;       

        protected GameAnimationCameraAreaModelAbstract(){}

		/// <summary>
		/// Returns a new six-entry dictionary per call. Keys must match the incoming column names
		/// exactly.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary(){
			var dictionary = new Dictionary<string, string>();
            dictionary.Add("id", "i");
            dictionary.Add("name", "n");
            dictionary.Add("xMin", "xm");
            dictionary.Add("xMax", "xm0");
            dictionary.Add("zMin", "zm");
            dictionary.Add("zMax", "zm1");
			return dictionary;
		}

	}
}
