/*
 * Holds one cumulative login bonus row, giving the reward for a day index as a type, value id and
 * amount; the dictionary maps the five long column names onto the short fields of the Param held
 * in result.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// 累積ログイン報酬
	/// </summary>
	public abstract class LoginBonusTotalModelAbstract : BaseModel
	{
		public Param result;

		protected LoginBonusTotalModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			// Unlike the daily model there is no weekIndex column, so dayIndex alone places the
			// reward.
			dict.Add ("dayIndex", "di");
			dict.Add ("type", "t");
			dict.Add ("valueId", "vi");
			dict.Add ("amount", "a");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// 累積ログイン報酬ID
	public long i;
	// 日数インデックス
	public int di;
	// 報酬タイプ
	public int t;
	// 報酬情報
	public int vi;
	// 報酬数量
	public int a;
	public long Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int DayIndex {
		set { this.di = value; }
		get { return this.di; }
	}
	public int Type {
		set { this.t = value; }
		get { return this.t; }
	}
	public int ValueId {
		set { this.vi = value; }
		get { return this.vi; }
	}
	public int Amount {
		set { this.a = value; }
		get { return this.a; }
	}
}
	}
}
