/*
 * Drives a map camera rig: the root transform sits on a clamped look-at point and is pitched,
 * while the child found in Awake is slid along local z to set the viewing distance. Each frame
 * Update runs four steps in order: the timed pitch and distance blend between the two angle
 * presets, the eased glide toward a target point, following a tracked object, and pulling the
 * child in toward its origin in area-map mode. The glide and the follow both write mLockAtPos and
 * go through UpdateLockAtPos, so the follow, which runs later, wins when both are on. DOTween
 * moves the child for the intro zoom and for height changes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class QuestMapCamera : MonoBehaviour {
	private static readonly float UP_ANGLE = 90.0f;
	private static readonly float DOWN_ANGLE = 45.0f;
	private static readonly float TYPE_CHANGE_TIME = 0.5f;

	public enum AngleType
	{
		Up,
		Down,
		/// <summary>
		/// Num has no case in any switch here, so using it as an angle changes neither rotation nor
		/// distance.
		/// </summary>
		Num,
	}

	private AngleType mAngleType;
	private Vector3 mLockAtPos;
	private Transform mCameraPos;
	private bool mIsAngleMove;
	private AngleType mMoveAngleType;
	private float mMoveAngleTime;

	[SerializeField]
	private bool mIsMoveTarget;
	private Vector3 mMoveTargetPos;
	private System.Action mMoveEndAction;


	private bool mIsObjectTarget;
	private GameObject mObjectTarget;

	private bool mIsInAreaMap;

	[SerializeField]
	private float mAreaUp;
	[SerializeField]
	private float mAreaDown;
	[SerializeField] 
	private float mAreaLeft;
	[SerializeField] 
	private float mAreaRight;

	[SerializeField]
	private float mCameraLenUp;
	[SerializeField]
	private float mCameraLenDown;

	// Use this for initialization
	void Awake ()
	{
		mCameraPos = transform.FindChild("CameraPos");
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateAngleMove();
		UpdateMoveTarget();
		UpdateObjectTarget();
		UpdateInAreaMap();
	}
	
	/// <summary>
	/// The area limits are distances from the world origin: the look-at point is clamped to x in
	/// [-areaLeft, areaRight] and z in [-areaDown, areaUp]. The two lengths are the child's local z
	/// for the Up and Down presets.
	/// </summary>
	public void Init(float areaUp, float areaDown, float areaLeft, float areaRight, float cameraLenUp, float cameraLenDown)
	{
		mAreaUp = areaUp;
		mAreaDown = areaDown;
		mAreaLeft = areaLeft;
		mAreaRight = areaRight;

		mCameraLenUp = cameraLenUp;
		mCameraLenDown = cameraLenDown;
	}

	public void AngleInit()
	{
		// Kills tweens on the child without completing them and drops any half-done angle blend,
		// leaving rotation and distance where they are.
		mCameraPos.DOKill(false);
		mIsAngleMove = false;
		mMoveAngleTime = 0.0f;
	}

	public void SetStartAnim(Vector3 targetPos, float cameraHight, System.Action afterAction)
	{
		// Snaps to the Up preset first. The child z set there is then overwritten with
		// -cameraHight and tweened back to mCameraLenUp over one second, while the glide toward
		// targetPos runs in parallel.
		SetAngleType(AngleType.Up, false);
		mIsMoveTarget = true;
		mMoveTargetPos = targetPos;
		mCameraPos.localPosition = Vector3.back * cameraHight;

		mCameraPos.DOLocalMoveZ (mCameraLenUp, 1.0f).SetEase (Ease.InCirc)
			.OnComplete (() =>
			             {
				afterAction();
			});

	}

	public void SetStartAnim(Vector3 startPos, AngleType startAngle,float startCameraHight, Vector3 targetPos, AngleType endAngle)
	{
		// Both calls pass isMove false. The first therefore does not start a blend, which would
		// make the second call be ignored.
		SetAngleType(AngleType.Up, false);
		transform.position = startPos;
		SetAngleType(startAngle, startPos, false);
		mIsMoveTarget = true;
		mMoveTargetPos = targetPos;
		mCameraPos.localPosition = Vector3.back * startCameraHight;

		mCameraPos.DOLocalMoveZ (mCameraLenUp, 1.0f).SetEase (Ease.InCirc)
			.OnComplete (() =>
			{
				// Starts a timed blend to endAngle when the zoom-in ends. If a blend is already
				// running at that moment, the request is ignored.
				SetAngleType(endAngle, true);
			});
		
	}

	public void SetCameraDefault()
	{
		mCameraPos.localPosition = Vector3.back * 150;
	}

	public bool IsAngleTypeUp()
	{
		return mAngleType == AngleType.Up ? true : false;
	}

	public bool IsAngleTypeDown()
	{
		return mAngleType == AngleType.Down ? true : false;
	}

	public bool IsAngleMove()
	{
		return mIsAngleMove;
	}

	public void MoveLockAt(Vector3 move)
	{
		// The delta is added and then clamped, so a push past an edge is discarded rather than
		// stored.
		mLockAtPos = mLockAtPos + move;
		UpdateLockAtPos();
	}

	void UpdateLockAtPos(bool isLerp = false)
	{
		if(mLockAtPos.x > mAreaRight)
		{
			mLockAtPos.x = mAreaRight;
		}
		if(mLockAtPos.x < -mAreaLeft)
		{
			mLockAtPos.x = -mAreaLeft;
		}
		if(mLockAtPos.z > mAreaUp)
		{
			mLockAtPos.z = mAreaUp;
		}
		if(mLockAtPos.z < -mAreaDown)
		{
			mLockAtPos.z = -mAreaDown;
		}

		if(isLerp)
		{
			transform.position = Vector3.Lerp(transform.position, mLockAtPos, 0.1f);
		}
		else
		{
			transform.position = mLockAtPos;
		}
	}

	void UpdateMoveTarget()
	{
		if(mIsMoveTarget)
		{
			// Covers 20% of the remaining gap per frame, so the speed depends on frame rate. For
			// example, a 10-unit gap shrinks to 8, then 6.4.
			mLockAtPos = Vector3.Lerp(mLockAtPos, mMoveTargetPos, 0.2f);
			float length = (mLockAtPos - mMoveTargetPos).sqrMagnitude;
			// A sqrMagnitude below 0.01 means the point is closer than 0.1 units. It then snaps to
			// the target, and the end callback runs once and is cleared.
			if(length < 0.01f)
			{
				mLockAtPos = mMoveTargetPos;
				mIsMoveTarget = false;
				if(mMoveEndAction != null)
				{
					mMoveEndAction();
					mMoveEndAction = null;
				}
			}

			UpdateLockAtPos();
		}
	}

	void UpdateObjectTarget()
	{
		if(mIsObjectTarget)
		{
			mLockAtPos = mObjectTarget.transform.position;
			UpdateLockAtPos(true);
		}
	}

	void UpdateInAreaMap()
	{
		if(mIsInAreaMap)
		{
			mCameraPos.localPosition = Vector3.Lerp(mCameraPos.localPosition, Vector3.zero,0.15f);
		}
	}

	public void SetObjectTarget(bool enable, GameObject objectTarget)
	{
		mIsObjectTarget = enable;
		mObjectTarget = objectTarget;
	}

	public void setInAreaMap()
	{
		mIsInAreaMap = true;
	}

	void UpdateAngleMove()
	{
		if(mIsAngleMove)
		{
			mMoveAngleTime += Time.deltaTime;
			// The flag is cleared before calling SetAngleType, because that method ignores
			// requests while a blend is flagged. The call snaps exactly to the destination preset.
			if(mMoveAngleTime >= TYPE_CHANGE_TIME)
			{
				mIsAngleMove = false;
				SetAngleType(mMoveAngleType, mLockAtPos, false);
			}
			else
			{
				// par runs from 0 toward 1. A blend to Up goes from the Down values to the Up
				// values: at par 0.5 the angle is 45 + (90 - 45) * 0.5 = 67.5 degrees.
				float par = mMoveAngleTime / TYPE_CHANGE_TIME;
				switch(mMoveAngleType)
				{
				case AngleType.Up:
					SetAngleDiff(par,UP_ANGLE, DOWN_ANGLE, mCameraLenUp, mCameraLenDown);
					break;
				case AngleType.Down:
					SetAngleDiff(par,DOWN_ANGLE, UP_ANGLE, mCameraLenDown, mCameraLenUp);
					break;
				}
			}
		}
	}

	void SetAngleDiff(float p, float a0, float a1, float l0, float l1)
	{
		float aDiff = a0 - a1;
		float lDiff = l0 - l1;

		float angle = a1 + aDiff * p;
		float len = l1 + lDiff * p;

		transform.rotation = Quaternion.Euler(new Vector3(angle,0.0f,0.0f));
		mCameraPos.transform.localPosition = new Vector3(0.0f, 0.0f, len);

	}

	public void SetAngleType(AngleType angleType, bool isMove = true)
	{
		SetAngleType(angleType, mLockAtPos, isMove);
	}

	public void SetAngleType(AngleType angleType, Vector3 lockAtPos, bool isMove = true)
	{
		//	もし、アングル変更中だったら、コマンドを受け付けない
		if(mIsAngleMove)
		{
			return;
		}


		mAngleType = angleType;
		mLockAtPos = lockAtPos;
		transform.position = mLockAtPos;

		// With isMove true, rotation and distance are left as they are here, and UpdateAngleMove
		// animates them from the next frame. The look-at point and position still jump at once.
		mIsAngleMove = isMove;
		mMoveAngleType = angleType;
		mMoveAngleTime = 0.0f;
		if(!mIsAngleMove)
		{
			mAngleType = angleType;
			switch(mAngleType)
			{
			case AngleType.Up:
				transform.rotation = Quaternion.Euler(new Vector3(UP_ANGLE,0.0f,0.0f));
				mCameraPos.transform.localPosition = new Vector3(0.0f, 0.0f, mCameraLenUp);
				break;
			case AngleType.Down:
				transform.rotation = Quaternion.Euler(new Vector3(DOWN_ANGLE,0.0f,0.0f));
				mCameraPos.transform.localPosition = new Vector3(0.0f, 0.0f, mCameraLenDown);
				break;
			}
		}
	}

	public void MoveTargetLerp(Vector3 target, System.Action action)
	{
		mIsMoveTarget = true;
		mMoveTargetPos = target;
		mMoveEndAction = action;
	}

	public void CancelMoveTargetLerp(bool isComplete = false)
	{
		if(isComplete) Soccer.Common.Util.Action.CallOnce(ref mMoveEndAction);
		
		mIsMoveTarget = false;
		mMoveEndAction = null;
	}

	/// <summary>
	/// Returns the closest area whose squared 3D distance is under 2 * threshold squared, that is,
	/// within about 1.414 * threshold. Threshold 10 allows about 14.1 units. Returns null for an
	/// empty list or when nothing is that close. The camera itself is not moved.
	/// </summary>
	public QuestMapArea MoveNearesetObject(List<QuestMapArea> positions, float nearThretholdDistance)
	{
		Vector3 camPos = transform.position;
		QuestMapArea nearObj = null;
		float lenghtSqr = nearThretholdDistance * nearThretholdDistance * 2.0f;
		foreach(QuestMapArea pos in positions)
		{
			float newLength = (pos.transform.position - camPos).sqrMagnitude;
			if(newLength < lenghtSqr)
			{
				lenghtSqr = newLength;
				nearObj = pos;
			}
		}

		return nearObj;
	}

	public void SetCameraHeightMultiple(float multi)
	{
		// During a blend mAngleType already holds the destination, so the new height is based on
		// the target preset's length.
		switch(mAngleType)
		{
			case AngleType.Up:
			{
				mCameraPos.DOLocalMoveZ(mCameraLenUp * multi, 0.5f);
				break;
			}
			case AngleType.Down:
			{
				mCameraPos.DOLocalMoveZ(mCameraLenDown * multi, 0.5f);
				break;
			}
		}
	}
	
}
