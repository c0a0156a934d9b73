/*
 * Runs one cell of a training gauge. It toggles the filled, adding and skill-icon children and
 * reports its index through onTouch when pressed or entered during a touch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Soccer.Common;

namespace Soccer.UI.Dialog{
	public class UI_TrainingGuage : MonoBehaviour , IPointerDownHandler, IEventSystemHandler, IPointerEnterHandler {
	#region Private Field
		private int mIdx;
		private GameObject mFilledObj;
		private GameObject mAddingObj;
		private GameObject mSkillOpenObj;
	#endregion

	#region Event
		public System.Action<int> onTouch;
	#endregion

		void Awake () {
			Transform tr = transform;
			mFilledObj = tr.FindChild("Filled").gameObject;
            mAddingObj = tr.FindChild("Adding").gameObject;
			mSkillOpenObj = tr.FindChild("IconSkill").gameObject;
            mAddingObj.SetActive(false);
		}
		
		public void Init(int idx, bool is_filled , int is_skill_open){
			mIdx = idx;
			mFilledObj.SetActive(is_filled);


            var rays = GetComponentsInChildren<UnityEngine.UI.Graphic>(true);
            for(int i=0; i<rays.Length; ++i)
            {
                // Filled cells stop taking raycasts, so only unfilled cells can be touched.
                rays[i].raycastTarget = !is_filled;
            }

            
            // The skill icon shows only on unfilled cells whose skill value is 0 or more.
            bool isopen = !is_filled && is_skill_open >= 0;
			if(isopen)
            {
				mSkillOpenObj.GetComponentInChildren<ImageSelector>().SetImage(-1);
				mSkillOpenObj.SetActive(true);
			}else{
				mSkillOpenObj.SetActive(false);
			}
        }

		/// <summary>
		/// The adding overlay is never shown over an active filled cell.
		/// </summary>
		public void ChangeAddingGauge(bool is_on){
			if(!mFilledObj.activeInHierarchy){
				mAddingObj.SetActive(is_on);
			}
		}

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Requires an active touch, so sliding a finger across cells reports each one, while a
            // mouse hover alone does nothing.
            if (Input.touchCount > 0)
            {
                Util.Action.Call(onTouch, mIdx);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Input.touchCount > 0)
            {
                Util.Action.Call(onTouch, mIdx);
            }
        }
    }
}
