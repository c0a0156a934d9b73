/*
 * Holds one league point reward row, mapping five long column names to short serializable Param
 * fields and keeping one Param in result.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグポイント報酬
	/// </summary>
	public abstract class LeaguePointRewardModelAbstract : BaseModel
	{
		public Param result;

		protected LeaguePointRewardModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			dict.Add ("point", "p");
			dict.Add ("rewards", "r");
			// selectableCardRewards gets "scr", kept apart from the plain rewards string in "r".
			dict.Add ("selectableCardRewards", "scr");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// リーグポイント報酬ID
	public int i;
	// リーグポイント報酬グループID
	public int gi;
	// ポイント
	public int p;
	// 報酬
	public string r;
	// 選択カード報酬
	public string scr;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int GroupId {
		set { this.gi = value; }
		get { return this.gi; }
	}
	/// <summary>
	/// Point is an int with no bound checked, so zero or negative values pass through as set.
	/// </summary>
	public int Point {
		set { this.p = value; }
		get { return this.p; }
	}
	public string Rewards {
		set { this.r = value; }
		get { return this.r; }
	}
	public string SelectableCardRewards {
		set { this.scr = value; }
		get { return this.scr; }
	}
}
	}
}
