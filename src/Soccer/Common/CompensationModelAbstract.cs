/*
 * Describes one compensation history record as a serializable Param of short public fields behind
 * readable properties. It also maps each of the 13 camelCase column names to the matching field
 * name. The class is abstract with a protected constructor, so only derived models create it. Its
 * result field starts out null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// 補填内容履歴（当人の補填一覧取得用）
    /// </summary>
    public abstract class CompensationModelAbstract :BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            public int t;
            public int Type { set { t = value; } get { return t; } }
            public int pt;
            public int PresentType { set { pt = value; } get { return pt; } }
            public int pi;
            public int PresentId { set { pi = value; } get { return pi; } }
            public int pn;
            public int PresentNum { set { pn = value; } get { return pn; } }
            public string dt;
            public string DialogText { set { dt = value; } get { return dt; } }
            /// <summary>
            /// pt0 backs the string PresentText, while pt backs the int PresentType. The mapping
            /// keeps presentType on pt and presentText on pt0.
            /// </summary>
            public string pt0;
            public string PresentText { set { pt0 = value; } get { return pt0; } }
            public string a;
            public string Attributes { set { a = value; } get { return a; } }
            public string m;
            public string Memo { set { m = value; } get { return m; } }
            /// <summary>
            /// StartAt, EndAt and RegistedAt are long rather than int, so values beyond the int
            /// range fit. Nothing here converts them or checks EndAt against StartAt.
            /// </summary>
            public long sa;
            public long StartAt { set { sa = value; } get { return sa; } }
            public long ea;
            public long EndAt { set { ea = value; } get { return ea; } }
            public long ra;
            public long RegistedAt { set { ra = value; } get { return ra; } }
            public int ot;
            public int OsType { set { ot = value; } get { return ot; } }
        };
        public Param result;

        protected CompensationModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Returns a new dictionary on each call. A repeated key passed to Add would throw
		/// ArgumentException, and each value has to match a Param field name exactly.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",            "i");
            result.Add("type",          "t");
            result.Add("presentType",   "pt");
            result.Add("presentId",     "pi");
            result.Add("presentNum",    "pn");
            result.Add("dialogText",    "dt");
            result.Add("presentText",   "pt0");
            result.Add("attributes",    "a");
            result.Add("memo",          "m");
            result.Add("startAt",       "sa");
            result.Add("endAt",         "ea");
            result.Add("registedAt",    "ra");
            result.Add("osType",        "ot");
			return result;
		}
	}
}
