/*
 * Moves a map character through a two-level state machine, advanced each frame from Update.
 * mPhaseAction picks the behaviour (wait, travel along waypoints, handshake) and mPhase counts
 * steps within it. Request methods reset the phase and hand over positions in mPos, which the
 * phase handlers consume. Each travel leg is either walked or ridden on an instanced bus or plane
 * carrier. The carrier callbacks hide the character, steer the camera and resume the route on
 * arrival. Every placement adds mChrAddPosition, so positions passed in are map points without the
 * offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMapChr : MonoBehaviour {
	public enum PhaseAction
	{
		Wait,
		Run,
		ShakeHand,
		
		Num,
	}

	enum MovePhase
	{
		Initialize,
		Start,
		Run,
		Bus,
		Plane,
		Goal,
	}

	private ChrAnim			mAnim;
	private PhaseAction		mPhaseAction;
	private int				mPhase;

	private Vector3			mChrAddPosition = new Vector3(0.6f, 0, 0);
	private float			mPhaseTimer;


	private static readonly float LIFTING_TIME = 45.0f;

	private List<Vector2>	mPos = new List<Vector2>();
	private float			mRunSpeed;

	private Vector2			mTempPos;


	QuestMapCarrier busObj;
	QuestMapCarrier plane;
	/// <summary>
	/// Compared with squared leg lengths. Under 100 (10 units) walks, under 300 (about 17.3 units)
	/// takes the bus, and anything longer flies.
	/// </summary>
	private float busThresh = 100f;
	private float planeThresh = 300f;

	private QuestMapCamera m_Camera;

	public bool forceRun;

	public System.Action onMoveEnd;
	public bool followCamera = true;
	
	public bool isMove = false;
	
	void Awake()
	{
		mAnim = gameObject.AddComponent<ChrAnim>();
	}

	void Start()
	{
		busObj = Instantiate(Resources.Load<GameObject>("questmap/quest_obj/Quest_Bus_Prefab")).GetComponent<QuestMapCarrier>();
		plane = Instantiate(Resources.Load<GameObject>("questmap/quest_obj/Quest_Plane_Prefab")).GetComponent<QuestMapCarrier>();

		m_Camera = FindObjectOfType<QuestMapCamera>();

		SetAnimNo(ChrAnimNo.PlIdle, 1.0f);
	}

	void OnDestroy()
	{
		if (plane != null) 
		{
			Destroy(plane.gameObject);
			plane = null;
		}

		if (busObj != null) 
		{
			Destroy(busObj.gameObject);
			busObj = null;
		}
	}

	void Update()
	{
		UpdateAction();
	}
	
	void UpdateAction()
	{
		switch(mPhaseAction)
		{
		case PhaseAction.Wait:		PhaseWait();			break;
		case PhaseAction.Run	:	PhaseMove();			break;
		case PhaseAction.ShakeHand: PhaseShakeHand();		break;

		}
	}

	public PhaseAction GetFhaseAction()
	{
		return mPhaseAction;
	}

	void PhaseWait()
	{
		switch(mPhase)
		{
		// Step 0 places the character at the queued point and clears the queue. Step 1 counts
		// DeltaTime3D and changes animation after 45. The phase then rests at 2, which has no
		// case.
		case 0:
			SetAnimNo(ChrAnimNo.Plz0000, 1.0f);
			if(mPos.Count > 0)
			{
				transform.position = Pos2To3(mPos[0]) + mChrAddPosition;
				mPos.Clear();
			}
			FaceFront();
			mPhaseTimer = 0;
			mPhase ++;
			break;
			case 1:
			mPhaseTimer += Singleton<TimeManager>.I.DeltaTime3D;
			if(mPhaseTimer >= LIFTING_TIME) 
			{
				SetAnimNo(ChrAnimNo.Plz0001, 1.0f);
				mPhase ++;
			}
			break;
		}
	}
	
	void PhaseShakeHand()
	{
		switch(mPhase)
		{
		case 0:
			SetAnimNo(ChrAnimNo.Plz0300, 1.0f);
			if(mPos.Count > 0)
			{
				mTempPos = mPos[0];
				transform.position = Pos2To3(mTempPos) + mChrAddPosition;
				mPos.Clear();
			}
			FaceFront();
			mPhase ++;
			break;
		case 1:
			if(mAnim.IsMotionEnd())
			{
				RequestWait(mTempPos);
			}
			break;
		}
	}
	
	void PhaseMove()
	{
		Vector3 targetPos = Vector3.zero;
		float dist = 0;
		float moveDist = 0;

		switch(mPhase)
		{
		case 0:
			SetAnimNo(ChrAnimNo.Plz0210, 1.0f);
			// Assumes mPos holds at least the starting waypoint, which RequestRun's count check
			// provides. That waypoint is removed once placed.
			mTempPos = mPos[0];
			transform.position = Pos2To3(mTempPos) + mChrAddPosition;
			mPos.RemoveAt(0);
			FaceFront();
			mPhase ++;
			break;
		case 1:
			// An empty queue ends the trip. isMove drops, the character waits at its last
			// waypoint, and onMoveEnd is passed to CallOnce.
			if(mPos.Count == 0)
			{
				isMove = false;
				FaceFront();
				RequestWait(mTempPos);
				Soccer.Common.Util.Action.CallOnce(ref  onMoveEnd);
			}
			else
			{
				isMove = true;
				mTempPos = mPos[0];
				FaceTargetVec2(mTempPos);
				targetPos = Pos2To3(mTempPos) + mChrAddPosition;
				dist = (transform.position - targetPos).sqrMagnitude;

				// Legs are chosen by squared distance from the current position. For example, a
				// 12-unit leg squares to 144, which is not under 100 but is under 300, so it goes
				// by bus.
				if (forceRun || (dist < busThresh)) {
					plane.CompleteTween();
					busObj.CompleteTween();
					mPhase = 2;
				}
				else if (dist < planeThresh) {
					// The phase moves to a holding step before Go. Only the carrier's complete
					// callback pops the waypoint and returns to step 1.
					mPhase = 3;
					plane.CompleteTween();
					busObj.Go(
						transform.position,
						targetPos,
						() => {
							// While riding, the character is hidden. With followCamera set, the
							// camera zooms out by 1.5 and tracks the bus.
							transform.localScale = Vector3.zero;
							if (followCamera) {
								m_Camera.SetCameraHeightMultiple(1.5f);
								m_Camera.SetObjectTarget (true, busObj.gameObject);
							}
						},
						() => {
							if (followCamera) {
								m_Camera.SetCameraHeightMultiple(1f);
								m_Camera.SetObjectTarget(false, null);	
							}
							transform.localScale = Vector3.one;
							transform.position = targetPos;
							mPos.RemoveAt(0);
							mPhase = 1;
						});
				}
				else {
					mPhase = 4;
					busObj.CompleteTween();
					plane.Go(
						transform.position,
						targetPos,
						() => {
							transform.localScale = Vector3.zero;
							if (followCamera) {
								m_Camera.SetCameraHeightMultiple(2f);
								m_Camera.SetObjectTarget (true, plane.gameObject);
							}
						},
						() => {
							if (followCamera) {
								m_Camera.SetCameraHeightMultiple(1f);
								m_Camera.SetObjectTarget(false, null);
							}
							transform.localScale = Vector3.one;
							transform.position = targetPos;
							mPos.RemoveAt(0);
							mPhase = 1;

						});
				}
			}
		break;
		case 2:
			targetPos = Pos2To3(mTempPos) + mChrAddPosition;
			Run(targetPos, mRunSpeed);
			dist = (transform.position - targetPos).sqrMagnitude;
			// Arrival means the remaining gap is under one frame's step. At speed 3 and a 0.02 s
			// frame the step is 0.06, so a squared distance below 0.0036 snaps to the waypoint.
			moveDist = Mathf.Pow(mRunSpeed * Time.deltaTime, 2);
			if(dist < moveDist)
			{
				transform.position = targetPos;
				mPos.RemoveAt(0);
				mPhase = 1;
			}
			break;
		case 3: 
			transform.position = busObj.transform.position;
			break;
		case 4:
			transform.position = plane.transform.position;
			break;

		}
	}

	Vector3 Pos2To3(Vector2 pos)
	{
		return new Vector3(pos.x, 0.0f, pos.y);
	}
	Vector2 Pos3To2(Vector3 pos)
	{
		return new Vector2(pos.x, pos.z);
	}

	void FaceFront()
	{
		transform.rotation = Quaternion.Euler(-20f, 180, 0);
	}

	void FaceTargetVec2(Vector2 targetPos)
	{
		// Atan2 of the vector from target to character gives the heading away from the target, and
		// adding 180 turns it round. A target straight ahead on +z gives atan2(0, -d) = 180, so
		// yaw is 360 and the character faces +z.
		float x = transform.position.x - targetPos.x;
		float z = transform.position.z - targetPos.y;
		float atan = Mathf.Atan2(x, z);
		float angle = ((atan * 180)/ Mathf.PI);
		transform.rotation = Quaternion.Euler(0, 180 + angle, 0);

	}

	void Run(Vector3 targetPos, float speed)
	{
		Vector3 vec = Vector3.Normalize(targetPos - transform.position);
		vec.y = 0;
		transform.position = transform.position + vec * speed * Singleton<TimeManager>.I.DeltaTime3D;
	}

	void SetPhase(PhaseAction phaseAction)
	{
		mPhaseAction	= phaseAction;
		mPhase			= 0;
		mPhaseTimer		= 0;
	}

	public void RequestWait(Vector2 waitPos)
	{
		SetPhase		(PhaseAction.Wait);
		mPos.Add(waitPos);
	}

	public void RequestShakeHand(Vector2 waitPos)
	{
		SetPhase		(PhaseAction.ShakeHand);
		mPos.Add(waitPos);
	}

	public void RequestRunVec3(Vector3 runPos, float speed = 3.0f, System.Action moveEnd = null)
	{
		List<Vector2> posList = new List<Vector2>();
		// The start waypoint is the current position minus the offset. Placing it again in step 0
		// therefore leaves the character where it stands.
		posList.Add(Pos3To2(transform.position - mChrAddPosition));
		posList.Add(Pos3To2(runPos));
		onMoveEnd = moveEnd;
		RequestRun(posList, speed);
	}

	public void RequestRunVec2(Vector2 runPos, float speed = 3.0f, System.Action moveEnd = null)
	{
		List<Vector2> posList = new List<Vector2>();
		posList.Add(Pos3To2(transform.position - mChrAddPosition));
		posList.Add(runPos);
		onMoveEnd = moveEnd;
		RequestRun(posList, speed);
	}
	
	public void RequestRun(List<Vector2> runPos, float speed = 3.0f)
	{
		if(runPos.Count > 0)
		{
			SetPhase		(PhaseAction.Run);
			mRunSpeed		= speed;
			// The list is kept by reference and consumed with RemoveAt, so the caller's list
			// empties as the run proceeds.
			mPos			= runPos;
		}
		else
		{
			RequestWait		(Pos3To2(transform.position));
		}
	}

	void SetAnimNo(ChrAnimNo animNo, float speed = 1.0f)
	{
		mAnim.SetAnimNo(animNo, speed);
	}
	
	public void SetPosition(Vector2 pos)
	{
		transform.position = Pos2To3(pos) + mChrAddPosition;
	}
}
