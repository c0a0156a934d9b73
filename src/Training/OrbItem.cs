/*
 * Spawns its orb prefab as a child on Start. When a layer 10 or 11 collider enters, it tells
 * hitReceiver, if set, which kind of orb was hit, then deactivates itself so it fires only once.
 * CreateHitEffect places a hit effect, destroyed after two seconds, under a given parent or at the
 * orb's position.
 */
using UnityEngine;
using Soccer;
using Soccer.Common;

namespace Training
{
	public class OrbItem : MonoBehaviour
	{


		// オーブの種類
		public enum OrbType
		{
			Bule,
			Red,
		}

	    
		public OrbType	orbType = OrbType.Bule;

		public Object	orbPrefab = null;
		public Object	hitEffectPrefab = null;
		public string	hitEffect_ABname;
		public GameObject hitReceiver = null;

		private GameObject mItemObj = null;

		void Start(){

			if(orbPrefab){
				mItemObj = Instantiate(orbPrefab) as GameObject;

				mItemObj.transform.SetParent(transform);
				mItemObj.transform.localPosition = Vector3.zero;
				mItemObj.transform.localScale = Vector3.one;
				mItemObj.transform.localRotation = Quaternion.identity;

			}
		}

		void OnTriggerEnter(Collider other){

			if(other.gameObject.layer == 10 || other.gameObject.layer == 11){

				if (hitReceiver) {
					// Only Red is singled out, so Bule and any type added later send OnHitOrbItem.
					if( orbType == OrbType.Red ){
						hitReceiver.SendMessage("OnHitRedOrbItem",this);
					}else {
						hitReceiver.SendMessage("OnHitOrbItem",this);
					}
				}

				gameObject.SetActive(false);
			}
		}

		public void CreateHitEffect(Transform parent){
			GameObject effectObject = null;
			if (hitEffectPrefab) {
				effectObject = Instantiate(hitEffectPrefab) as GameObject;
			} else {
				// アセットバンドルで生成
				effectObject = TrainingObjectSetup.InstantiateObject(hitEffect_ABname);
			}

			if (effectObject != null) {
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
			if (Application.isPlaying) {
				return;
			}
			// The blue cube marks orbs in the scene view only while not playing.
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(transform.position, transform.localScale);
		}
	}
}
