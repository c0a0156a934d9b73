/*
 * Wraps the account actions: each nested class is one server action whose static Action packs its
 * arguments into a form with AjaxForm.Create and posts it by action name through I.Post, typed
 * with the model the reply is read into. On a reply, the lambda hands m.result to success through
 * AjaxForm.Call, so a null success is simply skipped. error and complete are passed through
 * untouched. Several actions declare no model of their own and reuse another action's, so changing
 * a shared Param changes every action that names it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/account のAPI
	/// </summary>
	public class AjaxAccountController : AjaxController<AjaxAccountController>
	{
		/// <summary>
		/// Overrides the base hook with the segment name "account", the one given in the class
		/// summary.
		/// </summary>
		protected override string GetControllerName()
		{
			return "account";
		}

		/// <summary>
		/// Values are written out, so reordering members keeps them. Passed to AjaxForm.Create, an
		/// enum is sent as its number, for example GOOGLE as "1".
		/// </summary>
		public enum AccountType
		{
			GAME = 0,
			GOOGLE = 1,
		}

		public class ChangeSoccerAccountPassword
		{
			/// <summary>
			/// Sends the current password plus the new one twice under separate names. A null
			/// argument is left out of the form rather than sent empty. The reply Param has no
			/// fields, so success only signals completion.
			/// </summary>
			public static void Action(string currPassword, string newPassword, string newConfirmPassword, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("changeSoccerAccountPassword", AjaxForm.Create("currPassword", currPassword, "newPassword", newPassword, "newConfirmPassword", newConfirmPassword), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class ChangeSoccerAccountQuestion
		{
			/// <summary>
			/// Sends the chosen question id with its answer. The reply carries nothing beyond the
			/// base Param.
			/// </summary>
			public static void Action(int questionId, string answer, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("changeSoccerAccountQuestion", AjaxForm.Create("questionId", questionId, "answer", answer), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class Get
		{
			/// <summary>
			/// Takes no arguments, so the form is empty. The reply gives email, an isPassword flag
			/// and type as a plain int rather than as AccountType.
			/// </summary>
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
					public string email;
					public bool isPassword;
					public int type;
				}
			}
		}

		public class LoginGoogleAccountAndroid
		{
			/// <summary>
			/// Reads its reply as LoginGoogleAccount_iOS.Model, so both Google logins hand success
			/// the same Param with user. Changing that model changes this action too.
			/// </summary>
			public static void Action(string account, string key, string password, Action<LoginGoogleAccount_iOS.Model.Param> success = null, Action<Error> error = null, Action<LoginGoogleAccount_iOS.Model> complete = null)
			{
				I.Post<LoginGoogleAccount_iOS.Model>("loginGoogleAccountAndroid", AjaxForm.Create("account", account, "key", key, "password", password), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class LoginGoogleAccount_iOS
		{
			public static void Action(string mail, string password, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("loginGoogleAccount_iOS", AjaxForm.Create("mail", mail, "password", password), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class LoginSoccerAccount
		{
			/// <summary>
			/// The reply's user goes straight to success; nothing here updates a cache, unlike
			/// CallTrained in the deck controller.
			/// </summary>
			public static void Action(string mail, string password, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("loginSoccerAccount", AjaxForm.Create("mail", mail, "password", password), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string message;
					public UserModel.Param user;
				}
			}
		}

		public class RegisterGoogleAccount
		{
			/// <summary>
			/// Both register actions reuse LoginSoccerAccount.Model, so success receives message
			/// and user just as after a login.
			/// </summary>
			public static void Action(string name, string key, string password, string confirmPassword, Action<LoginSoccerAccount.Model.Param> success = null, Action<Error> error = null, Action<LoginSoccerAccount.Model> complete = null)
			{
				I.Post<LoginSoccerAccount.Model>("registerGoogleAccount", AjaxForm.Create("name", name, "key", key, "password", password, "confirmPassword", confirmPassword), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class RegisterSoccerAccount
		{
			/// <summary>
			/// The question id is sent under the key secretQuestionId here, while
			/// ChangeSoccerAccountQuestion sends its id as questionId.
			/// </summary>
			public static void Action(string mail, string password, string confirmPassword, int secretQuestionId, string answer, Action<LoginSoccerAccount.Model.Param> success = null, Action<Error> error = null, Action<LoginSoccerAccount.Model> complete = null)
			{
				I.Post<LoginSoccerAccount.Model>("registerSoccerAccount", AjaxForm.Create("mail", mail, "password", password, "confirmPassword", confirmPassword, "secretQuestionId", secretQuestionId, "answer", answer), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class SetGoogleAccountPassword
		{
			public static void Action(string currPassword, string newPassword, string newConfirmPassword, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("setGoogleAccountPassword", AjaxForm.Create("currPassword", currPassword, "newPassword", newPassword, "newConfirmPassword", newConfirmPassword), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
