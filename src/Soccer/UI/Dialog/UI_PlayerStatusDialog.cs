/*
 * Shows one player card's details in a dialog with three pages (main, sub, skill). Awake prepares
 * icons, hides the contents and wires swipes. Init asks CardDetail.Action for the card and, in its
 * callback, fills every page: stats, names, bond slots and their layout, action-skill entries,
 * passive abilities, profile, favorite state and a rendered character, then fades the contents in.
 * Paging, the big-card tween, favorites, training and ability popups then run from button handlers
 * that share mPageIdx, mUserCardId, mTextSkill_AbilityDescs, mSeq and legend. Awake must run
 * before Init, because Init fills the icon objects that Awake puts into mPlayerIcons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer;
using Soccer.UIScene;
using Soccer.Common;
using static Soccer.Common.AjaxDeckController;
using Soccer.Common.Util;
using JetBrains.Annotations;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// Close destroys the whole dialog GameObject, so one instance serves one Init and the owner
    /// makes a new one for another card.
    /// </summary>
    public class UI_PlayerStatusDialog : UI_DialogAbstract 
    {
        /// <summary>
        /// Values double as indexes into mPageList, so page objects must be ordered MAIN, SUB,
        /// SKILL there; SKILL is the upper bound used for right-paging.
        /// </summary>
        enum STATUS_PAGE
        {
            MAIN,
            SUB,
            SKILL,
            MAX
        }
        
        /// <summary>
        /// Kept from SetPlayerDetailData; its userCardId is forwarded to an open team dialog when
        /// the data is flagged new.
        /// </summary>
        private Soccer.UIScene.PlayerDetailData mPlayerDetailData;
        /// <summary>
        /// Set in Init's callback and passed as the card id to the favorite, training-data and
        /// training-button callbacks.
        /// </summary>
        private long mUserCardId;
        /// <summary>
        /// Current page, kept between MAIN and SKILL by the bound checks in OnButtonLeft and
        /// OnButtonRight.
        /// </summary>
        private STATUS_PAGE mPageIdx;
        /// <summary>
        /// Chooses which buttons Init shows and, for FRIEND, raises the legend overlay's priority
        /// in ShowLegendCard.
        /// </summary>
        private UI_PlayerListDialog.CALL_TYPE mCallType;
        /// <summary>
        /// Init overwrites this with the team id from the fetched model, so a value from InitTeamId
        /// only lasts until the detail callback runs.
        /// </summary>
        private int mUserTeamId;

        // カード部作成
        [SerializeField, NotNull] private List<GameObject> mPageList = null;
        /// <summary>
        /// Training button, shown only for the CLUB_VIEW call type.
        /// </summary>
        [SerializeField, NotNull] private GameObject mButtonTrainingObj = null;
        /// <summary>
        /// Favorite button parent; its On and Off children show the current state, and only one of
        /// them is active at a time.
        /// </summary>
        [SerializeField, NotNull] private GameObject mButtonFavorite = null;
        [SerializeField, NotNull] private GameObject mButtonFavoriteOn = null;
        [SerializeField, NotNull] private GameObject mButtonFavoriteOff = null;
        /// <summary>
        /// Card picture that gets a UI_PlayerCardController in Awake and is resized by the big-card
        /// open and close tweens.
        /// </summary>
        [SerializeField, NotNull] private GameObject mCardObject = null;
        /// <summary>
        /// Starts as placeholder rects from the scene; Awake swaps each entry for a cloned icon
        /// with the same size, pivot and position.
        /// </summary>
        [SerializeField, NotNull] private List<RectTransform> mPlayerIcons = null;
        /// <summary>
        /// Every controller here gets the card id in Init; Awake adds the one on mCardObject.
        /// </summary>
        private List<UI_PlayerCardController> mMediumPlayerPictureList;
        private UI_PlayerCardController mBigPlayerPicture;
        /// <summary>
        /// While set, the back button is routed to the training dialog instead of this dialog's
        /// back callback.
        /// </summary>
        private UI_PlayerTrainingDialog mPlayerTrainingDialog;
        [SerializeField, NotNull] private GameObject mButtonLeft = null;
        [SerializeField, NotNull] private GameObject mButtonLeftField = null;
        [SerializeField, NotNull] private GameObject mButtonRight = null;
        [SerializeField, NotNull] private GameObject mButtonRightField = null;
        /// <summary>
        /// Input blocker shown while the big card is open; its first child is the backdrop that is
        /// scaled between zero and one.
        /// </summary>
        [SerializeField, NotNull] private GameObject mTouchGuard = null;
        /// <summary>
        /// Duration in seconds shared by the open and close tweens of the big card and the legend
        /// overlay.
        /// </summary>
        private readonly float BIG_CARD_SHOW_DURATION = 0.25f;

        // ステータス
        [SerializeField, NotNull] private UI_StrongPointController mStrongPoint = null;
        /// <summary>
        /// The level, release and name text lists are filled in the same loop, bounded by the name
        /// list's count, so the first two need at least as many entries.
        /// </summary>
        [SerializeField, NotNull] private List<Text> mTextMain_PlayerLevels = null;
        [SerializeField, NotNull] private Text mTextMain_PlayerTotalPower = null;
        [SerializeField, NotNull] private List<Text> mTextMain_Releases = null;
        /// <summary>
        /// Star images lit in order, one per limit break; stars past LimitBreakCount keep the
        /// sprite they already had.
        /// </summary>
        [SerializeField, NotNull] private List<Image> mTextMain_LimitBreakStar1 = null;
        [SerializeField, NotNull] private Sprite mTextMain_LimitBreakStarOnImage = null;
        [SerializeField, NotNull] private List<Text> mTextMain_PlayerNames = null;
        /// <summary>
        /// These three lists are filled by index from GetParameterList results, so their order must
        /// match that parameter order.
        /// </summary>
        [SerializeField, NotNull] private List<Text> mTextListParam_Base = null;
        [SerializeField, NotNull] private List<Text> mTextListParam_Town = null;
        [SerializeField, NotNull] private List<Text> mTextListParam_Total = null;
        [SerializeField, NotNull] private Text mTextSkill_CapSkillTitle = null;
        [SerializeField, NotNull] private Text mTextSkill_CapSkillDesc = null;
        [SerializeField, NotNull] private GameObject mActSkillRoot = null;
        /// <summary>
        /// Template cloned once per action skill in Init and then deactivated.
        /// </summary>
        [SerializeField, NotNull] private GameObject mActSkillPrefab = null;
        /// <summary>
        /// Scrolling is enabled only when three or more action skills are listed.
        /// </summary>
        [SerializeField, NotNull] private ScrollRect mActSkillScroll = null;
        [SerializeField, NotNull] private RectTransform mActSkillScrRT = null;
        [SerializeField, NotNull] private RectTransform mActSkillBg = null;
        

        [SerializeField, NotNull] private Text mTextSkill_ActSkillTitle = null;
        [SerializeField, NotNull] private Text mTextSkill_ActSkillLevel = null;
        [SerializeField, NotNull] private Text mTextSkill_ActSkillDesc = null;
        [SerializeField, NotNull] private List<Text> mTextSkill_AbilityTitles = null;
        /// <summary>
        /// One description per passive slot in slot order, built fresh in Init and read by
        /// OnTapAbility with a zero-based slot index.
        /// </summary>
        private List<string> mTextSkill_AbilityDescs = null;

        [SerializeField, NotNull] private List<Image> mTextSkill_AbilityStar = null;
        /// <summary>
        /// A slot's button is made non-interactable when the card has that skill but the user has
        /// not unlocked it.
        /// </summary>
        [SerializeField, NotNull] private List<Button> mTextSkill_AbilityDescButton = null;
        [SerializeField, NotNull] private Sprite mTextSkill_AbilityStarOn = null;

        /// <summary>
        /// Objects of the ability description popup, shown together by OnTapAbility and hidden by
        /// OnTapAbilityOut.
        /// </summary>
        [ SerializeField,NotNull] private List<GameObject> mAbilityDescObjs = null;
        [SerializeField, NotNull] private Text mAbilityDesc_Desc = null;
        [SerializeField, NotNull] private Text mAbilityDesc_Title = null;
        [SerializeField, NotNull] private Text mTextSkill_AbilityDisableTitle = null;
        [SerializeField, NotNull] private Text mTextSkill_AbilityInputDesc = null;
        /// <summary>
        /// Receives a zero grid mask when the card has no action skill.
        /// </summary>
        [SerializeField, NotNull] private UI_StrongPointController mSkillArea = null;
        /// <summary>
        /// Heights for this and mAbilityBG are chosen in Init from the last slot that has a card
        /// skill.
        /// </summary>
        [SerializeField, NotNull] private RectTransform mStatusBG = null;
        [SerializeField, NotNull] private RectTransform mAbilityBG = null;

        [SerializeField, NotNull] private Text mTextDetail_PlayerName = null;
        [SerializeField, NotNull] private Text mTextDetail_Furigana = null;
        [SerializeField, NotNull] private Text mTextDetail_BirthDay = null;
        [SerializeField, NotNull] private Text mTextDetail_BirthPlace = null;
        [SerializeField, NotNull] private Text mTextDetail_Body = null;
        /// <summary>
        /// Loader object made in Init; Close calls RegistLoadChr.Close on it if present.
        /// </summary>
        private GameObject mLoadChr = null;
        private GameObject mDispChr = null;
        /// <summary>
        /// Shows the render texture of the display character created in Init.
        /// </summary>
        [SerializeField, NotNull] private RawImage mRawImage = null;
        /// <summary>
        /// Bond section objects, all hidden when the model has no equip data and all shown
        /// otherwise.
        /// </summary>
        [SerializeField, NotNull] private List<GameObject> mBondImages = null;
        [SerializeField, NotNull] private GameObject mPlayerBondTitle = null;
        /// <summary>
        /// One open or close icon per bond slot; this and mPlayerBondCards are indexed by slot, 0
        /// to 3.
        /// </summary>
        [SerializeField, NotNull] private List<Image> mPlayerBondIsOpens = null;
        [SerializeField, NotNull] private List<Image> mPlayerBondCards = null;
        [SerializeField, NotNull] private Sprite mPlayerBondOpenImage = null;
        [SerializeField, NotNull] private Sprite mPlayerBondCloseImage = null;
        [SerializeField, NotNull] private RectTransform mPlayerBondBaseWindow = null;
        [SerializeField, NotNull] private RectTransform mPlayerBondCardWindow = null;
        /// <summary>
        /// Layout numbers for the bond section; Init multiplies them by the count of open slots to
        /// size and place the windows and cards.
        /// </summary>
        [SerializeField] private float start_openicon = -160.0f;
        [SerializeField] private float margin_cardbase = 15.0f;
        [SerializeField] private float width_openicon = 30.0f;
        [SerializeField] private float width_equipcard = 85.0f;
        [SerializeField] private float width_bondbase_default = 90.0f;
        [SerializeField] private float width_cardbase_default = 10.0f;

        /// <summary>
        /// Outward callbacks assigned by the owner; this dialog only invokes them and never opens
        /// the next screen itself.
        /// </summary>
        public System.Action onBackCallBack = null;
        public System.Action<long> onChangeCallBack = null;
        public System.Action<long, bool> onConfirmSoldCallBack = null;
        /// <summary>
        /// Called with the card id and the new favorite state after the tap flips it.
        /// </summary>
        public System.Action<long, bool> onFavoriteCallBack = null;
        /// <summary>
        /// Asked for training data for the card; the dialog opens once this callback's continuation
        /// is invoked.
        /// </summary>
        public System.Action<long, System.Action<PlayerTrainingData>> OnGetPlayerTrainingData = null;
        public UI_DeckStatusDialog.onSubmitTraining OnSubmitTraining = null;
        public System.Action<long, int, int, System.Action<PlayerTrainingData>> OnSubmitLimitOver = null;
        public System.Action<long, int, int, System.Action<PlayerTrainingData>> OnSubmitEquipBreak = null;
        public UI_DeckStatusDialog.onButtonTrainingCallBack OnButtonTrainingCallBack = null;
        public UI_DeckStatusDialog.onCloseTrainingDialog OnCloseTrainingDialog = null;

        // タップ演出用
        Sequence mSeq = null;

        /// <summary>
        /// Stores the data and, for a new card, forwards the card id to an open UI_TeamDialog if
        /// one is in the scene.
        /// </summary>
        public void SetPlayerDetailData(PlayerDetailData data)
        {
            this.mPlayerDetailData = data;

            // 新規取得ダイアログを開いているならそっちに投げる
            if (data.isNew) 
            {
                // Searches the whole scene; nothing is forwarded when no team dialog exists.
                UI_TeamDialog dialog = GameObject.FindObjectOfType<UI_TeamDialog>();
                if (dialog != null) {
                    dialog.OnShowNewCardDetail(mPlayerDetailData.userCardId);
                }
            }
        }

        // 起動
        protected override void Awake()
        {
            base.Awake();

            // Starts on the main page until Init resets it again.
            mPageIdx = STATUS_PAGE.MAIN;

            mMediumPlayerPictureList = new List<UI_PlayerCardController>();

            // アイコンコピー
            GameObject prefIcon = Resources.Load(ResourceInfo.UI.Card.CreateIcon().path) as GameObject;

            // Contents start fully transparent and are faded in at the end of Init's callback, so
            // half-filled pages are not seen.
            Transform content = this.transform.FindChild("Contents");
            content.GetComponent<CanvasGroup>().alpha = 0.0f;

            // 紹介用カードと取得ダイアログにあるカードの作成
            mMediumPlayerPictureList.Add(mCardObject.AddComponent<UI_PlayerCardController>());

            // Each placeholder icon is cloned from the icon prefab under the same parent, then
            // hidden and replaced in the list by the clone.
            for (int index = 0, max = mPlayerIcons.Count; index < max; index++)
            {
                // カード（確認表示用と小カード）の作成
                GameObject newCardIcon = this.InstantiateChild(prefIcon, mPlayerIcons[index].parent.gameObject);
                RectTransform newCardRT = newCardIcon.GetComponent<RectTransform>();
                newCardIcon.AddComponent<UI_PlayerBaseController>();

                // Copying size, pivot and anchored position puts the clone exactly where the
                // placeholder was; the scale of 1.1 enlarges it slightly.
                newCardRT.sizeDelta = mPlayerIcons[index].sizeDelta;
                newCardRT.pivot = mPlayerIcons[index].pivot;
                newCardRT.anchoredPosition = mPlayerIcons[index].anchoredPosition;
                newCardRT.localScale = new Vector3(1.1f, 1.1f, 1.0f);

                mPlayerIcons[index].gameObject.SetActive(false);
                // Init later finds the UI_PlayerBaseController on these replaced entries to draw
                // the card icon.
                mPlayerIcons[index] = newCardRT;
            }

            // A swipe to the left sends -1 and a swipe to the right +1 to OnChangeInfo, which maps
            // them to the next and previous page.
            var swipe = base.gameObject.GetComponentInChildren<UI_SwipeController>();
            swipe.onSwipe = (bool is_left) =>
            {
                OnChangeInfo(is_left ? -1 : +1);
            };
        }

        /// <summary>
        /// Left empty; Init still calls it once the pages are filled.
        /// </summary>
        public override void Open()
        {
        }

        /// <summary>
        /// Releases the loaded character and the legend overlay before destroying the dialog
        /// object.
        /// </summary>
        public override void Close()
        {
            if (mLoadChr != null) {
                var regist_load_chr = mLoadChr.GetComponent<RegistLoadChr>();
                if (regist_load_chr != null) {
                    regist_load_chr.Close();
                }
            }

            this.CloseLegendCard();
            GameObject.Destroy(base.gameObject);
        }

        /// <summary>
        /// Stores the team id for icon drawing; Init replaces it with the team id from the detail
        /// model.
        /// </summary>
        public void InitTeamId(int user_team_id)
        {
            mUserTeamId = user_team_id;
        }

        // 選手詳細を作る
        public void Init(UI_PlayerListDialog.CALL_TYPE call_type, int userId, long userCardId, System.Action onSuccess = null)
        {
            // The detail request is asynchronous, and all filling happens in its callback;
            // onSuccess runs only after the dialog is fully built.
            CardDetail.Action(userId, userCardId, (CardDetail.Model.Param model) =>
            {
                // Unity's overloaded null check catches a dialog destroyed while the request was
                // in flight, so the callback does nothing then.
                if (this == null || this.gameObject == null) {
                    return;
                }

                this.mUserCardId = userCardId;

                // ページを元に戻す
                for (int index = 0, max = this.mPageList.Count; index < max; index++)
                {
                    // All pages are switched on while they are filled and all but MAIN are
                    // switched off again at the end.
                    mPageList[index].SetActive(true);
                }
                mPageIdx = STATUS_PAGE.MAIN;
                this.mCallType = call_type;

                // The fetched team id replaces any earlier one so icons draw with the card owner's
                // team.
                this.mUserTeamId = model.userCommon.TeamId;

                foreach (var mediumPlayerPicture in this.mMediumPlayerPictureList)
                {
                    mediumPlayerPicture.SetData(model.card.Id);
                }
                // Cards of type 1 also get a LegendCameraController overlay placed over the card
                // picture.
                if (model.card.CardType == 1) {
                    this.ShowLegendCard(model.card.Id);
                }

                for (int index = 0, max = this.mPlayerIcons.Count; index < max; index++)
                {
                    // Every cloned icon from Awake is drawn with the same team, model, rarity,
                    // type, position, name and uniform path.
                    this.mPlayerIcons[index].GetComponentInChildren<UI_PlayerBaseController>().SetCardIcon(mUserTeamId, model.person.ModelId, model.card.Rarity, model.card.CardType, model.person.Position, model.person.Name, model.uniformIconPath);
                }

                this.mStrongPoint.SetStrongPoint(model.card.GetStrongPoint());

                var totalList = model.userCardStatusTotal. GetParameterList();
                var baseList  = model.userCardStatusBase. GetParameterList();
                // The middle column comes from the total and base lists and is shown with a
                // leading plus sign.
                var townList  = UserCardStatusModel.Param.GetSubParameterList(totalList, baseList);

                // Each loop is bounded by its Text list, so the parameter lists must have at least
                // that many values.
                for (int index = 0; index < mTextListParam_Base.Count; index++) {
                    mTextListParam_Base[index].text = baseList[index].ToString();
                }
                for (int index = 0; index < mTextListParam_Town.Count; index++) {
                    mTextListParam_Town[index].text = "+" + townList[index].ToString();
                }
                for (int index = 0; index < mTextListParam_Total.Count; index++) {
                    mTextListParam_Total[index].text = totalList[index].ToString();
                }

                // With SpecialName "X" and name "Y" this gives "[X] Y"; with no special name it is
                // just "Y".
                string textMain_PlayerNames = string.IsNullOrEmpty(model.card.SpecialName) ? model.person.Name : ("[" + model.card.SpecialName + "] " + model.person.Name);
                for (int index = 0, max = mTextMain_PlayerNames.Count; index < max; index++) {
                    this.mTextMain_PlayerLevels[index].text = "Lv." + model.userCard.Level.ToString(); ;
                    this.mTextMain_Releases[index].text = model.team.Name + " (" + model.person.VersionId.ToString() + ")";
                    this.mTextMain_PlayerNames[index].text = textMain_PlayerNames;
                }
                // A LimitBreakCount of 2 lights stars 0 and 1.
                for (int index = 0; index < model.userCard.LimitBreakCount; index++) {
                    this.mTextMain_LimitBreakStar1[index].sprite = mTextMain_LimitBreakStarOnImage;
                }

                this.mTextMain_PlayerTotalPower.text = model.userCardStatusTotal.GetTotalPower().ToString();

                // 特殊技能 キャプテンスキル
                if (model.leaderSkill != null) {
                    this.mTextSkill_CapSkillTitle.text = model.leaderSkill.Name;
                    this.mTextSkill_CapSkillDesc.text = model.leaderSkill.Description;
                } else {
                    this.mTextSkill_CapSkillTitle.text = "無し";
                    this.mTextSkill_CapSkillDesc.text = string.Empty;
                }

                // 特殊技能 アクションスキル

                var actionSkills = new List<ActionSkillModelAbstract.Param>();
                // Kept in step with actionSkills so entry i of both describe one skill row.
                var actionSkillLevels = new List<int>();
                // With the dangle flag every dangle action skill is listed; otherwise the single
                // action skill, if any.
                if (model.actionSkillDangleFlg)
                {                  
                    for (int i = 0, max = model.dangleActionSkills.Count; i < max; i++)
                    {
                        actionSkills.Add(model.dangleActionSkills[i]); 
                    }
                }
                else if(model.actionSkill != null)
                {
                    actionSkills.Add(model.actionSkill);
                }
                
                // Stored levels are shown one higher, so ActionSkillLv 0 becomes "Lv.1"; the
                // card's own skills take their levels from the first five stored values in order.
                if (actionSkills.Count > 0) actionSkillLevels.Add(model.userCardStatusTotal.ActionSkillLv + 1);
                if (actionSkills.Count > 1) actionSkillLevels.Add(model.userCardStatusTotal.ActionSkillLv2 + 1);
                if (actionSkills.Count > 2) actionSkillLevels.Add(model.userCardStatusTotal.ActionSkillLv3 + 1);
                if (actionSkills.Count > 3) actionSkillLevels.Add(model.userCardStatusTotal.ActionSkillLv4 + 1);
                if (actionSkills.Count > 4) actionSkillLevels.Add(model.userCardStatusTotal.ActionSkillLv5 + 1);
                
                // No equip data means no bond section, and no equip skills are added to the list.
                if(model.userCardEquip == null)
                {
                    // ボンドカードがスキルを持っていない
                    for (int index = 0, max = mBondImages.Count; index < max; index++)
                    {
                        this.mBondImages[index].SetActive(false);
                    }
                }
                else
                {
                    // ボンドカードがスキルを持っていた

                    for (int index = 0, max = mBondImages.Count; index < max; index++)
                    {
                        this.mBondImages[index].SetActive(true);
                    }

                    // Number of open slots used for the layout math; it stays 1 unless slot 2, 3
                    // or 4 is open.
                    int cardNum = 1;
                    // Slot 0's open icon is enabled here before the slot count is checked.
                    int outCardNum = 0;

                    mPlayerBondIsOpens[outCardNum].enabled = true;
                    // With no open slots, slot 0 gets the closed image and then every bond card
                    // and slot icon is hidden.
                    if (model.userCardEquip.SlotNum == 0)
                    {
                        this.mPlayerBondIsOpens[outCardNum].sprite = mPlayerBondCloseImage;
                        
                        for (int index = 0, max = this.mPlayerBondCards.Count; index < max; index++)
                        {
                            this.mPlayerBondCards[index].gameObject.SetActive(false);
                        }
                        for (int index = 0, max = this.mPlayerBondIsOpens.Count; index < max; index++)
                        {
                            this.mPlayerBondIsOpens[index].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // Everything is hidden first so only slots below SlotNum are turned back
                        // on.
                        for (int index = 0, max = this.mPlayerBondCards.Count; index < max; index++)
                        {
                            this.mPlayerBondCards[index].gameObject.SetActive(false);
                        }
                        for (int index = 0, max = this.mPlayerBondIsOpens.Count; index < max; index++)
                        {
                            this.mPlayerBondIsOpens[index].gameObject.SetActive(false);
                        }

                        int icon_index = 0;
                        // Slot 0 opens when SlotNum is at least 1; an equipped card id above 0
                        // loads that card's picture into the slot.
                        if (model.userCardEquip.SlotNum > icon_index)
                        {
                            this.mPlayerBondIsOpens[icon_index].gameObject.SetActive(true);
                            this.mPlayerBondIsOpens[icon_index].enabled = true;
                            this.mPlayerBondIsOpens[icon_index].sprite = mPlayerBondOpenImage;
                            if (model.userCardEquip.equipCardId1 > 0)
                            {
                                mPlayerBondCards[icon_index].gameObject.SetActive(true);
                                mPlayerBondCards[icon_index].enabled = false;
                                mPlayerBondCards[icon_index].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(model.userCardEquip.equipCardId1));
                            }
                            
                            // Equip skills are appended after the card's own skills, each with its
                            // slot's level plus one, so both lists stay the same length.
                            if (model.userCardEquip.actionSkills1 != null)
                            {
                                for (int i = 0, max = model.userCardEquip.actionSkills1.Count; i < max; i++)
                                {
                                    actionSkills.Add(model.userCardEquip.actionSkills1[i]);
                                    actionSkillLevels.Add(model.userCardEquip.actionSkillLevel1 + 1);
                                }
                            }
                        } 

                        
                        // Slot 1 opens when SlotNum is at least 2; reaching it raises cardNum to
                        // 2.
                        icon_index = 1;
                        if (model.userCardEquip.SlotNum > icon_index)
                        {
                            this.mPlayerBondIsOpens[icon_index].gameObject.SetActive(true);
                            this.mPlayerBondIsOpens[icon_index].enabled = true;

                            cardNum = 2;
                            this.mPlayerBondIsOpens[icon_index].sprite = mPlayerBondOpenImage;
                            if (model.userCardEquip.equipCardId2 > 0)
                            {
                                mPlayerBondCards[icon_index].gameObject.SetActive(true);
                                mPlayerBondCards[icon_index].enabled = false;
                                mPlayerBondCards[icon_index].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(model.userCardEquip.equipCardId2));
                            }

                            if (model.userCardEquip.actionSkills2 != null)
                            {
                                for (int i = 0, max = model.userCardEquip.actionSkills2.Count; i < max; i++)
                                {
                                    actionSkills.Add(model.userCardEquip.actionSkills2[i]);
                                    actionSkillLevels.Add(model.userCardEquip.actionSkillLevel2 + 1);
                                }
                            }
                        }
                        
                        // Slot 2 opens when SlotNum is at least 3 and raises cardNum to 3.
                        icon_index = 2;
                        if (model.userCardEquip.SlotNum > icon_index)
                        {
                            this.mPlayerBondIsOpens[icon_index].gameObject.SetActive(true);
                            this.mPlayerBondIsOpens[icon_index].enabled = true;
                            cardNum = 3;
                            this.mPlayerBondIsOpens[icon_index].sprite = mPlayerBondOpenImage;
                            if (model.userCardEquip.equipCardId3 > 0)
                            {
                                mPlayerBondCards[icon_index].gameObject.SetActive(true);
                                mPlayerBondCards[icon_index].enabled = false;
                                mPlayerBondCards[icon_index].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(model.userCardEquip.equipCardId3));
                            }

                            if (model.userCardEquip.actionSkills3 != null)
                            {
                                for (int i = 0, max = model.userCardEquip.actionSkills3.Count; i < max; i++)
                                {
                                    actionSkills.Add(model.userCardEquip.actionSkills3[i]);
                                    actionSkillLevels.Add(model.userCardEquip.actionSkillLevel3 + 1);
                                }
                            }
                        }

                        // Slot 3 opens when SlotNum is at least 4 and raises cardNum to 4.
                        icon_index = 3;
                        if (model.userCardEquip.SlotNum > icon_index)
                        {
                            this.mPlayerBondIsOpens[icon_index].gameObject.SetActive(true);
                            this.mPlayerBondIsOpens[icon_index].enabled = true;
                            cardNum = 4;
                            this.mPlayerBondIsOpens[icon_index].sprite = mPlayerBondOpenImage;
                            if (model.userCardEquip.equipCardId4 > 0)
                            {
                                mPlayerBondCards[icon_index].gameObject.SetActive(true);
                                mPlayerBondCards[icon_index].enabled = false;
                                mPlayerBondCards[icon_index].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(model.userCardEquip.equipCardId4));
                            }

                            if (model.userCardEquip.actionSkills4 != null)
                            {
                                for (int i = 0, max = model.userCardEquip.actionSkills4.Count; i < max; i++)
                                {
                                    actionSkills.Add(model.userCardEquip.actionSkills4[i]);
                                    actionSkillLevels.Add(model.userCardEquip.actionSkillLevel4 + 1);
                                }
                            }
                        }
                        // With default values and cardNum 2: 90 + 30*2 + 15 + 85*2 + 10 = 345 for
                        // the base window width.
                        var base_width = width_bondbase_default + width_openicon * cardNum + margin_cardbase + width_equipcard * cardNum + width_cardbase_default;
                        this.mPlayerBondBaseWindow.sizeDelta = new Vector2(base_width, this.mPlayerBondBaseWindow.sizeDelta.y);
                        // The card window starts right after the open icons: -160 + 30*2 = -100
                        // for two slots.
                        this.mPlayerBondCardWindow.anchoredPosition = new Vector2(this.start_openicon + this.width_openicon * cardNum, this.mPlayerBondCardWindow.anchoredPosition.y);
                        // Card window width for two slots: 15 + 2*85 + 10 = 195.
                        var card_base_width = this.margin_cardbase + cardNum * this.width_equipcard + this.width_cardbase_default;
                        this.mPlayerBondCardWindow.sizeDelta = new Vector2(card_base_width, this.mPlayerBondCardWindow.sizeDelta.y);

                        // The first card's y is reused for every placed card so only x changes.
                        var eq_pos_y = this.mPlayerBondCards[0].gameObject.GetComponent<RectTransform>().anchoredPosition.y;

                        for (int index = 0, max =  this.mPlayerBondCards.Count;index < max; index++)
                        {
                            if (cardNum > index)
                            {
                                // Cards step right by one card width; with cardNum 2, card 0 sits
                                // at -160 + 60 + 15 = -85 and card 1 at 0.
                                this.mPlayerBondCards[index].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.start_openicon + this.width_openicon * cardNum + margin_cardbase + index * width_equipcard, eq_pos_y);
                            }
                        }
                    }
                }

                // Panel heights: one skill gives 265 and 155 with no scroll, two give 420 and 310,
                // three or more give 480 and 360 and enable scrolling.
                if (actionSkills.Count > 0)
                {
                    if (actionSkills.Count == 1)
                    {
                        mActSkillBg.sizeDelta = new Vector2(mActSkillBg.sizeDelta.x, 265);
                        mActSkillScrRT.sizeDelta = new Vector2(mActSkillScrRT.sizeDelta.x, 155);
                        mActSkillScroll.enabled = false;
                    }
                    else if (actionSkills.Count == 2)
                    {
                        mActSkillBg.sizeDelta = new Vector2(mActSkillBg.sizeDelta.x, 420);
                        mActSkillScrRT.sizeDelta = new Vector2(mActSkillScrRT.sizeDelta.x, 310);
                        mActSkillScroll.enabled = false;
                    }
                    else
                    {
                        mActSkillBg.sizeDelta = new Vector2(mActSkillBg.sizeDelta.x, 480);
                        mActSkillScrRT.sizeDelta = new Vector2(mActSkillScrRT.sizeDelta.x, 360);
                        mActSkillScroll.enabled = true;
                    }

                    for (int i = 0, max = actionSkills.Count; i < max; i++)
                    {
                        // Each row is a new clone of the template, filled with name, level,
                        // description and grid mask, then parented under the skill root.
                        GameObject newSkill = GameObject.Instantiate(mActSkillPrefab);
                        newSkill.transform.FindChild("ActSkillName").GetComponent<Text>().text = actionSkills[i].Name;
                        newSkill.transform.FindChild("ActSkillLv").GetComponent<Text>().text = "Lv." + actionSkillLevels[i];
                        newSkill.transform.FindChild("ActSkillDesc").GetComponent<Text>().text = actionSkills[i].Description;
                        // PlayerGridArea is passed as a bit mask of the pitch areas the skill
                        // covers.
                        newSkill.GetComponentInChildren<UI_StrongPointController>().SetStrongPointBit(actionSkills[i].PlayerGridArea);
                        newSkill.GetComponent<RectTransform>().SetParent(mActSkillRoot.GetComponent<RectTransform>());
                        // SetParent keeps world position by default, so the local scale is set
                        // back to 1 after reparenting.
                        newSkill.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    }

                    // The template is hidden only after all clones are made, so the clones stay
                    // active.
                    mActSkillPrefab.SetActive(false);
                }
                else
                {
                    // Without any action skill the fixed title fields show the none text and the
                    // panel takes the single-skill height.
                    this.mTextSkill_ActSkillTitle.text = "無し";
                    this.mTextSkill_ActSkillLevel.text = string.Empty;
                    this.mTextSkill_ActSkillDesc.text = string.Empty;
                    this.mActSkillScroll.enabled = false;
                    this.mSkillArea.SetStrongPointBit(0);
                    mActSkillBg.sizeDelta = new Vector2(mActSkillBg.sizeDelta.x, 265);
                }
                               

                // 特殊技能 パッシブスキル 
                int openAbilityCount = 0;
                // Counts slots the card has; openAbilityCount counts those the user has unlocked.
                int totalAbilityCount = 0;
                // Zero-based index of the last slot where the card has a skill, unlocked or not;
                // it picks the panel height below.
                int lastOpenAbilityIndex = 0;
                // Stays true only when none of the six slots has a card skill.
                bool isAllUnLocked = true;
                // A description is appended for every slot, in slot order. An unopened or unowned
                // slot adds an empty string so the order is kept.
                mTextSkill_AbilityDescs = new List<string>();
                // Slots are numbered 1 to 6 for the id lookups, while the UI lists use
                // ability_index - 1.
                for (int ability_index = 1; ability_index <= 6; ability_index++)
                {
                    // The card's id says the slot exists; the user's id above 0 means it is
                    // unlocked and names the skill to show.
                    int cardSkillid = model.card.GetPasiveSkillId(ability_index);
                    int userSkillid = model.userCardStatusTotal.GetPasiveSkillId(ability_index);

                    if (cardSkillid > 0)
                    {
                        // カードが持つスキルがある
                        totalAbilityCount++;

                        if (userSkillid > 0)
                        {
                            // 解放済み
                            openAbilityCount++;

                            // Name and description are looked up by the user's skill id, so
                            // passiveSkills must contain every unlocked id.
                            string SkillName = model.passiveSkills[userSkillid].Name;
                            string SkillDesc = model.passiveSkills[userSkillid].Description;

                            this.mTextSkill_AbilityTitles[ability_index - 1].text = SkillName;
                            this.mTextSkill_AbilityDescs.Add(SkillDesc);
                            this.mTextSkill_AbilityStar[ability_index - 1].sprite = mTextSkill_AbilityStarOn;
                            this.mTextSkill_AbilityStar[ability_index - 1].SetNativeSize();
                        }
                        else
                        {
                            // 未解放
                            this.mTextSkill_AbilityDescButton[ability_index - 1].interactable = false;
                            // A locked slot shows the translated unopened label and adds an empty
                            // description to keep slot order.
                            this.mTextSkill_AbilityTitles[ability_index - 1].text = Singleton<TextManager>.I.Translate(Lang.STAMEN_PLAYERDETAIL_ABILITY_UNOPEN);
                            this.mTextSkill_AbilityDescs.Add(string.Empty);
                        }

                        isAllUnLocked = false;
                        lastOpenAbilityIndex = ability_index - 1;
                    }
                    else
                    {
                        // カードが持たないスキルは非表示(演出に使うのでGameObjectを無効)
                        this.mTextSkill_AbilityStar[ability_index - 1].gameObject.SetActive(false);
                        this.mTextSkill_AbilityDescButton[ability_index - 1].gameObject.SetActive(false);
                        this.mTextSkill_AbilityTitles[ability_index - 1].text = string.Empty;
                        this.mTextSkill_AbilityDescs.Add(string.Empty);
                    }
                }

                // Gives -400/2 + 100 = -100 below, the y used by both page arrows.
                float statusAreaY = 400;

                if (isAllUnLocked)
                {
                    // When the card has no passive slots, the none text is shown; otherwise that
                    // label is hidden.
                    this.mTextSkill_AbilityDisableTitle.text = "無し";
                    this.mTextSkill_AbilityInputDesc.text = string.Empty;
                }
                else
                {
                    this.mTextSkill_AbilityDisableTitle.enabled = false;
                }

                // Panel heights grow by 42 per pair of rows: last slot 0 or 1 gives 241 and 91,
                // slot 2 or 3 gives 283 and 133, slot 4 or 5 gives 325 and 175.
                if (lastOpenAbilityIndex < 2)
                {
                    mStatusBG.sizeDelta = new Vector2(mStatusBG.sizeDelta.x, 241);
                    mAbilityBG.sizeDelta = new Vector2(mAbilityBG.sizeDelta.x, 91);
                }
                else if (lastOpenAbilityIndex < 4)
                {
                    mStatusBG.sizeDelta = new Vector2(mStatusBG.sizeDelta.x, 283);
                    mAbilityBG.sizeDelta = new Vector2(mAbilityBG.sizeDelta.x, 133);
                }
                else
                {
                    mStatusBG.sizeDelta = new Vector2(mStatusBG.sizeDelta.x, 325);
                    mAbilityBG.sizeDelta = new Vector2(mAbilityBG.sizeDelta.x, 175);
                }

                statusAreaY = -1 * statusAreaY / 2 + 100;

                var leftButtonRT = mButtonLeft.GetComponent<RectTransform>();
                // Each arrow starts 290 from center and bobs out to 300 and back forever with a
                // one-second yoyo tween.
                leftButtonRT.anchoredPosition = new Vector2(-290, statusAreaY);
                leftButtonRT.DOAnchorPos(new Vector2(-300, statusAreaY), 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);

                var rightButtonRT = mButtonRight.GetComponent<RectTransform>();
                rightButtonRT.anchoredPosition = new Vector2(290, statusAreaY);
                rightButtonRT.DOAnchorPos(new Vector2(300, statusAreaY), 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);

                // 各種詳細
                this.mTextDetail_PlayerName.text = model.person.Name;
                this.mTextDetail_Furigana.text = model.person.KanaName;
                this.mTextDetail_BirthDay.text = model.person.BirthDayString;
                this.mTextDetail_BirthPlace.text = model.person.Prefecture;
                // Height 180 and weight 75 give "180cm / 75kg".
                this.mTextDetail_Body.text = (string.Format("{0}cm / {1}kg", model.person.Height, model.person.Weight));

                // お気に入り
                if (model.userCard.IsFavorite == 1)
                {
                    mButtonFavoriteOn.SetActive(true);
                    mButtonFavoriteOff.SetActive(false);
                }
                else
                {
                    mButtonFavoriteOn.SetActive(false);
                    mButtonFavoriteOff.SetActive(true);
                }

                //呼び出しごとでの表示制御
                switch (mCallType)
                {
                    case UI_PlayerListDialog.CALL_TYPE.STATUS_VIEW:　// 他プレイヤーの選手を見る部屋
                        this.mButtonFavorite.gameObject.SetActive(false);
                        this.mButtonTrainingObj.SetActive(false);
                        break;
                    case UI_PlayerListDialog.CALL_TYPE.CLUB_VIEW: // マイチームの選手カードを見る部屋
                        this.mButtonFavorite.gameObject.SetActive(true);
                        this.mButtonTrainingObj.SetActive(true);
                        break;
                    case UI_PlayerListDialog.CALL_TYPE.CLUB_ORGANIZE: // マイチームの選手どれにしようかって見る部屋
                        this.mButtonFavorite.gameObject.SetActive(true);
                        this.mButtonTrainingObj.SetActive(false);
                        break;
                    case UI_PlayerListDialog.CALL_TYPE.SELL: // 選手売却部屋
                        this.mButtonFavorite.gameObject.SetActive(false);
                        this.mButtonTrainingObj.SetActive(false);
                        break;
                    // Friend registration also sets the system flag on the base dialog before
                    // hiding both buttons.
                    case UI_PlayerListDialog.CALL_TYPE.FRIEND: // フレンド登録機能
                        this.SetIsSystem(true);
                        this.mButtonFavorite.gameObject.SetActive(false);
                        this.mButtonTrainingObj.SetActive(false);
                        break;
                }

                // On MAIN this hides the left arrow and shows the right one.
                this.UpdateStatusView();

                // 最初に表示されるのはMAINのみ
                for (int index = 1; index < this.mPageList.Count; index++)
                {
                    mPageList[index].SetActive(false);
                }
                this.mButtonLeft.SetActive(false);
                this.mButtonLeftField.SetActive(false);

                Transform contentsRoot = this.transform.FindChild("Contents");
                // The contents hidden in Awake fade in over 0.3 seconds once everything is filled.
                contentsRoot.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f);

                // チビキャラを出す
                mLoadChr = new GameObject();
                // The loader renders one model and hands it to the display object that owns the
                // render texture.
                var chr_load_chr = mLoadChr.AddComponent<RegistLoadChr>();
                chr_load_chr.SetSingleModelSystem();

                mDispChr = new GameObject();
                var chr_disp_chr = mDispChr.AddComponent<RegistDispChr>();
                // The display camera is moved to z -2.8 before its texture is shown in mRawImage.
                chr_disp_chr.ChangeCamZ(-2.8f);

                mLoadChr.GetComponent<RegistLoadChr>().AddDispChr(chr_disp_chr);
                mRawImage.texture = chr_disp_chr.GetRenderTexture();
                // Loading the person's model starts only after the display object is registered
                // with the loader.
                chr_load_chr.SetInfo(0, model.person);

                this.Open();

                // The caller learns the dialog is ready only after the detail request has returned
                // and filled every page.
                if (onSuccess != null)
                {
                    onSuccess();
                }
            });
        }

        //ページ送り
        private void UpdateStatusView()
        {
            // SUB (1) shows both arrows; SKILL (2) hides the right one; MAIN (0) hides the left
            // one.
            int page = (int)mPageIdx;
            mButtonLeft.SetActive(page > 0);
            mButtonLeftField.SetActive(page > 0);
            mButtonRight.SetActive(page < (int)STATUS_PAGE.SKILL);
            mButtonRightField.SetActive(page < (int)STATUS_PAGE.SKILL);
        }

        /// <summary>
        /// 戻るボタン。
        /// </summary>
        public void OnButtonBack()
        {
            // An open training dialog gets the back press first, so one press closes only the
            // topmost screen.
            if (mPlayerTrainingDialog != null)
            {
                mPlayerTrainingDialog.OnBackButton();
            }
            else
            {
                Action.CallOnce(ref onBackCallBack);            
            }
        }

        /// <summary>
        /// Lets the owner trigger the same back callback without a button press.
        /// </summary>
        public void CallBackCallBack()
        {
            Action.CallOnce(ref onBackCallBack);
        }

        /// <summary>
        /// Positive direction pages back to the previous page and any other value pages forward.
        /// </summary>
        public void OnChangeInfo(int direction)
        {
            if (direction > 0)
            {
                this.OnButtonLeft(true);
            }
            else
            {
                this.OnButtonRight(true);
            }
        }

        /// <summary>
        /// Pages back one step: the old page slides right from 320 to 1220 and is deactivated when
        /// done, while the previous page slides in from -1220 to 320.
        /// </summary>
        public void OnButtonLeft(bool isPageSound)
        {
            if (mPageIdx > 0)
            {
                int oldPageIdx = (int)mPageIdx;
                GameObject oldObj = mPageList[oldPageIdx];
                RectTransform rectTransform = oldObj.GetComponent<RectTransform>();
                // Running tweens are stopped without completing, so a fresh slide does not fight
                // an earlier one on the same page.
                rectTransform.DOKill(false);
                rectTransform.anchoredPosition = new Vector2(320.0f, 0.0f);
                rectTransform.DOAnchorPos(new Vector2(1220.0f, 0.0f), 0.5f).OnComplete(() => {
                    oldObj.SetActive(false);
                });

                mPageIdx--;

                //SE
                if (isPageSound)
                {
                    Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
                }

                // ボタンを見えなくする
                mButtonLeft.SetActive(false);
                // All arrows stay hidden during the 0.5-second slide and come back in the
                // completion callback, which blocks taps mid-slide.
                mButtonRight.SetActive(false);
                mButtonLeftField.SetActive(false);
                mButtonRightField.SetActive(false);

                GameObject newObj = mPageList[(int)mPageIdx];
                newObj.SetActive(true);
                rectTransform = newObj.GetComponent<RectTransform>();
                rectTransform.DOKill(false);
                rectTransform.anchoredPosition = new Vector2(-1220.0f, 0.0f);
                rectTransform.DOAnchorPos(new Vector2(320.0f, 0.0f), 0.5f).OnComplete(() => {
                    // ボタンの表示は必要なものだけ表示する
                    if ((int)mPageIdx > 0)
                    {
                        mButtonLeft.SetActive(true);
                        mButtonLeftField.SetActive(true);
                    }
                    mButtonRight.SetActive(true);
                    mButtonRightField.SetActive(true);
                    // UpdateStatusView then corrects the arrows for the final page, for example
                    // hiding right on SKILL.
                    this.UpdateStatusView();
                });                
            }
        }

        /// <summary>
        /// Mirror of OnButtonLeft: the old page slides left to -1220 and the next page comes in
        /// from 1220 to 320.
        /// </summary>
        public void OnButtonRight(bool isPageSound)
        {            
            if (mPageIdx < STATUS_PAGE.SKILL)
            {
                int oldPageIdx = (int)mPageIdx;
                GameObject oldObj = mPageList[oldPageIdx];

                RectTransform rectTransform = oldObj.GetComponent<RectTransform>();
                rectTransform.DOKill(false);
                rectTransform.anchoredPosition = new Vector2(320.0f, 0.0f);
                rectTransform.DOAnchorPos(new Vector2(-1220.0f, 0.0f), 0.5f).OnComplete(() => {
                    oldObj.SetActive(false);
                });

                mPageIdx++;

                //SE
                if (isPageSound)
                {
                    Singleton<SoundUtil>.I.CallSysSE_ChangeDeck();
                }

                // ボタンを見えなくする
                mButtonRight.SetActive(false);
                mButtonLeft.SetActive(false);
                mButtonRightField.SetActive(false);
                mButtonLeftField.SetActive(false);

                GameObject newObj = mPageList[(int)mPageIdx];
                newObj.SetActive(true);
                rectTransform = newObj.GetComponent<RectTransform>();
                rectTransform.DOKill(false);
                rectTransform.anchoredPosition = new Vector2(1220.0f, 0.0f);
                // Arrows are restored after the slide, then UpdateStatusView hides the left arrow
                // on MAIN and the right arrow on SKILL.
                rectTransform.DOAnchorPos(new Vector2(320.0f, 0.0f), 0.5f).OnComplete(() => {
                    // ボタンの表示は必要なものだけ表示する
                    if (mPageIdx < STATUS_PAGE.SKILL)
                    {
                        mButtonRight.SetActive(true);
                        mButtonRightField.SetActive(true);
                    }
                    mButtonLeft.SetActive(true);
                    mButtonLeftField.SetActive(true);
                    this.UpdateStatusView();
                });
            }
        }

        /// <summary>
        /// お気に入りボタン をタップした。
        /// 反転したお気に入りを返す
        /// </summary>
        public void OnButtonFavorite(bool is_on)
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();
            if (is_on)
            {
                mButtonFavoriteOff.SetActive(true);
                mButtonFavoriteOn.SetActive(false);

                Action.Call(onFavoriteCallBack, mUserCardId, false);
            }
            else
            {
                mButtonFavoriteOn.SetActive(true);
                mButtonFavoriteOff.SetActive(false);

                Action.Call(onFavoriteCallBack, mUserCardId, true);
            }
        }

        /// <summary>
        /// Overlay made by ShowLegendCard for type 1 cards; hidden while the training dialog is
        /// open and destroyed by CloseLegendCard.
        /// </summary>
        LegendCameraController legend;

        /// <summary>
        /// 育成ボタン をタップした。
        /// 育成ダイアログを開く
        /// </summary>
        public void OnButtonTraining()
        {
            // 暗くする
            Singleton<UIManager>.I.UIFade.Out(() =>
            {
                    // After the screen has faded out, training data is requested; the dialog is
                    // built only when the data callback runs.
                    Action.Call(OnGetPlayerTrainingData, mUserCardId, (resultData) =>
                    {
                        if (legend != null)
                        {
                            legend.gameObject.SetActive(false);
                        }
                        // The new training dialog gets the data and the owner's submit callbacks,
                        // so this dialog does not handle training results itself.
                        mPlayerTrainingDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerTrainingDialog>(ResourceInfo.UI.TeamDialog.CreatePlayerTrainingDialog());
                        mPlayerTrainingDialog.playerTrainingData = resultData;
                        mPlayerTrainingDialog.onSubmitTraining = OnSubmitTraining;
                        mPlayerTrainingDialog.onSubmitLimitOver = OnSubmitLimitOver;
                        mPlayerTrainingDialog.onSubmitEquipBreak = OnSubmitEquipBreak;
                        // Closing training shows the legend overlay again and then notifies the
                        // owner.
                        mPlayerTrainingDialog.onCloseTrainingDialog = () =>
                        {
                            if (legend != null)
                            {
                                legend.gameObject.SetActive(true);
                            }
                            if (OnCloseTrainingDialog != null)
                            {
                                OnCloseTrainingDialog();
                            }
                        };

                        if (OnButtonTrainingCallBack != null)
                        {
                            OnButtonTrainingCallBack(mUserCardId);
                        }
                        
                        // The dialog is initialized and opened before the screen fades back in, so
                        // it appears already filled.
                        mPlayerTrainingDialog.Init();
                        mPlayerTrainingDialog.Open();
                        Singleton<UIManager>.I.UIFade.In();
                    });
            }, 0.12f);
        }

        /// <summary>
        /// ステータスアップボタン をタップした
        /// </summary>
        public void OnButtonSkillUp()
        {
        }

        /// <summary>
        /// 大カード切り替え
        /// 大カード表示演出
        /// </summary>
        public void OnButtonSmallPlayerImage()
        {
            // The guard blocks other input while the card is enlarged.
            mTouchGuard.SetActive(true);

            // A running open or close sequence is killed first so two tweens never drive the card
            // at once.
            if (mSeq != null)
            {
                mSeq.Kill();
                mSeq = null;
            }

            // The small card stops taking taps until the close tween completes.
            mCardObject.GetComponent<Graphic>().raycastTarget = false;
            RectTransform rectTransform = mCardObject.GetComponent<RectTransform>();
            mSeq = DOTween.Sequence();
            // Joined tweens run together: backdrop to full scale, card to 592x795 and moved to (0,
            // 140.5), all over BIG_CARD_SHOW_DURATION.
            mSeq.Append(mTouchGuard.transform.GetChild(0).DOScale(Vector3.one, BIG_CARD_SHOW_DURATION))
                                .Join(rectTransform.DOSizeDelta(new Vector2(592.0f, 795.0f), BIG_CARD_SHOW_DURATION))
                                .Join(rectTransform.DOAnchorPos(new Vector2(0.0f, 140.5f), BIG_CARD_SHOW_DURATION));

            // The legend overlay follows to the same center point at scale 4.3.
            if (legend != null) {
                legend.DoScaleAndMove(4.3f, new Vector2(0.0f, 140.5f), BIG_CARD_SHOW_DURATION, Ease.OutQuad);
            }
        }

        /// <summary>
        /// Only one overlay exists at a time; the FRIEND call type raises its priority from 32 to
        /// 42.
        /// </summary>
        public void ShowLegendCard(int cardid)
        {
            this.CloseLegendCard();
            int priority = 32;
            if (mCallType == UI_PlayerListDialog.CALL_TYPE.FRIEND) {
                priority = 32 + 10;
            }
            // Position (162, 320) and scale 1.95 match the small card's spot, which
            // OnButtonCloseBigCard returns to.
            legend = LegendCameraController.Create(cardid, new Vector2(162f, 320f), 1.95f, priority);
        }

        /// <summary>
        /// Destroys the overlay object and clears the field so later null checks skip it.
        /// </summary>
        public void CloseLegendCard()
        {
            if (legend != null) {
                GameObject.Destroy(legend.gameObject);
                legend = null;
            }
        }

        /// <summary>
        /// 大カード切り替え
        /// 大カード表示演出を戻す
        /// </summary>
        public void OnButtonCloseBigCard()
        {
            // Reverses the open tween: backdrop to zero, card back to 264.4x352.9 at (162, 320).
            Singleton<SoundUtil>.I.CallSysSE_Close();
            RectTransform rectTransform = mCardObject.GetComponent<RectTransform>();
            mSeq = DOTween.Sequence();
            mSeq.Append(mTouchGuard.transform.GetChild(0).DOScale(Vector3.zero, BIG_CARD_SHOW_DURATION))
                                .Join(rectTransform.DOSizeDelta(new Vector2(264.4f, 352.9f), BIG_CARD_SHOW_DURATION))
                                .Join(rectTransform.DOAnchorPos(new Vector2(162.0f, 320.0f), BIG_CARD_SHOW_DURATION))
                                .OnComplete(() =>
                                {
                                    // Only when the shrink finishes are the guard removed and card
                                    // taps enabled again.
                                    mTouchGuard.SetActive(false);
                                    mCardObject.GetComponent<Graphic>().raycastTarget = true;
                                });
            // The overlay returns to scale 1.95 at its creation position, in step with the card.
            if (legend != null) {
                legend.DoScaleAndMove(1.95f, new Vector2(162f, 320f), BIG_CARD_SHOW_DURATION, Ease.OutQuad);
            }
        }

        /// <summary>
        /// id is the zero-based slot index; the popup shows that slot's title text and the
        /// description stored in Init.
        /// </summary>
        public void OnTapAbility(int id)
        {
            Singleton<SoundUtil>.I.CallSysSE_Tap();

            for (int index = 0; index < mAbilityDescObjs.Count; index++)
            {
                mAbilityDescObjs[index].SetActive(true);
            }
            
            mAbilityDesc_Title.text = mTextSkill_AbilityTitles[id].text;
            mAbilityDesc_Desc.text = mTextSkill_AbilityDescs[id];
        }

        /// <summary>
        /// Returns early when the dialog is already destroyed or the popup list is missing, so it
        /// can be called late without error.
        /// </summary>
        public void OnTapAbilityOut(bool is_se) 
        {
            if (this == null || this.gameObject == null) {
                return;
            }
            if (mAbilityDescObjs == null) {
                return;
            }
            if (is_se) {
                Singleton<SoundUtil>.I.CallSysSE_Close();
            }

            for (int index = 0; index < mAbilityDescObjs.Count; index++)
            {
                // Each popup object is null-checked, so destroyed entries are skipped.
                if (mAbilityDescObjs[index] != null) {
                    mAbilityDescObjs[index].SetActive(false);
                }
            }
        }
    }
}
