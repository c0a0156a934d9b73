/*
 * Tracks a user's progress in one quest event: status, completed and total stage counts, an
 * accepted flag, and clear and accept timestamps. All of it is held in a serializable Param under
 * result. GetColumnNameConverterDictionary maps the nine camelCase column names to these short
 * fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestEventModelAbstract : BaseModel
	{
		public Param result;

		protected UserQuestEventModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int qei;
			public int QuestEventId { set { qei = value; } get { return qei; } }
			public int s;
			public int Status { set { s = value; } get { return s; } }
			public int scc;
			public int StageCmpCount { set { scc = value; } get { return scc; } }
			public int sc;
			public int StageCount { set { sc = value; } get { return sc; } }
			/// <summary>
			/// Accepted takes a and AcceptedAt takes aa. No other field here uses a, so neither
			/// needs a numeric suffix.
			/// </summary>
			public int a;
			public int Accepted { set { a = value; } get { return a; } }
			public long ca;
			public long ClearedAt { set { ca = value; } get { return ca; } }
			public long aa;
			public long AcceptedAt { set { aa = value; } get { return aa; } }
		}

		/// <summary>
		/// Returns a new dictionary each call; for example "acceptedAt" maps to "aa".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("questEventId", "qei");
			dic.Add("status", "s");
			dic.Add("stageCmpCount", "scc");
			dic.Add("stageCount", "sc");
			dic.Add("accepted", "a");
			dic.Add("clearedAt", "ca");
			dic.Add("acceptedAt", "aa");
			return dic;
		}
	}
}
