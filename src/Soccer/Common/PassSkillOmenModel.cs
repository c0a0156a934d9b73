/*
 * Single pass-skill-omen model holding one result Param; Apply only forwards to the base class.
 */
using System;
using Soccer.Common;

namespace Soccer.Common
{
	[Serializable]
	public class PassSkillOmenModel : PassSkillOmenModelAbstract
	{
		public Param result;

		[Serializable]
		public class Param : PassSkillOmenModelAbstract.Param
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
