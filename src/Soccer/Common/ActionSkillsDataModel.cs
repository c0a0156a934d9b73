/*
 * Table model mapping ids to action-skill data params, loaded from the json/actionSkills_data path
 * that GetResourcePath returns.
 */
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class ActionSkillsDataModel : ActionSkillDataModelAbstract
	{
		public Dictionary<int, ActionSkillDataModel.Param> actionSkills_data;

		public override string GetResourcePath(int id = 0)
		{
			return "json/actionSkills_data";
		}
	}
}
