/*
 * Id-keyed table of leader-skill params whose resource path is always json/leaderSkills.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
	public class LeaderSkillsModel : LeaderSkillModelAbstract
	{
		public Dictionary<int, LeaderSkillModel.Param> leaderSkills;

		public override string GetResourcePath(int id = 0)
		{
			return "json/leaderSkills";
		}
	}
}
