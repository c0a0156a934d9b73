/*
 * Records one in-game result for a user as a serializable Param, with a map from each long column
 * name to its short field name. The properties are bare pass-throughs, so a renamed field needs
 * its map entry changed in step.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserInGameResultModelAbstract : BaseModel 
	{
		public Param result;
		
		protected UserInGameResultModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("id","i");
			dict.Add("userId","ui");
			dict.Add("gameType","gt");
			dict.Add("value","v");
			dict.Add("resultData","rd");
			
			return dict;
		}
		
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// InGameResultID
			///</summary>
			public long i;   // Id
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// ゲーム種別
			///</summary>
			public int gt;   // GameType
			///<summary>
			/// 値
			///</summary>
			public int v;   // Value
			///<summary>
			/// 試合結果
			///</summary>
			public string rd;   // ResultData
			
			/// <summary>
			/// Id is a long here, unlike the int user id, so values above the int range fit without
			/// overflow.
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

			public int GameType
			{
				get
				{
				    return this.gt;
				}
				set
				{
				    this.gt = value;
				}
			}

			public int Value
			{
				get
				{
				    return this.v;
				}
				set
				{
				    this.v = value;
				}
			}

			/// <summary>
			/// ResultData holds the whole result as one string and is null until set; nothing here
			/// parses it.
			/// </summary>
			public string ResultData
			{
				get
				{
				    return this.rd;
				}
				set
				{
				    this.rd = value;
				}
			}
		}
	}
}
