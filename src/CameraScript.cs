/*
 * Camera used in matches and training; it builds on CameraBase and sets the targets that
 * CameraBase moves toward. In normal mode each update aims at a follow point, either the ball on
 * the ground plane or a chosen player. The move target is that point plus a fixed world offset,
 * and the base class then eases toward both targets. Training places set both targets directly and
 * stop the following. Animated cameras are left to the base class until the playback condition
 * hands control back. Most setters only change the offset or the follow mode, and Reset returns to
 * following the ball.
 */
using UnityEngine;
using Soccer.Common;

/// <summary>
/// 試合・トレーニングのカメラ。通常はボールを追い、演出では CameraBase のアニメカメラ（CamNo のクリップ）を使う。
/// </summary>
public class CameraScript : CameraBase
{
	// アニメカメラのクリップ番号
	public enum CamNo
	{
		ev000cm0000 = 0,	// オープニング
		ev030cm0000,		// ファール
		ev031cm0000,
		ev040cm0000,
		ev041cm0000,
		ev050cm0000,		// ハーフタイム
		ev060cm0000,		// ゴール
		ev060cm0001,
		ev061cm0000,
		ev061cm0001,
		ev062cm0000,
		ev062cm0001,
		ev070cm0000,		// 失点
		ev070cm0001,
		ev080cm0000,		// 応援
		ev080cm0001,
		ev081cm0000,		// 試合終了
		ev082cm0000,
		teamGoalAnimation,	// ゴール演出の差し替え（自チーム）
		enemyGoalAnimation,	// ゴール演出の差し替え（相手チーム）
	}

	// アニメカメラの再生のしかた
	public enum CamAnmMode
	{
		NORMAL = 0,		// 再生後に通常カメラへ戻る
		KEEP,			// 最後の位置で止める
	}

	// カメラの状態
	public enum CameraMode
	{
		CM_INVALID = 0,	// 止まっている
		CM_VALID,		// ボールを追う
	}

	// 通常カメラの位置（注視点からの距離）
	private static readonly Vector3 NORMAL_OFFSET = new Vector3(0f, 14f, -18f);
	/// <summary>
	/// Offsets are in world axes and do not turn with the view. A ball at (5, 0, 10) with the
	/// normal offset puts the camera at (5, 14, -8).
	/// </summary>
	private static readonly Vector3 UP_OFFSET = new Vector3(0f, 24f, -12f);
	private static readonly Vector3 PK_OFFSET = new Vector3(0f, 3f, -8f);
	private static readonly Vector3 REPLAY_OFFSET = new Vector3(12f, 6f, -10f);
	/// <summary>
	/// The icon scale is 22.8 divided by the distance, so at 11.4 m icons are drawn twice as large.
	/// </summary>
	private const float PLICON_BASE_LEN = 22.8f;	// 名前アイコンの大きさが1になる距離
	/// <summary>
	/// Written to the base field mCamDelta on every Reset.
	/// </summary>
	private const float NORMAL_DELTA = 0.1f;

	private enum FOLLOW
	{
		BALL,			// ボール
		PLAYER,			// 指定の選手（アクションスキル・ゴール）
		FIXED,			// トレーニングの固定位置
	}

	private CameraMode mMode = CameraMode.CM_VALID;
	private CamAnmMode mAnmMode = CamAnmMode.NORMAL;
	private FOLLOW mFollow = FOLLOW.BALL;
	private Vector3 mOffset = NORMAL_OFFSET;
	/// <summary>
	/// -1 means no player, and GetFollowPos then falls back to the ball.
	/// </summary>
	private int mTargetTm = -1;
	private int mTargetPl = -1;
	private bool mLerpNone;
	/// <summary>
	/// Shortens the z offset by 30% while it is set.
	/// </summary>
	private bool mTutoPuni;
	private bool mIsReplay;
	private string mGoalOverrideClip;
	private System.Action<float> mOnSkip;
	private Camera mCamera;

	protected override void OnAwake()
	{
		// アニメーションのないプレハブでもアニメカメラの判定ができるように
		if (mAnim == null)
		{
			// Adds an Animation component when none is present.
			mAnim = gameObject.AddComponent<Animation>();
		}
		mCamera = GetComponent<Camera>();
	}

	/// <summary>プレハブ生成後の初期化（カメラを動かし始める）</summary>
	public void InitPrefab()
	{
		IsCameraActive = true;
		Reset();
	}

	/// <summary>ボールを追う通常のカメラに戻す</summary>
	public void Reset(CameraMode mode = CameraMode.CM_VALID)
	{
		mMode = mode;
		// Also cancels any animated camera. mLerpNone, mTutoPuni, the playback mode, the goal clip
		// and the field of view stay as they are.
		mCamMode = CameraBase.CameraMode.NORMAL;
		mFollow = FOLLOW.BALL;
		mOffset = NORMAL_OFFSET;
		mTargetTm = -1;
		mTargetPl = -1;
		mIsReplay = false;
		mCamDelta = NORMAL_DELTA;
	}

	public void SetCameraNormal()
	{
		// Keeps the current valid or invalid mode.
		Reset(mMode);
	}

	public void SetCameraLerpNone()
	{
		mLerpNone = true;
	}

	public void SetCameraPenaltyKick()
	{
		mFollow = FOLLOW.BALL;
		mOffset = PK_OFFSET;
	}

	public void SetFkCameraON()
	{
		mFollow = FOLLOW.BALL;
		// Gives (0, 8.4, -10.8), a closer view.
		mOffset = NORMAL_OFFSET * 0.6f;
	}

	public void SetCameraUpMode(bool up)
	{
		mOffset = up ? UP_OFFSET : NORMAL_OFFSET;
	}

	public void SetCameraTutoPuni(bool on)
	{
		// チュートリアルの操作説明中はプレイヤー側へ寄る
		mTutoPuni = on;
	}

	public void SetCameraReplay(bool on)
	{
		mIsReplay = on;
		mOffset = on ? REPLAY_OFFSET : NORMAL_OFFSET;
	}

	public void SetCameraReplay1(bool on)
	{
		SetCameraReplay(on);
	}

	public void SetCameraReplay2(bool on)
	{
		mIsReplay = on;
		// The same replay view mirrored in x.
		mOffset = on ? new Vector3(-REPLAY_OFFSET.x, REPLAY_OFFSET.y, REPLAY_OFFSET.z) : NORMAL_OFFSET;
	}

	/// <summary>アクションスキル・ゴールの演出で映す選手</summary>
	public void SetTargetPlayer(int tmNo, int plNo)
	{
		mTargetTm = tmNo;
		mTargetPl = plNo;
		mFollow = FOLLOW.PLAYER;
	}

	public void SetCameraActSkl()
	{
		// Keeps the previously chosen player; with none set, the view falls back to the ball.
		mFollow = FOLLOW.PLAYER;
		mOffset = PK_OFFSET;
	}

	public void SetAcrSklEnd()
	{
		Reset(mMode);
	}

	/// <summary>トレーニングのカメラ位置（QuestTrainingCameraPlace）。immediate なら補間せずに置く</summary>
	public void SetTrainingCameraPhase(QuestTrainingCameraPlaceModel.Param place, bool immediate = false)
	{
		if (place == null)
		{
			Reset(mMode);
			return;
		}
		mFollow = FOLLOW.FIXED;
		mCamMode = CameraBase.CameraMode.NORMAL;
		mMoveTar = new Vector3(place.CameraPosx, place.CameraPosy, place.CameraPosz);
		// The angle fields are added to the position as an offset, so together they act as a look
		// direction. The field of view changes only when it is positive.
		mLookAtTar = mMoveTar + new Vector3(place.CameraAnglex, place.CameraAngley, place.CameraAnglez);
		if (mCamera != null && place.CameraFieldOfView > 0)
		{
			mCamera.fieldOfView = place.CameraFieldOfView;
		}
		if (immediate)
		{
			// The next normal update jumps straight to the place.
			mLerpNone = true;
		}
	}

	//------------------------------------------------
	// アニメカメラ
	//------------------------------------------------
	/// <summary>アニメカメラを pos を基点に再生する。基点（演出の位置）を返す</summary>
	public Vector3 SetAnimCamera(CamNo no, Vector3 pos)
	{
		// Always starts at time 0; the returned base point is pos unchanged.
		SetAnimCamera((int)no, pos, 0f);
		return pos;
	}

	public Vector3 SetAnimCamera(CamNo no)
	{
		return SetAnimCamera(no, Vector3.zero);
	}

	public void SetCamAnmMode(CamAnmMode mode)
	{
		mAnmMode = mode;
	}

	/// <summary>ゴール演出の差し替えクリップ</summary>
	public void SetGoalOverrideClip(string clipName)
	{
		mGoalOverrideClip = clipName;
	}

	/// <summary>アニメカメラのスキップ（アニメーションイベント OnSkip）を受け取る</summary>
	public void SetOnSkipCallback(System.Action<float> onSkip)
	{
		mOnSkip = onSkip;
	}

	/// <summary>
	/// Unity calls this by name from an animation event, so renaming it breaks the skip.
	/// </summary>
	void OnSkipEvent(float skipSec)
	{
		if (mOnSkip != null)
		{
			mOnSkip(skipSec);
		}
	}

	//------------------------------------------------
	// 変換
	//------------------------------------------------
	/// <summary>画面の向き（x:右 y:上）の入力を、カメラのY回転に合わせたピッチのXZの向きに直す</summary>
	public Vector2 MakeCamRotXZPos(Vector2 v)
	{
		float rotY = transform.eulerAngles.y * Mathf.Deg2Rad;
		float c = Mathf.Cos(rotY);
		float s = Mathf.Sin(rotY);
		// Rotates the input by the camera's yaw. At yaw 90°, up (0,1) becomes (1,0), world +x,
		// which is where the camera faces. Right (1,0) becomes (0,-1), which is to its right.
		return new Vector2(v.x * c + v.y * s, -v.x * s + v.y * c);
	}

	/// <summary>名前アイコンの大きさ（注視点までの距離が基準距離のとき1）</summary>
	public float GetLookAtCameraLenPlIcon()
	{
		// Uses the current, eased look point, not the target.
		float len = (transform.position - mLookAtNow).magnitude;
		return (len > 0f) ? PLICON_BASE_LEN / len : 1f;
	}

	//------------------------------------------------
	// 通常カメラ
	//------------------------------------------------
	protected override void OnUpdateNormal()
	{
		// An invalid mode freezes the camera, since the base update is not called.
		if (mMode == CameraMode.CM_INVALID)
		{
			return;
		}
		if (mFollow != FOLLOW.FIXED)
		{
			Vector3 look = GetFollowPos();
			Vector3 offset = mOffset;
			if (mTutoPuni)
			{
				offset.z *= 0.7f;
			}
			mLookAtTar = look;
			mMoveTar = look + offset;
		}
		// Jumps to the targets for one frame only, then clears the flag.
		if (mLerpNone)
		{
			mLerpNone = false;
			transform.position = mMoveTar;
			mLookAtNow = mLookAtTar;
			transform.LookAt(mLookAtNow, Vector3.up);
			return;
		}
		base.OnUpdateNormal();
	}

	protected override void OnUpdateAnim()
	{
		base.OnUpdateAnim();
		// 再生が終わったら通常カメラへ戻る
		if (mAnmMode == CamAnmMode.NORMAL && mStep1 >= 2)
		{
			// Returns to the normal camera once the base class step counter mStep1 reaches 2,
			// unless KEEP is set.
			mCamMode = CameraBase.CameraMode.NORMAL;
		}
	}

	private Vector3 GetFollowPos()
	{
		GameManagerScript gm = Singleton<GameManagerScript>.I;
		if (gm == null)
		{
			// Without a game manager, or without a ball, the last target is kept.
			return mLookAtTar;
		}
		PlayerManagerScript plMgr = (mFollow == FOLLOW.PLAYER && mTargetTm >= 0 && mTargetPl >= 0) ? Singleton<PlayerManagerScript>.I : null;
		if (plMgr != null)
		{
			PlayerScript pl = plMgr.GetPlayerScr(mTargetTm, mTargetPl);
			if (pl != null)
			{
				return pl.transform.position;
			}
		}
		BallScript ball = gm.GetBallScr();
		if (ball == null)
		{
			return mLookAtTar;
		}
		Vector3 pos = ball.transform.position;
		// y is dropped so the camera stays level while the ball flies.
		pos.y = 0f;
		return pos;
	}
}
