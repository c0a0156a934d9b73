/*
 * Drives pass-training drills that run inside the game manager, and starts a PK challenge drill.
 * The base module calls GameOpening, GamePlay and GameResult every frame, each switches on Phase1,
 * and SetPhase1 moves between steps, either directly or from telop, fade and dialog callbacks. In
 * TrainingPassTwo, two team-0 players stand in separate play areas and pass to each other. Each
 * kick hands control to the other player. A pass is judged once the ball reaches the receiver's
 * area, and a miss restarts the round through GameStart. GameInit must run first, because every
 * later step reads mKickPlaceInfo, mControlPlayers, initPosition and mPassStage, which it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    #region TrainingModule

    private partial class TrainingPassTap : TrainingModule
    {
        #region Enum

        private enum OPENING_PHASE
        {
            INIT = 0,
            PLAY,
            FINISH
        }

        private enum IN_GAME_PHASE
        {
            INIT = 0,
            TUTO_EXPLAIN,
            TUTO_KICK,
            TUTO_PASS,
            TUTO_JUDGE_RESULT,
            TUTO_NEXT,
            TUTO_END,
            KICK,
            PASS,
            JUDGE_RESULT,
            NEXT_POS,
            WAIT,
            TALK_END_WAIT,
            TRAINING_COMP,
            PLAY_TELOP,         // テロップ再生中
            PLAY_TELOP_EXE,     // テロップ再生後の処理中
            NEXT_TAP,           // 次のタップ位置へ
        }

        private enum TUTO_STEP
        {
            START = 0,
            FRIST_TAP,
            NEXT,
            PLAYING,
            RESULT,
        }

        /// <summary>
        /// CHECK_CONDITION shares the value 0 with INIT, so a Phase1 of 0 matches both names.
        /// </summary>
        private enum GAME_RESULT_PHASE
        {
            INIT = 0,
            WAIT,
            CHECK_CONDITION = INIT,
        }

        #endregion

        // 会話終了待ち
        void GamePlayTalkEndWait()
        {
            // Step 0 clears the timer once and moves on. Step 1 adds the 3D frame time each call
            // and sends the in-game flow back to INIT once at least one second has passed.
            switch (Phase2)
            {
                case 0:
                    mTalkEndTimer = 0f;
                    Phase2 = 1;
                    break;
                case 1:
                    mTalkEndTimer += Singleton<TimeManager>.I.DeltaTime3D;
                    if (mTalkEndTimer >= 1f)
                    {
                        SetPhase1(IN_GAME_PHASE.INIT);
                    }
                    break;

            }
        }


        private void GameResultInit()
        {
            // Runs every frame. Step 1 waits just over one second, step 2 is terminal, and
            // FinishQuestGame is handed to the dialog as its close callback.
            switch (Phase2)
            {
                case 0:
                    mPhaseTimer = 0.0f;
                    ++Phase2;
                    break;
                case 1:
                    mPhaseTimer += Singleton<TimeManager>.I.DeltaTime3D;

                    // 何もせず少し待ったらResultを開く
                    if (mPhaseTimer > 1f)
                    {
                        // Phase2 is advanced before the dialog call, so later frames fall into
                        // step 2 and the dialog is opened only once.
                        ++Phase2;
                        Soccer.UI.Dialog.UI_TapPassDetailDialog.ShowTapPassDialog(FinishQuestGame);
                    }
                    break;
                case 2:
                    // 処理は終わってます
                    break;
            }
        }

        #region sub function

        /// <summary>
        /// Does nothing until mTapPlaceInfo exists. The rectangle's x and y hold the area's world x
        /// and z, with its X and Z sizes as width and height.
        /// </summary>
        void SetRunEnableRange()
        {
            if (mTapPlaceInfo == null) { return; }
            Rect rect = new Rect(mTapPlaceInfo.areaPos.x,
                                 mTapPlaceInfo.areaPos.z,
                                 mTapPlaceInfo.areaSizeX,
                                 mTapPlaceInfo.areaSizeZ);

            mControlPlayer.SetRunEnableRange(rect);
        }

        /// <summary>
        /// Picks the target spot by wrapping mCatchPlayerPosIndex over the rotation positions; for
        /// example, index 5 with 4 positions uses position 1. Returns true only when the player is
        /// within 1.2 units and is turning to face the ball. The base position is set on every
        /// call, whether or not the player is still running.
        /// </summary>
        bool UpdatePlayerPosition()
        {
            bool retVal = false;

            PlayerScript pl = mCatchPlayer;
            int posIndex = mCatchPlayerPosIndex % mTapPlaceInfo.rotationPos.Length;
            Vector3 targetPos = mTapPlaceInfo.rotationPos[posIndex];

            if (Vector3.Distance(pl.transform.localPosition, targetPos) > 1.2f)
            {
                pl.SetRunPhase(targetPos);
            }
            else
            {
                pl.DirRotByTargetPos(gameMgr.BallGo.transform.position, 0.4f);

                retVal = true;
            }

            pl.SetTrnBasePosSet(targetPos);

            return retVal;
        }

        /// <summary>
        /// Counts as a tap only on the frame the left button or touch is released, and only if no
        /// UI element lies under the pointer.
        /// </summary>
        bool IsScreenTap()
        {
            bool retVal = false;
            if (Input.GetMouseButtonUp(0))
            {
                if (!CheckUIRaycast(Input.mousePosition))
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Raycasts through every raycaster of the current EventSystem at the screen position; any
        /// single hit counts as UI.
        /// </summary>
        bool CheckUIRaycast(Vector3 pos)
        {
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            data.position = pos;
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();

            UnityEngine.EventSystems.EventSystem.current.RaycastAll(data, results);
            if (results.Count > 0)
            {
                return true;
            }
            return false;
        }

        void PlaySoundCheer()
        {
            string[] sayKey = {
                "vic_training0004",
                "vic_training0007",
                "vic_training0008",
                "vic_training0010",
            };

            // Random.Range with int arguments excludes the upper bound, so the index is 0 to 3,
            // one of the four voice keys.
            int sayIndex = UnityEngine.Random.Range(0, sayKey.Length);

            Singleton<SoundUtil>.I.CallSound(sayKey[sayIndex]);
        }

        /// <summary>
        /// Compares only x and z against the box from CalcBallInArea; y is ignored, and a ball
        /// exactly on an edge still counts as inside.
        /// </summary>
        bool CheckBallInArea(Vector3 ballPos)
        {
            bool retVal = true;

            if (mBallInAreaL.x > ballPos.x ||
                mBallInAreaR.x < ballPos.x ||
                mBallInAreaL.z > ballPos.z ||
                mBallInAreaR.z < ballPos.z)
            {
                retVal = false;
            }
            return retVal;
        }


        /// <summary>
        /// Builds the x/z bounding box of all rotation positions, then widens it by 2 on each side.
        /// If the array is empty, the sentinels give L=(998,0,998) and R=(-998,0,-998), so
        /// CheckBallInArea then rejects every point.
        /// </summary>
        void CalcBallInArea()
        {
            float xl = 1000.0f;
            float xr = -1000f;
            float zl = 1000.0f;
            float zr = -1000f;

            for (int index = 0; index < mTapPlaceInfo.rotationPos.Length; ++index)
            {
                Vector3 pos = mTapPlaceInfo.rotationPos[index];

                if (xl > pos.x)
                {
                    xl = pos.x;
                }

                if (xr < pos.x)
                {
                    xr = pos.x;
                }

                if (zl > pos.z)
                {
                    zl = pos.z;
                }

                if (zr < pos.z)
                {
                    zr = pos.z;
                }
            }

            // Example: rotation x values of -5 and 3 give an allowed x range of -7 to 5.
            mBallInAreaL = new Vector3(xl - 2.0f, 0, zl - 2.0f);
            mBallInAreaR = new Vector3(xr + 2.0f, 0, zr + 2.0f);
        }
        #endregion
    }


    /// <summary>
    /// A two-player pass drill. Control alternates between the two players on every kick. Success
    /// or miss is decided by where the ball ends up and who holds it, and tech points and
    /// pass-combo callbacks feed the score and the combo UI.
    /// </summary>
    private class TrainingPassTwo : TrainingModule
    {
        #region Enum

        private enum OPENING_PHASE
        {
            INIT = 0,
            PLAY,
            FINISH
        }

        /// <summary>
        /// GamePlay handles INIT to JUDGE_RESULT. RESTART and WAIT have no case, so frames spent in
        /// them only reposition idle players and refresh the score.
        /// </summary>
        private enum IN_GAME_PHASE
        {
            INIT = 0,
            CONTINUE,
            KICK,
            PASS,
            JUDGE,
            JUDGE_RESULT,
            RESTART,
            WAIT,
        }

        /// <summary>
        /// Flow is INIT to WAIT until the score display ends, then FINISH, which calls FinishGame
        /// once and parks in WAIT.
        /// </summary>
        private enum GAME_RESULT_PHASE
        {
            INIT = 0,
            FINISH,
            WAIT
        }
        #endregion

        #region member

        /// <summary>
        /// SetRunEnableRange sets up exactly indices 0 and 1, matching this count.
        /// </summary>
        private const int CONTROL_PLAYER_MAX = 2;

        /// <summary>
        /// Margin added beyond each play area's half-size when CalcBallInArea builds the ball's
        /// allowed box.
        /// </summary>
        private const float LINE_OVER = 4f;
        /// <summary>
        /// Seconds into PASS before the other player may be released to go for a ball that is in
        /// its move area.
        /// </summary>
        private const float FOLLOW_WAIT_TIME = 1f;

        private PlayerScript[] mControlPlayers;
        /// <summary>
        /// Index of the controlled player. GamePlayKick moves it to the next player, and
        /// GamePlayPass moves it when the other player takes the ball.
        /// </summary>
        private int mControlPlayerIdx = 0;

        /// <summary>
        /// Waiting spots read from the stage in GameInit; GameStart and UpdatePlayerPosition send
        /// players back to them.
        /// </summary>
        private UnityEngine.Vector3[] initPosition;// 初期位置設定

        private PassStage mPassStage;
        /// <summary>
        /// Set only by GamePlayJudge, read by GamePlayJudgeResult, and cleared in CONTINUE and
        /// GameStart.
        /// </summary>
        private bool mIsSuccess = false;

        /// <summary>
        /// Last kick-info id seen. A different id from the player manager means a new kick or touch
        /// has happened since.
        /// </summary>
        private int mKickInfoId = 0;
        private BallKickInfoData mKickInfo = null;
        /// <summary>
        /// Full-size areas stored by SetRunEnableRange, read by CheckBallInMyArea.
        /// </summary>
        private Rect[] mPlayerMoveArea = new Rect[CONTROL_PLAYER_MAX];

        private Soccer.Common.KickPlaceInfo mKickPlaceInfo = null;

        private Vector3 mBallInAreaL;
        private Vector3 mBallInAreaR;

        private float mFollowWaitTime = 0.0f;
        #endregion


        // ダイレクトパスキー情報
        private const int KEY_PASS_DIRECT = 2;
        private const string FORMAT_DIRECT = "ダイレクトパス";

        /// <summary>
        /// Indexes mControlPlayers, so it can be used only after GameInit has filled the array.
        /// </summary>
        private PlayerScript controlPlayer
        {
            get
            {
                return mControlPlayers[mControlPlayerIdx];
            }
        }

        protected override void GameLoad()
        {
        }

        /// <summary>
        /// Anchors the hint at area 0's x and at its z shifted by half the area's Z size; for
        /// example, z 10 with size 6 gives 13.
        /// </summary>
        protected override void CreateFukidashi(HintControl hintControl)
        {
            float cx = mKickPlaceInfo.areaPos0.x;
            float cz = mKickPlaceInfo.areaPos0.z + mKickPlaceInfo.areaSizeZ0 / 2.0f;
            hintControl.SetHintPass(GetHintInfo(), this.mControlPlayers, new Vector3(cx, 0, cz));
        }


        /// <summary>
        /// Highest pass combo reached so far, shown through comboUI.SetMaxCombo and cleared by
        /// ResetComboInfo.
        /// </summary>
        private int maxCombo = 0;

        public override void ResetComboInfo()
        {
            base.ResetComboInfo();
            maxCombo = 0;
        }
        /// <summary>
        /// Order matters here. mKickPlaceInfo must exist before CalcBallInArea and
        /// SetRunEnableRange, mControlPlayers before SetRunEnableRange, and mPassStage before the
        /// waiting spots are read. The combo flags are cleared before base.GameInit runs.
        /// </summary>
        protected override void GameInit()
        {
            isShowCombo = false;
            isShowMaxCombo = false;
            base.GameInit();

            comboUI.ShowDummy(false);

            mKickPlaceInfo = new Soccer.Common.KickPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);

            CalcBallInArea();
            gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.COMMON);

            // ダイレクトパス記録要素生成
            comboUI.AddValue(KEY_PASS_DIRECT, FORMAT_DIRECT);
            initPosition = new Vector3[CONTROL_PLAYER_MAX];

            //フィールド更新
            UnityEngine.Object prefab = ResourceManager.I.Load<UnityEngine.Object>(ResourceInfo.Training.Pass.Trn00Object());
            // The stage prefab is instantiated and set up, then parented under the manager with
            // its local transform kept, since worldPositionStays is false.
            Transform objRoot = ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform;
            TrainingObjectSetup.Setup(objRoot.gameObject);
            objRoot.transform.SetParent(gameMgr.transform, false);

            gameMgr.BallGo.transform.position = mKickPlaceInfo.playerPos0;
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace,true);

            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(true);

            mControlPlayers = new PlayerScript[CONTROL_PLAYER_MAX];
            for (int index = 0; index < mControlPlayers.Length; ++index)
            {
                mControlPlayers[index] = GetPlayerScr(PlayerManagerScript.TEAM0, index);
            }

            SetRunEnableRange();

            // The PassStage component is expected on the first child of the instantiated root.
            mPassStage = objRoot.GetChild(0).GetComponent<PassStage>();
            mPassStage.SetPlaceInfo(this.mKickPlaceInfo);

            // 待機位置確認
            for (int index = 0; index < initPosition.Length; ++index)
            {
                // Stage player positions are read one-based, so player 0 takes stage position 1.
                initPosition[index] = mPassStage.GetPlayerPosition(index + 1);
            }

            mControlPlayerIdx = 0;

            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            gameMgr.trainingUI.SetPoint(0, false);


            StartGame();
        }

        /// <summary>
        /// Resets one round, both at the start and after each miss through MissPlayFadeOutTelop.
        /// Players return to their spots facing the origin and wait, control and ball ownership go
        /// back to player 0, and the timer stays paused until BeginInGame's callback starts it.
        /// </summary>
        protected override void GameStart()
        {
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();

            PuniconEnable();
            gameMgr.GetBallScr().SetNoFitBallPos(Vector3.zero);

            for (int index = 0; index < mControlPlayers.Length; ++index)
            {
                mControlPlayers[index].transform.localPosition = initPosition[index];
                mControlPlayers[index].DirRotByTargetPos(Vector3.zero, 1f);
                mControlPlayers[index].PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME, 0, 0);
                mControlPlayers[index].SetAICmd_WaitInGame();
            }

            PauseTimer();

            mControlPlayerIdx = 0;
            mIsSuccess = false;

            gameMgr.PlMgrScr.SetControlPlayerInit(controlPlayer.GetPlayerNo());
            gameMgr.PlMgrScr.SetBallKeepPlayerInit(controlPlayer.GetPlayerTm(), controlPlayer.GetPlayerNo());
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, false);
            gameMgr.FadeStepFadeIn();
            PlayGame();
        }

        /// <summary>
        /// INIT starts the start telop and moves to PLAY, which does nothing until the telop
        /// callback sets FINISH. FINISH then calls StartGame on every frame it is seen.
        /// </summary>
        protected override void GameOpening()
        {
            OPENING_PHASE eGamePhase = (OPENING_PHASE)Phase1;
            switch (eGamePhase)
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

        protected override void GamePlay()
        {
            IN_GAME_PHASE eGamePhase = (IN_GAME_PHASE)Phase1;
            switch (eGamePhase)
            {
                case IN_GAME_PHASE.INIT:
                    GamePlayInit();
                    break;

                case IN_GAME_PHASE.CONTINUE:
                    GamePlayContinue();
                    break;

                case IN_GAME_PHASE.KICK:
                    GamePlayKick();
                    break;

                case IN_GAME_PHASE.PASS:
                    GamePlayPass();
                    break;

                case IN_GAME_PHASE.JUDGE:
                    GamePlayJudge();
                    break;

                case IN_GAME_PHASE.JUDGE_RESULT:
                    GamePlayJudgeResult();
                    break;


            }

            // Runs every frame in every in-game phase, after the phase step.
            UpdatePlayerPosition();
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
        }

        /// <summary>
        /// Only INIT and FINISH do work; WAIT has no case and simply idles until a callback changes
        /// Phase1.
        /// </summary>
        protected override void GameResult()
        {
            GAME_RESULT_PHASE eGamePhase = (GAME_RESULT_PHASE)Phase1;
            switch (eGamePhase)
            {
                case GAME_RESULT_PHASE.INIT:
                    GameResultInit();
                    break;

                case GAME_RESULT_PHASE.FINISH:
                    GameResultFinish();
                    break;
            }
        }

        // ゲームオープニング初期処理
        private void GameOpeningInit()
        {
            // PLAY is set before the telop starts, so the next frame does not start it again.
            SetPhase1(OPENING_PHASE.PLAY);
            // 駆動テロップ
            PlayTelopTrainigStart(() =>
            {
                // 終了
                SetPhase1(OPENING_PHASE.FINISH);
            });
        }

        // ゲームプレイ初期処理
        void GamePlayInit()
        {
            // Does nothing until the fade-in has finished. WAIT then holds the flow while
            // BeginInGame runs its intro.
            if (gameMgr.IsFadeIn())
            {
                SetPhase1(IN_GAME_PHASE.WAIT);
                BeginInGame(() =>
                {
                    StartTimer();
                    Singleton<SoundUtil>.I.CallSysSE_TouchLine();

                    for (int index = 0; index < mControlPlayers.Length; ++index)
                    {
                        mControlPlayers[index].InGameOn();
                    }

                    // Snapshots the current kick id, so kicks made before play starts are not
                    // taken as the first pass.
                    mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
                    SetPhase1(IN_GAME_PHASE.CONTINUE);
                });
            }
        }

        /// <summary>
        /// Starts each new attempt; it clears the last result and goes straight to waiting for a
        /// kick.
        /// </summary>
        void GamePlayContinue()
        {
            mIsSuccess = false;
            SetPhase1(IN_GAME_PHASE.KICK);
        }

        /// <summary>
        /// A controlled player outside its play area is a miss with advice 1. Otherwise the method
        /// polls the kick id. A new kick by someone other than the controlled player only updates
        /// mKickInfoId. A kick by the controlled player passes control to the next index, for
        /// example 0 to 1, resets the follow timer and enters PASS.
        /// </summary>
        void GamePlayKick()
        {
            int infoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            if (!mPassStage.CheckPlayArea(mControlPlayerIdx, controlPlayer.transform.position))
            {
                SetRequestAdvice(1);
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (infoId != mKickInfoId)
            {
                mKickInfoId = infoId;
                mKickInfo = gameMgr.PlMgrScr.GetBallKickInfo();

                // 蹴ったのが操作キャラクター
                if (controlPlayer.GetPlayerNo() == mKickInfo.masterPlNo)
                {
                    PlayerScript oldControlPl = mControlPlayers[mControlPlayerIdx];

                    // The modulo wraps the last index back to 0.
                    mControlPlayerIdx = (mControlPlayerIdx + 1) % mControlPlayers.Length;
                    PlayerScript newControlPl = mControlPlayers[mControlPlayerIdx];
                    gameMgr.PlMgrScr.SetControlPlayerInit(newControlPl.GetPlayerNo());


                    oldControlPl.AIOff_CtrlTr_On();
                    newControlPl.AIOff_Off();

                    mFollowWaitTime = 0.0f;

                    SetPhase1(IN_GAME_PHASE.PASS);
                }
            }
        }

        /// <summary>
        /// Reads the rectangle's x and y as a centre, with half the width and height on each side;
        /// for example, x 0 and width 10 give -5 to 5. The ball's z is compared with the
        /// rectangle's y, and bounds are inclusive.
        /// </summary>
        bool CheckBallInMyArea(int emPlayerIdx)
        {
            bool retVal = false;

            Vector3 ballPos = gameMgr.GetBallScr().GetFitPos();

            Rect area = mPlayerMoveArea[emPlayerIdx];
            float x = area.x;
            float y = area.y;
            float w = area.width * 0.5f;
            float h = area.height * 0.5f;
            float u = ballPos.x;
            float v = ballPos.z;
            if ((x - w) <= ballPos.x && (x + w) >= ballPos.x &&
                (y - h) <= ballPos.z && (y + h) >= ballPos.z)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Here mControlPlayerIdx already points at the receiver chosen in GamePlayKick, and
        /// killerPlayerIdx is the other player, the kicker with two players. The checks run in
        /// order, and only the first one that matches acts on this frame.
        /// </summary>
        void GamePlayPass()
        {
            Vector3 ballPos = gameMgr.GetBallScr().GetFitPos();

            int infoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            int killerPlayerIdx = (mControlPlayerIdx + 1) % mControlPlayers.Length;

            mFollowWaitTime += Singleton<TimeManager>.I.DeltaTime3D;

            // Once one second has passed, the other player is released with AIOff_Off on every
            // frame the ball lies in its move area.
            if (mFollowWaitTime > FOLLOW_WAIT_TIME)
            {
                if (killerPlayerIdx < mControlPlayers.Length)
                {
                    bool inMyArea = CheckBallInMyArea(killerPlayerIdx);
                    if (inMyArea)
                    {
                        PlayerScript pl = mControlPlayers[killerPlayerIdx];

                        if (pl != null) pl.AIOff_Off();
                    }
                }
            }
            // キック取った
            if (gameMgr.PlMgrScr.GetBallKeepPlayer() == mControlPlayers[killerPlayerIdx].GetPlayerNo())
            {
                gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayers[killerPlayerIdx].GetPlayerNo());
                mControlPlayers[mControlPlayerIdx].AIOff_CtrlTr_On();
                mControlPlayers[killerPlayerIdx].AIOff_Off();

                mControlPlayerIdx = killerPlayerIdx;
                mKickInfoId = infoId;
                SetPhase1(IN_GAME_PHASE.KICK);
            }
            else if (mPassStage.CheckPlayArea(killerPlayerIdx, ballPos))
            {
                // 受け手の場所内にある
            }
            else if (mPassStage.CheckPlayArea(mControlPlayerIdx, ballPos))
            {
                SetPhase1(IN_GAME_PHASE.JUDGE);
            }
            else if (gameMgr.PlMgrScr.GetBallKeepPlayer() != PlayerManagerScript.PL_NONE)
            {
                // 誰かにキープされてる
                SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (!mPassStage.CheckPlayArea(mControlPlayerIdx, controlPlayer.transform.position))
            {
                // 操作キャラクターが出てしまった
                SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (infoId != mKickInfoId)
            {
                // 触れた
                SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (!gameMgr.FieldScr.checkLine(ballPos))
            {
                // フィールドアウト
                SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else
            {
                // On the ground and almost still (speed below 0.05) outside both areas counts as a
                // miss.
                if (gameMgr.GetBallScr().IsBallGrnFloat())
                {
                    if (gameMgr.GetBallScr().moveVec.magnitude < 0.05f)
                    {
                        SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                        SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
                        return;
                    }
                }
                // Leaving the box padded by LINE_OVER around both areas is also a miss, even while
                // still inside the field lines.
                if (!CheckBallInArea(ballPos))
                {
                    // 範囲外
                    SetRequestAdvice(1); // 「前のプレーヤーの元に戻れ」
                    SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
                    return;
                }
            }
        }

        /// <summary>
        /// isBallStop is true only for a grounded, nearly still ball that lies in no play area. If
        /// anyone holds the ball or the kick id changed, the pass succeeds, unless the first player
        /// found outside its own area is the controlled one. For example, if all players are
        /// inside, the result is -1, so it is a success. Otherwise the pass fails when the ball
        /// crosses the field line or leaves the receiver's area.
        /// </summary>
        void GamePlayJudge()
        {
            Vector3 ballPos = gameMgr.GetBallScr().GetFitPos();

            int infoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            bool isBallStop = false;
            if (gameMgr.GetBallScr().IsBallGrnFloat())
            {
                if (gameMgr.GetBallScr().moveVec.magnitude < 0.05f)
                {
                    int playAreaIndex = -1;
                    for (int index = 0; index < mPassStage.playAreaNum; ++index)
                    {
                        if (mPassStage.CheckPlayArea(index, ballPos))
                        {
                            playAreaIndex = index;
                            break;
                        }
                    }
                    if (playAreaIndex == -1)
                    {
                        isBallStop = true;
                    }
                }
            }
            if (gameMgr.PlMgrScr.GetBallKeepPlayer() != PlayerManagerScript.PL_NONE)
            {
                int inAreaPlayerIdx = CheckInAraePlayer();
                if (mControlPlayerIdx == inAreaPlayerIdx)
                {
                    SetRequestAdvice(1);
                }
                else
                {
                    mIsSuccess = true;
                }
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (infoId != mKickInfoId)
            {
                int inAreaPlayerIdx = CheckInAraePlayer();
                if (mControlPlayerIdx == inAreaPlayerIdx)
                {
                    SetRequestAdvice(1);
                }
                else
                {
                    mIsSuccess = true;
                }
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (!gameMgr.FieldScr.checkLine(ballPos))
            {
                SetRequestAdvice(1);
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (!mPassStage.CheckPlayArea(mControlPlayerIdx, ballPos))
            {
                SetRequestAdvice(1);
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
            else if (isBallStop)
            {
                SetRequestAdvice(1);
                SetPhase1(IN_GAME_PHASE.JUDGE_RESULT);
            }
        }

        /// <summary>
        /// 判定結果
        /// </summary>
        void GamePlayJudgeResult()
        {
            // The advice request is read and cleared before branching, so it applies to this
            // result only.
            int requestAdvice = GetRequestAdvice();
            SetRequestAdvice(0);

            // A success skips the timer pause and miss effects and goes straight to the next
            // attempt.
            if (mIsSuccess)
            {
                gameMgr.trainingOutputParam.successCount++;
                AddContinueSuccessCount();

                gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Pass, 1, gameMgr.trainingOutputParam.GetTime());

                SetPhase1(IN_GAME_PHASE.CONTINUE);
            }
            else if (!isFinishCondition)
            {
                PauseTimer();
                Singleton<SoundUtil>.I.CallSysSE_TouchLine();
                Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
                PuniconDisable();

                gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();

                gameMgr.trainingOutputParam.failureCount++;
                gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Pass);
                ResetContinueSuccessCount();
                // パスコンボの打ち止め処理
                gameMgr.PlMgrScr.ForceEndPassComb(true);

                // WAIT is set before the telop starts, so later frames do not run the miss
                // handling again.
                SetPhase1(IN_GAME_PHASE.WAIT);

                // CheckAdviceMessage decides whether the advice is shown; only request 1 has a
                // message here.
                if (CheckAdviceMessage(requestAdvice))
                {
                    switch (requestAdvice)
                    {
                        case 1:
                            {
                                gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePassTwoMiss(), 0f, -320f, true);
                            }
                            break;
                        default:
                            break;
                    }
                }

                PlayTelopMiss(() =>
                {
                    MissPlayFadeOutTelop();
                });
            }
        }

        /// <summary>
        /// ミスを検知した時のフェードアウト動作。
        /// </summary>
        private void MissPlayFadeOutTelop()
        {
            // After the fade-out, the round restarts only if the game is still in the play phase
            // and the finish condition has not been met in the meantime.
            PlayFadeOut(() =>
            {
                // テロップを消したと同時に「フィールド外に出ちゃったら」が見えていた部分を修正。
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


        // 共通リザルト処理初期化
        void GameResultInit()
        {
            // WAIT is set first so the score display starts once; its callback hides the rank
            // telop and moves on to FINISH.
            SetPhase1(GAME_RESULT_PHASE.WAIT);
            gameMgr.FadeStepFadeIn();
            PlayScore(GetTotalTechnicalPoint(), () =>
            {
                HideTelopResultRank();
                SetPhase1(GAME_RESULT_PHASE.FINISH);
            });
        }

        void GameResultFinish()
        {
            // WAIT is set before FinishGame so later frames do not call it again.
            SetPhase1(GAME_RESULT_PHASE.WAIT);
            FinishGame();
        }

        #region sub function


        /// <summary>
        /// Runs only with more than one player. Run ranges are 2 smaller in each size than the
        /// stored move areas; for example, areaSizeX0 12 gives a run width of 10 and a move-area
        /// width of 12.
        /// </summary>
        void SetRunEnableRange()
        {
            if (mKickPlaceInfo == null) { return; }

            if (1 < mControlPlayers.Length)
            {
                Rect rect = new Rect(mKickPlaceInfo.areaPos0.x,
                                     mKickPlaceInfo.areaPos0.z,
                                     mKickPlaceInfo.areaSizeX0 - 2.0f,
                                     mKickPlaceInfo.areaSizeZ0 - 2.0f);
                mControlPlayers[0].SetRunEnableRange(rect);

                rect = new Rect(mKickPlaceInfo.areaPos1.x,
                                mKickPlaceInfo.areaPos1.z,
                                mKickPlaceInfo.areaSizeX1 - 2.0f,
                                mKickPlaceInfo.areaSizeZ1 - 2.0f);
                mControlPlayers[1].SetRunEnableRange(rect);

                rect = new Rect(mKickPlaceInfo.areaPos0.x,
                                mKickPlaceInfo.areaPos0.z,
                                mKickPlaceInfo.areaSizeX0,
                                mKickPlaceInfo.areaSizeZ0);
                this.mPlayerMoveArea[0] = rect;


                rect = new Rect(mKickPlaceInfo.areaPos1.x,
                                mKickPlaceInfo.areaPos1.z,
                                mKickPlaceInfo.areaSizeX1,
                                mKickPlaceInfo.areaSizeZ1);

                this.mPlayerMoveArea[1] = rect;
            }
        }


        /// <summary>
        /// Only players that are neither controlled nor moving are handled. A player more than 1.2
        /// units from its spot runs back to it; otherwise it turns toward the ball. The base
        /// position is refreshed each frame.
        /// </summary>
        void UpdatePlayerPosition()
        {
            for (int playerIndex = 0; playerIndex < mControlPlayers.Length; ++playerIndex)
            {
                PlayerScript pl = mControlPlayers[playerIndex];

                if (pl.IsControlPlayer()) { continue; }

                if (!pl.isPlWait()) { continue; }

                // 待機位置からずれた位置にいるので移動させ
                if (Vector3.Distance(pl.transform.localPosition, initPosition[playerIndex]) > 1.2f)
                {
                    pl.SetRunPhase(initPosition[playerIndex]);
                }
                else
                {
                    pl.DirRotByTargetPos(gameMgr.BallGo.transform.position, 0.4f);
                }

                pl.SetTrnBasePosSet(initPosition[playerIndex]);
            }
        }

        /// <summary>
        /// 設定されているプレーヤー場所外にいる人がいるかチェック
        /// </summary>
        int CheckInAraePlayer()
        {
            int retVal = -1;
            for (int playAreaIndex = 0; playAreaIndex < mControlPlayers.Length; ++playAreaIndex)
            {
                if (!mPassStage.CheckPlayArea(playAreaIndex, mControlPlayers[playAreaIndex].transform.position))
                {
                    retVal = playAreaIndex;
                    break;
                }
            }
            return retVal;

        }
        #endregion

        /// <summary>
        /// The base handler runs first. Technique id 44 also adds 1 to the direct-pass counter,
        /// uses the bonus effect and asks the gallery for a bonus word. The effect always appears
        /// at the controlled player, and the technique's points are added to the total.
        /// </summary>
        protected override void TechPtsCallBack(GameTechPtsData techPtsData)
        {
            base.TechPtsCallBack(techPtsData);

            Training.PointEffectManager.PointType addPointEffectType = Training.PointEffectManager.PointType.Base;

            if (techPtsData.id == 44)
            {   // ハーフボレー
                comboUI.GetValue(KEY_PASS_DIRECT).AddValue(1);
                addPointEffectType = Training.PointEffectManager.PointType.Bonus;
                gameMgr.trainingGallery.RequestBonusWord();
            }

            CreateMainPointEffect(controlPlayer.transform,
                                   techPtsData.addPoint,
                                   techPtsData.cmbCtr,
                                   addPointEffectType,
                                   0.5f,
                                   false,
                                   false);

            AddTotalTechnicalPoint(techPtsData.addPoint);
        }

        /// <summary>
        /// Points come from addPlayPts for the pass combo at count ctr. The max combo changes only
        /// on a strictly higher count; for example, 3 followed by 2 keeps 3.
        /// </summary>
        protected override void PassCombAddCallBack(int teamNo, int ctr)
        {
            base.PassCombAddCallBack(teamNo, ctr);
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            int addPoint = addPlayPts(PLPTS.PTS_PASS_COMB_N, ctr);

            CreateMainPointEffect(controlPlayer.transform,
                       addPoint,
                       ctr,
                       Training.PointEffectManager.PointType.Combo,
                       0.5f, false, false);

            comboUI.SetCombo(ctr, UIComp_TrnAdditional.AnimType.UP);

            if (ctr > maxCombo)
            {
                maxCombo = ctr;
                comboUI.SetMaxCombo(ctr);
            }

            AddTotalTechnicalPoint(addPoint);
        }

        /// <summary>
        /// Ends the pass combo with false and drops the combo display to 0 with the down animation.
        /// </summary>
        protected override void PassCombEndCallBack(int teamNo, int ctr)
        {
            base.PassCombEndCallBack(teamNo, ctr);
            gameMgr.PlMgrScr.ForceEndPassComb(false);
            comboUI.SetCombo(0, UIComp_TrnAdditional.AnimType.DOWN);

        }

        /// <summary>
        /// Inclusive x/z test against the box built in CalcBallInArea; y is ignored.
        /// </summary>
        bool CheckBallInArea(Vector3 ballPos)
        {
            bool retVal = true;

            if (mBallInAreaL.x > ballPos.x ||
                mBallInAreaR.x < ballPos.x ||
                mBallInAreaL.z > ballPos.z ||
                mBallInAreaR.z < ballPos.z)
            {
                retVal = false;
            }
            return retVal;
        }


        /// <summary>
        /// Treats each area position as a centre and takes each edge as plus or minus half the
        /// size, widened by LINE_OVER. The allowed box is the smallest one that holds both widened
        /// areas. Example: area 0 at x 0 and area 1 at x 20, both of size 10, give 9, -9, 29 and
        /// 11, so x runs from -9 to 29.
        /// </summary>
        void CalcBallInArea()
        {
            float[] xArr = new float[4];
            xArr[0] = mKickPlaceInfo.areaPos0.x + mKickPlaceInfo.areaSizeX0 / 2 + LINE_OVER;
            xArr[1] = mKickPlaceInfo.areaPos0.x - mKickPlaceInfo.areaSizeX0 / 2 - LINE_OVER;
            xArr[2] = mKickPlaceInfo.areaPos1.x + mKickPlaceInfo.areaSizeX1 / 2 + LINE_OVER;
            xArr[3] = mKickPlaceInfo.areaPos1.x - mKickPlaceInfo.areaSizeX1 / 2 - LINE_OVER;

            float[] zArr = new float[4];

            zArr[0] = mKickPlaceInfo.areaPos0.z + mKickPlaceInfo.areaSizeZ0 / 2 + LINE_OVER;
            zArr[1] = mKickPlaceInfo.areaPos0.z - mKickPlaceInfo.areaSizeZ0 / 2 - LINE_OVER;
            zArr[2] = mKickPlaceInfo.areaPos1.z + mKickPlaceInfo.areaSizeZ1 / 2 + LINE_OVER;
            zArr[3] = mKickPlaceInfo.areaPos1.z - mKickPlaceInfo.areaSizeZ1 / 2 - LINE_OVER;

            float xl = 1000f;
            float xr = -1000f;
            float zl = 1000f;
            float zr = -1000f;
            for (int index = 0; index < xArr.Length; ++index)
            {
                if (xl > xArr[index])
                {
                    xl = xArr[index];
                }
                if (xr < xArr[index])
                {
                    xr = xArr[index];
                }
                if (zl > zArr[index])
                {
                    zl = zArr[index];
                }
                if (zr < zArr[index])
                {
                    zr = zArr[index];
                }
            }

            mBallInAreaL = new Vector3(xl, 0, zl);
            mBallInAreaR = new Vector3(xr, 0, zr);
        }

    }

    private partial class GameMgrTrnSetPlayPKChallenge : TrainingModule
    {
        #region Constants
        private const float TIME_STOP_RATE = 1.0f;  // 得点時時間停止率
        private const float PUNI_RATE = 0.4f;       // 得点時　時間停止によるPUNI解除率

        private const bool IN_SCORE_TIME_STOP = false;

        private const float JUDGE_AREA_OUT_Z = 12f;

        private const int CONTROL_PLAYER_MAX = 3;
        #endregion

        #region Enum

        #endregion

        #region member
        private Training.GoalTargetMark mGoalTargetMarker;
        private Training.GoalTarget mGoalTarget;

        private PlayerScript[] mControlPlayers;

        private PlayerScript mEnemyKeeperPlayer;
        private PlayerScript[] mEnemyBlockPlayers;
        private PlayerShakeScript[] mEnemyShakePlayers;

        private Transform mTrnPosRoot;

        private Transform mPlayerPosRoot;

        private int mComboCount;    // コンボ回数

        private bool mPostHit;      // ポストヒット
        private bool mIsSuccess;// キーパーが取ったか

        private int mControlPlayerIdx = 0;//現在のコントロールエリア

        private int mKickInfoId = 0;

        private Vector3 KEEPER_START_POSITION;

        private Vector3 INIT_BALL_POSITION;

        private Soccer.Common.PkPlaceInfo mPkPlaceInfo = null;

        private bool mIsConer = false;
        #endregion

        // 通常キック記録キー情報
        private const int KEY_SHOOT_NORM = 1;
        private const string FORMAT_NORM = "通常ゴール";

        // コーナーキック記録キー情報
        private const int KEY_SHOOT_CORNER = 2;
        private const string FORMAT_CORNER = "コーナーゴール";

        /// <summary>
        /// Same pattern as in the pass drill: the controlled player is the entry at
        /// mControlPlayerIdx.
        /// </summary>
        private PlayerScript controlPlayer
        {
            get
            {
                return mControlPlayers[mControlPlayerIdx];
            }
        }

        #region GameFunction

        protected override void GameLoad()
        {
        }

        protected override void CreateFukidashi(HintControl hintControl)
        {
            hintControl.SetHintSetplay(GetHintInfo());
        }

        /// <summary>
        /// The base reset runs first, then the drill's own combo counter is cleared.
        /// </summary>
        public override void ResetComboInfo()
        {
            base.ResetComboInfo();
            mComboCount = 0;
        }
        #endregion
    }

    #endregion

}
