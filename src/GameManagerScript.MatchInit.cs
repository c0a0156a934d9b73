/*
 * Sets up and tears down a match and exposes its state through thin property wrappers, including
 * write-only debug request flags. GameMatchInit finds the game UI, picks the match mode and, only
 * after MatchResourceInit calls back, hides demo balls, registers the skip callback, runs
 * MtcGameStartInit, backs up the user deck and enters the MTC_GAME_INIT phase before reporting
 * completion. MtcGameStartInit reads the match configuration from GameMatchModel.match (or
 * continued scores from scene data), replaces out-of-range values with defaults, derives the
 * timing thresholds and resets the current kickers. The pause, retire and retry methods route
 * button input into pause toggling or phase changes.
 */
using UnityEngine;
using System;
using Soccer.Common;
using Soccer.UI.Tutorial;

public partial class GameManagerScript : Singleton<GameManagerScript>
{


    // == メソッド ==

    public int mtcRound { get { return MtcRound; } }
    public float mtcPlayRealSec { get { return MtcPlayRealSec; } }
    /// <summary>
    /// Despite its name, this returns MtcPlayGameSec.
    /// </summary>
    public int matchTimeSecInt  { get { return MtcPlayGameSec; } }
    public float mtcCfgHalfMin { get { return MtcCfgHalfMin; } }
    public float mtcCfgGameMinSec { get { return MtcCfgGameMinSec; } }
    public bool mtcIsAddTime { get { return MtcIsAddTime; } }
    /// <summary>
    /// These debug request properties are write-only; the flags are read elsewhere in the class.
    /// </summary>
    public bool mtcDeb_ForceEndReq { set { MtcDeb_ForceEndReq = value; } }
    public bool mtcDeb_ForceHalfReq { set { MtcDeb_ForceHalfReq = value; } }
    public bool mtcDeb_Sc0Add { set { MtcDeb_Sc0Add = value; } }
    public bool mtcDeb_Sc1Add { set { MtcDeb_Sc1Add = value; } }
    public bool mtcDeb_AddiTime { set { MtcDeb_AddiTime = value; } }
    public bool mtcDeb_PlayerAiOff { set { MtcDeb_PlayerAiOff = value; } }
    public bool mtcDeb_PlayerAiOn { set { MtcDeb_PlayerAiOn = value; } }
    public bool mtcDeb_OffsideOff { set { MtcDeb_OffsideOff = value; } }
    public bool mtcDeb_OffsideOn { set { MtcDeb_OffsideOn = value; } }
    public bool mtcDeb_RTFoul { get { return MtcDeb_RTFoul; } set { MtcDeb_RTFoul = value; } }
    public bool mtcDeb_FoulOn { get { return MtcDeb_FoulOn; } set { MtcDeb_FoulOn = value; } }
    public bool mtcDeb_YellowOn { get { return MtcDeb_YellowOn; } set { MtcDeb_YellowOn = value; } }
    public bool mtcDeb_RedOn { get { return MtcDeb_RedOn; } set { MtcDeb_RedOn = value; } }
    public bool mtcDeb_AutoReq { get { return MtcDeb_AutoReq; } set { MtcDeb_AutoReq = value; } }
    public int[] mtcDeb_MembIds { get { return MtcDeb_MembIds; } set { MtcDeb_MembIds = value; } }
    public int[] mtcDeb_SkillIds { get { return MtcDeb_SkillIds; } set { MtcDeb_SkillIds = value; } }
    public int[] mtcDeb_AllSkillIds { get { return MtcDeb_AllSkillIds; } set { MtcDeb_AllSkillIds = value; } }
    public int mtcDeb_PlSet1Req { set { MtcDeb_PlSet1Req = value; } }
    public bool mtcSetPlayReq { get { return MtcSetPlayReq; } set { MtcSetPlayReq = value; } }
    public bool mtcSetPlayChgEnable { get { return MtcSetPlayChgEnable; } }
    /// <summary>
    /// Index 0 is the player's team, since team names and configured kicker numbers at index 0 come
    /// from playerTeamInfo.
    /// </summary>
    public int mtcT0SiKickPlNo { get{ return MtcSiKickPlNo[0]; } set{ MtcSiKickPlNo[0] = value; } }
    public int mtcT0CkKickPlNo { get{ return MtcCkKickPlNo[0]; } set{ MtcCkKickPlNo[0] = value; } }
    public int mtcT0FkKickPlNo { get{ return MtcFkKickPlNo[0]; } set{ MtcFkKickPlNo[0] = value; } }
    public int mtcT0PkKickPlNo { get{ return MtcPkKickPlNo[0]; } set{ MtcPkKickPlNo[0] = value; } }
    public int mtcT0CfgCkKickPlNo { get{ return MtcCfgCkKickPlNo[0]; } set{ MtcCfgCkKickPlNo[0] = value; } }
    public int mtcT0CfgFkKickPlNo { get{ return MtcCfgFkKickPlNo[0]; } set{ MtcCfgFkKickPlNo[0] = value; } }
    public int mtcT0CfgPkKickPlNo { get{ return MtcCfgPkKickPlNo[0]; } set{ MtcCfgPkKickPlNo[0] = value; } }
    public bool mtcTechIsInPlayAdd { get { return MtcTechIsInPlayAdd; } }
    public string mtcTeamName0 { get { return MtcTeamName[0]; } }
    public string mtcTeamName1 { get { return MtcTeamName[1]; } }
    public bool mtcTimeDisp { get { return MtcTimeDisp; } }
    public ResultInGameEvent.Period matchPeriod { get { return MatchPeriod; } }
    public bool mtcIsGoalIn { get { return MtcGoalIn; } }
    public Vector3 mtcPkFkDirXZNml { get { return MtcPkFkDirXZNml; } }
    public bool mtcInReplay { get { return MtcInReplay; } }
    public bool mtcInReplayDemoStop { get { return MtcInReplayDemoStop; } }

    public Vector3 mtcReplayAdjPos { get { return MtcReplayAdjPos; } set { MtcReplayAdjPos = value; } }
    public bool mtcIsAuto { get { return MtcIsAuto;} }

    public bool mtcRetryStop { get { return MtcRetryStop; } }
    public int mtcKickerPlNo { get { return MtcKickerPlNo; } }

    public GameManagerScript.MATCH_START mtcStartMode { get { return MtcStartMode; } }

    public bool mtcCkOffsideFlag { get { return MtcCkOffsideFlag; } }

    public bool mtcCfgAutoOnly { get { return MtcCfgAutoOnly; } }
    public bool mtcCfgAutoEnable { get { return MtcCfgAutoEnable; } }
    public bool mtcCfgAutoSpeedEnable { get { return MtcCfgAutoSpeedEnable; } }

    //試合初期化
    private void GameMatchInit(Action<bool> onComplete)
    {
        // Finds the UI by object name; if it is absent, the next line throws a
        // NullReferenceException.
        GameUIParent = GameObject.Find("GameUI_prefab");
        MtcGameUIScr = GameUIParent.GetComponentInChildren<GameUIScript>();

        // League takes precedence over the tutorial VS check; anything else stays a normal match.
        MtcMode = MTC_MODE.MATCH;
        if (GameMatchModel.isLeague == true) { MtcMode = MTC_MODE.LEAGUE; }
        else if (TutorialProgress.IsTutorialVSMatch() == true) { MtcMode = MTC_MODE.TUTO; }

        // The rest of setup waits for match resources, and onComplete is only invoked from inside
        // this callback, always with true.
        MatchResourceInit(() =>
        {

            int t_ch;
            for (t_ch = 0; t_ch < MtcDemoBalls.Length; t_ch++)
            {
                MtcDemoBalls[t_ch].SetActive(false);
            }

            //演出途中スキップ時の動作を登録
            CameraScr.SetOnSkipCallback(OnAnimationSkipCallback);

            MtcRetryStop = false;

            MtcGameStartInit();

            MtcCheckCPUMembChg_Init();

            // The user's deck is backed up before the match can change formations.
            FormMgrScr.BackUpUserDeck();
            
            // The state is reset before the phase is set so the phase handler starts from no
            // state.
            MtcState = MTC_STATE.MTC_ST_NONE;

            MtcSetPhase(MATCH_PHASE.MTC_GAME_INIT);
            onComplete(true);
        });

    }

    void MtcGameStartInit()
    {
        // Both sound flags are re-enabled on every match start.
        SoundRcFlag = true;
        SoundAcFlag = true;

        gameResultData.Init(GameResultData.GameType.Match, true);

        // Members are added after gameResultData.Init so the fresh result data receives them.
        MtcGameResDataAddMember();

        MtcMsgDialog = null;
        MtcTechGoalCmbUIScr = null;

        MtcIsNowHalfDemo = false;

        MtcPlChgDemoUIGo = null;

        MtcGameUIScr.Reset();

        int t_iVal;

        //続きからの時の処理
        if (Singleton<DataManager>.I.SceneData.m_Continue != null)
        {
            // A continued match restores its saved score; otherwise the score comes from the match
            // record.
            t_iVal = Singleton<DataManager>.I.SceneData.continueOwnScore;
        }
        else
        {
            t_iVal = GameMatchModel.match.OwnPoint;
        }

        // Scores are clamped to 0..MTC_MAX_SCORE; for example -3 becomes 0.
        if ( t_iVal < 0 ) { t_iVal = 0; }
        else if (t_iVal > MTC_MAX_SCORE) { t_iVal = MTC_MAX_SCORE; }
        MtcTeam0Score = t_iVal;

        //続きからの時の処理
        if (Singleton<DataManager>.I.SceneData.m_Continue != null)
        {
            t_iVal = Singleton<DataManager>.I.SceneData.continueOppScore;
        }
        else
        {
            t_iVal = GameMatchModel.match.OpponentPoint;
        }


        if ( t_iVal < 0 ) { t_iVal = 0; }
        else if (t_iVal > MTC_MAX_SCORE) { t_iVal = MTC_MAX_SCORE; }
        MtcTeam1Score = t_iVal;

        MtcExplanText = GameMatchModel.match.GameExplain;
        // Null or empty explanation text falls back to the default start message.
        if (MtcExplanText == null) { MtcExplanText = "試合開始です"; }
        else if (MtcExplanText.Length == 0) { MtcExplanText = "試合開始です"; }

        t_iVal = GameMatchModel.match.PeriodType;
        // Only period types 0 to 2 are accepted; any other value becomes START_END.
        if (t_iVal < 0 || t_iVal > 2) { t_iVal = (int)GameManagerScript.HALF_ENBL_MODE.START_END; }
        MtcCfgHalfMode = t_iVal;

        t_iVal = GameMatchModel.match.RealPlaySecond;
        // Zero means unset and becomes 120 real seconds; negative values pass through unchanged.
        if (t_iVal == 0) { t_iVal = 120; }
        MtcCfgGameMinSec = t_iVal;

        t_iVal = GameMatchModel.match.Minute;
        // Zero half length becomes 45 minutes; other values are kept.
        if (t_iVal == 0) { t_iVal = 45; }
        MtcCfgHalfMin = t_iVal;

        t_iVal = GameMatchModel.match.AdditionalMinuteFirst;
        // Added time outside 0..30 minutes becomes 8 for each half independently.
        if (t_iVal < 0 || t_iVal > 30) { t_iVal = 8; }
        MtcCfgAdd0Min = t_iVal;

        t_iVal = GameMatchModel.match.AdditionalMinuteSecond;
        if (t_iVal < 0 || t_iVal > 30) { t_iVal = 8; }
        MtcCfgAdd1Min = t_iVal;

        t_iVal = GameMatchModel.match.ChangePlayerId;
        // Ids outside 0..999 are treated as 0.
        if (t_iVal < 0 || t_iVal > 999) { t_iVal = 0; }
        MtcCfgChangePlayerId = t_iVal;

        MtcCfgIsFriendMtc = false;
        if(Singleton<DataManager>.I.SceneData.MatchType == DataManager.MatchType.FriendMatchNotTown || Singleton<DataManager>.I.SceneData.MatchType == DataManager.MatchType.FriendMatchNotTown)
        {
            MtcCfgIsFriendMtc = true;
        }

        // OpeningDemo 1 plays the opening demo, 2 skips it and enables the start shortcut, and any
        // other value does neither.
        t_iVal = GameMatchModel.match.OpeningDemo;
        MtcCfgIsOpDemo = false;
        MtcCfgIsStartShortCut = false;
        if (t_iVal == 1) { MtcCfgIsOpDemo = true; }
        else if (t_iVal == 2) { MtcCfgIsOpDemo = false; MtcCfgIsStartShortCut = true; }

        t_iVal = GameMatchModel.match.HalfTimeDemo;
        // Cheer type defaults to 4 and is overwritten only by modes 1 and 2 below.
        MtcCfgHTCheerType = 4;
        if (t_iVal == 0) {
            MtcCfgHTDemoMode = 0;
        }
        else if (t_iVal == 1) {
            // Mode 1 copies halfTimeDirect into the cheer type without a range check.
            MtcCfgHTCheerType = GameMatchModel.matchInfo.halfTimeInfo.halfTimeDirect;
            MtcCfgHTDemoMode = 1;
        }
        else if (t_iVal == 2) {
            MtcCfgHTDemoMode = 2;
            t_iVal = GameMatchModel.matchInfo.halfTimeInfo.halfTimeDirect;
            // Mode 2 keeps demo mode 2 only for halfTimeDirect 0..3, which becomes the cheer type;
            // 4 switches to demo mode 1 with cheer type 4, and anything outside 0..4 turns the
            // demo off.
            if (t_iVal < 0 || t_iVal > 4) { MtcCfgHTDemoMode = 0; }
            else if (t_iVal == 4) { MtcCfgHTDemoMode = 1; }
            else { MtcCfgHTCheerType = t_iVal; }
        }
        else {
            MtcCfgHTDemoMode = 0;
        }

        // Unknown clear condition ids keep the BALLKICK_AND_GOAL default.
        MtcCfgClearType = (int)GameManagerScript.GAME_CLEAR_TYPE.BALLKICK_AND_GOAL;
        t_iVal = GameMatchModel.match.ClearConditionId;
        if(t_iVal == 1) { MtcCfgClearType = (int)GameManagerScript.GAME_CLEAR_TYPE.BALLKICK_AND_GOAL; }
        else if (t_iVal == 2) { MtcCfgClearType = (int)GameManagerScript.GAME_CLEAR_TYPE.BALLKICK_AND_WIN; }
        else if (t_iVal == 3) { MtcCfgClearType = (int)GameManagerScript.GAME_CLEAR_TYPE.BALLKICK_AND_DRAW; }

        t_iVal = GameMatchModel.match.AutoPlay;
        // AutoPlay 1 allows auto, 2 forces auto only, any other value disables it; speed-up is
        // always off here.
        if (t_iVal == 1) { MtcCfgAutoEnable = true; MtcCfgAutoOnly = false; }
        else if (t_iVal == 2) { MtcCfgAutoEnable = true; MtcCfgAutoOnly = true; }
        else { MtcCfgAutoEnable = false; MtcCfgAutoOnly = false; }
        MtcCfgAutoSpeedEnable = false;

        //チュートリアル時は特別処理
        if (MtcMode == GameManagerScript.MTC_MODE.TUTO)
        {
            // The tutorial always allows auto play without forcing it, overriding the AutoPlay
            // setting.
            MtcCfgAutoEnable = true;
            MtcCfgAutoOnly = false;
        }

        MtcCfgReplayDisable = false;
        t_iVal = GameMatchModel.match.OnReplayFlag;
        // Only an OnReplayFlag of 0 disables replays; any other value leaves them enabled.
        if (t_iVal == 0) { MtcCfgReplayDisable = true; }

        MtcCfgBigMatch = false; //将来用
        t_iVal = GameMatchModel.match.BigMatch; //将来用
        if (t_iVal != 0) { MtcCfgBigMatch = true; } //将来用

        MtcCfgAway = GameMatchModel.match.IsAway;

        // The half-end threshold is half minutes times MtcCfgT_GameOneMin, and each half's
        // game-end threshold adds that half's added minutes at the same rate. The real-second
        // factor is 2700 divided by the configured real seconds, so 120 gives 22.5.
        MtcCfgT_GameOneMin = MtcCfgGameMinSec / MTC_GAME_SEC_RATE;
        MtcCfgT_RealOneSec = 2700f / MtcCfgGameMinSec;
        MtcCfgT_HalfEndTime = MtcCfgHalfMin * MtcCfgT_GameOneMin;
        MtcCfgT_Game0EndTime = MtcCfgT_HalfEndTime + MtcCfgAdd0Min * MtcCfgT_GameOneMin;
        MtcCfgT_Game1EndTime = MtcCfgT_HalfEndTime + MtcCfgAdd1Min * MtcCfgT_GameOneMin;

        MtcTeamName[0] = GameMatchModel.matchInfo.playerTeamInfo.teamName;
        MtcTeamName[1] = GameMatchModel.matchInfo.enemyTeamInfo.teamName;

        // Configured kicker numbers are 1-based in the data and stored 0-based, so an unset 0
        // becomes -1.
        MtcCfgCkKickPlNo[0] = GameMatchModel.matchInfo.playerTeamInfo.cornerKickPlayerNo - 1;
        MtcCfgCkKickPlNo[1] = GameMatchModel.matchInfo.enemyTeamInfo.cornerKickPlayerNo - 1;
        MtcCfgFkKickPlNo[0] = GameMatchModel.matchInfo.playerTeamInfo.freeKickPlayerNo - 1;
        MtcCfgFkKickPlNo[1] = GameMatchModel.matchInfo.enemyTeamInfo.freeKickPlayerNo - 1;
        MtcCfgPkKickPlNo[0] = GameMatchModel.matchInfo.playerTeamInfo.penaltyKickPlayerNo - 1;
        MtcCfgPkKickPlNo[1] = GameMatchModel.matchInfo.enemyTeamInfo.penaltyKickPlayerNo - 1;

        // The current kickers, separate from the configured ones above, start at -1 for both
        // teams.
        MtcKickerInit();

        PlMgrScr.InitActSklTech();
    }

    void MtcKickerInit()
    {
        int t_ch;
        for (t_ch = 0; t_ch < (int)MTC_TEAM_NUM.MAX; t_ch++)
        {
            MtcSiKickPlNo[t_ch] = -1;
            MtcCkKickPlNo[t_ch] = -1;
            MtcFkKickPlNo[t_ch] = -1;
            MtcPkKickPlNo[t_ch] = -1;
        }
    }

    public void MtcTimerOverVlCtrUp()
    {
        // The counter only advances while the timer-over flag is set.
        if (MtcIsTimeOver == true) { MtcTimerOverVlCtr++; }
    }

    //試合モードの廃棄処理
    bool GameMatchDestroy()
    {
        // Play is flagged as stopped before models and effect UI are released.
        MtcInPlayFlag = false;

        MatchReleaseModelUI();
        MatchReleaseEffectUI();

        // Sound control is finished only while the SoundUtil singleton is still valid, since it
        // may already be gone during teardown.
        if (Singleton<SoundUtil>.IsValid())
        {
            Singleton<SoundUtil>.I.FinishGameAudienceCtrl();
            Singleton<SoundUtil>.I.FinishGamePlayByPlayVoiceCtrl();
        }

        // Always reports success.
        return true;
    }

    public void MtcPauseBtn()
    {
        // While paused the button always toggles, so the game can always be resumed; otherwise
        // pausing requires the button to be enabled.
        if(IsGamePause() == true)
        {
            PauseBtn();
        }
        else
        {
            if (MtcPauseBtnSts == MTC_BTN_STS.ENABLE)
            {
                PauseBtn();
            }
        }

    }

    public void MtcPauseToRetire()
    {
        // Retire and retry only change the match phase; the phase handler does the actual work.
        MtcSetPhase(GameManagerScript.MATCH_PHASE.MTC_GAME_RETIRE);
    }

    public void MtcPauseToRetry()
    {
        MtcSetPhase(GameManagerScript.MATCH_PHASE.MTC_GAME_RETRY);
    }

    public bool IsMtcSvOrderEnable()
    {
        return MtcSvOrderEnable;
    }

}
