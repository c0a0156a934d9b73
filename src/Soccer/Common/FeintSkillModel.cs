/*
 * Single feint-skill model: result holds one Param and Apply only calls the base implementation.
 */
using System;
using Soccer.Common;

namespace Soccer.Common
{
	[Serializable]
	public class FeintSkillModel : FeintSkillModelAbstract
	{
		public Param result;

		[Serializable]
		public class Param : FeintSkillModelAbstract.Param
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
