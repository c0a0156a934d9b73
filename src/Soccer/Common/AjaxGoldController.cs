/*
 * Wraps the gold controller's two calls, each a static Action that posts a form through I.Post and
 * hands only the response's result to success. CheckPurchase sends a productId and gets flags and
 * age-limit data back. List sends an empty form and gets the age limit, birthDay and the goldItems
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/gold のAPI
	/// </summary>
	public class AjaxGoldController : AjaxController<AjaxGoldController>
	{
		protected override string GetControllerName()
		{
			return "gold";
		}

		public class CheckPurchase
		{
			public static void Action(string productId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// productId is the only form value; success gets the Param with the flags, and
				// complete the whole Model.
				I.Post<Model>("checkPurchase", AjaxForm.Create("productId", productId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public AgeLimitModel.Param ageLimit;
					public string ageLimitMessage;
					public string birthDay;
					public bool isProductChanged;
					public bool isSafetyLocked;
					public bool isStopper;
				}
			}
		}

		public class List
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// No input is sent, so the same form goes out on every call.
				I.Post<Model>("list", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public AgeLimitModel.Param ageLimit;
					public string birthDay;
					public List<GoldItemModel.Param> goldItems;
				}
			}
		}
	}
}
