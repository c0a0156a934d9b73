/*
 * Holds one per-card league result log row: a long id, league and card ids, a score, and best and
 * total play points. The dictionary maps the six long column names onto the short Param fields
 * held in result.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Soccer.Common
{
	/// <summary>
	/// リーグ個人成績
	/// </summary>
	public abstract class LeagueTalentCardLogModelAbstract : BaseModel
	{
		public Param result;

		protected LeagueTalentCardLogModelAbstract ()
		{
		}

		public override Dictionary<String,String> GetColumnNameConverterDictionary ()
		{
			var dict = new Dictionary<String,String> ();
			dict.Add ("id", "i");
			dict.Add ("leagueId", "li");
			dict.Add ("cardId", "ci");
			dict.Add ("totalScore", "ts");
			dict.Add ("maxPlayPoint", "mpp");
			dict.Add ("totalPlayPoint", "tpp");
			return dict;
		}

		[Serializable]
public class Param : BaseParam
{
	// ログID
	public long i;
	// リーグID
	public int li;
	// カードID
	public int ci;
	// トータル得点
	public int ts;
	// 最高勝ち点
	public int mpp;
	// トータル勝ち点
	public long tpp;
	/// <summary>
	/// The log id is long, so it can go beyond int range.
	/// </summary>
	public long Id {
		set { this.i = value; }
		get { return this.i; }
	}
	public int LeagueId {
		set { this.li = value; }
		get { return this.li; }
	}
	public int CardId {
		set { this.ci = value; }
		get { return this.ci; }
	}
	public int TotalScore {
		set { this.ts = value; }
		get { return this.ts; }
	}
	public int MaxPlayPoint {
		set { this.mpp = value; }
		get { return this.mpp; }
	}
	/// <summary>
	/// TotalPlayPoint is long while MaxPlayPoint is int, so a running total can pass int.MaxValue
	/// (2,147,483,647) while a single best stays within int range.
	/// </summary>
	public long TotalPlayPoint {
		set { this.tpp = value; }
		get { return this.tpp; }
	}
}
	}
}
