/*
 * Records, per user, a league daily mission cleared in a given league, group and day, as a
 * serializable Param with a long id and int fields, plus a map from the long column names to those
 * field names. Properties pass values straight through, so the map and the field names must be
 * changed together.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeagueDailyMissionModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserLeagueDailyMissionModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			// A new dictionary is made on each call; the clearedLeagueDailyMissionId column maps
			// to cldmi, taken from the initials of its words.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("leagueId","li");
			dict.Add("groupId","gi");
			dict.Add("day","d");
			dict.Add("clearedLeagueDailyMissionId","cldmi");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ID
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
			/// リーググループID
			///</summary>
			public int gi;   // GroupId
			///<summary>
			/// 日目
			///</summary>
			public int d;   // Day
			///<summary>
			///リーグデイリーミッションID
			///</summary>
			public int cldmi;   // ClearedLeagueDailyMissionId
			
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

			public int GroupId
			{
				get
				{
				    return this.gi;
				}
				set
				{
				    this.gi = value;
				}
			}

			/// <summary>
			/// Day is a plain int; nothing here limits its range or fixes its starting value.
			/// </summary>
			public int Day
			{
				get
				{
				    return this.d;
				}
				set
				{
				    this.d = value;
				}
			}

			public int ClearedLeagueDailyMissionId
			{
				get
				{
				    return this.cldmi;
				}
				set
				{
				    this.cldmi = value;
				}
			}
		}
	}
}
