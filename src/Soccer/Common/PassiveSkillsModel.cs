/*
 * Id-keyed table of passive-skill params with a fixed json/passiveSkills resource path.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
	public class PassiveSkillsModel : PassiveSkillModelAbstract
	{
		public Dictionary<int, PassiveSkillModel.Param> passiveSkills;

		public override string GetResourcePath(int id = 0)
		{
			return "json/passiveSkills";
		}
	}
}
