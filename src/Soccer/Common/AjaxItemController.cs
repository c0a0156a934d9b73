/*
 * Wraps the item controller's calls. For the three that change held items, it also touches
 * UserItemModelCache before success runs. BuyConsumeItem clears the cache, and SellCrystal and
 * UseConsumeItem each pass the single returned userItem to Update. The other calls only forward
 * the result. The cache work sits inside the success lambda, ahead of AjaxForm.Call, so success
 * handlers see the cache already changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// ajax/item のAPI
	/// </summary>
	public class AjaxItemController : AjaxController<AjaxItemController>
	{
		protected override string GetControllerName()
		{
			return "item";
		}

		public class BuyConsumeItem
		{
			public static void Action(int itemId, int num, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("buyConsumeItem", AjaxForm.Create("itemId", itemId, "num", num), LoadingType.All, m =>
				{
					// 応答に個数がないので, 次の取得でサーバーから読み直す
					UserItemModelCache.I.Clear();
					// This call runs after Clear, so a success handler that reads
					// UserItemModelCache does not meet the entries held before the purchase.
					AjaxForm.Call(success, m.result);
				}, error, complete);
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

		public class BuyConsumeItemUse
		{
			public static void Action(int id, int haveDia, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// haveDia is sent alongside id. The Param is empty, so success receives an object
				// with no fields to read.
				I.Post<Model>("buyConsumeItemUse", AjaxForm.Create("id", id, "haveDia", haveDia), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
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
			public static void Action(Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				// Empty form; the response brings items, user items, groups and limit groups
				// together, with itemGroups keyed by int.
				I.Post<Model>("get", AjaxForm.Create(), LoadingType.All, m => AjaxForm.Call(success, m.result), error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public string abc;
					public Dictionary<int, ItemGroupModelAbstract.Param> itemGroups;
					public List<ItemModel.Param> items;
					public List<LimitItemGroupModel.Param> limitItemGroups;
					public UserModel.Param user;
					public List<UserItemModel.Param> userItems;
				}
			}
		}

		public class SellCrystal
		{
			public static void Action(int id, int num, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("sellCrystal", AjaxForm.Create("id", id, "num", num), LoadingType.All, m =>
				{
					// Update takes a list of the abstract Param type, so the one
					// UserItemModel.Param is wrapped in a new one-element list. This lambda reads
					// m.result.userItem directly, so it relies on result being set before success
					// is reached.
					UserItemModelCache.I.Update(new List<UserItemModelAbstract.Param> { m.result.userItem });
					AjaxForm.Call(success, m.result);
				}, error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserItemModel.Param userItem;
				}
			}
		}

		public class UseConsumeItem
		{
			public static void Action(int itemId, Action<Model.Param> success = null, Action<Error> error = null, Action<Model> complete = null)
			{
				I.Post<Model>("useConsumeItem", AjaxForm.Create("itemId", itemId), LoadingType.All, m =>
				{
					// This is the same one-element wrap as in SellCrystal; the response also
					// carries user, which this lambda leaves for success to handle.
					UserItemModelCache.I.Update(new List<UserItemModelAbstract.Param> { m.result.userItem });
					AjaxForm.Call(success, m.result);
				}, error, complete);
			}

			public class Model : BaseModel
			{
				public Param result;

				[Serializable]
				public class Param : BaseParam
				{
					public UserItemModel.Param userItem;
					public UserModel.Param user;
				}
			}
		}
	}
}
