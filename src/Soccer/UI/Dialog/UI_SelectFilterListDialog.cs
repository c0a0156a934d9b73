/*
 * Shows a list of on/off filter toggles and returns the final selection. Init copies the incoming
 * flags into mIsSelectList. A coroutine then clones one node per name from a hidden template, one
 * per frame. Each node reports toggles through OnSelectFilter, which writes into mIsSelectList by
 * index. OK passes mIsSelectList to onOK, the close button calls onClose with nothing, and both
 * destroy the dialog. ClearPresetList can trim the preset names before the name-less Init uses
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;

using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_SelectFilterListDialog : UI_DialogAbstract
	{
		public List<bool>	mIsSelectList = null;

		[SerializeField] Transform mFilterNodeBase;
		[SerializeField] List<string> mPresetFilterNameList;

		public System.Action onClose = null;
		public System.Action<List<bool>> onOK = null;

		protected override void Awake()
		{
			base.Awake();

			mFilterNodeBase.gameObject.SetActive(false);
		}

		public override void Open()
		{
		}

		public override void Close()
		{
			GameObject.Destroy(this.gameObject);
		}

		/// <summary>
		/// プリセットの国籍が使っていないなら除外する.
		/// </summary>
		/// <param name="exist_list"></param>
		public void ClearPresetList(bool[] exist_list)
		{			
			// Walks backwards so removals don't shift entries still to be checked. For example,
			// [true,false,true] on [A,B,C] leaves [A,C]. exist_list can't be longer than the
			// preset list.
			for (int i = exist_list.Length - 1; i >= 0; i--)
			{
				if (!exist_list[i])
				{
					mPresetFilterNameList.RemoveAt(i);
				}
			}
		}

		public void Init(List<bool> selected_list)
		{
			// キャッシュ.
			mIsSelectList = new List<bool>(selected_list.Count);

			for (int i = 0; i < selected_list.Count; i++)
			{
				mIsSelectList.Add(selected_list[i]);
			}

			// ノードを生成.
			StartCoroutine(MakeNode(mPresetFilterNameList, selected_list, null));
		}

		public void Init(List<string> filter_name_list, List<bool> selected_list, List<int> club_id_list = null)
		{
			// キャッシュ.
			mIsSelectList = new List<bool>(filter_name_list.Count);

			for (int i = 0; i < filter_name_list.Count; i++)
			{
				mIsSelectList.Add(selected_list[i]);
			}

			// ノードを生成.
			StartCoroutine(MakeNode(filter_name_list, selected_list, club_id_list));
		}

		IEnumerator MakeNode(List<string> filter_name_list, List<bool> selected_list, List<int> club_id_list)
		{
			var node_base = mFilterNodeBase.gameObject;
			var node_parent = mFilterNodeBase.transform.parent.gameObject;
			for (int i = 0; i < filter_name_list.Count; i++)
			{
				var node = this.InstantiateChild(node_base, node_parent);
				node.SetActive(true);

				var cmp = node.GetComponent<UI_FilterNode>();
				// When given, club_id_list is indexed in step with the names.
				if (club_id_list != null)
				{
					// The index i becomes the filter_id that the node later passes to
					// OnSelectFilter.
					cmp.SetNodeData(filter_name_list[i], i, selected_list[i], this.OnSelectFilter, club_id_list[i]);
				}
				else
				{
					cmp.SetNodeData(filter_name_list[i], i, selected_list[i], this.OnSelectFilter);
				}
				//UI負荷軽減のため1つ作るごとにいったんUpdate処理を返す.
				yield return null;
			}
		}

		public void OnClose()
		{
			Action.Call(this.onClose);
			Close();
		}

		public void OnOK()
		{
			Action.Call(this.onOK, mIsSelectList);
			Close();
		}

		/// <summary>
		/// 全てオン.
		/// </summary>
		public void OnAllOn()
		{
			var contents = mFilterNodeBase.transform.parent.gameObject;
			foreach (Transform tr in contents.transform)
			{
				// Only active children are touched, which leaves out the hidden template.
				if (tr.gameObject.activeSelf)
				{
					var node = tr.GetComponent<UI_FilterNode>();
					// Only unselected nodes get OnSelect here; OnAllOff makes the identical call
					// on selected nodes.
					if (!node.IsSelected())
					{
						node.OnSelect(false);
					}
				}
			}
		}

		/// <summary>
		/// 全てオフ.
		/// </summary>
		public void OnAllOff()
		{
			var contents = mFilterNodeBase.transform.parent.gameObject;
			foreach (Transform tr in contents.transform)
			{
				if (tr.gameObject.activeSelf)
				{
					var node = tr.GetComponent<UI_FilterNode>();
					if(node.IsSelected())
					{
						node.OnSelect(false);
					}
				}
			}
		}

		/// <summary>
		/// 選択が変わった.
		/// </summary>
		/// <param name="filter_id"></param>
		/// <param name="is_selected"></param>
		public void OnSelectFilter(int filter_id, bool is_selected)
		{
			// filter_id is the node's position from MakeNode, so it indexes mIsSelectList
			// directly.
			mIsSelectList[filter_id] = is_selected;
		}
	}
}
