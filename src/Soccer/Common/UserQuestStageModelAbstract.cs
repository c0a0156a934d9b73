/*
 * Accumulates a user's statistics for one quest stage. These cover play and clear counts, match
 * win, draw and lose counts, training success and fail counts, goal and keep-clean tallies, and
 * summed money, spirit and exp. They also include three sub-mission clear counts, the retire
 * count, the best score, counts per grade, an event present id and the clear time. All of it lives
 * in a serializable Param exposed through result, and GetColumnNameConverterDictionary maps the 29
 * camelCase column names onto the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestStageModelAbstract : BaseModel
	{
		/// <summary>
		/// The constructor does not set this, so it is null until assigned.
		/// </summary>
		public Param result;

		protected UserQuestStageModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int qsi;
			public int QuestStageId { set { qsi = value; } get { return qsi; } }
			public int pc;
			public int PlayCount { set { pc = value; } get { return pc; } }
			public int cc;
			public int ClearedCount { set { cc = value; } get { return cc; } }
			public int mwc;
			public int MatchWinCount { set { mwc = value; } get { return mwc; } }
			public int mdc;
			public int MatchDrawCount { set { mdc = value; } get { return mdc; } }
			public int mlc;
			public int MatchLoseCount { set { mlc = value; } get { return mlc; } }
			public int tsc;
			public int TrainingSuccessCount { set { tsc = value; } get { return tsc; } }
			public int tfc;
			public int TrainingFailCount { set { tfc = value; } get { return tfc; } }
			public int mgp;
			public int MatchGoalPoints { set { mgp = value; } get { return mgp; } }
			public int mwgp;
			public int MatchWinGoalPoints { set { mwgp = value; } get { return mwgp; } }
			public int mkcc;
			public int MatchKeepCleanCount { set { mkcc = value; } get { return mkcc; } }
			public int mwkcc;
			public int MatchWinKeepCleanCount { set { mwkcc = value; } get { return mwkcc; } }
			/// <summary>
			/// TotalMoney, TotalSpirit and TotalExp are long while the per-match counters are int,
			/// which gives the summed amounts a wider range.
			/// </summary>
			public long tm;
			public long TotalMoney { set { tm = value; } get { return tm; } }
			public long ts;
			public long TotalSpirit { set { ts = value; } get { return ts; } }
			public long te;
			public long TotalExp { set { te = value; } get { return te; } }
			/// <summary>
			/// The three sub-mission counts all shorten to csmc, so the later two take suffixes
			/// that do not match the mission number: mission 2 is csmc0 and mission 3 is csmc1.
			/// </summary>
			public int csmc;
			public int ClearSubMission1Count { set { csmc = value; } get { return csmc; } }
			public int csmc0;
			public int ClearSubMission2Count { set { csmc0 = value; } get { return csmc0; } }
			public int csmc1;
			public int ClearSubMission3Count { set { csmc1 = value; } get { return csmc1; } }
			public int rc;
			public int RetireCount { set { rc = value; } get { return rc; } }
			public int ms;
			public int MaxScore { set { ms = value; } get { return ms; } }
			/// <summary>
			/// The five grade counters, SS through C, are separate ints, and nothing here ties
			/// their sum to ClearedCount or PlayCount.
			/// </summary>
			public int gssc;
			public int GradeSSCount { set { gssc = value; } get { return gssc; } }
			public int gsc;
			public int GradeSCount { set { gsc = value; } get { return gsc; } }
			public int gac;
			public int GradeACount { set { gac = value; } get { return gac; } }
			public int gbc;
			public int GradeBCount { set { gbc = value; } get { return gbc; } }
			public int gcc;
			public int GradeCCount { set { gcc = value; } get { return gcc; } }
			public int epi;
			public int EventPresentId { set { epi = value; } get { return epi; } }
			public long ca;
			public long ClearedAt { set { ca = value; } get { return ca; } }
		}

		/// <summary>
		/// Returns a new dictionary of all 29 columns on each call; for example
		/// "clearSubMission2Count" maps to "csmc0". Add throws if a key is repeated.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("questStageId", "qsi");
			dic.Add("playCount", "pc");
			dic.Add("clearedCount", "cc");
			dic.Add("matchWinCount", "mwc");
			dic.Add("matchDrawCount", "mdc");
			dic.Add("matchLoseCount", "mlc");
			dic.Add("trainingSuccessCount", "tsc");
			dic.Add("trainingFailCount", "tfc");
			dic.Add("matchGoalPoints", "mgp");
			dic.Add("matchWinGoalPoints", "mwgp");
			dic.Add("matchKeepCleanCount", "mkcc");
			dic.Add("matchWinKeepCleanCount", "mwkcc");
			dic.Add("totalMoney", "tm");
			dic.Add("totalSpirit", "ts");
			dic.Add("totalExp", "te");
			dic.Add("clearSubMission1Count", "csmc");
			dic.Add("clearSubMission2Count", "csmc0");
			dic.Add("clearSubMission3Count", "csmc1");
			dic.Add("retireCount", "rc");
			dic.Add("maxScore", "ms");
			dic.Add("gradeSSCount", "gssc");
			dic.Add("gradeSCount", "gsc");
			dic.Add("gradeACount", "gac");
			dic.Add("gradeBCount", "gbc");
			dic.Add("gradeCCount", "gcc");
			dic.Add("eventPresentId", "epi");
			dic.Add("clearedAt", "ca");
			return dic;
		}
	}
}
