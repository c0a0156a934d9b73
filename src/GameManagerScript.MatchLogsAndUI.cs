/*
 * Part of the match manager that covers the auto-play button, technical-point scoring and its two
 * logs, event records for the result data, and the loading, showing and releasing of match UI
 * models and effects. Technical points arrive through MtcTechPtsCallBack, raise the running total
 * MtcTechPoint, and go to the goal log, the result log or the on-screen counter depending on their
 * id. The event-log methods only record in a match game outside replay, and they turn a team's
 * player number into a result-data index through T0PlDeckIndexs or T1PlDeckIndexs, which
 * MtcGameResDataAddMember fills. Model and effect UI are queued from asset bundles before use,
 * shown by index with a per-index shown flag, and released by type.
 */
using UnityEngine;
using System;
using Soccer.Common;

//
//GameManagerScript.cs
//ゲーム管理スクリプト
//

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	#region Match

	/// <summary>
	/// Cycles the auto mode; nothing happens unless MtcCfgAutoEnable is true. When manual play is
	/// allowed, presses from manual go: auto at normal speed, then auto with speed-up, then back to
	/// manual. For example, starting with MtcIsAuto and MtcCfgAutoSpeedEnable both false, the first
	/// press sets auto, the second sets speed, and the third clears both. MtcUseAuto is set on
	/// entering auto and is not cleared by this method.
	/// </summary>
	public void MtcAutoBtn()
	{
		if ( MtcCfgAutoEnable == true )
		{
			if ( MtcCfgAutoOnly == false )
			{
				// First press from manual: enter auto with speed-up off; SetPlEnemy receives false
				// for its first argument whenever auto is on.
				if ( !MtcIsAuto )
				{
					MtcIsAuto			=true;
					MtcUseAuto			=true;
					MtcCfgAutoSpeedEnable = false;
					PlMgrScr.SetPlEnemy( false, false );
				}
				else
				{
					if ( !MtcCfgAutoSpeedEnable )
					{
						MtcIsAuto				=true;
						MtcUseAuto				=true;
						MtcCfgAutoSpeedEnable	=true;
						PlMgrScr.SetPlEnemy( false, false );
					}
					else
					{
						// Third press: back to manual, and SetPlEnemy gets true as its first
						// argument only on this path.
						MtcIsAuto				=false;
						MtcCfgAutoSpeedEnable	=false;
						PlMgrScr.SetPlEnemy( true, false );
					}
				}
			}
			else
			{
				// In auto-only mode the player cannot leave auto, so the button just flips the
				// speed-up flag.
				if ( MtcCfgAutoSpeedEnable == true )
				{
					MtcCfgAutoSpeedEnable=false;
				}
				else
				{
					MtcCfgAutoSpeedEnable=true;
				}
			}
		}
	}

	/*-----------------------------------------------------------------------*/
	public bool IsMtcTechPointDisp()
	{
		return MtcTechPointDisp;
	}

	/*-----------------------------------------------------------------------*/
	public void SetMtcTechPointDisp(bool isDisp)
	{
		MtcTechPointDisp=isDisp;
	}

	/*-----------------------------------------------------------------------*/
	public bool IsMtcTechPointRed()
	{
		return MtcTechPointRed;
	}

	/*-----------------------------------------------------------------------*/
	public int		GetMtcTechPointPosIndex()
	{
		return MtcTechPointPosIndex;
	}

	/*-----------------------------------------------------------------------*/
	public MTC_BTN_STS	MtcGetPauseBtnSts()	{ return MtcPauseBtnSts; }
	public MTC_BTN_STS	MtcGetChgBtnSts()	{ return MtcChgBtnSts; }
	public MTC_BTN_STS	MtcGetCamBtnSts()	{ return MtcCamBtnSts; }
	public MTC_BTN_STS	MtcGetAutoBtnSts()	{ return MtcAutoBtnSts; }

	/*-----------------------------------------------------------------------*/
	/* プレイ中かどうか														 */
	/*-----------------------------------------------------------------------*/
	public bool MtcIsInPlay()
	{
		return MtcInPlayFlag;
	}

	/*-----------------------------------------------------------------------*/
	/* Matchの状態															 */
	/*-----------------------------------------------------------------------*/
	public MTC_STATE GetMtcState()
	{
		return MtcState;
	}

	/*-----------------------------------------------------------------------*/
	/* シュートエリアに入った												 */
	/*-----------------------------------------------------------------------*/
	public void MtcPlShootAreaIn()
	{
		// The request is raised only while the ball is in play; this method does not clear it.
		if( MtcInPlayFlag == true )
		{
			MtcTuto_MsgShAreaReq = true;
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ファウルし放題なら落とす */
	/*-----------------------------------------------------------------------*/
	public bool IsOkMtcFoul()
	{
		// True only when the player manager allows fouls, no demo stop is active and the phase is
		// MTC_IN_GAME; any one failing gives false.
		bool retFlag;

		retFlag = false;
		if( (PlMgrScr.IsFoulEnable() == true) &&
			(DemoStopActive == false) &&
			(MtcPhase0 == MATCH_PHASE.MTC_IN_GAME) )
		{
			retFlag = true;
		}

		return retFlag;
	}

	/*-----------------------------------------------------------------------*/
	/*テクニカルポイント入手イベントコールバック							 */
	/*-----------------------------------------------------------------------*/
	public void MtcTechPtsCallBack(GameTechPtsData techPtsData)
	{
		// Sorts an awarded technical point by its id into one of three groups. Goal-type ids add
		// to the total and append to the goal log; result-type ids add to the total and append to
		// the result log; in-play action ids add to the total and update the on-screen counter. An
		// id outside all three groups changes nothing.
		bool appendEntry;

		appendEntry = false;
		// A zero award is dropped before any group is chosen, so it never creates a log entry or a
		// UI update.
		if( techPtsData.addPoint == 0 )
		{
			return;
		}

		switch( (PLPTS)techPtsData.id )
		{
		case PLPTS.PTS_GOAL_AGAINST:	/*	失点するシュート		*/
		case PLPTS.PTS_CENT_GOAL:		/*	直接自陣を狙った中央からのゴール	*/
		case PLPTS.PTS_GOAL_PASS:		/*	突破パスゴール待ち	*/
		case PLPTS.PTS_ACTSKL_SUCESS:	/*	アクションスキル成功	*/
		case PLPTS.PTS_GOAL:			/*	通常ゴール	*/
		case PLPTS.PTS_GOAL_COMB:		/*	コンビネーションからのゴール	*/
		case PLPTS.PTS_GOAL_F05MIN:		/*	開始５分以内の得点	*/
		case PLPTS.PTS_GOAL_F10MIN:		/*	開始６～１０分以内の得点	*/
		case PLPTS.PTS_GOAL_F20MIN:		/*	開始１１～２０分かの得点	*/
		case PLPTS.PTS_GOAL_F30MIN:		/*	開始２１～３０分かの得点	*/
		case PLPTS.PTS_GOAL_FROM_PK:	/*	PKからのゴール	*/
		case PLPTS.PTS_GOAL_FROM_FK:	/*	FKからのゴール	*/
		case PLPTS.PTS_GOAL_FROM_CK:	/*	CKからのゴール	*/
		case PLPTS.PTS_GOAL_FROM_KK:	/*	直接FKゴール	*/
		case PLPTS.PTS_GOAL_DIRECT:		/*	直達パスゴール	*/
		case PLPTS.PTS_HAT_TRICK1:		/*	ハットトリック１回目	*/
		case PLPTS.PTS_HAT_TRICK2:		/*	ハットトリック２回目	*/
		case PLPTS.PTS_GOAL_TO_ACKSKL:	/*	アクションスキルからのゴール	*/

			// Goal-type points are added to the total and logged but not sent to the UI here.
			MtcTechPoint = MtcTechPoint +techPtsData.addPoint;

			// Each goal award takes the next slot; MtcTechGoalLogCtr is the count of filled
			// entries, reset by MtcClrGoalTechLog.
			MtcTechGoalLog[MtcTechGoalLogCtr].id 	=techPtsData.id;
			MtcTechGoalLog[MtcTechGoalLogCtr].pts 	=techPtsData.addPoint;
			MtcTechGoalLog[MtcTechGoalLogCtr].name 	=techPtsData.name;
			MtcTechGoalLogCtr++;

			break;

		case PLPTS.PTS_OFF_RATE10:		/*	守備率が10%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE15:		/*	守備率が15%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE20:		/*	守備率が20%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE25:		/*	守備率が25%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE30:		/*	守備率が30%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE35:		/*	守備率が35%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE40:		/*	守備率が40%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE45:		/*	守備率が45%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE50:		/*	守備率が50%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE55:		/*	守備率が55%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE60:		/*	守備率が60%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE65:		/*	守備率が65%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE70:		/*	守備率が70%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE75:		/*	守備率が75%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE80:		/*	守備率が80%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE85:		/*	守備率が85%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE90:		/*	守備率が90%以下で　失点0	*/
		case PLPTS.PTS_OFF_RATE95:		/*	守備率が95%以下で　失点0	*/
		case PLPTS.PTS_GIANT_KILLING_N:	/*	格下相手に勝利	*/
		case PLPTS.PTS_WIN_STREAK:		/*	連勝中	*/
		case PLPTS.PTS_AWAY_MATCH:		/*	アウェー戦の勝利	*/
		case PLPTS.PTS_NO_FOUL:			/*	反則　しなかった時	*/
		case PLPTS.PTS_WIN:				/*	試合に勝利したとき	*/
		case PLPTS.PTS_DRAW:			/*	試合に引き分けたとき	*/
		case PLPTS.PTS_DIFF_GOAL_N:		/*	試合の得点差 n点以上の勝利	*/
		case PLPTS.PTS_DIFF_GOAL:		/*	試合の得点 n対n	*/
		case PLPTS.PTS_SCORELESS:		/*	0対0で試合終了	*/
			// Result-type awards append by default; only PTS_DIFF_GOAL_N may instead merge into an
			// entry already in the log.
			appendEntry = true;
			// Merge example for PTS_DIFF_GOAL_N: an award of 3 with no prior entry appends pts 3
			// and raises the total by 3; a later award of 2 finds that entry, makes it 5 and
			// raises the total by 2, leaving one log line.
			if(techPtsData.id == (int)PLPTS.PTS_DIFF_GOAL_N)
			{
				if( MtcTechResultLogCtr != 0 )
				{
					// Only filled slots below MtcTechResultLogCtr are searched, and the first
					// match is used.
					for(int i=0;i<MtcTechResultLogCtr;i++)
					{
						if(MtcTechResultLog[i].id == techPtsData.id)
						{
							// The total is raised inside the merge path too, because appendEntry is
							// cleared and the append step below is skipped.
							MtcTechPoint = MtcTechPoint +techPtsData.addPoint;
							MtcTechResultLog[i].pts += techPtsData.addPoint;
							// Clearing appendEntry prevents the same points from being added a second
							// time below.
							appendEntry = false;
							break;
						}
					}
				}
			}
			// Appends a new result entry and raises the total; this is reached for every
			// result-type id except a PTS_DIFF_GOAL_N that was merged.
			if( appendEntry == true )
			{
				MtcTechPoint = MtcTechPoint +techPtsData.addPoint;
				MtcTechResultLog[MtcTechResultLogCtr].id  =techPtsData.id;
				MtcTechResultLog[MtcTechResultLogCtr].pts =techPtsData.addPoint;
				MtcTechResultLog[MtcTechResultLogCtr].name=techPtsData.name;
				MtcTechResultLogCtr++;
			}

			break;

		case PLPTS.PTS_OFFSIDE:			/*	オフサイド	*/
		case PLPTS.PTS_FOUL:			/*	反則(ファウルをした状態)	*/
		case PLPTS.PTS_FOUL_YEL_N:		/*	警告(イエローカード)をもらった状態	*/
		case PLPTS.PTS_FOUL_RED_N:		/*	退場(レッドカード)をもらった状態	*/
		case PLPTS.PTS_FOUL_ADVANTAGE:	/*	フェアプレー中の反則(アドバンテージ)	*/

		case PLPTS.PTS_GK_CATCH:		/*	キーパーの「キャッチ」回数	*/
		case PLPTS.PTS_GK_PUNCH:		/*	キーパーの「パンチ」回数	*/
		case PLPTS.PTS_LONG_DRIBBLE:	/*	30m以上ドリブルした時	*/
		case PLPTS.PTS_GOAL_KICK:		/*	キーパーの「ゴールキック」回数	*/
		case PLPTS.PTS_THROWIN:			/*	スローインの数	*/

		case PLPTS.PTS_CORNER_KICK:		/*	コーナーキック	*/
		case PLPTS.PTS_FREE_KICK:		/*	フリーキック	*/
		case PLPTS.PTS_PENALTY:			/*	PK	*/

		case PLPTS.PTS_CENTERING:		/*	センタリングの回数	*/
		case PLPTS.PTS_PASS:			/*	パスの回数	*/
		case PLPTS.PTS_PASS_DIRECT_M:	/*	直達パスの回数	*/
		case PLPTS.PTS_ACTSKL_ON:		/*	アクションスキル使用回数	*/
		case PLPTS.PTS_ACTSKL_COMB:		/*	アクションスキルコンビネーションの回数	*/
		case PLPTS.PTS_SHOOT:			/*	シュートしようとした回数	*/
		case PLPTS.PTS_ACTSKL_SUCCESS:	/*	アクションスキル成功した時	*/
		case PLPTS.PTS_TKL_GET:			/*	タックルでボール奪取したとき	*/
		case PLPTS.PTS_TKL_GET_PFCT:	/*	パーフェクトタックルしたとき	*/
		case PLPTS.PTS_CHG_GET:			/*	チェックでボール奪取したとき	*/
		case PLPTS.PTS_CHG_GET_PFCT:	/*	パーフェクトチェックしたとき	*/

			// Action points update the total first, so the UI below always receives the new sum.
			MtcTechPoint = MtcTechPoint +techPtsData.addPoint;

			// Picks how the counter shows the award: offside and foul use TYPE_01, cards use
			// TYPE_00, and both pass an empty label, true as the last argument and a following
			// TechPointInit; every other action shows its name with TYPE_00 and false.
			switch( (PLPTS)techPtsData.id ) 
			{
			case PLPTS.PTS_OFFSIDE:	/* オフサイド	*/
			case PLPTS.PTS_FOUL:	/* 反則(ファウルをした状態)	*/

				MtcGameUIScr.SetTechPoint(MtcTechPoint, true, techPtsData.addPoint, string.Empty, TechnicalPointText.EffectPlayType.TYPE_01 ,true );
				MtcGameUIScr.TechPointInit();

				break; 

			case PLPTS.PTS_FOUL_YEL_N:	/* 警告(イエローカード)	*/
			case PLPTS.PTS_FOUL_RED_N:	/* 退場(レッドカード)	*/
	
				MtcGameUIScr.SetTechPoint(MtcTechPoint, true, techPtsData.addPoint, string.Empty, TechnicalPointText.EffectPlayType.TYPE_00 ,true );
				MtcGameUIScr.TechPointInit();

				break;

			default:
				MtcGameUIScr.SetTechPoint(MtcTechPoint, true, techPtsData.addPoint, techPtsData.name, TechnicalPointText.EffectPlayType.TYPE_00 ,false );
				break;
			}

			break;
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ゴールテクログをクリアする											 */
	/*-----------------------------------------------------------------------*/
	private void MtcClrGoalTechLog()
	{
		// Resets the goal log to empty; each slot gets id -1 and pts 0, while name fields keep
		// whatever they held.
		MtcTechGoalLogCtr = 0;

		for(int i=0;i<MTC_TECH_LOG_NUM;i++)
		{
			MtcTechGoalLog[i].id 	= -1;
			MtcTechGoalLog[i].pts 	= 0;
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ゴール以外のテクログをクリアする									 */
	/*-----------------------------------------------------------------------*/
	private void MtcClrResultTechLog()
	{
		// Same reset as the goal log, for the result log and its counter.
		MtcTechResultLogCtr = 0;

		for(int i=0;i<MTC_TECH_LOG_NUM;i++)
		{
			MtcTechResultLog[i].id 	= -1;
			MtcTechResultLog[i].pts	= 0;
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ゴールテクログを取得する											 */
	/*-----------------------------------------------------------------------*/
	public MtcTechLog[] GetMtcTechGoalLog()
	{
		// Returns the array itself, so the caller sees later writes; slots past the filled count
		// carry id -1 after a clear.
		return MtcTechGoalLog;
	}

	/*-----------------------------------------------------------------------*/
	/*ゴール以外のテクログを取得する										 */
	/*-----------------------------------------------------------------------*/
	public MtcTechLog[] GetMtcTechResultLog()
	{
		return MtcTechResultLog;
	}

	/*-----------------------------------------------------------------------*/
	/*アクションスキルのスタミナログ追加									 */
	/*-----------------------------------------------------------------------*/
	public void MtcAddEventActSklStm(int tmNo, int plNo)
	{
		// Recorded only in a match game and not during replay, so replayed play adds no events.
		if(GameKind == GAME_KIND.GM_MTC)
		{
			if( IsMtcInReplay()==false )
			{
				// tmNo 0 is the own side; any other value is treated as the opponent, and plNo is
				// turned into a result-data index through that side's deck index array.
				if( tmNo == 0 )
				{
					gameResultData.AddEventShortStamina(MatchPeriod, MtcPlayGameSec, GameSide.Own, (PlayerIndexNo)T0PlDeckIndexs[plNo]);
				}
				else
				{
					gameResultData.AddEventShortStamina(MatchPeriod, MtcPlayGameSec, GameSide.Opponent, (PlayerIndexNo)T1PlDeckIndexs[plNo]);
				}
			}
		}
	}

	/*-----------------------------------------------------------------------*/
	/*シュート試行数を更新													 */
	/*-----------------------------------------------------------------------*/
	public void MtcAddEventShoot(int kickInfoId, int tmNo, int plNo, bool isPa)
	{
		// Same guards and side choice as the stamina log; in addition the per-team shoot count is
		// raised.
		if( GameKind == GAME_KIND.GM_MTC )
		{
			if( IsMtcInReplay() == false )
			{
				if( tmNo == 0 )
				{
					gameResultData.AddEventShoot(MatchPeriod, MtcPlayGameSec, GameSide.Own, (PlayerIndexNo)T0PlDeckIndexs[plNo], kickInfoId, isPa);
				}
				else
				{
					gameResultData.AddEventShoot(MatchPeriod, MtcPlayGameSec, GameSide.Opponent, (PlayerIndexNo)T1PlDeckIndexs[plNo], kickInfoId, isPa);
				}
				// tmNo must be a valid index into MtcStatsShoot.
				MtcStatsShoot[tmNo]++;
			}
		}
	}

	/*-----------------------------------------------------------------------*/
	/*指示コマンド発動ログ追加												 */
	/*-----------------------------------------------------------------------*/
	public void MtcAddEventSVOrder( int teamNo, int orderId )
	{
		if( GameKind == GAME_KIND.GM_MTC )
		{
			if( IsMtcInReplay() == false )
			{
				// teamNo 0 maps to the own side and any other value to the opponent; no player
				// index is involved for an order.
				GameSide gSide = (teamNo==0) ? GameSide.Own : GameSide.Opponent;
				gameResultData.AddEventSupervisionOrder(MatchPeriod, MtcPlayGameSec, gSide, orderId );
			}
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ボール奪取ログ追加													 */
	/*-----------------------------------------------------------------------*/
	public void MtcAddEventBallGet(int teamNo, int playerNo, bool isTkl)
	{
		if( GameKind == GAME_KIND.GM_MTC )
		{
			if( IsMtcInReplay() == false )
			{
				GameSide gSide = (teamNo==0) ? GameSide.Own : GameSide.Opponent;
				// The player number goes through the same side's deck index array; isTkl chooses a
				// tackle record, otherwise a check record.
				PlayerIndexNo pIndex = (PlayerIndexNo)((teamNo==0)?T0PlDeckIndexs[playerNo]:T1PlDeckIndexs[playerNo]);
				if( isTkl == true ){
					gameResultData.AddEventTklBallGet(MatchPeriod, MtcPlayGameSec, gSide, pIndex);
				}
				else{
					gameResultData.AddEventChgBallGet(MatchPeriod, MtcPlayGameSec, gSide, pIndex);
				}
			}
		}
	}

	/*-----------------------------------------------------------------------*/
	/*ゲーム結果データにメンバー情報を追加									 */
	/*-----------------------------------------------------------------------*/
	private void MtcGameResDataAddMember()
	{
		// Registers both teams' players in the result data and sets each deck index slot to the
		// player's own index. The event-log methods above read T0PlDeckIndexs and T1PlDeckIndexs,
		// so their lookups use the values written here.
		Soccer.Common.GameMatchTeamInfo	teamInfo;
		bool	isFieldPlayer;
		GameSide	gSide;
		PlayerIndexNo	pIndex;
		Soccer.Common.PlStatus	pStat;

		teamInfo = GameMatchModel.matchInfo.playerTeamInfo;

		for( int i=0; i<teamInfo.players.Length; i++ )
		{
			// Players at positions below GAME_TEAM_PLAYER_NUM are field players; the rest of the
			// array is registered as non-field.
			if( i < GAME_TEAM_PLAYER_NUM ){
				isFieldPlayer = true;
			}
			else{
				isFieldPlayer = false;
			}

			gSide = GameSide.Own;
			pStat = teamInfo.players[i];
			// Result-data indices start at 1: position 0 becomes index 1, position 1 becomes index
			// 2, and so on.
			pIndex = (PlayerIndexNo)(1+i);

			// The own side passes the player's userCardId; the opponent loop below passes 0 in its
			// place.
			gameResultData.AddMember(gSide, pIndex, isFieldPlayer, pStat.cardId, (int)pStat.userCardId, false);
			T0PlDeckIndexs[i] = (int)pIndex;
			// The RtyBk array receives the same value as the deck index array, so both start out
			// equal.
			T0PlDeckIndexsRtyBk[i] = (int)pIndex;
		}

		teamInfo = GameMatchModel.matchInfo.enemyTeamInfo;

		for( int i=0; i<teamInfo.players.Length; i++ )
		{
			if( i < GAME_TEAM_PLAYER_NUM ){
				isFieldPlayer = true;
			}
			else{
				isFieldPlayer = false;
			}

			gSide = GameSide.Opponent;
			pStat = teamInfo.players[i];
			pIndex = (PlayerIndexNo)(1+i);

			gameResultData.AddMember(gSide, pIndex, isFieldPlayer, pStat.cardId, 0, false);
			T1PlDeckIndexs[i] = (int)pIndex;
			T1PlDeckIndexsRtyBk[i] = (int)pIndex;
		}
	}

	/*-----------------------------------------------------------------------*/
	//エフェクト系プレハブのロード
	/*-----------------------------------------------------------------------*/
	private void LoadPrefab_Match_Effect()
	{
		// Queues the model UI and then the effect UI; each call returns on its own if its manager
		// is not valid.
		MatchLoadModelUIFromAssetBundle();
		MatchLoadEffectUIFromAssetBundle();
	}

	/*-----------------------------------------------------------------------*/
	//グループ別にロード
	/*-----------------------------------------------------------------------*/
	private void MtcLoadChrModels(Action onComplete)
	{
		// Loads the three character groups one after another: group 1 starts only from group 0's
		// callback, group 2 from group 1's, and onComplete runs from group 2's callback, with the
		// success values not inspected.
		ChrModelManager.I.LoadModels(
		(bool success) => {
			ChrModelManager.I.LoadModels(
				(bool secondSuccess) => {
					ChrModelManager.I.LoadModels(
						(bool thirdSuccess) => {
							onComplete();
						}, GameMainParent, ChrLoadDataMat[2], 2);
				}, GameMainParent, ChrLoadDataMat[1], 1);
		}, GameMainParent, ChrLoadDataMat[0], 0);
	}

	/*-----------------------------------------------------------------------*/
	//UIを表示する際に遅延が発生しなようにアセットバンドルから読み込む(混合)
	/*-----------------------------------------------------------------------*/
	private void MatchLoadModelUIFromAssetBundle()
	{
		// Returns without queuing when the manager is not valid, so no model UI is preloaded in
		// that case.
		if (!ModelUIManager.IsValid())
		{
			return;
		}

		// Every model type that MtcShowMui can show is queued here, each with its own arguments;
		// MatchReleaseModelUI releases the same set.
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.KickOff1st, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.KickOff2nd, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.BallLost, 0, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.CornerKick, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Draw, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.FreeKick, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Goal, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.GoalKick, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Halfend_1, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Halfend_2, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.KickOff, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Lose, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.PassiveSkill, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.PenaltyKick, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.ThrowIn, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Win, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Foul, 0, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.Offside, 0, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.YellowCard, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.RedCard, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.UiRed, 2, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.UiBlue, 2, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.LensFlares, 1, 0, 1);
		ModelUIManager.I.QueueObjectToAssetBundle(ModelUIManager.ModelType.LensFlaresSmall, 1, 0, 1);

	}

	/*-----------------------------------------------------------------------*/
	//エフェクトUIを表示する際に遅延が発生しなようにアセットバンドルから読み込む(混合)
	/*-----------------------------------------------------------------------*/
	private void MatchLoadEffectUIFromAssetBundle()
	{
		// Preloads the two effect types that MtcShowMef can show, under the same validity guard.
		if (!EffectUIManager.IsValid())
		{
			return;
		}

		EffectUIManager.I.QueueObjectToAssetBundle(EffectUIManager.EffectType.UiRed, 0, 0, 1);
		EffectUIManager.I.QueueObjectToAssetBundle(EffectUIManager.EffectType.Win, 2, 0, 1);
	}

	/*-----------------------------------------------------------------------*/
	//ModelUIのReleaseで何とか遅延を防ぐ
	/*-----------------------------------------------------------------------*/
	private void MatchReleaseModelUI()
	{
		// Releases all model types queued by MatchLoadModelUIFromAssetBundle, largely in reverse
		// order, and does nothing when the manager is not valid.
		if (!ModelUIManager.IsValid())
		{
			return;
		}

		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.UiBlue);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.UiRed);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.RedCard);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.YellowCard);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Offside);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Foul);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Win);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.ThrowIn);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.PenaltyKick);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.PassiveSkill);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Lose);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.KickOff);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Halfend_2);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Halfend_1);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.GoalKick);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Goal);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.FreeKick);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Draw);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.CornerKick);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.BallLost);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.KickOff2nd);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.KickOff1st);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.LensFlares);
		ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.LensFlaresSmall);
	}

	/*-----------------------------------------------------------------------*/
	//EffectUIのReleaseで何とか遅延を防ぐ
	/*-----------------------------------------------------------------------*/
	private void MatchReleaseEffectUI()
	{
		// Releases the two effects queued by MatchLoadEffectUIFromAssetBundle.
		if (!EffectUIManager.IsValid())
		{
			return;
		}

		EffectUIManager.I.ReleaseObject(EffectUIManager.EffectType.Win);
		EffectUIManager.I.ReleaseObject(EffectUIManager.EffectType.UiRed);
	}

	/*-----------------------------------------------------------------------*/
	//モデルUIの表示
	/*-----------------------------------------------------------------------*/
	private void MtcShowMui(MTC_MUI muiNo, float xx = 0, float yy = 0)
	{
		// The enum value serves both as the switch key and as the index into MtcMuiFlags.
		int uiIndx = (int)muiNo;

		// Indices outside 0 to 23 return before any request or flag write, which keeps the flag
		// write below in that range.
		if ((uiIndx < 0) || (uiIndx >= 24))		return;

		// Each case forwards the position to the model type of the same name; an in-range value
		// with no case still reaches the flag write.
		switch (muiNo)
		{
		case MTC_MUI.MTCmui_KickOff1st:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.KickOff1st, xx, yy);
			break;
		case MTC_MUI.MTCmui_KickOff2nd:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.KickOff2nd, xx, yy);
			break;
		case MTC_MUI.MTCmui_BallLost:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.BallLost, xx, yy);
			break;
		case MTC_MUI.MTCmui_CornerKick:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.CornerKick, xx, yy);
			break;
		case MTC_MUI.MTCmui_Draw:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Draw, xx, yy);
			break;
		case MTC_MUI.MTCmui_FreeKick:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.FreeKick, xx, yy);
			break;
		case MTC_MUI.MTCmui_Goal:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Goal, xx, yy);
			break;
		case MTC_MUI.MTCmui_GoalKick:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GoalKick, xx, yy);
			break;
		case MTC_MUI.MTCmui_Halfend_1:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Halfend_1, xx, yy);
			break;
		case MTC_MUI.MTCmui_Halfend_2:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Halfend_2, xx, yy);
			break;
		case MTC_MUI.MTCmui_KickOff:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.KickOff, xx, yy);
			break;
		case MTC_MUI.MTCmui_Lose:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Lose, xx, yy);
			break;
		case MTC_MUI.MTCmui_PassiveSkill:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.PassiveSkill, xx, yy);
			break;
		case MTC_MUI.MTCmui_PenaltyKick:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.PenaltyKick, xx, yy);
			break;
		case MTC_MUI.MTCmui_ThrowIn:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.ThrowIn, xx, yy);
			break;
		case MTC_MUI.MTCmui_Win:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Win, xx, yy);
			break;
		case MTC_MUI.MTCmui_Foul:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Foul, xx, yy);
			break;
		case MTC_MUI.MTCmui_Offside:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.Offside, xx, yy);
			break;
		case MTC_MUI.MTCmui_YellowCard:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.YellowCard, xx, yy);
			break;
		case MTC_MUI.MTCmui_RedCard:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.RedCard, xx, yy);
			break;
		case MTC_MUI.MTCmui_UiRed:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.UiRed, xx, yy);
			break;
		case MTC_MUI.MTCmui_UiBlue:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.UiBlue, xx, yy);
			break;
		case MTC_MUI.MTCmui_LensFlares:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.LensFlares, xx, yy);
			break;
		case MTC_MUI.MTCmui_LensFlaresSmall:
			ModelUIManager.I.RequestShow(ModelUIManager.ModelType.LensFlaresSmall, xx, yy);
			break;
		}

		// The flag is set once a request was made, even if the same model was already shown.
		MtcMuiFlags[uiIndx] = true;
	}

	/*-----------------------------------------------------------------------*/
	//エフェクトUIの表示
	/*-----------------------------------------------------------------------*/
	private void MtcShowMef(MTC_MEF mefNo, float xx = 0, float yy = 0)
	{
		int mefIndx = (int)mefNo;

		// Only indices 0 and 1 pass, matching the two cases below and the bound on MtcMefFlags
		// writes.
		if ((mefIndx < 0) || (mefIndx >= 2))		return;

		switch (mefNo)
		{
		case MTC_MEF.MTCmef_Win:
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.Win, xx, yy);
			break;
		case MTC_MEF.MTCmef_UiRed:
			EffectUIManager.I.RequestShow(EffectUIManager.EffectType.UiRed, xx, yy);
			break;
		}

		// Marks the effect as requested at its index, just like MtcMuiFlags for models.
		MtcMefFlags[mefIndx] = true;
	}

	#endregion
}
