/*
 * Groups the tutorial server actions. Each one is a nested class whose static Action builds a form
 * from its arguments and posts it under a fixed action name with the full loading type. It then
 * unwraps the response, so success gets only the result and complete gets the whole model. Most
 * actions declare their own nested Model, but FirstMatch and PuniconMatch reuse GameMatchModel, so
 * their callbacks get match data in that shared shape. The classes hold no state, and nothing here
 * enforces an order between the calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/tutorial のAPI
	/// </summary>
	public class AjaxTutorialController : AjaxController<AjaxTutorialController>
	{
		protected override string GetControllerName()
		{
			return "tutorial";
		}

		public class Clear
		{
			public static void Action(int newProg, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends the value as newProg; the result carries the user model as the server
				// returns it.
				I.Post<Model>("clear", AjaxForm.Create("newProg", newProg), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class End
		{
			public static void Action(int selectQuestStageId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("end", AjaxForm.Create("selectQuestStageId", selectQuestStageId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			/// <summary>
			/// The result Param has no fields, so success receives an empty object and only the
			/// completed call itself carries meaning.
			/// </summary>
			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
				}
			}
		}

		public class FirstMatch
		{
			public static void Action(Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				// Posts an empty form, and success receives the result field of GameMatchModel
				// rather than a tutorial-specific model.
				I.Post<GameMatchModel>("firstMatch", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class FirstQuestPortal
		{
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("firstQuestPortal", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int portalId;
				}
			}
		}

		public class PuniconMatch
		{
			public static void Action(Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				// Calls the overload below with questStageId 0, so the field is always present in
				// the form.
				Action(0, success, error, complete);
			}

			public static void Action(int questStageId, Action<GameMatchModel.Param> success = null, Action<Error> error = null, Action<GameMatchModel> complete = null)
			{
				I.Post<GameMatchModel>("puniconMatch", AjaxForm.Create("questStageId", questStageId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class RegisterCardConfirm
		{
			public static void Action(int year, int clubId, int playerId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Sends year, clubId and playerId as three name/value pairs in that order, built
				// by AjaxForm.Create from the alternating key and value arguments.
				I.Post<Model>("registerCardConfirm", AjaxForm.Create("year", year, "clubId", clubId, "playerId", playerId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<CardModel.Param> cards;
					/// <summary>
					/// persons is keyed by int rather than listed, so a person is looked up by key
					/// instead of by its position beside cards.
					/// </summary>
					public Dictionary<int, PersonCustomModel.Param> persons;
				}
			}
		}

		public class RegisterTop
		{
			public static void Action(int year, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("registerTop", AjaxForm.Create("year", year), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string caption;
					/// <summary>
					/// cards, persons and teamDefaultDecks arrive as int-keyed dictionaries, while
					/// homes and teams are plain lists; caption and message1 to message3 are plain
					/// text.
					/// </summary>
					public Dictionary<int, CardModel.Param> cards;
					public List<HomeModel.Param> homes;
					public string message1;
					public string message2;
					public string message3;
					public Dictionary<int, PersonCustomModel.Param> persons;
					public Dictionary<int, TeamDefaultDeckModel.Param> teamDefaultDecks;
					public List<TeamModel.Param> teams;
				}
			}
		}

		public class ShowStory
		{
			public static void Action(int scenarioSettingId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("showStory", AjaxForm.Create("scenarioSettingId", scenarioSettingId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// The list is typed by the abstract Param, so items are read through that base
					/// type; scenarioSetting is returned alongside it for the id that was sent.
					/// </summary>
					public List<ScenarioDataModelAbstract.Param> scenarioDataAll;
					public ScenarioSettingModel.Param scenarioSetting;
				}
			}
		}
	}
}
