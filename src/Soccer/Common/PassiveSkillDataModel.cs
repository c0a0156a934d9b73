/*
 * Single passive-skill data model with one result Param; Apply does nothing beyond the base call.
 */
using System;

namespace Soccer.Common
{
	[Serializable]
	public class PassiveSkillDataModel : PassiveSkillDataModelAbstract
	{
		public Param result;
		[Serializable]
		public class Param : PassiveSkillDataModelAbstract.Param
		{
			public Param()
			{
			}
		}

		public override void Apply()
		{
			base.Apply();
		}
	}
}
