/*
 * Holds one league ranking reward row: result holds a Param whose short fields carry the group,
 * trophy, ranking position and reward strings, and GetColumnNameConverterDictionary maps the six
 * long column names onto those fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグランキング報酬
	/// </summary>
	public abstract class LeagueRankingRewardModelAbstract : BaseModel
	{
		public Param result;

		protected LeagueRankingRewardModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			dict.Add ("trophyId", "ti");
			// ranking took "r", so rewards is pushed to "r0"; the reward text therefore lives in
			// r0, not in r as in the point reward model.
			dict.Add ("ranking", "r");
			dict.Add ("rewards", "r0");
			dict.Add ("selectableCardRewards", "scr");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// リーグランキング報酬ID
	public int i;
	// リーグランキング報酬グループID
	public int gi;
	// トロフィー
	public int ti;
	// 順位
	public int r;
	// 報酬
	public string r0;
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
	public int TrophyId {
		set { this.ti = value; }
		get { return this.ti; }
	}
	/// <summary>
	/// Ranking is a plain int; no check ties it to a range or keeps it above zero.
	/// </summary>
	public int Ranking {
		set { this.r = value; }
		get { return this.r; }
	}
	public string Rewards {
		set { this.r0 = value; }
		get { return this.r0; }
	}
	public string SelectableCardRewards {
		set { this.scr = value; }
		get { return this.scr; }
	}
}
	}
}
