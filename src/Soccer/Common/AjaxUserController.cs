/*
 * Groups the user server actions as nested classes. Each static Action posts a form of its
 * arguments under a fixed action name with the full loading type, giving success only the result
 * part of the response and complete the whole model. Some actions share a response shape instead
 * of declaring their own: Create answers with My.Model, so creating an account yields the same
 * user Param as fetching it, and UpdateGoldPassword answers with UpdateSetting.Model. SettingData
 * collects optional setting values that UpdateSetting turns into form fields. The validate actions
 * each send text and read one string back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/user のAPI
	/// </summary>
	public class AjaxUserController : AjaxController<AjaxUserController>
	{
		protected override string GetControllerName()
		{
			return "user";
		}

		/// <summary>
		/// 設定の更新内容. null の項目は送らない
		/// </summary>
		public class SettingData
		{
			/// <summary>
			/// Volume is the only capitalised field, yet UpdateSetting posts it under the lowercase
			/// key volume.
			/// </summary>
			public int? Volume;
			public bool? bgmMute;
			public bool? seMute;
			public bool? voiceMute;
			public bool? cheerMute;
			public bool? notificationEvent;
			public bool? notificationBuild;
			public int? cameraZoom;
			public int? flickSense;
			public bool? isStopper;
		}

		public class ChangeTeam
		{
			public static void Action(int selectedClubId, int selectedPlayersId, int homeId, string clubName, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends three int ids and the clubName string; the result Param is empty, so
				// success only marks that the call completed.
				I.Post<Model>("changeTeam", AjaxForm.Create("selectedClubId", selectedClubId, "selectedPlayersId", selectedPlayersId, "homeId", homeId, "clubName", clubName), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class CommentValidate
		{
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Posts the text as inputText and reads the reply from comment; NameValidate,
				// UpdateAppealComment, UpdateName and UpdateUserName use the same inputText key.
				I.Post<Model>("commentValidate", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string comment;
				}
			}
		}

		public class ConfirmGoldPassword
		{
			public static void Action(string newGoldPassword, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends the candidate password under newGoldPassword; the result Param has no
				// fields.
				I.Post<Model>("confirmGoldPassword", AjaxForm.Create("newGoldPassword", newGoldPassword), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class Create
		{
			public static void Action(int year, string clubName, string userName, int clubId, int playerId, int homeId, Action<My.Model.Param> success = null, Action<Error> error = null, Action<My.Model> complete = null)
			{
				// Sends six fields in the order year, clubName, userName, clubId, playerId,
				// homeId, and reads the response as My.Model, so success gets a Param holding the
				// user.
				I.Post<My.Model>("create", AjaxForm.Create("year", year, "clubName", clubName, "userName", userName, "clubId", clubId, "playerId", playerId, "homeId", homeId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class Loginbonus
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("loginbonus", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// A single bool named update is the only value returned.
					/// </summary>
					public bool update;
				}
			}
		}

		public class My
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("my", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// This user Param is also what Create hands to its success callback.
					/// </summary>
					public UserModel.Param user;
				}
			}
		}

		public class NameValidate
		{
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("nameValidate", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string name;
				}
			}
		}

		public class Status
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Posts an empty form and returns the captain card together with the user.
				I.Post<Model>("status", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public CardModel.Param captainCard;
					public UserModel.Param user;
				}
			}
		}

		public class UpdateAppealComment
		{
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("updateAppealComment", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class UpdateBirth
		{
			/// <summary>
			/// year and month are both sent as ints; the result holds the age limit, birthDay as a
			/// string and a message.
			/// </summary>
			public static void Action(int year, int month, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("updateBirth", AjaxForm.Create("year", year, "month", month), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public AgeLimitModel.Param ageLimit;
					public string birthDay;
					public string message;
				}
			}
		}

		public class UpdateGoldPassword
		{
			/// <summary>
			/// Sends the current password, the new one and its repeat plus the isOn flag, and reads
			/// the response as UpdateSetting.Model, so success receives message and user.
			/// </summary>
			public static void Action(string currentPassword, string password, string reEnterPassword, bool isOn, Action<UpdateSetting.Model.Param> success = null, Action<Error> error = null, Action<UpdateSetting.Model> complete = null)
			{
				I.Post<UpdateSetting.Model>("updateGoldPassword", AjaxForm.Create("currentPassword", currentPassword, "password", password, "reEnterPassword", reEnterPassword, "isOn", isOn), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class UpdateName
		{
			/// <summary>
			/// Differs from UpdateUserName only in the action name; both post inputText and return
			/// an empty Param.
			/// </summary>
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("updateName", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class UpdateSetting
		{
			/// <summary>
			/// setting must not be null, since each of its ten fields is read while building the
			/// form; every nullable value is passed with its key, including nulls, and how null
			/// values are handled is left to AjaxForm.Create.
			/// </summary>
			public static void Action(SettingData setting, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("updateSetting", AjaxForm.Create("volume", setting.Volume, "bgmMute", setting.bgmMute, "seMute", setting.seMute, "voiceMute", setting.voiceMute, "cheerMute", setting.cheerMute, "notificationEvent", setting.notificationEvent, "notificationBuild", setting.notificationBuild, "cameraZoom", setting.cameraZoom, "flickSense", setting.flickSense, "isStopper", setting.isStopper), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// UpdateGoldPassword reuses this Model, so its callers receive the same
					/// message and user.
					/// </summary>
					public string message;
					public UserModel.Param user;
				}
			}
		}

		public class UpdateUserName
		{
			public static void Action(string inputText, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("updateUserName", AjaxForm.Create("inputText", inputText), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class UsernameValidate
		{
			public static void Action(string inputName, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Unlike the other validate actions, the key sent is inputName and the reply is
				// read from userName.
				I.Post<Model>("usernameValidate", AjaxForm.Create("inputName", inputName), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string userName;
				}
			}
		}
	}
}
