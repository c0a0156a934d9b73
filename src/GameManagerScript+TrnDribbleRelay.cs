/*
 * Runs the relay dribble training module. The team-0 players stand in a ring at the start
 * position, and the controlled player dribbles a DribbleTrack to collect drinks and orbs. Control
 * passes to a teammate that has not yet played once the current player comes close to it. Phase1
 * drives three state machines (opening, in-game, result), and every GamePlay frame also refreshes
 * the point display, the combo window and the pickup effects. Each pickup goes through
 * CalcTechnicalPoint, which adds points, raises the combo and re-arms a one-second window that
 * UpdateTechnicalPointCombo counts down. Leaving the field line leads to judging, where a failure
 * plays the miss telop and then StartGame, and zero stamina starts the time-up sequence.
 */
using Soccer.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Training;
using Training.UI;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// スピードドリブル
    /// </summary>
    class GameMgrTrnDribbleRelay : TrainingModule
    {
        //---------------------------------------
        enum OPENING_PHASE
        {
            CHECK_FIELD,    //初期化
            INIT,           //初期化
            PLAY,           //オープニング再生中
            FINISH,         //オープニング終了
        }
        //---------------------------------------
        enum IN_GAME_PHASE
        {
            INIT,           //初期化
            DRIBBLE,        //ドリブル中
            JUDGE_RESULT,   //判定結果
            RESTART,        //リトライ
            WAIT,           //何もしない
        }

        //---------------------------------------
        enum GAME_RESULT_PHASE
        {
            INIT,           // 初期化
            FINISH,         // スコア計算終了
            WAIT,           // 決着演出中
        }
        //-----------------------------------
        const float TECHNICAL_POINT_COMBO_RESET_TIME = 1f;
        /// <summary>
        /// Size of the pickup-effect pool that ReceiveEffectStart cycles through.
        /// </summary>
        const int RECEIVE_EFFECT_NUM = 4;
        /// <summary>
        /// A teammate closer than this to the controlled player takes over control in
        /// CheckPlayerChange.
        /// </summary>
        const float PLAYER_CHANGE_LEN = 1.8f; //距離
        //プレイヤー
        PlayerScript mControlPlayer;

        /// <summary>
        /// Every non-null team-0 player found in GameInit. Slot 0 is the first player to be
        /// controlled.
        /// </summary>
        PlayerScript[] mControlPlayers;
        /// <summary>
        /// Parallel to mControlPlayers. An entry is set once that player has taken control, and
        /// CheckPlayerChange skips set entries, so each player takes over at most once. Only
        /// GameInit creates the array fresh.
        /// </summary>
        bool[] mIsControl;
        DribbleTrack mDribbleTrack;
        int mComboCount;
        /// <summary>
        /// Seconds left in the current combo window. When it is zero, no window is running.
        /// </summary>
        float mComboTime;
        /// <summary>
        /// GamePlayJudgeResult reads this flag to choose between the success branch and the failure
        /// branch.
        /// </summary>
        bool mIsSuccess;
        /// <summary>
        /// Combined count of blue and red orbs collected, shown by trainingUI.
        /// </summary>
        int mOrbNum;
        /// <summary>
        /// Taken from the first start position in the place info. Until it is set, it holds the
        /// zero vector.
        /// </summary>
        Vector3 PLAYER_START_POSITION;
        FieldScript mField;

        /// <summary>
        /// Pooled pickup effects. They are created once in GameInit and reused in rotation.
        /// </summary>
        List<GameManagerScript.GameMgrTrnDribbleSpeedDribble.ReceiveEffect> mReceiveEffect
            = new List<GameMgrTrnDribbleSpeedDribble.ReceiveEffect>();
        /// <summary>
        /// Slot in mReceiveEffect that the next pickup uses. It wraps back to 0 after the last
        /// slot.
        /// </summary>
        int mReceiveEffectIndex;
        /// <summary>
        /// Highest combo count reached. ResetComboInfo clears it, but EndTechnicalPointCombo does
        /// not.
        /// </summary>
        int maxCombo;

        protected override void GameLoad()
        {
        }


        /// <summary>
        /// The hint points at the cone and healing item nearest to whichever player is controlled
        /// right now.
        /// </summary>
        protected override void CreateFukidashi(HintControl hintControl)
        {
            var cone = mDribbleTrack.GetNearCone(mControlPlayer.transform.position);
            var healingItem = mDribbleTrack.GetNearHeal(mControlPlayer.transform.position);
            hintControl.SetHintDribble(GetHintInfo(), mControlPlayer.gameObject, cone, healingItem, gameMgr.GetBallGo());
        }

        /// <summary>
        /// Spreads the players evenly on a ring of radius 3 around the start position. Each player
        /// is turned by angle*i and then moved 3 units along its own facing. For 4 players the
        /// angles are 0, 90, 180 and 270. The players are then put into the in-game wait state, and
        /// the ball is placed loose 1 unit along +z from the controlled player.
        /// </summary>
        void InitPlayersParam()
        {
            var angle = 360f / mControlPlayers.Length;
            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                var pl = mControlPlayers[i];
                //初期位置と向き
                pl.transform.position = PLAYER_START_POSITION;
                pl.transform.rotation = Quaternion.Euler(0, angle * i, 0);
                // Translate works in local space by default, so this step follows the rotation set
                // just above.
                pl.transform.Translate(new Vector3(0, 0, 3));

                pl.AIOff_CtrlTr_On();
                pl.AIOff_Off();

                pl.PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME);
                pl.SetAICmd_WaitInGame();
            }
            var p = mControlPlayer.transform.position + Vector3.forward;
            gameMgr.GetBallScr().SetNoFitBallPos(p);
        }

        /// <summary>
        /// Limits running to a rectangle from x=0 and y=5 that is ptcWIDTH-1 wide and ptcHEIGHT-11
        /// high, leaving 5 units at each end. For a ptcHEIGHT of 60 the range spans y=5 to y=54.
        /// </summary>
        void SetPlayerRunRange()
        {
            var margin = 5f;
            Rect area;
            var wid = Singleton<FieldScript>.I.ptcWIDTH - 1f;
            var hei = Singleton<FieldScript>.I.ptcHEIGHT - 1f - margin * 2f;
            area = new Rect(0, margin, wid, hei);

            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                mControlPlayers[i].SetRunEnableRange(area);
            }
        }
        /// <summary>
        /// Counts the non-null team-0 slots. GameInit uses the count to size mControlPlayers and
        /// mIsControl.
        /// </summary>
        int GetPlayerNum()
        {
            int count = 0;
            for (int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
            {
                var pl = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                if (pl != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Clears the combo count, the combo window and the max combo on top of the base reset.
        /// </summary>
        public override void ResetComboInfo()
        {
            base.ResetComboInfo();

            mComboCount = 0;
            mComboTime = 0f;
            maxCombo = 0;
        }

        /// <summary>
        /// Combo and max-combo display are switched off before base.GameInit runs. After that this
        /// sets up the three pickup counters and the track, places the ball, collects the players
        /// and the effect pool, zeroes the UI and starts the game.
        /// </summary>
        protected override void GameInit()
        {
            isShowCombo = false;
            isShowMaxCombo = false;

            base.GameInit();

            comboUI.ShowDummy(false);
            // Counter keys 10, 11 and 12 are the same keys used when a red orb,
            // a blue orb or a drink is picked up.
            comboUI.AddValueRes(10, "UI/Training/icon_redmarker", "<size=18>×</size>{0}", 0); //赤玉
            comboUI.AddValueRes(11, "UI/Training/icon_bluemarker", "<size=18>×</size>{0}", 0); //青玉
            comboUI.AddValueRes(12, "UI/Training/icon_drink", "<size=18>×</size>{0}", 0);

            //背景
            var trainingObj = new Soccer.Common.SpeedDribblePlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
            // trainingObj carries the quest's place data; its stPos list supplies the ball and
            // player start positions.
            gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.DRIBBLE_SPEED);


            // The loaded object is instantiated under the game manager, and its child DribbleTrack
            // receives the place data before TrainingObjectSetup runs on the whole object.
            var bgObj = ResourceManager.I.Load<Object>(ResourceInfo.Training.Dribble.SpeedDribbleObject());
            Transform bgTr = (Object.Instantiate(bgObj) as GameObject).transform;
            bgTr.SetParent(gameMgr.transform);

            mDribbleTrack = bgTr.GetComponentInChildren<DribbleTrack>();
            mDribbleTrack.SetPlaceInfo(trainingObj);
            TrainingObjectSetup.Setup(bgTr.gameObject);
            mDribbleTrack.GuideBaseOff();

            // With no start position, the ball keeps its current position.
            if (trainingObj.stPos.Count > 0)
            {
                //ボール位置
                gameMgr.BallGo.transform.position = trainingObj.stPos[0];
            }

            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);

            //------------------------------
            //プレイヤー
            gameMgr.PlMgrScr.ToAllPl_InGameOff();

            //プレイヤーのAI操作OFF
            gameMgr.PlMgrScr.ToAllPl_AIOff_Off();

            //ボールキパーのチェンジスイッチOFF
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

            mOrbNum = 0;

            mField = gameMgr.FieldScr;

            int playerNum = GetPlayerNum();

            mControlPlayers = new PlayerScript[playerNum];
            int index = 0;
            // index moves forward only when a player is found, so the array is filled from slot 0
            // with no gaps between entries.
            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                var pl = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                if (pl != null)
                {
                    mControlPlayers[index] = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                    index++;
                }
            }

            // The first collected player starts with control and is marked in mIsControl, so
            // CheckPlayerChange never hands control back to it.
            mControlPlayer = mControlPlayers[0];
            mIsControl = new bool[playerNum];
            mIsControl[0] = true;

            // Players are ringed here only when a start position exists; GameStart rings them
            // again either way.
            if (trainingObj.stPos.Count > 0)
            {
                PLAYER_START_POSITION = trainingObj.stPos[0];
                InitPlayersParam();
            }

            mDribbleTrack.Init(mControlPlayer);

            mReceiveEffectIndex = 0;

            // All four effects start on the first controlled player at its local origin.
            // ReceiveEffectStart re-parents each one to the current player when it is used.
            for (int i = 0; i < RECEIVE_EFFECT_NUM; i++)
            {
                var effectObj = TrainingObjectSetup.InstantiateObject(ResourceInfo.Training.Practice.EffTrainingItem02().path);
                effectObj.transform.SetParent(mControlPlayer.transform);
                effectObj.transform.localPosition = Vector3.zero;
                mReceiveEffect.Add(new GameManagerScript.GameMgrTrnDribbleSpeedDribble.ReceiveEffect(effectObj));
            }

            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            gameMgr.trainingUI.SetPoint(0, false);
            gameMgr.trainingUI.SetOrbNum(0, false);

            //ゲーム開始移行
            StartGame();
        }

        /// <summary>
        /// This override is empty, so the base timer update is not run for this module.
        /// </summary>
        protected override void UpdateTimer()
        {
        }

        //---------------------------------------
        protected override void GameStart()
        {
            // The players are re-ringed on every start. The manager's control and ball-keep ids
            // are set to whoever is controlled now, which after a hand-over is not slot 0. Kicking
            // is disabled, the run range is applied, and the timer is paused until GamePlayInit
            // starts it after the fade.
            InitPlayersParam();
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());

            //ドリブル位置、向きリセット
            mDribbleTrack.ReStart();

            //走る位置制限設定
            gameMgr.PlMgrScr.ToAllPl_SetKickDisable(true);
            SetPlayerRunRange();

            mIsSuccess = false;

            //タイマーストップ
            PauseTimer();


            //フェードイン開始
            gameMgr.FadeStepFadeIn();

            PlayGame();
        }

        //---------------------------------------
        protected override void GameOpening()
        {
            // Phase1 holds the step number as an int, and it is read here as an opening step.
            var phase = (OPENING_PHASE)Phase1;

            switch (phase)
            {
                case OPENING_PHASE.CHECK_FIELD:
                    GameOpeningCheckField();
                    break;
                case OPENING_PHASE.INIT:
                    GameOpeningInit();
                    break;

                // Nothing runs here; the telop callback from GameOpeningInit moves the phase to
                // FINISH.
                case OPENING_PHASE.PLAY:
                    //オープニング再生中
                    break;

                case OPENING_PHASE.FINISH:
                    //ゲーム再開
                    PlayGame();
                    break;
            }
        }

        /// <summary>
        /// The WAIT phase has no case, so nothing steps during telops. The three updates after the
        /// switch still run on every GamePlay frame, WAIT included.
        /// </summary>
        protected override void GamePlay()
        {
            var phase = (IN_GAME_PHASE)Phase1;

            switch (phase)
            {
                case IN_GAME_PHASE.INIT:
                    GamePlayInit();
                    break;

                case IN_GAME_PHASE.DRIBBLE:
                    GamePlayDribble();
                    break;

                case IN_GAME_PHASE.JUDGE_RESULT:
                    GamePlayJudgeResult();
                    break;

                case IN_GAME_PHASE.RESTART:
                    GamePlayRestart();
                    break;

            }

            // The total is pushed to the UI every frame, so each AddTotalTechnicalPoint call shows
            // up on the next update.
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
            UpdateTechnicalPointCombo();
            UpdateReceiveEffect();
        }

        protected override void GameResult()
        {
            // WAIT has no case, so only the PlayScore callback can move the result step forward.
            var phase = (GAME_RESULT_PHASE)Phase1;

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

        /// <summary>
        /// Phase2 is raised at once, so case 0 runs only once and creates only one dialog. Closing
        /// the dialog brings back the normal camera, resumes the hints and moves to INIT.
        /// </summary>
        void GameOpeningCheckField()
        {
            switch (Phase2)
            {
                case 0:
                    Phase2++;
                    //カメラ移動
                    gameMgr.CameraScr.SetCameraUpMode(true);

                    hintControl.HelpStop();

                    var checkFieldDialog = gameMgr.trainingUI.CreateTrainingCheckFieldDialog();
                    checkFieldDialog.OnClose = () =>
                    {
                        checkFieldDialog.Close();
                        //通常カメラ
                        gameMgr.CameraScr.SetCameraUpMode(false);

                        hintControl.HelpRestart();

                        //ステップ移行
                        SetPhase1((int)OPENING_PHASE.INIT);
                    };
                    break;
            }
        }


        void GameOpeningInit()
        {
            //ステップ移行
            SetPhase1((int)OPENING_PHASE.PLAY);
            // The phase is set to PLAY before the telop starts, so INIT does not run again while
            // the telop plays.
            PlayTelopTrainigStart(() =>
            {
                //ステップ移行
                SetPhase1((int)OPENING_PHASE.FINISH);
            });
        }
        /// <summary>
        /// This is checked every frame until the fade-in ends. Then the timer starts, the
        /// controlled player goes in-game, and dribbling begins.
        /// </summary>
        void GamePlayInit()
        {
            if (gameMgr.IsFadeIn())
            {
                //タイマースタート
                StartTimer();
                SoundUtil.I.CallSysSE_TouchLine();
                mControlPlayer.InGameOn();
                //ステップ移行
                SetPhase1((int)IN_GAME_PHASE.DRIBBLE);
            }
        }

        /// <summary>
        /// Runs in this order: track update, then hit handling, then the field-line check, then
        /// ball clamping, then player hand-over, then the stamina check.
        /// </summary>
        void GamePlayDribble()
        {
            mDribbleTrack.UpdateTrack();

            // Hitting a block staggers the player. If that player holds the ball, the ball is
            // kicked loose along its forward vector, turned about the vertical axis by
            // plChrDirAngYD plus a random value from -60 to 60 degrees.
            if (mDribbleTrack.isHitBlock)
            {
                SoundUtil.I.CallSysSE_TrainingMiss();
                PlToDamageYoromeki(mControlPlayer);

                if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayer.GetPlayerNo())
                {
                    var ang = mControlPlayer.plChrDirAngYD + UnityEngine.Random.Range(-60f, 60f);
                    Vector3 vc = Quaternion.Euler(0f, ang, 0f) * mControlPlayer.transform.forward;
                    vc = vc.normalized;
                    //球蹴ったらダメージ解除
                    mControlPlayer.KickLooseBall(vc);
                }
            }

            if (mDribbleTrack.isHitHealingItem)
            {
                // Counter key 12 is the drink count set up in GameInit.
                comboUI.GetValue(12).AddValue(1);
                //ポイント
                CalcTechnicalPointHealingItem();
                ReceiveEffectStart();
            }

            if (mDribbleTrack.isHitOrbItem)
            {
                //ポイント
                CalcTechnicalPointOrbItem();
                // Blue and red orbs both raise the shared mOrbNum, but each colour has its own
                // counter: 11 for blue and 10 for red.
                mOrbNum++;
                comboUI.GetValue(11).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }

            if (mDribbleTrack.isHitRedOrbItem)
            {
                //ポイント
                CalcTechnicalPointRedOrbItem();
                mOrbNum++;
                comboUI.GetValue(10).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }

            // Leaving the field line sets JUDGE_RESULT. The rest of this frame's steps still run
            // before the judgement.
            if (!gameMgr.FieldScr.checkLine(mControlPlayer.transform.position))
            {
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            // Each frame the ball is pulled back onto the pitch-line bounds with a margin of 0.
            gameMgr.BallGo.transform.position = mField.RevisePitchLinePos(gameMgr.BallGo.transform.position, 0f);

            //--------------------------
            CheckPlayerChange();


            //time up
            if (mControlPlayer.GetStamina().CurrStamina == 0f)
            {
                // WAIT stops further dribble steps, and input is disabled, before the time-up
                // telop plays. Its callback runs TimeupEnd, which also ends the combo.
                SetPhase1((int)IN_GAME_PHASE.WAIT);
                DisableInput();
                PlayTimeUp(() =>
                {
                    TimeupEnd();
                });
            }
        }

        /// <summary>
        /// A teammate that is not controlled and has never been controlled takes over once the
        /// controlled player comes within 1.8 units of it. The manager ids, the track and the hint
        /// all switch to the new player. The previous player is made AI-driven, has its hit and
        /// damage states cleared, and is sent to run off.
        /// </summary>
        void CheckPlayerChange()
        {
            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                var player = mControlPlayers[i];
                if (mControlPlayer == player) continue;
                if (mIsControl[i]) continue;

                //近づいたら、以前の子の代わりに自キャラ
                float distanceToBall = Vector3.Distance(
                   mControlPlayer.transform.position,
                   player.transform.position);

                // Example: at 1.5 units the teammate takes over, and at 2.0 units it does not.
                if (distanceToBall < PLAYER_CHANGE_LEN)
                {
                    var lastPlayer = mControlPlayer;
                    mControlPlayer = player;
                    gameMgr.PlMgrScr.SetControlPlayerInit(player.GetPlayerNo());
                    gameMgr.PlMgrScr.SetBallKeepPlayerInit(player.GetPlayerTm(), player.GetPlayerNo());

                    //球の変わった役の組み込み
                    player.InGameOn();
                    mDribbleTrack.ChangePlayer(player);

                    hintControl.ChangeHintDribblePlayer(player.gameObject);

                    mIsControl[i] = true;

                    lastPlayer.AIOff_CtrlTr_On();
                    lastPlayer.AIOff_On();
                    lastPlayer.BallGetDmgOFF();
                    lastPlayer.bodyHitDisable = true;
                    lastPlayer.TrainingTmpFlag = false;

                    lastPlayer.bodyHitDisable = true;

                    lastPlayer.PlSetPhase(PlMovePhase.PLM_WAIT);
                    // i is the new player's index, so the previous player runs to half the pitch
                    // width at z=2*i, for example z=6 when i is 3.
                    Vector3 runPos = new Vector3(FieldScript.PTC_WIDTH_H, 0, i * 2);
                    lastPlayer.SetRunPhase(runPos);
                    // The loop stops after the first hand-over, so at most one hand-over happens
                    // per frame.
                    break;
                }
            }
        }

        //---------------------------------------
        void GamePlayJudgeResult()
        {
            //成功時
            if (mIsSuccess == true)
            {
                // The flag is cleared here so the next judgement does not count the same success
                // twice. Success adds to the success count and the run of successes, then restarts
                // the obstacles through RESTART.
                mIsSuccess = false;

                //成功回数加算
                gameMgr.trainingOutputParam.successCount++;
                AddContinueSuccessCount();
                //ステップ移行
                SetPhase1((int)IN_GAME_PHASE.RESTART);
            }
            //失敗時
            else
            {
                //タイマーストップ
                PauseTimer();

                //失敗回数加算
                gameMgr.trainingOutputParam.failureCount++;

                //ラウンド回避
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Checkpoint);
                // On failure both the checkpoint count and the round count go up, the run of
                // successes is reset, and the miss telop plays in WAIT before StartGame runs.
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Round);

                ResetContinueSuccessCount();

                //ステップ移行
                SetPhase1((int)IN_GAME_PHASE.WAIT);

                PlayTelopMiss(() =>
                {
                    StartGame();
                }, true
                  );
            }
        }

        /// <summary>
        /// Uses the pool in rotation: with 4 slots, the fifth pickup reuses slot 0 and restarts
        /// that effect. The effect is re-parented to the current controlled player because control
        /// may have changed since the effect was last used.
        /// </summary>
        void ReceiveEffectStart()
        {
            var effect = mReceiveEffect[mReceiveEffectIndex];
            effect.mEffect.transform.SetParent(mControlPlayer.transform);
            effect.mEffect.transform.localPosition = Vector3.zero;
            effect.Start();

            mReceiveEffectIndex++;
            if (mReceiveEffectIndex >= mReceiveEffect.Count)
            {
                mReceiveEffectIndex = 0;
            }
        }


        //---------------------------------------
        void GamePlayRestart()
        {
            //障害物をリセット
            mDribbleTrack.Reset(true, true);
            //ステップ移行
            SetPhase1((int)IN_GAME_PHASE.DRIBBLE);
        }

        //---------------------------------------
        void GameResultInit()
        {
            //ステップ移行
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            //フデード開始
            gameMgr.FadeStepFadeIn();

            // PlayScore's callback is the only way from WAIT to FINISH in this result step.
            PlayScore(GetTotalTechnicalPoint(), () =>
            {
                HideTelopResultRank();
                //ステップ移行
                SetPhase1((int)GAME_RESULT_PHASE.FINISH);
            });
        }

        //---------------------------------------
        void GameResultFinish()
        {
            //ステップ移行
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);
            // Moving to WAIT first keeps the FINISH case from calling FinishGame again on the next
            // frame.
            FinishGame();
        }

        //---------------------------------------
        protected override void TimeupEnd()
        {
            // Base time-up handling runs first, and then the combo count drops to 0 on the
            // display.
            base.TimeupEnd();

            //技術點コンボ終了
            EndTechnicalPointCombo();
        }

        //---------------------------------------
        void CalcTechnicalPoint(PLPTS plpts, PointEffectManager.PointType pointType)
        {
            // Points come from AddEventTechPts for the given PLPTS. They are shown at the ball and
            // added to the total, the combo is then raised, and the combo window is re-armed to 1
            // second on every pickup.
            var addPoint
                = gameMgr.AddEventTechPts(0, plpts);
            CreateMainPointEffect(
            gameMgr.BallGo.transform.position, addPoint, 0, pointType
            , 0.01f
            );


            AddTotalTechnicalPoint(addPoint);

            //技術點コンボ計算
            CalcTechnicalPointCombo();
            mComboTime = TECHNICAL_POINT_COMBO_RESET_TIME;
        }
        //癒し
        void CalcTechnicalPointHealingItem()
        {
            CalcTechnicalPoint(PLPTS.PTS_GET_DRINK, PointEffectManager.PointType.Bonus);
            // Drinks show the Bonus effect and add a gallery bonus word near the controlled
            // player.
            gameMgr.trainingGallery.RequestBonusWordNear(mControlPlayer.transform.position);
        }

        //オーブ
        void CalcTechnicalPointOrbItem()
        {
            // Blue and red orbs differ only in their PLPTS key; both use the Base effect and the
            // gauge sound.
            CalcTechnicalPoint(PLPTS.PTS_GET_S_ORB, PointEffectManager.PointType.Base);
            SoundUtil.I.CallSysSE_PlayerTrainingChangeGauge();
        }
        void CalcTechnicalPointRedOrbItem()
        {
            CalcTechnicalPoint(PLPTS.PTS_GET_L_ORB, PointEffectManager.PointType.Base);
            SoundUtil.I.CallSysSE_PlayerTrainingChangeGauge();
        }

        /// <summary>
        /// The display shows count-1, so the first pickup in a window reads 0. The max combo
        /// follows the raw count. From the second pickup on, combo points are awarded: the third
        /// pickup in one window makes the count 3, shows 2 and awards addPlayPts(PTS_DRIBLE_COMB_N,
        /// 2).
        /// </summary>
        void CalcTechnicalPointCombo()
        {
            mComboCount++;
            comboUI.SetCombo(mComboCount - 1, UIComp_TrnAdditional.AnimType.UP);
            if (maxCombo < mComboCount)
            {
                maxCombo = mComboCount;
                comboUI.SetMaxCombo(maxCombo - 1);
            }
            int delayTime = mComboCount - 1;
            if (delayTime > 0)
            {
                //技術點取得
                int addPoint
                    = addPlayPts(PLPTS.PTS_DRIBLE_COMB_N, delayTime);
                //技術点効果生成
                CreateMainPointEffect(
                gameMgr.BallGo.transform.position, addPoint, delayTime, PointEffectManager.PointType.Combo
                , 0.01f
                );
                AddTotalTechnicalPoint(addPoint);
                mComboTime = TECHNICAL_POINT_COMBO_RESET_TIME;
            }
        }

        /// <summary>
        /// The window counts down by the 3D delta time. It ends the combo only on the frame when
        /// the subtraction takes it below zero, and it clamps the value to 0 so the end runs once.
        /// </summary>
        void UpdateTechnicalPointCombo()
        {
            if (mComboTime > 0f)
            {
                mComboTime -= TimeManager.I.DeltaTime3D;
                if (mComboTime < 0f)
                {
                    mComboTime = 0f;
                    EndTechnicalPointCombo();
                }
            }
        }

        /// <summary>
        /// Every pooled effect is updated every frame, whether or not it is playing.
        /// </summary>
        void UpdateReceiveEffect()
        {
            for (int i = 0; i < mReceiveEffect.Count; i++)
            {
                mReceiveEffect[i].Update();
            }
        }

        /// <summary>
        /// The count is cleared and the display animates down to 0, but maxCombo is kept.
        /// </summary>
        void EndTechnicalPointCombo()
        {
            mComboCount = 0;
            comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.DOWN);
        }
    }
}
