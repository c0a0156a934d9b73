/*
 * Runs one town character as a small state machine. Update dispatches on mStep, and SetStep resets
 * the sub-step mStep1 and the timer mTimer1 so that each step's setup runs on its first frame.
 * Outside the demo the character alternates WAIT and WALK around mHomePos. A walk ends early when
 * someone in the same zone stands close ahead, judged from the distances and directions given
 * through InitOtherChrInfo or UpdateOtherChrInfo. The demo setters place the character and switch
 * to a demo step, and IsDemoActionEnd reports when a demo walk or action is over.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 街を歩くキャラ（選手・監督・マネージャー・リポーター・マスコット）. Waits, walks to a random spot
/// near where it was placed, and keeps away from the others; a character with a message shows a
/// balloon and, when tapped, turns to the camera and talks. Town also drives it through the
/// league rank-up demo (SetDemo*).
/// </summary>
public class TownChr : MonoBehaviour
{
	/// <summary>
	/// The first values follow CharaLoadData.CharaType, which Town casts to this type.
	/// </summary>
	public enum ChrType
	{
		PLAYER = CharaLoadData.CharaType.Player,
		KEEPER = CharaLoadData.CharaType.GK,
		REFEREE = CharaLoadData.CharaType.Referee,
		COACH = CharaLoadData.CharaType.Coach,
		MASCOT = CharaLoadData.CharaType.Mascot,
		CHEERLEADER = CharaLoadData.CharaType.CheerLeader,
		/// <summary>
		/// MANAGER and REPOTER take the next two numbers after CHEERLEADER.
		/// </summary>
		MANAGER,
		REPOTER,
	}

	public enum MainStep
	{
		WAIT,
		WALK,
		TAP_MSG_ACTION,
		DEMO_WAIT,
		DEMO_WALK,
		DEMO_ACTION,
	}

	/// <summary>
	/// Units per second, since it is multiplied by the frame time.
	/// </summary>
	private const float WALK_SPEED = 1.5f;
	/// <summary>
	/// Radius of the circle around the home spot where walk targets are picked.
	/// </summary>
	private const float WALK_AREA = 6.0f;
	private const float KEEP_DIST = 1.2f;
	/// <summary>
	/// Share of the remaining turn made each frame.
	/// </summary>
	private const float ROT_SPEED = 0.2f;
	/// <summary>
	/// Side of the square XZ zones used to decide who can block whom.
	/// </summary>
	private const float ZONE_SIZE = 10.0f;
	/// <summary>
	/// Seconds between footprints and seconds each one lives, so about 7 or 8 are alive at once.
	/// </summary>
	private const float STAMP_INTERVAL = 0.4f;
	private const float STAMP_LIFE = 3.0f;
	private const float DEMO_ACTION_TIME = 2.0f;

	private ChrAnim mAnim;
	private ChrType mChrType;
	private int mChrNo;
	private bool mIsLeader;
	private bool mHasMsg;
	private bool mShowBalloon;
	private TownBalloonPanel mBalloon;
	private GameObject mShadowPrefab;
	private float mStampTimer;

	private MainStep mStep = MainStep.WAIT;
	/// <summary>
	/// The sub-step: 0 runs a step's setup once, and SetStep resets it. mTimer1 counts down in the
	/// wait steps and counts up in DEMO_ACTION.
	/// </summary>
	private int mStep1;
	private float mTimer1;
	private Vector3 mHomePos;
	private Vector3 mTarPos;
	/// <summary>
	/// Vector3.zero here means there is nothing to turn toward while waiting.
	/// </summary>
	private Vector3 mLookPos;
	private GameObject mLookGo;
	private List<TownOtherChrInfo> mOtherInfos = new List<TownOtherChrInfo>();

	public ChrType TownChrType { get { return mChrType; } }

	public int ChrNo { get { return mChrNo; } }

	/// <summary>Sent with the balloon request: 1 for the women (manager, reporter, cheerleader).</summary>
	public int IsGender
	{
		get { return (mChrType == ChrType.MANAGER || mChrType == ChrType.REPOTER || mChrType == ChrType.CHEERLEADER) ? 1 : 0; }
	}

	public bool IsTouched { get; set; }

	/// <summary>The message from the server, kept once read.</summary>
	public string TapMsg { get; set; }

	public bool IsDemoActionEnd { get; private set; }

	private void Awake()
	{
		mAnim = gameObject.GetComponent<ChrAnim>();
		if (mAnim == null)
		{
			mAnim = gameObject.AddComponent<ChrAnim>();
		}
		mHomePos = transform.position;
	}

	/// <summary>
	/// chrNo is the body number (mascots); isLeader marks the cheerleader; hasMsg a character that
	/// has something to say; naviIndex its order among the town guide's targets (kept by Town).
	/// </summary>
	public void SetChrData(ChrType type, int chrNo, bool isLeader, bool hasMsg, int naviIndex, bool showBalloon)
	{
		mChrType = type;
		mChrNo = chrNo;
		mIsLeader = isLeader;
		mHasMsg = hasMsg;
		mShowBalloon = showBalloon;
		// The home spot is re-taken here, so the character must be placed before this call.
		mHomePos = transform.position;
		SetStep(MainStep.WAIT);
		ShowBalloon(true);
	}

	public void SetShadow(GameObject shadowPrefab)
	{
		mShadowPrefab = shadowPrefab;
	}

	public bool HasMsg()
	{
		return mHasMsg;
	}

	public void ShowBalloon(bool show)
	{
		if (show && mHasMsg && mShowBalloon)
		{
			if (mBalloon == null)
			{
				// Created only once; later show calls keep the existing balloon.
				mBalloon = TownBalloonPanel.Create(null, gameObject, TownBalloonPanel.Type.BALLOON);
			}
		}
		else if (mBalloon != null)
		{
			mBalloon.SetDestroy();
			mBalloon = null;
		}
	}

	public void SetStep(MainStep step)
	{
		mStep = step;
		mStep1 = 0;
		mTimer1 = 0f;
	}

	/// <summary>
	/// Turns a part of the way to face pos on the XZ plane; rate is the share of the angle left
	/// that is turned this frame.
	/// </summary>
	public static void RotTarPosXZ(GameObject go, Vector3 pos, float rate)
	{
		Vector3 dir = pos - go.transform.position;
		dir.y = 0f;
		// A target straight above or below would give LookRotation a zero vector, so no turn is
		// made.
		if (dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		// With rate 0.2, a 90 degree gap closes by 18 degrees on this frame.
		go.transform.rotation = Quaternion.Lerp(go.transform.rotation, Quaternion.LookRotation(dir), rate);
	}

	/// <summary>
	/// True once the character faces the camera (the talk pose starts then).
	/// </summary>
	public bool TapActionRotCamDir()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			// Without a main camera the turn counts as done, so the caller does not wait forever.
			return true;
		}
		RotTarPosXZ(gameObject, cam.transform.position, ROT_SPEED);
		Vector3 dir = cam.transform.position - transform.position;
		dir.y = 0f;
		// Within 5 degrees counts as facing the camera.
		return dir.sqrMagnitude < 0.0001f || Vector3.Angle(transform.forward, dir) < 5f;
	}

	public void SetMotionMsg()
	{
		mAnim.SetAnimNo(ChrAnimNo.Plz0400);
	}

	public void InitOtherChrInfo(List<TownChr> chrs)
	{
		mOtherInfos.Clear();
		for (int i = 0; i < chrs.Count; i++)
		{
			mOtherInfos.Add(MakeInfo(chrs[i]));
		}
	}

	public void UpdateOtherChrInfo(List<TownChr> chrs)
	{
		// A change in the number of characters rebuilds the list so that the indexes stay aligned.
		if (mOtherInfos.Count != chrs.Count)
		{
			InitOtherChrInfo(chrs);
			return;
		}
		for (int i = 0; i < chrs.Count; i++)
		{
			mOtherInfos[i] = MakeInfo(chrs[i]);
		}
	}

	private TownOtherChrInfo MakeInfo(TownChr other)
	{
		TownOtherChrInfo info = new TownOtherChrInfo();
		info.chrScr = other;
		info.isSelf = other == this;
		if (other == null)
		{
			// A missing character gets an infinite distance, so it never blocks.
			info.dist = float.MaxValue;
			return info;
		}
		Vector3 d = other.transform.position - transform.position;
		d.y = 0f;
		info.dist = d.magnitude;
		// A unit vector, or zero when both stand on the same spot.
		info.dir = info.dist > 0f ? d / info.dist : Vector3.zero;
		// Zones split the ground: x 9.5 and 10.3 fall in zones 0 and 1, so these two never block
		// each other although they are only 0.8 apart.
		info.sameSection = (Zone(transform.position) == Zone(other.transform.position)) ? 1 : 0;
		return info;
	}

	private static Vector2 Zone(Vector3 pos)
	{
		return new Vector2(Mathf.Floor(pos.x / ZONE_SIZE), Mathf.Floor(pos.z / ZONE_SIZE));
	}

	/// <summary>
	/// Someone of the same zone stands close ahead.
	/// </summary>
	private bool IsBlocked(Vector3 moveDir)
	{
		foreach (TownOtherChrInfo info in mOtherInfos)
		{
			// A dot product above 0.5 means the other character is within 60 degrees of the
			// walking direction.
			if (!info.isSelf && info.sameSection != 0 && info.dist < KEEP_DIST && Vector3.Dot(info.dir, moveDir) > 0.5f)
			{
				return true;
			}
		}
		return false;
	}

	#region demo
	public void SetDemoWait(Vector3 pos, Vector3 lookPos, int waitFrames)
	{
		transform.position = pos;
		mLookPos = lookPos;
		mLookGo = null;
		transform.rotation = Quaternion.LookRotation(FlatDir(pos, lookPos));
		ShowBalloon(false);
		SetStep(MainStep.DEMO_WAIT);
		// Frames are counted at 30 per second, so 45 frames give 1.5 seconds. This line must come
		// after SetStep, which zeroes the timer.
		mTimer1 = waitFrames / 30f;
	}

	public void SetDemoWait()
	{
		mLookGo = null;
		// The look point is one unit ahead of the current facing, and with the timer at 0 the idle
		// motion starts on the next frame.
		mLookPos = transform.position + transform.forward;
		SetStep(MainStep.DEMO_WAIT);
	}

	public void SetDemoFocusAppearPlayer(Vector3 pos, GameObject focusGo)
	{
		transform.position = pos;
		mLookGo = focusGo;
		// The timer is 0, so the idle motion starts at once, and the character keeps turning
		// toward focusGo.
		SetStep(MainStep.DEMO_WAIT);
	}

	public void SetDemoPlWalk(Vector3 tarPos, Vector3 startPos)
	{
		transform.position = startPos;
		mTarPos = tarPos;
		IsDemoActionEnd = false;
		SetStep(MainStep.DEMO_WALK);
	}

	public void SetDemoFocusPlAction()
	{
		IsDemoActionEnd = false;
		SetStep(MainStep.DEMO_ACTION);
		mAnim.SetAnimNo(ChrAnimNo.Plz0300);
	}

	public void SetDemoRandomAction()
	{
		IsDemoActionEnd = false;
		SetStep(MainStep.DEMO_ACTION);
		ChrAnimNo[] poses = { ChrAnimNo.Plz0001, ChrAnimNo.Plz0210, ChrAnimNo.Plz0300 };
		// The integer Range excludes its upper bound, so one of the three poses is picked.
		mAnim.SetAnimNo(poses[Random.Range(0, poses.Length)]);
	}
	#endregion

	private static Vector3 FlatDir(Vector3 from, Vector3 to)
	{
		Vector3 d = to - from;
		d.y = 0f;
		// Falls back to world forward when the points match on XZ, so a rotation can always be
		// made from the result.
		return d.sqrMagnitude < 0.0001f ? Vector3.forward : d;
	}

	private void Update()
	{
		switch (mStep)
		{
			case MainStep.WAIT: StepWait(); break;
			case MainStep.WALK: StepWalk(); break;
			case MainStep.TAP_MSG_ACTION: StepTapMsg(); break;
			case MainStep.DEMO_WAIT: StepDemoWait(); break;
			case MainStep.DEMO_WALK: StepDemoWalk(); break;
			case MainStep.DEMO_ACTION: StepDemoAction(); break;
		}
	}

	private void StepWait()
	{
		if (mStep1 == 0)
		{
			mAnim.SetAnimNo(mIsLeader && mChrType == ChrType.CHEERLEADER ? ChrAnimNo.Plz0001 : ChrAnimNo.PlIdle);
			// The float Range includes both ends, so the character waits 2 to 5 seconds.
			mTimer1 = Random.Range(2f, 5f);
			mStep1++;
		}
		if (IsTouched)
		{
			// 触られたら振り向く
			IsTouched = false;
			if (Camera.main != null)
			{
				mLookPos = Camera.main.transform.position;
				// Leaves at least one second to turn before the next walk starts.
				mTimer1 = Mathf.Max(mTimer1, 1f);
			}
		}
		if (mLookPos != Vector3.zero)
		{
			RotTarPosXZ(gameObject, mLookPos, ROT_SPEED);
		}
		mTimer1 -= Time.deltaTime;
		if (mTimer1 < 0f)
		{
			mLookPos = Vector3.zero;
			// The target is a random point within WALK_AREA of home, kept at the height of home.
			Vector2 r = Random.insideUnitCircle * WALK_AREA;
			mTarPos = mHomePos + new Vector3(r.x, 0f, r.y);
			SetStep(MainStep.WALK);
		}
	}

	private void StepWalk()
	{
		if (mStep1 == 0)
		{
			mAnim.SetAnimNo(ChrAnimNo.PlWalk);
			mStep1++;
		}
		Vector3 dir = FlatDir(transform.position, mTarPos);
		// A blocked path ends the walk before moving, and the character waits again with the idle
		// motion.
		if (IsBlocked(dir.normalized) || MoveTo(mTarPos, WALK_SPEED))
		{
			SetStep(MainStep.WAIT);
		}
	}

	/// <summary>
	/// One step toward pos; true on arrival.
	/// </summary>
	private bool MoveTo(Vector3 pos, float speed)
	{
		RotTarPosXZ(gameObject, pos, ROT_SPEED);
		Vector3 d = pos - transform.position;
		d.y = 0f;
		// For example, 1.5 times 0.02 seconds moves 0.03 units this frame.
		float step = speed * Time.deltaTime;
		PutStamp();
		if (d.magnitude <= step)
		{
			// Snaps onto the target on XZ but keeps the current height.
			transform.position = new Vector3(pos.x, transform.position.y, pos.z);
			return true;
		}
		transform.position += d.normalized * step;
		return false;
	}

	/// <summary>
	/// 足跡（マスコット）.
	/// </summary>
	private void PutStamp()
	{
		if (mShadowPrefab == null)
		{
			return;
		}
		mStampTimer -= Time.deltaTime;
		if (mStampTimer > 0f)
		{
			return;
		}
		mStampTimer = STAMP_INTERVAL;
		// Footprints appear only when a shadow prefab was set.
		GameObject stamp = Instantiate(mShadowPrefab, transform.position, transform.rotation);
		Destroy(stamp, STAMP_LIFE);
	}

	private void StepTapMsg()
	{
		if (mStep1 == 0)
		{
			// 話し終わったらバルーンは出さない
			mHasMsg = false;
			ShowBalloon(false);
			mAnim.SetAnimNo(ChrAnimNo.PlIdle);
			mStep1++;
		}
	}

	private void StepDemoWait()
	{
		// 待ちフレーム後に待機モーション（キャラ毎にずらす）
		if (mStep1 == 0)
		{
			// Counts down the delay set by SetDemoWait, so characters start idling at different
			// times.
			mTimer1 -= Time.deltaTime;
			if (mTimer1 <= 0f)
			{
				mAnim.SetAnimNo(ChrAnimNo.PlIdle);
				mStep1++;
			}
		}
		if (mLookGo != null)
		{
			RotTarPosXZ(gameObject, mLookGo.transform.position, ROT_SPEED);
		}
	}

	private void StepDemoWalk()
	{
		if (mStep1 == 0)
		{
			mAnim.SetAnimNo(ChrAnimNo.PlWalk);
			mStep1++;
		}
		// 出現しながら歩いてくる
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 0.2f);
		if (MoveTo(mTarPos, WALK_SPEED))
		{
			transform.localScale = Vector3.one;
			// Reports the arrival and switches to waiting, which skips the delay because the timer
			// was just zeroed.
			IsDemoActionEnd = true;
			SetStep(MainStep.DEMO_WAIT);
		}
	}

	private void StepDemoAction()
	{
		// Counts up from the 0 set by SetStep, so each demo action lasts DEMO_ACTION_TIME seconds.
		mTimer1 += Time.deltaTime;
		if (DEMO_ACTION_TIME < mTimer1)
		{
			IsDemoActionEnd = true;
			SetStep(MainStep.DEMO_WAIT);
		}
	}
}
