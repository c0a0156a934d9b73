/*
 * Adds the player-side accessors, setup and reset routines to PlayerScript. Most members are thin
 * properties over per-player fields that other match code reads or writes each frame, such as
 * distances, ranks, collision-off timers, demo data and action-disable switches. SetupPlayer must
 * run first. It caches the transform, scene objects and singletons, fetches the body and hip
 * colliders, loads Param from the match info, optionally replaces it with a star preset, builds
 * stamina and resets the per-player state. ResetupPlayer, AddCaptainSkillStamina,
 * SetupTrainingPlayer and PlToGKJumpout all rely on fields that SetupPlayer fills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 選手毎のクラス
/// MonoBehaviourで実装
/// プレイヤーの「共通情報」と、MonoBehavioudeで実現できる動作（アニメとか）を制御
/// </summary>
public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Picks the keeper jump-out phase from the sign of the world X position: negative X gives the
	/// left phase, and zero or positive gives the right one. It reads _transform, which SetupPlayer
	/// assigns, so calling it before setup fails on a null reference.
	/// </summary>
	private void PlToGKJumpout()
	{
		if (_transform.position.x < 0)
		{
			PlSetPhase(PlMovePhase.PLM_GK_JUMPOUT_L, 0, 0);
		}
		else {
			PlSetPhase(PlMovePhase.PLM_GK_JUMPOUT_R, 0, 0);
		}
	}


	/// <summary>
	/// In the shown code only SetupTrainingPlayer assigns this. If that lookup finds no entry, it
	/// keeps the int default of 0.
	/// </summary>
	public int questValue { get; private set; }

	/// <summary>
	/// ボールとの距離（XZ平面のみ）による順位付けのランク
	/// </summary>
	public int rankTBallDistXZ
	{ 
		// SetupPlayer resets this rank to -1, so -1 is what callers see until some ranking pass
		// stores a real value.
		get { return RankTBallDistXZ; }
		set { RankTBallDistXZ = value; }
	}

	/// <summary>
	/// 前フレームのボール位置との距離（XZ平面のみ）による順位付けのランク
	/// </summary>
	public int rankCPlDistXZ
	{ 
		get { return RankCPlDistXZ; }
		set { RankCPlDistXZ = value; }
	}


	/// <summary>
	/// ディフェンス位置との距離（XZ平面のみ）による順位付けのランク
	/// </summary>
	public int rankDefDistXZ
	{
		get { return RankDefDistXZ; }
		set { RankDefDistXZ = value; }
	}


	/// <summary>
	/// このプレイヤーから見たボールの「XZ平面のみ」の「XZベクトル」にした「方向ベクトル」
	/// 
	///  ＜垂直方向には無視＞
	///  
	///  Y成分の値には意味が無い（全てが「0」の２次元ベクトルなので）
	///  （∵Y成分ありで３次元ベクトルで扱うと、まどろっこしくなる）
	/// </summary>
	public Vector3 toIBallDirXZNml
	{ 
		// SetupPlayer sets this to Vector3.zero, so it is a zero vector and not a unit vector
		// until it is first updated.
		get { return ToIBallDirXZNml; }
		set { ToIBallDirXZNml = value; }
	}


	/// <summary>
	/// このプレイヤーからボールへの距離（XZ平面のみ）
	/// </summary>
	public float toIBallDistXZ
	{ 
		// Starts at 0 after SetupPlayer, the same as the other three XZ distances.
		get { return ToIBallDistXZ; }
		set { ToIBallDistXZ = value; }
	}


	/// <summary>
	/// このプレイヤーから見たターゲットボール位置の「XZ平面のみ」の「XZベクトル」にした「方向ベクトル」
	/// 
	///  ＜垂直方向には無視＞
	///  
	///  Y成分の値には意味が無い（全てが「0」の２次元ベクトルなので）
	///  （∵Y成分ありで３次元ベクトルで扱うと、まどろっこしくなる）
	/// </summary>
	public Vector3 toTBallDirXZNml
	{ 
		get { return ToTBallDirXZNml; }
		set { ToTBallDirXZNml = value; }
	}


	/// <summary>
	/// このプレイヤーからターゲットボールとの距離（XZ平面のみ）
	/// </summary>
	public float toTBallDistXZ
	{ 
		get { return ToTBallDistXZ; }
		set { ToTBallDistXZ = value; }
	}

	/// <summary>
	/// このプレイヤーから前フレームのボール位置へのXZベクトルの正規化したベクトル
	/// </summary>
	public Vector3 toCPlDirXZNml
	{ 
		get { return ToCPlDirXZNml; }
		set { ToCPlDirXZNml = value; }
	}
	
	/// <summary>
	/// このプレイヤーから前フレームのボール位置との距離（XZ平面のみ）
	/// </summary>
	public float toCPlDistXZ
	{ 
		get { return ToCPlDistXZ; }
		set { ToCPlDistXZ = value; }
	}


	/// <summary>
	/// 各選手から見た他の選手たちの「XZ平面のみ」の「XZベクトル」を「正規化したベクトル」を格納
	/// </summary>
	public Vector3[,] toOPlDirXZNml
	{ 
		// The getter returns the stored array reference itself. A caller that writes an element
		// changes this player's table, and the setter swaps in a whole new table.
		get { return ToOPlDirXZNml; }
		set { ToOPlDirXZNml = value; }
	}


	/// <summary>
	/// 各選手から見た他の選手たちへの距離（XZ平面のみ）を格納
	/// </summary>
	public float[,] toOPlDistXZ
	{ 
		get { return ToOPlDistXZ; }
		set { ToOPlDistXZ = value; }
	}



	/// <summary>
	/// 味方チーム陣地にいるかどうか
	/// </summary>
	public bool isOwnPnArea
	{
		// These two area flags are independent fields. Nothing here keeps them mutually exclusive.
		get{ return IsOwnPnArea; }
		set{ IsOwnPnArea = value; }
	}



	/// <summary>
	/// 相手チーム陣地にいるかどうか
	/// </summary>
	public bool isOppPnArea
	{
		get{ return IsOppPnArea; }
		set{ IsOppPnArea = value; }
	}

	/// <summary>
	/// グリッドの座標を覚えておく
	/// </summary>
	public GridPoint gridPos
	{
		// This is a plain field wrapper. The grid coordinates are whatever the caller last
		// assigned.
		get{ return mGridPos; }
		set{ mGridPos = value; }
	}
	/// <summary>
	/// 味方チームボールのグリッドを覚えておく
	/// </summary>
	public GridPoint ownTmBallGrid
	{
		get{ return mOwnTmBallGrid; }
		set{ mOwnTmBallGrid = value; }
	}
	/// <summary>
	/// 相手チームボールのグリッドを覚えておく
	/// </summary>
	public GridPoint oppTmBallGrid
	{
		get{ return mOppTmBallGrid; }
		set{ mOppTmBallGrid = value; }
	}

	public float collOffTimeFlag
	{
		// SetupPlayer starts this value and the next two at -1. Despite the names, they hold
		// floats and not bools.
		get{ return CollOffTimeFlag; }
		set{ CollOffTimeFlag = value; }
	}


	public float collOffPaneTmFlag
	{
		get{ return CollOffPaneTmFlag; }
		set{ CollOffPaneTmFlag = value; }
	}

	public float collOffSpPnTmFlag
	{
		get{ return CollOffSpPnTmFlag; }
		set{ CollOffSpPnTmFlag = value; }
	}

	/// <summary>
	/// This is the only boolean among the collision-off values. SetupPlayer clears it to false.
	/// </summary>
	public bool collOffOneTwoFlag
	{
		get{ return CollOffOneTwoFlag; }
		set{ CollOffOneTwoFlag = value; }
	}

	/// <summary>
	/// Read-only from outside. SetupPlayer clears it to false, and anything else that sets it must
	/// live elsewhere in the class.
	/// </summary>
	public bool plBGetAtckFlag
	{
		get{ return PlBGetAtckFlag; }
	}

	public bool plBGetDmgOff
	{
		get{ return PlBGetDmgOff; }
	}

	public Vector3 plBGetAtckStartPos
	{
		// SetupPlayer initializes this to (1000, 1000, 1000) until an attack start position is
		// recorded.
		get{ return PlBGetAtckStartPos; }
	}

	public Vector3 plBGetDmgSize
	{
		// While PlBHitAddTimer is positive, the hit box is scaled by PlBHitAdditional, which is 1
		// plus the stored extra. For example, bodyRange 1.2 with a stored extra of 0.5 gives (1.2,
		// 1.8972, 0.8) × 1.5 = (1.8, 2.8458, 1.2). Once the timer reaches 0 or less, the base size
		// is returned unscaled.
		get{ return PlBHitAddTimer > 0f ? PlBGetDmgSize * PlBHitAdditional : PlBGetDmgSize; }
	}

	public bool isBGetHitDmg
	{
		get{ return IsBGetHitDmg; }
		set{ IsBGetHitDmg = value; }
	}

	public PlayerScript bGetAtckPlScr
	{
		get{ return BGetAtckPlScr; }
		set{ BGetAtckPlScr = value; }
	}

	public PL_BGET_ATCK_DIR bGetAtckDir
	{
		get{ return BGetAtckDir; }
		set{ BGetAtckDir = value; }
	}

	public bool isSubBallHit0
	{
		get{ return IsSubBallHit0; }
		set{ IsSubBallHit0 = value; }
	}

	public Vector3 subBallHit0Size
	{
		// SetupPlayer builds this as (bodyRange, 1.8972, 0.8). It can be replaced later through
		// this setter.
		get{ return SubBallHit0Size; }
		set{ SubBallHit0Size = value; }
	}

	public float subBallHit0BlSize
	{
		get{ return SubBallHit0BlSize; }
		set{ SubBallHit0BlSize = value; }
	}

	public Vector3 subBallHit0BlLocalPos
	{
		get{ return SubBallHit0BlLocalPos; }
		set{ SubBallHit0BlLocalPos = value; }
	}

	public Vector3 demoPos
	{
		// The demo values are plain stores. Whatever plays the demo reads them back, and none of
		// them are reset in SetupPlayer.
		get{ return DemoPos; }
		set{ DemoPos = value; }
	}

	public float demoRotY
	{
		get{ return DemoRotY; }
		set{ DemoRotY = value; }
	}

	public ChrAnimNo demoAnimNo
	{
		get{ return DemoAnimNo; }
		set{ DemoAnimNo = value; }
	}

	public bool demoAnimForce
	{
		get{ return DemoAnimForce; }
		set{ DemoAnimForce = value; }
	}

	public string goalAnimation
	{
		get{ return GoalAnimation; }
		set{ GoalAnimation = value; }
	}

	public string enemyGoalAnimation
	{
		get{ return EnemyGoalAnimation; }
		set{ EnemyGoalAnimation = value; }
	}
	
	public GameObject lookDirGo
	{
		// Holds a reference to a GameObject used for look direction. Setting it does not change
		// lookDirFlag.
		get{ return LookDirGo; }
		set{ LookDirGo = value; }
	}

	public bool lookDirFlag
	{
		get{ return LookDirFlag; }
		set{ LookDirFlag = value; }
	}

	public bool kickDisable
	{
		get{ return KickDisable; }
		set{ KickDisable = value; }
	}

	public Vector3 startPosition
	{
		// Read-only. ResetupPlayer sets it from the transform's position at the time of that call.
		get{ return mStartPosition; }
	}

	public Vector3 basePosition
	{
		// ResetupPlayer resets this to the start position. Through the setter it can then drift
		// away from startPosition.
		get{ return mBasePostion; }
		set{ mBasePostion = value; }
	}

	public Vector3 plChrDirXZNml
	{
		// The character-facing and run direction values below are read-only. They are updated only
		// from inside the class.
		get{ return PlChrDirXZNml; }
	}

	public float plChrDirAngY
	{
		get{ return PlChrDirAngY; }
	}

	public float plChrDirAngYD
	{
		get{ return PlChrDirAngYD; }
	}

	public Vector3 plRunDirXZNml
	{
		get{ return PlRunDirXZNml; }
	}

	public float plRunDirAngY
	{
		get{ return PlRunDirAngY; }
	}

	public float plRunDirAngYD
	{
		get{ return PlRunDirAngYD; }
	}

	public bool bodyHitDisable
	{
		get{ return BodyHitDisable; }
		set{ BodyHitDisable = value; }
	}

	public bool isHitPlPl
	{
		get{ return IsHitPlPl; }
		set{ IsHitPlPl = value; }
	}

	// キックオフの時の距離比較用
	public float mostNearDist
	{
		// This value and the team and player numbers that follow are plain stores. Callers are
		// expected to write all three together when comparing distances at kick-off.
		get{ return MostNearDist; }
		set{ MostNearDist = value; }
	}

	public int mostNearTmNo
	{
		get{ return MostNearTmNo; }
		set{ MostNearTmNo = value; }
	}

	public int mostNearPlNo
	{
		get{ return MostNearPlNo; }
		set{ MostNearPlNo = value; }
	}

	public bool replayNoBodyHit
	{
		get{ return ReplayNoBodyHit; }
		set{ ReplayNoBodyHit = value; }
	}

	public bool isKickTarget
	{
		get{ return IsKickTarget; }
		set{ IsKickTarget = value; }
	}
	
	public int goalCount
	{
		get{ return GoalCount; }
		set{ GoalCount = value; }
	}
	
	public bool plCtrlTrDisable
	{
		get{ return PlCtrlTrDisable; }
		set{ PlCtrlTrDisable = value; }
	}

	public bool plPassDisable
	{
		get{ return PlPassDisable; }
		set{ PlPassDisable = value; }
	}

	public bool plShootDisable
	{
		get{ return PlShootDisable; }
		set{ PlShootDisable = value; }
	}

	public bool plVKickDisable
	{
		get{ return PlVKickDisable; }
		set{ PlVKickDisable = value; }
	}

	public bool plPuniRunDisable
	{
		get{ return PlPuniRunDisable; }
		set{ PlPuniRunDisable = value; }
	}

	public bool gkIsTargetShootFlag
	{
		get{ return GkIsTargetShootFlag; }
		set{ GkIsTargetShootFlag = value; }
	}

    /// リプレイ用
    public bool replayCollOff
	{
		get{ return ReplayCollOff; }
		set{ ReplayCollOff = value; }
	}

    /// 野球対決用
    public bool baseballCollOff
	{
		get{ return BaseballCollOff; }
		set{ BaseballCollOff = value; }
	}

	public bool ballRobCancelTime
	{
		// True only while ballRobCancelTimer is strictly above 0. A timer of exactly 0 or below
		// reads as false.
		get{ return ballRobCancelTimer > 0.0f; }
	}

	/// プレイヤー位置（XZ平面）の取得
	public Vector3 PlXZPos{
		// Read-only. The only way shown to change it is SetPlXZPos, which keeps Y at zero.
		get{ return mPlXZPos; }
	}


	public bool forceClrKick
	{
		get{ return ForceClrKick; }
		set{ ForceClrKick = value; }
	}

	/// <summary>
	/// どかんと移動←こっちで
	/// </summary>
	public void SetPlXZPos(UnityEngine.Vector3 pos)
	{
		// Y is cleared so the stored position always lies on the XZ plane, whatever height was
		// passed in. Vector3 is a struct, so this change does not touch the caller's vector.
		pos.y = 0f;
		mPlXZPos = pos;
	}

	public float PlVlyFlagTimer
	{
		get{ return mPlVlyFlagTimer; }
		set{ mPlVlyFlagTimer = value; }
	}

	public bool SpecialFKFlag
	{
		get
		{
			// Exposes specialFKFlag for reading only. Nothing in the shown code writes it.
			return specialFKFlag;
		}
	}

	public bool aiPassRobBall
	{
		get{ return AIPassRobBall; }
		set{ AIPassRobBall = value; }
	}

	public float plOneTwoPassDisTimer
	{
		get{ return PlOneTwoPassDisTimer; }
		set{ PlOneTwoPassDisTimer = value; }
	}

	protected float PlBHitAdditional
	{
		get
		{
			// The getter and setter are not symmetric. The setter stores the raw extra amount,
			// while the getter adds 1, so setting 0.5 then reading gives 1.5. The stored default
			// of 0 therefore acts as a multiplier of 1.
			return 1f + m_PlBHitAdditional;
		}
		set
		{
			m_PlBHitAdditional = value;
		}
	}

	// ドッグファイトの選手保存用
	public PL_DOGFIGHT_STS DogFightPlDogFightSts
	{
		// Read-only view of the dogfight status. SetupPlayer resets it to NONE.
		get{ return PlDogFightSts; }
	}

	public int GetPlayerTm()
	{
		// These getters return the identity values written by SetupPlayer: team, opponent team,
		// player number and number within the team.
		return PlayerTm;
	}

	public int GetTargetTm()
	{
		// TargetTm is always 1 - PlayerTm, as set in SetupPlayer.
		return TargetTm;
	}

	public int GetPlayerNo()
	{
		return PlayerNo;
	}

	public int GetPlInTmNo()
	{
		return PlInTmNo;
	}

	public CATEGORY GetPlayerCT()
	{
		return PlayerCt;
	}

	public bool GetPlEnemyFlag()
	{
		// The enemy flag is not touched by SetupPlayer. It is only changed through SetPlEnemyFlag.
		return PlEnemyFlag;
	}

	public void SetPlEnemyFlag( bool plFlag )
	{
		PlEnemyFlag = plFlag;
	}

	public bool GetIsKeeper()
	{
		// True only for the player whose playerNo was 0 at setup.
		return IsKeeper;
	}

	/// <summary>
	/// InGameのプレイヤーかどうかの判定
	/// </summary>
	public bool IsInGame()
	{
		return PlInGame;
	}

	/// <summary>
	/// InGame時の仲間増えた時用に追加
	/// </summary>
	public void InGameOn()
	{
		// These two methods only toggle PlInGame. Neither touches AI state or colliders.
		PlInGame = true;
	}

	/// <summary>
	/// InGame時の仲間減った時用に追加
	/// </summary>
	public void InGameOff()
	{
		PlInGame = false;
	}

	/// <summary>
	/// AIオフオン
	/// </summary>
	public void AIOff_On()
	{
		// AI off while PlAiOff2 stays false. This differs from AIOff_CtrlTr_On only in PlAiOff2.
		// All three AI switches also clear any pending AI command to NONE.
		PlAiOff = true;
		PlAiOff2 = false;
		AiCmdKind = AI_CMD.NONE;
	}

	/// <summary>
	/// AIオフオン
	/// </summary>
	public void AIOff_CtrlTr_On()
	{
		PlAiOff = true;
		// Same as AIOff_On, except that PlAiOff2 is also raised.
		PlAiOff2 = true;
		AiCmdKind = AI_CMD.NONE;
	}

	/// <summary>
	/// AIオフオフ
	/// </summary>
	public void AIOff_Off()
	{
		// Turns both AI-off flags back down and drops any queued AI command.
		PlAiOff = false;
		PlAiOff2 = false;
		AiCmdKind = AI_CMD.NONE;
	}

	/// <summary>
	/// 選手番号を登録
	/// teamNo : チーム番号
	/// playerNo: 選手番号
	/// </summary>
	public void SetupPlayer( int teamNo, int playerNo, int plInTmNo, int star = 0 )
	{
		// The transform is cached before anything else, because PlToGKJumpout and ResetupPlayer
		// read _transform later.
		_transform = transform;

		PlayerTm = teamNo;
		PlayerNo = playerNo;
		PlInTmNo = plInTmNo;
		// Assumes two teams indexed 0 and 1: team 0 targets 1, and team 1 targets 0.
		TargetTm = 1 - teamNo;
		IsKeeper = ( playerNo == 0 ) ? true : false;

		GameObject go;
		// The scene is searched by object name. If "Supervision" is missing, mSuperVisionScr keeps
		// its previous value, whereas a missing "SupervisionPrefab" sets supervisionScr to null
		// explicitly.
		go = GameObject.Find( "Supervision" );
		if ( go != null )
		{
			mSuperVisionScr = go.GetComponent<Soccer.InGame.SupervisionUIScript>();
		}

		go = GameObject.Find( "SupervisionPrefab" );
		if ( go != null )
		{
			supervisionScr = go.GetComponent<supervisionScript>();
		}
		else
		{
			supervisionScr = null;
		}

		// The field, player manager and game manager singletons are cached here so later code does
		// not look them up again.
		FieldScr = Singleton<FieldScript>.I;
		PlMgrScr = Singleton<PlayerManagerScript>.I;
		GameMgrScr = Singleton<GameManagerScript>.I;

		mKubifuriScr = gameObject.GetComponent<KubifuriScript>();
		// The "root" transform is used without a null check, so the player's hierarchy must
		// contain it and it must carry a BoxCollider.
		Transform tr = TransformTool.GetTargetTransformEquals( gameObject.transform, "root", false, false );
		mBodyColl = tr.gameObject.GetComponent<BoxCollider>();

		// The default center and size are kept in fields so ResetupPlayer can restore the body
		// collider size later.
		mBodyCollCenter = PL_BODY_COLL_CENTER;
		mBodyCollSize = PL_BODY_COLL_SIZE;
		mBodyColl.size = mBodyCollSize;
		mBodyColl.center = mBodyCollCenter;

		int index = 0;
		Transform hiptr = TransformTool.GetTargetTransformEquals( gameObject.transform, "hip", false, false );
		// Requires at least two BoxColliders on "hip". The first one returned becomes the
		// wall-jump collider and the second, through the pre-increment to index 1, becomes the
		// keeper save box. All three hip colliders start with their "active" flags false.
		BoxCollider[] boxColls = hiptr.gameObject.GetComponents<BoxCollider>();
		mWallJmpColl = boxColls[index];
		mIsWallJmpColl = false;
		mGkSvBoxColl = boxColls[++index];
		mIsGkSvBoxColl = false;
		mGkSaveColl = hiptr.gameObject.GetComponent<CapsuleCollider>();
		mIsGkSaveColl = false;

		Act170Active = false;

		// AIPassTargets must already hold TEAM_PLAYER_NUM slots. Each slot gets a fresh entry that
		// is inactive and points at the teammate with the same index.
		for ( int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; ++i )
		{
			AIPassTargets[i] = new AIPassTargetClass();
			AIPassTargets[i].activeFlag = false;
			AIPassTargets[i].trgtPlNo = i;
		}

		// In both branches useNo ends up equal to plInTmNo. The team's player list is therefore
		// indexed by the in-team number and not by playerNo.
		int useNo = PlayerNo;
		if (plInTmNo != PlayerNo) {
			useNo = plInTmNo;
		}

		// Param is fetched from the match info through the GameManagerScript singleton. That
		// singleton must already hold the match model with this team's player list.
		Param = Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.GetTeamInfo(teamNo).players[useNo];

		// With star 0, Param stays as loaded. Any other value forces dominantFoot to 1, and values
		// 1 to 6 then overwrite one fixed preset, setting rarity equal to star. Any other non-zero
		// value changes only the foot.
		if (star != 0) {
			Param.dominantFoot = 1;	
			switch(star) 
			{
			// The presets rise with the star: speedMax goes from 5.7795 at 1 to 6.575 at 6, and
			// staminaMax from 4350 to 6500. Foul rate, blur and freeze times fall, with
			// tackleFoulRate going from 6 down to 0.
			case 1:
				Param.rarity = 1;
				Param.shootPower = 1.035f;
				Param.shootRange = 20.33f;
				Param.shootBlur = 0.93f;
				Param.shootVolleyBlur = 1.116f;
				Param.shootAbility = 0.07f;
				Param.shootHeadPower = 1.035f;
				Param.shootHeadBlur = 1.395f;
				Param.dribbleMaxSpeed = 5.3145f;
				Param.gkResponseMaxSpeed = 1.035f;
				Param.gkResponse = 0.279f;
				Param.gkResponseFreezeTime = 0.279f;
				Param.gkFlyOutMaxSpeed = 1.035f;
				Param.gkFlyOutRange = 4.89f;
				Param.zoneDefenceWidth = 0.07f;
				Param.bodyRange = 1.028f;
				Param.tackleFoulRate = 6;
				Param.tacklePower = 0.535f;
				Param.tackleFreezeTime = 0.093f;
				Param.passCutPower = 0.07f;
				Param.passCutRange = 1.05f;
				Param.gkColliderSize = 1.07f;
				Param.gkCatchRange = 0.656f;
				Param.gkCatchPower = 0.07f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.07f;
				Param.gkHighResponse = 0.535f;				
				Param.passPower = 1f;
				Param.passBlurRange = 0.93f;
				Param.passBlur = 0.93f;
				Param.passVolleyBlur = 1.116f;
				Param.passHeadBlur = 1.395f;
				Param.ballKeepPower = 0.535f;
				Param.ballTrapFailRate = 0.1116f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.07f;
				Param.penaltyKickAbility = 0.07f;
				Param.speedMax = 5.7795f;
				Param.speedRunResponse = 0.093f;
				Param.speedBallChaseRate = 1.007f;
				Param.powerChargePower = 0.535f;
				Param.powerDogFightPower = 0.405f;
				Param.powerThrowIn = 1.035f;
				Param.gkPowerThrow = 1.035f;
				Param.staminaMax = 4350f;
				Param.staminaSub = 9.65f;
				Param.staminaAdd = 20.7f;
				break;
			case 2:
				Param.rarity = 2;
				Param.shootPower = 1.06f;
				Param.shootRange = 21.28f;
				Param.shootBlur = 0.88f;
				Param.shootVolleyBlur = 1.056f;
				Param.shootAbility = 0.12f;
				Param.shootHeadPower = 1.06f;
				Param.shootHeadBlur = 1.32f;
				Param.dribbleMaxSpeed = 5.432f;
				Param.gkResponseMaxSpeed = 1.06f;
				Param.gkResponse = 0.264f;
				Param.gkResponseFreezeTime = 0.264f;
				Param.gkFlyOutMaxSpeed = 1.06f;
				Param.gkFlyOutRange = 6.24f;
				Param.zoneDefenceWidth = 0.12f;
				Param.bodyRange = 1.048f;
				Param.tackleFoulRate = 5;
				Param.tacklePower = 0.56f;
				Param.tackleFreezeTime = 0.088f;
				Param.passCutPower = 0.12f;
				Param.passCutRange = 1.80f;
				Param.gkColliderSize = 1.12f;
				Param.gkCatchRange = 0.696f;
				Param.gkCatchPower = 0.12f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.12f;
				Param.gkHighResponse = 0.56f;				
				Param.passPower = 1f;
				Param.passBlurRange = 0.88f;
				Param.passBlur = 0.88f;
				Param.passVolleyBlur = 1.056f;
				Param.passHeadBlur = 1.32f;
				Param.ballKeepPower = 0.56f;
				Param.ballTrapFailRate = 0.1056f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.12f;
				Param.penaltyKickAbility = 0.12f;
				Param.speedMax = 5.872f;
				Param.speedRunResponse = 0.088f;
				Param.speedBallChaseRate = 1.012f;
				Param.powerChargePower = 0.56f;
				Param.powerDogFightPower = 0.48f;
				Param.powerThrowIn = 1.06f;
				Param.gkPowerThrow = 1.06f;
				Param.staminaMax = 4600f;
				Param.staminaSub = 9.4f;
				Param.staminaAdd = 21.2f;
				break;
			case 3:
				Param.rarity = 3;
				Param.shootPower = 1.125f;
				Param.shootRange = 23.75f;
				Param.shootBlur = 0.75f;
				Param.shootVolleyBlur = 0.9f;
				Param.shootAbility = 0.25f;
				Param.shootHeadPower = 1.125f;
				Param.shootHeadBlur = 1.125f;
				Param.dribbleMaxSpeed = 5.7375f;
				Param.gkResponseMaxSpeed = 1.125f;
				Param.gkResponse = 0.225f;
				Param.gkResponseFreezeTime = 0.225f;
				Param.gkFlyOutMaxSpeed = 1.125f;
				Param.gkFlyOutRange = 9.75f;
				Param.zoneDefenceWidth = 0.25f;
				Param.bodyRange = 1.10f;
				Param.tackleFoulRate = 3;
				Param.tacklePower = 0.625f;
				Param.tackleFreezeTime = 0.075f;
				Param.passCutPower = 0.25f;
				Param.passCutRange = 3.75f;
				Param.gkColliderSize = 1.25f;
				Param.gkCatchRange = 0.8f;
				Param.gkCatchPower = 0.25f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.25f;
				Param.gkHighResponse = 0.625f;
				Param.passPower = 1f;
				Param.passBlurRange = 0.75f;
				Param.passBlur = 0.75f;
				Param.passVolleyBlur = 0.9f;
				Param.passHeadBlur = 1.125f;
				Param.ballKeepPower = 0.625f;
				Param.ballTrapFailRate = 0.09f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.25f;
				Param.penaltyKickAbility = 0.25f;
				Param.speedMax = 6.1125f;
				Param.speedRunResponse = 0.075f;
				Param.speedBallChaseRate = 1.025f;
				Param.powerChargePower = 0.625f;
				Param.powerDogFightPower = 0.675f;
				Param.powerThrowIn = 1.125f;
				Param.gkPowerThrow = 1.125f;
				Param.staminaMax = 5250f;
				Param.staminaSub = 8.75f;
				Param.staminaAdd = 22.5f;
				break;
			case 4:
				Param.rarity = 4;
				Param.shootPower = 1.175f;
				Param.shootRange = 25.65f;
				Param.shootBlur = 0.65f;
				Param.shootVolleyBlur = 0.78f;
				Param.shootAbility = 0.35f;
				Param.shootHeadPower = 1.175f;
				Param.shootHeadBlur = 0.975f;
				Param.dribbleMaxSpeed = 5.9725f;
				Param.gkResponseMaxSpeed = 1.175f;
				Param.gkResponse = 0.195f;
				Param.gkResponseFreezeTime = 0.195f;
				Param.gkFlyOutMaxSpeed = 1.175f;
				Param.gkFlyOutRange = 12.45f;
				Param.zoneDefenceWidth = 0.35f;
				Param.bodyRange = 1.14f;
				Param.tackleFoulRate = 2;
				Param.tacklePower = 0.675f;
				Param.tackleFreezeTime = 0.065f;
				Param.passCutPower = 0.35f;
				Param.passCutRange = 5.25f;
				Param.gkColliderSize = 1.35f;
				Param.gkCatchRange = 0.88f;
				Param.gkCatchPower = 0.35f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.35f;
				Param.gkHighResponse = 0.675f;
				Param.passPower = 1f;
				Param.passBlurRange = 0.65f;
				Param.passBlur = 0.65f;
				Param.passVolleyBlur = 0.78f;
				Param.passHeadBlur = 0.975f;
				Param.ballKeepPower = 0.675f;
				Param.ballTrapFailRate = 0.078f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.35f;
				Param.penaltyKickAbility = 0.35f;
				Param.speedMax = 6.2975f;
				Param.speedRunResponse = 0.065f;
				Param.speedBallChaseRate = 1.035f;
				Param.powerChargePower = 0.675f;
				Param.powerDogFightPower = 0.825f;
				Param.powerThrowIn = 1.175f;
				Param.gkPowerThrow = 1.175f;
				Param.staminaMax = 5750f;
				Param.staminaSub = 8.25f;
				Param.staminaAdd = 23.5f;
				break;
			case 5:
				Param.rarity = 5;
				Param.shootPower = 1.20f;
				Param.shootRange = 26.6f;
				Param.shootBlur = 0.60f;
				Param.shootVolleyBlur = 0.72f;
				Param.shootAbility = 0.40f;
				Param.shootHeadPower = 1.20f;
				Param.shootHeadBlur = 0.9f;
				Param.dribbleMaxSpeed = 6.09f;
				Param.gkResponseMaxSpeed = 1.20f;
				Param.gkResponse = 0.18f;
				Param.gkResponseFreezeTime = 0.18f;
				Param.gkFlyOutMaxSpeed = 1.20f;
				Param.gkFlyOutRange = 13.8f;
				Param.zoneDefenceWidth = 0.40f;
				Param.bodyRange = 1.16f;
				Param.tackleFoulRate = 1;
				Param.tacklePower = 0.70f;
				Param.tackleFreezeTime = 0.06f;
				Param.passCutPower = 0.40f;
				Param.passCutRange = 6f;
				Param.gkColliderSize = 1.4f;
				Param.gkCatchRange = 0.92f;
				Param.gkCatchPower = 0.40f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.40f;
				Param.gkHighResponse = 0.70f;
				Param.passPower = 1f;
				Param.passBlurRange = 0.60f;
				Param.passBlur = 0.60f;
				Param.passVolleyBlur = 0.72f;
				Param.passHeadBlur = 0.9f;
				Param.ballKeepPower = 0.70f;
				Param.ballTrapFailRate = 0.072f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.40f;
				Param.penaltyKickAbility = 0.40f;
				Param.speedMax = 6.39f;
				Param.speedRunResponse = 0.06f;
				Param.speedBallChaseRate = 1.04f;
				Param.powerChargePower = 0.70f;
				Param.powerDogFightPower = 0.9f;
				Param.powerThrowIn = 1.20f;
				Param.gkPowerThrow = 1.20f;
				Param.staminaMax = 6000f;
				Param.staminaSub = 8.00f;
				Param.staminaAdd = 24.00f;
				break;
			// The highest preset sets gkColliderSize to 1.5, gkCatchRange to 1 and bodyRange to
			// 1.2. The bodyRange value then feeds the hit box sizes built just after the switch.
			case 6:
				Param.rarity = 6;
				Param.shootPower = 1.25f;
				Param.shootRange = 28.50f;
				Param.shootBlur = 0.50f;
				Param.shootVolleyBlur = 0.60f;
				Param.shootAbility = 0.50f;
				Param.shootHeadPower = 1.25f;
				Param.shootHeadBlur = 0.75f;
				Param.dribbleMaxSpeed = 6.325f;
				Param.gkResponseMaxSpeed = 1.25f;
				Param.gkResponse = 0.15f;
				Param.gkResponseFreezeTime = 0.15f;
				Param.gkFlyOutMaxSpeed = 1.25f;
				Param.gkFlyOutRange = 16.5f;
				Param.zoneDefenceWidth = 0.5f;
				Param.bodyRange = 1.2f;
				Param.tackleFoulRate = 0;
				Param.tacklePower = 0.75f;
				Param.tackleFreezeTime = 0.05f;
				Param.passCutPower = 0.5f;
				Param.passCutRange = 7.50f;
				Param.gkColliderSize = 1.5f;
				Param.gkCatchRange = 1f;
				Param.gkCatchPower = 0.50f;
				Param.gkPoorCourse = 0f;
				Param.gkHighPower = 0.50f;
				Param.gkHighResponse = 0.75f;
				Param.passPower = 1f;
				Param.passBlurRange = 0.50f;
				Param.passBlur = 0.50f;
				Param.passVolleyBlur = 0.60f;
				Param.passHeadBlur = 0.75f;
				Param.ballKeepPower = 0.75f;
				Param.ballTrapFailRate = 0.06f;
				Param.ballTrapResponse = 0f;
				Param.freeKickAbility = 0.50f;
				Param.penaltyKickAbility = 0.50f;
				Param.speedMax = 6.575f;
				Param.speedRunResponse = 0.05f;
				Param.speedBallChaseRate = 1.05f;
				Param.powerChargePower = 0.75f;
				Param.powerDogFightPower = 1.05f;
				Param.powerThrowIn = 1.25f;
				Param.gkPowerThrow = 1.25f;
				Param.staminaMax = 6500f;
				Param.staminaSub = 7.50f;
				Param.staminaAdd = 25.00f;
				break;
			}
		}

		// These boxes are built after any star override, so the preset bodyRange takes effect. For
		// example, star 3 gives (1.10, 1.8972, 0.8) for both boxes.
		SubBallHit0Size = new Vector3( Param.bodyRange, 1.8972f, 0.8f );
		PlBGetDmgSize = new Vector3( Param.bodyRange, 1.8972f, 0.8f );
		PlBGetAtckStartPos = new Vector3( 1000f, 1000f, 1000f );

		// Stamina is created from the final staminaMax and staminaAdd. AddCaptainSkillStamina
		// later resets it to staminaMax times the team skill rate.
		mStamina = new PlayerStamina( Param.staminaMax, Param.staminaAdd, this );

		// All collision-off switches are cleared. The three timer-like values use -1 rather than 0
		// as their starting value.
		KickCollOffFlag = false;
		ReplayCollOff = false;
		BaseballCollOff = false;
		CollOffTimeFlag = -1f;
		CollOffPaneTmFlag = -1f;
		CollOffSpPnTmFlag = -1f;
		CollOffOneTwoFlag = false;
		PlDogFightSts = PL_DOGFIGHT_STS.NONE;
		TklNoCkTimer = -1f;
		PlBGetAtckFlag = false;
		PlBGetDmgOff = false;

		// A null skill list or level list is replaced with an empty list, so later readers can
		// iterate without null checks.
		if ( Param.actionSkillList == null )
		{
			Param.actionSkillList = new List<int>();
		}

		if ( Param.actionSkillLvList == null )
		{
			Param.actionSkillLvList = new List<int>();
		}

		//テンション
		tension = 1f;
		//ポジションのカテゴリー情報のセット
		categoryPositionSet();

		// Per-match counters are reset here: player level, cursor check time, foul count, foul
		// base points and the yellow card flag.
		playerLevel = 0;
		cursorNoCheckTime = 0f;

		foulCount = 0;				// ファウル回数
		foulBasePoint = 0;			// ファウルベースポイント

		yellowCardFlag = false;		// イエローのフラグ

		chaseSpeedRate = 1f;

		// Ranks go back to -1, and the ball and previous-ball direction and distance values go
		// back to zero. Callers should not treat these as valid until the first update.
		RankDefDistXZ = -1;
		RankTBallDistXZ = -1;
		RankCPlDistXZ = -1;
		ToIBallDirXZNml = Vector3.zero;
		ToTBallDirXZNml = Vector3.zero;
		ToCPlDirXZNml = Vector3.zero;
		ToIBallDistXZ = 0f;
		ToTBallDistXZ = 0f;
		ToCPlDistXZ = 0f;
		IsSubBallHit0 = false;
		// Kick and defence data are reset through InitKickDefData, which runs after the distance
		// fields above are cleared.
		InitKickDefData();

		// ゴールカウントの初期化
		GoalCount = 0;

		// セットプレイの味方選手フラグの初期化
		isSetplayOwn = false;

		//シュートイニシャルレンジスプライトの表示
		isShootMark = true;

		//自プレイヤーのコントロールトリガー無効
		PlCtrlTrDisable = false;
		// Only the pass and shoot disables are cleared alongside the control trigger here.
		PlPassDisable = false;
		PlShootDisable = false;

		//AIの繰り返し行動を避ける処理用のフラグ
		aiPtsActRepeatFlag = false;

		PlRCDrbTimer = 0f;
		PlTechDrbDist = 0f;

		//AIのパス先が封鎖されているかどうかを見る変数の初期化
		AIPassCkedGridX = -1;
		// A grid of (-1, -1) is the starting value for the AI pass-blocked check. ResetupPlayer
		// restores the same pair.
		AIPassCkedGridZ = -1;

		//強制的にボールキックを切るためのフラグ
		ForceClrKick = false;

		isMarked0 = false;
		isNearEmBlurCk = false;

		// Every kick-line display value is zeroed or switched off. A new line only shows once
		// kickLineOn is raised again.
		kickLineOn = false;
		kickLineType = 0;
		kickLineAngY = 0f;
		kickLineScaY = 0f;
		kickLineScaZ = 0f;
		kickLineCurveOff = false;
		kickLinePhase = false;

		// Body hitting is re-enabled, and the action-skill team-block flag is cleared.
		BodyHitDisable = false;

		IsActSklTmBlk = false;

		// 選手交替していない
		IsChangeMember = false;
		// With no substitution recorded, the round and time of the change both read -1.
		ChangeRound = -1;
		ChangeTime = -1;

		// ワンツーパスの出し手の成功フラグの監視用の処理
		PlOneTwoPassDisTimer = -1f;
	}

	/// <summary>
	/// トレーニング用
	/// </summary>
	public void SetupTrainingPlayer(int teamNo, int playerNo, int plInTmNo, int star = 0){
		//通常のセットアップと同じのため
		SetupPlayer(teamNo, playerNo, plInTmNo, star);
		
		//トレーニング用の追加分のみここから
		if (Singleton<DataManager>.IsValid () && Singleton<DataManager>.I.SceneData.GameMatchModel.questPlayerStatusValues.ContainsKey (Param.userCardId)) {
			// questValue is only assigned when DataManager is valid and has an entry for this
			// card's userCardId. That id comes from the Param that SetupPlayer just loaded, so
			// this must run after it.
			questValue = Singleton<DataManager>.I.SceneData.GameMatchModel.questPlayerStatusValues [Param.userCardId].Value;
		}
		
		return;
	}
	
	/// <summary>
	/// 使ったときはゲーム開始時にスタミナを増やす
	/// </summary>
	public void AddCaptainSkillStamina(){
		// リーダースキル乗算分を取得
		float teamSkillRate = GetMaxStamina();

		// スタミナ初期化(最大値・回復値)
		mStamina.Reset( Param.staminaMax * teamSkillRate );
	}

	public void ResetupPlayer()
	{
		// Whatever position the transform has now becomes both the start and the base position.
		// SetupPlayer must have run first, since this relies on mBodyColl, mBodyCollSize and
		// _transform.
		mStartPosition = transform.position;
		mBasePostion = mStartPosition;
		// Restores the body collider size saved at setup. The collider center is not reassigned
		// here.
		mBodyColl.size = mBodyCollSize;

		// All three hip collider flags drop back to inactive, matching their state after
		// SetupPlayer.
		mIsWallJmpColl = false;
		mIsGkSaveColl = false;
		mIsGkSvBoxColl = false;

		// The run target is set to the player's current position, so no stale target from before
		// the reset remains.
		RunTargetPos = _transform.position;

		// The AI pass-blocked grid check is cleared back to (-1, -1), as in SetupPlayer.
		AIPassCkedGridX = -1;
		AIPassCkedGridZ = -1;
	}

}
