/*
 * Declares the shared state of the partial GameManagerScript class for a soccer match: prefabs and
 * a physics material set in the Inspector, references to the ball, camera, field, goals and UI,
 * and the bookkeeping for matches, training and tutorials. Per-team data uses the team index, 0 or
 * 1, as the first dimension of arrays sized by GAME_TEAM_NUM, and player slots as the second
 * dimension. GameObject fields sit beside fields of their script types. The RtyBK and RtyBk arrays
 * have the same shape as the arrays beside them. Most arrays and lists are allocated at
 * construction, while the log arrays, debug arrays and result-demo grids start null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.UI;
using Soccer.UI.Dialog;
using DG.Tweening;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// Holds the same value as MTC_BLOST_MUI_DISP_TIME, 1.2f, but is a separate constant, so
    /// changing one leaves the other as it is.
    /// </summary>
    private const float ACTSKL_MUI_DISP_TIME = 1.2f;//モデルUI表示時間
    //------------------------------------------------------------------
    //基本と関連クラス
    //------------------------------------------------------------------
    //大会ゲーム基本定義
    //基本ゲーム状態(LoadSceneで見てる)          
    [SerializeField]
    private GAME_KIND GameKind;
    /// <summary>
    /// This is a plain int, not an enum like GameKind, so the Inspector accepts any integer and the
    /// declaration puts no range on it.
    /// </summary>
    [SerializeField]
    private int GameSubKind;
    /// <summary>
    /// The main phase and the integer sub phase form a two-level state. Until they are assigned
    /// they hold the enum's zero value and 0.
    /// </summary>
    private GAME_MGR_MAIN_PHASE GameMgrMainPhase;
    private int GameMgrSubPhase;

    //ゲーム基本ゲームオブジェクト
    private GameObject GameMainParent;
    private GameObject GameUIParent;

    //UIプレハブ系
    [SerializeField]
    private GameObject FadeFilterPrefab;             //フェードプレハブ
    [SerializeField]
    private GameObject ActSklNameUIPrefab;           //アクションスキルＵＩプレハブ
    [SerializeField]
    private GameObject TechGoalCmbUIPrefab;
    [SerializeField]
    private GameObject ShadowPrefab;                 //影プレハブ
    [SerializeField]
    private GameObject KickLineRedPrefab;            //キックＵＩ(赤)プレハブ
    [SerializeField]
    private GameObject KickLineBluePrefab;           //キックＵＩ(青)プレハブ
    [SerializeField]
    private GameObject UI_TechPlayerName;              //プレイヤー名ＵＩ
    [SerializeField]
    private GameObject SkillTips;               //アビリティTipsプレハブ

    //------------------------------------------------------------------
    //物理処理[Physics]
    [SerializeField]
    private PhysicMaterial PlayerPhysicMaterial;     //プレハブ生成したら参照をセットする
    //------------------------------------------------------------------
    //ゲームオブジェクト(Instance)
    private GameObject BallGo;
    /// <summary>
    /// Each object reference is declared beside a field of its script type, as with BallGo and
    /// BallScr. Nothing in the declarations ties a pair together, so reassigning one half leaves
    /// the other pointing at the old instance.
    /// </summary>
    private BallScript BallScr;
    private GameObject KickLineRGo;
    private KickLineScript KickLineRScr;
    private GameObject KickLineBGo;
    private KickLineScript KickLineBScr;
    private GameObject NakamuraKickHint;
    private UI_SkillTips mSkillTipsScr;
    private CameraScript CameraScr;                  //カメラ操作スクリプト
    private GameObject CameraGo;
    private PlayerManagerScript PlMgrScr;
    private FormManager FormMgrScr;
    private PuniconScript PuniconScr;
    private GameObject FieldGo;
    private FieldScript FieldScr;
    [SerializeField]
    private GameMatchModel.Param _gameMatchModel;
    private StadiumScript StadiumScr;
    /// <summary>
    /// One slot per team, indexed by GAME_TEAM0 (0) or GAME_TEAM1 (1). The array is created here,
    /// but both elements start null.
    /// </summary>
    private GoalScript[] GoalScr = new GoalScript[GAME_TEAM_NUM];
    private GameObject PlIconGo;
    private ModelUIScript ModelUiScr;
    private FadeFilterScript FadeFilterScr;
    private GameObject ActSklNameUIGo;
    private ActSklNameUI ActSklNameUIScr;

    //------------------------------------------------------------------
    //バトル基本オペレーション
    //------------------------------------------------------------------
    private techPtsCallBack TechPtsCallBack;

    //ポーズ/リセット
    [SerializeField]
    private bool SystemPauseOn;
    private bool SystemBackKey;
    private bool PauseOn;
    private bool PauseOnMove;
    private bool TutoPauseOn;
    private bool TutoCamOkPause;
    private bool IsReady;

    //------------------------------------------------------------------
    //ゲーム各モデルゲームオブジェクト関連
    //プレイヤーオブジェクト群(各チームプレイヤプレハブ)
    private GameObject[,] GmPlayerGosRtyBK = new GameObject[GAME_TEAM_NUM, GAME_TEAM_PLAYER_NUM];
    /// <summary>
    /// Indexed [team, slot]. Two teams by 11 slots gives 22 entries, the value of
    /// GAME_ALL_PLAYER_NUM; for example, [1, 0] is team 1's first slot. GAME_PL_KEEPER shares the
    /// value 0 with that first slot.
    /// </summary>
    private GameObject[,] GmPlayerGos = new GameObject[GAME_TEAM_NUM, GAME_TEAM_PLAYER_NUM];
    /// <summary>
    /// Parallel to GmPlayerGos with the same indices, so GmPlayerScrs[t, i] matches GmPlayerGos[t,
    /// i] only when both are written together.
    /// </summary>
    private PlayerScript[,] GmPlayerScrs = new PlayerScript[GAME_TEAM_NUM, GAME_TEAM_PLAYER_NUM];
    private GameObject GmPlayerTopGo;
    //プレイヤー影群
    private ShadowScript[,] GmPlShdwScrs = new ShadowScript[GAME_TEAM_NUM, GAME_TEAM_PLAYER_NUM];
    //ベンチオブジェクト群
    private GameObject[,] GmBenchGos = new GameObject[GAME_TEAM_NUM, GAME_TEAM_BENCH_NUM];
    private GameObject GmBenchTopGo;
    //レフェリー関連
    private GameObject GmRefereeTopGo;
    /// <summary>
    /// The three referee arrays share one index, from 0 to GAME_REFEREE_NUM - 1, that is 0 to 2.
    /// </summary>
    private GameObject[] GmRefereeGos = new GameObject[GAME_REFEREE_NUM];
    private GameObject[] GmRefShdwGos = new GameObject[GAME_REFEREE_NUM];
    private NPCScript[] GmRefereeScrs = new NPCScript[GAME_REFEREE_NUM];
    //サポーター関連
    private GameObject GmSpvTopGo;
    /// <summary>
    /// Sized with the literal 2, not a named constant, so the three supporter arrays have to be
    /// resized together by hand.
    /// </summary>
    private GameObject[] GmSpvGos = new GameObject[2];
    private GameObject[] GmSpvShdwGos = new GameObject[2];
    private NPCScript[] GmSpvScrs = new NPCScript[2];
    //チアリーダー関連
    private GameObject GmCheerTopGo;
    /// <summary>
    /// Each cheer array holds GAME_CHEER_NUM, 6, entries. GmCheerPosScrs is a fourth array of the
    /// same length beside the object, shadow and script arrays.
    /// </summary>
    private GameObject[] GmCheerGos = new GameObject[GAME_CHEER_NUM];
    private GameObject[] GmChrShdwGos = new GameObject[GAME_CHEER_NUM];
    private NPCScript[] GmCheerScrs = new NPCScript[GAME_CHEER_NUM];
    private NPCScript[] GmCheerPosScrs = new NPCScript[GAME_CHEER_NUM];
    //マスコット関連
    private GameObject GmMascotTopGo;
    /// <summary>
    /// Unlike the supporter arrays, these are sized by GAME_MASCOT_NUM, which also holds 2.
    /// </summary>
    private GameObject[] GmMascotGos = new GameObject[GAME_MASCOT_NUM];
    private GameObject[] GmMstShdwGos = new GameObject[GAME_MASCOT_NUM];
    private NPCScript[] GmMascotScrs = new NPCScript[GAME_MASCOT_NUM];

    //------------------------------------------------------------------
    //ゲーム各モデルゲームデータ関
    private int StartBallTeam;
    /// <summary>
    /// Set to Vector3.zero explicitly, which is also the default for a Vector3 field.
    /// </summary>
    private Vector3 StartBallPos = Vector3.zero;
    private int StartBallMember;
    private bool DemoStopEnable;
    private bool DemoStopActive;               //操作プレイヤーキック時のスキル演出ポーズ
    private int DemoStopActiveCtr;

    private float ActSklNameTime;

    private bool PausePuniOkFlag;
    private bool ActSklCameraOff;
    private bool GameCfgTapEnable;

    private bool GmDeb_TapKick;
    private bool GmDeb_TapKickReq;
    //--------------------------------------------------------------------
    //ＰＵＮＩ
    private GameTechPtsData TechPtsData = new GameTechPtsData();
    private PuniStatusData PuniSts;
    private bool SoundRcFlag;
    private bool SoundAcFlag;

    private Soccer.Common.BundlePointers mBundlePointers;
    /// <summary>
    /// Keyed by string. Dictionary.Add throws on a key that is already present, while assigning
    /// through the indexer replaces the earlier entry.
    /// </summary>
    private Dictionary<string, Soccer.Common.BundlePointer> mDicBundlePointers = new Dictionary<string, Soccer.Common.BundlePointer>();

    //--------------------------------------------------------------------
    //チームプレイヤークエスト
    private List<CharaLoadData> ChrLoadData = new List<CharaLoadData>();
    /// <summary>
    /// A list of lists: the outer list starts empty, and each inner list must be created before
    /// items can be added to it.
    /// </summary>
    private List<List<CharaLoadData>> ChrLoadDataMat = new List<List<CharaLoadData>>();

    //--------------------------------------------------------------------
    //ゲームマネージャの結果
    public GameResultData gameResultData = new GameResultData();

    //--------------------------------------------------------------------
    //デッキ情報退避
    private int[] T0PlDeckIndexs = new int[16];
    private int[] T1PlDeckIndexs = new int[16];
    /// <summary>
    /// Same length, 16, as the live deck arrays above, so their contents can be copied element by
    /// element.
    /// </summary>
    private int[] T0PlDeckIndexsRtyBk = new int[16];
    private int[] T1PlDeckIndexsRtyBk = new int[16];

    /// <summary>
    /// Null until a callback is assigned. Invoking a null delegate directly throws
    /// NullReferenceException.
    /// </summary>
    private System.Action<bool> onCompleteInit;
    private StadiumModelManager stadiumModelManager;

    //--------------------------------------------------------------------
    //マッチ関連定数
    private const int GAME_TEAM_NUM = 2;             //チーム数
    /// <summary>
    /// -1 lies outside the valid team indices 0 and 1, so using it to index a per-team array throws
    /// IndexOutOfRangeException.
    /// </summary>
    private const int GAME_TEAM_NONE = -1;           //チーム未設定
    private const int GAME_TEAM0 = 0;                //試合開始参加チーム
    private const int GAME_TEAM1 = 1;
    private const int GAME_TEAM_PLAYER_NUM = 11;     //プレイヤ数定数
    private const int GAME_TEAM_BENCH_NUM = 5;       //交代プレイヤー数
    /// <summary>
    /// Written as the literal 16. It equals GAME_TEAM_PLAYER_NUM plus GAME_TEAM_BENCH_NUM, 11 + 5,
    /// but is not computed from them.
    /// </summary>
    private const int GAME_TEAM_ALL_PL_NUM = 16;
    private const int GAME_REFEREE_NUM = 3;          //レフェリー定数
    private const int GAME_CHEER_NUM = 6;            //チアリーダー定数
    private const int GAME_MASCOT_NUM = 2;           //マスコット定数
    /// <summary>
    /// -1 is outside the slot range 0 to 10, so it cannot match a real player slot.
    /// </summary>
    private const int GAME_PL_NONE = -1;
    private const int GAME_PL_KEEPER = 0;
    /// <summary>
    /// The literal 22 equals GAME_TEAM_NUM times GAME_TEAM_PLAYER_NUM, 2 × 11, but is not derived
    /// from them.
    /// </summary>
    private const int GAME_ALL_PLAYER_NUM = 22;      //両チーム人数合計
    /// <summary>
    /// Public constants are copied into referencing assemblies at compile time, so a change here
    /// reaches those callers only when they are rebuilt.
    /// </summary>
    public const int MTC_CHG_HIKAE_NUM = 5;
    public const int MTC_CHG_PARA_MAX = 3;
    /// <summary>
    /// A separate value from the private MTC_START_MUI_DISP_TIME, 1.5f, declared further down.
    /// </summary>
    public const float START_MUI_DISP_TIME = 1.8f;
    //--------------------------------------------------------------------
    //テックログ
    //--------------------------------------------------------------------
    private const int MTC_TECH_LOG_NUM = 16;
    //--------------------------------------------------------------------
    //マッチ管理用定義
    //--------------------------------------------------------------------
    private const float MTC_GAME_SEC_RATE = 45.0f;
    /// <summary>
    /// Consecutive values 0 and 1, so they can serve as indices into two-element arrays.
    /// </summary>
    private const int MTC_FIRST = 0;
    private const int MTC_SECOND = 1;

    /// <summary>
    /// Match flow is an enum top phase with three integer sub-phase levels, each with its own float
    /// timer. All of them start at zero values.
    /// </summary>
    private MTC_STATE MtcState;
    private MATCH_PHASE MtcPhase0;
    private int MtcPhase1;
    private int MtcPhase2;
    private int MtcPhase3;
    private float MtcPhTimer1;
    private float MtcPhTimer2;
    private float MtcPhTimer3;

    //試合開始フラグ(ゲーム本来/途中からなど)
    private MATCH_START MtcStartMode;
    //MJJEF_OLD	試合とキックｏｆｆマークｕｉ，フリーキック表示ｕｉ
    private int MtcKickOffUIType;
    private bool MtcNameIconRestartFlag;

    //--------------------------------------------------------------------
    //ゲーム設定
    //--------------------------------------------------------------------
    //試合タイプ
    private MTC_MODE MtcMode;
    private int MtcCfgHalfMode;

    //試合時間
    private float MtcCfgGameMinSec;
    /// <summary>
    /// This is a float, while the two added values below are ints, so a half can hold a fractional
    /// value but the added amounts are whole numbers.
    /// </summary>
    private float MtcCfgHalfMin;
    private int MtcCfgAdd0Min;
    private int MtcCfgAdd1Min;
    private bool MtcCfgAway;

    //タイム計算用（ハーフ以外は固定とする2012/12/20変更）
    private float MtcCfgT_GameOneMin;
    private float MtcCfgT_RealOneSec;
    private float MtcCfgT_HalfEndTime;
    private float MtcCfgT_Game0EndTime;
    private float MtcCfgT_Game1EndTime;

    //試合要素
    private bool MtcCfgAutoEnable;
    private bool MtcCfgAutoOnly;
    private bool MtcCfgAutoSpeedEnable;

    //オープニングデモ
    private bool MtcCfgIsOpDemo;

    //ハーフデモ
    private int MtcCfgHTDemoMode;
    private int MtcCfgHTCheerType;

    //ステージクリア
    private int MtcCfgClearType;

    private bool MtcCfgBigMatch;
    private bool MtcCfgReplayDisable;

    //コンティニュー用
    private bool MtcCfgIsStartShortCut;

    //フレンド対戦わかるようにしたいねん
    private bool MtcCfgIsFriendMtc;

    //キッカーリスト
    private int[] MtcCfgCkKickPlNo = new int[GAME_TEAM_NUM];
    private int[] MtcCfgFkKickPlNo = new int[GAME_TEAM_NUM];
    private int[] MtcCfgPkKickPlNo = new int[GAME_TEAM_NUM];
    private int MtcCfgChangePlayerId;

    //--------------------------------------------------------------------
    //ゲームデータ
    //--------------------------------------------------------------------
    //試合進行データ
    private float MtcPlayRealSec;
    private int MtcPlayGameSec;
    private bool MtcIsAddTime;
    private int MtcIsLastOneCtr;
    private float MtcLastOneRealTime;
    private int MtcRound;//試合回数
    private ResultInGameEvent.Period MatchPeriod;

    //オート対戦
    private bool MtcIsAuto;
    private bool MtcUseAuto;
    private float MtcAutoTime;

    private float MtcAfterKickOff;
    private bool MtcTimeDisp;

    //プレイ状態関連データ
    private bool MtcBallInPitch;
    private float MtcBallInPtcTim;
    /// <summary>
    /// Team and player numbers are kept as ints. GAME_TEAM_NONE and GAME_PL_NONE, both -1, are the
    /// declared values that fall outside the valid ranges.
    /// </summary>
    private bool MtcGoalIn;
    private int MtcGoalTeamNo;
    private int MtcGoalInTmNo;
    private int MtcGoalInPlNo;
    private bool MtcOwnGoal;
    private bool MtcRunGoal;
    private int MtcGoalDemoType;

    private int MtcKickerPlNo;

    //セットマッチ関連データ
    private bool MtcSetPlayReq;
    private bool MtcSetPlayChgEnable;
    /// <summary>
    /// Per-team set-play kicker slots. MtcSiKickPlNo has no MtcCfg counterpart, unlike the Ck, Fk
    /// and Pk arrays.
    /// </summary>
    private int[] MtcSiKickPlNo = new int[GAME_TEAM_NUM];
    private int[] MtcCkKickPlNo = new int[GAME_TEAM_NUM];
    private int[] MtcFkKickPlNo = new int[GAME_TEAM_NUM];
    private int[] MtcPkKickPlNo = new int[GAME_TEAM_NUM];
    /// <summary>
    /// Null until a dialog instance is assigned.
    /// </summary>
    private UI_ChangeSetplayDialog MtcSetplayChgDialog;
    private bool MtcIsNoGoalIn;

    //試合終了時のデータ
    private float MtcKeeperTimer;
    //キックフリーキック関連
    private Vector3 MtcPkFkDirXZNml;
    private MTC_FK_KIND MtcFreeKickKind;
    private bool MtcIsGoalTechReady;
    private bool MtcIsGoalTechKpBall;

    //-----------------------JIKANDO
    //時間制の操作
    private GameUIScript MtcGameUIScr;
    private bool MtcInPlayFlag;
    private float MtcInPlayTimer;

    //切断エラーのためリトライフラグ
    private bool MtcRetryStop;

    //ファールデータ
    //ＣＳＶのセクションデータ
    private int MtcFoulType;
    private int MtcFoulDemoType;
    private int MtcFoulSubDemoType;
    private int MtcPuniconPrefabFoulDemoType;//プレハブ用データ本体は上記データ
    private float MtcFoulModelUITime;
    private int MtcFoulTm;
    private int MtcFoulPl;
    private Vector3 MtcFoulPos;

    /// <summary>
    /// Scores are two separate ints, one per team. MTC_MAX_SCORE, declared below, holds 99.
    /// </summary>
    private int MtcTeam0Score;
    private int MtcTeam1Score;
    //オフサイドチェックモード
    private bool MtcCkModeFlag;
    private float MtcCkModeTimer;
    private bool MtcCkOffsideFlag;
    private float MtcCkOffsideTimer;

    //リプレイ
    private bool MtcInReplay;
    private bool MtcInReplayDemoStop;
    private int MtcReplayCtr;
    private bool MtcReplayOn;
    private Vector3 MtcReplayAdjPos;
    //終了状態
    private int MtcResultType;

    //ハーフデモ
    private GameObject[,] MtcHalfDemoUsePlayer = new GameObject[GAME_TEAM_NUM, MTC_HALFDEMO_PL_NUM];
    private ShadowScript[,] MtcHalfDemoUseShadow = new ShadowScript[GAME_TEAM_NUM, MTC_HALFDEMO_PL_NUM];
    private bool MtcHalfDemoLoop;
    private bool MtcIsNowHalfDemo;

    //--------------------------------------------------------------------
    //マッチデバック
    //--------------------------------------------------------------------
    private bool MtcDeb_AddiTime;
    private bool MtcDeb_PlayerAiOff;
    private bool MtcDeb_PlayerAiOn;
    private bool MtcDeb_OffsideOff;
    private bool MtcDeb_OffsideOn;
    private bool MtcDeb_ForceEndReq;
    private bool MtcDeb_ForceHalfReq;
    private bool MtcDeb_Sc0Add;
    private bool MtcDeb_Sc1Add;
    private bool MtcDeb_RTFoul;
    private bool MtcDeb_FoulOn;
    private bool MtcDeb_YellowOn;
    private bool MtcDeb_RedOn;
    private bool MtcDeb_AutoReq;


    //DebugData
    private int[] MtcDeb_MembIds;
    private int[] MtcDeb_SkillIds;
    private int[] MtcDeb_AllSkillIds;
    private int MtcDeb_PlSet1Req;


    //---------------
    //チュートリアル用
    private bool MtcTuto_MsgShAreaReq;
    private bool MtcTuto_MsgShootArea;
    private bool MtcTuto_MsgDefence;
    private bool MtcTuto_MsgKickoff;
    private bool MtcTuto_MsgKickoffCh;
    private bool MtcTuto_RcKickoff;
    private bool MtcTuto_RcShoot;

    //////////////////////////////////

    //----------------------------------------------------------------------------------------------------
    //リザルト用
    private int MtcRC_TimePhase;
    private int MtcRC_GoalEv;
    private bool MtcRC_InLose;
    private float MtcRC_KickoffTime;
    /// <summary>
    /// Starts at -1 instead of the default 0, so until something sets it the value sits below any
    /// zero or positive countdown.
    /// </summary>
    private float MtcRC_DelayTimer = -1;
    private string MtcRC_DelayCode;
    private int MtcRC_DelayPrio;
    private int MtcRC_DelayBCardId;
    private int MtcRC_DelayACardId;

    //----------------------------------------------------------------------------------------------------
    //応援システム用
    private float MtcAC_DelayTimer = -1.0f;
    private bool MtcAC_DelayIsHome;
    private AudienceControlScript.TRGEVENT MtcAC_DelayTrg;
    private GameObject MtcAc_DelayGo;
    private bool MtcYaleTrg;
    private AudienceControlScript.CHANTTRGEVENT MtcYaleCode;

    //------------------------------
    //ボタン状態
    private MTC_BTN_STS MtcPauseBtnSts;
    private MTC_BTN_STS MtcChgBtnSts;
    private MTC_BTN_STS MtcCamBtnSts;
    private MTC_BTN_STS MtcAutoBtnSts;

    //----------------------------------------------------------------------------------------------------
    //プレイヤーコントロール
    private bool MtcSvOrderEnable;
    private bool MtcWallWaitFlag;
    private int MtcWallHelpIndex;
    /// <summary>
    /// Sized by GAME_TEAM_PLAYER_NUM, 11, giving one entry per pitch slot of a team.
    /// </summary>
    private int[] MtcWallPlNoBuff = new int[GAME_TEAM_PLAYER_NUM];

    //----------------------------------------------------------------------------------------------------
    //プレイヤーコントロール
    private bool MtcIsExplan;
    private float MtcStartMUITime;

    //----------------------------------------------------------------------------------------------------
    //ラインアウトチェック用
    private int MtcLineOutTeam;
    private float MtcLineOutTimer;
    private int MtcLineOutGlSts;

    //----------------------------------------------------------------------------------------------------
    //説明メッセージ
    private string MtcExplanText;
    private UI_MsgDialog MtcMsgDialog;
    /// <summary>
    /// One name per team. String array elements start null, not empty.
    /// </summary>
    private string[] MtcTeamName = new string[GAME_TEAM_NUM];

    //----------------------------------------------------------------------------------------------------
    //テクニックポイント
    public bool MtcTechPointDisp;
    private bool MtcTechPointRed;
    public int MtcTechPoint;
    private bool MtcTechIsFirst;
    private int MtcTechGCombCtr;
    private bool MtcTechNoFoul;
    private int MtcTechGoalLogCtr;
    private int MtcTechResultLogCtr;
    private int MtcTechAllGameSec;
    /// <summary>
    /// Both log arrays start null. MTC_TECH_LOG_NUM holds 16.
    /// </summary>
    private MtcTechLog[] MtcTechGoalLog;
    private MtcTechLog[] MtcTechResultLog;
    private bool MtcTechResultAddFlag;
    public int MtcTechPointPosIndex;
    private TechGoalCmbUI MtcTechGoalCmbUIScr;

    //----------------------------------------------------------------------------------------------------
    //試合スタッツ
    private float MtcStatsFullTime;
    private float[] MtcStatsOffeTime = new float[GAME_TEAM_NUM];
    public float[] MtcStatsOffeRate = new float[GAME_TEAM_NUM];
    public int[] MtcStatsShoot = new int[GAME_TEAM_NUM];
    public int[] MtcStatsPass = new int[GAME_TEAM_NUM];
    public int[] MtcStatsCK = new int[GAME_TEAM_NUM];
    public int[] MtcStatsOffside = new int[GAME_TEAM_NUM];
    public int[] MtcStatsFoul = new int[GAME_TEAM_NUM];
    public int[] MtcStatsYellow = new int[GAME_TEAM_NUM];
    public int[] MtcStatsRed = new int[GAME_TEAM_NUM];
    public int[] MtcStatsPK = new int[GAME_TEAM_NUM];
    public int[] MtcStatsFK = new int[GAME_TEAM_NUM];
    public int[] MtcStatsTkl = new int[GAME_TEAM_NUM];
    private float MtcTechOffRateOffeTime;
    private bool MtcTechIsInPlayAdd;

    //----------------------------------------------------------------------------------------------------
    //ゴールログ
    public MtcGoalLog[] MtcT0GoalLog;
    public MtcGoalLog[] MtcT1GoalLog;
    public int MtcT0GoalLogCtr;
    public int MtcT1GoalLogCtr;
    /// <summary>
    /// Four separate public ints, two per round, all starting at 0.
    /// </summary>
    public int MtcRound0HalfSec;
    public int MtcRound1HalfSec;
    public int MtcRound0AddiSec;
    public int MtcRound1AddiSec;
    public int MtcChgReq;
    private float MtcTmpFOutTime;
    private float MtcTmpFInTime;
    private int MtcTimerOverVlCtr;
    private bool MtcIsTimeOver;

    //----------------------------------------------------------------------------------------------------
    //選手交代
    private GameObject MtcPlChgDemoUIGo;
    private GameObject MtcChgDemoOldPlGo;
    private PlayerScript MtcChgDemoOldPlScr;
    private GameObject MtcChgDemoNewPlGo;
    private PlayerScript MtcChgDemoNewPlScr;
    private Vector3 MtcChgDemoNewPlPos;
    private ShadowScript MtcChgDemoShdwScr;
    private bool MtcChgIsBothTeam;
    private bool MtcCardMsgFlag;
    private string MtcCardMessage;
    public int MtcChgPlNumRemain;
    public int MtcChgEmNumRemain;
    /// <summary>
    /// Four tables of GAME_TEAM_ALL_PL_NUM, 16, entries each, enough for one team's 11 pitch slots
    /// and 5 bench slots.
    /// </summary>
    private int[] MtcChgPlTbl = new int[GAME_TEAM_ALL_PL_NUM];
    private int[] MtcChgEmTbl = new int[GAME_TEAM_ALL_PL_NUM];
    private int[] MtcSendOffPlTbl = new int[GAME_TEAM_ALL_PL_NUM];
    private int[] MtcSendOffEmTbl = new int[GAME_TEAM_ALL_PL_NUM];
    /// <summary>
    /// One send-off counter per team, each starting at 0.
    /// </summary>
    private int[] MtcSendOffCtr = new int[GAME_TEAM_NUM];
    private float MtcEmChgTime;
    /// <summary>
    /// Both lists start empty.
    /// </summary>
    private List<MtcChgDataClass> MtcChgData = new List<MtcChgDataClass>();
    private List<MtcChgCPUDataClass> MtcChgCpuBncData = new List<MtcChgCPUDataClass>();
    private int[] MtcChgCPUTmIndexes = new int[GAME_TEAM_ALL_PL_NUM];

    //----------------------------------------------------------------------------------------------------
    //デモ用ボール／リトライ用プレイヤー
    private GameObject[] MtcDemoBalls = new GameObject[10];
    private BallScript[] MtcBallScrs = new BallScript[10];
    /// <summary>
    /// 32 equals 2 × GAME_TEAM_ALL_PL_NUM, room for both teams' 16 players, but it is written as a
    /// literal.
    /// </summary>
    private GameObject[] MtcRtyTmpPlGos = new GameObject[32];
    private GameObject[] MtcRtyCachePlGos = new GameObject[32];
    public Soccer.UIScene.UI_InGame uiInGame;
    /// <summary>
    /// Flag arrays of 24 and 2 entries. Bool elements start false.
    /// </summary>
    private bool[] MtcMuiFlags = new bool[24];
    private bool[] MtcMefFlags = new bool[2];

    private const int MTC_MAX_SCORE = 99;
    private const float MTC_OPEN_DEMO_TIME = 12.0f;
    private const float MTC_START_KICKOFF_MUI_DISP_TIME = 1.4f;
    private const float MTC_START_MUI_DISP_TIME = 1.5f;
    private const float MTC_BLOST_MUI_DISP_TIME = 1.2f;
    private const float MTC_GOAL_DEMO_WAIT = 0.75f;
    private const float MTC_START_WAIT = 0.7f;
    private const float MTC_RESULT_SHOW_TIMING = 3.2f;
    private const float MTC_ENDDEMO_DIST_TIME1 = 2.5f;
    private const float MTC_ENDDEMO_DIST_TIME2 = 4.2f;
    private const float MTC_FOUL_MODELUI_TIME0 = 0.4f;
    private const float MTC_FOUL_MODELUI_TIME = 2.2f;
    private const float MTC_COATCHG_WAIT_TIME = 3.0f;
    private const float MTC_GOAL_TIME_WAIT = 2.5f;
    private const float MTC_CPU_CHG_WAIT = 30.0f;
    private const float MTC_CPU_CHG_STMN = 0.3f;
    private const int MTC_GOAL_LOG_NUM = 16;
    /// <summary>
    /// Declared after its first use in the half-demo arrays, which is legal because it is a const.
    /// </summary>
    private const int MTC_HALFDEMO_PL_NUM = 4;

    /// <summary>
    /// 練習モード難易度最大値
    /// </summary>
    public const int TRAINING_DIFFICULT_MAX = 5;

    private const float FADE_TIME = 0.2f;

    //指定ボールで遊べる最大数
    private const int TrnBallNum = 6;

    //--------------------------------------------------------------------
    //練習
    //--------------------------------------------------------------------
    public TRAINING_PATTERN trainingPattern;
    private Training.InputParam mTrainigInputParam;
    private Training.OutputParam mTrainingOutputParam;
    private TrainingBase training;
    private Training.UI.TrainingUI trainingUI;
    private TrainingConditions trainingCondition;
    private TrainingGalleryModule trainingGallery;
    public bool formAllThrowInFlag;
    private List<BallScript> TrnBallList = new List<BallScript>();

    //--------------------------------------------------------------------
    //チュートリアル基本定義
    //--------------------------------------------------------------------

    //ボール保持者
    private const int TUTO_PL0 = 0;
    private const int TUTO_PL1 = 1;
    private const int TUTO_PL2 = 2;

    //ディフェンダー
    private const int TUTO_EM0 = 0;
    private const int TUTO_EM1 = 2;

    //------------------------------------------
    //コンテンツ数
    public const int CONTENTS_MAX = 4;
    //------------------------------------------

    private const int TutorialActionSkillNo = 140;

    [SerializeField]private GameObject PlayerChangeDemoUI_prefab;

    //--
    private const float MTC_SET_WALL_SIZE = 0.7f;
    //----------------------------------------------------------------------

    //--------------------------------------------------------------------
    //チュートリアル状態
    //--------------------------------------------------------------------
    private TMAIN_PHASE TMainPhase0;
    private int TMainPhase1;
    private TUTO_PHASE TutoPhase0;
    private int TutoPhase1;
    private int TutoPhase2;
    private int TutoPhase3;
    private float TutoTimer0;
    private float TutoTimer1;
    private float TutoTimer2;
    private bool TutoPauseEnable;

    //--------------------------------------------------------------------------------------------------
    //チュートリアルボール定義
    //--------------------------------------------------------------------------------------------------
    //Ball_St位置にそのまま置くいつもの
    private GameObject TutoBallGo0;
    private BallScript TutoBallScr0;

    //センタリング用
    private GameObject TutoBallGo1;
    private BallScript TutoBallScr1;
    //ロング用
    private GameObject TutoBallGo2;
    private BallScript TutoBallScr2;
    //アクション用
    private GameObject TutoBallGo3;
    private BallScript TutoBallScr3;

    public Soccer.UIScene.UI_InGameTuto uiInGameTuto;
    //--------------------------------------------------------------------
    //チュートリアルUI
    private UI_MsgDialog TutoMsgDialog;
    private TutoUIScript TutoGameUIScr;
    //チュートリアル用フラグ郡
    private bool TutoGeneralFlag0;
    private bool TutoActSklCkPhase;
    private bool TutoActSklOnTrg;
    private bool TutoActSklOk;
    private bool TutoDlgCbFlag;
    private float TutoSoundTime;
    private string TutoSoundCode;
    private float TutoModelUITimer;
    private ModelUIManager.ModelType TutoModelUIType;
    private bool TutoModelUIBusy;

    private bool TutoOptAdvFlag;
    private int TutoKickInfoId;
    private int TutoBallCtr;
    private int TutoKickWkCtr;
    private int TutoKickSkCtr;

    private string TutoTmpMsg;

    private float TutoRunTimer;
    private bool TutoRunFlag;
    //--
    private const float DialogTapDelay = 1f;
    private const float DialogDelay = 2f;
    //------------------------------------------
    //各原因の名前を生成
    private string[] TutoTeamName = new string[GAME_TEAM_NUM];
    /// <summary>
    /// Explicitly set to false, the same as the bool default.
    /// </summary>
    private bool ShootCoroutineFlag = false;
    private bool KickCoroutineFlag = false;

    //--------------------------------------------------------------------
    //チェンジプレイヤー用ＩＤ
    private CHANGE_PLAYER_ID ChangePlayerID;

    //--------------------------------------------------------------------

    //チェンジプレイヤー用
    private CpuChangePlayerData ChangePlayerData = new CpuChangePlayerData();
    private List<int> m_p_changeList = new List<int>();
    //
    private int ChgEmNumRemainTmp;
    private int ChgCpuBncDataCountTmp;
    //--------------------------------------------------------------------
    //マッチ内チェンジプレイヤー
    private bool MtcTmpAtrbShoot;
    private int MtcTmpActSklNo;
    private PlayerScript.SET_KICK_TYPE MtcTmpStPlyType;
    private bool MtcTmpDrctFlag;
    private bool MtcTmpAtrbTPCent;

    //----------------------------------------------------------------------------------------------------
    private GameObject[,] MtcResultDemoPlayer;
    private ShadowScript[,] MtcResultDemoShadow;

    //----------------------------------------------------------------------------------------------------
    //リザルトポイント表示
    private int ResultDemoTechSubPoint = 0;
    /// <summary>
    /// readonly, not const, so each instance holds its own 300, which can be assigned only in this
    /// declaration or in a constructor.
    /// </summary>
    private readonly int RESULT_DEMO_TECH_SUB_TIME = 300;

    //----------------------------------------------------------------------------------------------------
    //ゴールテックメソッド（Add-on）
    private int continue_dia;

    //--------------------
    //アクションスキル用
    private bool TutoActSkil_InitFlag;
    private int TutoKickExp_TpCtr;
    private float TutoKickOpe_NtTime;

    private float TutoShoot_NtTime;//キック演出用時間測定(オブジェクト間測定バ)＝１．２ｓが
    private float TutoShoot_Timer;
    private bool TutoShoot_EndFlag;
    private float TutoShoot_BallErTimer;

    /// <summary>
    /// A float that starts at 0 until assigned.
    /// </summary>
    private float TutoPtcAreaBackPos;
}
