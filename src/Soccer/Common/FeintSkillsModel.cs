/*
 * Id-keyed table of feint-skill params, loaded from the resource path json/FeintSkill.
 */
using Soccer.Common;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class FeintSkillsModel : FeintSkillModelAbstract
	{
		public Dictionary<int, FeintSkillModel.Param> FeintSkill;

		public override string GetResourcePath(int id = 0)
		{
			return "json/FeintSkill";
		}
	}
}
