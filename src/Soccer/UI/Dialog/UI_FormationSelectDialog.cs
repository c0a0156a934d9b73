/*
 * A formation picker: Awake maps each child of FormationList to a 1-based formation id, Init
 * highlights the current id, and a selection highlights the chosen node, hands its id to the
 * callback from SetCallBack, then destroys the dialog.
 */
namespace Soccer.UI.Dialog
{
	using System;
	using System.Collections.Generic;
	using Soccer.Common;
	using Soccer.Common.Util;
	using Soccer.UI;

	public class UI_FormationSelectDialog : UI_DialogAbstract
	{
		private Dictionary<int, UI_FormationNode> mFormationNodeMap;

		[UnityEngine.SerializeField]
		private int mSelectedFormationId;
		private System.Action<int> mCallBack;
		private UI_DeckStatusDialog.onSubmitDialogAutoDeck mSubmitDialogAutoDeck;

		protected override void Awake()
		{
			base.Awake();

			mFormationNodeMap = new Dictionary<int, UI_FormationNode>();

			UnityEngine.Transform _contents = this.GetComponent<UI_DialogWindowController>().Contents.transform;
			UnityEngine.Transform _postion_list = _contents.FindChild("FormationList");
			for (int i = 0, loopMax = _postion_list.childCount; i < loopMax; ++i)
			{
				// Keys start at 1, so four children give ids 1 to 4; an id outside that range
				// leaves every node inactive.
				mFormationNodeMap.Add(i + 1, _postion_list.GetChild(i).GetComponent<UI_FormationNode>());
			}
		}

		public override void Open()
		{
			Soccer.UI.Tutorial.TutorialProgress.FirstStamenFormation();
		}

		public void Init(int selected_formation_id)
		{
			mSelectedFormationId = selected_formation_id;

			// Passes false so the initial highlight runs with call_SE off.
			UpdateSelectedFormationFocus(false);
		}

		public void SetCallBack(System.Action<int> callback)
		{
			mCallBack = callback;
		}

		public override void Close()
		{
			// Closing destroys the dialog object.
			UnityEngine.GameObject.Destroy(this.gameObject);
		}

		private void UpdateSelectedFormationFocus(bool call_SE = true)
		{
			foreach (var _formation_node in mFormationNodeMap)
			{
				_formation_node.Value.UpdateActive(_formation_node.Key == mSelectedFormationId, call_SE);
			}
		}

		public void OnCloseButton()
		{
			this.Close();
		}

		public void OnHelpButton()
		{

		}

		public void OnSelectFormation(int formation_idx)
		{
			// Re-selecting the current formation skips the refresh but still reports the id and
			// closes.
			if (mSelectedFormationId != formation_idx)
			{
				mSelectedFormationId = formation_idx;
				UpdateSelectedFormationFocus();
			}

			// コールバック呼び出し
			Soccer.Common.Util.Action.CallOnce(ref mCallBack, mSelectedFormationId);

			// ダイアログクローズ
			this.Close();
		}
	}
}
