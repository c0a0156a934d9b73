/*
 * Typed model for one action-skill data record: result holds a Param, and Apply only defers to the
 * base class.
 */
using System;

namespace Soccer.Common
{
	[Serializable]
	public class ActionSkillDataModel : ActionSkillDataModelAbstract
	{
		public ActionSkillDataModel.Param result;

		[Serializable]
		public class Param : ActionSkillDataModelAbstract.Param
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
