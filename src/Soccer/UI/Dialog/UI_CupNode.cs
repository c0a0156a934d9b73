/*
 * Displays one cup row. SetData stores the row index and shows the cup's name, description and
 * icon. OnSelect passes that index to onSelect.
 */
namespace Soccer.UI.Dialog
{
	using UnityEngine;
	using UnityEngine.UI;

	using Soccer.Common;
	using Soccer.Common.Util;
	using Soccer.UI;

	public class UI_CupNode : MonoBehaviour
	{
		[SerializeField]
		Text mTextTitle;
		[SerializeField]
		Text mTextDescription;

		UI_ItemIconController mIconCtrl;

		int mIdx;

		#region Public members

		public System.Action<int> onSelect;
		#endregion

		void Awake()
		{
			// The icon controller is added at runtime here, so SetData only works once Awake has
			// run.
			mIconCtrl =  transform.FindChild("PlateIcon/Icon").gameObject.AddComponent<UI_ItemIconController>();
		}

		public void SetData(int idx, UI_CupListDialog.CupModelParam data)
		{
			mIdx = idx;

			mTextTitle.text = data.name;
			mTextDescription.text = data.description;
			mIconCtrl.SetData(data.iconId, UserPresentModel.PresentType.TownBuilding, false);
		}

		//====================================
		// Event handler
		//====================================
		public void OnSelect()
		{
			Action.Call<int>(this.onSelect, mIdx);
		}
	}
}
