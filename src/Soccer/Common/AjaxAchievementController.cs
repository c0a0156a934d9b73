/*
 * Wraps the achievement list action: List posts an empty form and hands success a Param holding
 * achievements as a list and userAchievements as a dictionary keyed by int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/achievement のAPI
	/// </summary>
	public class AjaxAchievementController : AjaxController<AjaxAchievementController>
	{
		protected override string GetControllerName()
		{
			return "achievement";
		}

		public class List
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("list", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<AchievementModel.Param> achievements;
					public Dictionary<int, UserAchievementModelAbstract.Param> userAchievements;
				}
			}
		}
	}
}
