/*
 * Runs the two teams of players as one per-frame system. It holds every player in arrays indexed
 * by team and player number, and it tracks who holds the ball and the latest kick. Update waits
 * until the game manager reports ready, then copies the players in. After that, each frame it does
 * the following in order: computes pairwise distances and body pushes, ranks players by distance
 * to the ball, picks the team 0 player under user control, and advances the kick record, the
 * action-skill technical-point checks, the pass combo, buffered input, offside and the timers.
 * Only after all that does it call each player's Update_Move. InitPrefab has to run before the
 * first Update, because Update reads the input script and the game manager from it.
 */
using System;
using UnityEngine;
using Soccer.Common;
//-----------------------------------------------------------------------------
//	プレーヤー統括
//-----------------------------------------------------------------------------
public class PlayerManagerScript : Singleton<PlayerManagerScript> {

	/// <summary>
	/// Team 0 and team 1 are the only team indices, so the code finds the other team as 1 - team.
	/// TEAM_NONE and PL_NONE (-1) mean nobody, and index 0 of each team is the keeper.
	/// </summary>
	public static readonly int TEAM_NUM      = 2;
	public static readonly int TEAM_NONE     = -1;
	public static readonly int TEAM0         = 0;
	public static readonly int TEAM1         = 1;
	public static readonly int TEAM_PLAYER_NUM   = 11;
	public static readonly int TEAM_BENCH_NUM    = 5;
	public static readonly int REFEREE_NUM   = 3;
	public static readonly int CHEER_NUM     = 6;
	public static readonly int PL_NONE       = -1;
	public static readonly int PL_KEEPER     =  0;

	/// <summary>
	/// Number of players on the pitch (22). The pair loop in UpdateOtherPlayerInfo flattens team
	/// and player into one index with it, so index 14 is team 14/11 = 1, player 14%11 = 3.
	/// </summary>
	public static readonly int ALL_PLAYER_NUM    = TEAM_PLAYER_NUM*2;

	/// <summary>
	/// Cached copies of Unity's constant vectors, used as defaults and resets throughout.
	/// </summary>
	static private readonly Vector3 VECTOR3_ZERO      = Vector3.zero;
	static private readonly Vector3 VECTOR3_FORWARD   = Vector3.forward;
	static private readonly Vector3 VECTOR3_ONE       = Vector3.one;

	/// <summary>
	/// Prefab that SetPlEffect_TrapMiss instantiates under a given parent.
	/// </summary>
	[SerializeField] private GameObject trapMissEffectPrefab;     //!< ミスエフェクト

	/// <summary>
	/// This class only hands the two curves out, through GetRunTimeCurve and GetRunSpdCurve.
	/// </summary>
	[SerializeField] private AnimationCurve runTimeCurve;     //!< AIコマンド変更時間補正用
	[SerializeField] private AnimationCurve runSpdCurve;     //!< 速度変更時間補正用
//--------------
	[SerializeField] private GameObject IconRootGo;	//!< アイコン
	/// <summary>
	/// When this is null, PlayerInitialize creates no name icons at all, and NameIconScrs stays
	/// empty.
	/// </summary>
	[SerializeField] private GameObject PlNameIconPrefab;	//!< アイコンのプレファブ
	[SerializeField] public GameObject skillEffect00;	//!< arrow
	[SerializeField] public GameObject KickMissEffect;	//!< 紋章エフェクト

	/// <summary>
	/// Stamina switches that this class only stores and returns through its Is/Set pairs.
	/// </summary>
	private bool StmAllTimeMax;
	private bool StmDecStop;
	private bool StmFreeze;
	private bool StmNoRecover;

	/// <summary>
	/// Camera used for every screen check: touch picking, the viewport tests that decide control
	/// changes, and PlIsInScreen.
	/// </summary>
	private Camera CameraScr;

	private GameManagerScript GameMgrScr;
	private FieldScript FieldScr;
	private PuniconScript PuniconScr;

	/// <summary>
	/// Refreshed from PuniconScr at the top of every Update. It can be null, so touch picking and
	/// buffered input check for that before reading it.
	/// </summary>
	PuniStatusData PuniState;
	/// <summary>
	/// False until phase 0 of Update has copied the players in. PlayerManagerReatart clears it
	/// again.
	/// </summary>
	private bool IsReady;
	/// <summary>
	/// Set after the first initialization. It stops a restart from creating a second set of name
	/// icons and offside line objects.
	/// </summary>
	private bool ReinitFlag;

	/// <summary>
	/// Only NONE lets Update run. STOP freezes the whole manager. RESTART is set by
	/// PlayerManagerReatart, but StartSub turns it straight back into NONE.
	/// </summary>
	private enum RESTART_MODE { NONE, STOP, RESTART }
	private RESTART_MODE RestartMode;
	/// <summary>
	/// Output of CtrlPlFindCandidate: a team 0 player number, or PL_NONE.
	/// </summary>
	private int CtrlPlCandidate;

	/// <summary>
	/// Every per-player array is indexed [team, player]. A null entry means the slot is empty or
	/// the player was sent off, so every loop has to skip nulls.
	/// </summary>
	private GameObject[,] PlayerGos = new GameObject[TEAM_NUM,TEAM_PLAYER_NUM];
	private PlayerScript[,] PlayerScrs = new PlayerScript[TEAM_NUM,TEAM_PLAYER_NUM];
	private PlNameIconScript[,] NameIconScrs = new PlNameIconScript[TEAM_NUM,TEAM_PLAYER_NUM];
	public struct FormGridpoint { public int x; public int z; }

	/// <summary>
	/// Team players ordered by distance to the ball trace point, nearest at rank 0;
	/// UpdateToDistRank rebuilds them each frame. Slots past the number of present players keep
	/// their earlier contents.
	/// </summary>
	private PlayerScript[] T0TBallDistXZSortPlScrs = new PlayerScript[TEAM_PLAYER_NUM];
	private PlayerScript[] T1TBallDistXZSortPlScrs = new PlayerScript[TEAM_PLAYER_NUM];
	/// <summary>
	/// The same ranking by distance to the control player. It is only rebuilt while a control
	/// player exists and the game is not a MISSION game.
	/// </summary>
	private PlayerScript[] T0CPlDistXZSortPlScrs = new PlayerScript[TEAM_PLAYER_NUM];
	private PlayerScript[] T1CPlDistXZSortPlScrs = new PlayerScript[TEAM_PLAYER_NUM];
	/// <summary>
	/// Read as [team, rank]: the player number at each rank from most advanced to deepest, or -1
	/// past the last present player.
	/// </summary>
	public int[,] TeamFrontPlNoAry = new int[TEAM_PLAYER_NUM,TEAM_PLAYER_NUM];

	private int  PlMgrPhase0;

	/// <summary>
	/// Set by SetPlEnemy; phase 0 makes team 0 the user team. While team 0's flag is false, screen
	/// touches neither pick a control player nor hold off switching.
	/// </summary>
	public bool[] TeamPlEnemyFlag = new bool[TEAM_NUM];

	/// <summary>
	/// Ball-keep state. SetBallKeepPlayer writes it, and UpdateCtlPlayer and the technical-point
	/// checks read it every frame.
	/// </summary>
	private int OffenceTeam = TEAM_NONE;
	/// <summary>
	/// The control player always belongs to team 0, so a player number alone identifies them. The
	/// cached GameObject and script follow every change.
	/// </summary>
	private int ControlPlayer = PL_NONE;
	private GameObject ControlPlayerGo;
	private PlayerScript ControlPlayerScr;
	private int BallKeepTeam = TEAM_NONE;
	private int BallKeepPlayer = PL_NONE;

	/// <summary>
	/// History, kept separately from the live keep: the last team and player to hold, touch and
	/// kick the ball, each -1 until first set.
	/// </summary>
	private int LastBallKeepTm = TEAM_NONE;
	private int LastBallKeepPl = PL_NONE;
	private int LastBallTchTm = TEAM_NONE;
	private int LastBallTchPl = PL_NONE;
	private int LastBallKickTm = TEAM_NONE;
	private int LastBallKickPl = PL_NONE;

	/// <summary>
	/// Positions saved by AllPlKeepPos_Demo so that AllPlBackPos_Demo can put the players back.
	/// </summary>
	private Vector3[,] DemoKpPos = new Vector3[TEAM_NUM,TEAM_PLAYER_NUM];
	/// <summary>
	/// Snapshot taken by AllPlKeepReplayData and restored by AllPlBackReplayData: position,
	/// rotation, base position, phase, AI action and stamina for each player.
	/// </summary>
	private Vector3[,]    ReplayKpTrPos = new Vector3[TEAM_NUM,TEAM_PLAYER_NUM];
	private Quaternion[,] ReplayKpTrRot = new Quaternion[TEAM_NUM,TEAM_PLAYER_NUM];
	private Vector3[,]    ReplayKpBasePos = new Vector3[TEAM_NUM,TEAM_PLAYER_NUM];
	private PlMovePhase[,] ReplayKpPlPhase = new PlMovePhase[TEAM_NUM,TEAM_PLAYER_NUM];
	private PlayerScript.AIActPointClass.PtsAct[,] ReplayKpAIPtsAct = new PlayerScript.AIActPointClass.PtsAct[TEAM_NUM,TEAM_PLAYER_NUM];
	private float[,]  ReplayKpStmnCrr = new float[TEAM_NUM,TEAM_PLAYER_NUM];
	private float[,]  ReplayKpStmnLmt = new float[TEAM_NUM,TEAM_PLAYER_NUM];
	/// <summary>
	/// Separate stamina snapshot, so that a replay can restore the values from before it started.
	/// AllPlKeepOrgStmn and AllPlBackOrgStmn use it.
	/// </summary>
	private float[,]  ReplayKpOrgStmnCrr = new float[TEAM_NUM,TEAM_PLAYER_NUM];
	private float[,]  ReplayKpOrgStmnLmt = new float[TEAM_NUM,TEAM_PLAYER_NUM];

	/// <summary>
	/// One shared record of the most recent kick, written in stages by the SetBallKickInfo* methods
	/// and read by the BkInfo_* queries and the technical-point checks.
	/// </summary>
	private BallKickInfoData BallKickInfo = new BallKickInfoData();
	/// <summary>
	/// Invoked at the end of SetBallKickInfoAfterSet, once the record describes the new kick.
	/// </summary>
	private Action BallKickInfoCallBack;

	/// <summary>
	/// Pass combo state: the team that owns the run, seconds left before it lapses, and the run
	/// length. PassSuccessCtrs and PassCombMaxs keep per-team totals and bests.
	/// </summary>
	private int  PassCombTeam;
	private float PassCombTimer;
	private int []PassSuccessCtrs = new int[TEAM_NUM];
	private int    PassCombCtr;
	private int []PassCombMaxs = new int[TEAM_NUM];
	public delegate void passCombAddCallBack( int teamNo, int ctr );
	public delegate void passCombEndCallBack( int teamNo, int ctr );
	private passCombAddCallBack PassCombAddCallBack;
	private passCombEndCallBack PassCombEndCallBack;
	
	/// <summary>
	/// Negative means off; a value of zero or more counts down each frame. IsNoBallCahse reports
	/// true while it is running.
	/// </summary>
	private float NoBallChaseTimer;

	/// <summary>
	/// Count floors at zero. The timer counts down after SetRefereeOfGodTimer sets it to 1 second
	/// and reads -1 before the first set.
	/// </summary>
	private int  RefereeOfGodCount;
	private float RefereeOfGodTimer;

	/// <summary>
	/// Rebuilt each frame by UpdateOtherPlayerInfo: whether all of a team's players are in their
	/// own half, and how many are.
	/// </summary>
	private bool[] AllTheirOwnFlag = new bool[TEAM_NUM];
	private int[] TheirOwnCtr = new int[TEAM_NUM];

	/// <summary>
	/// Control-selection options. InitCtrlPlayer restores them to automatic with no restrictions.
	/// </summary>
	private bool CtrlPlIsAuto;
	private bool CtrlPlNoFrBk;
	private bool CtrlPlNoKeeper;
	/// <summary>
	/// Seconds since the control player last changed; the offence and defence hold times are
	/// compared against it.
	/// </summary>
	private float CtrlPlChgTimer;
	/// <summary>
	/// True after a touch has picked a defender; automatic selection is then held back until the
	/// timer or a viewport check releases it.
	/// </summary>
	private bool CtrlPlTchPhase;
	private float CtrlPlTchTimer;
	private int CtrlPlTmpBuffNum;
	/// <summary>
	/// Filtered team 0 candidates in ball-distance order, valid up to CtrlPlTmpBuffNum, rebuilt by
	/// CtrlPlMakeTmpBuff.
	/// </summary>
	private PlayerScript[] CtrlPlTmpBuff = new PlayerScript[TEAM_PLAYER_NUM];

	private bool CtrlKpTouchDisable;
	/// <summary>
	/// CtrlPlOffeNoChg suppresses offence switching while the ball is free. CtrlPlOffeBallNoChg
	/// stops control from following the ball holder. Both are cleared again by the offence and
	/// defence updates.
	/// </summary>
	private bool CtrlPlOffeNoChg;
	public bool CtrlPlOffeBallNoChg;

	private bool PlDogFightPhase;
	/// <summary>
	/// Buffered flick and tap input; each frame counter runs from 0 to 29 and then reverts to -1.
	/// </summary>
	private AheadInpInfoData AheadInpInfo;

	/// <summary>
	/// Cleared each frame just before the players move. SetShootFlagForTargetGk sets it while they
	/// move, and afterwards it is handed to the opposing keeper.
	/// </summary>
	private bool[] TeamShootOnFlag = new bool[TEAM_NUM];

	/// <summary>
	/// Pressure per team from PlayerPressureInit. Pressing counts are zeroed at the start of every
	/// active frame and raised by PressingCountUp.
	/// </summary>
	private float[] teamPressure = new float[TEAM_NUM];
	private int[] pressingCount = new int[TEAM_NUM];
	
	/// <summary>
	/// Feature switches. StartSub sets their defaults: active skills on, passive skills off, fouls,
	/// CPU supervision, parameters, body hits and cursor on.
	/// </summary>
	private bool ActSklEnable;	//!< 実効フラグ
	private bool PsvSklEnable;	//!< 実効フラグ
	private bool FoulEnable;	//!< 実効フラグ
	private bool CpuSpvEnable;	//!< 実効フラグ
	private bool ParamEnable;	//!< 実効フラグ
	private bool PlBodyHitEnable;	//!< プレイヤー体当たりフラグ
	private bool CtrlPlCursorDisp;	//!< プレイヤーカーソル表示フラグ
	private bool TapKickDisable;	//!< タップキック判定フラグ
	private bool FlkKickDisable;	//!< フリックキック判定フラグ

	/// <summary>
	/// Debug visuals for offside: a per-player area and one line per team. DebugOffsideLen is also
	/// the length passed to players whose offside state is started.
	/// </summary>
	[SerializeField] private GameObject DebugOffsideArea;
	[SerializeField] private GameObject DebugOffsideLine0;
	[SerializeField] private GameObject DebugOffsideLine1;
	[SerializeField] private bool DebugOffsideFlag;
	[SerializeField] private float DebugOffsideLen=1;
	/// <summary>
	/// OffsideEndPos[0] holds team 0's defensive line (used against team 1) and [1] holds team 1's.
	/// UpdateOffsideLine recomputes both each frame.
	/// </summary>
	private GameObject[,] OffsideArea = new GameObject[TEAM_NUM,TEAM_PLAYER_NUM];
	private GameObject[] OffsideLine = new GameObject[TEAM_NUM];
	private Vector3[] OffsideEndPos = new Vector3[TEAM_NUM];
	private bool OffsideEnable=true;
	private bool OffsideFreeBall;
	private int OffsideKeepTeam;
	private int OffsideKeepPlayerNo;
	private int OffsideLineState;
	/// <summary>
	/// Allows the offside lines to be shown at all; only a match in play can turn it on.
	/// </summary>
	private bool OffsideLineEnable;
	/// <summary>
	/// Four percentages read from the referee's OffsideRate, indexed by how far past the line a
	/// player stands.
	/// </summary>
	private int[] OffsideTable=new int[4];
	
	private Vector3 KickOffRecipPos;
	
	/// <summary>
	/// FieldDistribution component, added once by PlayerInitialize and updated each active frame.
	/// </summary>
	private FieldDistribution Distribution;
	
	/// <summary>
	/// Team multipliers, all reset to 1 by InitTeamRate except tension, which resets to 0.
	/// </summary>
	public float[] teamOfenseRate = new float[TEAM_NUM];	//!< 攻撃力
	public float[] teamDefenseRate = new float[TEAM_NUM];	//!< 防御
	public float[] teamTechRate = new float[TEAM_NUM];	//!< テクニック
	public float[] teamShootRate = new float[TEAM_NUM];	//!< シュート
	public float[] teamPassRate = new float[TEAM_NUM];	//!< ロングパス
	public float[] teamPassCutRate = new float[TEAM_NUM];	//!< パスカット
	public float[] teamKeepRate = new float[TEAM_NUM];	//!< ボールキープ
	public float[] teamChargeRate = new float[TEAM_NUM];	//!< チャージ
	public float[] teamSpeedRate = new float[TEAM_NUM];		//!< 移動速度
	public float[] teamStaminaLmtRate = new float[TEAM_NUM];	//!< スタミナ制限
	public float[] teamStaminaSubRate = new float[TEAM_NUM];	//!< スタミナ減少率
	public float[] teamTensionRate = new float[TEAM_NUM];	//!< テンション

	/// <summary>
	/// 5x5 head counts per team, rebuilt each frame only outside match games.
	/// </summary>
	public int[,] FormTrainingGridT0 = new int[5,5];
	public int[,] FormTrainingGridT1 = new int[5,5];

	public static readonly Vector3 CTRL_PLAYER_CR_OFS = new Vector3( 0.0f, 0.0f, 0.5f );

	/// <summary>
	/// Timings in seconds: offence switch hold, defence switch hold, touch-phase hold, and defence
	/// hold while the opposing keeper has the ball.
	/// </summary>
	private static readonly float CTRL_PL_CHG_OFF_TIME   = 0.9f;
	private static readonly float CTRL_PL_CHG_DEF_TIME   = 0.7f;
	private static readonly float CTRL_PL_CHG_DEF_TCH_TIME   = 0.9f;
	private static readonly float CTRL_PL_CHG_DEF_GK_TIME   = 1.7f;
	/// <summary>
	/// CTRL_PL_CK_DIST is the distance gain needed to switch while the screen is touched. The _PER
	/// values are distance ratios used in the defence switch and in the second-candidate checks.
	/// </summary>
	private static readonly float CTRL_PL_CK_DIST        = 6.0f;
	private static readonly float CTRL_PL_CK_DIST_DEF_PER = 0.52f;
	private static readonly float CTRL_PL_CK_DIST_OF_PER = 0.83f;
	private static readonly float CTRL_PL_CK_DIST_DF_PER = 0.72f;
	/// <summary>
	/// Angles in degrees between the ball's flat heading and +Z, the direction team 0 attacks. They
	/// choose which way CtrlPlFindCandidate looks.
	/// </summary>
	private static readonly float CTRL_PL_OFFE_FAR_FR_ANG= 53.0f;
	private static readonly float CTRL_PL_OFFE_FRONT_ANG	= 67.5f;
	private static readonly float CTRL_PL_OFFE_SIDE_ANG  = 112.5f;
	private enum CTRL_PL_FIND_DIR { ALL_DIR, FRONT_DIR, BACK_DIR };

	/// <summary>
	/// Two bodies closer than PL_HIT_DOUBLE_RANGE (1.2) are pushed apart, at most
	/// PL_HIT_DOUBLE_PUSH (0.4) of correction per pair per frame.
	/// </summary>
	static private readonly float PL_HIT_RANGE    = 0.6f;
	static private readonly float PL_HIT_DOUBLE_RANGE = PL_HIT_RANGE*2;
	static private readonly float PL_HIT_PUSH 	   = 0.2f;
	static private readonly float PL_HIT_DOUBLE_PUSH  = PL_HIT_PUSH*2;
	/// <summary>
	/// Ball distance under which SubBallHit0Check tests the box, and extra margin added to the
	/// holder's box in the ball-steal hit test.
	/// </summary>
	static private readonly float BALL_SUBHIT0_DIST = 5.0f;
	static private readonly float BGET_HIT_BY_RANGE = 0.3f;

	/// <summary>
	/// Linked-list scratch for UpdateToDistRank's insertion sorts. Each *TopIndex is the head, each
	/// Indices[p] holds the next player after p, and -1 ends the list.
	/// </summary>
	int tBlTmpTopIndex;
	int[] tBlTmpIndices = new int[TEAM_PLAYER_NUM];
	int cPlTmpTopIndex;
	int[] cPlTmpIndices = new int[TEAM_PLAYER_NUM];
	int FrTmpTopIndex;
	int[] FrTmpIndices = new int[TEAM_PLAYER_NUM];
	int DefTmpTopIndex;
	int[] DefTmpIndices = new int[TEAM_PLAYER_NUM];

	/// <summary>
	/// Per-frame view of which slots are empty. UpdateOtherPlayerInfo also marks inactive
	/// GameObjects here so that the pair loop skips them.
	/// </summary>
	private bool[,] playerScrNullFlags = new bool[TEAM_NUM,TEAM_PLAYER_NUM];

	//行動スキル テクニカルポイント
	private const int ACTSKLTP_SC_NUM = 8;
	/// <summary>
	/// Combo window: negative means closed. Each activation reopens it with the skill's combo time.
	/// </summary>
	private float ActSklTpCombTimer;
	private int ActSklTpCombCtr;
	/// <summary>
	/// Goal follow-up state: the activation stamp, the remaining seconds, and the skill and player
	/// whose success can turn into a goal point.
	/// </summary>
	private int ActSklTpToGoalCtr;
	private float ActSklTpToGoalTimer;
	private int ActSklTpToGoalSklNo;
	private int ActSklTpToGoalTmNo;
	private int ActSklTpToGoalPlIndex;
	/// <summary>
	/// Copy of the goal follow-up made by KeepActSklTechToGoal, so that it survives the reset that
	/// happens when a goal is scored.
	/// </summary>
	private float ActSklTpToGlKpTimer = -1f;
	private int ActSklTpToGlKpSklNo = -1;
	private int ActSklTpToGlKpPlIndex = -1;
	/// <summary>
	/// One-frame clear-ball report from SetActSklTpClrBall, cleared at the end of every
	/// UpdateActSklTpCheck.
	/// </summary>
	private bool ASTpIsClrBall;
	private int ASTpClrBallTmNo = -1;
	private int ASTpClrBallPlIndex = -1;
	/// <summary>
	/// Increments on every team 0 activation. Slots and successes are stamped with it so that newer
	/// activations win.
	/// </summary>
	private int ActSklTpOnCtr;
	public ActSklTpScCkClass[] ActSklTpScCks = new ActSklTpScCkClass[ACTSKLTP_SC_NUM];

	/// <summary>
	/// One pending success check: type picks the condition, timer is the seconds left before it
	/// lapses, and phase is the step reached in the multi-step kick checks.
	/// </summary>
	public class ActSklTpScCkClass {
		public bool isActive = false;
		public int onCtr;
		public int type;
		public int sklNo;
		public int tmNo;
		public int plNo;
		public int plIndexNo;
		public float timer;
		public int phase;
	}
	
	/// <summary>
	/// Resets the counters and allocates all eight slot objects. UpdateActSklTpCheck dereferences
	/// every slot, so this must run before it, which StartSub ensures.
	/// </summary>
	public void InitActSklTech()
	{
		ActSklTpCombTimer = -1f;
		ActSklTpCombCtr = 0;
		ActSklTpOnCtr = 0;
		ActSklTpToGoalCtr = 0;
		ActSklTpToGoalTimer = -1f;
		ActSklTpToGoalSklNo = -1;
		ActSklTpToGoalTmNo = 0;
		ActSklTpToGoalPlIndex = -1;
		ASTpIsClrBall = false;
		ASTpClrBallTmNo = TEAM_NONE;
		ASTpClrBallPlIndex = PL_NONE;
		
		for( int i=0; i<ACTSKLTP_SC_NUM; ++i ) {
			ActSklTpScCks[i] = new ActSklTpScCkClass();
		}
	}

	/// <summary>
	/// Stores the player as a technical-point index number, which is the form the clear checks
	/// compare against plIndexNo. It is seen by one check pass only.
	/// </summary>
	public void SetActSklTpClrBall( int tmNo, int plNo )
	{
		ASTpIsClrBall = true;
		ASTpClrBallTmNo = tmNo;
		ASTpClrBallPlIndex = GameMgrScr.GetTechPtsPlIndexNo( plNo );
	}

	/// <summary>
	/// Copies the goal-pending timer, skill and player before ActSklTpScCheckReset zeroes the live
	/// timer.
	/// </summary>
	public void KeepActSklTechToGoal()
	{
		ActSklTpToGlKpTimer = ActSklTpToGoalTimer;
		ActSklTpToGlKpSklNo = ActSklTpToGoalSklNo;
		ActSklTpToGlKpPlIndex = ActSklTpToGoalPlIndex;
	}

	/// <summary>
	/// Awards the goal-after-skill point to team 0 only when a copy was kept with a non-negative
	/// timer, then clears all pending checks.
	/// </summary>
	public void ActSklTpToGoalTechPts()
	{
		if( ActSklTpToGlKpTimer >= 0 ) {
			GameMgrScr.AddEventTechPts( 0, PLPTS.PTS_GOAL_TO_ACKSKL, ActSklTpToGlKpSklNo, ActSklTpToGlKpPlIndex );
			ActSklTpScCheckReset();
		}
	}
	
	/// <summary>
	/// Only team 0 activations are scored. The call always logs an activation point, then either
	/// succeeds at once, ignores the skill, or opens a timed slot, and finally updates the combo.
	/// It returns the slot index, or -1 if no slot was opened.
	/// </summary>
	public int SetupActSklScsTechCheck( int sklNo, int tmNo, int plNo )
	{
		int ret = -1;

		if( tmNo == TEAM0 ) {
			int plIndexNo = GameMgrScr.GetTechPtsPlIndexNo( plNo );
			
			ActSklTpOnCtr++;
			GameMgrScr.AddEventTechPts( tmNo, PLPTS.PTS_ACTSKL_ON, sklNo, plIndexNo );
			
			//チェックタイプ
			float sec = GameMgrScr.GetActSklSklScSecond( sklNo );
			// A skill with no check duration gets no success check, although it still counts
			// toward the combo.
			if( sec > 0 ) {
				int ckType = GameMgrScr.GetActSklSuccessCkType( sklNo );
				switch( ckType ) {
				case 0:	// 対象外
					break;
				case 1:	// 即成功
					ActSklTpScCkSuccess( sklNo, tmNo, plIndexNo, ActSklTpOnCtr );
					break;
				default:
					//未使用検索
					for( int i=0; i<ACTSKLTP_SC_NUM; ++i ) {
						bool checkOk = false;
						if( !ActSklTpScCks[i].isActive ) {
							checkOk = true;
						}
						else if( ActSklTpScCks[i].sklNo == sklNo &&
								 ActSklTpScCks[i].tmNo == tmNo &&
								 ActSklTpScCks[i].plNo == plNo ) {
							checkOk = true;
						}
						if( checkOk ) {
							ActSklTpScCks[i].isActive = true;
							ActSklTpScCks[i].onCtr = ActSklTpOnCtr;
							ActSklTpScCks[i].type = ckType;
							ActSklTpScCks[i].sklNo = sklNo;
							ActSklTpScCks[i].tmNo = tmNo;
							ActSklTpScCks[i].plNo = plNo;
							ActSklTpScCks[i].plIndexNo = plIndexNo;
							ActSklTpScCks[i].timer = sec;
							ActSklTpScCks[i].phase = 0;
							ret = i;
							break;
						}
					}
					break;
				}
			}
			
			//コンボ数
			if( ActSklTpCombTimer >= 0 ) {
				ActSklTpCombCtr++;
				GameMgrScr.AddEventTechPts( tmNo, PLPTS.PTS_ACTSKL_COMB, ActSklTpCombCtr, -1 );
			}
			else {
				ActSklTpCombCtr = 1;
			}
			ActSklTpCombTimer = GameMgrScr.GetActSklComboTime( sklNo );
		}
		
		return ret;
	}
	
	/// <summary>
	/// Called once per frame before the players move. It ages the combo and goal windows, runs
	/// every live slot's condition, and then clears the one-frame flags. As a result, a clear or
	/// point-shot flag set while players move in one frame is read by exactly one check pass in the
	/// next frame.
	/// </summary>
	public void UpdateActSklTpCheck()
	{
		//コンボ存続チェック
		if( ActSklTpCombTimer >= 0 ) {
			ActSklTpCombTimer -= Time.deltaTime;
			if( ActSklTpCombTimer < 0 ) {
				ActSklTpCombCtr = 0;
			}
		}
		
		//ゴールチェック存続
		if( ActSklTpToGoalTimer >= 0 ) {
			// When the opponent holds the ball, the goal window is forced to 0, so the decrement
			// below closes it in this same frame.
			if( BallKeepTeam == (1 - ActSklTpToGoalTmNo) ) {
				ActSklTpToGoalTimer = 0;
			}
			ActSklTpToGoalTimer -= Time.deltaTime;
			if( ActSklTpToGoalTimer < 0 ) {
				ActSklTpToGoalSklNo = -1;
			}
		}
		
		//チェック配列
		for( int i=0; i<ACTSKLTP_SC_NUM; ++i ) {
			if( ActSklTpScCks[i].isActive ) {
				ActSklTpScCkClass caScCk = ActSklTpScCks[i];
				// A slot whose time runs out is dropped without success; one still in time is
				// tested.
				if( caScCk.timer >= 0 ) {
					caScCk.timer -= Time.deltaTime;
					if( caScCk.timer < 0 ) {
						caScCk.isActive = false;
					}
					// チェック処理
					else {
						ActSklTpScCheck( caScCk );
					}
				}
			}
		}

		ASTpIsClrBall = false;
		ASTpClrBallTmNo = TEAM_NONE;
		ASTpClrBallPlIndex = PL_NONE;

		SetBallKickAsPtsShotFlag( false );
	}

	//テクニカルポイント条件成功
	private void ActSklTpScCkSuccess( int sklNo, int tmNo, int plIndexNo, int onCtr )
	{
		GameMgrScr.AddEventTechPts( tmNo, PLPTS.PTS_ACTSKL_SUCCESS, sklNo, plIndexNo );
		float sec = GameMgrScr.GetActSklToGoalSecond( sklNo );
		if( sec <= 0 ) {
			sec = -1;	//除外
		}
		//成功後ゴールテクニカルポイント
		if( ActSklTpToGoalCtr < onCtr ) {
			ActSklTpToGoalTimer = sec;
			ActSklTpToGoalCtr = onCtr;
			ActSklTpToGoalSklNo = sklNo;
			ActSklTpToGoalTmNo = tmNo;
			ActSklTpToGoalPlIndex = plIndexNo;
		}
	}
	
	//カウンタリセット(条件成否チェック)
	public void ActSklTpScCheckReset()
	{
		for( int i=0; i<ACTSKLTP_SC_NUM; ++i ) {
			ActSklTpScCks[i].isActive = false;
		}
		ActSklTpToGoalTimer = 0;
	}

	//条件成否チェック
	private void ActSklTpScCheck( ActSklTpScCkClass actSklTpScCk )
	{
		// チェック処理
		switch( actSklTpScCk.type ) {
		case 2:	// KICK1
			ActSklTpScCk_KICK1( actSklTpScCk );
			break;
		case 3:	// KICK2
			ActSklTpScCk_KICK2( actSklTpScCk );
			break;
		case 4:	// KICK3
			ActSklTpScCk_KICK3( actSklTpScCk );
			break;
		case  5:// KICK4
			ActSklTpScCk_KICK4( actSklTpScCk );
			break;
		case  6:// KICK5
			ActSklTpScCk_KICK5( actSklTpScCk );
			break;
		case  7:// KICK6
			ActSklTpScCk_KICK6( actSklTpScCk );
			break;
		case  8:// BGET1
			ActSklTpScCk_BGet1( actSklTpScCk );
			break;
		case  9:// BCRL1
			ActSklTpScCk_BCrl1( actSklTpScCk );
			break;
		case  10:// BCRL2
			ActSklTpScCk_BCrl2( actSklTpScCk );
			break;
		case  11:// BCATCH1
			ActSklTpScCk_BCatch1( actSklTpScCk );
			break;
		case  12:// BCATCH2
			ActSklTpScCk_BCatch2( actSklTpScCk );
			break;
		case 13:	// BALLFLK
			ActSklTpScCk_BallFlk( actSklTpScCk );
			break;
		case 14:	// BALLSAVE
			ActSklTpScCk_BallSave( actSklTpScCk );
			break;
		case  15:// BCRL3
			ActSklTpScCk_BCrl3( actSklTpScCk );
			break;
		default:
			actSklTpScCk.isActive = false;
			break;
		}
	}
	
	//キック(1:シュート or 2:自パス以外ロングパス)
	private void ActSklTpScCk_KICK1( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ シュートorロングパス先ノックオン
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == actSklTpScCk.tmNo &&
					 BallKickInfo.masterPlNo != actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ ロングパス先トラップ
			else if( BallKeepTeam == actSklTpScCk.tmNo &&
					 BallKeepPlayer != actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}
	
	//キック(2:相手キック(ノーガード))
	private void ActSklTpScCk_KICK2( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ シュートorロングパス先ノックオン
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == actSklTpScCk.tmNo &&
					 BallKickInfo.masterPlNo != actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ ロングパス先トラップ
			else if( BallKeepTeam == actSklTpScCk.tmNo &&
					 BallKeepPlayer != actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: ロングパスを止めた(ノーキープ)
			else if( BallKickInfo.isPlHitLg &&
					 BallKeepTeam == TEAM_NONE  ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}
	
	//キック(3:自キック(ノーガード))
	private void ActSklTpScCk_KICK3( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ シュートor自パス先ノックオン
			else if( BallKickInfo.asPtShotFlag && BallKickInfo.teamNo == actSklTpScCk.tmNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ 自パス先トラップ
			else if( BallKeepTeam == actSklTpScCk.tmNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}
	
	//キック(4:味方キック(ノーガード))
	private void ActSklTpScCk_KICK4( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ シュートor自パス先ノックオン
			else if( BallKickInfo.asPtShotFlag && BallKickInfo.teamNo == actSklTpScCk.tmNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ 自パス先トラップ
			else if( BallKeepTeam == actSklTpScCk.tmNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: パスを止めた(ノーキープ)
			else if( BallKickInfo.isPlHitLg &&
					 BallKeepTeam == TEAM_NONE  ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}

	//キック(5:自キック(パス1ターゲット指定))
	private void ActSklTpScCk_KICK5( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			// 成功: ターゲットキック ⇒ ターゲット選手シュートor自パス先ノックオン
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == actSklTpScCk.tmNo &&
					 BallKickInfo.masterPlNo == actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 成功: キック ⇒ 自パス先トラップ
			else if( BallKeepTeam == actSklTpScCk.tmNo &&
					 BallKeepPlayer == actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}

	//キック(6:ターゲットキック(パス1ターゲットのみ攻撃))
	private void ActSklTpScCk_KICK6( ActSklTpScCkClass actSklTpScCk )
	{
		switch( actSklTpScCk.phase ) {
		//ALLステートチェック
		case 0:
			if( BallKickInfo.asPtShotFlag ) {
				if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				else {
					actSklTpScCk.phase++;
				}
			}
			break;
		//成否チェック
		case 1:
			// ターゲットキック イベント成功判定追加
			if( BallKickInfo.isGoalIn ) {
				actSklTpScCk.isActive = false;	//
			}
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == actSklTpScCk.tmNo &&
					 BallKickInfo.masterPlNo != actSklTpScCk.plNo ) {
				if( BallKickInfo.atrbShoot ) {
					ActSklTpScCkSuccess( actSklTpScCk.sklNo,
										 actSklTpScCk.tmNo,
										 actSklTpScCk.plIndexNo,
										 actSklTpScCk.onCtr );
					actSklTpScCk.isActive = false;	//
				}
			}
			// 失敗: ロングパス・シュートを相手に横ぱ出し
			else if( BallKickInfo.asPtShotFlag &&
					 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			// 失敗: ロングパス・シュートを相手にキープされる
			else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
				actSklTpScCk.isActive = false;	//
			}
			break;
		}
	}

	//トラップ(1:ゴール前以外トラップ成功)
	private void ActSklTpScCk_BGet1( ActSklTpScCkClass actSklTpScCk )
	{
		// 成功: トラップ
		if( BallKeepTeam == actSklTpScCk.tmNo &&
			BallKeepPlayer == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 別の人がトラップ
		else if( BallKeepTeam == TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
	}

	//クリア(1:成功条件)
	private void ActSklTpScCk_BCrl1( ActSklTpScCkClass actSklTpScCk )
	{
		// 成功: クリア（自動ボタンの場合）
		if( ASTpIsClrBall &&
			ASTpClrBallTmNo == actSklTpScCk.tmNo &&
			ASTpClrBallPlIndex == actSklTpScCk.plIndexNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 別の人にキープされた
		else if( BallKeepTeam == TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
	}
	
	//クリア(2:成功条件)
	private void ActSklTpScCk_BCrl2( ActSklTpScCkClass actSklTpScCk )
	{
		// 成功: クリア（自動ボタンの場合）
		if( ASTpIsClrBall &&
			ASTpClrBallTmNo == actSklTpScCk.tmNo &&
			ASTpClrBallPlIndex == actSklTpScCk.plIndexNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 成功: クリア(タップの場合
		else if( BallKeepTeam == actSklTpScCk.tmNo &&
				 BallKeepPlayer == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 別の人にキープされた
		else if( BallKeepTeam == TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
	}

	//キャッチ(1:成功条件)
	private void ActSklTpScCk_BCatch1( ActSklTpScCkClass actSklTpScCk )
	{
		// 失敗: ゴールイン
		if( BallKickInfo.isGoalIn ) {
			actSklTpScCk.isActive = false;	//
		}
		// 成功: キャッチ
		else if( BallKeepTeam == actSklTpScCk.tmNo &&
			BallKeepPlayer == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 成功: キャッチ失敗直前シュート(即成功)
		else if( BallKickInfo.asPtShotFlag ) {
			if( BallKickInfo.teamNo == actSklTpScCk.tmNo &&
				BallKickInfo.masterPlNo == actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			else {
				actSklTpScCk.isActive = false;	//
			}
		}
		// 失敗: 別の人がトラップ・シュート(チーム別を含む)
		else if( BallKeepTeam != TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 弾かれる
		else if( BallKickInfo.isBound ) {
			actSklTpScCk.isActive = false;	//
		}
	}
	
	//キャッチ(2:成功条件)
	private void ActSklTpScCk_BCatch2( ActSklTpScCkClass actSklTpScCk )
	{
		// 失敗: ゴールイン
		if( BallKickInfo.isGoalIn ) {
			actSklTpScCk.isActive = false;	//
		}
		// 成功: キャッチ
		else if( BallKeepTeam == actSklTpScCk.tmNo &&
			BallKeepPlayer == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 成功: キャッチ失敗直前シュート(即成功)
		else if( BallKickInfo.asPtShotFlag ) {
			if( BallKickInfo.teamNo == actSklTpScCk.tmNo &&
				BallKickInfo.masterPlNo == actSklTpScCk.plNo ) {
				ActSklTpScCkSuccess( actSklTpScCk.sklNo,
									 actSklTpScCk.tmNo, 
									 actSklTpScCk.plIndexNo, 
									 actSklTpScCk.onCtr );
				actSklTpScCk.isActive = false;	//
			}
			else {
				actSklTpScCk.isActive = false;	//
			}
		}
		// 失敗: 別の人がトラップ・シュート(チーム別を含む)
		else if( BallKeepTeam != TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
	}

	//ボールフラッシュ
	private void ActSklTpScCk_BallFlk( ActSklTpScCkClass actSklTpScCk )
	{
		if( BallKickInfo.isGoalIn ) {
			actSklTpScCk.isActive = false;	//
		}
		// 成功: ボールフラッシュ成功
		else if( BallKickInfo.isBallFlk &&
				 BallKickInfo.BallFlkTm == actSklTpScCk.tmNo &&
				 BallKickInfo.BallFlkPl == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: ロングパス・シュートしたらダメ
		else if( BallKickInfo.asPtShotFlag ) {
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 別の人がトラップ
		else if( BallKeepTeam != TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: フラッシュ失敗直前シュート(即成功)
		else if( BallKickInfo.isBallFlk &&
				 BallKickInfo.BallFlkTm == actSklTpScCk.tmNo &&
				 BallKickInfo.BallFlkPl == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
	}
	
	//セーブ
	private void ActSklTpScCk_BallSave( ActSklTpScCkClass actSklTpScCk )
	{
		if( BallKickInfo.isGoalIn ) {
			actSklTpScCk.isActive = false;	//
		}
		// 失敗： シュートされたら
		else if( BallKickInfo.asPtShotFlag ) {
			actSklTpScCk.isActive = false;	//
		}
		// 失敗: 別の人がトラップ
		else if( BallKeepTeam != TEAM_NONE ) {
			actSklTpScCk.isActive = false;	//
		}
		// 成功: セーブ成功
		else if( BallKickInfo.isPlHit &&
				 BallKickInfo.isPlHitTmNo == actSklTpScCk.tmNo &&
				 BallKickInfo.isPlHitPlNo == actSklTpScCk.plNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
	}
	
	//クリア(3:成功条件：パス終了(相手に渡る)またはシュートしたら成功)
	private void ActSklTpScCk_BCrl3( ActSklTpScCkClass actSklTpScCk )
	{
		// 成功: クリア（自動ボタンの場合）
		if( ASTpIsClrBall &&
			ASTpClrBallTmNo == actSklTpScCk.tmNo &&
			ASTpClrBallPlIndex == actSklTpScCk.plIndexNo ) {
			ActSklTpScCkSuccess( actSklTpScCk.sklNo,
								 actSklTpScCk.tmNo, 
								 actSklTpScCk.plIndexNo, 
								 actSklTpScCk.onCtr );
			actSklTpScCk.isActive = false;	//
		}
		else {
			switch( actSklTpScCk.phase ) {
			//ALLステートチェック
			case 0:
				if( BallKickInfo.asPtShotFlag ) {
					if( BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
						actSklTpScCk.isActive = false;	//
					}
					else {
						actSklTpScCk.phase++;
					}
				}
				break;
			//成否チェック
			case 1:
				if( BallKickInfo.isGoalIn ) {
					actSklTpScCk.isActive = false;	//
				}
				// 成功: キック ⇒ シュートorロングパス先ノックオン
				else if( BallKickInfo.asPtShotFlag && BallKickInfo.teamNo == actSklTpScCk.tmNo) {
					ActSklTpScCkSuccess( actSklTpScCk.sklNo,
										 actSklTpScCk.tmNo, 
										 actSklTpScCk.plIndexNo, 
										 actSklTpScCk.onCtr );
					actSklTpScCk.isActive = false;	//
				}
				// 成功: キック ⇒ ロングパス先トラップ
				else if( BallKeepTeam == actSklTpScCk.tmNo ) {
					ActSklTpScCkSuccess( actSklTpScCk.sklNo,
										 actSklTpScCk.tmNo, 
										 actSklTpScCk.plIndexNo, 
										 actSklTpScCk.onCtr );
					actSklTpScCk.isActive = false;	//
				}
				// 失敗: ロングパス・シュートを相手に横ぱ出し
				else if( BallKickInfo.asPtShotFlag &&
						 BallKickInfo.teamNo == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				// 失敗: ロングパス・シュートを相手にキープされる
				else if( BallKeepTeam == ( 1 - actSklTpScCk.tmNo ) ) {
					actSklTpScCk.isActive = false;	//
				}
				break;
			}
		}
	}
	
	// ボールフラッシュ時ターゲットキック原点ボールは、原点の人が蹴れるようにするための指定プレーヤー設定
	public void SetControlPlayerInit( int plNo )
	{
		CtrlPlChgTimer = 0f;

		ControlPlayer = plNo;
		if( plNo == PL_NONE ) {
			ControlPlayerGo = null;
			ControlPlayerScr = null;
		}
		else {
			ControlPlayerGo = PlayerGos[TEAM0,plNo];
			ControlPlayerScr = PlayerScrs[TEAM0,plNo];
			if( ControlPlayerScr == null ) {
				plNo = PL_NONE;
			}
		}
	}
	
	/// <summary>
	/// Restores the automatic selection defaults before choosing a candidate behind the ball. If no
	/// candidate is found, the previous one is applied again.
	/// </summary>
	public void SetDefenseCtrlPl()
	{
		InitCtrlPlayer();
		CtrlPlFindCandidate( CTRL_PL_FIND_DIR.BACK_DIR, false );
		SetControlPlayer( CtrlPlCandidate );
	}

	/// <summary>
	/// Does nothing when plNo is already in control. Otherwise it restarts the hold timer and
	/// refreshes the cached GameObject and script.
	/// </summary>
	private bool SetControlPlayer( int plNo )
	{
		bool ret = false;
		
		if( plNo != ControlPlayer ) {
			CtrlPlChgTimer = 0f;
			if( plNo == PL_NONE ) {
				ControlPlayer = PL_NONE;
				ControlPlayerGo = null;
				ControlPlayerScr = null;
			}
			else {
				ControlPlayer = plNo;
				ControlPlayerGo = PlayerGos[TEAM0,plNo];
				ControlPlayerScr = PlayerScrs[TEAM0,plNo];
				if( ControlPlayerScr == null ) {
					plNo = PL_NONE;
				}
			}
		}

		return ret;
	}

	public void CtrlPlChg_SetAutoMode( bool flag )
	{
		CtrlPlIsAuto = flag;
	}

	public void CtrlPlChg_SetNoFrBk( bool flag )
	{
		CtrlPlNoFrBk = flag;
	}

	/// <summary>
	/// When set, CtrlPlMakeTmpBuff treats every player as keeper-class, so players are only
	/// admitted on its last pass. Touch picking also refuses the keeper.
	/// </summary>
	public void CtrlPlChg_SetNoKpSelect( bool flag )
	{
		CtrlPlNoKeeper = flag;
	}

	public void CtrlPlChg_OffeNoChg( bool flag )
	{
		CtrlPlOffeNoChg = flag;
	}

	public void CtrlPlChg_OffeBallNoChg( bool flag )
	{
		CtrlPlOffeBallNoChg = flag;
	}

	public void CtrlKpTouchSet( bool flag )
	{
		CtrlKpTouchDisable = flag;
	}

	public void SetPlCursorDisp( bool flag )
	{
		CtrlPlCursorDisp = flag;
	}

	public bool IsPlCursorDisp()
	{
		return CtrlPlCursorDisp;
	}

	public int GetControlPlayer()
	{
		return ControlPlayer;
	}

	public GameObject GetControlPlayerGo()
	{
		return ControlPlayerGo;
	}

	public PlayerScript GetControlPlayerScr()
	{
		return ControlPlayerScr;
	}

	/// <summary>
	/// Defaults for automatic selection. Offence then follows the ball holder, and any player can
	/// be chosen.
	/// </summary>
	private void InitCtrlPlayer()
	{
		CtrlPlChgTimer = 0f;

		CtrlPlTchPhase = false;
		CtrlPlTchTimer = 0f;

		CtrlPlIsAuto = true;
		CtrlPlNoFrBk = false;
		CtrlPlNoKeeper = false;
		CtrlKpTouchDisable = false;
		CtrlPlOffeNoChg = false;
		CtrlPlOffeBallNoChg = false;
	}

	/// <summary>
	/// Team 0 on offence gets the offence rules. Any other value, including TEAM_NONE before the
	/// first keep, gets the defence rules.
	/// </summary>
	private void UpdateCtlPlayer()
	{
		if( !CtrlPlIsAuto ) {
			return;
		}
		
		CtrlPlChgTimer += Time.deltaTime;
		
		if( OffenceTeam == TEAM0 ) {
			UpdateCtlPlayer_Offence();
		}
		else {
			UpdateCtlPlayer_Defense();
		}
	}
	
	/// <summary>
	/// While a team 0 player holds the ball, control follows that holder (the keeper only when
	/// allowed). While the ball is free, the search direction comes from the ball's heading, and
	/// switching is slowed by distance or time rules.
	/// </summary>
	private void UpdateCtlPlayer_Offence()
	{
		if( BallKeepPlayer != PL_NONE ) {
			CtrlPlOffeNoChg = false;
			if( !CtrlPlOffeBallNoChg ) {
				if( BallKeepPlayer == PL_KEEPER ) {
					if( !CtrlPlNoKeeper ) {
						SetControlPlayer( BallKeepPlayer );
					}
				}
				else {
					SetControlPlayer( BallKeepPlayer );
				}
			}
			return;
		}
		
		// The hold-on-holder option only lasts while a holder exists, so it is cleared as soon as
		// the ball is free.
		CtrlPlOffeBallNoChg = false;

		if( CtrlPlNoFrBk ) {
			CtrlPlFindCandidate( CTRL_PL_FIND_DIR.ALL_DIR, false );
		}
		else {
			BallScript ballScr = GameMgrScr.GetBallScr();
			if( ballScr.IsBallStop() ) {
				CtrlPlFindCandidate( CTRL_PL_FIND_DIR.ALL_DIR, false );
			}
			else {
				Vector3 ballVelo = ballScr.GetBallVelocity();
				// An active or barely moving ball gives no usable heading, so the search covers
				// all directions.
				if( ballScr.IsBallActive() || ( ballVelo.x < 0.01f && ballVelo.z <0.01f ) ) {
					CtrlPlFindCandidate( CTRL_PL_FIND_DIR.ALL_DIR, false );
				}
				else {
					ballVelo.y = 0.0f;
					ballVelo.Normalize();
					// The angle is measured from +Z. Straight ahead gives 0°, which searches in
					// front and, being under 53°, also allows the landing-point offset. A heading
					// of 60° searches in front without the offset, 90° searches everywhere, and
					// 180° searches behind.
					float dot = Vector3.Dot( VECTOR3_FORWARD, ballVelo );
					float acs = Mathf.Acos( dot ) * Mathf.Rad2Deg;
					bool grDstFlag = acs < CTRL_PL_OFFE_FAR_FR_ANG ? true : false;
					if( acs < CTRL_PL_OFFE_FRONT_ANG ) {
						CtrlPlFindCandidate( CTRL_PL_FIND_DIR.FRONT_DIR, grDstFlag );
					}
					else if( acs >= CTRL_PL_OFFE_FRONT_ANG && acs <= CTRL_PL_OFFE_SIDE_ANG ) {
						CtrlPlFindCandidate( CTRL_PL_FIND_DIR.ALL_DIR, grDstFlag  );
					}
					else {
						CtrlPlFindCandidate( CTRL_PL_FIND_DIR.BACK_DIR, grDstFlag  );
					}
				}
			}
		}

		if( CtrlPlCandidate == PL_NONE ) {
			SetControlPlayer( PL_NONE );
		}
		else {
			// While the user is touching the screen, the candidate must be at least 6 units closer
			// to the trace point than the current player. For example, 10 against 3.5 is a gain of
			// 6.5, which is enough. CtrlPlOffeNoChg blocks even that.
			bool camUpFlag = PuniState.TPIsNow;
			if( !TeamPlEnemyFlag[TEAM0] ) {
				camUpFlag = false;
			}
			if( camUpFlag || CtrlPlOffeNoChg ) {
				if( !CtrlPlOffeNoChg ) {
					if( ControlPlayerScr != null && CtrlPlCandidate != ControlPlayer ) {
					// Compares against the current control player, when one exists.
					float dist = ControlPlayerScr.toTBallDistXZ - PlayerScrs[TEAM0,CtrlPlCandidate].toTBallDistXZ;
						if( dist >= CTRL_PL_CK_DIST ) {
							SetControlPlayer( CtrlPlCandidate );
						}
					}
				}
			}
			else {
				// Without a touch, a different candidate takes over once 0.9 seconds have passed
				// since the last change.
				if( CtrlPlCandidate != ControlPlayer ) {
					if( CtrlPlChgTimer > CTRL_PL_CHG_OFF_TIME ) {
						SetControlPlayer( CtrlPlCandidate );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A screen touch on a defender takes priority and starts the touch phase. Otherwise the
	/// candidate is searched for behind the ball. While touching, a switch needs a distance gain or
	/// a ratio; without touch it needs the hold time and a distance difference of at least 1.
	/// </summary>
	private void UpdateCtlPlayer_Defense()
	{
		int plNo = CtrlPlGetTchPlno();
		bool chgFlag = ( plNo >= 0 && plNo!=ControlPlayer ) ? true : false;

		bool camUpFlag = PuniState.TPIsNow;
		
		CtrlPlOffeNoChg = false;
		CtrlPlOffeBallNoChg = false;

		if( !TeamPlEnemyFlag[TEAM0] ) {
			camUpFlag = false;
		}

		// Searches behind the ball every frame, even in the touch phase, so the fallback candidate
		// is always current.
		CtrlPlFindCandidate( CTRL_PL_FIND_DIR.BACK_DIR, false );

		//スライディング・ダイビングチェンジ時
		if( !CtrlPlTchPhase ) {
			if( chgFlag ) {
				CtrlPlTchPhase = true;
				SetControlPlayer( plNo );
				CtrlPlTchTimer = 0f;
			}
			else {
				if( CtrlPlCandidate == PL_NONE ) {
					SetControlPlayer( PL_NONE );
				}
				else {
					if( camUpFlag ) {
						if( ControlPlayerScr != null && CtrlPlCandidate != ControlPlayer ) {
							float targetDist = -1;
							if( PlayerScrs[TEAM0,CtrlPlCandidate] != null ) {
								targetDist = ControlPlayerScr.toTBallDistXZ - PlayerScrs[TEAM0,CtrlPlCandidate].toTBallDistXZ;
							}
							if( targetDist >= CTRL_PL_CK_DIST ) {
								SetControlPlayer( CtrlPlCandidate );
							}
							else {
								// When the gain is under 6 but the current player is at least 6
								// away, the ratio decides. For a current distance of 10, a
								// candidate at 4 gives 0.4, below 0.52, so it switches; a
								// candidate at 6 gives 0.6 and keeps the current player.
								float distKp = ControlPlayerScr.toTBallDistXZ;
								if( distKp >= CTRL_PL_CK_DIST ) {
									float distCan = distKp;
									if( PlayerScrs[TEAM0,CtrlPlCandidate] != null ) {
										distCan = PlayerScrs[TEAM0,CtrlPlCandidate].toTBallDistXZ;
									}
									float rate = distCan/distKp;
									if( rate < CTRL_PL_CK_DIST_DEF_PER ) {
										SetControlPlayer( CtrlPlCandidate );
									}
								}
							}
						}
					}
					else {
						if( CtrlPlCandidate != ControlPlayer ) {
							float maxCtrlTime = CTRL_PL_CHG_DEF_TIME;
							// Hold time is 0.7 s, or 1.7 s while the opposing keeper holds the
							// ball in a match. The switch then also needs the two distances to
							// differ by at least 1 when a control player exists.
							if( GameMgrScr.IsMatchGame() && IsKeeperKeepBall( TEAM1 ) ) {
								maxCtrlTime = CTRL_PL_CHG_DEF_GK_TIME;
							}
							if( CtrlPlChgTimer > maxCtrlTime ) {
								// Starting at 1 lets the first choice happen when nobody is in
								// control. Otherwise the two ball distances must differ by at
								// least 1 unit.
								float targetDist = ( ControlPlayer == PL_NONE ) ? 1 : -1;
								if( ControlPlayer != PL_NONE && PlayerScrs[TEAM0,ControlPlayer] != null ) {
									targetDist = Mathf.Abs(PlayerScrs[TEAM0,ControlPlayer].toTBallDistXZ - PlayerScrs[TEAM0,CtrlPlCandidate].toTBallDistXZ);
								}
								if( targetDist >= 1 ) {
									SetControlPlayer( CtrlPlCandidate );
								}
							}
						}
					}
				}
			}
		}
		else {
			// The touch-phase timer only runs while the finger is up. After 0.9 seconds, or as
			// soon as the touched player leaves the viewport's inner margins, control returns to
			// the automatic candidate.
			if( camUpFlag ) {
				CtrlPlTchTimer = 0f;
			}
			else {
				CtrlPlTchTimer += Time.deltaTime;
			}
			if( chgFlag ) {
				SetControlPlayer( plNo );
				CtrlPlTchTimer = 0f;
			}
			//スライディング・ダイビングチェンジ継続
			else if( CtrlPlTchTimer >= CTRL_PL_CHG_DEF_TCH_TIME ) {
				CtrlPlTchPhase = false;
				SetControlPlayer( CtrlPlCandidate );
			}
			else if( ControlPlayer != PL_NONE && CtrlPlCandidate != ControlPlayer ) {
				Vector3 scr = CameraScr.WorldToViewportPoint( ControlPlayerScr.PlXZPos );
				if( scr.z < 0 || scr.y < -0.05f || scr.y > 1.05f || scr.x < 0.05f || scr.x > 0.95f ) {
					CtrlPlTchPhase = false;
					SetControlPlayer( CtrlPlCandidate );
				}
			}
		}
	}

	/// <summary>
	/// Returns the first team 0 player, in index order, whose screen box around a point 0.9 above
	/// them contains the touch. The half-size is min(1, (150 - depth) / 150) times a tenth of the
	/// screen width; at depth 30 on a 1080-wide screen that is 0.8 x 108 = 86.4 pixels. Returns
	/// PL_NONE while paused, without input, or when the keeper is excluded.
	/// </summary>
	private int CtrlPlGetTchPlno()
	{
		int plno = PL_NONE;

		if( !GameMgrScr.IsGamePause() ) {
			if( PuniState == null ) {
				return plno;
			}
			bool puniOn = PuniState.TPIsOn;
			if( !TeamPlEnemyFlag[TEAM0] ) {
				puniOn = false;
			}
			if( puniOn ) {
				for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
					if( PlayerScrs[TEAM0,i] == null ) {
						continue;
					}
					Vector3 scrPos = PlayerScrs[TEAM0,i].PlXZPos;
					scrPos.y += 0.9f;
					scrPos = CameraScr.WorldToScreenPoint( scrPos );
					float rate = Mathf.Min( 1.0f, (150.0f-scrPos.z)/150.0f );
					float cursorRad = rate*(Screen.width/10.0f);
					float min = scrPos.x - cursorRad;
					float max = scrPos.x + cursorRad;
					if( PuniState.TPTchRawPos.x > min && PuniState.TPTchRawPos.x < max ) {
						min = scrPos.y - cursorRad;
						max = scrPos.y + cursorRad;
						if( PuniState.TPTchRawPos.y > min && PuniState.TPTchRawPos.y < max ) {
							plno = i;
							break;
						}
					}
				}
			}
			if( CtrlPlNoKeeper || CtrlKpTouchDisable ) {
				if( plno == PL_KEEPER ) {
					plno = PL_NONE;
				}
			}
		}
		return plno;
	}
	
	/// <summary>
	/// Builds the candidate list on up to three passes. The first excludes the keeper and any
	/// player who is damaged, offside or holds the set-play flag. The second readmits the three
	/// excluded groups, and the third also admits the keeper. If all three are empty, the method
	/// returns without touching CtrlPlCandidate. The chosen player comes from the list, in
	/// nearest-to-ball order, and depends on the direction.
	/// </summary>
	private void CtrlPlFindCandidate( CTRL_PL_FIND_DIR findDir, bool grDstFlag )
	{
		bool dmgOk = false;
		bool keprOk = false;
		bool keppHumOk = false;
		bool offsideOk = false;
		
		//探し方： 強制プレイヤー⇒キーパー⇒キーパー強制人間⇒オフサイド時人間⇒キーパー以外
		CtrlPlMakeTmpBuff( dmgOk, keprOk, keppHumOk, offsideOk );
		if( CtrlPlTmpBuffNum == 0 ) {
			dmgOk = true;
			keppHumOk = true;
			offsideOk = true;
			CtrlPlMakeTmpBuff( dmgOk, keprOk, keppHumOk, offsideOk );
			if( CtrlPlTmpBuffNum == 0 ) {
				keprOk = true;
				CtrlPlMakeTmpBuff( dmgOk, keprOk, keppHumOk, offsideOk );
				if( CtrlPlTmpBuffNum == 0 ) {
					return;
				}
			}
		}
		
		CtrlPlCandidate = PL_NONE;

		BallScript ballScr = GameMgrScr.GetBallScr();
		// The reference point is the ball's trace position; the front search can move it to the
		// landing offset.
		Vector3 basePos = ballScr.GetTracePos();
		bool isGrDst = false;
		switch( findDir ) {
		case CTRL_PL_FIND_DIR.ALL_DIR:
			CtrlPlCandidate = CtrlPlTmpBuff[0].GetPlayerNo();
			break;
		case CTRL_PL_FIND_DIR.FRONT_DIR:
			if( grDstFlag ) {
				basePos += ballScr.GetTraceGrAdd( out isGrDst );
			}
			basePos.y = 0f;
			
			//前ガチ時リバウンド
			if( isGrDst ) {
				//地点から選手がどれくらい近くにいるか
				Vector3 xzPos = CtrlPlTmpBuff[0].PlXZPos;
				xzPos.y = 0;
				float minMag = (basePos-xzPos).sqrMagnitude;
				for( int i=0; i<CtrlPlTmpBuffNum; ++i ) {
					PlayerScript pScr = CtrlPlTmpBuff[i];
					if( pScr.PlXZPos.z >= basePos.z ) {
						Vector3 xzPos2 = pScr.PlXZPos;
						xzPos2.y = 0;
						float nowMag = (basePos-xzPos2).sqrMagnitude;
						if( nowMag < minMag ) {
							CtrlPlCandidate = pScr.GetPlayerNo();
							break;
						}
					}
				}
			}
			//前ガチ時
			else {
				// Takes the first player at or ahead of the point. The second-nearest wins only
				// when the nearest player's distance divided by its own exceeds 0.83, so 4.0
				// against 4.5 gives 0.89 and it wins, and the two list entries are swapped. Any
				// later match falls back to the nearest.
				for( int i=0; i<CtrlPlTmpBuffNum; ++i ) {
					PlayerScript pScr = CtrlPlTmpBuff[i];
					if( pScr.PlXZPos.z >= basePos.z ) {
						if( i == 0 ) {
							CtrlPlCandidate = pScr.GetPlayerNo();
						}
						else if( i == 1 ) {
							float dstRate = CtrlPlTmpBuff[0].toTBallDistXZ/pScr.toTBallDistXZ;
							if( dstRate > CTRL_PL_CK_DIST_OF_PER ) {
								CtrlPlCandidate = pScr.GetPlayerNo();
								//シャッフル
								PlayerScript  tmpPlScr = CtrlPlTmpBuff[0];
								CtrlPlTmpBuff[0] = CtrlPlTmpBuff[1];
								CtrlPlTmpBuff[1] = tmpPlScr;
							}
						}
						else {
							CtrlPlCandidate = CtrlPlTmpBuff[0].GetPlayerNo();
						}
						break;
					}
				}		
			}

			//ここまで来ると地点のほうが奥ということ。カメラオーバーチェック。
			if( CtrlPlCandidate == PL_NONE ) {
				CtrlPlCandidate = CtrlPlTmpBuff[0].GetPlayerNo();
				if( CtrlPlTmpBuffNum > 1 ) {
					int plno2 = CtrlPlTmpBuff[1].GetPlayerNo();
					if( plno2 != PL_NONE ) {
						Vector3 scr = CameraScr.WorldToViewportPoint( CtrlPlTmpBuff[1].PlXZPos );
						if( scr.z > 0 && scr.y > -0.05f && scr.y < 1.05f && scr.x > 0.05f && scr.x < 0.95f ) {
							if( !BkInfo_IsCursorTrOK( TEAM0, CtrlPlCandidate ) ) {
								CtrlPlCandidate = plno2;
							}
						}
					}
				}
			}
			break;
		// Takes the first player at or behind the point. In a match, if that player is the keeper,
		// the choice is emptied and the fallback below decides.
		case CTRL_PL_FIND_DIR.BACK_DIR:
			for( int i=0; i<CtrlPlTmpBuffNum; ++i ) {
				PlayerScript pScr = CtrlPlTmpBuff[i];
				if( pScr.PlXZPos.z <= basePos.z ) {
					if( GameMgrScr.IsMatchGame() && pScr.GetPlayerNo() == PL_KEEPER ) {
						CtrlPlCandidate = PL_NONE;
						break;	//keeperIf
					}
					if( i == 0 ) {
						CtrlPlCandidate = pScr.GetPlayerNo();

						if( CtrlPlTmpBuffNum > 1 ) {
							PlayerScript  pScr2 = CtrlPlTmpBuff[1];
							// When the ball is wide (beyond a third of the half-width), the
							// nearest and second-nearest are compared. This happens only if both
							// are behind it, the second is not a match keeper, and nearest/second
							// is under 1.65.
							if( Mathf.Abs( basePos.x ) > FieldScr.ptcWIDTH_H/3.0f ) {
								bool edgeChgCheck = false;
								if( GameMgrScr.IsMatchGame() ) {
									if( pScr2.PlXZPos.z <= basePos.z && pScr2.GetPlayerNo() != PL_KEEPER ) {
										edgeChgCheck = true;
									}
								}
								else {
									if( pScr2.PlXZPos.z <= basePos.z ) {
										edgeChgCheck = true;
									}
								}
								
								if( edgeChgCheck ) {
									float dstRate = pScr.toTBallDistXZ/pScr2.toTBallDistXZ;
									if( dstRate < 1.65 ) {
										// Angles are unsigned, measured from +Z at the own goal
										// centre, for the ball and the two players. The second
										// player wins when the ball's angle lies between them with
										// the second on the smaller-angle side. It also wins when
										// both are on one side and the second is angularly nearer
										// the ball.
										Vector3 goPos = new Vector3( 0f, 0f, FieldScr.ptcHEIGHT_H*-1 );
										Vector3 nml0 = ( basePos - goPos ).normalized;
										Vector3 nml1 = ( pScr.gameObject.transform.position - goPos ).normalized;
										Vector3 nml2 = ( pScr2.gameObject.transform.position - goPos ).normalized;
										float dot0 = Vector3.Dot( VECTOR3_FORWARD, nml0 );
										float dot1 = Vector3.Dot( VECTOR3_FORWARD, nml1 );
										float dot2 = Vector3.Dot( VECTOR3_FORWARD, nml2 );
										float acs0 = Mathf.Acos( dot0 ) * Mathf.Rad2Deg;
										float acs1 = Mathf.Acos( dot1 ) * Mathf.Rad2Deg;
										float acs2 = Mathf.Acos( dot2 ) * Mathf.Rad2Deg;
										if( acs2 < acs0 && acs1 > acs0 ) {
											CtrlPlCandidate = pScr2.GetPlayerNo();
										}
										else if( acs2 > acs0 && acs1 > acs0 ) {
											if( acs2 < acs1 ) {
												CtrlPlCandidate = pScr2.GetPlayerNo();
											}
										}
										else if( acs2 < acs0 && acs1 < acs0 ) {
											if( acs2 > acs1 ) {
												CtrlPlCandidate = pScr2.GetPlayerNo();
											}
										}
									}
								}
							}
						}
					}
					else if( i == 1 ) {
						// The second-nearest wins behind the ball when the nearest player's
						// distance divided by its own exceeds 0.72; the list entries are then
						// swapped.
						float dstRate = CtrlPlTmpBuff[0].toTBallDistXZ/pScr.toTBallDistXZ;
						if( dstRate > CTRL_PL_CK_DIST_DF_PER ) {
							CtrlPlCandidate = pScr.GetPlayerNo();
							//シャッフル
							PlayerScript  tmpPlScr = CtrlPlTmpBuff[0];
							CtrlPlTmpBuff[0] = CtrlPlTmpBuff[1];
							CtrlPlTmpBuff[1] = tmpPlScr;
						}
					}
					else {
						CtrlPlCandidate = CtrlPlTmpBuff[0].GetPlayerNo();
					}
					break;
				}
			}

			//ボディ数分チェック
			if( CtrlPlCandidate == PL_NONE ) {
				int i = 1;
				// 1-2-3-4の形なら1
				CtrlPlCandidate = CtrlPlTmpBuff[0].GetPlayerNo();
				if( GameMgrScr.IsMatchGame() && CtrlPlCandidate == PL_KEEPER ) {
					// 1-3-4-9の形なら2
					i = 2;
					CtrlPlCandidate = CtrlPlTmpBuff[1].GetPlayerNo();
				}
				//3以降で見切れ判定
				if( CtrlPlTmpBuffNum > i ) {
					int plno2 = CtrlPlTmpBuff[i].GetPlayerNo();	//2
					if( plno2 != PL_NONE ) {
						Vector3 scr = CameraScr.WorldToViewportPoint( CtrlPlTmpBuff[i].PlXZPos );
						if( scr.z > 0 && scr.y > -0.05f && scr.y < 1.05f && scr.x > 0.05f && scr.x < 0.95f ) {
							if( !BkInfo_IsCursorTrOK( TEAM0, CtrlPlCandidate ) ) {
								CtrlPlCandidate = plno2;
							}
						}
					}
				}
			}
			
			break;
		}
	}

	/// <summary>
	/// Walks team 0's ball-distance ranking, so the list comes out nearest first. The flags readmit
	/// damaged, keeper, set-play and offside players.
	/// </summary>
	private void CtrlPlMakeTmpBuff( bool forceDmgOk, bool forceKprOk, bool forceSetPlayOwnOk, bool forceOffsideOK )
	{
		CtrlPlTmpBuffNum = 0;

		for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
			PlayerScript pScr = T0TBallDistXZSortPlScrs[i];
			if( pScr == null ) {
				continue;
			}
			// With CtrlPlNoKeeper set, this branch takes every player, so the non-keeper filters
			// below never run and nobody is admitted until forceKprOk.
			if( CtrlPlNoKeeper || pScr.GetPlayerNo() == PL_KEEPER ) {
				if( forceKprOk ) {
					CtrlPlTmpBuff[CtrlPlTmpBuffNum] = pScr;
					CtrlPlTmpBuffNum++;
				}
			}
			else {
				if( pScr.cursorNoCheckTime > 0f && !forceDmgOk ) {
					continue;
				}
				if( pScr.IsOffsideEnable() && !forceOffsideOK ) {
					continue;
				}
				if( pScr.isSetplayOwn && !forceSetPlayOwnOk ) {
					continue;
				}
				CtrlPlTmpBuff[CtrlPlTmpBuffNum] = pScr;
				CtrlPlTmpBuffNum++;
			}
		}
	}

	/// <summary>
	/// Called from StartSub. infoId 0 means no kick yet, and UpdateBallKickInfo and
	/// BkInfo_GetAISpType do nothing until the first kick.
	/// </summary>
	private void InitBallKickInfo()
	{
		BallKickInfoCallBack = null;

		BallKickInfo.infoId = 0;
		BallKickInfo.isTrPosActive = false;
		BallKickInfo.isShStsActive = false;
		BallKickInfo.isPlHit = false;
		BallKickInfo.isPlHitLg = false;
		BallKickInfo.isPlHitTmNo = -1;
		BallKickInfo.isPlHitPlNo = -1;
		BallKickInfo.isBound = false;
		BallKickInfo.isGoalPostHit = false;
		BallKickInfo.isBallFlk = false;
		BallKickInfo.BallFlkTm = -1;
		BallKickInfo.BallFlkPl = -1;
	}

	/// <summary>
	/// After the first kick, this ages the record and latches one-time events while the kick is
	/// active (between the kick and a goal or keep). It then fires the kick's real condition once,
	/// and clears the kicker's set-play flag when appropriate.
	/// </summary>
	private void UpdateBallKickInfo()
	{
		if( BallKickInfo.infoId != 0 ) {
			BallKickInfo.afterTime += Time.deltaTime;
			if( BallKickInfo.isActive ) {
				BallScript ballScr = GameMgrScr.GetBallScr();

				float ballPosZ = ballScr.transform.position.z;
				
				//Trace flagチェック
				if( !ballScr.IsTracePos() && BallKickInfo.isTrPosActive ) {
					BallKickInfo.isTrPosActive = false;
				}

				//ball止まったチェック
				if( ballScr.IsBallStop() && !BallKickInfo.isBallStop ) {
					BallKickInfo.isBallStop = true;
					BallKickInfo.isReplayOk = false;
				}

/////   ボールシュート状態チェック
				if( !ballScr.IsBallShot() && BallKickInfo.isShStsActive ) {
					BallKickInfo.isShStsActive = false;
					if( ballPosZ < FieldScr.ptcHEIGHT_H*0.995f && ballPosZ > -FieldScr.ptcHEIGHT_H*0.995f ) {
						BallKickInfo.isReplayOk = false;
					}
				}

				//bound
				if( ballScr.isBound && !BallKickInfo.isBound ) {
					BallKickInfo.isBound = true;
					PlSpPaneOff();
				}

				//ゴールポストヒット
				if( ballScr.isGoalPostHit && !BallKickInfo.isGoalPostHit ) {
					BallKickInfo.isGoalPostHit = true;
					PlSpPaneOff();
				}
				
				//軌道変更
				Vector3 ballVelo = ballScr.ballRigidbody.velocity;
				BallKickInfo.realBallVeleMag = ballVelo.magnitude;
				ballVelo.y = 0f;
				ballVelo.Normalize();
				// Compares the flat heading with the stored course direction. A dot product below
				// 0.8, about 37° apart, counts once as a course change. A stationary ball
				// normalises to zero and also counts.
				float dotRC = Vector3.Dot( ballVelo, BallKickInfo.crsChgNmlVec );
				if( dotRC < 0.8f && !BallKickInfo.isCourseChg ) {
					BallKickInfo.isCourseChg = true;
					if( ballPosZ < FieldScr.ptcHEIGHT_H*0.995f && ballPosZ > -FieldScr.ptcHEIGHT_H*0.995f ) {
						BallKickInfo.isReplayOk = false;
					}
				}

				//ロングパスヒット相手
				if( ballScr.IsBallPlHitLg() ) {
					BallKickInfo.noGoalFlag = false;
					BallKickInfo.isPlHitLg = true;
					BallKickInfo.isPlHitTmNo = ballScr.plHitTmNo;
					BallKickInfo.isPlHitPlNo = ballScr.plHitPlNo;
					
					if( ballPosZ < FieldScr.ptcHEIGHT_H*0.995f && ballPosZ > -FieldScr.ptcHEIGHT_H*0.995f ) {
						BallKickInfo.isReplayOk = false;
					}
				}
				
				//パスヒット
				if( ballScr.IsBallPlHit() ) {
					BallKickInfo.noGoalFlag = false;
					BallKickInfo.isPlHit = true;
					BallKickInfo.isPlHitTmNo = ballScr.plHitTmNo;
					BallKickInfo.isPlHitPlNo = ballScr.plHitPlNo;
				}
				
//----- リアルゴールコンディション
				if( BallKickInfo.afterTime >= 0.3f && BallKickInfo.isActive && !BallKickInfo.isRCAllReady ) {

					//target条件
					if( BallKickInfo.targetLineIn ) {
						BallKickInfo.isRCAllReady = true;

						//すべてのキックタイプ判定(Cond化)
						switch( BallKickInfo.passRcId ) {
						case PASS_RC_ID.RIGHT:	// 右
							GameMgrScr.SetRealCondition_PassRight();
							break;
						case PASS_RC_ID.LEFT:	// 左
							GameMgrScr.SetRealCondition_PassLeft();
							break;
						case PASS_RC_ID.FRONT:	// 前
							GameMgrScr.SetRealCondition_PassFront();
							break;
						case PASS_RC_ID.GRAND:	// 足下
							GameMgrScr.SetRealCondition_PassGrn();
							break;
						case PASS_RC_ID.BACK:	// 後ろ
							GameMgrScr.SetRealCondition_PassBack();
							break;
						case PASS_RC_ID.CENTER:	// 中央
							GameMgrScr.SetRealCondition_PassCenter();
							break;
						case PASS_RC_ID.LONG:	// ロングパス
							GameMgrScr.SetRealCondition_PassLong();
							break;
						case PASS_RC_ID.URA:		// 裏ロングパス
							// The through-pass condition is only granted when the target lies
							// short of 92% of the half-length.
							if( BallKickInfo.targetPos.z < FieldScr.ptcHEIGHT_H*0.92f ) {
								GameMgrScr.SetRealCondition_PassUra();
							}
							break;
						case PASS_RC_ID.ACTSKL:
							int tmNo0 = BallKickInfo.teamNo;
							int plNo0 = BallKickInfo.masterPlNo;
							PlayerScript pScr0 = PlayerScrs[tmNo0,plNo0];
							//ロングパス条件(行動スキル対応)
							GameMgrScr.SetRealCondition_SklPass( pScr0 );
							break;
						case PASS_RC_ID.ACTSKL_C:
							int tmNo1 = BallKickInfo.teamNo;
							int plNo1 = BallKickInfo.masterPlNo;
							PlayerScript pScr1 = PlayerScrs[tmNo1,plNo1];
							//センタリング条件(行動スキルセンタリング対応)
							GameMgrScr.SetRealCondition_SklCtPass( pScr1 );
							break;
						}
					}
				}
			}
			
			//セットプレイフラグOFF
			if( !BallKickInfo.isGoalIn ) {
				int tmNo = BallKickInfo.teamNo;
				int plNo = BallKickInfo.masterPlNo;
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr != null ) {
					if( pScr.isSetplayOwn ) {
						if( BallKickInfo.isPlHitLg || BallKickInfo.isPlKeep || BallKickInfo.afterTime >= 2f ) {
							pScr.isSetplayOwn = false;
						}
					}
				}
			}
		}
	}

	public void SetBallKickCallback( Action kickInfoCallback )
	{
		BallKickInfoCallBack = kickInfoCallback;
	}

	public void SetBallKickAsPtsShotFlag( bool flag )
	{
		BallKickInfo.asPtShotFlag = flag;
	}

	/// <summary>
	/// Strips the shot, centering and set-play attributes so that later queries treat the ball as
	/// loose. infoId is left unchanged.
	/// </summary>
	public void SetBallKickInfoLooseBall() 
	{
		BallKickInfo.atrbLooseBall = true;
		BallKickInfo.atrbShoot = false;
		BallKickInfo.atrbGrounder = false;
		BallKickInfo.atrbCentering = 0;
		BallKickInfo.atrbTechPtsCent = false;
		BallKickInfo.atrbNoTrapMiss = false;
		BallKickInfo.setplayFlag = false;
		BallKickInfo.atrbAISp = PlayerScript.KICK_AI_SP_TYPE.NONE;
		BallKickInfo.setplayType = PlayerScript.SET_KICK_TYPE.NONE;
		BallKickInfo.directFlag = false;
		BallKickInfo.ballKpFlag = false;
		BallKickInfo.actSklNo = -1;
		BallKickInfo.noGoalFlag = false;
		
		PlSpPaneOff();
	}
	
	/// <summary>
	/// First half of recording a kick. It clears the previous kicker's set-play flag, then advances
	/// the id, wrapping from 99999 to 1 so that 0 keeps meaning no kick.
	/// </summary>
	public void SetBallKickInfoBeforeSet() 
	{
		if( BallKickInfo.infoId != 0 ) {
			int tmNo = BallKickInfo.teamNo;
			int plNo = BallKickInfo.masterPlNo;
			PlayerScript pScr = PlayerScrs[tmNo,plNo];
			if( pScr != null ) {
				pScr.isSetplayOwn = false;
			}
		}

		BallKickInfo.infoId++;
		if( BallKickInfo.infoId > 99999 ) {
			BallKickInfo.infoId = 1;
		}
		BallKickInfo.isActive = true;
	}
	
	/// <summary>
	/// Second half of recording a kick. It resets every per-kick latch, logs a match shot event
	/// (with whether the kick position is in the defending team's penalty area), marks set-play
	/// ownership, and calls the callback. The team, kicker, position and attributes must already
	/// hold the new kick's values.
	/// </summary>
	public void SetBallKickInfoAfterSet() 
	{
		BallKickInfo.isTrPosActive = true;
		BallKickInfo.isShStsActive = true;
		BallKickInfo.isBound = false;
		BallKickInfo.isGoalPostHit = false;
		BallKickInfo.isPlHit = false;
		BallKickInfo.isPlHitLg = false;
		BallKickInfo.isPlHitTmNo = -1;
		BallKickInfo.isPlHitPlNo = -1;
		BallKickInfo.isCourseChg = false;
		BallKickInfo.isReplayOk = true;
		BallKickInfo.afterTime = 0;
		BallKickInfo.isGoalIn = false;
		BallKickInfo.isRCAllReady = false;
		BallKickInfo.isPlKeep = false;
		BallKickInfo.isPlKpTmNo = -1;
		BallKickInfo.isPlKpPlNo = -1;
		BallKickInfo.isBallStop = false;
		BallKickInfo.atrbLooseBall = false;
		BallKickInfo.isBallFlk = false;
		BallKickInfo.BallFlkTm = -1;
		BallKickInfo.BallFlkPl = -1;
		
		int tmNo = BallKickInfo.teamNo;
		int plNo = BallKickInfo.masterPlNo;

		//マッチ用
		if( GameMgrScr.IsMatchGame() ) {
			if( BallKickInfo.atrbShoot ) {
				bool paFlag = FieldScr.IsPenaltyArea( (1-tmNo), BallKickInfo.masterPos ) ? true : false;
				GameMgrScr.MtcAddEventShoot( BallKickInfo.infoId, tmNo, plNo, paFlag );
			}
		}

		PlayerScript pScr = PlayerScrs[tmNo,plNo];
		if( pScr != null ) {
			if( BallKickInfo.setplayFlag ) {
				pScr.isSetplayOwn = true;
			}
		}

		if( BallKickInfoCallBack != null ) {
			BallKickInfoCallBack();
		}
	}

	/// <summary>
	/// A goal ends the kick. The replay stays allowed only if the ball was still in its shot state.
	/// </summary>
	public void SetBallKickInfo_InGoal() 
	{
		BallKickInfo.isGoalIn = true;
		BallKickInfo.isActive = false;
		if( !BallKickInfo.isShStsActive ) {
			BallKickInfo.isReplayOk = false;
		}
	}

	/// <summary>
	/// A keep ends the kick and records who took the ball.
	/// </summary>
	public void SetBallKickInfo_PlKeep( int tmNo, int plNo ) 
	{
		BallKickInfo.isPlKeep = true;
		BallKickInfo.isActive = false;
		BallKickInfo.isPlKpTmNo = tmNo;
		BallKickInfo.isPlKpPlNo = plNo;
		BallKickInfo.noGoalFlag = false;

		PlSpPaneOff();
	}
	
	public void SetBallKickInfo_Team0()
	{
		BallKickInfo.teamNo = TEAM0;
	}
	
	public BallKickInfoData GetBallKickInfo()
	{
		return BallKickInfo;
	}

	/// <summary>
	/// False only for the kicker while the time since the kick is still under noCursorTime; a
	/// negative noCursorTime disables this. With 0.5, the kicker is passed over for the first 0.5
	/// seconds.
	/// </summary>
	private bool BkInfo_IsCursorTrOK( int tmNo, int plNo )
	{
		bool ret = true;

		if( BallKickInfo.noCursorTime >= 0 && BallKickInfo.afterTime < BallKickInfo.noCursorTime ) {
			if( BallKickInfo.teamNo == tmNo && BallKickInfo.masterPlNo == plNo ) {
				ret = false;
			}
		}
		
		return ret;
	}

	public int BkInfo_GetBKInfoId()
	{
		return BallKickInfo.infoId;
	}

	/// <summary>
	/// Before the first kick this returns NONE, whatever the record holds.
	/// </summary>
	public PlayerScript.KICK_AI_SP_TYPE BkInfo_GetAISpType()
	{
		PlayerScript.KICK_AI_SP_TYPE spType = PlayerScript.KICK_AI_SP_TYPE.NONE;

		if( BallKickInfo.infoId != 0 ) {
			spType = BallKickInfo.atrbAISp;
		}
		
		return spType;
	}

	public bool BkInfo_IsHiSpeedActSklShoot()
	{
		bool ret = false;
		
		if( BallKickInfo.atrbShoot && BallKickInfo.actSklNo >= 0 && BallKickInfo.isShStsActive ) {
			ret = true;
		}
		
		return ret;
	}

	public bool BkInfo_IsTeamNo( int teamNo )
	{
		return ( BallKickInfo.teamNo == teamNo );
	}

	/// <summary>
	/// True while the opponent's kick carries centering value 2 and has neither bounced nor hit a
	/// player on a long pass.
	/// </summary>
	public bool BkInfo_IsOppoCentering( int teamNo )
	{
		bool ret = false;
		
		int oppoNo = 1 - teamNo;
		
		if( BallKickInfo.teamNo == oppoNo ) {
			if( !BallKickInfo.isBound ) {
				if( !BallKickInfo.isPlHitLg ) {
					if( BallKickInfo.atrbCentering == 2 ) {
						ret = true;
					}
				}
			}
		}
		
		return ret;
	}

	public bool BkInfo_IsGrCentering()
	{
		bool ret = false;
		
		if( !BallKickInfo.isPlHitLg ) {
			if( BallKickInfo.atrbCentering == 1 ) {
				ret = true;
			}
		}

		return ret;
	}

	public void BkInfo_OffCentering()
	{
		BallKickInfo.atrbCentering = 0;
	}
	
	/// <summary>
	/// True only while the kick-off kick of this team is still active.
	/// </summary>
	public bool BkInfo_IsKickOff( int teamNo )
	{
		bool ret = false;
		
		if( BallKickInfo.teamNo == teamNo && BallKickInfo.isActive ) {
			if( BallKickInfo.setplayType == PlayerScript.SET_KICK_TYPE.KICKOFF ) {
				ret = true;
			}
		}

		return ret;
	}

	public bool BkInfo_IsVolleyShoot()
	{
		bool ret = false;
		
		if( !BallKickInfo.isPlHitLg ) {
			if( BallKickInfo.atrbShoot ) {
				if( BallKickInfo.atrbVolley ) {
					ret = true;
				}
			}
		}

		return ret;
	}

	public bool BkInfo_IsGkNoCatch()
	{
		bool ret = false;
		
		if( !BallKickInfo.isPlHitLg ) {
			if( !BallKickInfo.isBound ) {
				ret = BallKickInfo.gkNoCatchFlag;
			}
		}
		
		return ret;
	}

	public bool BkInfo_IsShoot()
	{
		bool ret = false;
		
		if( !BallKickInfo.isPlHitLg ) {
			if( BallKickInfo.atrbShoot ) {
				ret = true;
			}
		}
		
		return ret;
	}
	public void BkInfo_SetBallFlk( int tmNo, int plNo )
	{
		BallKickInfo.isBallFlk = true;
		BallKickInfo.BallFlkTm = tmNo;
		BallKickInfo.BallFlkPl = plNo;
	}

//------------------- オフサイド
	public void SetOffsetLineEnableMode( bool flag )
	{
		bool enable = false;
		if( GameMgrScr.IsMatchGame() && GameMgrScr.MtcIsInPlay() ) {
			enable = flag;
		}
		OffsideLineEnable = enable;
	}

	public void SetOffsideEnable( bool enable )
	{
		OffsideEnable = enable;
	}

	public bool GetOffsideEnable()
	{
		return OffsideEnable;
	}

	/// <summary>
	/// Reads OffsideRate as at least four comma-separated integers. Missing or non-numeric parts
	/// make the loop throw. With no referee or an empty string, the previous table values stay.
	/// </summary>
	public void InitOffside()
	{
		OffsideEnable = true;
		if( GameMgrScr.GameMatchModel.match.referee != null ) {
			string rateStr = GameMgrScr.GameMatchModel.match.referee.OffsideRate;
			if( !string.IsNullOrEmpty( rateStr ) ) {
				string[] rates = rateStr.Split( ',' );
				for( int i=0; i<OffsideTable.Length; ++i ) {
					OffsideTable[i] = int.Parse( rates[i] );
				}
			}
		}
		OffsideLineEnable = false;
	}

	/// <summary>
	/// Lines are allowed only while someone holds the ball. Every present player is then run
	/// through PlayerScript's own offside test against the ball position, and each hit is reported
	/// as a foul at the player's offside position.
	/// </summary>
	public void UpdateOffside()
	{
		if( BallKeepTeam != TEAM_NONE ) {
			SetOffsetLineEnableMode( true );
		}
		else {
			SetOffsetLineEnableMode( false );
		}

		if( !OffsideEnable ) {
			HideOffsideLine();
		}
		else {
			Vector3 ballPos = GameMgrScr.GetBallGo().transform.position;
			for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
				for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
					PlayerScript pScr = PlayerScrs[tmNo,plNo];
					if( pScr == null ) {
						continue;
					}
					if( pScr.CheckOffside( ref ballPos ) ) {
						GameMgrScr.MtcSetOutPlay_Foul( 1, 0, tmNo, plNo, pScr.GetOffsidePosition() );
					}
				}
			}
			UpdateOffsideLine();
		}
	}

	/// <summary>
	/// Clears each player's offside state and hides the debug areas. It is called whenever the ball
	/// is kept.
	/// </summary>
	public void ResetOffside()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				if( PlayerScrs[tmNo,plNo] == null ) {
					continue;
				}
				PlayerScrs[tmNo,plNo].ResetOffside();
				if( DebugOffsideFlag ) {
					OffsideArea[tmNo,plNo].SetActive( false );
				}
			}
		}
	}

	private void HideOffsideLine()
	{
		for( int i=0; i<OffsideLine.Length; ++i ) {
			if( OffsideLine[i] != null && OffsideLine[i].activeInHierarchy ) {
				OffsideLine[i].SetActive( false );
			}
		}
	}

	/// <summary>
	/// Moves both stored lines a full field length out, so GetOffsideLineZ gives far-off values
	/// until the next UpdateOffsideLine.
	/// </summary>
	public void SetOffsideLineAreaOut()
	{
		OffsideEndPos[0] = new Vector3( 0f, 0f, -FieldScr.ptcHEIGHT );
		OffsideEndPos[1] = new Vector3( 0f, 0f, FieldScr.ptcHEIGHT );
	}

	/// <summary>
	/// Rolls the referee check for every teammate of the given player, treating any team other than
	/// 0 as team 1. Those caught have offside started with the debug length.
	/// </summary>
	public void CheckOffside( int team, int no )
	{
		if( !OffsideEnable ) {
			return;
		}
		int tmNo = ( team == TEAM0 ) ? TEAM0 : TEAM1;
		for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
			if( plNo == no ) {
				continue;
			}
			PlayerScript pScr = PlayerScrs[tmNo,plNo];
			if( pScr == null ) {
				continue;
			}
			if( CheckOffsidePlayer( pScr, true ) ) {
				SetOffsidePlayer( pScr, DebugOffsideLen );
			}
		}
	}

	/// <summary>
	/// Team 0 attacks toward +Z, so its line is team 1's line. That line shows only while team 0
	/// holds the ball and at least one team 0 player stands beyond it. Team 1's line mirrors this
	/// toward -Z. A line is toggled only when its state changes.
	/// </summary>
	private void UpdateOffsideLine()
	{
		Vector3 linePos;

		//チーム0攻撃時のライン
		OffsideEndPos[1] = CalcOffsideLineTeam1();
		float lineZ = OffsideEndPos[1].z;
		bool dispFlag0 = false;
		if( OffsideLineEnable ) {
			if( IsKeepBall( TEAM0 ) ) {
				for( int i=0; i<PlayerScrs.GetLength(1); ++i ) {
					PlayerScript pScr = PlayerScrs[TEAM0,i];
					if( pScr == null ) {
						continue;
					}
					if( pScr.PlXZPos.z > lineZ ) {
						dispFlag0 = true;
						break;
					}
				}
			}
			if( dispFlag0 ) {
				linePos = OffsideLine[0].transform.position;
				linePos.z = lineZ;
				OffsideLine[0].transform.position = linePos;
			}
		}
		if( OffsideLine[0].activeInHierarchy != dispFlag0 ) {
			OffsideLine[0].SetActive( dispFlag0 );
		}

		//チーム1攻撃時のライン
		OffsideEndPos[0] = CalcOffsideLineTeam0();
		lineZ = OffsideEndPos[0].z;
		bool dispFlag1 = false;
		if( OffsideLineEnable ) {
			if( IsKeepBall( TEAM1 ) ) {
				for( int i=0; i<PlayerScrs.GetLength(1); ++i ) {
					PlayerScript pScr = PlayerScrs[TEAM1,i];
					if( pScr == null ) {
						continue;
					}
					if( pScr.PlXZPos.z < lineZ ) {
						dispFlag1 = true;
						break;
					}
				}
			}
			if( dispFlag1 ) {
				linePos = OffsideLine[1].transform.position;
				linePos.z = lineZ;
				OffsideLine[1].transform.position = linePos;
			}
		}
		if( OffsideLine[1].activeInHierarchy != dispFlag1 ) {
			OffsideLine[1].SetActive( dispFlag1 );
		}
	}

	/// <summary>
	/// Starts the player's offside state. In debug mode it also scales that player's area to a
	/// diameter of twice the length and shows it.
	/// </summary>
	private void SetOffsidePlayer( PlayerScript player, float len )
	{
		if( player != null ) {
			player.StartOffside( len );
			if( DebugOffsideFlag ) {
				int tmNo = player.GetPlayerTm();
				int plNo = player.GetPlayerNo();
				Vector3 scale = OffsideArea[tmNo,plNo].transform.localScale;
				scale.x = len * 2f;
				scale.z = len * 2f;
				OffsideArea[tmNo,plNo].transform.localScale = scale;
				OffsideArea[tmNo,plNo].SetActive( true );
			}
		}
	}

	/// <summary>
	/// Finds team 0's deepest and second-deepest players by z. For players at -20, -10 and -12 the
	/// second-deepest ends as -12. The line is held to no further forward than the halfway line (z
	/// 0) and no nearer halfway than the ball, then moved back by the referee margin: with referee
	/// 1, -12 becomes -12.75. A lone player leaves the line at 0 before those clamps, and a
	/// tutorial returns zero.
	/// </summary>
	public Vector3 CalcOffsideLineTeam0()
	{
		var matchModel = GameMgrScr.GameMatchModel;
		if( matchModel.isTutorial ) {
			return VECTOR3_ZERO;
		}

		int lastNo = -1;	//最後尾
		int secondNo = -1;	//後ろから2番目
		BallScript ballScr = GameMgrScr.GetBallScr();
		for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
			if( PlayerGos[TEAM0,i] == null ) {
				continue;
			}
			Vector3 pos = PlayerGos[TEAM0,i].transform.position;
			if( lastNo == -1 ) {
				lastNo = i;
			}
			else if( pos.z < PlayerScrs[TEAM0,lastNo].PlXZPos.z ) {
				secondNo = lastNo;
				lastNo = i;
			}
			else if( secondNo == -1 || pos.z < PlayerScrs[TEAM0,secondNo].PlXZPos.z ) {
				secondNo = i;
			}
		}

		Vector3 linePos = VECTOR3_ZERO;
		if( secondNo != -1 ) {
			linePos = PlayerScrs[TEAM0,secondNo].PlXZPos;
		}
		if( linePos.z >= 0f ) {
			linePos.z = 0f;
		}
		float ballZ = ballScr.transform.position.z;
		if( linePos.z > ballZ ) {
			linePos.z = ballZ;
		}

		//審判による余裕
		float margin = 0f;
		if( matchModel.match.referee != null ) {
			// Referee ids 0 to 4 give margins of 1, 0.75, 0.5, 0.25 and 0; any other id gives
			// none.
			switch( matchModel.match.referee.Id ) {
			case 0:	margin = 1f;	break;
			case 1:	margin = 0.75f;	break;
			case 2:	margin = 0.5f;	break;
			case 3:	margin = 0.25f;	break;
			case 4:	margin = 0f;	break;
			}
		}
		linePos.z -= margin;
		return linePos;
	}

	/// <summary>
	/// Mirror image for team 1: the two highest z values, held to at least the halfway line and at
	/// least the ball's z, then moved forward by the referee margin.
	/// </summary>
	public Vector3 CalcOffsideLineTeam1()
	{
		var matchModel = GameMgrScr.GameMatchModel;
		if( matchModel.isTutorial ) {
			return VECTOR3_ZERO;
		}

		int lastNo = -1;	//最後尾
		int secondNo = -1;	//後ろから2番目
		BallScript ballScr = GameMgrScr.GetBallScr();
		for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
			if( PlayerGos[TEAM1,i] == null ) {
				continue;
			}
			Vector3 pos = PlayerScrs[TEAM1,i].PlXZPos;
			if( lastNo == -1 ) {
				lastNo = i;
			}
			else if( pos.z > PlayerScrs[TEAM1,lastNo].PlXZPos.z ) {
				secondNo = lastNo;
				lastNo = i;
			}
			else if( secondNo == -1 || pos.z > PlayerScrs[TEAM1,secondNo].PlXZPos.z ) {
				secondNo = i;
			}
		}

		Vector3 linePos = VECTOR3_ZERO;
		if( secondNo != -1 ) {
			linePos = PlayerScrs[TEAM1,secondNo].PlXZPos;
		}
		if( linePos.z <= 0f ) {
			linePos.z = 0f;
		}
		float ballZ = ballScr.transform.position.z;
		if( linePos.z < ballZ ) {
			linePos.z = ballZ;
		}

		//審判による余裕
		float margin = 0f;
		if( matchModel.match.referee != null ) {
			switch( matchModel.match.referee.Id ) {
			case 0:	margin = 1f;	break;
			case 1:	margin = 0.75f;	break;
			case 2:	margin = 0.5f;	break;
			case 3:	margin = 0.25f;	break;
			case 4:	margin = 0f;	break;
			}
		}
		linePos.z += margin;
		return linePos;
	}

	public Vector3 GetOffsideLineTeam0()
	{
		return OffsideEndPos[0];
	}

	public Vector3 GetOffsideLineTeam1()
	{
		return OffsideEndPos[1];
	}

	public float GetOffsideLineZ( int teamNo )
	{
		return ( teamNo == 0 ) ? OffsideEndPos[0].z : OffsideEndPos[1].z;
	}

	/// <summary>
	/// Not offside when in the own half, behind the ball, or not past the defending line. Otherwise
	/// the distance past the line picks the table entry: under 0.1 gives entry 0, under 0.5 entry
	/// 1, under 1 entry 2, and anything further entry 3. A roll of 0 to 99 flags offside when it is
	/// at or below the entry, so a value of 30 flags 31 rolls in 100.
	/// </summary>
	public bool CheckOffsidePlayer( PlayerScript player, bool isRefereeCheck=true )
	{
		BallScript ballScr = GameMgrScr.GetBallScr();
		Vector3 plPos = player.PlXZPos;
		float overDist = 0f;

		if( player.GetPlayerTm() == TEAM0 ) {
			Vector3 linePos = GetOffsideLineTeam1();
			if( plPos.z < 0f ) {
				return false;
			}
			if( plPos.z < ballScr.transform.position.z ) {
				return false;
			}
			if( plPos.z <= linePos.z ) {
				return false;
			}
			overDist = Mathf.Abs( plPos.z - linePos.z );
		}
		else {
			Vector3 linePos = GetOffsideLineTeam0();
			if( plPos.z > 0f ) {
				return false;
			}
			if( plPos.z > ballScr.transform.position.z ) {
				return false;
			}
			if( plPos.z >= linePos.z ) {
				return false;
			}
			overDist = Mathf.Abs( plPos.z - linePos.z );
		}

		//審判の判定
		if( isRefereeCheck ) {
			int tableIndex = 3;
			if( overDist < 0.1f ) {
				tableIndex = 0;
			}
			else if( overDist < 0.5f ) {
				tableIndex = 1;
			}
			else if( overDist < 1f ) {
				tableIndex = 2;
			}
			int rnd = UnityEngine.Random.Range( 0, 100 );
			if( OffsideTable[tableIndex] < rnd ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Creates the two line objects once, under this object's parent, on first initialization.
	/// Per-player areas are only created in debug mode, and start hidden.
	/// </summary>
	private void CreateDebugOffsideArea()
	{
		if( !GetOffsideEnable() ) {
			return;
		}
		if( ReinitFlag ) {
			return;
		}
		OffsideLine[0] = this.InstantiateChild( DebugOffsideLine0, transform.parent.gameObject );
		OffsideLine[1] = this.InstantiateChild( DebugOffsideLine1, transform.parent.gameObject );

		if( !DebugOffsideFlag ) {
			return;
		}
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				if( PlayerGos[tmNo,plNo] == null ) {
					continue;
				}
				OffsideArea[tmNo,plNo] = this.InstantiateChild( DebugOffsideArea, PlayerGos[tmNo,plNo] );
				OffsideArea[tmNo,plNo].SetActive( false );
			}
		}
	}

//------------------- 基本処理
	public FieldDistribution distribution {
		get {
			return Distribution;
		}
	}

	public bool IsPlayerMgrReady()
	{
		return IsReady;
	}

	protected override void Awake()
	{
		base.Awake();
		IsReady = false;
		RestartMode = RESTART_MODE.NONE;
	}

	/// <summary>
	/// Clears the effects dictionary passed to SetActionSkillOmenEffects, which is the caller's own
	/// instance, before the singleton teardown.
	/// </summary>
	protected override void OnDestroy()
	{
		actionSkillOmenEffects.Clear();
		actionSkillOmenEffects = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Must be called before the first Update. It binds the singletons and camera, and finds the
	/// icon canvas under the scene object named PlIcon_prefab.
	/// </summary>
	public void InitPrefab( GameObject cameraPrefab )
	{
		GameMgrScr = Singleton<GameManagerScript>.I;
		FieldScr = Singleton<FieldScript>.I;
		PuniconScr = Singleton<PuniconScript>.I;
		CameraScr = cameraPrefab.GetComponent<Camera>();
		GameObject iconPrefabGo = GameObject.Find( "PlIcon_prefab" );
		IconRootGo = iconPrefabGo.transform.FindChild( "ImgCanvas" ).gameObject;
	}

	private void Start()
	{
		ReinitFlag = false;
		StartSub();
	}

	/// <summary>
	/// Shared by Start and PlayerManagerReatart. It resets the switches and every subsystem, and
	/// sets the phase back to 0 so that Update runs player initialization again.
	/// </summary>
	private void StartSub()
	{
		StmAllTimeMax = false;
		PlMgrPhase0 = 0;
		ActSklEnable = true;
		PsvSklEnable = false;
		FoulEnable = true;
		CpuSpvEnable = true;
		ParamEnable = true;
		PlBodyHitEnable = true;
		CtrlPlCursorDisp = true;

		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			TeamShootOnFlag[tmNo] = false;
			teamAutoActionSKillDisable[tmNo] = -1;
			teamAutoActionSKillDisableReserve[tmNo] = false;
			teamAutoActionSkillDisableBallKeep[tmNo] = false;
		}
		allAutoActionSKillDisable = false;

		InitAheadInpInfo();
		InitTeamRate();
		InitOffside();
		InitBallKickInfo();
		InitCtrlPlayer();
		InitPassComb();

		TapKickDisable = false;
		FlkKickDisable = false;

		InitNoBallCahseTimer();
		InitRefereeOfGod();
		InitActSklTech();

		if( RestartMode == RESTART_MODE.RESTART ) {
			RestartMode = RESTART_MODE.NONE;
		}
	}

	/// <summary>
	/// Phase 0 waits for the game manager, then copies the players in, makes team 0 the user team,
	/// and creates the offside objects. Phase 1 runs the subsystems in a fixed order. Distances and
	/// positions must be fresh before ranking, and ranking before control selection and the
	/// auto-skill priority. The checks read last frame's kick flags before the players move.
	/// </summary>
	private void Update()
	{
		PuniState = PuniconScr.GetPuniStatus();

		if( RestartMode == RESTART_MODE.NONE ) {
			switch( PlMgrPhase0 ) {
			case 0:
				if( GameMgrScr.IsGameMgrReady() ) {
					PlMgrPhase0++;
					PlayerInitialize();
					SetPlEnemy( true, false );
					CreateDebugOffsideArea();
					IsReady = true;
					ReinitFlag = true;
				}
				break;
			case 1:
				pressingCount[TEAM0] = 0;
				pressingCount[TEAM1] = 0;

				UpdateOtherPlayerInfo();
				UpdateToDistRank();
				UpdateCtlPlayer();
				UpdateBallKickInfo();
				UpdateActSklTpCheck();
				UpdatePassComb();
				UpdateAheadInpInfo();
				UpdateOffside();
				UpdateNoBallCahseTimer();
				UpdateRefereeOfGod();
				UpdateAutoSkillInfo();

				TeamShootOnFlag[TEAM0] = false;
				TeamShootOnFlag[TEAM1] = false;

				if( Distribution != null ) {
					Distribution.UpdateDistribution();
				}

				//プレイヤー移動
				for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
					for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
						GameObject pObj = PlayerGos[tmNo,plNo];
						if( pObj != null && pObj.activeSelf ) {
							PlayerScript pScr = PlayerScrs[tmNo,plNo];
							if( pScr != null ) {
								pScr.Update_Move();
							}
						}
					}
				}

				// Each keeper is told whether the other team shot during this frame's movement.
				if( GameMgrScr.IsMatchGame() ) {
					if( PlayerScrs[TEAM0,PL_KEEPER] != null ) {
						PlayerScrs[TEAM0,PL_KEEPER].gkIsTargetShootFlag = TeamShootOnFlag[TEAM1];
					}
					if( PlayerScrs[TEAM1,PL_KEEPER] != null ) {
						PlayerScrs[TEAM1,PL_KEEPER].gkIsTargetShootFlag = TeamShootOnFlag[TEAM0];
					}
				}
				break;
			}
		}
	}

	public void PlayerManagerStop()
	{
		RestartMode = RESTART_MODE.STOP;
	}

	/// <summary>
	/// StartSub puts the phase back to 0, so the next Update reinitializes the players; ReinitFlag
	/// prevents duplicate icons and lines. Active skills stay off after the restart.
	/// </summary>
	public void PlayerManagerReatart()
	{
		RestartMode = RESTART_MODE.RESTART;
		IsReady = false;
		StartSub();
		ActSklEnable = false;
		PsvSklEnable = false;
	}

	private void InitNoBallCahseTimer()
	{
		NoBallChaseTimer = -1f;
	}

	private void UpdateNoBallCahseTimer()
	{
		if( NoBallChaseTimer >= 0f ) {
			NoBallChaseTimer -= Time.deltaTime;
		}
	}

	public void SetNoBallCahseTimer( float tim )
	{
		NoBallChaseTimer = tim;
	}

	public bool IsNoBallCahse()
	{
		bool ret = false;
		if( NoBallChaseTimer >= 0f ) {
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Sets every player's collOffSpPnTmFlag to -1. Bounces, post hits, keeps and loose balls call
	/// this.
	/// </summary>
	public void PlSpPaneOff()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr != null ) {
					pScr.collOffSpPnTmFlag = -1f;
				}
			}
		}
	}

	public void InitRefereeOfGod()
	{
		RefereeOfGodCount = 1;
		RefereeOfGodTimer = -1f;
	}

	/// <summary>
	/// Counts down only while positive, so after a set it stops at or just below zero.
	/// </summary>
	private void UpdateRefereeOfGod()
	{
		if( RefereeOfGodTimer > 0f ) {
			RefereeOfGodTimer -= Time.deltaTime;
		}
	}

	public void SetRefereeOfGodTimer()
	{
		RefereeOfGodTimer = 1f;
	}

	public int GetRefereeOfGodCount()
	{
		return RefereeOfGodCount;
	}

	public float GetRefereeOfGodTime()
	{
		return RefereeOfGodTimer;
	}

	public void SetRefereeOfGodCountDown()
	{
		RefereeOfGodCount--;
		if( RefereeOfGodCount < 0 ) {
			RefereeOfGodCount = 0;
		}
	}

	private void InitTeamRate()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			teamOfenseRate[tmNo] = 1f;
			teamDefenseRate[tmNo] = 1f;
			teamTechRate[tmNo] = 1f;
			teamShootRate[tmNo] = 1f;
			teamPassRate[tmNo] = 1f;
			teamPassCutRate[tmNo] = 1f;
			teamKeepRate[tmNo] = 1f;
			teamChargeRate[tmNo] = 1f;
			teamSpeedRate[tmNo] = 1f;
			teamStaminaLmtRate[tmNo] = 1f;
			teamStaminaSubRate[tmNo] = 1f;
			teamTensionRate[tmNo] = 0f;
		}
	}

	//プレイヤー間の距離・体当たり・グリッド情報更新
	private void UpdateOtherPlayerInfo()
	{
		BallScript ballScr = GameMgrScr.GetBallScr();
		Vector3 ballPos = ballScr._transform.position;
		GridPoint t0BallGrid = FieldScr.GetGridPoint( TEAM0, ballPos );
		GridPoint t1BallGrid = FieldScr.GetGridPoint( TEAM1, ref ballPos );

		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				playerScrNullFlags[tmNo,plNo] = ( PlayerScrs[tmNo,plNo] == null );
			}
		}

		Vector3 plPos = VECTOR3_ONE;
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr != null ) {
					pScr.isHitPlPl = false;
					pScr.mostNearDist = -1f;
					pScr.mostNearTmNo = -1;
					pScr.mostNearPlNo = -1;
					pScr.isMarked0 = false;
					pScr.isNearEmBlurCk = false;
					pScr.isBGetHitDmg = false;
				}
			}
		}

		AllTheirOwnFlag[TEAM0] = true;
		AllTheirOwnFlag[TEAM1] = true;
		TheirOwnCtr[TEAM0] = 0;
		TheirOwnCtr[TEAM1] = 0;

		bool bGetHitFound = false;
		bool isMatch = GameMgrScr.IsMatchGame();
		if( !isMatch ) {
			for( int z=0; z<5; ++z ) {
				for( int x=0; x<5; ++x ) {
					FormTrainingGridT0[x,z] = 0;
					FormTrainingGridT1[x,z] = 0;
				}
			}
		}

		Vector3 difVec = VECTOR3_ZERO;
		for( int index0=0; index0<ALL_PLAYER_NUM; ++index0 ) {
			int tm0 = index0 / TEAM_PLAYER_NUM;
			int pl0 = index0 % TEAM_PLAYER_NUM;
			PlayerScript pScr0 = PlayerScrs[tm0,pl0];
			bool isNull0 = playerScrNullFlags[tm0,pl0];
			if( !isNull0 ) {
				plPos = pScr0._transform.position;
				// A player whose GameObject is inactive is treated as absent for the whole frame,
				// so no pair reaches them.
				if( !PlayerGos[tm0,pl0].activeSelf ) {
					pScr0 = null;
					playerScrNullFlags[tm0,pl0] = true;
					isNull0 = true;
				}
			}

			float[,] distAry = null;
			Vector3[,] dirAry = null;
			Vector3 pos0 = VECTOR3_ZERO;
			bool noBodyHit0 = true;
			if( !isNull0 ) {
				distAry = pScr0.toOPlDistXZ;
				dirAry = pScr0.toOPlDirXZNml;
				pos0 = pScr0._transform.position;
				noBodyHit0 = pScr0.bodyHitDisable;
			}

			//相手との距離・方向
			for( int index1=index0; index1<ALL_PLAYER_NUM; ++index1 ) {
				int tm1 = index1 / TEAM_PLAYER_NUM;
				int pl1 = index1 % TEAM_PLAYER_NUM;
				PlayerScript pScr1 = PlayerScrs[tm1,pl1];
				bool isNull1 = playerScrNullFlags[tm1,pl1];
				if( !isNull1 && !PlayerGos[tm1,pl1].activeSelf ) {
					pScr1 = null;
					playerScrNullFlags[tm1,pl1] = true;
					isNull1 = true;
				}

				// Self pairs and pairs with a missing player get distance -1 and a zero direction.
				if( index0 == index1 || isNull0 || isNull1 ) {
					if( !isNull0 ) {
						distAry[tm1,pl1] = -1f;
						dirAry[tm1,pl1] = VECTOR3_ZERO;
						pScr0.SetPlXZPos( pScr0._transform.position );
					}
					if( !isNull1 ) {
						pScr1.toOPlDistXZ[tm0,pl0] = -1f;
						pScr1.toOPlDirXZNml[tm0,pl0] = VECTOR3_ZERO;
						pScr1.SetPlXZPos( pScr1._transform.position );
					}
				}
				else {
					Vector3 pos1 = pScr1._transform.position;
					difVec.x = pos1.x - pos0.x;
					difVec.z = pos1.z - pos0.z;
					float dist = difVec.magnitude;

					//体当たり押し出し
					if( PlBodyHitEnable && !noBodyHit0 && !pScr1.bodyHitDisable && dist < PL_HIT_DOUBLE_RANGE ) {
						float push = PL_HIT_DOUBLE_RANGE - dist;
						if( push > PL_HIT_DOUBLE_PUSH ) {
							push = PL_HIT_DOUBLE_PUSH;
						}
						push *= 0.5f;
						difVec.x *= push;
						difVec.z *= push;
						pos0.x -= difVec.x;
						pos0.z -= difVec.z;
						pScr0._transform.position = pos0;
						pos1.x += difVec.x;
						pos1.z += difVec.z;
						pScr1._transform.position = pos1;
						difVec.x = pos1.x - pos0.x;
						difVec.y = 0f;
						difVec.z = pos1.z - pos0.z;
						dist = difVec.magnitude;
						pScr0.isHitPlPl = true;
						pScr1.isHitPlPl = true;
					}

					// Players exactly on top of each other keep an unnormalised, near-zero
					// direction instead of dividing by zero.
					if( dist > float.Epsilon ) {
						difVec.x /= dist;
						difVec.z /= dist;
					}
					dirAry[tm1,pl1] = difVec;
					distAry[tm1,pl1] = dist;
					pScr0.SetPlXZPos( pos0 );
					pScr1.toOPlDirXZNml[tm0,pl0] = -difVec;
					pScr1.toOPlDistXZ[tm0,pl0] = dist;
					pScr1.SetPlXZPos( pos1 );

					// pScr0 is flagged as marked when an opponent is within 4.2 and as near when
					// one is within 2.
					if( tm0 != tm1 ) {
						if( dist <= 4.2f ) {
							pScr0.isMarked0 = true;
						}
						if( dist <= 2f ) {
							pScr0.isNearEmBlurCk = true;
						}
					}
				}
			}

			//最も近いプレイヤー
			if( !isNull0 ) {
				float nearDist = 10000f;
				bool nearFound = false;
				int nearTm = -1;
				int nearPl = -1;
				for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
					for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
						if( tmNo == tm0 && plNo == pl0 ) {
							continue;
						}
						if( PlayerScrs[tmNo,plNo] != null && PlayerGos[tmNo,plNo].activeSelf && pScr0.toOPlDistXZ[tmNo,plNo] < nearDist ) {
							nearFound = true;
							nearDist = pScr0.toOPlDistXZ[tmNo,plNo];
							nearTm = tmNo;
							nearPl = plNo;
						}
					}
				}
				if( nearFound ) {
					pScr0.mostNearDist = nearDist;
					pScr0.mostNearTmNo = nearTm;
					pScr0.mostNearPlNo = nearPl;
				}
			}

			//ボール奪取攻撃のヒット判定
			if( !isNull0 && !bGetHitFound && pScr0.plBGetAtckFlag && BallKeepTeam == pScr0.GetTargetTm() ) {
				PlayerScript keepScr = PlayerScrs[BallKeepTeam,BallKeepPlayer];
				if( keepScr != null && !keepScr.plBGetDmgOff ) {
					int kpTm = BallKeepTeam;
					int kpPl = BallKeepPlayer;
					if( distAry[kpTm,kpPl] < 4f ) {
						Vector3 localVec = dirAry[kpTm,kpPl] * distAry[kpTm,kpPl] * -1f;
						localVec = Quaternion.Inverse( keepScr._transform.rotation ) * localVec;
						Vector3 dmgSize = keepScr.plBGetDmgSize;
						float rangeX = dmgSize.x + BGET_HIT_BY_RANGE;
						float rangeZ = dmgSize.z + BGET_HIT_BY_RANGE;
						if( Mathf.Abs( localVec.x ) < rangeX && Mathf.Abs( localVec.z ) < rangeZ ) {
							keepScr.isBGetHitDmg = true;
							keepScr.bGetAtckPlScr = pScr0;
							float dot = Vector3.Dot( keepScr.plChrDirXZNml, pScr0.plChrDirXZNml * -1f );
							if( dot > Mathf.Cos( 1.2217305f ) ) {			//70度
								keepScr.bGetAtckDir = PlayerScript.PL_BGET_ATCK_DIR.DIR_FRONT;
							}
							else if( dot < Mathf.Cos( 1.9198622f ) ) {		//110度
								keepScr.bGetAtckDir = PlayerScript.PL_BGET_ATCK_DIR.DIR_BACK;
							}
							else {
								keepScr.bGetAtckDir = PlayerScript.PL_BGET_ATCK_DIR.DIR_LR;
							}
							bGetHitFound = true;
						}
					}
				}
			}

			//エリア・グリッド情報
			if( !isNull0 ) {
				// Team 0 is all in its own half only when no player has z > 0, and TheirOwnCtr
				// counts those with z <= 0. Team 1 mirrors this with the signs reversed.
				pScr0.isOwnPnArea = FieldScr.IsPenaltyArea( tm0, plPos );
				pScr0.isOppPnArea = FieldScr.IsPenaltyArea( 1-tm0, plPos );
				pScr0.gridPos = FieldScr.GetGridPoint( tm0, ref plPos );
				if( tm0 == TEAM0 ) {
					pScr0.ownTmBallGrid = t0BallGrid;
					pScr0.oppTmBallGrid = t1BallGrid;
					if( plPos.z > 0f ) {
						AllTheirOwnFlag[TEAM0] = false;
					}
					else {
						TheirOwnCtr[TEAM0]++;
					}
				}
				else {
					pScr0.ownTmBallGrid = t1BallGrid;
					pScr0.oppTmBallGrid = t0BallGrid;
					if( plPos.z < 0f ) {
						AllTheirOwnFlag[TEAM1] = false;
					}
					else {
						TheirOwnCtr[TEAM1]++;
					}
				}

				if( !isMatch ) {
					// Training grid cells are 4 units wide from x = -10 and 8 long from z = -20. x
					// = 3, z = -5 lands in cell (3, 1). The int cast truncates toward zero, so
					// values just below -10 or -20 still land in cell 0; positions outside the
					// grid are not counted.
					int gridX = (int)( ( plPos.x + 10f ) * 0.25f );
					int gridZ = (int)( ( plPos.z + 20f ) * 0.125f );
					if( gridX >= 0 && gridX <= 4 && gridZ >= 0 && gridZ <= 4 ) {
						if( tm0 == TEAM0 ) {
							FormTrainingGridT0[gridX,gridZ]++;
						}
						else {
							FormTrainingGridT1[gridX,gridZ]++;
						}
					}
				}
			}
		}
	}

	public void SetPlBodyHitEnableMode( bool flag )
	{
		PlBodyHitEnable = flag;
	}

	public bool IsAllTheirOwn( int teamNo )
	{
		return AllTheirOwnFlag[teamNo];
	}

	public int GetAtTheirOwnCtr( int teamNo )
	{
		return TheirOwnCtr[teamNo];
	}

	/// <summary>
	/// Only while this player's team holds the ball. Returns true when any target-team entry within
	/// dst has a dot product with dirXZNml below radAng, which is compared directly as a dot value.
	/// </summary>
	public bool CheckVectorInEnemy( PlayerScript plScr, Vector3 dirXZNml, float radAng, float dst )
	{
		bool ret = false;

		if( BallKeepTeam == plScr.GetPlayerTm() ) {
			int targetTm = plScr.GetTargetTm();
			for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
				if( plScr.toOPlDistXZ[targetTm,i] > dst ) {
					continue;
				}
				float dot = Vector3.Dot( plScr.toOPlDirXZNml[targetTm,i], dirXZNml );
				if( dot < radAng ) {
					ret = true;
					break;
				}
			}
		}

		return ret;
	}

	//距離順位更新
	private void UpdateToDistRank()
	{
		Vector3 difVec;
		bool isTrace = false;
		BallScript ballScr = GameMgrScr.GetBallScr();
		Vector3 ballPos = ballScr.transform.position;
		Vector3 tracePos = ballScr.GetIsTracePos( out isTrace );
		Vector3 ctrlPos = ( ControlPlayerScr != null ) ? ControlPlayerScr.PlXZPos : VECTOR3_ZERO;

		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			tBlTmpTopIndex = -1;
			cPlTmpTopIndex = -1;
			FrTmpTopIndex = -1;
			DefTmpTopIndex = -1;
			float frSign = ( tmNo == TEAM0 ) ? 1f : -1f;

			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				tBlTmpIndices[plNo] = -1;
				cPlTmpIndices[plNo] = -1;
				FrTmpIndices[plNo] = -1;
				DefTmpIndices[plNo] = -1;

				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr == null ) {
					continue;
				}

				//操作プレイヤーとの距離
				if( GameMgrScr.GetGameKind() != GameManagerScript.GAMEMODE.MISSION && ControlPlayerScr != null ) {
					difVec = pScr.PlXZPos;
					difVec.x = ctrlPos.x - difVec.x;
					difVec.y = 0f;
					difVec.z = ctrlPos.z - difVec.z;
					float cDist = difVec.magnitude;
					if( cDist > float.Epsilon ) {
						difVec.x /= cDist;
						difVec.z /= cDist;
					}
					pScr.toCPlDistXZ = cDist;
					pScr.toCPlDirXZNml = difVec;

					if( cPlTmpTopIndex == -1 ) {
						cPlTmpTopIndex = plNo;
					}
					else {
						int curIndex = cPlTmpTopIndex;
						int prevIndex = -1;
						// Walks the list to the first entry with a larger distance and links the
						// new player in before it, or at the tail. For distances p0 = 5, p1 = 3,
						// p2 = 4, the order becomes 1, 2, 0. Ties go after existing entries.
						while( true ) {
							if( cDist < PlayerScrs[tmNo,curIndex].toCPlDistXZ ) {
								cPlTmpIndices[plNo] = curIndex;
								if( prevIndex == -1 ) {
									cPlTmpTopIndex = plNo;
								}
								else {
									cPlTmpIndices[prevIndex] = plNo;
								}
								break;
							}
							prevIndex = curIndex;
							curIndex = cPlTmpIndices[prevIndex];
							if( curIndex == -1 ) {
								cPlTmpIndices[prevIndex] = plNo;
								break;
							}
						}
					}
				}

				//ボール(トレース位置)との距離
				difVec = pScr.PlXZPos;
				difVec.x = tracePos.x - difVec.x;
				difVec.y = 0f;
				difVec.z = tracePos.z - difVec.z;
				float bDist = difVec.magnitude;
				if( bDist > float.Epsilon ) {
					difVec.x /= bDist;
					difVec.z /= bDist;
				}
				pScr.toTBallDistXZ = bDist;
				pScr.toTBallDirXZNml = difVec;
				if( !isTrace ) {
					pScr.toIBallDistXZ = bDist;
					pScr.toIBallDirXZNml = difVec;
				}
				else {
					difVec = pScr.PlXZPos;
					difVec.x = ballPos.x - difVec.x;
					difVec.y = 0f;
					difVec.z = ballPos.z - difVec.z;
					bDist = difVec.magnitude;
					if( bDist > float.Epsilon ) {
						difVec.x /= bDist;
						difVec.z /= bDist;
					}
					pScr.toIBallDistXZ = bDist;
					pScr.toIBallDirXZNml = difVec;
				}

				SubBallHit0Check( pScr );

				//ボール距離順
				if( tBlTmpTopIndex == -1 ) {
					tBlTmpTopIndex = plNo;
				}
				else {
					int curIndex = tBlTmpTopIndex;
					int prevIndex = -1;
					float tDist = pScr.toTBallDistXZ;
					while( true ) {
						if( tDist < PlayerScrs[tmNo,curIndex].toTBallDistXZ ) {
							tBlTmpIndices[plNo] = curIndex;
							if( prevIndex == -1 ) {
								tBlTmpTopIndex = plNo;
							}
							else {
								tBlTmpIndices[prevIndex] = plNo;
							}
							break;
						}
						prevIndex = curIndex;
						curIndex = tBlTmpIndices[prevIndex];
						if( curIndex == -1 ) {
							tBlTmpIndices[prevIndex] = plNo;
							break;
						}
					}
				}

				//前線順
				if( FrTmpTopIndex == -1 ) {
					FrTmpTopIndex = plNo;
				}
				else {
					int curIndex = FrTmpTopIndex;
					int prevIndex = -1;
					// The team's sign makes the most advanced player in its attacking direction
					// come first for both teams. The added half-length shifts every value equally
					// and does not change the order.
					float frontVal = pScr._transform.position.z * frSign + FieldScr.ptcHEIGHT_H;
					while( true ) {
						if( frontVal > PlayerScrs[tmNo,curIndex]._transform.position.z * frSign + FieldScr.ptcHEIGHT_H ) {
							FrTmpIndices[plNo] = curIndex;
							if( prevIndex == -1 ) {
								FrTmpTopIndex = plNo;
							}
							else {
								FrTmpIndices[prevIndex] = plNo;
							}
							break;
						}
						prevIndex = curIndex;
						curIndex = FrTmpIndices[prevIndex];
						if( curIndex == -1 ) {
							FrTmpIndices[prevIndex] = plNo;
							break;
						}
					}
				}

				//守備スコア順
				if( DefTmpTopIndex == -1 ) {
					DefTmpTopIndex = plNo;
				}
				else {
					int curIndex = DefTmpTopIndex;
					int prevIndex = -1;
					// Lowest defence score first. The score is recomputed for every comparison,
					// and the keeper's +10000 always puts it last.
					float defScore = CalcDefScore( tmNo, ballPos, pScr );
					while( true ) {
						if( defScore < CalcDefScore( tmNo, ballPos, PlayerScrs[tmNo,curIndex] ) ) {
							DefTmpIndices[plNo] = curIndex;
							if( prevIndex == -1 ) {
								DefTmpTopIndex = plNo;
							}
							else {
								DefTmpIndices[prevIndex] = plNo;
							}
							break;
						}
						prevIndex = curIndex;
						curIndex = DefTmpIndices[prevIndex];
						if( curIndex == -1 ) {
							DefTmpIndices[prevIndex] = plNo;
							break;
						}
					}
				}
			}

			//順位反映
			int tBlIndex = tBlTmpTopIndex;
			int cPlIndex = cPlTmpTopIndex;
			int frIndex = FrTmpTopIndex;
			int defIndex = DefTmpTopIndex;
			// Defence ranks are rewritten only while the ball moves faster than 1. They are also
			// skipped when the best-scoring player already holds rank 0, so they change only when
			// the leader changes.
			bool defRankUpdate = true;
			if( defIndex >= 0 && PlayerScrs[tmNo,defIndex].rankDefDistXZ == 0 ) {
				defRankUpdate = false;
			}
			for( int rank=0; rank<TEAM_PLAYER_NUM; ++rank ) {
				PlayerScript rankScr;
				if( tBlIndex != -1 ) {
					rankScr = PlayerScrs[tmNo,tBlIndex];
					rankScr.rankTBallDistXZ = rank;
					if( tmNo == TEAM0 ) {
						T0TBallDistXZSortPlScrs[rank] = rankScr;
					}
					else {
						T1TBallDistXZSortPlScrs[rank] = rankScr;
					}
					tBlIndex = tBlTmpIndices[tBlIndex];
				}

				TeamFrontPlNoAry[tmNo,rank] = frIndex;
				if( frIndex != -1 ) {
					frIndex = FrTmpIndices[frIndex];
				}

				if( cPlIndex != -1 ) {
					rankScr = PlayerScrs[tmNo,cPlIndex];
					rankScr.rankCPlDistXZ = rank;
					if( tmNo == TEAM0 ) {
						T0CPlDistXZSortPlScrs[rank] = rankScr;
					}
					else {
						T1CPlDistXZSortPlScrs[rank] = rankScr;
					}
					cPlIndex = cPlTmpIndices[cPlIndex];
				}

				if( ballScr.moveSpeed > 1f && defRankUpdate && defIndex != -1 ) {
					rankScr = PlayerScrs[tmNo,defIndex];
					rankScr.rankDefDistXZ = rank;
					defIndex = DefTmpIndices[defIndex];
				}
			}
		}
	}

	//ボールとのサブ当たり判定
	private void SubBallHit0Check( PlayerScript plScr )
	{
		// Non-keepers skip the test while one-two collision is off, which leaves their sub-hit
		// flag false.
		plScr.isSubBallHit0 = false;
		if( plScr.GetPlayerNo() != PL_KEEPER && plScr.collOffOneTwoFlag ) {
			return;
		}

		// Within 5 units, the ball is turned into the player's local frame. It hits when its x and
		// z lie inside the sub-hit box grown by the ball radius and its height above the player is
		// under the box height plus the radius.
		if( plScr.toIBallDistXZ < BALL_SUBHIT0_DIST ) {
			BallScript ballScr = GameMgrScr.GetBallScr();
			Vector3 ballPos = ballScr.transform.position;
			Vector3 plPos = plScr.PlXZPos;
			Vector3 localVec = new Vector3( ballPos.x - plPos.x, 0f, ballPos.z - plPos.z );
			localVec = Quaternion.Inverse( plScr.transform.rotation ) * localVec;
			Vector3 blLocalPos = new Vector3( localVec.x, ballPos.y, localVec.z );
			float ballRad = ballScr.GetBallCollRadius();
			Vector3 hitSize = plScr.subBallHit0Size;
			if( Mathf.Abs( localVec.x ) < hitSize.x + ballRad && Mathf.Abs( localVec.z ) < hitSize.z + ballRad ) {
				if( ballPos.y - plPos.y < hitSize.y + ballRad ) {
					plScr.isSubBallHit0 = true;
					plScr.subBallHit0BlSize = ballRad;
					plScr.subBallHit0BlLocalPos = blLocalPos;
				}
			}
		}
	}

	public PlayerScript GetTBallDistXZRankPlScr( int teamNo, int rank )
	{
		return ( teamNo == TEAM0 ) ? T0TBallDistXZSortPlScrs[rank] : T1TBallDistXZSortPlScrs[rank];
	}

//-------------------
	private void InitPassComb()
	{
		PassCombCtr = 0;
		PassCombTeam = TEAM_NONE;
		PassCombTimer = -1f;
		
		for( int i=0; i<TEAM_NUM; ++i ) {
			PassSuccessCtrs[i] = 0;
			PassCombMaxs[i] = 0;
		}
		
		PassCombAddCallBack = null;
		PassCombEndCallBack = null;
	}

	public void SetPassCombAddCallBack( passCombAddCallBack addCalBack )
	{
		PassCombAddCallBack = addCalBack;
	}

	public void SetPassCombEndCallBack( passCombEndCallBack endCalBack )
	{
		PassCombEndCallBack = endCalBack;
	}

	private void UpdatePassComb()
	{
		if( PassCombTimer >= 0f ) {
			PassCombTimer -= Time.deltaTime;
			if( PassCombTimer < 0f ) {
				EndPassComb();
			}
		}
	}

	/// <summary>
	/// Called when a player takes the ball. The combo ends if the ball had stopped without a keep
	/// or the kick was a shot. A receive from a different teammate counts: the first starts a run
	/// at 0 and each further one within 3.5 seconds adds 1. A receive 9 or more units from the kick
	/// position also grants the pass-combo condition.
	/// </summary>
	private void CheckPassComb( int teamNo, int plNo )
	{
		//キャリーしてしまったのでは指ではじいた・シュートはコンビネーションにならない
		if( !BallKickInfo.isPlKeep && BallKickInfo.isBallStop ) {
			EndPassComb();
		}
		//シュート
		else if( BallKickInfo.atrbShoot ) {
			EndPassComb();
		}
		//成功したのでコンビネーション継続
		else {
			//成功したのでコンビネーションカウントアップ
			if( BallKickInfo.teamNo == teamNo && BallKickInfo.masterPlNo != plNo ) {
				PassSuccessCtrs[teamNo]++;
				
				BallScript ballScr = GameMgrScr.GetBallScr();

				float dist = ( ballScr.transform.position - BallKickInfo.masterPos ).magnitude;
				if( dist >= 9.0f ) {
					PlayerScript getPlayerScr = GetBallKeepPlayerScr();
					if( getPlayerScr != null ) {
						GameMgrScr.SetRealCondition_PassComb( getPlayerScr );
					}
				}

				// When the other team completes a pass, a new run starts without calling the end
				// callback for the old one. An interception changes nothing, and the old run
				// simply lapses.
				if( PassCombTeam == TEAM_NONE ) {
					StartPassComb( teamNo );
				}
				else if( PassCombTeam == teamNo ) {
					CtrUpPassComb( teamNo );
				}
				else {
					StartPassComb( teamNo );
				}
			}
		}
	}

	private void StartPassComb( int teamNo )
	{
		PassCombTimer = 3.5f;
		PassCombTeam = teamNo;
		PassCombCtr = 0;
	}

	/// <summary>
	/// Each chained pass restarts the 3.5-second window, reports the new count, and keeps the
	/// per-team best. Three quick passes give counts 0, 1, 2, so the best becomes 2.
	/// </summary>
	private void CtrUpPassComb( int teamNo )
	{
		PassCombTimer = 3.5f;
		PassCombCtr++;

		if( PassCombAddCallBack != null ) {
			PassCombAddCallBack( teamNo, PassCombCtr );
		}
		if( PassCombCtr > PassCombMaxs[teamNo] ) {
			PassCombMaxs[teamNo] = PassCombCtr;
		}
	}

	/// <summary>
	/// Reports the finished run to the end callback only if one was running.
	/// </summary>
	private void EndPassComb()
	{
		if( PassCombTeam != TEAM_NONE ) {
			if( PassCombEndCallBack != null ) {
				PassCombEndCallBack( PassCombTeam, PassCombCtr );
			}
			PassCombTeam = TEAM_NONE;
			PassCombTimer = -1f;
		}
		PassCombCtr = 0;
	}

	/// <summary>
	/// Same as EndPassComb, but the end callback fires only when cbFlag is true.
	/// </summary>
	public void ForceEndPassComb( bool cbFlag=false )
	{
		if( PassCombTeam != TEAM_NONE ) {
			if( cbFlag ) {
				if( PassCombEndCallBack != null ) {
					PassCombEndCallBack( PassCombTeam, PassCombCtr );
				}
			}
			PassCombTeam = TEAM_NONE;
			PassCombTimer = -1f;
		}
		PassCombCtr = 0;
	}


//------------
	
	private void PlayerInitialize()
	{
		GameObject[,] gmPlGos = GameMgrScr.GetGmPlayerGos();
		PlayerScript[,] gmPlScrs = GameMgrScr.GetGmPlayerScrs();
		for( int i=0; i<TEAM_NUM; ++i ) {
			for( int j=0; j<TEAM_PLAYER_NUM; ++j ) {
				GameObject pObj = gmPlGos[i,j];
				PlayerScript pScr = gmPlScrs[i,j];
				
				PlayerGos[i,j] = pObj;
				PlayerScrs[i,j] = pScr;
			}
		}

		//プレイヤー圧力初期化
		PlayerPressureInit();

		//アイコン
		if( !ReinitFlag && PlNameIconPrefab != null ) {
			for( int i=TEAM_NUM-1; i>=0; --i ) {
				for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
					GameObject pObj = PlayerGos[i,plNo];
					if( pObj != null ) {
						PlayerScript pScr = PlayerScrs[i,plNo];

						PlStatus data = null;
						if( i == TEAM0 ) {
							//選択の順
							data = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.players[plNo];
						}
						else {
							data = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.players[plNo];
						}
						
						GameObject plNmIcon = Instantiate( PlNameIconPrefab );
						plNmIcon.transform.SetParent( IconRootGo.transform );
						plNmIcon.name = "PlIcon";
						PlNameIconScript plNmIconScr = plNmIcon.GetComponent<PlNameIconScript>();
						plNmIconScr.Setup( data.shortName, data.rarity, data.category, CameraScr, i, pObj, pScr );
						NameIconScrs[i,plNo] = plNmIconScr;
					}
				}
			}
		}

		//キャラに設定された味方チーム指揮存在時の能力を踏まえ、能力を増強する
		if( GameMgrScr.GetGameKind() == GameManagerScript.GAMEMODE.MISSION ) {
			// mCaptainIndex is used one-based, so 1 refers to players[0].
			PlStatus plInfo = GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.players[GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.mCaptainIndex - 1];
			PlayerScript gk = PlayerScrs[TEAM0,0];
			if( gk != null ) {
				gk.Param.captainSkill = plInfo.captainSkill;
			}
			
			plInfo = GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.players[GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.mCaptainIndex - 1];
			gk = PlayerScrs[TEAM1,0];
			if( gk != null ) {
				gk.Param.captainSkill = plInfo.captainSkill;
			}
		}
		
		// ボールキープ位置９分割エリア毎の選手数カウント処理の追加
		if( Distribution == null ) {
			Distribution = gameObject.AddComponent<FieldDistribution>();
		}
		if( Distribution != null ) {
			Distribution.Init( gmPlScrs, Singleton<FieldScript>.I.ptcWIDTH, Singleton<FieldScript>.I.ptcHEIGHT );
		}
	}
	
	/// <summary>
	/// Substitution: puts the new player into the slot, recomputes pressure, and sets its
	/// user/enemy flag. The keeper slot also gets its captain skill switched on.
	/// </summary>
	public void ChangePlayerInitialize( GameObject plGo, PlayerScript plScr, int teamNo, int playerNo )
	{
		PlayerGos[teamNo,playerNo] = plGo;
		PlayerScrs[teamNo,playerNo] = plScr;

		//プレイヤー圧力初期化
		PlayerPressureInit();

		plScr.SetPlEnemyFlag( TeamPlEnemyFlag[teamNo] );
		
		//Onlyキーパー
		if( playerNo == 0 ) {
			plScr.captainSkillInvocation = true;
		}
	}
	

	//プレイヤー圧力初期化
	private void PlayerPressureInit()
	{
		int[] totalRarity = new int[TEAM_NUM];
		int[] totalLevel = new int[TEAM_NUM];
		for( int tmIndex=0; tmIndex<TEAM_NUM; ++tmIndex ) {
			totalRarity[tmIndex] = 0;
			totalLevel[tmIndex] = 0;
			for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
				PlayerScript pScr = PlayerScrs[tmIndex,i];
				if( pScr != null ) {
					totalRarity[tmIndex] += pScr.Param.rarity;
					totalLevel[tmIndex] += pScr.playerLevel;
				}
			}
		}
		
		teamPressure[0] = totalRarity[1]-totalRarity[0]-( totalLevel[1]-totalLevel[0] )/100.0f;
		teamPressure[1] = totalRarity[0]-totalRarity[1]-( totalLevel[0]-totalLevel[1] )/100.0f;
	}
	
	//セットプレイ用の全選手の情報を初期状態に戻す（自陣ゴールに向いて待機状態にする）
	public void InitAllPlForMatchSetPlay()
	{
		for( int i=0; i<TEAM_NUM; ++i ) {
			for( int j=0; j<TEAM_PLAYER_NUM; ++j ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.collOffTimeFlag = -1f;
					pScr.collOffOneTwoFlag = false;
					pScr.collOffTimeFlag = -1f;
					pScr.collOffPaneTmFlag = -1f;
					pScr.collOffSpPnTmFlag = -1f;
					pScr.forceClrKick = false;
					pScr.plOneTwoPassDisTimer = -1f;
				}
			}
		}
	}

	private void InitAheadInpInfo()
	{
		AheadInpInfo.flkOnFrame = -1;
		AheadInpInfo.tapOnFrame = -1;
	}

	/// <summary>
	/// Each buffered input expires after 30 updates. A new flick records its direction and
	/// strength. A new tap is recorded only when it hits the field layer and not the UI, and either
	/// one restarts its counter at 0.
	/// </summary>
	private void UpdateAheadInpInfo()
	{
		if( AheadInpInfo.flkOnFrame >= 0 ) {
			AheadInpInfo.flkOnFrame++;
			if( AheadInpInfo.flkOnFrame >= 30 ) {
				AheadInpInfo.flkOnFrame = -1;
			}
		}
		if( AheadInpInfo.tapOnFrame >= 0 ) {
			AheadInpInfo.tapOnFrame++;
			if( AheadInpInfo.tapOnFrame >= 30 ) {
				AheadInpInfo.tapOnFrame = -1;
			}
		}
		
		if( PuniState != null ) {
			if( PuniState.IsFlkOn ) {
				AheadInpInfo.flkDirXZNml = new Vector3( PuniState.FlkNmlVec.x, 0f, PuniState.FlkNmlVec.y );
				AheadInpInfo.flkDstLv = PuniState.FlkDstLv;
				AheadInpInfo.flkOnFrame = 0;
			}
			if( PuniState.IsTapOn ) {
				Vector2 tpRwPos = new Vector2( PuniState.TapRawPos.x, PuniState.TapRawPos.y );
				if( GetAheadTapPos( tpRwPos, out AheadInpInfo.tapOnHitPos ) ) {
					AheadInpInfo.tapOnFrame = 0;
				}
			}
		}
	}
	
	public AheadInpInfoData GetAheadInpInfo()
	{
		return AheadInpInfo;
	}

	/// <summary>
	/// Rays from the main camera, not CameraScr, against layer 8 out to 1000 units. A single UI hit
	/// is still allowed, because the UI check is passed a threshold of 1.
	/// </summary>
	private bool GetAheadTapPos( Vector2 tapRawPos, out Vector3 hitPos )
	{
		bool ret = false;
		
		hitPos = VECTOR3_ZERO;
		if( !CheckUIRaycast( tapRawPos,1 ) ) {
			Ray ray = Camera.main.ScreenPointToRay( tapRawPos );
			RaycastHit hit = new RaycastHit();
			if( Physics.Raycast( ray, out hit, 1000.0f, (1 << 8) ) ) {
				hitPos = hit.point;
				ret = true;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// True when the pointer hits more than castCount UI elements. It needs a current EventSystem.
	/// </summary>
	public bool CheckUIRaycast( Vector3 pos, int castCount=0 )
	{
		var eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData( UnityEngine.EventSystems.EventSystem.current );
		eventDataCurrentPosition.position = pos;
		var results = new System.Collections.Generic.List< UnityEngine.EventSystems.RaycastResult >();
		UnityEngine.EventSystems.EventSystem.current.RaycastAll( eventDataCurrentPosition, results );
		
		if( results.Count > castCount ) {
			return true;
		}

		return false;
	}

	public bool IsTapKickDisable()
	{
		return TapKickDisable;
	}

	public void SetTapKickDisable( bool flag )
	{
		TapKickDisable = flag;
	}

	public bool IsFlkKickDisable()
	{
		return FlkKickDisable;
	}

	public void SetFlkKickDisable( bool flag )
	{
		FlkKickDisable = flag;
	}

	public GameObject GetPlBallGo()
	{
		return GameMgrScr.GetBallGo();
	}
	
	public BallScript GetPlBallScr()
	{
		return GameMgrScr.GetBallScr();
	}
	
	/// <summary>
	/// Both set the last-holder history first and skip the pass-combo check. Only the ball-fit
	/// value differs: 0.5 here, 1 in the NoLp variant.
	/// </summary>
	public void SetBallKeepPlayerInit( int teamNo, int plNo )
	{
		LastBallKeepTm = teamNo;
		LastBallKeepPl = plNo;
		SetBallKeepPlayer( teamNo, plNo, 0.5f, true );
	}

	public void SetBallKeepPlayerInitNoLp( int teamNo, int plNo )
	{
		LastBallKeepTm = teamNo;
		LastBallKeepPl = plNo;
		SetBallKeepPlayer( teamNo, plNo, 1f, true );
	}
	
	/// <summary>
	/// A team of 0 or more makes that player the holder and the attacking team. It fits the ball to
	/// them, checks the receiver for offside, clears offside, duel and pass-steal states, counts a
	/// pass combo only if the ball was not already fitted, and ends the kick record. A negative
	/// team releases the ball, remembers the previous holder, and unfits the ball.
	/// </summary>
	public void SetBallKeepPlayer( int teamNo, int plNo, float lp=0.5f, bool noPassCmb=false )
	{
		BallScript ballScr = GameMgrScr.GetBallScr();

		if( teamNo >= 0 ) {
			OffenceTeam = teamNo;

			BallKeepTeam = teamNo;
			BallKeepPlayer = plNo;

			GameObject pObj = PlayerGos[teamNo,plNo];
			if( pObj != null ) {
				//キーパー取られた時
				if( plNo == PL_KEEPER ) {
					GameMgrScr.MtcSetKeeperCatch();
				}
				// Read before FitPlayer. A ball that was already attached to a player means a
				// handover, not a received pass, so the combo check is skipped.
				bool noFit = ballScr.IsFitPlayer();
				ballScr.FitPlayer( pObj, lp );

				PlayerScript pScr = PlayerScrs[teamNo,plNo];
				if( pScr != null ) {
					//オフサイド確認
					Vector3 plPos = pScr.transform.position;
					bool offsideR = pScr.CheckOffside( ref plPos );
					if( offsideR ) {
						GameMgrScr.MtcSetOutPlay_Foul( 1, 0, teamNo, plNo, pScr.GetOffsidePosition() );
					}
				}
				
				ResetOffside();
				ResetDogFight();
				ResetPassRobBall();

				SetBallTchTmPl( teamNo, plNo );

				if( noPassCmb ) {
					noFit = true;
				}
				if( !noFit ) {
					CheckPassComb( teamNo, plNo );
				}

				SetBallKickInfo_PlKeep( teamNo, plNo );
			}
		}
		else {
			if( BallKeepTeam != TEAM_NONE ) {
				LastBallKeepTm = BallKeepTeam;
				LastBallKeepPl = BallKeepPlayer;
			}
			BallKeepTeam = TEAM_NONE;
			BallKeepPlayer = PL_NONE;

			ballScr.FitPlayer( null, lp );
		}
	}

	/// <summary>
	/// Records the holder without moving the ball, checking offside, or counting a pass combo.
	/// </summary>
	public void SetBallKeepPlayerNoFit( int teamNo, int plNo ) 
	{
		OffenceTeam = teamNo;

		BallKeepTeam = teamNo;
		BallKeepPlayer = plNo;

		ResetOffside();
		ResetDogFight();
		ResetPassRobBall();

		SetBallTchTmPl( teamNo, plNo );

		SetBallKickInfo_PlKeep( teamNo, plNo );
	}
	
	public bool IsBallKeepPlayer()
	{
		return ( BallKeepTeam != TEAM_NONE );
	}

	/// <summary>
	/// True when someone holds the ball and is not in one of the seven shoot or pass kick phases.
	/// </summary>
	public bool IsBallKeepAndKickPlayer()
	{
		bool ret = false;
		
		int tmNo = BallKeepTeam;
		int plNo = BallKeepPlayer;
		if( tmNo != TEAM_NONE && plNo != PL_NONE ) {
			PlayerScript pScr = PlayerScrs[tmNo,plNo];
			if( pScr != null ) {
				bool kickCmd = false;
				if( pScr.GetPhase() == PlMovePhase.PLM_SHOOT_KICK ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_SHOOT_VOLLEY ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_SHOOT_SLIDING ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_SHOOT_DIVING ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_PASS_KICK ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_PASS_VOLLEY ) {
					kickCmd = true;
				}
				else if( pScr.GetPhase() == PlMovePhase.PLM_PASS_DIVING ) {
					kickCmd = true;
				}
				if( !kickCmd ) {
					ret = true;
				}
			}
		}
		
		return ret;
	}
	
	public bool IsKeeperKeepBall( int team )
	{
		bool ret = false;

		if( BallKeepTeam == team && BallKeepPlayer == PL_KEEPER ) {
			ret = true;
		}
		
		return ret;
	}
	
	public bool IsKeepBall( int team )
	{
		return ( BallKeepTeam == team );
	}

	public int GetBallKeepTeam()
	{
		return BallKeepTeam;
	}

	public int GetBallKeepPlayer()
	{
		return BallKeepPlayer;
	}

	public GameObject GetBallKeepPlayerGo()
	{
		GameObject ret = null;
		if( BallKeepTeam >= 0 ) {
			ret = PlayerGos[BallKeepTeam,BallKeepPlayer];
		}
		return ret;
	}

	public PlayerScript GetBallKeepPlayerScr()
	{
		PlayerScript ret = null;
		if( BallKeepTeam >= 0 ) {
			ret = PlayerScrs[BallKeepTeam,BallKeepPlayer];
		}
		return ret;
	}

	//奥リバウンド位置
	public int GetBallKpPlGlidZ()
	{
		int grZ = -1;
		
		if( BallKeepTeam == TEAM0 ) {
			PlayerScript pScr = GetBallKeepPlayerScr();
			if( pScr != null ) {
				grZ = pScr.gridPos.z;
			}
		}
		
		return grZ;
	}
	
	public int GetLastBallKeepTeam()
	{
		return LastBallKeepTm;
	}

	public int GetLastBallKeepPlayer()
	{
		return LastBallKeepPl;
	}

	public GameObject GetLastBallKeepPlayerGo()
	{
		GameObject ret = null;
		if( LastBallKeepTm >= 0 ) {
			ret = PlayerGos[LastBallKeepTm,LastBallKeepPl];
		}
		return ret;
	}

	public PlayerScript GetLastBallKeepPlayerScr()
	{
		PlayerScript ret = null;
		if( LastBallKeepTm >= 0 ) {
			ret = PlayerScrs[LastBallKeepTm,LastBallKeepPl];
		}
		return ret;
	}
	
	public void SetBallTchTmPl( int tmNo, int plNo )
	{
		LastBallTchTm = tmNo;
		LastBallTchPl = plNo;
	}
	
	public int GetLastBallTchTeam()
	{
		return LastBallTchTm;
	}
	
	public int GetLastBallTchPlayer()
	{
		return LastBallTchPl;
	}
	
	/// <summary>
	/// A kick also counts as the last touch.
	/// </summary>
	public void SetBallKickTmPl( int tmNo, int plNo )
	{
		LastBallTchTm = tmNo;
		LastBallTchPl = plNo;
		LastBallKickTm = tmNo;
		LastBallKickPl = plNo;
	}
	
	public int GetLastBallKickTeam()
	{
		return LastBallKickTm;
	}
	
	public int GetLastBallKickPlayer()
	{
		return LastBallKickPl;
	}

	public void SetOffenceTeamNo( int teamNo )
	{
		OffenceTeam = teamNo;
	}
	
	public int GetOffenceTeamNo()
	{
		return OffenceTeam;
	}
	
	public int GetDefenceTeamNo()
	{
		return ( 1 - OffenceTeam );
	}

	/// <summary>
	/// Lower is a better defender for the given team. If the player is on the same side of the ball
	/// as that team's goal, the score is |z gap| + 2|x gap|; otherwise it is 25 + 2(...). The x gap
	/// shrinks to 0.66 when the player is wider than the ball, and the keeper adds 10000. With the
	/// goal at z -25, ball at (0,0) and player at (4,-5), the score is 5 + 2(2.64) = 10.28; at
	/// (4,5) it is 45.56.
	/// </summary>
	public float CalcDefScore( int teamNo, Vector3 ballPos, PlayerScript plScr )
	{
		Vector3 plPos = plScr.gameObject.transform.position;
		
		float score = 0;
		float ballTG = FieldScr.GetGoalPos( teamNo ).z - ballPos.z;
		float plBall = plPos.z - ballPos.z;
		float plsabX = plPos.x - ballPos.x;
		if( Mathf.Abs( plPos.x ) > Mathf.Abs( ballPos.x ) ) {
			plsabX *= 0.66f;
		}
		if( ( ballTG > 0 && plBall > 0 ) || ( ballTG < 0 && plBall < 0 ) ) {
			score = Mathf.Abs(plBall) + 2.0f*Mathf.Abs(plsabX);
		}
		else {
			score = 25.0f + 2.0f*( Mathf.Abs(plBall) + 2.0f*Mathf.Abs(plsabX) );
		}
		
		if( plScr.GetPlayerNo() == 0 ) {
			score += 10000f;
		}
		
		return score;
	}
	
	public PuniStatusData GetPuniStatus()
	{
		return PuniState;
	}

	public GameObject GetPlayerGo( int team, int no )
	{
		return PlayerGos[team,no];
	}

	public PlayerScript GetPlayerScr( int team, int no )
	{
		return PlayerScrs[team,no];
	}


	   //ーーーーーーーーーーーーーーーーーーーーーー
	public FormGridpoint GetFormGrid( int TeamNo, Vector3 pos )
	{
		FormGridpoint rtn;
		float posX = pos.x+ 12.5f;
		rtn.x = ((int)(posX/5)) ;
		float posZ = pos.z+ 25f;
		rtn.z = ((int)(posZ / 10));
		
		rtn.z = 4-rtn.z ;

		if(rtn.x<0)	rtn.x=0;
		if(rtn.x>4)	rtn.x=4;
		if(rtn.z<0)	rtn.z=0;
		if(rtn.z>4)	rtn.z=4;

		if(TeamNo != 0)
		{
			rtn.x = 4 - rtn.x ;
			rtn.z = 4 - rtn.z ;
		}
		return rtn;
	}
	   //ーーーーーーーーーーーーーーーーーーーーーー
	
	//★プレイヤーが最も近い自軍、または敵を探す
	public PlayerScript GetPlNearPlScr( int teamNo, int playerNo, int targetTm )
	{
		PlayerScript rtn,tmp = PlayerScrs[teamNo,playerNo];	//自分
		rtn = null;
		if( tmp != null )
		{
			float sabD = 1000.0f; //小さい値超過
			int tarNo = -1; //無効値
			float ovD;
			for( int i=0; i<TEAM_PLAYER_NUM; ++i ){
				if ( teamNo == targetTm && playerNo == i ) continue; //自分自身は除外
				tmp = PlayerScrs[targetTm,i];		//比較する相手
				if( tmp == null ) continue;
				ovD = PlayerScrs[teamNo,playerNo].toOPlDistXZ[targetTm,i];	//自分と対象の距離
				//★探すプレイヤーと距離が近い
				if( sabD > ovD ) {	//最も近い相手なら情報取得を更新、ループ継続
					sabD = ovD;
					tarNo = i;
				}
			}
			if ( tarNo >= 0 ) rtn = PlayerScrs[targetTm,tarNo];		//取得確認 rtn:見つかった
		}
		return rtn;	//戻り先の変数に反映 null:見つからず
	}

	//★ミスエフェクト
	public GameObject SetPlEffect_TrapMiss( GameObject parent ) {
		GameObject rtn = Instantiate( trapMissEffectPrefab );
		GameMgrScr.GameObjSetSceneClild( rtn );
		rtn.transform.SetParent( parent.transform, false );
		rtn.transform.localScale	 = VECTOR3_ONE;
		rtn.transform.localPosition  = VECTOR3_ZERO;	//★親位置で初期化
		return rtn;
	}
	
	//ーーーーーーーーーーーーーーーーーーーーーー
	public void SetPlEffect_KickMiss( int teamNo, int plNo )
	{
		NameIconScrs[teamNo,plNo].MissKickTimeSet();
	}
	
	public void SetPlEffect_KickMissOff( int teamNo, int plNo )
	{
		NameIconScrs[teamNo,plNo].MissKickOff();
	}

	public PlNameIconScript GetNameIconScr( int teamNo, int plNo )
	{
		return NameIconScrs[teamNo,plNo];
	}
	
	public void NameIconSetDamage( int teamNo, int plNo )
	{
		PlNameIconScript nameIconScr = NameIconScrs[teamNo,plNo];
		if( nameIconScr != null ) {
			nameIconScr.damageFlag = true;
		}
	}

	public void NameIconSetAttack( int teamNo, int plNo )
	{
		PlNameIconScript nameIconScr = NameIconScrs[teamNo,plNo];
		if( nameIconScr != null ) {
			nameIconScr.attackFlag = true;
		}
	}

	public void NameIconAttackOff( int teamNo, int plNo )
	{
		PlNameIconScript nameIconScr = NameIconScrs[teamNo,plNo];
		if( nameIconScr != null ) {
			nameIconScr.attackFlag = false;
		}
	}

	/// <summary>
	/// Forces an update of every name icon that is currently active in the hierarchy.
	/// </summary>
	public void NemeIconDispOn()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlNameIconScript nmScr = NameIconScrs[i,j];
				if( nmScr != null ) {
					if( nmScr.gameObject.activeInHierarchy ) {
						nmScr.ForceUpdate();
					}
				}
			}
		}
	}

	public bool IsStmAllTimeMax()
	{
		return StmAllTimeMax;
	}
	
	public void SetStmAllTimeMax( bool flag )
	{
		StmAllTimeMax = flag;
	}

	public bool IsStmDecStop()
	{
		return StmDecStop;
	}
	
	public void SetStmDecStop( bool flag )
	{
		StmDecStop = flag;
	}

	public bool IsStmFreeze()
	{
		return StmFreeze;
	}
	
	public void SetStmFreeze( bool flag )
	{
		StmFreeze = flag;
	}

	public bool IsStmNoRecover()
	{
		return StmNoRecover;
	}
	
	public void SetStmNoRecover( bool flag )
	{
		StmNoRecover = flag;
	}

	public void SetPlayerStaminaLmtReset()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; tmNo++ ) {
			for( int plIndex=0; plIndex<TEAM_PLAYER_NUM; plIndex++ ) {
				PlayerScript pScr = PlayerScrs[tmNo,plIndex];
				if( pScr != null ) {
					pScr.GetStamina().LimitReset();
				}
			}
		}
	}

	public AnimationCurve GetRunTimeCurve()
	{
		return runTimeCurve;
	}

	public AnimationCurve GetRunSpdCurve()
	{
		return runSpdCurve;
	}
	
	//プレイヤー圧力取得
	public float GetTeamPressure( int teamNo )
	{
		return teamPressure[teamNo];
	}
	
	public int PressingCount( int teamNo )
	{
		return pressingCount[teamNo];
	}

	public void PressingCountUp( int teamNo )
	{
		pressingCount[teamNo]++;
	}

	public void SetShootFlagForTargetGk( int teamNo )
	{
		TeamShootOnFlag[teamNo] = true;
	}
	
	/// <summary>
	/// Stores the user/enemy flag for each team and pushes it to every present player at once.
	/// Phase 0 calls this with team 0 as the user team.
	/// </summary>
	public void SetPlEnemy( bool t0, bool t1 )
	{
		TeamPlEnemyFlag[TEAM0] = t0;
		TeamPlEnemyFlag[TEAM1] = t1;

		//制約のため先取りでプレイヤーに適応
		for( int tmNo=0; tmNo<TEAM_NUM; tmNo++ ) {
			for( int plIndex=0; plIndex<TEAM_PLAYER_NUM; plIndex++ ) {
				PlayerScript pScr = PlayerScrs[tmNo,plIndex];
				if( pScr != null ) {
					pScr.SetPlEnemyFlag( TeamPlEnemyFlag[tmNo] );
				}
			}
		}
	}
	
	public void SetOffenceChangeCancelFlag( bool flag=true )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; tmNo++ ) {
			for( int plIndex=0; plIndex<TEAM_PLAYER_NUM; plIndex++ ) {
				PlayerScript pScr = PlayerScrs[tmNo,plIndex];
				if( pScr != null ) {
					pScr.offenceChangeCancelFlag = flag;
				}
			}
		}
	}
	
	//2017_1007
	public void ToAllPl_InGameOff()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					for( int i=0; i<5; ++i ) {
						pScr.skillEfectOff(i);
					}
					pScr.InGameOff();
					pScr.SetAICmd_WaitInGame();
				}
			}
		}
	}
	
	//2017_1007
	public void ToAllPl_InGameOn()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					pScr.InGameOn();
				}
			}
		}
	}
	
	//2017_1007
	public void ToPl_SetInGameFlag( int tmNo, int plNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[tmNo,plNo];
		if( pScr != null ) {
			if( flag ) {
				pScr.InGameOn();
			}
			else {
				pScr.InGameOff();
			}
		}
	}
	
	
	//2017_1007
	public void ToAllPl_AIAndPhaseReset()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					pScr.AICommanderEnd();
					pScr.PlSetPhase( PlMovePhase.PLM_WAIT, 0, 0 );
				}
			}
		}
	}
	
	//2017_0816
	public void ToAllPl_AIOff()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					pScr.AIOff_On();
				}
			}
		}
	}
	
	//2017_0816
	public void ToAllPl_AIOff_CtrlTr()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					pScr.AIOff_CtrlTr_On();
				}
			}
		}
	}
	
	//2017_0816
	public void ToAllPl_AIOff_Off()
	{
		for( int tm=0; tm<TEAM_NUM; ++tm ) {
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				PlayerScript pScr = PlayerScrs[tm,pl];
				if( pScr != null ) {
					pScr.AIOff_Off();
				}
			}
		}
	}
	
	/// <summary>
	/// Each SetAI_* method sends one set-play or replay command to a single player and skips empty
	/// slots.
	/// </summary>
	public void SetAI_KickOff( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_KickOff();
		}
	}

	public void SetAI_ThrowIn( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_ThrowIn();
		}
	}

	public void SetAI_PenaltyKick( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_PenaltyKick();
		}
	}

	public void SetAI_FreeKick( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_FreeKick();
		}
	}

	public void SetAI_CornerKick( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_CornerKick();
		}
	}

	public void SetAI_GoalKick( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_GoalKick();
		}
	}

	
	public void SetAI_ReplayShootKick( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_ReplayShootKick();
		}
	}

	public void SetAI_TrBall( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAICmd_TrBall();
		}
	}

	/// <summary>
	/// True with the name only when the player exists and has a non-empty goal animation; otherwise
	/// the name is null.
	/// </summary>
	public bool GoalAnimation( int teamNo, int playerNo, out string animationName )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			animationName = pScr.goalAnimation;
			return !string.IsNullOrEmpty(animationName);
		}
		animationName = null;
		
		return false;
	}

	public bool EnemyGoalAnimation( int teamNo, int playerNo, out string animationName )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			animationName = pScr.enemyGoalAnimation;
			return !string.IsNullOrEmpty(animationName);
		}
		animationName = null;
		
		return false;
	}


	/// <summary>
	/// Stores the demo target, animation and force flag on the player before the motion-demo
	/// command reads them.
	/// </summary>
	public void SetAI_MotDemo( int teamNo, int playerNo, Vector3 demoPos, ChrAnimNo motNo, float rotY=0, bool demoAnimForce=false )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.demoPos = demoPos;
			pScr.demoAnimNo = motNo;
			pScr.demoAnimForce = demoAnimForce;
			pScr.SetAICmd_MotionDemo( rotY );
		}
	}
	
	public void SetAI_DemoBallFit( int teamNo, int playerNo, BallScript ball )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null && ball != null ) {
			ball.FitPlayer( pScr.gameObject, 0f );
		}
	}
	
	public void SetKick_KickTargetTap( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.isKickTarget = true;
		}
	}
	
	public void ToPl_SetCtrlTrDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.plCtrlTrDisable = flag;
		}
	}
	
	public void ToPl_SetKickDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.kickDisable = flag;
		}
	}
		
	//全員
	public void ToAllPl_SetKickDisable( bool flag )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				ToPl_SetKickDisable( tmNo, plNo, flag );
			}
		}
	}
		
	public void ToPl_SetPassDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.plPassDisable = flag;
		}
	}
		
	public void ToPl_SetShootDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.plShootDisable = flag;
		}
	}

	public void ToPl_SetVKickDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.plVKickDisable = flag;
		}
	}

	public void SetPlNmIconShoot( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.isShootMark = flag;
		}
	}

	public void SetActSklEnableMode( bool flag )
	{
		ActSklEnable = flag;
	}
	
	public bool IsActSklEnable()
	{
		return ActSklEnable;
	}

	public void SetPsvSklEnableMode( bool flag )
	{
		PsvSklEnable = flag;
	}
	
	public bool IsPsvSklEnable()
	{
		return PsvSklEnable;
	}
	
	public void InitAdvTimer()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.plAdvantageTimer = -1f;
				}
			}
		}
	}

	public void SetFoulEnableMode( bool flag )
	{
		FoulEnable = flag;
	}
	
	public bool IsFoulEnable()
	{
		return FoulEnable;
	}

	public void SetCpuSpvEnableMode( bool flag )
	{
		CpuSpvEnable = flag;
	}
	
	public bool IsCpuSpvEnable()
	{
		return CpuSpvEnable;
	}

	public void SetParamEnableMode( bool flag )
	{
		ParamEnable = flag;
	}
	
	public bool IsParamEnable()
	{
		return ParamEnable;
	}
	
	public void SetKickOffRecipPos( Vector3 pos )
	{
		KickOffRecipPos = new Vector3( pos.x, pos.y, pos.z );
	}

	public Vector3 GetKickOffRecipPos()
	{
		return KickOffRecipPos;
	}
	
	public void SetPlLookDir( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.lookDirFlag = flag;
		}
	}

	public void SetPlLookGo( int teamNo, int playerNo, GameObject go )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.lookDirGo = go;
		}
	}

	public void ToAllTm_SetPlLookDir( int teamNo, bool flag )
	{
		for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
			SetPlLookDir( teamNo, i, flag );
		}
	}
	
	public void ToAllTm_SetPlLookGo( int teamNo, GameObject go )
	{
		for( int i=0; i<TEAM_PLAYER_NUM; ++i ) {
			SetPlLookGo( teamNo, i, go );
		}
	}
	
	public void ToAllPl_SetPlLookDir( bool flag )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			ToAllTm_SetPlLookDir( tmNo, flag );
		}
	}

	public void ToAllPl_SetPlLookGo( GameObject go )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			ToAllTm_SetPlLookGo( tmNo, go );
		}
	}

	public void DemoPlSetActive( int teamNo, int playerNo, bool flag )
	{
		GameObject pObj = PlayerGos[teamNo,playerNo];
		if( pObj != null ) {
			if( flag ) {
				if( !pObj.activeSelf ) {
					pObj.SetActive( true );
				}
			}
			else {
				if( pObj.activeSelf ) {
					pObj.SetActive( false );
				}
			}
		}
	}
	
	//一人だけ表示
	public void DemoPlSetActiveOther( int teamNo, int playerNo, bool flag )
	{
		// Shows or hides every player except the one given.
		for( int i=0; i<TEAM_NUM; ++i ) {
			for( int j=0; j<TEAM_PLAYER_NUM; ++j ) {
   				if( i != teamNo || j != playerNo ) {
					GameObject pObj = PlayerGos[i,j];
					if( pObj != null ) {
						if( flag ) {
							if( !pObj.activeSelf ) {
								pObj.SetActive( true );
							}
						}
						else {
							if( pObj.activeSelf ) {
								pObj.SetActive( false );
							}
						}
					}
				}
			}
		}
	}

	public void DemoAllPlSetActive( bool flag )
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				GameObject pObj = PlayerGos[i,j];
				if( pObj != null ) {
					if( flag ) {
						if( !pObj.activeSelf ) {
							pObj.SetActive( true );
						}
					}
					else {
						if( pObj.activeSelf ) {
							pObj.SetActive( false );
						}
					}
				}
			}
		}
	}

	public void ToAllPl_SetSweatDisable( bool flag )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr != null ) {
					pScr.sweatOutDisable = flag;
				}
			}
		}
	}

	//2017_1128:スキルエフェクト(method化)
	public void ToAllPl_SklEffSetActive( bool flag )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr != null ) {
					for( int i=0; i<pScr.actionEfect0Gos.Count; ++i ) {
						if( pScr.actionEfect0Gos[i] != null ) {
							pScr.actionEfect0Gos[i].SetActive( flag );
						}
					}
					for( int i=0; i<pScr.actionEfect1Gos.Count; ++i ) {
						if( pScr.actionEfect1Gos[i] != null ) {
							pScr.actionEfect1Gos[i].SetActive( flag );
						}
					}
					for( int i=0; i<pScr.actionEfect2Gos.Count; ++i ) {
						if( pScr.actionEfect2Gos[i] != null ) {
							pScr.actionEfect2Gos[i].SetActive( flag );
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Saves every position and moves each player to the origin. AllPlBackPos_Demo must follow to
	/// put them back.
	/// </summary>
	public void AllPlKeepPos_Demo()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				GameObject pObj = PlayerGos[i,j];
				if( pObj!=null ) {
					DemoKpPos[i,j] = pObj.transform.position;
					pObj.transform.position = VECTOR3_ZERO;
				}
			}
		}
	}

	public void AllPlBackPos_Demo()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				GameObject pObj = PlayerGos[i,j];
				if( pObj!=null ) {
					pObj.transform.position = DemoKpPos[i,j];
				}
			}
		}
	}


	public void AllPlKeepReplayData()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					ReplayKpTrPos[i,j] = pScr.transform.position;
					ReplayKpTrRot[i,j] = pScr.transform.rotation;
					ReplayKpBasePos[i,j] = pScr.basePosition;
					ReplayKpPlPhase[i,j] = pScr.GetPhase();
					ReplayKpAIPtsAct[i,j] = pScr.plAiPtsAct;
					ReplayKpStmnCrr[i,j] = pScr.GetStamina().CurrStamina;
					ReplayKpStmnLmt[i,j] = pScr.GetStamina().LmtStamina;
				}
			}
		}
	}

	public void AllPlKeepOrgStmn()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					ReplayKpOrgStmnCrr[i,j] = pScr.GetStamina().CurrStamina;
					ReplayKpOrgStmnLmt[i,j] = pScr.GetStamina().LmtStamina;
				}
			}
		}
	}

	/// <summary>
	/// Restores position, rotation, base position and stamina for everyone. Phase and AI action are
	/// restored only for players outside team teamNo whose index is neither playerNo nor the
	/// keeper's; those players also get the repeat flag set.
	/// </summary>
	public void AllPlBackReplayData( int teamNo, int playerNo )
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.transform.position = ReplayKpTrPos[i,j];
					pScr.transform.rotation = ReplayKpTrRot[i,j];
					pScr.basePosition = ReplayKpBasePos[i,j];
					pScr.GetStamina().CurrStamina = ReplayKpStmnCrr[i,j];
					pScr.GetStamina().LmtStamina = ReplayKpStmnLmt[i,j];
					if( i != teamNo && j != playerNo && j != PL_KEEPER ) {
						pScr.PlSetPhase( ReplayKpPlPhase[i,j], 0, 0 );
						pScr.aiPtsActRepeatFlag = true;
						pScr.plAiPtsAct = ReplayKpAIPtsAct[i,j];
					}
				}
			}
		}
	}

	public void AllPlBackOrgStmn()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.GetStamina().CurrStamina = ReplayKpOrgStmnCrr[i,j];
					pScr.GetStamina().LmtStamina = ReplayKpOrgStmnLmt[i,j];
				}
			}
		}
	}

	/// <summary>
	/// Applies the flag only to players outside team teamNo whose index is not playerNo.
	/// </summary>
	public void AllPlSetReplayCollOff( int teamNo, int playerNo, bool flag )
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				if( i != teamNo && j != playerNo ) {
					PlayerScript pScr = PlayerScrs[i,j];
					if( pScr != null ) {
						pScr.replayCollOff = flag;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets both the live body-hit switch and the replay copy, so the pair loop stops pushing this
	/// player.
	/// </summary>
	public void SetPlDmgDisable( int teamNo, int playerNo, bool flag )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.bodyHitDisable = flag;
			pScr.replayNoBodyHit = flag;
		}
	}

	public void SetReplayForceIdleMot( int teamNo, int playerNo )
	{
		PlayerScript pScr = PlayerScrs[teamNo,playerNo];
		if( pScr != null ) {
			pScr.SetAnimNo( ChrAnimNo.PlIdle, 1.0f );
		}
	}

	/// <summary>
	/// With flag true, every player except the one given gets one-two collision off, which makes
	/// SubBallHit0Check skip them unless they are keepers. With flag false, everyone is cleared.
	/// </summary>
	public void SetOneTwoPassCollOff( int tmNo, int plNo, bool flag )
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					if( flag ) {
						if( i == tmNo && j == plNo ) {
							pScr.collOffOneTwoFlag = false;
						}
						else {
							pScr.collOffOneTwoFlag = true;
						}
					}
					else {
						pScr.collOffOneTwoFlag = false;
					}
				}
			}
		}
	}

	public void AllPlSetBaseballCollOff( bool flag )
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.replayCollOff = flag;
				}
			}
		}
	}

	/// <summary>
	/// Sets AI kind 1 for all players, type 1 for keepers and type 0 for everyone else.
	/// </summary>
	public void PlAIFormationSet()
	{
		for( int i=0; i<TEAM_NUM; i++ ) {
			for( int j=0; j<TEAM_PLAYER_NUM; j++ ) {
				PlayerScript pScr = PlayerScrs[i,j];
				if( pScr != null ) {
					pScr.SetAIKind( 1 );	//AI_KIND
					if( j == 0 ) {
						pScr.SetAIType( 1 );	//AI_TYPE
					}
					else {
						pScr.SetAIType( 0 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Takes the first three present players of each team, by slot order, and places one deep near
	/// each goal, one halfway between the own goal and the ball, and one level with the ball. With
	/// the ball at (20, 10), team 0's second player goes to (10, -7.5) and team 1's to (10, 17.5).
	/// Each team needs at least three present players.
	/// </summary>
	public void PlAIFormThrowInSet( int team, Vector3 ballPos )
	{
		PlayerScript[] plScr0 = new PlayerScript[3];
		PlayerScript[] plScr1 = new PlayerScript[3];
		PlayerScript plScr;
		int ctr = 0;
		for( int plno=0; plno<TEAM_PLAYER_NUM; ++plno ) {
			plScr = PlayerScrs[0,plno];
			if( plScr != null ) {
				plScr0[ctr] = plScr;
				ctr++;
			}
			if( ctr == plScr0.Length ) {
				break;
			}
		}
		ctr = 0;
		for( int plno=0; plno<TEAM_PLAYER_NUM; ++plno ) {
			plScr = PlayerScrs[1,plno];
			if( plScr != null ) {
				plScr1[ctr] = plScr;
				ctr++;
			}
			if( ctr == plScr1.Length ) {
				break;
			}
		}
		
		plScr0[0].transform.position = new Vector3( 0, 0, -24.0f );
		plScr1[0].transform.position = new Vector3( 0, 0, 24.0f );
		
		if( team == 0 ) {
			plScr0[1].transform.position = new Vector3( ballPos.x/2, 0, -25+Mathf.Abs(-25-ballPos.z)/2);
			plScr1[1].transform.position = new Vector3( ballPos.x/2, 0, 25-Mathf.Abs(25-ballPos.z)/2);
			
			plScr0[2].transform.position = new Vector3( 0, 0, ballPos.z );
			plScr1[2].transform.position = new Vector3( 0, 0, ballPos.z );
		}
		else {
			plScr0[1].transform.position = new Vector3( ballPos.x/2, 0, -25+Mathf.Abs(-25-ballPos.z)/2);
			plScr1[1].transform.position = new Vector3( ballPos.x/2, 0, 25-Mathf.Abs(25-ballPos.z)/2);

			plScr0[2].transform.position = new Vector3( 0, 0, ballPos.z );
			plScr1[2].transform.position = new Vector3( 0, 0, ballPos.z );
		}
	}
	
	/// <summary>
	/// Hides the player and empties both slots, so every later loop treats that position as
	/// missing.
	/// </summary>
	public void PlayerSendOff( int teamNo, int playerNo )
	{
		if( PlayerGos[teamNo,playerNo] != null ) {
			PlayerGos[teamNo,playerNo].SetActive( false );
			PlayerGos[teamNo,playerNo] = null;
			PlayerScrs[teamNo,playerNo] = null;
		}
	}
	
	/// <summary>
	/// Returns 0 for an empty slot; otherwise it returns what the model manager's override binding
	/// returns.
	/// </summary>
	public int OverridePlayerAnim( int teamNo, int playerNo, CharaLoadData.CharaAnimType animType, string animationName )
	{
		var targetScr = PlayerScrs[teamNo,playerNo];
		if (targetScr == null) return 0;
		return ChrModelManager.I.BindOverrideAnimation(targetScr.gameObject, animType, animationName, true);
	}

	//2017_1114：方針変更　仕合中の全員変更は指定アニメ
	private void ChangePlayerAnim( CharaLoadData.CharaAnimType animType )
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				PlayerScript pScr = PlayerScrs[tmNo,plNo];
				if( pScr == null ) {
					continue;
				}
				ChrModelManager.I.BindAnimation( pScr.gameObject, animType, null, true );
			}
		}
	}

	//2017_1114：方針変更　仕合中の全員変更は指定アニメ
	public void ChangePlayerAnimInGame()
	{
		ChangePlayerAnim( CharaLoadData.CharaAnimType.InGame );
	}
	
	//2017_1114：ゲームシーン向けイベント系
	private void ChangePlayerAnimEv( CharaLoadData.CharaAnimType animType )
	{
		ChangePlayerAnim( animType );
	}

	//2017_1114：開幕
	public void ChangePlayerAnimOpening()
	{
		ChangePlayerAnimEv( CharaLoadData.CharaAnimType.InGameOpening );
	}
	
	//2017_1114：リザルト
	public void ChangePlayerAnimResult()
	{
		ChangePlayerAnimEv( CharaLoadData.CharaAnimType.InGameResult );
	}
	
	//2017_1114：ハーフタイム
	public void ChangePlayerAnimHalfTime()
	{
		ChangePlayerAnimEv( CharaLoadData.CharaAnimType.CheerHalfTime );
	}

	public GameObject GetIconRootGo()
	{
		return IconRootGo;
	}

	/// <summary>
	/// A player number from 0 to 10 resets that player only; any other value, including the default
	/// -1, resets the whole team.
	/// </summary>
	public void GoodAreaCorrectionReset( int playerTm, int playerNo=-1 )
	{
		if (0 <= playerNo && playerNo < TEAM_PLAYER_NUM)
		{
			//一人処理
			var pScr = PlayerScrs[playerTm,playerNo];
			if( pScr != null ) {
				pScr.goodAreaDownCorrection();
				pScr.categoryPositionSet();
			}
		}
		else
		{
			//全員
			for( int pl=0; pl<TEAM_PLAYER_NUM; ++pl ) {
				var pScr = PlayerScrs[playerTm,pl];
				if( pScr != null ) {
					pScr.goodAreaDownCorrection();
					pScr.categoryPositionSet();
				}
			}
		}
	}

	// buffer etc
	private System.Collections.Generic.Dictionary<string, GameObject> actionSkillOmenEffects;
	public void SetActionSkillOmenEffects( System.Collections.Generic.Dictionary<string, GameObject> effects )
	{
		actionSkillOmenEffects = effects;
	}

	//ーーーーーーーーーーーーーーーーーーーーーー

	public GameObject GetActionSkillOmenEffect( PlayerScript plScr, int actionSkillId, int index )
	{
		var actionSkillOmenEffectParam = GameMgrScr.GetActionSkillOmenEffectParam(plScr.Param, actionSkillId );
		if( actionSkillOmenEffectParam != null ) {
			var effectName = actionSkillOmenEffectParam.GetEffectName( index );
			if( effectName != null ) {
				return actionSkillOmenEffects.GetValueOrNull( effectName );
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Tests a point 1 unit above pos against the same viewport limits as control selection: in
	/// front of the camera, y within -0.05 to 1.05, and x within 0.05 to 0.95.
	/// </summary>
	public bool PlIsInScreen( Vector3 pos )
	{
		bool ret = true;
		
		pos.y += 1;
		Vector3 scr = CameraScr.WorldToViewportPoint( pos );
		if( scr.z < 0 || scr.y < -0.05f || scr.y > 1.05f ) {
			ret = false;
		}
		else if( scr.x < 0.05f || scr.x > 0.95f ) {
			ret = false;
		}
		
		return ret;
	}


	/// <summary>
	/// Teams flagged as ball-keep-only are skipped while nobody holds the ball. Every other team
	/// with a stored player index has that player's auto-skill disable turned off. The priority
	/// player is then recomputed from scratch.
	/// </summary>
	public void UpdateAutoSkillInfo()
	{
		//自動キックスキル
		for( int team=0; team<TEAM_NUM; ++team ) {
			if( teamAutoActionSkillDisableBallKeep[team] && !IsBallKeepPlayer() ) {
				continue;	//次のチーム
			}
			if( teamAutoActionSKillDisable[team] != -1 ) {
				PlayerScript pScr = GetPlayerScr( team, teamAutoActionSKillDisable[team] );
				if( pScr != null ) {
					pScr.AutoActionSKillDisableOff( false );
				}
			}
		}
		
		//ボール持ち優先入力プレイヤーNo(入力有効化でnoにならないようにinitは毎フレーム)
		PlAutoActionSkillInvPri();
	}
	
	/// <summary>
	/// Per team, the player whose automatic skill is disabled, with -1 meaning none; StartSub
	/// resets these.
	/// </summary>
	public int[] teamAutoActionSKillDisable = new int[TEAM_NUM];
	public bool[] teamAutoActionSKillDisableReserve = new bool[TEAM_NUM];
	public bool[] teamAutoActionSkillDisableBallKeep = new bool[TEAM_NUM];
	public bool allAutoActionSKillDisable;
	public int[] PlAutoActionSkillInvEnableNo = new int[2];
	public bool PlAutoActionSkillInvEnableOff;

	//自動発動スキルの優先プレイヤー(ボールに近い順)
	public void PlAutoActionSkillInvPri()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			bool found = false;
			PlAutoActionSkillInvEnableNo[tmNo] = PL_NONE;
			for( int rank=0; rank<TEAM_PLAYER_NUM; ++rank ) {
				PlayerScript pScr = GetTBallDistXZRankPlScr( tmNo, rank );
				if( pScr == null ) {
					continue;
				}
				for( int i=0; i<pScr.actionSkillInvocationList.Length; ++i ) {
					int sklId = pScr.actionSkillInvocationList[i];
					int sklType = pScr.GetActionSkillType( sklId );
					if( ( sklType & 0x2000 ) != 0 ) {
						if( pScr.actionSkillExCheck( sklId ) >= 0 ) {
							PlAutoActionSkillInvEnableNo[tmNo] = pScr.GetPlayerNo();
							found = true;
							break;
						}
					}
				}
				if( found ) {
					break;
				}
			}
		}
	}

	//だるまさんが転んだ状態をリセットする
	public void ResetDogFight()
	{ 
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				if( PlayerScrs[tmNo,plNo] == null
					|| !PlayerScrs[tmNo,plNo].gameObject.activeSelf
				) {
					continue ;
				}
				PlayerScrs[tmNo,plNo].ResetPlDogFightSts();
				PlayerScrs[tmNo,plNo].ResetPlDogFightTimer();
			}
		}
	}

	/// <summary>
	/// Clears the pass-steal flag on every active player; it also runs on every keep.
	/// </summary>
	public void ResetPassRobBall()
	{
		for( int tmNo=0; tmNo<TEAM_NUM; ++tmNo ) {
			for( int plNo=0; plNo<TEAM_PLAYER_NUM; ++plNo ) {
				if( PlayerScrs[tmNo,plNo] == null
					|| !PlayerScrs[tmNo,plNo].gameObject.activeSelf
				) {
					continue ;
				}
				PlayerScrs[tmNo,plNo].aiPassRobBall = false;
			}
		}
	}
}
