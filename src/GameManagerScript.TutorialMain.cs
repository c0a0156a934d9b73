/*
 * Prepares character loading for training and runs the in-game tutorial as a phase-driven state
 * machine inside the game manager. AssetBundleChrLoadTraining sets forceSkipLoad flags to choose
 * which player and enemy slots load, then queues the load. GameTutoInit looks up the tutorial UI
 * and calls TutoResourceInit, which loads the stadium and three model batches in sequence and then
 * wires up players, bench, referees, supervisors, cheer and mascot models. Only after that does it
 * reset the tutorial fields and enter TMAIN_INIT. GameTutoMove then advances one step per call
 * through TMainPhase0, and the Move phase goes on through TutoPhase0. SetTMainPhase and
 * SetTutoPhase reset the sub-step counters, and the Tuto fields hold the delayed sound, the timed
 * model UI and the pause state between calls.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームマネージャークラス
/// </summary>
public partial class GameManagerScript : Singleton<GameManagerScript>
{
    // ************************************************************
    /// <summary>
    /// キャラクターAssetBundle読込（トレーニング用）
    /// </summary>
    private void AssetBundleChrLoadTraining(
        int playablePlayers,
        int galleryPlayers,
        int enemyPlayers,
        bool usePlCategory = false)
    {
        // Loaded slot count: with no gallery characters one extra slot is counted because slot 0
        // is skipped below. For example, 2 playable and 0 gallery gives 3, so slots 1 and 2 load.
        // With 2 playable and 3 gallery it gives 5, so slots 0 to 4 load.
        int loadPlayers = playablePlayers + (galleryPlayers > 0 ? galleryPlayers : 1);

        AssetBundleChrLoadInit(usePlCategory);

        // Skipping slot 0 here, together with the extra 1 in loadPlayers, keeps the number of
        // loaded playable slots equal to playablePlayers.
        if ( galleryPlayers == 0 ) {
            //プレイヤーチームにギャラリー用のキャラがいなかったら？
            GameMatchModel.matchInfo.playerTeamInfo.players[0].forceSkipLoad=true;
        }
        // Only sets flags to true; slots below loadPlayers keep whatever forceSkipLoad value they
        // already had.
        for(int i = loadPlayers; i < GameMatchModel.matchInfo.playerTeamInfo.players.Length; i++ ) {
            GameMatchModel.matchInfo.playerTeamInfo.players[i].forceSkipLoad=true;
        }

        // Called with true after the player-team flags are set, and with false below after the
        // enemy flags, so the player team is handled first.
        LoadTeamPlayers(true, usePlCategory);

        // Every enemy slot is marked skipped first, so only the positions re-enabled below can
        // load.
        for(int i = 0; i < GameMatchModel.matchInfo.enemyTeamInfo.players.Length; ++i) {
            GameMatchModel.matchInfo.enemyTeamInfo.players[i].forceSkipLoad=true;
        }

        // With zero enemies, the enemy LoadTeamPlayers call is not made at all.
        if ( enemyPlayers > 0 ) {
            for(int i = 0; i < enemyPlayers; ++i) {
                // Maps the loop index to one of six 1-based PositionId values. For example,
                // PositionId1 = 3 clears the skip flag on enemy slot 2. Indexes of 6 or more fall
                // to default, so at most six enemy slots are re-enabled.
                switch(i) {
                    case 0:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId1 - 1].forceSkipLoad
                            = false;
                        break;
                    case 1:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId2 - 1].forceSkipLoad
                            = false;
                        break;
                    case 2:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId3 - 1].forceSkipLoad
                            = false;
                        break;
                    case 3:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId4 - 1].forceSkipLoad
                            = false;
                        break;
                    case 4:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId5 - 1].forceSkipLoad
                            = false;
                        break;
                    case 5:
                        GameMatchModel.matchInfo.enemyTeamInfo.players[Singleton<DataManager>.I.SceneData
                                .GameMatchModel.training.questTraining.PositionId6 - 1].forceSkipLoad
                            = false;
                        break;
                    default:
                        break;
                }
            }
            LoadTeamPlayers(false, usePlCategory);
        }

        // Passes an empty completion callback, so this method returns without waiting for the load
        // to finish.
        Singleton<ChrModelManager>.I.LoadCollectAppendCached(ChrLoadData, delegate() { }, null);
    }

    // ------------------------------------------------------------
    // チュートリアル専用

    enum TMAIN_PHASE
    {
        /// <summary>
        /// Neither GameTutoMove nor any other dispatcher here has a case for this value, so a phase
        /// of -1 runs no handler.
        /// </summary>
        TMAIN_NON   = -1,
        /// <summary>
        /// Values from here on are 0 to 3 in declaration order; GameTutoMove switches on them.
        /// </summary>
        TMAIN_INIT,
        TMAIN_MOVE,
        TMAIN_END,
        TMAIN_RETIRE,
    };

    enum TUTO_PHASE
    {
        /// <summary>
        /// TutoMain_Move has no case for -1, so this value runs no tutorial step.
        /// </summary>
        TUTO_NON    = -1,
        /// <summary>
        /// Tutorial steps are 0 to 3 in declaration order; TutoMain_Init enters the first one.
        /// </summary>
        TUTO_PUNI,
        TUTO_KICK,
        TUTO_SHOOT,
        TUTO_ACTSKL,
    }

    // ------------------------------------------------------------
    // チュートリアル用関数

    // ************************************************************
    // ゲームステップ初期化（チュートリアル用）

    private void GameTutoInit(System.Action<bool> onComplete)
    {
        // Needs an active object named TutoUI_prefab in the scene; GameObject.Find returns null
        // otherwise, and the next line would then fail.
        GameUIParent = GameObject.Find("TutoUI_prefab");
        TutoGameUIScr = GameUIParent.GetComponentInChildren<TutoUIScript>();

        // All remaining setup runs in this callback, so onComplete reaches the caller only after
        // the stadium and every model batch have loaded.
        TutoResourceInit(() =>
        {
            this.gameResultData.Init(GameResultData.GameType.Match, true);
            this.MtcGameResDataAddMember();

            // Animation skips from the camera are routed to OnAnimationSkipCallback for the
            // tutorial.
            CameraScr.SetOnSkipCallback(OnAnimationSkipCallback);

            // Index 0 holds the player team name and index 1 the enemy team name.
            TutoTeamName[0] = GameMatchModel.matchInfo.playerTeamInfo.teamName;
            TutoTeamName[1] = GameMatchModel.matchInfo.enemyTeamInfo.teamName;
            TutoMsgDialog = null;
            TutoActSklCkPhase = false;
            TutoActSklOnTrg = false;
            // -1 marks the delayed sound and the model UI timer as idle; TutoMain_Move acts on
            // them only while they are 0 or more.
            TutoSoundTime = -1;
            TutoModelUIBusy = false;
            TutoModelUITimer = -1;
            TutoOptAdvFlag = false;

            // ==============================
            SetTMainPhase(TMAIN_PHASE.TMAIN_INIT);

            // Automatic switching of the controlled player is turned off for the tutorial.
            PlMgrScr.CtrlPlChg_SetAutoMode(false);

            // This method has no path that passes false.
            onComplete(true);
        });
    }

    // ************************************************************
    // ゲーム進行部分（チュートリアル用）
    private void GameTutoMove()
    {
        // Runs the handler for the current main phase; each handler moves itself on by calling
        // SetTMainPhase.
        switch (TMainPhase0)
        {
            case TMAIN_PHASE.TMAIN_INIT:
                TutoMain_Init();
                break;
            case TMAIN_PHASE.TMAIN_MOVE:
                TutoMain_Move();
                break;
            case TMAIN_PHASE.TMAIN_END:
                TutoMain_End();
                break;
            case TMAIN_PHASE.TMAIN_RETIRE:
                TutoMain_Retire();
                break;
        }

        // デモストップによる処理一時停止
        if (TutoActSklCkPhase == false)
        {
            // Enters the check phase as soon as any demo stop is active.
            if (DemoStopActiveCtr != 0)
            {
                TutoActSklCkPhase = true;
            }
        }
        else
        {
            // When the demo-stop counter drops back to zero, TutoActSklOnTrg is raised once. This
            // method never clears it; only GameTutoInit resets it.
            if (DemoStopActiveCtr == 0)
            {
                TutoActSklCkPhase = false;
                TutoActSklOnTrg = true;
            }
        }

        // ポーズ
        if (SystemPauseOn)
        {
            // The pause request is acted on only when both flags are set and no FadeFilterStep
            // object exists. During a fade the flags stay set, so the request is retried on the
            // next call.
            if (SystemBackKey)
            {
                GameObject go = GameObject.Find("FadeFilterStep");
                if(go == null)
                {
                    SystemPauseOn = false;
                    SystemBackKey = false;

                    // If the game is already paused, the flags are still cleared, so the back key
                    // is used up without any action.
                    if (IsGamePause() == false)
                    {
                        TutoGameUIScr.OnPauseButton();
                        Soccer.UI.Tutorial.UI_TutoInGameWindow.TutoPause();
                    }
                }
            }
        }
    }

    // ************************************************************
    // メインループ初期化（チュートリアル用）
    private void TutoMain_Init()
    {
        // Nothing happens until the fade-out has settled; GameTutoMove calls this again each step
        // until it has.
        if (FadeStepIsOutFix())
        {
            PlIconGo.SetActive(false);
            // Pausing is allowed from this point; TutoPauseBtn checks this flag before entering
            // pause.
            TutoPauseEnable = true;

            // チュートリアルのチュウイメッセージ
            Soccer.UI.Tutorial.UI_TutoInGameWindow.MakeInGameTutorialWindow(true);

            // Only balls 1 to 3 are hidden here; ball 0 is left as it is.
            TutoBallGo1.SetActive(false);
            TutoBallGo2.SetActive(false);
            TutoBallGo3.SetActive(false);

            SoundUtil si = Singleton<SoundUtil>.I;
            si.FinishGameAudienceCtrl();
            si.CallBgm("bgm_104");

            // ==============================
            SetTMainPhase(TMAIN_PHASE.TMAIN_MOVE);
            // The main phase is now MOVE, so the next GameTutoMove call starts the first tutorial
            // step.
            SetTutoPhase(TUTO_PHASE.TUTO_PUNI);
        }
    }

    // ************************************************************
    // メインループ進行（チュートリアル用）
    private void TutoMain_Move()
    {
        // Runs the current tutorial step; each step handler moves on through SetTutoPhase.
        switch (TutoPhase0)
        {
            case TUTO_PHASE.TUTO_PUNI:
                TutoPhase_Puni();
                break;
            case TUTO_PHASE.TUTO_KICK:
                TutoPhase_Kick();
                break;
            case TUTO_PHASE.TUTO_SHOOT:
                TutoPhase_Shoot();
                break;
            case TUTO_PHASE.TUTO_ACTSKL:
                TutoPhase_ActSkl();
                break;
        }

        // サウンド遅延
        if (TutoSoundTime >= 0)
        {
            // Countdown set by TutoSetDelaySd. For example, a delay of 0.5 with 0.2 s frames plays
            // the sound on the third call, when the value reaches -0.1. After that the value stays
            // negative, so the sound plays once. A delay of 0 plays on the next call.
            TutoSoundTime -= Time.deltaTime;
            if (TutoSoundTime < 0)
            {
                Singleton<SoundUtil>.I.CallSound(TutoSoundCode);
            }
        }

        // UI一時表示
        if (TutoModelUITimer >= 0)
        {
            // Countdown set by TutoSetModelUI; when it drops below zero the shown model UI is
            // hidden and the busy flag is released.
            TutoModelUITimer -= Time.deltaTime;
            if (TutoModelUITimer < 0)
            {
                ModelUIManager.I.RequestHide(TutoModelUIType, 0);
                TutoModelUIBusy = false;
            }
        }
    }

    // ************************************************************
    // メインループ終了処理（チュートリアル用）
    private void TutoMain_End()
    {
        // Sub-step 0 waits for the fade-out; after it increments, later calls match no case and do
        // nothing.
        switch (TMainPhase1)
        {
            case 0:
                if (FadeStepIsOutFix())
                {
                    // The increment happens before the cleanup, so the cleanup runs only once.
                    TMainPhase1++;

                    if (TutoMsgDialog != null)
                    {
                        Destroy(TutoMsgDialog.gameObject);
                        TutoMsgDialog = null;
                    }
                    TutoReleaseModelUI();
                    Singleton<SoundUtil>.I.FinishGameAudienceCtrl();

                    // Results are reached through the tutorial UI once the dialog, model UI and
                    // audience sound are released.
                    uiInGameTuto.OnInGameResultButton();
                }
                break;
        }
    }

    // ************************************************************
    // チュートリアル中断時終了処理（チュートリアル用）
    private void TutoMain_Retire()
    {
        // Retire sequence: step 0 starts a black fade, step 1 waits for it to settle and cleans
        // up, and step 2 matches no case and stays idle.
        switch (TMainPhase1)
        {
            case 0:
                TMainPhase1++;
                FadeStepSet(1.0f, 0.5f, 0.5f, Color.black);
                break;
            case 1:
                if (FadeStepIsOutFix())
                {
                    TMainPhase1++;
                    TutoReleaseModelUI();
                    Singleton<SoundUtil>.I.FinishGameAudienceCtrl();
                    if (TutoMsgDialog != null)
                    {
                        Destroy(TutoMsgDialog.gameObject);
                        TutoMsgDialog = null;
                    }

                    // Calls PauseBtn only while paused, the same call TutoPauseBtn makes to leave
                    // pause, so the results screen is not left paused.
                    if (IsGamePause())
                    {
                        PauseBtn();
                    }

                    uiInGameTuto.OnInGameResultButton();
                }
                break;
        }
    }

    /// <summary>
    /// Stays false until TutoMain_Init has finished waiting for its fade.
    /// </summary>
    public bool TutoGetPauseEnable()
    {
        return TutoPauseEnable;
    }

    /// <summary>
    /// Entering pause needs TutoPauseEnable, but leaving pause is always allowed.
    /// </summary>
    public void TutoPauseBtn()
    {
        if (IsGamePause() == false)
        {
            if (TutoPauseEnable == true)
            {
                PauseBtn();
            }
        }
        else
        {
            PauseBtn();
        }
    }

    /// <summary>
    /// Works from any main phase; SetTMainPhase resets TMainPhase1, so the retire sequence always
    /// starts at its fade step.
    /// </summary>
    public void TutoPauseToRetire()
    {
        SetTMainPhase(TMAIN_PHASE.TMAIN_RETIRE);
    }

    /// <summary>
    /// Each main-phase change restarts the phase's sub-step counter at 0.
    /// </summary>
    private void SetTMainPhase(TMAIN_PHASE tMainPhase)
    {
        TMainPhase0 = tMainPhase;
        TMainPhase1 = 0;
    }

    /// <summary>
    /// Each tutorial-step change clears all three sub-counters, so the new step starts from its
    /// first sub-step.
    /// </summary>
    private void SetTutoPhase(TUTO_PHASE tutoPhase)
    {
        TutoPhase0 = tutoPhase;
        TutoPhase1 = 0;
        TutoPhase2 = 0;
        TutoPhase3 = 0;
    }

    /// <summary>
    /// Ball 0 becomes the current BallGo and BallScr. All four balls are then hidden, called with
    /// FitPlayer(null, 0f) and given a cleared shotFlag.
    /// </summary>
    private void TutoBallInit()
    {
        BallGo = TutoBallGo0;
        BallScr = TutoBallScr0;

        TutoBallGo0.SetActive(false);
        TutoBallGo1.SetActive(false);
        TutoBallGo2.SetActive(false);
        TutoBallGo3.SetActive(false);

        TutoBallScr0.FitPlayer(null, 0f);
        TutoBallScr1.FitPlayer(null, 0f);
        TutoBallScr2.FitPlayer(null, 0f);
        TutoBallScr3.FitPlayer(null, 0f);

        TutoBallScr0.shotFlag = false;
        TutoBallScr1.shotFlag = false;
        TutoBallScr2.shotFlag = false;
        TutoBallScr3.shotFlag = false;
    }

    /// <summary>
    /// Goal 1 is checked only if goal 0 has no ball. MtcGoalIn takes the result even when it is
    /// false.
    /// </summary>
    private bool TutoCheckInGoal()
    {
        bool ret = false;

        if (GoalScr[0].IsGoalInBall()) ret = true;
        else if (GoalScr[1].IsGoalInBall()) ret = true;

        MtcGoalIn = ret;
        return ret;
    }

    /// <summary>
    /// A negative delay never plays, because TutoMain_Move counts down only values of 0 or more.
    /// </summary>
    private void TutoSetDelaySd(float delay, string code)
    {
        TutoSoundTime = delay;
        TutoSoundCode = code;
    }

    /// <summary>
    /// Only one model UI is tracked at a time: showing a new one hides the previous type first, and
    /// the timer restarts with the new value.
    /// </summary>
    private void TutoSetModelUI(float tim, ModelUIManager.ModelType modelType)
    {
        if (TutoModelUIBusy)
        {
            ModelUIManager.I.RequestHide(TutoModelUIType, 0);
        }

        TutoModelUITimer = tim;
        TutoModelUIBusy = true;
        TutoModelUIType = modelType;

        ModelUIManager.I.RequestShow(TutoModelUIType);
    }

    /// <summary>
    /// Ball 0 is made active again after TutoBallInit hid it, and it is placed at the origin
    /// through SetNoFitBallPos.
    /// </summary>
    private void TutoPlayerOtherInit()
    {
        PlMgrScr.ToAllPl_InGameOff();

        TutoBallInit();
        BallGo.SetActive(true);
        PlMgrScr.SetBallKeepPlayerInit(-1, -1);
        BallScr.SetNoFitBallPos(Vector3.zero);

        PlMgrScr.SetControlPlayerInit(1);
        PlMgrScr.CtrlPlChg_SetAutoMode(false);

        PlMgrScr.DemoPlSetActiveOther(0, 1, false);
    }

    /// <summary>
    /// Moves every existing player object of both teams to the fixed point (-100, 0, -100); empty
    /// slots are skipped.
    /// </summary>
    private void TutoPlayerPosOut()
    {
        GameObject plObj;
        for (int j = 0; j < GAME_TEAM_NUM; j++)
        {
            for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
            {
                plObj = PlMgrScr.GetPlayerGo(j, i);
                if (plObj != null)
                {
                    plObj.transform.position = new Vector3(-100, 0, -100);
                }
            }
        }
    }

    /// <summary>
    /// A ball counts as lost in two cases. In the shoot step, its z is past 1.2 times ptcHEIGHT_H;
    /// with ptcHEIGHT_H = 10, that is z &gt; 12. In any step, it is held by no player, is not in a
    /// shot and still has shotFlag set. A lost ball gets an effect that is destroyed after 1 s, is
    /// hidden and has shotFlag cleared so it cannot trigger again. The same check is repeated for
    /// balls 0 to 3, with isLost reset before each.
    /// </summary>
    private void TutoEraseLowPowBall()
    {
        bool isLost = false;

        if (TutoBallGo0.activeSelf)
        {
            isLost = false;
            if (TutoBallGo0.transform.position.z > FieldScr.ptcHEIGHT_H * 1.2f && TutoPhase0 == TUTO_PHASE.TUTO_SHOOT)
            {
                isLost = true;
            }
            else if (
                !TutoBallScr0.IsFitPlayer() &&
                !TutoBallScr0.IsBallShot() &&
                TutoBallScr0.shotFlag
            )
            {
                isLost = true;
            }

            if (isLost)
            {
                var plEffBallLost = InstantiateObject(AssetBundleManager.InGame.EffBallLostPath());
                plEffBallLost.transform.position = TutoBallScr0.transform.position;
                Destroy(plEffBallLost, 1.0f);

                TutoBallGo0.SetActive(false);
                TutoBallScr0.shotFlag = false;
            }
        }

        isLost = false;
        if (TutoBallGo1.activeSelf)
        {
            if (TutoBallGo1.transform.position.z > FieldScr.ptcHEIGHT_H * 1.2f && TutoPhase0 == TUTO_PHASE.TUTO_SHOOT)
            {
                isLost = true;
            }
            else if (
                !TutoBallScr1.IsFitPlayer() &&
                !TutoBallScr1.IsBallShot() &&
                TutoBallScr1.shotFlag
            )
            {
                isLost = true;
            }

            if (isLost)
            {
                var plEffBallLost = InstantiateObject(AssetBundleManager.InGame.EffBallLostPath());
                plEffBallLost.transform.position = TutoBallScr1.transform.position;
                Destroy(plEffBallLost, 1.0f);

                TutoBallGo1.SetActive(false);
                TutoBallScr1.shotFlag = false;
            }
        }

        isLost = false;
        if (TutoBallGo2.activeSelf)
        {
            if (TutoBallGo2.transform.position.z > FieldScr.ptcHEIGHT_H * 1.2f && TutoPhase0 == TUTO_PHASE.TUTO_SHOOT)
            {
                isLost = true;
            }
            else if (
                !TutoBallScr2.IsFitPlayer() &&
                !TutoBallScr2.IsBallShot() &&
                TutoBallScr2.shotFlag
            )
            {
                isLost = true;
            }

            if (isLost)
            {
                var plEffBallLost = InstantiateObject(AssetBundleManager.InGame.EffBallLostPath());
                plEffBallLost.transform.position = TutoBallScr2.transform.position;
                Destroy(plEffBallLost, 1.0f);

                TutoBallGo2.SetActive(false);
                TutoBallScr2.shotFlag = false;
            }
        }

        isLost = false;
        if (TutoBallGo3.activeSelf)
        {
            if (TutoBallGo3.transform.position.z > FieldScr.ptcHEIGHT_H * 1.2f && TutoPhase0 == TUTO_PHASE.TUTO_SHOOT)
            {
                isLost = true;
            }
            else if (
                !TutoBallScr3.IsFitPlayer() &&
                !TutoBallScr3.IsBallShot() &&
                TutoBallScr3.shotFlag
            )
            {
                isLost = true;
            }

            if (isLost)
            {
                var plEffBallLost = InstantiateObject(AssetBundleManager.InGame.EffBallLostPath());
                plEffBallLost.transform.position = TutoBallScr3.transform.position;
                Destroy(plEffBallLost, 1.0f);

                TutoBallGo3.SetActive(false);
                TutoBallScr3.shotFlag = false;
            }
        }
    }

    /// <summary>
    /// Does nothing when ModelUIManager is not valid. It queues the same three model types that
    /// TutoReleaseModelUI releases.
    /// </summary>
    private void LoadPrefab_Tuto_ModelUI()
    {
        if (!ModelUIManager.IsValid())
        {
            return;
        }

        ModelUIManager.I.QueueObjectToAssetBundle(
            ModelUIManager.ModelType.TrainingStart, 1, 0, 1);

        ModelUIManager.I.QueueObjectToAssetBundle(
            ModelUIManager.ModelType.Success, 1, 0, 1);

        ModelUIManager.I.QueueObjectToAssetBundle(
            ModelUIManager.ModelType.Goal, 1, 0, 1);
    }

    /// <summary>
    /// Safe to call more than once in the sense that it returns early when the manager is not
    /// valid; it releases the three types queued by LoadPrefab_Tuto_ModelUI.
    /// </summary>
    private void TutoReleaseModelUI()
    {
        if (!ModelUIManager.IsValid())
        {
            return;
        }

        ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Goal);
        ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.Success);
        ModelUIManager.I.ReleaseObject(ModelUIManager.ModelType.TrainingStart);
    }

    // ************************************************************
    // チュートリアルリソース初期化
    private void TutoResourceInit(System.Action onComplete)
    {
        // Loading is chained: the stadium comes first, then ChrLoadDataMat[0], [1] and [2] through
        // LoadModels with indices 0, 1 and 2. Each step starts only in the previous one's
        // callback, and the success flags are not checked.
        stadiumModelManager.LoadInGame((stadiumScr) =>
            {
                StadiumScr = stadiumScr;
                StadiumScr.StadiumReset(false);
                // GoalTeam0 and GoalTeam1 must be children of FieldGo; Transform.Find returns null
                // otherwise, and .gameObject would fail.
                GameObject go = FieldGo.transform.Find("GoalTeam0").gameObject;
                GoalScr[0] = go.GetComponentInChildren<GoalScript>();
                go = FieldGo.transform.Find("GoalTeam1").gameObject;
                GoalScr[1] = go.GetComponentInChildren<GoalScript>();

                Singleton<ChrModelManager>.I.LoadModels((success) =>
                {
                    Singleton<ChrModelManager>.I.LoadModels((success2) =>
                    {
                        Singleton<ChrModelManager>.I.LoadModels((success3) =>
                        {
                            PlMgrScr.SetActionSkillOmenEffects(LoadModelActionSkillOmenEffects());

                            GmPlayerTopGo = Singleton<ChrModelManager>.I.GetPlayersGo();

                            GameObject go1;
                            for(int j = 0; j < GAME_TEAM_NUM; j++) {
                                for(int i = 0; i < GAME_TEAM_PLAYER_NUM; i++) {
                                    // Unlike the NPC loops below, there is no null check, so every
                                    // team player model must exist. Each one gets a PlayerScript,
                                    // its formation position and a shadow. The shadow is parented
                                    // under the players root only when both the shadow and the
                                    // root exist.
                                    go1 = Singleton<ChrModelManager>.I.GetModel(j, i, true, true);
                                    PlayerScript script = go1.AddComponent<PlayerScript>();
                                    GmPlayerGos[j, i] = go1;
                                    GmPlayerScrs[j, i] = script;
                                    go1.transform.position = FormMgrScr.GetPos(j, i);
                                    GmPlShdwScrs[j, i] = CreateShadow(go1, 1.0f);
                                    if (GmPlShdwScrs[j, i] != null && GmPlayerTopGo != null) GmPlShdwScrs[j, i].transform.parent = GmPlayerTopGo.transform;
                                    script.SetupPlayer(j, i, i, 0);
                                    script.CaptainSkillCheck();
                                }
                            }

                            GmBenchTopGo = Singleton<ChrModelManager>.I.GetBenchGo();
                            for (int j = 0; j < GAME_TEAM_NUM; j++)
                            {
                                for (int i = 0; i < GAME_TEAM_BENCH_NUM; i++)
                                {
                                    // Bench slot i uses model index i + GAME_TEAM_PLAYER_NUM,
                                    // right after the field players of the same team.
                                    go1 = Singleton<ChrModelManager>.I.GetModel(j, i + GAME_TEAM_PLAYER_NUM, true, true);
                                    GmBenchGos[j, i] = go1;
                                    go1.transform.parent = GmBenchTopGo.transform;
                                    go1.SetActive(false);
                                }
                            }
                            GmBenchTopGo.SetActive(false);

                            GmRefereeTopGo = Singleton<ChrModelManager>.I.GetRefereeGo();
                            for(int i = 0; i < GAME_REFEREE_NUM; i++) {
                                // Team index 2 holds the non-team characters: referees from 0,
                                // supervisors at 3 and 4, cheer from 5 and mascots from 11.
                                // Missing models are skipped.
                                GameObject reObj = Singleton<ChrModelManager>.I.GetModel(2, 0 + i, true, true);
                                if(reObj == null) continue;
                                reObj.SetActive(false);
                                GmRefereeGos[i] = reObj;
                                GmRefereeScrs[i] = reObj.AddComponent<NPCScript>();
                                reObj.transform.parent = GmRefereeTopGo.transform;
                                var shadowCmp = CreateShadow(reObj, 1.0f);
                                if(shadowCmp != null && reObj != null) {
                                    // Referee shadows go under the referee root, while supervisor,
                                    // cheer and mascot shadows are children of their own model.
                                    shadowCmp.transform.parent = GmRefereeTopGo.transform;
                                    GmRefShdwGos[i] = shadowCmp.gameObject;
                                }
                            }
                            GmRefereeTopGo.SetActive(false);

                            GmSpvTopGo = Singleton<ChrModelManager>.I.GetSpvGo();
                            // A fixed count of two supervisors, model indices 3 and 4; their
                            // shadows also start inactive.
                            for(int i = 0; i < 2; i++) {
                                GameObject reObj = Singleton<ChrModelManager>.I.GetModel(2, 3 + i, true, true);
                                if(reObj == null) continue;
                                GmSpvGos[i] = reObj;
                                GmSpvScrs[i] = reObj.AddComponent<NPCScript>();
                                reObj.transform.parent = GmSpvTopGo.transform;
                                var shadowCmp = CreateShadow(reObj, 1.0f);
                                if(shadowCmp != null && reObj != null) {
                                    shadowCmp.transform.parent = reObj.transform;
                                    shadowCmp.gameObject.SetActive(false);
                                    GmSpvShdwGos[i] = shadowCmp.gameObject;
                                }
                            }
                            GmSpvTopGo.SetActive(false);

                            GmCheerTopGo = Singleton<ChrModelManager>.I.GetCheerGo();
                            for(int i = 0; i < GAME_CHEER_NUM; i++) {
                                GameObject chObj = Singleton<ChrModelManager>.I.GetModel(2, 5 + i, true, true);
                                if(chObj == null) continue;
                                // Each cheer model sits under its own CheerPos object, which has
                                // an Animator and an NPCScript and is placed under the cheer root.
                                GameObject cPObj = new GameObject("CheerPos"+i);
                                cPObj.AddComponent<Animator>();
                                GmCheerPosScrs[i] = cPObj.AddComponent<NPCScript>();
                                GmCheerPosScrs[i].transform.parent = GmCheerTopGo.transform;
                                GmCheerGos[i] = chObj;
                                GmCheerScrs[i] = chObj.AddComponent<NPCScript>();
                                chObj.transform.parent = GmCheerPosScrs[i].transform;
                                var shadowCmp = CreateShadow(chObj, 1.0f);
                                if(shadowCmp != null && chObj != null) {
                                    shadowCmp.transform.parent = chObj.transform;
                                    GmChrShdwGos[i] = shadowCmp.gameObject;
                                }
                            }
                            GmCheerTopGo.SetActive(false);

                            GmMascotTopGo = Singleton<ChrModelManager>.I.GetMascotGo();
                            for(int i = 0; i < GAME_MASCOT_NUM; i++) {
                                GameObject mstObj = Singleton<ChrModelManager>.I.GetModel(2, 11 + i, true, true);
                                if(mstObj == null) continue;
                                GmMascotGos[i] = mstObj;
                                GmMascotScrs[i] = mstObj.AddComponent<NPCScript>();
                                mstObj.transform.parent = GmMascotTopGo.transform;
                                var shadowCmp = CreateShadow(mstObj, 1.0f);
                                if(shadowCmp != null && mstObj != null) {
                                    shadowCmp.transform.parent = mstObj.transform;
                                    GmMstShdwGos[i] = shadowCmp.gameObject;
                                }
                            }
                            GmMascotTopGo.SetActive(false);

                            // The override animation is added only when the tutorial skill exists
                            // and names a non-empty animation asset.
                            if(GameMatchModel.actionSkills.ContainsKey(TutorialActionSkillNo)
                               && !string.IsNullOrEmpty(GameMatchModel.actionSkills[TutorialActionSkillNo].AnimationAssetName)
                            ) {
                                Singleton<ChrModelManager>.I.AddOverrideAnimation(
                                    CharaLoadData.CharaAnimType.InGame,
                                    GameMatchModel.actionSkills[TutorialActionSkillNo].AnimationAssetName);
                            }

                            // Called last, after every model has been wired up, so GameTutoInit's
                            // setup sees complete player arrays.
                            onComplete();
                        }, GameMainParent, ChrLoadDataMat[2], 2);
                    }, GameMainParent, ChrLoadDataMat[1], 1);
                }, GameMainParent, ChrLoadDataMat[0], 0);
            }, FieldGo);
    }
    
    // ************************************************************
    // ゲーム終了処理（チュートリアル用）
    private bool GameTutoDestroy()
    {
        // Sound cleanup is skipped when SoundUtil has no valid instance; the method returns true
        // either way.
        if (Singleton<SoundUtil>.IsValid())
        {
            Singleton<SoundUtil>.I.FinishGameAudienceCtrl();
        }

        return true;
    }

    //遅延呼出
    IEnumerator DialogTimeDelay(float timer, System.Action action)
    {
        // WaitForSeconds uses scaled time, so a zero timeScale holds the action back; the
        // coroutine must be started with StartCoroutine.
        yield return new WaitForSeconds(timer);
        action();
    }
    // ************************************************************
    // CPU選手交代チェック初期化
    public void MtcCheckCPUMembChg_Init()
    {
        // Data is set first, then every content entry has its UsedFlag cleared.
        MtcCheckCPUMembChg_SetData();
        MtcCheckCPUMembChg_SubInit();
    }
    public void MtcCheckCPUMembChg_SubInit()
    {
        // Clears UsedFlag on every content entry; an empty array leaves nothing to do.
        for(int i = 0, iMax = ChangePlayerData.Contents.Length; i < iMax; ++i) {
            ChangePlayerData.Contents[i].UsedFlag = false;
        }
    }
}
