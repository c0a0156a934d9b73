/*
 * Animates a machine model's yaw pillar and pitch joint, found by path under root/body, toward
 * target angles. Setting shotAngleX or shotAngleY snaps a joint at once. Writing pillarAngleY and
 * pitchAngleX and then calling Play instead eases both joints each frame until each reaches its
 * target, then clears isPlaying.
 */
using UnityEngine;

public class ThrowingMachineAnime : MonoBehaviour
{
	[Range(0.0f, 1.0f)]
	public float pillarRotateSpeed = 0.2f;
	[Range(0.0f, 1.0f)]
	public float pitchRotateSpeed = 0.2f;

	/// <summary>
	/// Targets that Update eases toward while isPlaying; the shotAngle setters also write them.
	/// </summary>
	public float pillarAngleY;
	public float pitchAngleX;

	Transform mPillarTrs;
	Transform mRollTrs;
	Transform mPitchTrs;
	Transform mBallTrs;

	public bool isPlaying { get; private set; }

	public float shotAngleX
	{
		get
		{
			// Returns the joint's actual angle normalized to 0..360, which can differ from the
			// stored target while easing.
			return mPitchTrs.localEulerAngles.x;
		}
		set
		{
			pitchAngleX = value;
			mPitchTrs.localRotation = Quaternion.Euler(pitchAngleX, 0.0f, 0.0f);
		}
	}
	public float shotAngleY
	{
		get
		{
			return mPillarTrs.localEulerAngles.y;
		}
		set
		{
			pillarAngleY = value;
			mPillarTrs.localRotation = Quaternion.Euler(0.0f, pillarAngleY, 0.0f);
		}
	}
	public Vector3 throwPos
	{
		get
		{
			// The ball node sits under pitch, under roll, under pillar, so this world position
			// follows both joints.
			return mBallTrs.position;
		}
	}

	void Awake()
	{
		// ü\
		Transform rootTransform = transform.FindChild("root");
		Transform bodyTransform = rootTransform.FindChild("body");
		mPillarTrs = bodyTransform.FindChild("pillar");
		mRollTrs = mPillarTrs.FindChild("roll");
		mPitchTrs = mRollTrs.FindChild("pitch");
		mBallTrs = mPitchTrs.FindChild("ball");

		isPlaying = false;
	}

	void Update()
	{
		if (isPlaying)
		{
			bool is_rotate = false;
			if (Rotate(mPillarTrs, 0.0f, pillarAngleY, 0.0f, pillarRotateSpeed)) is_rotate = true;
			if (Rotate(mPitchTrs, pitchAngleX, 0.0f, 0.0f, pitchRotateSpeed)) is_rotate = true;
			// Playing stops only once neither joint moved this frame.
			if (!is_rotate) isPlaying = false;
		}
	}

	bool Rotate(Transform trs, float ang_x, float ang_y, float ang_z, float speed)
	{
		Quaternion target_q = Quaternion.Euler(ang_x, ang_y, ang_z);
		float dot = Quaternion.Dot(trs.localRotation, target_q);
		// A dot within kEpsilon of magnitude 1 means the rotations match, so the joint snaps to the
		// target and easing stops; speed is the Slerp fraction per frame, not per second.
		if (1.0f - Mathf.Abs(dot) > Quaternion.kEpsilon)
		{
			trs.localRotation = Quaternion.Slerp(trs.localRotation, target_q, speed);
			return true;
		}
		trs.localRotation = target_q;
		return false;
	}

	public void Play()
	{
		isPlaying = true;
	}
}
