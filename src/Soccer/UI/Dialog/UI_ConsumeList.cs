/*
 * Builds a two-section consumable item list from an item-get response. SetUserConsumeData sorts
 * type 2 items into purchasable entries (BuyPrice above 0) and owned entries (a matching user item
 * with Amount above 0). It hides the owned section and its divider when there are no owned
 * entries. SetNode then rebuilds both button lists from those two dictionaries, so it must run
 * after SetUserConsumeData. The two template objects are hidden in Awake and cloned once per
 * entry.
 */
using UnityEngine;
using Soccer.UIScene;
using Soccer.Common;
using System.Collections.Generic;

namespace Soccer.UI.Dialog {
	public class UI_ConsumeList : MonoBehaviour {
		[SerializeField] GameObject mButtonConsumeBase;
		[SerializeField] Transform mButtonConsumeParent;
		/// <summary>
		/// Prefix for clone names. Owned buttons append the item id (id 15 gives "Button_15"),
		/// while purchasable buttons append their position in the list.
		/// </summary>
		readonly string BUTTON_CONSUME_NAME_BASE = "Button_";
		
		[SerializeField] GameObject mButtonConsumeUseBase;
		[SerializeField] Transform mButtonConsumeUseParent;
		
		[SerializeField] GameObject mDevider;
		
		/// <summary>
		/// Owned entries keyed by item id. Dictionary.Add throws on a duplicate id, so each item id
		/// may appear only once per response.
		/// </summary>
		public Dictionary<int, NodeItemData> mConsumeListData = new Dictionary<int, NodeItemData>();
		public Dictionary<int, NodeItemData> mConsumeListDiaData = new Dictionary<int, NodeItemData>();
		
		/// <summary>
		/// Templates stay inactive so that only their clones show in the lists.
		/// </summary>
		void Awake() {
			mButtonConsumeBase.SetActive(false);
			mButtonConsumeUseBase.SetActive(false);
		}
		
		public void SetNode() {
			// Removes clones from an earlier call but keeps the template. Unity defers Destroy to
			// the end of the frame, so the children being iterated are not removed mid-loop.
			foreach(Transform child in mButtonConsumeParent) {
				if(child != mButtonConsumeParent && child != mButtonConsumeBase.transform) {
					Destroy(child.gameObject);
				}
			}
			
			int i = 0;
			foreach (NodeItemData _data in mConsumeListData.Values) {
				GameObject go = this.InstantiateChild(mButtonConsumeBase, mButtonConsumeParent.gameObject);
				go.SetActive(true);
				go.name = string.Format("{0}{1}", BUTTON_CONSUME_NAME_BASE, _data.id);
				go.GetComponent<UI_ButtonNodeItem>().SetData(_data);
				i++;
			}
			
			foreach(Transform child in mButtonConsumeUseParent) {
				if(child != mButtonConsumeUseParent && child != mButtonConsumeUseBase.transform) {
					Destroy(child.gameObject);
				}
			}
			
			i = 0;
			foreach (NodeItemData _data in mConsumeListDiaData.Values) {
				GameObject go = this.InstantiateChild(mButtonConsumeUseBase, mButtonConsumeUseParent.gameObject);
				go.SetActive(true);
				// Purchasable buttons are named by position, giving "Button_0", "Button_1", and so
				// on.
				go.name = string.Format("{0}{1}", BUTTON_CONSUME_NAME_BASE, i);
				go.GetComponent<UI_ButtonNodeDiaItem>().SetData(_data);
				i++;
			}
		}
		
		
		public void SetUserConsumeData(AjaxItemController.Get.Model.Param mRequestItemGetModel) {
			mConsumeListData.Clear();
			mConsumeListDiaData.Clear();
			
			bool dispFlag = false;
			
			for (int index = 0; index < mRequestItemGetModel.items.Count; index++) {
				var itemData = mRequestItemGetModel.items[index];
				// Only items whose Type is 2 enter either list; all others are skipped.
				if (itemData.Type != 2) {
					continue;
				}
				if(itemData.BuyPrice > 0)
				{
					var nodeDia = new NodeItemData();
					nodeDia.name = itemData.Name;
					nodeDia.price = itemData.BuyPrice;
					nodeDia.description = itemData.Description;
					nodeDia.id = itemData.Id;
					nodeDia.num = 0;
					nodeDia.groupId = itemData.GroupId;
					mConsumeListDiaData.Add(nodeDia.id, nodeDia);
				}
				else
				{
					// Find returns the first user item with this id, or null when the user has
					// none.
					var userItem = mRequestItemGetModel.userItems.Find((m) => { return m.ItemId == itemData.Id; });
					if (userItem == null || userItem.Amount <= 0) continue;
					
					dispFlag = true;
					var node = new NodeItemData();
					
					node.name = itemData.Name;
					node.price = itemData.SellPrice;
					node.description = itemData.Description;
					node.id = itemData.Id;
					node.num = (userItem != null) ? userItem.Amount : 0;
					node.groupId = itemData.GroupId;
					
					mConsumeListData.Add(node.id, node);
				}
			}
			
			// The divider and the owned section show only when at least one owned entry was added.
			if(dispFlag)
			{
				mDevider.SetActive(true);
				mButtonConsumeParent.gameObject.SetActive(true);
			}
			else
			{
				mDevider.SetActive(false);
				mButtonConsumeParent.gameObject.SetActive(false);
			}
		}
	}
}
