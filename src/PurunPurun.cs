/*
 * Drives a bust bone from a damped, spring-like trail point. Start creates two hidden spheres: an
 * anchor parented to breastsLockOwnerTr and offset forward and up, and a trace point that moves
 * freely. LateUpdate first hangs the trace point below the anchor for two frames, then simulates
 * it each frame and calls Move, which turns the bone toward it within dead-zone and clamp limits.
 * mInitFrontDir is set only by the public Init, so that call must come before Start.
 */
using UnityEngine;

public class PurunPurun : MonoBehaviour
{
	[SerializeField] private Transform rootTr;
	[SerializeField] private Transform bustTr;
	[SerializeField] private Transform breastsLockOwnerTr;

	[SerializeField] private float thresholdAngleDifference = 10.0f; // 許容角度差分
	[SerializeField] private float bendingMultiplier = 0.6f; // 胸の垂れ曲がり率
	[SerializeField] private float maxAngleDifference = 10.0f; //最大角度差分。角度管理はコレ
	[SerializeField] private float maxBendingAngle = 60.0f; //胸によって曲げられた式 下限
	[SerializeField] private float maxBendingAngleSide = 30.0f; //胸によって曲げられた式 左右限界値
	[SerializeField] private float breastsLockOffsetFront = 0.3f;
	[SerializeField] private float breastsLockOffsetUp = 0.3f;
	[SerializeField] private float breastsLockLineLen = 0.1f;
	[SerializeField] private float breastsBoundingForce = 10.0f;
	[SerializeField] private float breastsFriction = 0.7f;
	[SerializeField] private float breastsFrictionSide = 0.6f;
	[SerializeField] private float breastsMass = 1.5f;
	[SerializeField] private float gravityLike = 0.4f;


	private GameObject mBustTraceGo;
	private Transform mBustTraceTr;

	private GameObject mLineLockGo;
	private Transform mLineLockTr;

	private Vector3 mReferenceLookDir = Vector3.zero; //注目ディレクション
	private Vector3 mReferenceUpDir = Vector3.zero; //注目ディレクション
	private Vector3 mDirUp = Vector3.zero;
	private Vector3 mInitFrontDir = Vector3.zero;

	private readonly Vector3 VEC3_ZERO = new Vector3(0f, 0f, 0f);

	// モデルの移動速度をシミュレートして追加で加える移動量.
	private Vector3 mBreastsVel = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Phase for LateUpdate: 0 while settling, 1 afterward; mStepCount counts the settling frames.
	/// </summary>
	private int mLateStep = 0;
	private int mStepCount = 0;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{
		if(mBustTraceGo != null) GameObject.Destroy(mBustTraceGo);
	}

	void LateUpdate()
	{
		switch(mLateStep)
		{
		case 0:
			LateInit();
			break;
		case 1:
			LateMove();
			break;
		}
	}

	private void LateInit()
	{
		mBustTraceTr.position = mLineLockTr.position - Vector3.up.normalized * breastsLockLineLen;
		mStepCount++;
		// Changes phase after the second call, so the trace point is reset to its rest spot on two
		// frames before simulation begins.
		if(1 < mStepCount) mLateStep++;
	}

	private void LateMove()
	{
		// Added once per frame and not scaled by Time.deltaTime; with the defaults this lowers y
		// velocity by 0.6 each frame.
		mBreastsVel.y -= gravityLike * breastsMass;
		Vector3 toLockLine = mLineLockTr.position - mBustTraceTr.position;
		float d = toLockLine.magnitude;
		Vector3 by = VEC3_ZERO;
		// Acts like a slack rope: no force within breastsLockLineLen, and beyond it, e.g. d =
		// 0.15, the pull is 0.05 × 10 = 0.5 toward the anchor.
		if(breastsLockLineLen < d)
		{
			float dd = d - breastsLockLineLen;
			by = toLockLine.normalized * dd * breastsBoundingForce;
		}
		mBreastsVel = mBreastsVel + by;
		// Damping is per axis; with the defaults sideways and front-back speed keep 60% each
		// frame, vertical speed 70%.
		mBreastsVel.x *= breastsFrictionSide;
		mBreastsVel.z *= breastsFrictionSide;
		mBreastsVel.y *= breastsFriction;
		mBustTraceTr.position = mBustTraceTr.position + mBreastsVel * Time.deltaTime;

		Move();
	}

	public void Init(Transform root, Transform bust, Transform lineLock, float lineLockOffsetFront, float lineLockOffsetUp, Vector3 frontDir) {
		rootTr = root;
		bustTr = bust;
		breastsLockOwnerTr = lineLock;
		breastsLockOffsetFront = lineLockOffsetFront;
		breastsLockOffsetUp = lineLockOffsetUp;
		mInitFrontDir = frontDir;
	}

	private void Init()
	{
		mReferenceLookDir = mInitFrontDir.normalized;
		mReferenceUpDir = Vector3.up.normalized;
		mDirUp = mReferenceUpDir;

		//胸の移動場所
		mBustTraceGo = CreateTargetSphere("breastsTracePos");
		mBustTraceTr = mBustTraceGo.transform;

		mLineLockGo = CreateTargetSphere("breastsLockPos");
		mLineLockTr = mLineLockGo.transform;
		mLineLockTr.SetParent(breastsLockOwnerTr);
		Vector3 lockPos = breastsLockOwnerTr.position + breastsLockOwnerTr.forward.normalized * breastsLockOffsetFront + breastsLockOwnerTr.up.normalized * breastsLockOffsetUp;
		mLineLockTr.position = lockPos;
	}

	private GameObject CreateTargetSphere(string name)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		go.transform.localScale = new Vector3(0.02f,0.02f,0.02f);
		go.GetComponent<Renderer>().enabled = false;
		go.name = name;
		return go;
	}

	private void Move()
	{
		Quaternion rotation = rootTr.rotation;
		Quaternion rotationInv = Quaternion.Inverse(rotation);
		// Converted into rootTr's local frame so the reference directions stay fixed relative to
		// the body.
		Vector3 bustToTarget = (mBustTraceTr.position - bustTr.position).normalized;
		Vector3 bustToTargetLocal =  rotationInv * bustToTarget;

		//胸の横回転
		float defAngle = AngleAroundAxis(
			/* 初期状態の方向 */ mReferenceLookDir, 
			/* 現在の向き     */ bustToTargetLocal,
			/* 回転の基準軸   */ mReferenceUpDir
		);
		//胸の縦回転
		Vector3 side = Vector3.Cross(mReferenceUpDir, bustToTargetLocal);
		// Removing the up component leaves the horizontal heading, so lifAngle is the tilt above
		// or below the horizontal plane.
		Vector3 bustToTargetLocalXZ = bustToTargetLocal - Vector3.Project(bustToTargetLocal, mReferenceUpDir);
		float lifAngle = AngleAroundAxis(
			bustToTargetLocalXZ,
			bustToTargetLocal,
			side
		);

		// Dead zone: angles within thresholdAngleDifference become zero, larger ones lose that
		// amount but keep their sign.
		float thresholdHoDirAngle = (Mathf.Max(0f, (Mathf.Abs(defAngle) - thresholdAngleDifference))) * Mathf.Sign(defAngle);
		float thresholdVeDirAngle = (Mathf.Max(0f, (Mathf.Abs(lifAngle) - thresholdAngleDifference))) * Mathf.Sign(lifAngle);
		// Takes the larger of the scaled dead-zone angle and the angle minus maxAngleDifference.
		// With the defaults and defAngle 25: max(15 × 0.6 = 9, 15) = 15, and the ±30 clamp leaves
		// 15. A negative bendingMultiplier flips the direction.
		defAngle = Mathf.Max(Mathf.Abs(thresholdHoDirAngle) * Mathf.Abs(bendingMultiplier), Mathf.Abs(defAngle) - maxAngleDifference) * Mathf.Sign(defAngle) * Mathf.Sign(bendingMultiplier);
		lifAngle = Mathf.Max(Mathf.Abs(thresholdVeDirAngle) * Mathf.Abs(bendingMultiplier), Mathf.Abs(lifAngle) - maxAngleDifference) * Mathf.Sign(lifAngle) * Mathf.Sign(bendingMultiplier);

		defAngle = Mathf.Clamp(defAngle, -maxBendingAngleSide, maxBendingAngleSide);
		lifAngle = Mathf.Clamp(lifAngle, -maxBendingAngle, maxBendingAngle);

		Vector3 hsStraightLook = Vector3.Cross(mReferenceUpDir, mReferenceLookDir);
		Vector3 dirLook = Quaternion.AngleAxis(defAngle, mReferenceUpDir) * Quaternion.AngleAxis(lifAngle, hsStraightLook) * mReferenceLookDir;
		Vector3 dirUp = mReferenceUpDir;
		Vector3.OrthoNormalize (ref dirLook, ref dirUp);
		Vector3 tempLook = dirLook;

		// Up is eased toward its target by about five times deltaTime per frame, so roll changes
		// follow smoothly.
		mDirUp = Vector3.Slerp (mDirUp, dirUp, Time.deltaTime * 5.0f);
		Vector3.OrthoNormalize (ref tempLook, ref mDirUp);

		// World-space rotation from the reference look frame to the bent one, applied on top of
		// the bone's current rotation.
		Quaternion r = rotation * Quaternion.LookRotation (tempLook, mDirUp) * Quaternion.Inverse (rotation * Quaternion.LookRotation (mReferenceLookDir, mReferenceUpDir));
		Quaternion r2 = Quaternion.Slerp(Quaternion.identity, r, 1.0f);

		bustTr.rotation = r2 * bustTr.rotation;
	}

	/// <summary>
	/// Signed angle in degrees between both directions after projecting them onto the plane
	/// perpendicular to axis; positive when their cross product points along axis.
	/// </summary>
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);

		// Find (positive) angle between A and B
		float angle = Vector3.Angle(dirA, dirB);

		// Return angle multiplied with 1 or -1
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
}
