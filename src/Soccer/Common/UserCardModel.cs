/*
 * Adds a card extension record and a derived Level, which is the six skill-up counts summed plus
 * 1. For example, counts of 2, 0, 1, 0, 0 and 3 give level 7.
 */
using System;

namespace Soccer.Common
{
	public class UserCardModel : UserCardModelAbstract
	{
		public Param result;

		[Serializable]
		public new class Param : UserCardModelAbstract.Param
		{
			public UserCardExtModel.Param ext;	// カードの拡張パラメータ

			/// <summary>
			/// レベル
			/// </summary>
			public int Level{ get{ return this.SkillUpCountOffense + this.SkillUpCountDefense + this.SkillUpCountTechnique + this.SkillUpCountPower + this.SkillUpCountSpeed + this.SkillUpCountStamina + 1; } }
		}
	}
}
