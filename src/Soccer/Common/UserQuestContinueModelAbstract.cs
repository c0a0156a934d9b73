/*
 * Records a count tied to one user and quest stage, along with a status and an end time, in a
 * serializable Param under result. GetColumnNameConverterDictionary maps the six camelCase column
 * names onto the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestContinueModelAbstract : BaseModel
	{
		public Param result;

		protected UserQuestContinueModelAbstract() : base()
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
			public int c;
			public int Count { set { c = value; } get { return c; } }
			public int s;
			public int Status { set { s = value; } get { return s; } }
			/// <summary>
			/// Here ea is EndAt; each Param defines its own names, so the present model uses ea for
			/// ExpireAt.
			/// </summary>
			public long ea;
			public long EndAt { set { ea = value; } get { return ea; } }
		}

		/// <summary>
		/// Returns a new dictionary each call; for example "endAt" maps to "ea".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("questStageId", "qsi");
			dic.Add("count", "c");
			dic.Add("status", "s");
			dic.Add("endAt", "ea");
			return dic;
		}
	}
}
