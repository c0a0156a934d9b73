/*
 * Keeps the stadium's box collider switched on only while the ball is within 20 units of where
 * this object stood at Start, measured with the ball's height set to zero. Start turns the
 * collider off. Until the game manager returns a ball object, Update keeps polling for it and the
 * collider stays off.
 */
using UnityEngine;

/// <summary>
/// スタジアムの当たり判定(座標が変化した時だけ)
/// </summary>
public class BaseballStadiumCol : MonoBehaviour {
	const float CheckBallDistance = 20f;

	// ボールのトランスフォームを所持しているか
	bool mIsBallTransform;
	Transform mBallTransform;

	[SerializeField]
	BoxCollider mBoxCol;

	Vector3 mMyPos;

	void Start ()
	{
		mMyPos = transform.position;
		mIsBallTransform = false;
		SetColEnable (false);
	}

	// Update is called once per frame
	void Update () {
		if (!mIsBallTransform) {
			// ボールを持っていない
			var ballGo = Singleton<GameManagerScript>.I.GetBallGo ();
			if (ballGo != null) {
				mIsBallTransform = true;
				mBallTransform = ballGo.transform;
			}
		} else {
			// Y軸は無視
			var ballPos = mBallTransform.position;
			ballPos.y = 0f;
			// 距離の判定
			float distance = Vector3.Distance (mMyPos, ballPos);
			// 判定のOn.Off
			SetColEnable ( distance < CheckBallDistance );
		}
	}

	void SetColEnable(bool enable)
	{
		// Writes only on a change, so calling this every frame does not touch the collider's state
		// needlessly.
		if (mBoxCol.enabled != enable) {
			mBoxCol.enabled = enable;
		}
	}
}
