/*
 * Wraps the roulette endpoints. GetList posts a rouletteId and returns the roulette, one roulette
 * item, the user's item and a list of item name strings. Purchase posts an id and a no value and
 * returns an int plus the updated user item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/roulette のAPI
	/// </summary>
	public class AjaxRouletteController : AjaxController<AjaxRouletteController>
	{
		protected override string GetControllerName()
		{
			return "roulette";
		}

		public class GetList
		{
			public static void Action(int rouletteId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("getList", AjaxForm.Create("rouletteId", rouletteId), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public List<string> itemName;
					public RouletteModel.Param roulette;
					public RouletteItemModel.Param rouletteItem;
					public UserItemModel.Param userItem;
				}
			}
		}

		public class Purchase
		{
			public static void Action(int id, int no, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("purchase", AjaxForm.Create("id", id, "no", no), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					/// <summary>
					/// An int named result inside the Param. A success caller reads it as
					/// param.result, while the Model's own result field holds this whole Param.
					/// </summary>
					public int result;
					public UserItemModel.Param userItem;
				}
			}
		}
	}
}
