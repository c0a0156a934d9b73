/*
 * Single passive-skill model holding one result Param; Apply only forwards to its base.
 */
using System;

namespace Soccer.Common
{
	public class PassiveSkillModel : PassiveSkillModelAbstract
	{
		public Param result;
		[Serializable]
		public class Param : PassiveSkillModelAbstract.Param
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
