/*
 * Describes a user's email row: an int user id and an email string behind pass-through properties.
 * The column table maps userId to ui and email to e.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SoccerUserAccountAddressModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			/// <summary>
			/// This row has no i field, unlike the other tables shown, so userId is its first
			/// column.
			/// </summary>
			public int ui;							// ユーザID
			public string e;						// メールアドレス
			

			public int UserId
			{
				get { return this.ui; }
				set { this.ui = value; }
			}
			
			public string Email
			{
				get { return this.e; }
				set { this.e = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SoccerUserAccountAddressModelAbstract()
		{
		}

		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("userId", "ui");
			dictionary.Add("email", "e");
			return dictionary;
		}
	}
}
