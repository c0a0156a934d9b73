/*
 * Shows a limited item as a gacha-ticket icon with a count label. Awake attaches the icon
 * controller to the Icon child, and SetData fills the label and the icon from the item's Amount
 * and Id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog {
	public class UI_ButtonNodeLimitedItem : MonoBehaviour {
	
		[SerializeField]private Text mNum;
		private UI_ItemIconController mIconCtrl;
		[HideInInspector]
		public LimitItemModel.Param mItemData;
	
		private void Awake() {
			var tf = transform;
			mIconCtrl = tf.FindChild("Icon").gameObject.AddComponent<UI_ItemIconController>();
		}
	
		public void SetData(LimitItemModel.Param data) {
			mItemData = data;
			UpdateNum(mItemData.Amount);
			mIconCtrl.SetData( mItemData.Id, UserPresentModel.PresentType.GachaTicket, false);
		}
	
		public void UpdateNum (int num) {
			// The count is not clamped here, so any int, negatives included, is shown as it is.
			mNum.text = string.Format("×{0}", num);
		}
	}
}
