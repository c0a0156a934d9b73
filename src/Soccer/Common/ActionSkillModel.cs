/*
 * Model for one action skill whose Param adds nested kick-data, feint and pass-omen records plus a
 * per-level stamina list parsed from the comma-separated SubStamina string.
 */
using System;
using System.Collections.Generic;
namespace Soccer.Common
{
	[Serializable]
	public class ActionSkillModel : ActionSkillModelAbstract
	{
		public ActionSkillModel.Param result;
		
		[Serializable]
		public class Param : ActionSkillModelAbstract.Param
		{
			private List<float> subStaminaByLevel;
			public List<GameKickDataModelAbstract.Param> gamekickDatas;
			public FeintSkillModelAbstract.Param feintSkill;
			public PassSkillOmenModelAbstract.Param passSkillOmen;
			
			public Param()
			{
			}
			
			public List<float> SubStaminaByLevel
			{
				get
				{
					var value = subStaminaByLevel;
					// Parsed on first read only; later reads return the cached list, so changes to
					// SubStamina after that are not reflected.
					if (value == null)
					{
						value = new List<float>(BaseParam.ConvertToFloatList(this.SubStamina, 0f, ','));
						subStaminaByLevel = value;
					}
					return value;
				}
			}
		}
		
		public override void Apply()
		{
			base.Apply();
		}
	}
}
