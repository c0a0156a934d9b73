/*
 * Runs an object from a start point to a target point, then turns it to a target yaw, switching
 * animation from run to walk to idle. Init must come first, because PhaseMove calls mNpcScript
 * without a null check. RequestMoveTarget starts the move, Update steps it each frame, and
 * IsTargetPos reports arrival.
 */
using UnityEngine;

public class GalleryScript : MonoBehaviour {

	private const float RotationSpeed = 180.0f;
	private const float RunSpeed = 6.0f;

	private NPCScript mNpcScript;
	private Vector3 mStartPos;
	private Vector3 mTargetPos;
	private float mTargetRotY;
	enum Phase {
		StartPos,
		Move,
		TargetPos,
		Num,
	}
	private Phase mPhase;

	enum Phase1 {
		Init,
		Move,
		Rotation,
	}
	private Phase1 mPhase1;

	void Update () {
		switch(mPhase){
		case Phase.StartPos:
			PhaseWait();
			break;
		case Phase.Move:
			PhaseMove();
			break;
		case Phase.TargetPos:
			PhaseWait();
			break;
		}
	}

	private void PhaseWait()
	{
	}

	private void PhaseMove()
	{
		// SetPhase resets mPhase1 to Init, so each entry into Move starts the run animation again.
		switch(mPhase1){
		case Phase1.Init:
			mNpcScript.SetAnim(ChrAnimNo.PlRun);
			mPhase1 = Phase1.Move;
			break;
		case Phase1.Move:
			if(!UpdateRun())
			{
				mNpcScript.SetAnim(ChrAnimNo.PlWalk);
				// The remaining horizontal gap is under one frame's step, so snap exactly onto the target.
				this.transform.position = mTargetPos;
				mPhase1 = Phase1.Rotation;
			}
			break;
		case Phase1.Rotation:
			if(!UpdateRotation())
			{
				mNpcScript.SetAnim(ChrAnimNo.PlIdle);
				this.transform.rotation = Quaternion.Euler(0.0f, mTargetRotY, 0.0f);
				SetPhase(Phase.TargetPos);
			}
			break;
		}
	}

	private bool UpdateRun()
	{
		bool bRet = true;
		Run(mTargetPos, RunSpeed);
		Vector3 diff = this.transform.position - mTargetPos;
		diff.y = 0.0f;
		float dist = diff.sqrMagnitude;
		// The run stops within one frame's step of the target: at 60 fps, 6 × 1/60 = 0.1, so the
		// threshold is 0.01 squared.
		float minDist = Mathf.Pow(RunSpeed * Time.deltaTime, 2.0f);
		if(dist < minDist)
		{
			bRet = false;
		}
		return bRet;
	}

	private void Run(Vector3 targetPos, float speed)
	{
		// Normalizing before zeroing y means a height difference makes each horizontal step
		// shorter than speed × delta.
		Vector3 dirVec = Vector3.Normalize(targetPos - this.transform.position);
		dirVec.y = 0.0f;
		this.transform.position += dirVec * speed * Singleton<TimeManager>.I.DeltaTime3D;
	}

	private bool UpdateRotation()
	{
		bool bRet = true;
		// At 180 degrees per second and a 1/60 delta, this is 3 degrees a frame, which is also the
		// stop tolerance.
		float turnAngleSpeed = RotationSpeed * Singleton<TimeManager>.I.DeltaTime3D;
		float rotVec = GetRotateVec(mTargetRotY);
		this.transform.Rotate(0.0f, turnAngleSpeed * rotVec, 0.0f);
		float dist = Mathf.Abs( transform.rotation.eulerAngles.y - mTargetRotY);
		if( dist < turnAngleSpeed ){
			bRet = false;
		}
		return bRet;
	}

	/// <summary>
	/// The result is -1 only when the current yaw is above the target by less than 180 degrees. For
	/// example, 90 to 30 turns down, while 350 to 10 gives +1 and wraps upward.
	/// </summary>
	private float GetRotateVec(float targetRotY)
	{
		float vec = 1.0f;
		float rotY = this.transform.rotation.eulerAngles.y;
		if(rotY > targetRotY && rotY - targetRotY < 180.0f)
		{
			vec = -1.0f;
		}
		return vec;
	}

	public bool IsTargetPos()
	{
		return mPhase == Phase.TargetPos ? true : false;
	}

	public void Init(NPCScript npcScript, Vector3 startPos, Vector3 targetPos, float targetRotY, bool isStartTagetPos)
	{
		mNpcScript = npcScript;
		mStartPos = startPos;
		mTargetPos = targetPos;
		mTargetRotY = targetRotY;
		if(isStartTagetPos)
		{
			this.transform.position = mTargetPos;
			this.transform.rotation = Quaternion.Euler(0.0f, mTargetRotY, 0.0f);
			SetPhase(Phase.TargetPos);
		}
		else
		{
			this.transform.position = mStartPos;
			this.transform.LookAt(mTargetPos);
			mPhase = Phase.StartPos;
		}
	}

	public void SetAnim(ChrAnimNo chrAnimNo)
	{
		if(mNpcScript != null)
		{
			mNpcScript.SetAnim(chrAnimNo);
		}
	}

	public void RequestMoveTarget()
	{
		SetPhase(Phase.Move);
	}

	private void SetPhase(Phase phase)
	{
		mPhase = phase;
		mPhase1 = Phase1.Init;
	}

}
