/*
 * Tracks a user's progress in one quest world: status, clear time, completed and total stage
 * counts, an accepted flag and the accept time. These are held in a serializable Param under
 * result, and GetColumnNameConverterDictionary maps the nine camelCase column names to the short
 * fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestWorldModelAbstract : BaseModel
	{
		public Param result;

		protected UserQuestWorldModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int qwi;
			public int QuestWorldId { set { qwi = value; } get { return qwi; } }
			public int s;
			public int Status { set { s = value; } get { return s; } }
			public long ca;
			public long ClearedAt { set { ca = value; } get { return ca; } }
			/// <summary>
			/// This property is named StageCompCount, with column "stageCompCount", while the area
			/// and event models spell it StageCmpCount. All three store it in a field named scc.
			/// </summary>
			public int scc;
			public int StageCompCount { set { scc = value; } get { return scc; } }
			public int sc;
			public int StageCount { set { sc = value; } get { return sc; } }
			public int a;
			public int Accepted { set { a = value; } get { return a; } }
			public long aa;
			public long AcceptedAt { set { aa = value; } get { return aa; } }
		}

		/// <summary>
		/// Returns a new dictionary each call; for example "clearedAt" maps to "ca".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("questWorldId", "qwi");
			dic.Add("status", "s");
			dic.Add("clearedAt", "ca");
			dic.Add("stageCompCount", "scc");
			dic.Add("stageCount", "sc");
			dic.Add("accepted", "a");
			dic.Add("acceptedAt", "aa");
			return dic;
		}
	}
}
