/*
 * Calls the hit callback when the ball, not held by a player, passes from one side of this goal's
 * z plane to the other inside the mouth width and height. Update compares the ball's side with the
 * side from the previous frame. Init must run first, because Update does nothing without a
 * callback.
 */
using UnityEngine;

/// <summary>
/// トレーニング（フォーメーション）の小さいゴール。ボールがゴールの幅・高さの中でゴールの面を越えたら hitCallBack を呼ぶ。
/// </summary>
public class MiniGoalScript : MonoBehaviour
{
	private float mGoalSize;
	private float mGoalHeight;
	private System.Action mHitCallBack;
	private float mLastSide;
	private bool mHasLast;

	public void Init(float goalSize, float goalHeight, System.Action hitCallBack)
	{
		mGoalSize = goalSize;
		mGoalHeight = goalHeight;
		mHitCallBack = hitCallBack;
		mHasLast = false;
	}

	void Update()
	{
		GameManagerScript gm = (mHitCallBack != null) ? Singleton<GameManagerScript>.I : null;
		BallScript ball = (gm != null) ? gm.GetBallScr() : null;
		if (ball == null)
		{
			return;
		}
		// ゴールの面（ゴールの z）のどちら側にボールがあるか
		Vector3 pos = ball.transform.position;
		Vector3 goalPos = transform.position;
		float side = Mathf.Sign(pos.z - goalPos.z);
		bool inMouth = Mathf.Abs(pos.x - goalPos.x) < mGoalSize * 0.5f && pos.y < mGoalHeight;
		if (mHasLast && side != mLastSide && inMouth && !ball.IsFitPlayer())
		{
			mHitCallBack();
		}
		mLastSide = side;
		mHasLast = true;
	}
}
