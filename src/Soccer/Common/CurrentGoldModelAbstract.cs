/*
 * Holds a user's gold amount as a serializable Param with the fields ui, g and v behind the
 * properties UserId, Gold and Version. It maps the columns userId, gold and version onto those
 * three field names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// ユーザーの所持ゴールドのパラメータ群
    /// </summary>
    public abstract class CurrentGoldModelAbstract :BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            public int ui;
            public int UserId { set { ui = value; } get { return ui; } }
            public int g;
            public int Gold { set { g = value; } get { return g; } }
            public int v;
            public int Version { set { v = value; } get { return v; } }
        };
        public Param result;

        protected CurrentGoldModelAbstract()
            : base()
        {
        }

		/// <summary>
		/// Builds a new three-entry map on every call.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("userId",    "ui");
            result.Add("gold",      "g");
            result.Add("version",   "v");
			return result;
		}
	}
}
