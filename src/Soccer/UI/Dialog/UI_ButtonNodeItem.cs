/*
 * Shows an owned item as an icon with a count label. Awake attaches the icon controller to the
 * Icon child, so SetData depends on Awake having run first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog {
	public class UI_ButtonNodeItem : MonoBehaviour {
	
		[SerializeField]private Text mNum;
		private UI_ItemIconController mIconCtrl;
		[HideInInspector]
		public Soccer.UIScene.NodeItemData mItemData;
	
		private void Awake() {
			var tf = transform;
			mIconCtrl = tf.FindChild("Icon").gameObject.AddComponent<UI_ItemIconController>();
		}
	
		public void SetData (NodeItemData data) {
			mItemData = data;
			UpdateNum(mItemData.num);
			mIconCtrl.SetData( mItemData.id, UserPresentModel.PresentType.Item, false);
		}
	
		public void UpdateNum (int num) {
			// Clamps the shown count to 0..99999, so -3 shows ×0 and 123456 shows ×99999.
			mNum.text = string.Format("×{0}", Mathf.Clamp(num, 0, 99999));
		}
	}
}
