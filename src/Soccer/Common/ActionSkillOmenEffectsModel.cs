/*
 * Holds omen-effect params keyed by int, always loaded from json/ActionSkillOmenEffect whatever id
 * is given.
 */
namespace Soccer.Common
{
    using System.Collections.Generic;




	public class ActionSkillOmenEffectsModel : ActionSkillOmenEffectModelAbstract
	{
		public Dictionary<int, ActionSkillOmenEffectModel.Param> ActionSkillOmenEffect;

		public override string GetResourcePath(int id = 0)
		{
			return "json/" + "ActionSkillOmenEffect";
		}
	}
}
