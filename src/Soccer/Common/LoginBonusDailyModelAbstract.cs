/*
 * Holds one daily login bonus row, placing a reward by week and day index with a type, value id
 * and amount; result holds one Param, and the dictionary maps the six long column names to its
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// ログイン報酬（24時間イベント）
	/// </summary>
	public abstract class LoginBonusDailyModelAbstract : BaseModel
	{
		public Param result;

		protected LoginBonusDailyModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("weekIndex", "wi");
			// Week and day indexes are separate ints, so a reward is located by the pair, for
			// example week 1 with day 3; nothing here combines them into one number.
			dict.Add ("dayIndex", "di");
			dict.Add ("type", "t");
			dict.Add ("valueId", "vi");
			dict.Add ("amount", "a");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// ログイン報酬ID
	public long i;
	// 週インデックス
	public int wi;
	// 日数インデックス
	public int di;
	// 報酬タイプ
	public int t;
	// 報酬情報
	public int vi;
	// 報酬数量
	public int a;
	/// <summary>
	/// Id is long here, and the setter accepts any value, with no check for zero or negatives.
	/// </summary>
	public long Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int WeekIndex {
		set { this.wi = value; }
		get { return this.wi; }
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
