/*
 * Wraps the present controller's list and accept calls. Both read their response into the shared
 * PresentListModel, so success gets paging, userPresents, message and the two accept counts in one
 * shape, whichever call was made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/present のAPI
	/// </summary>
	public class AjaxPresentController : AjaxController<AjaxPresentController>
	{
		protected override string GetControllerName()
		{
			return "present";
		}

		/// <summary>
		/// This model sits at controller level rather than inside one call's class because Accept
		/// and List both use it.
		/// </summary>
		public class PresentListModel : BaseModel
		{
			public Param result;

			[Serializable]
			public class Param : BaseParam
			{
				public int acceptBuildingCount;
				public int acceptCardCount;
				public string message;
				public PagingModel.Param paging;
				public List<UserPresentModel.Param> userPresents;
			}
		}

		public class Accept
		{
			public static void Action(int page, List<long> presentIds, Action<PresentListModel.Param> success = null, Action<Error> error = null, Action<PresentListModel> complete = null)
			{
				// page goes out together with the presentIds list of long values; the reply has
				// the same fields as List, paging included.
				I.Post<PresentListModel>("accept", AjaxForm.Create("page", page, "presentIds", presentIds), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}

		public class List
		{
			public static void Action(int page, Action<PresentListModel.Param> success = null, Action<Error> error = null, Action<PresentListModel> complete = null)
			{
				I.Post<PresentListModel>("list", AjaxForm.Create("page", page), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}
		}
	}
}
