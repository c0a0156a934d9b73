/*
 * One selectable town location entry. It stores an id and label from SetData, shows or hides its
 * selection markers, and reports its id through onSelect when clicked.
 */
namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	using UnityEngine;
	using UnityEngine.UI;
	using Soccer.Common;

	public class UI_TownLocationNode : MonoBehaviour
	{
		[SerializeField]
		Text mTextLabel;

		[SerializeField]
		GameObject mSelectedIcon;

		[SerializeField]
		GameObject mSelectedForcus;

		int mId;

		#region Public members

		public System.Action<int> onSelect;

		public int id { get { return this.mId; } }
		#endregion

		#region Public methods

		public void SetData(int id, string name)
		{
			mTextLabel.text = name;
			mId = id;
		}

		/// <summary>
		/// The icon and the focus marker are always toggled together.
		/// </summary>
		public void SetSelected(bool is_selected)
		{
			mSelectedIcon.SetActive(is_selected);
			mSelectedForcus.SetActive(is_selected);
		}
		#endregion

		//====================================
		// Event handler
		//====================================
		public void OnSelect () {
			Common.Util.Action.Call<int>(this.onSelect, this.mId);
		}
	}
}
