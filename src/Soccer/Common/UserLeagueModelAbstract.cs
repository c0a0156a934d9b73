/*
 * Holds a user's current league standing as a serializable Param: rank and points, sub-mission
 * flags, win streaks, tallies kept three ways (at the current rank, for today and in total), goal
 * totals, inverse point and score values, and timestamps for matching, points and boost expiry. A
 * map pairs each of the thirty-five long column names with its short field name. Properties pass
 * values straight through, so each tally set is stored on its own and nothing here keeps the sets
 * consistent.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeagueModelAbstract : BaseModel 
	{
		/// <summary>
		/// result starts as null; no member of this class assigns it.
		/// </summary>
		public Param result;
		
		protected UserLeagueModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			// A new dictionary is built on each call; Add throws on a repeated key, and each value
			// is the name of the Param field for that column.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("userId","ui");
			dict.Add("leagueRank","lr");
			dict.Add("point","p");
			dict.Add("statusTotalValue","stv");
			// The three sub-mission columns map to smc, smc0 and smc1: the first has no suffix and
			// the next two count from 0, so subMissionClear3 maps to smc1.
			dict.Add("subMissionClear1","smc");
			dict.Add("subMissionClear2","smc0");
			dict.Add("subMissionClear3","smc1");
			dict.Add("keepWinning","kw");
			// The nowRank columns take an nr prefix, keeping them apart from the plain totals pc,
			// wc, dc and lc below.
			dict.Add("nowRankPoint","nrp");
			dict.Add("nowRankKeepWinning","nrkw");
			dict.Add("nowRankPlayCount","nrpc");
			dict.Add("nowRankWinCount","nrwc");
			dict.Add("nowRankDrawCount","nrdc");
			dict.Add("nowRankLoseCount","nrlc");
			dict.Add("matchAt","ma");
			dict.Add("appealComment","ac");
			// The today columns take a t prefix: todayPlayCount becomes tpc, not pc, which the
			// all-time playCount holds.
			dict.Add("todayPlayCount","tpc");
			dict.Add("todayWinCount","twc");
			dict.Add("todayDrawCount","tdc");
			dict.Add("todayLoseCount","tlc");
			dict.Add("playCount","pc");
			dict.Add("winCount","wc");
			dict.Add("drawCount","dc");
			dict.Add("loseCount","lc");
			dict.Add("keepCleanCount","kcc");
			dict.Add("winKeepCleanCount","wkcc");
			dict.Add("goalPoints","gp");
			dict.Add("lossPoints","lp");
			dict.Add("winGoalPoints","wgp");
			dict.Add("maxScore","ms");
			dict.Add("retireCount","rc");
			// inversePoint and inverseMaxScore map to ip and ims, kept as fields of their own
			// rather than computed here from p and ms.
			dict.Add("inversePoint","ip");
			dict.Add("inverseMaxScore","ims");
			dict.Add("pointedAt","pa");
			dict.Add("boostExpiredAt","bea");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// リーグランク
			///</summary>
			public int lr;   // LeagueRank
			///<summary>
			/// 獲得ポイント
			///</summary>
			public int p;   // Point
			///<summary>
			/// 最終ステータス合計値
			///</summary>
			public int stv;   // StatusTotalValue
			///<summary>
			/// サブミッションクリア
			///</summary>
			public int smc;   // SubMissionClear1
			///<summary>
			/// サブミッションクリア
			///</summary>
			public int smc0;   // SubMissionClear2
			///<summary>
			/// サブミッションクリア
			///</summary>
			public int smc1;   // SubMissionClear3
			///<summary>
			/// 連勝数
			///</summary>
			public int kw;   // KeepWinning
			///<summary>
			/// 現在のランクでの獲得ポイント
			///</summary>
			public int nrp;   // NowRankPoint
			///<summary>
			/// 現在のランクでの連勝数
			///</summary>
			public int nrkw;   // NowRankKeepWinning
			///<summary>
			///現在のランクでの試合数
			///</summary>
			public int nrpc;   // NowRankPlayCount
			///<summary>
			/// 現在のランクでの勝利数
			///</summary>
			public int nrwc;   // NowRankWinCount
			///<summary>
			/// 現在のランクでの引き分け数
			///</summary>
			public int nrdc;   // NowRankDrawCount
			///<summary>
			/// 現在のランクでの敗北数
			///</summary>
			public int nrlc;   // NowRankLoseCount
			///<summary>
			/// 試合日時
			///</summary>
			public long ma;   // MatchAt
			///<summary>
			/// 意気込み
			///</summary>
			public string ac;   // AppealComment
			///<summary>
			///本日の試合数
			///</summary>
			public int tpc;   // TodayPlayCount
			///<summary>
			/// 本日の勝利数
			///</summary>
			public int twc;   // TodayWinCount
			///<summary>
			/// 本日の引き分け数
			///</summary>
			public int tdc;   // TodayDrawCount
			///<summary>
			/// 本日の敗北数
			///</summary>
			public int tlc;   // TodayLoseCount
			///<summary>
			/// 試合回数
			///</summary>
			public int pc;   // PlayCount
			///<summary>
			/// 勝利回数
			///</summary>
			public int wc;   // WinCount
			///<summary>
			/// 引き分け回数
			///</summary>
			public int dc;   // DrawCount
			///<summary>
			/// 敗北回数
			///</summary>
			public int lc;   // LoseCount
			///<summary>
			/// 無失点試合回数
			///</summary>
			public int kcc;   // KeepCleanCount
			///<summary>
			/// 無失点試合数（勝利時
			///</summary>
			public int wkcc;   // WinKeepCleanCount
			///<summary>
			/// 総得点数
			///</summary>
			public int gp;   // GoalPoints
			///<summary>
			/// 総失点数
			///</summary>
			public int lp;   // LossPoints
			///<summary>
			/// 総得点数（勝利時
			///</summary>
			public int wgp;   // WinGoalPoints
			///<summary>
			/// 最高得点
			///</summary>
			public int ms;   // MaxScore
			///<summary>
			/// リタイア回数
			///</summary>
			public int rc;   // RetireCount
			///<summary>
			/// 逆算用マイナスポイント
			///</summary>
			public int ip;   // InversePoint
			///<summary>
			/// 逆算用マイナス最高得点
			///</summary>
			public int ims;   // InverseMaxScore
			///<summary>
			/// ポイント獲得日
			///</summary>
			public long pa;   // PointedAt
			///<summary>
			/// ブーストの期限
			///</summary>
			public long bea;   // BoostExpiredAt
			
			public int UserId
			{
				get
				{
				    return this.ui;
				}
				set
				{
				    this.ui = value;
				}
			}

			/// <summary>
			/// LeagueRank is an int with no range check; any value is stored.
			/// </summary>
			public int LeagueRank
			{
				get
				{
				    return this.lr;
				}
				set
				{
				    this.lr = value;
				}
			}

			public int Point
			{
				get
				{
				    return this.p;
				}
				set
				{
				    this.p = value;
				}
			}

			public int StatusTotalValue
			{
				get
				{
				    return this.stv;
				}
				set
				{
				    this.stv = value;
				}
			}

			/// <summary>
			/// SubMissionClear1 to 3 read smc, smc0 and smc1 in that order; the suffix does not
			/// match the mission number.
			/// </summary>
			public int SubMissionClear1
			{
				get
				{
				    return this.smc;
				}
				set
				{
				    this.smc = value;
				}
			}

			/// <summary>
			/// SubMissionClear2 reads smc0, so a change aimed at the second flag has to touch smc0.
			/// </summary>
			public int SubMissionClear2
			{
				get
				{
				    return this.smc0;
				}
				set
				{
				    this.smc0 = value;
				}
			}

			/// <summary>
			/// SubMissionClear3 reads smc1, so smc1 holds the third flag, not the first.
			/// </summary>
			public int SubMissionClear3
			{
				get
				{
				    return this.smc1;
				}
				set
				{
				    this.smc1 = value;
				}
			}

			/// <summary>
			/// KeepWinning and NowRankKeepWinning are separate streak fields; setting one leaves
			/// the other as it was.
			/// </summary>
			public int KeepWinning
			{
				get
				{
				    return this.kw;
				}
				set
				{
				    this.kw = value;
				}
			}

			public int NowRankPoint
			{
				get
				{
				    return this.nrp;
				}
				set
				{
				    this.nrp = value;
				}
			}

			public int NowRankKeepWinning
			{
				get
				{
				    return this.nrkw;
				}
				set
				{
				    this.nrkw = value;
				}
			}

			/// <summary>
			/// The NowRank tallies are independent; e.g. NowRankPlayCount 5 with NowRankWinCount 7
			/// is stored as given.
			/// </summary>
			public int NowRankPlayCount
			{
				get
				{
				    return this.nrpc;
				}
				set
				{
				    this.nrpc = value;
				}
			}

			public int NowRankWinCount
			{
				get
				{
				    return this.nrwc;
				}
				set
				{
				    this.nrwc = value;
				}
			}

			public int NowRankDrawCount
			{
				get
				{
				    return this.nrdc;
				}
				set
				{
				    this.nrdc = value;
				}
			}

			public int NowRankLoseCount
			{
				get
				{
				    return this.nrlc;
				}
				set
				{
				    this.nrlc = value;
				}
			}

			/// <summary>
			/// MatchAt is a long; the code attaches no unit to it.
			/// </summary>
			public long MatchAt
			{
				get
				{
				    return this.ma;
				}
				set
				{
				    this.ma = value;
				}
			}

			/// <summary>
			/// AppealComment is the one string field; it is null until set, and the setter takes
			/// any length.
			/// </summary>
			public string AppealComment
			{
				get
				{
				    return this.ac;
				}
				set
				{
				    this.ac = value;
				}
			}

			/// <summary>
			/// The Today counters are plain ints; nothing here resets them, so any reset rests with
			/// whatever code sets these properties.
			/// </summary>
			public int TodayPlayCount
			{
				get
				{
				    return this.tpc;
				}
				set
				{
				    this.tpc = value;
				}
			}

			public int TodayWinCount
			{
				get
				{
				    return this.twc;
				}
				set
				{
				    this.twc = value;
				}
			}

			public int TodayDrawCount
			{
				get
				{
				    return this.tdc;
				}
				set
				{
				    this.tdc = value;
				}
			}

			public int TodayLoseCount
			{
				get
				{
				    return this.tlc;
				}
				set
				{
				    this.tlc = value;
				}
			}

			/// <summary>
			/// PlayCount, WinCount, DrawCount and LoseCount hold the totals apart from the NowRank
			/// and Today sets; updating one set leaves the other two unchanged.
			/// </summary>
			public int PlayCount
			{
				get
				{
				    return this.pc;
				}
				set
				{
				    this.pc = value;
				}
			}

			public int WinCount
			{
				get
				{
				    return this.wc;
				}
				set
				{
				    this.wc = value;
				}
			}

			public int DrawCount
			{
				get
				{
				    return this.dc;
				}
				set
				{
				    this.dc = value;
				}
			}

			public int LoseCount
			{
				get
				{
				    return this.lc;
				}
				set
				{
				    this.lc = value;
				}
			}

			public int KeepCleanCount
			{
				get
				{
				    return this.kcc;
				}
				set
				{
				    this.kcc = value;
				}
			}

			/// <summary>
			/// WinKeepCleanCount is not tied to KeepCleanCount; the setter accepts a value larger
			/// than the total.
			/// </summary>
			public int WinKeepCleanCount
			{
				get
				{
				    return this.wkcc;
				}
				set
				{
				    this.wkcc = value;
				}
			}

			public int GoalPoints
			{
				get
				{
				    return this.gp;
				}
				set
				{
				    this.gp = value;
				}
			}

			public int LossPoints
			{
				get
				{
				    return this.lp;
				}
				set
				{
				    this.lp = value;
				}
			}

			public int WinGoalPoints
			{
				get
				{
				    return this.wgp;
				}
				set
				{
				    this.wgp = value;
				}
			}

			public int MaxScore
			{
				get
				{
				    return this.ms;
				}
				set
				{
				    this.ms = value;
				}
			}

			public int RetireCount
			{
				get
				{
				    return this.rc;
				}
				set
				{
				    this.rc = value;
				}
			}

			/// <summary>
			/// InversePoint is stored, not derived; setting Point leaves it unchanged.
			/// </summary>
			public int InversePoint
			{
				get
				{
				    return this.ip;
				}
				set
				{
				    this.ip = value;
				}
			}

			/// <summary>
			/// InverseMaxScore is likewise independent of MaxScore; neither setter updates the
			/// other.
			/// </summary>
			public int InverseMaxScore
			{
				get
				{
				    return this.ims;
				}
				set
				{
				    this.ims = value;
				}
			}

			/// <summary>
			/// PointedAt and BoostExpiredAt are longs with no unit fixed by this code; the setters
			/// compare them to nothing.
			/// </summary>
			public long PointedAt
			{
				get
				{
				    return this.pa;
				}
				set
				{
				    this.pa = value;
				}
			}

			/// <summary>
			/// BoostExpiredAt is the last field and map entry; a new column needs a field, a
			/// property and a map entry with a short name not yet used.
			/// </summary>
			public long BoostExpiredAt
			{
				get
				{
				    return this.bea;
				}
				set
				{
				    this.bea = value;
				}
			}
		}
	}
}
