/*
 * Carries the main user record: id, names, money, spirit, exp, level and level group, deck, appeal
 * trophy and comment, home and team ids, town fields, stadium building id, status flags and login
 * counters and timestamps. It is held in a serializable Param exposed through result. Every
 * property reads and writes one short public field, and GetColumnNameConverterDictionary gives the
 * camelCase column name for each of the 24 fields. The class is abstract with a protected
 * constructor, so only derived models are created.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserModelAbstract : BaseModel
	{
		/// <summary>
		/// The constructor leaves this unassigned, so it is null until filled.
		/// </summary>
		public Param result;

		protected UserModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public int i;
			public int Id { set { i = value; } get { return i; } }
			public string n;
			public string Name { set { n = value; } get { return n; } }
			public string un;
			public string UserName { set { un = value; } get { return un; } }
			public int m;
			public int Money { set { m = value; } get { return m; } }
			/// <summary>
			/// s belongs to Spirit, so Status and Searched below use s0 and s1 and no two fields
			/// share a name.
			/// </summary>
			public int s;
			public int Spirit { set { s = value; } get { return s; } }
			public int e;
			public int Exp { set { e = value; } get { return e; } }
			public int l;
			public int Level { set { l = value; } get { return l; } }
			public int lg;
			public int LevelGroup { set { lg = value; } get { return lg; } }
			public int dn;
			public int DeckNo { set { dn = value; } get { return dn; } }
			public int stv;
			public int StatusTotalValue { set { stv = value; } get { return stv; } }
			public int ati;
			public int AppealTrophyId { set { ati = value; } get { return ati; } }
			public string ac;
			public string AppealComment { set { ac = value; } get { return ac; } }
			public int hi;
			public int HomeId { set { hi = value; } get { return hi; } }
			public int ti;
			public int TeamId { set { ti = value; } get { return ti; } }
			public int cn;
			public int CarpenterNum { set { cn = value; } get { return cn; } }
			public int tms;
			public int TownMissionStatus { set { tms = value; } get { return tms; } }
			public int telr;
			public int TownEmotionLeagueRank { set { telr = value; } get { return telr; } }
			/// <summary>
			/// UserStadiumBuildingId, LoginCountAt and LoginAt are long, while the other numeric
			/// fields are int.
			/// </summary>
			public long usbi;
			public long UserStadiumBuildingId { set { usbi = value; } get { return usbi; } }
			public int s0;
			public int Status { set { s0 = value; } get { return s0; } }
			public int s1;
			public int Searched { set { s1 = value; } get { return s1; } }
			public int fmf;
			public int FollowerMaxFlag { set { fmf = value; } get { return fmf; } }
			public int lc;
			public int LoginCount { set { lc = value; } get { return lc; } }
			public long lca;
			public long LoginCountAt { set { lca = value; } get { return lca; } }
			public long la;
			public long LoginAt { set { la = value; } get { return la; } }
		}

		/// <summary>
		/// Returns a new dictionary with all 24 columns on each call. "status" maps to "s0" and
		/// "searched" to "s1", not to "s", which "spirit" already uses. Add throws if a column key
		/// is entered twice.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("name", "n");
			dic.Add("userName", "un");
			dic.Add("money", "m");
			dic.Add("spirit", "s");
			dic.Add("exp", "e");
			dic.Add("level", "l");
			dic.Add("levelGroup", "lg");
			dic.Add("deckNo", "dn");
			dic.Add("statusTotalValue", "stv");
			dic.Add("appealTrophyId", "ati");
			dic.Add("appealComment", "ac");
			dic.Add("homeId", "hi");
			dic.Add("teamId", "ti");
			dic.Add("carpenterNum", "cn");
			dic.Add("townMissionStatus", "tms");
			dic.Add("townEmotionLeagueRank", "telr");
			dic.Add("userStadiumBuildingId", "usbi");
			dic.Add("status", "s0");
			dic.Add("searched", "s1");
			dic.Add("followerMaxFlag", "fmf");
			dic.Add("loginCount", "lc");
			dic.Add("loginCountAt", "lca");
			dic.Add("loginAt", "la");
			return dic;
		}
	}
}
