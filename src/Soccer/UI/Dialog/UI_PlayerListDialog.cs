/*
 * Shows a paged grid of player cards that can be filtered and sorted, and lets the user pick
 * players to sell or to reorganise, reporting each choice to the owner through public delegate
 * fields. Init builds a fixed pool of card objects and keeps an unfiltered copy of the data.
 * SortPlayer filters and orders that copy into the displayed list, and UpdatePage pours one page
 * of it into the pool. The callType property selects the mode: ChangeUIView swaps buttons and
 * captions for it, and the card tap handler uses it to decide between toggling a selection and
 * forwarding the tap. Selling runs through one or two confirmation dialogs, with an extra warning
 * for high-rarity players, and callType and currentSortData must be set before Init and Open
 * because both read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UIScene;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// Derives from UI_DialogAbstract; Awake, Open and Close override its members, and the Update
    /// below reacts to swipes only while UIManager reports this dialog as the current one.
    /// </summary>
    public class UI_PlayerListDialog : UI_DialogAbstract
    {
        /// <summary>
        /// UI呼び出し先のタイプ
        /// </summary>
        public enum CALL_TYPE
        {
            STATUS_VIEW = 0,    // ステータス閲覧
            CLUB_VIEW,          // クラブ閲覧
            CLUB_ORGANIZE,      // クラブ編成
            CLUB_TRAINING,      // クラブ教育
            SELL,               // 選手放出
            FRIEND,             // フレンド

            // デッキ画面からの呼び出し（別名）
            TEAM = CLUB_VIEW,       // チーム画面
            QUEST = CLUB_ORGANIZE,  // クエスト出撃前
        }
        // 0:選手一覧　1:選手一覧（放出）2:選手編成 3:選手一覧（教育）
        private enum VIEW_TITLE_TYPE
        {
            /// <summary>
            /// Values follow the order in which Awake adds the title objects to mViewTitleList;
            /// ChangeUIView indexes that list with the literals 0 to 3 rather than these names.
            /// </summary>
            PLAYER_LIST = 0,
            SELL_LIST = 1,
            PLAYER_CHANGE = 2,
            PLAYER_TRAINING = 3,
        }


        /// <summary>
        /// Owner-supplied hooks. onConfirmChangeCallBack and onGetPlayerDetailData are invoked
        /// directly rather than through Util.Action.Call, so they must be assigned before the
        /// change button or a long press in sell mode is used.
        /// </summary>
        public System.Action onCloseCallBack;
        public System.Action<int, long> onClickPlayerIconCallback;
        public System.Action<long> onLongClickPlayerIconCallBack;
        /// <summary>
        /// Receives the ids to sell and a completion action; the confirmation dialogs wired below
        /// stay open until the owner runs that action, except on the final high-rarity path where
        /// the action is empty.
        /// </summary>
        public System.Action<List<long>, System.Action> onConfirmSellCallBack;
        public System.Action<List<long>> onConfirmChangeCallBack;
        public System.Action<long, bool> onFavoriteCallBack;
        public System.Action<long> onNewUpdateCallBack;
        public UI_DeckStatusDialog.onSubmitTraining onSubmitTraining;
        public System.Action<int, int, System.Action> onSubmitLimitOver;
        public System.Action<long, System.Action> onGetPlayerDetailData;
        public System.Action<long, System.Action> onGetPlayerTrainingData;

        /// <summary>
        /// Read by nearly every method; assigning it alone does not refresh the view, so mode
        /// switches go through the OnButton handlers, which also call ChangeUIView and UpdatePage.
        /// </summary>
        public UI_PlayerListDialog.CALL_TYPE callType { get; set; }

        /// <summary>
        /// Caps on how many cards can be checked at once: 30 in sell mode and 10 in organize mode;
        /// the counter's max label shows the cap for the current mode.
        /// </summary>
        private readonly int SELL_PLAYER_MAX = 30;
        private readonly int CHANGE_PLAYER_MAX = 10;

        /// <summary>
        /// Caution texts shown through UIManager dialogs; SELL_CONFIRMATION_MESSAGE takes the
        /// target text, a player count or a name, in its {0} slot.
        /// </summary>
        private readonly string LOCKED_CAUTION_MESSAGE         = "ロックしている選手は\n放出できません";
        private readonly string HIGH_RARITY_CAUTION_MESSAGE    = "とてもレア度の高い選手を\n放出しようとしています\nご注意ください";
        private readonly string HIGH_RARITY_FINAL_CAUTION_MESSAGE = "とてもレア度の高い選手を\n放出しようとしています\n本当に放出して\nよろしいですか？";
        private readonly string SELL_CONFIRMATION_MESSAGE      = "{0}\n放出してもよろしいですか？\n\n次のアイテムが獲得できます";

        /// <summary>
        /// Players with rarity at or above this value trigger the extra caution messages when
        /// checked for sale or sold from the status dialog.
        /// </summary>
        private readonly int BORDER_RARITY = 4;

        /// <summary>
        /// Position in this list is the slot index shared with mConvertItemNum,
        /// mConvertItemNumText, mConvertItems and the images set in Init; a card's convertItem is
        /// looked up here to find which slot its convertItemNum adds to, so the ids must stay in
        /// the same order as in Init.
        /// </summary>
        private readonly List<int> CONVERT_ITEM_ID_LIST = new List<int>() {
            19,   //逆A10
            20,   //逆A60
            21,   //逆A360
            22,   //逆A1440
            36,   //逆A4320
        };

        /// <summary>
        /// Cards per page and also the size of the card pool that Init creates; the pool is built
        /// once, so changing this value after Init leaves the pool and the paging out of step.
        /// </summary>
        public static int PLAYER_LIST_SHOW_NUM_MAX = 20;    // 一覧表示する選手数（横５・縦４）

        private int mCurrentDeckIdx;
        /// <summary>
        /// The list currently shown: the filtered, sorted result of SortPlayer that UpdatePage
        /// pages through.
        /// </summary>
        private List<PlayerListData>    mPlayerListDataList;
        /// <summary>
        /// Unfiltered source list; every refilter starts from it, so loosening a filter brings
        /// players back. Both lists hold the same PlayerListData objects, so a field changed
        /// through one list shows in the other.
        /// </summary>
        private List<PlayerListData> mPreSortedPlayerListDataList;
        public  SortData                currentSortData { get; set; }
        public  Dictionary<int, TeamModel.Param> teamData { get; set; }
        public  bool[]                  rarityData { get; set; }

        /// <summary>
        /// Zero-based page index; UpdatePage shows it plus one.
        /// </summary>
        private int                     mCurrentPage;
        /// <summary>
        /// Last valid page index, (count - 1) / PLAYER_LIST_SHOW_NUM_MAX with integer division: 0
        /// and 20 players both give 0, and 21 players give 1.
        /// </summary>
        private int                     mMaxPage;

        private GameObject              mPlayerListRoot;
        /// <summary>
        /// Pooled card controllers, one per on-screen slot; UpdatePage rebinds them to new data
        /// instead of creating new cards.
        /// </summary>
        private List<UI_PlayerSmallCardController>  mPlayerListIconList;
        private List<GameObject> mViewTitleList;
        private GameObject mViewTitlePanel;

        [SerializeField]
        private Text                    mTextNowPage;
        [SerializeField]
        private Text                    mTextMaxPage;

        [SerializeField]
        private Text                    mPlayerNum;
        [SerializeField]
        private Text                    mPlayerNumMax;

        /// <summary>
        /// Looked up by child name in Awake; ChangeUIView shows or hides each of these according to
        /// callType.
        /// </summary>
        private GameObject              mSellConfirmButton;
        private GameObject              mChangeSelectButton;
        private GameObject mGotoChangeButton;
        private GameObject mGotoListButton;
        private GameObject              mGotoSellButton;

        private GameObject              mButtonLeft;
        private GameObject              mButtonRight;

        private GameObject              mSellInfo;
        private GameObject              mChangeCaption;

        [SerializeField]
        private List<Text>              mConvertItemNumText;
        /// <summary>
        /// Running item total per slot for the checked cards, sized in Awake to match
        /// mConvertItemNumText.
        /// </summary>
        private List<int> mConvertItemNum;

        [SerializeField]
        private List<Image>             mConvertItemImages;
        [SerializeField]
        private List<GameObject> mConvertItems;

        /// <summary>
        /// Element 0 is the steady filter indicator and the rest pulse; see SetFilteredAnnounce.
        /// </summary>
        [SerializeField]
        private List<MaskableGraphic>   mFilteredAnnounceImages;

        [SerializeField]
        private Text                    mTextSellNum;
        [SerializeField]
        private Text                    mTextSellNumMax;
        /// <summary>
        /// User card ids checked in sell or organize mode; both modes share this list, so
        /// ResetSellData empties it when the mode changes through the list and change buttons.
        /// </summary>
        private List<long> mSelectedUserCardIdList;

        //クラブ選手閲覧ダイアログ
        private UI_PlayerStatusDialog   mPlayerDetailDialog;

        /// <summary>
        /// Last sell confirmation dialog opened; the closing callbacks read this field when they
        /// run, not when they were created.
        /// </summary>
        private UI_SellConfirmDialog    mSellConfirmDialog;

        /// <summary>
        /// Set by OnButtonSellConfirm when any checked card has rarity at or above BORDER_RARITY.
        /// </summary>
        private bool                    mInHighRarityPlayer;
        private int mUserTeamId = 0;
        public long                    changeTargetUserCardId { get; set; }

        /// <summary>
        /// Touch start position and a flag that a swipe is being measured; Update measures a
        /// release only if it saw the matching Began phase.
        /// </summary>
        private Vector2 mTouchPos;
        private float swipeDistance;
        private bool mIsTouching;

        /// <summary>
        /// Shown by UpdatePage when the displayed list is empty, including when filters hide every
        /// player.
        /// </summary>
        [SerializeField]
        private GameObject mEmptyText;
        [SerializeField]
        private List<Sprite> mSortTypeImageList;
        [SerializeField]
        private Image mSortTypeButtonImage;

        protected override void Awake()
        {
            base.Awake();

            // Minimum horizontal travel for a swipe, one eighth of the screen height: on a
            // 1920-pixel-tall screen this is 1920 / 16 * 2 = 240 pixels.
            swipeDistance = Screen.height / 16f * 2f;
            mPlayerListIconList = new List<UI_PlayerSmallCardController>();
            mViewTitleList = new List<GameObject>();
            mSelectedUserCardIdList = new List<long>();

            // These lookups use fixed child paths in the prefab, so a renamed child makes
            // FindChild return null and the following .gameObject throw.
            var content = transform.FindChild("Contents");
            this.mPlayerListRoot = content.FindChild("PlayerList").gameObject;
            this.mViewTitlePanel = content.FindChild("ViewTitlePlate").gameObject;
            // Added in VIEW_TITLE_TYPE order; ChangeUIView relies on indices 0 to 3 meaning list,
            // sell, change and training titles.
            this.mViewTitleList.Add(content.FindChild("ViewTitlePlate/PlayerList").gameObject);
            this.mViewTitleList.Add(content.FindChild("ViewTitlePlate/SellList").gameObject);
            this.mViewTitleList.Add(content.FindChild("ViewTitlePlate/PlayerChange").gameObject);
            this.mViewTitleList.Add(content.FindChild("ViewTitlePlate/PlayerTraining").gameObject);
            this.mSellConfirmButton = content.FindChild("ButtonSellConfirm").gameObject;
            this.mGotoListButton = content.FindChild("ButtonGotoList").gameObject;
            this.mGotoSellButton = content.FindChild("ButtonGotoSell").gameObject;
            this.mChangeSelectButton = content.FindChild("ButtonChangePlayers").gameObject;
            this.mGotoChangeButton = content.FindChild("ButtonChangeConfirm").gameObject;
            this.mSellInfo = content.FindChild("SellInfo").gameObject;
            this.mChangeCaption = content.FindChild("ChangeCaption").gameObject;

            mTextSellNum.text = "0";
            mTextSellNumMax.text = SELL_PLAYER_MAX.ToString();
            mButtonLeft  = content.FindChild("ButtonLeft").gameObject;
            mButtonRight = content.FindChild("ButtonRight").gameObject;

            // One total per text label; ResetSellData, OnButtonSellConfirm and the tap handler
            // loop or index with that count, so mConvertItems and CONVERT_ITEM_ID_LIST need at
            // least as many entries.
            mConvertItemNum = new List<int>();
            for (int i = 0; i < mConvertItemNumText.Count; i++)
            {
                mConvertItemNum.Add(0);
            }

            mEmptyText.SetActive(false);
        }

        public override void Open()
        {
            // Needs currentSortData to be set: shows whether any filter is on and picks the sort
            // button icon by the id that UI_PlayerSortDialog.GetSortTypeId returns.
            SetFilteredAnnounce(currentSortData, mFilteredAnnounceImages);

            mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId(currentSortData)];
        }

        public override void Close()
        {
            // Destroys the whole dialog object, so this instance cannot be reopened; showing the
            // list again needs a new instance.
            GameObject.Destroy(gameObject);
        }

        private void Update()
        {
            // Swipes count only while this is the top dialog, so a confirmation or status dialog
            // opened above it does not page the list underneath.
            if (Singleton<UIManager>.I.GetCurrentDialog() == this)
            {
                if (Input.touchCount == 1)
                {
                    // Frames with no touch or with several touches are ignored, and mIsTouching
                    // keeps its value through them.
                    Touch touch = Input.touches[0];
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            if (!mIsTouching)
                            {
                                mTouchPos = touch.position;
                                mIsTouching = true;
                            }
                            break;
                        case TouchPhase.Ended:
                            if (mIsTouching)
                            {
                                // A release counts as a swipe only if it moved more horizontally
                                // than vertically and at least swipeDistance: from (100, 500) to
                                // (400, 520) with a 240-pixel threshold gives diffX 300, which
                                // beats the vertical 20 and the threshold, and because diffX is
                                // positive it goes to the previous page.
                                float diffX = touch.position.x - mTouchPos.x;
                                float absX = Mathf.Abs(diffX);
                                if (absX > Mathf.Abs(touch.position.y - mTouchPos.y) && absX >= swipeDistance)
                                {
                                    Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
                                    if (diffX > 0f)
                                    {
                                        OnButtonLeft();
                                    }
                                    else
                                    {
                                        OnButtonRight();
                                    }
                                }
                                // Cleared after every release, swipe or not, so the next Began
                                // starts a fresh measurement.
                                mIsTouching = false;
                            }
                            break;
                    }
                }
            }
            else
            {
                // Drops a half-finished swipe when another dialog takes over, so a later release
                // is not measured against an old start point.
                mIsTouching = false;
            }
        }

        /// <summary>
        /// プレイヤーの初期化
        /// </summary>
        public void Init(int current_deck_idx, int user_team_id, List<PlayerListData> player_data_list, int playerSlotMax)
        {
            // Must run once, after callType and currentSortData are set: it loads the small-card
            // prefab, keeps the caller's list as the displayed list and a copy as the unfiltered
            // source, builds the card pool, then applies mode, filter and sort before showing page
            // 0.
            GameObject member_prefab = Resources.Load(ResourceInfo.UI.Card.CreateSmallCardHQ().path) as GameObject;

            mCurrentDeckIdx = current_deck_idx + 1;
            mUserTeamId = user_team_id;

            mPlayerListDataList = player_data_list;
            // The copy is the base for every later filter, so SortPlayer can replace
            // mPlayerListDataList without losing players.
            mPreSortedPlayerListDataList = new List<PlayerListData>(mPlayerListDataList);

            // 放出時のアイテム画像の設定
            mConvertItemImages[0].SetAssetBundleSprite(AssetBundleManager.Icon.Item(19, false));   // 逆A10
            // Together with the line above, fills the five item image slots in the same order as
            // CONVERT_ITEM_ID_LIST, since the tap handler writes totals to those same indices.
            mConvertItemImages[1].SetAssetBundleSprite(AssetBundleManager.Icon.Item(20, false));   // 逆A60
            mConvertItemImages[2].SetAssetBundleSprite(AssetBundleManager.Icon.Item(21, false));  // 逆A360
            mConvertItemImages[3].SetAssetBundleSprite(AssetBundleManager.Icon.Item(22, false));  // 逆A1440
            mConvertItemImages[4].SetAssetBundleSprite(AssetBundleManager.Icon.Item(36, false));  // 逆A4320

            mCurrentPage = 0;
            // Provisional; ProcSortPlayer below recomputes it from the filtered list. For 45
            // players, 44 / 20 = 2, so pages run 0 to 2 and the label shows 3.
            mMaxPage     = (player_data_list.Count-1) / PLAYER_LIST_SHOW_NUM_MAX;

            // コンテンツ制作
            for (int i = 0; i < PLAYER_LIST_SHOW_NUM_MAX; i++)
            {
                // Every pooled card starts hidden and routes taps and long presses back to this
                // dialog; UpdatePage activates only the slots that have data.
                GameObject clone_obj =
                    this.InstantiateChild(member_prefab, this.mPlayerListRoot);
                clone_obj.name = "PlayerCard";
                UI_PlayerSmallCardController player_small_card_controller =
                    clone_obj.GetComponent<UI_PlayerSmallCardController>();
                player_small_card_controller.onSelect = this.OnClickPlayerIconCallback;
                player_small_card_controller.SetChangeCount(true);
                UI_ButtonLongPressHandler button_long_press_handler =
                    clone_obj.GetComponent<UI_ButtonLongPressHandler>();
                button_long_press_handler.onLongClick = OnLongClickPlayerIconCallBack;

                mPlayerListIconList.Add(player_small_card_controller);
                clone_obj.SetActive(false);
            }

            // Shows the unfiltered total against the caller's slot limit, so filtering never
            // changes this count.
            mPlayerNum.text     = mPlayerListDataList.Count.ToString();
            mPlayerNumMax.text  = playerSlotMax.ToString();
            // Order matters: the selection is cleared before ChangeUIView sets up buttons for
            // callType, and ProcSortPlayer needs currentSortData to build the displayed list
            // before any page is drawn.
            ResetSellData();
            ChangeUIView();
            ProcSortPlayer();
            UpdatePage();
        }

        private void ResetSellData()
        {
            // Empties the selection and zeroes and hides every item total; the confirm buttons
            // that depend on the selection are not changed here.
            mSelectedUserCardIdList.Clear();
            mTextSellNum.text = 0.ToString();
            for (int i = 0; i < mConvertItemNumText.Count; i++)
            {
                mConvertItemNum[i] = 0;
                mConvertItemNumText[i].text = "0";
                mConvertItems[i].SetActive(false);
            }
        }

        private void ChangeUIView()
        {
            // The title plate shrinks to zero height over 0.1 s, swaps its title while flat and
            // grows back; titles exist only for CLUB_VIEW, SELL, CLUB_ORGANIZE and CLUB_TRAINING,
            // so other modes show an empty plate.
            mViewTitlePanel.GetComponent<RectTransform>().DOScale(new Vector3(1f, 0, 1f), 0.1f).OnComplete(()=> {
                mViewTitleList[0].SetActive(callType == CALL_TYPE.CLUB_VIEW);
                mViewTitleList[1].SetActive(callType == CALL_TYPE.SELL);
                mViewTitleList[2].SetActive(callType == CALL_TYPE.CLUB_ORGANIZE);
                mViewTitleList[3].SetActive(callType == CALL_TYPE.CLUB_TRAINING);
                mViewTitlePanel.GetComponent<RectTransform>().DOScale(Vector3.one, 0.1f);
            });

            mSellConfirmButton.SetActive(callType == CALL_TYPE.SELL);
            // A freshly shown confirm button starts disabled until a card is checked; the tap
            // handler enables it.
            if (mSellConfirmButton.activeInHierarchy)
            {
                mSellConfirmButton.GetComponentInChildren<Button>().interactable = false;
            }

            mGotoListButton.SetActive(callType == CALL_TYPE.SELL || callType == CALL_TYPE.CLUB_ORGANIZE);
            mGotoSellButton.SetActive(callType == CALL_TYPE.CLUB_VIEW);
            // SellInfo grows in from flat when entering sell mode. When leaving, it shrinks and is
            // hidden at the end of the tween, and callType is checked again at that moment, so a
            // quick return to sell mode leaves it visible.
            if (callType == CALL_TYPE.SELL)
            {
                mSellInfo.SetActive(callType == CALL_TYPE.SELL);
                RectTransform rectTransformForSell = mSellInfo.GetComponent<RectTransform>();
                rectTransformForSell.localScale = new Vector3(1f, 0f, 1f);
                rectTransformForSell.DOScale(Vector3.one, 0.1f);
            }
            else if (mSellInfo.activeSelf)
            {
                RectTransform rectTransformForSell = mSellInfo.GetComponent<RectTransform>();
                rectTransformForSell.localScale = Vector3.one;
                rectTransformForSell.DOScale(new Vector3(1f, 0, 1f), 0.1f).OnComplete(()=> {
                    mSellInfo.SetActive(callType == CALL_TYPE.SELL);
                });
            }
            
            // The change caption uses the same grow and shrink, but its shrink always hides it at
            // the end.
            if (callType == CALL_TYPE.CLUB_ORGANIZE)
            {
                mChangeCaption.SetActive(true);
                RectTransform rectTransformForSell = mChangeCaption.GetComponent<RectTransform>();
                rectTransformForSell.localScale = new Vector3(1f, 0f, 1f);
                rectTransformForSell.DOScale(Vector3.one, 0.1f);
            }
            else if (mChangeCaption.activeSelf)
            {
                RectTransform rectTransformForSell = mChangeCaption.GetComponent<RectTransform>();
                rectTransformForSell.localScale = Vector3.one;
                rectTransformForSell.DOScale(new Vector3(1f, 0, 1f), 0.1f).OnComplete(() => {
                    mChangeCaption.SetActive(false);
                });
            }
            
            // The counter block is shared: it counts checked cards in both sell and organize
            // modes, with the max label switched between the two caps.
            mTextSellNum.transform.parent.gameObject.SetActive(callType == CALL_TYPE.SELL || callType == CALL_TYPE.CLUB_ORGANIZE);
            if (callType == CALL_TYPE.SELL)
            {
                mTextSellNumMax.text = this.SELL_PLAYER_MAX.ToString();
            } else if (callType == CALL_TYPE.CLUB_ORGANIZE)
            {
                mTextSellNumMax.text = this.CHANGE_PLAYER_MAX.ToString();
            }

            mChangeSelectButton.SetActive(callType == CALL_TYPE.CLUB_VIEW);
            mGotoChangeButton.SetActive(callType == CALL_TYPE.CLUB_ORGANIZE);
            if (mGotoChangeButton.activeInHierarchy)
            {
                mGotoChangeButton.GetComponentInChildren<Button>().interactable = false;
            }
        }

        /// <summary>
        /// Replaces the data with a copy of the given list. With initIndex true, the page, page
        /// count and total are reset, the selection is cleared in sell and organize modes, and
        /// filter and sort are reapplied. With initIndex false, the page and selection stay, and
        /// UpdatePage shows the new list in the given order, without filter or sort, under the old
        /// page count.
        /// </summary>
        public void UpdatePlayerDataList(List<PlayerListData> player_data_list, bool initIndex = true)
        {
            mPlayerListDataList.Clear();
            mPlayerListDataList = new List<PlayerListData>(player_data_list);
            mPreSortedPlayerListDataList = new List<PlayerListData>(mPlayerListDataList);

            if (initIndex)
            {
                mCurrentPage = 0;
                mMaxPage = (player_data_list.Count - 1) / PLAYER_LIST_SHOW_NUM_MAX;
                mPlayerNum.text = mPlayerListDataList.Count.ToString();

                if (callType == CALL_TYPE.SELL)
                {
                    mSellConfirmButton.GetComponentInChildren<Button>().interactable = false;
                    ResetSellData();
                }
                if (callType == CALL_TYPE.CLUB_ORGANIZE)
                {
                    mGotoChangeButton.GetComponentInChildren<Button>().interactable = false;
                    ResetSellData();
                }

                ProcSortPlayer();
            }
            UpdatePage();
        }

        /// <summary>
        /// Updates every entry with that card id; entries are shared with the unfiltered list, so
        /// the change survives the next refilter. Order and filters are not reapplied; UpdatePage
        /// only redraws the marks and, in sell mode, the lock mask.
        /// </summary>
        public void UpdatePlayerFav(long user_card_id, bool isFav)
        {
            foreach (PlayerListData v in mPlayerListDataList)
            {
                if (v.userCardId == user_card_id)
                {
                    v.isFavorite = isFav;
                }
            }
            UpdatePage();
        }

        /// <summary>
        /// Same pattern as UpdatePlayerFav, but clears isNew on every entry with that card id.
        /// </summary>
        public void UpdatePlayerNew(long user_card_id)
        {
            foreach (PlayerListData v in mPlayerListDataList)
            {
                if (v.userCardId == user_card_id)
                {
                    v.isNew = false;
                }
            }
            UpdatePage();

        }

        private void UpdatePage()
        {
            // Rebinds the pooled cards to the current page without moving the pool: slot i shows
            // entry mCurrentPage * 20 + i, and slots past the end of the list are hidden.
            mTextNowPage.text = (mCurrentPage + 1).ToString();
            mTextMaxPage.text = (mMaxPage  + 1).ToString();

            {
                // Arrows are enabled only when there is more than one page; with a single page a
                // swipe still calls the page handlers, which wrap back to page 0.
                Button btn = mButtonLeft.GetComponentInChildren<Button>();
                if (btn != null) btn.interactable = (mMaxPage > 0);
                btn = mButtonRight.GetComponentInChildren<Button>();
                if (btn != null) btn.interactable = (mMaxPage > 0);
            }

            if (mPlayerListDataList.Count == 0)
            {
                mEmptyText.SetActive(true);
            } else
            {
                mEmptyText.SetActive(false);
            }

            int data_idx = 0;

            {
                // data_idx climbs on every pass while i climbs only after the skip, so entries of
                // earlier pages are passed over. On page 2 of 45 players, entries 0 to 39 are
                // skipped, slots 0 to 4 get entries 40 to 44, and slots 5 to 19 are hidden.
                for (int i = 0, dataCount = mPlayerListDataList.Count; i < PLAYER_LIST_SHOW_NUM_MAX; data_idx++)
                {
                    if (data_idx < mCurrentPage * PLAYER_LIST_SHOW_NUM_MAX)
                    {
                        // 前の選手
                        continue;
                    }

                    if (data_idx < dataCount)
                    {
                        // アイコン生成
                        mPlayerListIconList[i].gameObject.SetActive(true);
                        mPlayerListIconList[i].SetData(mPlayerListDataList[data_idx]);
                        mPlayerListIconList[i].SetDispParameter(
                            (UI_PlayerSortDialog.SORT_TYPE)currentSortData.sort_type);

                        mPlayerListIconList[i].SetInDeckAndEquip(
                            mPlayerListDataList[data_idx].in_deck, mPlayerListDataList[data_idx].isEquipped);
                        bool isFav = mPlayerListDataList[data_idx].isFavorite;
                        mPlayerListIconList[i].SetFavoriteMark(isFav);
                        bool isNew = mPlayerListDataList[data_idx].isNew;
                        mPlayerListIconList[i].SetNewMark(isNew);
                        mPlayerListIconList[i].SetCheckMarkEnable(true);
                        mPlayerListIconList[i].SetClickEnable(true);

                        // In sell mode, favorite (locked) players are masked and cannot be tapped,
                        // so they can never be checked for sale.
                        if (callType ==  CALL_TYPE.SELL) 
                        {
                            bool in_deck = mPlayerListDataList[data_idx].in_deck;
                            mPlayerListIconList[i].SetCheckMark(
                                mSelectedUserCardIdList.Exists(x => x == mPlayerListDataList[data_idx].userCardId));
                            mPlayerListIconList[i].SetInDeckAndEquip(in_deck, mPlayerListDataList[data_idx].isEquipped);
                            mPlayerListIconList[i].SetDisableMask(isFav);
                            mPlayerListIconList[i].SetClickEnable(!isFav);
                            mPlayerListIconList[i].SetNameColorBlack();
                        }
                        else if (callType == CALL_TYPE.CLUB_ORGANIZE)
                        {
                            // In organize mode every card is tappable except equipped ones; the
                            // check mark is rebuilt from the shared selection, so it survives page
                            // changes.
                            bool in_deck = mPlayerListDataList[data_idx].in_deck;
                            mPlayerListIconList[i].SetCheckMark(
                                mSelectedUserCardIdList.Exists(x => x == mPlayerListDataList[data_idx].userCardId));
                            mPlayerListIconList[i].SetClickEnable(true);
                            mPlayerListIconList[i].SetNameColorBlack();
                            if (mPlayerListDataList[data_idx].isEquipped)
                            {
                                mPlayerListIconList[i].SetClickEnable(false);
                            }
                        }
                        else
                        {
                            // Other modes clear any check mark, mask or tint left over from a
                            // previous mode.
                            mPlayerListIconList[i].SetCheckMark(false);
                            mPlayerListIconList[i].SetColorWhite();
                            mPlayerListIconList[i].SetDisableMask(false);
                            mPlayerListIconList[i].SetNameColorBlack();
                        }
                    }
                    else
                    {
                        // 存在しなければ
                        mPlayerListIconList[i].gameObject.SetActive(false);
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Opens the sell confirmation dialog with the message built around target and the parallel
        /// item id and count lists. The dialog is stored in mSellConfirmDialog, which the callbacks
        /// close later; a second call before closing replaces that reference.
        /// </summary>
        private void ShowFinalConfirmationSellDialog(System.Action confirm_callback,
                                                     System.Action cancel_callback,
                                                     List<int> convert_item_list,
                                                     List<int> convert_num_list,
                                                     string target)
        {
            var resource = ResourceInfo.UI.Common.CreateSellConfirmDialog();
            mSellConfirmDialog = Singleton<UIManager>.I.CreateDialog<UI_SellConfirmDialog>(resource, true);
            mSellConfirmDialog.message.text = string.Format(SELL_CONFIRMATION_MESSAGE, target);
            mSellConfirmDialog.SetCallback(confirm_callback, cancel_callback);
            mSellConfirmDialog.SetData(convert_item_list, convert_num_list);
            mSellConfirmDialog.Open();
        }

        /// <summary>
        /// Static and works on a copy, so the passed list keeps its order and members. Filtering
        /// removes players whose club, position, rarity, edition or skill category is switched off
        /// in sort_data, then sorts by sort_data.sort_type in the chosen direction.
        /// </summary>
        public static List<PlayerListData> SortPlayer(List<PlayerListData> list, SortData sort_data)
        {
            var sorted = new List<PlayerListData>(list);

            // フィルタリング関連

            // クラブ
            int idx;
            // Each pass removes one matching player and keeps idx until Find returns null, so all
            // players of a hidden club go before moving on. The flag index equals teamId, except
            // the last flag, which also covers negative ids and any id at or above its index: with
            // five flags, flag 4 off removes teamId 4, 7 and -1 alike.
            for (idx = 0; idx < sort_data.is_show_list.Count; )
            {
                if (sort_data.is_show_list[idx] == false)
                {
                    PlayerListData tmp = null;
                    var target_club_id = idx;
                    if (target_club_id != sort_data.is_show_list.Count - 1)
                    {
                        tmp = sorted.Find(x => x.teamId == target_club_id);
                    }
                    else
                    {
                        // インフィールドドンチャンでも対応できるようにゼロと以上を指定
                        tmp = sorted.Find(x => (x.teamId < 0 || x.teamId >= idx));
                    }
                    if (tmp != null)
                    {
                        sorted.Remove(tmp);
                    }
                    else
                    {
                        idx++;
                    }
                }
                else
                {
                    idx++;
                }
            }

            // ポジション
            for (var pos = 0; pos < sort_data.is_show_list_pos.Count; )
            {
                if (sort_data.is_show_list_pos[pos] == false)
                {
                    PlayerListData tmp = null;
                    // Position flags are zero-based while positionType starts at 1, so flag 0 off
                    // hides positionType 1.
                    var target_position = pos + 1;
                    tmp = sorted.Find(x => x.positionType == target_position);
                    if (tmp != null)
                    {
                        sorted.Remove(tmp);
                    }
                    else
                    {
                        pos++;
                    }
                }
                else
                {
                    pos++;
                }
            }

            // レアリティ
            for (var rarity_idx = 0; rarity_idx < sort_data.is_show_list_rarity.Count; )
            {
                if (sort_data.is_show_list_rarity[rarity_idx] == false)
                {
                    PlayerListData tmp = null;
                    // Same offset for rarity: flag 2 off removes rarity 3.
                    var target_rarity = rarity_idx + 1;
                    tmp = sorted.Find(x => x.rarity == target_rarity);
                    if (tmp != null)
                    {
                        sorted.Remove(tmp);
                    }
                    else
                    {
                        rarity_idx++;
                    }
                }
                else
                {
                    rarity_idx++;
                }
            }
            //エディション
            for (var target_year = 0; target_year < SortData.YearData.Count; )
            {
                if (!sort_data.is_show_list_year[target_year])
                {
                    PlayerListData tmp = null;
                    // Each flag maps to the edition value at that index in SortData.YearData; a
                    // positive edition removes that exact version, while a zero or negative entry
                    // acts as a catch-all that removes versions not listed in YearData at all.
                    var target_edition = SortData.YearData[target_year];
                    if (target_edition > 0)
                    {
                        tmp = sorted.Find(x => x.version == target_edition);
                    }
                    else
                    {
                        tmp = sorted.Find(x => SortData.YearData.Contains(x.version) == false);
                    }
                    
                    if (tmp != null)
                    {
                        sorted.Remove(tmp);
                    }
                    else
                    {
                        target_year++;
                    }
                }
                else
                {
                    target_year++;
                }
            }

            for (var pos = 0; pos < sort_data.is_show_list_pos.Count; )
            {
                if (sort_data.is_show_list_pos[pos] == false)
                {
                    PlayerListData tmp = null;
                    var target_position = pos + 1;
                    tmp = sorted.Find(x => x.positionType == target_position);
                    if (tmp != null)
                    {
                        sorted.Remove(tmp);
                    }
                    else
                    {
                        pos++;
                    }
                }
                else
                {
                    pos++;
                }
            }

            // 特技
            var categoryList = new List<int>(7);
            // Skill flag i stands for category i + 1; categoryList collects the shown categories,
            // and no player is removed here unless at least one flag is off.
            var removeSkillFlag = false;
            for (int i= 0, size = SortData.SkillData.Count; i < size; i++)
            {
                if (sort_data.is_show_list_skill[i])
                {
                    categoryList.Add(i+1);
                } else
                {
                    removeSkillFlag = true;
                }
            }
            if (removeSkillFlag)
            {
                var removeList = new List<PlayerListData>();
                for (int i = 0, size = sorted.Count; i < size; i++)
                {
                    // A player stays if any of its categories is shown, and one without categories
                    // stays only when flag 6 is on. With only flags 0 and 2 on, categoryList is
                    // {1, 3}: categories {2, 3} stay and {2} is removed.
                    var isRemove = true;
                    if (sorted[i].action_skill_categories.Count == 0)
                    {
                        if (sort_data.is_show_list_skill[6])
                        {
                            isRemove = false;
                        }
                    }
                    for (var j = 0; j < sorted[i].action_skill_categories.Count; j++)
                    {
                        for (int k = 0, jsize = categoryList.Count; k < jsize; k++)
                        {
                            if (categoryList[k] == sorted[i].action_skill_categories[j])
                            {
                                isRemove = false;
                                break;
                            }
                        }
                        if (!isRemove)
                        {
                            break;
                        }
                    }
                    if (isRemove)
                    {
                        removeList.Add(sorted[i]);
                    }
                }
                // Removal waits for this loop so the index loop above does not skip entries while
                // the list shrinks.
                for (int i = removeList.Count - 1; i >= 0; i--)
                {
                    sorted.Remove(removeList[i]);
                }
            }
            // ソートして返却
            switch (sort_data.sort_type)
            {
                // Every comparer returns only -1 or 1, and List.Sort is not stable, so players
                // with equal keys can come out in any order. A sort_type not listed here leaves
                // the filtered order unchanged.
                case (int)UI_PlayerSortDialog.SORT_TYPE.GET:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.getdate < y.getdate) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.getdate > y.getdate) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.LEVEL:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.level < y.level) ? -1 : 1);
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.level > y.level) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.RARITY:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.rarity < y.rarity) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.rarity > y.rarity) ? -1 : 1);
                    }

                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.LIMIT_OVER:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.limitBreakCount < y.limitBreakCount) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.limitBreakCount > y.limitBreakCount) ? -1 : 1);
                    }
                    break;
                    
                case (int)UI_PlayerSortDialog.SORT_TYPE.TOTAL:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.total_status < y.total_status) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.total_status > y.total_status) ? -1 : 1);
                    }
                    break;
                    
                case (int)UI_PlayerSortDialog.SORT_TYPE.OFFENSE:
                    if (sort_data.is_ascending)
                    {
                        // Stat sorts compare a fixed slot of player_parameter_list: 0 for OFFENSE
                        // through 5 for STAMINA, in the order of these cases.
                        sorted.Sort((x, y) => (x.player_parameter_list[0] < y.player_parameter_list[0]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[0] > y.player_parameter_list[0]) ? -1 : 1);
                    }
                    break;

                    
                case (int)UI_PlayerSortDialog.SORT_TYPE.DEFENSE:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[1] < y.player_parameter_list[1]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[1] > y.player_parameter_list[1]) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.TECHNIQUE:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[2] < y.player_parameter_list[2]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[2] > y.player_parameter_list[2]) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.SPEED:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[3] < y.player_parameter_list[3]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[3] > y.player_parameter_list[3]) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.POWER:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[4] < y.player_parameter_list[4]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[4] > y.player_parameter_list[4]) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.STAMINA:
                    if (sort_data.is_ascending)
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[5] < y.player_parameter_list[5]) ? -1 : 1);
                        
                    }
                    else
                    {
                        sorted.Sort((x, y) => (x.player_parameter_list[5] > y.player_parameter_list[5]) ? -1 : 1);
                    }
                    break;

                case (int)UI_PlayerSortDialog.SORT_TYPE.ACTIONSKILL:
                    if (sort_data.is_ascending)
                    {
                        
                        // Players with no skill category go after those with one in both
                        // directions; the rest compare only their first category.
                        sorted.Sort(delegate (PlayerListData x, PlayerListData y)
                        {
                            if (x.action_skill_categories == null || x.action_skill_categories.Count == 0)
                            {
                                return 1;
                            }
                            if (y.action_skill_categories == null || y.action_skill_categories.Count == 0)
                            {
                                return -1;
                            }
                            return (x.action_skill_categories[0] < y.action_skill_categories[0]) ? -1 : 1;
                        });
                        
                    }
                    else
                    {
                        sorted.Sort(delegate (PlayerListData x, PlayerListData y)
                        {
                            if (x.action_skill_categories == null || x.action_skill_categories.Count == 0)
                            {
                                return 1;
                            }
                            if (y.action_skill_categories == null || y.action_skill_categories.Count == 0)
                            {
                                return -1;
                            }
                            return (x.action_skill_categories[0] > y.action_skill_categories[0]) ? -1 : 1;
                        });
                    }
                    break;
            }

            return sorted;
        }

        /// <summary>
        /// Returns a copy sorted by rarity alone, highest first unless is_ascending; unlike
        /// SortPlayer it applies no filters.
        /// </summary>
        public static List<PlayerListData> SortRarity(List<PlayerListData> list, bool is_ascending = false)
        {
            var sorted = new List<PlayerListData>(list);

            // ソートして返却
            // 絞込み解除の際に同じ順番に充てるため、レアリティ限定の一時的な使用：新しい順0+古い順1=2
            if (is_ascending)
            {
                sorted.Sort((x, y) => (x.rarity < y.rarity) ? -1 : 1);
            }
            else
            {
                sorted.Sort((x, y) => (x.rarity > y.rarity) ? -1 : 1);
            }

            return sorted;
        }

        public static void SetFilteredAnnounce(SortData data, List<MaskableGraphic> images)
        {
            // images[0] is shown steadily while any filter is on, and every other image pulses its
            // alpha between 1 and 0.3 each second, looping forever. DOKill first stops an earlier
            // pulse so repeated calls do not stack tweens, and the list must have at least one
            // element.
            if (data.IsFiltered())
            {
                images[0].enabled = true;
                for(int i =1, size = images.Count; i < size; i++)
                {
                    images[i].DOKill();
                    images[i].enabled = true;
                    images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 1);
                    images[i].DOColor(new Color(images[i].color.r, images[i].color.g, images[i].color.b, 0.3f), 1f).SetLoops(-1, LoopType.Yoyo);
                }
            } else
            {
                ClearFilteredAnnounce(images);
            }
        }

        public static void ClearFilteredAnnounce(List<MaskableGraphic> images)
        {
            // Stops the pulses and restores alpha 1 before hiding, so the next SetFilteredAnnounce
            // starts from full opacity.
            images[0].enabled = false;
            for (int i = 1, size = images.Count; i < size; i++)
            {
                images[i].DOKill();
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 1);
                images[i].enabled = false;
            }
        }

        private void ProcSortPlayer()
        {
            // Rebuilds the displayed list from the unfiltered copy and goes back to page 0,
            // because the old page may no longer exist: 45 players filtered down to 12 give a last
            // page of 11 / 20 = 0.
            mPlayerListDataList = SortPlayer(mPreSortedPlayerListDataList, currentSortData);
            
            mCurrentPage   = 0;
            mMaxPage       = (mPlayerListDataList.Count-1) / PLAYER_LIST_SHOW_NUM_MAX;
            
            UpdatePage();
        }

        public void OnButtonBack()
        {
            // Hands closing to the owner; the dialog does not close itself here.
            Util.Action.CallOnce(ref this.onCloseCallBack);
        }

        public void OnSortMenu()
        {
            // Opens the sort dialog over this one with the current settings; backing out does
            // nothing, and confirming reapplies filter and sort through OnSortConfirmCallBack.
            var sortDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerSortDialog>(
                ResourceInfo.UI.DeckStatusDialog.CreatePlayerSortDialog(), true);
            sortDialog.onBack = () => { };
            sortDialog.onConfirmSort = (SortData data) => {
                OnSortConfirmCallBack(data);
            };

            sortDialog.Init(currentSortData, teamData, rarityData);
            sortDialog.Open();
        }

        private void OnSortConfirmCallBack(SortData data)
        {
            // Stores a new SortData built from the result instead of holding the sort dialog's
            // instance, then refreshes the icon and indicator before refiltering.
            currentSortData = new SortData(data);
            mSortTypeButtonImage.sprite = mSortTypeImageList[UI_PlayerSortDialog.GetSortTypeId(currentSortData)];
            SetFilteredAnnounce(currentSortData, mFilteredAnnounceImages);
            ProcSortPlayer();
        }

    

        public void OnButtonLeft()
        {
            // Wraps around: page 0 goes to the last page, so with mMaxPage 2 repeated presses
            // visit 0, 2, 1, 0.
            mCurrentPage--;
            if (mCurrentPage < 0) mCurrentPage = mMaxPage;
            UpdatePage();

        }

        public void OnButtonRight()
        {
            // Wraps the other way: moving past mMaxPage returns to page 0.
            mCurrentPage++;
            if (mCurrentPage > mMaxPage) mCurrentPage = 0;
            UpdatePage();

        }

        public void OnButtonSellConfirm()
        {
            // High rarity is checked only for checked ids still found in the displayed list; if
            // any reaches BORDER_RARITY, the two-step path in OnRarityCautionConfirmCallBack runs
            // instead.
            mInHighRarityPlayer = false;
            foreach (long id in mSelectedUserCardIdList)
            {
                long userCardId = id;
                PlayerListData data = mPlayerListDataList.Find(x => x.userCardId == userCardId);
                if (data != null)
                {
                    if (data.rarity >= BORDER_RARITY)
                    {
                        mInHighRarityPlayer = true;
                    }
                }
            }
            if (mInHighRarityPlayer)
            {
                OnRarityCautionConfirmCallBack();
            } else
            {
                // Builds parallel lists for the dialog: the item id and running total of each
                // slot, including slots whose total is zero.
                List<int> convert_item_list = new List<int>();
                List<int> convert_num_list = new List<int>();
                for (int i = 0, size = mConvertItemNumText.Count; i < size; i++)
                {
                    convert_item_list.Add(this.CONVERT_ITEM_ID_LIST[i]);
                    convert_num_list.Add(mConvertItemNum[i]);
                }
                // Confirming passes the selection to the owner with an action that closes the
                // confirmation dialog, which stays open until the owner calls it. The title uses
                // the counter text, so it carries the number of checked cards.
                ShowFinalConfirmationSellDialog(()=> {
                    Util.Action.Call(onConfirmSellCallBack, mSelectedUserCardIdList, () => {
                        mSellConfirmDialog.Close();
                    });
                }, () => {
                    mSellConfirmDialog.Close();
                }, convert_item_list, convert_num_list, $"選手を{mTextSellNum.text}人");
            }
        }
        public void OnButtonGotoChange()
        {
            // Passes the selection list object itself; ResetSellData clears that same object
            // later, so an owner that keeps it needs its own copy.
            onConfirmChangeCallBack(mSelectedUserCardIdList);
        }

        public void OnButtonChangeSelect()
        {
            // Enters organize mode with an empty selection, since sell and organize share the
            // checked list.
            callType = CALL_TYPE.CLUB_ORGANIZE;
            ResetSellData();
            ChangeUIView();
            UpdatePage();
        }

        public void OnButtonGotoList()
        {
            // Returns to plain club view, clearing any selection, and reports tutorial progress.
            callType = CALL_TYPE.CLUB_VIEW;
            ResetSellData();
            ChangeUIView();
            UpdatePage();
            Tutorial.TutorialProgress.FirstStamenPlayerList();
        }

        public void OnButtonGotoSell()
        {
            // Switches to sell mode, redraws buttons and cards for it, and reports tutorial
            // progress.
            callType = CALL_TYPE.SELL;
            ChangeUIView();
            UpdatePage();
            Tutorial.TutorialProgress.FirstStamenPlayerSell();
        }

        private void OnRarityCautionConfirmCallBack()
        {
            // Shows the same confirmation as a normal sale, but confirming closes it and asks
            // again with the final caution. Only Yes sells, and the completion action given to the
            // owner is empty because the confirmation dialog is already closed.
            List<int> convert_item_list = new List<int>();
            List<int> convert_num_list = new List<int>();
            for (int i = 0, size = mConvertItemNumText.Count; i < size; i++)
            {
                convert_item_list.Add(this.CONVERT_ITEM_ID_LIST[i]);
                convert_num_list.Add(mConvertItemNum[i]);
            }
            ShowFinalConfirmationSellDialog(() =>
            {
                mSellConfirmDialog.Close();
                Singleton<UIManager>.I.UIDialog.ShowYesNo(
                    HIGH_RARITY_FINAL_CAUTION_MESSAGE,
                    () =>
                    {
                        Util.Action.Call(onConfirmSellCallBack, mSelectedUserCardIdList,
                            () =>
                            {
                            });
                    },
                    () =>
                    {
                    });

            }, () =>
            {
                mSellConfirmDialog.Close();
            }, convert_item_list, convert_num_list, $"選手を{mTextSellNum.text}人");
        }

        private void OnClickPlayerIconCallback(UI_PlayerSmallCardController cmp)
        {
            // In sell and organize modes a tap toggles the card in the selection and moves its
            // convertItemNum into or out of the slot found from its convertItem; in every other
            // mode the tap goes to the owner with the user id and card id.
            long        user_card_id    = cmp.playerListData.userCardId;
            int userId = cmp.playerListData.userId;

            if (callType == CALL_TYPE.SELL || callType == CALL_TYPE.CLUB_ORGANIZE)
            {
                // Index into the item slots: a card with convertItem 20 and convertItemNum 3 adds
                // 3 to slot 1 and shows that slot's row.
                int convert_item_idx = CONVERT_ITEM_ID_LIST.FindIndex(x => x == cmp.playerListData.convertItem);
                if (mSelectedUserCardIdList.Exists(x => x == user_card_id)) {
                    Singleton<SoundUtil>.I.CallSysSE_Close();
                    mSelectedUserCardIdList.Remove(user_card_id);
                    cmp.SetCheckMark(false);

                    // On removal the row hides once its total drops to zero or below, and the
                    // label is clamped to 0 to 999.
                    mConvertItemNum[convert_item_idx] -= cmp.playerListData.convertItemNum;
                    if (mConvertItemNum[convert_item_idx] <= 0)
                    {
                        mConvertItems[convert_item_idx].SetActive(false);
                    }
                    mConvertItemNumText[convert_item_idx].text = Mathf.Clamp(mConvertItemNum[convert_item_idx], 0, 999).ToString();
                }
                else
                if ((callType == CALL_TYPE.SELL && mSelectedUserCardIdList.Count < SELL_PLAYER_MAX) ||
                    (callType == CALL_TYPE.CLUB_ORGANIZE && mSelectedUserCardIdList.Count < CHANGE_PLAYER_MAX))
                {
                    // A new check is taken only while under the mode's cap, so at the cap a tap on
                    // an unchecked card changes nothing. A high-rarity pick in sell mode shows a
                    // caution but is still checked.
                    if (cmp.playerListData.rarity >= BORDER_RARITY && callType == CALL_TYPE.SELL)
                    {
                        Singleton<UIManager>.I.UIDialog.Show(HIGH_RARITY_CAUTION_MESSAGE, null, null);
                    }
                    Singleton<SoundUtil>.I.CallSysSE_Tap();
                    mSelectedUserCardIdList.Add(user_card_id);
                    cmp.SetCheckMark(true);

                    mConvertItemNum[convert_item_idx] += cmp.playerListData.convertItemNum;
                    if (!mConvertItems[convert_item_idx].activeSelf && mConvertItemNum[convert_item_idx] > 0)
                    {
                        mConvertItems[convert_item_idx].SetActive(true);
                    }
                    mConvertItemNumText[convert_item_idx].text = mConvertItemNum[convert_item_idx].ToString();
                }

                // The counter and the mode's confirm button follow the selection size: enabled at
                // one or more checked cards, disabled at zero.
                mTextSellNum.text = mSelectedUserCardIdList.Count.ToString();
                if (callType == CALL_TYPE.SELL)
                {
                    mSellConfirmButton.GetComponentInChildren<Button>().interactable = (mSelectedUserCardIdList.Count > 0);
                } else if (callType == CALL_TYPE.CLUB_ORGANIZE)
                {
                    mGotoChangeButton.GetComponentInChildren<Button>().interactable = (mSelectedUserCardIdList.Count > 0);
                }
            }
            else
            {   
                //クラブでのタップでは他クラブでもカードを見られるように
                Singleton<SoundUtil>.I.CallSysSE_Tap();
                Util.Action.Call(onClickPlayerIconCallback, userId, user_card_id);
            }
        }

        private void OnLongClickPlayerIconCallBack(GameObject target)
        {
            // In sell mode a long press opens a status dialog that can sell or lock that one
            // player; its data is fetched through onGetPlayerDetailData first, and Init and Open
            // run only in that callback. The long press is then reported to the owner in every
            // mode, sell included.
            PlayerListData data = target.GetComponent<UI_PlayerSmallCardController>().playerListData;

            if (callType == CALL_TYPE.SELL)
            {
                var resource = ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog();
                mPlayerDetailDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(resource, true);
                mPlayerDetailDialog.InitTeamId(mUserTeamId);
                mPlayerDetailDialog.onBackCallBack = () => { mPlayerDetailDialog.Close(); };
                mPlayerDetailDialog.onConfirmSoldCallBack = OnSelectSellTargetCallBack;
                mPlayerDetailDialog.onFavoriteCallBack = OnFavoriteCallBack;
                onGetPlayerDetailData(data.userCardId, () => {
                    mPlayerDetailDialog.Init(CALL_TYPE.SELL, data.userId, data.userCardId);
                    mPlayerDetailDialog.Open();
                });
            }

            Util.Action.Call(onLongClickPlayerIconCallBack, data.userCardId);
        }

        private void OnSelectSellTargetCallBack(long user_card_id, bool is_favorite)
        {
            // Sell request from the status dialog for one player. A locked player gets only the
            // locked message. Otherwise the item lists hold every slot id with a count only at the
            // player's own item, so convertItem 21 with convertItemNum 2 gives counts 0, 0, 2, 0,
            // 0, and high rarity adds a caution whose acknowledgement opens the confirmation.
            PlayerListData pld = mPlayerListDataList.Find(x => x.userCardId == user_card_id);
            if (is_favorite)
            {
                Singleton<UIManager>.I.UIDialog.Show(LOCKED_CAUTION_MESSAGE, null, null);
            }
            else
            {
                bool is_high_rarity = (pld.rarity >= BORDER_RARITY ? true : false);
                List<int> convert_item_list = new List<int>();
                List<int> convert_num_list = new List<int>();
                for (int i = 0, size = CONVERT_ITEM_ID_LIST.Count; i < size; i++)
                {
                    convert_item_list.Add(this.CONVERT_ITEM_ID_LIST[i]);
                    convert_num_list.Add(pld.convertItem == CONVERT_ITEM_ID_LIST[i] ? pld.convertItemNum : 0);
                }
                List<long> sell_list = new List<long>();
                sell_list.Add(user_card_id);
                if (is_high_rarity)
                {
                    Singleton<UIManager>.I.UIDialog.Show(HIGH_RARITY_CAUTION_MESSAGE,
                        () => {
                            ShowFinalConfirmationSingleSellDialog(is_high_rarity, sell_list, convert_item_list, convert_num_list, pld.shortName);
                        }, null);
                }
                else
                {
                    ShowFinalConfirmationSingleSellDialog(is_high_rarity, sell_list, convert_item_list, convert_num_list, pld.shortName);
                }
            }
        }

        private void OnFavoriteCallBack(long user_card_id, bool is_favorite)
        {
            // Forwards lock changes from the status dialog; the list here is not changed by this
            // call.
            Util.Action.Call(onFavoriteCallBack, user_card_id, is_favorite);
        }

        private void ShowFinalConfirmationSingleSellDialog(bool is_high_rarity, List<long> sell_list, List<int> convert_item_list,
            List<int> convert_num_list, string player_name)
        {
            // Confirms selling one player named player_name. For high rarity, confirming closes
            // this dialog and asks the final Yes/No, and the owner's completion after Yes closes
            // the status dialog. Otherwise the sale goes straight to the owner, whose completion
            // closes both dialogs; cancel closes only the confirmation.
            ShowFinalConfirmationSellDialog(() =>
            {
                if (is_high_rarity)
                {
                    mSellConfirmDialog.Close();
                    Singleton<UIManager>.I.UIDialog.ShowYesNo(
                        HIGH_RARITY_FINAL_CAUTION_MESSAGE,
                        () =>
                        {
                            Util.Action.Call(onConfirmSellCallBack, sell_list,
                                () =>
                                {
                                    mPlayerDetailDialog.Close();
                                });
                        },
                        () =>
                        {
                        });
                }
                else
                {
                    Util.Action.Call(onConfirmSellCallBack, sell_list,
                        () =>
                        {
                            mSellConfirmDialog.Close();
                            mPlayerDetailDialog.Close();
                        });
                }
            }, () =>
            {
                mSellConfirmDialog.Close();
            }, convert_item_list, convert_num_list, $"{player_name}選手");
        }

        public void UpdataPlayerData(PlayerDetailData data)
        {
            // Updates the first entry with the matching card id in the unfiltered list, then
            // refilters and resorts, since the new data may move the player or hide it; this also
            // returns the view to page 0.
            foreach (PlayerListData ps in this.mPreSortedPlayerListDataList)
            {
                if (data.userCardId == ps.userCardId)
                {
                    ps.UpdateData(data);
                    break;
                }
            }
            this.ProcSortPlayer();
            this.UpdatePage();
            return;
        }
    }
}
