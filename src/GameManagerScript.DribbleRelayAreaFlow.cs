/*
 * Runs two dribble training drills inside the game manager: a relay, where several team-0 players
 * take turns carrying the ball until each runs out of stamina, and a speed dribble with one
 * player. Each module overrides the TrainingModule hooks (GameInit, GameStart, opening, play,
 * result), and the integer Phase1 picks which step runs on each frame. During play the track is
 * updated every frame. Its hit flags become technical points, combo steps, marker and drink
 * counters and pickup effects. Player swaps and goal-area restarts run as fade coroutines on
 * gameMgr. They set the WAIT phase, which has no dispatcher case, so frames idle until the
 * coroutine sets DRIBBLE again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Training;
using Soccer.Common;

/// <summary>
/// ゲームMgr.
/// </summary>
public partial class GameManagerScript : Singleton<GameManagerScript> {

    // トレーニング モジュール
    private partial class GameMgrTrnDribbleRelayArea : TrainingModule
    {
        /// <summary>
        /// Builds the relay session and then calls StartGame. It registers the three counter icons,
        /// spawns and configures the track, and places the ball. It switches every player out of
        /// game and AI control, gathers the team-0 runners (only the first stays active), sets the
        /// remaining-runner counter and preloads the pickup effect pool.
        /// </summary>
        protected override void GameInit()
        {
            isShowCombo = false;
            isShowMaxCombo = false;
            base.GameInit();
            comboUI.ShowDummy(false);
            //コンボUIにリストを入れとく
            comboUI.AddValueRes(10, "UI/Training/icon_redmarker" ,"<size=18>×</size>{0}",0);
            // GamePlayDribble looks entries up by the same keys (10, 11 and 12), so the keys
            // here must stay in step with those lookups.
            comboUI.AddValueRes(11, "UI/Training/icon_bluemarker", "<size=18>×</size>{0}",0);
            comboUI.AddValueRes(12, "UI/Training/icon_drink","<size=18>×</size>{0}",0);

            // タスク情報
            SpeedDribblePlaceInfo placeInfo = new SpeedDribblePlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
            gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.DRIBBLE_RELAY);

            // ドリブルトラックを生成してセットアップ
            ResourceManager resource = Singleton<ResourceManager>.I;
            // Uses the same track prefab as the speed dribble module. Only the UI mode set above
            // differs at this point.
            var trackPrefab = resource.Load<Object>(ResourceInfo.Training.Dribble.SpeedDribbleObject());
            var track = ((GameObject)GameObject.Instantiate(trackPrefab)).transform;
            track.SetParent(this.gameMgr.transform);
            // The DribbleTrack is looked up on the spawned instance or its children. Every later
            // track call goes through this reference.
            mDribbleTrack = track.GetComponentInChildren<DribbleTrack>();
            mDribbleTrack.SetPlaceInfo(placeInfo);

            TrainingObjectSetup.Setup(track.gameObject);
            mDribbleTrack.GuideBaseOff();

            // ボールを初期配置
            if (placeInfo.stPos.Count > 0)
            {
                // With an empty start list the ball keeps its current position.
                // PLAYER_START_POSITION is also left unchanged further down.
                gameMgr.BallGo.transform.position = placeInfo.stPos[0];
            }

            // カメラ設定.
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);

            // プレイヤー.
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_Off();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

            // SetRound(0) skips the round-bonus display, both because the round is 0 and because
            // mLimitCounter is fetched only further below.
            mOrbNum = 0;
            SetRound(0);

            mField = gameMgr.FieldScr;

            // 操作チーム
            int controlPlayerSize = GetPlayerNum();

            // Slots are filled in order, and n counts only players that were found. A null lookup
            // therefore shifts later players forward and leaves the trailing slots empty.
            mControlPlayers = new PlayerScript[controlPlayerSize];
            int n = 0;
            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                PlayerScript player = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                if (player != null)
                {
                    mControlPlayers[n] = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                    // The first found player becomes the controller. The others are hidden until
                    // CheckPlayerChange swaps them in.
                    if (n == 0)
                    {
                        mControlPlayer = mControlPlayers[n];
                    }
                    else
                    {
                        mControlPlayers[n].gameObject.SetActive(false);
                    }
                    n++;
                }
            }
            mLimitCounter = comboUI.GetComponentInChildren<LimitCounter>();
            // Shows how many runners remain. For example, with 3 runners and index 0 it shows 3.
            // GamePlayDribble lowers it as each runner's stamina empties.
            mLimitCounter.SetLimit(mControlPlayers.Length - mControlPlayerIndex);
            mLimitCounter.SetUnitText("人");

            if (placeInfo.stPos.Count > 0)
            {
                PLAYER_START_POSITION = placeInfo.stPos[0];
                InitPlayersParam();
            }
            // ドリブルトラックにプレイヤーのセット
            mDribbleTrack.Init(mControlPlayer);

            // エフェクト準備
            mReceiveEffectIndex = 0;
            // Pool of pickup effects parented to the current controller. ReceiveEffectStart reuses
            // them in rotation and re-parents each one to whoever is controlling at that moment.
            for (int i = 0; i < RECEIVE_EFFECT_NUM; i++)
            {
                GameObject effectObj = TrainingObjectSetup.InstantiateObject(ResourceInfo.Training.Practice.EffTrainingItem02().path);
                effectObj.transform.SetParent(mControlPlayer.transform);
                effectObj.transform.localPosition = Vector3.zero;
                mReceiveEffect.Add(new GameMgrTrnDribbleSpeedDribble.ReceiveEffect(effectObj));
            }

            // The time limit, points and orb count in the UI are set before StartGame hands over
            // to GameStart.
            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            gameMgr.trainingUI.SetPoint(0, false);
            gameMgr.trainingUI.SetOrbNum(0, false);

            StartGame();
        }

        /// <summary>
        /// Overridden with an empty body, so the base timer update does not run for this module. In
        /// the code shown, play ends when the last runner's stamina runs out.
        /// </summary>
        protected override void UpdateTimer()
        {
        }
        // ゲーム開始
        protected override void GameStart()
        {
            // Prepares each attempt. It is also re-run through StartGame after a miss. It
            // re-registers the controller as control and ball-keeping player, restarts the track,
            // disables kicking for all players, clears the success flag, pauses the timer, starts
            // a fade-in and enters play.
            InitPlayersParam();
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());

            // 初期化
            // ドリブルトラックのリスタート
            mDribbleTrack.ReStart();

            // プレイヤー能力
            gameMgr.PlMgrScr.ToAllPl_SetKickDisable(true);
            // 判定
            mIsSuccess = false;

            // ストップが解除されている場合は先にストップから戻る
            PauseTimer();

            // GamePlayInit polls IsFadeIn before it starts the timer and gives the player control.
            gameMgr.FadeStepFadeIn();

            // ゲームへ
            PlayGame();
        }

        /// <summary>
        /// オープニング
        /// </summary>
        protected override void GameOpening()
        {
            // PLAY does nothing while the start telop runs. The telop callback moves to FINISH,
            // and that calls PlayGame.
            OPENING_PHASE phase = (OPENING_PHASE)Phase1;
            switch (phase)
            {
                case OPENING_PHASE.INIT: GameOpeningInit(); break;
                case OPENING_PHASE.PLAY: break;
                case OPENING_PHASE.FINISH: PlayGame(); break;
            }
        }

        // ゲーム プレイ
        // 更新処理
        protected override void GamePlay()
        {
            // WAIT has no case, so while a coroutine or telop owns the flow only the point display
            // and the effects below keep updating.
            IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;
            switch (phase)
            {
                case IN_GAME_PHASE.INIT: GamePlayInit(); break;
                case IN_GAME_PHASE.DRIBBLE: GamePlayDribble(); break;
                case IN_GAME_PHASE.JUDGE_RESULT: GamePlayJudgeResult(); break;
                case IN_GAME_PHASE.RESTART: GamePlayRestart(); break;
            }

            // トレーニングのポイントはドリブル中以外も加算する
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);

            // The combo window counts down only while dribbling. Swap and restart fades therefore
            // do not use it up.
            if (phase == IN_GAME_PHASE.DRIBBLE)
            {
                UpdateTechnicalPointCombo();
            }

            UpdateReceiveEffect();
        }

        // ゲーム終了
        protected override void GameResult()
        {
            // WAIT has no case, so after each result step switches to WAIT the step is not
            // repeated.
            GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;
            switch (phase)
            {
                case GAME_RESULT_PHASE.INIT: GameResultInit(); break;
                case GAME_RESULT_PHASE.FINISH: GameResultFinish(); break;
            }
        }



        /// <summary>
        /// Stored in Phase1 as ints. Reordering members would change which step a stored value
        /// selects.
        /// </summary>
        private enum OPENING_PHASE
        {
            INIT,   // 初期化
            PLAY,   // 演出中
            FINISH,  // 終了
        }
        private void GameOpeningInit()
        {
            // Switches to PLAY before starting the telop, so later frames idle instead of starting
            // it again.
            SetPhase1((int)OPENING_PHASE.PLAY);

            PlayTelopTrainigStart(() =>
            {
                SetPhase1((int)OPENING_PHASE.FINISH);
            });
        }

        private enum IN_GAME_PHASE
        {
            INIT,       // 初期化
            DRIBBLE,     // ドリブル
            JUDGE_RESULT,// 結果判定
            RESTART,     // リスタート
            WAIT,        // 演出中
        }
        /// <summary>
        /// Runs every frame in INIT until IsFadeIn reports true. It then starts the timer, gives
        /// the player control, and clears the loose-ball state so stamina recovery and running are
        /// restored before dribbling starts.
        /// </summary>
        private void GamePlayInit()
        {
            // フェード待ち
            if (gameMgr.IsFadeIn())
            {
                StartTimer();
                Singleton<SoundUtil>.I.CallSysSE_TouchLine();

                // プレイヤー行動を許可
                mControlPlayer.InGameOn();

                SetBallRoll(false);

                SetPhase1((int)IN_GAME_PHASE.DRIBBLE);
            }
        }
        /// <summary>
        /// Per-frame dribble logic. The hit flags are read right after UpdateTrack, so they reflect
        /// this frame's update. Several flags can be set in one frame, and each one is handled on
        /// its own, with its own points and combo step.
        /// </summary>
        private void GamePlayDribble()
        {
            // ドリブルトラックの更新
            mDribbleTrack.UpdateTrack();

            if (mDribbleTrack.isHitBlock)
            {
                Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
                // モーション
                PlToDamageYoromeki(mControlPlayer);

                if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayer.GetPlayerNo())
                {
                    // ボールを蹴り飛ばす
                    float dirAng = mControlPlayer.plChrDirAngYD + UnityEngine.Random.Range(-60f, 60f);
                    // The direction is the player's forward vector turned about Y by plChrDirAngYD
                    // plus a random value between -60 and 60 degrees. For example, with
                    // plChrDirAngYD 0 and a roll of 30, the ball leaves 30 degrees to the right of
                    // forward.
                    Vector3 dir = Quaternion.Euler(new Vector3(0, dirAng, 0)) * mControlPlayer.transform.forward;
                    dir = dir.normalized;
                    mControlPlayer.KickLooseBall(dir);

                    // While the ball is loose, every runner gets plPuniRunDisable and
                    // SetStmNoRecover receives true. Regaining the ball below turns both off
                    // again.
                    SetBallRoll(true);
                }
            }

            // Clears the loose-ball state as soon as the controller is the ball keeper again.
            if (mIsBallRoll && (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayer.GetPlayerNo()))
            {
                SetBallRoll(false);
            }

            // A drink adds to counter 12 only. It does not touch mOrbNum.
            if (mDribbleTrack.isHitHealingItem)
            {
                comboUI.GetValue(12).AddValue(1);
                CalcTechnicalPointHealingItem();
                ReceiveEffectStart();
            }
            // Blue and red markers share mOrbNum but keep separate counters (11 and 10). For
            // example, 2 blue and 1 red give SetOrbNum(3).
            if (mDribbleTrack.isHitOrbItem)
            {
                CalcTechnicalPointOrbItem();
                mOrbNum++;

                comboUI.GetValue(11).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }
            if (mDribbleTrack.isHitRedOrbItem)
            {
                CalcTechnicalPointRedOrbItem();
                mOrbNum++;

                comboUI.GetValue(10).AddValue(1);
                gameMgr.trainingUI.SetOrbNum(mOrbNum, true);
                ReceiveEffectStart();
            }
            // If stamina also reaches zero in the same frame, the phase set below replaces this
            // one.
            if (gameMgr.FieldScr.checkLine(mControlPlayer.transform.position) == false)
            {
                SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
            }
            // Compared with exactly 0f. Each empty stamina bar advances the index and lowers the
            // counter. With 3 runners, the third one emptying makes the index 3, the counter shows
            // 0, and the finish path runs.
            if (mControlPlayer.GetStamina().CurrStamina == 0f)
            {
                mControlPlayerIndex++;
                mLimitCounter.SetLimit(mControlPlayers.Length - mControlPlayerIndex);
                if (mControlPlayerIndex < mControlPlayers.Length)
                {
                    // The coroutine sets WAIT in its first step, so this branch does not fire
                    // again on the following frames.
                    gameMgr.StartCoroutine(CheckPlayerChange(mControlPlayerIndex));
                }
                else
                {
                    // Last runner spent: input is disabled and TimeupEnd runs only after the
                    // finish telop's callback.
                    SetPhase1((int)IN_GAME_PHASE.WAIT);
                    DisableInput();

                    PlayFinish(delegate
                    {
                        TimeupEnd();
                    });
                }
            }

            // Runs on every dribble frame, including the frame where the phase was just changed
            // above.
            UpdatePlayerArea();
        }
        /// <summary>
        /// One flag drives the loose-ball state, the argument passed to SetStmNoRecover and
        /// plPuniRunDisable on every runner slot.
        /// </summary>
        private void SetBallRoll(bool enable)
        {
            mIsBallRoll = enable;

            bool recover = enable;
            gameMgr.PlMgrScr.SetStmNoRecover(recover);
            bool run = enable;
            for (int i = 0; i < mControlPlayers.Length; i++)
            {
                mControlPlayers[i].plPuniRunDisable = run;
            }
        }

        /// <summary>
        /// Swaps in the next runner behind a black fade. It sets WAIT, locks the old runner, waits
        /// until the fade-out is fixed, swaps, fades in, waits until IsFadeIn turns false, and only
        /// then enables the new runner and returns to DRIBBLE.
        /// </summary>
        private IEnumerator CheckPlayerChange(int nextIndex)
        {
            SetPhase1((int)IN_GAME_PHASE.WAIT);
            Singleton<SoundUtil>.I.CallSysSE_KickOff();

            mControlPlayer.InGameOff();
            mControlPlayer.SetAICmd_WaitInGame();

            gameMgr.FadeStepSet(1f, 1f, 1f, Color.black);

            // The fade is first polled on the next frame.
            yield return null;

            // 暗転待ち
            while (true)
            {
                if (gameMgr.FadeStepIsOutFix())
                {
                    break;
                }
                yield return null;
            }

            // プレイヤーを置き換え
            PlayerScript oldPs = mControlPlayer;
            PlayerScript nextPs = mControlPlayers[nextIndex];

            mControlPlayer = nextPs;

            // The new runner takes over the old one's exact position and rotation, so the dribble
            // carries on from the same spot. The ball-keeper registration moves to the new runner.
            nextPs.gameObject.SetActive(true);
            // 位置を元に戻す
            nextPs.transform.position = oldPs.transform.position;
            nextPs.transform.rotation = oldPs.transform.rotation;
            gameMgr.PlMgrScr.SetControlPlayerInit(nextPs.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(nextPs.GetPlayerTm(), nextPs.GetPlayerNo());

            // Kept out of game during the fade-in, and turned on only once the fade has finished.
            nextPs.InGameOff();

            // 新しい操作キャラクターをセットし直す
            mDribbleTrack.ChangePlayer(nextPs);
            hintControl.ChangeHintDribblePlayer(nextPs.gameObject);

            //元のプレイヤは消す
            oldPs.gameObject.SetActive(false);

            gameMgr.FadeStepFadeIn();

            yield return null;

            // フェードイン待ち
            while (true)
            {
                if (!gameMgr.IsFadeIn())
                {
                    break;
                }
                yield return null;
            }
            nextPs.InGameOn();

            // A combo that is still running gets a full 1-second window after the swap. A combo
            // that already ended stays ended.
            if (mComboTime > 0)
            {
                mComboTime = 1f;
            }

            SetPhase1((int)IN_GAME_PHASE.DRIBBLE);


        }

        /// <summary>
        /// On success, counts the success, extends the streak and restarts the track. On failure,
        /// pauses the timer, records the failure and advances the checkpoint and round counters. It
        /// then resets the streak, idles in WAIT, and re-runs GameStart after the miss telop.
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
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Checkpoint);
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Round);
                ResetContinueSuccessCount();

                SetPhase1((int)IN_GAME_PHASE.WAIT);

                PlayTelopMiss(() =>
                {
                    StartGame();
                });
            }
        }

        /// <summary>
        /// Uses the pool in rotation. With 4 effects the order is 0, 1, 2, 3, 0, so the fifth
        /// pickup reuses the first effect.
        /// </summary>
        private void ReceiveEffectStart()
        {
            GameMgrTrnDribbleSpeedDribble.ReceiveEffect effect = mReceiveEffect[mReceiveEffectIndex];
            effect.mEffect.transform.SetParent(mControlPlayer.transform);
            effect.mEffect.transform.localPosition = Vector3.zero;
            effect.Start();

            mReceiveEffectIndex++;
            if (mReceiveEffectIndex >= mReceiveEffect.Count)
            {
                mReceiveEffectIndex = 0;
            }
        }
        /// <summary>
        /// A full reset with both arguments true. The goal-area restart instead passes
        /// isRoundHealingRepop as the second argument.
        /// </summary>
        private void GamePlayRestart()
        {
            mDribbleTrack.Reset(true, true);
            SetPhase1((int)IN_GAME_PHASE.DRIBBLE);
        }

        private enum GAME_RESULT_PHASE
        {
            INIT,   // 初期化
            FINISH, // 終了
            WAIT,   // 待ち
        }
        /// <summary>
        /// Switches to WAIT before the score display starts, so it is not started again. The
        /// callback hides the rank telop and moves to FINISH.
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
        /// WAIT is set first, so FinishGame runs once.
        /// </summary>
        private void GameResultFinish()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT);

            FinishGame();
        }

        /// <summary>
        /// Besides the base handling, resets the combo count and animates the combo display down.
        /// </summary>
        protected override void TimeupEnd()
        {
            base.TimeupEnd();
            EndTechnicalPointCombo();
        }

        /// <summary>
        /// AddEventTechPts returns the points for the event. They are shown at the ball and added
        /// to the total before the combo step, and then the combo window is refilled to 1 second.
        /// </summary>
        private void CalcTechnicalPoint(PLPTS plpts, PointEffectManager.PointType pointType)
        {
            int point = gameMgr.AddEventTechPts(0, plpts);
            CreateMainPointEffect(gameMgr.BallGo.transform.position, point, 0, pointType);
            AddTotalTechnicalPoint(point);

            CalcTechnicalPointCombo();
            mComboTime = 1f;
        }

        /// <summary>
        /// Drinks use the Bonus effect type and request a bonus word near the player. Orbs use Base
        /// and play the gauge sound.
        /// </summary>
        private void CalcTechnicalPointHealingItem()
        {
            CalcTechnicalPoint(GetRoundPointDrink(mRound), PointEffectManager.PointType.Bonus);
            gameMgr.trainingGallery.RequestBonusWordNear(mControlPlayer.transform.position);
        }

        private void CalcTechnicalPointOrbItem()
        {
            CalcTechnicalPoint(GetRoundPointSOrb(mRound), PointEffectManager.PointType.Base);
            Singleton<SoundUtil>.I.CallSysSE_PlayerTrainingChangeGauge();
        }

        private void CalcTechnicalPointRedOrbItem()
        {
            CalcTechnicalPoint(GetRoundPointLOrb(mRound), PointEffectManager.PointType.Base);
            Singleton<SoundUtil>.I.CallSysSE_PlayerTrainingChangeGauge();
        }

        /// <summary>
        /// Rounds 0 to 8 map to tiers 01 to 09. Round 9, any later round and any negative value
        /// fall to tier 10. For example, round 4 gives tier 05.
        /// </summary>
        private PLPTS GetRoundPointSOrb(int round)
        {
            PLPTS pts = PLPTS.PTS_GET_S_ORB_01;
            switch (round)
            {
                case 0: pts = PLPTS.PTS_GET_S_ORB_01; break;
                case 1: pts = PLPTS.PTS_GET_S_ORB_02; break;
                case 2: pts = PLPTS.PTS_GET_S_ORB_03; break;
                case 3: pts = PLPTS.PTS_GET_S_ORB_04; break;
                case 4: pts = PLPTS.PTS_GET_S_ORB_05; break;
                case 5: pts = PLPTS.PTS_GET_S_ORB_06; break;
                case 6: pts = PLPTS.PTS_GET_S_ORB_07; break;
                case 7: pts = PLPTS.PTS_GET_S_ORB_08; break;
                case 8: pts = PLPTS.PTS_GET_S_ORB_09; break;
                case 9: 
                default: pts = PLPTS.PTS_GET_S_ORB_10; break;
            }
            return pts;
        }

        private PLPTS GetRoundPointLOrb(int round)
        {
            PLPTS pts = PLPTS.PTS_GET_L_ORB_01;
            switch (round)
            {
                case 0: pts = PLPTS.PTS_GET_L_ORB_01; break;
                case 1: pts = PLPTS.PTS_GET_L_ORB_02; break;
                case 2: pts = PLPTS.PTS_GET_L_ORB_03; break;
                case 3: pts = PLPTS.PTS_GET_L_ORB_04; break;
                case 4: pts = PLPTS.PTS_GET_L_ORB_05; break;
                case 5: pts = PLPTS.PTS_GET_L_ORB_06; break;
                case 6: pts = PLPTS.PTS_GET_L_ORB_07; break;
                case 7: pts = PLPTS.PTS_GET_L_ORB_08; break;
                case 8: pts = PLPTS.PTS_GET_L_ORB_09; break;
                case 9:
                default: pts = PLPTS.PTS_GET_L_ORB_10; break;
            }
            return pts;
        }

        private PLPTS GetRoundPointDrink(int round)
        {
            PLPTS pts = PLPTS.PTS_GET_DRINK_01;
            switch (round)
            {
                case 0: pts = PLPTS.PTS_GET_DRINK_01; break;
                case 1: pts = PLPTS.PTS_GET_DRINK_02; break;
                case 2: pts = PLPTS.PTS_GET_DRINK_03; break;
                case 3: pts = PLPTS.PTS_GET_DRINK_04; break;
                case 4: pts = PLPTS.PTS_GET_DRINK_05; break;
                case 5: pts = PLPTS.PTS_GET_DRINK_06; break;
                case 6: pts = PLPTS.PTS_GET_DRINK_07; break;
                case 7: pts = PLPTS.PTS_GET_DRINK_08; break;
                case 8: pts = PLPTS.PTS_GET_DRINK_09; break;
                case 9:
                default: pts = PLPTS.PTS_GET_DRINK_10; break;
            }
            return pts;
        }

        /// <summary>
        /// The count rises on each pickup, but the UI shows count minus one. The first pickup shows
        /// 0 and gives no combo bonus. The second gives combo 1 and calls
        /// addPlayPts(PTS_DRIBLE_COMB_N, 1).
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

            // Bonus points are awarded only from the second chained pickup onward.
            int combo = mComboCount - 1;
            if (combo > 0)
            {
                int point = addPlayPts(PLPTS.PTS_DRIBLE_COMB_N, combo);
                CreateMainPointEffect(gameMgr.BallGo.transform.position, point, combo, PointEffectManager.PointType.Combo);
                AddTotalTechnicalPoint(point);
                mComboTime = 1f;
            }
        }

        /// <summary>
        /// Counts the window down by DeltaTime3D. For example, with 1 second and 0.016 per frame it
        /// lasts about 63 frames. Once it drops below zero it is clamped and the combo ends.
        /// </summary>
        private void UpdateTechnicalPointCombo()
        {
            if (mComboTime > 0)
            {
                mComboTime -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mComboTime < 0)
                {
                    mComboTime = 0;
                    EndTechnicalPointCombo();
                }
            }
        }

        private void UpdateReceiveEffect()
        {
            for (int i = 0; i < mReceiveEffect.Count; i++)
            {
                mReceiveEffect[i].Update();
            }
        }

        private void EndTechnicalPointCombo()
        {
            mComboCount = 0;
            comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.DOWN);
        }

        /// <summary>
        /// Reacts only in the PLAY main phase while dribbling. Goal hits during the restart's WAIT
        /// phase are ignored.
        /// </summary>
        public override void OnHitGoalArea()
        {
            base.OnHitGoalArea();
            if (GetPhase() == TrainingModule.PHASE.PLAY && Phase1 == (int)IN_GAME_PHASE.DRIBBLE)
            {
                gameMgr.StartCoroutine(GoalAreaRestart());
            }
        }

        /// <summary>
        /// Restarts the lap. It locks the player, clears the loose-ball state, fades to black, puts
        /// the player back at the start position facing zero rotation, and resets the track. It
        /// then fades in, raises the round, and resumes dribbling.
        /// </summary>
        private IEnumerator GoalAreaRestart()
        {
            SetPhase1((int)IN_GAME_PHASE.WAIT);

            // ジングル
            Singleton<SoundUtil>.I.CallJingle("jingle_106", null);

            mControlPlayer.InGameOff();
            mControlPlayer.SetAICmd_WaitInGame();

            SetBallRoll(false);

            // The player is moved only after the fade-out is fixed, so the jump happens while the
            // screen is black.
            gameMgr.FadeStepSet(1f, 1f, 1f, Color.black);

            yield return null;

            // 暗転待ち
            while (true)
            {
                if (gameMgr.FadeStepIsOutFix())
                {
                    break;
                }
                yield return null;
            }
            mControlPlayer.transform.position = PLAYER_START_POSITION;
            mControlPlayer.transform.rotation = Quaternion.Euler(Vector3.zero);
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
            UpdatePlayerArea();

            // Whether drinks reappear depends on isRoundHealingRepop.
            mDribbleTrack.Reset(true, mDribbleTrack.isRoundHealingRepop);

            gameMgr.FadeStepFadeIn();

            yield return null;

            // フェードイン待ち
            while (true)
            {
                if (!gameMgr.IsFadeIn())
                {
                    break;
                }
                yield return null;
            }

            // The round rises only after the fade-in. Pickups on the next lap use the higher point
            // tier.
            AddRound();
            mControlPlayer.InGameOn();
            if (mComboTime > 0)
            {
                mComboTime = 1f;
            }
            SetPhase1((int)IN_GAME_PHASE.DRIBBLE);


        }

        private void AddRound()
        {
            SetRound(mRound + 1);
        }

        /// <summary>
        /// Shows the current round's blue-orb points relative to round 0. For example, 100 at round
        /// 0 and 150 now give a rate of 1.5. The display is skipped at round 0 or when the counter
        /// is missing.
        /// </summary>
        private void SetRound(int round)
        {
            mRound = round;
            if (mLimitCounter != null && mRound != 0)
            {
                float min = gameMgr.GetTechPtsData(GetRoundPointSOrb(0)).point;
                float now = gameMgr.GetTechPtsData(GetRoundPointSOrb(mRound)).point;
                // Falls back to 1.0 when round 0's value is 0.
                float rate = (min != 0) ? (now / min) : 1.0f;
                gameMgr.trainingUI.SetPlayRoundBonus(rate);
            }
        }

        /// <summary>
        /// Passes the runner slot count to the hint dialog.
        /// </summary>
        public override void CreateHintDialog()
        {
            var trainingUI = gameMgr.trainingUI;
            trainingUI.CreateTrainingHintDialog(-1, mControlPlayers.Length, false);
        }
    }

    private partial class GameMgrTrnDribbleSpeedDribble : TrainingModule
    {
        /// <summary>
        /// Combo window length and pickup effect pool size. The pool is filled in GameInit.
        /// </summary>
        private const float TECHNICAL_POINT_COMBO_RESET_TIME = 1f;
        private const int RECEIVE_EFFECT_NUM = 4;

        private PlayerScript mControlPlayer = null;
        private DribbleTrack mDribbleTrack = null;
        private int mComboCount = 0;
        private float mComboTime = 0;
        private bool mIsSuccess = false;
        /// <summary>
        /// Cleared in both GameInit and GameStart.
        /// </summary>
        private bool mIsRestart;
        private int mOrbNum = 0;
        /// <summary>
        /// Taken from the first start position, if there is one. GameStart places the player and
        /// ball from it.
        /// </summary>
        private Vector3 PLAYER_START_POSITION;
        private FieldScript mField = null;
        private int mReceiveEffectIndex = 0;
        private int maxCombo;
        private List<ReceiveEffect> mReceiveEffect = new List<ReceiveEffect>();

        protected override void GameLoad()
        {

        }

        /// <summary>
        /// Picks the cone and drink nearest the player's current position for the hint bubble.
        /// </summary>
        protected override void CreateFukidashi(HintControl hintControl)
        {
            GameObject cone = mDribbleTrack.GetNearCone(mControlPlayer.transform.position);
            GameObject heal = mDribbleTrack.GetNearHeal(mControlPlayer.transform.position);

            hintControl.SetHintDribble(GetHintInfo(), mControlPlayer.gameObject, cone, heal, gameMgr.GetBallGo());
        }

        /// <summary>
        /// Clears the count, the window and the maximum, so the next session's combo starts from
        /// zero.
        /// </summary>
        public override void ResetComboInfo()
        {
            base.ResetComboInfo();
            mComboCount = 0;
            mComboTime = 0;
            maxCombo = 0;
        }

        /// <summary>
        /// Same setup as the relay, but with the DRIBBLE_SPEED mode and a single player, slot 0 of
        /// team 0, placed at the start position.
        /// </summary>
        protected override void GameInit()
        {
            isShowCombo = false;
            isShowMaxCombo = false;
            base.GameInit();
            comboUI.ShowDummy(false);
            //コンボUIにリストを入れとく
            comboUI.AddValueRes(10, "UI/Training/icon_redmarker", "<size=18>×</size>{0}" ,0);
            comboUI.AddValueRes(11, "UI/Training/icon_bluemarker","<size=18>×</size>{0}",0);
            comboUI.AddValueRes(12, "UI/Training/icon_drink", "<size=18>×</size>{0}", 0);

            // タスク情報
            SpeedDribblePlaceInfo placeInfo = new SpeedDribblePlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
            gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.DRIBBLE_SPEED);

            // ドリブルトラックを生成してセットアップ
            ResourceManager resource = Singleton<ResourceManager>.I;
            var trackPrefab = resource.Load<Object>(ResourceInfo.Training.Dribble.SpeedDribbleObject());
            var track = ((GameObject)GameObject.Instantiate(trackPrefab)).transform;
            track.SetParent(this.gameMgr.transform);
            mDribbleTrack = track.GetComponentInChildren<DribbleTrack>();
            mDribbleTrack.SetPlaceInfo(placeInfo);

            TrainingObjectSetup.Setup(track.gameObject);
            mDribbleTrack.GuideBaseOff();

            // ボールを初期配置
            if (placeInfo.stPos.Count > 0)
            {
                gameMgr.BallGo.transform.position = placeInfo.stPos[0];
            }

            // カメラ設定.
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
            
            // プレイヤー.
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_Off();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

            mIsRestart = false;
            mOrbNum = 0;

            mField = gameMgr.FieldScr;
            // Only the first team-0 player is used.
            mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 0);
            if (placeInfo.stPos.Count > 0)
            {
                PLAYER_START_POSITION = placeInfo.stPos[0];
                mControlPlayer.transform.position = PLAYER_START_POSITION;
            }
            // ドリブルトラックにプレイヤーのセット
            mDribbleTrack.Init(mControlPlayer);

            // エフェクト準備
            mReceiveEffectIndex = 0;
            for (int i = 0; i < RECEIVE_EFFECT_NUM; i++)
            {
                GameObject effectObj = TrainingObjectSetup.InstantiateObject(ResourceInfo.Training.Practice.EffTrainingItem02().path);
                effectObj.transform.SetParent(mControlPlayer.transform);
                effectObj.transform.localPosition = Vector3.zero;
                mReceiveEffect.Add(new ReceiveEffect(effectObj));
            }

            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            gameMgr.trainingUI.SetPoint(0, false);
            gameMgr.trainingUI.SetOrbNum(0, false);

            StartGame();
        }

        // ゲーム開始
        protected override void GameStart()
        {
            // Places the player at the start facing forward and the ball one unit ahead. For
            // example, a start of (10, 0, 20) puts the ball at (10, 0, 21). Only the controlled
            // player's kicking is disabled.
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_Off();

            // 配置
            Vector3 ballPutPos = PLAYER_START_POSITION;
            Vector3 plstartDir = Vector3.forward;

            // プレイヤーの位置
            Vector3 toBallVec = ballPutPos + plstartDir;
            gameMgr.GetBallScr().SetNoFitBallPos(toBallVec);

            mControlPlayer.transform.position = ballPutPos;
            mControlPlayer.DirRotByNmlVec(plstartDir, 1f);

            mControlPlayer.SetAICmd_WaitInGame();
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());

            // 初期化
            // ドリブルトラックのリスタート
            mDribbleTrack.ReStart();

            // プレイヤー能力
            gameMgr.PlMgrScr.ToPl_SetKickDisable(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo(), true);

            // 操作可能範囲を狭める
            float ofsZ = 5.0f;
            // Narrows the running area. For example, with ptcWIDTH 60 and ptcHEIGHT 100 this gives
            // Rect(0, 5, 59, 89).
            var rect = new Rect(0, ofsZ,
                Singleton<FieldScript>.I.ptcWIDTH - 1.0f, Singleton<FieldScript>.I.ptcHEIGHT - 1.0f - (ofsZ * 2.0f));
            mControlPlayer.SetRunEnableRange(rect);
            
            // 判定
            mIsSuccess = false;

            mIsRestart = false;
            // ストップが解除されている場合は先にストップから戻る
            PauseTimer();

            gameMgr.FadeStepFadeIn();

            // ゲームへ
            PlayGame();
        }

        /// <summary>
        /// オープニング
        /// </summary>
        protected override void GameOpening()
        {
            OPENING_PHASE phase = (OPENING_PHASE)Phase1;
            switch (phase)
            {
                case OPENING_PHASE.INIT: GameOpeningInit(); break;
                case OPENING_PHASE.PLAY: break;
                case OPENING_PHASE.FINISH: PlayGame(); break;
            }
        }

        // ゲーム プレイ
        // 更新処理
        protected override void GamePlay()
        {
            // Unlike the relay, the combo window is ticked on every frame, whatever the phase.
            IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;
            switch (phase)
            {
                case IN_GAME_PHASE.INIT: GamePlayInit(); break;
                case IN_GAME_PHASE.DRIBBLE: GamePlayDribble(); break;
                case IN_GAME_PHASE.JUDGE_RESULT: GamePlayJudgeResult(); break;
                case IN_GAME_PHASE.RESTART: GamePlayRestart(); break;
            }

            // トレーニングのポイントはドリブル中以外も加算する
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);

            UpdateTechnicalPointCombo();

            UpdateReceiveEffect();
        }

        // ゲーム終了
        protected override void GameResult()
        {
            GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;
            switch (phase)
            {
                case GAME_RESULT_PHASE.INIT: GameResultInit();  break;
                case GAME_RESULT_PHASE.FINISH: GameResultFinish(); break;
            }
        }

        /// <summary>
        /// Same opening as the relay. The telop callback moves to FINISH, and that starts play.
        /// </summary>
        private void GameOpeningInit()
        {
            SetPhase1((int)OPENING_PHASE.PLAY);

            PlayTelopTrainigStart(() =>
            {
                SetPhase1((int)OPENING_PHASE.FINISH);
            });
        }
    }
}
