/*
 * Holds one event present row as serializable public fields behind properties: text, a feature
 * flag, a type, a value ID, an amount and an image path. It maps its eight column names to those
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
    /// <summary>
    /// Abstract with a protected constructor, so only derived models are created. Its result field
    /// holds one Param and starts null.
    /// </summary>
    public abstract class EventPresentModelAbstract :BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            public int gi;
            public int GroupId { set { gi = value; } get { return gi; } }
            public string t;
            public string Text { set { t = value; } get { return t; } }
            public int ff;
            public int FeatureFlag { set { ff = value; } get { return ff; } }
            /// <summary>
            /// t0 backs the int Type, while t backs the string Text. The mapping sends type to t0
            /// and text to t.
            /// </summary>
            public int t0;
            public int Type { set { t0 = value; } get { return t0; } }
            public int vi;
            public int ValueId { set { vi = value; } get { return vi; } }
            public int a;
            public int Amount { set { a = value; } get { return a; } }
            public string ibp;
            public string ImageBoardPath { set { ibp = value; } get { return ibp; } }
        };
        public Param result;

        protected EventPresentModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Returns a new dictionary on each call. Add throws ArgumentException on a repeated key.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",             "i");
            result.Add("groupId",        "gi");
            result.Add("text",           "t");
            result.Add("featureFlag",    "ff");
            result.Add("type",           "t0");
            result.Add("valueId",        "vi");
            result.Add("amount",         "a");
            result.Add("imageBoardPath", "ibp");
			return result;
		}
	}
}
