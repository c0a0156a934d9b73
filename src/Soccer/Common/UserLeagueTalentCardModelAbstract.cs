/*
 * Holds one user's record for a single card, with an id, user id, card id, total score and play
 * points. It sits in a serializable Param under result, and GetColumnNameConverterDictionary maps
 * the camelCase column names onto Param's short fields.
 */
using Soccer.Common;
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public abstract class UserLeagueTalentCardModelAbstract : BaseModel
	{
		public Param result;

		protected UserLeagueTalentCardModelAbstract() : base()
		{
		}

		[Serializable]
		public class Param : BaseParam
		{
			public long i;
			public long Id { set { i = value; } get { return i; } }
			public int ui;
			public int UserId { set { ui = value; } get { return ui; } }
			public int ci;
			public int CardId { set { ci = value; } get { return ci; } }
			public int ts;
			public int TotalScore { set { ts = value; } get { return ts; } }
			public int mpp;
			public int MaxPlayPoint { set { mpp = value; } get { return mpp; } }
			/// <summary>
			/// TotalPlayPoint is a long while MaxPlayPoint is an int, so the running total has a
			/// wider range than the single maximum.
			/// </summary>
			public long tpp;
			public long TotalPlayPoint { set { tpp = value; } get { return tpp; } }
		}

		/// <summary>
		/// Returns a fresh dictionary each call; for example "totalPlayPoint" maps to "tpp".
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", "i");
			dic.Add("userId", "ui");
			dic.Add("cardId", "ci");
			dic.Add("totalScore", "ts");
			dic.Add("maxPlayPoint", "mpp");
			dic.Add("totalPlayPoint", "tpp");
			return dic;
		}
	}
}
