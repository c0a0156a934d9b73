/*
 * Holds one equipment awakening master row with an Id, a GroupId, a No and a NeedItems string, and
 * maps four column names to their fields. NeedItemsMap presents the same NeedItems data as a
 * Dictionary<int, int> without changing how NeedItems itself is stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// 装備の覚醒マスターのパラメータ群
    /// </summary>
    public abstract class EquipBreakModelAbstract :BaseModel
    {
        [Serializable]
        public new class Param : BaseParam
        {
            public int i;
            public int Id { set { i = value; } get { return i; } }
            public int gi;
            public int GroupId { set { gi = value; } get { return gi; } }
            public int n;
            public int No { set { n = value; } get { return n; } }
            public string ni;
            public string NeedItems { set { ni = value; } get { return ni; } }

            /// <summary>
            /// NeedItemsの仕様と変えたくないので取得だけは
            /// NeedItemsや展開結果などをDictionaryにして扱う
            /// 簡易用Map
            /// </summary>
            public Dictionary<int, int> NeedItemsMap
            {
                // Recomputed from the current NeedItems text on every read, by calling
                // ConvertToIntMap with ',' and ':' as separators. It has no backing field and no
                // column entry, so it is never stored or loaded directly.
                get { return ConvertToIntMap(this.NeedItems, 0, ',', ':'); }
            }
        };
        public Param result;

        protected EquipBreakModelAbstract()
            : base()
        {
        }

		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("id",          "i");
            result.Add("groupId",     "gi");
            result.Add("no",          "n");
            result.Add("needItems",   "ni");
			return result;
		}
	}
}
