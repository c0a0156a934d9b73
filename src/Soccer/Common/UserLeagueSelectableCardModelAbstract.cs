/*
 * Holds a card reward choice for a user in a league as a serializable Param: point and ranking
 * reward ids, the selectable cards as one string, and the chosen card id with its time. A map
 * pairs each long column name with its short field name, and the properties are bare
 * pass-throughs.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeagueSelectableCardModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserLeagueSelectableCardModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("leagueId","li");
			// This key starts with a capital L, unlike every other key in the map; string keys
			// compare case-sensitively by default, so it matches only LeaguePointRewardId spelled
			// exactly so. It maps to llpri.
			dict.Add("LeaguePointRewardId","llpri");
			dict.Add("leagueRankingRewardId","lrri");
			dict.Add("selectableCardRewards","scr");
			dict.Add("selectedCardId","sci");
			dict.Add("selectedAt","sa");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ID
			///</summary>
			public int i;   // Id
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			///リーグID
			///</summary>
			public int li;   // LeagueId
			///<summary>
			/// リーグポイント報酬ID
			///</summary>
			public int llpri;   // LeaguePointRewardId
			///<summary>
			/// リーグランキング報酬ID
			///</summary>
			public int lrri;   // LeagueRankingRewardId
			///<summary>
			/// 選択可能なカード
			///</summary>
			public string scr;   // SelectableCardRewards
			///<summary>
			/// 選択したカードID
			///</summary>
			public int sci;   // SelectedCardId
			///<summary>
			/// カードを受け取った日
			///</summary>
			public long sa;   // SelectedAt
			
			public int Id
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

			public int LeaguePointRewardId
			{
				get
				{
				    return this.llpri;
				}
				set
				{
				    this.llpri = value;
				}
			}

			public int LeagueRankingRewardId
			{
				get
				{
				    return this.lrri;
				}
				set
				{
				    this.lrri = value;
				}
			}

			/// <summary>
			/// SelectableCardRewards is one string, null until set; nothing here splits it or
			/// checks it against SelectedCardId.
			/// </summary>
			public string SelectableCardRewards
			{
				get
				{
				    return this.scr;
				}
				set
				{
				    this.scr = value;
				}
			}

			public int SelectedCardId
			{
				get
				{
				    return this.sci;
				}
				set
				{
				    this.sci = value;
				}
			}

			/// <summary>
			/// SelectedAt is a long; the setter does not require SelectedCardId to be set.
			/// </summary>
			public long SelectedAt
			{
				get
				{
				    return this.sa;
				}
				set
				{
				    this.sa = value;
				}
			}
		}
	}
}
