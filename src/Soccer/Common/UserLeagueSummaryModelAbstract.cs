/*
 * Describes one user's league summary record: the best league rank and rankings, plus lifetime
 * play, win, draw, lose, keep-clean, goal, max-score and retire tallies. It is held in a
 * serializable Param exposed through result. Each Param property reads and writes one short public
 * field, and the GetColumnNameConverterDictionary override maps every camelCase column name to
 * that field. The class is abstract with a protected constructor, so only subclasses are created.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserLeagueSummaryModelAbstract : BaseModel
	{
		/// <summary>
		/// The constructor does not assign this, so it stays null until a subclass or caller fills
		/// it.
		/// </summary>
		public Param result;

		protected UserLeagueSummaryModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public string ac;
			public string AppealComment { set { ac = value; } get { return ac; } }
			public int mlr;
			public int MaxLeagueRank { set { mlr = value; } get { return mlr; } }
			public int mr;
			public int MaxRanking { set { mr = value; } get { return mr; } }
			public int msr;
			public int MaxScoreRanking { set { msr = value; } get { return msr; } }
			public int tpc;
			public int TotalPlayCount { set { tpc = value; } get { return tpc; } }
			public int twc;
			public int TotalWinCount { set { twc = value; } get { return twc; } }
			public int tdc;
			public int TotalDrawCount { set { tdc = value; } get { return tdc; } }
			public int tlc;
			public int TotalLoseCount { set { tlc = value; } get { return tlc; } }
			public int tkcc;
			public int TotalKeepCleanCount { set { tkcc = value; } get { return tkcc; } }
			public int twkcc;
			public int TotalWinKeepCleanCount { set { twkcc = value; } get { return twkcc; } }
			public int tgp;
			public int TotalGoalPoints { set { tgp = value; } get { return tgp; } }
			public int twgp;
			public int TotalWinGoalPoints { set { twgp = value; } get { return twgp; } }
			public int tms;
			public int TotalMaxScore { set { tms = value; } get { return tms; } }
			public int trc;
			public int TotalRetireCount { set { trc = value; } get { return trc; } }
		}

		/// <summary>
		/// Builds a new dictionary on every call. Keys are the property names with a lower-case
		/// first letter, and values are the backing field names; for example "maxLeagueRank" maps
		/// to "mlr". Dictionary.Add throws on a repeated key, so each column can appear only once.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("userId", "ui");
			dic.Add("appealComment", "ac");
			dic.Add("maxLeagueRank", "mlr");
			dic.Add("maxRanking", "mr");
			dic.Add("maxScoreRanking", "msr");
			dic.Add("totalPlayCount", "tpc");
			dic.Add("totalWinCount", "twc");
			dic.Add("totalDrawCount", "tdc");
			dic.Add("totalLoseCount", "tlc");
			dic.Add("totalKeepCleanCount", "tkcc");
			dic.Add("totalWinKeepCleanCount", "twkcc");
			dic.Add("totalGoalPoints", "tgp");
			dic.Add("totalWinGoalPoints", "twgp");
			dic.Add("totalMaxScore", "tms");
			dic.Add("totalRetireCount", "trc");
			return dic;
		}
	}
}
