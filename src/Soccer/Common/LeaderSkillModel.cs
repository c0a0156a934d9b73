/*
 * Single leader-skill model with one result Param; Apply only forwards to the base class.
 */
using System;

namespace Soccer.Common
{
	[Serializable]
	public class LeaderSkillModel : LeaderSkillModelAbstract
	{
		public Param result;

		[Serializable]
		public class Param : LeaderSkillModelAbstract.Param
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
