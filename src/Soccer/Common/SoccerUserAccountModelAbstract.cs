/*
 * Describes one user account row: a user id, a password string, a guest int and a secret question
 * type and answer. These are kept in short serializable fields behind pass-through properties, and
 * the column table maps each lowercase-initial property name to its field.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class SoccerUserAccountModelAbstract : BaseModel
	{
		[System.Serializable]
		public class Param : BaseParam
		{
			public int ui;							// ユーザid
			/// <summary>
			/// Password and SecretQuestionAnswer store strings exactly as set, and the properties
			/// do no conversion.
			/// </summary>
			public string p;						// パスワード(仮:0)
			public int gi;							// ゲストログインフラグ
			public int sqt;							// 秘密の質問
			public string sqa;						// 秘密の質問の回答
			

			public int UserId
			{
				get { return this.ui; }
				set { this.ui = value; }
			}
			
			public string Password
			{
				get { return this.p; }
				set { this.p = value; }
			}
			
			/// <summary>
			/// GuestId reads gi, which is an int.
			/// </summary>
			public int GuestId
			{
				get { return this.gi; }
				set { this.gi = value; }
			}
			
			public int SecretQuestionType
			{
				get { return this.sqt; }
				set { this.sqt = value; }
			}
			
			public string SecretQuestionAnswer
			{
				get { return this.sqa; }
				set { this.sqa = value; }
			}
			
		}
		

		//---------< フィールド >---------
		public Param result;
		

		//---------< コンストラクタ >---------
		protected SoccerUserAccountModelAbstract()
		{
		}

		/// <summary>
		/// Five keys are added, for example guestId to gi and secretQuestionAnswer to sqa.
		/// </summary>
		public override System.Collections.Generic.Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			var dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("userId", "ui");
			dictionary.Add("password", "p");
			dictionary.Add("guestId", "gi");
			dictionary.Add("secretQuestionType", "sqt");
			dictionary.Add("secretQuestionAnswer", "sqa");
			return dictionary;
		}
	}
}
