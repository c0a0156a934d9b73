/*
 * Runs two passing drills as per-frame phase machines that read the player manager's ball-kick id,
 * ball keeper and ball position. In the four-versus-one drill, a new kick id moves play from PASS
 * to JUDGE, and JUDGE_RESULT turns the outcome into counters, sounds, advice and a restart.
 * Callbacks from the points system add combo and bonus points. In the tap-pass drill, one kicker
 * passes to a receiver whose slot rotates after each catch, first through a scripted tutorial and
 * then a counted run. Each attempt ends when the receiver keeps the ball or the ball stays stopped
 * or out of the area for 0.30 s.
 */
using Soccer.Common;
using UnityEngine;
using Training;
using Training.UI;
using System;
using UnityEngine.UI;
using DG.Tweening;


public partial class GameManagerScript :Singleton<GameManagerScript> {

    private partial class GameMgrTrnPassFourVsOne : TrainingModule
    {
        /// <summary>
        /// Opening steps, stored in Phase1 as ints through SetPhase1.
        /// </summary>
        private enum OPENING_PHASE
        {
            INIT,
            PLAY,
            FINISH
        }

        /// <summary>
        /// Play steps: PASS waits for a kick, JUDGE waits for its outcome, JUDGE_RESULT applies it,
        /// and CONTINUE or WAIT follows success or failure.
        /// </summary>
        private enum IN_GAME_PHASE
        {
            INIT,
            PASS,
            CONTINUE,
            JUDGE,
            JUDGE_RESULT,
            RESTART,
            WAIT
        }

        /// <summary>
        /// Result steps; WAIT holds the handlers idle while an animation callback is pending.
        /// </summary>
        private enum GAME_RESULT_PHASE
        {
            INIT,
            FINISH,
            WAIT
        }

        /// <summary>
        /// Runs each frame in PASS. A kick id that differs from mKickInfoId marks a new kick. Only
        /// a kick by the current keeper of mControlPlayers hands control to a receiver and moves to
        /// JUDGE. With no new kick, enemy possession is checked before the court bounds, and the
        /// advice code is stored for JUDGE_RESULT to read.
        /// </summary>
        private void GamePlayPass()
        {
            PlayerScript plkeep = mControlPlayers[mLastBallKeepPlayerNo];
            int kickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            if (kickInfoId != mKickInfoId)
            {
                // The cache is updated even when the kicker is someone else, so the same kick is
                // not handled again on the next frame.
                mKickInfoId = kickInfoId;
                mKickInfo = gameMgr.PlMgrScr.GetBallKickInfo();

                // A kick by any other player leaves the phase at PASS.
                if (plkeep.GetPlayerNo() == mKickInfo.masterPlNo)
                {
                    SelectNearBallPlayer();
                    SetPhase1((int)IN_GAME_PHASE.JUDGE);
                }
            }
            else
            {
                //敵がボールに触れた
                if (IsEnemyBallKeep())
                {
                    SetRequestAdvice(ADVICE_FAILED_ENEMY_BALLGET);
                    SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
                }
                //エリア外にボールが出た
                else if (!mPlayCourt.Check(gameMgr.BallGo.transform.position))
                {
                    SetRequestAdvice(ADVICE_FAILED_BALLOUT);
                    SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
                }
            }

            // Runs on every path, so the other teammates keep moving to their slots while the ball
            // travels.
            UpdatePlayerPosition();
        }

        /// <summary>
        /// Failure checks come first, so an interception or an out ball in the same frame wins over
        /// success. Success takes either of two forms: a TEAM0 player keeps the ball, or a further
        /// kick happens. That kick is a first-time pass, which adds one to the combo and makes the
        /// kicker the new reference player.
        /// </summary>
        private void GamePlayJudge()
        {
            int kickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();

            if (IsEnemyBallKeep())
            {
                SetRequestAdvice(ADVICE_FAILED_ENEMY_BALLGET);
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (!mPlayCourt.Check(gameMgr.BallGo.transform.position))
            {
                SetRequestAdvice(ADVICE_FAILED_BALLOUT);
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (( gameMgr.PlMgrScr.GetBallKeepTeam() == PlayerManagerScript.TEAM0
                    && gameMgr.PlMgrScr.GetBallKeepPlayer() != (int)PlayerNum.NONE_PLAYERNO ))
            {
                // Maps the keeper's player number to an index in mControlPlayers; if no entry
                // matches, mLastBallKeepPlayerNo keeps its old value.
                for (int i = 0; i < mControlPlayers.Length; ++i)
                {
                    if (mControlPlayers[i].GetPlayerNo() == gameMgr.PlMgrScr.GetBallKeepPlayer())
                    {
                        mLastBallKeepPlayerNo = i;
                        break;
                    }
                }
                mIsSuccess = true;
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (kickInfoId != mKickInfoId)
            {
                //コンボ数±
                comboUI.GetValue((int)PassCombo.COMBO_TYPE.SUCCESS).AddValue(1);

                // The kicker of the new kick becomes the passer that SelectNearBallPlayer measures
                // from on the next pass.
                mKickInfo = gameMgr.PlMgrScr.GetBallKickInfo();
                for (int i = 0; i < mControlPlayers.Length; ++i)
                {
                    if (mControlPlayers[i].GetPlayerNo() == mKickInfo.masterPlNo)
                    {
                        mLastBallKeepPlayerNo = i;
                        break;
                    }
                }
                mIsSuccess = true;
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            UpdatePlayerPosition();
        }

        /// <summary>
        /// Reads the pending advice code and clears it at once, so it cannot carry into the next
        /// attempt. Success bumps the counters, logs a pass with the current time and goes to
        /// CONTINUE. Failure stops input and players, pauses the timer and resets the streak. It
        /// then runs the miss telop, a fade-out and a restart. When isFinishCondition is already
        /// set on failure, nothing runs and the phase stays JUDGE_RESULT.
        /// </summary>
        private void GamePlayJudgeResult()
        {
            int request = GetRequestAdvice();
            SetRequestAdvice(ADVICE_NONE);  //アドバイスクリア

            if (mIsSuccess)
            {
                gameMgr.trainingOutputParam.successCount++;
                AddContinueSuccessCount();
                gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Pass, 1, gameMgr.trainingOutputParam.GetTime());
                SetPhase1((int)IN_GAME_PHASE.CONTINUE);
            }
            else
            {
                if (!isFinishCondition)
                {
                    PuniconDisable();
                    gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
                    //タイマーポーズ
                    PauseTimer();

                    gameMgr.trainingOutputParam.failureCount++;
                    // WAIT keeps the per-frame handler idle while the telop and fade callbacks
                    // below are pending.
                    SetPhase1((int)IN_GAME_PHASE.WAIT);

                    gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Pass);
                    ResetContinueSuccessCount();
                    gameMgr.PlMgrScr.ForceEndPassComb(true);
                    Singleton<SoundUtil>.I.CallSysSE_TouchLine();
                    Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
                    // Advice is shown only when CheckAdviceMessage accepts the code; each of the
                    // two failure codes maps to its own hint text placed at (0, -320).
                    if (CheckAdviceMessage(request))
                    {
                        //アドバイスセット
                        switch (request)
                        {
                            case ADVICE_FAILED_BALLOUT:
                                gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePassFourLineOut(), 0f, -320f, true);
                                break;
                            case ADVICE_FAILED_ENEMY_BALLGET:
                                gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePassFourEnemy(), 0f, -320f, true);
                                break;
                        }
                    }
                    PlayTelopMiss( () =>
                        {
                            PlayFadeOut(() =>
                            {
                                // The callbacks fire after animations, so the game phase may have
                                // changed meanwhile; the phase and the finish condition are
                                // checked again before restarting.
                                if (IsPhasePlay())
                                {
                                    gameMgr.trainingUI.MessageHideNow();
                                    if (!isFinishCondition)
                                    {
                                        StartGame();
                                    }

                                }
                            });
                        });
                }
            }
        }
        private void GamePlayRestart()
        {
            StartGame();
        }

        /// <summary>
        /// Slot positions from mPassFourPlaceInfo, indexed the same way as mControlPlayers.
        /// </summary>
        private Vector3 GetPlayerPosition(int idx)
        {
            return mPassFourPlaceInfo.playerPos[idx];
        }

        private Vector3 GetEnemyPosition(int idx)
        {
            return mPassFourPlaceInfo.enemyPos[idx];
        }

        /// <summary>
        /// For each teammate that is neither user-controlled nor holding the ball, switches it to
        /// training control and sends it to its slot if it is more than 0.7 units away. For
        /// example, 1.0 units away issues a run; 0.5 leaves it standing. The controlled player and
        /// the keeper get AIOff_Off instead.
        /// </summary>
        private void UpdatePlayerPosition()
        {
            for (int i=0; i < mControlPlayers.Length; ++i)
            {
                PlayerScript script = mControlPlayers[i];
                if (script.IsControlPlayer() == false && script.IsBallKeep() == false)
                {
                    script.AIOff_CtrlTr_On();
                    Vector3 pos = GetPlayerPosition(i);
                    if (Vector3.Distance(script.transform.position, pos) > 0.7f)
                    {
                        script.SetRunPhase(pos);
                    }
                }
                else
                {
                    script.AIOff_Off();
                }
            }
            return;
        }

        /// <summary>
        /// Linear scan that stops at the first enemy holding the ball.
        /// </summary>
        private bool IsEnemyBallKeep()
        {
            bool ret = false;
            for (int i = 0; i < mEnemyPlayer.Length; ++i)
            {
                if (mEnemyPlayer[i].IsBallKeep())
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Picks the teammate nearest to the line running out along the passer's facing direction.
        /// Its distance from that line is |offset| × sin(angle): a mate 4 units away at 30° scores
        /// 4 × 0.5 = 2. Control switches only if the ball is moving toward that mate. The array has
        /// four slots, so indexes of mControlPlayers must stay below four.
        /// </summary>
        private void SelectNearBallPlayer()
        {
            PlayerScript stdPlayer = mControlPlayers[mLastBallKeepPlayerNo];
            Vector3 basePos = stdPlayer.transform.position;
            Vector3 baseDir = stdPlayer.transform.TransformDirection(Vector3.forward);

            float[] distanceSquare = {float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue};
            for (int i = 0; i < mControlPlayers.Length; ++i)
            {
                // The passer's own slot keeps float.MaxValue, so it cannot beat any measured
                // teammate.
                if (i == mLastBallKeepPlayerNo)
                {
                    continue;
                }
                PlayerScript script = mControlPlayers[i];
                Vector3 pos = script.transform.position;
                Vector3 offset = pos - basePos;
                //角度
                float angle = Vector2.Angle(
                                new Vector2(baseDir.x, baseDir.z),
                                new Vector2(offset.x, offset.z));
                //その角度に伸びている線に対して
                distanceSquare[i] = Mathf.Abs(offset.magnitude * Mathf.Sin(angle * Mathf.Deg2Rad));
            }

            // The strict comparison keeps the lowest index on ties; if every slot stays at
            // float.MaxValue, index 0 is chosen.
            int minNo = 0;
            float min = float.MaxValue;
            for (int i = 0; i < mControlPlayers.Length; ++i)
            {
                if (min > distanceSquare[i])
                {
                    minNo = i;
                    min = distanceSquare[i];
                }
            }

            PlayerScript nextPlayer = mControlPlayers[minNo];
            Vector3 lvel = gameMgr.GetBallScr().ballRigidbody.velocity;
            //内積を使って、ボールの向きとプレイヤーがボール保持者から見た方向で判定
            Vector3 v2ball_normal = lvel.normalized;
            //ボールを持っていた人から、次にボールを持つ人の方向
            Vector3 v2player_normal = (nextPlayer.transform.position - stdPlayer.transform.position).normalized;
            // The dot product of two unit vectors is the cosine of the angle between them, so
            // theta >= 0 means the ball heads within 90° of the receiver. A ball with zero
            // velocity normalizes to the zero vector, gives theta 0 and still switches.
            float theta = Vector3.Dot(v2ball_normal, v2player_normal);
            //ボールの進む向きにいる時に切り替える
            if (theta >= 0)
            {
                //非操作キャラをON
                gameMgr.PlMgrScr.SetControlPlayerInit(nextPlayer.GetPlayerNo());
                //操作キャラをOFF
                stdPlayer.AIOff_CtrlTr_On();
                nextPlayer.AIOff_Off();
            }
        }

        /// <summary>
        /// Runs the base handling first. A PassFourvs1Success id adds a combo step and raises the
        /// bonus effect and word. Any id shows the points at the ball and adds them to the total.
        /// </summary>
        override protected void TechPtsCallBack(GameTechPtsData techPtsData)
        {
            base.TechPtsCallBack(techPtsData);
            PointEffectManager.PointType type = PointEffectManager.PointType.Base;
            if ((GamePtsDataDef.Id)techPtsData.id == GamePtsDataDef.Id.PassFourvs1Success)
            {
                //コンボ加算
                comboUI.GetValue((int)PassCombo.COMBO_TYPE.SUCCESS).AddValue(1);
                //パーフェクト！ボーナス文字生成
                type = PointEffectManager.PointType.Bonus;
                gameMgr.trainingGallery.RequestBonusWord();
            }
            //加算効果生成
            CreateMainPointEffect(gameMgr.BallGo.transform.position, techPtsData.addPoint, techPtsData.cmbCtr, type);

            //加算
            AddTotalTechnicalPoint(techPtsData.addPoint);
        }

        /// <summary>
        /// On each pass-combo step, plays the tap sound and scores addPlayPts for the current
        /// count. The effect and combo display are updated, and the max combo only ever rises.
        /// </summary>
        override protected void PassCombAddCallBack(int teamNo, int ctr)
        {
            base.PassCombAddCallBack(teamNo, ctr);
            //人数加算効果音
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            //パスコンボ加点
            int assistPoint = addPlayPts(PLPTS.PTS_PASS_COMB_N, ctr);
            CreateMainPointEffect(gameMgr.BallGo.transform.position, assistPoint, ctr, PointEffectManager.PointType.Combo);
            comboUI.SetCombo(ctr, UIComp_TrnAdditional.AnimType.UP);
            if (ctr > maxCombo)
            {
                maxCombo = ctr;
                comboUI.SetMaxCombo(ctr);
            }

            //加算
            AddTotalTechnicalPoint(assistPoint);
        }

        /// <summary>
        /// Ends the combo with ForceEndPassComb(false) and drops the display to 0 with the down
        /// animation.
        /// </summary>
        override protected void PassCombEndCallBack(int teamNo, int ctr)
        {
            base.PassCombEndCallBack(teamNo, ctr);
            gameMgr.PlMgrScr.ForceEndPassComb(false);
            comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.DOWN);
        }

        /// <summary>
        /// Sets WAIT before starting the score animation, so later frames do not rerun this init;
        /// the callback moves on to FINISH.
        /// </summary>
        private void GameResultInit()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            gameMgr.FadeStepFadeIn();

            PlayScore(GetTotalTechnicalPoint(), () =>
            {
                HideTelopResultRank();
                SetPhase1((int)GAME_RESULT_PHASE.FINISH);
            });
        }

        /// <summary>
        /// Switches to WAIT first, so FinishGame is called once.
        /// </summary>
        private void GameResultFinish()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            FinishGame();
        }
    }

	private partial class TrainingPassTap : TrainingModule {

		/// <summary>
		/// Kicker, set to TEAM0 index 0 and placed at areaPos for each attempt.
		/// </summary>
		private PlayerScript mControlPlayer = null;
		/// <summary>
		/// Receiver, set to TEAM0 index 1 and placed on a rotationPos slot.
		/// </summary>
		private PlayerScript mCatchPlayer = null;
		/// <summary>
		/// Number of successful catches in the counted run; it also picks the receiver slot modulo
		/// rotationPos.Length.
		/// </summary>
		private int mCatchPlayerPosIndex = 0;
		/// <summary>
		/// Attempts in the current stage; the tutorial resets it to 0 before the counted run.
		/// </summary>
		private int mTotalResultCount = 0;
		private bool mIsSuccess = false;
		private PassTapStage mPassTapStage = null;
		private Vector3 mBallInAreaL;
		private Vector3 mBallInAreaR;
		/// <summary>
		/// Last kick id seen; any other value from the manager means a new kick.
		/// </summary>
		private int mKickInfoId = 0;
		private TapPlaceInfo mTapPlaceInfo = null;
		/// <summary>
		/// Tutorial progress START → FRIST_TAP → PLAYING, which GamePlayInit branches on.
		/// </summary>
		private TUTO_STEP mTutorialStep = TUTO_STEP.START;
		/// <summary>
		/// Index of the next message AdviceControl will show.
		/// </summary>
		private int mTutoMessageCount = 0;
		private float mTalkEndTimer = 0f;
		/// <summary>
		/// Sums 3D delta time while the ball-lost check counts down.
		/// </summary>
		private float mPhaseTimer = 0f;

		private const int CONTROL_PLAYER_MAX		= 2;
		private const float TALK_END_WAIT_TIME		= 1f;
		/// <summary>
		/// The ball must stay stopped or out of the area for longer than this many seconds before
		/// an attempt fails.
		/// </summary>
		private const float BALL_LOST_CHECK_TIME	= 0.30f;

		protected override void GameLoad() {
		}

		/// <summary>
		/// Attaches the pass-tap hint bubble to the receiver.
		/// </summary>
		protected override void CreateFukidashi (HintControl hintControl)
		{
            hintControl.SetHintPassTap( GetHintInfo(), mCatchPlayer );
		}

		/// <summary>
		/// Fetches the hint component and calls Init before the bubble is created, then starts help
		/// with false.
		/// </summary>
		protected override void InitFukidashi() {
			hintControl = gameMgr.trainingUI.gameObject.GetComponent<HintControl>();
			hintControl.Init();		//ヒントを表示する際に必要な初期化
			CreateFukidashi( hintControl );
			
			hintControl.HelpStart(false);
		}

		/// <summary>
		/// Sets up the drill once. The combo flags are cleared before base.GameInit. Place info,
		/// the ball area and the UI mode are set, and the stage object is created. Kicker and
		/// receiver are assigned, the counters reset, auto switching is turned off and kicks are
		/// allowed. StartGame then begins the first attempt.
		/// </summary>
		protected override void GameInit()
		{
			isShowCombo = false;
			isShowMaxCombo = false;
			base.GameInit ();
			comboUI.gameObject.SetActive (false);

			mTapPlaceInfo			= new TapPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
			CalcBallInArea();

			//モード変更
			gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.TAPPASS);

			//トレーニング用オブジェクトの配置
			var prefab = ResourceManager.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Tap.TrnObject());
			var trnObjTransform = ((GameObject)Instantiate(prefab)).transform;
			Soccer.Common.TrainingObjectSetup.Setup(trnObjTransform.gameObject);
			// With false, the instance keeps its local position, rotation and scale under gameMgr
			// instead of its world values.
			trnObjTransform.transform.SetParent(gameMgr.transform, false);

			gameMgr.BallGo.transform.position = mTapPlaceInfo.areaPos;
			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
			gameMgr.PlMgrScr.ToAllPl_InGameOff();
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 0);
			mCatchPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 1);
			SetRunEnableRange();
			// The stage component sits on the first child of the created object.
			mPassTapStage = trnObjTransform.GetChild(0).GetComponent<PassTapStage>();
			mPassTapStage.SetPlaceInfo(mTapPlaceInfo);

			mCatchPlayerPosIndex = 0;
			mTotalResultCount = 0;

			mTutorialStep			= TUTO_STEP.START;

			//Switchを無効にする
			gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

			//PhaseInit
			SetKickDisable(false);
			gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
			gameMgr.trainingUI.SetPoint(0);
			InitFukidashi();
			FinishHint = true;
			StartGame();
		}

		/// <summary>
		/// Resets one attempt. The receiver goes to its slot facing the origin, and the kicker goes
		/// to areaPos facing the receiver; both are set to wait in game. Control and ball
		/// possession go to the kicker, and play begins after the fade-in.
		/// </summary>
		protected override void GameStart() {
			gameMgr.PlMgrScr.ToAllPl_InGameOff();
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			// For example, with 3 slots an index of 4 puts the receiver on slot 1.
			int catchPlayerPosIndex			= mCatchPlayerPosIndex % mTapPlaceInfo.rotationPos.Length;
			mCatchPlayer.transform.position	= mTapPlaceInfo.rotationPos[catchPlayerPosIndex];
			mCatchPlayer.DirRotByTargetPos(Vector3.zero, 1f);
			mCatchPlayer.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME, 0, 0);
			mCatchPlayer.SetAICmd_WaitInGame();
			mControlPlayer.transform.position		= mTapPlaceInfo.areaPos;
			mControlPlayer.DirRotByTargetPos(mTapPlaceInfo.rotationPos[catchPlayerPosIndex], 1f);
			mControlPlayer.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME, 0, 0);
			mControlPlayer.SetAICmd_WaitInGame();
			mIsSuccess = false;
			gameMgr.GetBallScr().SetNoFitBallPos( Vector3.zero );
			gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
			gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());

			gameMgr.FadeStepFadeIn();
			PlayGame();
		}

		/// <summary>
		/// INIT moves straight to FINISH, and FINISH calls StartGame on the following frame.
		/// </summary>
		protected override void GameOpening() {
			OPENING_PHASE ph = (OPENING_PHASE)Phase1;
			switch(ph) {
			case OPENING_PHASE.INIT:		GameOpeningInit();	break;
			case OPENING_PHASE.PLAY:		break;
			case OPENING_PHASE.FINISH:		StartGame();	break;
			}
		}

		/// <summary>
		/// Dispatches on Phase1. Phases with no case here, such as PLAY_TELOP, only run the trap
		/// refresh, which holds the state while telop callbacks are pending.
		/// </summary>
		protected override void GamePlay() {
			IN_GAME_PHASE ph = (IN_GAME_PHASE)Phase1;
			switch (ph) {
			case IN_GAME_PHASE.INIT:				GamePlayInit();				break;
			case IN_GAME_PHASE.TUTO_EXPLAIN:		GamePlayTutoExplain();		break;
			case IN_GAME_PHASE.TUTO_KICK:			GamePlayTutoKick();			break;
			case IN_GAME_PHASE.TUTO_PASS:			GamePlayTutoPass();			break;
			case IN_GAME_PHASE.TUTO_JUDGE_RESULT:	GamePlayTutoJudgeResult();	break;
			case IN_GAME_PHASE.TUTO_NEXT:			GamePlayTutoNext();			break;
			case IN_GAME_PHASE.TUTO_END:			GamePlayTutoEnd();			break;
			case IN_GAME_PHASE.KICK:				GamePlayKick();				break;
			case IN_GAME_PHASE.PASS:				GamePlayPass();				break;
			case IN_GAME_PHASE.JUDGE_RESULT:		GamePlayJudgeResult();		break;
			case IN_GAME_PHASE.NEXT_POS:			GamePlayNextPos();			break;
			case IN_GAME_PHASE.TALK_END_WAIT:		GamePlayTalkEndWait();		break;
			case IN_GAME_PHASE.TRAINING_COMP:		GamePlayTrainingComp();		break;
			}

			// Runs every frame whatever the phase.
			UpdateTrapNoMiss();
		}

		/**
		 * キャッチ側の常トラップNoMiss更新
		 */
		private void UpdateTrapNoMiss() {
			// Setting 5 s again on every frame keeps the receiver's no-miss trap timer from
			// running out while GamePlay runs.
			if (mCatchPlayer != null) {
				mCatchPlayer.trapNoMissTimerSet(5f);
			}
		}

		/// <summary>
		/// Only CHECK_CONDITION has a handler.
		/// </summary>
		protected override void GameResult() {
			GAME_RESULT_PHASE ph = (GAME_RESULT_PHASE)Phase1;
			switch(ph) {
			case GAME_RESULT_PHASE.CHECK_CONDITION: GameResultInit();	break;
			}
		}

		private void GameOpeningInit() {
			SetPhase1((int)OPENING_PHASE.FINISH);
		}


		/// <summary>
		/// Waits for the fade-in. START begins the explanation. FRIST_TAP enables play at once and
		/// goes to TUTO_KICK. PLAYING first shows the intro through BeginInGame and enables play in
		/// its callback. In both cases the kick id is cached before kicks are watched, so only a
		/// later kick counts.
		/// </summary>
		private void GamePlayInit() {
			if(gameMgr.IsFadeIn()) {
				switch(mTutorialStep) {
				case TUTO_STEP.START:
					SetPhase1((int)IN_GAME_PHASE.TUTO_EXPLAIN);
					break;
				case TUTO_STEP.FRIST_TAP:
					//ホイッスルSE
					Singleton<SoundUtil>.I.CallSysSE_TouchLine();
					SetKickDisable(false);
					hintControl.HintShow();
					mControlPlayer.InGameOn();
					mCatchPlayer.InGameOn();
					mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
					SetPhase1((int)IN_GAME_PHASE.TUTO_KICK);
					gameMgr.trainingUI.DrawTap(mCatchPlayer.transform.position);
					break;
				case TUTO_STEP.PLAYING:
                    SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP);
                    BeginInGame(() => {
                        //ホイッスルSE
                        Singleton<SoundUtil>.I.CallSysSE_TouchLine();
                        SetKickDisable(false);
                        hintControl.HintShow();
                        mControlPlayer.InGameOn();
                        mCatchPlayer.InGameOn();
                        mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
                        mIsSuccess = false;
                        SetPhase1((int)IN_GAME_PHASE.KICK);
                        gameMgr.trainingUI.DrawTap(mCatchPlayer.transform.position);
                    });
					break;
				}
			}
		}

		/// <summary>
		/// The argument is used as the kick-disable flag: callers pass true after a kick and false
		/// to allow the next. Shooting and flick kicks stay disabled, and tap kicks stay enabled.
		/// </summary>
		private void SetKickDisable(bool enable) {
			if (mControlPlayer != null) {
				gameMgr.PlMgrScr.ToPl_SetKickDisable(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo(), enable);
				gameMgr.PlMgrScr.ToPl_SetShootDisable(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo(), true);
			}
			if (mCatchPlayer != null) {
				gameMgr.PlMgrScr.ToPl_SetKickDisable(mCatchPlayer.GetPlayerTm(), mCatchPlayer.GetPlayerNo(), enable);
				gameMgr.PlMgrScr.ToPl_SetShootDisable(mCatchPlayer.GetPlayerTm(), mCatchPlayer.GetPlayerNo(), true);
			}
			gameMgr.PlMgrScr.SetFlkKickDisable(true);
			gameMgr.PlMgrScr.SetTapKickDisable(false);
		}

		/// <summary>
		/// Steps through the start messages; once AdviceControl reports them all shown, it moves to
		/// FRIST_TAP and NEXT_TAP.
		/// </summary>
		private void GamePlayTutoExplain() {
			var back = AdviceControl(mTapPlaceInfo.startCoachMessage);
			if (back) {
				hintControl.HintShow();
				gameMgr.trainingUI.MessageHideNow();
				mTutorialStep = TUTO_STEP.FRIST_TAP;
				SetPhase1((int)IN_GAME_PHASE.NEXT_TAP);
			}
		}

		/// <summary>
		/// A new kick id locks further kicks, gives control to the receiver with AIOff_Off and
		/// hides the tap marker.
		/// </summary>
		private void GamePlayTutoKick() {
			int kickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
			if (kickInfoId != mKickInfoId) {
				SetKickDisable(true);
				mKickInfoId = kickInfoId;
				SetPhase1((int)IN_GAME_PHASE.TUTO_PASS);
				gameMgr.PlMgrScr.SetControlPlayerInit(mCatchPlayer.GetPlayerNo());
				mCatchPlayer.AIOff_Off();
				gameMgr.trainingUI.HideTap();
			}
		}

		/// <summary>
		/// Succeeds as soon as the receiver keeps the ball. Phase2 0 watches for a ball resting on
		/// the ground, slower than 0.05, or a fit position outside the area. Phase2 1 times that
		/// state and fails with ADVICE_OUTSIDE_AREA after more than 0.30 s, about 18 to 19 frames
		/// at 60 fps.
		/// </summary>
		private void GamePlayTutoPass() {
			Vector3 fitPos = gameMgr.GetBallScr().GetFitPos();
			if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mCatchPlayer.GetPlayerNo()) {
				mIsSuccess = true;
				SetPhase1((int)IN_GAME_PHASE.TUTO_JUDGE_RESULT);

				gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
				mCatchPlayer.AIOff_On();
			}
			switch (Phase2) {
			case 0:
				if (gameMgr.GetBallScr().IsBallGrnFloat() && gameMgr.GetBallScr().moveVec.magnitude < 0.05f)
				{
					mPhaseTimer = 0f;
					Phase2 = 1;
				}
				else
				{
					if (!CheckBallInArea(fitPos))
					{
						mPhaseTimer = 0f;
						Phase2 = 1;
					}
				}
				break;
			case 1:
				mPhaseTimer += Singleton<TimeManager>.I.DeltaTime3D;
				// Once Phase2 is 1 the countdown goes on even if the ball moves again; only a
				// catch before it expires still sets success.
				if (mPhaseTimer > BALL_LOST_CHECK_TIME)
				{
					SetRequestAdvice(ADVICE_OUTSIDE_AREA);
					SetPhase1((int)IN_GAME_PHASE.TUTO_JUDGE_RESULT);
				}
				break;
			}
		}

		/// <summary>
		/// Counts the attempt. Success plays the success telop, then returns the ball to the kicker
		/// and goes to TUTO_NEXT. A failure once startTotalCount attempts are used moves on without
		/// a telop. Any other failure plays the miss path and restarts. Each callback checks that
		/// the game is still in PLAY.
		/// </summary>
		private void GamePlayTutoJudgeResult() {
			SetRequestAdvice(ADVICE_NONE);	//アドバイスクリア

			mTotalResultCount++;

			SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP);
			if (mIsSuccess) { //成功
				hintControl.HintHide();
				//歓声SE
				PlaySoundCheer();
				PlayTelopSuccess(() => {
					if (GetPhase() != PHASE.PLAY) {
						return;
					}
					//ボールが落ちた時のエフェクト生成
					CreateBallLostEffect (Vector3.zero);

					//ボールを移動させる
					gameMgr.BallGo.transform.position = mControlPlayer.transform.position;
					gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
					gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
                    SetPhase1((int)IN_GAME_PHASE.TUTO_NEXT);
                }, false, true);
			} else if (mTotalResultCount >= mTapPlaceInfo.startTotalCount) { //規定回数に達したので次へ
				//ボールが落ちた時のエフェクト生成
				CreateBallLostEffect (Vector3.zero);

				//ボールを移動させる
				gameMgr.BallGo.transform.position = mControlPlayer.transform.position;
				gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
				gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
				mCatchPlayer.AIOff_On();
				SetPhase1((int)IN_GAME_PHASE.TUTO_NEXT);
			} else { //失敗
				Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
				gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
				gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePassTapMiss());
				PlayTelopMiss(() => {
					if (GetPhase() != PHASE.PLAY) {
						return;
					}
					MissPlayFadeOutTelop();
				});
			}
		}

		/// <summary>
		/// Shows the success messages, then clears the attempt count. It plays the training-start
		/// telop, whose callback switches to PLAYING and NEXT_TAP. Player positions are updated
		/// every frame meanwhile.
		/// </summary>
		private void GamePlayTutoNext() {
			var back = AdviceControl(mTapPlaceInfo.successCoachMessage);
			if (back) {
				SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP);
				gameMgr.trainingUI.MessageHideNow();
				mTotalResultCount = 0;
                PlayTelopTrainigStart(() => {
                    if (GetPhase() != PHASE.PLAY) {
                        return;
                    }
                    mTutorialStep = TUTO_STEP.PLAYING;
                    SetPhase1((int)IN_GAME_PHASE.NEXT_TAP);
                });
            }
			UpdatePlayerPosition();
		}

		/// <summary>
		/// Shows the end messages, then moves to PLAY_TELOP_EXE.
		/// </summary>
		private void GamePlayTutoEnd() {
			var back = AdviceControl(mTapPlaceInfo.endCoachMessage);
			if (back) {
				SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP_EXE);
			}
		}

		/// <summary>
		/// Phase2 0 runs once: it stops the music, plays the jingle and advances Phase2, so later
		/// frames idle in case 1 until the telop callback requests the tutorial result.
		/// </summary>
		private void GamePlayTrainingComp() {
			switch (Phase2) {
            case 0:
                //終了ジングル
                Singleton<SoundUtil>.I.StopBgm();
                Singleton<SoundUtil>.I.CallJingle("jingle_007");
                Phase2++;

                PlayTelopTrainingComp(() => {
                    if (GetPhase() != PHASE.PLAY) {
                        return;
                    }
                    gameMgr.trainingUI.MessageHideNow();
                    ReqTutorialResult( );
                });
                break;
			case 1:
				break;
			}
		}

		//アドバイス制御
		private bool AdviceControl(string[] message) {
			switch (Phase2) {
			case 0:
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				mTutoMessageCount = 0;
				mTalkEndTimer = 0f;
				Phase2 = 1;
				break;
			case 1:
				if(mTutoMessageCount < message.Length) {
					// Only the first message passes true as the last argument.
					gameMgr.trainingUI.SetAdviceMessage(message[mTutoMessageCount], 0f, -320f, mTutoMessageCount == 0);
					mTutoMessageCount++;
					Phase2 = 2;
				}
				else {
					return true;
				}
				break;
			case 2:
				if(IsScreenTap()) {
					Singleton<SoundUtil>.I.CallSysSE_Tap();
					Phase2 = 1;
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// Same kick detection as the tutorial, leading to PASS.
		/// </summary>
		private void GamePlayKick() {
			int kickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
			if (kickInfoId != mKickInfoId) {
				SetKickDisable(true);
				mKickInfoId = kickInfoId;
				SetPhase1((int)IN_GAME_PHASE.PASS);
				gameMgr.PlMgrScr.SetControlPlayerInit(mCatchPlayer.GetPlayerNo());
				mCatchPlayer.AIOff_Off();
				gameMgr.trainingUI.HideTap();
			}
		}

		/// <summary>
		/// Same catch and ball-lost checks as the tutorial pass, leading to JUDGE_RESULT.
		/// </summary>
		private void GamePlayPass() {
			Vector3 fitPos = gameMgr.GetBallScr().GetFitPos();
			if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mCatchPlayer.GetPlayerNo()) {
				mIsSuccess = true;
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
				gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
				mCatchPlayer.AIOff_On();
			}
			switch (Phase2) {
			case 0:
				if (gameMgr.GetBallScr().IsBallGrnFloat() && gameMgr.GetBallScr().moveVec.magnitude < 0.05f) {
					mPhaseTimer = 0f;
					Phase2 = 1;
				}
				else {
					if(!CheckBallInArea(fitPos)) {
						mPhaseTimer = 0f;
						Phase2 = 1;
					}
				}
				break;
			case 1:
				mPhaseTimer += Singleton<TimeManager>.I.DeltaTime3D;
				if (mPhaseTimer > BALL_LOST_CHECK_TIME) {
					SetRequestAdvice(ADVICE_OUTSIDE_AREA);
					SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
				}
				break;
			}
		}

		/// <summary>
		/// Counts the attempt. On success, it may show the coach message, then plays the telop. The
		/// telop returns the ball to the kicker and advances the receiver slot. It goes to NEXT_POS
		/// while both the success and attempt limits remain, or else to TUTO_END. Failure ends at
		/// once when attempts are used up, or else plays the miss path.
		/// </summary>
		private void GamePlayJudgeResult() {
			SetRequestAdvice(ADVICE_NONE);	//アドバイスクリア
			hintControl.HintHide();

			mTotalResultCount++;
			
			if (mIsSuccess) { //成功
				SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP);
				//歓声SE
				PlaySoundCheer();

                // Successes still needed after this one, since the index has not yet been
                // increased. For example, successCount 5 and index 1 give 3.
                int nextCount = mTapPlaceInfo.successCount - mCatchPlayerPosIndex - 1;
                if (nextCount == mTapPlaceInfo.successCountCoachNum)
                {
                    var setCount = mTapPlaceInfo.totalCount - mTotalResultCount;
                    // The message shows only if the attempts left can still cover them: totalCount
                    // 10 with 4 attempts used leaves 6, and 3 <= 6 shows it.
                    if (nextCount <= setCount)
                    {
                        gameMgr.trainingUI.SetAdviceMessage(mTapPlaceInfo.soccessCountCoachMessage);
                    }
                }

                PlayTelopSuccess(() => {
					if (GetPhase() != PHASE.PLAY) {
						return;
					}
					gameMgr.trainingUI.MessageHideNow();
					//ボールが落ちた時のエフェクト生成
					CreateBallLostEffect (Vector3.zero);

					//ボールを移動させる
					gameMgr.BallGo.transform.position = mControlPlayer.transform.position;
					gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
					gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
					mCatchPlayerPosIndex++;

					if(mCatchPlayerPosIndex < mTapPlaceInfo.successCount && mTotalResultCount < mTapPlaceInfo.totalCount) {
						SetPhase1((int)IN_GAME_PHASE.NEXT_POS);
					}
					else {
						SetPhase1((int)IN_GAME_PHASE.TUTO_END);
					}
				}, false, true);

			} else { //失敗
				if (mTotalResultCount >= mTapPlaceInfo.totalCount) {
					SetPhase1((int)IN_GAME_PHASE.TUTO_END);
				} else {
					Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
					gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
					SetPhase1((int)IN_GAME_PHASE.PLAY_TELOP);
					gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePassTapMiss());
					PlayTelopMiss(() => {
						if (GetPhase() != PHASE.PLAY) {
							return;
						}
						MissPlayFadeOutTelop();
					});
				}
			}
		}

        /// <summary>
        /// Shared miss ending. After the fade it hides messages and restarts, but only if the game
        /// is still in play and the finish condition is not set.
        /// </summary>
        private void MissPlayFadeOutTelop()
        {
            PlayFadeOut(() =>
            {
                if (IsPhasePlay())
                {
                    gameMgr.trainingUI.MessageHideNow();
                    if (!isFinishCondition)
                    {
                        StartGame();
                    }
                }
            });
        }
        /// <summary>
        /// Phase2 0 runs the receiver at twice the rate until UpdatePlayerPosition reports true,
        /// then restores the rate. Phase2 1 returns to INIT on the next frame, where the PLAYING
        /// step starts the next attempt.
        /// </summary>
        private void GamePlayNextPos() {
			switch (Phase2) {
			case 0:
				mCatchPlayer.setTrnRunUpRate(2f);
				bool back = UpdatePlayerPosition();
				if (back) {
					mCatchPlayer.setTrnRunUpRate(1f);
					Phase2 = 1;
				}
				break;

			case 1:
				SetPhase1((int)IN_GAME_PHASE.INIT);
				break;
			}
		}
	}
}
