/*
 * Builds one titled group node per limited-item group from the item model, with one button node
 * per item inside it. Old nodes are cleared on each call. The object is kept active during
 * construction and then returned to its earlier state.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_TicketList : MonoBehaviour
	{
		[SerializeField]
		private GameObject	listNodeBase;
		[SerializeField]
		private Transform	listNodeParent;
		
		[SerializeField]
		private UnityEngine.UI.Text m_NoTicketText;
		
		private List<Common.LimitItemGroupModel.Param> mItemData;
		
		private readonly float NODE_SIZE_BASE = 165;
		private readonly int NODE_ROW_ITEM_MAX = 3;

		void Awake(){

			listNodeBase.SetActive (false);
				
		}
		
		public void SetNode(Common.AjaxItemController.Get.Model.Param model)
		{
			// A null group list returns before clearing, so existing nodes and the no-ticket text
			// are left untouched.
			mItemData = model.limitItemGroups;
			
			//コンテンツ表示
			if( mItemData == null )return;
			
			
			//登録ノード削除
			foreach (Transform node_t in listNodeParent) {
				if(node_t!=this.listNodeParent && node_t!=this.listNodeBase.transform)
					GameObject.Destroy (node_t.gameObject);
			}
			
			//コンテンツ表示
			if( mItemData == null || mItemData.Count == 0 )
			{
				m_NoTicketText.enabled = true;
				return;
			}
			
			m_NoTicketText.enabled = false;
			

			var is_active_self = gameObject.activeSelf;
			gameObject.SetActive(true);
			
			foreach (var itemGroup in mItemData)
			{
				var limitItems = itemGroup.LimitItems;
				// Groups without items get no node. If every group is empty, nothing is shown and
				// the no-ticket text stays hidden.
				if (itemGroup.LimitItems == null || itemGroup.LimitItems.Count <= 0) continue;
				var nodeParentObj 	  = this.InstantiateChild(this.listNodeBase, listNodeParent.gameObject);
				nodeParentObj.SetActive (true);
				var nodeParentTransform   = nodeParentObj.transform;
				// Each group node has its own hidden item template, which is cloned beside itself
				// once per item.
				var nodeBaseObject  = nodeParentTransform.FindChild("ButtonNodeItemBase").gameObject;
				//親オブジェクトを取得
				var parentObj = nodeBaseObject.transform.parent.gameObject;
				
				nodeBaseObject.SetActive(false);

				//名前
				nodeParentTransform.FindChild("PlateNodeName/NodeName").GetComponent<UnityEngine.UI.Text>().text = itemGroup.GroupName;
				//コンテンツ
				for (int i=0, cnt=limitItems.Count; i<cnt; ++i)
				{
					//データ取得
					var item = limitItems[i];

					GameObject node = null;

					node = this.InstantiateChild(nodeBaseObject, parentObj);
					node.SetActive (true);
					
					node.GetComponent<UI_ButtonNodeLimitedItem>().SetData(item);
				}
			}
			
			// Restores the active state saved before building.
			gameObject.SetActive(is_active_self);
		}
	}
}
