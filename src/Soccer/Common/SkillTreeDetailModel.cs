/*
 * After the base Apply runs, Apply parses result's NeedItems string of comma-separated key:value
 * pairs into needItemsMap. result must be set before Apply is called.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
	public class SkillTreeDetailModel : SkillTreeDetailModelAbstract
	{
		public enum ParameterType {
			None = 0,
			Offense = 1,
			/// <summary>
			/// Unnumbered members continue from Offense, so Defense is 2 and ActionSkill is 7.
			/// </summary>
			Defense,
			Technique,
			Power,
			Speed,
			Stamina,
			ActionSkill,
		}

		public Param result;

		public override void Apply ()
		{
			base.Apply ();

			result.Apply ();
		}

        public new class Param : SkillTreeDetailModelAbstract.Param
		{
			public Dictionary<int, int> needItemsMap;

			public void Apply ()
			{
				needItemsMap = ConvertToIntMap (this.NeedItems, 0, ',', ':');
			}
		}
	}
}
