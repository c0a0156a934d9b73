/*
 * Wraps two trophy server actions as nested classes, each posting a form through I.Post with the
 * full loading type and giving success only the result part of the typed response, while complete
 * gets the whole model. List fetches trophy definitions together with user trophies, and
 * SetAppealTrophy sends one user trophy id and gets a user back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/trophy のAPI
	/// </summary>
	public class AjaxTrophyController : AjaxController<AjaxTrophyController>
	{
		protected override string GetControllerName()
		{
			return "trophy";
		}

		public class List
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Calls the overload below with userId 0, so the field is still sent when the
				// caller gives no id.
				Action(0, success, error, complete);
			}

			public static void Action(int userId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("list", AjaxForm.Create("userId", userId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<TrophyModel.Param> trophies;
					public List<UserTrophyModel.Param> userTrophies;
				}
			}
		}

		public class SetAppealTrophy
		{
			public static void Action(int userTrophyId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("setAppealTrophy", AjaxForm.Create("userTrophyId", userTrophyId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserModel.Param user;
				}
			}
		}
	}
}
