/*
 * Latches a goal when the ball, not held by a player, crosses this goal's line between the posts
 * and under the bar. Callers poll IsGoalInBall until Reset clears the latch.
 */
using UnityEngine;

/// <summary>
/// 試合のゴール。ボールがこのゴールのゴールライン（ゴールの z）をポストの間・バーの下で越えたらゴールインとする。
/// </summary>
public class GoalScript : MonoBehaviour
{
	private bool mIsGoalIn;
	private bool mTapCalEnable;

	/// <summary>ゴールのオブジェクト（プレハブの root）に GoalScript を付ける</summary>
	public static GoalScript AddScript(GameObject goalGo)
	{
		return goalGo.AddComponent<GoalScript>();
	}

	public void Reset()
	{
		mIsGoalIn = false;
	}

	/// <summary>PK・FKのタップでのゴール狙いを有効にする</summary>
	public void SetTapCalEnable(bool enable)
	{
		mTapCalEnable = enable;
	}

	public bool IsTapCalEnable()
	{
		return mTapCalEnable;
	}

	public bool IsGoalInBall()
	{
		return mIsGoalIn;
	}

	void Update()
	{
		// Once latched, gm is null, so Update returns early until Reset.
		GameManagerScript gm = mIsGoalIn ? null : Singleton<GameManagerScript>.I;
		FieldScript field = Singleton<FieldScript>.I;
		BallScript ball = (gm != null) ? gm.GetBallScr() : null;
		if (ball == null || field == null || ball.IsFitPlayer())
		{
			return;
		}
		Vector3 goalPos = transform.position;
		Vector3 pos = ball.transform.position;
		// side mirrors the test for a goal at negative z: with goalPos.z = -50, a ball at z -51
		// gives 51 > 50, which is a goal.
		float side = (goalPos.z < 0f) ? -1f : 1f;
		// A goal placed at z 0 uses the field's half-height as its line.
		float lineZ = (Mathf.Abs(goalPos.z) > 0f) ? Mathf.Abs(goalPos.z) : field.ptcHEIGHT_H;
		if (pos.z * side > lineZ
			&& Mathf.Abs(pos.x - goalPos.x) < field.ptcGOAL_HALF_WIDTH
			&& pos.y < field.ptcGOAL_HEIGHT)
		{
			mIsGoalIn = true;
		}
	}
}
