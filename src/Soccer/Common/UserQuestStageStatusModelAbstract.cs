/*
 * Holds a user's quest position and flags: status, year type, and the world, area, stage and event
 * ids. It also covers the selected event present, deck number, a players string, and
 * cleared/complete flags for stage, area and world. All of these sit in a serializable Param under
 * result. The record has no id field, and UserId comes first. GetColumnNameConverterDictionary
 * maps the 15 camelCase columns onto the short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserQuestStageStatusModelAbstract : BaseModel
	{
		public Param result;

		protected UserQuestStageStatusModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int s;
			public int Status { set { s = value; } get { return s; } }
			public int yt;
			public int YearType { set { yt = value; } get { return yt; } }
			public int qwi;
			public int QuestWorldId { set { qwi = value; } get { return qwi; } }
			public int qai;
			public int QuestAreaId { set { qai = value; } get { return qai; } }
			public int qsi;
			public int QuestStageId { set { qsi = value; } get { return qsi; } }
			public int qei;
			public int QuestEventId { set { qei = value; } get { return qei; } }
			public int sepi;
			public int SelectedEventPresentId { set { sepi = value; } get { return sepi; } }
			public int dn;
			public int DeckNo { set { dn = value; } get { return dn; } }
			/// <summary>
			/// Players is a single string, and nothing in this class parses its contents.
			/// </summary>
			public string p;
			public string Players { set { p = value; } get { return p; } }
			/// <summary>
			/// AreaCleared takes ac and WorldCleared takes wc, so AreaComplete and WorldComplete
			/// use ac0 and wc1. The suffixes differ (0 and 1) even though each resolves a single
			/// clash.
			/// </summary>
			public int ac;
			public int AreaCleared { set { ac = value; } get { return ac; } }
			public int wc;
			public int WorldCleared { set { wc = value; } get { return wc; } }
			public int sc;
			public int StageComplete { set { sc = value; } get { return sc; } }
			public int ac0;
			public int AreaComplete { set { ac0 = value; } get { return ac0; } }
			public int wc1;
			public int WorldComplete { set { wc1 = value; } get { return wc1; } }
		}

		/// <summary>
		/// Returns a fresh dictionary each call. "areaComplete" maps to "ac0" and "worldComplete"
		/// to "wc1", which keeps them apart from "areaCleared" and "worldCleared".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("userId", "ui");
			dic.Add("status", "s");
			dic.Add("yearType", "yt");
			dic.Add("questWorldId", "qwi");
			dic.Add("questAreaId", "qai");
			dic.Add("questStageId", "qsi");
			dic.Add("questEventId", "qei");
			dic.Add("selectedEventPresentId", "sepi");
			dic.Add("deckNo", "dn");
			dic.Add("players", "p");
			dic.Add("areaCleared", "ac");
			dic.Add("worldCleared", "wc");
			dic.Add("stageComplete", "sc");
			dic.Add("areaComplete", "ac0");
			dic.Add("worldComplete", "wc1");
			return dic;
		}
	}
}
