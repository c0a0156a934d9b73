/*
 * Adds a result field and a Param that exposes the needed items as an int-to-int map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Soccer.Common
{
	/// <summary>
	/// 限界突破データ
	/// </summary>
	public class LimitBreakModel : LimitBreakModelAbstract
	{
		public LimitBreakModel.Param result;

		/// <summary>
		/// モデルの適用
		/// </summary>
		public override void Apply()
		{
			base.Apply();
		}

		/// <summary>
		/// 限界突破用の必要アイテム
		/// </summary>
		[System.Serializable]
		public new class Param : LimitBreakModelAbstract.Param
		{
			/// <summary>
			/// Calls BaseParam.ConvertToIntMap on NeedItems on every read, so hold the returned map
			/// rather than reading the property inside a loop.
			/// </summary>
			public Dictionary<int, int> NeedItemsMap { get { return BaseParam.ConvertToIntMap(NeedItems); } }

		}
	}
}
