/*
 * Shakes the object's world position with four quick DOTween moves chained through OnComplete
 * callbacks, then puts it back where the shake began. PlayShake reads the start position once.
 * mIsShake ignores further calls until the last callback clears it.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerShakeScript : MonoBehaviour
{
	private float RANDOM_LEN = 0.1f;

	private float SHAKE_TIME = 0.02f;

	private Vector3 mStartPos;
	private Transform mTarget;
	private bool mIsShake;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
	{
		mTarget = GetComponent<Transform>();

		mIsShake = false;
	}

	/// <summary>
	/// シェイク
	/// </summary>
	public void PlayShake()
	{
		if (mIsShake)
			return;

		mStartPos = mTarget.transform.position;

		mIsShake = true;

		float x1, z1;
		float x2, z2;
		float x3, z3;
		float x4, z4;
		float x5, z5;
		
		// x2 falls in 0.05..0.1 and z2 in -0.1..-0.05. The four targets alternate x between +x2
		// and -x2 around the start, while z stays offset by z2 each time. Each move takes
		// SHAKE_TIME (0.02 s).
		x2 = Random.Range (RANDOM_LEN/2, RANDOM_LEN);
		z2 = -Random.Range (RANDOM_LEN/2, RANDOM_LEN);

		x1 = x2 + mStartPos.x;
		z1 = z2 + mStartPos.z;

		mTarget.DOMove (new Vector3 (x1, 0, z1), SHAKE_TIME)
		.OnComplete (() =>
		             {
						 x3 = -x2 + mStartPos.x;
						 z3 = z2 + mStartPos.z;

						 mTarget.DOMove (new Vector3 (x3, 0, z3), SHAKE_TIME)
						 .OnComplete (() =>
						              {
							 x4 = x2 + mStartPos.x;
							 z4 = z2 + mStartPos.z;

							 mTarget.DOMove (new Vector3 (x4, 0, z4), SHAKE_TIME)
							 .OnComplete (() =>
							              {
								
								 x5 = -x2 + mStartPos.x;
								 z5 = z2 + mStartPos.z;
								 
								 mTarget.DOMove (new Vector3 (x5, 0, z5), SHAKE_TIME)
								 .OnComplete (() =>
								             {
									 // Every move target has y of 0, so this restore is also what
									 // returns y to its starting height.
									 mTarget.transform.position = mStartPos;

									 mIsShake = false;
								 }
								 );
							 }
							 );
						 }
						 );
					 }
					 );
	}
}
