/*
 * Sends the opinion string unchanged under the key "opinion" and hands the response's message to
 * success; send is the only call this controller wraps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/opinion のAPI
	/// </summary>
	public class AjaxOpinionController : AjaxController<AjaxOpinionController>
	{
		protected override string GetControllerName()
		{
			return "opinion";
		}

		public class Send
		{
			public static void Action(string opinion, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("send", AjaxForm.Create("opinion", opinion), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string message;
				}
			}
		}
	}
}
