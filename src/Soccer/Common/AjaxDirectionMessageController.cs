/*
 * Wraps the direction message actions: Check posts a message id and reads back a check flag, Get
 * fetches one message at a numeric offset, and List fetches the whole set. Each passes m.result to
 * success through AjaxForm.Call, which skips a null callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/directionMessage のAPI
	/// </summary>
	public class AjaxDirectionMessageController : AjaxController<AjaxDirectionMessageController>
	{
		protected override string GetControllerName()
		{
			return "directionMessage";
		}

		public class Check
		{
			public static void Action(int id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("check", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public bool check;
				}
			}
		}

		public class Get
		{
			public static void Action(int offset, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Each call returns one userDirectionMessage, alongside userDirectionMessageAllNum
				// for the whole set.
				I.Post<Model>("get", AjaxForm.Create("offset", offset), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserDirectionMessageModel.Param userDirectionMessage;
					public int userDirectionMessageAllNum;
				}
			}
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
					public List<UserDirectionMessageModel.Param> userDirectionMessages;
				}
			}
		}
	}
}
