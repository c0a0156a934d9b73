/*
 * Keeps one user's league record as a serializable Param: rank, points, ranking positions, status
 * total, match tallies, goal totals, retirements and an accepted flag with its time. A map pairs
 * each long column name with its short field name, one entry per field. The properties are plain
 * pass-throughs, so tallies such as wins, draws and losses are stored as given, and nothing here
 * checks that they add up to the play count.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeagueLogModelAbstract : BaseModel 
	{
		/// <summary>
		/// result is null until assigned; no member of this class sets it.
		/// </summary>
		public Param result;
		
		protected UserLeagueLogModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			// One entry per Param field, twenty-one in all; Add throws on a repeated key, so each
			// column name appears once.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("leagueId","li");
			dict.Add("leagueRank","lr");
			dict.Add("point","p");
			dict.Add("ranking","r");
			dict.Add("maxScoreRanking","msr");
			dict.Add("statusTotalValue","stv");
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
			// accepted maps to a and acceptedAt to aa; the single letter a is free here because no
			// other column in this model starts with a.
			dict.Add("accepted","a");
			dict.Add("acceptedAt","aa");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			///ユーザリーグ履歴ID
			///</summary>
			public long i;   // Id
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// リーグID
			///</summary>
			public int li;   // LeagueId
			///<summary>
			/// リーグランク
			///</summary>
			public int lr;   // LeagueRank
			///<summary>
			/// 獲得ポイント
			///</summary>
			public int p;   // Point
			///<summary>
			/// 順位
			///</summary>
			public int r;   // Ranking
			///<summary>
			/// 最高得点（順位
			///</summary>
			public int msr;   // MaxScoreRanking
			///<summary>
			/// 最終ステータス合計値
			///</summary>
			public int stv;   // StatusTotalValue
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
			/// 応戦
			///</summary>
			public int a;   // Accepted
			///<summary>
			/// 応戦日
			///</summary>
			public long aa;   // AcceptedAt
			
			/// <summary>
			/// Id is a long, unlike UserId and LeagueId, which are int.
			/// </summary>
			public long Id
			{
				get
				{
				    return this.i;
				}
				set
				{
				    this.i = value;
				}
			}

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

			public int LeagueId
			{
				get
				{
				    return this.li;
				}
				set
				{
				    this.li = value;
				}
			}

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

			/// <summary>
			/// Ranking and MaxScoreRanking are separate fields; setting one does not update the
			/// other.
			/// </summary>
			public int Ranking
			{
				get
				{
				    return this.r;
				}
				set
				{
				    this.r = value;
				}
			}

			public int MaxScoreRanking
			{
				get
				{
				    return this.msr;
				}
				set
				{
				    this.msr = value;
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
			/// PlayCount, WinCount, DrawCount and LoseCount are independent fields; e.g. 10 plays
			/// with 6 wins, 2 draws and 1 loss is accepted even though the parts sum to 9.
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

			/// <summary>
			/// KeepCleanCount and WinKeepCleanCount are separate counters; nothing here keeps the
			/// win-only count at or below the total.
			/// </summary>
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

			/// <summary>
			/// GoalPoints and WinGoalPoints are likewise separate; the setters do not relate them.
			/// </summary>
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

			/// <summary>
			/// MaxScore is an int with no check against GoalPoints.
			/// </summary>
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
			/// Accepted is an int, not a bool, so values other than 0 and 1 are stored as given.
			/// </summary>
			public int Accepted
			{
				get
				{
				    return this.a;
				}
				set
				{
				    this.a = value;
				}
			}

			/// <summary>
			/// AcceptedAt is a long; the setter does not require Accepted to be set first, or at
			/// all.
			/// </summary>
			public long AcceptedAt
			{
				get
				{
				    return this.aa;
				}
				set
				{
				    this.aa = value;
				}
			}
		}
	}
}
