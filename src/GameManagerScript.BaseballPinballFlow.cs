
/*
 * Selects the concrete drill for several training modes by training pattern, defines
 * default-filled records for CPU player-change data, and runs the baseball-style pinball kicking
 * mode as a frame-driven phase machine. Each mode class's OnInit builds the sub-training that
 * matches gameMgr.trainingPattern, initialises it with gameMgr and forwards its success flag to
 * the caller. In the baseball mode, GameInit builds the dialog, field, goals and player lists, and
 * GameOpening runs a camera-sweep coroutine. GamePlay then takes each batter through INIT, GAME,
 * JUDGE and JUDGE_RESULT, and on a hit through RUNNING; WAIT is used while telops, timers and
 * fades decide the next phase. Base occupancy is kept in mRunnerIds, which the judge, running and
 * home-in steps share, and each of its entries is an index into mControlPlayers.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;

using Training.UI;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using DG.Tweening;

using SoundManager = indigo.SoundManager;

using System;
using System.Collections;
using System.Collections.Generic;

using Training;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    private partial class GameMgrTrnNewShoot : GameManagerScript.GameMgrTrnShoot
    {
        /// <summary>
        /// Pattern A builds the kick-target shoot drill. The chosen drill is then initialised with
        /// gameMgr and reports its success flag back through onComplete.
        /// </summary>
        protected override void OnInit(System.Action<bool> onComplete)
        {
            mTraining = null;
            switch (gameMgr.trainingPattern)
            {
            case TRAINING_PATTERN.A:
                mTraining = new GameManagerScript.GameMgrTrnNewShootKickTarget();
                break;
            case TRAINING_PATTERN.B:
            case TRAINING_PATTERN.C:
                break;
            }
            mTraining.Init((bool success) =>
            {
                onComplete(success);
            }, gameMgr);
        }
    }

    /// <summary>
    /// Passing training: patterns A, B and C each map to their own pass drill.
    /// </summary>
    private class GameMgrTrnPass : GameManagerScript.TrainingBase
    {
        public GameMgrTrnPass()
        {
        }

        /// <summary>
        /// Builds the drill for the current pattern, then passes onComplete through a lambda so the
        /// drill's success flag reaches the caller unchanged.
        /// </summary>
        protected override void OnInit(System.Action<bool> onComplete)
        {
            mTraining = null;
            switch (gameMgr.trainingPattern)
            {
            case TRAINING_PATTERN.A:
                mTraining = new GameManagerScript.TrainingPassTwo();
                break;
            case TRAINING_PATTERN.B:
                mTraining = new GameManagerScript.GameMgrTrnPassFourVsOne();
                break;
            case TRAINING_PATTERN.C:
                mTraining = new GameManagerScript.TrainingPassTap();
                break;
            }
            mTraining.Init((bool success) =>
            {
                onComplete(success);
            }, gameMgr);
        }
    }

    /// <summary>
    /// Set-play training, where only pattern A assigns a drill: the PK challenge.
    /// </summary>
    private class GameMgrTrnSetPlay : GameManagerScript.TrainingBase
    {
        public GameMgrTrnSetPlay()
        {
        }

        protected override void OnInit(System.Action<bool> onComplete)
        {
            mTraining = null;
            switch (gameMgr.trainingPattern)
            {
            case GameManagerScript.TRAINING_PATTERN.A:
                mTraining = new GameManagerScript.GameMgrTrnSetPlayPKChallenge();
                break;
            case GameManagerScript.TRAINING_PATTERN.B:
            case GameManagerScript.TRAINING_PATTERN.C:
                break;
            }
            mTraining.Init((bool success) =>
            {
                onComplete(success);
            }, gameMgr);
        }
    }

    /// <summary>
    /// Shooting training, where only pattern A assigns a drill: the kick-target drill.
    /// GameMgrTrnNewShoot derives from this class and replaces OnInit.
    /// </summary>
    private class GameMgrTrnShoot : GameManagerScript.TrainingBase
    {
        public GameMgrTrnShoot()
        {
        }

        protected override void OnInit(System.Action<bool> onComplete)
        {
            mTraining = null;
            switch (gameMgr.trainingPattern)
            {
            case GameManagerScript.TRAINING_PATTERN.A:
                mTraining = new GameManagerScript.GameMgrTrnShootKickTarget();
                break;
            case GameManagerScript.TRAINING_PATTERN.B:
            case GameManagerScript.TRAINING_PATTERN.C:
                break;
            }
            mTraining.Init((bool success) =>
            {
                onComplete(success);
            }, gameMgr);
        }
    }

    /// <summary>
    /// Volley training, where only pattern C assigns a drill: the volley kick-target one.
    /// </summary>
    private class GameMgrTrnVolley : GameManagerScript.TrainingBase
    {
        public GameMgrTrnVolley()
        {
        }

        protected override void OnInit(System.Action<bool> onComplete)
        {
            mTraining = null;
            switch (gameMgr.trainingPattern)
            {
            case TRAINING_PATTERN.A:
            case TRAINING_PATTERN.B:
                break;
            case TRAINING_PATTERN.C:
                mTraining = new GameManagerScript.GameMgrTrnVolleyKickTarget();
                break;
            }
            mTraining.Init(delegate(bool success)
            {
                onComplete(success);
            }, gameMgr);
        }
    }

    /// <summary>
    /// Record for one CPU player-change entry. The constructor fills all four Contents slots, so
    /// callers can index Contents[0] to Contents[3] without null checks.
    /// </summary>
    public class CpuChangePlayerData
    {
        public GameManagerScript.CHANGE_PLAYER_ID ChangePlayerID;
        public GameManagerScript.CpuChangePlayerDataContents[] Contents;

        public CpuChangePlayerData()
        {
            this.ChangePlayerID = GameManagerScript.CHANGE_PLAYER_ID.ID_00;
            this.Contents = new GameManagerScript.CpuChangePlayerDataContents[4];
            for (int i = 0; i < 4; i++)
            {
                this.Contents[i] = new GameManagerScript.CpuChangePlayerDataContents();
            }
        }
    }

    public class CpuChangePlayerDataContents
    {
        public GameManagerScript.CHANGE_PLAYER_KIND ChangeKind;
        public string StrParams;
        public int IsOnes;
        public int Rate;
        public GameManagerScript.CpuChangePlayerDataSearch[] SearchType;
        public bool UsedFlag;

        /// <summary>
        /// Each slot starts with kind NON, an empty parameter string, IsOnes 1, Rate 100 and
        /// UsedFlag false. Its three SearchType entries are allocated up front in the same way as
        /// Contents.
        /// </summary>
        public CpuChangePlayerDataContents()
        {
            this.ChangeKind = GameManagerScript.CHANGE_PLAYER_KIND.NON;
            this.StrParams = string.Empty;
            this.IsOnes = 1;
            this.Rate = 100;
            this.UsedFlag = false;
            this.SearchType = new GameManagerScript.CpuChangePlayerDataSearch[3];
            for (int i = 0; i < 3; i++)
            {
                this.SearchType[i] = new GameManagerScript.CpuChangePlayerDataSearch();
            }
        }
    }

    public class CpuChangePlayerDataSearch
    {
        public GameManagerScript.CHANGE_PLAYER_SEARCH ID;
        public int ChangeAmt;
        public string StrParams;

        /// <summary>
        /// A search entry starts as BENCH with ChangeAmt 1 and an empty parameter string.
        /// </summary>
        public CpuChangePlayerDataSearch()
        {
            this.ID = GameManagerScript.CHANGE_PLAYER_SEARCH.BENCH;
            this.ChangeAmt = 1;
            this.StrParams = string.Empty;
        }
    }

    private partial class GameMgrTrnBaseballPinball : GameManagerScript.TrainingModule
    {
        private static readonly Vector3 POS_CAM_HIT = new Vector3(0f, 7f, -10f);

        /// <summary>
        /// POS_CAM_BATTER is also where the opening sweep in BaseballOpening ends, both when it
        /// runs in full and when a tap skips it.
        /// </summary>
        private static readonly Vector3 POS_CAM_BATTER = new Vector3(0f, 25f, -25f);

        private static readonly Vector3 POS_CAM_RUNNING = new Vector3(0f, 17f, -20f);

        private static readonly Vector3 POS_CAM_HOMEIN = new Vector3(11f, 19f, -14f);

        private static readonly Vector3 LOOK_CAM_HOMEIN = new Vector3(-13.36f, 0f, 25.3f);

        private readonly Rect rangeAll = new Rect(0f, 0f, 200f, 200f);

        private int[,] OutChangeData = new int[,] {
            { 4, 5, 6, 6 },
            { 23, 27, 31, 31 },
            { 24, 28, 32, 32 },
            { 25, 29, 33, 33 },
            { 26, 30, 34, 34 }
        };

        /// <summary>
        /// Seconds of running in a round before UpdateHomeInModel may show the score telop.
        /// </summary>
        private readonly float AddScoreTime = 1f;

        /// <summary>
        /// Seconds into the running phase before a tap can skip it. mTapEnableTimer is reset once
        /// per hit, in GamePlayRunningInit.
        /// </summary>
        private readonly float TapEnableTime = 1f;

        /// <summary>
        /// Seconds GamePlayRunningEnd waits after the last base advance before it fades out to the
        /// next batter.
        /// </summary>
        private readonly float RunEndTime = 1.5f;

        /// <summary>
        /// Run speed given to the players as soon as GamePlayGame detects a kick.
        /// </summary>
        private readonly float MOVE_SPEED_RUN = 2.5f;

        /// <summary>
        /// Marks an empty base slot in mRunnerIds. Any other value is an index into
        /// mControlPlayers.
        /// </summary>
        private readonly int RUNNER_NONE = -1;

        private readonly int BallTrailRenderQueue = 3010;

        [SerializeField]
        private readonly Color BONUS_TECH_POINT_COLOR = new Color(1f, 111f / 255f, 239f / 255f);

        private PlayerScript mControlPlayer;

        /// <summary>
        /// TEAM0 players that exist, in player order. Batter and runner indices point into this
        /// list.
        /// </summary>
        private List<PlayerScript> mControlPlayers = new List<PlayerScript>();

        /// <summary>
        /// World positions of the WaitPosition children in child order. A runner leaving slot 3 is
        /// sent to the entry at that runner's own index.
        /// </summary>
        private List<Vector3> mWaitPositions = new List<Vector3>();

        private UI_BaseballGameDialog mBaseballGameDialog;

        /// <summary>
        /// Last kick info id seen. When the id read each frame in GamePlayGame differs from this
        /// value, a new kick is taken to have happened.
        /// </summary>
        private int mKickInfoId;

        /// <summary>
        /// Hit count of the current batter's result. A positive value is the number of base
        /// advances to play; zero or less leads to OutRnner with the negated value.
        /// </summary>
        private int mGoalScore;

        private Transform mBallTransform;

        private bool mIsUIStart;

        private Transform mTrainingPos;

        private CAMERA_MODE mCameraMode;

        private BaseballPlaceInfo mBaseballPlaceInfo;

        private List<BaseballGoalScript> mGoals = new List<BaseballGoalScript>();

        private Transform mGoalParent;

        private Transform mGoalBase;

        private List<GameObject> mGoalItems = new List<GameObject>();

        /// <summary>
        /// Base slots 0 to 3. On a hit, slot 0 receives the batter, and a runner in slot i always
        /// heads for base (i + 1) % 4, so slot 3 is the last slot before home.
        /// </summary>
        private int[] mRunnerIds = new int[4];

        private int mScore;

        private int mBatterIndex;

        private int mKickIndex;

        private BaseballDistanceArea mDistanceArea;

        private BaseballDistanceArea.DrawType mAreaDrawType;

        /// <summary>
        /// Maps numeric ids in three contiguous ranges to the thirty BB_SHOT kick ids, in order.
        /// </summary>
        private Dictionary<int, KICKID> CnvKickIds = new Dictionary<int, KICKID>
        {
            { 297, KICKID.BB_SHOT00 },
            { 298, KICKID.BB_SHOT01 },
            { 299, KICKID.BB_SHOT02 },
            { 300, KICKID.BB_SHOT03 },
            { 301, KICKID.BB_SHOT04 },
            { 302, KICKID.BB_SHOT05 },
            { 303, KICKID.BB_SHOT06 },
            { 304, KICKID.BB_SHOT07 },
            { 305, KICKID.BB_SHOT08 },
            { 306, KICKID.BB_SHOT09 },
            { 351, KICKID.BB_SHOT10 },
            { 352, KICKID.BB_SHOT11 },
            { 353, KICKID.BB_SHOT12 },
            { 354, KICKID.BB_SHOT13 },
            { 355, KICKID.BB_SHOT14 },
            { 356, KICKID.BB_SHOT15 },
            { 357, KICKID.BB_SHOT16 },
            { 358, KICKID.BB_SHOT17 },
            { 359, KICKID.BB_SHOT18 },
            { 360, KICKID.BB_SHOT19 },
            { 361, KICKID.BB_SHOT20 },
            { 362, KICKID.BB_SHOT21 },
            { 363, KICKID.BB_SHOT22 },
            { 364, KICKID.BB_SHOT23 },
            { 365, KICKID.BB_SHOT24 },
            { 366, KICKID.BB_SHOT25 },
            { 413, KICKID.BB_SHOT26 },
            { 414, KICKID.BB_SHOT27 },
            { 415, KICKID.BB_SHOT28 },
            { 416, KICKID.BB_SHOT29 }
        };

        private bool mDebugKickIdAll;

        private bool mDebugPlaceReset;

        private bool mDebugBatterInfinity;

        private bool mDebugTapBallDrop;

        private ResultBaseball mResultBaseball = new ResultBaseball();

        private List<ResultBaseball> mResultBaseballs = new List<ResultBaseball>();

        private bool mTeamCyclehit;

        /// <summary>
        /// Base advances still to play for the current hit. It is set from mGoalScore and reduced
        /// by one after each completed round.
        /// </summary>
        private int mRunCount;

        private float mRunCheckTimer;

        private float mTapEnableTimer;

        private float mRunEndTimer;

        private bool mHrModelUIPlaying;

        /// <summary>
        /// Set once the home-in check has run in the current round, so the score telop shows at
        /// most once per round. GamePlayRunningRequest clears it.
        /// </summary>
        private bool mAddScoreFlag;

        private int mNowScore;

        private int mTotalScore;

        private LotName mKickStart0Sound;

        private LotName mKickStart7Sound;

        private LotName mKickStart8Sound;

        private LotName mKickStart9Sound;

        private LotName mKickEndSound;

        private LotName mHit1Sound;

        private LotName mHit2Sound;

        private LotName mHit3Sound;

        private LotName mHr1Sound;

        private LotName mHr2Sound;

        private LotName mHr3Sound;

        private LotName mHr4Sound;

        private LotName mOut1Sound;

        private bool isShowScore = true;

        public GameMgrTrnBaseballPinball()
        {
        }

        protected override void GameLoad()
        {
        }

        public override void CreateHintDialog()
        {
            gameMgr.trainingUI.CreateTrainingHintDialog(-1, -1, true);
        }

        protected override void CreateFukidashi(HintControl hintControl)
        {
        }

        public override void ResetComboInfo()
        {
            base.ResetComboInfo();
        }

        /// <summary>
        /// Builds everything the opening and the first batter need. The dialog is given
        /// SetKickIndexButton, SetScoreHide and SetCamera as callbacks, and place info comes from
        /// the quest training set. Players are switched out of game control, with AI off and
        /// automatic control change off.
        /// </summary>
        protected override void GameInit()
        {
            base.GameInit();
            gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.BASEBALL);
            comboUI.gameObject.SetActive(false);
            mBaseballGameDialog = UI_BaseballGameDialog.CreateDialog(gameMgr.GameMatchModel.matchInfo.playerTeamInfo.players, gameMgr.GameMatchModel.userBaseballStatusInfoList, new Action<int>(SetKickIndexButton), new Action<bool>(SetScoreHide), new Action<bool>(SetCamera), null);
            mBaseballPlaceInfo = new BaseballPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
            mAreaDrawType = BaseballDistanceArea.DrawType.Off;
            InitRandomSound();
            InitField();
            mDistanceArea = gameMgr.transform.FindChild("DistanceArea").GetComponent<BaseballDistanceArea>();
            // CopyGoalBase is set up first and then deactivated, so it stays in the scene only as
            // a hidden object.
            GameObject copyGoalBase = gameMgr.transform.FindChild("CopyGoalBase").gameObject;
            TrainingObjectSetup.Setup(copyGoalBase);
            copyGoalBase.SetActive(false);
            InitRunner();
            InitGoalPosition();
            CreateGoalPosition();
            gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff_Off();
            gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);
            mTeamCyclehit = false;
            mBallTransform = gameMgr.GetBallScr().transform;
            SetScore(0);
            Transform waitPositionRoot = gameMgr.transform.FindChild("WaitPosition");
            for (int i = 0; i < waitPositionRoot.childCount; i++)
            {
                mWaitPositions.Add(waitPositionRoot.GetChild(i).position);
            }
            // Empty player slots are skipped. List indices therefore match player numbers only
            // when every slot is filled.
            for (int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
            {
                PlayerScript playerScript = GetPlayerScr(PlayerManagerScript.TEAM0, i);
                if (playerScript != null)
                {
                    mControlPlayers.Add(playerScript);
                }
            }
            InitBatter(0);
            UpdatePlayerPosition(false);
            SetPointEffectScale(true, 1.3f);
            gameMgr.PlMgrScr.SetOffenceTeamNo(0);
            mTrainingPos = GameObject.Find("CameraTrainigPos").transform;
            gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
            gameMgr.trainingUI.SetPoint(0, false);
            gameMgr.trainingUI.SetOrbNum(0, false);
            // The opening camera and StartGame come last, after the score, time limit, points and
            // orbs have all been set in the UI.
            StartOpeningCamera();
            StartGame();
        }

        /// <summary>
        /// The timer stays paused during the fade-in. GamePlayInit starts it only once the fade-in
        /// has finished.
        /// </summary>
        protected override void GameStart()
        {
            PauseTimer();
            gameMgr.FadeStepFadeIn();
            gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());
            PlayGame();
        }

        /// <summary>
        /// INIT starts the opening coroutine and moves to PLAY, which does nothing per frame while
        /// the coroutine runs. The coroutine's telop callback sets FINISH, which starts play.
        /// </summary>
        protected override void GameOpening()
        {
            OPENING_PHASE phase = (OPENING_PHASE)Phase1;
            switch (phase)
            {
            case OPENING_PHASE.INIT:
                GameOpeningInit();
                break;
            case OPENING_PHASE.PLAY:
                break;
            case OPENING_PHASE.FINISH:
                PlayGame();
                break;
            }
        }

        /// <summary>
        /// Runs the current in-game phase. Then, every frame and in every phase including WAIT, it
        /// refreshes the tech point display and the camera.
        /// </summary>
        protected override void GamePlay()
        {
            IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;
            switch (phase)
            {
            case IN_GAME_PHASE.INIT:
                GamePlayInit();
                break;
            case IN_GAME_PHASE.GAME:
                GamePlayGame();
                break;
            case IN_GAME_PHASE.JUDGE:
                GamePlayJudge();
                break;
            case IN_GAME_PHASE.JUDGE_RESULT:
                GamePlayJudgeResult();
                break;
            case IN_GAME_PHASE.RUNNING:
                GamePlayRunning();
                break;
            case IN_GAME_PHASE.RESTART:
                GamePlayRestart();
                break;
            case IN_GAME_PHASE.GAMESET:
                GamePlayGameset();
                break;
            }
            gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
            UpdateCamera();
        }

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

        private void GameOpeningInit()
        {
            SetPhase1((int)OPENING_PHASE.PLAY, 0);
            gameMgr.StartCoroutine(BaseballOpening());
        }

        /// <summary>
        /// Sweeps the camera pivot from high above the field down to POS_CAM_BATTER over three
        /// seconds while the jingle plays. A tap ends the sweep early, stops both sounds and snaps
        /// the pivot to its end pose.
        /// </summary>
        private IEnumerator BaseballOpening()
        {
            Singleton<SoundUtil>.I.StopBgm();
            SoundManager.SoundSource jingleSs = Singleton<SoundUtil>.I.CallSound("snd_jingle_110_prefab");
            SoundManager.SoundSource seSs = Singleton<SoundUtil>.I.CallSound("se_adc_206");
            StartOpeningCamera();
            yield return null;
            Vector3 startPos = new Vector3(0f, 110f, -28f);
            Vector3 endPos = POS_CAM_BATTER;
            Vector3 startRot = new Vector3(45.0f, 0f, 0f);
            Vector3 endRot = new Vector3(15f, 0f, 0f);
            float time = 3f;
            float timer = 0f;
            bool tapSkip = false;
            for (; ; )
            {
                // Example: at 1.5 seconds r is 0.5, giving position (0, 67.5, -26.5) and a pitch
                // of 30 degrees. Lerp clamps r above 1, and the final frame is snapped to the
                // exact end pose.
                timer += Time.deltaTime;
                float r = timer / time;
                mTrainingPos.position = Vector3.Lerp(startPos, endPos, r);
                Vector3 rot = Vector3.Lerp(startRot, endRot, r);
                mTrainingPos.rotation = Quaternion.Euler(rot);
                if (timer >= time)
                {
                    mTrainingPos.position = POS_CAM_BATTER;
                    mTrainingPos.rotation = Quaternion.Euler(15f, 0f, 0f);
                    break;
                }
                PuniStatusData psd = gameMgr.PlMgrScr.GetPuniStatus();
                if (psd.IsTapOn)
                {
                    tapSkip = true;
                    if (jingleSs != null)
                    {
                        jingleSs.Stop();
                    }
                    if (seSs != null)
                    {
                        seSs.Stop();
                    }
                    mTrainingPos.position = POS_CAM_BATTER;
                    mTrainingPos.rotation = Quaternion.Euler(15f, 0f, 0f);
                    // Camera lerp is turned off so the camera jumps with the pivot instead of
                    // easing toward it.
                    gameMgr.CameraScr.SetCameraLerpNone();
                    break;
                }
                yield return null;
            }
            // A tap-skip waits 0.3 seconds before the play-ball telop; a full sweep waits 0.8
            // seconds.
            if (tapSkip)
            {
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                yield return new WaitForSeconds(0.8f);
            }
            PlayTelopPlayball(delegate()
            {
                SetPhase1((int)OPENING_PHASE.FINISH, 0);
            });
        }

        /// <summary>
        /// Polled each frame until the fade-in is done. The per-batter setup then runs once and the
        /// phase moves to GAME.
        /// </summary>
        private void GamePlayInit()
        {
            if (gameMgr.IsFadeIn())
            {
                StartTimer();
                Singleton<SoundUtil>.I.CallSysSE_TouchLine();
                mAreaDrawType = BaseballDistanceArea.DrawType.OnColorAnimation;
                UpdatePlayerPosition(false);
                mControlPlayer.InGameOn();
                SetKickCamera();
                // mGoalScore is cleared and the goals are reset before each batter, so judging
                // starts from zero.
                mGoalScore = 0;
                InitGoals();
                // Batter indices 6, 7 and 8 show how many batters remain, 9 minus the index (3, 2
                // and 1), each with its own voice. Every other index uses the first voice.
                switch (mBatterIndex)
                {
                    default:
                        VoiceLot(mKickStart0Sound);
                        break;
                    case 6:
                        mBaseballGameDialog.ShowInsertRestNumber(9 - mBatterIndex);
                        VoiceLot(mKickStart7Sound);
                        break;
                    case 7:
                        mBaseballGameDialog.ShowInsertRestNumber(9 - mBatterIndex);
                        VoiceLot(mKickStart8Sound);
                        break;
                    case 8:
                        mBaseballGameDialog.ShowInsertRestNumber(9 - mBatterIndex);
                        VoiceLot(mKickStart9Sound);
                        break;
                }
                // mIsUIStart is only ever set to true, so ShowStart runs for the first batter
                // alone.
                if (!mIsUIStart)
                {
                    mIsUIStart = true;
                    mBaseballGameDialog.ShowStart();
                }
                mBaseballGameDialog.ShowUI();
                SetPhase1((int)IN_GAME_PHASE.GAME, 0);
            }
        }

        /// <summary>
        /// A kick is detected when the current kick info id differs from the stored one. Storing
        /// the new id means each change is acted on only once. The control player then leaves game
        /// control, the players get run speed and the camera switches to HIT before judging starts.
        /// </summary>
        private void GamePlayGame()
        {
            int bKInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
            if (bKInfoId != mKickInfoId)
            {
                VoiceLot(mKickEndSound);
                mAreaDrawType = BaseballDistanceArea.DrawType.Off;
                mDistanceArea.SetDrawType(mAreaDrawType, true);
                mKickInfoId = bKInfoId;
                mControlPlayer.InGameOff();
                SetPlRunSpeed(MOVE_SPEED_RUN);
                mCameraMode = GameManagerScript.GameMgrTrnBaseballPinball.CAMERA_MODE.HIT;
                SetPhase1((int)IN_GAME_PHASE.JUDGE, 0);
            }
        }

        /// <summary>
        /// Judging ends in two ways. The first goal in mGoals order that holds the ball sets
        /// mGoalScore to its hit count. When the ball is on the ground with a moveVec magnitude
        /// below 0.05, the area check may replace that count. Both can fire in the same frame, and
        /// then the goal's count serves only as the area check's fallback.
        /// </summary>
        private void GamePlayJudge()
        {
            for (int i = 0; i < mGoals.Count; i++)
            {
                BaseballGoalScript baseballGoalScript = mGoals[i];
                if (baseballGoalScript.IsBallInGoal())
                {
                    mGoalScore = baseballGoalScript.GetHitCount();
                    Singleton<SoundUtil>.I.CallSysSE_PanelBreak();
                    SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT, 0);
                    break;
                }
            }
            if (gameMgr.GetBallScr().IsBallGrnFloat())
            {
                if (gameMgr.GetBallScr().moveVec.magnitude < 0.05f)
                {
                    mGoalScore = CheckGoalAreaHit(mGoalScore);
                    SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT, 0);
                }
            }
        }

        /// <summary>
        /// Among the goals whose area holds the ball, picks the one with the greatest depth, and at
        /// equal depth the higher hit count. Because maxDepth starts at 0, the first depth-0 area
        /// replaces the default and negative depths are never chosen. Example: areas (depth 1, hit
        /// 2), (depth 2, hit 1) and (depth 2, hit 3) give 3. With no such area, the default is
        /// returned unchanged.
        /// </summary>
        private int CheckGoalAreaHit(int defaultValue)
        {
            int maxDepth = 0;
            int result = defaultValue;
            bool isAreaFound = false;
            for (int i = 0; i < mGoals.Count; i++)
            {
                BaseballGoalScript baseballGoalScript = mGoals[i];
                if (baseballGoalScript.IsBallInArea())
                {
                    int depth = baseballGoalScript.GetDepth();
                    int hitCount = baseballGoalScript.GetHitCount();
                    if (depth > maxDepth)
                    {
                        maxDepth = depth;
                        result = hitCount;
                        isAreaFound = true;
                    }
                    else if (depth == maxDepth)
                    {
                        if (!isAreaFound || hitCount > result)
                        {
                            result = hitCount;
                        }
                        isAreaFound = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A positive count puts the batter into slot 0, so the running rounds carry them around
        /// the bases. Zero or a negative count calls OutRnner with the negated count; for example,
        /// -2 passes 2.
        /// </summary>
        private void GamePlayJudgeResult()
        {
            if (mGoalScore > 0)
            {
                mRunnerIds[0] = mBatterIndex;
            }
            else
            {
                OutRnner(mGoalScore * -1);
            }
            UpdateResult();
            CalcTechPointBaseball(mResultBaseball, mControlPlayer);
            PlayJudgeSound();
            // In WAIT, GamePlay has nothing to run for this phase; the telop and wait callbacks
            // below choose the next phase.
            SetPhase1((int)IN_GAME_PHASE.WAIT, 0);
            // A home run waits 0.3 seconds before running and sets mHrModelUIPlaying while
            // its telop shows, so UpdateHomeInModel does not show the score telop on top of it.
            // Other hits wait 1.5 seconds. An out goes straight to the next batter
            // after its telop.
            if (IsHR(mResultBaseball.resultBatter))
            {
                mHrModelUIPlaying = true;
                PlayHrSound();
                PlayTelopBaseball(mResultBaseball.resultBatter, delegate()
                {
                    mHrModelUIPlaying = false;
                }, false, false);
                PlayWaitTime(delegate()
                {
                    SetPhase1((int)IN_GAME_PHASE.RUNNING, 0);
                }, 0.3f);
            }
            else if (mGoalScore > 0)
            {
                PlayTelopBaseball(mResultBaseball.resultBatter, null, false, true);
                PlayWaitTime(delegate()
                {
                    SetPhase1((int)IN_GAME_PHASE.RUNNING, 0);
                }, 1.5f);
            }
            else
            {
                PlayTelopBaseball(mResultBaseball.resultBatter, delegate()
                {
                    NextBatter();
                }, true, true);
            }
        }

        private void SetPhase2Running(GAME_RUNNING_PHASE phase)
        {
            Phase2 = (int)phase;
        }

        /// <summary>
        /// Dispatches the running sub-phase. The tap-skip check runs in every sub-phase except
        /// RUN_END, so a tap cannot cut in once the final wait has begun.
        /// </summary>
        private void GamePlayRunning()
        {
            bool checkTapEnd = true;
            GAME_RUNNING_PHASE phase = (GAME_RUNNING_PHASE)Phase2;
            switch (phase)
            {
            case GAME_RUNNING_PHASE.RUN_INIT:
                GamePlayRunningInit();
                break;
            case GAME_RUNNING_PHASE.RUN_REQUEST:
                GamePlayRunningRequest();
                break;
            case GAME_RUNNING_PHASE.RUNNING:
                GamePlayRunningRun();
                break;
            case GAME_RUNNING_PHASE.RUN_END:
                GamePlayRunningEnd();
                checkTapEnd = false;
                break;
            }
            if (checkTapEnd)
            {
                UpdateTapEnd();
            }
        }

        /// <summary>
        /// Accumulates 3D delta time, and after RunEndTime switches to WAIT first so the fade-out
        /// starts only once. The fade callback hides the tech point slide and the running UI, then
        /// calls NextBatter.
        /// </summary>
        private void GamePlayRunningEnd()
        {
            mRunEndTimer += Singleton<TimeManager>.I.DeltaTime3D;
            if (mRunEndTimer >= RunEndTime)
            {
                SetPhase1((int)IN_GAME_PHASE.WAIT, 0);
                PlayFadeOut(delegate
                {
                    gameMgr.trainingUI.HideSlideTechPoint();
                    HideRunningModelUI();
                    NextBatter();
                }, GameManagerScript.FADE_TIME, GameManagerScript.FADE_TIME);
            }
        }

        /// <summary>
        /// A round is done when no occupied slot's player is still in PLM_RUN. The slot-3 runner,
        /// who was heading home, is then sent to their wait position, AddRunner(1, true) is applied
        /// and mRunCount falls by one. Example: a hit count of 2 gives two RUN_REQUEST and RUNNING
        /// rounds before RUN_END.
        /// </summary>
        private void GamePlayRunningRun()
        {
            bool allRunsDone = true;
            UpdateHomeInModel();
            for (int i = 0; i < mRunnerIds.Length; i++)
            {
                if (mRunnerIds[i] != RUNNER_NONE && mControlPlayers[mRunnerIds[i]].GetPhase() == PlMovePhase.PLM_RUN)
                {
                    allRunsDone = false;
                }
            }
            if (allRunsDone)
            {
                int homeRunnerId = mRunnerIds[3];
                if (homeRunnerId != RUNNER_NONE)
                {
                    mControlPlayers[homeRunnerId].SetRunPhase(mWaitPositions[homeRunnerId]);
                }
                AddRunner(1, true);
                mRunCount--;
                if (mRunCount <= 0)
                {
                    SetPhase2Running(GameManagerScript.GameMgrTrnBaseballPinball.GAME_RUNNING_PHASE.RUN_END);
                }
                else
                {
                    SetPhase2Running(GameManagerScript.GameMgrTrnBaseballPinball.GAME_RUNNING_PHASE.RUN_REQUEST);
                }
            }
        }

        /// <summary>
        /// After AddScoreTime in a round, it acts once: it shows the score telop with mScore + 1,
        /// but only when slot 3 holds a runner and no home-run telop is showing. Example: with
        /// mScore at 2 and a runner in slot 3, the telop shows 3.
        /// </summary>
        private void UpdateHomeInModel()
        {
            if (mAddScoreFlag)
            {
                return;
            }
            mRunCheckTimer += Singleton<TimeManager>.I.DeltaTime3D;
            if (mRunCheckTimer >= AddScoreTime)
            {
                mAddScoreFlag = true;
                if (!mHrModelUIPlaying && mRunnerIds[3] != RUNNER_NONE)
                {
                    PlayTelopBaseballScore(mScore + 1, null);
                }
            }
        }

        /// <summary>
        /// Turns off game and AI control for all players, then sends each occupied slot i toward
        /// base (i + 1) % 4. For example, slot 2 goes to base 3 and slot 3 wraps to base 0. The
        /// score timer and flag are then reset for the new round.
        /// </summary>
        private void GamePlayRunningRequest()
        {
            gameMgr.PlMgrScr.ToAllPl_InGameOff();
            gameMgr.PlMgrScr.ToAllPl_AIOff();
            for (int i = 0; i < mRunnerIds.Length; i++)
            {
                if (mRunnerIds[i] != RUNNER_NONE)
                {
                    int nextBase = (i + 1) % mRunnerIds.Length;
                    mControlPlayers[mRunnerIds[i]].SetRunPhase(mBaseballPlaceInfo.mBasePos[nextBase]);
                }
            }
            mRunCheckTimer = 0f;
            mAddScoreFlag = false;
            SetPhase2Running(GameManagerScript.GameMgrTrnBaseballPinball.GAME_RUNNING_PHASE.RUNNING);
        }

        /// <summary>
        /// Runs once per hit. It uses the HOMEIN camera when the result scores any runs and the
        /// RUNNING camera otherwise, cutting without lerp in both cases. mRunCount takes the hit
        /// count, and the tap and end timers restart.
        /// </summary>
        private void GamePlayRunningInit()
        {
            mNowScore = 0;
            mTotalScore = mResultBaseball.score;
            if (mTotalScore > 0)
            {
                mCameraMode = GameManagerScript.GameMgrTrnBaseballPinball.CAMERA_MODE.HOMEIN;
                gameMgr.CameraScr.SetCameraLerpNone();
            }
            else
            {
                mCameraMode = GameManagerScript.GameMgrTrnBaseballPinball.CAMERA_MODE.RUNNING;
                gameMgr.CameraScr.SetCameraLerpNone();
            }
            mRunCount = mGoalScore;
            mTapEnableTimer = 0f;
            mRunEndTimer = 0f;
            SetPhase2Running(GameManagerScript.GameMgrTrnBaseballPinball.GAME_RUNNING_PHASE.RUN_REQUEST);
        }

        /// <summary>
        /// Once TapEnableTime has accumulated, CheckRunningTapSkip is called on every following
        /// frame until the timer is reset.
        /// </summary>
        private void UpdateTapEnd()
        {
            mTapEnableTimer += Singleton<TimeManager>.I.DeltaTime3D;
            if (mTapEnableTimer >= TapEnableTime)
            {
                CheckRunningTapSkip();
            }
        }

        /// <summary>
        /// PlayerGamesetHide runs every frame while waiting for the fade-in. Once faded in, the
        /// phase moves to WAIT, input is disabled, and the gameset telop's callback calls
        /// TimeupEnd.
        /// </summary>
        private void GamePlayGameset()
        {
            PlayerGamesetHide();
            if (gameMgr.IsFadeIn())
            {
                SetPhase1((int)IN_GAME_PHASE.WAIT, 0);
                DisableInput();
                PlayTelopBaseballGameset(delegate
                {
                    TimeupEnd();
                });
            }
        }

        /// <summary>
        /// Puts the ball at the world origin, switches to the BOX camera and starts the fade-in.
        /// </summary>
        private void InitGameSet()
        {
            mBallTransform.position = Vector3.zero;
            mCameraMode = GameManagerScript.GameMgrTrnBaseballPinball.CAMERA_MODE.BOX;
            InitBoxCamera();
            gameMgr.FadeStepFadeIn();
        }

        private void GamePlayRestart()
        {
            StartGame();
        }

        /// <summary>
        /// WAIT stops this from running again while the score display plays. The display's callback
        /// hides the rank telop and moves to FINISH.
        /// </summary>
        private void GameResultInit()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT, 0);
            gameMgr.FadeStepFadeIn();
            PlayScore(GetTotalTechnicalPoint(), delegate
            {
                HideTelopResultRank();
                SetPhase1((int)GAME_RESULT_PHASE.FINISH, 0);
            });
        }

        /// <summary>
        /// WAIT is set first so that FinishGame is called only once.
        /// </summary>
        private void GameResultFinish()
        {
            SetPhase1((int)GAME_RESULT_PHASE.WAIT, 0);
            FinishGame();
        }

        /// <summary>
        /// Overrides the timer update with an empty body, and base.UpdateTimer is not called.
        /// </summary>
        protected override void UpdateTimer()
        {
        }

        protected override void TimeupEnd()
        {
            base.TimeupEnd();
        }
    }
}
