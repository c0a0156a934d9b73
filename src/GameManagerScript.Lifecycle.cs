/*
 * Runs the game manager from scene load to per-frame play. Open resets the flags and calls
 * LoadData, which queues the asset bundles for the current GameKind and loads them. Once loading
 * ends and the model and effect managers are idle, a callback creates the prefabs and sets the
 * phase to GAME_INIT. Each frame, Update picks Time.timeScale from the pause, demo and auto flags.
 * It then steps GameMgrMainPhase, first through the two init sub phases, then into GAME_MOVE,
 * where GameKindMove runs. Read-only properties pass the match model's master data through to
 * other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections.Generic;
using Soccer.UI.Tutorial;
using Soccer.Common;

/*!
@file GameManagerScript.cs
@brief ゲーム中の全般管理を行うマネージャークラス(サッカー周りでよく見るManagerの親玉)
このスクリプトでは、ゲーム中で使われる不変的な機能が実装されています。
*/
public partial class GameManagerScript : Singleton<GameManagerScript>
{
    private static string HintKeyName = "TrainingHint";

    /// <summary>
    /// Goal motion lists grouped by event number, with 5, 3, 4 and 10 entries, so any index into
    /// one must stay below that table's own length.
    /// </summary>
    private static readonly ChrAnimNo[] GoalMotNoTbl0 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev060pla0001, ChrAnimNo.Ev060pla0002, ChrAnimNo.Ev060pla0003, ChrAnimNo.Ev060pla0004, ChrAnimNo.Ev060pla0005
    };
    private static readonly ChrAnimNo[] GoalMotNoTbl1 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev061pla0001, ChrAnimNo.Ev061pla0002, ChrAnimNo.Ev061pla0003
    };
    private static readonly ChrAnimNo[] GoalMotNoTbl2 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev062pla0001, ChrAnimNo.Ev062pla0002, ChrAnimNo.Ev062pla0003, ChrAnimNo.Ev062pla0004
    };
    private static readonly ChrAnimNo[] GoalMotNoTbl3 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev063pla0001, ChrAnimNo.Ev063pla0002, ChrAnimNo.Ev063pla0003, ChrAnimNo.Ev063pla0004, ChrAnimNo.Ev063pla0005,
        ChrAnimNo.Ev063pla0006, ChrAnimNo.Ev063pla0007, ChrAnimNo.Ev063pla0008, ChrAnimNo.Ev063pla0009, ChrAnimNo.Ev063pla0010
    };
    /// <summary>
    /// Ten animation numbers, EnemyGoalAnim0 to EnemyGoalAnim9, in order.
    /// </summary>
    private static readonly ChrAnimNo[] EnemyGoalMotTbl = new ChrAnimNo[]
    {
        ChrAnimNo.EnemyGoalAnim0, ChrAnimNo.EnemyGoalAnim1, ChrAnimNo.EnemyGoalAnim2, ChrAnimNo.EnemyGoalAnim3, ChrAnimNo.EnemyGoalAnim4,
        ChrAnimNo.EnemyGoalAnim5, ChrAnimNo.EnemyGoalAnim6, ChrAnimNo.EnemyGoalAnim7, ChrAnimNo.EnemyGoalAnim8, ChrAnimNo.EnemyGoalAnim9
    };
    /// <summary>
    /// Two ten-entry motion lists that differ only in the pla and plb part of each name.
    /// </summary>
    private static readonly ChrAnimNo[] OpMotNoTbl0 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev000pla0000, ChrAnimNo.Ev000pla0001, ChrAnimNo.Ev000pla0002, ChrAnimNo.Ev000pla0003, ChrAnimNo.Ev000pla0004,
        ChrAnimNo.Ev000pla0005, ChrAnimNo.Ev000pla0006, ChrAnimNo.Ev000pla0007, ChrAnimNo.Ev000pla0008, ChrAnimNo.Ev000pla0009
    };
    private static readonly ChrAnimNo[] OpMotNoTbl1 = new ChrAnimNo[]
    {
        ChrAnimNo.Ev000plb0000, ChrAnimNo.Ev000plb0001, ChrAnimNo.Ev000plb0002, ChrAnimNo.Ev000plb0003, ChrAnimNo.Ev000plb0004,
        ChrAnimNo.Ev000plb0005, ChrAnimNo.Ev000plb0006, ChrAnimNo.Ev000plb0007, ChrAnimNo.Ev000plb0008, ChrAnimNo.Ev000plb0009
    };
    private static readonly int[] WallHelperTbl = new int[] { 10, 9, 8, 3 };

    /// <summary>
    /// Fixed float tables whose lengths are all multiples of three: 18 for the Kick tables, 30, 24
    /// and 24 for the Run tables, and 21 and 9 for the Shoot tables.
    /// </summary>
    private static readonly float[] PuniDemoTbl_Kick0 = new float[]
    {
        -0.8f, 0f, 0f, 100f, 0f, -0.7f, 0.2f, -0.3f, -0.4f, 200f, -0.45f, -0.25f, -1.3f, 0f, 0f, 999f, 0f, 0f
    };
    private static readonly float[] PuniDemoTbl_Kick1 = new float[]
    {
        -0.8f, 0f, 0f, 100f, 0f, -0.7f, 0.3f, 0.25f, -0.45f, 200f, 0.3f, -0.4f, -1.3f, 0f, 0f, 999f, 0f, 0f
    };
    private static readonly float[] PuniDemoTbl_Run0 = new float[]
    {
        -0.8f, 0f, 0f, 100f, 0f, -0.71f, 0.6f, 0.4f, -0.31f, -0.3f, 0f, 0f, 1f, 0.3f, 0.39f,
        1.2f, -0.4f, -0.41f, 0.5f, -0.3f, -0.71f, -0.2f, 0f, 0f, 200f, -0.3f, -0.71f, 999f, 0f, 0f
    };
    private static readonly float[] PuniDemoTbl_Run1 = new float[]
    {
        -0.8f, 0f, 0f, 100f, -0.5f, -0.49f, 0.9f, 0.1f, -0.49f, -1f, 0.1f, 0.109999985f,
        -0.4f, 0f, 0f, 200f, 0.1f, 0.109999985f, -0.4f, 0f, 0f, 999f, 0f, 0f
    };
    private static readonly float[] PuniDemoTbl_Run2 = new float[]
    {
        -0.8f, 0f, 0f, 100f, 0.3f, -0.15f, 0.6f, -0.1f, -0.05f, 0.6f, -0.25f, -0.8f,
        -0.8f, 0f, 0f, 200f, -0.25f, -0.8f, -1.4f, 0f, 0f, 999f, 0f, 0f
    };
    private static readonly float[] ShootDemoTbl_Run0 = new float[]
    {
        -0.5f, 0f, 0f, 100f, -0.3f, -0.56f, 0.6f, -0.3f, 0.24000001f, -100f, -0.3f, 0.24000001f,
        200f, -0.3f, 0.24000001f, -0.2f, -0.3f, 0.24000001f, 999f, -0.3f, 0.24000001f
    };
    private static readonly float[] ShootDemoTbl_Run1 = new float[]
    {
        200f, -0.3f, 0.20000002f, -0.2f, 0.2f, 0f, 999f, 0.2f, 0f
    };

    /// <summary>
    /// Holds the scene's match data, which LoadData copies from DataManager.I.SceneData. The
    /// properties below read through it, so they are only usable after LoadData has run.
    /// </summary>
    public GameMatchModel.Param GameMatchModel
    {
        get
        {
            return _gameMatchModel;
        }
    }

    #region Publicパラメータ
    #region 試合で使用するマスターデータ
    /// <summary>
    /// Read-only wrappers over fields that are set elsewhere in the class.
    /// </summary>
    public int startBallTeam
    {
        get
        {
            return StartBallTeam;
        }
    }

    public Vector3 startBallPos
    {
        get
        {
            return StartBallPos;
        }
    }

    public int startBallMember
    {
        get
        {
            return StartBallMember;
        }
    }

    /// <summary>
    /// The backing field is filled in GAME_INIT sub phase 0 from PuniconScr.GetPuniStatus(), so
    /// this property is only meaningful once that step has run.
    /// </summary>
    public PuniStatusData puniSts
    {
        get
        {
            return PuniSts;
        }
    }

    /// <summary>
    /// Sub phase 0 of GAME_INIT overwrites this flag from match.TapPass, so any value set before
    /// init ends is replaced.
    /// </summary>
    public bool gmDeb_TapKick
    {
        get
        {
            return GmDeb_TapKick;
        }
        set
        {
            GmDeb_TapKick = value;
        }
    }

    public bool gmDeb_TapKickReq
    {
        get
        {
            return GmDeb_TapKickReq;
        }
        set
        {
            GmDeb_TapKickReq = value;
        }
    }
    /// <summary>
    /// Each of these returns the model's own dictionary or table object. Changes made through it
    /// are therefore seen by every other reader.
    /// </summary>
    public Dictionary<int, GameKickDataModel.Param> GameKickDatas
    {
        get
        {
            return GameMatchModel.gameKickDatas;
        }
    }
    public Dictionary<int, GameKickDataModel.Param> RequiredGameKickDatas
    {
        get
        {
            return GameMatchModel.requiredGameKickDatas;
        }
    }
    public GameFFormDataClass GameFFormDatas
    {
        get
        {
            return GameMatchModel.gameFFormDatas;
        }
    }
    public PitchGridTblClass PitchGridTbl
    {
        get
        {
            return GameMatchModel.pitchGridTbl;
        }
    }
    public FormParamTblClass FormParamTbl
    {
        get
        {
            return GameMatchModel.formParamTbl;
        }
    }
    public Dictionary<int, ActionSkillModel.Param> ActionSkills
    {
        get
        {
            return GameMatchModel.actionSkills;
        }
    }
    public Dictionary<int, ActionSkillDataModel.Param> ActionSkillsData
    {
        get
        {
            return GameMatchModel.actionSkillsData;
        }
    }
    public Dictionary<int, PassiveSkillModel.Param> PassiveSkills
    {
        get
        {
            return GameMatchModel.passiveSkills;
        }
    }
    public Dictionary<int, PassiveSkillDataModel.Param> PassiveSkillsData
    {
        get
        {
            return GameMatchModel.passiveSkillsData;
        }
    }
    public Dictionary<int, LeaderSkillModel.Param> LeaderSkills
    {
        get
        {
            return GameMatchModel.leaderSkills;
        }
    }
    public Dictionary<int, SupervisionOrderModel.Param> SupervisionOrders
    {
        get
        {
            return GameMatchModel.supervisionOrders;
        }
    }
    #endregion
    #endregion

    protected override void Init()
    {
        base.Init();
    }

    #region 読み込み/初期化/その他ビヘイビアーメソッド
    //描画処理初期化に必要なもののロードを行う
    public void Open(System.Action<bool> onComplete)
    {
        // The ready and system flags are cleared before loading starts, so a second Open begins
        // from a not-ready state.
        IsReady = false;
        SystemPauseOn = false;
        SystemBackKey = false;

        // GAME_ASSETBUNDLE is an empty case in Update, so nothing is stepped while the bundles
        // load.
        GameMgrMainPhase = GAME_MGR_MAIN_PHASE.GAME_ASSETBUNDLE;
        onCompleteInit = onComplete;

        // Zero durations apply the fade-out at once.
        UIManager.I.UIFade.Out(null, 0, 0);

        // Runs only after the bundles and external model loading have finished. GameKindLoadPrefab
        // must come first, because it creates CameraGo, and NakamuraHintLoadPrefab passes that
        // camera on.
        System.Action onCompleteAssetBundle = delegate
        {
            GameMainParent = FindObjectOfType<GameManagerScript>().gameObject;
            GameKindLoadPrefab();   //モードチェック

            KickLineLoadPrefab();   //キックラインロード

            // Needs an object named PlIcon_prefab with an ImgCanvas child to already exist in the
            // scene.
            NakamuraHintLoadPrefab();
            ChrModelManager.I.SetPlayerPhysicMaterial(PlayerPhysicMaterial);

            PlIconGo = GameObject.Find("PlIcon_prefab");

            GameUIParent = null;

            // 準備が完了ってことで次の処理に回す
            GameMgrMainPhase = GAME_MGR_MAIN_PHASE.GAME_INIT;
        };

        LoadData(onCompleteAssetBundle);
    }

    void Update()
    {
        // In pause, time stops unless PauseOnMove is set, which keeps the game moving at normal
        // speed.
        if (PauseOn)
        {
            if (PauseOnMove)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }
        }
        else
        {
            //たたかっているとき
            if (!DemoStopActive)
            {
                Time.timeScale = 1;
            }

            // A tutorial pause wins over every speed rule below it.
            if (TutoPauseOn)
            {
                Time.timeScale = 0;
            }
            else if (!DemoStopActive)
            {
                //停止命令ははいっていない
                if (MtcUseAuto && MtcIsAuto && MtcCfgAutoSpeedEnable)
                {
                    //Use timeScale only in Auto mode.
                    if (MtcPhase0 == MATCH_PHASE.MTC_GOAL ||
                        MtcPhase0 == MATCH_PHASE.MTC_HALF_END_DEMO ||
                        MtcPhase0 == MATCH_PHASE.MTC_GAME_END_DEMO ||
                        MtcPhase0 == MATCH_PHASE.MTC_GAME_RESULT)
                    {
                        Time.timeScale = 1;
                    }
                    else
                    {
                        Time.timeScale = 1.4f;
                    }
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }

        // ActSklNameTime at -1 means no skill name is shown. Otherwise it counts down by
        // TimeManager.I.RealTimeSpan; for example 0.5 with steps of 0.2 goes 0.3, 0.1, -0.1, and
        // the UI is erased on the third frame.
        if (ActSklNameTime >= 0)
        {
            ActSklNameTime -= TimeManager.I.RealTimeSpan;
            if (ActSklNameTime < 0)
            {
                Erase_ActSklNameUI();
            }
        }

        //各モードのステップ処理
        switch (GameMgrMainPhase)
        {
            case GAME_MGR_MAIN_PHASE.GAME_ASSETBUNDLE:
                //AssetBundle読み込み フェーズ
                break;

            case GAME_MGR_MAIN_PHASE.GAME_INIT:
                //初期化処理フェーズ
                switch (GameMgrSubPhase)
                {
                    case 0:
                        // Sub phase 0 repeats every frame until the Punicon singleton exists and
                        // returns a status, so init never reads a null PuniSts.
                        if (Singleton<PuniconScript>.IsValid() && (PuniconScr.GetPuniStatus() != null))
                        {
                            // The sub phase is advanced first, so this reset block runs only once.
                            GameMgrSubPhase++;

                            //起動直後の一旦値初期化

                            PauseOn = false;
                            PauseOnMove = false;
                            TutoPauseOn = false;
                            TutoCamOkPause = false;
                            SoundRcFlag = false;
                            SoundAcFlag = false;
                            PausePuniOkFlag = false;
                            ActSklCameraOff = false;
                            DemoStopActive = false;
                            DemoStopActiveCtr = 0;

                            ActSklNameTime = -1;
                            ActSklNameUIGo = null;
                            ActSklNameUIScr = null;
                            TechPtsCallBack = null;

                            PuniSts = PuniconScr.GetPuniStatus();

                            PuniconScr.SetLimPow(0.49f);

                            PuniconScr.SetOptionDistance(DataManager.I.Config.CameraDitance);
                            // Turns the saved flick sensitivity into the Punicon flick threshold;
                            // see PuniFlickSensi.
                            PuniFlickSensi(DataManager.I.Config.FlickSensitive);

                            // Skills, fouls, CPU SP growth and params are all switched off here
                            // during init.
                            PlMgrScr.SetActSklEnableMode(false);    //アクティブスキルの使用を停止
                            PlMgrScr.SetPsvSklEnableMode(false);    //パッシブスキルの使用を停止
                            PlMgrScr.SetFoulEnableMode(false);  //反則を停止
                            PlMgrScr.SetCpuSpvEnableMode(false);    //CPUが所持するSPの増加を停止
                            PlMgrScr.SetParamEnableMode(false);

                            //各ゲームモード毎の初期化
                            if (GameKind == GAME_KIND.GAME_MATCH ||
                                GameKind == GAME_KIND.GAME_TUTORIAL)
                            {
                                // Only match and tutorial modes set this fade step; training modes
                                // skip it.
                                FadeStepSet(1.0f, 0.05f, 0.5f, Color.black);
                            }

                            // The match's TapPass setting drives three things together: the config
                            // flag, the debug flag and the player manager's tap kick disable.
                            if(GameMatchModel.match.TapPass == false)
                            {
                                GameCfgTapEnable = false;
                                GmDeb_TapKick = false;
                                PlMgrScr.SetTapKickDisable(true);
                            }
                            else
                            {
                                GameCfgTapEnable = true;
                                GmDeb_TapKick = true;
                                PlMgrScr.SetTapKickDisable(false);
                            }
                        }
                        break;
                    case 1:
                        // GAME_ONHOLD stops Update from calling GameKindInit again while its
                        // callback is pending. On failure the phase returns to GAME_INIT with
                        // GameMgrSubPhase still 1, so the next frame retries. On success the sub
                        // phase is reset to 0 and onCompleteInit(true) is called; this code has no
                        // call with false.
                        GameMgrMainPhase = GAME_MGR_MAIN_PHASE.GAME_ONHOLD;

                        GameKindInit(delegate(bool success)
                        {
                            if (success)
                            {
                                GameMgrMainPhase = GAME_MGR_MAIN_PHASE.GAME_MOVE;

                                IsReady = true;

                                GameMgrSubPhase = 0;

                                onCompleteInit(true);
                            }
                            else
                            {
                                GameMgrMainPhase = GAME_MGR_MAIN_PHASE.GAME_INIT;
                            }

                        });
                        break;
                }
                break;

            case GAME_MGR_MAIN_PHASE.GAME_MOVE:
                // Each frame the Punicon's touch and flick vectors are turned by the camera's XZ
                // rotation before GameKindMove reads them, so input follows the current view.
                PuniSts.TchNmlVec = CameraScr.MakeCamRotXZPos(PuniSts.TchNmlVec);
                PuniSts.FlkNmlVec = CameraScr.MakeCamRotXZPos(PuniSts.FlkNmlVec);
                PuniSts.FlkOldNmlVec = CameraScr.MakeCamRotXZPos(PuniSts.FlkOldNmlVec);
                GameKindMove();
                break;

            case GAME_MGR_MAIN_PHASE.GAME_DIE:
                break;

            case GAME_MGR_MAIN_PHASE.GAME_ERASE:
                break;
        }
    }
    /// <summary>
    /// Threshold = 3.6 * (1 - sensi) + 3.2. A sensi of 1 gives 3.2, 0.5 gives 5.0 and 0 gives 6.8,
    /// so a higher sensitivity sets a lower flick threshold.
    /// </summary>
    public void PuniFlickSensi(float sensi)
    {
        float a = 3.6f * (1 - sensi);
        a += 3.2f;
        PuniconScr.SetFlkTh(a);
    }
    /// <summary>
    /// The base teardown runs first, then the mode-specific GameKindDestroy.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameKindDestroy();
    }
    #endregion

    #region 各種初期化/実行メソッド
    //描画用データ読み込み開始(aseetbundle)
    private void LoadData(System.Action callback)
    {
        // The model must be set here first, because the stadium, sound and per-mode choices below
        // all read it.
        _gameMatchModel = DataManager.I.SceneData.GameMatchModel;

        // Clears the bundle list that the append calls below fill in, before LoadCollectLoad loads
        // them.
        AssetBundleManager.I.LoadCollectInit();    //今から読み込むアセットバンドルを格納するListを初期化してる
        AppendAssetBundle();

        //StadiumModel
        stadiumModelManager = this.gameObject.AddComponent<StadiumModelManager>();
        // The stadium gets an empty board URL unless the stadium data gives a non-empty path.
        string presentBoardURL = string.Empty;
        if (string.IsNullOrEmpty(GameMatchModel.matchInfo.stadium.ImageBoardPath) == false)
        {
            presentBoardURL = GameMatchModel.matchInfo.stadium.ImageBoardPath;
        }
        stadiumModelManager.SetPresentBoardURL(presentBoardURL);
        stadiumModelManager.LoadCollectAppend(GameMatchModel.matchInfo.stadium, GameMatchModel.matchInfo.stadiumType);

        //キャラクタ名一括化判定
        if (GameMatchModel.isUniformName == false)
        {
            ChrModelManager.I.SetNameUnload(true);
        }
        if (GameMatchModel.isUniformNumber == false)
        {
            ChrModelManager.I.SetNoUnload(true);
        }

        //各モードのAssetBundlesを取得
        switch (GameKind)
        {
            //通常試合
            case GAME_KIND.GAME_MATCH:
                AssetBundleChrLoadMatch(true, false);  //キャラクタ一括化判定

                Singleton<SoundUtil>.I.SetupGameAudienceCtrl(_gameMatchModel.match.stadium.HomeTeamId, _gameMatchModel.match.stadium.AwayTeamId, _gameMatchModel.soundAudienceTriggers, _gameMatchModel.soundChants, _gameMatchModel.soundChantSettings);

                // Play-by-play voice data gets each player's card id and uniform number, own team
                // first and then the enemy team.
                SoundUtil.PlayByPlayVoiceInitData playByPlayInitData = new SoundUtil.PlayByPlayVoiceInitData();
                int memberCount = GameMatchModel.matchInfo.playerTeamInfo.players.Length;
                for (int i = 0; i < memberCount; ++i)
                {
                    int cardId = GameMatchModel.matchInfo.playerTeamInfo.players[i].cardId;
                    int uniformNo = GameMatchModel.matchInfo.playerTeamInfo.players[i].uniformNumber;
                    playByPlayInitData.AppendPlayer(cardId, uniformNo);
                }
                memberCount = GameMatchModel.matchInfo.enemyTeamInfo.players.Length;
                for (int i = 0; i < memberCount; ++i)
                {
                    int cardId = GameMatchModel.matchInfo.enemyTeamInfo.players[i].cardId;
                    int uniformNo = GameMatchModel.matchInfo.enemyTeamInfo.players[i].uniformNumber;
                    playByPlayInitData.AppendPlayer(cardId, uniformNo);
                }
                Singleton<SoundUtil>.I.SetupGamePlayByPlayVoiceCtrl(playByPlayInitData, _gameMatchModel.soundPlaybyplayNames, _gameMatchModel.soundPlaybyplayTriggers);

                LoadPrefab_Match_Effect();

                break;

            //各修行モード
            case GAME_KIND.GAME_TRN_00:
            case GAME_KIND.GAME_TRN_01:
            case GAME_KIND.GAME_TRN_02:
            case GAME_KIND.GAME_TRN_03:
            case GAME_KIND.GAME_TRN_04:
            case GAME_KIND.GAME_TRN_05:
            case GAME_KIND.GAME_TRN_06:
            case GAME_KIND.GAME_TRN_09:
            case GAME_KIND.GAME_TRN_10:
            case GAME_KIND.GAME_TRN_07:
                // Every listed training kind uses the same character load, with counts taken from
                // the quest training set and gallery place.
                AssetBundleChrLoadTraining(
                    GameMatchModel.training.questTrainingSet.SelfPersonNum,
                    GameMatchModel.training.questTrainingGalleryPlace.RankSSGallayNum,
                    GameMatchModel.training.questTrainingSet.EnemyPersonNum,
                    true); //キャラクタ一括化判定

                // Crowd audio is set up for training only when UseChant is exactly 1.
                if (GameMatchModel.training.questTrainingSet.UseChant == 1)
                {
                    Singleton<SoundUtil>.I.SetupGameAudienceCtrl(
                        _gameMatchModel.match.stadium.HomeTeamId,
                        _gameMatchModel.match.stadium.AwayTeamId,
                        _gameMatchModel.soundAudienceTriggers,
                        _gameMatchModel.soundChants,
                        _gameMatchModel.soundChantSettings);
                }

                // 練習モード固有のアセット
                TrainingObjectSetup.AssetBundleLoadAppend(GameMatchModel.training.questTrainingSet.TrainingType);
                TrainingModule.AppendModelUIAssetBundle(GameKind);
                TrainingModule.AppendTrainingSoundBundles(GameKind);
                break;

            //チュートリアルモード
            case GAME_KIND.GAME_TUTORIAL:
                // The tutorial uses the match character load with different flags, plus its own
                // model UI prefab and sounds.
                AssetBundleChrLoadMatch(false, true);  //キャラクタ一括化判定
                LoadPrefab_Tuto_ModelUI();
                AppendTutorialSounds();
                break;
            // Any kind not listed only loads characters, with no sound or effect setup.
            default:
                AssetBundleChrLoadMatch(false, false);  //キャラクタ一括化判定
                break;
        }

        //キャラクタ名一括化判定
        ChrModelManager.I.SetNameUnload(false);
        ChrModelManager.I.SetNoUnload(false);

        UnityEngine.Events.UnityAction<BundlePointers> onComplete = delegate(BundlePointers ptrs)
        {
            // Unity's overloaded null check: if the manager was destroyed during loading, no
            // coroutine starts and the callback never runs.
            if(this != null && this.gameObject != null)
            {
                StartCoroutine(WaitForExternalLoading(callback));
            }
        };

        AssetBundleManager.I.LoadCollectLoad(onComplete);
    }
    IEnumerator WaitForExternalLoading(System.Action callback)
    {
        // Polls once per frame. A manager that is not valid counts as not loading, so only live
        // managers can hold up the callback.
        while ((ModelUIManager.IsValid() && ModelUIManager.I.isLoadingModels) ||
            (EffectUIManager.IsValid() && EffectUIManager.I.isLoadingModels))
        {
            yield return null;
        }

        // Unused assets are released after all loading is done and before the prefab setup
        // callback runs.
        Resources.UnloadUnusedAssets(); //使われないアセットを解放
        callback();
    }
    //プレハブのロード処理
    private void GameKindLoadPrefab()
    {
        // The core prefabs (Punicon, ball, field, camera, player manager) must exist before the
        // mode-specific code below, which reuses BallGo and BallScr.
        LoadGamePrefabs();      //ゲーム全般モデルロード
        if (GameKind == GAME_KIND.GAME_MATCH)
        {
            // The in-game tutorial window is shown only in non-league matches while the tutorial
            // VS match is in progress.
            if (GameMatchModel.isLeague == false && TutorialProgress.IsTutorialVSMatch())
            {
                UI_TutoInGameWindow.MakeInGameTutorialWindow(false);
            }
            // Fills every slot of MtcDemoBalls with a ball named BallDemo plus its index. Each
            // ball starts without a shadow and inactive.
            for (int i = 0; i < MtcDemoBalls.Length; i++)
            {
                MtcDemoBalls[i] = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "BallDemo" + i, true);
                MtcBallScrs[i] = MtcDemoBalls[i].GetComponent<BallScript>();
                MtcBallScrs[i].Init();
                MtcBallScrs[i].ShadowEnable(false);
                MtcDemoBalls[i].SetActive(false);
            }
        }
        else if (GameKind == GAME_KIND.GAME_TUTORIAL)
        {
            // Tutorial ball 0 is the main ball, and balls 1 to 3 are new instances named
            // Ball_Prefab1 to Ball_Prefab3.
            TutoBallGo0 = BallGo;
            TutoBallScr0 = BallScr;

            TutoBallGo1 = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "Ball_Prefab1", true);
            TutoBallScr1 = TutoBallGo1.GetComponent<BallScript>();
            TutoBallScr1.Init();

            TutoBallGo2 = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "Ball_Prefab2", true);
            TutoBallScr2 = TutoBallGo2.GetComponent<BallScript>();
            TutoBallScr2.Init();

            TutoBallGo3 = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "Ball_Prefab3", true);
            TutoBallScr3 = TutoBallGo3.GetComponent<BallScript>();
            TutoBallScr3.Init();
        }
        else if (GameKind == GAME_KIND.GAME_TRN_04 && GameMatchModel.training.questTrainingSet.TrainingType == (int)QuestTrainingSetModel.TrainingType.DefenseTackle)
        {
            GameTrnSetBall(BallScr);

            for (int i = 0; i < 6; i++)
            {
                GameObject ballGo = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "Ball_Prefab" + i, true);
                BallScript ballScript = ballGo.GetComponent<BallScript>();
                ballScript.Init();
                GameTrnSetBall(ballScript);
                ballGo.SetActive(false);
            }
        }
    }

    public void KickLineLoadPrefab()
    {
        // A red and a blue kick line are each placed under the scene through GameObjSetSceneClild
        // and start hidden.
        KickLineRGo = GameObject.Instantiate(KickLineRedPrefab);
        GameObjSetSceneClild(KickLineRGo);
        KickLineRScr = KickLineRGo.GetComponent<KickLineScript>();
        KickLineBGo = GameObject.Instantiate(KickLineBluePrefab);
        GameObjSetSceneClild(KickLineBGo);
        KickLineBScr = KickLineBGo.GetComponent<KickLineScript>();

        KickLineRGo.SetActive(false);
        KickLineBGo.SetActive(false);
    }

    public void NakamuraHintLoadPrefab()
    {
        GameObject imageCanvas;
        GameObject PlIcon_prefab = GameObject.Find("PlIcon_prefab");
        // FindChild looks only at direct children of PlIcon_prefab.
        imageCanvas = PlIcon_prefab.transform.FindChild("ImgCanvas").gameObject;

        // The skill tips object is parented to ImgCanvas, given the game camera, and hidden until
        // needed.
        NakamuraKickHint = GameObject.Instantiate(SkillTips);
        NakamuraKickHint.transform.parent = imageCanvas.transform;
        mSkillTipsScr = NakamuraKickHint.GetComponent<UI_SkillTips>();
        mSkillTipsScr.setCamera(CameraGo);
        NakamuraKickHint.SetActive(false);
    }
    #endregion

    #region 内部処理メソッド
    //ゲームで使われるプレハブのロード
    private void LoadGamePrefabs()
    {
        // Creation order matters: CameraGo must exist before PlMgrScr.InitPrefab(CameraGo). All
        // the Init calls run after every object has been created.
        GameObject go;

        //パニコンロード
        go = LoadPrefabSub(ResourceInfo.InGame.Core.CreatePunicon(), "Punicon_prefab");
        PuniconScr = go.GetComponent<PuniconScript>();

        //ボールロード
        BallGo = LoadPrefabSub(ResourceInfo.InGame.Core.CreateBall(), "Ball_Prefab");
        BallScr = BallGo.GetComponent<BallScript>();

        //フィールドロード
        FieldGo = LoadPrefabSub(ResourceInfo.InGame.Core.CreateField(), "Field_prefab");
        FieldScr = FieldGo.GetComponent<FieldScript>();

        //カメラロード
        CameraGo = LoadPrefabSub(ResourceInfo.InGame.Core.CreateCamera(), "Camera");
        CameraScr = CameraGo.GetComponent<CameraScript>();

        //プレイヤーマネージャーロード
        go = LoadPrefabSub(ResourceInfo.InGame.Core.CreatePlayerManager(), "PlayerManager");
        PlMgrScr = go.GetComponent<PlayerManagerScript>();
        // The player and formation managers are two components on the same PlayerManager object.
        FormMgrScr = go.GetComponent<FormManager>();

        //パスの目印
        LoadPrefabSub(ResourceInfo.InGame.Core.CreatePassMarker(), "PassMarker_prefab");

        //プレイヤーカーソル
        LoadPrefabSub(ResourceInfo.InGame.Core.CreatePlayerCursor(), "PlayerCursor_prefab");
        BallScr.Init();
        CameraScr.InitPrefab();
        PlMgrScr.InitPrefab(CameraGo);
        FormMgrScr.InitPrefab();
    }
    /// <summary>
    /// プレハブをロードしてインスタンス化する.
    /// itemName を指定すると、既に指定 itemName で存在している場合は存在している GameObject が返ります.
    /// </summary>
    private GameObject LoadPrefabSub(ResourceInfo path, string itemName, bool changeName = false)
    {
        // An existing object with this name is returned as it is, without loading the prefab or
        // renaming it.
        GameObject instance = GameObject.Find(itemName);

        if (instance != null)
        {
            return instance;
        }
        //シーン移動すると自動で削除
        instance = this.InstantiateChild(ResourceManager.I.Load<GameObject>(path), this.gameObject);
        // If the instantiate step gives no object, null is returned.
        if (instance == null)
        {
            return null;
        }
        // When changeName is false, the name only loses its "(Clone)" suffix, for example
        // "Ball_Prefab(Clone)" becomes "Ball_Prefab". A later lookup then finds it only if
        // itemName matches the prefab's own name.
        if (!changeName)
        {
            instance.name = instance.name.Replace("(Clone)", string.Empty);
        }
        else
        {
            instance.name = itemName;
        }
        return instance;
    }
    private void AssetBundleChrLoadInit(bool usPlCategory = false)
    {
        // Empties the main list and every inner list, then adds empty lists until there are at
        // least three. If there are already three or more, nothing is added; with one list, two
        // are added.
        ChrLoadData.Clear();

        for (int i = 0; i < ChrLoadDataMat.Count; i++)
        {
            ChrLoadDataMat[i].Clear();
        }

        for (int i = 0; ChrLoadDataMat.Count < 3; i++)
        {
            ChrLoadDataMat.Add(new List<CharaLoadData>());
        }
    }

    #endregion
}
