/*
 * Runs the ball's own motion in Update instead of leaving it to the physics engine, and keeps its
 * velocity in ballRigidbody.velocity. While a holder is set, the ball is moved or eased to the
 * holder's feet and its velocity is zeroed. Otherwise MoveFree applies gravity, the spin
 * accelerations set up by a kick, bounce and ground friction. The kick methods all pass through
 * StartFlight, which releases the holder, clears the player-hit record and predicts the landing
 * point. After every move, CheckPlayerHit records the first player the free ball comes near.
 * GetBallActStatusFlags and the height and trace queries read the state that these steps leave
 * behind.
 */
using UnityEngine;

/// <summary>
/// 試合・トレーニングのボール。蹴られた後の飛行・バウンド・転がりは自前で進める
/// （ballRigidbody.velocity を速度として使い、重力・バウンド・摩擦を毎フレーム計算する）。
/// 選手に持たれている間（FitPlayer）は選手の足元に付いていく。
/// </summary>
public class BallScript : MonoBehaviour
{
	// ボールの行動状態（GetBallActStatusFlags().IsOn で調べるビット番号）
	public enum BALL_STATS
	{
		TOUCH_REAL = 0,		// 選手が持っている
		TOUCH_SIMU,			// 誰も持たずに地面を転がっている
		SIMU_CONT_MOVE,		// 蹴られて動いている
		AIR_MOVE,			// 空中を飛んでいる
		CHANCE_KEEPER,		// シュートが飛んでいる
		STEAL_LOOSE,		// ルーズボール（止まっている）
		STEAL_REAL,			// 持たれている（奪える）
		STEAL_SIMU,			// 転がっている（奪える）
		MACH_S_LF,			// シュート（グランダー）
		MACH_CC_LF,			// シュート（浮き球）
		FIRE_DEFENSE,		// シュートが地面を進んでいる
		WALL_DEFENSE,		// シュートが空中を進んでいる
		LOOSE_MOVE,			// こぼれて動いている（誰も持たず、蹴られてもいない）
		STOP,				// 止まっている
		ON_KICK = BallActStatusFlag.ON_KICK_STATUS,	// 蹴られて飛んでいる
	}

	// ボールの高さ・動きの状態
	public enum BALL_STATUS
	{
		FIT = 0,		// 選手が持っている
		GRN_FLOAT,		// 地面を転がっている・止まっている
		AIR,			// 空中
	}

	// 状態フラグ（GetBallActStatusFlags の戻り値）
	public class ActStatusFlags
	{
		public int bits;

		public bool IsOn(int bitNo)
		{
			// bitNo should be 0 to 31; C# keeps only the low five bits of an int shift count, so
			// 32 would test bit 0 again. ON_KICK (14) tests mask 0x4000.
			return (bits & (1 << bitNo)) != 0;
		}

		public bool IsOn(BALL_STATS flag)
		{
			return IsOn((int)flag);
		}

		public bool IsOn(BallActStatusFlag flag)
		{
			return IsOn((int)flag);
		}

		public void Set(BALL_STATS flag)
		{
			// Set only adds bits; they are cleared once, at the start of GetBallActStatusFlags.
			bits |= 1 << (int)flag;
		}
	}

	// ボールの半径と高さの区分（地面からのボール中心の高さ）
	private const float BALL_RADIUS = 0.2f;
	/// <summary>
	/// The height bands below are compared with the ball's centre y, so a ball resting on the
	/// ground (centre 0.2) counts as foot height.
	/// </summary>
	private const float HGT_FOOT = 0.6f;		// 足
	private const float HGT_BREST = 1.3f;		// 胸
	private const float HGT_HEAD = 2.0f;		// 頭
	private const float HGT_OVHEAD = 2.8f;		// 頭上（これより上は届かない）
	/// <summary>
	/// A landing at -5 m/s bounces back up at 2.75 m/s; MoveFree drops any rebound under 1 m/s to
	/// zero, which ends the bouncing.
	/// </summary>
	private const float BOUND_RATE = 0.55f;		// バウンドの反発
	/// <summary>
	/// Constant deceleration on the ground, so a ball rolling at v stops after v²/(2·2.5): 10 m/s
	/// rolls 20 m.
	/// </summary>
	private const float GRN_FRICTION = 2.5f;	// 転がりの減速（m/s^2）
	private const float STOP_SPEED = 0.05f;		// 止まったとみなす速さ
	private const float FIT_DIST = 0.55f;		// 持っている選手の前方の距離
	private const float PLHIT_DIST = 0.8f;		// 選手に当たったとみなす距離
	/// <summary>
	/// Compared with mPlHitDist, the XZ distance from the kick point to where a player was hit.
	/// </summary>
	private const float PLHIT_LONG_DIST = 20f;	// ロングパスとみなす距離
	private const float PLHIT_MIDDLE_DIST = 8f;	// ミドルパスとみなす距離
	/// <summary>
	/// Only CheckBallGoalLine uses this limit.
	/// </summary>
	private const float TRACE_MAX_TIME = 5f;	// 着地予測の上限時間

	public Transform _transform;
	public Rigidbody ballRigidbody;
	public float ballMass = 0.45f;

	// 状態
	public bool shotFlag;					// シュートされた
	public bool stopRot;					// 回転停止
	public bool isBound;					// 蹴られた後にバウンドした
	public bool isBoundBeforeFit;			// 最後に持たれてからバウンドした
	public bool isGoalPostHit;				// ゴールポストに当たった
	public int isGoalPostHitSnd;			// ゴールポストの音（0:なし）
	/// <summary>
	/// StartFlight sets this to 0.2 s. While it is above zero, CheckPlayerHit records no hit, so
	/// players near the kick point, including whoever kicked, are not counted.
	/// </summary>
	public float kickAfterTimer;			// 蹴られてからの残り時間
	public float kickAfterGeneTimer0;		// チーム0の蹴った後のボレー無効時間
	public float kickAfterGeneTimer1;		// チーム1の蹴った後のボレー無効時間
	public float moveSpeed;					// 速さ
	public Vector3 moveVec;					// 1フレームの移動量
	public float moveXZFrmSpeed;			// 1フレームのXZ移動量
	public Vector3 moveXZNmlVec;			// XZ移動方向
	public int plHitTmNo = -1;				// 当たった選手のチーム
	public int plHitPlNo = -1;				// 当たった選手の番号

	/// <summary>
	/// Null means the ball is free and MoveFree runs. Non-null makes Update follow this object
	/// instead.
	/// </summary>
	private GameObject mFitPlayer;
	private float mFitLerpTime;
	private float mFitLerpTimer;
	private Vector3 mFitAdjPos;
	private Vector3 mKickPos;
	private bool mIsGrounder;
	private bool mIsTrace;
	private Vector3 mTracePos;
	private Vector3 mBeforeOnCollDirXZNml = Vector3.forward;
	private bool mIsPlHit;
	private float mPlHitDist;
	private float mGeneralVal;
	private bool mDispMark;
	private float mScale = 1f;
	private bool mTrailDisp;
	private Color mTrailColor = Color.white;
	private bool mShadowEnable = true;
	/// <summary>
	/// The same instance is returned by every call, so a caller that keeps it sees its bits
	/// overwritten by the next call.
	/// </summary>
	private readonly ActStatusFlags mStatusFlags = new ActStatusFlags();
	// 曲がり・ドライブ・バックスピン（ShotByLandPos の浮き球で、着地までの時間 mSpinTime だけ効く）
	private float mSpinTime;
	private float mSpinTimer;
	private Vector3 mCvAcc0;				// 横の加速度 mCvAcc0 + mCvAcc1 * 経過時間
	private Vector3 mCvAcc1;
	private float mDrvStTime;				// ドライブ（下向きの加速度 mDrvAcc）の始まる時間
	private float mDrvAcc;
	private float mBackSpinAcc;			// バックスピンの上向きの加速度

	void Awake()
	{
		// The cached transform and the rigidbody are needed by every method below, because the
		// rigidbody's velocity is the ball's stored speed.
		_transform = transform;
		if (ballRigidbody == null)
		{
			ballRigidbody = GetComponent<Rigidbody>();
			if (ballRigidbody == null)
			{
				ballRigidbody = gameObject.AddComponent<Rigidbody>();
			}
		}
	}

	public void Init()
	{
		if (_transform == null)
		{
			// Lets Init work even when Awake has not run yet.
			Awake();
		}
		mFitPlayer = null;
		shotFlag = false;
		stopRot = false;
		isBound = false;
		isBoundBeforeFit = false;
		isGoalPostHit = false;
		isGoalPostHitSnd = 0;
		kickAfterTimer = 0f;
		kickAfterGeneTimer0 = 0f;
		kickAfterGeneTimer1 = 0f;
		mIsTrace = false;
		mDispMark = false;
		ResetBallPlHit();
		// A zero velocity also clears the spin and leaves mIsTrace false.
		SetBallVelocity(Vector3.zero);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		// Time scale 0 or a zero-length frame moves nothing, and it avoids dividing by dt in
		// moveSpeed.
		if (dt <= 0f)
		{
			return;
		}
		Vector3 oldPos = _transform.position;

		// The timers may go slightly below zero; every check uses <= 0.
		if (kickAfterTimer > 0f) kickAfterTimer -= dt;
		if (kickAfterGeneTimer0 > 0f) kickAfterGeneTimer0 -= dt;
		if (kickAfterGeneTimer1 > 0f) kickAfterGeneTimer1 -= dt;

		if (mFitPlayer != null)
		{
			// 持っている選手の足元へ（lerp時間があれば補間）
			Vector3 target = GetFitPos();
			if (mFitLerpTimer > 0f)
			{
				mFitLerpTimer -= dt;
				// oldPos is the current position each frame, so the ball closes a growing share of
				// the remaining gap. With lerpTime 0.5 and a 0.1 s frame, t is 0.2 and the ball
				// moves 20% of the way; t reaches 1 when the timer runs out.
				float t = (mFitLerpTime > 0f) ? Mathf.Clamp01(1f - mFitLerpTimer / mFitLerpTime) : 1f;
				_transform.position = Vector3.Lerp(oldPos, target, t);
			}
			else
			{
				_transform.position = target;
			}
			// Keeps a held ball from carrying speed into MoveFree once it is released.
			ballRigidbody.velocity = Vector3.zero;
		}
		else
		{
			MoveFree(dt);
		}

		moveVec = _transform.position - oldPos;
		Vector3 xz = new Vector3(moveVec.x, 0f, moveVec.z);
		moveXZFrmSpeed = xz.magnitude;
		// With no horizontal movement, moveXZNmlVec keeps its last direction.
		if (moveXZFrmSpeed > 0f)
		{
			moveXZNmlVec = xz / moveXZFrmSpeed;
		}
		// Speed in m/s includes vertical motion.
		moveSpeed = moveVec.magnitude / dt;

		CheckPlayerHit();
	}

	// 重力・バウンド・摩擦で1フレーム進める
	private void MoveFree(float dt)
	{
		Vector3 vel = ballRigidbody.velocity;
		Vector3 pos = _transform.position;
		// Counts as grounded within 1 mm of resting height and not rising. Rolling then loses
		// 2.5·dt of speed without turning: at 3 m/s with dt 0.02, speed becomes 2.95. A speed
		// below one frame's loss becomes zero, so the ball never reverses.
		bool onGround = pos.y <= BALL_RADIUS + 0.001f && vel.y <= 0f;
		if (onGround)
		{
			vel.y = 0f;
			pos.y = BALL_RADIUS;
			Vector3 xz = new Vector3(vel.x, 0f, vel.z);
			float speed = xz.magnitude;
			float dec = GRN_FRICTION * dt;
			xz = (speed > dec) ? xz * ((speed - dec) / speed) : Vector3.zero;
			vel.x = xz.x;
			vel.z = xz.z;
		}
		else
		{
			vel += Physics.gravity * dt;
			// Spin forces act only for the first mSpinTime seconds after the kick. The sideways
			// push changes linearly with time, backspin lifts throughout, and the drive pull is
			// added from mDrvStTime on.
			if (mSpinTimer < mSpinTime)
			{
				vel += (mCvAcc0 + mCvAcc1 * mSpinTimer) * dt;
				vel.y += (mBackSpinAcc - ((mSpinTimer >= mDrvStTime) ? mDrvAcc : 0f)) * dt;
				mSpinTimer += dt;
			}
		}
		// Simple Euler step: the position advances by the velocity after this frame's
		// accelerations.
		pos += vel * dt;
		if (pos.y < BALL_RADIUS)
		{
			pos.y = BALL_RADIUS;
			if (vel.y < 0f)
			{
				// Stores the horizontal direction before the bounce, which GetBeforeOnCollDirXZNml
				// returns later.
				SetBeforeCollDir(vel);
				vel.y = -vel.y * BOUND_RATE;
				if (vel.y < 1f)
				{
					vel.y = 0f;
				}
				isBound = true;
				isBoundBeforeFit = true;
				// A bounce ends the shot state and any remaining spin.
				shotFlag = false;
				mSpinTime = 0f;
			}
		}
		_transform.position = pos;
		ballRigidbody.velocity = vel;
		// Tracing ends when the ball comes to rest, so GetTracePos falls back to the current
		// position.
		if (mIsTrace && IsBallStop())
		{
			mIsTrace = false;
		}
	}

	private void SetBeforeCollDir(Vector3 vel)
	{
		vel.y = 0f;
		if (vel.sqrMagnitude > 0f)
		{
			mBeforeOnCollDirXZNml = vel.normalized;
		}
	}

	// 蹴られたボールが他の選手の近くを通ったら当たったとする
	private void CheckPlayerHit()
	{
		// Skipped while the ball is held or once a hit is recorded, so only the first hit is kept
		// until ResetBallPlHit. It also runs for a loose or stopped ball.
		PlayerManagerScript plMgr = (mFitPlayer != null || mIsPlHit) ? null : Singleton<PlayerManagerScript>.I;
		if (plMgr == null)
		{
			return;
		}
		Vector3 pos = _transform.position;
		// Above 2.8 m the ball cannot hit anyone.
		if (pos.y > HGT_OVHEAD)
		{
			return;
		}
		// Team 0 is searched before team 1, and the first player within 0.8 m in XZ wins, not the
		// nearest one.
		for (int tm = 0; tm < 2; tm++)
		{
			for (int pl = 0; pl < (int)FIXED_VAL.PLAYER_NUM; pl++)
			{
				PlayerScript scr = plMgr.GetPlayerScr(tm, pl);
				if (scr == null || !scr.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (MathTool.GetDistXZ(scr.transform.position, pos) < PLHIT_DIST && kickAfterTimer <= 0f)
				{
					mIsPlHit = true;
					plHitTmNo = tm;
					plHitPlNo = pl;
					// A ball kicked at z = 0 and hit at z = 25 gives 25, so both IsBallPlHitLg and
					// IsBallPlHitMd are true.
					mPlHitDist = MathTool.GetDistXZ(mKickPos, pos);
					return;
				}
			}
		}
	}

	//------------------------------------------------
	// 蹴る
	//------------------------------------------------
	/// <summary>向き・上向きの角度・力（質量で割って初速）で蹴る</summary>
	public void ShotByDirParams(Vector3 dirXZNml, float angX, float force, bool markFlag)
	{
		dirXZNml.y = 0f;
		dirXZNml.Normalize();
		// Force 9 on the 0.45 kg ball gives 20 m/s. With angX 30 that is 17.3 m/s forward and 10
		// m/s up. angX <= 0 marks the kick as a grounder.
		float speed = force / ballMass;
		Vector3 vel = dirXZNml * (Mathf.Cos(angX * Mathf.Deg2Rad) * speed);
		vel.y = Mathf.Sin(angX * Mathf.Deg2Rad) * speed;
		StartFlight(vel, markFlag, angX <= 0f);
	}

	/// <summary>
	/// 目標地点に落ちるように蹴る。グランダーは目標地点で止まる速さで転がす。
	/// 浮き球は cvStAng（度）ずれた向きに出て cvAng（度）曲がり、飛行の drvPer の割合からドライブ（重力の drvPow 倍で落ちる）、
	/// バックスピン（重力の backSpinPow 倍で浮く）がかかる。どれも着地の時間と地点は変えない。
	/// </summary>
	public void ShotByLandPos(Vector3 targetPos, float angX, bool markFlag, bool shotFlg, bool atrbGrounder, float grnCursorDist,
		float cvAng, float cvStAng, float drvPer, float drvPow, float backSpinPow)
	{
		Vector3 pos = _transform.position;
		Vector3 d = targetPos - pos;
		d.y = 0f;
		float dist = d.magnitude;
		// A target straight below or above the ball has no horizontal direction, so the ball's
		// facing is used.
		Vector3 dir = (dist > 0f) ? d / dist : _transform.forward;
		Vector3 vel;
		float flyTime = 0f;
		if (atrbGrounder || angX <= 0f)
		{
			// v^2 = 2 a s で目標で止まる（grnCursorDist だけ先まで転がる）
			float s = dist + Mathf.Max(0f, grnCursorDist);
			// From v² = 2as: a target 10 m away with no cursor distance gives √50 ≈ 7.07 m/s, and
			// the ball rolls to a stop 10 m away.
			vel = dir * Mathf.Sqrt(2f * GRN_FRICTION * s);
		}
		else
		{
			float g = -Physics.gravity.y;
			// Clamping to 1–89° keeps tan and cos away from the values that blow up the formula.
			float ang = Mathf.Clamp(angX, 1f, 89f) * Mathf.Deg2Rad;
			// 高さ h から打ち上げて距離 dist に落ちる初速
			float h = pos.y - BALL_RADIUS;
			float tan = Mathf.Tan(ang);
			float denom = 2f * Mathf.Cos(ang) * Mathf.Cos(ang) * (dist * tan + h);
			// Solves h + x·tanθ − g·x²/(2v²cos²θ) = 0 for v. Taking g as 9.81, h = 0, dist = 20
			// and 45°: denom = 20, v² = 196.2, v ≈ 14.0 m/s. A non-positive denominator gives
			// speed 0 and no spin.
			float speed = (denom > 0f) ? Mathf.Sqrt(g * dist * dist / denom) : 0f;
			vel = dir * (speed * Mathf.Cos(ang));
			vel.y = speed * Mathf.Sin(ang);
			// Time to cover dist at the constant horizontal speed, about 2.02 s in the example
			// above. SetSpin relies on it.
			flyTime = (speed > 0f) ? dist / (speed * Mathf.Cos(ang)) : 0f;
		}
		// StartFlight must run first: it stores a predicted landing point that the next lines then
		// replace with the target.
		StartFlight(vel, markFlag, atrbGrounder);
		shotFlag = shotFlg;
		// For a grounder this is the target itself, not target plus grnCursorDist. GetTraceGrAdd
		// returns the extra distance.
		mTracePos = new Vector3(targetPos.x, 0f, targetPos.z);
		if (flyTime > 0f)
		{
			// SetSpin overwrites the velocity that StartFlight just set.
			SetSpin(vel, dir, flyTime, cvAng, cvStAng, drvPer, drvPow, backSpinPow);
		}
	}

	// 着地までの時間 t で、横の速さ u0（cvStAng の向き）から u1（cvStAng+cvAng の向き）へ変わり横のずれが 0 に戻る加速度、
	// ドライブ・バックスピンで変わる高さを打ち消す上向きの初速を決める
	private void SetSpin(Vector3 vel, Vector3 dir, float t, float cvAng, float cvStAng, float drvPer, float drvPow, float backSpinPow)
	{
		float g = -Physics.gravity.y;
		mCvAcc0 = mCvAcc1 = Vector3.zero;
		// Without a curve angle, cvStAng has no effect either.
		if (cvAng != 0f)
		{
			// For dir = +z this gives +x, so positive angles push to the right of the shot
			// direction.
			Vector3 side = Vector3.Cross(Vector3.up, dir);
			float vh = Vector3.Dot(vel, dir);
			// With 10 m/s forward and cvStAng 10°, the ball leaves with 1.76 m/s sideways.
			float u0 = vh * Mathf.Tan(cvStAng * Mathf.Deg2Rad);
			float u1 = vh * Mathf.Tan((cvStAng + cvAng) * Mathf.Deg2Rad);
			vel += side * u0;
			// Acceleration a(τ) = A0 + A1·τ. These coefficients make the sideways speed go from u0
			// to u1 by time t and the total sideways drift be zero at t. Checking: u(t) = u0 −
			// 2(u1 + 2u0) + 3(u0 + u1) = u1. The step-by-step integration in MoveFree only
			// approximates this.
			mCvAcc0 = side * (-2f * (u1 + 2f * u0) / t);
			mCvAcc1 = side * (6f * (u0 + u1) / (t * t));
		}
		mDrvStTime = drvPer * t;
		mDrvAcc = drvPow * g;
		mBackSpinAcc = backSpinPow * g;
		float dt = t - mDrvStTime;
		// The extra vertical drift from backspin, B·t²/2, and from drive, −D·(t − ts)²/2, is
		// cancelled by a change in the launch speed. With t = 2, drvPer 0.5 and drvPow 1, this
		// adds 4.905/2 ≈ 2.45 m/s upward.
		vel.y += (0.5f * mDrvAcc * dt * dt - 0.5f * mBackSpinAcc * t * t) / t;
		ballRigidbody.velocity = vel;
		mSpinTime = t;
		mSpinTimer = 0f;
	}

	private void StartFlight(Vector3 vel, bool markFlag, bool grounder)
	{
		mFitPlayer = null;
		mKickPos = _transform.position;
		mIsGrounder = grounder;
		isBound = false;
		isGoalPostHit = false;
		ResetBallPlHit();
		// Gives the 0.2 s window in which CheckPlayerHit records no hit.
		kickAfterTimer = 0.2f;
		mDispMark = markFlag;
		// Clears any earlier spin; ShotByLandPos sets new spin afterwards.
		mSpinTime = 0f;
		SetBeforeCollDir(vel);
		ballRigidbody.velocity = vel;
		mIsTrace = true;
		// Must follow the velocity assignment, because CalcLandPos reads the current velocity.
		mTracePos = CalcLandPos();
	}

	//------------------------------------------------
	// 選手に持たせる
	//------------------------------------------------
	/// <summary>player に持たせる（null で離す）。lerpTime 秒で足元へ寄せる</summary>
	public void FitPlayer(GameObject player, float lerpTime = 0f)
	{
		// Passing null only clears the holder. The ball then falls from where it is, with the
		// velocity that was zeroed while it was held.
		mFitPlayer = player;
		mFitLerpTime = lerpTime;
		mFitLerpTimer = lerpTime;
		if (player != null)
		{
			shotFlag = false;
			mIsTrace = false;
			mSpinTime = 0f;
			isBoundBeforeFit = false;
			ballRigidbody.velocity = Vector3.zero;
			if (lerpTime <= 0f)
			{
				// With a lerp time, Update eases the ball over instead.
				_transform.position = GetFitPos();
			}
		}
	}

	public bool IsFitPlayer()
	{
		return mFitPlayer != null;
	}

	/// <summary>持っている選手の足元（いなければ今の位置）</summary>
	public Vector3 GetFitPos()
	{
		if (mFitPlayer == null)
		{
			return _transform.position;
		}
		Transform pl = mFitPlayer.transform;
		Vector3 fwd = pl.forward;
		fwd.y = 0f;
		// 0.55 m ahead of the holder's flattened facing, plus mFitAdjPos, with y forced to resting
		// height.
		Vector3 pos = pl.position + fwd.normalized * FIT_DIST + mFitAdjPos;
		pos.y = BALL_RADIUS;
		return pos;
	}

	public Vector3 GetBallFitAdjPos()
	{
		return mFitAdjPos;
	}

	/// <summary>持たずにその位置に置く</summary>
	public void SetNoFitBallPos(Vector3 pos)
	{
		mFitPlayer = null;
		mIsTrace = false;
		shotFlag = false;
		mSpinTime = 0f;
		ballRigidbody.velocity = Vector3.zero;
		// Positions below resting height are lifted so the ball does not start inside the ground.
		if (pos.y < BALL_RADIUS)
		{
			pos.y = BALL_RADIUS;
		}
		_transform.position = pos;
	}

	//------------------------------------------------
	// 状態
	//------------------------------------------------
	public ActStatusFlags GetBallActStatusFlags()
	{
		// A held ball reports only TOUCH_REAL and STEAL_REAL and returns early, so shotFlag is not
		// reported while held.
		ActStatusFlags f = mStatusFlags;
		f.bits = 0;
		bool air = !IsBallGrnFloat();
		bool moving = !IsBallStop();
		if (mFitPlayer != null)
		{
			f.Set(BALL_STATS.TOUCH_REAL);
			f.Set(BALL_STATS.STEAL_REAL);
			return f;
		}
		if (air)
		{
			f.Set(BALL_STATS.AIR_MOVE);
		}
		else if (moving)
		{
			f.Set(BALL_STATS.TOUCH_SIMU);
			f.Set(BALL_STATS.STEAL_SIMU);
		}
		else
		{
			f.Set(BALL_STATS.STEAL_LOOSE);
			f.Set(BALL_STATS.STOP);
		}
		if (moving)
		{
			// A moving ball gets SIMU_CONT_MOVE while its landing point is being traced, otherwise
			// LOOSE_MOVE. ON_KICK also needs no bounce since the kick.
			f.Set(mIsTrace ? BALL_STATS.SIMU_CONT_MOVE : BALL_STATS.LOOSE_MOVE);
			if (mIsTrace && !isBound)
			{
				f.Set(BALL_STATS.ON_KICK);
			}
		}
		if (shotFlag)
		{
			f.Set(BALL_STATS.CHANCE_KEEPER);
			// For example, a shot still in the air gets CHANCE_KEEPER, MACH_CC_LF and
			// WALL_DEFENSE.
			f.Set(air ? BALL_STATS.MACH_CC_LF : BALL_STATS.MACH_S_LF);
			f.Set(air ? BALL_STATS.WALL_DEFENSE : BALL_STATS.FIRE_DEFENSE);
		}
		return f;
	}

	public BALL_STATUS GetBallStatus()
	{
		if (mFitPlayer != null)
		{
			return BALL_STATUS.FIT;
		}
		return IsBallGrnFloat() ? BALL_STATUS.GRN_FLOAT : BALL_STATUS.AIR;
	}

	/// <summary>持たれている（インプレー中）</summary>
	public bool IsBallActive()
	{
		return mFitPlayer != null;
	}

	/// <summary>地面にある（転がっている・止まっている）</summary>
	public bool IsBallGrnFloat()
	{
		// The 0.05 m and 0.5 m/s margins let a ball that has stopped bouncing count as on the
		// ground.
		return _transform.position.y <= BALL_RADIUS + 0.05f && Mathf.Abs(ballRigidbody.velocity.y) < 0.5f;
	}

	public bool IsBallStop()
	{
		// A held ball never counts as stopped, whatever its velocity.
		return mFitPlayer == null && ballRigidbody.velocity.magnitude < STOP_SPEED;
	}

	public bool IsBallShot()
	{
		return shotFlag;
	}

	public bool IsTracePos()
	{
		return mIsTrace;
	}

	public bool IsDispMark()
	{
		return mDispMark;
	}

	public Vector3 GetBallVelocity()
	{
		return ballRigidbody.velocity;
	}

	public void SetBallVelocity(Vector3 vel)
	{
		ballRigidbody.velocity = vel;
		// Spin is cleared in every case. Only a non-zero velocity releases the holder and starts
		// tracing; zero leaves both as they are.
		mSpinTime = 0f;
		if (vel.sqrMagnitude > 0f)
		{
			mFitPlayer = null;
			mIsTrace = true;
			mTracePos = CalcLandPos();
		}
	}

	public Vector3 GetBeforeOnCollDirXZNml()
	{
		return mBeforeOnCollDirXZNml;
	}

	public float GetBallCollRadius()
	{
		// Follows ScaleBallSize, so a scale of 2 gives a radius of 0.4.
		return BALL_RADIUS * mScale;
	}

	public float GetGeneralVal()
	{
		return mGeneralVal;
	}

	public void SetGeneralVal(float val, bool add)
	{
		mGeneralVal = add ? mGeneralVal + val : val;
	}

	// 高さの区分
	private float Hgt { get { return _transform.position.y; } }
	/// <summary>
	/// The bands split y at 0.6, 1.3, 2.0 and 2.8, lower bound included and upper excluded.
	/// </summary>
	public float GetBallHgtOvHeadY() { return HGT_OVHEAD; }
	public bool IsBallHgt_Foot() { return Hgt < HGT_FOOT; }
	public bool IsBallHgt_Brest() { return Hgt >= HGT_FOOT && Hgt < HGT_BREST; }
	public bool IsBallHgt_Head() { return Hgt >= HGT_BREST && Hgt < HGT_HEAD; }
	public bool IsBallHgt_OvHead() { return Hgt >= HGT_HEAD && Hgt < HGT_OVHEAD; }
	public bool IsBallHgt_FlyOv() { return Hgt >= HGT_OVHEAD; }
	public bool IsBallHgt_Foot_to_Brest() { return Hgt < HGT_BREST; }
	public bool IsBallHgt_Foot_to_Head() { return Hgt < HGT_HEAD; }
	public bool IsBallHgt_Foot_to_OvHead() { return Hgt < HGT_OVHEAD; }
	/// <summary>
	/// Covers 0.6 &lt;= y &lt; 2.8, chest through overhead.
	/// </summary>
	public bool IsBallHgt_Brest_to_OVHead() { return Hgt >= HGT_FOOT && Hgt < HGT_OVHEAD; }
	/// <summary>
	/// Covers 1.3 &lt;= y &lt; 2.8.
	/// </summary>
	public bool IsBallHgt_Head_or_OVHead() { return Hgt >= HGT_BREST && Hgt < HGT_OVHEAD; }

	// 選手への当たり
	public bool IsBallPlHit() { return mIsPlHit; }
	public bool IsBallPlHitLg() { return mIsPlHit && mPlHitDist >= PLHIT_LONG_DIST; }
	/// <summary>
	/// At 8 m or more, so a long hit is also a middle one.
	/// </summary>
	public bool IsBallPlHitMd() { return mIsPlHit && mPlHitDist >= PLHIT_MIDDLE_DIST; }

	public void ResetBallPlHit()
	{
		mIsPlHit = false;
		mPlHitDist = 0f;
		plHitTmNo = -1;
		plHitPlNo = -1;
	}

	//------------------------------------------------
	// 予測
	//------------------------------------------------
	/// <summary>着地（グランダーなら止まる）予測地点</summary>
	public Vector3 GetTracePos()
	{
		// When nothing is traced, the ball's own XZ position at y = 0 is returned.
		return mIsTrace ? mTracePos : new Vector3(_transform.position.x, 0f, _transform.position.z);
	}

	public Vector3 GetIsTracePos(out bool isTrace)
	{
		isTrace = mIsTrace;
		return GetTracePos();
	}

	/// <summary>グランダーの時、着地点から先へ転がる分（isGrDst が true）</summary>
	public Vector3 GetTraceGrAdd(out bool isGrDst)
	{
		isGrDst = mIsTrace && mIsGrounder;
		if (!isGrDst)
		{
			return Vector3.zero;
		}
		Vector3 v = ballRigidbody.velocity;
		v.y = 0f;
		// Stopping distance from the current speed, minus the offset from the ball to the traced
		// point, gives how far past that point the ball will roll. A shot with cursor distance 2
		// to a point 10 m away starts at √60 m/s, stops after 12 m and returns 2 m.
		return v.normalized * (v.sqrMagnitude / (2f * GRN_FRICTION)) - (GetTracePos() - new Vector3(_transform.position.x, 0f, _transform.position.z));
	}

	// 今の速度からの着地点（地面にあれば止まる地点）
	private Vector3 CalcLandPos()
	{
		Vector3 pos = _transform.position;
		Vector3 vel = ballRigidbody.velocity;
		if (IsBallGrnFloat() && vel.y <= 0f)
		{
			Vector3 xz = new Vector3(vel.x, 0f, vel.z);
			// On the ground the result is the stopping point, v²/(2·2.5) ahead.
			return new Vector3(pos.x, 0f, pos.z) + xz.normalized * (xz.sqrMagnitude / (2f * GRN_FRICTION));
		}
		float g = -Physics.gravity.y;
		float h = pos.y - BALL_RADIUS;
		// Positive root of h + vy·t − g·t²/2 = 0; from resting height with vy = 10 this gives t ≈
		// 2.04 s. Spin, bounces and friction are ignored.
		float t = (vel.y + Mathf.Sqrt(Mathf.Max(0f, vel.y * vel.y + 2f * g * h))) / g;
		return new Vector3(pos.x + vel.x * t, 0f, pos.z + vel.z * t);
	}

	/// <summary>
	/// ボールが z = lineZ を通るときの位置と時間（通らなければ false）。checkLimit が true なら上限時間内のみ
	/// </summary>
	public bool CheckBallGoalLine(out Vector3 hitPos, out float passTime, float lineZ, bool checkLimit = true)
	{
		Vector3 pos = _transform.position;
		Vector3 vel = ballRigidbody.velocity;
		hitPos = pos;
		passTime = 0f;
		if (mFitPlayer != null || Mathf.Abs(vel.z) < 0.001f)
		{
			return false;
		}
		// Straight-line time in XZ at constant speed: from z = 0 at 20 m/s, a line at z = 30 is
		// reached in 1.5 s. A negative t means the ball is moving away from the line.
		float t = (lineZ - pos.z) / vel.z;
		if (t < 0f || (checkLimit && t > TRACE_MAX_TIME))
		{
			return false;
		}
		float g = -Physics.gravity.y;
		// Height under gravity alone, ignoring spin and bounces, and never below resting height.
		float y = pos.y + vel.y * t - 0.5f * g * t * t;
		if (y < BALL_RADIUS)
		{
			y = BALL_RADIUS;
		}
		hitPos = new Vector3(pos.x + vel.x * t, y, lineZ);
		passTime = t;
		return true;
	}

	//------------------------------------------------
	// 表示（エフェクトはアセットがあれば出る見た目だけ）
	//------------------------------------------------
	public void ScaleBallSize(float scale, bool immediate = true)
	{
		mScale = scale;
		// Scales the whole object uniformly.
		_transform.localScale = Vector3.one * scale;
	}

	public void ResetBallSize()
	{
		ScaleBallSize(1f, true);
	}

	/// <summary>ボールの回転（見た目）を止める・動かす</summary>
	public void SetBallRotation(bool rotate)
	{
		stopRot = !rotate;
	}

	public void SetTrailDisp(bool disp, float r, float g, float b, float a)
	{
		mTrailDisp = disp;
		mTrailColor = new Color(r, g, b, a);
	}

	public void ShadowEnable(bool enable)
	{
		mShadowEnable = enable;
	}

	public void SetBallHitEffect() { }
	public void SetBallTrapEffect() { }
	public void SetGrounderShootEffect() { }
	public void SetHeadingShootEffect() { }
	public void SetScorerShootEffect() { }
	public void SetShootBeamEffect() { }
	public void SetShootEffect() { }
	public void SetShootVolleyEffect() { }
	public void SetSkillShootEffect() { }
	public void SetStar4PassEffect() { }
	public void SetStar4ShootEffect() { }
	public void SetVolleyShootEffect() { }
}
