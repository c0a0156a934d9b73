/*
 * Runs the town screen as one MonoBehaviour. Open clears the scene containers, then chains four
 * asynchronous steps: user data from the server, master data from the model cache, a batched
 * asset-bundle load, and Init. Each step starts only from the previous step's callback. After
 * that, Update reads the controller state and dispatches on a two-level phase pair: mPhase0 picks
 * the mode and mPhase1 the step inside it, so demos such as land level-up, building level-up,
 * character talk, combination and league rank-up advance one step per frame. Server lists live in
 * fields that request callbacks overwrite, while TownObj and TownChr components hold the on-screen
 * state. Touch is gated by mNoTouch3DArea and by the EventSystem switch in SetUserInputEnable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using Soccer.UIScene;

/// <summary>
/// Public m-prefixed fields hold the loaded server and master data. The Send* methods post a change
/// to the server and fold the reply back into those fields before they run the caller's callback.
/// </summary>
public class Town : MonoBehaviour
{
    public const int TOWN_MISSION_STATUS_NEW = 0;
    public const int TOWN_MISSION_STATUS_WORKING = 1;
    public const int TOWN_MISSION_STATUS_CLEARED = 2;

    /// <summary>
    /// Seconds LvupTObj waits in phase 5 after the model reaches full height, and also the length
    /// of the BGM mute started when the model switches. DemoCombination reuses it as the wait after
    /// the removal animations are scheduled.
    /// </summary>
    private const float TOBJBUILD_WAIT_TIME = 1.5f;

    /// <summary>
    /// Awake copies this into mTownConf; the rest of the class reads the camera arrays and the
    /// managerAppear flag through mTownConf.
    /// </summary>
    [SerializeField]
    public TownConfig townConfig;

    [SerializeField]
    private GameObject effCoin;

    /// <summary>
    /// CreateConstructEffect matches prefab names against a "WxH" string and falls back to element
    /// 0, so this array must hold at least one prefab.
    /// </summary>
    [SerializeField]
    private GameObject[] effFacls;

    [SerializeField]
    private GameObject effKamiFubuki;

    /// <summary>
    /// CreateCombinationRemoveEffect matches prefab names against "WxH"; an empty array makes that
    /// method return null.
    /// </summary>
    [SerializeField]
    private GameObject[] effCombinationRemoves;

    [SerializeField]
    private GameObject effTapItem;

    /// <summary>
    /// Replaced wholesale by most server replies (build, pickup, carpenter, complete, bulk money).
    /// In friend-town mode it is the viewer's own user, while mTargetUser is the friend whose town
    /// is shown.
    /// </summary>
    [System.NonSerialized]
    public UserModel.Param mUser;

    [System.NonSerialized]
    public UserModel.Param mTargetUser; // なければnull

    /// <summary>
    /// Filled only by the own-town load. GetItemParam scans this list linearly to resolve item
    /// names for missing-item messages.
    /// </summary>
    [System.NonSerialized]
    public List<ItemModelAbstract.Param> mItems;

    /// <summary>
    /// Own-town only. GetUserItem scans it. SendRequestBuild replaces single entries in place by
    /// ItemId, and UpdateUserItem swaps the whole list.
    /// </summary>
    [System.NonSerialized]
    public List<UserItemModelAbstract.Param> mUserItems;

    /// <summary>
    /// Team members of the town owner. Character loading picks the starting members shown in town
    /// from this list.
    /// </summary>
    [System.NonSerialized]
    public List<PersonCustomModel.Param> mPersons;

    /// <summary>
    /// Master copy of every user building (placed, stored or combined). UpdateLocalUserTownBuilding
    /// and RemoveLocalUserTownBuilding keep it in step with the server, and most lookups in this
    /// class scan it.
    /// </summary>
    [System.NonSerialized]
    public List<UserTownBuildingModel.Param> mListUserBuildParam;

    /// <summary>
    /// Set to a list on every successful load, empty in friend-town mode, so GetCombinationData can
    /// iterate it. Complete, level-up and combination replies replace it only when they carry a
    /// non-null list.
    /// </summary>
    [System.NonSerialized]
    public List<TownBuildingCombinationModel.Param> mListTownBuildingCombinations;

    /// <summary>
    /// Master tap-item definitions; GetTapItem resolves them by Id and LoadTownTreasure needs both
    /// tap lists to be non-null.
    /// </summary>
    [System.NonSerialized]
    public List<TapItemObjectModelAbstract.Param> mListTapItemObjects;

    [System.NonSerialized]
    public List<UserTapItemObjectModelAbstract.Param> mListUserTapItemObjects;	

    /// <summary>
    /// Copied from the master data in SetTownMasterData; nothing else in this class reads it.
    /// </summary>
    [System.NonSerialized]
    public int mCarpenterNumMax;

    /// <summary>
    /// Three entries filled from the master fields cap3, cap4 and cap5, in that order.
    /// </summary>
    [System.NonSerialized]
    public int[] mAddCarpenterNeed = new int[3];

    /// <summary>
    /// Indexed by land level minus one, clamped at 0, in TownChrABLoad and CreateTownChr to get
    /// character counts per land level.
    /// </summary>
    [System.NonSerialized]
    public List<TownLevelModelAbstract.Param> mTownLevels;

    [System.NonSerialized]
    public int mCompleteCrystalPerSecond;

    [System.NonSerialized]
    public List<TownBuildingCategoryModelAbstract.Param> mBuildingCategoryParam;

    [System.NonSerialized]
    public List<TownBuildingModelAbstract.Param> mBuildingParam;

    [System.NonSerialized]
    public List<TownBuildingLevelModel.Param> mBuildingLevelParam;
	
	/// <summary>
	/// One entry per building id after the filtering in SetTownMasterData. IsLevelupOk and
	/// GetBuildingAbleLevel read the maximum buildable level from here.
	/// </summary>
	public List<TownBuildableModelAbstract.Param> mBuildableParam;
	
	/// <summary>
	/// Unfiltered master list. GetRequireLevel reads it to find the user level needed for the next
	/// building level, and TownIconABLoad reads it to queue icons.
	/// </summary>
	public List<TownBuildableModelAbstract.Param> mBuildableParamAll;

    [System.NonSerialized]
    public List<TownModelLoadModelAbstract.Param> mModelLoadParam;

    [SerializeField]
    public  GameObject cupIconScrGo;

    /// <summary>
    /// Together with mMaxFollowNum and mMaxTownMoney, this is refreshed from every build, pickup,
    /// complete and level-up reply, and GetTownBonus copies it out.
    /// </summary>
    [System.NonSerialized]
    public int mMaxCardNum;

    [System.NonSerialized]
    public int mMaxFollowNum;

    [System.NonSerialized]
    public int mMaxTownMoney;

    /// <summary>
    /// Per-row stat bonuses from the server. GetTownBonus reads rows 0 to 3 and columns 0 to 5, so
    /// each row needs at least six values.
    /// </summary>
    [System.NonSerialized]
    public List<List<float>> mTownBonusParams;

    [System.NonSerialized]
    public List<HomeModelAbstract.Param> mTownHomes;

    /// <summary>
    /// The home whose Id equals the shown user's HomeId. List.Find leaves it null when none
    /// matches. ChrTapMsg sends its Id with the balloon request.
    /// </summary>
    [System.NonSerialized]
    public HomeModelAbstract.Param mTownHome;

    [System.NonSerialized]
    public List<TownVacantModelAbstract.Param> mTownVacantList;

    [System.NonSerialized]
    public List<TownNavigationModel.Param> mTownNavigationList; // 街成長度

    /// <summary>
    /// Stays -1 unless the own-town load sets it from the user's stadium building id.
    /// </summary>
    [System.NonSerialized]
    public long mHomeStadiumUserBuildingId = -1;

    /// <summary>
    /// 0 means no rank-up demo. Ranks 6 to 8 select the special demo with airship, balloon and
    /// gathered characters. DbgLeagueRankupCheck can override it from dbgRankLv.
    /// </summary>
    [System.NonSerialized]
    public int mTownEmotionLeagueRank;

    [System.NonSerialized]
    public List<string> mTownEmotionLeagueNews;

    /// <summary>
    /// Request flag set by GoFriendTown and read by the next LoadTownUserData. It is static, so it
    /// survives the scene reload that ChangeScene triggers.
    /// </summary>
    public static bool isFriendTown = false;
    /// <summary>
    /// Snapshot of isFriendTown taken at load time. Input and UI code branch on this copy, so
    /// resetting isFriendTown does not change the town already shown.
    /// </summary>
    public static bool isFriendTownCurr = false;
    /// <summary>
    /// Only used when isFriendTown is set; GoFriendTown writes it before reloading the scene.
    /// </summary>
    public static long friendTownUserId = 1;

    /// <summary>
    /// When positive, DbgLeagueRankupCheck copies it over mTownEmotionLeagueRank.
    /// </summary>
    public static int dbgRankLv = 0;
    public static int dbgLandLv = 0;

    /// <summary>
    /// Team of the shown town. Mascot, cheerleader, coach and bear model ids for the character load
    /// come from it.
    /// </summary>
    private TeamModel.Param mStayTownTeam;
	
	public int mStatusTotalValue = 0;
	
	/// <summary>
	/// Person id whose character gets a captain mark in TownChrABLoad; the friend-town load sets it
	/// to 0, so no mark is shown there.
	/// </summary>
	public int mLeaderPersonId = 0;

    [SerializeField]
    private Material mWaterMaterial;

    /// <summary>
    /// Delayed-callback helper added in Awake. Touch is re-enabled through it a short time after
    /// dialogs close.
    /// </summary>
    private WaitAndRun mWar;

    public bool isFriendMutual = false;

    /// <summary>
    /// Same flag as mNoTouch3DArea. While true, the object, character, balloon and treasure touch
    /// checks and the coin batching all return early.
    /// </summary>
    public bool NoTouch3dArea {
        get { return mNoTouch3DArea; }
        set { mNoTouch3DArea = value; }
    }

    /// <summary>
    /// Top-level mode read by PhaseMove each frame. DB_LOAD, INIT and TUTORIAL have no handler and
    /// just idle. IsPhaseInGame relies on the declaration order, treating every mode after INIT as
    /// in-game.
    /// </summary>
    public enum MainPhase
    {
        DB_LOAD = 0,
        INIT,
        CAMERA_DEMO,
        IN_GAME,
        TUTORIAL,
        LVUP_LAND,
        LVUP_TOBJ,
        CHR_TAP_MSG,
        DEMO_LEAGUE_LANKUP,
        DEMO_COMBINATION,
    }

    /// <summary>
    /// Mode and step pair. SetPhase writes both, and the phase methods advance mPhase1. Values such
    /// as 10, 100 and 1000 park a phase until an async callback writes the next step.
    /// </summary>
    private MainPhase mPhase0 = MainPhase.DB_LOAD;
    private int mPhase1 = 0;
    /// <summary>
    /// Shared stopwatch for the phase methods; each phase either counts it up from 0 or down from a
    /// preset value.
    /// </summary>
    private float mTimer1;

    /*******************************************************/
    /*    work field.    　　　　　　　　　　　　　　　     */
    /*******************************************************/

    private TownCamera mCamScr;
    private TownController mCtrlScr;

    /// <summary>
    /// Refreshed at the start of each Update before PhaseMove, so all touch checks in a frame see
    /// the same controller snapshot.
    /// </summary>
    private TownCtrlState mCtrlState;

    /// <summary>
    /// Filled once by CreateTownChr. UpdateTownChrInfos walks it one entry per frame, and
    /// InitRankupWaitChrs sorts it into the demo lists.
    /// </summary>
    private List<TownChr> mListTownChrs;

    private MovCursor mMovCurScr;

    /// <summary>
    /// TownObj components currently in the scene. Standby and combined buildings have no entry here
    /// even though mListUserBuildParam lists them.
    /// </summary>
    private List<TownObj> mListTownObj = new List<TownObj>();

    /// <summary>
    /// Vacant lots that IsBuild accepts as building space. LoadNaviPoint fills it, and a complete
    /// reply that carries vacants rebuilds it.
    /// </summary>
    private List<Vacant> mListVacant = new List<Vacant>();

    /// <summary>
    /// mOldSelectedTownObj keeps the previous selection after SelectTownObject switches it, for
    /// GetOldSelectTownObject.
    /// </summary>
    private TownObj mSelectedTownObj = null;
    private TownObj mOldSelectedTownObj = null;

    /// <summary>
    /// Grid cell under the current touch, recomputed by UpdateTouchedGrid each in-game frame. It is
    /// null when nothing is touched or the touch misses the grid.
    /// </summary>
    private Grid mTouchedGridPos = null;
    /// <summary>
    /// Starts true so no 3D touch is accepted until something clears it through Set3dNoTouch or a
    /// dialog callback.
    /// </summary>
    private bool mNoTouch3DArea = true;

    /// <summary>
    /// Root container created by ClearAll, with Obj, Land and Chr children for buildings, the land
    /// model and characters.
    /// </summary>
    private GameObject mTObjsGo;
    private GameObject mTObjsObjGo;
    private GameObject mTObjsLandGo;
    private GameObject mTObjsChrGo;

    private GameObject mLandGo;

    private GameObject mSpUIGo;
    private TownSpUI mSpUIScr;

    private GameObject mOthersGo;

    /// <summary>
    /// Looping environment sound started in Init; Close fades it out over 0.2 seconds and drops the
    /// reference.
    /// </summary>
    private indigo.SoundManager.SoundSource mEnvLoopSe = null;

    private TownConfig mTownConf;

    /// <summary>
    /// mChrLoadDataMat groups load requests by model manager slot: 0 holds mascots, cheerleaders
    /// and coach, 1 holds players, 2 holds the bear. mChrLoadData is the flattened list that Close
    /// unloads.
    /// </summary>
    private List<CharaLoadData> mChrLoadData = new List<CharaLoadData>();
    private List<List<CharaLoadData>> mChrLoadDataMat = new List<List<CharaLoadData>>();
    private List<GameObject> mListManagers = new List<GameObject>();
    private List<GameObject> mListRepoters = new List<GameObject>();

    /// <summary>
    /// Scratch grid for IsBuild's cell-by-cell test, sized to the building's GridX by GridZ on each
    /// call that reaches that test.
    /// </summary>
    private bool[,] mBuildCheckBuf;
    /// <summary>
    /// Cache of the highest master level per building id, filled lazily by IsLevelMax. Ids with no
    /// level rows are never stored.
    /// </summary>
    private Dictionary<int, int> mDicLevelMax = new Dictionary<int, int>();
    /// <summary>
    /// Number of buildings under construction, recomputed only when GetCurrBuildCount is called
    /// with doUpdate set.
    /// </summary>
    private int mCurrBuildCount;

    public int overwriteBuildingModel = -1;

    /// <summary>
    /// Confetti instance parented to the camera; SetKamifubuki creates or destroys it and never
    /// makes a second one.
    /// </summary>
    private GameObject mKamiFubukiEffGo;

    /// <summary>
    /// mNextLvLandGo holds the uninstantiated land asset loaded by LvupLand phase 0.
    /// mLvupTargetTownObj is the building whose level-up LvupTObj is animating.
    /// </summary>
    private GameObject mNextLvLandGo;
    private TownObj mLvupTargetTownObj;

    /*******************************************************/
    /*    Base method.  　　　　　　　　　　　　　　　　     */
    /*******************************************************/

    private MaterialBinder mMatBinder;

    public TownConfig TownConfig { get { return mTownConf; } }
    public MaterialBinder MatBinder { get { return mMatBinder; } }

    // 街クエストに見えている赤丸、Update
    private bool mUpdateTownMissionBadge = false;
    /// <summary>
    /// Read and written by other scripts and set true after server replies that can change mission
    /// progress, such as bulk money and complete.
    /// </summary>
    public bool IsUpdateTownMissionBadge
    {
        get { return mUpdateTownMissionBadge; }
        set { mUpdateTownMissionBadge = value; }
    }

    /// <summary>
    /// Created in Init after characters are ready.
    /// </summary>
    private UI_TownMenuDialog mTownMenuDialog = null;

    // イベントバナー
    private List<EventBannerData> event_banner_data_list = null;
    /// <summary>
    /// Created in Init only when the own-town load returned banners; Close destroys its GameObject.
    /// </summary>
    public UI_TownEventBannerDialog mTownEventBannerDialog = null;

    // ニュース
    [SerializeField]
    private int mCurrNewsIndex = 0;
    /// <summary>
    /// Index into ListNewsString; Awake resets it to 0.
    /// </summary>
    public int CurrNewsIndex
    {
        get { return mCurrNewsIndex; }
        set { mCurrNewsIndex = value; }
    }

    [SerializeField]
    private List<string> mListNewsString = new List<string>();
    /// <summary>
    /// Rank-up news lines are appended here by InitLeagueRankupTelop.
    /// </summary>
    public List<string> ListNewsString { get { return mListNewsString; } }

    /// <summary>
    /// イベントデモ再生中である
    /// </summary>
    private bool mIsCompleteDemoNow = false;
    /// <summary>
    /// While true, CheckInGameSkipUpdate keeps skipping in-game input. The level-up demos clear it
    /// when they finish.
    /// </summary>
    public bool IsCompleteDemoNow
    {
        get { return mIsCompleteDemoNow; }
        set { mIsCompleteDemoNow = value; }
    }

    public GameObject GetSpuiGo()
    {
        return mSpUIGo;
    }

    /// <summary>
    /// Entry point of a town visit. ClearAll resets the containers and phase first. A new
    /// MaterialBinder with capacity 256 then backs all building materials. The nested callbacks
    /// enforce that master data, resources and Init run only after user data has arrived, because
    /// each later step reads fields the earlier one filled.
    /// </summary>
    public void Open()
    {
        ClearAll();

        mMatBinder = gameObject.AddComponent<MaterialBinder>();
        mMatBinder.Init(256);

        LoadTownUserData(() =>
        {
            LoadTownMasterData(() =>
            {
                CheckTownResource(() =>
                {
                    Init();
                });
            });
        });
    }

    /// <summary>
    /// Blocking (noTouch true) takes effect at once. Unblocking only acts while currently blocked,
    /// either at once with forceSet or after wait seconds through mWar; a later block call does not
    /// cancel a pending unblock.
    /// </summary>
    public void Set3dNoTouch(bool noTouch = true, float wait = 0.1f, bool forceSet = false)
    {
        if (noTouch)
        {
            mNoTouch3DArea = true;
        }
        else if (mNoTouch3DArea)
        {
            if (forceSet)
            {
                mNoTouch3DArea = false;
            }
            else {
                mWar.Play(wait, () =>
                {
                    mNoTouch3DArea = false;
                });
            }
        }
    }

    /// <summary>
    /// Blocks touch now and unblocks it wait seconds later. This stops the tap that opened
    /// something from also reaching the 3D town in the same or next frames.
    /// </summary>
    public void Set3dNoTouchASecond(float wait = 0.1f)
    {
        Set3dNoTouch(true, 0.1f, false);
        Set3dNoTouch(false, wait, false);
    }

    /// <summary>
    /// Looks up scene objects by name (TownCamera, Controller, MovCursor, SpUI, Others); they must
    /// exist before this runs, because GetComponent is called on the Find result directly. It also
    /// adds the texture cache, navigation and WaitAndRun helpers used later.
    /// </summary>
    private void Awake()
    {
        gameObject.AddComponent<Tex2DCache>();
        Tex2DCache.noImagePath = "Town/town/no_model/no_model_tex";

        gameObject.AddComponent<Navi>();

        GameObject tmpGo;

        tmpGo = GameObject.Find("TownCamera");
        mCamScr = tmpGo.GetComponent<TownCamera>();

        tmpGo = GameObject.Find("Controller");
        mCtrlScr = tmpGo.GetComponent<TownController>();

        tmpGo = GameObject.Find("MovCursor");
        mMovCurScr = tmpGo.GetComponent<MovCursor>();

        mSpUIGo = GameObject.Find("SpUI");
        mSpUIScr = mSpUIGo.GetComponent<TownSpUI>();

        mOthersGo = GameObject.Find("Others");

        mTownConf = townConfig;

        mWar = gameObject.AddComponent<WaitAndRun>();
        
        mCurrNewsIndex = 0;
    }
    /// <summary>
    /// Builds the normal character load list from the land level's counts and the team's models,
    /// then queues the models and, if configured, the manager. The three group lists are appended
    /// to mChrLoadDataMat, and CreateTownChr later reads indices 0 to 2.
    /// </summary>
    private void TownChrABLoad()
    {
        mChrLoadData.Clear();
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        // GetLandLevel returns -1 without a club house and at least 1 otherwise. Subtracting one
        // and clamping at 0 makes land level 1 and "no club house" both read mTownLevels[0].
        int landLevel = GetLandLevel() - 1;
        Soccer.Common.TownLevelModelAbstract.Param landLevelParam = mTownLevels[(landLevel < 0 ? 0 : landLevel)];
        UserModel.Param stayTownUser = GetStayTownUser();

        // マスコット
        if (0 < landLevelParam.MascotNum && mStayTownTeam.MascotType != (int)TeamModel.MascotType.NONE)
        {
			// Adds MascotNum copies of the same mascot model, so a level with MascotNum 2 shows
			// two identical mascots.
			for (int i = 0; i < landLevelParam.MascotNum; i++)
			{
				mChrLoadDataMat[0].Add(new ChrLdDataMas(mStayTownTeam.MascotModelId, CharaLoadData.CharaAnimType.Town));
			}
        }
        // チアリーダー
        if (0 < landLevelParam.CheerLeaderNum)
        {
            // Spreads cheerleader part numbers over six slots using integer division. Example: 3
            // cheerleaders give a step of 2 and parts 1, 3, 5; 4 give a step of 1 and parts 1, 2,
            // 3, 4.
            int partNoAdder = 6 / landLevelParam.CheerLeaderNum;
            for (int i = 0; i < landLevelParam.CheerLeaderNum; i++)
            {
                mChrLoadDataMat[0].Add(new CharaLoadDataCheerLeader(stayTownUser.TeamId, (partNoAdder * i) + 1, 1, CharaLoadData.CharaAnimType.Cheer));
            }
        }
        // 監督
        if (0 < landLevelParam.SupervisionNum && 0 < mStayTownTeam.SupervisionModelId)
        {
            // Only one coach is added, however large SupervisionNum is, and only when the team has
            // a coach model id above 0.
            mChrLoadDataMat[0].Add(new CharaLoadDataCoach((CharaLoadDataCoach.BodyType)mStayTownTeam.SupervisionModelBodyType, mStayTownTeam.SupervisionModelId, mStayTownTeam.SupervisionModelBodyTextureId, CharaLoadData.CharaAnimType.Town));
        }
        // ベア
        if (0 < mStayTownTeam.BearModelId)
        {
			// The bear goes into group 2 so it loads through its own model manager slot, apart
			// from other mascots.
			mChrLoadDataMat[2].Add(new ChrLdDataMas(mStayTownTeam.BearModelId, CharaLoadData.CharaAnimType.Town));
        }

        // 選手の中からランダムに選んでロードする
        List<Soccer.Common.PersonCustomModel.Param> choicePersonList = new List<Soccer.Common.PersonCustomModel.Param>();
        // Works on a copy so picked persons can be removed without changing mPersons.
        for (int i = 0, iMax = mPersons.Count; i < iMax; i++)
        {
            choicePersonList.Add(mPersons[i]);
        }

        // Picks StartingMemberNum distinct persons at random. The loop stops early once i reaches
        // the roster size, so a roster of 3 with StartingMemberNum 5 loads 3.
        for (int i = 0; i < landLevelParam.StartingMemberNum; i++)
        {
            if (mPersons.Count <= i)
            {
                // 選手が少ないとおかしくなる
                break;
            }
            Soccer.Common.PersonCustomModel.Param ranpick = choicePersonList[UnityEngine.Random.Range(0, choicePersonList.Count)];
            choicePersonList.Remove(ranpick);
            // Position 4 is loaded through the GK loader and every other position through the
            // field-player loader, each with its own captain mark field.
            if (ranpick.Position == 4)
            {
                // The captain mark is passed only for the person whose Id equals mLeaderPersonId;
                // everyone else gets 0.
                mChrLoadDataMat[1].Add(new CharaLoadDataGK(ranpick, (mLeaderPersonId == ranpick.Id ? ranpick.captainMarkNoGK : 0), true, CharaLoadData.CharaAnimType.Town));
            }
            else
            {
                mChrLoadDataMat[1].Add(new CharaLoadDataPlayer(ranpick, (mLeaderPersonId == ranpick.Id ? ranpick.captainMarkNoFP : 0), true, CharaLoadData.CharaAnimType.Town));
            }
        }


        // The flattened order (group 0, then 1, then 2) must match the order of the groups in
        // mChrLoadDataMat, since both describe the same models.
        mChrLoadData.AddRange(mChrLoadDataMat[0]);
        mChrLoadData.AddRange(mChrLoadDataMat[1]);
        mChrLoadData.AddRange(mChrLoadDataMat[2]);

        // Only queues the loads; the models are fetched in CreateTownChr through LoadModels per
        // group.
        ChrModelManager.I.LoadCollectAppend(mChrLoadData, () =>
        {

        });

        // The manager model is loaded only when the town config enables it, and the result is
        // collected in mListManagers for CreateTownChr to wrap as a TownChr.
        if (mTownConf.managerAppear)
        {

        LoadAndSetManagerChr(stayTownUser.TeamId, 1, result =>
        {
            mListManagers.Add(result);
        });

        }

    }
    /// <summary>
    /// Rank-up variant of TownChrABLoad for the special demo. It ignores land-level counts, always
    /// adds the mascot (if the team has one) and the bear, and adds reporter 2 plus managers 1 to 3
    /// for the gathering scene.
    /// </summary>
    private void TownChrABLoadRankUp()
    {
        mChrLoadData.Clear();
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        mChrLoadDataMat.Add(new List<CharaLoadData>());
        UserModel.Param stayTownUser = GetStayTownUser();

        // マスコット
        if (mStayTownTeam.MascotType != (int)TeamModel.MascotType.NONE)
        {
			mChrLoadDataMat[0].Add(new ChrLdDataMas(mStayTownTeam.MascotModelId, CharaLoadData.CharaAnimType.Town));
        }
        // ベア
        if (0 < mStayTownTeam.BearModelId)
        {
			mChrLoadDataMat[2].Add(new ChrLdDataMas(mStayTownTeam.BearModelId, CharaLoadData.CharaAnimType.Town));
        }


        // 先頭３名
		for (int i = 0; i < 3; i++)
        {
            if (mPersons.Count <= i)
            {
                // 選手が少ないとおかしくなる
                break;
            }

            // Takes the first three persons in roster order rather than random ones and gives none
            // a captain mark, so the line-up is fixed for the demo.
            var ranpick = mPersons[i];
            if (ranpick.Position == 4)
            {
                mChrLoadDataMat[1].Add(new CharaLoadDataGK(ranpick, 0, true, CharaLoadData.CharaAnimType.Town));
            }
            else
            {
				mChrLoadDataMat[1].Add(new CharaLoadDataPlayer(ranpick, 0, true, CharaLoadData.CharaAnimType.Town));
            }
        }


        mChrLoadData.AddRange(mChrLoadDataMat[0]);
        mChrLoadData.AddRange(mChrLoadDataMat[1]);
        mChrLoadData.AddRange(mChrLoadDataMat[2]);

        ChrModelManager.I.LoadCollectAppend(mChrLoadData, () =>
        {

        });

        // Reporter and managers load through the shared bundle collect. Their callbacks append to
        // mListReporters and mListManagers, which CreateTownChr converts into characters.
        LoadAndSetRepoterChr(2, result =>
        {
            mListRepoters.Add(result);
        });
        LoadAndSetManagerChr(stayTownUser.TeamId, 1, result =>
        {
            mListManagers.Add(result);
        });
        LoadAndSetManagerChr(stayTownUser.TeamId, 2, result =>
        {
            mListManagers.Add(result);
        });
        LoadAndSetManagerChr(stayTownUser.TeamId, 3, result =>
        {
            mListManagers.Add(result);
        });
    }

    /// <summary>
    /// Copies the town master model from the scene data into fields once the user model is
    /// available. The user level is needed to filter buildables, so the callback runs only inside
    /// the cache Get.
    /// </summary>
    private void SetTownMasterData(System.Action callback)
    {
        AjaxTownController.Master.Model.Param apiResult = DataManager.I.SceneData.TownMasterModel;

		ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get((user) =>{

		    mCarpenterNumMax = apiResult.carpenterNumMax;
		    mBuildingCategoryParam = apiResult.townBuildingCategories;
		    mBuildingParam = apiResult.townBuildings;

            mBuildingLevelParam = apiResult.townBuildingLevels;
            mModelLoadParam = apiResult.townModelLoads;

		    mCompleteCrystalPerSecond = apiResult.completeCrystalPerSecond;
		    // Example: if cap3, cap4 and cap5 are 10, 20 and 30, mAddCarpenterNeed becomes [10,
		    // 20, 30].
		    mAddCarpenterNeed[0] = apiResult.cap3;
		    mAddCarpenterNeed[1] = apiResult.cap4;
		    mAddCarpenterNeed[2] = apiResult.cap5;
		    mTownLevels = apiResult.townLevels;

			mBuildableParamAll = apiResult.townBuildables;

			// -------------------------------------------------------------
			// mBuildableParam > townBuildables 要素のレベル、建築数などの最適化
			// -------------------------------------------------------------
		    int count = 0;
		    // Reduces the buildable table to one row per BuildingId, considering only rows the
		    // user's level already unlocks.
		    count = apiResult.townBuildables.Count;
		    Dictionary<int, TownBuildableModelAbstract.Param> dicBuildable = new Dictionary<int, TownBuildableModelAbstract.Param>(count);
		    for (int i = 0; i < count; ++i)
		    {
		        TownBuildableModelAbstract.Param currParam = apiResult.townBuildables[i];
                // Rows whose Level (required user level) is above the user's level are skipped. A
                // user at level 5 never sees a row requiring level 6.
                if (currParam.Level > user.Level)
                {
                    continue;
                }
		        if (dicBuildable.ContainsKey(currParam.BuildingId))
		        {
					// A later row replaces the kept one if either its BuildingLevel or its
					// BuildingNum is larger. Example: kept (level 3, num 1) and new (level 2, num
					// 2) is replaced, because num 2 > 1.
					if (dicBuildable[currParam.BuildingId].BuildingLevel < currParam.BuildingLevel || 
                        dicBuildable[currParam.BuildingId].BuildingNum < currParam.BuildingNum)
                    {
		                dicBuildable[currParam.BuildingId] = currParam;
		            }
		        }
		        else
		        {
		            dicBuildable[currParam.BuildingId] = currParam;
		        }
		    }
		    // Dictionary value order carries no meaning, so code reading mBuildableParam must
		    // search by BuildingId rather than rely on position.
		    mBuildableParam = new List<TownBuildableModelAbstract.Param>(dicBuildable.Values);

            callback.Invoke();

		},false);
    }
    /// <summary>
    /// Thin wrapper so Open can chain load steps uniformly.
    /// </summary>
    private void LoadTownMasterData(System.Action callback)
    {
        SetTownMasterData(callback);
    }

    /// <summary>
    /// Loads either the friend's town or the own town from the server into the data fields, then
    /// calls callback. In both branches the callback runs only on success; on error the callback is
    /// not called and Open's chain stops there.
    /// </summary>
    private void LoadTownUserData(System.Action callback)
    {
        // Fixed for this visit so later code sees a stable mode even if isFriendTown changes.
        isFriendTownCurr = isFriendTown;
        if (isFriendTownCurr)
        {
            // The friend reply carries no items, banners, tap objects or combinations. Those
            // fields stay as they were or are set empty here, and isFriendMutual records whether
            // the friendship is mutual.
            AjaxTownController.InfoFriendTown.Action(Town.friendTownUserId, result =>
            {
                mListUserBuildParam = result.userTownBuildings;

                mTownVacantList = result.townVacants;

                mTownNavigationList = result.townNavigations;
                Navi.I.ChangeNaviLevel(mTownNavigationList);

                mTownHomes = result.homes;
                // The home is chosen by the target user's HomeId, since the friend's town is the
                // one displayed.
                mTownHome = result.homes.Find(m => m.Id == result.targetUser.HomeId);
                mUser = result.user;
                mTargetUser = result.targetUser;

                mPersons = result.persons;
                mMaxCardNum = result.maxCardNum;
                mMaxFollowNum = result.maxFollowNum;
                mMaxTownMoney = result.maxTownMoney;
                mTownBonusParams = result.townParams;
                mStayTownTeam = result.team;
				
				mStatusTotalValue = result.statusTotalValue;
				// Friend towns show no captain mark and no combinations.
				mLeaderPersonId = 0;
                mListTownBuildingCombinations = new List<TownBuildingCombinationModel.Param>();

                isFriendMutual = result.isMutual;

                callback.Invoke();
            },
            error =>
            {
                // After the error dialog closes, the friend flag is cleared and the Town scene
                // reloads, so the player lands in their own town.
                UIManager.I.UIDialog.Show(error.message, () =>
                {
                    isFriendTown = false;
                    SceneManager.I.ChangeScene(SceneManager.Scene.Town, true, false);
                }, null);
            },
            null
            );

        }
        else
        {
            // The own-town reply fills items, user items, league rank and news, leader,
            // combinations, banners and tap items, which the friend reply lacks.
            AjaxTownController.Info.Action(result =>
            {
                // Cleared so GetStayTownUser falls back to mUser.
                mTargetUser = null;
                mListUserBuildParam = result.userTownBuildings;

                mTownVacantList = result.townVacants;

                mTownNavigationList = result.townNavigations;
                Navi.I.ChangeNaviLevel(mTownNavigationList);

                mTownHomes = result.homes;
                mTownHome = result.homes.Find(m => m.Id == result.user.HomeId);
                mUser = result.user;
                mItems = result.items;
                mUserItems = result.userItems;

                mPersons = result.persons;
                mMaxCardNum = result.maxCardNum;
                mMaxFollowNum = result.maxFollowNum;
                mMaxTownMoney = result.maxTownMoney;
                mTownBonusParams = result.townParams;
                // Own-town only; remains -1 in friend towns.
                mHomeStadiumUserBuildingId = result.user.UserStadiumBuildingId;

                mStayTownTeam = result.team;
                mTownEmotionLeagueRank = result.townEmotionLeagueRank;
                mTownEmotionLeagueNews = result.townEmotionLeagueNews;
				
				// Used by TownChrABLoad to attach the captain mark to the leader's model.
				mLeaderPersonId = result.leaderPersonId;

                // A null list from the server is replaced with an empty one so later foreach loops
                // over combinations need no null check.
                mListTownBuildingCombinations = result.townBuildingCombinations;
                if (mListTownBuildingCombinations == null)
                {
                    mListTownBuildingCombinations = new List<TownBuildingCombinationModel.Param>();
                }

                // イベントバナー
                if (result.banners != null)
                {
                    // Banners are wrapped once here; Init shows the banner dialog only when this
                    // list was created.
                    int count = result.banners.Count;
                    event_banner_data_list = new List<EventBannerData>(count);
                    for (int i = 0; i < count; ++i)
                    {
                        event_banner_data_list.Add(new EventBannerData(result.banners[i]));
                    }
                }

                // Either list may be null; LoadTownTreasure and GetTapItem check for null before
                // using them.
                mListTapItemObjects = result.tapItemObjects;
                mListUserTapItemObjects = result.userTapItemObjects;

                callback.Invoke();

            },
            error =>
            {
                UIManager.I.UIDialog.Show(error, null);
            },
            null
            );
        }
    }

    /// <summary>
    /// Returns null when tap items were never loaded (friend towns) or no master row has that Id.
    /// </summary>
    public TapItemObjectModelAbstract.Param GetTapItem(int tapItemMasterId)
    {
        if (mListTapItemObjects == null)
        {
            return null;
        }

        return mListTapItemObjects.Find(
            (tapItem) => { return tapItem.Id == tapItemMasterId; }
        );
    }
    /// <summary>
    /// Queues icon textures into Tex2DCache and starts their load: level-1 icons and required-item
    /// icons for every buildable building, then current-level icons and next-level required-item
    /// icons for every owned building.
    /// </summary>
    private void TownIconABLoad()
    {
        //----------------------------------------------------------//
        // 建築物のアイコンをまとめてダウンロード

        // mBuildableParam > townBuildables
        if (mBuildableParam != null)
        {
        	// Iterates the unfiltered table so icons exist even for buildings whose unlock level
        	// is above the user's level.
        	int count = mBuildableParamAll.Count;
            for (int i = 0; i < count; ++i)
            {
                // Buildings with no level-1 row, or whose model id has no load row, are skipped
                // instead of throwing.
                TownBuildingLevelModel.Param levelParam = GetBuildingLevelParam(mBuildableParamAll[i].BuildingId, 1);
                if (levelParam == null)
                {
                    // バグ防止
                    continue;
                }
                TownModelLoadModelAbstract.Param loadModelParam = GetTownModelLoadParam(levelParam.ModelId);
                if (loadModelParam == null)
                {
                    // バグ防止
                    continue;
                }
                string tmpPath = loadModelParam.Path;
                Tex2DCache.I.SetBundleCheckFile(ResourceInfo.Town.BuildingIcon(tmpPath).path);
                // 必要アイテムのバンドルチェック
                if (levelParam.NeedItems.Equals("0"))
                {
                    continue;
                }
                // NeedItems is "0" for none, or comma-separated "itemId:amount" pairs; only the id
                // before the colon is used here. Example: "12:3,40:1" queues icons for items 12
                // and 40.
                string[] itemInfoUnits = levelParam.NeedItems.Split(',');
                for (int n = 0, nMax = itemInfoUnits.Length; n < nMax; n++)
                {
                    string[] inforUnit2 = itemInfoUnits[n].Split(':');
                    Tex2DCache.I.SetBundleCheckFile(AssetBundleManager.Icon.Item(int.Parse(inforUnit2[0])));
                }


            }
        }

        //----------------------------------------------------------//
        // 次のレベル中のアイコン

        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            // Every owned building is assumed to have a level row and a model row here; there is
            // no null check as in the loop above.
            UserTownBuildingModel.Param userTownBuildParam = mListUserBuildParam[i];
            TownBuildingLevelModel.Param townBuildingLevelParam = GetBuildingLevelParam(userTownBuildParam.BuildingId, userTownBuildParam.Level);
            string tmpPath = GetTownModelLoadParam(townBuildingLevelParam.ModelId).Path;
            Tex2DCache.I.SetBundleCheckFile(ResourceInfo.Town.BuildingIcon(tmpPath).path);

            // At maximum level there is no next row, and LoadNeedItemIcon returns on null.
            TownBuildingLevelModel.Param nextBuildingLevelParam = GetBuildingLevelParam(userTownBuildParam.BuildingId, userTownBuildParam.Level + 1);

            LoadNeedItemIcon(nextBuildingLevelParam);
        }
        // Starts loading everything queued by both loops; the empty callback means nothing waits
        // for completion here.
        Tex2DCache.I.LoadCollectAppend((result) =>
        {
        });
    }
    /// <summary>
    /// Queues the required-item icons of one building level. With doLoadCollect set it also starts
    /// the cache load, for callers outside the bulk load. A null level or "0" queues nothing.
    /// </summary>
    public void LoadNeedItemIcon(Soccer.Common.TownBuildingLevelModel.Param buildingLevel, bool doLoadCollect = false)
    {
        if (buildingLevel == null)
        {
            return;
        }
        // 必要アイテムのバンドルチェック
        if (buildingLevel.NeedItems.Equals("0"))
        {
            return;
        }
        string[] itemInfoUnits = buildingLevel.NeedItems.Split(',');
        for (int n = 0, nMax = itemInfoUnits.Length; n < nMax; n++)
        {
            string[] inforUnit2 = itemInfoUnits[n].Split(':');
            Tex2DCache.I.SetBundleCheckFile(AssetBundleManager.Icon.Item(int.Parse(inforUnit2[0])));
        }

        if (doLoadCollect)
        {
            Tex2DCache.I.LoadCollectAppend((result) =>
            {
            });
        }
    }

    /// <summary>
    /// The user whose town is displayed: the friend in friend-town mode, otherwise the logged-in
    /// user.
    /// </summary>
    public UserModel.Param GetStayTownUser()
    {
        if (mTargetUser != null)
        {
            return mTargetUser;
        }

        return mUser;
    }


    /// <summary>
    /// Builds the bundle list needed to draw the town and hands it to the shared bundle collect.
    /// CreateTownObjects runs from its callback with the loaded pointers. throwOnFail false keeps a
    /// missing bundle from aborting the whole collect.
    /// </summary>
    private void TownObjABLoad()
    {
        // タウンのバンドルをロードして画面を作る
        var pathList = new List<BundleInfoModel.Param>();

        // Construction and completion models for the five footprints (2x2, 3x3, 4x4, 4x5, 6x5) are
        // always loaded, whatever buildings the user owns.
        var bundleInfo = AssetBundleManager.Town.Construction(2, 2);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Construction(3, 3);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Construction(4, 4);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Construction(4, 5);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Construction(6, 5);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));

        bundleInfo = AssetBundleManager.Town.Complete(2, 2);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Complete(3, 3);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Complete(4, 4);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Complete(4, 5);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        bundleInfo = AssetBundleManager.Town.Complete(6, 5);
        pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));

        // Land and long background are queued only when the user owns at least one building, since
        // GetLandPath needs the club house.
        if (0 < mListUserBuildParam.Count)
        {
			bundleInfo = GetLandPath(mListUserBuildParam);
			pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
            bundleInfo = AssetBundleInfo.Town.BgLong(0, 0).path;
            pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
        }

        // Per building, the model and icon bundles are queued for its current level.
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            UserTownBuildingModel.Param userTownBuildParam = mListUserBuildParam[i];
            TownBuildingLevelModel.Param townBuildingLevelParam = GetBuildingLevelParam(userTownBuildParam.BuildingId, userTownBuildParam.Level);
            TownModelLoadModelAbstract.Param townModelLoadParam = GetTownModelLoadParam(townBuildingLevelParam.ModelId);

            bundleInfo = AssetBundleInfo.Town.Building(townModelLoadParam.Path).path;
            string iconPath = AssetBundleInfo.Town.BuildingIcon(townModelLoadParam.Path).path;
            pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
            pathList.Add(AssetBundleManager.I.GetBundleInfo(iconPath));

            // The club house (building id 1) also needs the flag texture for its team and level
            // and the two stadium background textures, which CreateTownObjects combines into its
            // billboard.
            if (userTownBuildParam.BuildingId == 1)
            {
                var currUser = GetStayTownUser();
                // Team 0 is mapped to team 1 so a user without a team still gets a valid flag and
                // stadium texture.
                int teamNo = (currUser.TeamId == 0 ? 1 : currUser.TeamId);
                // クラブハウスのコアモデルには建物が含まれている。
                // その建物の色を、旗の色により当て変える
                string[] pathParts = bundleInfo.Split('_');
                // The level is the second-to-last underscore-separated part of the bundle path.
                // Example: a path split into [..., "3", "x"] gives level 3, which selects the flag
                // bundle. A non-numeric part there throws a FormatException.
                int levelNo = int.Parse(pathParts[pathParts.Length - 2]);

                pathList.Add(AssetBundleManager.Town.GetClubHouseIcon(townModelLoadParam.Path, teamNo));
                // ビルボードモデル
                bundleInfo = AssetBundleManager.Town.Flag(teamNo, levelNo);
                pathList.Add(AssetBundleManager.I.GetBundleInfo(bundleInfo));
                // スタジアム
                pathList.Add(AssetBundleManager.Stadium.BGMiddle.Large00(teamNo));
                pathList.Add(AssetBundleManager.Stadium.BGMiddle.Small00(teamNo));
            }
            else
            {
                pathList.Add(AssetBundleManager.I.GetBundleInfo(iconPath));
            }
        }

        // Only appends to the collect; CheckTownResource starts the actual load with
        // LoadCollectLoad after all loaders have appended.
        AssetBundleManager.I.LoadCollectAppend(pathList, AbPtrs =>
            {
                CreateTownObjects(() =>
                {

                }, AbPtrs);
            }, throwOnFail: false);
    }

    /// <summary>
    /// Instantiates a model for every placed building from the loaded bundles and registers it
    /// through SetObjectFromSave. remainingThreads counts buildings still pending; the last to
    /// finish triggers mMatBinder.BindTexture and then onComplete, whichever order the async
    /// texture work ends in.
    /// </summary>
    private void CreateTownObjects(System.Action onComplete, BundlePointers ptrs)
    {
        // 建築物
        if (mListUserBuildParam != null)
        {
            // Sorted by BuildingId ascending, so the club house (id 1) is processed before other
            // buildings.
            mListUserBuildParam.Sort(delegate(UserTownBuildingModel.Param lhs, UserTownBuildingModel.Param rhs)
            {
                return lhs.BuildingId - rhs.BuildingId;
            });

            // Starts at the full count because every building, including the skipped ones,
            // decrements it exactly once.
            int remainingThreads = mListUserBuildParam.Count;

            for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
            {
                UserTownBuildingModel.Param currUserTownBuildParam = mListUserBuildParam[i];
                TownBuildingLevelModel.Param townBuildingLevelParam = GetBuildingLevelParam(currUserTownBuildParam.BuildingId, currUserTownBuildParam.Level);
                TownModelLoadModelAbstract.Param townModelLoadParam = GetTownModelLoadParam(townBuildingLevelParam.ModelId);
                var assetPath = AssetBundleInfo.Town.Building(townModelLoadParam.Path).path;

                // Stored (Standby) and combined buildings get no scene object, but still count
                // down so the completion check can reach zero.
                if (currUserTownBuildParam.Status == (int)UserTownBuildingModel.BuildingStatus.Standby || 
                    currUserTownBuildParam.Status == (int)UserTownBuildingModel.BuildingStatus.Combination)
                {
                    remainingThreads--;
                    if (remainingThreads == 0)
                    {
                        mMatBinder.BindTexture((success) =>
                        {
                            onComplete();
                        });
                    }
                    continue;
                }

                GameObject mdl = null;
                // The model is loaded from the pointer set the collect returned, keyed by the same
                // path string TownObjABLoad queued.
                GameObject ld = ptrs.results[assetPath].LoadOne<GameObject>();
                mdl = GameObject.Instantiate(ld);
                // The club house gets a custom texture built from its own texture, the flag and
                // the stadium backgrounds. Its decrement happens only after TexturePacker.Make
                // finishes.
                if (townBuildingLevelParam.BuildingId == 1)
                {
                    // クラブハウスのコアモデルには建物と大きな旗が含まれている。
                    // その建物の色を、旗の色により当て変える処理

                    // モデルデータから、建物と、旗の色を取得する
                    UserModel.Param currUser = GetStayTownUser();
                    int teamNo = (currUser.TeamId == 0 ? 1 : currUser.TeamId);
                    string[] pathParts = assetPath.Split('_');
                    int levelNo = int.Parse(pathParts[pathParts.Length - 2]);
                    string localPath = AssetBundleManager.Town.Flag(teamNo, levelNo);
                    // These keys must match exactly what TownObjABLoad appended, or the dictionary
                    // lookup fails.
                    var tex2FlagBase = ptrs.results[localPath].LoadOne<Texture2D>();

                    // ビルボード
                    // スタジアム
                    MaterialBinder.ResetShader(mdl);
                    MaterialBinder.MargeMaterial(mdl);
                    localPath = AssetBundleManager.Stadium.BGMiddle.Large00(teamNo).Path;
                    var stadiumBg = ptrs.results[localPath].LoadOne<Texture2D>();
					localPath = AssetBundleManager.Stadium.BGMiddle.Small00(teamNo).Path;
                    var localSerchTargTex = ptrs.results[localPath].LoadOne<Texture2D>();
                    // Reads the texture of the first MeshRenderer found in the model after the
                    // materials have been merged.
                    var rendererTex = (mdl.GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D);
						
                    var texPacker = new TexturePacker();
                    // The two null arguments are optional textures that the club house does not
                    // use.
                    TownObj.MakeBillboard(texPacker, rendererTex, tex2FlagBase, stadiumBg, null, localSerchTargTex, null);
                    // The packed texture is 512 pixels, and it replaces every texture on the model
                    // before the object is registered.
                    texPacker.Make(clubhouseTex =>
                    {
                        MaterialBinder.ReplaceAllTexture(mdl, clubhouseTex);
                        MaterialBinder.MargeMaterial(mdl);
                        SetObjectFromSave(currUserTownBuildParam, mdl);
                        remainingThreads--;
                        if (remainingThreads == 0)
                        {
                            mMatBinder.BindTexture((success) =>
                            {
                                onComplete();
                            });
                        }

                    }, 512);
                }
                else
                {
                    // Shader reset and material merge happen before the binder registers the
                    // materials under assetPath.
                    MaterialBinder.ResetShader(mdl);
                    MaterialBinder.MargeMaterial(mdl);
                    AssingSpecialScript(mdl);

                    // MaterialBinder.Set invokes this callback once the model's materials are
                    // registered; the building is placed and counted only then.
                    mMatBinder.Set(() =>
                    {
                        SetObjectFromSave(currUserTownBuildParam, mdl);
                        remainingThreads--;
                        if (remainingThreads == 0)
                        {
                            mMatBinder.BindTexture((success) =>
                            {
                                onComplete();
                            });
                        }
                    }, assetPath, mdl);
                }
            }
        }
        else
        {
            // With no building list at all, the binder still binds once so callers waiting on
            // onComplete proceed.
            mMatBinder.BindTexture((success) =>
            {
                onComplete();
            });
        }
    }

    /// <summary>
    /// アニメーションなどを直接書きこんでしまうと、軽くなる
    /// 回転を加える
    /// </summary>
    /// <param name="mdlGo"></param>
    public void AssingSpecialScript(GameObject mdlGo)
    {
        // The first child whose name contains "roty" spins around Y at 20 with a random start
        // angle from 0 to 180; the first containing "parapara_" gets the flip-book animator.
        var target = mdlGo.transform.GetTargetTransformContains("roty");
        if (target != null)
        {
            target.gameObject.AddComponent<TownObjAnimRot>()
                .Init(TownObjAnimRot.Rot.Y, 20, Random.Range(0f, 180f));
        }

        target = mdlGo.transform.GetTargetTransformContains("parapara_");
        if (target != null)
        {
            target.gameObject.AddComponent<TownObjAnimParapara>();
        }
    }

    //----------------------------------------------------------//

    public void CheckTownResource(System.Action onSuccess)
    {
        // LoadCollectInit must come first, because every loader below only appends to the collect
        // it opens. LoadCollectLoad then loads everything in one batch and calls onSuccess when
        // done.
        AssetBundleManager.I.LoadCollectInit();
        AppendJingleSounds();
        AppendModelUIAssetBundle();
        TownIconABLoad();
        TownObjABLoad();

        // ランクアップ演出
        if (IsLeagueRankup())
        {
            // Ranks 6 to 8 load the airship, balloon and fixed rank-up cast; other non-zero ranks
            // use the normal cast. Any rank-up copies the news lines into the telop list.
            if (IsLeagueRankupSpecialEffect())
            {
                AirshipABLoad();
                TownChrABLoadRankUp();
                BalloonABLoad();
            }
            else {
                TownChrABLoad();
            }
            InitLeagueRankupTelop();
        }
        else {
            TownChrABLoad();
        }

        JoyABLoad();


        // onSuccess is Open's call into Init, so Init runs with every queued bundle available.
        AssetBundleManager.I.LoadCollectLoad(ptrs =>
        {
            onSuccess();
        });
    }

    /// <summary>
    /// Appends rather than replaces, so calling this twice would show each news line twice.
    /// </summary>
    private void InitLeagueRankupTelop()
    {
        for (int i = 0, iMax = mTownEmotionLeagueNews.Count; i < iMax; i++)
        {
            mListNewsString.Add(mTownEmotionLeagueNews[i]);
        }
    }
    /// <summary>
    /// Applies the debug rank override only when dbgRankLv is positive.
    /// </summary>
    private void DbgLeagueRankupCheck()
    {
        if (0 < Town.dbgRankLv)
        {
            mTownEmotionLeagueRank = Town.dbgRankLv;
        }
    }

    /// <summary>
    /// Stores the target id and flag in statics and reloads the Town scene; LoadTownUserData picks
    /// them up on the next Open.
    /// </summary>
    public void GoFriendTown(long id)
    {
        Town.friendTownUserId = id;
        Town.isFriendTown = true;
        SceneManager.I.ChangeScene(SceneManager.Scene.Town, true, false);
    }

    /// <summary>
    /// Builds the scene once all data and bundles are ready: sounds, land, treasures, camera,
    /// vacant lots, then characters. The character callback finishes setup and picks the first
    /// phase, so menus and phases are never set before characters exist.
    /// </summary>
    private void Init()
    {
        SoundUtil.I.CallBgm("bgm_006");
        mEnvLoopSe = SoundUtil.I.CallSound("se_sys_027");

        // The land must be built before characters are placed, and after JoyABLoad filled
        // mJoySrcGo, which LoadLand injects.
        mLandGo = LoadLand();

        LoadTownTreasure();

        mCamScr.IsCameraActive = true;
        mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 0, 0);

        // Vacant lots are loaded before characters; IsBuild depends on them.
        LoadNaviPoint();
        // Everything below runs only after all three character groups and the managers and
        // reporters are attached.
        CreateTownChr(() =>
        {
            // Recomputes the under-construction count now that the building list is final.
            GetCurrBuildCount(true);
            InitTownChrInfos();

            // Banner処理
            if (event_banner_data_list != null)
            {
                mTownEventBannerDialog = UIManager.I.CreateDialog<UI_TownEventBannerDialog>(ResourceInfo.UI.TownDialog.CreateTownEventBannerDialog(), true);
                mTownEventBannerDialog.SetEventBanner(event_banner_data_list);
            }
            // Called on every town entry; TutorialProgress decides what to do with it.
            Soccer.UI.Tutorial.TutorialProgress.FirstTown();

            mTownMenuDialog = UIManager.I.CreateDialog<UI_TownMenuDialog>(ResourceInfo.UI.TownDialog.CreateTownMenuDialog(), true);
            

            // The rank-up demo needs the characters placed on their markers first, so
            // InitRankupWaitChrs must run before DEMO_LEAGUE_LANKUP starts.
            if (IsLeagueRankupSpecialEffect())
            {
                InitRankupWaitChrs();
                SetPhase(MainPhase.DEMO_LEAGUE_LANKUP);
            }
            else
            {
                SetPhase(MainPhase.CAMERA_DEMO);
            }
            IsUpdateTownMissionBadge = true;

            // Friend towns fade in here; the own town relies on other flows to fade in.
            if (isFriendTownCurr)
            {
                UIManager.I.UIFade.In(() => { }, 0.5f, 0f);
            }
        });
    }

    /// <summary>
    /// Vacant lots are added only when the user has a club house; without one, mListVacant stays
    /// empty and IsBuild rejects every placement.
    /// </summary>
    private void LoadNaviPoint()
    {
        var clubHouse = GetClubHouse();
        if (clubHouse != null)
        {
            for (int i = 0, iMax = mTownVacantList.Count; i < iMax; i++)
            {
                mListVacant.Add(new Vacant(mTownVacantList[i]));
            }
        }
    }

    /// <summary>
    /// Tear-down for leaving the town. Input is re-enabled first so the next screen is not left
    /// with a disabled EventSystem, then sounds, character models, cached textures and the material
    /// binder are released.
    /// </summary>
    public void Close()
    {
        SetUserInputEnable(true);

        if (mTownEventBannerDialog != null)
        {
            Destroy(mTownEventBannerDialog.gameObject);
            mTownEventBannerDialog = null;
        }

        if (mEnvLoopSe != null)
        {
            mEnvLoopSe.SetFadeOutDestroy(0.2f);
            mEnvLoopSe = null;
        }
        SoundUtil.I.StopBgm();
        ChrModelManager.I.UnloadCharacter(mChrLoadData);
        Tex2DCache.I.CLear();
        mMatBinder.Destroy();
    }

    /// <summary>
    /// The controller state is sampled before PhaseMove so every check in the frame uses the same
    /// touch data.
    /// </summary>
    private void Update()
    {
        mCtrlState = mCtrlScr.GetState();
        PhaseMove();
    }

    public void SetDLog(string text, bool clear = false)
    {
    }

    /// <summary>
    /// mIsSkipGameUpdate latches a skip, and mSkipInGameReleaseWait is the 0.2-second tail that
    /// keeps skipping after the dialog or demo ends.
    /// </summary>
    private bool mIsSkipGameUpdate = false;
    private float mSkipInGameReleaseWait = 0f;
    /// <summary>
    /// Returns true while in-game input must be ignored. A foreign dialog or a running demo arms a
    /// 0.2-second hold. Once neither is present, the hold counts down by frame time and the first
    /// frame after it drops below zero returns false.
    /// </summary>
    public bool CheckInGameSkipUpdate()
    {
        if (IsShowUnmanagedDialog())
        {
            mIsSkipGameUpdate = true;
        }
        
		// デモ演出中に他の街オブジェクトを動かされても困るので、Updateを落とす
		if (IsCompleteDemoNow)
		{
			mIsSkipGameUpdate = true;
            mSkipInGameReleaseWait = 0.2f;
		}
        
        if (mIsSkipGameUpdate)
        {
            mSkipInGameReleaseWait -= Time.deltaTime;
            if (mSkipInGameReleaseWait < 0f)
            {
                mIsSkipGameUpdate = false;
                return false;
            }
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// True when the front dialog is not a town dialog, or the shared UI dialog is showing. Either
    /// case also re-arms the 0.2-second skip hold. No dialog, or a town dialog alone, returns
    /// false.
    /// </summary>
    public bool IsShowUnmanagedDialog()
    {
        var currDialog = UIManager.I.GetCurrentDialog();
        if (currDialog == null)
        {
            return false;
        }

        // Only dialogs derived from UI_TownDialog are treated as part of the town; any other type
        // blocks town input.
        var townDialog = currDialog as UI_TownDialog;
        if (townDialog == null)
        {
            mSkipInGameReleaseWait = 0.2f;
            return true;
        }

        // The shared message dialog blocks input even above a town dialog.
        var uiDialog = UIManager.I.UIDialog;
        if (uiDialog.isActiveAndEnabled)
        {
            mSkipInGameReleaseWait = 0.2f;
            return true;
        }

        return false;
    }
    /// <summary>
    /// The grid is rebuilt from the first touch position each frame, and left null when there is no
    /// touch or the camera ray misses the grid.
    /// </summary>
    private void UpdateTouchedGrid()
    {
        mTouchedGridPos = null;

        if (mCtrlState.isTch)
        {
            var tmpGrid = new Grid();
            if (mCamScr.GetTouchedGrid(out tmpGrid, mCtrlState.posOrig[0]))
            {
                mTouchedGridPos = new Grid(tmpGrid);
            }
        }
    }

    /// <summary>
    /// Matches by GameObject identity, so only the root object of a TownObj is found, not one of
    /// its children.
    /// </summary>
    private TownObj GetTownObj(GameObject go)
    {
        for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
        {
            var tmpObj = mListTownObj[i];
            if (tmpObj.gameObject.Equals(go))
            {
                return tmpObj;
            }
        }
        return null;
    }

    /// <summary>
    /// Decides whether tarObj may stand at its current grid position. It fails on overlap with any
    /// other placed building, or when no vacant lot touches it. It passes if one lot contains it
    /// whole. Otherwise it passes only if every cell centre lies inside some overlapping lot, so a
    /// building may span adjacent lots.
    /// </summary>
    public bool IsBuild(TownObj tarObj)
    {
        Vector3 v = Grid.ToWorldPosXZ(tarObj.Pos);
        // Rects run from the grid's world origin corner, with width and height equal to the
        // footprint in cells times the cell size.
        Rect tarRect = new Rect(v.x, v.z,
            tarObj.TownBuilding.GridX * Grid.ONE_GRID_WIDTH,
            tarObj.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT
            );

        for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
        {
            var stayObj = mListTownObj[i];

            // Skips itself, so re-checking an already placed object does not count it as its own
            // obstacle.
            if (stayObj.Equals(tarObj))
            {
                // 自身は除く
                continue;
            }

            Vector3 stayPos = Grid.ToWorldPosXZ(stayObj.Pos);
            var stayRect = new Rect(stayPos.x, stayPos.z,
                stayObj.TownBuilding.GridX * Grid.ONE_GRID_WIDTH,
                stayObj.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT);

            // Unity's Rect.Overlaps uses strict comparisons, so buildings that only share an edge
            // do not count as overlapping.
            if (stayRect.Overlaps(tarRect))
            {
                // 建築物が重なっていたらアウト
                return false;
            }
        }

        // Only lots overlapping the footprint are kept; the per-cell test below then checks only
        // against these.
        int listVacantCount = mListVacant.Count;
        List<Vacant> validVacants = new List<Vacant>(listVacantCount);  // 関連する範囲の空いた場所
        for (int i = 0; i < listVacantCount; ++i)
        {
            Vacant curVacant = mListVacant[i];

            Vector3 vacantPos = Grid.ToWorldPosXZ(curVacant.pos);
            var stayRect = new Rect(vacantPos.x, vacantPos.z,
                curVacant.size.x * Grid.ONE_GRID_WIDTH,
                curVacant.size.z * Grid.ONE_GRID_HEIGHT);

            if (stayRect.Overlaps(tarRect))
            {
                // 重なっている空き地を判定対象にする
                validVacants.Add(curVacant);
            }
        }

        // Rejects a building standing entirely on land with no vacant lot under it.
        if (validVacants.Count == 0)
        {
            // 関連する空き地がそもそもなかったらアウト
            return false;
        }

        // 一つの空き地に収まっていればOK
        for (int i = 0, iMax = validVacants.Count; i < iMax; i++)
        {
            var vacant = validVacants[i];
            // Fast path: a lot smaller than the footprint on either axis cannot contain it whole,
            // so its rect test is skipped.
            if (vacant.size.x < tarObj.TownBuilding.GridX ||
                vacant.size.z < tarObj.TownBuilding.GridZ)
            {
                continue;
            }

            Vector3 vacantPosXZ = Grid.ToWorldPosXZ(vacant.pos);
            Rect vantRect = new Rect(vacantPosXZ.x, vacantPosXZ.z,
                vacant.size.x * Grid.ONE_GRID_WIDTH,
                vacant.size.z * Grid.ONE_GRID_HEIGHT);

            // Full containment with shared edges allowed. Example: a 2x2 building at the lot's
            // corner inside a 3x3 lot passes here.
            if (vantRect.xMin <= tarRect.xMin &&
                tarRect.xMax <= vantRect.xMax &&
                vantRect.yMin <= tarRect.yMin &&
                tarRect.yMax <= vantRect.yMax)
            {
                return true;
            }
        }

        // The buffer is sized to the footprint each time, so no cell state carries over between
        // calls.
        mBuildCheckBuf = new bool[tarObj.TownBuilding.GridX, tarObj.TownBuilding.GridZ];
        for (int j = 0; j < tarObj.TownBuilding.GridZ; ++j)
        {
            for (int i = 0; i < tarObj.TownBuilding.GridX; ++i)
            {
                mBuildCheckBuf[i, j] = false;
            }
        }

        // UnpackGrid yields the grid cell of each footprint square, indexed [x, z] like the
        // buffer.
        Grid[,] unpackedGrid =
            Grid.UnpackGrid(
                tarObj.Pos,
                new Grid(tarObj.TownBuilding.GridX, tarObj.TownBuilding.GridZ)
            );

        for (int i = 0, iMax = validVacants.Count; i < iMax; i++)
        {
            var vacant = validVacants[i];

            // 全ブロックが空いた場所内にある？
            for (int j = 0; j < tarObj.TownBuilding.GridZ; j++)
            {
                for (int k = 0; k < tarObj.TownBuilding.GridX; k++)
                {
                    // A cell already found inside one lot is not tested against the others.
                    if (mBuildCheckBuf[k, j])
                    {
                        continue;
                    }

                    Vector3 c = Grid.GetGridCentWPos(unpackedGrid[k, j]);
                    // The Vector2 converts to a Vector3 of (x, z, 0), and Rect.Contains reads its
                    // x and y, so the test still compares world x and z. Example: a 2x1 building
                    // across two adjacent 1x1 lots fails the containment path but passes here, one
                    // cell per lot.
                    Vector3 cXZ = new Vector2(c.x, c.z);

                    Vector3 vantRectPosXZ = Grid.ToWorldPosXZ(vacant.pos);
                    Rect vantRect = new Rect(vantRectPosXZ.x, vantRectPosXZ.z,
                        vacant.size.x * Grid.ONE_GRID_WIDTH,
                        vacant.size.z * Grid.ONE_GRID_HEIGHT);
                    if (vantRect.Contains(cXZ))
                    {
                        mBuildCheckBuf[k, j] = true;
                    }
                }
            }
        }

        // 全ブロックチェック
        for (int j = 0; j < tarObj.TownBuilding.GridZ; j++)
        {
            for (int k = 0; k < tarObj.TownBuilding.GridX; k++)
            {
                if (!mBuildCheckBuf[k, j])
                {
                    // このブロックは空きではない
                    return false;
                }
            }
        }

        // Every cell lies inside some overlapping lot.
        return true;
    }

    /// <summary>
    /// Removes the object from the tracked list before Unity's deferred Destroy, so lookups in the
    /// same frame no longer find it.
    /// </summary>
    public void RemoveObject(TownObj obj)
    {
        mListTownObj.Remove(obj);
        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Places a building at the camera's look-at cell and selects it. A keepUserBuildingId above 0
    /// reuses that stored building's record. Otherwise it creates a fresh record with Level -1 for
    /// an unbuilt building.
    /// </summary>
    public void SetObjectNew(TownObjBuildData buildData)
    {
        UserTownBuildingModel.Param param = new UserTownBuildingModel.Param();
        // If the id is not a Standby building in the list, nothing is placed; DoCombinationBuild
        // then finds no selection.
        if (0 < buildData.keepUserBuildingId)
        {
            param = GetTargetKeepBuilding(buildData.keepUserBuildingId);
            if (param == null)
            {
                return;
            }
        }
        else
        {
            param.BuildingId = buildData.buildingId;
            // Level -1 marks a record that does not yet exist on the server; the record keeps the
            // default Id.
            param.Level = -1;
        }

        // Writes the position into the reused record itself, so a stored building's list entry
        // moves too.
        Grid tmpGrid = mCamScr.GetLookAtGrid();
        param.PosX = tmpGrid.x;
        param.PosZ = tmpGrid.z;

        SetObjectCommon(param, true);
    }
    /// <summary>
    /// Same placement as SetObjectNew for a record the caller already holds.
    /// </summary>
    public void SetObjectFromStore(UserTownBuildingModel.Param param)
    {
        Grid tmpGrid = mCamScr.GetLookAtGrid();
        param.PosX = tmpGrid.x;
        param.PosZ = tmpGrid.z;

        SetObjectCommon(param, true);
    }

    /// <summary>
    /// Used while loading the saved town: the model is supplied and the object is not selected.
    /// </summary>
    public void SetObjectFromSave(UserTownBuildingModel.Param param, GameObject mdlGo)
    {
        SetObjectCommon(param, false, mdlGo);
    }

    /// <summary>
    /// Creates the TownObj on a new GameObject, tracks it in mListTownObj and attaches it to the
    /// Obj container. The optional selection moves the cursor onto it.
    /// </summary>
    private void SetObjectCommon(UserTownBuildingModel.Param param, bool doSelect, GameObject mdlGo = null)
    {
        // Names follow "id_buildingId_level". Example: Id 12, building 5, level 2 gives "12_5_2".
        GameObject go = new GameObject(param.Id + "_" + param.BuildingId + "_" + param.Level);

        TownObj toTmpMain = go.AddComponent<TownObj>();

        toTmpMain.Init(param, mdlGo);

        mListTownObj.Add(toTmpMain);
        mTObjsObjGo.SetChild(toTmpMain.gameObject);

        if (doSelect)
        {
            SelectTownObject(toTmpMain);
        }
    }

    public TownCtrlState GetCtrlState()
    {
        return mCtrlState;
    }

    /// <summary>
    /// Re-selecting the current object does nothing. Otherwise the previous object is deselected
    /// with reselectDelay as its wait and loses the move cursor, and tar, if not null, becomes
    /// selected and owns the cursor. Passing null just clears the selection.
    /// </summary>
    public void SelectTownObject(TownObj tar, float reselectDelay = 0f)
    {
        // This early return also leaves mOldSelectedTownObj unchanged.
        if (mSelectedTownObj != null && tar != null && mSelectedTownObj.Equals(tar))
        {
            return;
        }

        mOldSelectedTownObj = mSelectedTownObj;
        if (mSelectedTownObj != null)
        {
            // ReselectWait is assigned on the object being deselected, the one before the switch.
            mSelectedTownObj.ReselectWait = reselectDelay;
            mSelectedTownObj.IsSelect = false;
            mMovCurScr.SetOwner(null);
        }
        mSelectedTownObj = tar;

        if (mSelectedTownObj != null)
        {
            tar.IsSelect = true;
            mMovCurScr.SetOwner(tar);
        }
    }

    public TownObj GetSelectTownObject()
    {
        return mSelectedTownObj;
    }

    public TownObj GetOldSelectTownObject()
    {
        return mOldSelectedTownObj;
    }

    public Grid GetTouchedGrid()
    {
        return mTouchedGridPos;
    }

    /// <summary>
    /// Tests whether the centre of the touched cell falls inside the object's footprint rectangle;
    /// returns false when there is no touched cell.
    /// </summary>
    public bool IsTouchTownObj(TownObj to)
    {
        Grid tmpGrid = GetTouchedGrid();
        if (tmpGrid == null)
        {
            return false;
        }

        // Rectは Grid.LeftBottom 基準
        Vector3 touchPos = Grid.GetGridCentWPos(tmpGrid);
        // Only x and z matter; the Vector2 holds world z in its y slot to match the rect.
        Vector2 touchPosXZ = new Vector2(touchPos.x, touchPos.z);
        Vector3 objPos = Grid.ToWorldPosXZ(to.Pos);
        if (new Rect(
                objPos.x,
                objPos.z,
                to.TownBuilding.GridX * Grid.ONE_GRID_WIDTH,
                to.TownBuilding.GridZ * Grid.ONE_GRID_HEIGHT
            ).Contains(touchPosXZ))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the camera's object raycast instead of the grid, so it reports a hit only when the ray
    /// hits this object's own GameObject.
    /// </summary>
    public bool IsTouchTownObj2(Vector2 touechedScrPos, TownObj to)
    {
        GameObject touchedTownObjGo = null;
        if (mCamScr.GetTouchedTownObj(out touchedTownObjGo, touechedScrPos))
        {
            if (touchedTownObjGo.Equals(to.gameObject))
            {
                return true;
            }
        }
        return false;
    }

    /*******************************************************/
    /*    Utility.    　　　　　　　　　　　　　　　　     */
    /*******************************************************/

    public void UpdateUser(UserModel.Param param)
    {
        mUser = param;
    }
    public void UpdateUserItem(List<UserItemModelAbstract.Param> userItems)
    {
        mUserItems = userItems;
    }

    /// <summary>
    /// Replaces the entry with the same Id at the same index, or appends if none exists, then
    /// recounts buildings under construction so carpenter numbers stay current.
    /// </summary>
    public void UpdateLocalUserTownBuilding(UserTownBuildingModel.Param param)
    {
        bool replaced = false;
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            if (mListUserBuildParam[i].Id == param.Id)
            {
                mListUserBuildParam.RemoveAt(i);
                mListUserBuildParam.Insert(i, param);
                replaced = true;
                break;
            }
        }
        if (!replaced)
        {
            mListUserBuildParam.Add(param);
        }

        GetCurrBuildCount(true);
    }

    /// <summary>
    /// Removes the first entry with that Id (there is at most one if ids are unique) and recounts
    /// construction.
    /// </summary>
    public void RemoveLocalUserTownBuilding(UserTownBuildingModel.Param param)
    {
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            if (mListUserBuildParam[i].Id == param.Id)
            {
                mListUserBuildParam.RemoveAt(i);
                break;
            }
        }

        GetCurrBuildCount(true);
    }

    /// <summary>
    /// Uses the single filtered buildable row for the building. Level-up is allowed while the
    /// building's level is below that row's BuildingLevel. No row means false.
    /// </summary>
    public bool IsLevelupOk(TownObj to)
    {
        for (int i = 0, iMax = mBuildableParam.Count; i < iMax; i++)
        {
            TownBuildableModelAbstract.Param iParam = mBuildableParam[i];
            if (iParam.BuildingId == to.UserTownBuilding.BuildingId)
            {
                if (to.UserTownBuilding.Level < iParam.BuildingLevel)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the user level needed for the next building level. Among all buildable rows for this
    /// building with BuildingLevel at least the next level, it takes the lowest BuildingLevel and
    /// returns that row's Level. It returns 0 if none exists.
    /// </summary>
    public int GetRequireLevel(TownObj to)
    {
        int stLevel = to.UserTownBuilding.Level + 1;
        UserModel.Param userModel = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
        int currUserLevel = userModel.Level;
        
        // mBuildableParamだとlocalizedOnlyで削られているため、mBuildableParamAllを使用
        int retLevel = 0;
		TownBuildableModelAbstract.Param currentBuildableParam = null;
        for (int i = 0, iMax = mBuildableParamAll.Count; i < iMax; i++)
        {
            TownBuildableModelAbstract.Param iParam = mBuildableParamAll[i];
            if (iParam.BuildingId != to.UserTownBuilding.BuildingId)
            {
                continue;
            }
            // Rows below the next level cannot unlock it. Example: current level 2 means stLevel
            // 3, so rows with BuildingLevel 1 or 2 are ignored.
            if (stLevel <= iParam.BuildingLevel)
            {
                if (currentBuildableParam != null)
                {
                    // On equal BuildingLevel the later row wins, because the comparison includes
                    // equality.
                    if (currentBuildableParam.BuildingLevel >= iParam.BuildingLevel)
                    {
                        currentBuildableParam = iParam;
                    }
                }
                else
                {
                    currentBuildableParam = iParam;
                }
            }
        }
        if (currentBuildableParam != null)
        {
            // Level here is the user level required, not a building level.
            retLevel = currentBuildableParam.Level;
        }
        return retLevel;
    }

    /// <summary>
    /// True when this building has the smallest Id among the user's buildings in the same category,
    /// or is the only one. Any building of that category with a smaller Id makes it false.
    /// </summary>
    public bool IsCategoryFirstItem(TownObj to)
    {
        List<UserTownBuildingModelAbstract.Param> listBuilding = new List<UserTownBuildingModelAbstract.Param>();
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            var currUserTownBuildingParam = mListUserBuildParam[i];
            var currTownBuildingParam = GetBuildingParam(currUserTownBuildingParam.BuildingId);
            if (currTownBuildingParam.Category == to.TownBuilding.Category)
            {
                listBuilding.Add(currUserTownBuildingParam);
            }
        }

        if (listBuilding.Count == 1)
        {  // カテゴリ郡が自分しか居なかったら一意に選択
            return true;
        }
        else
        {
            // Compares against every listed entry including the building itself, which never
            // counts since its Id is not smaller than its own.
            for (int i = 0, iMax = listBuilding.Count; i < iMax; i++)
            {
                if (listBuilding[i].Id < to.UserTownBuilding.Id)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// True when the building is at or above the highest level in the master table. A building with
    /// no level rows also reports true, since there is nothing to level up to.
    /// </summary>
    public bool IsLevelMax(TownObj to)
    {
        if (!mDicLevelMax.ContainsKey(to.UserTownBuilding.BuildingId))
        {
            int levelMax = 0;// 0はマスタデータなし
            for (int i = 0, iMax = mBuildingLevelParam.Count; i < iMax; i++)
            {
                var currLimitParam = mBuildingLevelParam[i];
                if (currLimitParam.BuildingId == to.UserTownBuilding.BuildingId)
                {
                    if (levelMax < currLimitParam.Level)
                    {
                        levelMax = currLimitParam.Level;
                    }
                }
            }
            // Ids with no rows are not cached, so they are rescanned on every call.
            if (0 < levelMax)
            {
                mDicLevelMax.Add(to.UserTownBuilding.BuildingId, levelMax);
            }
        }

        // Example: master levels 1 to 5 give a cached max of 5; level 4 returns false and level 5
        // returns true.
        if (mDicLevelMax.ContainsKey(to.UserTownBuilding.BuildingId) && to.UserTownBuilding.Level < mDicLevelMax[to.UserTownBuilding.BuildingId])
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows the max-level dialog and blocks touch while it is up. Touch is re-enabled 0.1 seconds
    /// after it closes. Returns whether a level-up may proceed.
    /// </summary>
    public bool LvupLastCheck(TownObj to)
    {
        if (IsLevelMax(to))
        {
            mNoTouch3DArea = true;
            string msg = TextManager.I.Translate(Soccer.Common.Lang.TOWN_ERROR_BUILD_LEVEL_MAX);
            UIManager.I.UIDialog.Show(msg, () =>
            {
                mWar.Play(0.1f, () =>
                {
                    mNoTouch3DArea = false;
                });
            }, null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Refreshes the user and item models from their caches, then checks the next level's required
    /// items and money. On success it starts the level-up request on the object, and either outcome
    /// reopens the town menu. A failed check shows an error dialog and re-enables touch 0.1 seconds
    /// after it closes.
    /// </summary>
    public void BuildItemLastCheck(TownObj to)
    {
        ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(
            (usermodel) =>
            {
                UpdateUser(usermodel);

                // The nested Get guarantees the item check uses items fetched after the user
                // refresh.
                ModelCacheAbstrcat<UserItemModelCache, Soccer.Common.AjaxItemController.Get.Model.Param>.I.Get((itemsmodel) =>
                {
                    // 所持アイテムを更新
                    UpdateUserItem(itemsmodel.userItems);

                    TownBuildingLevelModel.Param townBuildLevelModel = to.GetTownBuildingLevelParamNext();
                    string outWantItem = "";
                    string msg = string.Empty;
                    // outWantItem is filled with the missing item text but not shown; only the
                    // generic no-item message appears.
                    if (!HasLvupNeedItems(townBuildLevelModel, ref outWantItem))
                    {
                        mNoTouch3DArea = true;
                        msg = TextManager.I.Translate(Soccer.Common.Lang.TOWN_ERROR_NO_ITEM);
                        UIManager.I.UIDialog.Show(msg, () =>
                        {
                            mWar.Play(0.1f, () =>
                            {
                                mNoTouch3DArea = false;
                            });
                        }, null);
                        return;
                    }

                    // Compares against the freshly fetched user, not mUser, though UpdateUser has
                    // just made them the same.
                    if (usermodel.Money < townBuildLevelModel.Money)
                    {
                        mNoTouch3DArea = true;
                        msg = TextManager.I.Translate(Soccer.Common.Lang.TOWN_ERROR_NO_MONEY);
                        UIManager.I.UIDialog.Show(msg, () =>
                        {
                            mWar.Play(0.1f, () =>
                            {
                                mNoTouch3DArea = false;
                            });
                        }, null);
                        return;
                    }

                    // Both callbacks of SetReqLevelUp recreate the menu.
                    to.SetReqLevelUp(() =>
                    {
                        UI_TownMenuDialog.Create();
                    }, () =>
                    {
                        UI_TownMenuDialog.Create();
                    });
                }, false);
            }, false);
    }


    /// <summary>
    /// Places a new building through the server. The reply updates bonuses, item stock, the
    /// building list and the user, and then the object is marked built.
    /// </summary>
    public void SendRequestBuild(TownObj to, System.Action onSuccess, System.Action onError)
    {
        TownBuildingLevelModel.Param levelParam = to.GetLevelBuiding(to.UserTownBuilding.Level);

        long currBuildingId = 0;
        // A building with no row for its level (new buildings carry Level -1) falls back to the
        // BuildingId on its own record.
        if (levelParam == null)
        {
            currBuildingId = to.UserTownBuilding.BuildingId;
        }
        else
        {
            currBuildingId = levelParam.BuildingId;
        }

        // The false and 0 arguments choose the normal payment path; SendRequestBuildByDia passes
        // true and the current gold for the instant-build path.
        AjaxTownController.Build.Action(
            currBuildingId,
            to.Pos.x,
            to.Pos.z,
            false,
            0,
        result =>
        {
            mMaxTownMoney = result.maxTownMoney;
            mMaxFollowNum = result.maxFollowNum;
            mMaxCardNum = result.maxCardNum;
            mTownBonusParams = result.townParams;

            // Only items already held are updated; items that appear only in the reply's
            // updatedUserItems are not added.
            for (int i = 0; i < mUserItems.Count; i++)
            {
                var updatedUserItem = result.updatedUserItems.Find(ui => ui.ItemId == mUserItems[i].ItemId);
                if (updatedUserItem != null)
                {
                    mUserItems[i] = updatedUserItem;
                }
            }
            mTownBonusParams = result.townParams;
            // The list receives the new record here, and UpdateLocalUserTownBuilding below then
            // replaces the entry with the same Id.
            mListUserBuildParam.Add(result.userTownBuilding);
            to.UpdateDbParam(result.userTownBuilding);
            UpdateLocalUserTownBuilding(result.userTownBuilding);

            mUser = result.user;

            to.SetBuildOk();
            onSuccess();
        },
            error =>
            {
                if (onError != null)
                {
                    onError();
                }
            },
            null
        );
    }
    /// <summary>
    /// Places a stored building back in town at the object's position, then refreshes the bonus
    /// maxima and the local record.
    /// </summary>
    public void SendRequestPickup(TownObj to, System.Action onSuccess, System.Action onError)
    {
        long id = to.UserTownBuilding.Id;

        AjaxTownController.PickUp.Action(
            id,
            to.Pos.x,
            to.Pos.z,
        result =>
        {
            mMaxTownMoney = result.maxTownMoney;
            mMaxFollowNum = result.maxFollowNum;
            mMaxCardNum = result.maxCardNum;
            mTownBonusParams = result.townParams;

            SetDLog(">success id: " + result.userTownBuilding.Id);
            to.UpdateDbParam(result.userTownBuilding);
            UpdateLocalUserTownBuilding(result.userTownBuilding);

            to.SetBuildOk();

            onSuccess();
        },
            error =>
            {
                if (onError != null)
                {
                    onError();
                }
            },
            null
            );
    }

    /// <summary>
    /// Hires a carpenter, sending the cached gold and current carpenter count; only mUser is
    /// updated from the reply.
    /// </summary>
    public void SendRequestAddCarpenter(System.Action onSuccess, System.Action onError = null)
    {
        UserModel.Param userParam = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
        AjaxTownController.Carpenter.Action(
            userParam.ext.Gold,
            userParam.CarpenterNum,
        result =>
        {
            mUser = result.user;
            onSuccess();
        },
            error =>
            {
                if (onError != null)
                {
                    onError();
                }
            },
            null
            );
    }

    /// <summary>
    /// Moves a placed building; the reply's record replaces the local one before the object is
    /// marked built.
    /// </summary>
    public void SendRequestMove(TownObj to, System.Action onSuccess, System.Action onError)
    {
        AjaxTownController.Move.Action(
            to.UserTownBuilding.Id,
      		to.Pos.x,
            to.Pos.z,
        result =>
        {
            UpdateLocalUserTownBuilding(result.userTownBuilding);
            to.SetBuildOk();
            onSuccess();
        },
            error =>
            {
                if (onError != null)
                {
                    onError();
                }
            },
            null
            );
    }
    /// <summary>
    /// Dispatches by object state: a new object from storage is picked up, any other new object is
    /// built, and an existing one is moved.
    /// </summary>
    public void SendRequestBuildOrMove(TownObj to, System.Action onSuccess, System.Action onError = null)
    {
        if (to.IsNewItem)
        {
            if (to.IsBuildInStore)
            {
                SendRequestPickup(to, onSuccess, onError);
            }
            else
            {
                SendRequestBuild(to, onSuccess, onError);
            }
        }
        else
        {
            SendRequestMove(to, onSuccess, onError);
        }
    }
    /// <summary>
    /// Builds paying with gold. The reply's gold is copied into mUser's ext rather than replacing
    /// the whole user.
    /// </summary>
    public void SendRequestBuildByDia(TownObj to, System.Action success, System.Action onError)
    {
        UserModel.Param userParam = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
        AjaxTownController.Build.Action(
            to.UserTownBuilding.BuildingId,
            to.Pos.x,
            to.Pos.z,
            true,
            userParam.ext.Gold,
            result =>
            {
                mMaxTownMoney = result.maxTownMoney;
                mMaxFollowNum = result.maxFollowNum;
                mMaxCardNum = result.maxCardNum;
                mTownBonusParams = result.townParams;
                // The setter name g differs from the getter Gold; this writes the new gold
                // balance.
                mUser.ext.g = result.user.ext.Gold;

                to.UpdateDbParam(result.userTownBuilding);
                UpdateLocalUserTownBuilding(result.userTownBuilding);
                success();
            },
            error =>
            {
                onError();
            },
            null
            );
    }

    /// <summary>
    /// Finishes construction, paying with gold when useGold is set. IsBuildWait stays true from the
    /// call until a reply or error arrives. The gold sent is read from the user cache at send time.
    /// </summary>
    public void SendRequestComplate(TownObj to, bool useGold, System.Action success = null, System.Action onError = null)
    {
        to.IsBuildWait = true;
        ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(
            (model) =>
            {
                AjaxTownController.Complete.Action(
                to.UserTownBuilding.Id,
                useGold,
                useGold ? model.ext.Gold : 0,
                result =>
                {
                    // Unity's overloaded == reports destroyed objects as null, so a reply arriving
                    // after the building or town was destroyed is dropped.
                    if (to == null || this == null)
                    {
                        return;
                    }
                    mMaxTownMoney = result.maxTownMoney;
                    mMaxFollowNum = result.maxFollowNum;
                    mMaxCardNum = result.maxCardNum;
                    mTownBonusParams = result.townParams;
                    if (result.user != null)
                    {
                        mUser = result.user;
                        IsUpdateTownMissionBadge = true;
                    }
                    if (result.townBuildingCombinations != null)
                    {
                        mListTownBuildingCombinations = result.townBuildingCombinations;
                    }
                    // A non-null vacant list in the reply replaces the local lots entirely,
                    // because completing a building can change where building is allowed.
                    if (result.townVacants != null)
                    {
                        mListVacant.Clear();
                        for (int i = 0, iMax = result.townVacants.Count; i < iMax; i++)
                        {
                            mListVacant.Add(new Vacant(result.townVacants[i]));
                        }
                    }

                    to.SetBuildOk();
                    to.IsBuildWait = false;

                    // Gold is read from result.user, so useGold assumes the reply includes a user.
                    if (useGold)
                    {
                        mUser.ext.g = result.user.ext.Gold;
                    }

                    UpdateLocalUserTownBuilding(result.userTownBuilding);
                    to.UpdateDbParam(result.userTownBuilding);
                    if (success != null)
                    {
                        success();
                    }
                },
                error =>
                {
                    to.IsBuildWait = false;
                    if (onError != null)
                    {
                        onError();
                    }
                },
                null
            );
            }, false);
    }

    /// <summary>
    /// Finishes a level-up instantly with gold; gold, record, combinations and bonus maxima come
    /// from the reply.
    /// </summary>
    public void SendRequestLevelupByDia(TownObj to, System.Action success, System.Action onerror)
    {
        UserModel.Param userParam = ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.GetFromLocal();
        AjaxTownController.LevelUp.Action(
            to.UserTownBuilding.Id,
            true,
            userParam.ext.Gold,
            result =>
            {
                mUser.ext.g = result.user.ext.Gold;
                to.UpdateDbParam(result.userTownBuilding);
                UpdateLocalUserTownBuilding(result.userTownBuilding);

                if (result.townBuildingCombinations != null)
                {
                    mListTownBuildingCombinations = result.townBuildingCombinations;
                }

                mMaxTownMoney = result.maxTownMoney;
                mMaxFollowNum = result.maxFollowNum;
                mMaxCardNum = result.maxCardNum;
                mTownBonusParams = result.townParams;
                success();
            },
            error =>
            {
                onerror();
            },
            null
            );
    }

    /// <summary>
    /// Counts buildings whose status is Building and whose construction time has not ended. Without
    /// doUpdate it returns the last count without rescanning.
    /// </summary>
    public int GetCurrBuildCount(bool doUpdate = false)
    {
        if (doUpdate)
        {
            mCurrBuildCount = 0;
            for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
            {
                var userTownBuildingParam = mListUserBuildParam[i];
                // A building whose timer ran out still has status Building until completed, but no
                // longer occupies a carpenter.
                if (userTownBuildingParam.Status == (int)UserTownBuildingModel.BuildingStatus.Building && !TownObj.IsConstructEnd(userTownBuildingParam)){
                    mCurrBuildCount++;
                }
            }
        }
        return mCurrBuildCount;
    }

    /// <summary>
    /// Example: 3 carpenters with 2 buildings under construction give 1 free.
    /// </summary>
    public int GetFreeCarpenterNum(bool doUpdate = false)
    {
        return mUser.CarpenterNum - GetCurrBuildCount(doUpdate);
    }


    public UserItemModelAbstract.Param GetUserItem(int itemId)
    {
        for (int i = 0, iMax = mUserItems.Count; i < iMax; i++)
        {
            var userItem = mUserItems[i];
            if (userItem.ItemId == itemId)
            {
                return userItem;
            }
        }
        return null;
    }

    public ItemModelAbstract.Param GetItemParam(int itemId)
    {
        for (int i = 0, iMax = mItems.Count; i < iMax; i++)
        {
            var itemParam = mItems[i];
            if (itemParam.Id == itemId)
            {
                return itemParam;
            }
        }
        return null;
    }

    /// <summary>
    /// Chooses the land bundle from the club house level. While the club house is being built, the
    /// land stays one step behind. Example: club house level 3 while building gives TownLand(1),
    /// and once complete gives TownLand(2). An empty list gives TownLand(0).
    /// </summary>
    private string GetLandPath(List<UserTownBuildingModel.Param> listUserTownBuildingModelParam)
    {
        string tmp;
        if (listUserTownBuildingModelParam != null && 0 < listUserTownBuildingModelParam.Count)
        {
            // クラブハウス確認
            UserTownBuildingModel.Param param = GetClubHouse();

            // The club house record must exist here, since the non-empty branch reads param
            // without a null check.
            if (param.Status == (int)UserTownBuildingModel.BuildingStatus.Building)
            {
                tmp = AssetBundleInfo.Town.TownLand(param.Level-1-1).path;
            }
            else
            {
                tmp = AssetBundleInfo.Town.TownLand(param.Level-1).path;
            }
        }
        else
        {
            tmp = AssetBundleInfo.Town.TownLand(0).path;
        }
        return tmp;
    }

    /// <summary>
    /// Rebuilds the TownObjs container and its Obj, Land and Chr children under this object's
    /// parent, empties the model cache, resets to DB_LOAD and fades the screen out. It runs at the
    /// start of Open, so a new visit never reuses old containers.
    /// </summary>
    private void ClearAll()
    {
        if (mTObjsGo != null)
        {
            Destroy(mTObjsGo);
        }
        mTObjsGo = new GameObject("TownObjs");
        // The container is attached to this object's parent rather than to this object.
        gameObject.transform.parent.gameObject.SetChild(mTObjsGo);
        mTObjsObjGo = new GameObject("Obj");
        mTObjsGo.SetChild(mTObjsObjGo);
        mTObjsLandGo = new GameObject("Land");
        // The land container is turned 180 degrees around Y; LoadLand counter-rotates the
        // background to match.
        mTObjsLandGo.transform.rotation = Quaternion.Euler(0, 180, 0);
        mTObjsGo.SetChild(mTObjsLandGo);
        mTObjsChrGo = new GameObject("Chr");
        mTObjsGo.SetChild(mTObjsChrGo);

        mDicObjCache.Clear();

        // TownModelLoadModelAbstract.Paramは、必要なもののみインスタンス化し、
        // キャッシュしています。

        Resources.UnloadUnusedAssets();

        // DB_LOAD has no handler in PhaseMove, so the town idles until Init sets a phase.
        SetPhase(MainPhase.DB_LOAD);
        UIManager.I.UIFade.Out();
    }

    /// <summary>
    /// The club house is the building with BuildingId 1; the first match is returned, or null if
    /// none exists or the list is unset.
    /// </summary>
    public UserTownBuildingModel.Param GetClubHouse()
    {
        if (mListUserBuildParam != null)
        {
            for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
            {
                UserTownBuildingModel.Param param = mListUserBuildParam[i];
                if (param.BuildingId == 1)
                {
                    return param;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns -1 without a club house. While the club house is under construction the previous
    /// level is used, so a level-3 club house being built returns 2.
    /// </summary>
    public int GetLandLevel()
    {
        var hObject = GetClubHouse();
        if (hObject == null)
        {
            return -1;
        }

        if (hObject.Status == (int)UserTownBuildingModel.BuildingStatus.Building)
        {
            // 建設中
            return hObject.Level - 1;
        }
        else
        {
            // 1から
            return hObject.Level;
        }
    }

    /// <summary>
    /// Loads a model from its bundle the first time a path is requested and caches it under that
    /// path. A missing asset is replaced by the no-model prefab, and that fallback is cached too.
    /// </summary>
    private GameObject LoadModelToCache(string path)
    {
        GameObject mdl = null;
        if (!mDicObjCache.ContainsKey(path))
        {
            BundleInfoModel.Param pathParam = AssetBundleManager.I.GetBundleInfo(path);
            mdl = (GameObject)AssetBundleManager.I.LoadAssetImmediate(pathParam);
            if (mdl == null)
            {
                // Bundleの中に存在しないファイルパスを指定された時には、
                // no_modelのデータをロードする。
                mdl = Resources.Load<GameObject>(NO_MODEL_PATH);
            }

            mDicObjCache.Add(path, mdl);
        }
        return mDicObjCache[path];
    }

    private const string NO_MODEL_PATH = "Town/town/no_model/no_model";
    private Dictionary<int, TownModelLoadModelAbstract.Param> mDicModeLoadParams = new Dictionary<int, TownModelLoadModelAbstract.Param>();
    /// <summary>
    /// TownModelLoadModelAbstract.Param取得
    /// </summary>
    /// <param name="modelId"></param>
    /// <returns></returns>
    public TownModelLoadModelAbstract.Param GetTownModelLoadParam(int modelId)
    {
        // Memoises lookups by model id. An unknown id is not cached and yields a new placeholder
        // with Id -1 pointing both paths at the no-model prefab, so callers always get a usable
        // path.
        if (mDicModeLoadParams.ContainsKey(modelId))
        {
            return mDicModeLoadParams[modelId];
        }
        else {
            for (int i = 0, iMax = mModelLoadParam.Count; i < iMax; i++)
            {
                TownModelLoadModelAbstract.Param modelLoadParam = mModelLoadParam[i];
                if (modelLoadParam.Id == modelId)
                {
                    mDicModeLoadParams.Add(modelId, modelLoadParam);
                    return modelLoadParam;
                }
            }
        }

        // NoModelの場合
        return new TownModelLoadModelAbstract.Param()
        {
            Id = -1,
            IconPath = NO_MODEL_PATH,
            Path = NO_MODEL_PATH,
            ModelLevel = 0
        };
    }
	
    /// <summary>
    /// Loads one bundle in its own collect and passes the first asset to onResult, cloned when
    /// doInstance is set. If no bundle info exists for the path, it returns without calling
    /// onResult, so callers waiting on it never continue.
    /// </summary>
    public void CheckABAndInstantiateModel(string path, System.Action<GameObject> onResult, TownBuildingLevelModel.Param buildingLevel = null, bool doInstance = true)
    {
        var assetBundleList = new List<BundleInfoModel.Param>();
        var checkAb = AssetBundleManager.I.GetBundleInfo(path);
        // Callers such as LvupLand that park in a waiting phase stay parked when this return is
        // taken.
        if (checkAb == null) {
            return;
        }
        assetBundleList.Add(checkAb);
        AssetBundleManager.I.LoadCollectInit();
        AssetBundleManager.I.LoadCollectAppend(assetBundleList,
            Result =>
            {
                var localResourceInfo = AssetBundleManager.I.GetBundleInfo(path);
                // The first loaded asset is assumed to be the model GameObject.
                var atomPtrs = Result.results[localResourceInfo.Path].LoadAll(null);
                GameObject mdlGo = (GameObject)atomPtrs[0];
                // LvupLand passes doInstance false and keeps the asset itself, instantiating it
                // later when it swaps the land.
                if (mdlGo != null && doInstance)
                {
                    mdlGo = GameObject.Instantiate(mdlGo);
                }
                onResult(mdlGo);
            }, throwOnFail: false);

        // Required-item icons are queued and loaded in the same pass when a level row is given.
        if(buildingLevel != null)
        {
            LoadNeedItemIcon(buildingLevel, true);
        }

        // Starts the collect opened above; the result is delivered through the append callback,
        // not this empty one.
        AssetBundleManager.I.LoadCollectLoad((ptrs) =>
        {
        });
    }


    /// <summary>
    /// Club-house counterpart of CheckABAndInstantiateModel. It also loads the team flag and
    /// stadium textures, bakes them into the model's texture at 512 pixels, and passes the finished
    /// clone to onResult.
    /// </summary>
    public void CheckABAndInstantiateClubHouse(string path, int teamNo, System.Action<GameObject> onResult, TownBuildingLevelModel.Param buildingLevel = null)
    {
        var assetBundleList = new List<BundleInfoModel.Param>();

        var checkAb = AssetBundleManager.I.GetBundleInfo(path);
        string[] pathParts = path.Split('_');
        // The level is parsed before the null check, so a path without enough underscore parts
        // throws even when the bundle is missing.
        int levelNo = int.Parse(pathParts[pathParts.Length - 2]);
        if (checkAb == null)
        {
            return;
        }
        assetBundleList.Add(checkAb);
        var flag = AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Town.Flag(teamNo, levelNo));
        assetBundleList.Add(flag);
        var l0Bg = AssetBundleManager.Stadium.BGMiddle.Large00(teamNo);
        assetBundleList.Add(l0Bg);
        var s0Bg = AssetBundleManager.Stadium.BGMiddle.Small00(teamNo);
        assetBundleList.Add(s0Bg);
        
        AssetBundleManager.I.LoadCollectInit();
        AssetBundleManager.I.LoadCollectAppend(
            assetBundleList,
            ptrs =>
            {
                // clubhouse_00
                var atomPtrs = ptrs.results[path].LoadAll(null);
                var mdlGo  = (GameObject)atomPtrs[0];

                mdlGo = GameObject.Instantiate(mdlGo);

                // クラブハウスのコアモデルには建物が含まれている。
                // その旗の色により、チーム色にして挙げないといけない。
                var rendererTex = (mdlGo.GetComponentInChildren<MeshRenderer>().material.mainTexture as Texture2D);
                var texPacker = new TexturePacker();
                atomPtrs = ptrs.results[flag.Path].LoadAll(null);
                var tagTex2FlagBase = (Texture2D)atomPtrs[0];
                atomPtrs = ptrs.results[l0Bg.Path].LoadAll(null);
                var stadiumBg = (Texture2D)atomPtrs[0];
				atomPtrs = ptrs.results[s0Bg.Path].LoadAll(null);
                var localSerchTargTex = (Texture2D)atomPtrs[0];
				
                TownObj.MakeBillboard(texPacker, rendererTex, tagTex2FlagBase, stadiumBg, null, localSerchTargTex, null);
                // Unlike CreateTownObjects, the shader is reset after the texture swap here, and
                // onResult gets the object only after packing ends.
                texPacker.Make(clubhouseTex =>
                {
                    MaterialBinder.ReplaceAllTexture(mdlGo, clubhouseTex);
                    MaterialBinder.ResetShader(mdlGo);
                    MaterialBinder.MargeMaterial(mdlGo);
                    onResult(mdlGo);

                }, 512);
            }, throwOnFail: false);


        if (buildingLevel != null)
        {
            LoadNeedItemIcon(buildingLevel, true);

        }
        AssetBundleManager.I.LoadCollectLoad((ptrs) =>
        {
        });
    }

    /// <summary>
    /// Keyed by bundle path; LoadModelToCache fills it and ClearAll empties it.
    /// </summary>
    private Dictionary<string, GameObject> mDicObjCache = new Dictionary<string, GameObject>();
    /// <summary>
    /// Returns a fresh clone of a cached model, moved to layer 15 with shaders reset, loading it
    /// into the cache first if needed.
    /// </summary>
    public GameObject InstantiateFromCache(string path)
    {
        GameObject mdl = null;
        if (!mDicObjCache.ContainsKey(path))
        {
            mdl = LoadModelToCache(path);
        }
        else {
            mdl = mDicObjCache[path];
        }

        // Clone物をつくる
        GameObject cloneGo = GameObject.Instantiate(mdl);

        if (cloneGo == null)
        {
            return null;
        }

        // The layer is set on the clone's whole hierarchy through TransformTool.
        TransformTool.SetLayerNo(cloneGo.transform, 15);
        MaterialBinder.ResetShader(cloneGo);
        return cloneGo;
    }

    /// <summary>
    /// Checks the NeedItems pairs against held items. The first shortfall sets outWantItem to
    /// "Name(count)" and returns false. Example: needing "12:3" while holding 1 of item 12 gives
    /// "Name(2)". A missing item shows the full amount.
    /// </summary>
    public bool HasLvupNeedItems(TownBuildingLevelModel.Param townBuildLevelParam, ref string outWantItem)
    {
        // "0" means the level needs no items; outWantItem is left unchanged on this path.
        if (townBuildLevelParam.NeedItems.Equals("0"))
        {
            return true;
        }

        string[] itemInfoUnits = townBuildLevelParam.NeedItems.Split(',');
        for (int i = 0, iMax = itemInfoUnits.Length; i < iMax; i++)
        {
            // Each part must be "id:amount"; a part without a colon makes the amount lookup throw.
            string[] inforUnit2 = itemInfoUnits[i].Split(':');

            var needItemId = int.Parse(inforUnit2[0]);

            var haveItemDetail = GetUserItem(needItemId);
            // No stock record for the item counts as holding none.
            if (haveItemDetail == null)
            {
                var needItemMaster = GetItemParam(needItemId);
                outWantItem = needItemMaster.Name + "(" + inforUnit2[1] + ")";
                return false;
            }
            else
            {
                int needItemAmount = int.Parse(inforUnit2[1]);
                if (haveItemDetail.Amount < needItemAmount)
                {
                    var needItemMaster = GetItemParam(needItemId);
                    outWantItem = needItemMaster.Name + "(" + (needItemAmount - haveItemDetail.Amount) + ")";
                    return false;
                }
            }
        }

        outWantItem = string.Empty;
        return true;
    }

    /// <summary>
    /// Compares against mUser, not a fresh cache read.
    /// </summary>
    public bool HasLvupNeedMoeny(TownBuildingLevelModel.Param townBuildLevelParam)
    {
        if (mUser.Money < townBuildLevelParam.Money)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lookup by server record Id; returns null for stored and combined buildings, which have no
    /// scene object.
    /// </summary>
    public TownObj GetTownObj(long userTownBuildingId)
    {
        for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
        {
            TownObj stayTo = mListTownObj[i];

            if (stayTo.UserTownBuilding.Id == userTownBuildingId)
            {
                return stayTo;
            }
        }

        return null;
    }

    /// <summary>
    /// Copies the bonus maxima and the 4x6 stat table into a fresh TownBonusInfo. Column order in
    /// each row is offence, defence, technique, stamina, speed, power, so index 3 maps to stamina
    /// and 4 and 5 to speed and power.
    /// </summary>
    public TownBonusInfo GetTownBonus()
    {
        TownBonusInfo info = new TownBonusInfo();
        info.followUpCount = mMaxFollowNum;
        info.personUpCount = mMaxCardNum;
        info.maxAddMoney = mMaxTownMoney;
        for (int i = 0; i < 4; i++)
        {
            info.bonus[i].offence = mTownBonusParams[i][0];
            info.bonus[i].deffence = mTownBonusParams[i][1];
            info.bonus[i].technique = mTownBonusParams[i][2];
            info.bonus[i].speed = mTownBonusParams[i][4];
            info.bonus[i].power = mTownBonusParams[i][5];
            info.bonus[i].stamina = mTownBonusParams[i][3];
        }

        return info;
    }

    /// <summary>
    /// Stat bonuses for one of the four rows GetTownBonus copies.
    /// </summary>
    public class TownPositionBonus
    {
        public float offence = 0f;
        public float deffence = 0f;
        public float technique = 0f;
        public float speed = 0f;
        public float power = 0f;
        public float stamina = 0f;
    }

    /// <summary>
    /// The constructor fills all four slots, so bonus[i] is never null after creation.
    /// </summary>
    public class TownBonusInfo
    {
        public int followUpCount = 0;
        public int personUpCount = 0;
        public float maxAddMoney = 0f;
        public TownPositionBonus[] bonus = new TownPositionBonus[4];
        public TownBonusInfo()
        {
            for (int i = 0; i < 4; i++)
            {
                bonus[i] = new TownPositionBonus();
            }
        }
    }

    /// <summary>
    /// Leaves the town for the roulette scene; Close is not called here.
    /// </summary>
    public void OnGoRouletteButton()
    {
        SceneManager.I.ChangeScene(SceneManager.Scene.Roulette, false, false);
    }

    /// <summary>
    /// Editor-only drawing: short posts on a 10x10 lattice at odd coordinates from -9 to 9, a thin
    /// pillar at the origin, and a wire box for each vacant lot.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 1f, 1f);
        Vector3 t = Vector3.zero;
        Vector3 t2 = Vector3.zero;
        for (int i = 0; i < 10; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {
                // Example: i = 0 and j = 9 give a post at x = -9, z = 9.
                t.Set((i - 5) * 2 + 1, 0, (j - 5) * 2 + 1);
                t2 = t;
                t2.y = 0.5f;
                Gizmos.DrawLine(t, t2);
            }
        }

        t.Set(0, 0, 0);
        t2.Set(0.1F, 5f, 0.1f);
        Gizmos.DrawCube(t, t2);

        // Box centres are offset by half the lot size because lot positions are corners.
        for (int i = 0, iMax = mListVacant.Count; i < iMax; i++)
        {
            Vacant currVacant = mListVacant[i];
            Vector3 origin = Grid.ToWorldPosXZ(currVacant.pos);
            Vector3 center = new Vector3(origin.x + currVacant.size.x * Grid.ONE_GRID_WIDTH / 2, 0, origin.z + currVacant.size.z * Grid.ONE_GRID_HEIGHT / 2);
            Vector3 size = new Vector3(currVacant.size.x * Grid.ONE_GRID_WIDTH, 0.5f, currVacant.size.z * Grid.ONE_GRID_HEIGHT);
            Gizmos.DrawWireCube(center, size);
        }
    }

    #region Effect

    /// <summary>
    /// Loads the same model and effect types that AppendModelUIAssetBundle registers, but through
    /// the managers' direct load calls.
    /// </summary>
    private void LoadEffectFromAssetBundle()
    {
        Soccer.Common.ModelUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.ModelUIManager.ModelType.TownComplete, 1, 0, 1);
        Soccer.Common.ModelUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.ModelUIManager.ModelType.TownLevelUp, 1, 0, 1);
        Soccer.Common.ModelUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.ModelUIManager.ModelType.Ext01, 1, 0, 1);
        
        Soccer.Common.EffectUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.EffectUIManager.EffectType.TownLevelUp, 1, 0, 1);
        Soccer.Common.EffectUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.EffectUIManager.EffectType.Ext01F1, 1, 0, 1);
        Soccer.Common.EffectUIManager.I.LoadObjectFromAssetBundle(Soccer.Common.EffectUIManager.EffectType.Ext01F2, 1, 0, 1);
    }



    /// <summary>
    /// Adds the town jingle sounds to the shared collect opened by CheckTownResource.
    /// </summary>
    private void AppendJingleSounds()
    {
        SoundUtil.I.AddCollectSoundAppends(AssetBundleManager.Town.Jingles(), null);
    }

    /// <summary>
    /// Registers the completion, level-up and Ext01 model UIs and the three matching effects with
    /// the shared collect. Each group is skipped when its manager reports it is not valid.
    /// </summary>
    private void AppendModelUIAssetBundle()
    {
        if (Soccer.Common.ModelUIManager.IsValid())
        {
            List<Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle> settingList =
                new List<Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle>();

            // 建築物完成エフェクト
            settingList.Add(
            new Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle(
                Soccer.Common.ModelUIManager.ModelType.TownComplete, 1, 0, 1
            ));
            // 建築物レベルアップエフェクト
            settingList.Add(
            new Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle(
                Soccer.Common.ModelUIManager.ModelType.TownLevelUp, 1, 0, 1
            ));
            
            settingList.Add(
            new Soccer.Common.ModelUIManager.ModelUIDataFromAssetBundle(
                Soccer.Common.ModelUIManager.ModelType.Ext01, 1, 0, 1
            ));
            Soccer.Common.ModelUIManager.I.AddAssetBundlesLoadCollectAppend(settingList);
        }


        if (Soccer.Common.EffectUIManager.IsValid())
        {
            List<Soccer.Common.EffectUIManager.EffectUIDataFromAssetBundle> settingList =
                new List<Soccer.Common.EffectUIManager.EffectUIDataFromAssetBundle>();

            settingList.Add(
            new Soccer.Common.EffectUIManager.EffectUIDataFromAssetBundle(
                Soccer.Common.EffectUIManager.EffectType.TownLevelUp, 1, 0, 1
            ));
            settingList.Add(
            new Soccer.Common.EffectUIManager.EffectUIDataFromAssetBundle(
                Soccer.Common.EffectUIManager.EffectType.Ext01F1, 1, 0, 1
            ));
            settingList.Add(
            new Soccer.Common.EffectUIManager.EffectUIDataFromAssetBundle(
                Soccer.Common.EffectUIManager.EffectType.Ext01F2, 1, 0, 1
            ));
            Soccer.Common.EffectUIManager.I.AddAssetBundlesLoadCollectAppend(settingList);
        }

    }

    /// <summary>
    /// Shows the model UI of the given type and, for level-up and Ext01, the paired effect.
    /// TownComplete shows its model alone.
    /// </summary>
    public void ShowUIEffect(Soccer.Common.ModelUIManager.ModelType type)
    {
        Soccer.Common.ModelUIManager.I.RequestShow(type);
        switch (type)
        {
            case Soccer.Common.ModelUIManager.ModelType.TownComplete:
                break;
            case Soccer.Common.ModelUIManager.ModelType.TownLevelUp:
                ShowEffect(Soccer.Common.EffectUIManager.EffectType.TownLevelUp);
                break;
            case Soccer.Common.ModelUIManager.ModelType.Ext01:
                ShowEffect(Soccer.Common.EffectUIManager.EffectType.Ext01F1);
                break;
        }

    }

    /// <summary>
    /// Each of the three handled types runs as the looping effect, and no one-shot is set for any
    /// of them. Any other type shows nothing.
    /// </summary>
    public void ShowEffect(Soccer.Common.EffectUIManager.EffectType type)
    {
        Soccer.Common.EffectUIManager.EffectType oneshotType = Soccer.Common.EffectUIManager.EffectType.None;
        Soccer.Common.EffectUIManager.EffectType loopType = Soccer.Common.EffectUIManager.EffectType.None;
        switch (type)
        {
            case Soccer.Common.EffectUIManager.EffectType.TownLevelUp:
                loopType = type;
                oneshotType = Soccer.Common.EffectUIManager.EffectType.None;
                break;
            case Soccer.Common.EffectUIManager.EffectType.Ext01F1:
                loopType = type;
                oneshotType = Soccer.Common.EffectUIManager.EffectType.None;
                break;
            case Soccer.Common.EffectUIManager.EffectType.Ext01F2:
                loopType = type;
                oneshotType = Soccer.Common.EffectUIManager.EffectType.None;
                break;
        }
        if (loopType != Soccer.Common.EffectUIManager.EffectType.None)
        {
            Soccer.Common.EffectUIManager.I.RequestShow(loopType);
        }
        if (oneshotType != Soccer.Common.EffectUIManager.EffectType.None)
        {
            Soccer.Common.EffectUIManager.I.RequestShow(oneshotType);
        }
    }

    public void HideUIEffect()
    {
        Soccer.Common.EffectUIManager.I.RequestHideAll();
        Soccer.Common.ModelUIManager.I.RequestHideAll();
    }

    /// <summary>
    /// Returns a construction effect for a w by h footprint. A prefab whose name contains "WxH" is
    /// used as is. Otherwise prefab 0 is scaled by w/3 and h/3, with height the mean of those two
    /// but at least 0.5. Example: 4x5 gives scale (1.33, 1.5, 1.67).
    /// </summary>
    public GameObject CreateConstructEffect(int w, int h)
    {
        // Name matching uses Contains, so "2x2" also matches a name such as "12x2".
        string targetStr = w + "x" + h;
        for (int i = 0, iMax = effFacls.Length; i < iMax; i++)
        {
            GameObject curr = effFacls[i];
            if (curr.name.Contains(targetStr))
            {
                GameObject createdGo = GameObject.Instantiate(curr);
                createdGo.layer = (int)LAYERNO.TownEffect;
                return createdGo;
            }
        }

        // The scaled fallback keeps prefab 0's layer; only name matches are moved to the
        // TownEffect layer.
        GameObject fillupGo = GameObject.Instantiate(effFacls[0]);
        float x = (w / 3f);
        float z = (h / 3f);
        fillupGo.transform.SetLocalScaleX(x);
        fillupGo.transform.SetLocalScaleY(Mathf.Max(0.5f, (z + x) / 2));
        fillupGo.transform.SetLocalScaleZ(z);
        return fillupGo;
    }

    /// <summary>
    /// Like CreateConstructEffect but without scaling: an unmatched size uses prefab 0 unscaled,
    /// and an empty array returns null.
    /// </summary>
    public GameObject CreateCombinationRemoveEffect(int w, int h)
    {
        string targetStr = w + "x" + h;
        for (int i = 0, iMax = effCombinationRemoves.Length; i < iMax; i++)
        {
            GameObject curr = effCombinationRemoves[i];
            if (curr.name.Contains(targetStr))
            {
                GameObject createdGo = GameObject.Instantiate(curr);
                createdGo.layer = (int)LAYERNO.TownEffect;
                return createdGo;
            }
        }

        // The unmatched case still sets the TownEffect layer here.
        if(0 < effCombinationRemoves.Length) {
            GameObject fillupGo = GameObject.Instantiate(effCombinationRemoves[0]);
            fillupGo.layer = (int)LAYERNO.TownEffect;
            return fillupGo;
        }
        return null;
	}

    #endregion

    /// <summary>
    /// The coin effect removes itself through TownCoin after 10.
    /// </summary>
    public GameObject CreateCoinEffect() { 
        GameObject createdGo = GameObject.Instantiate(effCoin);
        createdGo.layer = (int)LAYERNO.TownEffect;
        TownCoin coin = createdGo.AddComponent<TownCoin>();
        coin.SetRemoveTime(10);
        return createdGo;
    }

    /// <summary>
    /// Same setup as CreateCoinEffect using the tap-item prefab.
    /// </summary>
    public GameObject CreateTapItemEffect() {
        GameObject createdGo = GameObject.Instantiate(effTapItem);
        createdGo.layer = (int)LAYERNO.TownEffect;
        TownCoin coin = createdGo.AddComponent<TownCoin>();
        coin.SetRemoveTime(10);
        return createdGo;
    }

    /// <summary>
    /// Shows or hides the SpUI layer (balloons and icons); demos hide it at their start and restore
    /// it at the end.
    /// </summary>
    public void ShowSpUI(bool visible)
    {
        mSpUIScr.SetVisible(visible);
    }

    /// <summary>
    /// placedChrs をロードした時点で、全キャラが、他のキャラ情報（位置、最寄りオブジェ）を
    /// まだ知らない可能性がある。
    /// そのために、２ステップの初期化を行うために、
    /// 初期化処理（名前、他キャラの位置、最寄りオブジェの位置）をここでインストールする
    /// 以降はUpdateの中で、UpdateTownChrInfos を呼び出す。
    /// </summary>
    public void InitTownChrInfos()
    {
        // Every character gets the full list, itself included.
        List<TownChr> chrs = mListTownChrs;
        for (int i = 0, iMax = chrs.Count; i < iMax; i++)
        {
            chrs[i].InitOtherChrInfo(chrs);
        }

        // Restarts the round-robin at the first character.
        mCurrChrInfoUpdateChr = 0;
    }

    /// <summary>
    /// Index of the character UpdateTownChrInfos refreshes next.
    /// </summary>
    private int mCurrChrInfoUpdateChr;

    /// <summary>
    /// Refreshes one character per frame and advances the index modulo the count. Example: with 5
    /// characters each one is refreshed every fifth frame, spreading the cost.
    /// </summary>
    public void UpdateTownChrInfos()
    {
        mListTownChrs[mCurrChrInfoUpdateChr].UpdateOtherChrInfo(mListTownChrs);
        mCurrChrInfoUpdateChr = (mCurrChrInfoUpdateChr + 1) % mListTownChrs.Count;
    }

    /// <summary>
    /// 紙吹雪
    /// </summary>
    /// <param name="isSet"></param>
    private void SetKamifubuki(bool isSet)
    {
        // Creating while one exists and destroying while none exists are both no-ops, so repeated
        // calls are harmless.
        if (isSet)
        {
            if (mKamiFubukiEffGo == null)
            {
                mKamiFubukiEffGo = GameObject.Instantiate(effKamiFubuki);

                mKamiFubukiEffGo.transform.position = mCamScr.transform.position;
                mCamScr.gameObject.SetChild(mKamiFubukiEffGo);
            }
        }
        else {
            if (mKamiFubukiEffGo != null)
            {
                Destroy(mKamiFubukiEffGo);
                mKamiFubukiEffGo = null;
            }
        }
    }

    /// <summary>
    /// 対象の建物のモデルの、Level値を返す。
    /// </summary>
    /// <param name="buildingId"></param>
    /// <param name="buildingLevel"></param>
    /// <returns></returns>
    public int GetUserTownModelLevel(int buildingId, int buildingLevel)
    {
        // Maps a building level to its model row's ModelLevel; an unknown model id yields the
        // placeholder's ModelLevel 0.
        var targParam = GetBuildingLevelParam(buildingId, buildingLevel);
        var modelLoadParam = GetTownModelLoadParam(targParam.ModelId);
        return modelLoadParam.ModelLevel;
    }

    # region 施設のコンビネーション系

    // ローカルからスタジアムのみ取ってくる
    public List<UserTownBuildingModel.Param> GetUserTownBuildingStadium()
    {
        // Collects stadium-category buildings that are displayed, or under construction above
        // level 1. An upgrading stadium still counts, while one being built for the first time
        // does not.
        var userTownBuildingStadium = new List<UserTownBuildingModel.Param>();
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; ++i)
        {
            var ubuild = mListUserBuildParam[i];
            var building = GetBuildingParam(ubuild.BuildingId);

            if (building.Category == (int)TownBuildingCategoryModel.BuildingCategory.STADIUM)
            {
                if (ubuild.Status == (int)UserTownBuildingModel.BuildingStatus.Display)
                {
                    userTownBuildingStadium.Add(ubuild);
                }
                else if (ubuild.Status == (int)UserTownBuildingModel.BuildingStatus.Building &&
                    1 < ubuild.Level)
                {
                    userTownBuildingStadium.Add(ubuild);
                }

            }
        }
        return userTownBuildingStadium;
    }



    // コンバインタウンの建物リムーブ処理
    // 個々では「リストから削除」と「レンダリングオブジェクトの削除」を行う
    public void RemoveCombinationBuilding(long userTownBuildingId, bool isSetRemoveDemo = false, float delay = 0f)
    {
        // The move cursor is released first because the removed object may be its owner.
        mMovCurScr.SetOwner(null);
        TownObj tmpTo = null;
        for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
        {
            var to = mListTownObj[i];
            if (to.UserTownBuilding.Id == userTownBuildingId)
            {
                tmpTo = to;
                break;
            }
        }

        if (tmpTo != null)
        {
            // The record is marked Combination before the object leaves the list, so it is skipped
            // in later construction and combination scans.
            SetLocalUserTownBuildingState(userTownBuildingId, UserTownBuildingModel.BuildingStatus.Combination);
            mListTownObj.Remove(tmpTo);
            if (isSetRemoveDemo)
            {
                tmpTo.SEtDemoCombinationRemoveWait(delay);
                tmpTo.SetPhase(TownObj.TownPhase.DEMO_COMBINATION_REMOVE);
            }
            else
            {
                Destroy(tmpTo.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns the first combination whose needed buildings include the given building id, with its
    /// parsed need list, or null. Earlier combinations win when a building appears in several.
    /// </summary>
    public CombinationBuildingData GetCombinationData(long townBuildingId)
    {
        foreach (var combinationParam in mListTownBuildingCombinations)
        {
            List<CombinationNeedBuilding> sList = GetCombinationData(combinationParam.NeedBuildings);
            foreach (var combinationNeedBuilding in sList)
            {
                if (townBuildingId == combinationNeedBuilding.buildingId)
                {
                    return new CombinationBuildingData()
                    {
                        param = combinationParam,
                        needBuildings = sList
                    };
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Finds the combination that lists this user building id among its participants.
    /// </summary>
    public CombinationBuildingData GetCombinationDataByUserTownBuildingId(long userTownBuildingId)
    {
        foreach (var combinationParam in mListTownBuildingCombinations)
        {
            // The field name UserTownBuildinIds is taken from the model as spelled.
            foreach (var userTownBuildinId in combinationParam.UserTownBuildinIds)
            {
                if (userTownBuildingId == userTownBuildinId)
                {
                    return new CombinationBuildingData()
                    {
                        param = combinationParam,
                        needBuildings = GetCombinationData(combinationParam.NeedBuildings)
                    };
                }
            }
        }

        return null;
    }
    /// <summary>
    /// True as soon as any needed building has any combinable instance at or above its required
    /// level. It does not check that every need or count is met; GetCombinationTargetBuildings
    /// checks counts.
    /// </summary>
    public bool IsCombinationButtonEnable(long buildingId)
    {
        CombinationBuildingData combinationData = GetCombinationData(buildingId);

        if (combinationData == null)
        {
            return false;
        }

        foreach (var needBuildingData in combinationData.needBuildings)
        {
            List<UserTownBuildingModel.Param> combinableUserBuildings = GetCombinableUserTownBuilding(needBuildingData.buildingId);
            foreach (var combinableUserBuilding in combinableUserBuildings)
            {
                if (needBuildingData.level <= combinableUserBuilding.Level)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Parses "buildingId:num:level" triples separated by commas. Example: "5:2:3,8:1:1" means two
    /// of building 5 at level 3 and one of building 8 at level 1. Null gives an empty list; a
    /// triple with fewer than three parts throws.
    /// </summary>
    public List<CombinationNeedBuilding> GetCombinationData(string src)
    {
        List<CombinationNeedBuilding> cList = new List<CombinationNeedBuilding>();
        if (src == null)
        {
            return cList;
        }
        string[] srcUnits = src.Split(',');
        foreach (var tUnit in srcUnits)
        {
            string[] elm = tUnit.Split(':');
            var cAdder = new CombinationNeedBuilding();
            cAdder.buildingId = int.Parse(elm[0]);
            cAdder.num = int.Parse(elm[1]);
            cAdder.level = int.Parse(elm[2]);
            cList.Add(cAdder);
        }

        return cList;
    }

    /// <summary>
    /// Only displayed and stored buildings may be combined; anything under construction or already
    /// combined is excluded.
    /// </summary>
    public bool IsCombinationAbleStatus(UserTownBuildingModel.Param tar)
    {
        if (tar.Status == (int)UserTownBuildingModel.BuildingStatus.Display)
        {
            return true;
        }else if(tar.Status == (int)UserTownBuildingModel.BuildingStatus.Standby)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lists combinable instances of a building, highest level first. The optional moveTop instance
    /// is moved to the front so it is chosen first. With a single match the list is returned
    /// unsorted, and the moveTop rule has nothing to reorder.
    /// </summary>
    public List<UserTownBuildingModel.Param> GetCombinableUserTownBuilding(int buildingId, long moveTopUserTownBuildingId = -1)
    {
        UserTownBuildingModel.Param moveTopParam = null;
        List<UserTownBuildingModel.Param> list = new List<UserTownBuildingModel.Param>();

        foreach (UserTownBuildingModel.Param loopUserTownBuildingParam in mListUserBuildParam)
        {
            if (!IsCombinationAbleStatus(loopUserTownBuildingParam))
            {
                continue;
            }
            if (loopUserTownBuildingParam.BuildingId == buildingId)
            {
                if (loopUserTownBuildingParam.Id == moveTopUserTownBuildingId)
                {
                    moveTopParam = loopUserTownBuildingParam;
                }
                list.Add(loopUserTownBuildingParam);
            }
        }
        // Sorting by descending level means the strongest copies are offered first.
        if (1 < list.Count)
        {
            list.Sort(delegate (UserTownBuildingModel.Param lhs, UserTownBuildingModel.Param rhs) {
                return rhs.Level - lhs.Level;
            });

            // moveTop is found only if it passed the status check, so a building under
            // construction cannot be forced to the front.
            if (moveTopParam != null) {
                list.Remove(moveTopParam);
                list.Insert(0, moveTopParam);
            }
        }
        return list;
    }

    /// <summary>
    /// Sends a combination. On success the whole building list is replaced, plus combinations and
    /// bonus table when present, and onSuccess gets the new building. Errors only show a dialog, so
    /// onSuccess is not called.
    /// </summary>
    public void SendReqCombination(int combinationId, List<long> userTownBuildingIds, System.Action<UserTownBuildingModel.Param> onSuccess)
     {
        AjaxTownController.Combination.Action(
            combinationId,
            userTownBuildingIds,
        result =>
        {
            // Replaced wholesale; existing TownObj components are not touched, and the demo
            // removes them separately.
            mListUserBuildParam = result.userTownBuildings;
            if (result.townBuildingCombinations != null)
            {
                mListTownBuildingCombinations = result.townBuildingCombinations;
            }

            if (result.townParams != null)
            {
                mTownBonusParams = result.townParams;
            }

            onSuccess(result.combinationUserTownBuilding);
        },
        error =>
        {
            UIManager.I.UIDialog.Show(error, null);
        },
        null);


    }

    /// <summary>
    /// Picks the first num ids from each need's combinable list, preferring the owner. It returns
    /// null if any need has too few candidates. Example: a need of 2 with 3 candidates takes the
    /// top 2.
    /// </summary>
    public List<long> GetCombinationTargetBuildings(long ownerUserTownBuildingId, CombinationBuildingData combinationData)
    {
        List<long> userTownBuildingIds = new List<long>();
        foreach (var needBuilding in combinationData.needBuildings)
        {
            List<UserTownBuildingModel.Param> combinableUserBuildings = GetCombinableUserTownBuilding(needBuilding.buildingId, ownerUserTownBuildingId);
            // A single short need makes the whole selection fail rather than returning a partial
            // list.
            if (combinableUserBuildings == null || combinableUserBuildings.Count < needBuilding.num)
            {
                return null;
            }
            for (int i = 0; i < needBuilding.num; i++)
            {
                userTownBuildingIds.Add(combinableUserBuildings[i].Id);
            }
        }

        return userTownBuildingIds;
    }
    /// <summary>
    /// Changes the status of every record with that Id; the scene object is unaffected.
    /// </summary>
    public void SetLocalUserTownBuildingState(long userTownBuildingId, UserTownBuildingModel.BuildingStatus newState)
    {
        for (int i = 0, iMax = mListUserBuildParam.Count; i < iMax; i++)
        {
            if (mListUserBuildParam[i].Id == userTownBuildingId)
            {
                mListUserBuildParam[i].Status = (int)newState;
            }
        }
    }
    # endregion
    # region 街クエスト

    /// <summary>
    /// Paging state and rows from the last mission list reply, written together by
    /// UpdateTownMission.
    /// </summary>
    [System.NonSerialized]
    public int mTownMissionMaxPage;

    [System.NonSerialized]
    public int mTownMissionNum;

    [System.NonSerialized]
    public int mTownMissionPage;

    [System.NonSerialized]
    public List<TownMissionModel.Param> mTownMissionParam;

    [System.NonSerialized]
    public List<UserTownMissionModelAbstract.Param> mTownMissionUserParam;

    /// <summary>
    /// Always requests the All list type for the given page; onError is optional.
    /// </summary>
    public void UpdateTownMission(int page, System.Action onResult, System.Action onError = null)
    {
        AjaxTownMissionController.ListType type = AjaxTownMissionController.ListType.All;
        AjaxTownMissionController.List.Action(
            page,
            type,
        result =>
        {
            mTownMissionMaxPage = result.maxPage;
            mTownMissionNum = result.num;
            mTownMissionPage = result.page;
            mTownMissionParam = result.townMissions;
            mTownMissionUserParam = result.userTownMissions;
            onResult();
        },
        error =>
        {
            if (onError != null)
            {
                onError();
            }
        },
        null
        );
    }
    #endregion

    # region タップオブジェクト

    /// <summary>
    /// Spawns a treasure for each user tap object whose master row exists. Area-type masters are
    /// spawned only when the user object's status is avail, while other types spawn regardless of
    /// status. Nothing spawns when either list is missing.
    /// </summary>
    public void LoadTownTreasure()
    {
        if (mListUserTapItemObjects == null || mListTapItemObjects == null)
        {
            return;
        }

        for (int i = 0, iMax = mListUserTapItemObjects.Count; i < iMax; i++)
        {

            var uTreasureParam = mListUserTapItemObjects[i];
            var treasureParam = GetTapItem(uTreasureParam.TapItemObjectId);

            if (treasureParam == null)
            {
                // 誤ったデータでないかを確認している...
                continue;
            }
            // The status check applies only to AREA masters.
            if (treasureParam.TapType == (int)TapItemObjectModel.TapType.AREA)
            {
                // エリアは、マスターの定義が「エリア」で、ステータスが「エリア」のもの
                if (uTreasureParam.Status != (int)UserTapItemObjectModel.Status.avail)
                {
                    continue;
                }
            }

            TownTreasure.TownTreasureInfo tinfo = new TownTreasure.TownTreasureInfo();
            tinfo.userTapItemObj = uTreasureParam;

            // Treasures are created under the Others container with this Town as owner.
            TownTreasure.Create(mOthersGo, tinfo, this);
        }
    }
    # endregion

    #region 街カメラ

    /// <summary>
    /// Returns the camera script found in Awake.
    /// </summary>
    public TownCamera GetCamera()
    {
        return mCamScr;
    }

    /// <summary>
    /// When false, TownTreasureTouchCheck ignores treasures without blocking other touches.
    /// </summary>
    private bool mIsTreasureTouchEnable = true;
    public bool IsTreasureToucheEnable
    {
        get { return mIsTreasureTouchEnable; }
        set { mIsTreasureTouchEnable = value; }
    }

    /// <summary>
    /// Dialogを表示した時、その領域のタッチを防ぐ
    /// </summary>
    /// <returns></returns>
    private bool IsTouchDialogBlocker()
    {
        // Only the town menu dialog has block panels; any other front dialog lets touches through
        // here.
        UI_TownMenuDialog diag = UIManager.I.GetCurrentDialog() as UI_TownMenuDialog;
        if (diag == null)
        {
            return false;
        }
        if (diag.IsTouchedBlockPanel(mCtrlState.posOrig[0]))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 宝物のタッチ判定.
    /// </summary>
    /// <returns></returns>
    private bool TownTreasureTouchCheck()
    {
        // Runs the treasure tap checks in order: touch not blocked, selection may change,
        // touching, treasures enabled, and not on a dialog block panel. Only then does it raycast
        // the treasure layer. Returns true only when a collectible treasure was tapped.
        if (mNoTouch3DArea)
        {
            return false;
        }

        if (!IsSelectChangeAble())
        {
            return false;
        }

        if (!mCtrlState.isTch)
        {
            return false;
        }

        if (!mIsTreasureTouchEnable)
        {
            return false;
        }

        if (IsTouchDialogBlocker())
        {
            // ダイアログが上がっていたらブロック
            return false;
        }

        // Uses the first touch position and the Ball layer, so only treasure colliders are hit.
        TownTreasure tmpBall = null;
        GameObject ballGo = mCamScr.GetTouchGameObject(mCtrlState.posOrig[0], LAYERNO.Ball, false);
        if (ballGo != null)
        {
            tmpBall = ballGo.GetComponent<TownTreasure>();
        }

        // Friend towns never collect treasures.
        if (tmpBall != null && !isFriendTownCurr)
        {
            if (GetSelectTownObject() != null)
            {
                // 選択中なら外す
                SelectTownObject(null, 0);
                UI_TownMenuDialog.Create();
            }

            // スマートフォンの場合はタッチを取ることができるように変更
            tmpBall.mIsTouch = true;
            // Touch is blocked briefly after a collectible tap so the same tap does not also
            // select a building.
            if (tmpBall.IsItemGetAble())
            {
                Set3dNoTouchASecond(0.1f);
                return true;
            }
        }

        return false;
    }
    #endregion

    #region キャラ　吹き出し

    /// <summary>
    /// Raycasts the character layer at the first touch. In the own town a character with a message
    /// starts the talk phase. Otherwise the character is only flagged as touched. Any character hit
    /// blocks touch briefly and returns true.
    /// </summary>
    private bool TownChrTouchCheck()
    {
        if (!IsSelectChangeAble())
        {
            return false;
        }

        TownChr townChr = null;

        GameObject retGo = mCamScr.GetTouchGameObject(mCtrlState.posOrig[0], LAYERNO.Player0, false);
        if (retGo != null)
        {
            townChr = retGo.GetComponent<TownChr>();
        }

        if (townChr != null)
        {
            // Clearing the selection before CallChrTapMsg keeps a building from staying selected
            // during the talk demo.
            if (!isFriendTownCurr && townChr.HasMsg())
            {
                mNoTouch3DArea = true;
                SelectTownObject(null);
                CallChrTapMsg(townChr);
            }
            else
            {
                townChr.IsTouched = true;
            }
            // Applied to both branches so the tap is consumed either way.
            Set3dNoTouchASecond(0.1f);
            return true;
        }

        return false;
    }

    /// <summary>
    /// コイン取得リクエストをまとめて送る
    /// </summary>
    public void AddCoinReqest(TownObj to)
    {
        // Shows the coin panel and marks the building collected locally at once. It restarts the
        // one-second batch timer and queues the id once. Each further tap inside the second pushes
        // the send back, so quick taps are merged into one request.
        CoinPanel.Create(to.gameObject);

        // 見かけ上、ローカル時間が更新されているように見せる
        UpdateCoinGetTime(to.UserTownBuilding.Id);

        // Restarting the timer on every tap means the batch is sent only after one second with no
        // new coin taps.
        mCoinReqSendTimer = 1f;
        if (!mCoinReqUids.Contains(to.UserTownBuilding.Id))
        {
            mCoinReqUids.Add(to.UserTownBuilding.Id);
        }
    }

    /// <summary>
    /// Ids waiting for the next batch; duplicates are avoided by the Contains check.
    /// </summary>
    private List<long> mCoinReqUids = new List<long>();
    private float mCoinReqSendTimer;
    /// <summary>
    /// Step of CoinReqCheck: 0 idle, 1 counting down, 2 sending, 3 waiting for the reply.
    /// </summary>
    private int mCoinReqStep;

    /// <summary>
    /// Snapshot taken at send time, so taps during a request go to the next batch.
    /// </summary>
    private List<long> mCoinReqSendUids = new List<long>();

    /// <summary>
    /// Drives coin batching one step per frame. It pauses while 3D touch is blocked. Whatever the
    /// server answers, the step returns to 0, and a timer set meanwhile starts the next batch.
    /// </summary>
    private void CoinReqCheck()
    {
        if (mNoTouch3DArea)
        {  // 他の処理を優先
            return;
        }

        switch (mCoinReqStep)
        {
            // Leaves idle as soon as a tap has set the timer.
            case 0:
                if (0f < mCoinReqSendTimer)
                {
                    mCoinReqStep++;
                }
                break;
            // The timer may be pushed back by new taps while counting.
            case 1:
                mCoinReqSendTimer -= Time.deltaTime;
                if (mCoinReqSendTimer < 0.0f)
                { // 0 以下
                    // Moves the queued ids to the send list and clears the queue in one step, so
                    // taps after this go to the next batch.
                    mCoinReqSendUids.Clear();
                    mCoinReqSendUids.AddRange(mCoinReqUids);
                    mCoinReqUids.Clear();
                    mCoinReqSendTimer = 0.0f;
                    mCoinReqStep++;
                }
                break;
            // An empty batch goes straight back to idle without a request.
            case 2:
                if (mCoinReqSendUids.Count <= 0)
                {
                    mCoinReqStep = 0;
                }
                else
                {

                    // On success the user is replaced and every sent building gets a fresh
                    // collection time. On error the local times stay as they are.
                    AjaxTownController.BulkMoney.Action(
                        mCoinReqSendUids,
                        result =>
                        {
                            mUser = result.user;
                            IsUpdateTownMissionBadge = true;

                            foreach (long userBuildingId in mCoinReqSendUids)
                            {
                                UpdateCoinGetTime(userBuildingId);
                            }

                            mCoinReqSendUids.Clear();
                            mCoinReqStep = 0;
                        },
                        error =>
                        {
                            // Finish失敗時に戻るのは、不自然なので
                            // ローカル処理は、そのままにしておく
                            mCoinReqStep = 0;
                        },
                        null
                        );
                    // Step 3 has no handler, so nothing more is sent until the reply callback
                    // resets the step to 0.
                    mCoinReqStep++;
                }
                break;
            case 3:
                // 通信中待ち...
                break;
        }
    }

    /// <summary>
    /// Sets the collection time to now on both the list record and the scene object's record.
    /// </summary>
    private void UpdateCoinGetTime(long userBuildingId)
    {
        foreach (var userBuildingParam in mListUserBuildParam)
        {
            if (userBuildingParam.Id == userBuildingId)
            {
                // Assumes the building has a scene object; stored buildings would yield null here.
                TownObj to = GetTownObj(userBuildingId);

                userBuildingParam.RefreshedAt = TownObj.GetOffsetTime(0);
                to.UserTownBuilding.RefreshedAt = userBuildingParam.RefreshedAt;
                break;
            }
        }
    }
	
    /// <summary>
    /// Dispatches to the handler of the current mode; modes without a handler idle.
    /// </summary>
    private void PhaseMove()
    {
        // Cleared every frame and set again only by InGame when the back button is allowed, so any
        // demo phase reports not backable.
        mIsBackable = false;
        switch (mPhase0)
        {
            case MainPhase.DB_LOAD:
				break;
            case MainPhase.INIT:
				break;
            case MainPhase.CAMERA_DEMO:
                CameraDemo();
                break;
            case MainPhase.IN_GAME:
                InGame();
                break;
            case MainPhase.LVUP_LAND:
                LvupLand();
                break;
            case MainPhase.LVUP_TOBJ:
                LvupTObj();
                break;
            case MainPhase.CHR_TAP_MSG:
                ChrTapMsg();
                break;
            case MainPhase.DEMO_LEAGUE_LANKUP:
                DemoLeagueRankup();
                break;
            case MainPhase.DEMO_COMBINATION:
                DemoCombination();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// True from CAMERA_DEMO onward in enum order, so the demos also count as in-game.
    /// </summary>
    public bool IsPhaseInGame()
    {
        return (MainPhase.INIT < mPhase0);
    }

    /// <summary>
    /// Only the plain in-game mode accepts new demo requests; CallLvupTObj and CallChrTapMsg check
    /// this.
    /// </summary>
    public bool IsPhaseChangeCallOK()
    {
        return (mPhase0 == MainPhase.IN_GAME);
    }

    /// <summary>
    /// The third argument is accepted but not stored.
    /// </summary>
    public void SetPhase(MainPhase mainPhase, int phase1 = 0, int phase2 = 0)
    {
        mPhase0 = mainPhase;
        mPhase1 = phase1;
    }

    /// <summary>
    /// Step 0 starts the camera's start move, and step 1 hands over to IN_GAME at step 1, skipping
    /// InGame's camera reset at step 0.
    /// </summary>
    private void CameraDemo()
    {
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 100, 0);
                mCamScr.SetDistStart();
                break;
            case 1:
                SetPhase(MainPhase.IN_GAME, 1);
                break;
        }
    }

    /// <summary>
    /// 土地ロード
    /// </summary>
    /// <param name="mdlGo">ロード済みのゲームオブジェクトを渡す（lvup用）</param>
    /// <returns></returns>
    private GameObject LoadLand(GameObject mdlGo = null)
    {
        // Places a land model, cached or given, in the Land container. The model is sunk 0.2 below
        // ground and scaled 1.001 on x and z. The long background is attached to it and the joy
        // objects are injected. The land layer is set to 0.
        GameObject retGo = mdlGo;
        if (retGo == null)
        {
            var chgModelPath = GetLandPath(mListUserBuildParam);
            retGo = InstantiateFromCache(chgModelPath);
        }
        mTObjsLandGo.SetParent(retGo);
        MaterialBinder.ResetShader(retGo);
        MaterialBinder.MargeMaterial(retGo);

        // Both adjustments apply to given models too, so LvupLand's new land gets the same offset.
        retGo.transform.position -= new Vector3(0, 0.2f, 0);
        retGo.transform.localScale = new Vector3(1.001f, 1, 1.001f);

        // The background is mirrored in x and z and turned 180 degrees, matching the 180-degree
        // turn of the Land container.
        string bf = ResourceInfo.Town.BgLong(0, 0).path;
        GameObject bfGo = InstantiateFromCache(bf);

        bfGo.transform.rotation *= Quaternion.Euler(0, 180, 0);
        var bfpos = bfGo.transform.position;

        bfpos.x *= -1;
        bfpos.z *= -1;
        bfGo.transform.position = bfpos;

        retGo.SetChild(bfGo);

        // Layer 0 is set on the whole Land container, including the background child.
        TransformTool.SetLayerNo(mTObjsLandGo.transform, 0);

        // Joyが、別AssetBundleに分離されているので、ここに注入してあげなければならない
        InjectJoyGo(retGo, mJoySrcGo);

        return retGo;
    }

    /// <summary>
    /// Turns the loaded models into TownChr characters. Each of the three groups is processed from
    /// its own load callback, or at once when empty, and a shared counter starts at 3. The last
    /// group to finish attaches managers and reporters and calls onComplete.
    /// </summary>
    private void CreateTownChr(System.Action onComplete)
    {
        int landLevel = GetLandLevel() - 1;
        Soccer.Common.TownLevelModelAbstract.Param landLevelParam = mTownLevels[(landLevel < 0 ? 0 : landLevel)];

        bool showBalloon = false;
        int plHasMsgCount = 0;
        // During a rank-up every starting member gets a message and balloons are shown. Otherwise
        // at least 2, or half rounded up, get one. Example: 5 starting members give 3, and 1 gives
        // 2.
        if (IsLeagueRankup()) {
            plHasMsgCount = landLevelParam.StartingMemberNum;
            showBalloon = true;
        }
        else {
            plHasMsgCount = (landLevelParam.StartingMemberNum < 2 ? 2 : Mathf.CeilToInt(landLevelParam.StartingMemberNum * 0.5f));
        }

        List<TownChr> listTownChrs = new List<TownChr>();

        int naviTargetIndex = 0;

        // One count per group, decremented in processModels whether or not the group had models.
        int remainingThreads = 3;

        // Runs after all three groups; manager and reporter models are expected to be loaded by
        // then through the shared collect.
        System.Action addToManager = () =>
        {
            // 他のキャラと同じように管理させたいので、AddComponentしてあげる
            if (0 < mListManagers.Count)
            {
                foreach (var mangager in mListManagers)
                {
                    // Managers and reporters get the same 1 by 1.8 collider, centred 0.9 up, as
                    // the loaded characters, so one raycast layer finds them all.
                    var mgrCollider = mangager.AddComponent<BoxCollider>();
                    mgrCollider.center = new Vector3(0, 0.9f, 0);
                    mgrCollider.size = new Vector3(1, 1.8f, 1);
                    TransformTool.SetLayerNo(mangager.transform, 10);
                    var tc = mangager.AddComponent<TownChr>();
                    // Managers and reporters get their running index as navigation target, unlike
                    // group models, where only the first two get one.
                    tc.SetChrData(TownChr.ChrType.MANAGER, 0, true, true, naviTargetIndex, showBalloon);
                    mangager.transform.SetParent(mTObjsChrGo.transform);
                    listTownChrs.Add(tc);
                    naviTargetIndex++;
                }
            }

            if (0 < mListRepoters.Count)
            {
                foreach (var mangager in mListRepoters)
                {
                    var mgrCollider = mangager.AddComponent<BoxCollider>();
                    mgrCollider.center = new Vector3(0, 0.9f, 0);
                    mgrCollider.size = new Vector3(1, 1.8f, 1);
                    TransformTool.SetLayerNo(mangager.transform, 10);
                    var tti = mangager.AddComponent<TownChr>();

                    tti.SetChrData(TownChr.ChrType.REPOTER, 0, true, true, naviTargetIndex, showBalloon);
                    mangager.transform.SetParent(mTObjsChrGo.transform);
                    listTownChrs.Add(tti);
                    naviTargetIndex++;
                }
            }

            mListTownChrs = listTownChrs;

            onComplete();
        };

        // Wraps each loaded model of one group in a TownChr. It adds the shared collider and
        // layer, chooses mascot footprints or message flags by type, and decrements the group
        // counter at the end.
        System.Action<int> processModels = (currentMaterial) =>
        {
            // 取得したモデルから、インスタンス郡を作る
            for (int j = 0; j < mChrLoadDataMat[currentMaterial].Count; j++)
            {
                GameObject tmpMCOG = ChrModelManager.I.GetModel(currentMaterial, j);
                TransformTool.SetLayerNo(tmpMCOG.transform, 10);
                var collider = tmpMCOG.AddComponent<BoxCollider>();
                collider.center = new Vector3(0, 0.9f, 0);
                collider.size = new Vector3(1, 1.8f, 1);

                // 足型
                bool chkLdr = false;
                bool chkMsg = false;
                int tmpBodyNo = 0;
                GameObject shadowGo = null;
                // Mascots get the footprint shadow and their body number; cheerleaders get the
                // leader flag and no message.
                if (mChrLoadDataMat[currentMaterial][j].chrType == CharaLoadData.CharaType.Mascot)
                {
                    chkMsg = false;
                    tmpBodyNo = ((ChrLdDataMas)mChrLoadDataMat[currentMaterial][j]).bodyNo;
                    shadowGo = Resources.Load<GameObject>("Town/town/town_effect/foot_stamp");
                }
                else if (mChrLoadDataMat[currentMaterial][j].chrType == CharaLoadData.CharaType.CheerLeader)
                {
                    chkMsg = false;
                    chkLdr = true;
                }
                else if (0 < plHasMsgCount)
                {
                    // Message slots go to the first characters that are neither mascot nor
                    // cheerleader, such as coach, players and bear, until plHasMsgCount is used
                    // up.
                    chkMsg = true;
                    chkLdr = false;
                    plHasMsgCount--;
                }

                TownChr tmpChrTownScr = tmpMCOG.AddComponent<TownChr>();
                // Only the first two characters overall get navigation indices 0 and 1; later ones
                // get -1.
                tmpChrTownScr.SetChrData((TownChr.ChrType)mChrLoadDataMat[currentMaterial][j].chrType,
                    tmpBodyNo, chkLdr, chkMsg,
                    naviTargetIndex < 2 ? naviTargetIndex : -1, showBalloon
                    );
                tmpChrTownScr.SetShadow(shadowGo);
                tmpMCOG.transform.SetParent(mTObjsChrGo.transform);

                listTownChrs.Add(tmpChrTownScr);
                naviTargetIndex++;
            }
            // Counts this group as done even when it was empty.
            remainingThreads--;
            if (remainingThreads == 0)
            {
                addToManager();
            }

        };
        // 3つのグループのモデルを並列にロードしていく
        for (int currentModel = 0; currentModel < 3; currentModel++)
        {
            // An empty group is processed immediately so the counter still reaches zero.
            if(0 < mChrLoadDataMat[currentModel].Count)
            {
                // Copies the loop variable so the callback receives this iteration's group index.
                int writeThrewModel = currentModel;
                ChrModelManager.I.LoadModels(success =>
                {
                    processModels(writeThrewModel);
                }, mTObjsChrGo, mChrLoadDataMat[currentModel], currentModel);
            }
            else
            {
                processModels(currentModel);
            }
        }
    }

    // レベルごとのアビリティ
    public TownBuildingLevelModel.Param GetBuildingLevelParam(int buildingId, int level)
    {
        // Linear search for the row matching both building id and level; returns null when that
        // level does not exist.
        foreach (TownBuildingLevelModel.Param param in mBuildingLevelParam)
        {
            if (param.BuildingId == buildingId && param.Level == level)
            {
                return param;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up a user building record by its server Id, or null.
    /// </summary>
    public UserTownBuildingModel.Param GetUserTownBuildParam(long userTownBuildId)
    {
        foreach (UserTownBuildingModel.Param param in mListUserBuildParam)
        {
            if (param.Id == userTownBuildId)
            {
                return param;
            }
        }

        return null;
    }

    // 建物の中身
    public TownBuildingModelAbstract.Param GetBuildingParam(int buildingId)
    {
        // Without building master data a fixed 2x2 test building in category 1 is returned;
        // otherwise Find returns null for unknown ids.
        if (mBuildingParam == null)
        {
            return new TownBuildingModelAbstract.Param()
            {
                GridX = 2,
                GridZ = 2,
                Category = 1,
                Id = 1,
                Name = "テストデータ",
                Description = "ローカルテスト中\nローカルテスト用のデータが表示されています。"
            };
        }

        return mBuildingParam.Find(res => res.Id == buildingId);
    }


    /// <summary>
    /// Returns the filtered buildable level for the building, or 1 when it has no buildable row.
    /// </summary>
    public int GetBuildingAbleLevel(int buildingId)
    {
        foreach (var buildableParam in mBuildableParam)
        {
            if (buildableParam.BuildingId == buildingId)
            {
                return buildableParam.BuildingLevel;
            }
        }
        return 1;
    }

    /// <summary>
    /// Returns the record only when it is stored (Standby); a placed building with the same Id
    /// gives null.
    /// </summary>
    public UserTownBuildingModel.Param GetTargetKeepBuilding(long userBuildingId)
    {
        if (mListUserBuildParam != null)
        {
            foreach (UserTownBuildingModel.Param param in mListUserBuildParam)
            {
                if (param.Status == (int)UserTownBuildingModel.BuildingStatus.Standby && param.Id == userBuildingId)
                {
                    return param;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Counts records of a building id in every status, stored and combined ones included.
    /// </summary>
    public int GetBuildCount(int buildingId)
    {
        int retNum = 0;
        foreach (UserTownBuildingModel.Param param in mListUserBuildParam)
        {
            if (param.BuildingId == buildingId)
            {
                retNum++;
            }
        }

        return retNum;
    }

    /// <summary>
    /// Stored buildings, in list order.
    /// </summary>
    public List<UserTownBuildingModel.Param> GetKeepedBuilding()
    {
        List<UserTownBuildingModel.Param> retList = new List<UserTownBuildingModel.Param>();
        foreach (UserTownBuildingModel.Param param in mListUserBuildParam)
        {
            if (param.Status == (int)UserTownBuildingModel.BuildingStatus.Standby)
            {
                retList.Add(param);
            }
        }
        return retList;
    }


    /// <summary>
    /// True when any stored building has IsNew above 0.
    /// </summary>
    public bool IsNewBuildingExistInStore()
    {
        foreach (UserTownBuildingModel.Param param in GetKeepedBuilding())
        {
            if (0 < param.IsNew)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Set by InGame and cleared at the start of every PhaseMove.
    /// </summary>
    private bool mIsBackable = false;
    public bool IsBackable()
    {
        return mIsBackable;
    }

    /// <summary>
    /// Step 0 resets the camera once. Step 1 runs each frame: it refreshes one character, then in
    /// friend towns handles character taps only. In the own town it honours the skip hold, then
    /// handles grid, treasure, balloon, character and building touches and coin batching in that
    /// order.
    /// </summary>
    private void InGame()
    {
        mIsBackable = false;

        switch (mPhase1)
        {
            case 0:
                mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 0, 0);
                mPhase1++;
                break;
            case 1:
                // Runs before the skip check, so characters keep refreshing while dialogs are
                // open.
                UpdateTownChrInfos();

                // Friend towns allow back and character taps only; buildings, treasures, balloons
                // and coins are not handled.
                if (isFriendTownCurr)
                {
                    mIsBackable = true;
                    UpdateTownChr();
                }
                else
                {
                    // While skipping, mIsBackable stays false, so the back button is ignored
                    // during dialogs and demos.
                    if (CheckInGameSkipUpdate())
                    {
                        // 更新をスキップする必要があれば
                        //（会話中、最新の情報となる連絡を得た、など）
                        break;
                    }

                    // 端末の戻るボタンで、前の画面に戻ることが出来る状態
                    mIsBackable = true;
                    // The touched grid must be updated before any check that reads GetTouchedGrid
                    // this frame.
                    UpdateTouchedGrid();
                    TownTreasureTouchCheck();

                    BalloonTouchCheck();

                    UpdateTownChr();
                    UpdateTownObj();

                    CoinReqCheck();
                }
                break;
        }
    }

    /// <summary>
    /// TownBuildingを操作
    /// </summary>
    /// <returns></returns>
    public bool UpdateTownObj()
    {
        // Handles building selection from the first touch. A tap on a building checks its balloon
        // or selects it. A release over a building, or off any building while one is selected,
        // clears the selection and restores the top menu. Always returns false.
        if (mNoTouch3DArea)
        {
            // 他の処理フェーズに移行している時は弾く
            return false;
        }

        // While the selected building is being moved, touches belong to the move and selection is
        // left alone.
        if (mCtrlState.isTch)
        {
            // マウスダウン
            if (mSelectedTownObj != null && mSelectedTownObj.IsMoveSelect)
            {
                // 移動中...
                return false;
            }

            GameObject tmpGo = null;
            if (mCamScr.GetTouchedTownObj(out tmpGo, mCtrlState.posOrig[0]))
            {
                // A balloon on the building takes priority over selecting it.
                if (mCtrlState.isTap)
                {
                    TownObj tmpObj = GetTownObj(tmpGo);
                    if (tmpObj != null)
                    {
                        if (tmpObj.HasBalloon)
                        {
                            tmpObj.IsCheckBalloon = true;
                        }
                        else if (tmpObj.IsSelectAble)
                        {
                            SelectTownObject(tmpObj);
                        }
                    }
                } else if (mCtrlState.isUp)
                {
                    // Releasing over a building without a tap this frame clears the selection.
                    SelectTownObject(null);
                    CloseAndShowTopMenu();
                }
            }
            else
            {
                // Touching empty ground with nothing selected needs no action.
                if (mSelectedTownObj == null)
                {
                    return false;
                }

                if (mCtrlState.isUp)
                {
                    SelectTownObject(null);
                    CloseAndShowTopMenu();
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only when the front dialog's exact type is UI_TownSelectedDialog is the selection cleared
    /// and the menu recreated; subclasses do not match GetType.
    /// </summary>
    private void CloseAndShowTopMenu()
    {
        UI_DialogAbstract currDialog =
            UIManager.I.GetCurrentDialog();
        if (currDialog != null && currDialog.GetType().Equals(typeof(UI_TownSelectedDialog)))
        {
            SelectTownObject(null);
            UI_TownMenuDialog.Create();
        }
    }

    /// <summary>
    /// 他人の街は吹き出しを押すぐらいしか操作したくないので、
    /// チェック処理をUpdateObjから切り離し
    /// </summary>
    /// <returns></returns>
    public bool UpdateTownChr()
    {
        // Only taps reach TownChrTouchCheck, and not while a building is being moved. Always
        // returns false.
        if (mNoTouch3DArea)
        {
            // 他の処理フェーズに移行している時は弾く
            return false;
        }

        if (mCtrlState.isTap)
        {
            if (mSelectedTownObj != null && mSelectedTownObj.IsMoveSelect)
            {
                // 移動選択中はTownChr操作しない
            }
            else
            {
                TownChrTouchCheck();
            }
        }

        return false;
    }

    /// <summary>
    /// True when nothing is selected, or when the selected object is ignoreTownObj. Otherwise the
    /// selected object decides whether the selection may change.
    /// </summary>
    public bool IsSelectChangeAble(TownObj ignoreTownObj = null)
    {
        if (ignoreTownObj != null)
        {
            if (mSelectedTownObj != null)
            {
                if (mSelectedTownObj.Equals(ignoreTownObj)) {
                    return true;
                }
            }
        }

        if (mSelectedTownObj != null)
        {
            return mSelectedTownObj.IsSelectChangeAble();
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Handles taps on SpUI icons: a message balloon starts the talk phase, and a coin balloon is
    /// flagged as touched with a short touch block.
    /// </summary>
    private void BalloonTouchCheck()
    {
        if (mNoTouch3DArea)
        {
            // 他の処理フェーズに移行している時は弾く
            return;
        }

        if (!IsSelectChangeAble())
        {
            return;
        }

        if (mCtrlState.isTap)
        {
            // The hit is the icon; its parent holds the TownBalloonPanel, which is assumed to
            // exist there.
            GameObject retGo = mCamScr.GetTouchGameObjectInSpUI(mCtrlState.posOrig[0], LAYERNO.PlayerIcon);
            if (retGo != null)
            {
                // バルーンの親を持ってくる
                retGo = retGo.transform.parent.gameObject;

                TownBalloonPanel balloon = retGo.GetComponent<TownBalloonPanel>();
                if (balloon.BalloonType == TownBalloonPanel.Type.BALLOON)
                {
                    mNoTouch3DArea = true;
                    SelectTownObject(null);
                    CallChrTapMsg(balloon.GetTownChr());
                }
                else if (balloon.BalloonType == TownBalloonPanel.Type.COIN)
                {
                    // スマートフォンの場合はタッチを取ることができるように変更
                    balloon.IsTouch = true;
                    Set3dNoTouchASecond(0.1f);
                }
            }
        }
    }

    #endregion

    #region  レベルアップ系

    /// <summary>
    /// ランド演出を開始する
    /// SetPhaseだけ呼びだすやつ。
    /// </summary>
    public void CallLandLevelup()
    {
        // Disables UI input and starts LVUP_LAND at step 0; step 0 re-enables input while the new
        // land loads.
        SetUserInputEnable(false);

        SetPhase(MainPhase.LVUP_LAND);
    }

    /// <summary>
    /// Land upgrade demo. 0 loads the new land and parks at 100. 1 focuses the camera by club house
    /// level. 2 waits 2 seconds and plays jingle and effect. 3 waits 3 seconds and fades out to
    /// white, parking at 10. 4 swaps the land. 5 fades in, parking at 10. 6 shows the message and
    /// returns to IN_GAME.
    /// </summary>
    private void LvupLand()
    {
        switch (mPhase1)
        {
            case 0:
                // Step 100 idles until the load callback sets step 1. If the bundle is missing,
                // that callback never runs and the demo stays parked.
                mPhase1 = 100;

                SetUserInputEnable(true);

                // GetLandPath reflects the upgraded club house because the list was updated before
                // this demo started.
                string modelPath = GetLandPath(mListUserBuildParam);

                //-----------------------------//
                // 更新後＆新しいモデルをロード

                CheckABAndInstantiateModel(modelPath, (go) =>
                {
                    // Input is disabled only once loading is done, so the player is not locked out
                    // during the download.
                    SetUserInputEnable(false);
                    mNextLvLandGo = go;

                    mPhase1 = 1;
                }, null, false);

                ShowSpUI(false);

                break;
            case 1:
                // Example: level 4 reads entry 2 of both camera arrays, while levels 1 and 2 both
                // read entry 0.
                var clubHouse = GetClubHouse();

                int index = clubHouse.Level;
                // The camera arrays are read at index level-2; a club house level below 2 uses the
                // first entry.
                if (index-2 < 0)
                {
                    index = 2;
                }

                mCamScr.SetFocusPos(mTownConf.cameraLandLvupFocusAtArray[index-2], mTownConf.cameraLandLvupFocusDistArray[index-2]);
                mCamScr.SetCamera(TownCamera.CamStep.FOCUS_TAR_POS, 0, 0);
                mTimer1 = 0;
                mPhase1++;
                break;
            case 2:
                mTimer1 += Time.deltaTime;
                // Starts the jingle after 2 seconds and mutes the BGM for 3.5 seconds with
                // 0.25-second fades.
                if (2 < mTimer1)
                {  // 余裕を持たせて演出入り開始
                    SoundUtil.I.CallJingle("jingle_104", null);
                    SoundUtil.I.MuteBgmTime(3.5f, 0.25f, 0.25f, 0f);
                    ShowUIEffect(Soccer.Common.ModelUIManager.ModelType.Ext01);
                    mTimer1 = 0f;
                    mPhase1++;

                }
                break;
            case 3:
                mTimer1 += Time.deltaTime;
                if (3 < mTimer1)
                {
                    // タウン画面から場所移動の場合を考慮し、
                    // 場所移動の時と色を合わせる
                    UIManager.I.UIFade.FadeColorValue = Color.white;

                    // Step 10 has no handler, so the demo idles until the fade-out callback
                    // selects step 4.
                    UIManager.I.UIFade.Out(() =>
                    {
                        HideUIEffect();

                        mTimer1 = 0;
                        mPhase1 = 4;
                    },0.1f, 0.1f);
                    // Set after starting the fade so the next frame does not start a second fade.
                    mPhase1 = 10;
                }
                break;

            case 4:
                // 画面を戻して
                Destroy(mLandGo);
                // The stored asset is cloned so the cached original stays untouched; a null asset
                // makes LoadLand fall back to its own path lookup.
                GameObject nextLvGo = mNextLvLandGo;
                if (nextLvGo != null)
                {
                    nextLvGo = GameObject.Instantiate(nextLvGo);
                }
                mLandGo = LoadLand(nextLvGo);
                mPhase1++;
                break;

            case 5:

                // The Ext01F2 effect covers the fade-in, which lasts 2.5 seconds.
                ShowEffect(Soccer.Common.EffectUIManager.EffectType.Ext01F2);
                UIManager.I.UIFade.In(() =>
                {
                    mPhase1 = 6;
                    UIManager.I.UIFade.FadeColorValue = Color.black;
                }, 2.5f,0.5f);
                // Parks again until the fade-in callback selects step 6 and restores the black
                // fade colour.
                mPhase1 = 10;
                break;
            case 6:
                // The fixed message is shown once, and its close restores SpUI and the menu.
                SetUserInputEnable(true);
                string message = "エリアが拡張されました！";

                UIManager.I.UIDialog.Show(message, () =>
                {
                    ShowSpUI(true);
                    UI_TownMenuDialog.Create();
                }, null);


                // Leaves through IN_GAME step 0, which resets the camera.
                SetPhase(MainPhase.IN_GAME);
                mIsCompleteDemoNow = false;
                break;
            // Waiting for the land bundle load.
            case 100:
                // モデルのロード待ち
                break;
        }
    }
    #endregion


    /// <summary>
    /// 建物の引き上げ演出を開始する。
    /// SetPhaseだけ呼びだすやつ。
    /// </summary>
    /// <param name="to"></param>
    public void CallLvupTObj(TownObj to)
    {
        // Starts the building level-up demo for to. Outside plain IN_GAME the request is dropped,
        // so the building keeps its data but plays no demo.
        if (!IsPhaseChangeCallOK())
        {
            // 実行すると、その処理に必要なパラメーターが、復元出来ない
            return;
        }

        // 演出が終わるまで操作させない
        SetUserInputEnable(false);

        // Closes the selected-building dialog, if present, before the demo takes over the camera.
        CloseTownSelectDialog();


        mLvupTargetTownObj = to;
        SetPhase(MainPhase.LVUP_TOBJ);
    }

    /// <summary>
    /// Model height factor driven by LvupTObj; starts at 1 and is reset to 0 when the new model
    /// appears.
    /// </summary>
    private float mTObjBuild_ScaleY = 1f;
    /// <summary>
    /// Building level-up demo. 0 focuses on the building. 1 after a second switches the model and
    /// waits at 2. The switch callback jumps to 4, where height grows 0.1 per frame to full for a
    /// second. 5 holds 1.5 seconds. 6 finishes and parks at 7.
    /// </summary>
    private void LvupTObj()
    {
        switch (mPhase1)
        {
            case 0:
                SetUserInputEnable(false);

                ShowSpUI(false);
                SelectTownObject(null);
                mCamScr.SetFocusObj(mLvupTargetTownObj.gameObject);
                mCamScr.SetCamera(TownCamera.CamStep.FOCUS_BUILD, 0, 0);
                mPhase1++;
                break;
            case 1:
                mTimer1 += Time.deltaTime;
                // The model switch runs once; its callback moves the phase to 4, and step 2 idles
                // meanwhile.
                if (1.0 < mTimer1)
                {
                    mPhase1++;
                    SetUserInputEnable(true);
                    mLvupTargetTownObj.SetModelScaleY(mTObjBuild_ScaleY);
                    mLvupTargetTownObj.SwitchMdl(2, () =>
                    {
                        SetUserInputEnable(false);
                        TownObj.AttachCollider(mLvupTargetTownObj);
                        // Level 1 means a newly completed building and plays the completion
                        // effect; higher levels play the level-up effect.
                        if (mLvupTargetTownObj.UserTownBuilding.Level == 1)
                        {
                            // 建物の完成演出を再生する
                            ShowUIEffect(Soccer.Common.ModelUIManager.ModelType.TownComplete);
                        }
                        else
                        {
                            ShowUIEffect(Soccer.Common.ModelUIManager.ModelType.TownLevelUp);
                        }

                        SoundUtil.I.CallSE(108);
                        SoundUtil.I.MuteBgmTime(TOBJBUILD_WAIT_TIME, 0.25f, 0.25f, 0f);
                        mPhase1 = 4;
                        mTimer1 = 0;
                        mTObjBuild_ScaleY = 0;
                    });
                }
                break;
            // Waiting for the model switch callback.
            case 2:
                break;
            case 4:
                mTimer1 += Time.deltaTime;
                // After one second the height is forced to full and the hold starts.
                if (1 < mTimer1)
                {
                    mTObjBuild_ScaleY = 1;
                    mPhase1++;
                    mTimer1 = 0;
                }

                // Example: starting from 0, the model reaches full height after 10 frames and
                // stays capped at 1.
                mTObjBuild_ScaleY += 0.1f;
                if (1 < mTObjBuild_ScaleY)
                {
                    mTObjBuild_ScaleY = 1;
                }

                mLvupTargetTownObj.SetModelScaleY(mTObjBuild_ScaleY);
                break;

            case 5:
                mTimer1 += Time.deltaTime;
                if (TOBJBUILD_WAIT_TIME < mTimer1)
                {
                    mPhase1++;
                }
                break;
            // Runs once and moves to step 7 at once, so the dialog is not shown twice.
            case 6:
                SetUserInputEnable(true);
                mPhase1++;

                ShowSpUI(true);
                SelectTownObject(null);
                // The local record is set to Display so later code treats the building as
                // finished.
                mLvupTargetTownObj.UserTownBuilding.Status = (int)UserTownBuildingModel.BuildingStatus.Display;
                HideUIEffect();

                // A finished club house continues straight into the land upgrade demo instead of a
                // message.
                if (mLvupTargetTownObj.UserTownBuilding.BuildingId == 1)
                {
                    // クラブハウスの場合は土地のレベルアップ演出へ
                    CallLandLevelup();
                }
                else
                {
                    // メッセージを変更
                    string msg2 = MakeLvupMsg(mLvupTargetTownObj.TownBuilding, mLvupTargetTownObj.UserTownBuilding,
                        GetBuildingLevelParam(mLvupTargetTownObj.TownBuildLevelParam.BuildingId, mLvupTargetTownObj.TownBuildLevelParam.Level-1),
                        mLvupTargetTownObj.TownBuildLevelParam
                        );

                    // The message compares the current level row with the previous level's row.
                    UIManager.I.UIDialog.Show(msg2, ()=>
                    {
                        mIsCompleteDemoNow = false;
                        UI_TownMenuDialog.Create();
                        mCamScr.SetDistNear();
                        mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 0, 0);
                        SetPhase(MainPhase.IN_GAME);
                    }, null);
                }
                break;
            // Parks until the dialog callback sets IN_GAME.
            case 7:
                // lvup待ちで停止
                break;
        }
    }

    /// <summary>
    /// Returns the stat gains from the previous level row to the current one. Without a previous
    /// row, or when both are the same object, the current row is returned whole. Example: offense
    /// 10 then 14 gives 4.
    /// </summary>
    private TownBuildingLevelModel.Param GetBuildingLevelDiff(TownBuildingLevelModel.Param tarTownBuildingLevelPrev, TownBuildingLevelModel.Param tarTownBuildingLevelCurr)
    {
        if (tarTownBuildingLevelPrev == null)
        {
            // 前レベルがなければそのまま返す
            return tarTownBuildingLevelCurr;
        }

        if (tarTownBuildingLevelCurr.Equals(tarTownBuildingLevelPrev))
        {
            return tarTownBuildingLevelCurr;
        }

        // Only the eight listed stats are filled; other fields of the result keep their defaults.
        return new TownBuildingLevelModel.Param() {
            Offense = tarTownBuildingLevelCurr.Offense - tarTownBuildingLevelPrev.Offense,
            Defense = tarTownBuildingLevelCurr.Defense - tarTownBuildingLevelPrev.Defense,
            Technique = tarTownBuildingLevelCurr.Technique - tarTownBuildingLevelPrev.Technique,
            Speed = tarTownBuildingLevelCurr.Speed - tarTownBuildingLevelPrev.Speed,
            Stamina = tarTownBuildingLevelCurr.Stamina - tarTownBuildingLevelPrev.Stamina,
            Power = tarTownBuildingLevelCurr.Power - tarTownBuildingLevelPrev.Power,
            AddMoney = tarTownBuildingLevelCurr.AddMoney - tarTownBuildingLevelPrev.AddMoney,
            AddMoneyMax = tarTownBuildingLevelCurr.AddMoneyMax - tarTownBuildingLevelPrev.AddMoneyMax,
        };
    }

    /// <summary>
    /// 構築～引き上げ後、レベルシートに情報更新が見られた場合に呼びだす。
    /// </summary>
    public string MakeLvupMsg(TownBuildingModelAbstract.Param townBuild, UserTownBuildingModel.Param userTownBuild, TownBuildingLevelModel.Param tarTownBuildingLevelPrev, TownBuildingLevelModel.Param tarTownBuildingLevelCurr)
    {
        // Builds the completion or level-up text. It is followed by the names of improved stats,
        // two per line, and a closing power-up line when any were listed. Example: offense, speed
        // and power give " A B", a newline, " C", then a newline and the closing line.
        var tarTownBuildingLevel = GetBuildingLevelDiff(tarTownBuildingLevelPrev, tarTownBuildingLevelCurr);

        string dlgText = "";

        // Level 1 uses the completion text; every other level uses the level-up text.
        if (userTownBuild.Level == 1)
        {
            dlgText = TextManager.I.Translate(Soccer.Common.Lang.TOWN_BUILD_COMPLETE);
        }
        else
        {
            dlgText = TextManager.I.Translate(Soccer.Common.Lang.TOWN_BUILD_LEVELUP);
        }
        List<string> list = new List<string>();

        if (0 < tarTownBuildingLevel.Offense)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_OFFENSE_NAME));
        }
        if (0 < tarTownBuildingLevel.Defense)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_DEFENSE_NAME));
        }
        if (0 < tarTownBuildingLevel.Technique)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_TECHNIQUE_NAME));
        }
        if (0 < tarTownBuildingLevel.Speed)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_SPEED_NAME));
        }
        if (0 < tarTownBuildingLevel.Stamina)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_STAMINA_NAME));
        }
        if (0 < tarTownBuildingLevel.Power)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_POWER_NAME));
        }
        // Follow-up and person-up are taken from the building row rather than the level
        // difference, so they appear whenever the building grants them at all.
        if (0 < townBuild.FollowUpNumByLevel)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_FOLLOW_UP_NAME));
        }
        if (0 < townBuild.PersonUpNumByLevel)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_PERSON_UP_NAME));
        }
        if (0 < tarTownBuildingLevel.AddMoney)
        {
            list.Add(
                TextManager.I.Translate(Soccer.Common.Lang.COMMON_ADD_MONEY_NAME));
        }

        // A newline is added after every second name.
        string diff = string.Empty;
        if (0 < list.Count)
        {
            int counter = 0;

            foreach (string item in list)
            {
                diff += " " + item;

                counter++;
                if (counter % 2 == 0)
                {
                    diff += "\n";
                }
            }
        }

        if (0 < diff.Length)
        {
            dlgText += "\n";
            dlgText += diff;
            // With an odd count the last line has no newline yet, so one is added before the
            // closing text.
            if (list.Count % 2 == 1)
            {
                dlgText += "\n";
            }
            dlgText += TextManager.I.Translate(Soccer.Common.Lang.TOWN_POWER_UP_MSG);
        }
        return dlgText;
    }


    #region キャラ会話 + スケール変更
    /// <summary>
    /// Starts the talk demo with target. Like CallLvupTObj, it is ignored outside plain IN_GAME,
    /// and UI input is disabled until the demo reaches its dialog.
    /// </summary>
    public void CallChrTapMsg(TownChr target)
    {
        if (!IsPhaseChangeCallOK())
        {
            // 実行すると、その処理に必要なパラメーターが、復元出来ない
            return;
        }

        // 演出が始まるまで、街を触らせない
        SetUserInputEnable(false);

        mTapChrMsgTarget = target;
        SetPhase(MainPhase.CHR_TAP_MSG);
    }

    /// <summary>
    /// Character whose talk demo runs; set by CallChrTapMsg.
    /// </summary>
    private TownChr mTapChrMsgTarget = null;

    /// <summary>
    /// Talk demo. 0 fetches the message if needed and parks at 1000. 1 starts the character's
    /// action and closes the dialog. 2 waits for the turn, then focuses the camera for a second. 3
    /// opens the balloon dialog, whose close returns to IN_GAME. 4 idles until then.
    /// </summary>
    private void ChrTapMsg()
    {
        switch (mPhase1)
        {
            case 0:
                mNoTouch3DArea = true;

                // Messages are fetched once and kept on the character, so later taps skip the
                // request.
                if (mTapChrMsgTarget.TapMsg == null)
                {
                    // メッセージ取得待ち
                    mPhase1 = 1000;

                    // The request flags whether a league rank-up is active, for any non-zero rank.
                    bool isLeagueRankUp = (0 < mTownEmotionLeagueRank);

                    // Input stays on during the request, and the success callback turns it off
                    // again.
                    SetUserInputEnable(true);
                    AjaxTownController.Balloon.Action(mUser.TeamId, mTownHome.Id,
                        mTapChrMsgTarget.IsGender, isLeagueRankUp,
                        success =>
                        {
                            mTapChrMsgTarget.TapMsg = success.townBalloon.Message;
                            mPhase1 = 1;
                        SetUserInputEnable(false);
                        },
                        error =>
                        {
                            
                            // On error the character returns to waiting and the town to IN_GAME
                            // without showing a message.
                            mTapChrMsgTarget.SetStep(TownChr.MainStep.WAIT);
                            SetPhase(MainPhase.IN_GAME);
                            mNoTouch3DArea = false;
                            
                        },
                        null);
                }
                else
                {
                    mPhase1++;
                }
                break;
            case 1:
                mTapChrMsgTarget.SetStep(TownChr.MainStep.TAP_MSG_ACTION);
                mPhase1++;
                // The front dialog is closed so the balloon dialog can take its place.
                UI_TownDialog.CloseCurrentDialog();
                // バルーンのオブジェクトを非表示にする

                ChrTapTownObjScaleCheck(false);

                break;
            case 2:
                // モーションも含めた、向き調整が終わるのを待つ
                if (mTapChrMsgTarget.TapActionRotCamDir())
                {
                    // The camera moves only after the character has finished turning to face it.
                    mCamScr.SetFocusObj(mTapChrMsgTarget.gameObject);
                    mCamScr.SetCamera(TownCamera.CamStep.FOCUS_CHR, 0, 0);
                    mTimer1 = 1f; // カメラが寄るのを待つ時間
                    ShowSpUI(false);
                    mPhase1++;
                }

                // Scaling is re-evaluated each frame because the camera moves during the demo.
                ChrTapTownObjScaleCheck(false);
                break;

            case 3:
                ChrTapTownObjScaleCheck(false);
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0)
                {
                    // Input returns when the balloon dialog opens, so the player can close it.
                    SetUserInputEnable(true);

                    SoundUtil.I.CallSysSE_Town_TapBalloon();
                    UI_TownBalloonDialog.Create(mTapChrMsgTarget, () =>
                    {
                        mCamScr.SetDistNear();
                        mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 0, 0);
                        ShowSpUI(true);
                        mTapChrMsgTarget.SetStep(TownChr.MainStep.WAIT);
                        SetPhase(MainPhase.IN_GAME);
                        mNoTouch3DArea = false;
                        ChrTapTownObjScaleCheck(true);
                    });
                    mPhase1++;
                }
                // Keeps the talk motion playing every frame of step 3.
                mTapChrMsgTarget.SetMotionMsg();
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// Enables camera-driven scaling on buildings no more than 2 units farther from the camera than
    /// the talking character is. Passing true disables it on all of them.
    /// </summary>
    public void ChrTapTownObjScaleCheck(bool off = false)
    {
        float camChrDist = (mCamScr.transform.position -
                            mTapChrMsgTarget.transform.position).magnitude;

        if (off)
        {
            for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
            {
                mListTownObj[i].CameraObjScaleEnable(false);
            }
        }
        else
        {
            for (int i = 0, iMax = mListTownObj.Count; i < iMax; i++)
            {
                TownObj to = mListTownObj[i];
                // Example: with the character 10 away, a building 11 away is enabled (11 - 2 < 10)
                // and one 13 away is not.
                to.CameraObjScaleEnable(to.GetCameraDist() - 2 < camChrDist);
            }
        }
    }
    #endregion

    /// <summary>
    /// Switches the current EventSystem, caching it on first use; with no EventSystem in the scene
    /// the call does nothing.
    /// </summary>
    public void SetUserInputEnable(bool enable)
    {
        if (mEs == null)
        {
            mEs = EventSystem.current;
        }
        if (mEs != null)
        {
            mEs.enabled = enable;
        }
    }

    /// <summary>
    /// 街のイベント演出前に、街の表示物確認ダイアログ消そう
    /// </summary>
    public void CloseTownSelectDialog()
    {
        // Searches the scene for an open selected-building dialog; closing it is followed by
        // recreating the town menu.
        UI_TownSelectedDialog tsd = FindObjectOfType<UI_TownSelectedDialog>();
        if (tsd != null)
        {
            tsd.Close();
            UI_TownMenuDialog.Create();
        }
    }

    # region 今のところコンビネーション使用

    private EventSystem mEs;
    /// <summary>
    /// The combination demo parameters live here from CallDemoCombination until DemoCombination's
    /// result dialog closes.
    /// </summary>
    private List<long> mDemoCmbRemoveBuildingIds = new List<long>();
    private CombinationBuildingData mDemoCmbCombinationData;
    private UserTownBuildingModel.Param mDemoCmbUserTownBuilding;
    /// <summary>
    /// TownCombinationResultDialogの外から呼ぶとき用
    /// </summary>
    /// <param name="listRemoveBuildingIds"></param>
    /// <param name="combinationBuildingData"></param>
    /// <param name="combinationUserTownBuilding"></param>
    public void CallDemoCombination(List<long> listRemoveBuildingIds, CombinationBuildingData combinationBuildingData, UserTownBuildingModel.Param combinationUserTownBuilding)
    {
        // The lists are stored by reference, not copied.
        mDemoCmbRemoveBuildingIds = listRemoveBuildingIds;
        mDemoCmbCombinationData = combinationBuildingData;
        mDemoCmbUserTownBuilding = combinationUserTownBuilding;
        SetUserInputEnable(false);
        SetPhase(MainPhase.DEMO_COMBINATION);
    }

    /// <summary>
    /// Clamps a camera distance to at most the far distance for the club house level and at least
    /// 80. Example: a wanted 60 with far distance 120 gives 80.
    /// </summary>
    private float CheckDemoCameraDist(float tarDist)
    {
        var clubHouse = GetClubHouse();
        int index = 0;
        if (clubHouse != null)
        {
            // Without a club house, index 0 is used.
            index = clubHouse.Level - 1;
        }
        float ascDist = mTownConf.cameraDistFarArray[index];
        return Mathf.Max(Mathf.Min(ascDist, tarDist), 80f);
    }
    /// <summary>
    /// Combination demo. 0 hides UI. 1 focuses the camera on the removed buildings. 2 passes. 3
    /// schedules the removals 0.4 seconds apart. 4 waits 1.5 seconds. 5 shows the result dialog,
    /// whose close places the new building. 6 idles.
    /// </summary>
    public void DemoCombination()
    {
        switch (mPhase1)
        {
            case 0:
                SetUserInputEnable(false);
                ShowSpUI(false);
                SelectTownObject(null);
                mPhase1++;
                break;
            case 1:

			    // The y of the returned vector carries a suggested camera distance, not a height.
			    Vector3 v = GetCenterPos(mDemoCmbRemoveBuildingIds);

                // The distance is clamped before y is zeroed for the focus point.
                float dist = CheckDemoCameraDist(v.y);
                v.y = 0;
                mCamScr.SetFocusPos(v, dist);
                mCamScr.SetCamera(TownCamera.CamStep.FOCUS_TAR_POS, 0, 0);
                mPhase1++;
                mTimer1 = 0.5f;
                break;
            case 2:
                mPhase1++;
                break;
            // Removal delays grow by 0.4 per building. Example: three buildings vanish at 0.4, 0.8
            // and 1.2 seconds.
            case 3:
                mPhase1++;
                mTimer1 = TOBJBUILD_WAIT_TIME;

                float currTimer = 0f;
                foreach (var tRemoveBuildingId in mDemoCmbRemoveBuildingIds)
                {
                    currTimer += 0.4f;
                    RemoveCombinationBuilding(tRemoveBuildingId, true, currTimer);
                }

                break;
            case 4:
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0.0f)
                {
                    mPhase1++;
                }
                break;
            // Step 6 is entered at once, so the dialog opens only once.
            case 5:
                mPhase1++;
                SetUserInputEnable(true);
                ShowSpUI(true);
                UI_TownCombinationResultDialog dialog = UIManager.I.CreateDialog<UI_TownCombinationResultDialog>(ResourceInfo.UI.TownDialog.CreateTownCombinationResultDialog(), true);
                // Closing the result dialog places the combined building in move mode, because
                // DoCombinationBuild starts a move.
                dialog.Show(mDemoCmbCombinationData.param.BuildingId, () =>
                {
                    mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 0, 0);
                    mCamScr.SetDistBuild(null);
                    SetPhase(MainPhase.IN_GAME);
                    DoCombinationBuild(mDemoCmbUserTownBuilding);
                });


                break;
            // Parks until the result dialog callback sets IN_GAME.
            case 6:
                break;
        }
    }
    /// <summary>
    /// コンビネーションした結果を、配置する。
    ///  GetSelectTownObject()の内部シーケンスを使用する。
    /// </summary>
    /// <param name="targetUserTownBuilding"></param>
    public void DoCombinationBuild(UserTownBuildingModel.Param targetUserTownBuilding)
    {
        // Places the combined building from storage at the camera's look-at cell and starts moving
        // it right away. The building must be Standby for SetObjectNew to select it, or
        // GetSelectTownObject returns null.
        TownObjBuildData buildData = new TownObjBuildData();
        buildData.buildingId = targetUserTownBuilding.BuildingId;
        buildData.keepUserBuildingId = targetUserTownBuilding.Id;
        SetObjectNew(buildData);
        GetSelectTownObject().SetMoveStart(true);
    }
    /// <summary>
    /// Returns the mean position of the listed buildings found in the scene. Its y is set to the
    /// distance from the first of them to that mean times 20, used later as a camera distance.
    /// Example: a spread of 3 gives 60. Buildings not found are skipped.
    /// </summary>
    private Vector3 GetCenterPos(List<long> userTownBuildingIds)
    {
        Vector3 sumPos = new Vector3(0, 0, 0);

        List<Vector3> posList = new List<Vector3>();
        foreach (long tarUserTownBuildingId in userTownBuildingIds)
        {
            TownObj tmpTArea = mListTownObj.Find(tar => tar.UserTownBuilding.Id == tarUserTownBuildingId);
            if (tmpTArea != null)
            {
                sumPos += tmpTArea.transform.position;
                posList.Add(tmpTArea.transform.position);
            }
        }

        // With no buildings found, the centre stays at the origin and y becomes 0.
        float maxDist = 0;
        if (0 < posList.Count)
        {
            sumPos /= posList.Count;
            Vector3 v = posList[0] - sumPos;
            maxDist = v.magnitude;
        }

        // Dividing by 0.25 and then by 0.2 multiplies by 20 overall.
        sumPos.y = maxDist / 0.25f;

        // さらに高い高さをとる
        sumPos.y /= 0.2f;

        return sumPos;
    }

    /// <summary>
    /// Pairs a combination row with its parsed need list.
    /// </summary>
    public class CombinationBuildingData
    {
        public TownBuildingCombinationModel.Param param;
        public List<CombinationNeedBuilding> needBuildings;
        public long combinatedUserTownBuildingId;
    }

    /// <summary>
    /// One parsed "buildingId:num:level" triple.
    /// </summary>
    public class CombinationNeedBuilding
    {
        public int buildingId;
        public int num;
        public int level;
    }
    #endregion


    # region ランクアップ演出
    /// <summary>
    /// Prefab and instance holders for the rank-up and joy objects. mJoySrcGo is the joy-set source
    /// that LoadLand injects into the land.
    /// </summary>
    private GameObject mDuckGo;
    private GameObject mJoySrcGo;

    /// <summary>
    /// Demo groups built by InitRankupWaitChrs from mListTownChrs, one per character kind.
    /// </summary>
    private List<TownChr> mListDemoChrMgr = new List<TownChr>();

    private List<TownChr> mListDemoChrPl = new List<TownChr>();

    private List<TownChr> mListDemoChrMas = new List<TownChr>();

    private List<TownChr> mListDemoChrRep = new List<TownChr>();

    private List<TownChr> mListDemoChrKuma = new List<TownChr>();


    /// <summary>
    /// Where the first player starts, scaled to zero, before walking into view in the rank-up demo.
    /// </summary>
    private Vector3 mDemoLeagueAppearStartPos = new Vector3(0.5f, 0, -1);

    /// <summary>
    /// Appends the manager model bundle to the shared collect. On load it instantiates the model,
    /// binds town animations using cheerleader-type load data, adds a head-shake script and passes
    /// the object on.
    /// </summary>
    private void LoadAndSetManagerChr(int managerId, int id, System.Action<GameObject> onResult)
    {
        var assetBundleList = new List<BundleInfoModel.Param>();
        var managerPath = UI_AdvModel.GetManagerAssetBundlePath(managerId, id, 1);
        assetBundleList.Add(AssetBundleManager.I.GetBundleInfo(managerPath));
        AssetBundleManager.I.LoadCollectAppend(
            assetBundleList,
            result =>
            {
                var atomPtrs = result.results[managerPath].LoadAll(null);
                GameObject mdlGo = (GameObject)GameObject.Instantiate(atomPtrs[0]);
                var chrLdr = new CharaLoadData();
                // The type only selects which animation set BindAnimation applies.
                chrLdr.chrType = CharaLoadData.CharaType.CheerLeader;
                chrLdr.animCtrlType = CharaLoadData.CharaAnimType.Town;

                ChrModelManager.I.BindAnimation(mdlGo, chrLdr, false);

                mdlGo.AddComponent<KubifuriScript>();
                onResult(mdlGo);

            }, throwOnFail: false);
    }

    /// <summary>
    /// Builds the reporter bundle path with a three-digit id. Example: id 2 gives a path ending in
    /// "_002".
    /// </summary>
    public static string GetRepoterBundlePath(int repoterId)
    {
        var path = "UI/Dialog/Adv/ChrModel/advmodelchr_reporter_"
            + repoterId.ToString("d3");
        return path;
    }

    /// <summary>
    /// Same loading steps as LoadAndSetManagerChr, using the reporter path.
    /// </summary>
    private void LoadAndSetRepoterChr(int repoterId, System.Action<GameObject> onResult)
    {
        var assetBundleList = new List<BundleInfoModel.Param>();
        var managerPath = GetRepoterBundlePath(repoterId);

        assetBundleList.Add(AssetBundleManager.I.GetBundleInfo(managerPath));
        AssetBundleManager.I.LoadCollectAppend(
            assetBundleList,
            result =>
            {
                var atomPtrs = result.results[managerPath].LoadAll(null);
                GameObject mdlGo = (GameObject)GameObject.Instantiate(atomPtrs[0]);
                var chrLdr = new CharaLoadData();
                chrLdr.chrType = CharaLoadData.CharaType.CheerLeader;
                chrLdr.animCtrlType = CharaLoadData.CharaAnimType.Town;

                ChrModelManager.I.BindAnimation(mdlGo, chrLdr, false);

                mdlGo.AddComponent<KubifuriScript>();
                onResult(mdlGo);
            }, throwOnFail: false);
    }


    /// <summary>
    /// Ranks 6, 7 and 8 get the special demo; every other rank, including 0, does not.
    /// </summary>
    public bool IsLeagueRankupSpecialEffect()
    {

        switch (mTownEmotionLeagueRank)
        {
            // 6, 7, 8 は特殊演出あり
            case 6:
            case 7:
            case 8:
                return true;

            default:
                return false;
        }
    }
    /// <summary>
    /// ランクアップ演出
    /// </summary>
    /// <returns></returns>
    public bool IsLeagueRankup()
    {
        // 0 は演出無し
        return (0 < mTownEmotionLeagueRank);
    }

    /// <summary>
    /// 飛行船の演出番号
    /// </summary>
    public int GetLeagueRankToAirshipNo()
    {
        // Airship model number per rank: 6 gives 4, 7 gives 3, 8 gives 2, and any other rank gives
        // 0, which means none.
        switch (mTownEmotionLeagueRank)
        {
            case 6:
                return 4;

            case 7:
                return 3;

            case 8:
                return 2;

            default:
                return 0;
        }
    }

    /// <summary>
    /// 気球の演出番号
    /// </summary>
    /// <returns></returns>
    public int GetLeagueRankToBalloonNo()
    {
        // Balloon number per rank: 6 gives 3, 7 gives 2, 8 gives 1, and any other rank gives 0,
        // which means none.
        switch (mTownEmotionLeagueRank)
        {
            case 6:
                return 3;

            case 7:
                return 2;

            case 8:
                return 1;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Adds the rank's airship to the shared collect. When loaded, it gets an unlit shader, layer
    /// 17 and the TownAirShip behaviour, and is placed under Others. Rank 0 loads nothing.
    /// </summary>
    private void AirshipABLoad()
    {
        var airshipNo = GetLeagueRankToAirshipNo();

        if (airshipNo == 0)
        {
            return;
        }
        var assetBundleList = new List<BundleInfoModel.Param>();
        var paramAirShip = AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Town.AirShip(airshipNo));
        assetBundleList.Add(paramAirShip);

        AssetBundleManager.I.LoadCollectAppend(assetBundleList,
            ptrs =>
            {
                var ptrModelAirShip = ptrs.results[paramAirShip.Path];
                var orgModelAirShip =
                    GameObject.Instantiate((GameObject)ptrModelAirShip.LoadAll(null)[0]);

                MaterialBinder.ResetShader(orgModelAirShip, "Unlit/Texture");
                TransformTool.SetLayerNo(orgModelAirShip.transform, 17);

                // Outside a rank-up the animation starts at a random time so the loop does not
                // look synced.
                if (!IsLeagueRankup())
                {
                    // 時間経過でループするが・・・
                    // ずれが目立つ為、初期位置を変更している
                    var anim = orgModelAirShip.GetComponentInChildren<Animation>();
                    if (anim != null)
                    {
                        anim["Take 001"].time = UnityEngine.Random.Range(0, anim["Take 001"].length);
                    }
                }

                var airShip = orgModelAirShip.AddComponent<TownAirShip>();
                orgModelAirShip.SetActive(true);

                mOthersGo.SetChild(orgModelAirShip);

            }, throwOnFail: false);
    }
    /// <summary>
    /// Adds the rank's hot-air balloon to the shared collect. Once loaded it plays and destroys
    /// itself half a second before its animation ends, or after 59.5 seconds with no animation.
    /// </summary>
    private void BalloonABLoad()
    {
        var balloon = GetLeagueRankToBalloonNo();
        if (balloon == 0)
        {
            return;
        }
        var assetBundleList = new List<BundleInfoModel.Param>();
        var paramAirShip = AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Town.Balloon(balloon));
        assetBundleList.Add(paramAirShip);

        AssetBundleManager.I.LoadCollectAppend(assetBundleList,
            ptrs =>
            {
                var ptrModelAirShip = ptrs.results[paramAirShip.Path];
                var objBalloon = GameObject.Instantiate((GameObject)ptrModelAirShip.LoadAll(null)[0]);

                MaterialBinder.ResetShader(objBalloon, "Unlit/Texture");
                TransformTool.SetLayerNo(objBalloon.transform, 17);
                var anim = objBalloon.GetComponentInChildren<Animation>();
                float wait = 60;
                if (anim != null)
                {
                    wait = anim["Take 001"].length;
                }

                objBalloon.SetActive(true);
                // The WaitAndRun is added to the balloon itself, so the timer stops with the
                // object.
                objBalloon.AddComponent<WaitAndRun>().Play(wait - 0.5f, () =>
                {
                    if (objBalloon != null)
                    {
                        Destroy(objBalloon);
                    }
                });

                mOthersGo.SetChild(objBalloon);

            }, throwOnFail: false);
    }

    /// <summary>
    /// Loads the joy set as a hidden instance under Others and keeps it in mDuckGo.
    /// </summary>
    private void DuckABLoad()
    {
        var assetBundleList = new List<BundleInfoModel.Param>();
        var paramDuck = AssetBundleManager.I.GetBundleInfo("Town/town/joy/joy_set_01");
        assetBundleList.Add(paramDuck);

        AssetBundleManager.I.LoadCollectAppend(assetBundleList,
            ptrs =>
            {
                var ptrModelDuck = ptrs.results[paramDuck.Path];

                mDuckGo =
                    GameObject.Instantiate((GameObject)ptrModelDuck.LoadAll(null)[0]);

                MaterialBinder.ResetShader(mDuckGo, "Unlit/Texture");
                mDuckGo.SetActive(false);
                mOthersGo.SetChild(mDuckGo);
            }, throwOnFail: false);
    }

    /// <summary>
    /// Loads the joy set and keeps its root asset in mJoySrcGo for InjectJoyGo, then calls Unload
    /// on the bundle. LoadLand runs after CheckTownResource finishes, so the reference is set by
    /// then.
    /// </summary>
    private void JoyABLoad()
    {
        var assetBundleList = new List<BundleInfoModel.Param>();

        var paramJoySet = AssetBundleManager.I.GetBundleInfo("Town/town/joy/joy_set_01");
        assetBundleList.Add(paramJoySet);

        AssetBundleManager.I.LoadCollectAppend(assetBundleList,
            ptrs =>
            {
                var ptrModelJoySet = ptrs.results[paramJoySet.Path];
                mJoySrcGo = (GameObject)ptrModelJoySet.LoadAll(null)[0];
                AssetBundleManager.I.Unload(paramJoySet);

            }, throwOnFail: false);
    }

    /// <summary>
    /// Gives the land copies of the joy objects. An inactive clone of the set maps child names to
    /// objects. Each land transform named "joy_" plus a child name gets a fresh copy of that child,
    /// active and with its animation at a random time. The temporary clone is destroyed at the end.
    /// </summary>
    private void InjectJoyGo(GameObject landGo, GameObject joySrcGo)
    {
        if (joySrcGo == null)
        {
            return;
        }

        GameObject mJoyAddGo = GameObject.Instantiate(joySrcGo);
        mJoyAddGo.SetActive(false);
        // Joyの子オブジェクト名 => Joyの子GameObject
        Dictionary<string, GameObject> dicJoyTransform = new Dictionary<string, GameObject>();
        // Child names must be unique, since Dictionary.Add throws on a duplicate key.
        for (int i = 0; i < mJoyAddGo.transform.childCount; ++i)
        {
            var child = mJoyAddGo.transform.GetChild(i);
            dicJoyTransform.Add(child.name, child.gameObject);
        }

        // landGoのなかに存在する、Joyの子と同じ名前（joy_付き）を持つオブジェクトのTransform
        List<Transform> targetTransformList = new List<Transform>();

        foreach (var elem in dicJoyTransform)
        {
            var tt = landGo.transform.GetTargetTransformEq("joy_" + elem.Key);
            if (tt != null)
            {
                targetTransformList.Add(tt);
            }
        }

        // The "joy_" prefix is stripped to get back the key that found this transform.
        foreach (Transform tt in targetTransformList)
        {
            string searchKey = tt.name.Replace("joy_", string.Empty);
            var adderGo = dicJoyTransform[searchKey];
            var targetGo = GameObject.Instantiate(adderGo);

            // The copy keeps its world position when attached, given the true argument.
            tt.SetChild(targetGo.transform, true);
            targetGo.SetActive(true);

            MaterialBinder.ResetShader(targetGo);
            var anim = targetGo.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim["Take 001"].time = UnityEngine.Random.Range(0, anim["Take 001"].length);
            }
        }

        Destroy(mJoyAddGo);
    }

    /// <summary>
    /// Places characters on the rank-up markers. For each prefix (mgr, pl, mas, rep, kuma) it
    /// collects markers numbered 0 upward until one is missing, up to 10. Each character then takes
    /// the next free marker of its kind and joins that kind's demo list, facing the marker's
    /// forward direction.
    /// </summary>
    private void InitRankupWaitChrs()
    {
        GameObject posListGo = GameObject.Instantiate(
        Resources.Load<GameObject>("Town/town/rankup/rankup_chr_pos_00")
        );

        List<Transform> mgrTfs = new List<Transform>();
        List<Transform> masTfs = new List<Transform>();
        List<Transform> plTfs = new List<Transform>();
        List<Transform> repTfs = new List<Transform>();
        List<Transform> kumaTfs = new List<Transform>();

        Transform tTf;
        // The numbering must be continuous: with markers mgr0, mgr1 and mgr3, only the first two
        // are found.
        for (int i = 0; i < 10; i++)
        {
            tTf = posListGo.transform.GetTargetTransformEq("mgr" + i);
            if (tTf == null)
            {
                break;
            }
            mgrTfs.Add(tTf);
        }

        for (int i = 0; i < 10; i++)
        {
            tTf = posListGo.transform.GetTargetTransformEq("pl" + i);
            if (tTf == null)
            {
                break;
            }
            plTfs.Add(tTf);
        }

        for (int i = 0; i < 10; i++)
        {
            tTf = posListGo.transform.GetTargetTransformEq("mas" + i);
            if (tTf == null)
            {
                break;
            }
            masTfs.Add(tTf);
        }

        for (int i = 0; i < 10; i++)
        {
            tTf = posListGo.transform.GetTargetTransformEq("rep" + i);
            if (tTf == null)
            {
                break;
            }
            repTfs.Add(tTf);
        }

        for (int i = 0; i < 10; i++)
        {
            tTf = posListGo.transform.GetTargetTransformEq("kuma" + i);
            if (tTf == null)
            {
                break;
            }
            kumaTfs.Add(tTf);
        }

        Vector3 hePos;
        Vector3 vecPos;

        // Characters beyond the number of markers of their kind are left where they are and join
        // no demo list.
        foreach (TownChr tc in mListTownChrs)
        {
            if (tc.TownChrType == TownChr.ChrType.MANAGER)
            {
                if (0 < mgrTfs.Count)
                {
                    Transform plT = mgrTfs[0];
                    hePos = plT.transform.position;
                    vecPos = plT.transform.position + plT.rotation * Vector3.forward;
                    // The last argument is a random integer from 40 to 79 passed to SetDemoWait.
                    tc.SetDemoWait(plT.transform.position, vecPos, UnityEngine.Random.Range(40, 80));

                    mgrTfs.Remove(plT);
                    mListDemoChrMgr.Add(tc);
                }
            }
            else if (tc.TownChrType == TownChr.ChrType.PLAYER || tc.TownChrType == TownChr.ChrType.KEEPER)
            {
                if (0 < plTfs.Count)
                {
                    Transform plT = plTfs[0];
                    hePos = plT.transform.position;
                    vecPos = plT.transform.position + plT.rotation * Vector3.forward;
                    tc.SetDemoWait(plT.transform.position, vecPos, UnityEngine.Random.Range(40, 80));

                    // The first player placed starts at the appear position with zero scale, so it
                    // can walk in during the demo.
                    if (mListDemoChrPl.Count == 0)
                    {
                        tc.transform.position = mDemoLeagueAppearStartPos;
                        tc.transform.localScale = Vector3.zero;
                    }

                    plTfs.Remove(plT);
                    mListDemoChrPl.Add(tc);
                }
            }
            else if (tc.TownChrType == TownChr.ChrType.MASCOT)
            {
                // Mascots with an id at or above the bear threshold use the kuma markers; smaller
                // ids use the mascot markers.
                if (tc.ChrNo >= TeamModel.CHECK_MASCOT_BEAR_ID)
                {
                    // ベアはベアの座標へ
                    if (0 < kumaTfs.Count)
                    {
                        Transform plT = kumaTfs[0];
                        hePos = plT.transform.position;
                        vecPos = plT.transform.position + plT.rotation * Vector3.forward;
                        tc.SetDemoWait(plT.transform.position, vecPos, UnityEngine.Random.Range(40, 80));

                        kumaTfs.Remove(plT);
                        mListDemoChrKuma.Add(tc);
                    }
                }
                else
                {
                    if (0 < masTfs.Count)
                    {
                        Transform plT = masTfs[0];
                        hePos = plT.transform.position;
                        vecPos = plT.transform.position + plT.rotation * Vector3.forward;
                        tc.SetDemoWait(plT.transform.position, vecPos, UnityEngine.Random.Range(40, 80));

                        masTfs.Remove(plT);
                        mListDemoChrMas.Add(tc);
                    }
                }
            }
            else if (tc.TownChrType == TownChr.ChrType.REPOTER)
            {
                if (0 < repTfs.Count)
                {
                    Transform plT = repTfs[0];
                    hePos = plT.transform.position;
                    vecPos = plT.transform.position + plT.rotation * Vector3.forward;
                    tc.SetDemoWait(plT.transform.position, vecPos, UnityEngine.Random.Range(40, 80));

                    repTfs.Remove(plT);
                    mListDemoChrRep.Add(tc);
                }
            }
        }

        // The marker prefab is only a position source and is removed once read.
        Destroy(posListGo);
    }

    /// <summary>
    /// League rank-up demo. 0 starts the camera and points every demo character at the first
    /// player. 1 starts fireworks after a second. 2 walks that player in. 3 poses when it arrives.
    /// 4 after 0.7 seconds sets the others acting. 5 waits for the first player. 6 shows balloons
    /// and returns to IN_GAME.
    /// </summary>
    private void DemoLeagueRankup()
    {
        switch (mPhase1)
        {
            case 0:
                mPhase1++;
                mTimer1 = 0f;
                mCamScr.SetCamera(TownCamera.CamStep.NORMAL, 100, 0);
                mCamScr.SetDistStart();
                // The first player in mListDemoChrPl is the focus of the demo, so at least one
                // player must have been placed.
                TownChr tTc = mListDemoChrPl[0];
                foreach (TownChr tc in mListDemoChrPl)
                {
                    tc.SetDemoFocusAppearPlayer(tc.transform.position, tTc.gameObject);
                }
                foreach (TownChr tc in mListDemoChrMgr)
                {
                    tc.SetDemoFocusAppearPlayer(tc.transform.position, tTc.gameObject);
                }
                foreach (TownChr tc in mListDemoChrRep)
                {
                    tc.SetDemoFocusAppearPlayer(tc.transform.position, tTc.gameObject);
                }
                foreach (TownChr tc in mListDemoChrMas)
                {
                    tc.SetDemoFocusAppearPlayer(tc.transform.position, tTc.gameObject);
                }
                foreach (TownChr tc in mListDemoChrKuma)
                {
                    tc.SetDemoFocusAppearPlayer(tc.transform.position, tTc.gameObject);
                }

                break;
            case 1:
                // Fireworks start one second into the demo.
                mTimer1 += Time.deltaTime;
                if (1 < mTimer1)
                {
                    // 花火シーケンスを作る
                    SetHanabiLoop();
                    mPhase1++;
                }
                break;
            case 2:
                // The walk starts from the appear position toward (0, 0, 3), and step 3 polls for
                // its end.
                mPhase1++;
                mListDemoChrPl[0].SetDemoPlWalk(new Vector3(0, 0, 3), mDemoLeagueAppearStartPos);
                mTimer1 = 1;
                break;
            case 3:
                if (mListDemoChrPl[0].IsDemoActionEnd)
                {
                    // 全員集合してポーズ
                    mListDemoChrPl[0].SetDemoFocusPlAction();
                    mPhase1++;
                    mTimer1 = 0;
                }

                break;
            case 4:
                mTimer1 += Time.deltaTime;
                // Players after the first, managers and mascots act at random, while reporters and
                // bears wait.
                if (0.7f < mTimer1)
                {
                    for (int i = 1; i < mListDemoChrPl.Count; i++)
                    {
                        mListDemoChrPl[i].SetDemoRandomAction();
                    }
                    foreach (TownChr tc in mListDemoChrMgr)
                    {
                        tc.SetDemoRandomAction();
                    }
                    foreach (TownChr tc in mListDemoChrMas)
                    {
                        tc.SetDemoRandomAction();
                    }
                    foreach (TownChr tc in mListDemoChrRep)
                    {
                        tc.SetDemoWait();
                    }
                    foreach (TownChr tc in mListDemoChrKuma)
                    {
                        tc.SetDemoWait();
                    }
                    mPhase1++;
                }
                break;
            case 5:
                // The demo ends when the first player's action is done, whatever the others are
                // still doing.
                if (mListDemoChrPl[0].IsDemoActionEnd)
                {
                    mPhase1++;
                }
                break;
            case 6:
                // Balloons were hidden for the demo because showBalloon was set at creation; every
                // character shows its balloon again here.
                foreach(var tc in mListTownChrs)
                {
                    tc.ShowBalloon(true);
                }
                SetPhase(MainPhase.IN_GAME, 1);
                break;
        }
    }

    /// <summary>
    /// Fires three fireworks through one chained WaitAndRun on a new HanabiStore object under
    /// Others: after 0 to 0.5 seconds, then 1 to 1.7 more, then 0.7 to 1.2 more. Each shot is
    /// skipped if the store object has been destroyed.
    /// </summary>
    public void SetHanabiLoop()
    {
        GameObject hanabiStoreGo = new GameObject("HanabiStore");
        mOthersGo.SetChild(hanabiStoreGo);
        WaitAndRun war = hanabiStoreGo.AddComponent<WaitAndRun>();
        // Each shot's position has x fixed and a random height offset from 0 to 1 above its base
        // height.
        war.Play(UnityEngine.Random.Range(0f, 0.5f), () =>
        {
            if (hanabiStoreGo != null)
            {
                TownHanabi.Fire(hanabiStoreGo, mCamScr.CamScr, new Vector3(-2, 0f + Random.Range(0f, 1f) + 10, 0f + Random.Range(1f, 0) + 2));
                SoundUtil.I.CallSound("se_sys_017");
                // The second shot is chained from the first callback, so the delays add up rather
                // than run in parallel.
                war.Play(UnityEngine.Random.Range(1f, 0.7f + 1f), () =>
                {
                    if (hanabiStoreGo != null)
                    {
                        TownHanabi.Fire(hanabiStoreGo, mCamScr.CamScr, new Vector3(-0 + 0f, 0f + Random.Range(0f, 1f) + 12, 0f + Random.Range(1f, 0) + 2));
                        SoundUtil.I.CallSound("se_sys_017");

                        // The last shot ends the chain; the HanabiStore object itself is not
                        // removed here.
                        war.Play(UnityEngine.Random.Range(0.7f, 0.5f + 0.7f), () =>
                        {
                            if (hanabiStoreGo != null)
                            {
                                TownHanabi.Fire(hanabiStoreGo, mCamScr.CamScr, new Vector3(3, 0f + Random.Range(0f, 1f) + 9, 0f + Random.Range(1f, 0) + 2));
                                SoundUtil.I.CallSound("se_sys_017");
                            }
                        });
                    }
                });
            }
        });
    }
    # endregion
}
