/*
 * Caches the item response from AjaxItemController.Get and lets callers change the cached user and
 * item lists without a server call.
 */
using System;

namespace Soccer.Common
{
	using System.Collections.Generic;

	public class UserItemModelCache : ModelCacheAbstrcat<UserItemModelCache, AjaxItemController.Get.Model.Param>
	{
		protected override void Action(System.Action<AjaxItemController.Get.Model.Param> callback)
		{
			AjaxItemController.Get.Action((result) =>
			{
				callback(result);
			});
		}

		public void Set(UserModel.Param user, List<UserItemModelAbstract.Param> userItems, List<ItemModelAbstract.Param> items = null, bool isNotify = false)
		{
			var param = GetFromLocal();
			if (param == null || param == null)
			{
				param = new AjaxItemController.Get.Model.Param();
			}

			// user and userItems are always replaced, while items keeps its cached value unless a
			// new list is given.
			param.user = user;
			param.userItems = userItems;

			if (items != null)
			{
				param.items = items;
			}

			Set(param, isNotify);
		}

		/// <summary>
		/// アイテムの個数だけ更新したい場合
		/// </summary>
		/// <param name="userItems"></param>
		public void Update(List<UserItemModelAbstract.Param> userItems, bool isNotify = false)
		{
			// Nothing happens when no param is cached; otherwise the cached object is edited in
			// place and then stored again by Set.
			var param = GetFromLocal();
			if (param != null && param != null)
			{
				// アイテム(ユーザー保持分)に追加
				for (int i = 0; i < userItems.Count; i++)
				{

					var updateItem = userItems[i];
					// Entries match by ItemId: with cached ids 1 and 2 and an update holding 2 and
					// 5, entry 2 is replaced and 5 is appended.
					int index = param.userItems.FindIndex((UserItemModelAbstract.Param m) =>
																{
																	return m.ItemId == updateItem.ItemId;
																});

					// 登録済みのアイテムであれば、個数を書き換え
					if (index >= 0)
					{

						param.userItems[index] = updateItem;
					}
					// 新規のアイテムであれば登録
					else
					{
						param.userItems.Add(updateItem);
					}
				}
				Set(param, isNotify);

			}
		}
	}


}
