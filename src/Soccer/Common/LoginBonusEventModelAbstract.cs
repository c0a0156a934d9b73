/*
 * Holds one period-limited login bonus row: an event id and name, a start and an end as long
 * values, an assignment count, and the reward type, value id and amount. result holds one Param,
 * and the dictionary maps the nine long column names onto its fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// ログイン報酬（期間イベント）
	/// </summary>
	public abstract class LoginBonusEventModelAbstract : BaseModel
	{
		public Param result;

		protected LoginBonusEventModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("eventId", "ei");
			dict.Add ("eventName", "en");
			// startAt and endAt map to long fields; no check here keeps the end after the start.
			dict.Add ("startAt", "sa");
			dict.Add ("endAt", "ea");
			dict.Add ("count", "c");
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
	// イベントID
	public int ei;
	// イベント名
	public string en;
	// 開始日
	public long sa;
	// 終了日
	public long ea;
	// 割り当てカウント
	public int c;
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
	public int EventId {
		set { this.ei = value; }
		get { return this.ei; }
	}
	public string EventName {
		set { this.en = value; }
		get { return this.en; }
	}
	public long StartAt {
		set { this.sa = value; }
		get { return this.sa; }
	}
	public long EndAt {
		set { this.ea = value; }
		get { return this.ea; }
	}
	/// <summary>
	/// Count is an int with no range check, so zero or negative counts are stored as given.
	/// </summary>
	public int Count {
		set { this.c = value; }
		get { return this.c; }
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
