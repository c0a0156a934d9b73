/*
 * Wraps the error report actions; both post a form and pass an empty result Param to success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/errorCatch のAPI
	/// </summary>
	public class AjaxErrorCatchController : AjaxController<AjaxErrorCatchController>
	{
		protected override string GetControllerName()
		{
			return "errorCatch";
		}

		public class CatchUnityError
		{
			/// <summary>
			/// Posts a WWWForm the caller built, bypassing AjaxForm.Create, so field names, value
			/// formatting and null handling are up to the caller.
			/// </summary>
			public static void Action(WWWForm form, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("catchUnityError", form, LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class CatchUnityNotice
		{
			/// <summary>
			/// Sends type and log as two fields; a null log is left out of the form rather than
			/// sent empty.
			/// </summary>
			public static void Action(string type, string log, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("catchUnityNotice", AjaxForm.Create("type", type, "log", log), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
