/*
 * Table model keyed by id holding action-skill params, with GetResourcePath returning
 * json/actionSkills whatever id is passed.
 */
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class ActionSkillsModel : ActionSkillModelAbstract
	{
		public Dictionary<int, ActionSkillModel.Param> actionSkills;
		public override string GetResourcePath(int id = 0)
		{
			return "json/actionSkills";
		}
	}
}
