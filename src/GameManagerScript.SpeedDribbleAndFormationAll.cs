/*
 * Two nested training modules of the game manager, each driven by per-frame phase values set
 * through SetPhase1 and read from Phase1. The dribble module polls a track object each frame for
 * block, healing and orb hits. It turns each item hit into technical points, a chained combo bonus
 * and a pooled pickup effect, and ends a round when the player leaves the field lines. The
 * formation module builds a small court and collects both teams into player tables. It places the
 * players for kick-off, free kick or throw-in over two setup steps, then each frame follows attack
 * changes, passes, goals and the ball leaving the court. Both modules report through gameMgr's
 * shared training output parameters and result data.
 */
using System;
using UnityEngine;
using Training;

public partial class GameManagerScript : Singleton<GameManagerScript> {

    //==================================================================================
    // ドリブルトレーニングのモジュール
    //==================================================================================
    private partial class GameMgrTrnDribbleSpeedDribble : TrainingModule
    {

        private enum OPENING_PHASE
        {
            INIT,
            PLAY,
            FINISH,
        }

        /// <summary>
        /// Dribble play steps, passed to SetPhase1 as ints. INIT waits for the fade-in, DRIBBLE
        /// polls the track, JUDGE_RESULT settles a round and RESTART rebuilds the track. WAIT is
        /// set while a telop callback is still pending.
        /// </summary>
        private enum IN_GAME_PHASE
        {
            INIT = 0,
            DRIBBLE,
            JUDGE_RESULT,
            RESTART,
            WAIT,
        }

        /// <summary>
        /// GameResultInit sets WAIT while the score plays, and the score callback moves to FINISH.
        /// GameResultFinish sets WAIT again before calling FinishGame, so FinishGame is reached
        /// once per result.
        /// </summary>
        private enum GAME_RESULT_PHASE
        {
            INIT = 0,
            FINISH,
            WAIT,
        }

        /// <summary>
        /// Wraps one pickup effect object with a two-second lifetime. Start shows the object and
        /// arms the countdown, Update counts it down, and Reset hides the object and disarms it. A
        /// null effect object is tolerated, and then only the timer runs.
        /// </summary>
        public class ReceiveEffect
        {
                      
            public ReceiveEffect(GameObject effect)
            {
                mEffect = effect;
                // The effect begins hidden and idle until Start is called.
                Reset();
            }

            public void Start()
            {
                // Resetting first means that calling Start on a running effect restarts it from
                // the full lifetime instead of keeping the time already spent.
                Reset();

                if(mEffect != null)
                    mEffect.SetActive(true);

                mEnable = true;
                // Lifetime in seconds of the 3D delta time.
                mTimer = 2f;
            }

            public void Update()
            {
                if(mEnable)
                {
                    // Example: after Start the timer is 2, and with frames of 0.5 the fourth
                    // Update brings it to 0, which hides the effect.
                    mTimer -= TimeManager.I.DeltaTime3D;
                    if(mTimer <= 0)
                    {
                        Reset();
                    }
                }
            }

            public void Reset()
            {
                if(mEffect != null)
                    mEffect.SetActive(false);

                mEnable = false;
                mTimer = 0;
            }

            public GameObject mEffect;
            public bool mEnable;
            public float mTimer;
        }

        #region IN_GAME

        /// <summary>
        /// Does nothing each frame until the fade-in has finished. It then starts the timer, plays
        /// the touch-line sound, gives the controlled player in-game control and moves to DRIBBLE,
        /// all in one frame.
        /// </summary>
        private void GamePlayInit()
        {
            if(gameMgr.IsFadeIn())
            {
                StartTimer();

                SoundUtil.I.CallSysSE_TouchLine();

                mControlPlayer.InGameOn();

                SetPhase1( (int)IN_GAME_PHASE.DRIBBLE );
            }
        }

        /// <summary>
        /// Runs on every DRIBBLE frame. Each hit flag is handled on its own, so a block hit and an
        /// item pickup in the same frame both apply. Leaving the field lines only moves the phase
        /// on; the success flag read in GamePlayJudgeResult is not set here.
        /// </summary>
        private void GamePlayDribble()
        {
            // Must run first because it refreshes the hit flags read below.
            mDribbleTrack.UpdateTrack();

            if (mDribbleTrack.isHitBlock)
            {
                SoundUtil.I.CallSysSE_TrainingMiss();

                PlToDamageYoromeki(mControlPlayer);

                // The ball is knocked loose only if this player is keeping it at the moment of the
                // block hit.
                if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayer.GetPlayerNo())
                {
                    // ボールも飛ばす
                    float randDirAngY = mControlPlayer.plChrDirAngYD + UnityEngine.Random.Range(-60f, 60f);
                    // Rotates the forward vector about the vertical axis by the player's direction
                    // value plus a random offset of up to 60 degrees either way.
                    Vector3 randDir = Quaternion.Euler(0f, randDirAngY, 0f) * mControlPlayer.transform.forward;
                    randDir = randDir.normalized;
                    mControlPlayer.KickLooseBall(randDir);
                }
            }

            if(mDribbleTrack.isHitHealingItem)
            {
                // 緑の回復アイテム
                comboUI.GetValue((int)PlPtsTableData.VAL_TYPE.DRINK).AddValue(1);
                // A healing item adds one to the drink counter, scores as a Bonus point and shows
                // a bonus word near the player.
                CalcTechnicalPointHealingItem();
                ReceiveEffectStart();
            }
            if (mDribbleTrack.isHitOrbItem)
            {
                // オーブ
                CalcTechnicalPointOrbItem();
                // Small and red orbs share one orb total in the training UI, while the combo UI
                // counts them under separate value types.
                mOrbNum++;
                comboUI.GetValue((int)PlPtsTableData.VAL_TYPE.S_ORB).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }
            if (mDribbleTrack.isHitRedOrbItem)
            {
                // 赤オーブ
                CalcTechnicalPointRedOrbItem();
                mOrbNum++;
                comboUI.GetValue((int)PlPtsTableData.VAL_TYPE.L_ORB).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }

            // A false checkLine result ends the round. Whether it counts as success or failure is
            // decided in GamePlayJudgeResult.
            if (!gameMgr.FieldScr.checkLine(mControlPlayer.transform.position))
            {
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }

            // The ball is pulled back inside the pitch lines every frame, including the frame on
            // which the round ends.
            gameMgr.BallGo.transform.position = mField.RevisePitchLinePos(gameMgr.BallGo.transform.position, 0f);
            
        }

        /// <summary>
        /// Runs once per round end. A success clears the flag, counts a success, extends the streak
        /// and goes to RESTART without touching the timer. A failure pauses the timer, counts the
        /// failure, advances both the checkpoint and round counts, breaks the streak, and waits
        /// until the miss telop calls StartGame.
        /// </summary>
        private void GamePlayJudgeResult()
        {
            if (mIsSuccess)
            {
                mIsSuccess = false;
                gameMgr.trainingOutputParam.successCount++;
                AddContinueSuccessCount();
                SetPhase1((int)IN_GAME_PHASE.RESTART);
            }
            else
            {
                PauseTimer();

                gameMgr.trainingOutputParam.failureCount++;
                // The restart flag is raised only when at least one checkpoint was passed; with
                // zero it is left unchanged.
                if (mDribbleTrack.passCheckPointCount > 0)
                {
                    mIsRestart = true;
                }

                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Checkpoint);
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Round);

                ResetContinueSuccessCount();

                // WAIT is set before the telop starts so that no other play step runs while the
                // telop is showing.
                SetPhase1((int)IN_GAME_PHASE.WAIT);
                PlayTelopMiss(() =>
                {
                    StartGame();
                }, true, 0f, 0f);
            }
        }

        /// <summary>
        /// Cycles through the pooled effects in round-robin order. Example: with 3 effects,
        /// successive pickups use 0, 1, 2, 0, and a fourth pickup within two seconds restarts
        /// effect 0. The list must hold at least one effect.
        /// </summary>
        private void ReceiveEffectStart()
        {
            mReceiveEffect[mReceiveEffectIndex].Start();
            mReceiveEffectIndex++;
            if(mReceiveEffectIndex >= mReceiveEffect.Count)
            {
                mReceiveEffectIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the track and returns straight to DRIBBLE on the same frame. The timer keeps
        /// running from before, because the success path never paused it.
        /// </summary>
        private void GamePlayRestart()
        {
            mDribbleTrack.Reset(true, true);

            SetPhase1((int)IN_GAME_PHASE.DRIBBLE);
        }

        #endregion

        private void GameResultInit()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            gameMgr.FadeStepFadeIn();
            PlayScore( GetTotalTechnicalPoint(), () =>
            {
                HideTelopResultRank();
                SetPhase1( (int)GAME_RESULT_PHASE.FINISH );
            } );
        }

        private void GameResultFinish()
        {
            SetPhase1( (int)GAME_RESULT_PHASE.WAIT );

            FinishGame();
        }

        /// <summary>
        /// At time-up the running combo is also closed, so the combo display drops to zero.
        /// </summary>
        protected override void TimeupEnd()
        {
            base.TimeupEnd();

            EndTechnicalPointCombo();
        }

        /// <summary>
        /// Shared scoring step for item pickups. It gets the event points for the item kind from
        /// gameMgr, shows them at the ball with the given point type, adds them to the total and
        /// then extends the combo. The combo window is reset to one second after every pickup, so
        /// each pickup within a second of the previous one lengthens the chain.
        /// </summary>
        private void CalcTechnicalPoint(PLPTS plpts, PointEffectManager.PointType pointType)
        {
            int value = gameMgr.AddEventTechPts((int)GameManagerScript.PLV_TYPE.ORDER, plpts);

            // ベースポイント
            CreateMainPointEffect(gameMgr.BallGo.transform.position, value, 0, pointType);
            AddTotalTechnicalPoint(value);

            // Runs after the base points, so the base value and then the combo value are each
            // shown as separate effects.
            CalcTechnicalPointCombo();
            mComboTime = 1.0f;
        }

        private void CalcTechnicalPointHealingItem()
        {
            CalcTechnicalPoint(PLPTS.PTS_GET_DRINK, PointEffectManager.PointType.Bonus); 
            
            // 単語表示
            gameMgr.trainingGallery.RequestBonusWordNear(mControlPlayer.transform.position);
        }

        private void CalcTechnicalPointOrbItem()
        {
            CalcTechnicalPoint(PLPTS.PTS_GET_S_ORB, PointEffectManager.PointType.Base);
            SoundUtil.I.CallSysSE_PlayerTrainingChangeGauge();
        }

        private void CalcTechnicalPointRedOrbItem()
        {
            CalcTechnicalPoint(PLPTS.PTS_GET_L_ORB, PointEffectManager.PointType.Base);
            SoundUtil.I.CallSysSE_PlayerTrainingChangeGauge();
        }

        /// <summary>
        /// Counts the chain and shows it one lower, so the shown value is the number of chained
        /// pickups after the first. Example: the third pickup in a row makes mComboCount 3, shows 2
        /// and awards combo points for a value of 2. The first pickup has a combo value of 0 and
        /// earns no combo points. maxCombo only rises and is also shown one lower.
        /// </summary>
        private void CalcTechnicalPointCombo()
        {
            mComboCount++;
            comboUI.SetCombo(mComboCount - 1, UIComp_TrnAdditional.AnimType.UP);
            if (maxCombo < mComboCount)
            {
                maxCombo = mComboCount;
                comboUI.SetMaxCombo(maxCombo - 1);
            }

            int comboValue = mComboCount - 1;
            if(comboValue > 0)
            {
                int value = addPlayPts(PLPTS.PTS_DRIBLE_COMB_N, comboValue);
                // コンボポイント
                CreateMainPointEffect(gameMgr.BallGo.transform.position, value, comboValue, PointEffectManager.PointType.Combo);
                AddTotalTechnicalPoint(value);

                mComboTime = 1.0f;
            }
        }

        /// <summary>
        /// Counts the combo window down with the 3D delta time. Once the window falls below zero,
        /// it is clamped to zero and the combo is ended once. Nothing happens while no window is
        /// open.
        /// </summary>
        private void UpdateTechnicalPointCombo()
        {
            if (mComboTime > 0)
            {
                mComboTime -= TimeManager.I.DeltaTime3D;
                if (mComboTime < 0)
                {
                    mComboTime = 0;
                    EndTechnicalPointCombo();
                }
            }
        }

        /// <summary>
        /// Must be called each frame for pickup effects to expire.
        /// </summary>
        private void UpdateReceiveEffect()
        {
            for(int i = 0; i < mReceiveEffect.Count; ++i)
            {
                mReceiveEffect[i].Update();
            }
        }

        /// <summary>
        /// Clears only the current chain. maxCombo and the window are left as they are.
        /// </summary>
        private void EndTechnicalPointCombo()
        {
            mComboCount = 0;
            comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.DOWN);
        }
    }


    //==================================================================================
    // 陣形トレーニングのモジュール
    //==================================================================================
    private partial class GameMgrTrnFormationAll : TrainingModule
    {
        /// <summary>
        /// Seconds between the ball first leaving the court and the round being judged out. Once
        /// started, the wait runs to its end even if the ball comes back in.
        /// </summary>
        private const float BallAreaOutJudgeWaitTime = 0.2f;

        /// <summary>
        /// Only the x scale of the goal effect is set to this value.
        /// </summary>
        private const float GoalEffectSize = 10f;

        /// <summary>
        /// Indexed [team, member] and filled in GameInit. Team 0 is also copied into
        /// mControlPlayers and team 1 into mEnemyPlayers.
        /// </summary>
        private PlayerScript[,]        mPlayers;
        private PlayerScript[]        mControlPlayers;
        private PlayerScript[]        mEnemyPlayers;

        private Transform mFormationObjRoot;
        private TrainingArea mGameCourt;
        private PassCheckPoint[] mGoal;

        /// <summary>
        /// Step counter for GameStart_Setup: 0 runs the minimal setup and 1 places the players,
        /// after which it goes back to 0.
        /// </summary>
        private int                    mWorkPhase;
        private int mPlayerNum;
        private FormTemplate.Type    mFormTypeOff;
        private FormTemplate.Type    mFormTypeDef;

        /// <summary>
        /// Selects how the next start is laid out. GameInit sets it to kick-off, and GamePlayStart
        /// sets it back to kick-off after a bound ball.
        /// </summary>
        private IN_GAME_START_MODE mGameStartMode;

        /// <summary>
        /// Cleared to -1 when the start finishes, and set to the scoring team in GamePlayPlay.
        /// </summary>
        private int                    mGoalTeam;
        /// <summary>
        /// The last offence team applied to the formations; a difference from the player manager's
        /// value triggers the formation swap.
        /// </summary>
        private int                    mOffenceTeamId;
        /// <summary>
        /// Last-touch team and player snapshot, compared each frame to record pass counts.
        /// </summary>
        private int mLastBallTchTeam;
        private int mLastBallTchPlayer;
        /// <summary>
        /// Team that held the ball last, as 0 or 1, used to detect possession changes.
        /// </summary>
        private int mPreBallKeepTeam;
        /// <summary>
        /// Id of the last kick info seen; a different id means a new kick has happened.
        /// </summary>
        private int                    mKickInfoId;
        private BallKickInfoData    mKickInfo;
        private PASS_STATE            mPassState;

        private Soccer.Common.FormationPlaceInfo mFormationPlaceInfo;

        private int            mComboCount;

        /// <summary>
        /// Reset to -1 in GamePlayStart; GamePlayPlay reads it to detect a goal by either team.
        /// </summary>
        private int mHitGoalTeam;
        private int[][]                TEST_SELECT_PLAYER_IDX_TBL;

        /// <summary>
        /// Out-of-court countdown. Zero means no out check is running.
        /// </summary>
        private float                mBallAreaOutJudgeWait;

        private GameObject mGoalEffect;

        private int maxCombo;

        // 初期化
        public GameMgrTrnFormationAll()
        {

        }

        protected override void GameLoad()
        {
            mPlayerNum = gameMgr.trainingInputParam.selfPersonNum;
            mFormTypeOff = FormTemplate.Type.FORM_442;
            mFormTypeDef = FormTemplate.Type.FORM_442;
        }

        protected override void CreateFukidashi(HintControl hintControl)
        {
            float areaPosX = mFormationPlaceInfo.areaPos.x;
            float areaPosZ = mFormationPlaceInfo.areaPos.z + (mFormationPlaceInfo.areaSizeZ / 2.0f);
            hintControl.SetHintFormation(GetHintInfo(), new Vector3(areaPosX, 2f, areaPosZ));
        }

        /// <summary>
        /// Besides clearing both combo counters, the current scores are shown again.
        /// </summary>
        public override void ResetComboInfo()
        {
            base.ResetComboInfo();
            mComboCount = 0;
            maxCombo = 0;
            // スコアリセット
            gameMgr.trainingUI.SetScore(gameMgr.trainingOutputParam.playerScore, gameMgr.trainingOutputParam.enemyScore);
        }

        /// <summary>
        /// One-time setup. It loads and parents the formation prefab, sizes the court and wires its
        /// two team hit callbacks, and collects the goal checkpoints. It also places a hidden goal
        /// effect, gathers both teams into the player tables with a shared run range, and sets
        /// formations, scores and UI counters before calling StartGame.
        /// </summary>
        protected override void GameInit()
        {
            // コンボUIはテクニカルポイント系
            isShowCombo = false;
            isShowMaxCombo = false;

            base.GameInit();

            // 大小オーブ
            comboUI.ShowDummy(true);

            // All court, goal and hint sizes below come from this place info, which is built from
            // the quest training set.
            mFormationPlaceInfo = new Soccer.Common.FormationPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);

            // トレーニングUI初期化
            gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.FORMATION);

            // 各パス設定
            {
                UnityEngine.Object formationObjPrefab = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Formation.FormationObject());
                mFormationObjRoot = (Instantiate(formationObjPrefab) as GameObject).transform;
                mFormationObjRoot.parent = gameMgr.transform;
                Soccer.Common.TrainingObjectSetup.Setup(mFormationObjRoot.gameObject);

                // The prefab must contain a GameCourt child with a TrainingArea component, and a
                // Goal child under GameCourt.
                Transform gameCourt = mFormationObjRoot.FindChild("GameCourt");
                mGameCourt = gameCourt.GetComponent<TrainingArea>();
                mGameCourt.SetPlaceInfoFormation(mFormationPlaceInfo.areaPos, mFormationPlaceInfo.areaSizeX, mFormationPlaceInfo.areaSizeZ, mFormationPlaceInfo.goalSize, mFormationPlaceInfo.goalHeight,
                    () => Team0HitCallBack()
                    , () => Team1HitCallBack());
                Transform goal = gameCourt.FindChild("Goal");
                // One checkpoint per child of Goal, in child order.
                mGoal = new PassCheckPoint[goal.childCount];
                for(int i = 0; i < goal.childCount; ++i)
                {
                    mGoal[i] = goal.GetChild(i).GetComponent<PassCheckPoint>();
                }

                // ゴール出現エフェクト
                mGoalEffect = Soccer.Common.TrainingObjectSetup.InstantiateObject(Soccer.Common.ResourceInfo.Training.Practice.EffHashiraRed().path);
                // The effect sits 2 units beyond the far edge. Example: an area z of 0 and a depth
                // of 30 put it at z 17.
                Vector3 goalEffectPos = mFormationPlaceInfo.areaPos;
                goalEffectPos.z += (mFormationPlaceInfo.areaSizeZ / 2.0f) + 2;
                mGoalEffect.transform.SetParent(gameMgr.transform);
                mGoalEffect.transform.position = goalEffectPos;
                Vector3 goalEffectScale = mGoalEffect.transform.localScale;
                goalEffectScale.x = GoalEffectSize;
                mGoalEffect.transform.localScale = goalEffectScale;
                
                mGoalEffect.SetActive(false);
            }

            // ボール初期位置
            gameMgr.BallGo.transform.position = mFormationPlaceInfo.areaPos;

            // カメラフェーズ処理開始
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);

            // プレイヤーと敵のスクリプトを格納
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(true);
            // The tables are sized by selfPersonNum, read in GameLoad. The kick-off and throw-in
            // setup index member 2 directly, so each team needs at least three members.
            mPlayers = new PlayerScript[PlayerManagerScript.TEAM_NUM, mPlayerNum];
            mControlPlayers = new PlayerScript[mPlayerNum];
            mEnemyPlayers = new PlayerScript[mPlayerNum];
            // プレイヤー移動範囲
            float xSize = mFormationPlaceInfo.areaSizeX + 3.0f;
            // The run range is the court size plus 3 units in x and 0.5 in z. The Rect's y axis
            // stands for world z.
            float ySize = mFormationPlaceInfo.areaSizeZ + 0.5f;
            Rect playerRunEnableRange = new Rect(mFormationPlaceInfo.areaPos.x, mFormationPlaceInfo.areaPos.z, xSize, ySize);
            for (int team = 0; team < PlayerManagerScript.TEAM_NUM; ++team)
            {
                for (int member = 0; member < mPlayerNum; ++member)
                {
                    PlayerScript plScr = GetPlayerScr(team, member);
                    plScr.SetRunEnableRange(playerRunEnableRange);
                    mPlayers[team, member] = plScr;
                    // Team 0 is the controlled side, and the other team fills the enemy table.
                    if (team == PlayerManagerScript.TEAM0)
                    {
                        mControlPlayers[member] = plScr;
                    }
                    else
                    {
                        mEnemyPlayers[member] = plScr;
                    }
                }
            }

            // 各プレイヤースクリプトに各マップオブジェクトを格納し、マップエリア情報格納する
            gameMgr.PlMgrScr.PlAIFormationSet();
            // Map bounds are taken from the court rect after the AI formation has been set.
            gameMgr.FormMgrScr.SetMapPos(mGameCourt.areaRect.xMin, mGameCourt.areaRect.xMax, mGameCourt.areaRect.yMin, mGameCourt.areaRect.yMax);
            //  Ｏｆｆ陣形の抑制
            gameMgr.FormMgrScr.OffFieldSqueeze();


            // 陣形設定
            gameMgr.GameMatchModel.matchInfo.playerTeamInfo.formationId = (int)mFormTypeOff;
            // Both sides start with the defensive type. GamePlayPlay later gives the offensive
            // type to whichever team gains the attack.
            gameMgr.GameMatchModel.matchInfo.enemyTeamInfo.formationId = (int)mFormTypeDef;
            gameMgr.FormMgrScr.SetForm(0, mFormTypeDef);
            gameMgr.FormMgrScr.SetForm(1, mFormTypeDef);

            // スコア初期化
            gameMgr.trainingOutputParam.playerScore = 0;
            gameMgr.trainingOutputParam.enemyScore = 0;

            // The first start belongs to team 0, with member 1 taking the kick.
            gameMgr.StartBallTeam = PlayerManagerScript.TEAM0;
            gameMgr.StartBallMember = 1; // ゴールキーパー以外のプレイヤーから始める
            mGameStartMode = IN_GAME_START_MODE.KICK_OFF;
            gameMgr.formAllThrowInFlag = false;
            // The ball spot used by the setup steps, which places the ball at the origin.
            gameMgr.StartBallPos = Vector3.zero;// 預かる場所設定しとく

            // スコアリセット
            gameMgr.trainingUI.SetScore(gameMgr.trainingOutputParam.playerScore, gameMgr.trainingOutputParam.enemyScore);

            // 制限時間リセット
            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);

            // 連続パス成功を0に
            gameMgr.trainingUI.SetContinuePass(0);

            // テクニカルポイントを0に
            gameMgr.trainingUI.SetPoint(0);

            // Setup begins at its minimal step when StartGame leads into GameStart_Setup.
            mWorkPhase = 0;

            mComboCount = 0;

            StopAPSkill(true);
            
            StartGame();
        }

        /// <summary>
        /// SETUP runs the two-step setup. FINISH clears the goal team to -1 and enters play; other
        /// start phases do nothing here.
        /// </summary>
        protected override void GameStart()
        {
            switch ((GAME_START_PHASE)Phase1)
            {
            case GAME_START_PHASE.SETUP:        GameStart_Setup();          break;
            case GAME_START_PHASE.FINISH:       mGoalTeam = -1; PlayGame(); break;
            }
        }

        /// <summary>
        /// Spread over two calls. Step 0 pauses the timer, resets the camera, AI, control and ball
        /// keeper, places the ball and picks the formation mode. Step 1 places the players and the
        /// ball keeper for the start mode, fades in and moves to START_WAIT.
        /// </summary>
        private void GameStart_Setup()
        {
            switch (mWorkPhase)
            {
            //==============================================================================
            // ゲーム開始の為の最低限のセットアップ
            //==============================================================================
            case 0:
                mWorkPhase++;

                // 制限時間はミスをした時点でゲーム開始にリセットになるので、ゲームセットアップ開始で計測停止
                PauseTimer();

                gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
                gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
                gameMgr.PlMgrScr.ToAllPl_InGameOff();
                StartAPSkill();
                PuniconEnable();
                // The ball keeper is cleared before the ball is put on its spot.
                gameMgr.PlMgrScr.SetBallKeepPlayerInit( -1, -1 );
                gameMgr.GetBallScr().SetNoFitBallPos( gameMgr.StartBallPos );

                switch ( mGameStartMode )
                {
                case IN_GAME_START_MODE.KICK_OFF:
                case IN_GAME_START_MODE.FREE_KICK:
                    // A free kick uses the same formation mode as a kick-off.
                    gameMgr.FormMgrScr.SetFmMode_KickOff();
                    break;
                case IN_GAME_START_MODE.THROWIN:
                    gameMgr.FormMgrScr.SetFmMode_ThrowIn( gameMgr.StartBallPos );
                    break;
                }
                break;

            //==============================================================================
            // 各プレイヤーを初期位置にセットアップ
            //==============================================================================
            case 1:
                mWorkPhase = 0;

                //============================
                // 守備攻撃チームはもうセッティング可能
                //============================
                mPreBallKeepTeam = gameMgr.StartBallTeam;
                // No pass is pending at a fresh start.
                mPassState = PASS_STATE.NONE;

                // 各陣営をプレイヤー位置にセットアップ
                for ( int team = 0; team < PlayerManagerScript.TEAM_NUM; ++team )
                {
                    for ( int member = 0; member < mPlayerNum; ++member )
                    {
                        PlayerScript plScr = mPlayers[team, member];

                        // Every player first goes to the formation position; for kick-off and free
                        // kick, members 0 to 2 are moved again below.
                        plScr.transform.position = GetFormPos(team, plScr.GetPlayerNo());
                        plScr.ResetupPlayer();
                        if(team == PlayerManagerScript.TEAM0)
                            plScr.DirRotByNmlVec(Vector3.forward, 1.0f);
                        else
                            plScr.DirRotByNmlVec(Vector3.back, 1.0f);
                    }
                }

                // The starting team is the offence team.
                gameMgr.PlMgrScr.SetOffenceTeamNo( gameMgr.StartBallTeam );

                switch ( mGameStartMode )
                {
                // キックオフorフリーキック
                case IN_GAME_START_MODE.KICK_OFF:
                case IN_GAME_START_MODE.FREE_KICK:
                    gameMgr.StartBallMember = 1;
                    // Member 1 keeps and kicks the ball, and member 0 is the receiver.
                    PlayerScript plScr0 = mPlayers[gameMgr.StartBallTeam, 1];
                    PlayerScript plScr1 = mPlayers[gameMgr.StartBallTeam, 0];

                    gameMgr.PlMgrScr.SetBallKeepPlayerInitNoLp( plScr0.GetPlayerTm(), plScr0.GetPlayerNo() );

                    // Example: an area of 20 by 30 gives posX 2.5, posZ 5 and posZ2 11. Team 0
                    // goes to negative z and team 1 to positive z, with member 2 deepest on each
                    // side. These are world positions around the origin, not offsets from the area
                    // position.
                    float posX = mFormationPlaceInfo.areaSizeX / 8;
                    float posZ = mFormationPlaceInfo.areaSizeZ / 6;
                    float posZ2 = mFormationPlaceInfo.areaSizeZ / 2 - 4f;
                    mPlayers[0, 0].transform.position = new Vector3(-posX, 0, -posZ);
                    mPlayers[0, 1].transform.position = new Vector3(posX, 0, -posZ);
                    mPlayers[0, 2].transform.position = new Vector3(0, 0, -posZ2);
                    mPlayers[1, 0].transform.position = new Vector3(-posX, 0, posZ);
                    mPlayers[1, 1].transform.position = new Vector3(posX, 0, posZ);
                    mPlayers[1, 2].transform.position = new Vector3(0, 0, posZ2);

                    // The kicker stands just off the centre on its own side, and the receiver
                    // stands 4 units to the left.
                    if (gameMgr.StartBallTeam == PlayerManagerScript.TEAM0)
                    {
                            plScr0.transform.position = new Vector3(0f, 0f, -0.36f);
                            plScr1.transform.position = new Vector3(-4f, 0f, -0.56f);
                        }
                    else
                        {
                            plScr0.transform.position = new Vector3(0f, 0f, 0.36f);
                            plScr1.transform.position = new Vector3(-4f, 0f, 0.56f);
                        }

                    // The receiver's final position is passed to the kick-off AI, so this call
                    // must come after the placement above.
                    gameMgr.PlMgrScr.SetKickOffRecipPos( plScr1.transform.position );
                    gameMgr.PlMgrScr.SetAI_KickOff( plScr0.GetPlayerTm(), plScr0.GetPlayerNo() );
                    // When startBallTeam is 0, the kicker becomes the controlled player; otherwise
                    // the defensive control player is set.
                    if(gameMgr.startBallTeam == 0)
                    {
                        // スタートを0チームにする際は、選択されているキャラを10番にする
                        gameMgr.PlMgrScr.SetControlPlayerInit(plScr0.GetPlayerNo());
                    }
                    else
                    {
                        gameMgr.PlMgrScr.SetDefenseCtrlPl();
                    }
                    break;
                // スローイン再開
                case IN_GAME_START_MODE.THROWIN:
                    Vector3 ballInPos = gameMgr.StartBallPos;
                    // The ball spot is pushed 2 percent further along x. Example: x 10 becomes
                    // 10.2.
                    ballInPos.x = ballInPos.x * 1.02f;

                    PlayerScript plScr = mPlayers[gameMgr.StartBallTeam, 2];// ゴールキーパーがスローインしたらやされるので、3番から

                    // Member 2 throws, which matches the table entry used above.
                    gameMgr.StartBallMember = 2;
                    gameMgr.PlMgrScr.SetBallKeepPlayerInitNoLp( plScr.GetPlayerTm(), plScr.GetPlayerNo() );

                    // The throw-in formation is set before the thrower is moved onto the ball
                    // spot.
                    gameMgr.PlMgrScr.PlAIFormThrowInSet( gameMgr.startBallTeam, ballInPos );
                    plScr.transform.position = ballInPos;
                    gameMgr.PlMgrScr.SetAI_ThrowIn( plScr.GetPlayerTm(), plScr.GetPlayerNo() );

                    break;
                }

                // マップイン
                gameMgr.FadeStepFadeIn();

                // Later start steps are not handled in GameStart, which only dispatches SETUP and
                // FINISH.
                SetPhase1((int)GAME_START_PHASE.START_WAIT);
                break;
            }
        }

        /// <summary>
        /// INIT starts the demo and moves to PLAY, which only waits; FINISH enters play.
        /// </summary>
        protected override void GameOpening()
        {
            switch ((OPENING_PHASE)Phase1)
            {
            // オープニング開始
            case OPENING_PHASE.INIT:
                SetPhase1((int)OPENING_PHASE.PLAY);
                Phase_StartDemo();
                break;
            // オープニングステージ
            case OPENING_PHASE.PLAY:

                break;
            // オープニング終了
            case OPENING_PHASE.FINISH:
                PlayGame();
                break;
            }
        }

        /// <summary>
        /// Phases not listed here, such as WAIT, do nothing. The technical point display refreshes
        /// every frame in any phase.
        /// </summary>
        protected override void GamePlay()
        {
            switch ((IN_GAME_PHASE)Phase1)
            {
            case IN_GAME_PHASE.OPENING:                 GamePlayOpening(); break;
            case IN_GAME_PHASE.START:                   GamePlayStart(); break;
            case IN_GAME_PHASE.PLAY:                    GamePlayPlay(); break;
            case IN_GAME_PHASE.JUDGE_RESULT:            GamePlayJudgeResult(); break;
            }

            // テクニカルポイント表示更新
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
        }

        //======================================================================
        // 各ゲームフェーズ
        //======================================================================
        private void GamePlayOpening()
        {
            // IN画面が終わるまで待つ
            if (gameMgr.IsFadeIn())
            {
                // WAIT is set at once so the telop or delay starts only once. Each callback gives
                // the starting player in-game control and moves to START.
                SetPhase1((int)IN_GAME_PHASE.WAIT);

                switch(mGameStartMode)
                {
                    case IN_GAME_START_MODE.KICK_OFF:
                        PlayTelopKickOff( () =>
                        {
                            PlayerScript plScr = mPlayers[gameMgr.StartBallTeam, gameMgr.StartBallMember];
                            plScr.InGameOn();

                            SetPhase1((int)IN_GAME_PHASE.START);
                        });
                        break;
                    case IN_GAME_START_MODE.FREE_KICK:
                        // A free kick has no telop and instead waits MTC_START_MUI_DISP_TIME in a
                        // coroutine on gameMgr.
                        gameMgr.StartCoroutine( WaitForSeconds( MTC_START_MUI_DISP_TIME, () =>
                        {
                            PlayerScript plScr = mPlayers[gameMgr.StartBallTeam, gameMgr.StartBallMember];
                            plScr.InGameOn();

                            SetPhase1((int)IN_GAME_PHASE.START);
                        }) );
                        break;
                    case IN_GAME_START_MODE.THROWIN:
                        PlayTelopThrowIn( () =>
                        {
                            PlayerScript plScr = mPlayers[gameMgr.StartBallTeam, gameMgr.StartBallMember];
                            plScr.InGameOn();

                            SetPhase1((int)IN_GAME_PHASE.START);
                        } );
                        break;
                }
            }
        }

        /// <summary>
        /// Waits while any player keeps the ball. When no player keeps it and the ball is inside
        /// the court, play begins. If the ball is bound instead, the start is redone as a kick-off.
        /// </summary>
        void GamePlayStart()
        {
            // キックオフでボールに触れるのはパスを受け取っているプレイヤーのみ
            if ( !gameMgr.PlMgrScr.IsBallKeepPlayer() )
            {
                if ( mGameCourt.Check(gameMgr.BallGo.transform.position) )
                {
                    for ( int team = 0; team < PlayerManagerScript.TEAM_NUM; ++team )
                    {
                        for ( int member = 0; member < mPlayerNum; ++member )
                        {
                            PlayerScript plScr = mPlayers[team, member];
                            plScr.InGameOn();
                            // Keepers and field players get different AI-off calls here.
                            if(plScr.GetIsKeeper())
                                plScr.AIOff_CtrlTr_On();//いったんゴールキーパーだけ動ける
                            else
                                plScr.AIOff_Off();
                        }
                    }

                    // Touch and kick snapshots are taken now so that GamePlayPlay only reacts to
                    // changes after the start.
                    mLastBallTchTeam = gameMgr.PlMgrScr.GetLastBallTchTeam();
                    mLastBallTchPlayer = gameMgr.PlMgrScr.GetLastBallTchPlayer();

                    mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();

                    StartTimer();

                    mHitGoalTeam = -1;

                    mBallAreaOutJudgeWait = 0;

                    gameMgr.FormMgrScr.SetFmMode_inGame();

                    SetPhase1((int)IN_GAME_PHASE.PLAY);
                }
                // b ボールが危険エリアに触れて拘束中(スローインになるまで)
                // c ボールが危険エリアに触れてスローインになった時
                else if ( gameMgr.BallScr.isBound )
                {
                    mGameStartMode = IN_GAME_START_MODE.KICK_OFF;
                    gameMgr.formAllThrowInFlag = false;
                    // 1 minus the team swaps 0 and 1, so the other team receives the ball.
                    gameMgr.StartBallTeam = 1 - gameMgr.StartBallTeam;//上が受け取る
                    StartGame();
                }
            }
        }

        /// <summary>
        /// Per-frame checks in order: attack change, new kick, pass completion, possession change,
        /// goal, ball out, then touch tracking. Several can fire in the same frame, and a goal
        /// skips the out start on that frame.
        /// </summary>
        private void GamePlayPlay()
        {
            // 攻撃権の切り替わりの反映
            if ( gameMgr.PlMgrScr.GetOffenceTeamNo() != mOffenceTeamId )
            {
                // The offensive type goes to the attacking team and the defensive type to the
                // other.
                mOffenceTeamId = gameMgr.PlMgrScr.GetOffenceTeamNo();
                if ( mOffenceTeamId == PlayerManagerScript.TEAM0 )
                {
                    gameMgr.FormMgrScr.SetForm( 0, mFormTypeOff );
                    gameMgr.FormMgrScr.SetForm( 1, mFormTypeDef );
                }
                else
                {
                    gameMgr.FormMgrScr.SetForm( 0, mFormTypeDef );
                    gameMgr.FormMgrScr.SetForm( 1, mFormTypeOff );
                }
            }

            // ボールの蹴り情報の変化検出
            int kickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            // Only kicks by team 0 open a pass; an enemy kick leaves the pass state as it is.
            if ( kickInfoId != mKickInfoId )
            {
                mKickInfoId = kickInfoId;
                mKickInfo = gameMgr.PlMgrScr.GetBallKickInfo();

                if ( mKickInfo.teamNo == PlayerManagerScript.TEAM0 )
                {
                    mPassState = PASS_STATE.PASS;
                }

            }
            // 処理中でかつボールがだれかの足元についたら（ＰＡＳＳ成功でもあるのでここで処理）
            if ( mPassState != PASS_STATE.NONE && gameMgr.PlMgrScr.GetBallKeepPlayer() != PlayerManagerScript.PL_NONE )
            {
                // パス成功
                if (gameMgr.PlMgrScr.GetBallKeepTeam() == PlayerManagerScript.TEAM0)
                {
                    AddContinueSuccessCount();
                }
                // A pending pass ends as soon as any player keeps the ball. Only a team 0 keeper
                // extends the streak, so an intercepted pass simply ends.
                mPassState = PASS_STATE.NONE;
            }

            PlayerScript plBallKeep = gameMgr.PlMgrScr.GetBallKeepPlayerScr();
            if ( plBallKeep )
            {
                // Any team other than 0 is treated as 1.
                int currentTeam = plBallKeep.GetPlayerTm() == 0 ? 0 : 1;
                if(mPreBallKeepTeam != currentTeam)
                {
                    // The streak is shown and reset only when possession moves away from team 0. A
                    // change away from team 1 changes nothing but the stored team.
                    if(mPreBallKeepTeam == 1)
                    {
                    }
                    else
                    {
                        gameMgr.trainingUI.SetContinuePass(continueSuccessCount, true);
                        ResetContinueSuccessCount();
                    }

                    mPreBallKeepTeam = currentTeam;
                }
            }

            // ゴール判定
            if ( mHitGoalTeam == PlayerManagerScript.TEAM0 )
            {
                mGoalTeam = PlayerManagerScript.TEAM0;

                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if ( mHitGoalTeam == PlayerManagerScript.TEAM1 )
            {
                mGoalTeam = PlayerManagerScript.TEAM1;

                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            // ライン超えた判定の開始
            else if ( !mGameCourt.Check(gameMgr.GetBallScr().transform.position) && mBallAreaOutJudgeWait == 0 )
            {
                // A new out check starts only when none is running. The timer pauses and the
                // line-out is set up at the moment the ball leaves.
                mBallAreaOutJudgeWait = BallAreaOutJudgeWaitTime;
                PauseTimer();

                InGame_SetLineOut();
            }

            // Counts down with Unity's frame delta. When the wait ends, a failure is counted only
            // if team 0 touched last, the out-area count always grows, and the round goes to
            // JUDGE_RESULT.
            if (mBallAreaOutJudgeWait > 0)
            {
                mBallAreaOutJudgeWait -= UnityEngine.Time.deltaTime;
                if (mBallAreaOutJudgeWait <= 0)
                {
                    mBallAreaOutJudgeWait = 0;
                    if (gameMgr.PlMgrScr.GetLastBallTchTeam() == PlayerManagerScript.TEAM0)
                    {
                        gameMgr.trainingOutputParam.failureCount++;
                    }
                    gameMgr.gameResultData.AddTrnCommonOutArea();
                    SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
                }
            }

            // Any change of last toucher is a touch event. A change of team starts a new pass
            // count, while a new team 0 player on the same team adds one pass at the current time.
            // A new team 1 player on the same team records nothing.
            int nextTeam = gameMgr.PlMgrScr.GetLastBallTchTeam();
            int nextPlayer = gameMgr.PlMgrScr.GetLastBallTchPlayer();
            if (mLastBallTchTeam != nextTeam || mLastBallTchPlayer != nextPlayer)
            {
                if (nextTeam != mLastBallTchTeam)
                {
                    gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Pass);
                }
                else
                {
                    if(nextTeam == 0)
                    {
                        gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Pass, 1, gameMgr.trainingOutputParam.GetTime());
                    }
                }
                mLastBallTchTeam = nextTeam;
                mLastBallTchPlayer = nextPlayer;
            }
        }
    }

    //=====================================================================================================
}
