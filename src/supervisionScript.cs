/*
 * Runs coach-style orders during a match. Each order index is applied to or removed from team 0 or
 * team 1. An order switches one formation or style value on the formation manager, or records an
 * ORDER_TYPE. It also moves team-wide rate multipliers on the player manager when related orders
 * are already in use on the same or the opposing side. Update waits for the game manager to report
 * ready, then fetches the player and formation managers and runs InitSub, which clears all order
 * state and loads three AI order slots from the enemy team's match data. After that, on each frame
 * where CPU orders and match orders are enabled and the game is not paused, every slot waits its
 * interval and rolls a percentage chance. On success it applies its order to team 1 for a fixed
 * time, then removes it. Within this class, only SupervisionOrder changes those manager values,
 * and the five flag matrices record which deltas it added so that removal subtracts exactly those.
 */
using UnityEngine;
using Soccer.InGame;

/// <summary>
/// 監督指示スクリプト
/// </summary>

public class supervisionScript : Singleton<supervisionScript>
{
	/******************************************************************************
	 * ENUM
	 *****************************************************************************/
	public enum ORDER_STATUS
	{
		/// <summary>
		/// A slot is NONE while it waits to roll and USE while its order is applied. FREE shares
		/// the value 0 with NONE, so it is the same state and the NONE case in Update also handles
		/// it.
		/// </summary>
		NONE	= 0,
		USE		= 1,
		FREE	= NONE,	// 使用可能
	}


	/// <summary>
	/// Values stored per team in supervisionOrder. These numbers are not the indices
	/// SupervisionOrder takes: index 3 records FORMATION_FRONT (1) and index 27 records
	/// SHOOT_RATE_UP1 (5). Indices 1, 2, 5 to 8, 10, 11, 14 to 17 and 19 to 26 record nothing here.
	/// </summary>
	public enum ORDER_TYPE
	{
		/// <summary>
		/// Written back whenever an order that records a type is removed, and set for both teams by
		/// InitSub.
		/// </summary>
		NONE					=	0,

		/// <summary>
		/// FORMATION_CENTER is recorded by both index 4 and index 13, and FORMATION_WIDE by both
		/// index 9 and index 18.
		/// </summary>
		FORMATION_FRONT			=	1,
		FORMATION_CENTER		=	2,
		FORMATION_WIDE			=	3,
		FORMATION_BACK			=	4,
		
		/// <summary>
		/// Indices 27 to 42 map in order onto SHOOT_RATE_UP1 through MARK_RATE_UP2, so the stored
		/// value is the index minus 22. For example, index 35 records 13, SHOOT_BLOCK_RATE_UP1.
		/// </summary>
		SHOOT_RATE_UP1			=	5,
		SHOOT_RATE_UP2			=	6,
		
		PASS_RATE_UP1			=	7,
		PASS_RATE_UP2			=	8,
		
		DRIBBLE_RATE_UP1		=	9,
		DRIBBLE_RATE_UP2		=	10,
		
		SPACE_RUN_RATE_UP1		=	11,
		SPACE_RUN_RATE_UP2		=	12,
		
		SHOOT_BLOCK_RATE_UP1	=	13,
		SHOOT_BLOCK_RATE_UP2	=	14,
		
		PASS_BLOCK_RATE_UP1		=	15,
		PASS_BLOCK_RATE_UP2		=	16,
		
		DRIBBLE_BLOCK_RATE_UP1	=	17,
		DRIBBLE_BLOCK_RATE_UP2	=	18,
		
		MARK_RATE_UP1			=	19,
		MARK_RATE_UP2			=	20,
		
		/// <summary>
		/// The same offset continues for indices 43 to 50: 43 records OVERLAP (21), 46 records
		/// NO_PRESSING (24) and 50 records ACTION_SKILL_RATE_DOWN (28).
		/// </summary>
		OVERLAP					=	21,
		
		DF_LINE_BACK			=	22,
		DF_LINE_FRONT			=	23,
		
		NO_PRESSING				=	24,
		PRESSING_ONLY			=	25,

		/// <summary>
		/// CHARGE and the two action skill values change no rates in this class; their cases only
		/// flag the order and record the type.
		/// </summary>
		CHARGE					=	26,

		ACTION_SKILL_RATE_UP	=	27,
		ACTION_SKILL_RATE_DOWN	=	28,
	}


	/******************************************************************************
	 * 定数
	 *****************************************************************************/
	private const int TEAM_NUM				=	2;
	/// <summary>
	/// Team subscripts for every per-team array. Cases reach the other side with 1-teamNO, so
	/// teamNO must be 0 or 1 or the opponent subscript falls outside the arrays.
	/// </summary>
	private const int TEAM0					=	0;
	private const int TEAM1					=	1;

	private const int TEAM_PLAYER_NUM		=	11;
	/// <summary>
	/// Number of AI order slots; InitSub fills each from the same position of the enemy team's id,
	/// rate and time arrays.
	/// </summary>
	private const int ORDER_MAX_NUM			=	3;
	/// <summary>
	/// Row count of the flag matrices, covering indices 0 to 50. SupervisionOrder handles 1 to 50,
	/// and no case sets row 0.
	/// </summary>
	private const int ORDER_KIND_MAX_NUM	=	51;
	/// <summary>
	/// Seconds an AI order stays applied after a successful roll; the USE branch counts orderTimer
	/// down from this value.
	/// </summary>
	private const float ORDER_USE_TIME		=	15f;


	/******************************************************************************
	 * プロパティ
	 *****************************************************************************/
	//試合情報
	private GameManagerScript GameMgrScr;
	//選手情報
	private PlayerManagerScript PlMgrScr;
	//フォーメーション情報
	private FormManager FormMgrScr;
	//時間
	public TimeManager TimeMgr;

	//初期化段階
	private bool mInitPhase;
	private int mSpvOrderTmp;

	// それぞれのチームの現在の監督指示
	public ORDER_TYPE[] supervisionOrder = new ORDER_TYPE[TEAM_NUM];

	//監督指示の状況
	public bool[,] supervisionOrder0 = new bool[ORDER_KIND_MAX_NUM, TEAM_NUM];			//使用状況
	/// <summary>
	/// Set for [index, team] when that order, at apply time, found its related same-team order in
	/// use and moved one of its own team's rates by 0.05. Removal reverses the 0.05 only if this
	/// flag is set.
	/// </summary>
	private bool[,] supervisionOrder1 = new bool[ORDER_KIND_MAX_NUM, TEAM_NUM];			//効果中
	/// <summary>
	/// Same rule for the larger 0.1 change to the order's own team. It can be set together with the
	/// row above, giving a combined 0.15.
	/// </summary>
	private bool[,] supervisionOrder2 = new bool[ORDER_KIND_MAX_NUM, TEAM_NUM];			//効果増幅中
	/// <summary>
	/// Set when the order, at apply time, found a specific order in use on the other team and cut
	/// one of that team's rates by 0.05. Removal adds the 0.05 back only if this flag is set.
	/// </summary>
	private bool[,] supervisionOrder3 = new bool[ORDER_KIND_MAX_NUM, TEAM_NUM];			//弱点効果中
	/// <summary>
	/// Same as the row above with a 0.1 cut. Both rows can be set for one order, cutting the
	/// opponent's rate by 0.15 in total.
	/// </summary>
	private bool[,] supervisionOrder4 = new bool[ORDER_KIND_MAX_NUM, TEAM_NUM];			//弱点効果増幅中

	//AI監督指示
	public int[] orderType			= new int[ORDER_MAX_NUM];
	/// <summary>
	/// Chance out of 100 for each roll. Update compares Random.Range(0, 100), which yields 0 to 99,
	/// against it. A rate of 30 succeeds on 30 of the 100 values, 0 never succeeds, and 100 or more
	/// always does.
	/// </summary>
	public int[] orderRate			= new int[ORDER_MAX_NUM];
	/// <summary>
	/// Seconds of DeltaTime3D a waiting slot must accumulate before it rolls; filled from the enemy
	/// team's order times.
	/// </summary>
	public float[] orderInterval	= new float[ORDER_MAX_NUM];
	/// <summary>
	/// Counts up while the slot waits and down from ORDER_USE_TIME while its order is applied.
	/// </summary>
	public float[] orderTimer		= new float[ORDER_MAX_NUM];
	/// <summary>
	/// Per-slot state; InitSub resets every slot to NONE with a zero timer.
	/// </summary>
	public ORDER_STATUS[] orderStatus	= new ORDER_STATUS[ORDER_MAX_NUM];


	/******************************************************************************
	 * 初期化
	 *****************************************************************************/
	protected override void Init()
	{
		// Only the base singleton setup; manager references are taken later in Start and Update.
		base.Init();
	}


	/******************************************************************************
	 * 開始処理
	 *****************************************************************************/
	void Start()
	{
		//試合情報
		GameMgrScr = Singleton< GameManagerScript >.I;
		//ゲーム時間
		TimeMgr = Singleton< TimeManager >.I;

		//初期化段階
		mInitPhase = false;
	}


	/******************************************************************************
	 * 更新処理
	 *****************************************************************************/
	void Update()
	{
		//初期化段階
		if( !mInitPhase )
		{
			//マネージャー準備
			if( GameMgrScr.IsGameMgrReady() )
			{
				//選手情報
				PlMgrScr = Singleton< PlayerManagerScript >.I;
				//フォーメーション情報
				FormMgrScr	= Singleton< FormManager >.I;
				//初期化手続き完了
				mInitPhase	= true;

				// Runs once, on the first frame where the game manager is ready. mInitPhase turns
				// true only after PlMgrScr and FormMgrScr are set, so the AI loop in the else
				// branch, which calls SupervisionOrder and uses both, never runs without them.
				InitSub();
			}
		}
		else
		{
			//監督指示なしならここまで
			if( !PlMgrScr.IsCpuSpvEnable() ) return;

			//ゲーム一時停止中ならここまで
			if( GameMgrScr.IsGamePause() ) return;
			
			//マスターデータ設定ONOFF
			//マッチ　監督指示
			if( !GameMgrScr.IsMtcSvOrderEnable() ) return;
			
			// Each slot runs on its own, so up to three AI orders can be applied to team 1 at
			// once. The early returns above freeze every timer while any check fails, and orders
			// already applied stay applied during that time.
			for( int i=0 ; i < ORDER_MAX_NUM ; i++ )
			{
				// Two-state cycle per slot: NONE accumulates time and rolls, and USE holds the
				// order for ORDER_USE_TIME and then removes it.
				switch( orderStatus[i] )
				{
					case( ORDER_STATUS.NONE ):
						// With an interval of 10, the slot rolls on the first frame its
						// accumulated time exceeds 10 seconds. With an interval of 0, it rolls on
						// every frame once any positive delta has been added.
						orderTimer[ i ] += TimeMgr.DeltaTime3D;
						if( orderTimer[ i ] > orderInterval[ i ] )
						{
							// Integer overload with an exclusive upper bound, so rand is 0 to 99.
							int rand = Random.Range( 0 , 100 );
							if( rand < orderRate[ i ] )
							{
								// The state and timer change before the order is applied, so the
								// countdown starts on the next frame.
								orderStatus[ i ] = ORDER_STATUS.USE;
								orderTimer[ i ] = ORDER_USE_TIME;
								
								// orderType holds the raw id from the enemy team's data and is
								// passed straight through as a SupervisionOrder index. AI orders
								// always target TEAM1.
								SupervisionOrder( orderType[ i ] , true , TEAM1 );
								
							}
							else
							{
								// A failed roll restarts the wait, so the next chance comes after
								// another full interval. With interval 10 and rate 30, the slot
								// tries roughly every 10 seconds with a 30 percent chance each
								// time.
								orderTimer[ i ] = 0f;
							}

						}
						
						break;
					
					// Reached only after a successful roll; the order stays applied until the
					// countdown ends.
					case( ORDER_STATUS.USE ):
						// Counts down from 15, and the order is removed on the first frame the
						// timer drops below zero, so it lasts just over 15 seconds of DeltaTime3D.
						orderTimer[ i ] -= TimeMgr.DeltaTime3D;
						if( orderTimer[ i ] < 0f )
						{
							// Back to waiting from zero, so after removal the next roll needs
							// another full interval.
							orderStatus[ i ] = ORDER_STATUS.NONE;
							orderTimer[ i ] = 0f;

							// Uses the same index and team as the apply call, which lets
							// SupervisionOrder find and undo the deltas it flagged for that order.
							SupervisionOrder( orderType[ i ] , false , TEAM1 );
						}
					
						break;

				}
			}
		}
	}


	/// <summary>
	/// Resets this class's order state for both teams and reloads the AI slots. It writes only
	/// fields of this class; it does not touch the rate or formation values held by the player and
	/// formation managers.
	/// </summary>
	private void InitSub()
	{
		// Clears all 51 rows of all five matrices for both teams.
		for( int i=0 ; i<ORDER_KIND_MAX_NUM ; ++i )
		{
			supervisionOrder0[i,TEAM0] = false;
			supervisionOrder0[i,TEAM1] = false;
			supervisionOrder1[i,TEAM0] = false;
			supervisionOrder1[i,TEAM1] = false;
			supervisionOrder2[i,TEAM0] = false;
			supervisionOrder2[i,TEAM1] = false;
			supervisionOrder3[i,TEAM0] = false;
			supervisionOrder3[i,TEAM1] = false;
			supervisionOrder4[i,TEAM0] = false;
			supervisionOrder4[i,TEAM1] = false;
		}

		// orderType, orderRate and orderInterval are not cleared here; the SPVOrderAISet calls
		// below overwrite them for all three slots.
		for( int i=0 ; i<ORDER_MAX_NUM ; ++i )
		{
			orderStatus[i] = ORDER_STATUS.NONE;
			orderTimer[i] = 0f;
		}
		
		supervisionOrder[TEAM0] = ORDER_TYPE.NONE;
		supervisionOrder[TEAM1] = ORDER_TYPE.NONE;

		int orderId;
		int rate;
		int time;

		//AI監督指示設定
		orderId	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderIds[0];
		// The enemy team's id, rate and time arrays are read at positions 0, 1 and 2, so each
		// needs at least three entries.
		rate	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderRates[0];
		time	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderTimes[0];
		// Slot 0 takes the entries at position 0 of each array; the integer time becomes the
		// slot's float interval.
		SPVOrderAISet( 0 , orderId , rate , time );
		
		orderId	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderIds[1];
		rate	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderRates[1];
		time	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderTimes[1];
		SPVOrderAISet( 1 , orderId , rate , time );
		
		orderId	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderIds[2];
		rate	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderRates[2];
		time	= GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.supervisionOrderTimes[2];
		SPVOrderAISet( 2 , orderId , rate , time );
	}
	
	/// <summary>
	/// Public reset that reruns InitSub, then looks up the scene object named Supervision and calls
	/// UIInit on its SupervisionUIScript. The lookup runs on every call and needs an active object
	/// of that name carrying that component.
	/// </summary>
	public void SPVReinit()
	{
		InitSub();
		GameObject.Find("Supervision").GetComponent<SupervisionUIScript>().UIInit();
	}
	
	//AI監督指示の設定
	public void SPVOrderAISet( int No , int type , int rate , float times )
	{
		// Stores one slot's settings with no range checks, so No must be 0 to 2. It leaves the
		// slot's status and timer as they are.
		orderType[No]	 = type;
		orderRate[No]	 = rate;
		orderInterval[No]	 = times;
	}

	//監督指示
	public void SupervisionOrder( int index , bool apply , int teamNO = 0 )
	{
		// 実行ログを残す
		if( apply )
		{
			// Only apply calls are logged, and logging happens before the switch, so an index with
			// no matching case is still recorded as an event.
			GameMgrScr.MtcAddEventSVOrder( teamNO , index);
		}
		
		// Each case follows one pattern. On apply it sets the in-use flag and switches one
		// formation value or records an ORDER_TYPE; where it has related orders, it checks their
		// in-use flags and applies each bonus or penalty under its own flag. On removal it clears
		// the in-use flag, restores the value and reverts only the flagged deltas. The checks run
		// only at apply time, so a related order applied later takes the bonus in its own case
		// instead. An index with no case changes nothing.
		switch( index )
		{
		// For orders 1 and 2 on one team: applying 1 first finds 2 not in use, so there is no
		// bonus. Applying 2 then finds 1 in use, so case 2 sets its own flag and adds 0.05 to
		// teamOfenseRate. Removing 1 subtracts nothing, and removing 2 subtracts the 0.05,
		// returning the rate to where it started.
		case 1:
			if(apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffDefBalance[teamNO] = 3;
				if( supervisionOrder0[2,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				// Restores the balance from the first tactics entry of the team's info, not from
				// whatever value was there before the apply.
				FormMgrScr.OffDefBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
			}
			break;
		// Related to 1 for the 0.05 bonus and to 3 for the 0.1 bonus. With both in use at apply
		// time, teamOfenseRate rises by 0.15.
		case 2:
			if(apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffDefBalance[teamNO] = 4;
				if( supervisionOrder0[1,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[3,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffDefBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.1f;
				}
			}
			break;
		// Records FORMATION_FRONT instead of changing a formation value. It takes the 0.1 own
		// bonus from 2 and cuts the opponent's teamDefenseRate by 0.05 if the opponent has 11 in
		// use.
		case 3:
			if(apply) {
				supervisionOrder0[index,teamNO] = true;
				// supervisionOrder holds one value per team, so each apply that records a type
				// overwrites it and each such removal sets it to NONE.
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_FRONT;
				if( supervisionOrder0[2,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.1f;
				}
				// 1-teamNO selects the other team; for teamNO 1 this reads row 11 of team 0.
				if( supervisionOrder0[11,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Either of two opposing orders triggers each penalty: 15 or 17 for 0.05, and 14 or 16 for
		// 0.1. With 15 and 14 both in use on the opponent, its teamDefenseRate falls by 0.15.
		case 4:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_CENTER;
				if( supervisionOrder0[15,1-teamNO] || supervisionOrder0[17,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[14,1-teamNO] || supervisionOrder0[16,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets OffBalance to 3. Order 6 gives the own 0.05 bonus, and an opponent with 16 in use
		// loses 0.05 of teamDefenseRate.
		case 5:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 3;
				if( supervisionOrder0[6,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[16,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				// OffBalance is restored from the second tactics entry of the team's info.
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[1];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffBalance to 4, with 5 as the related own order. Opponent orders 22 and 21 give
		// the 0.05 and 0.1 defence cuts.
		case 6:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 4;
				if( supervisionOrder0[5,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[22,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[21,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[1];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets OffBalance to 1, with 8 as the related own order; opponent order 14 gives the 0.05
		// cut.
		case 7:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 1;
				if( supervisionOrder0[8,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[14,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[1];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffBalance to 0, with 7 as the related own order. Opponent 15 or 13 gives the 0.05
		// cut and 16 gives the 0.1 cut.
		case 8:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 0;
				if( supervisionOrder0[7,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[15,1-teamNO] ||supervisionOrder0[13,1-teamNO]  ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[16,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[1];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Records FORMATION_WIDE and has only an opponent penalty, triggered by 13.
		case 9:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_WIDE;
				if( supervisionOrder0[13,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffDefBalance to 1. With 11 in use, the 0.05 bonus goes to the team's own
		// teamDefenseRate rather than its offence rate.
		case 10:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffDefBalance[teamNO] = 1;
				if( supervisionOrder0[11,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffDefBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
			}
			break;
		// Sets OffDefBalance to 0. Bonuses from 10 (0.05) and 12 (0.1) both go to teamDefenseRate,
		// so with both active it rises by 0.15.
		case 11:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffDefBalance[teamNO] = 0;
				if( supervisionOrder0[10,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[12,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffDefBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.1f;
				}
			}
			break;
		// Records FORMATION_BACK. Order 11 gives the 0.1 own defence bonus, and an opponent with 3
		// in use loses 0.05 of teamOfenseRate.
		case 12:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_BACK;
				if( supervisionOrder0[11,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[3,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Records FORMATION_CENTER, the same type as index 4; an opponent with 4 in use loses 0.05
		// of teamOfenseRate.
		case 13:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_CENTER;
				if( supervisionOrder0[4,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffBalance to 3 like index 5, but its effects are defensive. Related order 15 adds
		// 0.05 to own teamDefenseRate, and an opponent with 22 in use loses 0.05 of
		// teamOfenseRate.
		case 14:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 3;
				if( supervisionOrder0[15,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[22,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffBalance to 4, with 14 as the related own order. Opponent 6 gives the 0.05
		// offence cut and opponent 5 gives the 0.1 cut.
		case 15:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 4;
				if( supervisionOrder0[14,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[6,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[5,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets OffBalance to 1, with 17 as the related own order; opponent 7 gives the 0.05
		// offence cut.
		case 16:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 1;
				if( supervisionOrder0[17,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[7,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffBalance to 0, with 16 as the related own order. Opponent 8 gives the 0.05 cut
		// and opponent 7 gives the 0.1 cut.
		case 17:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffBalance[teamNO] = 0;
				if( supervisionOrder0[16,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[8,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[7,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffBalance[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[0];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Records FORMATION_WIDE like index 9. Opponent 43 gives the 0.05 cut and opponent 9 the
		// 0.1 cut on teamOfenseRate.
		case 18:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.FORMATION_WIDE;
				if( supervisionOrder0[43,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[9,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets OffStyle to 1. Related order 20 raises own teamKeepRate, and an opponent with 25 in
		// use loses 0.05 of teamStaminaLmtRate.
		case 19:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffStyle[teamNO] = 1;
				if( supervisionOrder0[20,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[25,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				// OffStyle is restored from the third tactics entry of the team's info.
				FormMgrScr.OffStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[2];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffStyle to 0. It has two own bonuses to teamKeepRate, 0.05 from 19 and 0.1 from
		// 30. Opponent orders 26 and 25 lower the opponent's teamStaminaLmtRate by 0.05 and 0.1.
		case 20:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffStyle[teamNO] = 0;
				if( supervisionOrder0[19,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.05f;
				}
				// Case 30 also adds 0.1 to teamKeepRate when 20 is in use. Each flag is stored on
				// its own order's row, so each bonus is undone only by removing the order that set
				// it.
				if( supervisionOrder0[30,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[26,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[25,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[2];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamStaminaLmtRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets OffStyle to 3. Related order 22 raises own teamShootRate, and an opponent with 23
		// in use loses 0.05 of teamDefenseRate.
		case 21:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffStyle[teamNO] = 3;
				if( supervisionOrder0[22,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamShootRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[23,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[2];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamShootRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets OffStyle to 4, with 21 as the related own order. Opponent 24 gives the 0.05 defence
		// cut and opponent 23 the 0.1 cut.
		case 22:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.OffStyle[teamNO] = 4;
				if( supervisionOrder0[21,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamShootRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[24,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[23,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.OffStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[2];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamShootRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets DefStyle to 1. Related order 24 adds 0.05 to own defence, and an opponent with 19
		// in use loses 0.05 of offence.
		case 23:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.DefStyle[teamNO] = 1;
				if( supervisionOrder0[24,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[19,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				// DefStyle is restored from the fourth tactics entry of the team's info.
				FormMgrScr.DefStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[3];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets DefStyle to 0, with 23 as the related own order. Opponent 20 gives the 0.05 offence
		// cut and opponent 19 the 0.1 cut.
		case 24:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.DefStyle[teamNO] = 0;
				if( supervisionOrder0[23,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[20,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[19,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.DefStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[3];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Sets DefStyle to 3, with 26 as the related own order; opponent 21 gives the 0.05 offence
		// cut.
		case 25:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.DefStyle[teamNO] = 3;
				if( supervisionOrder0[26,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[21,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.DefStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[3];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Sets DefStyle to 4. Own defence rises 0.05 with 25 and 0.1 with 42, and opponent offence
		// falls 0.05 with 22 and 0.1 with 21.
		case 26:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				FormMgrScr.DefStyle[teamNO] = 4;
				if( supervisionOrder0[25,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[42,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[22,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[21,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				FormMgrScr.DefStyle[teamNO] = GameMgrScr.GameMatchModel.matchInfo.GetTeamInfo(teamNO).tactics[3];
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Record-only from here: this and the later cases record an ORDER_TYPE instead of changing
		// a formation value. Related order 28 adds 0.05 to own teamShootRate, and an opponent with
		// 39 in use loses 0.05 of teamPassCutRate.
		case 27:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SHOOT_RATE_UP1;
				if( supervisionOrder0[28,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamShootRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[39,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamShootRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 27. Opponent orders 39 and 40 cut teamPassCutRate by 0.05 and 0.1.
		case 28:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SHOOT_RATE_UP2;
				if( supervisionOrder0[27,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamShootRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[39,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[40,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamShootRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 30 gives the own teamPassRate bonus; an opponent with 35 in use loses 0.05
		// of teamPassCutRate.
		case 29:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.PASS_RATE_UP1;
				if( supervisionOrder0[30,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[35,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Besides the 0.05 pass bonus from 29, the 0.1 bonus from 20 goes to teamKeepRate.
		// Opponent orders 36 and 35 cut teamPassCutRate by 0.05 and 0.1.
		case 30:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.PASS_RATE_UP2;
				if( supervisionOrder0[29,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[20,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[36,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[35,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 32 raises own teamKeepRate; an opponent with 37 in use loses 0.05 of
		// teamChargeRate.
		case 31:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DRIBBLE_RATE_UP1;
				if( supervisionOrder0[32,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[37,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamChargeRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamChargeRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 31. Opponent 38 gives the 0.05 teamChargeRate cut and opponent 37
		// the 0.1 cut.
		case 32:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DRIBBLE_RATE_UP2;
				if( supervisionOrder0[31,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamKeepRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[38,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamChargeRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[37,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamChargeRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamKeepRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamChargeRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamChargeRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 34 raises own teamSpeedRate; an opponent with 41 in use loses 0.05 of
		// teamChargeRate.
		case 33:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SPACE_RUN_RATE_UP1;
				if( supervisionOrder0[34,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamSpeedRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[41,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamChargeRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamSpeedRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamChargeRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 33, and opponent 42 gives the charge cut. This case has no 0.1
		// effects.
		case 34:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SPACE_RUN_RATE_UP2;
				if( supervisionOrder0[33,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamSpeedRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[42,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamChargeRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamSpeedRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamChargeRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related order 36 adds 0.05 to own teamPassCutRate; an opponent with 27 in use loses 0.05
		// of teamShootRate.
		case 35:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SHOOT_BLOCK_RATE_UP1;
				if( supervisionOrder0[36,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[27,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamShootRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamShootRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 35. Opponent 28 gives the 0.05 teamShootRate cut and opponent 27
		// the 0.1 cut.
		case 36:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.SHOOT_BLOCK_RATE_UP2;
				if( supervisionOrder0[35,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[28,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamShootRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[27,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamShootRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamShootRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamShootRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 38 raises own teamPassCutRate; an opponent with 29 in use loses 0.05 of
		// teamPassRate.
		case 37:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.PASS_BLOCK_RATE_UP1;
				if( supervisionOrder0[38,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[29,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 37. Opponent orders 30 and 29 cut teamPassRate by 0.05 and 0.1.
		case 38:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.PASS_BLOCK_RATE_UP2;
				if( supervisionOrder0[37,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[30,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamPassRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[29,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamPassRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamPassRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamPassRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 40 raises own teamChargeRate; an opponent with 31 in use loses 0.05 of
		// teamKeepRate.
		case 39:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DRIBBLE_BLOCK_RATE_UP1;
				if( supervisionOrder0[40,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamChargeRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[31,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamKeepRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamChargeRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamKeepRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Related own order is 39. Opponent 32 gives the 0.05 teamKeepRate cut and opponent 21 the
		// 0.1 cut.
		case 40:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DRIBBLE_BLOCK_RATE_UP2;
				if( supervisionOrder0[39,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamChargeRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[32,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamKeepRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[21,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamKeepRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamChargeRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamKeepRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamKeepRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Related order 42 raises own teamPassCutRate; an opponent with 34 in use loses 0.05 of
		// teamKeepRate.
		case 41:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.MARK_RATE_UP1;
				if( supervisionOrder0[42,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[34,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamKeepRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamKeepRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Own teamPassCutRate rises 0.05 with 41 and 0.1 with 26, and an opponent with 33 in use
		// loses 0.05 of teamKeepRate. Case 26 also checks 42, so each order of that pair carries
		// its own flag for its own bonus.
		case 42:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.MARK_RATE_UP2;
				if( supervisionOrder0[41,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[26,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamPassCutRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[33,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamKeepRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamPassCutRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamKeepRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Either of two own orders triggers each bonus: 5 or 7 adds 0.05 and 6 or 8 adds 0.1 to
		// teamOfenseRate, so with 5 and 6 in use it rises by 0.15. An opponent with 13 in use
		// loses 0.05 of teamDefenseRate.
		case 43:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.OVERLAP;
				if( supervisionOrder0[5,teamNO] || supervisionOrder0[7,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[6,teamNO] || supervisionOrder0[8,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[teamNO] += 0.1f;
				}
				if( supervisionOrder0[13,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[1-teamNO] -= 0.05f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[teamNO] -= 0.1f;
				}
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[1-teamNO] += 0.05f;
				}
			}
			break;
		// Only opponent penalties: orders 22 and 21 on the other team cut its teamOfenseRate by
		// 0.05 and 0.1.
		case 44:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DF_LINE_BACK;
				if( supervisionOrder0[22,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[21,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// Only opponent penalties: orders 20 and 19 on the other team give the 0.05 and 0.1
		// offence cuts.
		case 45:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.DF_LINE_FRONT;
				if( supervisionOrder0[20,1-teamNO] ) {
					supervisionOrder3[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.05f;
				}
				if( supervisionOrder0[19,1-teamNO] ) {
					supervisionOrder4[index,teamNO] = true;
					PlMgrScr.teamOfenseRate[1-teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder3[index,teamNO] ) {
					supervisionOrder3[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.05f;
				}
				if( supervisionOrder4[index,teamNO] ) {
					supervisionOrder4[index,teamNO] = false;
					PlMgrScr.teamOfenseRate[1-teamNO] += 0.1f;
				}
			}
			break;
		// The deltas run the other way here. Own orders 23 and 24 lower teamStaminaSubRate by 0.05
		// and 0.1, and removal adds them back.
		case 46:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.NO_PRESSING;
				if( supervisionOrder0[23,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamStaminaSubRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder0[24,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamStaminaSubRate[teamNO] -= 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamStaminaSubRate[teamNO] += 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamStaminaSubRate[teamNO] += 0.1f;
				}
			}
			break;
		// Own orders 25 and 26 raise teamDefenseRate by 0.05 and 0.1; there is no opponent effect.
		case 47:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.PRESSING_ONLY;
				if( supervisionOrder0[25,teamNO] ) {
					supervisionOrder1[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.05f;
				}
				if( supervisionOrder0[26,teamNO] ) {
					supervisionOrder2[index,teamNO] = true;
					PlMgrScr.teamDefenseRate[teamNO] += 0.1f;
				}
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
				if( supervisionOrder1[index,teamNO] ) {
					supervisionOrder1[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.05f;
				}
				if( supervisionOrder2[index,teamNO] ) {
					supervisionOrder2[index,teamNO] = false;
					PlMgrScr.teamDefenseRate[teamNO] -= 0.1f;
				}
			}
			break;
		// Flags the order and records CHARGE only; no rate or formation value changes.
		case 48:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.CHARGE;
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
			}
			break;
		// Flags the order and records ACTION_SKILL_RATE_UP only.
		case 49:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.ACTION_SKILL_RATE_UP;
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
			}
			break;
		// Highest handled index; flags the order and records ACTION_SKILL_RATE_DOWN only.
		case 50:
			if( apply) {
				supervisionOrder0[index,teamNO] = true;
				supervisionOrder[teamNO] = ORDER_TYPE.ACTION_SKILL_RATE_DOWN;
			}
			else {
				supervisionOrder0[index,teamNO] = false;
				supervisionOrder[teamNO] = ORDER_TYPE.NONE;
			}
			break;

		}
	}

}
