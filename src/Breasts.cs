/*
 * Simulates bounce for a bust bone. A hidden tracer point hangs on a one-way spring from an anchor
 * point parented to breastsLockOwnerTr, and the bone is turned each frame to face the tracer.
 * Start builds both points, the first LateUpdate places the tracer, and later ones step the spring
 * and call Move. The public Init must run before Start, since Start reads the references it sets.
 */
using UnityEngine;

/// <summary>
/// おっぱい弾み処理
/// </summary>
public class Breasts : MonoBehaviour
{
	[SerializeField]
	private float thresholdAngleDifference = 10f;
	[SerializeField]
	private float bendingMultiplier = 0.6f;
	[SerializeField]
	private float maxAngleDifference = 10f;
	[SerializeField]
	private float maxBendingAngle = 80f;
	[SerializeField]
	private float maxBendingAngleSide = 20f;
	// LineLockからのオフセット距離
	[SerializeField]
	private float breastsLockOffsetFront = 0.3f;
	// LineLockからのオフセット距離
	[SerializeField]
	private float breastsLockOffsetUp = 0.05f;
	// LineLockからのラインの長さ
	[SerializeField]
	private float breastsLockLineLen = 0.1f;
	// 弾みの強さ
	[SerializeField]
	private float breastsBoundingForce = 10f;
	// 摩擦。1に近いと動きが大きくなる
	[SerializeField]
	private float breastsFriction = 0.75f;
	// 摩擦。1に近いと動きが大きくなる
	[SerializeField]
	private float breastsFrictionSide = 0.6f;
	// バストの重さ
	[SerializeField]
	private float breastsMass = 1.5f;
	[SerializeField]
	private float gravityLike = 0.5f;

	[SerializeField]
	private Transform rootTr;
	[SerializeField]
	private Transform bustTr;
	[SerializeField]
	private Transform breastsLockOwnerTr;

	private GameObject mBustTraceGo;
	private Transform mBustTraceTr;
	private GameObject mLineLockGo;
	private Transform mLineLockTr;


	/// <summary>
	/// Taken once from rootTr's rotation in Start and never refreshed.
	/// </summary>
	private Vector3 mReferenceLookDir = Vector3.zero;
	private Vector3 mReferenceUpDir   = Vector3.zero;
	private Vector3 mDirUp            = Vector3.zero;
	private readonly Vector3 VEC3_ZERO = new Vector3(0, 0, 0);

	private Vector3 mBreastsVel = new Vector3(0, 0, 0);

	/// <summary>
	/// 0 until the first LateUpdate has placed the tracer, then 1 for every later frame.
	/// </summary>
	private int mLateStep;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{
		if (mBustTraceGo != null)
		{
			Destroy(mBustTraceGo);
		}
	}

	void LateUpdate()
	{
		switch (mLateStep)
		{
			case 0:
				LateInit();
				++mLateStep;
				break;
			
			case 1:
				LateMove();
				break;
		}

	}

	void LateInit()
	{
		// The tracer starts straight below the anchor at the rest length, so no spring force acts
		// at first.
		mBustTraceTr.position = mLineLockTr.position - Vector3.up.normalized * breastsLockLineLen;	
	}

	void LateMove()
	{
		// Gravity scales with mass and is added once per frame, not scaled by deltaTime.
		mBreastsVel.y -= gravityLike * breastsMass;
		Vector3 distance = mLineLockTr.position - mBustTraceTr.position;

		float len = distance.magnitude;
		Vector3 force = VEC3_ZERO;
		// The spring only pulls: force appears only past the rest length, in proportion to the
		// excess. With length 0.15, rest 0.1 and force 10, it is 0.5 toward the anchor.
		if ( breastsLockLineLen < len)
		{
			var diff = len - breastsLockLineLen;		
			force = distance.normalized * diff * breastsBoundingForce;
		}
		mBreastsVel = mBreastsVel + force;
		// Damping is applied once per frame, with separate factors for the horizontal and vertical
		// axes; values nearer 1 keep more speed.
		mBreastsVel.x *= breastsFrictionSide;
		mBreastsVel.z *= breastsFrictionSide;
		mBreastsVel.y *= breastsFriction;
		mBustTraceTr.position += mBreastsVel * Time.deltaTime;
		Move();
	}

	/// <summary>
	/// Has effect only if called before Start, because Start reads these values to place the
	/// anchor.
	/// </summary>
	public void Init( Transform root, Transform bust, Transform lineLock, float lineLockOffsetFront, float lineLockOffsetUp){
		rootTr = root;
		bustTr = bust;
		breastsLockOwnerTr = lineLock;
		breastsLockOffsetFront = lineLockOffsetFront;
		breastsLockOffsetUp = lineLockOffsetUp;
	}

	private void Init(){
		mReferenceLookDir = rootTr.rotation * Vector3.forward.normalized;
		mReferenceUpDir   = rootTr.rotation * Vector3.up     .normalized;
		mDirUp            = mReferenceUpDir;
		// The tracer is left unparented, so it lags behind in world space. The anchor is parented,
		// so it follows the owner.
		mBustTraceGo = CreateTargetSphere("breastsTracePos");
		mBustTraceTr = mBustTraceGo.transform;

		mLineLockGo = CreateTargetSphere("breastsLockPos");
		mLineLockTr = mLineLockGo.transform;
		mLineLockTr.SetParent(breastsLockOwnerTr);
		// The anchor sits breastsLockOffsetFront along the owner's forward and breastsLockOffsetUp
		// along its up.
		Vector3 offset = breastsLockOwnerTr.position + breastsLockOwnerTr.forward.normalized * breastsLockOffsetFront + breastsLockOwnerTr.up.normalized * breastsLockOffsetUp;
		mLineLockTr.position = offset;
	}

	private GameObject CreateTargetSphere(string name)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		// A tiny sphere with its renderer off, used only for its transform.
		go.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
		go.GetComponent<Renderer>().enabled = false;
		go.name = name;

		return go;
	}

	private void Move()
	{
		var lookRot          = rootTr.rotation;
		var inverseRootRot   = Quaternion.Inverse(lookRot);

		Vector3 lookDirection = (mBustTraceTr.position - bustTr.position).normalized;
		Vector3 rotatedLookDir = inverseRootRot * lookDirection;
		// angleY is the yaw about the reference up; angleX is the pitch out of the horizontal
		// plane.
		float angleY = AngleAroundAxis(mReferenceLookDir, rotatedLookDir, mReferenceUpDir);

		Vector3 rightDirection = Vector3.Cross(mReferenceUpDir, rotatedLookDir);
		Vector3 flattened      = rotatedLookDir - Vector3.Project(rotatedLookDir, mReferenceUpDir);
		float angleX           = AngleAroundAxis(flattened, rotatedLookDir, rightDirection);

		// Small angles inside the threshold give no bend. With angleY 25, threshold 10 and
		// multiplier 0.6, angleXMin is 15, and the next line gives angleY = max(15 × 0.6, 25 − 10)
		// = 15.
		float angleXMin = Mathf.Max(0, Mathf.Abs(angleY) - thresholdAngleDifference) * Mathf.Sign(angleY);
		float angleYMin = Mathf.Max(0, Mathf.Abs(angleX) - thresholdAngleDifference) * Mathf.Sign(angleX);
		angleY = Mathf.Max(Mathf.Abs(angleXMin) * Mathf.Abs(bendingMultiplier), 
			Mathf.Abs(angleY) - maxAngleDifference) * Mathf.Sign(angleY) * Mathf.Sign(bendingMultiplier);
		angleX = Mathf.Max(Mathf.Abs(angleYMin) * Mathf.Abs(bendingMultiplier), 
			Mathf.Abs(angleX) - maxAngleDifference) * Mathf.Sign(angleX) * Mathf.Sign(bendingMultiplier);
		
		// Sideways bend is clamped by maxBendingAngleSide, up and down bend by maxBendingAngle.
		angleY = Mathf.Clamp(angleY, -maxBendingAngleSide, maxBendingAngleSide);
		angleX = Mathf.Clamp(angleX, -maxBendingAngle, maxBendingAngle);
		
		Vector3 rightVector = Vector3.Cross(mReferenceUpDir, mReferenceLookDir);
		// Rebuilds the look direction from the reference direction using only the clamped angles.
		rotatedLookDir = Quaternion.AngleAxis(angleY, mReferenceUpDir) * Quaternion.AngleAxis(angleX, rightVector) * mReferenceLookDir;
		Vector3 upVector = mReferenceUpDir;
		Vector3.OrthoNormalize(ref rotatedLookDir, ref upVector);
		var from = rotatedLookDir;
		
		// The up vector eases toward its target at rate 5 per second, which smooths roll.
		mDirUp = Vector3.Slerp(mDirUp, upVector, Time.deltaTime * 5f);
		Vector3.OrthoNormalize(ref from, ref mDirUp);
		
		// The rotation from the reference pose to the bent pose, in world space.
		Quaternion target = lookRot * Quaternion.LookRotation(from, mDirUp) * Quaternion.Inverse(lookRot * Quaternion.LookRotation(mReferenceLookDir, mReferenceUpDir));
		
		Quaternion delta = Quaternion.Slerp(Quaternion.identity, target, 1f);
		
		// Applied on top of the bone's current world rotation.
		bustTr.rotation = delta * bustTr.rotation;
	}

	/// <summary>
	/// Signed angle between dirA and dirB after both are flattened onto the plane normal to axis.
	/// The sign is negative when their cross product opposes axis, so forward to right about up
	/// gives +90.
	/// </summary>
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) 
	{
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
		
		// Find (positive) angle between A and B
		float angle = Vector3.Angle (dirA, dirB);
		
		// Return angle multiplied with 1 or -1
		return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1);
	}
}
