/*
 * Stores a panel's stamina effect type and amount. On trigger entry by a layer 10 or 11 collider,
 * it sends OnHitBlock with itself to hitReceiver when one is set, and it stays active after a hit.
 */
using UnityEngine;

public class TrainingBlock : MonoBehaviour {
	
	// パネルの種類
	public enum StaminaType
	{
		None,
		Rate,	// スタミナの回復割合
		Value,	// スタミナの回復量
	};

	public GameObject 	hitReceiver = null;

	public StaminaType	staminaType = StaminaType.None;
	public float		staminaRate = 0.0f;
	public float		staminaValue = 0.0f;

    /// <summary>
    /// 足止めパネル.
    /// </summary>
	public void SetStaminaTypeNone() {
		staminaType = StaminaType.None;
	}
	public void SetStaminaTypeRate(float rate){
		staminaType = StaminaType.Rate;
		staminaRate = rate;
	}
    /// <summary>
    /// ジャンプ回復パネル.
    /// </summary>
	public void SetStaminaTypeValue(float value) {
		staminaType = StaminaType.Value;
		staminaValue = value;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 10 || other.gameObject.layer == 11){

			if (hitReceiver) {
				hitReceiver.SendMessage("OnHitBlock",this);
			}
		}
	}
}
