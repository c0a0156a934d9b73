/*
 * Builds a paged list of the user's owned items of one configured type, shown as group nodes that
 * each hold one button per item. SetUserCrystalData or SetTestData fills a two-level lookup from
 * page number to group id to item entries, plus an ordered list of the distinct page numbers, but
 * draws nothing. SetNode then clears the old nodes and builds the chosen page from that lookup.
 * The left and right buttons step the page through SetNode. Data must be loaded before SetNode
 * runs, otherwise the no-crystal text is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soccer.Common;
using static Soccer.Common.ItemModel;
using static Soccer.Common.ItemGroupModelAbstract;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_CrystalList : MonoBehaviour
	{
		[SerializeField]
		private GameObject	listNodeBase;
		[SerializeField]
		private Transform	listNodeParent;

		[SerializeField]
		private Button m_LeftButton;
		[SerializeField]
		private Button m_RightButton;
		[SerializeField]
		private Text m_CurrentPageText;
		[SerializeField]
		private Text m_MaxPageText;

		/// <summary>
		/// Position in mListIndexs rather than a page number itself; it stays -1 until the first
		/// SetNode call clamps it.
		/// </summary>
		private int mPageIndex = -1;

		[SerializeField]
		private Text m_NoCrystalText;

		[SerializeField]
		private ScrollRect mScroll;

		[SerializeField]
		private ItemType m_Type;

		private Dictionary<int, Param> mItemGroups;

		private readonly float NODE_SIZE_BASE = 165;
		private readonly int NODE_ROW_ITEM_MAX = 3;


		//crystalListData[pageno][itemgroup] 
		Dictionary<int, Dictionary<int, List<NodeItemData>>> mCrystalListData = new Dictionary<int, Dictionary<int, List<NodeItemData>>>();

		/// <summary>
		/// Distinct GroupPageNo values in the order items first appear, so position 0 is whichever
		/// page came first in the model, not the smallest number; pages 2, 0, 2 give [2, 0]. Each
		/// entry is a key of mCrystalListData.
		/// </summary>
		List<int> mListIndexs = new List<int>();
		
		
		
		
		
		private void Awake()
		{
			listNodeBase.SetActive(false);
		}
		
		public void OnClickLeft()
		{
			SetNode (mPageIndex-1);
		}
		
		public void OnClickRight()
		{
			SetNode (mPageIndex+1);
		}
		
		public void SetNode( int index = 0 )
		{
			//引数が設定されていない場合はそのまま
			if (index < 0){
				// A negative request, such as OnClickLeft on the first page, falls back to the
				// current position, so page 0 is redrawn rather than rejected.
				index = mPageIndex;
			}
			
			// Max(0, ...) keeps the upper bound at 0 for an empty list instead of -1.
			mPageIndex = Mathf.Clamp (index, 0 , Mathf.Max(0, mListIndexs.Count-1));
			
			//Scrollからの呼出に対応
			if (index != mPageIndex){
				// When clamping changed the request, nothing is redrawn: with 3 pages at position
				// 2, OnClickRight asks for 3, clamps to 2 and returns here. If mPageIndex is still
				// -1 and a negative index is passed, it becomes 0 but drawing is skipped.
				return;
			}
			
			m_RightButton.interactable = (mPageIndex < mListIndexs.Count-1);
			m_LeftButton.interactable  = (mPageIndex > 0);
			
			// Min keeps the label at 0 when there are no pages, where mPageIndex+1 alone would
			// show 1.
			m_CurrentPageText.text = Mathf.Min(mPageIndex+1, mListIndexs.Count).ToString();
			
			//登録ノード削除
			foreach (Transform node_t in listNodeParent) {
				// Every child except the hidden template is removed; Destroy takes effect after
				// the current frame, so it does not disturb this enumeration.
				if(node_t!=this.listNodeParent && node_t!=this.listNodeBase.transform)
					GameObject.Destroy (node_t.gameObject);
			}
			
			//コンテンツ表示
			if( mListIndexs.Count <= mPageIndex || !mCrystalListData.ContainsKey(mListIndexs[mPageIndex]) || mCrystalListData[mListIndexs[mPageIndex]].Keys.Count == 0 )
			{
				// Reached when there are no pages, or the page has no groups; the old nodes are
				// already gone, so only the message remains.
				m_NoCrystalText.enabled = true;
				return;
			}
			
			m_NoCrystalText.enabled = false;
			
			var isActiveSelf = gameObject.activeSelf;
			// The object is forced active while nodes are created, so new instances are active in
			// the hierarchy when SetData runs; the saved activeSelf is restored at the end.
			gameObject.SetActive(true);

			var groups = mCrystalListData[mListIndexs[mPageIndex]].Keys;
			foreach(var group in groups)
			{
				var nodeItemDataList = mCrystalListData[mListIndexs[mPageIndex]][group];
				var nodeParentObject = this.InstantiateChild(listNodeBase, this.listNodeParent.gameObject);
				nodeParentObject.SetActive (true);
				var nodeParentTransform   = nodeParentObject.transform;
				// Each group node carries its own hidden item template, and items are cloned next
				// to it under the same parent, one per entry.
				var nodeBaseObject  = nodeParentTransform.FindChild("ButtonNodeItemBase").gameObject;
				var parentObj = nodeBaseObject.transform.parent.gameObject;
				nodeBaseObject.SetActive(false);
				for (int i=0, cnt=nodeItemDataList.Count; i<cnt; ++i)
				{
					var nodeItemData = nodeItemDataList[i];
					// All entries in this list share one groupId, so each pass writes the same
					// group name to the title; mItemGroups must contain that id.
					nodeParentTransform.FindChild("PlateNodeName/NodeName").GetComponent<UnityEngine.UI.Text>().text = mItemGroups[nodeItemData.groupId].Name;
					var nodeObject = this.InstantiateChild(nodeBaseObject, parentObj);
					nodeObject.SetActive (true);
					nodeObject.name = "" + i;
					nodeObject.GetComponent<UI_ButtonNodeItem>().SetData(nodeItemData);
				}
			}

			//強制的にスクロール位置を左にする
			mScroll.normalizedPosition = Vector2.up;
			
			// The scroll was just reset to Vector2.up, which is x 0 (left edge) and y 1 (top);
			// this restores the active state saved before building.
			gameObject.SetActive(isActiveSelf);   
		}

			
		
		
		/// <summary>
		/// マスタ情報を設定
		/// </summary>
		/// <param name="mModel">Model.</param>

		public void SetUserCrystalData( Common.AjaxItemController.Get.Model.Param mModel )
		{
			// Everything is rebuilt from scratch, but mPageIndex is kept, so the following SetNode
			// call decides which page is shown.
			mCrystalListData.Clear();
			mItemGroups = mModel.itemGroups;


			mListIndexs.Clear();

			foreach (var item in mModel.items)	{
				//今回使用しないタイプのシステムは無視
				if (item.Type != (int)m_Type) continue;

				// Only items of m_Type reach here, and an item whose group entry is null is
				// skipped.
				var itemGroup = mModel.itemGroups[item.GroupId];
				if(itemGroup == null)
					continue;
				var nodeItemData = new NodeItemData ();

				// Items the user holds no record for are left out, so pages list only owned items,
				// with their Amount.
				Soccer.Common.UserItemModelAbstract.Param iu = mModel.userItems.Find (ui => ui .ItemId == item.Id);

				if ( iu==null ){ continue; }

				nodeItemData.num 		 = iu.Amount;
				nodeItemData.PageNo 	 = item.GroupPageNo;

				nodeItemData.name 		 = item.Name;
					
				nodeItemData.price		 = item.SellPrice;
				nodeItemData.description = item.Description;
				nodeItemData.id = item.Id;
				nodeItemData.groupId	 = item.GroupId;
					
					
				if ( !mListIndexs.Contains(nodeItemData.PageNo) )
				{
					mListIndexs.Add(nodeItemData.PageNo);
				}
					

				// Items are appended in model order, and the page dictionary and group list are
				// created on first use.
				if(this.mCrystalListData.ContainsKey(nodeItemData.PageNo))
				{
					if(this.mCrystalListData[nodeItemData.PageNo].ContainsKey(nodeItemData.groupId))
					{
						this.mCrystalListData[nodeItemData.PageNo][nodeItemData.groupId].Add(nodeItemData);
					}
					else
					{
						var nodeItemDataList = new List<NodeItemData>();
						nodeItemDataList.Add(nodeItemData);
						this.mCrystalListData[nodeItemData.PageNo].Add(nodeItemData.groupId, nodeItemDataList);
					}   
				}
				else
				{
					var nodeItemDataList = new List<NodeItemData>();
					nodeItemDataList.Add(nodeItemData);
					var groups = new Dictionary<int, List<NodeItemData>>();
					groups.Add(nodeItemData.groupId, nodeItemDataList);
					this.mCrystalListData.Add(nodeItemData.PageNo, groups);
				}
			}

			// The max label counts distinct pages, not items.
			m_MaxPageText.text = mListIndexs.Count.ToString();
		}


		/// <summary>
		/// Fills one page with one group holding one item. The item's group id 0 matches the group
		/// added to mItemGroups, so SetNode can find the title. The max page label is not updated.
		/// </summary>
		public void SetTestData()
		{
			mCrystalListData.Clear();
			mItemGroups = new Dictionary<int, Param>();
			mItemGroups.Add(0, new Param{ i = 0, n = "TestGroup", d="TestGroup", o = 0});
			mListIndexs.Clear();

			var nodeItemData = new NodeItemData ();
			nodeItemData.num = 100;
			nodeItemData.PageNo = 0;
			nodeItemData.name = "Test";
			nodeItemData.price = 100;
			nodeItemData.description = "Test";
			nodeItemData.id = 1;
			nodeItemData.groupId = 0;
			
			
			if ( !mListIndexs.Contains(nodeItemData.PageNo) )
			{
				mListIndexs.Add(nodeItemData.PageNo);
			}
			
			
			var nodeItemDataList = new List<NodeItemData>();
			nodeItemDataList.Add(nodeItemData);
			var groups = new Dictionary<int, List<NodeItemData>>();
			groups.Add(nodeItemData.groupId, nodeItemDataList);
			this.mCrystalListData.Add(nodeItemData.PageNo, groups);
		}
	}
}
