/*
 * Runs one crystal slot that shows an icon, the needed count and the owned count. Awake adds a
 * normal icon controller and a second one on the "Disable" child, and writes zero counts. InitData
 * sets the crystal and owned count and starts the slot disabled. UpdateData later writes the
 * needed count and toggles the overlay. InitData must come first so mHaveNumCount is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer;
using Soccer.Common;

namespace Soccer.UI.Dialog{
	public class UI_TrainingCrystal : MonoBehaviour {
	#region Private Field
		private int mCrystalId;
		private UI_ItemIconController mIconCtrl;
		private UI_ItemIconController mIconDisableCtrl;

		[SerializeField] private Text mNeedNum;
		[SerializeField] private Text mHaveNum;

		private int mHaveNumCount;

		private GameObject mDisableObj;
	#endregion

		void Awake () {
			Transform tr = transform;
			mIconCtrl	= gameObject.AddComponent<UI_ItemIconController>();

			mNeedNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_CRYSTAL_NEEDCOUNT,0);
			mHaveNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT,0);

			mDisableObj = tr.FindChild("Disable").gameObject;
			mIconDisableCtrl = mDisableObj.AddComponent<UI_ItemIconController>();

			// -1 marks that no crystal is set yet.
			mCrystalId = -1;
		}
		
		public void InitData(int crystal_id , int have_num){
			mCrystalId = crystal_id;
			mIconCtrl.SetData(mCrystalId,UserPresentModel.PresentType.Item, false);
			mIconDisableCtrl.SetData(mCrystalId,UserPresentModel.PresentType.Item, false);
			mNeedNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_CRYSTAL_NEEDCOUNT,0);
			mHaveNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT,Mathf.Clamp(have_num,0,99999));
			mHaveNumCount   = have_num;
			mDisableObj.SetActive(true);
		}

		public void UpdateData(int crystal_id , int need_num , bool is_disable){
			// Only the main icon reloads on an id change; the disabled icon keeps the id from
			// InitData.
			if(mCrystalId != crystal_id){
				mCrystalId = crystal_id;
				mIconCtrl.SetData(mCrystalId,UserPresentModel.PresentType.Item, false);
			}
			mNeedNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_CRYSTAL_NEEDCOUNT,Mathf.Clamp(need_num,0,999));
			// Need 5 with 3 owned picks the over format; the needed count is clamped to 0..999 and
			// the owned count to 0..99999.
			if(need_num>mHaveNumCount){
				mHaveNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT_OVER,Mathf.Clamp(mHaveNumCount,0,99999));
			}else{
				mHaveNum.text	= Singleton<TextManager>.I.Translate(Lang.TRAINING_SPIRITS_HAVECOUNT,Mathf.Clamp(mHaveNumCount,0,99999));
			}
			mDisableObj.SetActive(is_disable);
		}
	}
}
