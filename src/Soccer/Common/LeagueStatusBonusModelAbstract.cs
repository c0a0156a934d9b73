/*
 * Holds one league status bonus row, pairing a point ratio with a status total value inside a
 * group; result holds one Param, and the dictionary maps four long column names to its fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグステータスボーナス
	/// </summary>
	public abstract class LeagueStatusBonusModelAbstract : BaseModel
	{
		public Param result;

		protected LeagueStatusBonusModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("groupId", "gi");
			dict.Add ("ratio", "r");
			dict.Add ("statusTotalValue", "stv");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// リーグステータスボーナスID
	public int i;
	// リーグステータスボーナスグループID
	public int gi;
	// ポイント倍率
	public int r;
	// ステータス合計値
	public int stv;
	public int Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int GroupId {
		set { this.gi = value; }
		get { return this.gi; }
	}
	/// <summary>
	/// Ratio is an int, so a fractional ratio cannot be stored; its scale is not set by this code.
	/// </summary>
	public int Ratio {
		set { this.r = value; }
		get { return this.r; }
	}
	public int StatusTotalValue {
		set { this.stv = value; }
		get { return this.stv; }
	}
}
	}
}
