/*
 * Runs the match as a phase state machine and sets up restarts after the ball goes dead.
 * GameMatchMove dispatches on MtcPhase0 to one phase handler per call. It then advances the
 * audience and condition logic and opens the pause menu once a pending system pause is allowed.
 * MtcSetInPlayMode_LineOut turns the team that put the ball out and the line it crossed
 * (MtcLineOutGlSts) into StartBallPos, StartBallTeam and MtcStartMode, which the restart code
 * reads. Per-call checks clear the set-play offside and corner formation flags, and
 * MtcPhase_GameInit resets substitution, stats, log, tutorial and debug state before choosing the
 * next phase.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI;
using System;
using System.Linq;
using UnityEngine.EventSystems;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    // ボールがラインを割った時のリスタート設定
    private void MtcSetInPlayMode_LineOut()
    {
        BallScript ball = GetBallScr();
        // -1 means no team was recorded as putting the ball out, so the team that last touched the
        // ball according to the player manager is used instead.
        if (MtcLineOutTeam == -1)
        {
            MtcLineOutTeam = PlMgrScr.GetLastBallTchTeam();
        }

        // 0 is the touchline. Negative values are the end where team 0 putting the ball out gives
        // team 1 a corner, and positive values are the other end. A value of -2 or 2 also triggers
        // an audience event and, when nobody keeps the ball, a condition update.
        if (MtcLineOutGlSts == 0)
        {
            // タッチライン
            if (ball.ballRigidbody.velocity.magnitude < 0.1f)
            {
                StartBallPos = ball.transform.position;
                StartBallPos.y = 0f;
            }
            else
            {
                // For a moving ball, the code steps back 20 units against its velocity and passes
                // that segment to GetPtcCrossPosXZ, which writes the line-crossing point into
                // crossPos. The current ball position alone would already be past the line.
                Vector3 backPos = ball.transform.position - ball.ballRigidbody.velocity.normalized * 20f;
                Vector3 crossPos = Vector3.zero;
                FieldScr.GetPtcCrossPosXZ(ref crossPos, backPos, ball.transform.position);
                StartBallPos = crossPos;
                StartBallPos.y = 0f;
            }
            // A throw-in goes to the other team: 1 - 0 gives 1 and 1 - 1 gives 0.
            StartBallTeam = 1 - MtcLineOutTeam;
            MtcStartMode = MATCH_START.THROWIN;
            // Only x is snapped to the throw-in line on the side where the ball left, and z is
            // kept. For example, x = -33.2 becomes -ptcTHROWIN_X.
            if (StartBallPos.x > 0f)
            {
                StartBallPos.x = FieldScr.ptcTHROWIN_X;
            }
            else
            {
                StartBallPos.x = -FieldScr.ptcTHROWIN_X;
            }
        }
        else
        {
            // ゴールライン
            StartBallPos = ball.transform.position;
            StartBallPos.y = 0f;
            if (MtcLineOutGlSts < 0)
            {
                if (MtcLineOutTeam == 0)
                {
                    StartBallTeam = 1;
                    // The corner spot is chosen by the signs of the ball's x and z. For example, a
                    // ball at (12, -50) becomes (ptcCK_PL_X, -ptcCK_PL_Z). MtcStatsCK counts
                    // corners per awarded team.
                    StartBallPos.x = StartBallPos.x < 0f ? -FieldScr.ptcCK_PL_X : FieldScr.ptcCK_PL_X;
                    StartBallPos.z = StartBallPos.z < 0f ? -FieldScr.ptcCK_PL_Z : FieldScr.ptcCK_PL_Z;
                    MtcStartMode = MATCH_START.CKICK;
                    MtcStatsCK[StartBallTeam] += 1;
                }
                else
                {
                    // For a goal kick, StartBallPos is left at the ball's own position with y
                    // zeroed; no snapping happens here.
                    StartBallTeam = 0;
                    MtcStartMode = MATCH_START.GKICK;
                }
                if (MtcLineOutGlSts == -2)
                {
                    if (!PlMgrScr.IsBallKeepPlayer())
                    {
                        SetRealCondition_EmShNG();
                    }
                    AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_NEAR_GOAL_GOALLINE, null);
                }
            }
            else
            {
                // MtcResetLastOneTime is called only for this end of the pitch, before the restart
                // is chosen.
                MtcResetLastOneTime();
                if (MtcLineOutTeam == 1)
                {
                    StartBallTeam = 0;
                    StartBallPos.x = StartBallPos.x < 0f ? -FieldScr.ptcCK_PL_X : FieldScr.ptcCK_PL_X;
                    StartBallPos.z = StartBallPos.z < 0f ? -FieldScr.ptcCK_PL_Z : FieldScr.ptcCK_PL_Z;
                    MtcStartMode = MATCH_START.CKICK;
                    MtcStatsCK[StartBallTeam] += 1;
                }
                else
                {
                    StartBallTeam = 1;
                    MtcStartMode = MATCH_START.GKICK;
                }
                if (MtcLineOutGlSts == 2)
                {
                    if (!PlMgrScr.IsBallKeepPlayer())
                    {
                        SetRealCondition_PlShNG();
                    }
                    AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.ENM_NEAR_GOAL_GOALLINE, null);
                }
            }
        }

        // Line-outs during a replay are not added to the result event log. Only the team and the
        // kind of line are recorded, not the restart.
        if (!IsMtcInReplay())
        {
            GameSide side = MtcLineOutTeam == 0 ? GameSide.Home : GameSide.Away;
            FieldLine line = MtcLineOutGlSts == 0 ? FieldLine.TouchLine : FieldLine.GoalLine;
            gameResultData.AddEventLineOut(MatchPeriod, MtcPlayGameSec, side, line);
        }
    }

    // ｾｯﾄﾌﾟﾚｰ時のｵﾌｻｲﾄﾞ判定の終了チェック
    private void MtcInGameUpdateSetplayOffside()
    {
        // While the flag is set, the timer counts down by frame time. The flag is cleared when the
        // timer goes below zero, a player keeps the ball, or the ball bounces or hits a player,
        // whichever happens first.
        if (!MtcCkOffsideFlag)
        {
            return;
        }

        MtcCkOffsideTimer -= Time.deltaTime;
        if (MtcCkOffsideTimer < 0f)
        {
            MtcCkOffsideFlag = false;
        }
        else if (PlMgrScr.IsBallKeepPlayer())
        {
            MtcCkOffsideFlag = false;
        }
        else
        {
            BallScript ball = GetBallScr();
            if (ball.isBound || ball.IsBallPlHitMd())
            {
                MtcCkOffsideFlag = false;
            }
        }
    }

    // CK用フォーメーションの終了チェック
    private void MtcInGameUpdateCkForm()
    {
        // The end rules match the set-play offside check. Because the flag is cleared together
        // with the call, SetFmMode_CKModeOff runs once per corner formation.
        if (!MtcCkModeFlag)
        {
            return;
        }

        bool isEnd = false;
        MtcCkModeTimer -= Time.deltaTime;
        if (MtcCkModeTimer < 0f)
        {
            isEnd = true;
        }
        else if (PlMgrScr.IsBallKeepPlayer())
        {
            isEnd = true;
        }
        else
        {
            BallScript ball = GetBallScr();
            if (ball.isBound || ball.IsBallPlHitMd())
            {
                isEnd = true;
            }
        }

        if (isEnd)
        {
            MtcCkModeFlag = false;
            FormMgrScr.SetFmMode_CKModeOff();
        }
    }

    /// <summary>
    /// MtcChgReq is a bit mask: bit 1 is the player team and bit 2 the enemy. Each call toggles one
    /// bit, so starting from 0, own gives 1, enemy gives 3, and own again gives 2. The call is
    /// ignored unless the change button is ENABLE.
    /// </summary>
    public void MtcChgReqSet(bool isEnemy)
    {
        if (MtcGetChgBtnSts() != MTC_BTN_STS.ENABLE)
        {
            return;
        }

        int reqBit = isEnemy ? 2 : 1;
        if ((MtcChgReq & reqBit) == 0)
        {
            MtcChgReq |= reqBit;
        }
        else
        {
            MtcChgReq &= ~reqBit;
        }
    }

    // 退場処理
    private void MtcSendOffPlayer(int teamNo, int playerNo)
    {
        // The call does nothing for player number 0, for an empty slot, or once a team's counter
        // is above 4. Since the counter starts at 0, at most five send-offs per team are
        // processed.
        if (playerNo == 0 || MtcSendOffCtr[teamNo] > 4 || GmPlayerGos[teamNo, playerNo] == null)
        {
            return;
        }

        // Nulling both slots makes the loops that null-check them, such as the animation skip,
        // pass over this player from now on.
        GmPlayerGos[teamNo, playerNo] = null;
        GmPlayerScrs[teamNo, playerNo] = null;
        PlMgrScr.PlayerSendOff(teamNo, playerNo);
        if (teamNo == 0)
        {
            MtcSendOffPlTbl[playerNo] = 1;
        }
        else
        {
            MtcSendOffEmTbl[playerNo] = 1;
        }
        // The counter is raised only after every table is updated, so a return from the guard
        // leaves all state untouched.
        MtcSendOffCtr[teamNo]++;
    }

    private bool MtcAddChangePlayer(int teamNo, int oldPlNo, int newPlNo)
    {
        MtcChgData.Add(new MtcChgDataClass(teamNo, oldPlNo, newPlNo));
        // 1 << teamNo gives bit 1 for team 0 and bit 2 for team 1, the same layout MtcChgReqSet
        // toggles. This only sets the bit and never clears it.
        MtcChgReq |= 1 << teamNo;
        return true;
    }

    /// <summary>
    /// The kickoff is set up before MtcRound changes. Round MTC_FIRST maps to FirstHalf and any
    /// other round to SecondHalf. The clocks, added time and time-over state are zeroed, and the
    /// stadium direction is recomputed from the new round.
    /// </summary>
    private void MtcInitHalf(int round)
    {
        MtcSetInPlayMode_Kickoff(round, 2);
        MtcRound = round;
        MatchPeriod = round == MTC_FIRST ? ResultInGameEvent.Period.FirstHalf : ResultInGameEvent.Period.SecondHalf;
        MtcPlayRealSec = 0f;
        MtcPlayGameSec = 0;
        MtcIsAddTime = false;
        MtcIsLastOneCtr = 0;
        MtcLastOneRealTime = 0f;
        MtcTimerOverVlCtr = 0;
        MtcIsTimeOver = false;
        MtcStadiumDirSet();
        PlMgrScr.InitRefereeOfGod();
    }

    /// <summary>
    /// Scores are clamped at MTC_MAX_SCORE, so adding at the cap leaves them unchanged.
    /// MtcRC_InLose only ever becomes true here once team 1 leads; MtcPhase_GameInit resets it. The
    /// UI flags tell which side just scored.
    /// </summary>
    private void MtcAddScore(int teamNo, int adder = 1)
    {
        if (teamNo == 0)
        {
            MtcTeam0Score = Mathf.Min(MtcTeam0Score + adder, MTC_MAX_SCORE);
        }
        else
        {
            MtcTeam1Score = Mathf.Min(MtcTeam1Score + adder, MTC_MAX_SCORE);
        }

        if (MtcTeam1Score > MtcTeam0Score)
        {
            MtcRC_InLose = true;
        }
        MtcGameUIScr.SetScore(MtcTeam0Score, MtcTeam1Score, teamNo == 0, teamNo != 0);
    }

    /// <summary>
    /// Set-play substitution is turned off only in normal games when team 0 takes the restart.
    /// Otherwise the flag keeps its current value.
    /// </summary>
    public void SetPayKickON()
    {
        if (GameKind == GAME_KIND.NORMAL && StartBallTeam == 0)
        {
            MtcSetPlayChgEnable = false;
        }
    }

    public int MtcGetScore(int teamNo)
    {
        return teamNo == 0 ? MtcTeam0Score : MtcTeam1Score;
    }

    // PK・FK・CK時の観客の掛け声
    private void MtcSetSetplayYalePkFkCk()
    {
        // A chant is requested only when team 0's set play is at z > 0 or team 1's is at z < 0.
        // Any other position leaves MtcYaleTrg untouched.
        if (StartBallTeam == 0)
        {
            if (StartBallPos.z > 0f)
            {
                MtcYaleTrg = true;
                MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.OUR_SETPLAY;
            }
        }
        else if (StartBallPos.z < 0f)
        {
            MtcYaleTrg = true;
            MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.ENM_SETPLAY;
        }
    }

    // ゴール後の観客の掛け声
    private void MtcSetSetplayYaleGoal()
    {
        // The chant is chosen from the scores as they stand when this runs. If team 0 scored, 1-1
        // gives GOAL_WIN_NOW and 2-1 gives WINNING. If team 1 scored, 3-1 gives WINNING, 2-1 gives
        // GOAL_WIN_NOW and 1-3 gives DEFEATED.
        MtcYaleTrg = true;
        if (MtcGoalTeamNo == 0)
        {
            if (MtcTeam0Score == MtcTeam1Score)
            {
                MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.GOAL_WIN_NOW;
            }
            else if (MtcTeam0Score > MtcTeam1Score)
            {
                MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.WINNING;
            }
            else
            {
                MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.GOAL_LOSE_NOW;
            }
        }
        else if (MtcTeam0Score == MtcTeam1Score)
        {
            MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.GOAL_LOSE_NOW;
        }
        else if (MtcTeam0Score > MtcTeam1Score)
        {
            MtcYaleCode = MtcTeam0Score - MtcTeam1Score >= 2
                ? AudienceControlScript.CHANTTRGEVENT.WINNING
                : AudienceControlScript.CHANTTRGEVENT.GOAL_WIN_NOW;
        }
        else
        {
            MtcYaleCode = MtcTeam1Score - MtcTeam0Score >= 2
                ? AudienceControlScript.CHANTTRGEVENT.DEFEATED
                : AudienceControlScript.CHANTTRGEVENT.GOAL_LOSE_NOW;
        }
    }

    // ゴールシーン（リザルト）用に記録
    private void MtcSetGoalLog(int tm, int round, int second, int cate, string name)
    {
        // Each team has a fixed log of MTC_GOAL_LOG_NUM entries. Goals past that are not recorded.
        // isAdd captures whether added time was running when the goal was logged.
        if (tm == 0)
        {
            if (MtcT0GoalLogCtr < MTC_GOAL_LOG_NUM)
            {
                MtcT0GoalLog[MtcT0GoalLogCtr].round = round;
                MtcT0GoalLog[MtcT0GoalLogCtr].second = second;
                MtcT0GoalLog[MtcT0GoalLogCtr].isAdd = MtcIsAddTime;
                MtcT0GoalLog[MtcT0GoalLogCtr].cate = cate;
                MtcT0GoalLog[MtcT0GoalLogCtr].name = name;
                MtcT0GoalLogCtr++;
            }
        }
        else if (MtcT1GoalLogCtr < MTC_GOAL_LOG_NUM)
        {
            MtcT1GoalLog[MtcT1GoalLogCtr].round = round;
            MtcT1GoalLog[MtcT1GoalLogCtr].second = second;
            MtcT1GoalLog[MtcT1GoalLogCtr].isAdd = MtcIsAddTime;
            MtcT1GoalLog[MtcT1GoalLogCtr].cate = cate;
            MtcT1GoalLog[MtcT1GoalLogCtr].name = name;
            MtcT1GoalLogCtr++;
        }
    }

    private void MtcOnSetplayYale()
    {
        // The request is one-shot. It is cleared before the sound call so each set chant plays
        // once, and !MtcCfgAway passes the home or away perspective.
        if (MtcYaleTrg)
        {
            MtcYaleTrg = false;
            Singleton<SoundUtil>.I.SetChantTrg_AudienceCtrl(!MtcCfgAway, MtcYaleCode);
        }
    }

    private void MtcStadiumDirSet()
    {
        // The stadium is reversed in the first round when away and in other rounds when home. For
        // example, home in the second half gives true.
        bool isReverse = MtcCfgAway ? MtcRound == MTC_FIRST : MtcRound != MTC_FIRST;
        StadiumScr.StadiumReset(isReverse);
    }

    private void OnAnimationSkipCallback(float skipTime)
    {
        // Every non-null player active in the hierarchy has its animation advanced by skipTime, in
        // both team dimensions of the player array.
        for (int team = 0; team < GmPlayerScrs.GetLength(0); team++)
        {
            for (int no = 0; no < GmPlayerScrs.GetLength(1); no++)
            {
                PlayerScript player = GmPlayerScrs[team, no];
                if (player != null && player.gameObject.activeInHierarchy)
                {
                    player.SkipAnim(skipTime);
                }
            }
        }

        // The NPC arrays are grouped so that cheer, mascot, supervisor and referee NPCs get the
        // same null and active check as players.
        NPCScript[][] npcGroups = { GmCheerScrs, GmCheerPosScrs, GmMascotScrs, GmSpvScrs, GmRefereeScrs };
        foreach (NPCScript[] npcs in npcGroups)
        {
            foreach (NPCScript npc in npcs)
            {
                if (npc != null && npc.gameObject.activeInHierarchy)
                {
                    npc.SkipAnim(skipTime);
                }
            }
        }
    }

    // カメラデモの終了チェック（負数の間は継続）
    private float MtcCamDemoEndCheck(float tchFadeOutTime = -1f, bool uiCanscel = false)
    {
        // A negative result means the demo continues. A finished camera animation returns 0.03.
        // Reaching the key end returns GetAnimCameraKey negated. A touch ends the demo only when
        // tchFadeOutTime is 0 or more and either uiCanscel is true or the touch is not on UI, so
        // the default -1 disables touch skipping.
        float fadeTime = -1f;
        if (CameraScr.IsAnimCameraEnd())
        {
            fadeTime = 0.03f;
        }
        else if (CameraScr.IsAnimCameraKeyEnd())
        {
            fadeTime = CameraScr.GetAnimCameraKey() * -1f;
        }
        else if (tchFadeOutTime >= 0f && PuniSts.IsTchOn)
        {
            if (uiCanscel || !MtcCheckUIRayCast())
            {
                fadeTime = tchFadeOutTime;
            }
        }
        return fadeTime;
    }

    // タッチ位置にUIがあるか
    private bool MtcCheckUIRayCast()
    {
        bool isTouch = false;
        Vector3 touchPos = Vector3.zero;
        // Mouse button 0 takes priority, and only the first touch is checked otherwise.
        if (Input.GetMouseButton(0))
        {
            isTouch = true;
            touchPos = Input.mousePosition;
        }
        else if (Input.touchCount >= 1)
        {
            isTouch = true;
            touchPos = Input.GetTouch(0).position;
        }

        if (isTouch)
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = touchPos;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);
            // The check needs more than one raycast hit, so a position with a single hit counts as
            // not on UI.
            if (results.Count > 1)
            {
                return true;
            }
        }
        return false;
    }

    // CK時のパッシブスキル（攻撃参加）
    private void MtcCkPsvSklCheck()
    {
        int team = StartBallTeam;
        // Team members are scanned in order and the kicker is skipped. The first one whose
        // passiveCkAtkEntry returns true is moved to (0, 0, 38) for team 0 or (0, 0, -38) for team
        // 1, so at most one player moves.
        for (int no = 0; no < GAME_TEAM_PLAYER_NUM; no++)
        {
            if (MtcKickerPlNo == no)
            {
                continue;
            }
            PlayerScript player = GmPlayerScrs[team, no];
            if (player != null && player.passiveCkAtkEntry())
            {
                player.transform.position = new Vector3(0f, 0f, team == 0 ? 38f : -38f);
                break;
            }
        }
    }

    // PK時のパッシブスキル
    private void MtcPkPsvSklCheck()
    {
        PlayerScript kicker = GmPlayerScrs[StartBallTeam, MtcKickerPlNo];
        // Only the set-play kicker is checked, and the skill is applied only when passivePkMaster
        // returns true.
        if (kicker != null && kicker.passivePkMaster())
        {
            kicker.SetPkPsvSkl();
        }
    }

    private void GameMatchMove()
    {
        // Exactly one phase handler runs per call. Phase changes made inside it take effect on the
        // next call.
        switch (MtcPhase0)
        {
            case MATCH_PHASE.MTC_GAME_INIT:
                MtcPhase_GameInit();
                break;
            case MATCH_PHASE.MTC_OPEN_DEMO:
                MtcPhase_OpeningDemo();
                break;
            case MATCH_PHASE.MTC_GAME_REINIT:
                MtcPhase_GameReInit();
                break;
            case MATCH_PHASE.MTC_GAME_EXPLAN:
                MtcPhase_GameExplan();
                break;
            case MATCH_PHASE.MTC_GAME_START:
                MtcPhase_GameStart();
                break;
            case MATCH_PHASE.MTC_IN_GAME:
                MtcPhase_InGame();
                break;
            case MATCH_PHASE.MTC_FOUL:
                MtcPhase_Foul();
                break;
            case MATCH_PHASE.MTC_LINE_OVER:
                MtcPhase_LineOver();
                break;
            case MATCH_PHASE.MTC_GOAL:
                MtcPhase_Goal();
                break;
            case MATCH_PHASE.MTC_HALF_END_DEMO:
                MtcPhase_HalfEndDemo();
                break;
            case MATCH_PHASE.MTC_GAME_END_DEMO:
                MtcPhase_GameEndDemo();
                break;
            case MATCH_PHASE.MTC_GAME_RESULT:
                MtcPhase_GameResult();
                break;
            case MATCH_PHASE.MTC_GAME_RETIRE:
                MtcPhase_GameRetire();
                break;
            case MATCH_PHASE.MTC_GAME_RETRY:
                MtcPhase_GameRetry();
                break;
        }

        // These two run every call whatever the phase.
        AudienceCtrl_Move();
        RaalCondition_Move();

        // A pending system pause waits until no FadeFilterStep object exists and the pause button
        // is ENABLE. Until then SystemPauseOn stays set. The pause UI opens only if the game is
        // not already paused, but the flags are cleared either way.
        if (SystemPauseOn && MtcPauseBtnSts == MTC_BTN_STS.ENABLE)
        {
            GameObject fadeGo = GameObject.Find("FadeFilterStep");
            if (fadeGo == null)
            {
                SystemPauseOn = false;
                SystemBackKey = false;
                if (!IsGamePause())
                {
                    MtcGameUIScr.OnPauseButton();
                }
            }
        }
    }

    private void MtcPhase_GameInit()
    {
        // The whole initialization waits, call after call, until the fade-out is complete.
        if (!FadeStepIsOutFix())
        {
            return;
        }

        SystemPauseOn = false;
        SystemBackKey = false;
        PlMgrScr.SetFoulEnableMode(true);
        PlMgrScr.SetParamEnableMode(true);
        MtcSetChgBtnSts(MTC_BTN_STS.NO_DISP);
        MtcSetCamBtnSts(MTC_BTN_STS.NO_DISP);
        MtcSetPauseBtnSts(MTC_BTN_STS.ENABLE);
        MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);
        MtcSetSpvEnable(false);
        MtcSetDispTechIcon(false, 0);
        PlIconGo.SetActive(false);
        MtcSetOutPlayPlInGameOff();
        MtcSetOutPlayFlagSet();

        // Second-only mode starts from round 1. MtcSetInPlayMode_Kickoff is called again after
        // MtcInitHalf with round 0 and a different second argument, which replaces the setup made
        // inside MtcInitHalf.
        if (MtcCfgHalfMode != (int)HALF_ENBL_MODE.SECOND_ONLY)
        {
            MtcInitHalf(0);
            MtcSetInPlayMode_Kickoff(0, 1);
        }
        else
        {
            MtcInitHalf(1);
            MtcSetInPlayMode_Kickoff(0, 2);
        }

        // The explanation phase is used unless the start shortcut is configured.
        MtcIsExplan = !MtcCfgIsStartShortCut;
        MtcInPlayFlag = false;
        MtcInPlayTimer = 0f;
        MtcAfterKickOff = 0f;

        //交代
        MtcSendOffCtr[0] = 0;
        MtcSendOffCtr[1] = 0;
        MtcChgReq = 0;
        MtcChgData.Clear();
        // The change tables start as the identity mapping with no send-offs, and -1 marks no CPU
        // team index.
        for (int i = 0; i < GAME_TEAM_ALL_PL_NUM; i++)
        {
            MtcChgPlTbl[i] = i;
            MtcChgEmTbl[i] = i;
            MtcSendOffPlTbl[i] = 0;
            MtcSendOffEmTbl[i] = 0;
            MtcChgCPUTmIndexes[i] = -1;
        }
        // Each side gets three substitutions, and the enemy change time starts at 60.
        MtcChgPlNumRemain = 3;
        MtcChgEmNumRemain = 3;
        MtcEmChgTime = 60f;

        // 予備人員CPUの交代データ
        GameMatchTeamInfo enemyTeam = GameMatchModel.matchInfo.enemyTeamInfo;
        // The enemy bench starts at GAME_TEAM_PLAYER_NUM. Index 15 is skipped when the enemy team
        // has no helper. The script index and team index are both the roster index.
        for (int i = GAME_TEAM_PLAYER_NUM; i < enemyTeam.players.Length; i++)
        {
            if (i == 15 && !enemyTeam.hasHelper)
            {
                continue;
            }
            MtcChgCPUDataClass cpuData = new MtcChgCPUDataClass();
            cpuData.plScrIndex = i;
            cpuData.plTeamIndex = i;
            cpuData.plCategory = enemyTeam.players[i].category;
            cpuData.plPassiveSkillIds = enemyTeam.players[i].passiveSkill;
            MtcChgCpuBncData.Add(cpuData);
        }

        PlMgrScr.SetControlPlayerInit(1);
        PlMgrScr.CtrlPlChg_SetAutoMode(true);
        PlMgrScr.SetStmFreeze(true);
        PlMgrScr.SetStmNoRecover(false);

        MtcGoalDemoType = -1;
        MtcGoalIn = false;

        MtcDeb_FoulOn = false;
        MtcDeb_YellowOn = false;
        MtcDeb_RedOn = false;
        MtcDeb_OffsideOn = false;
        // The debug arrays hold one entry per team, with member 0 and skill 1 as the starting
        // values.
        mtcDeb_MembIds = new int[2];
        mtcDeb_SkillIds = new int[2];
        mtcDeb_AllSkillIds = new int[2];
        for (int i = 0; i < 2; i++)
        {
            mtcDeb_MembIds[i] = 0;
            mtcDeb_SkillIds[i] = 1;
            mtcDeb_AllSkillIds[i] = 1;
        }

        MtcIsAuto = false;
        MtcTuto_MsgShAreaReq = false;
        MtcTuto_MsgShootArea = false;
        MtcTuto_MsgDefence = false;
        MtcTuto_MsgKickoff = false;
        MtcTuto_MsgKickoffCh = false;
        MtcKeeperTimer = -1f;
        MtcInitTechPTS();
        MtcCkModeFlag = false;
        MtcCkModeTimer = -1f;
        MtcFreeKickKind = MTC_FK_KIND.NORMAL_FK;

        //RC時設定
        MtcRC_TimePhase = 0;
        MtcRC_InLose = false;
        MtcRC_GoalEv = -1;
        MtcTuto_RcKickoff = false;
        MtcTuto_RcShoot = false;
        MtcRC_KickoffTime = -1f;

        MtcYaleTrg = false;
        MtcYaleCode = AudienceControlScript.CHANTTRGEVENT.KICKOFF;
        StadiumScr.OcclusionCullingEnable(true);
        MtcInReplay = false;
        MtcInReplayDemoStop = false;
        MtcWallWaitFlag = false;
        MtcIsNoGoalIn = false;
        MtcSetPlayReq = false;
        MtcSetPlayChgEnable = false;
        MtcSetplayChgDialog = null;

        // The next phase is set here but only runs on the next GameMatchMove call, so the code
        // below still runs this call.
        if (!MtcCfgIsOpDemo)
        {
            MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
        }
        else
        {
            MtcSetPhase(MATCH_PHASE.MTC_OPEN_DEMO);
        }
        MtcGameUIScr.SetScore(MtcTeam0Score, MtcTeam1Score, false, false);
        // A full garbage collection is forced once, at the end of setup and before play begins.
        GC.Collect();

        // Auto-only mode starts the match in auto and marks auto as used. This overrides the false
        // values set above.
        if (MtcCfgAutoEnable && MtcCfgAutoOnly)
        {
            MtcIsAuto = true;
            MtcUseAuto = true;
            PlMgrScr.SetPlEnemy(false, false);
        }
    }

    // テクニカルポイント・統計データの初期化
    private void MtcInitTechPTS()
    {
        // Tech points, the tech callback, the goal and result logs, every per-team stat, the goal
        // logs and the added-time counters are reset. The log arrays are reallocated, so old logs
        // are dropped rather than reused.
        MtcTechPoint = 0;
        MtcTechIsFirst = false;
        MtcTechGCombCtr = 0;
        MtcTechNoFoul = true;
        SetTectPtsCallBack(new techPtsCallBack(MtcTechPtsCallBack));
        MtcGameUIScr.SetTechPoint(MtcTechPoint, false, 0, string.Empty, TechnicalPointText.EffectPlayType.TYPE_00, true);
        MtcTechGoalLog = new MtcTechLog[MTC_TECH_LOG_NUM];
        MtcTechResultLog = new MtcTechLog[MTC_TECH_LOG_NUM];
        MtcClrGoalTechLog();
        MtcClrResultTechLog();
        MtcTechAllGameSec = 0;
        MtcTechGoalCmbUIScr = null;

        MtcStatsFullTime = 0f;
        for (int team = 0; team < GAME_TEAM_NUM; team++)
        {
            MtcStatsOffeTime[team] = 0f;
            MtcStatsOffeRate[team] = 0f;
            MtcStatsShoot[team] = 0;
            MtcStatsPass[team] = 0;
            MtcStatsCK[team] = 0;
            MtcStatsOffside[team] = 0;
            MtcStatsFoul[team] = 0;
            MtcStatsYellow[team] = 0;
            MtcStatsRed[team] = 0;
            MtcStatsPK[team] = 0;
            MtcStatsFK[team] = 0;
            MtcStatsTkl[team] = 0;
        }

        MtcTechIsInPlayAdd = false;
        MtcT0GoalLog = new MtcGoalLog[MTC_GOAL_LOG_NUM];
        MtcT1GoalLog = new MtcGoalLog[MTC_GOAL_LOG_NUM];
        MtcT0GoalLogCtr = 0;
        MtcT1GoalLogCtr = 0;
        MtcRound0AddiSec = 0;
        MtcRound1AddiSec = 0;
        MtcRound0HalfSec = 0;
        MtcRound1HalfSec = 0;
        MtcUseAuto = false;
        MtcAutoTime = 0f;
    }

    private void MtcPhase_OpeningDemo()
    {
        // The opening demo runs until its sub-step reports done, and then the set-play request is
        // cleared before moving to re-init.
        if (MtcPhaseSub_OpeningDemo())
        {
            MtcSetPlayReq = false;
            MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
        }
    }
}
