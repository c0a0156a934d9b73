/*
 * Drives a sphere collider that follows the ball near either goal, using a four-phase state
 * machine run in Update. Phase 0 keeps it off until the ball's |z| reaches ActivePosZ within the
 * goal's width and height. When a goal also reports the ball inside, the sphere is sized from ball
 * speed and placed on a clipped copy of the ball position. Phase 1 holds that size briefly, phase
 * 2 shrinks it each frame until it is disabled, and phase 3 keeps it off for two seconds after
 * IsBallOut reports the ball out. Nothing runs until IsReady finds the goals and a ball.
 */
using UnityEngine;


public class NetHitObjScript : MonoBehaviour {

	private static readonly float COLL_BASE_SCALE				= 5.5f;		// 当たり判定の基本のスケール値
	/// <summary>
	/// Fraction of half the goal width that the sphere's x is clamped to.
	/// </summary>
	private static readonly float COLL_POS_CLIP_RATE_X			= 0.7f;
	/// <summary>
	/// Factor applied to the sphere's y when the ball is above half the goal height.
	/// </summary>
	private static readonly float COLL_POS_CLIP_RATE_Y			= 0.85f;
	/// <summary>
	/// Seconds phase 2 runs before the collider is switched off.
	/// </summary>
	private static readonly float HIT_ENABLE_TIME				= 0.5f;
	
	private static readonly float COLL_POS_CLIP_RATE_Y_LOW		= 0.4f;		// 箱の高さの割合
	
	/// <summary>
	/// Ball speed at and above which the full base scale is used; slower balls get a proportionally
	/// smaller sphere.
	/// </summary>
	private static readonly float COLL_HIT_SIZE_CHANGE_SPEED	= 40.0f;
	/// <summary>
	/// Seconds phase 1 holds the sphere at full size before shrinking starts.
	/// </summary>
	private float SCALE_DOWN_WAIT_TIME							= 0.2f;
	/// <summary>
	/// Multiplier applied to the scale on every phase-2 frame.
	/// </summary>
	private float SCALE_DOWN_RATE								= 0.85f;
	
	[SerializeField]
	public GoalScript[] GoalScrs;
	private SphereCollider	SphColl;
	/// <summary>
	/// Ball |z| at which the collider may switch on: 0.9 less than half of ptcHEIGHT, read in
	/// Start.
	/// </summary>
	private float ActivePosZ;
	/// <summary>
	/// 0 idle, 1 hold, 2 shrink, 3 hold-off after the ball goes out.
	/// </summary>
	private int Phase;
	private float Timer;
	private Vector3 BaseScale;
	private GameObject	mOldBallGo;


	void Awake()
	{

		SphColl = gameObject.GetComponent<SphereCollider>();

	}

	void Start () {
		ActivePosZ			= Singleton<FieldScript>.I.ptcHEIGHT / 2.0f - 0.9f;
		Phase				= 0;
		Timer				= 0;
		BaseScale			= new Vector3( COLL_BASE_SCALE, COLL_BASE_SCALE, COLL_BASE_SCALE );
		transform.localScale	= BaseScale;
	}

	// 当たり判定として有効か
	public bool IsCollOn() {
		float	GOAL_WIDTH	= Singleton<FieldScript>.I.ptcGOAL_WIDTH / 2.0f;
		float	GOAL_HEIGHT	= Singleton<FieldScript>.I.ptcGOAL_HEIGHT / 2.0f;
		var ball		= Singleton<GameManagerScript>.I.GetBallScr();
		var posball		= ball.transform.position;
		var ballpos		= ball.transform.position;
		// The collider is switched off before the range checks. Update switches it on in the same
		// frame when the result is true.
		SphColl.enabled		= false;
		// ボールのｚ座標をプラスにする
		var absz	= Mathf.Abs( posball.z );
		// 起動範囲０判定
		if( absz < ActivePosZ ) {
			return false;
		}
		// The width check uses half of ptcGOAL_WIDTH, but the height check below uses the full
		// ptcGOAL_HEIGHT.
		if( GOAL_WIDTH < Mathf.Abs( posball.x ) ) {
			return false;
		}
		if( Singleton<FieldScript>.I.ptcGOAL_HEIGHT < posball.y ) {
			return false;
		}
		return true;
    }

	// 当たり判定座標調整
	public void AdjustHitSpherePos() {
		BallScript ball		= Singleton<GameManagerScript>.I.GetBallScr();
		Vector3 ballPos		= ball.transform.position;

		float GOAL_WIDTH	= Singleton<FieldScript>.I.ptcGOAL_WIDTH / 2.0f;
		float GOAL_HEIGHT	= Singleton<FieldScript>.I.ptcGOAL_HEIGHT / 2.0f;

		// 当たり判定クリッピングx座標
		if( GOAL_WIDTH * COLL_POS_CLIP_RATE_X < Mathf.Abs( ballPos.x ) ) {
			// Example: with a half width of 3.66 the limit is 2.562, so a ball at x = -3.0 puts
			// the sphere at x = -2.562.
			if( ballPos.x < 0.0f ) {
				ballPos.x	= ( -GOAL_WIDTH * COLL_POS_CLIP_RATE_X );
			} else {
				ballPos.x	= (  GOAL_WIDTH * COLL_POS_CLIP_RATE_X );
			}
		}

		// 当たり判定クリッピングy座標
		if( GOAL_HEIGHT < ballPos.y ) {
			ballPos.y	*= COLL_POS_CLIP_RATE_Y;
		} else if( ballPos.y < GOAL_HEIGHT * COLL_POS_CLIP_RATE_Y_LOW ) {
			ballPos.y	= GOAL_HEIGHT * COLL_POS_CLIP_RATE_Y_LOW;
		}

		// 当たり判定をボールの座標に合わせる
		transform.position	= ballPos;
	}

	// ボールが外にでているとき
	private	bool IsBallOut() {
		BallScript ball		= Singleton<GameManagerScript>.I.GetBallScr();
		int	reIndex;
		// When BallCheckLine reports true the ball is not treated as out, whatever CheckPitchLine
		// would say.
		if( Singleton<FieldScript>.I.BallCheckLine( out reIndex ) ) {
			return false;
		}
		if( ! Singleton<FieldScript>.I.CheckPitchLine( ball.transform.position, out reIndex ) ) {
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		// Until IsReady passes, Phase and Timer stay frozen.
		if( ! IsReady() ) {
			return;
		}
		BallScript ball		= Singleton<GameManagerScript>.I.GetBallScr();

		switch( Phase ) {
		// フェーズ０当たり判定OFF
		case 0: {
				SphColl.enabled = false;
				// ボールが外にでていると
				if( IsBallOut() ) {
					// フェーズ３になります
					Timer = 0.0f;
					Phase = 3;
				}
				// ボールを蹴った時 当たり判定有効化
				else if( IsCollOn() ) {
					SphColl.enabled = true;

					// Every goal is checked. Unless some goal holds the ball and
					// ball.IsFitPlayer() is false, the collider stays on for this frame at its
					// current scale and position.
					for( int i = 0; i < GoalScrs.Length; ++i ) {
						if( GoalScrs[i].IsGoalInBall() ) {
							if( ! ball.IsFitPlayer() ) {		// 直接プレイヤーにヒットしていたら反応しないようにする
								// フェーズ１になります
								Timer = 0.0f;
								Phase = 1;
						
								float scale   = GetHitScale();
								BaseScale = new Vector3( scale, scale, scale );
								transform.localScale = BaseScale;
								// 当たり判定座標調整
								AdjustHitSpherePos();
							}
						}
					}
				}
			}
			break;
		// フェーズ１SCALE_DOWN_WAIT_TIME秒後ににフェーズ２に移行
		case 1: {
				Timer += Time.deltaTime;
				// The collider stays enabled as phase 0 left it; only its position follows the
				// ball.
				if( SCALE_DOWN_WAIT_TIME < Timer ) {
					Phase = 2;
					Timer = 0.0f;
				}
				// 当たり判定座標調整
				AdjustHitSpherePos();
			}
			break;
		// フェーズ２当たり判定を縮小をしてHIT_ENABLE_TIME秒後に判定無効化
		case 2: {
				Timer += Time.deltaTime;
				// Example: after 10 frames the scale is 0.85^10, about 20% of the starting size.
				BaseScale = BaseScale * SCALE_DOWN_RATE;
				transform.localScale = BaseScale;
				// Timer is not reset here; phase 0 zeroes it before entering any timed phase.
				if( HIT_ENABLE_TIME < Timer ) {
					SphColl.enabled = false;
					BaseScale = new Vector3( 0.0f, 0.0f, 0.0f );
					transform.localScale = BaseScale;
					// フェーズ０になります
					Phase = 0;
				}
				// 当たり判定座標調整
				AdjustHitSpherePos();
			}
			break;
		// フェーズ３当たり判定OFF 一定秒後にフェーズ０に戻る
		case 3: {
				SphColl.enabled = false;
				Timer += Time.deltaTime;
				// Timer was zeroed on entry from phase 0, so this is a two-second hold.
				if( 2.0f < Timer ) {
					Phase = 0;
				}
			}
			break;
		default:
			break;
		}
	}

	void LateUpdate()
	{
		// Moves x and z back to 0 as well, not only y.
		if( transform.position.y < -5.0f ) {
			Vector3 pos = transform.position;
			pos.x = 0.0f;
			pos.y = -5.0f;
			pos.z = 0.0f;
			transform.position = pos;
		}

	}

	// Goalの準備ができたかを判定する
	private bool IsReady()
	{
		// ゴールが未設定なら失敗
		if( GoalScrs == null || GoalScrs.Length == 0 ) {
			return false;
		}
		// A single null entry blocks all phases, because Update returns before the switch.
		foreach( var goal in GoalScrs ) {
			if( goal == null ) {
				return false;
			}
		}
		// ボールが未設定なら失敗
		var ball = Singleton<GameManagerScript>.I.GetBallScr();
		if( ball == null ) {
			return false;
		}

		// 全てチェックし終えたら合格
		return true;
	}

	private float GetHitScale() {
		float		rescale		= COLL_BASE_SCALE;
		BallScript	ball		= Singleton<GameManagerScript>.I.GetBallScr();
		var			vel			= ball.ballRigidbody.velocity;
		var			speed		= vel.magnitude;
		
		if( speed < COLL_HIT_SIZE_CHANGE_SPEED ) {
			// Linear from 20% of COLL_BASE_SCALE at rest up to the full value: speed 0 gives 1.1,
			// speed 20 gives 3.3, and 40 or more gives 5.5.
			rescale = (COLL_BASE_SCALE*0.2f) + ( (( COLL_BASE_SCALE*0.8f ) * speed) / COLL_HIT_SIZE_CHANGE_SPEED );
		}
		return rescale;
	}

}
