/*
 * Wraps the town mission endpoints. List posts a page and a ListType and returns paging counts
 * with mission and user mission lists. listAccepted posts only a page and returns a smaller reply.
 * Accept posts one int mission id and gets back an empty Param.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/townMission のAPI
	/// </summary>
	public class AjaxTownMissionController : AjaxController<AjaxTownMissionController>
	{
		protected override string GetControllerName()
		{
			return "townMission";
		}

		/// <summary>
		/// Only All (0) is declared; List sends it as listType.
		/// </summary>
		public enum ListType
		{
			All = 0,
		}

		public class Accept
		{
			public static void Action(int id, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("accept", AjaxForm.Create("id", id), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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

		public class List
		{
			/// <summary>
			/// Sends page and listType. The reply echoes page with maxPage and num, and also
			/// includes the user.
			/// </summary>
			public static void Action(int page, ListType listType, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("list", AjaxForm.Create("page", page, "listType", listType), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxPage;
					public int num;
					public int page;
					public List<TownMissionModel.Param> townMissions;
					public UserModel.Param user;
					public List<UserTownMissionModel.Param> userTownMissions;
				}
			}
		}

		public class listAccepted
		{
			/// <summary>
			/// Sends only page. Unlike List's, its reply has no page or user fields, so a caller
			/// tracking the current page must keep it itself.
			/// </summary>
			public static void Action(int page, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("listAccepted", AjaxForm.Create("page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public int maxPage;
					public int num;
					public List<TownMissionModel.Param> townMissions;
					public List<UserTownMissionModel.Param> userTownMissions;
				}
			}
		}
	}
}
