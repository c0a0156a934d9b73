using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// 並び替え用タブ.
	/// </summary>
	public class UI_SortButtonNode : MonoBehaviour
	{
		/// <summary>
		/// フォーカスオブジェクト.
		/// </summary>
		private RectTransform mFocusObj;

		/// <summary>
		/// 選択ID.
		/// </summary>
		private int mSelectedId;

		/// <summary>
		/// 選択時のイベント.
		/// </summary>
		public Action<int> onSelect;

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			this.mFocusObj = this.transform.FindChild("Focus").GetComponent<RectTransform>();
		}

		/// <summary>
		/// Idを設定します.
		/// </summary>
		/// <param name="id"></param>
		public void SetId(int id)
		{
			this.mSelectedId = id;
		}

		/// <summary>
		/// フォーカス設定.
		/// </summary>
		/// <param name="is_on"></param>
		public void SetForcus(bool is_on)
		{
			this.mFocusObj.gameObject.SetActive(is_on);
			// Moves the focus to the end of its siblings so it draws over the tab's other
			// children.
			this.mFocusObj.SetAsLastSibling();
		}

		/// <summary>
		/// 選択が行われた際のイベント.
		/// </summary>
		public void OnSelect()
		{
			// Passes the id from SetId, or 0 if it was never set.
			Soccer.Common.Util.Action.Call(onSelect, this.mSelectedId);
		}
	}
}
