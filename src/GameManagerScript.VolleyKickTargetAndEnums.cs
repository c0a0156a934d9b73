/*
 * Runs the volley-kick target training minigame. After each kick, GamePlayJudge checks the ball
 * and the panels and moves Phase1 to JUDGE_RESULT. GamePlayJudgeResult then scores or fails the
 * attempt and plays a telop, and RestartGame or the miss callback sends play to RESTART or on to
 * TIMEUP. ChangePanel picks the panel count from the kick count and shuffles the point layout.
 * CalcTechnicalPoint and TechPtsCallBack split the work of showing and totalling points. The enums
 * and structs after the nested class serve the wider match manager.
 */
using UnityEngine;
using System.Collections;
using Training;
using Soccer;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	  ////////////////////////
	 //   ミニゲームクラス     //
	////////////////////////z
	private partial class GameMgrTrnVolleyKickTarget : TrainingModule{

		/// <summary>
		/// Checks run in a fixed order and the first match ends the attempt, so a panel hit beats
		/// every failure case. Advice code 1 or 2 picks the hint that GamePlayJudgeResult may show.
		/// If no case matches, Phase1 is left as it is and the attempt stays open.
		/// </summary>
		void GamePlayJudge(){
            
			if(mKickTargetPanels.lastHitPanelIdx != -1){
				Singleton<SoundUtil>.I.CallSysSE_PanelBreak();
				mIsSuccess = true;
                SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
			}
            else if ( ! gameMgr.FieldScr.checkLine( gameMgr.BallGo.transform.position )){
                SetRequestAdvice(2);
				gameMgr.GetBallScr().ballRigidbody.velocity = Vector3.zero;
				gameMgr.GetBallScr().ballRigidbody.angularVelocity = Vector3.zero;
                SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
            }
            else if( mControlPlayer.IsBallKeep() == true ){
                SetRequestAdvice(1);
                SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
			}
			else if( Vector3.Dot(Vector3.forward, gameMgr.GetBallScr().ballRigidbody.velocity) < 0 ){
                SetRequestAdvice(2);
				gameMgr.GetBallScr().ballRigidbody.velocity = Vector3.zero;
				gameMgr.GetBallScr().ballRigidbody.angularVelocity = Vector3.zero;
                SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
			}
            else if(IsJudgeAreaOut()){
                SetRequestAdvice(2);
                SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
            }
            else if( gameMgr.GetBallScr().IsBallGrnFloat() ){
                if (gameMgr.GetBallScr().moveVec.magnitude < 0.05f)
                {
                    SetRequestAdvice(1);	//ボールを保持できない
                    SetPhase1 ( (int)IN_GAME_PHASE.JUDGE_RESULT );
                }
			}
		}
        
        /// <summary>
        /// The ball is out when it is wider than the goal or below the judge line. Example:
        /// ptcGOAL_WIDTH 8 allows x from -4 to 4, and ptcHEIGHT_H 50 with JUDGE_AREA_OUT_Z 10 makes
        /// any z below 40 out.
        /// </summary>
        bool IsJudgeAreaOut () {
            FieldScript fieldScr= gameMgr.FieldScr;
            Vector3 ballPos = gameMgr.GetBallScr().transform.position;
            float  goalHalfWidth = fieldScr.ptcGOAL_WIDTH / 2.0f;
            if ( ballPos.x < -goalHalfWidth || goalHalfWidth < ballPos.x ){
                return true;
            }
            float  goalEdgeZ= fieldScr.ptcHEIGHT_H - JUDGE_AREA_OUT_Z;
            if ( ballPos.z < goalEdgeZ ){
                return true;
            }
            return false;
        }

        void GamePlayJudgeResult()
        {
            // The advice code is read before it is reset to 0, so the next attempt starts clean
            // while this call still uses the old code.
            int reqAdvice = GetRequestAdvice();
            SetRequestAdvice(0);
            // The timer, the virtual pad, AI control and the panels are all halted before any
            // telop, so nothing moves while the result is shown.
            PauseTimer();
            PuniconDisable();
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            mKickTargetPanels.Freeze();

            bool nextReq = true;
            if( isFinishCondition ){
                nextReq = false;
            }
            mShootCount ++;

			if(mIsSuccess){
				++gameMgr.trainingOutputParam.successCount;
                AddContinueSuccessCount();
                CalcTechnicalPoint();
                gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Panel ,mKickTargetPanels.hitPanelCount, gameMgr.trainingOutputParam.GetTime());
                SetPhase1 ( (int)IN_GAME_PHASE.WAIT );
                // A kick that breaks more than one panel plays the multi-panel telop with the
                // count; a single hit plays the plain success telop. Both callbacks go through
                // RestartGame.
                if (mKickTargetPanels.hitPanelCount > 1)
                {
                    PlayTelopNuki(mKickTargetPanels.hitPanelCount, () => 
                    { 
                        RestartGame();
                    }, nextReq);
                }
                else
                {
                    PlayTelopSuccess(() =>  
                    { 
                        RestartGame();
                    }, nextReq);
                }
			}
            else{
                mKickTargetPanels.Rollback();
                ++gameMgr.trainingOutputParam.failureCount;
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Panel);
                ResetContinueSuccessCount();
                Singleton<SoundUtil>.I.CallSysSE_TouchLine();
                Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
                // アドバイスが必要な状態か
                if ( ! isFinishCondition ){
                    // Advice appears only when the run is not finishing and CheckAdviceMessage
                    // agrees. Code 1 shows the ground hint, code 2 the panel hint, and any other
                    // code shows nothing.
                    if ( CheckAdviceMessage( reqAdvice ) ) {
                        switch( reqAdvice ){
                        case 1:
                            gameMgr.trainingUI.SetAdviceMessage( GetHintInfo().AdviceDShootBallGround(), 0.0f, -320.0f ); 
                            break;
                        case 2:
                            gameMgr.trainingUI.SetAdviceMessage( GetHintInfo().AdviceDShootPanel(), 0.0f, -320.0f  ); 
                            break;
                        }
                    }
                }
                SetPhase1 ( (int)IN_GAME_PHASE.WAIT );
                // A run that is not finishing fades out and calls StartGame, but only if a play
                // phase is still active when the fade ends. A finishing run goes straight to
                // TIMEUP, which CheckTimeupEnd waits for.
                PlayTelopMiss(() => 
                { 
                    if( ! isFinishCondition ){
                        PlayFadeOut( () => { 
                            if( IsPhasePlay() ){
                                gameMgr.trainingUI.MessageHideNow();
                                StartGame();
                            }
                        }
                        ,0.5f,0.5f );
                    }
                    else{
                        SetPhase1 ( (int)IN_GAME_PHASE.TIMEUP );
                    }
                }, false,0.0f,0.0f );
			}
		}

		void GamePlayRestart(){
            StartGame();
		}

        
        // 終了処理
        void GameResultInit(){
            // The phase is parked at WAIT so this init step does not run again during the score
            // animation. The callback then moves on to FINISH.
            SetPhase1( (int)GAME_RESULT_PHASE.WAIT );
            gameMgr.FadeStepFadeIn();
            PlayScore( GetTotalTechnicalPoint(),( () => 
            {
                HideTelopResultRank();
                SetPhase1 ( (int)GAME_RESULT_PHASE.FINISH );
            }) );
        }

        void GameResultFinish () {
            SetPhase1( (int)GAME_RESULT_PHASE.WAIT );
            FinishGame();
        }

        /// <summary>
        /// Does nothing once play has ended, so a late telop callback is harmless. Otherwise it
        /// chooses TIMEUP when the finish condition holds and RESTART when it does not.
        /// </summary>
        void RestartGame()
        {
            if(IsPhasePlay()){
                if(isFinishCondition){
                SetPhase1 ( (int)IN_GAME_PHASE.TIMEUP );
                }else{
                SetPhase1 ( (int)IN_GAME_PHASE.RESTART );
                }
            }
        }

        /// <summary>
        /// パネルを配置しなおす
        /// </summary>        
        void ChangePanel( bool next){
            
            if(next){
                mKickCount++;
            }
            
            // The count comes from up to three tiers, and a step of 0 switches a tier off.
            // Example: panelStep {0, 3, 6}, panelNum {2, 3, 4} and mKickCount 4 give 3 panels,
            // since 3 <= 4 but 6 > 4. From kick 6 on there are 4 panels.
            int panelCount = 0;
            int secondStep = mVolleyKickTargetPlaceInfo.panelStep[1];
            int forthStep = mVolleyKickTargetPlaceInfo.panelStep[2];
            if(forthStep != 0 && forthStep <= mKickCount)
            {
                panelCount = mVolleyKickTargetPlaceInfo.panelNum[2];
            }
            else if(secondStep != 0 && secondStep <= mKickCount)
            {
                panelCount = mVolleyKickTargetPlaceInfo.panelNum[1];
            }
            else
            {
                panelCount = mVolleyKickTargetPlaceInfo.panelNum[0];
            }
            
            // panelCount has to be 2, 3, 4, 6, 9 or 12; any other value returns null arrays and the swap
            // loop below would fail.
            mPoints = GetPanelPoint(panelCount);
            mPlptss = GetPlptsPoint(panelCount);
            
			//ポイント入れ替えて適当にする
			for(int idx = 0; 50 > idx; ++idx){
				int idxA = Random.Range(0, panelCount);
				int idxB = Random.Range(0, panelCount);
				
                int tmpPt = mPoints[idxA];
                mPoints[idxA] = mPoints[idxB];
                mPoints[idxB] = tmpPt;
                
                PLPTS tmpPlpts = mPlptss[idxA];
                mPlptss[idxA] = mPlptss[idxB];
                mPlptss[idxB] = tmpPlpts;
			}
            
            mKickTargetPanels.SetPanels(panelCount ,mPoints);
            mKickTargetPanels.Clear();
        }
        
        /// <summary>
        /// Maps a panel count to a row of mPointTable (2→0, 3→1, 4→2, 6→3, 9→4, 12→5) and returns
        /// that array, not a copy.
        /// </summary>
        public int[] GetPanelPoint(int panelCount){
            int[] points = null;
            switch(panelCount)
            {
                case 2:
                    points = mPointTable[0];
                    break;
                case 3:
                    points = mPointTable[1];
                    break;
                case 4:
                    points = mPointTable[2];
                    break;
                case 6:
                    points = mPointTable[3];
                    break;
                case 9:
                    points = mPointTable[4];
                    break;
                case 12:
                    points = mPointTable[5];
                    break;
                default:
                    break;
            }
            return points;
        }
        
        /// <summary>
        /// Uses the same mapping as GetPanelPoint, so the IDs line up index for index with the
        /// point values.
        /// </summary>
        public PLPTS[] GetPlptsPoint(int panelCount){
            PLPTS[] plpts = null;
            switch(panelCount)
            {
                case 2:
                    plpts = mPlptsTable[0];
                    break;
                case 3:
                    plpts = mPlptsTable[1];
                    break;
                case 4:
                    plpts = mPlptsTable[2];
                    break;
                case 6:
                    plpts = mPlptsTable[3];
                    break;
                case 9:
                    plpts = mPlptsTable[4];
                    break;
                case 12:
                    plpts = mPlptsTable[5];
                    break;
                default:
                    break;
            }
            return plpts;
        }
        
        /// <summary>
        /// Each row has twelve slots. For a layout of n panels, the swap loop in ChangePanel
        /// touches only the first n slots.
        /// </summary>
        public void InitPanelPointTable()
        {
            mPointTable = new int[6][];
            mPlptsTable = new PLPTS[6][];
            
            for(int lv1 = 0 ; lv1 < mPointTable.GetLength(0) ; lv1++){
                mPointTable[lv1] = new int[12];
                mPlptsTable[lv1] = new PLPTS[12];
            }
            mPointTable[0][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_TWO_DS);
            mPointTable[0][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_TWO_DS);
            mPointTable[1][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_THREE_DS);
            mPointTable[1][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_THREE_DS);
            mPointTable[1][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_THREE_DS);
            mPointTable[2][0] = GetTechnicalPoint(PLPTS.PTS_1_OUTOF_FOUR_DS);
            mPointTable[2][1] = GetTechnicalPoint(PLPTS.PTS_2_OUTOF_FOUR_DS);
            mPointTable[2][2] = GetTechnicalPoint(PLPTS.PTS_3_OUTOF_FOUR_DS);
            mPointTable[2][3] = GetTechnicalPoint(PLPTS.PTS_4_OUTOF_FOUR_DS);
            
            mPlptsTable[0][0] = PLPTS.PTS_1_OUTOF_TWO_DS;
            mPlptsTable[0][1] = PLPTS.PTS_2_OUTOF_TWO_DS;
            mPlptsTable[1][0] = PLPTS.PTS_1_OUTOF_THREE_DS;
            mPlptsTable[1][1] = PLPTS.PTS_2_OUTOF_THREE_DS;
            mPlptsTable[1][2] = PLPTS.PTS_3_OUTOF_THREE_DS;
            mPlptsTable[2][0] = PLPTS.PTS_1_OUTOF_FOUR_DS;
            mPlptsTable[2][1] = PLPTS.PTS_2_OUTOF_FOUR_DS;
            mPlptsTable[2][2] = PLPTS.PTS_3_OUTOF_FOUR_DS;
            mPlptsTable[2][3] = PLPTS.PTS_4_OUTOF_FOUR_DS;
        }
        
        /// <summary>
        /// Scoring has three stages: the sum of each hit panel's points, a bonus for hitting 2 to 4
        /// panels with one kick, and a combo bonus for consecutive successes. Each stage shows its
        /// own effect at the ball.
        /// </summary>
        void CalcTechnicalPoint()
        {
            int point = 0;
            int hitNum = mKickTargetPanels.hitPanelCount;
            bool isFirstPoint = false;
            // mPlptss must be in the same index order as the values given to SetPanels.
            // isFirstPoint becomes true if any hit panel is the max-point panel.
            for(int lv1 = 0 ; lv1 < hitNum ; lv1++){
                int getIdxs = mKickTargetPanels.GetLastHitPanelIdxs(lv1);
                if( getIdxs == mKickTargetPanels.GetMaxPointIndex()){
                    isFirstPoint = true;
                }
                int panelPt = AddTechnicalPoint(mPlptss[getIdxs]);
                point += panelPt;
            }
            // 技術ポイント演出
            CreateMainPointEffect ( gameMgr.BallGo.transform.position, point, 0, Training.PointEffectManager.PointType.Base, 0.5f, isFirstPoint );
            
            bool showEffect = false;
            // From here, point holds only the multi-hit bonus. A single hit, or any other count,
            // gives no bonus and is tallied under combo value 1.
            switch(mKickTargetPanels.hitPanelCount){
                case 2:
                    point = AddTechnicalPoint(PLPTS.PTS_2_PUNCH_DS);
                    showEffect = true;
                    comboUI.GetValue(2).AddValue();
                    break;
                case 3:
                    point = AddTechnicalPoint(PLPTS.PTS_3_PUNCH_DS);
                    showEffect = true;
                    comboUI.GetValue(3).AddValue();
                    break;
                case 4:
                    point = AddTechnicalPoint(PLPTS.PTS_4_PUNCH_DS);
                    showEffect = true;
                    comboUI.GetValue(4).AddValue();
                    break;
                default:
                    comboUI.GetValue(1).AddValue();
                    break;
            }
            if(showEffect){
                CreateMainPointEffect( gameMgr.BallGo.transform.position, point, 0, Training.PointEffectManager.PointType.Bonus, 0.5f );
                gameMgr.trainingGallery.RequestBonusWord();
            }
            // The first success of a streak gives combo 0 and no bonus. For example, a third
            // straight success gives combo 2.
            int combo = GetContinueSuccessCount() - 1;
            if(combo > 0){
                point = addPlayPts( PLPTS.PTS_VOL_COMB_N, combo );
				CreateMainPointEffect( gameMgr.BallGo.transform.position, point, combo, Training.PointEffectManager.PointType.Combo, 0.5f );
                AddTotalTechnicalPoint(point);
            }
        }

		/// <summary>
		/// Every reported point is added to the total. The listed IDs show no effect here because
		/// CalcTechnicalPoint shows them at the ball; any other ID shows its effect at the
		/// controlled player.
		/// </summary>
		protected override void TechPtsCallBack( GameTechPtsData techPtsData ){
			base.TechPtsCallBack( techPtsData );
			
			switch( techPtsData.id ){
				// 技術ポイント演出は個別に出すので、表示しない
				case (int)PLPTS.PTS_1_OUTOF_TWO_DS:
				case (int)PLPTS.PTS_2_OUTOF_TWO_DS:
				case (int)PLPTS.PTS_1_OUTOF_THREE_DS:
				case (int)PLPTS.PTS_2_OUTOF_THREE_DS:
				case (int)PLPTS.PTS_3_OUTOF_THREE_DS:
				case (int)PLPTS.PTS_1_OUTOF_FOUR_DS:
				case (int)PLPTS.PTS_2_OUTOF_FOUR_DS:
				case (int)PLPTS.PTS_3_OUTOF_FOUR_DS:
				case (int)PLPTS.PTS_4_OUTOF_FOUR_DS:
				case (int)PLPTS.PTS_2_PUNCH_DS:
				case (int)PLPTS.PTS_3_PUNCH_DS:
				case (int)PLPTS.PTS_4_PUNCH_DS:
				case (int)PLPTS.PTS_VOL_COMB_N:
					break;
				default:
					CreateMainPointEffect( mControlPlayer.transform, techPtsData.addPoint, techPtsData.cmbCtr, Training.PointEffectManager.PointType.Base, 0.5f );
					break;
			}
			AddTotalTechnicalPoint( techPtsData.addPoint );
		}
        
        /// <summary>
        /// The run area is PlayerAreaWidth wide and reaches from PlayerAreaBottom up to
        /// ptcHEIGHT_H; for example, 30 and 50 give a height of 20. Nothing is set when there is no
        /// controlled player.
        /// </summary>
        void SetRunEnableRange()
        {
            if(mControlPlayer != null){
                Vector2 size= new Vector2( PlayerAreaWidth, Singleton<FieldScript>.I.ptcHEIGHT_H - PlayerAreaBottom );
                Vector2 center = new Vector2( 0, PlayerAreaBottom + size.y / 2 );
                Rect range = new Rect( center, size );
                mControlPlayer.SetRunEnableRange(range);
            }
        }

		// 入力ボタンせーたー
		protected override void DisableInput(){
			gameMgr.trainingUI.SetInputButtonEnable( false );
        }
        
        /// <summary>
        /// Timeup is put off until Phase1 reaches TIMEUP. The coroutine on gameMgr checks once per
        /// frame, so a result in progress finishes first.
        /// </summary>
        protected override void TimeupEnd(){
            gameMgr.StartCoroutine( CheckTimeupEnd() );
        }

        IEnumerator CheckTimeupEnd(){
            while( Phase1 != (int)IN_GAME_PHASE.TIMEUP ){
                yield return null;
            }
            if( Singleton<PuniconScript>.IsValid() ){
                Singleton<PuniconScript>.I.PuniconDiable();
            }
            base.TimeupEnd();
        }

        enum GAME_RESULT_PHASE{
            INIT = 0,
            FINISH,
            WAIT,
        }

        /// <summary>
        /// These values are passed to SetPhase1 as ints in declaration order, so inserting a member
        /// shifts every later value.
        /// </summary>
        enum IN_GAME_PHASE{
            INIT = 0,
            THROW_INI,
            THROW,
            KICK,
            JUDGE,
            JUDGE_RESULT,
            RESTART,
            WAIT,
            TIMEUP,
        }

        enum OPENING_PHASE{
            INIT = 0,
            PLAY,
            FINISH,
        }
    }

    enum ACT_SKL_PHASE{
        NONE = 0,
        ACCEPT,
        EXEC,
    }

    enum ACT_SKL_REQ{
        REQ_NONE = 0,
        REQ_ACCEPT,
        REQ_EXEC,
        REQ_END,
    }

    public enum CHANGE_PLAYER_CATEGORY{
        FW = 1,
        MF,
        DF,
        GK,
    }

    public enum CHANGE_PLAYER_CONDITIONS{
        WIN = 0,
        LOSE,
        DRAW,
    }

    public enum CHANGE_PLAYER_ID{
        ID_00 = 0,
        ID_01,
        ID_02,
        ID_03,
        ID_04,
        ID_05,
    }

    public enum CHANGE_PLAYER_KIND{
        NON = -1,
        LATTER_HALF = 0,
    }

    public enum CHANGE_PLAYER_PRIORITY{
        FW_TYPE = 1,
        MF_TYPE,
        DF_TYPE,
        GK_TYPE,
    }

    public enum CHANGE_PLAYER_SEARCH{
        BENCH = 0,
        FIELD,
    }

    enum GAME_MGR_MAIN_PHASE{
        GAME_ASSETBUNDLE = 0,
        GAME_INIT,
        GAME_MOVE,
        GAME_DIE,
        GAME_ERASE,
        GAME_ONHOLD,
    }

    protected enum MATCH_PHASE{
        MTC_GAME_INIT = 0,
        MTC_OPEN_DEMO,
        MTC_GAME_REINIT,
        MTC_GAME_EXPLAN,
        MTC_GAME_START,
        MTC_IN_GAME,
        MTC_FOUL,
        MTC_LINE_OVER,
        MTC_GOAL,
        MTC_HALF_END_DEMO,
        MTC_GAME_END_DEMO,
        MTC_GAME_RESULT,
        MTC_GAME_RETIRE,
        MTC_GAME_RETRY,
    }

    public enum MATCH_START{
        KICKOFF = 0,
        GKICK,
        CKICK,
        THROWIN,
        PKICK,
        FKICK,
    }

    public enum MTC_BTN_STS{
        NO_DISP = 0,
        NO_MOVE,
        ENABLE,
    }

    enum MTC_FK_KIND{
        NORMAL_FK = 0,
        BOOMERANG_FK,
    }

    enum MTC_MEF{
        MTCmef_Win = 0,
        MTCmef_UiRed,
        MTCmef_MAX,
    }

    enum MTC_MODE{
        MATCH = 0,
        LEAGUE,
        TUTO,
    }

    enum MTC_MUI{
        MTCmui_KickOff1st = 0,
        MTCmui_KickOff2nd,
        MTCmui_BallLost,
        MTCmui_CornerKick,
        MTCmui_Draw,
        MTCmui_FreeKick,
        MTCmui_Goal,
        MTCmui_GoalKick,
        MTCmui_Halfend_1,
        MTCmui_Halfend_2,
        MTCmui_KickOff,
        MTCmui_Lose,
        MTCmui_PassiveSkill,
        MTCmui_PenaltyKick,
        MTCmui_ThrowIn,
        MTCmui_Win,
        MTCmui_Foul,
        MTCmui_Offside,
        MTCmui_YellowCard,
        MTCmui_RedCard,
        MTCmui_UiRed,
        MTCmui_UiBlue,
        MTCmui_LensFlares,
        MTCmui_LensFlaresSmall,
        MTCmui_MAX,
    }

    enum MTC_RC_GLEV{
        GLEV_DIRECT = 0,
        GLEV_SKL,
        GLEV_PK,
        GLEV_SUPER,
        GLEV_FIRST,
        GLEV_GdFIRST,
        GLEV_10To20,
        GLEV_3Vs0,
        GLEV_HT,
        GLEV_DHT,
    }

    public enum MTC_STATE{
        MTC_ST_NONE = 0,
        MTC_ST_INPLAY,
        MTC_ST_KICKOFF,
        MTC_ST_THROWIN,
        MTC_ST_GKICK,
        MTC_ST_CKICK,
        MTC_ST_FKICK,
        MTC_ST_PKICK,
        MTC_ST_LINEOUT,
        MTC_ST_TIMEOVER,
        MTC_ST_GOAL,
        MTC_ST_FOUL,
    }

    [System.Serializable]
    public struct MtcGoalLog{
        public int round;
        public bool isAdd;
        public int second;
        public int cate;
        public string name;
    }

    public struct MtcTechLog{
        public int id;
        public int pts;
        public string name;
    }

    public enum TRAINING_PATTERN{
        A = 0,
        B,
        C,
        D,
        E,
    }

	/// <summary>
	/// Matches the signature of TechPtsCallBack, which receives each GameTechPtsData.
	/// </summary>
	public delegate void techPtsCallBack( GameTechPtsData TechPtsData );
}
