/*
 * Animates the roulette pointer as a damped swing. Awake makes it a frozen trigger box on layer 9,
 * and OnTriggerEnter kicks its angular velocity when a new collider enters while HitActive is set.
 * Update decays the velocity and the angle every frame, so the pointer flicks and settles back.
 */
using UnityEngine;
using Soccer.Common;

/// <summary>
/// RouArrow
/// </summary>
public class RouArrow : MonoBehaviour
{
	bool mHitActive;
	float mRotVel;
	float mCurrRot;

	[SerializeField]
	RouDisc discScr;

	Collider mLastHitCol;
	float mColClearTime;

	public bool HitActive {
		set { mHitActive = value; }
	}

	void Awake ()
	{
		// レイヤーをまとめてセットする
		TransformTool.SetLayerNo (this.gameObject.transform, 9);

		// Rigidbodyを生成する
		Rigidbody rigid = this.gameObject.AddComponent<Rigidbody> ();

		// すべてのスナップを無視する
		rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ
		| RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

		// 箱型のトリガー判定を生成する
		BoxCollider box = this.gameObject.AddComponent<BoxCollider> ();
		// isTriggerをtrueにする
		box.isTrigger = true;
		// 中心座標をルートの座標にする
		box.transform.position = this.gameObject.transform.position;
		// 大きさを調整する
		box.size = new Vector3 (0.05f, 0.05f, 0.4f);
	}

	void Update ()
	{
		// 回転制御.
		float fric = mCurrRot * 0.2f;
		// Both decays scale with 30 × deltaTime; at 30 fps the angle loses 20% and the velocity
		// 40% per frame.
		mCurrRot -= fric * 30 * Time.deltaTime;

		fric = mRotVel * 0.4f;
		mRotVel -= fric * 30 * Time.deltaTime;
		mCurrRot += mRotVel * Time.deltaTime;

		this.transform.rotation = Quaternion.Euler(0, mCurrRot + 180, 0);
	}

	void OnTriggerEnter (Collider col)
	{
		if (!mHitActive) {
			return;
		}

		// 当たったので、効果音を鳴らす
		Singleton<SoundUtil>.I.CallSound ("se_sys_102");

		// A repeated collider kicks again only after its re-entries have accumulated more than 0.2
		// s of deltaTime. For example, a speed rate of 1 adds 900 degrees per second.
		if (mLastHitCol != col) {
			mLastHitCol = col;
			mRotVel += 900 * discScr.GetSpeedRate ();
			mColClearTime = 0;
		} else {
			mColClearTime += Time.deltaTime;
			if (0.2f < mColClearTime) {
				mLastHitCol = null;
			}
		}
	}
}
