/*
 * Holds one device ID history record as serializable public fields behind readable properties: a
 * string DeviceId, a UserId, an Id and a LoginCount. It maps the four camelCase column names onto
 * those field names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// デバイスIDの履歴
    /// </summary>
    public abstract class DeviceIdHistoryModelAbstract :BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            /// <summary>
            /// The only string field, so it is null until assigned, while the three ints start at
            /// 0.
            /// </summary>
            public string di;
            public string DeviceId { set { di = value; } get { return di; } }
            public int ui;
            public int UserId { set { ui = value; } get { return ui; } }
            public int lc;
            public int LoginCount { set { lc = value; } get { return lc; } }
        };
        public Param result;

        protected DeviceIdHistoryModelAbstract()
            : base()
        {
        }

		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",         "i");
            result.Add("deviceId",   "di");
            result.Add("userId",     "ui");
            result.Add("loginCount", "lc");
			return result;
		}
	}
}
