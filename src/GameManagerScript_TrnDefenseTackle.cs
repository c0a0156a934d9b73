/*
 * Runs the defensive tackle training: opponents carrying balls are sent one at a time toward an
 * end line, and the controlled player has to take the ball before the carrier crosses. GameInit
 * loads the difficulty settings prefab, builds placement from the quest's place info and collects
 * the control and enemy players; GameStart positions them and hands off to the phase loop.
 * GamePlay steps through INIT, RUN, JUDGE, JUDGE_RESULT and RESTART via Phase1, with
 * mWorkDelayTime spacing out each new runner. Outcomes feed success and failure counts, combo
 * counters and technical points, and play moves to GAMESET once the finish condition holds.
 */
using UnityEngine;
using Soccer.Common;
using Training.UI;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// 練習:ディフェンス:タックル
    /// </summary>
	partial class GameMgrTrnDefenseTackle : TrainingModule
    {
		/// <summary>
		/// Combo UI keys: the normal counter counts steals where the carrier lost the ball, the
		/// perfect counter those where the controlled player ends up holding it.
		/// </summary>
		private const int KEY_DASSHU_NORM = 1;
		private const string FORMAT_NORM = "成功";
		
		private const int KEY_DASSHU_PERF = 2;
		private const string FORMAT_PERF = "奪取成功";
		
        /// <summary>
        /// タックル設定
        /// </summary>
        private Training.TackleDiffSettings mDiffSettings;

        /// <summary>
        /// 操作キャラ
        /// </summary>
        private PlayerScript mControlPlayer;

        /// <summary>
        /// 操作キャラマネージャー
        /// </summary>
        private PlayerManagerScript mControlPlayerMgr;

        /// <summary>
        /// 相手キャラ配列
        /// </summary>
        private PlayerScript[] mEnemyPlayers;

        /// <summary>
        /// 処理時間
        /// </summary>
        private float mWorkDelayTime;

        /// <summary>
        /// 成功したか
        /// </summary>
        private bool mIsSuccess;

        /// <summary>
        /// 相手の昔の位置
        /// </summary>
        private Vector3 mPrevEnemyPos;

        /// <summary>
        /// ディフェンス最大数
        /// </summary>
        private int mEnemyMax;

        /// <summary>
        /// タックルの配置情報
        /// </summary>
        private TacklePlaceInfo mTacklePlaceInfo;

        /// <summary>
        /// コンボ数
        /// </summary>
        private int mComboCount;
		
        #region GameLoad()
        /// <summary>
        /// This mode has nothing to load here.
        /// </summary>
        protected override void GameLoad()
        {

        }
        #endregion

        #region CreateFukidashi()
        /// <summary>
        /// Picks the enemy nearest the controlled player as the hint target; because the search
        /// starts at 10000, index 0 is used when no enemy is closer than that.
        /// </summary>
        protected override void CreateFukidashi(HintControl hintControl)
        {
            int index = 0;
            float distance = 10000f;
            for(int i=0;i<mEnemyPlayers.Length;++i)
            {
                float d = Vector3.Distance(mEnemyPlayers[i].transform.position, mControlPlayer.transform.position);
                if(d < distance)
                {
                    distance = d;
                    index = i;
                }
            }
            hintControl.SetHintDefense(GetHintInfo(), mTacklePlaceInfo.endLinePos, mEnemyPlayers[index].gameObject, mEnemyPlayers);
        }
		
		/// <summary>
		/// Clears this mode's own combo count along with the base reset.
		/// </summary>
		public override void ResetComboInfo()
        {
            base.ResetComboInfo();
            mComboCount = 0;
        }
        #endregion

        #region GameInit()
        protected override void GameInit()
        {
            base.GameInit();

			comboUI.ShowDummy(false);
            // Built before SetRunEnableRange and the settings prefab, both of which read it.
            mTacklePlaceInfo = new TacklePlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);

            mEnemyMax = gameMgr.trainingInputParam.enemyPersonNum;

			gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.COMMON);


			// Both combo counters start at 0; GamePlayJudgeResult adds to them by key.
			comboUI.AddValue(KEY_DASSHU_NORM, FORMAT_NORM, 0);
			comboUI.AddValue(KEY_DASSHU_PERF, FORMAT_PERF, 0);
			
            // ディフェンス設定の作成
            ResourceInfo asset = ResourceInfo.Training.Defense.TackleDiffSettings();
            Object prefab = ResourceManager.I.Load<Object>(asset);

            // 操作
            Transform tfOperating = (Object.Instantiate(prefab) as GameObject).transform;
            tfOperating.parent = gameMgr.transform;
            mDiffSettings = tfOperating.GetComponent<Training.TackleDiffSettings>();

            // The place info is handed over before Init, which also takes the point count and move
            // type read from it plus the enemy count.
            mDiffSettings.SetPlaceInfo(mTacklePlaceInfo);

            TrainingObjectSetup.Setup(tfOperating.gameObject);
            int usePointNum = mTacklePlaceInfo.usePointNum;
            int moveType = mTacklePlaceInfo.moveType;
            mDiffSettings.Init(usePointNum, moveType, mEnemyMax);

            // ボール
            gameMgr.BallGo.transform.position = mTacklePlaceInfo.playerPos;


            // カメラ位置調整
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace ,true);

            // ----------------
            // AIを停止する
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            // AI and in-game state are switched off and automatic control switching is disabled,
            // so players stay still until BeginInGame's callback turns them back on.
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);
            gameMgr.PlMgrScr.SetOffenceChangeCancelFlag(true);

            // 操作キャラクタ
            mControlPlayer = this.GetPlayerScr(PlayerManagerScript.TEAM0, 0);

            //プレイヤーが動ける範囲を指定する
            SetRunEnableRange();

            // 相手キャラクタ
            mEnemyPlayers = new PlayerScript[mEnemyMax];
            // Enemy i is TEAM1 player i; the same index later picks that enemy's training ball.
            // The count comes from the input parameters.
            for (int i = 0; i < mEnemyPlayers.Length; i++)
            {
                mEnemyPlayers[i] = this.GetPlayerScr(PlayerManagerScript.TEAM1, i);
            }

            //試合時間
            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);

            // Point display starts from 0.
            gameMgr.trainingUI.SetPoint(0, false);

            mComboCount = 0;

            // ゲーム開始
            StartGame();
        }

        /// <summary>
        /// Builds the rectangle the controlled player may run in, with the rect's y holding z.
        /// startX works out to endLinePos.x, the width is the wider of the two lines plus 4, and
        /// the height spans start line to end line. Example: start z 0 and end z 20 give height 20
        /// and a rect running from z -10 to z 10.
        /// </summary>
        void SetRunEnableRange()
        {
            // Without place info the player is left unrestricted.
            if (mTacklePlaceInfo == null)
            {
                return;
            }

            TacklePlaceInfo info = mTacklePlaceInfo;
            float height = Mathf.Abs(info.startLinePos.z - info.endLinePos.z);
            float startX = (info.startLinePos.x - (info.startLinePos.x - info.endLinePos.x));
            float startZ = info.startLinePos.z - height/2;
            float width = ((info.startLineWidth > info.endLineWidth) ? info.startLineWidth : info.endLineWidth) + 4;
            float wayZ = height;
            Rect range = new Rect(startX, startZ, width, wayZ);

            mControlPlayer.SetRunEnableRange(range);
        }

        #endregion



        #region GameStart()
        protected override void GameStart()
        {
            // ゲーム開始前のセットアップ
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            gameMgr.PlMgrScr.ToAllPl_InGameOff();

            // 操作キャラクタの位置と向き
            mControlPlayer.transform.localPosition = mDiffSettings.GetPlayerPos();
            mControlPlayer.DirRotByNmlVec(Vector3.forward);
            mControlPlayer.ResetupPlayer();
            // 相手キャラクタの位置
            Vector3 pos;
            for (int i = 0; i < mEnemyPlayers.Length; i++)
            {
                // Each enemy stands either at its own place position or at the waiting slot chosen
                // by GetEnemyWaitId.
                if (mDiffSettings.IsPlacePlayer(i))
                {
                    pos = mDiffSettings.GetEnemyPlacePos(i);
                }
                else
                {
                    int waitId = mDiffSettings.GetEnemyWaitId(i);
                    pos = mDiffSettings.GetEnemyWaitPos(waitId);
                }
                mEnemyPlayers[i].transform.localPosition = pos;
                // Enemies face the opposite way to the controlled player.
                mEnemyPlayers[i].DirRotByNmlVec(Vector3.back);
                mEnemyPlayers[i].ResetupPlayer();

                // カーソルは表示しない
                gameMgr.PlMgrScr.SetPlLookDir(mEnemyPlayers[i].GetPlayerTm(), mEnemyPlayers[i].GetPlayerNo(), false);

                // 敵キャラが持つボール
                var ball = gameMgr.GameTrnGetBall(i);
                // Each enemy gets its own training ball fitted to it, with the local position
                // zeroed so it sits at the attach point.
                ball.gameObject.SetActive(true);
                ball.FitPlayer(mEnemyPlayers[i].gameObject, 0);
                ball.transform.localPosition = Vector3.zero;
            }

            // キャラクターをプレイヤー操作状態にする
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            
            // ゲーム開始入力受付までのシーケンス
            this.PauseTimer();
           
            // Cleared here because GamePlayJudge sets it and GamePlayJudgeResult resets it only on
            // the success path; the timer paused above stays paused until BeginInGame's callback
            // calls StartTimer.
            mIsSuccess = false;

            // フェードイン
            gameMgr.FadeStepFadeIn();

            // ゲーム開始
            PlayGame();
        }
        #endregion

        #region GameOpening()
        protected override void GameOpening()
        {
            // INIT starts the start telop and moves to PLAY at once; PLAY idles until the telop
            // callback sets FINISH, which then calls StartGame.
            OPENING_PHASE phase = (OPENING_PHASE)Phase1;

            switch (phase)
            {
                case OPENING_PHASE.INIT:
                    GameOpeningInit();
                    break;
                case OPENING_PHASE.PLAY:

                    break;
                case OPENING_PHASE.FINISH:
                    StartGame();
                    break;
            }
        }
        #endregion

        #region GamePlay()
        protected override void GamePlay()
        {
            // Runs every frame; the point refresh and delay countdown below run whatever the
            // phase.
            IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;

            switch (phase)
            {
                case IN_GAME_PHASE.INIT:
                    GamePlayInit();
                    break;
                case IN_GAME_PHASE.RUN:
                    GamePlayRun();
                    break;
                case IN_GAME_PHASE.JUDGE:
                    GamePlayJudge();
                    break;
                case IN_GAME_PHASE.JUDGE_RESULT:
                    GamePlayJudgeResult();
                    break;
                case IN_GAME_PHASE.RESTART:
                    GamePlayRestart();
                    break;
            }

            // ポイント表示更新
			gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);

            // 経過時間測定
            if (mWorkDelayTime > 0)
            {
                // Clamped to exactly 0 because GamePlayRun only launches the next runner when
                // mWorkDelayTime == 0f.
                mWorkDelayTime -= TimeManager.I.DeltaTime3D;
                if (mWorkDelayTime <= 0)
                {
                    mWorkDelayTime = 0;
                }
            }
        }
        #endregion

        #region GameResult()
        protected override void GameResult()
        {
            GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;

            switch (phase)
            {
                case GAME_RESULT_PHASE.INIT:
                    GameResultInit();
                    break;
                case GAME_RESULT_PHASE.FINISH:
                    GameResultFinish();
                    break;
            }
        }

        #endregion

        #region 以下GameOpeningから分離した処理

        void GameOpeningInit()
        {
            // The phase moves to PLAY before the telop starts so INIT is not entered again on the
            // next frame.
            this.SetPhase1((int)OPENING_PHASE.PLAY);
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            this.PlayTelopTrainigStart(() =>
            {
                this.SetPhase1((int)OPENING_PHASE.FINISH);
            });
        }

        #endregion

        #region 以下GamePlayから分離した処理

        void GamePlayInit()
        {
            // ゲームスタートカウント始業時にSE再生
            if (gameMgr.IsFadeIn())
            {
                // Waits for the fade-in; switching to WAIT first keeps BeginInGame from being
                // called again while its sequence runs.
                this.SetPhase1((int)IN_GAME_PHASE.WAIT);

                AllEnemyDamageOff();
                this.BeginInGame(() =>
                {
                    this.StartTimer();
                    // 試合開始SE
                    SoundUtil.I.CallSysSE_TouchLine();

                    // The controlled player goes in-game here, but kickDisable stops it from
                    // releasing kicks.
                    mControlPlayer.InGameOn();
                    // キックリリース出来ないように変更
                    mControlPlayer.kickDisable = true;

                    for (int i = 0; i < mEnemyPlayers.Length; i++)
                    {
                        mEnemyPlayers[i].InGameOn();
                    }
                    // RUN is set only from this callback, after the timer and all players are
                    // live.
                    this.SetPhase1((int)IN_GAME_PHASE.RUN);
                }, true);
            }
        }

        void GamePlayRun()
        {
            // A runner is launched only once the delay has run out; GamePlayJudgeResult sets a
            // fresh random delay after each outcome.
            if (mWorkDelayTime == 0f)
            {
                // 次の相手を決める
                mDiffSettings.DecideMoveEnemy();
                mDiffSettings.ChangeNext();

                // 相手の移動処理
                PlayerScript enemyPl = mEnemyPlayers[mDiffSettings.GetMovePlayerId()];

                // 相手キャラに対応したボールを表示
                var ball = gameMgr.GameTrnGetBall(mDiffSettings.GetMovePlayerId());
                if (!ball.gameObject.activeSelf)
                {
                    ball.gameObject.SetActive(true);
                }
                // The ball is reactivated if an earlier outcome hid it, then made the current
                // training ball for this enemy.
                gameMgr.GameTrnChangeBall(mDiffSettings.GetMovePlayerId());

                // 相手がボールを持っているように設定
                gameMgr.PlMgrScr.SetBallKeepPlayer(enemyPl.GetPlayerTm(), enemyPl.GetPlayerNo(), 0.5f, false);

                // 相手を移動させる
                Vector3 target = mDiffSettings.GetEnemyTargetPos();
                // 少し外側を狙う
                target.z -= 5.0f;
                enemyPl.SetRunPhase(target);

                // Starting point of the per-frame movement that GamePlayJudge tests against the
                // end line.
                mPrevEnemyPos = enemyPl.transform.position;

                // The carrier can lose the ball and take body hits only from here on; the
                // breakthrough path in GamePlayJudge turns both off again.
                enemyPl.BallGetDmgON();
                enemyPl.bodyHitDisable = false;

                this.SetPhase1((int)IN_GAME_PHASE.JUDGE);
            }

            // 待機状態のキャラを移動
            UpdateEnemyWaitingPosition();
        }

        void GamePlayJudge()
        {
            // 成功/失敗判定
            PassCheckPoint endLine = mDiffSettings.GetEndLine();
            PlayerScript enemyPl = mEnemyPlayers[mDiffSettings.GetMovePlayerId()];

            // 前回位置
            Vector3 move = enemyPl.transform.position - mPrevEnemyPos;

            // Success if the controlled player holds the ball or the carrier has lost it. This is
            // tested before the line, so a steal in the same frame as a crossing counts as
            // success; if neither test passes, the phase stays JUDGE.
            if (mControlPlayer.IsBallKeep() || (!enemyPl.IsBallKeep()))
            {
                // 操作キャラがボールを取った
                mIsSuccess = true;
                this.SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (endLine.Check(mPrevEnemyPos, move, false) )
            {
                // 相手に突破された
                SetRequestAdvice(1);
                // Advice request 1 marks a breakthrough; GamePlayJudgeResult reads it to choose
                // the out-of-line advice.
                this.SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
                // キャラクターに持たせていたボール
                enemyPl.BallGetDmgOFF();
                // After crossing, the carrier stops taking ball damage and body hits, so the ball
                // can no longer be taken from it.
                enemyPl.bodyHitDisable = true;
            }

            // 待機状態のキャラを移動
            UpdateEnemyWaitingPosition();

            // Updated each frame after the tests, so the next frame's move covers one frame's
            // travel.
            mPrevEnemyPos = enemyPl.transform.position;
        }

        /// <summary>
        /// Runs once per outcome, then hands straight back to RUN or GAMESET. It also sets a float
        /// Random.Range delay between tempoStart and tempoEnd, inclusive, which GamePlay counts
        /// down before the next runner.
        /// </summary>
        void GamePlayJudgeResult()
        {
            // 判定結果表示
			int request = GetRequestAdvice();
			// The request is read and then cleared, so an advice applies to one result only.
			SetRequestAdvice(0);
	        // The ball lingers 0.5 after a success and 0.1 after a failure before it is disabled
	        // with the lost-ball effect.
	        float endDelTime = mIsSuccess ? 0.5f : 0.1f;
            gameMgr.GameTrnBallDisable(mDiffSettings.GetMovePlayerId(), endDelTime, CreateBallLostEffect);

            // 操作するキャラを戻す
            mDiffSettings.MovePlayerToWaitLast();

            // 演出間隔の調整
            mWorkDelayTime = UnityEngine.Random.Range(mTacklePlaceInfo.tempoStart, mTacklePlaceInfo.tempoEnd);

            if (mIsSuccess)
            {
                // Perfect when the controlled player now holds the ball, normal when the carrier
                // only lost it.
                if (mControlPlayer.IsBallKeep())
                {
                    comboUI.GetValue(KEY_DASSHU_PERF).AddValue(1);
                }
                else
                {
                    comboUI.GetValue(KEY_DASSHU_NORM).AddValue(1);
                }

                // Reset only here; the failure path never sets the flag.
                mIsSuccess = false;
                gameMgr.trainingOutputParam.successCount++;
                AddContinueSuccessCount();
                CalcTechnicalPointCombo();
				gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Cut, 1, gameMgr.trainingOutputParam.GetTime());
            }
            else
            {
            	// 成功状態にした場合もあるのでマイナス演出を行わない
                if (!isFinishCondition)
                {
                    // This failure bookkeeping runs only while the finish condition is false, so
                    // an outcome judged after it holds adds no miss.
                    gameMgr.trainingOutputParam.failureCount++;
					gameMgr.gameResultData.NextTrnCount (ResultTrnCount.Type.Cut);
                    EndTechnicalPointCombo();
                    ResetContinueSuccessCount();
                    SoundUtil.I.CallSysSE_TrainingMiss();

	                // アドバイスメッセージ表示
	                if (CheckAdviceMessage(request) && request == 1)
	                {
						// Shown only when the request is 1, a breakthrough, and CheckAdviceMessage
						// allows it.
						gameMgr.trainingUI.SetAdviceMessage(
							GetHintInfo().AdviceTackleOutLine(), 0,-420);
	                }
                    // Miss
                    this.PlayTelopMiss(() =>
                    {
                        // Telop消去
                        gameMgr.trainingUI.MessageHideNow();
                    },
                    false,
                    0,
                    -8
                    );
                }
            }
			// GAMESET ends play; otherwise RUN waits out the new delay before launching the next
			// runner.
			if (isFinishCondition)
            {
                this.SetPhase1((int)IN_GAME_PHASE.GAMESET);
            }
            else
            {
                this.SetPhase1((int)IN_GAME_PHASE.RUN);
            }
        }

        void GamePlayRestart()
        {
            // RESTART re-runs StartGame for a fresh setup.
            StartGame();
        }

        #endregion
    }
}
