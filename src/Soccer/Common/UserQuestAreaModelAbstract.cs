/*
 * Tracks a user's progress in one quest area: status, completed and total stage counts, and the
 * clear time. These are stored in a serializable Param under result, and
 * GetColumnNameConverterDictionary maps the seven camelCase column names to the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestAreaModelAbstract : BaseModel
	{
		public Param result;

		protected UserQuestAreaModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int qai;
			public int QuestAreaId { set { qai = value; } get { return qai; } }
			public int s;
			public int Status { set { s = value; } get { return s; } }
			/// <summary>
			/// StageCmpCount and StageCount are separate ints, and nothing here keeps the first at
			/// or below the second.
			/// </summary>
			public int scc;
			public int StageCmpCount { set { scc = value; } get { return scc; } }
			public int sc;
			public int StageCount { set { sc = value; } get { return sc; } }
			public long ca;
			public long ClearedAt { set { ca = value; } get { return ca; } }
		}

		/// <summary>
		/// Returns a fresh dictionary each call; for example "stageCmpCount" maps to "scc".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("questAreaId", "qai");
			dic.Add("status", "s");
			dic.Add("stageCmpCount", "scc");
			dic.Add("stageCount", "sc");
			dic.Add("clearedAt", "ca");
			return dic;
		}
	}
}
