/*
 * Lists every supervision order as a clone of a hidden template node, marks the ones already
 * chosen, and filters the list by attack, defense or special type. Awake finds the three tab
 * cursors and the template through fixed paths under the dialog contents. Init clones one node per
 * order and then selects the attack tab. Filtering only toggles whether nodes are active, so nodes
 * are built once per Init. Picking a node passes its orderNo to the SetCallBack callback and
 * closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;

using SVOrderModelParam = Soccer.Common.SupervisionOrderModel.Param;
using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_SVOrderListDialog : UI_DialogAbstract
	{
		/// <summary>
		/// どの種類の監督指示か
		/// </summary>
		public enum INSTRUCTION_FILTER
		{
			/// <summary>
			/// Each node's orderType is cast to this enum, so these numbers must match that field.
			/// NONE nodes show under every tab.
			/// </summary>
			NONE = 0,
			ATTACK,
			DEFENSE,
			SPECIAL
		}

		List<int> mSelectedSVOrderIDList = null;
		System.Action<int> mCallBack;
		INSTRUCTION_FILTER mFilteredType;
		UnityEngine.GameObject mNodeBase;
		UnityEngine.Transform mNodeParent;

		GameObject mAttackTypeCursor;
		GameObject mDefenseTypeCursor;
		GameObject mSpecialTypeCursor;

		/// <summary>
		/// Clone names must not start with NODE_BASE_NAME, or filtering would skip them.
		/// </summary>
		readonly string NODE_NAME_BASE = "Node_";
		/// <summary>
		/// Used both to find the template in Awake and to skip it while filtering.
		/// </summary>
		readonly string NODE_BASE_NAME = "InstructionNodeBase";

		protected override void Awake ()
		{
			base.Awake ();

			var contents = GetComponent<UI_DialogWindowController> ().Contents.transform;
			mAttackTypeCursor	= contents.FindChild ("ButtonAttackType/Label/SelectedCursor").gameObject;
			mDefenseTypeCursor	= contents.FindChild ("ButtonDefenseType/Label/SelectedCursor").gameObject;
			mSpecialTypeCursor	= contents.FindChild ("ButtonSpecialType/Label/SelectedCursor").gameObject;
		
			mNodeBase = contents.FindChild ("ScrollView/Content/" + NODE_BASE_NAME).gameObject;
			// The template stays hidden; only clones are ever shown.
			mNodeBase.SetActive (false);
			mNodeParent = mNodeBase.transform.parent;
		}

		public override void Open ()
		{
		}

		/// <summary>
		/// パラメータを設定して、ノードを生成する
		/// </summary>
		public void Init (List<SVOrderModelParam> instruction_data_list, List<int> instruction_id_list)
		{
			mFilteredType = INSTRUCTION_FILTER.ATTACK;
			mSelectedSVOrderIDList = instruction_id_list;

			var parent = mNodeParent.gameObject;
			for (int i = 0, max = instruction_data_list.Count; i < max; ++i)
			{
				var data = instruction_data_list [i];
				var go = this.InstantiateChild (mNodeBase, parent);
				go.SetActive (true);
				// For example, the fourth order becomes Node_3.
				go.name = string.Format ("{0}{1}", NODE_NAME_BASE, i);
				var node = go.GetComponent<UI_OrderNode> ();
				// Selected means the order's Id already sits in any slot of the caller's list.
				var selected = mSelectedSVOrderIDList.Exists (x => x == data.Id);
				node.SetNodeData (data, selected);
			}
			// Must run after cloning so the new nodes get filtered.
			UpdateSelectedCursor (true, false, false);
			FilteringOrderList ();
		}

		public void SetCallBack (System.Action<int> callback)
		{
			mCallBack = callback;
		}

		public override void Close ()
		{
			GameObject.Destroy (this.gameObject);
		}

		/// <summary>
		/// 指定した種類の監督指示だけコンテンツに残す
		/// </summary>
		private void FilteringOrderList ()
		{
			foreach (Transform tr in mNodeParent)
			{
				if (tr == mNodeParent)
				{
					continue;
				}
				if (tr.name.StartsWith (NODE_BASE_NAME))
				{
					continue;
				}
				var node = tr.GetComponent<UI_OrderNode> ();
				var filter = (INSTRUCTION_FILTER)node.orderType;
				// For example, with DEFENSE chosen, DEFENSE and NONE nodes are active and ATTACK
				// and SPECIAL nodes are hidden.
				tr.gameObject.SetActive (mFilteredType == filter || filter == INSTRUCTION_FILTER.NONE);
			}
		}

		/// <summary>
		/// 選択ボタンのアニメーション
		/// </summary>
		/// <param name="on_attack">If set to <c>true</c> on attack.</param>
		/// <param name="on_defense">If set to <c>true</c> on defense.</param>
		/// <param name="on_special">If set to <c>true</c> on special.</param>
		private void UpdateSelectedCursor (bool on_attack, bool on_defense, bool on_special)
		{
			mAttackTypeCursor.SetActive (on_attack);
			mDefenseTypeCursor.SetActive (on_defense);
			mSpecialTypeCursor.SetActive (on_special);
		}

		/// ======================================================================
		/// OnClick CallBack
		/// ======================================================================
		public override void OnBackButton ()
		{
			Close ();
		}

		/// <summary>
		/// リストから監督指示を選択したらプレイヤー選択画面に戻る
		/// </summary>
		public void OnSelectOrderButton (UI_OrderNode node)
		{
			// UI_SVOrderDialog treats this orderNo as a master-list Id.
			Action.CallOnce (ref mCallBack, node.orderNo);
			Close ();
		}

		public void OnFilterAttackTypeButton ()
		{
			// The type must be set before FilteringOrderList, which reads it; the other two filter
			// buttons follow the same order.
			mFilteredType = INSTRUCTION_FILTER.ATTACK;
			UpdateSelectedCursor (true, false, false);
			FilteringOrderList ();
		}

		public void OnFilterDefenseTypeButton ()
		{
			mFilteredType = INSTRUCTION_FILTER.DEFENSE;
			UpdateSelectedCursor (false, true, false);
			FilteringOrderList ();
		}

		public void OnFilterSpecialTypeButton ()
		{
			mFilteredType = INSTRUCTION_FILTER.SPECIAL;
			UpdateSelectedCursor (false, false, true);
			FilteringOrderList ();
		}
	}
}
