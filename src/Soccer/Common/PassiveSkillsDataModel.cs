/*
 * Id-keyed table of passive-skill data params whose resource path is always
 * json/passiveSkills_data.
 */
using Soccer.Common;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class PassiveSkillsDataModel : PassiveSkillDataModelAbstract
	{
		public Dictionary<int, PassiveSkillDataModel.Param> passiveSkills_data;

		public override string GetResourcePath(int id = 0)
		{
			return "json/passiveSkills_data";
		}
	}
}
