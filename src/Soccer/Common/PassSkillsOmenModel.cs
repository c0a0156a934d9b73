/*
 * Id-keyed table of pass-skill-omen params, loaded from the json/PassSkillOmen resource path
 * whatever id is given.
 */
using Soccer.Common;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class PassSkillsOmenModel : PassSkillOmenModelAbstract
	{
		public Dictionary<int, PassSkillOmenModel.Param> PassSkillOmen;

		public override string GetResourcePath(int id = 0)
		{
			return "json/PassSkillOmen";
		}
	}
}
