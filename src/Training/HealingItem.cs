/*
 * Holds a stamina-recovery setting and, on Start, spawns its visual prefab as a child reset to the
 * local origin, unit scale and no rotation. When a layer 10 or 11 collider enters the trigger, it
 * sends OnHitHealingItem with itself to hitReceiver, if one is set, and then deactivates its own
 * object. CreateHealingEffect spawns a hit effect that is destroyed two seconds later.
 */
using UnityEngine;
using Soccer;
using Soccer.Common;

namespace Training
{
	public class HealingItem : MonoBehaviour
	{


		// 回復アイテムの回復タイプ
		public enum StaminaType
		{
			Max,
			Rate,	// スタミナの回復割合
			Value,	// スタミナの回復量
		}


		public StaminaType	staminaType = StaminaType.Max;

		public float staminaRate = 100.0f;
		public float staminaValue = 10000.0f;

		public Object	itemPrefab = null;
		public Object	hitEffectPrefab = null;
		public string	hitEffect_ABname;
		public GameObject hitReceiver = null;

		private GameObject mItemObj = null;

		public void SetStaminaTypeMax(){
			staminaType = StaminaType.Max;
		}
	    
		public void SetStaminaTypeRate(float rate){
			staminaType = StaminaType.Rate;
			staminaRate = rate;
		}
	    
		public void SetStaminaTypeValue(float value) {
			staminaType = StaminaType.Value;
			staminaValue = value;
		}

		void Start(){

			if(itemPrefab){
				mItemObj = Instantiate(itemPrefab) as GameObject;

				mItemObj.transform.SetParent(transform);
				mItemObj.transform.localPosition = Vector3.zero;
				mItemObj.transform.localScale = Vector3.one;
				mItemObj.transform.localRotation = Quaternion.identity;

			}
		}

		void OnTriggerEnter(Collider other){

			if(other.gameObject.layer == 10 || other.gameObject.layer == 11){

				if (hitReceiver) {
					hitReceiver.SendMessage("OnHitHealingItem",this);
				}

				// An inactive object gets no more trigger calls, so the item is collected only
				// once.
				gameObject.SetActive(false);
			}
		}

		public void CreateHealingEffect(Transform parent){
			GameObject effectObject = null;
			// A directly assigned prefab takes precedence over the asset named by
			// hitEffect_ABname.
			if (hitEffectPrefab) {
				effectObject = Instantiate(hitEffectPrefab) as GameObject;
			} else {
				// アセットバンドルで生成
				effectObject = TrainingObjectSetup.InstantiateObject(hitEffect_ABname);
			}

			if (effectObject != null) {
				// With a parent the effect sits at the parent's origin; without one it appears at
				// this item's world position and stays unparented.
				if(parent){
					effectObject.transform.SetParent(parent);
					effectObject.transform.localPosition = Vector3.zero;
				}else{
					effectObject.transform.position = transform.position;
				}
				Destroy(effectObject,2.0f);
			}
		}

		void OnDrawGizmos()
		{
			// The green placement cube is drawn only in the editor while not playing.
			if (Application.isPlaying) {
				return;
			}
			Gizmos.color = Color.green;
			Gizmos.DrawCube(transform.position, transform.localScale);
		}
	}
}
