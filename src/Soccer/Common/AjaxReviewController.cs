/*
 * Wraps the review endpoints. Get posts an empty form and returns title, body, diatext, url and
 * canReview. Select posts an int under the key select. Both follow the same Post and AjaxForm.Call
 * pattern as the other Ajax controllers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/review のAPI
	/// </summary>
	public class AjaxReviewController : AjaxController<AjaxReviewController>
	{
		protected override string GetControllerName()
		{
			return "review";
		}

		public class Get
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("get", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string body;
					public bool canReview;
					public string diatext;
					public string title;
					public string url;
				}
			}
		}

		public class Select
		{
			/// <summary>
			/// The Param here declares no fields of its own, so success only signals that the
			/// request went through.
			/// </summary>
			public static void Action(int select, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("select", AjaxForm.Create("select", select), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}
	}
}
