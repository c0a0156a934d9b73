/*
 * Turns a character's head toward a point of interest, on top of its animated pose. Update runs a
 * two-level state machine: the mode is in mStep0, the sub-step in mStep1, and mTimer1 is a timer
 * they share. Each frame that machine picks mFocusPos. LateUpdate then passes that point to
 * HeadMove2, which turns it into yaw and pitch relative to the root, damps, clamps and smooths
 * them, and rotates the head bone. A zero mFocusPos means "look straight ahead". Other scripts
 * change the mode through SetStep or SetKeepTarget, and STOP skips the LateUpdate pass.
 */
using UnityEngine;


public class KubifuriScript : MonoBehaviour
{
	//----------------------------------
	// Veriables

	private PlayerScript mPlScr;


	//フォーカスしたい場所
	private Vector3 mFocusPos;

	public enum KubiMode
	{
		STOP = 0,
		FOCUS_BALL ,
		NORMAL,
		KEEP_BALL,
		KEEP_TARGET ,
	};
	private KubiMode mStep0;
	/// <summary>
	/// Sub-step inside the current mode; SetStep resets it to 0 so each mode first runs its setup
	/// case.
	/// </summary>
	private int mStep1;
	private float mTimer1;

	private Vector3 mFocusTargetOffset = Vector3.zero;
	private GameObject mFocusTargetGo;

	/// <summary>
	/// All four tunables are in degrees and are read by HeadMove2 each frame.
	/// </summary>
	[SerializeField] float thresholdAngleDifference = 10.0f;  // 閾値
	[SerializeField] float bendingMultiplier = 0.6f;          // 曲げる割合
	[SerializeField] float maxAngleDifference = 10.0f;        // 最大角度差
	[SerializeField] float maxBendingAngle = 80.0f;          // 首を曲げる最大の角度


	private float mAngleH;
	private float mAngleV;

	/// <summary>
	/// Blend speed for the smoothed angles; modes set 5 or 10 in their setup step.
	/// </summary>
	private float mResponsiveness = 5.5f;

	private Transform mLastTr;


	/// <summary>
	/// Set once at start in the root's local frame, the same frame as the local look vectors.
	/// </summary>
	private Vector3 mReferenceLookDir = Vector3.zero;
	private Vector3 mReferenceUpDir = Vector3.zero;
	/// <summary>
	/// Smoothed up vector carried across frames so the head's roll eases in rather than jumping.
	/// </summary>
	private Vector3 mDirUp = Vector3.zero;


	private Transform mRootNodeTr;

	//----------------------------

	private void Start()
	{
		mPlScr = gameObject.GetComponent<PlayerScript>();
		mFocusPos = Vector3.zero;

		InitKubifuri();

		SetStep( KubiMode.STOP );
	}

	private void Update()
	{
		switch( mStep0 )
		{
		case KubiMode.STOP:
			{
				StepStop();
			}
			break;

		case KubiMode.FOCUS_BALL:
			{
				GameObject ball = Singleton<GameManagerScript>.I.GetBallGo();
				if( ball != null ) mFocusPos = ball.transform.position;
			}
			break;

		case KubiMode.NORMAL:
			{
				Normal();
			}
			break;

		case KubiMode.KEEP_BALL:
			{
				StepKeepBall();
			}
			break;

		case KubiMode.KEEP_TARGET:
			{
				StepKeepTarget();
			}
			break;
		}
	}

	void LateUpdate()
	{
		// In STOP the head is left to the animation, apart from the one-time snap done in
		// StepStop.
		if( mStep0 == KubiMode.STOP ) return;
		HeadMove2();
	}
	//----------------------------

	private void InitKubifuri()
	{
		mRootNodeTr = gameObject.transform;
		// Finds the chest, then the head under it; mLastTr is the bone that HeadMove2 rotates.
		Transform chestTr = gameObject.transform.GetTargetTransformEq("chest");
		mLastTr = chestTr.transform.GetTargetTransformEq("head");
		

		mReferenceLookDir = Vector3.forward.normalized;
		mReferenceUpDir = Vector3.up.normalized;

		//--------------------------
		mAngleH = 0.0f;
		mAngleV = 0.0f;

		mDirUp = mReferenceUpDir;

		mResponsiveness = 5.0f;
	}


	private void HeadMove2()
	{
		//************************************
		if( Time.deltaTime == 0.0f ) return;


		// Default target is one unit in front of the head along the root's forward.
		Vector3 focusBall = mLastTr.transform.position + mRootNodeTr.forward;
		if( mFocusPos != Vector3.zero ) focusBall = mFocusPos;

		Transform headTr = mLastTr;

		// 本来の回転
		Quaternion originalYaw = mRootNodeTr.rotation;
		Quaternion yawInvQ = Quaternion.Inverse(originalYaw);

		//------------------------------------
		Vector3 lookFocus = (focusBall - mLastTr.position).normalized;

		// Rotating by the inverse root rotation puts the look vector in the same local frame as
		// mReferenceLookDir and mReferenceUpDir.
		Vector3 focusLookNormal = yawInvQ * lookFocus;


		// 見たい方向を、顔方向からの角度で計算する
		float deltaAngleH = AngleAroundAxis( mReferenceLookDir, focusLookNormal, mReferenceUpDir );	// 横方向の角度
		Vector3 rAxis = Vector3.Cross( mReferenceUpDir, focusLookNormal );							// 左右軸
		Vector3 upProjection = Vector3.Project( focusLookNormal, mReferenceUpDir );				// 上方向からの見たい方向
		Vector3 rightProjection = focusLookNormal - upProjection;									// 左右方向からの見たい方向
		// The vertical angle is the signed elevation between the flat (horizontal) part of the
		// look vector and the look vector itself.
		float deltaAngleV = AngleAroundAxis( rightProjection, focusLookNormal, rAxis );			// 縦方向の角度

		//----------------------
		//横方向の閾値と首を曲げる割合を考慮しつつ、最大の角度差しか見ない
		float deltaHorizontalAbs = Mathf.Max( 0.0f, Mathf.Abs( deltaAngleH ) - thresholdAngleDifference ) * Mathf.Sign( deltaAngleH );
		// Dead zone: angles inside the threshold become 0, and larger ones lose the threshold,
		// keeping their sign.
		float deltaLengthAbs = Mathf.Max( 0.0f, Mathf.Abs( deltaAngleV ) - thresholdAngleDifference ) * Mathf.Sign( deltaAngleV );

		//首を曲げる割合を考慮しつつ、最大の角度差しか見ない
		deltaAngleH = Mathf.Max( Mathf.Abs( deltaHorizontalAbs ) * Mathf.Abs( bendingMultiplier ), Mathf.Abs( deltaAngleH ) - maxAngleDifference )
					  * Mathf.Sign( deltaAngleH ) * Mathf.Sign( bendingMultiplier );

		// The result is the larger of the scaled dead-zone angle and the angle minus
		// maxAngleDifference. With the defaults, 50° gives max((50-10)*0.6, 50-10) = 40, and 5°
		// gives max(0, -5) = 0.
		deltaAngleV = Mathf.Max( Mathf.Abs( deltaLengthAbs ) * Mathf.Abs( bendingMultiplier ), Mathf.Abs( deltaAngleV ) - maxAngleDifference )
					  * Mathf.Sign( deltaAngleV ) * Mathf.Sign( bendingMultiplier );

		//-----------------
		//首の回転角度制限
		deltaAngleH = Mathf.Clamp(deltaAngleH, -maxBendingAngle, maxBendingAngle);
		deltaAngleV = Mathf.Clamp(deltaAngleV, -maxBendingAngle, maxBendingAngle);
		//-------------------

		Vector3 rightDir = Vector3.Cross(mReferenceUpDir, mReferenceLookDir);	// 左右軸

		// The blend factor is deltaTime times responsiveness. At 60 fps with 5 it is about 0.083,
		// so each frame closes roughly 8% of the gap.
		mAngleH = Mathf.Lerp( mAngleH, deltaAngleH, Time.deltaTime   * mResponsiveness );
		mAngleV = Mathf.Lerp( mAngleV, deltaAngleV, Time.deltaTime   * mResponsiveness);

		// Rebuilds the look vector from the smoothed angles: pitch about the local right axis,
		// then yaw about up.
		lookFocus = Quaternion.AngleAxis( mAngleH, mReferenceUpDir ) * Quaternion.AngleAxis(mAngleV, rightDir) * mReferenceLookDir;

		Vector3 dir;
		dir = mReferenceUpDir;

		// 調整して回転に適応
		Vector3.OrthoNormalize( ref lookFocus, ref dir );
		Vector3 head_forward = lookFocus;
		mDirUp = Vector3.Slerp( mDirUp, dir, Time.deltaTime * 5.0f );
		Vector3.OrthoNormalize( ref head_forward, ref mDirUp );
		// The world rotation that carries the reference head frame onto the desired one. It is
		// applied as a delta, so the animated head pose is kept.
		Quaternion q = (originalYaw * Quaternion.LookRotation( head_forward, mDirUp )) * Quaternion.Inverse( originalYaw * Quaternion.LookRotation( mReferenceLookDir, mReferenceUpDir ) );

		Quaternion q2 = Quaternion.Slerp( Quaternion.identity, q, 1.0f );

		// Runs in LateUpdate, so it layers onto the pose the animation wrote this frame.
		headTr.rotation = q2 * mLastTr.rotation;
	}

	//--------------------------
	// 軸の周りの角度差(符号付き)を取得する。
	public static float AngleAroundAxis( Vector3 dirA, Vector3 dirB, Vector3 axis )
	{
		// Both vectors are flattened onto the plane perpendicular to the axis before they are
		// compared.
		dirA = dirA - Vector3.Project( dirA, axis );
		dirB = dirB - Vector3.Project( dirB, axis );
		float angle = Vector3.Angle( dirA, dirB );

 		// The sign comes from the cross product. With forward, right and up it is positive, so the
 		// call returns +90.
 		return angle * (Vector3.Dot( axis, Vector3.Cross( dirA, dirB ) ) < 0 ? -1 : 1);
	}

	private void StepStop()
	{
		switch( mStep1 )
		{
		case 0:
			// Runs once per entry into STOP: it aligns the head with the root and then idles in
			// sub-step 1.
			mLastTr.rotation = mRootNodeTr.rotation;
			mStep1++;
			break;
		case 1:
			break;
		}
	}

	public void SetStep( KubiMode step0, int step1=0 )
	{
		mStep0 = step0;
		mStep1 = step1;
	}

	// ボールを取れない状態
	private void Normal()
	{
		GameObject ball = Singleton<GameManagerScript>.I.GetBallGo();
		// With no ball or player the mode drops to STOP.
		if( ball == null || mPlScr == null )
		{
			SetStep( KubiMode.STOP );
			return;
		}

		switch( mStep1 )
		{
		case 0:
			{
				mResponsiveness = 5.0f;
				// Tracks the ball for 3–8 seconds before glancing away.
				mTimer1 = Random.Range( 3.0f , 8.0f );
				mStep1++;
			}
			break;

		case 1:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 <0 )
			{
				mStep1++;
				mTimer1 = Random.Range(1.0f , 2.0f );
			}
			else
			{
				mFocusPos = ball.transform.position;
				// Taking damage cuts tracking short with a 5 second straight-ahead look.
				if( mPlScr.GetPhase() == PlMovePhase.PLM_DAMAGE )
				{
					mTimer1 = 5.0f;
					mStep1++;
				}
			}
			break;
		case 2:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 <0 )
			{
				mStep1--;
				mTimer1 = Random.Range(4.0f , 7.0f );
			}

			// Sub-step 2 looks straight ahead until its timer runs out, then returns to tracking
			// for 4–7 seconds.
			mFocusPos = Vector3.zero;
			break;
		}

		// Checked after the switch every frame, so holding the ball takes over on the same frame.
		if( mPlScr.IsBallKeep() )
		{
			SetStep( KubiMode.KEEP_BALL );
		}
	}


	private void StepKeepBall()
	{
		GameObject ball = Singleton<GameManagerScript>.I.GetBallGo();
		if( ball == null || mPlScr == null )
		{
			SetStep( KubiMode.STOP );
			return;
		}

		switch( mStep1 )
		{
		case 0:
			{
				mResponsiveness = 10.0f;
				mTimer1 = Random.Range( 3.0f , 8.0f );
				mStep1++;
			}
			break;

		case 1:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 <0 )
			{
				mTimer1 = Random.Range(0.2f , 0.4f );
				// The integer Random.Range excludes its upper bound, so this picks 2 or 3 with
				// equal odds.
				mStep1 = (Random.Range(0,2)==0)?2:3;
			}

			mFocusPos = Vector3.zero;
			break;
		case 2:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 <0 )
			{
				mStep1 = 1;
				mTimer1 = Random.Range(4.0f , 7.0f );
			}

			// A short glance to the root's left, one unit from the head; case 3 mirrors it to the
			// right.
			mFocusPos = mLastTr.transform.position + (-mRootNodeTr.right)*1.0f;
			break;
		case 3:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 <0 )
			{
				mStep1 = 1;
				mTimer1 = Random.Range(4.0f , 7.0f );
			}

			mFocusPos = mLastTr.transform.position + ( mRootNodeTr.right)*1.0f;
			break;
		}

		// Losing the ball returns to NORMAL from its setup step.
		if( ! mPlScr.IsBallKeep() )
		{
			SetStep( KubiMode.NORMAL );
		}
	}

	//------------
	// 強制的に向く場所
	public void SetKeepTarget( GameObject go , Vector3 offset )
	{
		mFocusTargetGo = go;
		mFocusTargetOffset = offset;

		SetStep( KubiMode.KEEP_TARGET );
	}
	/// <summary>
	/// With the default null target, StepKeepTarget goes straight to its one-second forward look
	/// and then to STOP.
	/// </summary>
	public void SetKeepTarget( GameObject go = null)
	{
		SetKeepTarget( go , Vector3.zero );
	}

	private void StepKeepTarget()
	{
		switch( mStep1 )
		{
		case 0:
			mResponsiveness = 10.0f;
			mStep1++;
			break;
		case 1:
			// A destroyed Unity object also compares equal to null, so losing the target ends
			// tracking.
			if( mFocusTargetGo == null )
			{
				mTimer1 = 1.0f;
				mStep1++;
			}
			else
			{
				mFocusPos = mFocusTargetGo.transform.position + mFocusTargetOffset;
			}
			break;
		case 2:
			mTimer1 -= Time.deltaTime;
			if( mTimer1 < 0 )
			{
				mFocusPos = Vector3.zero;
				SetStep( KubiMode.STOP );
			}
			else
			{
				// Looks ten units ahead of the root for one second before releasing to STOP.
				mFocusPos = mRootNodeTr.transform.position + mRootNodeTr.forward*10;
			}
			break;
		}
	}

	public int GetPhase()
	{
		// Always returns 0.
		return 0;
	}

	public override string ToString()
	{
		// Gives the mode and sub-step, e.g. "NORMAL 1".
		return mStep0.ToString() +" "+ mStep1;
	}

}
