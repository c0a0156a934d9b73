/*
 * Holds the player's chosen supervision orders, one per slot node found under the dialog contents,
 * and lets any slot be swapped through a UI_SVOrderListDialog. mSVOrderIDList runs parallel to
 * mSVOrderNodeList by index. Init fills both from the master list and the initial IDs.
 * OnOrderChangeButton remembers the tapped slot and opens the list dialog, whose callback writes
 * the chosen ID back into that slot. Confirm hands the ID list to the SetCallBack callback and
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;

using SVOrderParam = Soccer.Common.SupervisionOrderModel.Param;
using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_SVOrderDialog : UI_DialogAbstract
	{
		List<SVOrderParam> mSVOrderMasterList;
		List<int> mSVOrderIDList;
		List<UI_SVOrderNode> mSVOrderNodeList;
		int mSelectNodeIdx;
		Action<List<int>> mCallBack;

		protected override void Awake ()
		{
			base.Awake ();

			mSVOrderNodeList = new List<UI_SVOrderNode> ();
			mSVOrderIDList = new List<int> ();

			// 監督指示のGameObjectを生成して、UI_SVOrderNodeのスクリプトを取得する
			var contents = GetComponent<UI_DialogWindowController> ().Contents.transform;
			var nodeCount = 0;
			// Collects Instruction_0, Instruction_1 and so on until the first missing index, so a
			// numbering gap ends the search. Each slot starts with ID 0.
			while (true)
			{
				var target_node = contents.FindChild ("Instruction_" + nodeCount);
				if (null != target_node)
				{
					mSVOrderNodeList.Add (target_node.GetComponent<UI_SVOrderNode> ());
					mSVOrderIDList.Add (0);
				}
				else
				{
					break;
				}
				++nodeCount;
			}
			mSelectNodeIdx = 0;
		}

		public override void Open ()
		{
			Soccer.UI.Tutorial.TutorialProgress.FirstStamenCoach ();
		}

		/// <summary>
		/// マスターリストを設定して、ノードをUpdateする
		/// </summary>
		public void Init (List<SVOrderParam> svorder_master_list, List<int> init_data)
		{
			// 監督指示のマスターリストを設定する
			mSVOrderMasterList = svorder_master_list;

			// ノードを更新する
			for (int i = 0, max = mSVOrderNodeList.Count; i < max; ++i)
			{
				// init_data needs at least one entry per slot. An ID missing from the master list
				// leaves that slot's node and ID untouched.
				var param = mSVOrderMasterList.Find (x => x.Id == init_data [i]);
				if (param == null)
				{
					continue;
				}
				mSVOrderNodeList [i].UpdateNode (param);
				mSVOrderIDList [i] = init_data [i];
			}
		}

		public void SetCallBack (Action<List<int>> callback)
		{
			mCallBack = callback;
		}

		public override void Close ()
		{
			GameObject.Destroy (this.gameObject);
		}

		public void OnCloseButton ()
		{
			Close ();
		}

		/// <summary>
		/// はい
		/// </summary>
		public void OnConfirmButton ()
		{
			Action.CallOnce (ref mCallBack, mSVOrderIDList);
			Close ();
		}

		public void OnOrderChangeButton (int idx)
		{
			mSelectNodeIdx = idx;
			var dialog = UIManager.I.CreateDialog<UI_SVOrderListDialog> (ResourceInfo.UI.DeckStatusDialog.CreateSVOrderListDialog (), true);
			// The list dialog gets the live ID list and uses it to mark orders already chosen in
			// any slot.
			dialog.Init (mSVOrderMasterList, mSVOrderIDList);
			dialog.SetCallBack (OnSelectSVOrderCallback);
			dialog.Open ();
		}

		/// <summary>
		/// 選択したとき
		/// </summary>
		public void OnSelectSVOrderCallback (int order_no)
		{
			// If order_no isn't in the master list, UpdateNode receives null while the ID is still
			// stored.
			var param = mSVOrderMasterList.Find (x => x.Id == order_no);
			mSVOrderIDList [mSelectNodeIdx] = order_no;
			mSVOrderNodeList [mSelectNodeIdx].UpdateNode (param);
		}
	}
}
