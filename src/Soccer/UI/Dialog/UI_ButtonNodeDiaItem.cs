/*
 * Shows a purchasable item as an icon: Awake attaches an icon controller to the BG/Icon child, and
 * SetData keeps the item and hands its id to that controller as an item-type present.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
	public class UI_ButtonNodeDiaItem : MonoBehaviour {
		private UI_ItemIconController mIconCtrl;
		public Soccer.UIScene.NodeItemData mItemData;
		
		private void Awake() {
			var tf = transform;
			mIconCtrl = tf.FindChild("BG/Icon").gameObject.AddComponent<UI_ItemIconController>();
		}
		
		public void SetData(NodeItemData data) {
			mItemData = data;
			mIconCtrl.SetData( mItemData.id, UserPresentModel.PresentType.Item, false);
		}
	}
}
