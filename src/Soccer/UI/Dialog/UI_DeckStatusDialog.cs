/*
 * Runs the deck screen: it shows the user's decks, lets the user swipe between them and focus one
 * player's card, and has an organize mode for editing lineups, formation, tactics and set-piece
 * takers before the changes are sent to the server. InitRequest fetches the deck model through
 * AjaxDeckController.Deck, and InitData builds the master lists, the player list and the per-deck
 * DeckData from it, then creates the Team that draws the 3D view. Browsing reads deckDataList at
 * currentDeckIdx. Organize mode edits copies of every deck in mCMTempDecks at currentChangeIdx,
 * keeps one change flag per deck in mIsChangedDeck, and moves data between icon controllers and
 * the copies with SetDeckData and SaveDeckData. Confirming sends only the flagged decks in one
 * request and returns to browsing; backing out throws the copies away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using AjaxDeckController = Soccer.Common.AjaxDeckController;

namespace Soccer.UI.Dialog {
    using Common = Soccer.Common;
    /// <summary>
    /// A dialog on UI_DialogAbstract that overrides Awake, Open, Close and OnBackButton, with
    /// virtual hooks for subclasses (CheckChangeMembersModeOpen, IsChangeMembersMenuActive,
    /// OnOrganizeButton, SetDeckData, InitData, UpdateEquipData, OnPlayerBondButton). The isTeam
    /// flag switches between two modes: when it is true no helper is ever shown or kept, a training
    /// button is moved with the focus card, and server responses are turned into decks without
    /// friend data.
    /// </summary>
    public class UI_DeckStatusDialog : UI_DialogAbstract {
        // ===========================================
        // 列挙子
        // ===========================================

        protected enum STATE {
            /// <summary>
            /// DECK_SELECT is plain browsing, DECK_CHANGE is set while a deck slide animation runs
            /// and is reset by EndTransferDeckPanel, and DECK_ORGANIZE covers the organize menu.
            /// OnChangeDeckButton acts only in DECK_SELECT, so swipes made during a slide are
            /// dropped. OnBackButton does nothing in DECK_CHANGE.
            /// </summary>
            DECK_SELECT = 0,
            DECK_CHANGE,
            DECK_ORGANIZE
        }

        /// <summary>
        /// Read by OnSubmitDialog. Only Formation sends a request; SetPosition, SVOrder and Tactics
        /// call the success callback at once.
        /// </summary>
        public enum SubmitType {
            SVOrder,
            Tactics,
            Formation,
            SetPosition
        }

        // ===========================================
        // デリゲート
        // ===========================================
        public delegate void onButtonTrainingCallBack( long userCardId );
        /// <summary>
        /// Forwarded unchanged to each player detail dialog that OnShowPlayerDetailCallBack
        /// creates.
        /// </summary>
        public delegate void onCloseTrainingDialog();
        /// <summary>
        /// Receives an auto-built lineup: the formation id, the player list (with a helper entry
        /// appended at FRIEND_PLAYER_IDX), and the ids of the captain and the corner, free and
        /// penalty kick takers, in that order. OnSubmitDialogAutoDeck fills it from the server
        /// response.
        /// </summary>
        public delegate void onDialogAutoDeckCallBack( int formationId, List<DeckPlayerData> deckPlayerDataList, ExtUserCardId leaderUserCardId, ExtUserCardId cornerKickUserCardId, ExtUserCardId freeKickUserCardId, ExtUserCardId penaltyKickUserCardId );
        /// <summary>
        /// Signature of OnSubmitDialogAutoDeck, which OnAutoOrganizeButton hands to the
        /// auto-organize dialog.
        /// </summary>
        public delegate void onSubmitDialogAutoDeck( int type, onDialogAutoDeckCallBack callback );
        /// <summary>
        /// Training request shape forwarded to the detail dialog; the result comes back through the
        /// PlayerTrainingData action.
        /// </summary>
        public delegate void onSubmitTraining( bool useDia, long userCardId, PlayerTrainingData.PARAMETER_TYPE parameterType, int toNo, Action<PlayerTrainingData> callback );

        // ===========================================
        // 定数
        // ===========================================
        public const int BENCH_PLAYER_IDX_BASE = 11;
        /// <summary>
        /// Each deck's playerDataList holds field players at indices 0 to 10, bench players from
        /// BENCH_PLAYER_IDX_BASE (11) to 14, and the helper at FRIEND_PLAYER_IDX (15).
        /// SetupOrganize therefore makes 15 - 11 = 4 bench icons, plus one helper icon only when
        /// IsHelperExist is true.
        /// </summary>
        public const int FRIEND_PLAYER_IDX = 15;
        public const int MAIN_MEMBER_NUM_MAX = 11;
        public const int SUB_MEMBER_NUM_MAX = 5;
        /// <summary>
        /// Number of set-play icons, in the fixed order captain, corner kick, free kick, penalty
        /// kick. SetDeckData, SaveDeckData and OnConfirmAutoOrganizeCallBack rely on that index
        /// order.
        /// </summary>
        public const int SET_PLAYER_NUM_MAX = 4;

        /// <summary>
        /// Shared vectors reused by every tween, so no new struct values have to be built at each
        /// call.
        /// </summary>
        private static readonly Vector3 VECTOR3_ZERO = new Vector3( 0.0f, 0.0f, 0.0f );
        private static readonly Vector3 VECTOR3_ONE = new Vector3( 1.0f, 1.0f, 1.0f );
        /// <summary>
        /// End scale of the pop-in tween for the captain and helper icons, which grow from zero to
        /// twice their size.
        /// </summary>
        private static readonly Vector3 VECTOR3_MUL2 = new Vector3( 2.0f, 2.0f, 2.0f );

        /// <summary>
        /// Set true in Awake and false in OnDestroy, so other code can ask whether a deck dialog is
        /// alive. It is one static flag, not a count of instances.
        /// </summary>
        public static bool sIsExist = false;

        // ===========================================
        // 変数群
        // ===========================================
        protected STATE mState;
        /// <summary>
        /// Absolute hierarchy path used with GameObject.Find for the card image, name panel and
        /// person buttons. It matches only when the dialog sits directly under /UIView and keeps
        /// Unity's default "(Clone)" name.
        /// </summary>
        protected string mSceneTreePath;

        // その他
        protected GameObject mBackButton;
        // 所持フォーメーション
        [SerializeField]
        protected int mSelectedFormationId;
        // デッキステータスパネル
        protected UI_DeckStatusPanelController mDeckStatusPanelCtrl;
        // デッキセレクタ
        protected GameObject mDeckSelectorRoot;
        /// <summary>
        /// Fetched in SetDeckDataList, not in Awake, so it stays null until deck data has arrived.
        /// </summary>
        protected UI_SelectorController mDeckSelector;
        // デッキ選択メニュー
        protected GameObject mDeckSelectMenu;
        // 編成メニュー
        [SerializeField]
        protected GameObject mOrganizeMenu;
        /// <summary>
        /// Organize buttons that SetupOrganize locks while it builds the icons: each Button is made
        /// non-interactable and each graphic is tinted gray, then both are reset to interactable
        /// and white when the build ends. Both steps are skipped during the stamen tutorial.
        /// </summary>
        [SerializeField]
        protected List< GameObject > mOrganizeWaitLoadButtons; // 編成, SVOrder, 戦術
        // フォーメーションボタンにあるラベル
        protected Dictionary< int, GameObject > mFormationButtonLabelMap;

        // 選手リストダイアログ
        protected UI_PlayerListDialog.CALL_TYPE mCallType;
        /// <summary>
        /// The most recent player detail dialog. It is kept so OnBackKeyLeague can send the back
        /// key to it.
        /// </summary>
        protected UI_PlayerStatusDialog mPlayerDetailDialog;
        protected UI_PlayerListDialog mPlayerListDialog;
        protected UI_PlayerBondDialog mPlayerBondDialog;
        // 選手変更ダイアログ
        protected UI_ChangePlayerListDialog     mChangePlayerListDialog;

        // 役割変更
        protected UI_TacticsSettingDialog mTacticsSettingDialog;

        /// <summary>
        /// The icon whose player is being swapped. OnChangeMemberCallBack sets it when the change
        /// list opens, and OnConfirmChangePlayerCallBack reads it to find the slot to overwrite.
        /// </summary>
        private UI_PlayerController     mChangeTargetPlayer;

        // 
        protected int mUserTeamId;

        /// <summary>
        /// Created by SetTeam on a new root GameObject and closed and dropped in Close. Focus,
        /// model loading and the game-start handoff all go through it.
        /// </summary>
        protected Team mTeam;

        /// <summary>
        /// Added as a component in Open. It runs the deck slide transitions (ChangeDeckPanel with a
        /// midpoint and an end callback) and the InDisplay and OutDisplay moves used around card
        /// focus.
        /// </summary>
        protected UI_DeckDisplayTransfer mDispTransfer;

        // アイコン
        protected Image mIconHelper;
        /// <summary>
        /// Cached in Awake so the per-frame position updates do not need to call GetComponent.
        /// </summary>
        private RectTransform mIconHelperRectTrans;
        protected Image mIconCaptain;
        private RectTransform mIconCaptainRectTrans;

        // イメージ表示
        [SerializeField]
        protected GameObject mUpHeadInfoRoot;
        [SerializeField]
        protected GameObject mUpHeadInfoObject;
        /// <summary>
        /// Made lazily by MakePlayerUpHeadInfo, one entry per player of the deck shown at that
        /// time. Entry i always shows player i of the current deck.
        /// </summary>
        protected List< UI_StamenRarityInfo > mUpHeadInfos;

        // レジェンドレア演出用
        protected Material mMatExecKira;
        /// <summary>
        /// Template material; Awake instantiates a copy into mMatExecKira, so the per-frame
        /// SetFloat calls never change the shared asset.
        /// </summary>
        [SerializeField]
        protected Material mMaterialKira;
        /// <summary>
        /// Sweep position written to the material's _EffectPos. UpdateKira moves it from -1.5 to
        /// just past 1.5 and then resets it.
        /// </summary>
        private float mKiraPos = -1.5f;
        /// <summary>
        /// Step of UpdateKira's small state machine: 0 starts, 1 sweeps, 2 waits for the interval.
        /// </summary>
        private int mStep1;
        private float mTimer1;
        /// <summary>
        /// Supplies the effect thickness read in Awake and the sweep speed and interval read in
        /// UpdateKira. It has to be assigned before Awake runs.
        /// </summary>
        public GachaConfig gachaConfig;
        private LegendCameraController legend;

        // 編成
        protected List<UI_PlayerController> mCMIconField;
        /// <summary>
        /// Bench icons: the four regular bench slots, followed by the helper icon when one exists.
        /// mCMIconSetplay holds the four set-play icons in role order. mCMIconTray is created empty
        /// and only cleared here.
        /// </summary>
        protected List<UI_PlayerController> mCMIconBench;
        protected List<UI_PlayerController> mCMIconSetplay;
        protected List<UI_PlayerController> mCMIconTray;
        // 変更用のデッキデータ
        protected List<DeckData> mCMTempDecks;
        // 変更中のデッキが変更されたかどうか
        protected List< bool > mIsChangedDeck;

        /// <summary>
        /// False until SetupOrganize has built every icon. The organize swipe, auto organize and
        /// confirm all return early until it is true.
        /// </summary>
        protected bool isChangeMakingFinished;

        /// <summary>
        /// Scratch list refilled on each player swap with the field and bench icons, so no new list
        /// is made per confirm.
        /// </summary>
        private List<UI_PlayerController> mPlayerCtlList = new List<UI_PlayerController>( 64 );

        protected readonly string PLAYER_ICON_NAME = "PlayerIcon";
        protected readonly string BENCH_PLAYER_ICON_NAME = "BenchPlayerIcon";
        protected readonly string HELPER_PLAYER_ICON_NAME = "HelperPlayerIcon";
        protected readonly string SET_PLAYER_ICON_NAME = "SetPlayerIcon";
        /// <summary>
        /// Confirmation text that OnBackButton shows when organize mode is left while at least one
        /// deck copy is flagged as changed.
        /// </summary>
        protected readonly string ORGANIZE_CANCEL_MESSAGE = "変更した内容は反映されません\nよろしいですか？";

        /// <summary>
        /// Helper id; -1 means no helper. Set by SetFriend and checked by IsHelperExist.
        /// </summary>
        protected int m_helper_id = -1;

        /// <summary>
        /// Parent of every organize icon, and the target of the ResetStatusDisp and
        /// ChangeStatusDisp_In_UIPlayerController broadcasts.
        /// </summary>
        [SerializeField]
        protected GameObject mOrganizeIconRoot;
        [SerializeField]
        protected GameObject mOrganizeOutField;
        [SerializeField]
        protected UI_PositionGridController mOrganizeGrid;

        /// <summary>
        /// Non-null while SetupOrganize is running. OnBackButton stops it, and OnBackKeyLeague
        /// swallows the back key without leaving organize mode while it is set.
        /// </summary>
        protected Coroutine mSetupOrganizeCoroutine;

        // Prefabから取得する必要のある情報
        [SerializeField]
        protected AjaxDeckController.Deck.Model.Param model;

        // コールバック
        public Action OnSubmit;
        /// <summary>
        /// OnSubmit is handed to the Team by OnGameStartButton and then cleared, so it can start a
        /// game only once. When OnPreSubmit is set, it runs first and is passed the handoff as its
        /// continuation.
        /// </summary>
        public Action<Action> OnPreSubmit;
        public onDialogAutoDeckCallBack OnDialogAutoDeckCallBack;
        public Action OnCancel;
        public onSubmitTraining OnSubmitTraining;
        public onCloseTrainingDialog OnCloseTrainingDialog;
        public onButtonTrainingCallBack OnButtonTrainingCallBack;
        public Action<long, int, int, Action<PlayerTrainingData>> OnSubmitLimitOver;
        public Action<long, int, int, Action<PlayerTrainingData>> OnSubmitEquipBreak;
        public Action<long, Action<PlayerTrainingData>> OngetPlayerTrainingData;

        // ===========================================
        // プロパティ
        // ===========================================

        public bool isTeam { get; protected set; }
        /// <summary>
        /// The transfer component added in Open; null until Open has run.
        /// </summary>
        public UI_DeckDisplayTransfer DispTransfer {
            get { return mDispTransfer; }
        }

        /// <summary>
        /// Index into mCMTempDecks of the deck being edited in organize mode. It wraps on swipe and
        /// becomes currentDeckIdx when organize mode is confirmed.
        /// </summary>
        public int      currentChangeIdx  { get; protected set; }
        /// <summary>
        /// Zero-based index into deckDataList of the deck on screen. Awake sets it to the user's
        /// DeckNo minus one.
        /// </summary>
        public int      currentDeckIdx    { get; protected set; }
        public List< Soccer.UIScene.DeckData >  deckDataList { get; protected set; }
        public List<int> supervisonOrderIdList { get; protected set; }
        public List<int> tacticsParamList { get; protected set; }
        public List< Soccer.Common.FormationModel.Param > formations {get;set;}
        public List< Soccer.Common.SupervisionOrderModel.Param > svorderMasterList {get;set;}
        public List< List< int > >      presetTacticalMasterList {get;set;}            // 戦術プリセットリスト
        public List< Soccer.UIScene.PlayerListData >      playerListDataList {get;set;}
        public Soccer.UIScene.SortData  currentSortData {get;set;}
        // 所持可能人数
        public int    playerSlotMax {get;set;}
        // スタジアムビルディングID
        public long   stadiumBuildingId {get;set;}
        // Townビルディング情報（id:Param)
        public Dictionary< int, TownBuildingModelAbstract.Param > townBuildings {get;set;}
        // ユーザー建造物データ
        public List< UserTownBuildingModel.Param >                    userTownBuildings {get;set;}
        // 背景用スタジアムID
        public int bgStadiumId {get;set;}
        // 背景用スタジアムモデルID
        public int bgStadiumModelId {get;set;}

        // ===========================================
        // イベント関数
        // ===========================================
        protected override void Awake() {
            // Marks the dialog as alive before the base Awake runs.
            sIsExist = true;

            base.Awake();

            // Reads the cached user model. DeckNo is one-based, so DeckNo 3 gives index 2, and a
            // team id below 1 is raised to 1 (0 becomes 1). The callback may run after the rest of
            // Awake, so these values can land late.
            Common.ModelCacheAbstrcat<Common.UserModelCache, Common.UserModel.Param>.I.Get(userModel => {
                this.mUserTeamId = userModel.TeamId;
                this.currentDeckIdx = userModel.DeckNo - 1;

                if ( mUserTeamId < 1 ) {
                    mUserTeamId = 1;
                }
            }, false);

            {
                // Scene path that later GameObject.Find lookups are built on.
                mSceneTreePath = "/UIView/UI_DeckStatusDialog(Clone)/Contents/";
            }
            {
                mState = STATE.DECK_SELECT;
            }
            {
                isTeam = false;
            }
            {
                tacticsParamList = new List<int>();
                supervisonOrderIdList = new List<int>();
                mFormationButtonLabelMap  = new Dictionary<int, GameObject>();
                svorderMasterList = new List< SupervisionOrderModel.Param >();

                deckDataList = new List< Soccer.UIScene.DeckData >();
            }
            {
                // Every lookup below is relative to the Contents child and uses FindChild; a
                // missing child will throw at the following member access.
                Transform contents = transform.FindChild( "Contents" );
                //=====================================
                mBackButton = contents.FindChild( "DeckSelectMenu/ButtonBack" ).gameObject;
                //=============================
                Transform t = contents.FindChild( "DeckSelectMenu/ButtonGameStart" );
                // The game-start button is optional. When present it pulses forever from scale 1
                // to 1.5 over one second, yoyoing with sine easing.
                if( t != null ) {
                    t.GetComponent<RectTransform>().localScale = new Vector3( 1.0f, 1.0f, 1.0f );
                    t.DOScale( new Vector3( 1.5f, 1.5f, 1.5f ), 1.0f ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease.InOutSine );
                }
                //=====================================
                mDeckStatusPanelCtrl = contents.FindChild( "DeckStatusPanel" ).GetComponent< UI_DeckStatusPanelController >();
                //=====================================
                mDeckSelectorRoot = contents.FindChild( "DeckSelector" ).gameObject;
                //--------------------------
                mDeckSelectMenu = contents.FindChild( "DeckSelectMenu" ).gameObject;
                //========================
                // キャプテンアイコン
                mIconCaptain = contents.FindChild( "IconRoot/CaptainIcon" ).gameObject.GetComponent<Image>();
                // The captain and helper icons start as they are in the prefab; EnableIconCaptain
                // and EnableIconHelper decide when they appear.
                mIconCaptainRectTrans = mIconCaptain.GetComponent<RectTransform>();
                // サポートアイコン
                mIconHelper  = contents.FindChild( "IconRoot/HelperIcon" ).gameObject.GetComponent<Image>();
                mIconHelperRectTrans  = mIconHelper.GetComponent<RectTransform>();
                //========================
                UI_SwipeController    swipe_ctrl;
                //
                swipe_ctrl = mDeckSelectMenu.GetComponentInChildren<UI_SwipeController>();
                // A left swipe passes -1 and a right swipe +1. OnChangeDeckButton subtracts the
                // direction, so with 3 decks at index 1 a left swipe gives 1 - (-1) = 2.
                swipe_ctrl.onSwipe = (is_left) => OnChangeDeckButton( is_left ? -1 : +1 );
                //
                //--
                swipe_ctrl = mOrganizeMenu.GetComponentInChildren<UI_SwipeController>();
                // Same mapping for organize mode, where the swipe moves currentChangeIdx instead.
                swipe_ctrl.onSwipe = (is_left) => OnChangeDeckButtonForOrganize( is_left ? -1 : +1 );
                //
                UI_ChangeMemberZoneController[]    ctrl_list = mOrganizeMenu.transform.GetComponentsInChildren<UI_ChangeMemberZoneController>();
                // Dropping a player icon on any member zone opens the change list for that icon.
                for( int i = 0, size = ctrl_list.Length; i < size; i++ ) {
                    ctrl_list[i].onDroped = OnChangeMemberCallBack;
                }
                //--
                // map by label
                Transform label_root = mOrganizeMenu.transform.FindChild( "ButtonFormation/LabelRoot" );
                // Formation ids are numbered 1, 2, 3 and up in the child order of LabelRoot,
                // counting only children whose names start with "Formation_". The prefab's sibling
                // order therefore has to match the formation master ids.
                int formation_id = 1;
                foreach( Transform label in label_root ) {
                    if( label == label_root ) {
                        continue;
                    }
                    if( !label.name.StartsWith( "Formation_" ) ) {
                        continue;
                    }
                    mFormationButtonLabelMap.Add( formation_id, label.gameObject );
                    formation_id++;
                }
            }
            {
                // Default formation until SetDeckDataList takes the current deck's formation.
                mSelectedFormationId = 1;
            }
            {
                // Per-dialog copy of the effect material, sized from gachaConfig.
                mMatExecKira = UnityEngine.Object.Instantiate( mMaterialKira );
                mMatExecKira.SetFloat( "_EffectThick", gachaConfig.gachaTopKiraThin );
            }
        }

        public override void Open() {
            // A new transfer component is added on every call and set up with the scene path and
            // this dialog.
            var transfer = base.gameObject.AddComponent< UI_DeckDisplayTransfer >();
            transfer.SetupDeckStatusDialog(mSceneTreePath,this);
            mDispTransfer = transfer;
        }

        /// <summary>
        /// Empty hook called from InitData after the masters are built; subclasses can open their
        /// member-change mode here.
        /// </summary>
        public virtual void CheckChangeMembersModeOpen() {

        }

        public void SetFriend( int friend_id ) {
            // Has to be called before organize mode is built, because IsHelperExist decides
            // whether the helper icon is created.
            m_helper_id = friend_id;
        }

        public override void Close() {
            // Closes the 3D team, removes any card camera, then destroys the dialog. The this !=
            // null check uses Unity's overloaded null test, so a dialog that is already destroyed
            // is not destroyed again.
            if( mTeam != null ) {
                mTeam.Close();
            }
            mTeam = null;
            CloseLegendCard();
            if( this != null && base.gameObject != null ) {
                GameObject.Destroy( base.gameObject );
            }
        }

        private void OnDestroy() {
            // Clears the static flag whenever the GameObject goes away, including through Close.
            sIsExist = false;
        }

        private void SetTeam() {
            // Builds a new Team GameObject that reads input from the For3DInput child. InitData
            // calls this on every run, so a second InitRequest builds a second Team.
            GameObject gobj = new GameObject();
            var team = gobj.AddComponent<Team>();
            team.inputObj = transform.FindChild("For3DInput").GetComponent<TeamInputInUI>();
            mTeam = team;
            mTeam.SetOwnerDialog( this );
        }

        public bool IsHelperExist() {
            // True only when a helper id has been set and the dialog is not in team mode. With id
            // 42 and isTeam false it returns true; with isTeam true it returns false whatever the
            // id.
            if( m_helper_id == -1 ) {
                return false;
            }
            if( isTeam ) {
                return false;
            }
            return true;
        }

        public void EnableIconHelper() {
            // Hides the icon when no helper applies. The pop-in tween (scale 0 to 2 over 0.2 s,
            // InOutBack) runs only when the icon goes from hidden to shown, so repeated calls
            // while visible do not restart it. SetAsLastSibling draws it above the other icons.
            if( isTeam || !IsHelperExist() ) {
                mIconHelper.enabled = false;
                return;
            }
            if( !mIconHelper.enabled ) {
                mIconHelperRectTrans.localScale = VECTOR3_ZERO;
                mIconHelperRectTrans.DOScale( VECTOR3_MUL2, 0.2f ).SetEase( Ease.InOutBack );
                mIconHelperRectTrans.SetAsLastSibling();
                mIconHelper.enabled = true;
            } else {
                mIconHelper.enabled = true;
            }
        }
        public void DisableIconHelper() {
            mIconHelper.enabled = false;
        }
        public void SetIconHelper2DPos( Vector2 pos ) {
            // Also hides the icon when no helper applies, so a position update cannot make a
            // helper icon visible in team mode.
            if( isTeam || !IsHelperExist() ) {
                mIconHelper.enabled = false;
                return;
            }
            mIconHelperRectTrans.anchoredPosition = pos;
        }

        public void EnableIconCaptain() {
            // Same pop-in as the helper icon, with no helper check, since every deck has a
            // captain.
            if( !mIconCaptain.enabled ) {
                mIconCaptainRectTrans.localScale = VECTOR3_ZERO;
                mIconCaptainRectTrans.DOScale( VECTOR3_MUL2, 0.2f ).SetEase( Ease.InOutBack );
                mIconCaptain.enabled = true;
                mIconCaptainRectTrans.SetAsLastSibling();
            } else {
                mIconCaptain.enabled = true;
            }
        }
        public void DisableIconCaptain() {
            mIconCaptain.enabled = false;
        }
        public void SetIconCaptain2DPos( Vector2 pos ) {
            mIconCaptainRectTrans.anchoredPosition = pos;
        }

        public void MakePlayerUpHeadInfo() {
            // Builds the info objects once, sized to the current deck's player list, then fills
            // them. Later calls only refresh the content.
            if( mUpHeadInfos == null ) {
                mUpHeadInfos = new List< UI_StamenRarityInfo >( 16 );
                List< DeckPlayerData >  list = deckDataList[ currentDeckIdx ].playerDataList;
                for( int i = 0, size = list.Count; i < size; i++ ) {
                    GameObject  temp = this.InstantiateChild( mUpHeadInfoObject, mUpHeadInfoRoot );
                    temp.name = "UpHeadInfo" + i;
                    UI_StamenRarityInfo comp = temp.GetComponent< UI_StamenRarityInfo >();
                    mUpHeadInfos.Add( comp );
                }
            }

            SetNowInfoUpHead();
        }
        public void SetNowInfoUpHead() {
            // Index i of mUpHeadInfos is taken as player i of the current deck, so the current
            // deck needs at least as many players as there are infos.
            for( int i = 0, size = mUpHeadInfos.Count; i < size; i++ ) {
                mUpHeadInfos[ i ].SetInfo( deckDataList[currentDeckIdx].playerDataList[ i ].rarity );
            }
        }

        public void DisableUpHead() {
            for( int i = 0, size = mUpHeadInfos.Count; i < size; i++ ) {
                mUpHeadInfos[ i ].gameObject.SetActive( false );
            }
        }
        public void EnableUpHead() {
            for( int i = 0, size = mUpHeadInfos.Count; i < size; i++ ) {
                mUpHeadInfos[ i ].gameObject.SetActive( true );
            }
        }

        public void UpdateUpHead( int index, Vector2 pos, float z ) {
            // A negative z hides the info for that player; otherwise it is shown and moved to the
            // given 2D position.
            if( z < 0 ) {
                mUpHeadInfos[ index ].gameObject.SetActive( false );
                return;
            }
            mUpHeadInfos[ index ].gameObject.SetActive( true );
            mUpHeadInfos[ index ].SetPosition( pos );
        }

        // 本来はPlayerListより呼び出す。
        public void CallDetailDialog( int userId, long user_card_id ) {
            // Goes through the same path as the player list, which opens the detail dialog and
            // marks the card as seen.
            OnShowPlayerDetailCallBack( userId, user_card_id );
        }

        public void ResetKira() {
            // Restarts the sweep from the left edge and writes that position to the material at
            // once.
            mStep1 = 0;
            mTimer1 = 0;
            mKiraPos = -1.5f;
            mMatExecKira.SetFloat( "_EffectPos", mKiraPos );
        }

        public void UpdateKira() {
            {
                // Call once per frame. Step 1 moves the sweep by speed times deltaTime; at speed 3
                // it crosses the 3 units from -1.5 to 1.5 in about one second. Step 2 waits
                // gachaTopKiraInterval seconds, then restarts at -1.5 in step 1.
                switch( mStep1 ) {
                case 0:
                    {
                        mTimer1 = 0;
                        mStep1++;
                    }break;
    
                case 1:
                    {
                        mKiraPos += gachaConfig.gachaTopKiraSpeed * Time.deltaTime;
                        mMatExecKira.SetFloat( "_EffectPos", mKiraPos );
                        if( 1.5f < mKiraPos ) {
                            mStep1++;
                            mTimer1 = 0;
                        }
                    }break;

                case 2:
                    {
                        mTimer1 += Time.deltaTime;
                        if( gachaConfig.gachaTopKiraInterval < mTimer1 ) {
                            mStep1 = 1;
                            mKiraPos = -1.5f;
                        }
                    }break;
                }
            }
        }

        public bool IsFocusLeader( int focus_id ) {
            // focus_id is an index into the current deck's playerDataList. The leader match uses
            // ExtUserCardId.Equals against the slot's userCardId.
            return deckDataList[ currentDeckIdx ].leaderUserCardId.Equals( deckDataList[ currentDeckIdx ].playerDataList[ focus_id ].userCardId );
        }

        public bool IsFocusHelper( int focus_id ) {
            return deckDataList[ currentDeckIdx ].playerDataList[ focus_id ].isHelper;
        }

        public void ShowLegendCard( int cardid ) {
            // Closes any earlier card camera first, so at most one legend card is alive.
            CloseLegendCard();
            legend = LegendCameraController.Create( cardid, new Vector2( 200.0f, 49.5f ), 1.619f, 37.0f, 1, "Card" );
        }

        public void CloseLegendCard() {
            if( legend != null ) {
                GameObject.Destroy( legend.gameObject );
                legend = null;
            }
        }

        public void CallFocusIn( int focus_id ) {
            // Shows the card, then moves the rest of the deck display out of view.
            CallFocusInCardOnly( focus_id );
            mDispTransfer.OutDisplay();
        }

        public void CallFocusInCardOnly( int focus_id ) {
            // Reads the focused player from the deck on screen. The values are captured for the
            // button handler, so later deck swaps do not change which player it opens.
            var  playerdata  = deckDataList[ currentDeckIdx ].playerDataList[ focus_id ];
            var  usercardid   = playerdata.userCardId;
            var  cardId   = playerdata.cardId;
            var  userId   = playerdata.userId;
    
            {
                GameObject  card_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ImagePlayer" );
                //--------------------
                UI_PlayerCardController    card_ctrl = card_img.GetComponent< UI_PlayerCardController >();
                // The card controller is reused if an earlier focus left it; otherwise it is added
                // here.
                if( card_ctrl == null ) {
                    card_ctrl = card_img.AddComponent< UI_PlayerCardController >();
                }
                Image  img = card_img.GetComponent< Image >();
                img.material = mMatExecKira;
                card_ctrl.SetData( cardId );
                //--------------------
                Button  button = card_img.AddComponent< Button >();
                if( button != null ) {
                    button.onClick.AddListener( () => {
                        Singleton< SoundUtil >.I.CallSysSE_Tap();//SE再生・
                        if( playerdata.isHelper ) {
                            CallDetailDialog( playerdata.userId, playerdata.friendUserCardId );
                        } else {
                            CallDetailDialog( userId, usercardid );
                        }
                    } );
                }
                //--------------------
                DOTween.Kill( this, false );
                card_img.GetComponent< RectTransform >().DOKill( false );
                // The card grows from zero to full size while moving to (200, 50) over 0.5 s.
                card_img.GetComponent< RectTransform >().localScale = VECTOR3_ZERO;
                card_img.GetComponent< RectTransform >().DOScale( VECTOR3_ONE, 0.5f ).SetEase( Ease.InQuint );
                card_img.GetComponent< RectTransform >().DOAnchorPos( new Vector2( 200, 50 ), 0.5f ).SetEase( Ease.InQuint ).OnComplete( () => {
                    // The dialog may have been destroyed while the tween ran.
                    if( this == null || base.gameObject == null ) {
                        return;
                    }
                    // Landing effect: a jump to 1.2 scale that eases back to 1 over 0.1 s, plus a
                    // 0.25 s shake. Only cards with cardType 1 open the legend card once the shake
                    // ends.
                    card_img.GetComponent< RectTransform >().localScale = new Vector3( 1.2f, 1.2f, 1.2f );
                    card_img.GetComponent< RectTransform >().DOScale( VECTOR3_ONE, 0.1f ).SetEase( Ease.OutCubic );
                    // カードにシェイク演出
                    card_img.GetComponent< RectTransform >().DOShakeAnchorPos( 0.25f, 20.0f, 30, 90.0f, false ).OnComplete( () => {
                        if( playerdata.cardType == 1 ) {
                            ShowLegendCard( playerdata.cardId );
                        }
                    } );
                    Singleton< indigo.SoundManager.SoundManager >.I.CallSound( "se_sys_006", "__sndmgr_mixer_group_default__", 0 );
                } );
            }
            {
                // Name panel slides to (0, 310), and the Team fills it for the focused player.
                GameObject  name_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/PlayerName" );
                name_img.GetComponent< RectTransform >().DOKill( false );
                name_img.GetComponent< RectTransform >().DOAnchorPos( new Vector2( 0, 310 ) , 0.5f ).SetEase( Ease.InQuint );
                mTeam.SetFocusPlayerName( name_img.GetComponent< TeamFocusPanel >() );
            }
            {
                // The back and organize buttons slide into view. The training button moves only in
                // team mode, because only that mode uses it.
                GameObject  back_button = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonBackPerson" );
                back_button.GetComponent< RectTransform >().DOKill( false );
                back_button.GetComponent< RectTransform >().DOAnchorPos( new Vector2( -235, -395  ) , 0.5f ).SetEase( Ease.InQuint );
    
                GameObject  organize_button = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonOrganizePerson" );
                organize_button.GetComponent< RectTransform >().DOKill( false );
                organize_button.GetComponent< RectTransform >().DOAnchorPos( new Vector2( 65, 145  ) , 0.5f ).SetEase( Ease.InQuint );

                if( isTeam ) {
                    GameObject  training_button = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonTraining" );
                    training_button.GetComponent< RectTransform >().DOKill( false );
                    training_button.GetComponent< RectTransform >().DOAnchorPos( new Vector2( 65, 35 ) , 0.5f ).SetEase( Ease.InQuint );
                }
            }
        }

        public void CallFocusOut() {
            // Hides the card, then brings the deck display back.
            CallFocusOutCardOnly();
            mDispTransfer.InDisplay();
        }

        public void CallFocusOutCardOnly() {
            // Removes the legend card before the hide starts.
            CloseLegendCard();
            {
                GameObject  card_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ImagePlayer" );
                //---
                Sequence    seq = DOTween.Sequence();
                seq.SetTarget( this );

                //--
                var  rt = card_img.GetComponent< RectTransform >();
                rt.DOKill( false );
                // The card shrinks to zero toward (600, 200) over 0.5 s, while the name and
                // buttons slide to positions off screen.
                seq.Join( rt.DOScale( VECTOR3_ZERO, 0.5f ) );
                seq.Join( rt.DOAnchorPos( new Vector2( 600, 200  ) , 0.5f ) );
                
                GameObject  name_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/PlayerName" );
                var name_rt = name_img.GetComponent< RectTransform >();
                name_rt.DOKill( false );
                seq.Join( name_rt.DOAnchorPos( new Vector2( 0, 1000 ) , 0.5f ).SetEase( Ease.OutQuint ) );
                mTeam.ClearFocusPlayerName( name_img.GetComponent< TeamFocusPanel >() );

                GameObject  back_button  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonBackPerson" );
                var back_button_rt = back_button.GetComponent< RectTransform >();
                back_button.GetComponent< RectTransform >().DOKill( false );
                seq.Join( back_button_rt.DOAnchorPos( new Vector2( -1000, -395  ) , 0.5f ).SetEase( Ease.OutQuint ) );

                GameObject  organize_button  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonOrganizePerson" );
                var organize_button_rt = organize_button.GetComponent< RectTransform >();
                organize_button.GetComponent< RectTransform >().DOKill( false );
                seq.Join( organize_button_rt.DOAnchorPos( new Vector2( -300, 145  ) , 0.5f ).SetEase( Ease.OutQuint ) );

                if( isTeam ) {
                    GameObject  training_button  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonTraining" );
                    var training_button_rt = training_button.GetComponent< RectTransform >();
                    training_button_rt.DOKill( false );
                    seq.Join( training_button_rt.DOAnchorPos( new Vector2( -300, 35 ) , 0.5f ).SetEase( Ease.OutQuint ) );
                }

                // The tap handler is removed at once, so a tap during the hide cannot open
                // details.
                Button  button = card_img.GetComponent< Button >();
                if( button != null ) {
                    GameObject.Destroy( button );
                }
                // Once the sequence ends, the card controller is destroyed, unless the dialog or
                // card is gone or a Team exists and reports no focus.
                seq.OnComplete( () => {
                    if( this == null || base.gameObject == null ) {
                        return;
                    }
                    if( card_img == null ) {
                        return;
                    }
                    if( mTeam != null && !mTeam.IsFocus() ) {
                        return;
                    }
                    UI_PlayerCardController card_ctrl = card_img.GetComponent< UI_PlayerCardController >();
                    if( card_ctrl != null ) {
                        GameObject.Destroy( card_ctrl );
                    }
                } );
            }
        }

        public void CallFocusOutAndNext( int next_focus_id ) {
            // A faster 0.2 s hide used when focus jumps straight to another player. Only the card
            // and name move, and the sequence has no target, so DOTween.Kill(this) does not stop
            // it.
            GameObject  card_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ImagePlayer" );
            //---
            Sequence    seq = DOTween.Sequence();
            //--
            var  rt = card_img.GetComponent< RectTransform >();
            rt.DOKill( false );
            CloseLegendCard();
            seq.Join( rt.DOScale( VECTOR3_ZERO, 0.2f ) );
            seq.Join( rt.DOAnchorPos( new Vector2( 600, 200  ) , 0.2f ) );
            
            GameObject  name_img  = GameObject.Find( mSceneTreePath + "DeckSelectMenu/PlayerName" );
            var name_rt = name_img.GetComponent< RectTransform >();
            name_rt.DOKill( false );
            seq.Join( name_rt.DOAnchorPos( new Vector2( 0, 1000 ) , 0.2f ).SetEase( Ease.OutQuint ) );
    
            Button  button = card_img.GetComponent< Button >();
            if( button != null ) {
                GameObject.Destroy( button );
            }
            // When the hide ends, the card controller is removed and the next player is shown one
            // frame later, under the same guards as CallFocusOutCardOnly.
            seq.OnComplete( () => {
                if( this == null || base.gameObject == null ) {
                    return;
                }
                if( card_img == null ) {
                    return;
                }
                if( mTeam != null && !mTeam.IsFocus() ) {
                    return;
                }
                UI_PlayerCardController card_ctrl = card_img.GetComponent< UI_PlayerCardController >();
                if( card_ctrl != null ) {
                    GameObject.Destroy( card_ctrl );
                }
                StartCoroutine( SetNextCardCoroutine( next_focus_id ) );
            } );
            mTeam.ClearFocusPlayerName( name_img.GetComponent< TeamFocusPanel >() );
        }

        private IEnumerator SetNextCardCoroutine( int card_id ) {
            // Waiting one frame lets the controller destroyed in the completion callback actually
            // go before CallFocusInCardOnly checks for it. The value passed as card_id is used as
            // the focus index.
            yield return null;
            if( this == null || base.gameObject == null ) {
                yield break;
            }
            if( mTeam != null && !mTeam.IsFocus() ) {
                yield break;
            }
            CallFocusInCardOnly( card_id );
        }

        // デッキ情報を受け取って表示開始
        public void SetDeckDataList( int user_team_id, int current_deck_idx, List<Soccer.UIScene.DeckData> data_list ) {
            // Main entry once deck data is known. It stores the index and list, sets up the
            // selector, the panel and the menu, and aligns the formation label.
            mUserTeamId = user_team_id;
            currentDeckIdx = current_deck_idx;
            deckDataList = data_list;

            {
                Transform dsel_trans = transform.FindChild( "Contents/DeckSelector" );
                mDeckSelector = dsel_trans.GetComponent<UI_SelectorController>();
                // selectorNodeNum 1 is the prefab value, so the nodes are built once to match the
                // deck count; later calls only move the selection.
                if( mDeckSelector.selectorNodeNum == 1 ) {
                    mDeckSelector.selectorNodeNum = deckDataList.Count;
                    mDeckSelector.CreateNode();
                }
                mDeckSelector.UpdateSelector( currentDeckIdx );
            }
            // Fills the status panel for the deck now on screen.
            mDeckStatusPanelCtrl.UpdateInfo( deckDataList[ currentDeckIdx ], playerListDataList );
            SetMenuActive( true );
            // Direction 0 only wraps the index into range and starts no slide, so no Team is
            // needed yet. With 3 decks an index of 3 becomes 0 and -1 becomes 2.
            OnChangeDeckButton( 0 );

            // Makes or refreshes the per-player infos, then hides them; the captain icon is moved
            // to draw on top of them.
            MakePlayerUpHeadInfo();
            SetNowInfoUpHead();
            DisableUpHead();
            mIconCaptainRectTrans.SetAsLastSibling();

            mSelectedFormationId = deckDataList[ currentDeckIdx ].formationId;
            UpdateFormationButtonLabel();
        }

        public void SetMainDeck() {
            Singleton< SoundUtil >.I.CallSysSE_Tap();//SE再生・
            // After the user agrees, asks the server to make the shown deck the main deck, and
            // refreshes the panel on success. deckDataList is not changed here.
            Singleton< Common.UIManager >.I.UIDialog.ShowYesNo( "このデッキを\nメインデッキに変更しますか？",
                () => {
                    AjaxDeckController.SetMainDeck.Action(
                        deckDataList[currentDeckIdx].userDeckId,
                        (Soccer.Common.AjaxDeckController.SetMainDeck.Model.Param mdlp) => {
                            mDeckStatusPanelCtrl.UpdateInfo( deckDataList[ currentDeckIdx ], playerListDataList );
                        },
                        null,
                        null );
                },
                null );
        }

        protected void SetMenuActive( bool on_deck_menu ) {
            // True shows the deck menu, selector, header and footer; false shows the organize menu
            // and hides the header and footer. The panel switches mode with it.
            mDeckSelectMenu.SetActive( on_deck_menu );
            mDeckSelectorRoot.SetActive( on_deck_menu );
            mOrganizeMenu.SetActive( !on_deck_menu );
            mDeckStatusPanelCtrl.ChangeMode( on_deck_menu );
            // ここでヘッダーとフッターの表示を戻す処理を追加
            Singleton< Common.UIManager >.I.SetDisplayFooter( on_deck_menu );
            Singleton< Common.UIManager >.I.SetDisplayHeader( on_deck_menu );

            // In team mode the player list opens as TEAM on the deck menu and QUEST in organize
            // mode, and the back button shows only in organize mode.
            if( isTeam ) {
                mCallType = on_deck_menu ? UI_PlayerListDialog.CALL_TYPE.TEAM : UI_PlayerListDialog.CALL_TYPE.QUEST;
                mBackButton.SetActive( !on_deck_menu );
            } else {
                mCallType = on_deck_menu ? UI_PlayerListDialog.CALL_TYPE.QUEST : UI_PlayerListDialog.CALL_TYPE.QUEST;
            }
        }

        public virtual bool IsOrganizeMenuActive() {
            // Subclasses can add more conditions; here it only tracks the organize menu's active
            // state.
            if( mOrganizeMenu.activeSelf ) {
                return true;
            }
            return false;
        }

        public virtual bool IsChangeMembersMenuActive() {
            return false;
        }

        protected void UpdateFormationButtonLabel() {
            // Turns on only the label whose formation id matches the selected one. An id with no
            // label leaves every label off.
            foreach( var pair in mFormationButtonLabelMap ) {
                pair.Value.SetActive( pair.Key == mSelectedFormationId );
            }
        }

        // ===========================================
        // 外部からコール
        // ===========================================
        public override void OnBackButton() {
            // In DECK_SELECT, fades out, runs OnCancel through Util.Action.CallOnce, then fades
            // back in. DECK_CHANGE falls through with no action.
            switch( mState ) {
            case STATE.DECK_SELECT:
                {
                    Singleton< Soccer.Common.UIManager >.I.UIFade.Out( () => {
                        Util.Action.CallOnce( ref OnCancel );
                        Singleton< Soccer.Common.UIManager >.I.UIFade.In();
                    }, 0.12f );
                }
                break;

                case STATE.DECK_ORGANIZE:
                {
                    // Stops a half-finished icon build so it cannot add icons after organize mode
                    // is cleared.
                    if( mSetupOrganizeCoroutine != null ) {
                        StopCoroutine( mSetupOrganizeCoroutine  );
                    }
                    mSetupOrganizeCoroutine = null;
                    int changed = 0;
                    for( int i = 0; i < mIsChangedDeck.Count; i++ ) {
                        if( mIsChangedDeck[ i ] ) {
                            changed++;
                        }
                    }
                    // With nothing flagged, leaves organize mode without asking. Otherwise it asks
                    // first; answering yes drops every deck copy and shows the shown deck's data
                    // again.
                    if( changed == 0 ) {
                        Singleton< Soccer.Common.UIManager >.I.UIFade.Out( () => {
                            ClearOrganize();
                            SetMenuActive( true );
                            mState = STATE.DECK_SELECT;
                            Singleton< Soccer.Common.UIManager >.I.UIFade.In();
                        }, 0.12f );
                        return;
                    }
                    // このメッセージの仕様は前画面から来てないから文字列直接入力させてもらう。
                    Singleton< Soccer.Common.UIManager >.I.UIDialog.ShowYesNo( ORGANIZE_CANCEL_MESSAGE,
                        () => {
                            ClearOrganize();
                            SetMenuActive( true );
                            mState = STATE.DECK_SELECT;
                            mDeckStatusPanelCtrl.UpdateInfo( deckDataList[ currentDeckIdx ], playerListDataList );
                        },
                        () => {
                            // ここNoの場合は何をする訳でもない
                        }
                    );
                }
                break;
            }
        }

        // ===========================================
        // 内部でコール
        // ===========================================
        protected void OnShowPlayerDetailCallBack( int userId, long user_card_id ) {
            // A card id of -1 opens nothing. Otherwise a detail dialog is created, its back button
            // closes it, and the dialog callbacks are forwarded to this dialog's handlers.
            if( user_card_id != -1 ) {
                //
                mPlayerDetailDialog = Soccer.Common.UIManager.I.CreateDialog< UI_PlayerStatusDialog >(
                    Common.ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog(), true
                );
                mPlayerDetailDialog.InitTeamId( mUserTeamId );
                mPlayerDetailDialog.onBackCallBack = delegate() {
                    mPlayerDetailDialog.Close();
                };
                mPlayerDetailDialog.OnSubmitTraining = OnSubmitTraining;
                mPlayerDetailDialog.OnSubmitLimitOver = OnSubmitLimitOver;
                mPlayerDetailDialog.OnSubmitEquipBreak = OnSubmitEquipBreak;
                mPlayerDetailDialog.OnGetPlayerTrainingData = OngetPlayerTrainingData;
                mPlayerDetailDialog.OnCloseTrainingDialog = OnCloseTrainingDialog;
                mPlayerDetailDialog.OnButtonTrainingCallBack = OnButtonTrainingCallBack;
                mPlayerDetailDialog.onFavoriteCallBack = OnFavoriteCallBack;

                // Runs the init callback straight away, then marks the card as seen through
                // OnNewUpdateCallBack.
                OnGetPlayerDetailData( user_card_id, () => {
                    // ダイアログ初期化処理(引数に使う情報とコールバック)
                    mPlayerDetailDialog.Init( mCallType, userId, user_card_id, delegate() {
                    } );
                } );
            }
        }

        // 
        protected void OnBackPlayerListCallBack() {

            // Takes a copy of the list dialog's sort settings before closing it, so the next list
            // opens with the same sort.
            currentSortData = new SortData( mPlayerListDialog.currentSortData );
            mPlayerListDialog.Close();
        }

        //
        protected void OnBackChangePlayerListCallBack() {

            // Only copies the sort settings; the change dialog is not closed here.
            currentSortData = new SortData( mChangePlayerListDialog.currentSortData );
        }

        //
        protected void OnBackPlayerBondCallBack() {

            // Copies the sort settings and closes the bond dialog.
            currentSortData = new SortData( mPlayerBondDialog.currentSortData );
            mPlayerBondDialog.Close();
        }

        // 選手選択後決定時に呼ばれる
        //　引数 : 変更する選手(ID)
        protected void OnConfirmChangePlayerCallBack( long user_card_id ) {
            // 返り値を受け取れたら、交換を実行 → グレー表示へ
            // 本来カードを一度外してList画面で再選択させるが
            // 二度手間なのでカードを入れ替える仕様の対応です。
            //
            long current_user_card_id = mChangeTargetPlayer.playerData.userCardId;
            // Swaps the chosen card into the target icon's slot. If the chosen card is the same
            // one, or is already on the field or bench, only the sort and totals are updated.
            // Otherwise the target keeps its slot data (position, index, bench flag) but takes the
            // new card's identity. For example, card 100 in field slot 3 swapped for card 200
            // leaves slot 3 where it was, now showing card 200, and if card 100 was captain the
            // captain becomes card 200.
            currentSortData = new SortData( mChangePlayerListDialog.currentSortData );
            mChangePlayerListDialog.Close();
            // Cleared so the back-key handlers no longer see an open change dialog.
            mChangePlayerListDialog = null;
            if( user_card_id != current_user_card_id ) {
                // 交換対象となる選手IDのリストを走査して対応
                for( int i = 0, size = playerListDataList.Count; i < size; i++ ) {
                    var pd = playerListDataList[ i ];
                    if( pd.userCardId == user_card_id ) {
                        //***
                        // 現在、メインメンバーに登録済みかチェックする
                        // スタメン登録されているか検査する。
                        mPlayerCtlList.Clear();
                        // Field and bench icons are the members that count as already in the deck;
                        // set-play icons are left out.
                        mPlayerCtlList.AddRange( mCMIconField );
                        mPlayerCtlList.AddRange( mCMIconBench );
                        bool anyChanged = false;
                        for( int j = 0, size2 = mPlayerCtlList.Count; j < size2; j++ ) {
                            if( mPlayerCtlList[ j ].playerData.userCardId == user_card_id ) {
                                anyChanged = true;
                                break;
                            }
                        }
                        //上記チェックに引っかからなければ下記実行
                        if( !anyChanged ) {
                            //-------------------------------
                            UI_PlayerController target_player = null;
                            for( int j = 0, size2 = mPlayerCtlList.Count; j < size2; j++ ) {
                                var cpd = mPlayerCtlList[ j ];
                                if( cpd.playerData.userCardId == current_user_card_id ) {
                                    target_player = cpd;
                                    break;
                                }
                            }
                            //-------------------------------
                            // 変えるべき選手の画面上での座標・スケールを維持する為
                            DeckPlayerData p = new DeckPlayerData( mChangeTargetPlayer.playerData );
                            p.userCardId = pd.userCardId;
                            p.userId = pd.userId;
                            p.cardId = pd.cardId;
                            p.cardType = pd.cardType;
                            p.positionType = pd.positionType;
                            p.modelId = pd.modelId;
                            p.personId = pd.personId;
                            p.registrationNumber = pd.registrationNumber;
                            p.teamId = pd.teamId;
                            p.level = pd.level;
                            p.rarity = pd.rarity;
                            p.strong_point_list = pd.strong_point_list;
                            p.shortName = pd.shortName;
                            p.player_parameter_list = pd.player_parameter_list;
                            p.total_param = pd.total_status;
                            // A player counts as awaken when its equip list is non-empty;
                            // CheckDeckMasterEquipped uses the same rule.
                            p.isAwaken = pd.equipCardIdList != null && pd.equipCardIdList.Count > 0 ? true : false;
                            target_player.UpdateData( p );
                            // Puts the icon back at its own stored position after the data update.
                            target_player.SetPositionNI( target_player.playerData.position );
                            //-------------------------------
                            var deck_temp = mCMTempDecks[ currentChangeIdx ];
                            for( int k = 0, size3 = deck_temp.playerDataList.Count; k < size3; k++ ) {
                                if( mChangeTargetPlayer.playerData.userCardId == deck_temp.playerDataList[ k ].userCardId ) {
                                    deck_temp.playerDataList[ k ] = p;
                                    break;
                                }
                            }
                            // Any role that pointed at the old card moves to the new one, so the
                            // captain and set-piece takers stay valid.
                            ExtUserCardId a = new ExtUserCardId( mChangeTargetPlayer.playerData );
                            if( deck_temp.leaderUserCardId.Equals( a ) ) {
                                deck_temp.leaderUserCardId = new ExtUserCardId( p );
                            }
                            if( deck_temp.cornerKickUserCardId.Equals( a ) ) {
                                deck_temp.cornerKickUserCardId = new ExtUserCardId( p );
                            }
                            if( deck_temp.freeKickUserCardId.Equals( a ) ) {
                                deck_temp.freeKickUserCardId = new ExtUserCardId( p );
                            }
                            if( deck_temp.penaltyKickUserCardId.Equals( a ) ) {
                                deck_temp.penaltyKickUserCardId = new ExtUserCardId( p );
                            }
                            {
                                // Set-play icons showing the old card are updated to show the new
                                // one.
                                int setsize = mCMIconSetplay.Count;
                                for( int k = 0; k < setsize; k++ ) {
                                    if( mCMIconSetplay[ k ].playerData.userCardId == current_user_card_id ) {
                                        mCMIconSetplay[ k ].UpdateData( p );
                                    }
                                }
                            }
                            mIsChangedDeck[ currentChangeIdx ] = true;
                            // Marks the deck as changed and tells every icon under the root to
                            // redraw its status.
                            mOrganizeIconRoot.BroadcastMessage( "ResetStatusDisp", null, SendMessageOptions.DontRequireReceiver );
                        }
                        //***
                        break;
                    }
                }
            }
            //***
            // 編成での能力再計算用のコード
            UI_OrganizeOperation   orgop = this.gameObject.GetComponent< UI_OrganizeOperation >();
            // Totals are recalculated whether or not a swap happened, then the tutorial advances.
            if( orgop != null ) {
                orgop.CalcNowMemberTotal();
            }
            //***
            //人員変更をしたらチュートリアルを次に
            UI.Tutorial.UI_TutoProgStamen.Next();
        }

        public void ChangeDeckPanel() {
            // Called by the slide at its midpoint: it refreshes the panel, selector, formation id
            // and infos for the new index, then shows the team models again.
            mDeckStatusPanelCtrl.UpdateInfo( deckDataList[ currentDeckIdx ], playerListDataList );
            mDeckSelector.UpdateSelector( currentDeckIdx );
            mSelectedFormationId = deckDataList[ currentDeckIdx ].formationId;
            SetNowInfoUpHead();
            mTeam.SetModelAppear();

        }

        public void EndTransferDeckPanel() {
            // Called when the slide ends. It returns to DECK_SELECT only if the state is still
            // DECK_CHANGE.
            if( mState == STATE.DECK_CHANGE ) {
                mState = STATE.DECK_SELECT;
            }
        }

        public void OnGameStartButton() {
            // Does nothing when OnSubmit is null, which is also the case after a first successful
            // tap.
            if( OnSubmit != null ) {
                if( OnPreSubmit != null ) {
                    Util.Action.Call( OnPreSubmit, () => {
                        mTeam.OnSubmitGameStart = OnSubmit;
                        mTeam.SetReady();
                        OnSubmit = null;
                        });
                } else {
                    mTeam.OnSubmitGameStart = OnSubmit;
                    mTeam.SetReady();
                    OnSubmit = null;
                }
            }
        }

        public void OnSVOrderButton() {
            // Opens the order dialog with the edited deck's three order ids;
            // OnSVOrderConfirmCallBack writes the result back.
            UI_SVOrderDialog dialog = Singleton< Common.UIManager >.I.CreateDialog< UI_SVOrderDialog >( Common.ResourceInfo.UI.DeckStatusDialog.CreateSVOrderDialog(), true );
            dialog.Init( svorderMasterList, new List<int>() {mCMTempDecks[currentChangeIdx].supervisionOrder1,mCMTempDecks[currentChangeIdx].supervisionOrder2,mCMTempDecks[currentChangeIdx].supervisionOrder3} );
            dialog.SetCallBack( this.OnSVOrderConfirmCallBack );
            dialog.Open();
        }
        public void OnSVOrderConfirmCallBack( List<int> id_list ) {
            // Expects at least three ids, in the same order they were sent, and marks the edited
            // deck as changed.
            mCMTempDecks[ currentChangeIdx ].supervisionOrder1 = id_list[0];
            mCMTempDecks[ currentChangeIdx ].supervisionOrder2 = id_list[1];
            mCMTempDecks[ currentChangeIdx ].supervisionOrder3 = id_list[2];
            mIsChangedDeck[ currentChangeIdx ] = true;
        }

        public void OnTacticsSettingButton() {
            mTacticsSettingDialog = Soccer.Common.UIManager.I.CreateDialog< UI_TacticsSettingDialog >( Common.ResourceInfo.UI.DeckStatusDialog.CreateTacticsSettingDialog(), true );
            // Sent in this fixed order, which OnConfirmTacticsSetting reads back by index 0 to 4
            // and CreateTacticalPresetList uses for its presets.
            List<int>   sent_list = new List<int>();
            { 
                sent_list.Add( mCMTempDecks[ currentChangeIdx ].offenseDeffense );
                sent_list.Add( mCMTempDecks[ currentChangeIdx ].offenseLR );
                sent_list.Add( mCMTempDecks[ currentChangeIdx ].offenseStyle );
                sent_list.Add( mCMTempDecks[ currentChangeIdx ].defenseStyle );
                sent_list.Add( mCMTempDecks[ currentChangeIdx ].defenseLine );
            }
            mTacticsSettingDialog.Init( sent_list, presetTacticalMasterList );
            mTacticsSettingDialog.SetCallBack( this.OnConfirmTacticsSetting );
            mTacticsSettingDialog.Open();
        }

        private bool IsHelperInTempStamen() {
            // Saves the icons into the current copy first so the scan sees the latest layout. It
            // is true when any copy has a helper that is not on the bench.
            SaveDeckData();
            for( int i = 0; i < mCMTempDecks.Count; i++ ) {
                var deck = mCMTempDecks[ i ];
                for( int j = 0; j < deck.playerDataList.Count; j++ ) {
                    var player = deck.playerDataList[ j ];
                    if( player.isBench ) {
                        continue;
                    }
                    if( !player.isHelper ) {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }

        public void OnConfirmTacticsSetting( List< int > tactics_param_list ) {
            // Prefabへ送る。
            mCMTempDecks[ currentChangeIdx ].offenseDeffense = tactics_param_list[ 0 ];
            mCMTempDecks[ currentChangeIdx ].offenseLR = tactics_param_list[ 1 ];
            mCMTempDecks[ currentChangeIdx ].offenseStyle = tactics_param_list[ 2 ];
            mCMTempDecks[ currentChangeIdx ].defenseStyle = tactics_param_list[ 3 ];
            mCMTempDecks[ currentChangeIdx ].defenseLine = tactics_param_list[ 4 ];
            mIsChangedDeck[ currentChangeIdx ] = true;
            mTacticsSettingDialog.Close();
        }

        // OrganizeModeへ移行する時
        public virtual void OnOrganizeButton() {
            // Starts organize mode on the shown deck. Each deck gets its own DeckData copy and a
            // false change flag, so edits stay off deckDataList until confirm. The icon lists
            // start empty and the SetupOrganize coroutine fills them.
            mTeam.CallCardDispHide();
            currentChangeIdx = currentDeckIdx;
            int deckcount = deckDataList.Count;
            mIsChangedDeck = new List< bool >( deckcount );
            for( int i = 0; i < deckcount; i++ ) {
                mIsChangedDeck.Add( false );
            }
            mCMTempDecks = new List<DeckData>( deckcount );
            for( int i = 0; i < deckcount; i++ ) {
                mCMTempDecks.Add( new DeckData( deckDataList[ i ] ) );
            }
            //***
            // 始めに ChangeMakingモードの描画に必要なプレハブの複製を行う。
            mCMIconField   = new List<UI_PlayerController>( MAIN_MEMBER_NUM_MAX );
            mCMIconBench   = new List<UI_PlayerController>();
            mCMIconSetplay = new List<UI_PlayerController>( SET_PLAYER_NUM_MAX );
            mCMIconTray    = new List<UI_PlayerController>();

            isChangeMakingFinished = false;
            // Outside the stamen tutorial, the organize buttons are locked and grayed until the
            // icons exist.
            if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                foreach( var gobj in mOrganizeWaitLoadButtons ) {
                    var list = gobj.GetComponentsInChildren<Button>( true );
                    for( int i = 0; i < list.Length; i++ ) {
                        var btn = list[ i ];
                        btn.interactable = false;
                    }
                    var graphics = gobj.GetComponentsInChildren< MaskableGraphic >( true );
                    for( int i = 0; i < graphics.Length; i++ ) {
                        var txt = graphics[ i ];
                        txt.color = Color.gray;
                    }
                }
            }
            // The coroutine starts before the menu switch, but its first yield delays any icon
            // work to the next frame.
            mSetupOrganizeCoroutine = StartCoroutine( SetupOrganize() );
            UpdateFormationButtonLabel();
            SetMenuActive( false );
            mState = STATE.DECK_ORGANIZE;
            UI.Tutorial.UI_TutoProgStamen.SetPlayerList( playerListDataList );
            UI.Tutorial.UI_TutoProgStamen.Next();
        }

        private void ClearOrganize() {
            // The organize component is added only after SetupOrganize's first frame; when it is
            // absent this returns before clearing anything.
            UI_OrganizeOperation    orgop = this.gameObject.GetComponent< UI_OrganizeOperation >();
            if( orgop == null ) {
                return;
            }
            // Destroys each icon set and drops the lists, resets the formation to the shown deck,
            // restores the panel from deckDataList and removes the organize component.
            ClearGameObjectInList( mCMIconField   );   mCMIconField = null;
            ClearGameObjectInList( mCMIconBench   );   mCMIconBench = null;
            ClearGameObjectInList( mCMIconSetplay );   mCMIconSetplay = null;
            ClearGameObjectInList( mCMIconTray    );   mCMIconTray = null;
            mSelectedFormationId = deckDataList[ currentDeckIdx ].formationId;
            RestorePanel();
            Destroy( orgop );
        }

        private IEnumerator SetupOrganize() {
            // Waits one frame, then makes one icon per frame. With a helper this is 11 field + 4
            // bench + 1 helper + 4 set-play = 20 frames, which is why the buttons stay locked
            // until it finishes.
            yield return null;
            {
                DeckData    t = mCMTempDecks[ currentChangeIdx ];
                // The organize component gets this dialog, the move callback that flags changes,
                // and later the icon lists.
                var orgop = this.gameObject.AddComponent< UI_OrganizeOperation >();
                orgop.SetOwnerDialog( this );
                orgop.iconMoveCallback = CheckMoveData;
                var card_prefab    = Resources.Load( Common.ResourceInfo.UI.Card.CreateIcon().path ) as GameObject;
                var field_rect     = mOrganizeIconRoot.GetComponent<RectTransform>().rect;
                var outfield_rect  = mOrganizeOutField.GetComponent<RectTransform>().rect;
                var posgrid_ctrl   = mOrganizeGrid;
                //
                for( int i = 0; i < MAIN_MEMBER_NUM_MAX; i++ ) {
                    // Field icon i shows player i of the edited copy, placed at its stored
                    // position, and is draggable. Slot 0 is made the goalkeeper.
                    GameObject    work = this.InstantiateChild( card_prefab, mOrganizeIconRoot );
                    work.name = PLAYER_ICON_NAME;
                    var btn_long_press = work.GetComponent<UI_ButtonLongPressHandler>();
                    btn_long_press.onLongClick = CallDetailDialogForLongPress;
                    btn_long_press.mIsDisableOnPointerExit = true;
                    var player_ctrl = work.AddComponent<UI_PlayerController>();
                    player_ctrl.fieldRect = field_rect;
                    player_ctrl.outFieldRect = outfield_rect;
                    player_ctrl.posgridCtrl = posgrid_ctrl;
                    player_ctrl.isDraggable = true;
                    player_ctrl.SetCallBack( this.CallParameterChange );
                    player_ctrl.InitData( i, mUserTeamId, t.playerDataList[ i ], UI_PlayerController.SETPOSITION_TYPE.NONE, false );
                    player_ctrl.SetPositionNI( player_ctrl.playerData.position );
                    if( i == 0 ) {
                        player_ctrl.SetGKPosition();
                    }
                    player_ctrl.EnableName();
                    player_ctrl.gameObject.SetActive( true );
                    // Outside the stamen tutorial each icon is masked and lets raycasts through
                    // until the build is done, so it cannot be dragged early.
                    if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                        player_ctrl.SetRaycastBlock( false );
                        player_ctrl.SetDisabledMask( true );
                    }
                    mCMIconField.Add( player_ctrl );
                    yield return null;
                }
                // 助っ人枠を除いた控え
                for( int i = 0; i < FRIEND_PLAYER_IDX - BENCH_PLAYER_IDX_BASE; i++ ) {
                    GameObject    work = this.InstantiateChild( card_prefab, mOrganizeIconRoot );
                    work.name = BENCH_PLAYER_ICON_NAME;
                    var btn_long_press = work.GetComponent<UI_ButtonLongPressHandler>();
                    btn_long_press.onLongClick = CallDetailDialogForLongPress;
                    btn_long_press.mIsDisableOnPointerExit = true;
                    var player_ctrl = work.AddComponent<UI_PlayerController>();
                    player_ctrl.fieldRect = field_rect;
                    player_ctrl.outFieldRect = outfield_rect;
                    player_ctrl.InitData( BENCH_PLAYER_IDX_BASE + i, mUserTeamId, t.playerDataList[ i + BENCH_PLAYER_IDX_BASE ], UI_PlayerController.SETPOSITION_TYPE.NONE, false );
                    player_ctrl.posgridCtrl = posgrid_ctrl;
                    player_ctrl.isDraggable = true;
                    player_ctrl.SetCallBack( this.CallParameterChange );
                    mCMIconBench.Add( player_ctrl );
                    player_ctrl.gameObject.SetActive( true );
                    if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                        player_ctrl.SetRaycastBlock( false );
                        player_ctrl.SetDisabledMask( true );
                    }
                    yield return null;
                }
                //====
                // 助っ人
                if( IsHelperExist() ) {
                    int helper_index = FRIEND_PLAYER_IDX;
                    GameObject    work = this.InstantiateChild( card_prefab, mOrganizeIconRoot );
                    work.name = HELPER_PLAYER_ICON_NAME;
                    var btn_long_press = work.GetComponent<UI_ButtonLongPressHandler>();
                    btn_long_press.onLongClick = CallDetailDialogForLongPress;
                    btn_long_press.mIsDisableOnPointerExit = true;
                    var player_ctrl = work.AddComponent<UI_PlayerController>();
                    player_ctrl.fieldRect = field_rect;
                    player_ctrl.outFieldRect = outfield_rect;
                    player_ctrl.InitData( helper_index, mUserTeamId, t.playerDataList[ helper_index ], UI_PlayerController.SETPOSITION_TYPE.NONE, false );
                    player_ctrl.posgridCtrl = posgrid_ctrl;
                    player_ctrl.isDraggable = true;
                    player_ctrl.SetCallBack( CallParameterChange );
                    mCMIconBench.Add( player_ctrl );
                    player_ctrl.gameObject.SetActive( true );
                    if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                        player_ctrl.SetRaycastBlock( false );
                        player_ctrl.SetDisabledMask( true );
                    }
                    yield return null;
                }
                //====
                const int setplayer_size = SET_PLAYER_NUM_MAX; // キャプテン、CK、FK、PK
                // Finds the captain and the corner, free and penalty kick takers in that order;
                // each search keeps the first match. A role with no match adds nothing to the
                // list.
                List<DeckPlayerData> player_data_list = new List<DeckPlayerData>( setplayer_size );
                // キャプテン
                for( int i = 0; i < t.playerDataList.Count; i++ ) {
                    ExtUserCardId    a = new ExtUserCardId( t.playerDataList[ i ] );
                    if( t.leaderUserCardId.Equals( a ) ) {
                        player_data_list.Add( t.playerDataList[ i ] );
                        break;
                    }
                }
                // CK
                for( int i = 0; i < t.playerDataList.Count; i++ ) {
                    ExtUserCardId    a = new ExtUserCardId( t.playerDataList[ i ] );
                    if( t.cornerKickUserCardId.Equals( a ) ) {
                        player_data_list.Add( t.playerDataList[ i ] );
                        break;
                    }
                }
                // FK
                for( int i = 0; i < t.playerDataList.Count; i++ ) {
                    ExtUserCardId    a = new ExtUserCardId( t.playerDataList[ i ] );
                    if( t.freeKickUserCardId.Equals( a ) ) {
                        player_data_list.Add( t.playerDataList[ i ] );
                        break;
                    }
                }
                // PK
                for( int i = 0; i < t.playerDataList.Count; i++ ) {
                    ExtUserCardId    a = new ExtUserCardId( t.playerDataList[ i ] );
                    if( t.penaltyKickUserCardId.Equals( a ) ) {
                        player_data_list.Add( t.playerDataList[ i ] );
                        break;
                    }
                }
                for( int i = 0; i < setplayer_size; i++ ) {
                    GameObject    work = this.InstantiateChild( card_prefab, mOrganizeIconRoot );
                    work.name = SET_PLAYER_ICON_NAME;
                    var btn_long_press = work.GetComponent<UI_ButtonLongPressHandler>();
                    btn_long_press.onLongClick = CallDetailDialogForLongPress;
                    btn_long_press.mIsDisableOnPointerExit = true;
                    var player_ctrl = work.AddComponent<UI_PlayerController>();
                    player_ctrl.fieldRect = field_rect;
                    player_ctrl.outFieldRect = outfield_rect;
                    // When fewer roles were found than there are icons, the remaining set-play
                    // icons show player 0. SETPLAY_CAPTAIN + i gives each icon its role.
                    if( player_data_list.Count > i && player_data_list[ i ] != null ) {
                        player_ctrl.InitData( -1, mUserTeamId, player_data_list[ i ], UI_PlayerController.SETPOSITION_TYPE.SETPLAY_CAPTAIN + i, false );
                    } else {
                        player_ctrl.InitData( -1, mUserTeamId, t.playerDataList[ 0 ], UI_PlayerController.SETPOSITION_TYPE.SETPLAY_CAPTAIN + i, false );
                    }
                    player_ctrl.EnableName();
                    player_ctrl.SetCallBack( CallParameterChange );
                    mCMIconSetplay.Add( player_ctrl );
                    yield return null;
                }
                // Build done: the organize buttons are unlocked and the field and bench icons
                // accept input again.
                isChangeMakingFinished = true;
                if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                    // 保持しておいたチェンジメイキング中操作不可だったところの編集禁止処理を全て解除
                    foreach( var gobj in mOrganizeWaitLoadButtons ) {
                        var list = gobj.GetComponentsInChildren<Button>( true );
                        for( int i = 0; i < list.Length; i++ ) {
                            var btn = list[ i ];
                            btn.interactable = true;
                        }
                        var graphics = gobj.GetComponentsInChildren< MaskableGraphic >( true );
                        for( int i = 0; i < graphics.Length; i++ ) {
                            var txt = graphics[ i ];
                            txt.color = Color.white;
                        }
                    }
                }
                if( !UI.Tutorial.TutorialProgress.IsTutorialStamen() ) {
                    int mainsize = mCMIconField.Count;
                    for( int i = 0; i < mainsize; i++ ) {
                        UI_PlayerController    ctrl = mCMIconField[ i ];
                        ctrl.SetRaycastBlock( true );
                        ctrl.SetDisabledMask( false );
                    }
                    int benchsize = mCMIconBench.Count;
                    for( int i = 0; i < benchsize; i++ ) {
                        UI_PlayerController    ctrl = mCMIconBench[ i ];
                        ctrl.SetRaycastBlock( true );
                        ctrl.SetDisabledMask( false );
                    }
                }
                // The goalkeeper is set again after the loops, then SetDeckData reloads every icon
                // from the copy before the organize component gets the lists.
                mCMIconField[ 0 ].SetGKPosition();
                //
                SetDeckData( currentChangeIdx );
                orgop.SetPlayerIconList( mCMIconField, mCMIconSetplay, mCMIconBench );
                orgop.SetCaptain();
                // Cleared last so the back key can leave organize mode again.
                mSetupOrganizeCoroutine = null;
            }
        }

        private void CallDetailDialogForLongPress( GameObject gobj ) {
            // Long press does nothing during any tutorial, or when the icon's own long-press
            // handling returns true. Otherwise helpers open with friendUserCardId and other
            // players with their own card id.
            if( UI.Tutorial.TutorialProgress.IsTutorial() ) {
                return;
            }
            if( gobj.GetComponent< UI_PlayerController >().OnPointerLongPress() ) {
                return;
            }
            var p = gobj.GetComponent< UI_PlayerController >().playerData;
            if( p.isHelper ) {
                CallDetailDialog( p.userId, p.friendUserCardId );
            } else {
                CallDetailDialog( p.userId, p.userCardId );
            }
        }

        protected void CheckMoveData() {
            // Called whenever an icon is moved; it flags the edited deck as changed.
            if( !mIsChangedDeck[ currentChangeIdx ] ) {
                mIsChangedDeck[ currentChangeIdx ] = true;
            }
        }

        protected void CallParameterChange( UI_PlayerController p ) {
            // Tells every icon under the root to refresh its status display after one icon's
            // parameters change.
            mOrganizeIconRoot.BroadcastMessage( "ChangeStatusDisp_In_UIPlayerController", null, SendMessageOptions.DontRequireReceiver );
        }

        // prefabの選手アイコン0~15にデータを送る
        protected virtual void SetDeckData( int deck_index ) {
            // Field icons take the first entries of the copy and move to their stored positions.
            // Bench icons are filled in list order from entries flagged isBench, skipping the
            // helper in team mode; there must not be more bench entries than bench icons.
            for( int i = 0; i < mCMIconField.Count; i++ ) {
                mCMIconField[ i ].UpdateData( mCMTempDecks[ deck_index ].playerDataList[ i ] );
                mCMIconField[ i ].SetPositionSelf();
            }
            int bench_idx = 0;
            foreach( var p in mCMTempDecks[ deck_index ].playerDataList ) {
                if( p.isBench ) {
                    if( isTeam && p.isHelper ) {
                        continue;
                    }
                    mCMIconBench[ bench_idx ].gameObject.SetActive( true );
                    mCMIconBench[ bench_idx ].UpdateData( p );
                    mCMIconBench[ bench_idx ].EnableName();
                    bench_idx++;
                }
                // Every player, field or bench, is checked against the four role ids; a match
                // loads that player into the set-play icon for its role.
                ExtUserCardId    a = new ExtUserCardId( p );
                if( mCMTempDecks[ deck_index ].leaderUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 0 ].UpdateData( p );
                }
                if( mCMTempDecks[ deck_index ].cornerKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 1 ].UpdateData( p );
                }
                if( mCMTempDecks[ deck_index ].freeKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 2 ].UpdateData( p );
                }
                if( mCMTempDecks[ deck_index ].penaltyKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 3 ].UpdateData( p );
                }
            }
        }

        // prefabの選手アイコン0~15からデータを保存する
        protected void SaveDeckData() {
            // Copies the icons back into the edited deck: field icons to the first slots, bench
            // icons (helper included) right after them. The copies stop later icon edits from
            // changing the stored data. The four role ids come from the set-play icons in role
            // order.
            for( int i = 0; i < mCMIconField.Count; i++ ) {
                mCMTempDecks[ currentChangeIdx ].playerDataList[ i ] = new DeckPlayerData( mCMIconField[ i ].playerData );
            }
            for( int i = 0; i < mCMIconBench.Count; i++ ) {
                mCMTempDecks[ currentChangeIdx ].playerDataList[ i + mCMIconField.Count ] = new DeckPlayerData( mCMIconBench[ i ].playerData );
            }
            mCMTempDecks[ currentChangeIdx ].leaderUserCardId       = new ExtUserCardId( mCMIconSetplay[ 0 ].playerData );
            mCMTempDecks[ currentChangeIdx ].cornerKickUserCardId   = new ExtUserCardId( mCMIconSetplay[ 1 ].playerData );
            mCMTempDecks[ currentChangeIdx ].freeKickUserCardId     = new ExtUserCardId( mCMIconSetplay[ 2 ].playerData );
            mCMTempDecks[ currentChangeIdx ].penaltyKickUserCardId  = new ExtUserCardId( mCMIconSetplay[ 3 ].playerData );
        }

        public List<string> GetDeckNameList() {
            var list = new List<string>();
            for( int i = 0; i < mCMTempDecks.Count; i++ ) {
                // Adds a zero before the number, so deckNo 2 gives "DECK 02"; GetSelectDeckName
                // gives "DECK 2".
                list.Add( "DECK 0" + mCMTempDecks[ i ].deckNo );
            }
            return list;
        }

        public string GetSelectDeckName() {
            return "DECK " + mCMTempDecks[ currentChangeIdx ].deckNo;
        }

        public void CopyDeck( int src_deck ) {
            // Copying a deck onto itself, or from an index outside the copies, does nothing.
            if( src_deck == currentChangeIdx ) {
                return;
            }
            if( src_deck < 0 || src_deck >= mCMTempDecks.Count ) {
                return;
            }
            // The target keeps its own server deck id and number, so copying deck 0 onto deck 2
            // still saves to deck 2's record.
            long work1 = mCMTempDecks[ currentChangeIdx ].userDeckId;
            int work2 = mCMTempDecks[ currentChangeIdx ].deckNo;

            mCMTempDecks[ currentChangeIdx ] = new DeckData( mCMTempDecks[ src_deck ] );
            mCMTempDecks[ currentChangeIdx ].userDeckId = work1;
            mCMTempDecks[ currentChangeIdx ].deckNo = work2;
            mIsChangedDeck[ currentChangeIdx ] = true;
            // Reloads the icons, captain and helper state, the panel and the formation label from
            // the new copy.
            SetDeckData( currentChangeIdx );
            this.gameObject.GetComponent< UI_OrganizeOperation >().SetCaptain();
            this.gameObject.GetComponent< UI_OrganizeOperation >().CheckHelper();
            this.UpdatePanel( mCMTempDecks[ currentChangeIdx ].playerDataList, mCMTempDecks[ currentChangeIdx ].leaderUserCardId.userCardId );
            mSelectedFormationId = mCMTempDecks[ currentChangeIdx ].formationId;
            UpdateFormationButtonLabel();
        }

        protected void ClearGameObjectInList( List< UI_PlayerController > plist ) {
            // Destroy takes effect at the end of the frame; the list is emptied at once.
            for( int i = plist.Count - 1; i >= 0 ; i-- ) {
                GameObject.Destroy( plist[ i ].gameObject );
            }
            plist.Clear();
        }

        public void OnChangeDeckButtonForOrganize( int direction ) {
            // Ignored until the icons are built. Every icon shrinks and stops reacting to input
            // while the deck slides.
            if( !isChangeMakingFinished ) {
                return;
            }
            for( int i = 0; i < mCMIconField.Count; i++ ) {
                mCMIconField[ i ].isReaction = false;
                mCMIconField[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.zero, 0.2f );
            }
            for( int i = 0; i < mCMIconBench.Count; i++ ) {
                mCMIconBench[ i ].isReaction = false;
                mCMIconBench[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.zero, 0.2f );
            }
            for( int i = 0; i < mCMIconSetplay.Count; i++ ) {
                mCMIconSetplay[ i ].isReaction = false;
                mCMIconSetplay[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.zero, 0.2f );
            }
            Singleton< SoundUtil >.I.CallSysSE_ChangeDeck();
            mDispTransfer.ChangeDeckPanel( direction, () => {
                    // At the midpoint, the current icons are saved into the old copy before the
                    // index moves, so edits carry over between decks. The index wraps the same way
                    // as OnChangeDeckButton.
                    SaveDeckData();
                    currentChangeIdx -= direction;

                    int deckcount = mCMTempDecks.Count;
                    if( currentChangeIdx < 0 ) {
                        currentChangeIdx = deckcount - 1;
                    }
                    if( currentChangeIdx >= deckcount ) {
                        currentChangeIdx = 0;
                    }
                    // Loads the new copy into the icons, hands them to the organize component
                    // again, refreshes the panel and label, then grows the icons and lets them
                    // react again.
                    SetDeckData( currentChangeIdx );
                    this.gameObject.GetComponent< UI_OrganizeOperation >().SetPlayerIconList( mCMIconField, mCMIconSetplay, mCMIconBench );
                    this.gameObject.GetComponent< UI_OrganizeOperation >().SetCaptain();

                    mDeckStatusPanelCtrl.UpdateInfo( mCMTempDecks[ currentChangeIdx ], playerListDataList );
                    mSelectedFormationId = mCMTempDecks[ currentChangeIdx ].formationId;
                    UpdateFormationButtonLabel();
                    for( int i = 0; i < mCMIconField.Count; i++ ) {
                        mCMIconField[ i ].isReaction = true;
                        mCMIconField[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.one, 0.2f );
                    }
                    for( int i = 0; i < mCMIconBench.Count; i++ ) {
                        mCMIconBench[ i ].isReaction = true;
                        mCMIconBench[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.one, 0.2f );
                    }
                    for( int i = 0; i < mCMIconSetplay.Count; i++ ) {
                        mCMIconSetplay[ i ].isReaction = true;
                        mCMIconSetplay[ i ].gameObject.GetComponent< RectTransform >().DOScale( Vector2.one, 0.2f );
                    }
                }, null
            );
        }

        public void OnCheckSkillButton() {
            UI_CheckSkillDialog dialog = Singleton< Common.UIManager >.I.CreateDialog< UI_CheckSkillDialog >( Common.ResourceInfo.UI.DeckStatusDialog.CreateCheckSkillDialog(), true );
            // Uses the captain of the deck on screen, not the edited copy, and opens the dialog
            // once both detail records are ready.
            OnGetCaptainAndHelperDetailData( deckDataList[ currentDeckIdx ].leaderUserCardId, ( PlayerDetailData captain, PlayerDetailData helper ) => {
                dialog.Init( captain, helper );
                dialog.Open();
            } );
        }

        public void OnChangeDeckButton( int direction ) {
            // Only browsing moves the deck. The index moves against the direction and wraps: with
            // 3 decks at index 0, +1 gives -1, which wraps to 2.
            if( mState == STATE.DECK_SELECT ) {
                int deck_count = deckDataList.Count;
                currentDeckIdx -= direction;
                if( currentDeckIdx < 0 ) {
                    currentDeckIdx = deck_count - 1;
                }
                if( currentDeckIdx >= deck_count ) {
                    currentDeckIdx = 0;
                }
                // Direction 0 only normalizes the index. A real move plays the sound, starts the
                // slide, unloads the team models and enters DECK_CHANGE until the slide ends.
                if( direction != 0 ) {
                    Singleton< SoundUtil >.I.CallSysSE_ChangeDeck();
                    
                    mDispTransfer.ChangeDeckPanel( direction, () => {
                        ChangeDeckPanel();
                    }, () => {
                        EndTransferDeckPanel();
                    });
                    mTeam.OffModelAndLoad();
                    mState = STATE.DECK_CHANGE;
                }
            }
        }

        public void OnCardIn3D() {
            // Switches the 3D view between card and model, then updates the button icon to match.
            mTeam.CallCardDispSwitch();
            SetCurrentCardButtonImage();
        }

        Image currentCardButtonImg = null;
        [SerializeField]
        Sprite  mSprModel;      // モデルを表示中に変えるスプライト
        [SerializeField]
        Sprite  mSprCard;       // カードを表示中に変えるスプライト
        public void SetCurrentCardButtonImage() {
            // The button image is looked up once by path and cached. While cards are shown it
            // takes mSprModel, otherwise mSprCard.
            if( currentCardButtonImg == null ) {
                currentCardButtonImg = GameObject.Find( mSceneTreePath + "DeckSelectMenu/ButtonCard/UI_ButtonTeamCard(Clone)" ).GetComponent< Image >();
            }
            if( mTeam.IsCardDisp() ) {
                currentCardButtonImg.sprite = mSprModel;
            } else {
                currentCardButtonImg.sprite = mSprCard;
            }
        }
        
        public void OnChangeMemberCallBack( UI_PlayerController ui_player_ctrl ) {
            // Helpers and set-play icons cannot be swapped here.
            if( ui_player_ctrl.playerData.isHelper || ui_player_ctrl.setPositionType != UI_PlayerController.SETPOSITION_TYPE.NONE ) {
                return;
            }
            //
            mChangePlayerListDialog = Common.UIManager.I.CreateDialog<UI_ChangePlayerListDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreateChangePlayerListDialog(), true );
            // Finds the owned-card entry for the icon's player; it stays null if the card is not
            // in the list.
            PlayerListData ref_player_data = null;
            for( int i = 0, size = playerListDataList.Count; i < size; i++ ) {
                if( playerListDataList[ i ].userCardId == ui_player_ctrl.playerData.userCardId ) {
                    ref_player_data = playerListDataList[ i ];
                    break;
                }
            }
            //
            var stamen = new List<DeckPlayerData>();
            for( int i = 0; i < mCMIconField.Count; i++ ) {
                stamen.Add( mCMIconField[ i ].playerData );
            }
            for( int i = 0; i < mCMIconBench.Count; i++ ) {
                if( mCMIconBench[ i ].playerData.isHelper ) {
                    continue;
                }
                stamen.Add( mCMIconBench[ i ].playerData );
            }
            mChangePlayerListDialog.currentSortData = new SortData( this.currentSortData );
            mChangePlayerListDialog.Init( mUserTeamId,
                                   ref_player_data,
                                   playerListDataList,
                                   stamen,
                                   OnConfirmChangePlayerCallBack,
                                   OnBackChangePlayerListCallBack,
                                   playerSlotMax,
                                   ui_player_ctrl.isBench,
                                   model.uniformIconPath );
            mChangeTargetPlayer = ui_player_ctrl;

            UI.Tutorial.UI_TutoProgStamen.Next();

            // Team and rarity filters are built inside the fade callback, right before the change
            // list opens.
            Singleton< UIManager >.I.UIFade.Out( () => {
                mChangePlayerListDialog.teamData = GetSelectedTeamData();
                mChangePlayerListDialog.rarityData = GetExistRarityData();
                mChangePlayerListDialog.Open();
            }, 0.12f );
        }

        public PlayerListData GetPlayerListData( long userCardId ) {
            // Linear search of the owned cards; returns null when no card has that id.
            for( int j = 0, size2 = playerListDataList.Count; j < size2; j++ ) {
                var pd = playerListDataList[ j ];
                if( pd.userCardId == userCardId ) {
                    return pd;
                }
            }
            return null;
        }

        public void OnChangeFormation() {
            UI_FormationSelectDialog    dialog = Singleton<Common.UIManager>.I.CreateDialog<UI_FormationSelectDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreateFormationSelectDialog(), true );
            dialog.Init( mSelectedFormationId );
            dialog.SetCallBack( this.OnFormationChangeCallBack );
            dialog.Open();
        }
        /// <summary>
        /// Stores the formation in the edited copy and marks it changed. Each field icon moves to
        /// the formation's position at its own control index, so formation ids must exist in
        /// formations.
        /// </summary>
        public void OnFormationChangeCallBack( int formation_id ) {
            mSelectedFormationId = formation_id;
            mCMTempDecks[ currentChangeIdx ].formationId = formation_id;
            mIsChangedDeck[ currentChangeIdx ] = true;
            var formation = formations.Find(
                ( FormationModel.Param x ) => {
                    return x.Id == mSelectedFormationId;
                }
            );
            foreach( var player in mCMIconField ) {
                player.SetPosition( formation.positions[ player.ctrlIdx ] );
            }
            UpdateFormationButtonLabel();
        }

        protected bool[] GetExistRarityData() {
            // One flag per rarity 1 to 6, at index rarity minus one: a rarity-3 card sets ret[2].
            // A rarity outside 1 to 6 would go out of range.
            var ret = new bool[ 6 ];
            for( int i = 0; i < 6; i++ ) {
                ret[ i ] = false;
            }
            for( int i = 0, size = playerListDataList.Count; i < size; i++ ) {
                ret[ playerListDataList[ i ].rarity - 1 ] = true;
            }
            return ret;
        }

        protected Dictionary<int , TeamModel.Param > GetSelectedTeamData() {
            // Starts from a copy of every team and removes teams that no owned card belongs to.
            // The keys are copied to an array first, because removing entries while enumerating
            // the dictionary would throw.
            var id_list = new int[ model.teams.Keys.Count ];
            model.teams.Keys.CopyTo( id_list, 0 );
            var ret = new Dictionary<int, TeamModel.Param>( model.teams );
            for( int h = 0, size_h = id_list.Length; h < size_h; h++ ) {
                bool isFind = false;
                for( int i = 0, size_i = playerListDataList.Count; i < size_i; i++ ) {
                    if( playerListDataList[ i ].teamId == id_list[ h ] ) {
                        isFind = true;
                        break;
                    }
                }
                if( !isFind ) {
                    ret.Remove( id_list[ h ] );
                }
            }
            id_list = null;
            return ret;
        }

        public void OnAutoOrganizeButton() {
            // Ignored until the icons are built. Saving first lets the auto dialog start from the
            // layout on screen.
            if( !isChangeMakingFinished ) {
                return;
            }
            SaveDeckData();
            UI_AutoOrganizeDialog dialog = Common.UIManager.I.CreateDialog<UI_AutoOrganizeDialog>( Common.ResourceInfo.UI.DeckStatusDialog.CreateAutoOrganizeDialog(), true );
            dialog.Init( mUserTeamId,
                         mCMTempDecks[ currentChangeIdx ],
                         playerListDataList,
                         formations );
            dialog.onConfirmAutoOrganize = OnConfirmAutoOrganizeCallBack;
            dialog.onSubmitDialogAutoDeck = OnSubmitDialogAutoDeck;
            dialog.Open();
        }

        public void InitAutoOrganizeDialog( UI_AutoOrganizeDialog dialog ) {
            dialog.Init( mUserTeamId,
                         mCMTempDecks[ currentChangeIdx ],
                         playerListDataList,
                         formations );
        }

        public void OnTacticsMenuButton() {
            UI_TacticsMenuDialog    dialog = Common.UIManager.I.CreateDialog< UI_TacticsMenuDialog >( Common.ResourceInfo.UI.TeamDialog.CreateTacticsMenuDialog(), true );
            dialog.SetParent( this );
            dialog.Open();
        }

        private void OnConfirmAutoOrganizeCallBack( DeckData deck_data ) {
            // Outside team mode, the helper of the edited copy is cloned and forced onto the
            // bench, so auto organize never puts the helper on the field.
            DeckPlayerData helper = null;
            if( !isTeam ) {
                // 今チェンジメーキング中のデッキにヘルパーがいれば
                for( int i = 0; i < mCMTempDecks[ currentChangeIdx ].playerDataList.Count; i++ ) {
                    if( mCMTempDecks[ currentChangeIdx ].playerDataList[ i ].isHelper ) {
                        helper = new DeckPlayerData( mCMTempDecks[ currentChangeIdx ].playerDataList[ i ] );
                        helper.isBench = true;
                        break;
                    }
                }
            }
            mSelectedFormationId = deck_data.formationId;
            mCMTempDecks[ currentChangeIdx ].formationId = deck_data.formationId;
            mIsChangedDeck[ currentChangeIdx ] = true;
            //
            if( !isTeam && IsHelperExist() ) {
                deck_data.playerDataList[ FRIEND_PLAYER_IDX ] = new DeckPlayerData( helper );
            }
            // Field icons take the first entries, bench icons the ones right after them, each at
            // its stored position.
            for( int i = 0; i < mCMIconField.Count; i++ ) {
                mCMIconField[ i ].UpdateData( deck_data.playerDataList[ i ] );
                mCMIconField[ i ].SetPositionNI( deck_data.playerDataList[ i ].position );
                mCMIconField[ i ].CheckHelper();
            }
            for( int i = 0; i < mCMIconBench.Count; i++ ) {
                mCMIconBench[ i ].UpdateData( deck_data.playerDataList[ mCMIconField.Count + i ] );
                mCMIconBench[ i ].SetPositionNI( deck_data.playerDataList[ mCMIconField.Count + i ].position );
                mCMIconBench[ i ].CheckHelper();
            }
            // Each role icon is set from the auto result's role ids, then the captain, formation
            // label and panel are refreshed, and SaveDeckData writes the icons back into the
            // edited copy.
            for( int i = 0; i < deck_data.playerDataList.Count; i++ ) {
                ExtUserCardId    a = new ExtUserCardId( deck_data.playerDataList[ i ] );
                if( deck_data.leaderUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 0 ].UpdateData( deck_data.playerDataList[ i ] );
                    mCMIconSetplay[ 0 ].CheckHelper();
                }
                if( deck_data.cornerKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 1 ].UpdateData( deck_data.playerDataList[ i ] );
                    mCMIconSetplay[ 1 ].CheckHelper();
                }
                if( deck_data.freeKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 2 ].UpdateData( deck_data.playerDataList[ i ] );
                    mCMIconSetplay[ 2 ].CheckHelper();
                }
                if( deck_data.penaltyKickUserCardId.Equals( a ) ) {
                    mCMIconSetplay[ 3 ].UpdateData( deck_data.playerDataList[ i ] );
                    mCMIconSetplay[ 3 ].CheckHelper();
                }
            }
            UI_OrganizeOperation    orgop = this.gameObject.GetComponent< UI_OrganizeOperation >();
            if( orgop != null ) {
                orgop.SetCaptain();
            }
            UpdateFormationButtonLabel();
            UpdatePanel( deck_data.playerDataList, deck_data.leaderUserCardId.userCardId );
            SaveDeckData();
        }

        public void OnConfirmFormationButton() {
            // Ignored until the icons are built.
            if( !isChangeMakingFinished ) {
                return;
            }
            // With a helper on any copy's field, and after the user agrees, the changed copies go
            // straight into deckDataList and no request is sent.
            if( IsHelperInTempStamen() ) {
                Singleton< Common.UIManager >.I.UIDialog.ShowYesNo( "決定しますか？\n※助っ人がフィールドにいるため、\n編成内容はこの試合のみ有効です",
                    () => {
                        Singleton< Common.UIManager >.I.UIFade.Out( () => {
                            for( int i = 0; i < mIsChangedDeck.Count; i++ ) {
                                if( mIsChangedDeck[ i ] == true ) {
                                    deckDataList[ i ] = new DeckData( mCMTempDecks[ i ] );
                                    CheckDeckMasterEquipped( deckDataList[ i ].playerDataList );
                                }
                            }
                            OnConfirmFormationButtonInner();
                            OnConfirmFormationButtonAfter();
                            Singleton< Common.UIManager >.I.UIFade.In();
                        }, 0.12f );
                    },
                    () => {
                        // ここNoの場合は何をする訳でもない
                    }
                );
            } else {
                // With nothing changed, leaves organize mode at once. Otherwise it saves, sends
                // every changed deck, and leaves organize mode on either success or error.
                int changed = 0;
                for( int i = 0; i < mIsChangedDeck.Count; i++ ) {
                    if( mIsChangedDeck[ i ] ) {
                        changed++;
                    }
                }
                if( changed == 0 ) {
                    Singleton< Common.UIManager >.I.UIFade.Out( () => {
                        OnConfirmFormationButtonInner();
                        OnConfirmFormationButtonAfter();
                        Singleton< Common.UIManager >.I.UIFade.In();
                    }, 0.12f );
                } else {
                    Singleton< Common.UIManager >.I.UIFade.Out( () => {
                        OnConfirmFormationButtonInner();
                        OnSubmitDialogAllDeck( () => {
                            OnConfirmFormationButtonAfter();
                            UI.Tutorial.UI_TutoProgStamen.Next();
                            Singleton< Common.UIManager >.I.UIFade.In();
                        }, () => {
                            OnConfirmFormationButtonAfter();
                            UI.Tutorial.UI_TutoProgStamen.Next();
                            Singleton< Common.UIManager >.I.UIFade.In();
                        } );
                    }, 0.12f );
                }
            }
        }

        private void OnConfirmFormationButtonInner() {
            // Pulls the icon layout into the edited copy before anything is read from it.
            SaveDeckData();
        }

        private void OnConfirmFormationButtonAfter() {
            // The deck last edited becomes the shown deck. ClearOrganize runs last because it
            // resets the formation from that index.
            SetMenuActive( true );
            mState = STATE.DECK_SELECT;
            currentDeckIdx = currentChangeIdx;
            mTeam.OffModelAndLoad();
            ChangeDeckPanel();
            ClearOrganize();
        }

        public void OnBackPerson2View() {
            // Moves the 3D view back to the team, then plays the card focus-out.
            mTeam.Focus2View();
            CallFocusOut();
        }

        public void RestorePanel() {
            // Safe to call before Awake has found the panel.
            if( mDeckStatusPanelCtrl != null ) {
                mDeckStatusPanelCtrl.UpdateInfo( deckDataList[ currentDeckIdx ], playerListDataList );
            }
        }

        public void UpdatePanel( List< DeckPlayerData > deck_player_data_list, long user_card_id ) {
            // Refreshes only the parameter totals and the captain skill, not the full deck info.
            mDeckStatusPanelCtrl.UpdateParam( deck_player_data_list );
            mDeckStatusPanelCtrl.UpdateDeckCaptainSkill( user_card_id, playerListDataList );
        }

        // ===========================================
        // Ajax
        // ===========================================
        public void InitRequest( System.Action<bool> onComplete = null, int mHelperId = -1 ) {
            // Fetches the deck model, optionally for a helper id, stores it, then runs InitData.
            // No error or completion handlers are passed.
            AjaxDeckController.Deck.Action(
                mHelperId,
                ( AjaxDeckController.Deck.Model.Param result ) => {
                    model = result;
                    InitData( onComplete );
                },
                null,
                null );
        }
 
        // モデルパラメータを元に選手一覧データを再構築
        public void SetPlayerList() {
            // Rebuilds the owned-card list from the model, joining each user card with its card,
            // person and total status, then attaching equipment. playerSlotMax is set from the
            // model for each entry and is left unchanged when there are no cards.
            playerListDataList = new List<PlayerListData>();

            foreach( var data in model.userCards ) {
                var userCard = data.Value;
                var card = model.cards.GetValueOrNull( userCard.CardId );
                var person = model.persons.GetValueOrNull( card.PersonId );
                var userCardStatus = model.userCardStatusesTotal.GetValueOrNull( userCard.Id );

                var playerData = new PlayerListData( userCard, card, person, userCardStatus, model.userDecks, model.leaderSkills, model.actionSkills, model.skillTrees, model.actionSkillDangles );
                playerData.SetEquipCardListAndEquipped( model.userCardEquips, model.userCards, model.cards, model.actionSkills, model.actionSkillDangles );
                playerListDataList.Add( playerData );
                playerSlotMax = model.userCardMax;
            }
        }

        // 装備人員データの再構築
        public void CheckStamenEquip() {
            // For each deck slot, finds its owned card and lets the slot update its equipment
            // state from it. The cost is decks × slots × owned cards.
            for( int i = 0, imax = deckDataList.Count; i < imax; i++ ) {
                var dpds = deckDataList[ i ].playerDataList;
                for( int j = 0, jmax = dpds.Count; j < jmax; j++ ) {
                    for( int k = 0, kmax = playerListDataList.Count; k < kmax; k++ ) {
                        if( playerListDataList[ k ].userCardId == dpds[ j ].userCardId ) {
                            dpds[ j ].CheckEquip( playerListDataList[ k ] );
                            break;
                        }
                    }
                }
            }
            
        }

        public void UpdateData(PlayerDetailData dtl) {
            // Applies fresh detail data to every slot in every deck that holds the card, then to
            // the owned-card entry, then redraws the panel.
            for(int i=0; i < deckDataList.Count;i++)
            {
                for(int j=0;j < deckDataList[i].playerDataList.Count;j++)
                {
                    if(deckDataList[i].playerDataList[j].userCardId == dtl.userCardId)
                    {
                        deckDataList[i].playerDataList[j].UpdateData(dtl);
                    }
                }
            }

            for(int i=0; i < playerListDataList.Count;i++)
            {
                if(playerListDataList[i].userCardId == dtl.userCardId)
                {
                    playerListDataList[i].UpdateData(dtl);
                }
            }

            mDeckStatusPanelCtrl.UpdateInfo(deckDataList[currentDeckIdx],playerListDataList);
        }

        /// <summary>
        /// When the list already exists, a matching entry is replaced, and the new entry is
        /// appended only when no entry for that card was found.
        /// </summary>
        public virtual void UpdateEquipData(UserCardEquipmentModelAbstract.Param newEquip) {
            // The first equipment record creates the list.
            if( model.userCardEquips == null ) {
                model.userCardEquips = new List<UserCardEquipmentModelAbstract.Param>();
                model.userCardEquips.Add( newEquip );
            } else {
                bool found = false;
                for( int i = 0, imax = model.userCardEquips.Count; i < imax; i++ ) {
                    if( model.userCardEquips[ i ].UserCardId == newEquip.UserCardId ) {
                        model.userCardEquips[ i ] = newEquip;
                        found = true;
                        break;
                    }
                }
                if( !found ) {
                    model.userCardEquips.Add( newEquip );
                }
            }

            // Every owned card is recalculated, not just the one affected, and then the deck slots
            // follow through CheckStamenEquip.
            for( int i = 0, size = playerListDataList.Count; i < size; i++ ) {
                playerListDataList[ i ].SetEquipCardListAndEquipped( model.userCardEquips, model.userCards, model.cards, model.actionSkills, model.actionSkillDangles );
            }
            CheckStamenEquip();
        }

        // もし合わないものがあれば
        public void UpdateDeckDataFromPlayerList( DeckData d ) {
            // Rebuilds each non-helper slot from its owned card, passing the slot index as the new
            // index, and keeps the slot's position and bench flag.
            for( int j = 0; j < d.playerDataList.Count; j++ ) {
                for( int k = 0; k < playerListDataList.Count; k++ ) {
                    if( !d.playerDataList[ j ].isHelper &&
                        d.playerDataList[ j ].userCardId == playerListDataList[ k ].userCardId ) {
                        DeckPlayerData p = d.playerDataList[ j ];
                        d.playerDataList[ j ] = new DeckPlayerData( j, playerListDataList[ k ], mUserTeamId, model.uniformIconPath );
                        d.playerDataList[ j ].position = p.position;
                        d.playerDataList[ j ].isBench = p.isBench;
                        break;
                    }
                }
            }
        }

        protected virtual void InitData( System.Action<bool> onComplete ) {
            // Order matters: the player list has to exist before SetDeckMaster, whose equipment
            // check reads it. SetDeckDataList runs with direction 0, so the Team created
            // afterwards is not needed yet.
            SetFormationMaster();
            SetPlayerList();
            SetDeckMaster();
            SetSVOrderMaster();
            SetPresetTacticsMaster();
            SetTownStadium();
            CheckChangeMembersModeOpen();
            SetSortListData();
            bool need_dialog = true;
            SetTeam();
            // Fades the screen in once the Team's own request finishes, whether it succeeded or
            // not.
            mTeam.InitRequest( ( success ) => {
                if( onComplete != null ) {
                    onComplete( success );
                }
                Singleton< Common.UIManager >.I.UIFade.In();
            }, model, need_dialog );
       }

        // デッキ編成時に
        protected void OnSubmitDialogAllDeck( System.Action onSuccess, System.Action onError ) {
            // Builds parallel lists with one entry per changed copy, all at the same position, for
            // a single batch request. When nothing is flagged no request is sent and neither
            // callback runs.
            bool need = false;
            var userDeckIdList = new List<long>();
            var formationIdList = new List<int>();
            var positionsPerPlayerList = new List<List<AjaxDeckController.PlayerPosition>>();
            var leaderUserCardIdList = new List<ExtUserCardId>();
            var cornerKickUserCardIdList = new List<ExtUserCardId>();
            var freeKickUserCardIdList = new List<ExtUserCardId>();
            var penaltyKickUserCardIdList = new List<ExtUserCardId>();
            // 戦術
            var tacticsOffenseDeffenseList = new List< int >();
            var tacticsOffenseLRList = new List< int >();
            var tacticsOffenseStyleList = new List< int >();
            var tacticsDefenseStyleList = new List< int>();
            var tacticsDefenseLineList = new List< int >();
            // 監督オーダー
            var svOrderIdList_0 = new List< int >();
            var svOrderIdList_1 = new List< int >();
            var svOrderIdList_2 = new List< int >();

            for( int i = 0; i < mCMTempDecks.Count; i++ ) {
                if( mIsChangedDeck[ i ] ) {
                    need = true;
                    userDeckIdList.Add( mCMTempDecks[ i ].userDeckId );
                    formationIdList.Add( mCMTempDecks[ i ].formationId );
                    positionsPerPlayerList.Add( mCMTempDecks[ i ].getPlayerPositionList() );
                    leaderUserCardIdList.Add( mCMTempDecks[ i ].leaderUserCardId );
                    cornerKickUserCardIdList.Add( mCMTempDecks[ i ].cornerKickUserCardId );
                    freeKickUserCardIdList.Add( mCMTempDecks[ i ].freeKickUserCardId );
                    penaltyKickUserCardIdList.Add( mCMTempDecks[ i ].penaltyKickUserCardId );
                    tacticsOffenseDeffenseList.Add( mCMTempDecks[ i ].offenseDeffense );
                    tacticsOffenseLRList.Add( mCMTempDecks[ i ].offenseLR );
                    tacticsOffenseStyleList.Add( mCMTempDecks[ i ].offenseStyle );
                    tacticsDefenseStyleList.Add( mCMTempDecks[ i ].defenseStyle );
                    tacticsDefenseLineList.Add( mCMTempDecks[ i ].defenseLine );
                    svOrderIdList_0.Add( mCMTempDecks[ i ].supervisionOrder1 );
                    svOrderIdList_1.Add( mCMTempDecks[ i ].supervisionOrder2 );
                    svOrderIdList_2.Add( mCMTempDecks[ i ].supervisionOrder3 );
                }
            }
            if( need ) {
                AjaxDeckController.UpdateFormations.Action(
                    userDeckIdList,
                    formationIdList,
                    positionsPerPlayerList,
                    leaderUserCardIdList,
                    cornerKickUserCardIdList,
                    freeKickUserCardIdList,
                    penaltyKickUserCardIdList,
                    tacticsOffenseDeffenseList,
                    tacticsOffenseLRList,
                    tacticsOffenseStyleList,
                    tacticsDefenseStyleList,
                    tacticsDefenseLineList,
                    svOrderIdList_0,
                    svOrderIdList_1,
                    svOrderIdList_2,
                    ( AjaxDeckController.UpdateFormations.Model.Param model ) => {
                        // The lambda's model is the response, while this.model is the stored
                        // model. Each returned deck replaces the stored deck with the same Id, and
                        // deckDataList is rebuilt at that same index, which relies on deckDataList
                        // following model.userDecks order as SetDeckMaster builds it. Team mode
                        // passes no friend data.
                        for( int i = 0; i < model.userDecks.Count; i++ ) {
                            // レスポンスのデッキをmodelに格納
                            for( int j = 0; j < this.model.userDecks.Count; j++ ) {
                                if( this.model.userDecks[ j ].Id == model.userDecks[ i ].Id ) {
                                    this.model.userDecks[ j ] = model.userDecks[ i ];
                                    if( isTeam ) {
                                        deckDataList[ j ] = new DeckData( this.model.userDecks[ j ], this.model.userCards, this.model.cards, this.model.persons, this.model.userCardStatusesTotal, null, false, this.model.uniformIconPath );
                                    } else {
                                        deckDataList[ j ] = new DeckData( this.model.userDecks[ j ], this.model.userCards, this.model.cards, this.model.persons, this.model.userCardStatusesTotal, this.model.friend, false, this.model.uniformIconPath );
                                    }
                                    CheckDeckMasterEquipped( deckDataList[ j ].playerDataList );
                                    UpdateDeckDataFromPlayerList( deckDataList[ j ] );
                                }
                            }
                        }
                        // Rebuilds the display from the refreshed list before the success
                        // callback.
                        SetDeckDataList( mUserTeamId, currentDeckIdx, deckDataList );
                        Util.Action.Call( onSuccess );
                    },
                    ( Common.Error error ) => {
                        // On error, shows the error and calls onError after it is dismissed.
                        Singleton< Common.UIManager >.I.UIDialog.Show( error, () => {
                            Util.Action.Call( onError );
                        } );
                    },
                    null );
            }
        }

        // デッキ編成時に
        protected void OnSubmitDialog( SubmitType type, System.Action onSuccess ) {
            // Submits the deck on screen, not an organize copy.
            var  data = deckDataList[ currentDeckIdx ];
            switch( type ) {
            case SubmitType.Formation:
                AjaxDeckController.UpdateFormation.Action(
                    data.userDeckId,
                    data.formationId,
                    data.getPlayerPositionList(),
                    data.leaderUserCardId,
                    data.cornerKickUserCardId,
                    data.freeKickUserCardId,
                    data.penaltyKickUserCardId,
                    data.offenseDeffense,
                    data.offenseLR,
                    data.offenseStyle,
                    data.defenseStyle,
                    data.defenseLine,
                    data.supervisionOrder1,
                    data.supervisionOrder2,
                    data.supervisionOrder3,
                    ( AjaxDeckController.UpdateFormation.Model.Param model ) => {
                        // Puts the returned deck into the stored model by Id, then rebuilds the
                        // owned-card list from the stored model.
                        for( int i = 0; i < this.model.userDecks.Count; i++ ) {
                            if( this.model.userDecks[ i ].Id == model.userDeck.Id ) {
                                this.model.userDecks[ i ] = model.userDeck;
                                break;
                            }
                        }
                        // データを元に描画用DeckDataを再構築
                        playerListDataList = new List<PlayerListData>();
                        foreach( var pair in this.model.userCards ) {
                            var userCard = pair.Value;
                            var card = this.model.cards.GetValueOrNull( userCard.CardId );
                            var person = this.model.persons.GetValueOrNull( card.PersonId );
                            var userCardStatus = this.model.userCardStatusesTotal.GetValueOrNull( userCard.Id );

                            var playerData = new PlayerListData( userCard, card, person, userCardStatus, this.model.userDecks, this.model.leaderSkills, this.model.actionSkills, this.model.skillTrees, this.model.actionSkillDangles );
                            playerListDataList.Add( playerData );
                        }
                        Util.Action.Call( onSuccess );
                    },
                    ( Common.Error error ) => {
                        Singleton< Common.UIManager >.I.UIDialog.Show( error, () => {
                        } );
                    },
                    null );
                break;
            // These types need no request and succeed at once.
            case SubmitType.SetPosition:
                {
                    onSuccess();
                }
                break;
            case SubmitType.SVOrder:
	            {
	                onSuccess();
	            }
	            break;
            case SubmitType.Tactics:
	            {
	                onSuccess();
	            }
	            break;
            }
        }

        public void OnSubmitDialogAutoDeck( int autoType, onDialogAutoDeckCallBack callback ) {
            // Requests an automatic lineup of the given type, then merges the returned cards,
            // people and statuses into the stored model by key.
            AjaxDeckController.AutoDeck.Action(
                autoType,
                ( AjaxDeckController.AutoDeck.Model.Param model ) => {
                    List<DeckPlayerData> deckPlayerDataList = new List<DeckPlayerData>();
                    // The positions come from the stored deck at currentChangeIdx, read one-based:
                    // slot 0 uses GetPositionForView(1).
                    var userDeck = this.model.userDecks[ currentChangeIdx ];
                    // Set updated UserCard, Card and Persons
                    foreach( var userCardKVP in model.userCards ) {
                        this.model.userCards[ userCardKVP.Key ] = userCardKVP.Value;
                    }
                    foreach( var cardKVP in model.cards ) {
                        this.model.cards[ cardKVP.Key ] = cardKVP.Value;
                    }
                    foreach( var personKVP in model.persons ) {
                        this.model.persons[ personKVP.Key ] = personKVP.Value;
                    }
                    foreach( var userCardStatusTotalKVP in model.userCardStatusesTotal ) {
                        this.model.userCardStatusesTotal[ userCardStatusTotalKVP.Key ] = userCardStatusTotalKVP.Value;
                    }
                    foreach( var userCardStatusBaseKVP in model.userCardStatusesBase ) {
                        this.model.userCardStatusesBase[ userCardStatusBaseKVP.Key ] = userCardStatusBaseKVP.Value;
                    }

                    UserCardModel.Param usrCrdMdl = null;
                    CardModel.Param crdMdl = null;
                    PersonModel.Param prsMdl = null;
                    UserCardStatusModel.Param usrCrdStsMdl = null;

                    int idx = 0;
                    // One slot per returned user card in the response's enumeration order, with
                    // idx counting up from 0.
                    foreach( var userCardKVP in model.userCards ) {
                        usrCrdMdl = userCardKVP.Value;
                        crdMdl = this.model.cards.GetValueOrNull( usrCrdMdl.CardId );
                        prsMdl = this.model.persons.GetValueOrNull( crdMdl.PersonId );
                        usrCrdStsMdl = this.model.userCardStatusesTotal[ usrCrdMdl.Id ];
                        deckPlayerDataList.Add( new DeckPlayerData( idx, usrCrdMdl.UserId, usrCrdMdl.Id, userDeck.GetPositionForView( idx + 1 ), crdMdl, prsMdl, usrCrdStsMdl, this.model.uniformIconPath ) );
                        idx++;
                    }
                    // Add helper into DeckPlayerDataList if helper has set
                    DeckPlayerData helperInfo = new DeckPlayerData( FRIEND_PLAYER_IDX, -1, -1, Vector2.zero, crdMdl, prsMdl, usrCrdStsMdl, this.model.uniformIconPath );
                    helperInfo.isHelper = true;
                    deckPlayerDataList.Add( helperInfo );
                    // The role ids are looked up in the stored model, so the returned ids must be
                    // cards the model already has after the merge.
                    ExtUserCardId leaderUserCardId = new ExtUserCardId( this.model.userCards[ model.leaderUserCardId ] );
                    ExtUserCardId cornerKickUserCardId = new ExtUserCardId( this.model.userCards[ model.cornerKickUserCardId ] );
                    ExtUserCardId freeKickUserCardId = new ExtUserCardId( this.model.userCards[ model.freeKickUserCardId ] );
                    ExtUserCardId penaltyKickUserCardId = new ExtUserCardId( this.model.userCards[ model.penaltyKickUserCardId ] );

                    CheckDeckMasterEquipped( deckPlayerDataList );

                    callback( model.formationId, deckPlayerDataList, leaderUserCardId, cornerKickUserCardId, freeKickUserCardId, penaltyKickUserCardId );
                },
                ( Common.Error error ) => {
                    Singleton< Common.UIManager >.I.UIDialog.Show( error, () => {
                    } );
                },
                null );
        }

        private void UpdateModelCardInfo() {
        }

        public void OnEquipCard( long userCardId,long equipCardId,long preEquipCardId ) {
            // The card being equipped is excluded from the minimum-member check. preEquipCardId is
            // counted even if it is equipped.
            List<long> exclude = new List<long>( 1 );
            exclude.Add( equipCardId );
            int result = CheckMinimumDeckMember( exclude , preEquipCardId );
            if( result > 0 ) {
                string str;
                // Code 2 shows the last-goalkeeper message; code 1 and any other positive code
                // show the cannot-build message. After dismissal the bond dialog closes.
                switch( result ) {
                case 1:
                default:
                    str = Singleton<TextManager>.I.Translate( Lang.STAMEN_EQUIP_CANTBUILD );
                    break;
                case 2:
                    str = Singleton<TextManager>.I.Translate( Lang.STAMEN_EQUIP_LASTGKEQUIP );
                    break;
                }
                Singleton<Common.UIManager>.I.UIDialog.Show( str,
                                      ()=>{
                    if( mPlayerBondDialog != null ) {
                        mPlayerBondDialog.Close();
                    }
                },()=>{} );
                return;
            }
            // If the card to equip sits in any deck, the user is asked first, because equipping it
            // changes that deck.
            for( int i = 0, imax = deckDataList.Count; i < imax; i++ ) {
                var dpds = deckDataList[ i ].playerDataList;
                for( int j = 0, jmax = dpds.Count; j < jmax; j++ ) {
                    if( equipCardId == dpds[ j ].userCardId ) {
                        Singleton< Common.UIManager >.I.UIDialog.ShowYesNo( Singleton<TextManager>.I.Translate( Lang.STAMEN_EQUIP_REBUILDTEAM ), () => {
                            CallEquipAjax( userCardId, equipCardId );
                        }, null );
                        return;
                    }
                }
            }
            // If it is already equipped elsewhere, the user is asked before it is moved.
            for( int i = 0, imax = playerListDataList.Count; i < imax; i++ ) {
                if( playerListDataList[ i ].userCardId == equipCardId && playerListDataList[ i ].isEquipped ) {
                    Singleton< Common.UIManager >.I.UIDialog.ShowYesNo( Singleton<TextManager>.I.Translate( Lang.STAMEN_EQUIP_REEQUIP ), () => {
                        CallEquipAjax( userCardId, equipCardId );
                    }, null );
                    return;
                }
            }
            
            CallEquipAjax( userCardId, equipCardId );
        }

        private void CallEquipAjax( long userCardId,long equipCardId ) {
            AjaxDeckController.CardEquip.Action(
                userCardId,
                equipCardId,
                ( AjaxDeckController.CardEquip.Model.Param result ) => {
                    // When the server reports that deck data changed, the team scene reloads after
                    // the message. Otherwise only the equipment list is refreshed and every owned
                    // card and deck slot is recalculated.
                    if( result.updateDeckInfo ) {
                        Singleton< Common.UIManager >.I.UIDialog.Show(
                            Singleton<TextManager>.I.Translate( Lang.STAMEN_EQUIP_ALREADY_REBUILD ),
                            () => {
                                Singleton< Common.SceneManager >.I.ChangeScene( Soccer.Common.SceneManager.Scene.Team, true, false );
                            }, null );
                    } else {
                        model.userCardEquips = result.userCardEquips;
                        for( int i = 0, ilen = playerListDataList.Count; i < ilen; i++ ) {
                            playerListDataList[ i ].SetEquipCardListAndEquipped( model.userCardEquips, model.userCards, model.cards, model.actionSkills, model.actionSkillDangles );
                        }
                        CheckStamenEquip();
                    }
                },
                ( Common.Error error ) => {},
                ( AjaxDeckController.CardEquip.Model comp ) => {
                    if( mPlayerBondDialog != null ) {
                        mPlayerBondDialog.Close();
                        OnPlayerBondButton();
                    }
                }
            );
        }

        /// <summary>
        /// Empty hook that subclasses can override.
        /// </summary>
        public virtual void OnPlayerBondButton() {
        }

        // 未割り当てデッキ選手がいるかどうか
        protected int CheckMinimumDeckMember( List<long> exclude_list , long equipout = 0  ) {
            // Candidates are owned cards that are not excluded and not equipped, except equipout,
            // which is kept even when equipped. Duplicate registration numbers count once. Fewer
            // than 15 distinct numbers returns 1. Otherwise it returns 2 when no non-excluded card
            // is a GK (equipped cards count here), and 0 when both checks pass. With 20 cards, 6
            // equipped and 1 excluded, 13 remain and it returns 1.
            var secpsplist = new List<PlayerListData>();
            for( int i = 0, size = playerListDataList.Count; i < size; i++ ) {
                bool excepcheck = false;
                for( int j = 0, size2 = exclude_list.Count; j < size2; j++ ) {
                    if( playerListDataList[ i ].userCardId == exclude_list[ j ] ) {
                        excepcheck = true;
                        break;
                    }
                }
                if( excepcheck ) {
                    continue;
                }
                if( equipout != playerListDataList[ i ].userCardId ) {
                    // 装備中のカードは除外
                    if( playerListDataList[ i ].isEquipped ) {
                        continue;
                    }
                }
                secpsplist.Add( playerListDataList[i] );
            }
            //登録番号チェック
            var duplicatecheck = new List<PlayerListData>();
            for( int i = 0, size = secpsplist.Count; i < size; i++ ) {
                bool dupli = false;
                for( int j = 0, size2 = duplicatecheck.Count; j < size2; j++ ) {
                    if( duplicatecheck[ j ].registrationNumber == secpsplist[ i ].registrationNumber ) {
                        dupli = true;
                        break;
                    }
                }
                if( dupli ) {
                    continue;
                }
                duplicatecheck.Add( secpsplist[ i ] );
            }
            //総数が足りてるか判定
            if( duplicatecheck.Count < 15 ) {
                return 1;
            }
            bool hsave = false;
            for( int i = 0; i < playerListDataList.Count; i++ ) {
                bool excepcheck = false;
                for( int j = 0; j < exclude_list.Count; j++ ) {
                    if( playerListDataList[ i ].userCardId == exclude_list[ j ] ) {
                        excepcheck = true;
                        break;
                    }
                }
                if( excepcheck ) {
                    continue;
                }
                if( playerListDataList[ i ].positionType == (int)PersonPosition.GK ) {
                    hsave = true;
                    break;
                }
            }
            if( !hsave ) {
                return 2;
            }
            return 0;
        }

        public void SetDataEndNew( long user_card_id ) {
            // Marks the card as seen: Status 2 in the model and isNew false in the list, first
            // match only.
            foreach( var data in model.userCards ) {
                var userCard = data.Value;
                if( userCard.Id == user_card_id ) {
                    userCard.Status = 2;
                    break;
                }
            }
            for( int i = 0; i < playerListDataList.Count; i++ ) {
                if( playerListDataList[ i ].userCardId == user_card_id ) {
                    playerListDataList[ i ].isNew = false;
                    break;
                }
            }
        }

        public void SetDataFavorite( long user_card_id, bool isFav ) {
            // Sets the favorite flag on the model's user card (1 or 0) and on the list entry,
            // first match only.
            foreach( var data in model.userCards ) {
                var userCard = data.Value;
                if( userCard.Id == user_card_id ) {
                    userCard.IsFavorite = isFav ? 1 : 0;
                    break;
                }
            }
            for( int i = 0; i < playerListDataList.Count; i++ ) {
                if( playerListDataList[ i ].userCardId == user_card_id ) {
                    playerListDataList[ i ].isFavorite = isFav;
                    break;
                }
            }
        }

        #region NewFavoriteAction
        public void OnFavoriteCallBack( long userCardId , bool isFavorite ) {
            // Local data and any open player list are updated only after the server accepts the
            // change.
            AjaxDeckController.UpdateCardFavorite.Action(
                userCardId,
                isFavorite,
                ( AjaxDeckController.UpdateCardFavorite.Model.Param Model ) =>{
                    SetDataFavorite( userCardId, isFavorite );
                    if( mPlayerListDialog != null ) {
                        mPlayerListDialog.UpdatePlayerFav( userCardId, isFavorite );
                    }
                },
                null,
                null
            );
        }
        #endregion
        
        #region NewAction
        public void OnNewUpdateCallBack( long userCardId ) {
            // Sends the seen-check only for a card still flagged new, and stops at the first
            // matching entry.
            for( int i = 0; i < playerListDataList.Count; i++ ) {
                if( playerListDataList[ i ].userCardId == userCardId ) {
                    if( playerListDataList[ i ].isNew == true ) {
                        AjaxDeckController.UpdateCardCheck.Action(
                            userCardId,
                            ( AjaxDeckController.Model.Param Model ) =>{
                                SetDataEndNew( userCardId );
                                if( mPlayerListDialog != null ) {
                                    mPlayerListDialog.UpdatePlayerNew( userCardId );
                                }
                            },
                            null,
                            null
                        );
                    }
                    break;
                }
            }
        }
        #endregion

        protected void OnGetPlayerDetailData( long user_card_id, Action callback ) {
            // The callback runs before the seen-check request, so the detail dialog opens without
            // waiting for it.
            Util.Action.Call( callback );
            OnNewUpdateCallBack( user_card_id );
        }

        // キャプテンと登録済み助っ人の詳細情報を取得(キャプテン、助っ人)
        protected void OnGetCaptainAndHelperDetailData( ExtUserCardId captain_user_card_id, System.Action<PlayerDetailData, PlayerDetailData> callback ) {
            // Both records come straight from the stored model, and the callback runs at once.
            PlayerDetailData captainData = null;
            PlayerDetailData helperData = null;
            captainData = model.GetPlayerDetailData( captain_user_card_id.userCardId );
            helperData = model.GetHelperDetailData();
            if( callback != null ) {
                callback( captainData, helperData );
            }
        }

        private void CheckDeckMasterEquipped( List<DeckPlayerData> dpds ) {
            // Sets each slot's awaken flag from whether its owned card has any equipment; slots
            // with no owned card keep their flag.
            for( int k = 0, kmax = dpds.Count; k < kmax; k++ ) {
                for( int i = 0, imax = playerListDataList.Count; i < imax; i++ ) {
                    if( playerListDataList[ i ].userCardId == dpds[ k ].userCardId ) {
                        dpds[ k ].isAwaken = playerListDataList[ i ].equipCardIdList != null&& playerListDataList[ i ].equipCardIdList.Count > 0 ? true : false;
                        break;
                    }
                }
            }
        }

        // デッキ情報を取得
        private void SetDeckMaster() {
            // This local list shadows the property of the same name. One DeckData per stored deck,
            // in model order, with friend data, then handed to SetDeckDataList.
            var deckDataList = new List<DeckData>();
            foreach( var data in model.userDecks ) {
                var userDeck = data;
                var deck = new DeckData( userDeck, model.userCards, model.cards, model.persons, model.userCardStatusesTotal, model.friend, false, model.uniformIconPath );
                CheckDeckMasterEquipped( deck.playerDataList );
                deckDataList.Add( deck );
            }
            SetDeckDataList( mUserTeamId, currentDeckIdx, deckDataList );
        }

        private void SetSVOrderMaster() {
            // Order masters come from the dictionary values in enumeration order.
            svorderMasterList = new List<SupervisionOrderModel.Param>();
            foreach( var data in model.supervisionOrders ) {
                svorderMasterList.Add( data.Value );
            }
        }

        private void SetPresetTacticsMaster() {
            // The presets are built in code, not read from the model.
            presetTacticalMasterList = CreateTacticalPresetList();
        }

        // プリセットも固定である事が分かったのでスクリプトに移動。
        private static List< List< int > > CreateTacticalPresetList() {
            //==============
            // ofsOff( Offense_DEF, Offense_Depth,        Offense_Tempo,        Defense_Style,      DefenseLine )
            //　ゴールを狙いに行く,左に攻める,        ロングボール中心に速い攻めを志向する, アグレッシブに攻撃的にプレスをかける, かなり高い
            //　ゴールを奪われないように守る,右に攻める,ショートパス多めでじっくり攻めを志向する,常にボールホルダーに対してプレスをかける,低い
            //==============
            var ret = new List< List< int > >();
            // Three presets, each five values in the tactics order offenseDeffense, offenseLR,
            // offenseStyle, defenseStyle, defenseLine. A new list is made on every call, so
            // callers may change their copy.
            ret.Add( new List< int >() { 4, 2, 4, 3, 0 } );
            ret.Add( new List< int >() { 0, 2, 0, 1, 4 } );
            ret.Add( new List< int >() { 2, 2, 2, 2, 2 } );
            return ret;
        }

        private void SetTownStadium() {
            // Copies the town and stadium data out of the model for the background and building
            // views.
            userTownBuildings = model.userTownBuildings;
            townBuildings = model.townBuildings;
            stadiumBuildingId = model.user.UserStadiumBuildingId;
        }

        private void SetSortListData() {
            // Starts from saved sort settings, which the list dialogs copy and hand back.
            currentSortData = new SortData();
            currentSortData.LoadSortData();
        }

        // ==========
        // In Game 用
        // ==========

        // ゲーム内用の処理をデバッグ用に出したいので作っておく
        public void SetSubmitedData() {
            // Appends a field-by-field copy of each deck to deckDataList and builds a text dump in
            // s. The loop bound is fixed before the appends, so 3 decks become 6 and no copy is
            // copied again.
            currentDeckIdx = currentDeckIdx;
            string s = string.Empty;
            s += "------------------------------\n";
            s += "デッキデータ\n";

            // 現在のデッキデータを変更用に保持しておく
            for( int i = 0, size = deckDataList.Count; i < size; i++ ) {
                DeckData data = deckDataList[ i ];
                s += "Deck[ " + i + " ]\n" + "フォーメーション: " + data.formationId + "\n";
                s += "--- 選手データ ---\n";
                // 置き換え対象用のデータを作成
                var temp = new DeckData();
                temp.userDeckId = data.userDeckId;
                temp.userId = data.userId;
                temp.deckNo = data.deckNo;
                temp.formationId = data.formationId;
                temp.offenseDeffense = data.offenseDeffense;
                temp.offenseLR = data.offenseLR;
                temp.offenseStyle = data.offenseStyle;
                temp.defenseStyle = data.defenseStyle;
                temp.defenseLine = data.defenseLine;
                temp.supervisionOrder1 = data.supervisionOrder1;
                temp.supervisionOrder2 = data.supervisionOrder2;
                temp.supervisionOrder3 = data.supervisionOrder3;
                temp.leaderUserCardId = data.leaderUserCardId;
                temp.cornerKickUserCardId = data.cornerKickUserCardId;
                temp.freeKickUserCardId = data.freeKickUserCardId;
                temp.penaltyKickUserCardId = data.penaltyKickUserCardId;
                temp.playerDataList = new List<DeckPlayerData>();
                foreach( var p in data.playerDataList ) {
                    s += string.Format( "idx: {0} id: {1} isBench: {2} isGK: {3} pos: {4}\n", p.idx, p.userCardId, p.isBench, p.isGoalKeeper, p.position.ToString() );
                    var playerData = new DeckPlayerData( p );
                    temp.playerDataList.Add( playerData );
                }
                deckDataList.Add( temp );
                s += "------------------\n";
            }
            s += "------------------------------\n";
            DisplayInGameData();
        }

        private void SetFormationMaster() {
            // Keeps a reference to the model's formation list; OnFormationChangeCallBack searches
            // it by Id.
            formations = model.formations;
        }

        private void SetSupervisionOrder() {
            svorderMasterList = new List< SupervisionOrderModel.Param >();
            for( int i = 0; i < model.supervisionOrders.Count; i++ ) {
                svorderMasterList.Add( model.supervisionOrders[ i ] );
            }
        }

        private void ClearInGamePlayData() {
            // Resets the index to 0 and empties the order, tactics and deck lists in place.
            currentDeckIdx = 0;
            supervisonOrderIdList.Clear();
            tacticsParamList.Clear();
            deckDataList.Clear();
        }

        public void DisplayInGameData() {
            // Builds a text dump of every deck's formation and slots in a local string.
            string s = "";
            s += "------------------------------\n";
            s += ">>>デッキデータ\n";
            for( int i = 0; i < deckDataList.Count; i++ ) {
                var data = deckDataList[ i ];
                s += "Deck[ " + i + " ]\n" + "フォーメーション: " + data.formationId + "\n";
                s += "--- 選手データ ---\n";
                foreach( var p in data.playerDataList ) {
                    s += string.Format( "idx: {0} id: {1} isBench: {2} isGK: {3} pos: {4}\n", p.idx, p.userCardId, p.isBench, p.isGoalKeeper, p.position.ToString() );
                }
                s += "------------------\n";
            }
            s += "------------------------------\n";
        }
        
        public bool OnBackKeyInQuest() {
            // Sends the back key to the innermost open layer: tactics dialog, then change list,
            // then organize mode, then card focus. Returns false when nothing took it.
            if( mTacticsSettingDialog != null ) {
                mTacticsSettingDialog.OnCloseButton();
                return true;
            } else if( mChangePlayerListDialog != null ) {
                mChangePlayerListDialog.OnBackButton();
                return true;
            } else if( IsOrganizeMenuActive() ) {
                OnBackButton();
                return true;
            } else if( mTeam.IsFocus() ) {
                OnBackPerson2View();
                return true;
            }
            return false;
        }

        public bool OnBackKeyLeague() {
            // Like the quest version, but it also covers the detail and list dialogs. While the
            // organize icons are still being built it takes the key without leaving organize mode.
            if( mTacticsSettingDialog != null ) {
                mTacticsSettingDialog.OnCloseButton();
                return true;
            } else if( mChangePlayerListDialog != null ) {
                mChangePlayerListDialog.OnBackButton();
                return true;
            } else if( IsOrganizeMenuActive() ) {
                if( mSetupOrganizeCoroutine == null ) {
                    OnBackButton();
                }
                return true;
            } else if( mPlayerDetailDialog != null ) {
                mPlayerDetailDialog.OnButtonBack();
                return true;
            } else if( mPlayerListDialog != null ) {
                mPlayerListDialog.OnButtonBack();
                return true;
            } else if( mTeam.IsFocus() ) {
                OnBackPerson2View();
                return true;
            }
            return false;
        }
    }
}
