/*
 * Runs the gacha scene as a state machine on mStep0. InitGacha stores the server lists and picks a
 * cabinet. Update then steps through asset loading (AB_INIT), dialog setup (INIT) and an idle DEMO
 * step, and a draw moves through the GACHA_* steps in the other partial parts. Each load opens a
 * batch with LoadCollectInit, adds to it with LoadCollectAppend calls and starts it with
 * LoadCollectLoad while the step waits in ACT_WAIT; load callbacks then move the step on. The
 * pickup cards and character list used for a load are kept so DestroyGacha can release the same
 * bundles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.UI;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;

// ガシャのメインピクチャー
//
// ２種類
// ・通常ガチャ
// ・プレミアムガチャ



public partial class Gacha : MonoBehaviour
{
    /// <summary>
    /// Upper bound on pickup cards shown at once.
    /// </summary>
    private const int MAX_PICKUP_CARD = 11;
    /// <summary>
    /// Steps that Update dispatches on. DB_LOAD_WAIT breaks at once, and ACT_WAIT, RESULT and
    /// GACHA11 have no case at all, so in those steps the scene does nothing until a callback calls
    /// SetStep.
    /// </summary>
    public enum MainStep
    {
        DB_LOAD_WAIT,
        AB_INIT,
        INIT,
        DEMO,

        GACHA_AB_INIT,
        GACHA_INIT,
        GACHA,
		GACHA2,
        GACHA11,

        RESULT,
        ACT_WAIT,

    }

    // ----------------------------------------------
    private MainStep mStep0;
    /// <summary>
    /// Sub-step inside the current MainStep. The draw sequences use it as their own case number,
    /// and SetStep resets it to 0 unless told otherwise.
    /// </summary>
    private int mStep1;
    /// <summary>
    /// Timer shared by the draw sub-steps. Some steps count it up to a threshold; others set a wait
    /// into it and count down.
    /// </summary>
    private float mTimer1;

    private GachaCamera mCamScr;


    // ---------------------------------

    [SerializeField]
    private GachaConfig gachaConfig;

    [SerializeField]
    private GameObject effectFlashGo;
    [SerializeField]
    private GameObject effectFlash2Go;
    [SerializeField]
    private GameObject effectFlash2GGo;
    [SerializeField]
    private GameObject effectGacha01Go;
    [SerializeField]
    private GameObject effectGachaPlayerGoldGo;
    [SerializeField]
    private GameObject effectGachaPlayerNormalGo;
    [SerializeField]
    private GameObject effectGachaPlayerRainbowGo;
    [SerializeField]
    private GameObject[] effectGachaLegendPlayers;
    [SerializeField]
    private GameObject effectLightPillarGo;
    [SerializeField]
    private GameObject effectLightPillarGGo;
    [SerializeField]
    private GameObject effectCrystalGo;
    [SerializeField]
    private GameObject effectPillarGo;

    [SerializeField]
    private GameObject[] crystalModelsGo;
	[SerializeField]
	private Material[] cardKiraMat;
    /// <summary>
    /// Index 0 backs CardKiraMaterial and index 1 backs CardKiraUIMaterial, so the serialized array
    /// needs at least two entries.
    /// </summary>
    public Material CardKiraMaterial { get { return cardKiraMat[0]; } }
	public Material CardKiraUIMaterial { get { return cardKiraMat[1]; } }

    // ---------------------------------
    private GachaResultData mGachaResultData;

    [System.NonSerialized]
    public List<GachaCabinetModel.Param> mListGachaCabinets;
    [System.NonSerialized]
    public List<GachaCabinetModel.Param> mListSortedGachaCabinets;
    [System.NonSerialized]
    public Dictionary<int, GachaTicketModelAbstract.Param> mDicGachaTickets;
    [System.NonSerialized]
    public List<UserGachaTicketModelAbstract.Param> mListUserGachaTickets;
    [System.NonSerialized]
    public Dictionary<int, ActionSkillDangleModel.Param> mListActionSkillDangles;

    private List<UserCardModel.Param> mGachaResultUserCards;
    private List<CardModel.Param> mGachaResultCards;
    private List<PersonCustomModel.Param> mGachaResultPersons;

    /// <summary>
    /// Set true when a draw reply is stored in DrawGacha and cleared by ChangeCabinet. StepInit
    /// reads it to choose between the result dialog and the select dialog.
    /// </summary>
    private bool mIsDrawCacha;
    /// <summary>
    /// Ticket flag from the last draw call, passed on to the result dialog in StepInit.
    /// </summary>
    private bool mUseTicket;


    #region ゲームオブジェクト
    // ---
    private GameObject mGachaMainGo;
    public GameObject GachaMainGo { get { return this.mGachaMainGo; } }

    private GameObject mGachaGachaStoreGo;  
    private GameObject mGachaGacharPillarsGo;   
    private GameObject mGachaBgGo;  
    private GameObject mGachaPickupStoreGo; // ピックアップ選手
    public GameObject GachaPickupStoreGo { get { return this.mGachaPickupStoreGo; } }

    private GameObject mGachaResChrStoreGo; // 排出選手
    private GameObject mGachaResCrystals;   // 排出クリスタル
    private GameObject mGachaBkEffCamGo;    
    private GameObject mGachaChr3dCamGo;    

    //--
    private GameObject mTopEffFlashGo;

    private bool mIsLegendGacha;
    #endregion

    // ----------------------------------------------
    private List<PickupChr> mListPickupChr;
    public List<PickupChr> ListPickupChr { get { return this.mListPickupChr; } }

    // ---
    [System.NonSerialized]
    public int mCurrCabinetId;  // 表示しているガチャ機

    // -----------------------------

    private GachaConfig mGachaConfigScr;
    public GachaConfig GachaConfig { get { return this.mGachaConfigScr; } }

    bool m_GachaListFlg = false;//ガチャリスト取得チェックフラグ
    public bool GachaListFlg { get { return this.m_GachaListFlg; } }

    // -------------
    private GameObject mBallPr;
    private GameObject mBallGo;
    private GachaBall mBallScr;

    public GameObject GetBallPrefab() {
        return mBallPr;
    }
    public GachaBall GetBallScr() {
        return this.mBallScr;
    }
	
	private UI_GachaSelectDialog mGachaSelectDialog;
	private List<EventBannerData> event_banner_list;
	
    private bool mIsReady;
    private string mGachaInfoText = string.Empty;
    private Dictionary<int, GachaCabinetDescriptionIdModel.Param> m_CabinetDescriptionTextIds = null;
    private Dictionary<int, DescriptionTextModel.Param> m_DescriptionTextList = null;

    public Dictionary<int, LeaderSkillModel.Param> mLeaderSkills;
    public Dictionary<int, ActionSkillModel.Param> mActionSkills;
    public Dictionary<int, PassiveSkillModel.Param> mPassiveSkills;

	private int gachaBadgeId = 0;
	private long badgeExpiredTime = 0;

    /// <summary>
    /// Prefers the cabinet's own description, found by two lookups: cabinet id to text id, then
    /// text id to text. It falls back to the shared info text from InitGacha when either map is
    /// null or has no entry.
    /// </summary>
    public string GetGachaInfoText() {
        int cabinetId = this.mCurrCabinetId;
        if(m_CabinetDescriptionTextIds != null && m_CabinetDescriptionTextIds.ContainsKey(cabinetId)) {
            int textId = m_CabinetDescriptionTextIds[cabinetId].textId;

            if(m_DescriptionTextList != null && m_DescriptionTextList.ContainsKey(textId)) {
                var descriptionText = m_DescriptionTextList[textId].text;
                return descriptionText.ReplaceHTML();
            }
        }
        return mGachaInfoText.ReplaceHTML();
    }

    /// <summary>
    /// StepInit sets mIsReady once a dialog is up. While a load batch runs (ACT_WAIT) the scene
    /// reports not ready, even if the flag is still true from an earlier load.
    /// </summary>
    public bool IsReady() {
        if(mStep0 == MainStep.ACT_WAIT) {
            return false;
        }
        return mIsReady;
    }

    private void Awake()
    {
        // The main prefab may exist as a spawned clone or under its asset name, so both names are
        // tried. The camera and effect objects below are found under it.
        mGachaMainGo = GameObject.Find("GachaMain_prefab(Clone)");
        if (mGachaMainGo == null)
        {
            mGachaMainGo = GameObject.Find("GachaMain_prefab");
        }
        tapToNextScr.SetVisible(false);
        mCamScr = mGachaMainGo.transform.GetTargetTransformEq("Camera").GetComponent<GachaCamera>();
        mGachaBkEffCamGo = mGachaMainGo.transform.GetTargetTransformEq("ChrBkEffCam").gameObject;
        mGachaChr3dCamGo = mGachaMainGo.transform.GetTargetTransformEq("Chr3dCam").gameObject;
        mGachaConfigScr = this.gachaConfig;
    }

	public int GachaBadgeId {
		get { return this.gachaBadgeId; }
	}

	public long BadgeExpiredTime{
		get { return this.badgeExpiredTime; }
	}

    /// <summary>
    /// Stores the server data, picks the cabinet to show, and starts loading by moving to AB_INIT.
    /// Only cabinets with at least one card go into mListSortedGachaCabinets. Because the code
    /// reads that list's first entry, at least one such cabinet must exist.
    /// </summary>
    public void InitGacha(
        UserModel.Param user,
        List<GachaCabinetModel.Param> listGachaCabinets,
        Dictionary<int, LeaderSkillModel.Param> leaderSkills,
        Dictionary<int, ActionSkillModel.Param> actionSkills,
        Dictionary<int, PassiveSkillModel.Param> passiveSkills,
		List<EventBannerData> event_banner_list,
        Dictionary<int, GachaTicketModelAbstract.Param> gachaTickets,
        List<UserGachaTicketModelAbstract.Param> userGachaTickets,
        string gachaInfoText,
        Dictionary<int, GachaCabinetDescriptionIdModel.Param> cabinetDescriptionTextIds,
        Dictionary<int, DescriptionTextModel.Param> descriptionTextList,
        bool gachaListFlg ,
        Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles,
        int badgeId,
        long expiredTime
    )
    {
        // -----------
        mIsReady = false;
        m_GachaListFlg = gachaListFlg;
        gachaBadgeId = badgeId;
        badgeExpiredTime = expiredTime;

        // A null text keeps the previous info text instead of clearing it.
        if (gachaInfoText != null) { 
            mGachaInfoText = gachaInfoText; 
        }
        this.m_CabinetDescriptionTextIds = cabinetDescriptionTextIds;
        this.m_DescriptionTextList = descriptionTextList;

        // -----------
        // ガチャリストのオリジナル
        this.mLeaderSkills = leaderSkills;
        this.mActionSkills = actionSkills;
        this.mPassiveSkills = passiveSkills;
        this.mListActionSkillDangles = actionSkillDangles;


        // ガチャリスト
        mListGachaCabinets = listGachaCabinets;
        // リザルト用クリスタル
        mGachaResCrystals = new GameObject("GachaResCrystals");
        mGachaMainGo.SetChild(mGachaResCrystals);

        // A first pickup root is made here; StepAbInit destroys and recreates it on every load.
        mGachaPickupStoreGo = new GameObject("GachaPickupStore");
        mGachaMainGo.SetChild(mGachaPickupStoreGo);

        mDicGachaTickets = gachaTickets;
        mListUserGachaTickets = userGachaTickets;

        mListSortedGachaCabinets = new List<GachaCabinetModel.Param>();
        foreach(var cabinet in mListGachaCabinets) {
            if(cabinet.cards != null && 0 < cabinet.cards.Count) {
                mListSortedGachaCabinets.Add(cabinet);
            }
        }

        // A cabinet id left in the scene data is used once and then reset to 0. If that id is not
        // among the kept cabinets, the first kept cabinet is shown instead.
        if(DataManager.I.SceneData.SelectGachaCabinetId == 0) { 
            // 最初はリストの一番上
            mCurrCabinetId = mListSortedGachaCabinets[0].Id;
        } else {
            mCurrCabinetId = DataManager.I.SceneData.SelectGachaCabinetId;
            DataManager.I.SceneData.SelectGachaCabinetId = 0;

            bool found = false;
            foreach(var cab in mListSortedGachaCabinets) {
                if(cab.Id == mCurrCabinetId) {
                    found = true;
                }
            }
            if(!found) {
                mCurrCabinetId = mListSortedGachaCabinets[0].Id;
            }
        }
        SetStep(MainStep.AB_INIT);
		this.event_banner_list = event_banner_list;
    }

    /// <summary>
    /// Releases the last draw result's characters and textures first, then the pickup characters
    /// and large card bundles of the current cabinet, and finally every model and effect UI object.
    /// </summary>
    public void DestroyGacha()
    {
        UnloadDrawCharaAB();
        UnLoadCardAB();     
        // Unloads the same pickup set that StepAbInit loaded, as kept from that load.
        // When nothing was kept, the set is rebuilt from the current cabinet.
        var targetCabinet = GetTargetCabinet(mCurrCabinetId);

        var pickupCards = mLoadedPickupCards ?? GetDisplayPickupCards(targetCabinet);
        var charaLoadingList = mLoadedCharaLoadingList ?? GetCharaLoadDataList(targetCabinet, pickupCards);
        ChrModelManager.I.UnloadCharacter(charaLoadingList);

        for (int i = 0; i < pickupCards.Count; i++)
        {
            var info = AssetBundleManager.I.GetBundleInfoModel_CardLarge(pickupCards[i].Id);
            AssetBundleManager.I.Unload(info);
        }
        ReleaseUIEffect();
    }

    /// <summary>
    /// With MAX_PICKUP_CARD or more cards, takes every second card from a random start of 0 or 1
    /// and stops at 11 cards or at the end of the list. With 15 cards and start 1 this gives
    /// indices 1, 3, ..., 13, which is seven cards. With fewer cards the cabinet's own list is
    /// returned, not a copy. A null cabinet or card list gives an empty list.
    /// </summary>
    private List<CardModel.Param> GetDisplayPickupCards(GachaCabinetModel.Param cabinet)
    {
        var cards = new List<CardModel.Param>();
        if(cabinet == null || cabinet.cards == null) return cards;

        if (MAX_PICKUP_CARD <= cabinet.cards.Count)
        {
            var p = (UnityEngine.Random.Range(0f, 1f) < 0.5f) ? 0 : 1;
            for (int index = 0; index < MAX_PICKUP_CARD; index++)
            {
                cards.Add(cabinet.cards[p]);
                p += 2;
                if (cabinet.cards.Count <= p) break;
            }
        }
        else
        {
            cards = cabinet.cards;
        }

        return cards;
    }

    /// <summary>
    /// Builds one GachaTop load entry per card whose person is in the cabinet's person list, in
    /// card order. Cards without a matching person are dropped, so the result can be shorter than
    /// cards.
    /// </summary>
    private List<CharaLoadData> GetCharaLoadDataList(GachaCabinetModel.Param cabinet, List<CardModel.Param> cards)
    {
        var list = new List<CharaLoadData>();

        for (int i = 0, iMax = cards.Count; i < iMax; ++i)
        {
            var card = cards[i];
            var person = cabinet.persons.Find(m => m.Id == card.PersonId);
            if (person == null) continue;
            list.Add(CreateCharaLoadData(person, CharaLoadData.CharaAnimType.GachaTop));
        }
        return list;
    }

    /// <summary>
    /// Takes each card's loaded model from ChrModelManager group 0 at the card's index i, so it
    /// runs only after the pickup characters finish loading. Each model is named with its person
    /// id, put under the pickup root on layer 10, and given a GachaChr set up with the person's
    /// position, whether DominantFoot is 2, and the card id. Cards without a person or model are
    /// skipped.
    /// </summary>
    public List<PickupChr> CreatePickupChr(GachaCabinetModel.Param cabinet, List<CardModel.Param> cards)
    {
        var listPickupChr = new List<PickupChr>();
        for (int i = 0, iMax = cards.Count; i < iMax; ++i)
        {
            var card = cards[i];
            var person = cabinet.persons.Find(m => m.Id == card.PersonId);
            if (person == null) continue;
            var go = ChrModelManager.I.GetModel(0, i, false);
            if (go == null) continue;

            go.name = string.Empty + card.PersonId;
            mGachaPickupStoreGo.SetChild(go);

            go.transform.SetLayerNo(10);

            var scr = go.AddComponent<GachaChr>();
            scr.SetPlayerData(person.Position, person.DominantFoot == 2, card.Id);
            listPickupChr.Add(new PickupChr(cabinet.Id, card, person, scr));
        }
        return listPickupChr;
    }

    /// <summary>
    /// Only the select dialog counts as a dialog that can be backed out of.
    /// </summary>
    public bool IsBackableDialog() {
        var dialog = UIManager.I.GetCurrentDialog();
        if((dialog as UI_GachaSelectDialog) != null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Back is allowed only while idling in DEMO, with no draw request in flight, and with the
    /// select dialog on top. DrawGacha clears mIsGachaDrawEnd and StepInit sets it again.
    /// </summary>
    public bool IsBackOk() {
        if(mStep0 == MainStep.DEMO && mIsGachaDrawEnd && IsBackableDialog()) {
            return true;
        }
        return false;
    }

    void Update()
    {


        switch(mStep0)
        {
        // Waiting steps do nothing here; a load or fade callback calls SetStep to leave them.
        case MainStep.DB_LOAD_WAIT:
            break;

        case MainStep.AB_INIT:
            StepAbInit();
            break;

        case MainStep.INIT:        
            StepInit();
            break;

        case MainStep.DEMO:
            StepDemo();
            break;


        // -------------------
        // -->ガシャを引いた
        case MainStep.GACHA_AB_INIT:
            StepGachaAbInit();
            break;

        case MainStep.GACHA_INIT:
            StepGachaDrawInit();
            break;

        case MainStep.GACHA:
            StepGachaDraw();
            break;

		case MainStep.GACHA2:
			StepGachaDraw2();
			break;
        }
    }

    //-----------------------

    public void SetStep(MainStep step0, int step1 = 0)
    {
        // Setting a step also resets the sub-step, so each draw sequence starts from its case 0.
        mStep0 = step0;
        mStep1 = step1;
    }

    /// <summary>
    /// Linear search of the kept cabinets. Returns null when InitGacha hasn't run yet or when the
    /// id was filtered out.
    /// </summary>
    public GachaCabinetModel.Param GetTargetCabinet(int cabinetId)
    {
        if(mListSortedGachaCabinets == null) {
            return null;
        }

        foreach (var cab in mListSortedGachaCabinets)
        {
            if (cab.Id == cabinetId)
            {
                return cab;
            }
        }
        return null;
    }

    // -------------------

    private Dictionary<int, Texture2D> mDicPickupCards = new Dictionary<int, Texture2D>();

    /// <summary>
    /// Pickup card textures from the last StepAbInit, keyed by card id. The load callback replaces
    /// the whole dictionary, so ids missing from it return null.
    /// </summary>
    public Texture2D GetPickupCardTex(int id)
    {
        if (!mDicPickupCards.ContainsKey(id)) return null;
        return mDicPickupCards[id];
    }

    /// <summary>
    /// Legend card prefabs for the pickup set, replaced by the load callback in StepAbInit and
    /// handed out by GetGachaLegendCardPrefabs.
    /// </summary>
    private Dictionary<int, GameObject> mDicLegendCardPrefabs = new Dictionary<int, GameObject>();

	private void SetTopEffFlash(bool enable)
    {
        if (mTopEffFlashGo != null) { 
            mTopEffFlashGo.SetActive(enable);
        }
    }


    /// <summary>
    /// False from the moment DrawGacha is called until StepInit runs again; IsBackOk reads it.
    /// </summary>
    private bool mIsGachaDrawEnd = true;

    /// <summary>
    /// Set on every StepAbInit before any load starts.
    /// </summary>
    private List<CardModel.Param> mLoadedPickupCards;
    private List<CharaLoadData> mLoadedCharaLoadingList;


    // -----------------------
    void StepAbInit()
    {

        // Loads everything the selected cabinet needs in one collect batch: button sprites, ball,
        // background, sounds, model and effect UI, pickup characters, pickup card textures and
        // legend prefabs.
        var cabinet = GetTargetCabinet(mCurrCabinetId);

        // Legend mode is decided per cabinet here and changes cameras, animations and sounds for
        // the rest of the scene. IsLegendGacha can also rewrite ButtonId, which must happen before
        // LoadGachaButtonImgAB reads it below.
        mIsLegendGacha = IsLegendGacha(cabinet);


        // The top flash effect is made once; later loads only switch it back on.
        if (mTopEffFlashGo == null)
        {
            mTopEffFlashGo = Instantiate(effectFlashGo);

            this.gameObject.SetChild(mTopEffFlashGo);


        }
        else
        {
            SetTopEffFlash(true);
        }
        // ---

        var listPickupCards = GetDisplayPickupCards(cabinet);
        // The pickup pick is random, so these same lists go to every loader below and are stored
        // for DestroyGacha.
        var charaLoadingList = GetCharaLoadDataList(cabinet, listPickupCards);
        mLoadedPickupCards = listPickupCards;
        mLoadedCharaLoadingList = charaLoadingList;


        // The old pickup root is destroyed together with its models; CreatePickupChr fills the new
        // root when the characters finish loading.
        if (mGachaPickupStoreGo != null)
        {
            Destroy(mGachaPickupStoreGo);
        }
        mGachaPickupStoreGo = new GameObject("GachaPickupStore");
        mGachaMainGo.SetChild(mGachaPickupStoreGo);

		// Opens a new collect batch. Each LoadCollectAppend below adds to it, and nothing loads
		// until LoadCollectLoad at the end.
		AssetBundleManager.I.LoadCollectInit();


        AppendModelUIAssetBundle(cabinet);


        if (mGachaBgGo != null)
        {
            Destroy(mGachaBgGo);
        }

        mGachaBgGo = new GameObject("GachaBgStore");
        mGachaMainGo.SetChild(mGachaBgGo);

        LoadGachaButtonImgAB(cabinet.ButtonId, cabinet.gachas, () => { });


        {
            // The ball load is queued after the background root is rebuilt because its callback
            // parents the ball instance to mGachaBgGo.
            LoadGachaBallAB(1, () =>
            {
            });
        }

        LoadGachaBgAB(mGachaBgGo, cabinet.BackgroundId, () =>
        {
        });

        LoadGachaSound (mIsLegendGacha) ;

        // Models load under a temporary holder. The holder is destroyed once CreatePickupChr has
        // moved them into the pickup root.
        var tmpGo = new GameObject("ChrLoadBufGo");
        mGachaMainGo.SetChild(tmpGo);
        LoadPickupCharaFormAB(tmpGo, charaLoadingList, () =>
        {
             // This callback is what moves the scene from ACT_WAIT to INIT.
             mListPickupChr = CreatePickupChr(cabinet, listPickupCards);
            Destroy(tmpGo);

            SetStep(MainStep.INIT);
        });

        // Only one texture dictionary is made here; StepGachaAbInit builds the two-entry layout
        // that a draw needs.
        mListCardTextures.Clear();
        mListCardTextures.Add(new Dictionary<int, Texture2D>());

        LoadCardFromAB(listPickupCards, false, (result) => 
        {
            this.mDicPickupCards = result;
        });

        LoadLegendCardsAB(listPickupCards, (result) =>
        {
             this.mDicLegendCardPrefabs = result;
        });


        // Update does nothing until the pickup character callback sets INIT; the callback for the
        // whole batch only starts the BGM.
        SetStep(MainStep.ACT_WAIT);
		AssetBundleManager.I.LoadCollectLoad( (result)=>{
            SoundUtil.I.CallBgm("bgm_005");
        });
    }


    /// <summary>
    /// True when any gacha on the cabinet has Type 2. AppendModelUIAssetBundle then also loads the
    /// effect entries with count 6.
    /// </summary>
    private bool HasMulti6Gacha(GachaCabinetModel.Param cabinet){
        for(int i = 0;i<cabinet.gachas.Count;++i){
            if(cabinet.gachas[i].Type == 2){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Button id whose sprites were loaded last; GetGachaButton needs it to rebuild the same path
    /// keys.
    /// </summary>
    int m_btnId = -1;
    private readonly Dictionary<string, Sprite> mDicGachaButtons = new Dictionary<string, Sprite>();
    
    /// <summary>
    /// Returns null when no sprite was loaded for that type and retry flag.
    /// </summary>
    public Sprite GetGachaButton(int buttonType = 0, bool isRetry = false)
    {
        return mDicGachaButtons.GetValueOrNull(AssetBundleManager.Gacha.ButtonSprite(m_btnId, buttonType, isRetry));
    }

    /// <summary>
    /// Queues the normal and retry sprites for every gacha type on the cabinet; a type 4 gacha also
    /// queues the type 1 pair. The callback turns each bundle's first asset into a Sprite, wrapping
    /// a Texture2D with its full rect and a bottom-left pivot, and keys it by bundle path. Two
    /// gachas of the same type give the same path, and the ContainsKey check keeps only one sprite.
    /// </summary>
    private void LoadGachaButtonImgAB(int buttonId, List<GachaModelAbstract.Param> gachas, System.Action onResult)
    {
        m_btnId = buttonId;
		var loadList = new List<BundleInfoModel.Param>();
        var urlList = new List<string>();

        // Cleared before the load so GetGachaButton can't return a sprite from a previous cabinet.
        mDicGachaButtons.Clear();

        for (int i = 0; i < gachas.Count; i++)
        {
		        loadList.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Gacha.ButtonSprite(buttonId, gachas[i].Type, false)));
		        loadList.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Gacha.ButtonSprite(buttonId, gachas[i].Type, true)));

                if( gachas[i].Type == 4 )
                {
                    // 1回抽選のガシャ画像も利用する
                    loadList.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Gacha.ButtonSprite(buttonId, 1, false)));
                    loadList.Add(AssetBundleManager.I.GetBundleInfo(AssetBundleManager.Gacha.ButtonSprite(buttonId, 1, true)));
                }
        }

        // ロードリストを先にセットしておく
		AssetBundleManager.I.LoadCollectAppend(loadList, (ptrs) =>
		    {

                foreach (var info in loadList)
                {
                    // A bundle that didn't come back is skipped and leaves no sprite for that
                    // path.
                    if (ptrs.results.ContainsKey(info.Path) == false) continue;

                    var tempSp = ptrs.results[info.Path].LoadAll()[0];
                    Sprite sp;
                    if (tempSp is Sprite)
                    {
                        sp = (Sprite)tempSp;
                    }
                    else
                    {
                        var tempTx2d = tempSp as Texture2D;
                        sp = Sprite.Create(tempTx2d, new Rect(0, 0, tempTx2d.width, tempTx2d.height), Vector2.zero);
                    }
                    if (!mDicGachaButtons.ContainsKey(info.Path))
                    {
                        mDicGachaButtons.Add(info.Path, sp);
                    }
                }

		        onResult.Invoke();
            }, false);
    }

	/// <summary>
	/// Adds the jingle, and for legend cabinets the legend jingle too, to the sound collect list.
	/// StepAbInit calls it before the batch starts.
	/// </summary>
	private void LoadGachaSound(bool isLegendGacha)
	{
		SoundUtil.I.AddCollectSoundAppends( AssetBundleManager.Gacha.Jingle() );
		if (isLegendGacha) {
			SoundUtil.I.AddCollectSoundAppends ( AssetBundleManager.Gacha.LegendJingle() );
		}
	}

    /// <summary>
    /// Runs once after each load finishes. It shows the result dialog if a draw just ended, or the
    /// select dialog otherwise, then sets the cameras and idles in DEMO.
    /// </summary>
    void StepInit()
    {
        mIsGachaDrawEnd = true;

        SetBkEffCameraActive(true);
        SetChrCameraActive(true);

        SetTopEffFlash(true);

        if (mIsDrawCacha)
        {
            // DrawGacha後はmIsDrawCachaがtrueになっている

            // ガシャを引いたクリアコード

            HideUIEffectSet();

            // The sound depends on how many drawn cards had rarity 4 or more, as counted in
            // StepGachaDrawInit. Four or more plays one cue, 2 or 3 another, and 0 or 1 the
            // default. An 11-draw with three such cards plays se_adc_207.
            if (4 <= mGachaRare4Count)
            {
                SoundUtil.I.CallSound("se_adc_203");
            }
			else if (1 < mGachaRare4Count)
			{
				SoundUtil.I.CallSound("se_adc_207");
			}
            else
            {
                SoundUtil.I.CallSound("se_adc_202");
            }

            var dlg = UIManager.I.CreateDialog<UI_GachaResultDialog>(ResourceInfo.UI.GachaDialog.CreateGachaResultDialog(), true);
            UI_TutoProgGacha.Next();

            // Back returns to card selection: the result characters are destroyed, the result
            // crystals hidden and the pickup models shown again.
            dlg.onBackCallBack = () =>
            {
                dlg.Close();
                mGachaSelectDialog = UIManager.I.CreateDialog<UI_GachaSelectDialog>(ResourceInfo.UI.GachaDialog.CreateGachaSelectDialog(), true);
                if (mGachaResChrStoreGo != null) { Destroy(mGachaResChrStoreGo); }
                mGachaResCrystals.SetActive(false);
                ShowResultCrystal(-1);
                mGachaPickupStoreGo.SetActive(true);
                UI_TutoProgGacha.Next();

                UIManager.I.UIFade.In(() =>
                {
                    UIManager.I.SetDisplayFooter(true);
                    UIManager.I.SetDisplayHeader(true);
                }, 0.12f, 0f);
            };

            dlg.onBuyDiamondCallBack = (onComplete) =>
            {
                onComplete.Call(1000);
            };

            // Replay calls DrawGacha again with the gacha and button saved in the result data. The
            // result dialog closes only in the success callback; on error only the replay button
            // flag is set.
            dlg.onReplayGachaCallBack = () =>
            {
                dlg.StopReplayButton = true;

                DrawGacha(this.mGachaResultData.reply_gacha, this.mGachaResultData.button_id, false, () =>
                {

                    mGachaResCrystals.SetActive(false);
                    ShowResultCrystal(-1);

                    dlg.Close();
                    dlg.StopReplayButton = true;
                },
                    () =>
                    {
                        dlg.StopReplayButton = true;
                    });
            };
            dlg.Init(mGachaResultData, mUseTicket);
            dlg.Open();

            // Ready is set before the fade; the fade callback forces a garbage collection and
            // unloads unused assets after the draw's heavy loading.
            this.mIsReady = true;
            UIManager.I.UIFade.In(() =>
            {
                System.GC.Collect();
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }, 0.12f, 0f);
        }
        else
        {

            mGachaSelectDialog = UIManager.I.CreateDialog<UI_GachaSelectDialog>(ResourceInfo.UI.GachaDialog.CreateGachaSelectDialog(), true);

            UI_TutoProgGacha.Build();

            this.mIsReady = true;
            UIManager.I.UIFade.In(() =>
            {
                UIManager.I.SetDisplayFooter(true);
                UIManager.I.SetDisplayHeader(true);
            }, 0.12f);
            UI_TutoProgGacha.Next();
        }
        // ------

        SetSceneCamera(0, mIsLegendGacha);
        // The legend loop effect is on only for legend cabinets; StepGachaDrawInit turns it off
        // during a draw.
        SetLegendGachaLoopCameraEff(mIsLegendGacha);
        mCamScr.IsCameraActive = true;

        SetStep(MainStep.DEMO);
    }

    void StepDemo()
    {
    }

    // ----------

    private Dictionary<int, Texture2D> mDicCardTex = new Dictionary<int, Texture2D>();
	/// <summary>
	/// Caches by card number, including the dummy texture used when card/card{N} isn't in
	/// Resources, so a missing texture is looked up only once. StepGachaDrawInit clears this cache
	/// on every draw.
	/// </summary>
	public Texture2D GetCardTexture(int cardNo)
	{
        if (mDicCardTex.ContainsKey(cardNo)) return mDicCardTex[cardNo];
		var tex2d = Resources.Load<Texture2D>( "card/card" + cardNo );
		if (tex2d == null) {
		    tex2d = Resources.Load<Texture2D>("Gacha/dummy/dummy_player_card");
		}

		mDicCardTex.Add(cardNo, tex2d);
		return tex2d;
	}

    #region 描画系
    //  =====================================================================
    private CharaLoadData CreateCharaLoadData(PersonCustomModel.Param person, CharaLoadData.CharaAnimType type = CharaLoadData.CharaAnimType.Town)
    {

        // Position 4 uses CharaLoadDataGK and every other position uses CharaLoadDataPlayer, with
        // the same remaining arguments.
        CharaLoadData charaLoadingData = null;

        if (person.Position == 4)
        {
            charaLoadingData = new CharaLoadDataGK(person, 0, true, type);
        }
        else
        {
            charaLoadingData = new CharaLoadDataPlayer(person, 0, true, type);
        }

        return charaLoadingData;
    }

    // タッチ系

    private bool IsTouched()
    {
        // Any finger down counts, with no test of tap length or movement, so this fires on the
        // first frame of a touch.
        if (0 < Input.touchCount) return true;
        return false;
    }

    private Vector3 mTouchStartPos = Vector3.zero;
    private float mTouchStartTime = 0f;

    /// <summary>
    /// A tap is a touch that ends within 0.2 s of its Began frame and moved 10 pixels or less; the
    /// positions come from Input.mousePosition, not from the Touch. A touch that began at (100,100)
    /// and ended at (106,108) 0.15 s later moved exactly 10, so it counts. Only the Ended frame can
    /// return true, so callers must poll every frame to see both phases.
    /// </summary>
    private bool IsTap()
    {
        if (0 < Input.touchCount)
        {
            Touch t = Input.GetTouch(0);
            switch(t.phase)
            {
            case TouchPhase.Began:
                mTouchStartPos = Input.mousePosition;
                mTouchStartTime = Time.realtimeSinceStartup;
                return false;

            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                return false;
                
            case TouchPhase.Ended:

                Vector2 vec = mTouchStartPos - Input.mousePosition;
                float timer = Time.realtimeSinceStartup - mTouchStartTime;
                if (0.2f < timer) return false;
                if (10 < vec.magnitude) return false;

                // Reset so a later Ended without a fresh Began fails the 0.2 s test.
                mTouchStartPos = Vector3.zero;
                mTouchStartTime = 0f;
                return true;
            }
        }
        return false;
    }
    #endregion
}
