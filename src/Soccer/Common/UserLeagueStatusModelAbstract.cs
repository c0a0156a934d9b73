/*
 * Holds a user's league match state as a serializable Param: a status code, a home or away flag,
 * the opponent's user id, the chosen deck number, a players string and the two sides' status
 * totals. A map pairs each long column name with its short field name, and properties pass values
 * straight through.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeagueStatusModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserLeagueStatusModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("userId","ui");
			dict.Add("status","s");
			dict.Add("isAway","ia");
			dict.Add("targetUserId","tui");
			dict.Add("deckNo","dn");
			dict.Add("players","p");
			dict.Add("ownStatusTotal","ost");
			dict.Add("targetStatusTotal","tst");
			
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
			/// ユーザステータス　１：通常　９：リーグマッチング中
			///</summary>
			public int s;   // Status
			///<summary>
			/// アウェイフラグ　１：アウェイ　０：ホーム
			///</summary>
			public int ia;   // IsAway
			///<summary>
			/// 対戦しようとしているユーザID
			///</summary>
			public int tui;   // TargetUserId
			///<summary>
			/// ユーザデッキNo
			///</summary>
			public int dn;   // DeckNo
			///<summary>
			/// JSON
			///</summary>
			public string p;   // Players
			///<summary>
			/// ステータス計
			///</summary>
			public int ost;   // OwnStatusTotal
			///<summary>
			/// ステータス計
			///</summary>
			public int tst;   // TargetStatusTotal
			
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
			/// Status is a plain int; the setter accepts values beyond the codes listed on the
			/// field.
			/// </summary>
			public int Status
			{
				get
				{
				    return this.s;
				}
				set
				{
				    this.s = value;
				}
			}

			/// <summary>
			/// IsAway is an int despite the Is prefix, so any integer is stored.
			/// </summary>
			public int IsAway
			{
				get
				{
				    return this.ia;
				}
				set
				{
				    this.ia = value;
				}
			}

			public int TargetUserId
			{
				get
				{
				    return this.tui;
				}
				set
				{
				    this.tui = value;
				}
			}

			public int DeckNo
			{
				get
				{
				    return this.dn;
				}
				set
				{
				    this.dn = value;
				}
			}

			/// <summary>
			/// Players is a string and null until set; nothing here parses or validates its
			/// contents.
			/// </summary>
			public string Players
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

			public int OwnStatusTotal
			{
				get
				{
				    return this.ost;
				}
				set
				{
				    this.ost = value;
				}
			}

			/// <summary>
			/// OwnStatusTotal and TargetStatusTotal are separate ints; the setters do not relate
			/// them to TargetUserId or Players.
			/// </summary>
			public int TargetStatusTotal
			{
				get
				{
				    return this.tst;
				}
				set
				{
				    this.tst = value;
				}
			}
		}
	}
}
