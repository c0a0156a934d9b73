/*
 * Plays the draw sequence after DrawGacha has stored a result. StepGachaAbInit loads the result
 * card textures, legend card prefabs and character models in one batch and moves to GACHA_INIT.
 * StepGachaDrawInit then builds, for each result card index, a card set with its animator, an
 * optional duplicate crystal, a hidden character and a ball, all kept in lists that follow
 * mGachaResultCards order. Normal cabinets run StepGachaDraw and legend cabinets StepGachaDraw2;
 * both are sub-step machines on mStep1 that play the balls, reveal cards one at a time, then fade
 * out, call InitResultData and return to INIT.
 */
using UnityEngine;
using System.Collections.Generic;

using Soccer.Common;
using Soccer.UI.Dialog;

public partial class Gacha : MonoBehaviour
{
    #region 演出用データ
    [SerializeField]
    private AnimationClip[] gachaBallAnimAry;
    [SerializeField]
    private GameObject gachaPosGo;
    [SerializeField]
    private GameObject gachaDrawCardGo;
    [SerializeField]
    private AnimationClip[] gachaDrawCrystalAnimAry;
    [SerializeField]
    private AnimationClip[] gachaDrawCardAnimAry;
    [SerializeField]
    private GachaTapNext tapToNextScr;
    [SerializeField]
    private GameObject r4CameraGo;
    [SerializeField]
    private GameObject[] r4SmokeEffs;
    [SerializeField]
    private GameObject[] r4CardEffs;
    [SerializeField]
    private GameObject[] r5Effects;

    /// <summary>
    /// Index 0 holds large and index 1 small card textures for the current draw; StepAbInit resets
    /// the list to a single entry.
    /// </summary>
    private List<Dictionary<int, Texture2D>> mListCardTextures = new List<Dictionary<int, Texture2D>>();
    private Dictionary<int, GameObject> mDicLegendCards = new Dictionary<int, GameObject>();

    /// <summary>
    /// Ball owner objects, their Animation components and the character root positions, filled by
    /// LoadGachaAnim or Gacha2LoadGachaAnim in result card order.
    /// </summary>
    private List<GameObject> mListGachaBallOwner;
    private List<Animation> mListGachaBallAnim;
    private List<Vector3> mListGachaChrRootPos;
    private readonly List<GameObject> mListGachaCardSet = new List<GameObject>();
    private readonly List<GachaAnimObj> mListGachaCardAnim = new List<GachaAnimObj>();
    private readonly Dictionary<int, GameObject> mListGachaCristalGos = new Dictionary<int, GameObject>();
    private readonly Dictionary<int, GachaAnimObj> mListGachaCrystalAnim = new Dictionary<int, GachaAnimObj>();
    private readonly List<GachaDrawChr> mListGachaDrawChr = new List<GachaDrawChr>();

    /// <summary>
    /// Number of drawn cards with rarity 4 or more. SkipCheck uses it for the fade colour and
    /// StepInit for the result sound.
    /// </summary>
    private int mGachaRare4Count;
    /// <summary>
    /// Counts rarity 5 cards whose ball came out without the rainbow effect in MakeGachaAnim. When
    /// it is 0 and a rarity 5 card exists, the line effect starts early.
    /// </summary>
    private int mBallNoLevelupCount;

    /// <summary>
    /// The row is the card count minus 1, the column is the ball index, and the value is an index
    /// into gachaBallAnimAry. For a 3-card draw row 2 is {5, 6, 7}, so ball 1 plays
    /// gachaBallAnimAry[6]. A normal single draw passes animNo 0, reads row 0 and gets clip 0.
    /// </summary>
    private readonly int[][] GACHA_BALL_ANIM = new int[][] {
        new int[11],
        new int[] { 5, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 5, 6, 7, 0, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 0, 3, 6, 9, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 1, 3, 5, 8, 10, 0, 0, 0, 0, 0, 0 },
        new int[] { 0, 2, 4, 6, 8, 10, 0, 0, 0, 0, 0 },
        new int[] { 2, 3, 4, 5, 6, 7, 8, 0, 0, 0, 0 },
        new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
    };
    /// <summary>
    /// Same lookup for gachaLegendBallAnimAry, used only for multi-card legend draws; single legend
    /// draws index that clip array directly.
    /// </summary>
    private readonly int[][] GACHA2_BALL_ANIM = new int[][] {
        new int[11],
        new int[] { 5, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 5, 6, 7, 0, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 0, 3, 6, 9, 0, 0, 0, 0, 0, 0, 0 },
        new int[] { 1, 3, 5, 8, 10, 0, 0, 0, 0, 0, 0 },
        new int[] { 0, 2, 4, 6, 8, 10, 0, 0, 0, 0, 0 },
        new int[] { 2, 3, 4, 5, 6, 7, 8, 0, 0, 0, 0 },
        new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
    };

    /// <summary>
    /// Seconds left before SkipCheck accepts a tap, set from the config when each sequence starts.
    /// </summary>
    private float mDrawGachaFirstSkipWait;
    /// <summary>
    /// Seconds left before the current card can be skipped by tap. Step 7 sets it from the config,
    /// or to 200 when skipping is turned off for that rarity.
    /// </summary>
    private float mGachaCardSkipWaitTime;
    /// <summary>
    /// Index of the card being revealed. Step 4 also uses it to count pillars, and it returns to 0
    /// whenever steps 4, 5 or a skip hand over.
    /// </summary>
    private int mDrawCardPos;

    private GameObject mGachaDrawFlashGo;
    private GameObject mR4GamGo;
    private GameObject mR4SmkesGo;
    /// <summary>
    /// Line effect made by ShowEffectLine or SetEffectLineR5L. It is removed in step 6 of the
    /// normal sequence or by Gacha2RemoveSingleEffect.
    /// </summary>
    private GameObject mR5LineGo;

    /// <summary>
    /// Result crystals made by ShowResultCrystal, keyed by rarity and reused on later calls.
    /// </summary>
    private Dictionary<int, GameObject> mDicResCrystals = new Dictionary<int, GameObject>();

    /// <summary>
    /// Indexed by the rare value passed to SetFocusCamera: 0 for duplicates, 2 to 5 for new cards,
    /// and 6 for legend rarity 5 cards. The last two entries of the normal table name the same
    /// camera.
    /// </summary>
    private readonly GachaCamera.AnimCamNo[] RARE_CAMERA = new GachaCamera.AnimCamNo[] {
        GachaCamera.AnimCamNo.CHAR0,
        GachaCamera.AnimCamNo.LCHAR0,
        GachaCamera.AnimCamNo.CHAR1_2,
        GachaCamera.AnimCamNo.CHAR1,
        GachaCamera.AnimCamNo.CHAR3,
        GachaCamera.AnimCamNo.CHAR4,
        GachaCamera.AnimCamNo.CHAR4,
    };
    private readonly GachaCamera.AnimCamNo[] RARE_CAMERA_LEGEND = new GachaCamera.AnimCamNo[] {
        GachaCamera.AnimCamNo.LCHAR0,
        GachaCamera.AnimCamNo.LCHAR0,
        GachaCamera.AnimCamNo.LCHAR1,
        GachaCamera.AnimCamNo.LCHAR2,
        GachaCamera.AnimCamNo.LCHAR3,
        GachaCamera.AnimCamNo.LCHAR4,
        GachaCamera.AnimCamNo.LCHAR5,
    };
    /// <summary>
    /// Legend cards, cameras and characters are arranged around a point 26 units behind the origin,
    /// and Gacha2LoadGachaAnim rotates the ball positions about the same point.
    /// </summary>
    private readonly Vector3 RARE_CAMERA_LEGEND_OFFSET = new Vector3(0f, 0f, -26f);
    /// <summary>
    /// Index 0 is the end shot used by StepInit and index 1 the start shot used when a draw begins.
    /// The legend table adds index 2, the start shot for multi-card draws.
    /// </summary>
    private readonly GachaCamera.AnimCamNo[] SCENE_CAMERA = new GachaCamera.AnimCamNo[] {
        GachaCamera.AnimCamNo.END,
        GachaCamera.AnimCamNo.START,
    };
    private readonly GachaCamera.AnimCamNo[] SCENE_CAMERA_LEGEND = new GachaCamera.AnimCamNo[] {
        GachaCamera.AnimCamNo.LEND,
        GachaCamera.AnimCamNo.LSTART,
        GachaCamera.AnimCamNo.LSTART11,
    };

    [SerializeField]
    private AnimationClip[] gachaLegendBallAnimAry;
    [SerializeField]
    private GameObject gachaLegendPosGo;
    [SerializeField]
    private AnimationClip[] gachaLegendDrawCrystalAnimAry;
    [SerializeField]
    private AnimationClip[] gachaLegendDrawCardAnimAry;
    [SerializeField]
    private GameObject effectPillarLegendGo;
    [SerializeField]
    private GameObject legendLineEffGo;

    /// <summary>
    /// Legend sequence timers: seconds until the characters appear and until the level-up ball
    /// changes, then the index of that ball, which is -1 when there is none.
    /// </summary>
    private float mGacha2EffectWait;
    private float mGacha2LevelupWait;
    private int mGacha2LevelupBallIndex;
    private GameObject mPillarSingleGo;
    #endregion

    // ============================================================================
    // ガシャを引いた後のロード
    private void StepGachaAbInit()
    {
        // Draw objects go under a new store root that the end of the sequence destroys as a whole.
        mGachaGachaStoreGo = new GameObject("GachaResStoreGo");
        mGachaMainGo.SetChild(mGachaGachaStoreGo);

        // One batch loads the large and small textures, legend prefabs and result characters. Its
        // completion callback moves to GACHA_INIT, so StepGachaDrawInit can rely on all of them
        // being in place.
        AssetBundleManager.I.LoadCollectInit();

        // Two placeholder dictionaries are added first so the callbacks can assign by index.
        mListCardTextures.Clear();
        mListCardTextures.Add(new Dictionary<int, Texture2D>());
        mListCardTextures.Add(new Dictionary<int, Texture2D>());

        LoadCardFromAB(mGachaResultCards, false, (result) =>
        {
            mListCardTextures[0] = result;
        });
        LoadCardFromAB(mGachaResultCards, true, (result) =>
        {
            mListCardTextures[1] = result;
        });
        LoadLegendCardsAB(mGachaResultCards, (result) =>
        {
            mDicLegendCards = result;
        });
        // Characters load into group 2, which StepGachaDrawInit reads back with GetModel(2, i).
        LoadDrawCharaFormAB(mGachaGachaStoreGo, () => { });

        SetStep(MainStep.ACT_WAIT);
        AssetBundleManager.I.LoadCollectLoad((result) =>
        {
            SetStep(MainStep.GACHA_INIT);
        });
    }

    /// <summary>
    /// Needs the two-entry list that StepGachaAbInit builds; the key test reads the second
    /// dictionary.
    /// </summary>
    public Texture2D GetCardTexLarge(int id)
    {
        if (mListCardTextures == null) return null;
        if (mListCardTextures[1].ContainsKey(id)) return mListCardTextures[0][id];
        return null;
    }

    public Texture2D GetCardTexSmall(int id)
    {
        if (mListCardTextures == null) return null;
        if (mListCardTextures[1].ContainsKey(id)) return mListCardTextures[1][id];
        return null;
    }

    /// <summary>
    /// Returns null for cards that are not legend cards; StepGachaDrawInit uses that to choose
    /// between the legend prefab and the plain card.
    /// </summary>
    public GameObject GetLegendCard(int id)
    {
        if (mDicLegendCards == null) return null;
        if (mDicLegendCards.ContainsKey(id)) return mDicLegendCards[id];
        return null;
    }

    /// <summary>
    /// Builds every object the sequence needs before it starts, all hidden, then picks GACHA or
    /// GACHA2 by cabinet type. Every list filled here is indexed by result position, while the two
    /// crystal maps hold only duplicate positions.
    /// </summary>
    private void StepGachaDrawInit()
    {
        // The pickup view, its two cameras and the header, footer and screen-tap UI stay hidden
        // for the whole sequence; the final fade and StepInit bring them back.
        SetBkEffCameraActive(false);
        SetChrCameraActive(false);
        mGachaPickupStoreGo.SetActive(false);

        UIManager.I.SetDisplayFooter(false);
        UIManager.I.SetDisplayHeader(false);
        UIManager.I.SetDisplayScreenTap(false);

        // Pillars for cards after the first go under this group so the first reveal can remove
        // them all at once.
        mGachaGacharPillarsGo = new GameObject("GachaGachaPillars");
        mGachaGachaStoreGo.SetChild(mGachaGacharPillarsGo);

        mBallNoLevelupCount = 0;
        if (mIsLegendGacha)
        {
            // Legend cabinets also turn off the looping legend field effect while drawing;
            // StepInit turns it back on.
            Gacha2LoadGachaAnim(out mListGachaBallOwner, out mListGachaBallAnim, out mListGachaChrRootPos, mGachaGachaStoreGo, mGachaResultUserCards.Count == 1);
            SetLegendGachaLoopCameraEff(false);
        }
        else
        {
            LoadGachaAnim(out mListGachaBallOwner, out mListGachaBallAnim, out mListGachaChrRootPos, mGachaGachaStoreGo, mGachaResultUserCards.Count == 1);
        }

        mListGachaCardSet.Clear();
        mListGachaCardAnim.Clear();
        mListGachaCristalGos.Clear();
        mListGachaCrystalAnim.Clear();
        mListGachaDrawChr.Clear();

        // In the card clip lists, index 0 is for duplicates and indices 1 to 5 follow rarity. The
        // normal list repeats clip 4 so that it also has six entries.
        var crystalClips = new List<AnimationClip>();
        var cardPrefab = gachaDrawCardGo;
        var cardClips = new List<AnimationClip>();
        if (mIsLegendGacha)
        {
            crystalClips.Add(gachaLegendDrawCrystalAnimAry[0]);
            crystalClips.Add(gachaLegendDrawCrystalAnimAry[1]);
            cardClips.Add(gachaLegendDrawCardAnimAry[0]);
            cardClips.Add(gachaLegendDrawCardAnimAry[1]);
            cardClips.Add(gachaLegendDrawCardAnimAry[2]);
            cardClips.Add(gachaLegendDrawCardAnimAry[3]);
            cardClips.Add(gachaLegendDrawCardAnimAry[4]);
            cardClips.Add(gachaLegendDrawCardAnimAry[5]);
        }
        else
        {
            crystalClips.Add(gachaDrawCrystalAnimAry[0]);
            crystalClips.Add(gachaDrawCrystalAnimAry[1]);
            cardClips.Add(gachaDrawCardAnimAry[0]);
            cardClips.Add(gachaDrawCardAnimAry[1]);
            cardClips.Add(gachaDrawCardAnimAry[2]);
            cardClips.Add(gachaDrawCardAnimAry[3]);
            cardClips.Add(gachaDrawCardAnimAry[4]);
            cardClips.Add(gachaDrawCardAnimAry[4]);
        }

        // Reset for each draw and counted at the end of the loop below.
        mGachaRare4Count = 0;
        mDicCardTex.Clear();

        for (int i = 0; i < mGachaResultCards.Count; i++)
        {
            var card = mGachaResultCards[i];
            var cardSetGo = new GameObject(card.Rarity + string.Empty);
            // Legend sets are turned to the card's fan angle and moved to the shared centre.
            // Normal sets keep only the x of the character root, with y and z at 0.
            if (mIsLegendGacha)
            {
                cardSetGo.transform.rotation = Quaternion.Euler(0f, GetLegendCameraRotation(i, mGachaResultCards.Count), 0f);
                cardSetGo.transform.position = RARE_CAMERA_LEGEND_OFFSET;
            }
            else
            {
                var setPos = mListGachaChrRootPos[i];
                setPos.y = 0f;
                setPos.z = 0f;
                cardSetGo.transform.position = setPos;
            }

            // カード本体
            GameObject cardGo = null;
            // A legend card uses its prefab wrapped in a holder turned 180 degrees, plus the fan
            // angle in legend mode. The animation component is added to the holder, and the
            // instance inside it is scaled 1.25.
            var legendPrefab = GetLegendCard(card.Id);
            if (legendPrefab != null)
            {
                var holderGo = new GameObject("CardHolder");
                if (mIsLegendGacha)
                {
                    holderGo.transform.rotation = Quaternion.Euler(0f, 180f + GetLegendCameraRotation(i, mGachaResultCards.Count), 0f);
                }
                else
                {
                    holderGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                holderGo.transform.position = cardSetGo.transform.position;

                // The legend card shows a Duplicated or New state taken from the user card flag.
                var state = mGachaResultUserCards[i].ext.IsDuplicated ? GachaLegendCard.CardState.Duplicated : GachaLegendCard.CardState.New;
                cardGo = GachaLegendCard.Create(cardSetGo, legendPrefab, state);
                cardGo.transform.SetParent(holderGo.transform);
                cardGo.transform.position = holderGo.transform.position;
                cardGo.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
                cardGo = holderGo;
            }
            else
            {
                cardGo = Instantiate(cardPrefab);
                cardGo.GetComponent<Renderer>().material.mainTexture = GetCardTexLarge(card.Id);
            }

            var cardAnim = cardGo.AddComponent<GachaAnimObj>();
            // Duplicates always get clip 0. Otherwise the clip follows rarity: a legend rarity 5
            // card that is a legend card gets clip 5, and a normal rarity 4 card queues clips 2
            // and 3. Rarities outside 2 to 5 get no clip.
            if (mGachaResultUserCards[i].ext.IsDuplicated)
            {
                cardAnim.AddAnimClip(cardClips[0]);
            }
            else if (mIsLegendGacha)
            {
                switch (card.Rarity)
                {
                case 2:
                    cardAnim.AddAnimClip(cardClips[1]);
                    break;
                case 3:
                    cardAnim.AddAnimClip(cardClips[2]);
                    break;
                case 4:
                    cardAnim.AddAnimClip(cardClips[3]);
                    break;
                case 5:
                    if (IsLegendCard(card))
                    {
                        cardAnim.AddAnimClip(cardClips[5]);
                    }
                    else
                    {
                        cardAnim.AddAnimClip(cardClips[4]);
                    }
                    break;
                }
            }
            else
            {
                switch (card.Rarity)
                {
                case 2:
                    cardAnim.AddAnimClip(cardClips[1]);
                    break;
                case 3:
                    cardAnim.AddAnimClip(cardClips[1]);
                    break;
                case 4:
                    cardAnim.AddAnimClip(cardClips[2]);
                    cardAnim.AddAnimClip(cardClips[3]);
                    break;
                case 5:
                    cardAnim.AddAnimClip(cardClips[4]);
                    break;
                }
            }
            mListGachaCardAnim.Add(cardAnim);
            cardSetGo.SetChild(cardGo, true);

            // 被りならクリスタル
            if (mGachaResultUserCards[i].ext.IsDuplicated)
            {
                // Duplicates also get a crystal model by rarity: rarities 0 to 2 share model 1,
                // and rarities 3, 4 and 5 use models 2, 3 and 4. Each gets two clips and is stored
                // under the card's index, which step 7 checks to run SetupGachaKaburi.
                GameObject crystalGo = null;
                switch (card.Rarity)
                {
                case 0:
                case 1:
                case 2:
                    crystalGo = Instantiate(crystalModelsGo[1]);
                    break;
                case 3:
                    crystalGo = Instantiate(crystalModelsGo[2]);
                    break;
                case 4:
                    crystalGo = Instantiate(crystalModelsGo[3]);
                    break;
                case 5:
                    crystalGo = Instantiate(crystalModelsGo[4]);
                    break;
                }
                var crystalAnim = crystalGo.AddComponent<GachaAnimObj>();
                crystalAnim.AddAnimClip(crystalClips[0]);
                crystalAnim.AddAnimClip(crystalClips[1]);
                mListGachaCrystalAnim.Add(i, crystalAnim);
                cardSetGo.SetChild(crystalGo, true);
                mListGachaCristalGos.Add(i, crystalGo);
            }

            mGachaGachaStoreGo.SetChild(cardSetGo);
            mListGachaCardSet.Add(cardSetGo);

            // 選手
            var chrGo = ChrModelManager.I.GetModel(2, i, false);
            // The character is named with its person id; ShowResultChar and GetTargetResChar find
            // it by that name later.
            chrGo.name = string.Empty + card.PersonId;
            chrGo.transform.position = mListGachaChrRootPos[i];
            var drawChr = chrGo.AddComponent<GachaDrawChr>();
            mListGachaDrawChr.Add(drawChr);
            if (mIsLegendGacha)
            {
                chrGo.transform.rotation = Quaternion.Euler(0f, GetLegendCameraRotation(i, mGachaResultCards.Count), 0f);
                // Legend characters get the ball prefab that LoadGachaBallAB kept.
                drawChr.SetBallPrefab(GetBallPrefab());
            }
            // Characters go under the result character store that DrawGacha rebuilt, not the draw
            // store, so they survive the end of the sequence and are reused on the result screen.
            chrGo.SetActive(false);
            mGachaResChrStoreGo.SetChild(chrGo);

            cardSetGo.SetActive(false);

            if (4 <= card.Rarity)
            {
                mGachaRare4Count++;
            }
        }

        if (mIsLegendGacha)
        {
            SetStep(MainStep.GACHA2);
        }
        else
        {
            SetStep(MainStep.GACHA);
        }
    }

    /// <summary>
    /// Clones the ball locator prefab under the draw store and makes one ball per card at its
    /// pos_NN child. A single draw uses pos_05 with a step-up roll, and an 11-card draw uses pos_00
    /// to pos_10 as they are. Other counts shift each used locator left by 1.2 x (11 - count), so
    /// in a 6-card draw pos_00 to pos_05 move 6 units left. Owners, animations and roots are
    /// returned in card order.
    /// </summary>
    private void LoadGachaAnim(
        out List<GameObject> outListOwner,
        out List<Animation> outListAnim,
        out List<Vector3> outListChrRoot,
        GameObject parentGo,
        bool single)
    {
        var posParentGo = GetBallLocator();

        var ballPosGo = Instantiate(posParentGo);
        parentGo.SetChild(ballPosGo);

        var listAnims = new List<Animation>();
        var listChrRoots = new List<Vector3>();
        var listOwners = new List<GameObject>();

        if (single)
        {
            var posGo = ballPosGo.transform.GetTargetTransformEq(string.Format("pos_{0:00}", 5)).gameObject;
            listChrRoots.Add(posGo.transform.position);
            // On a legend single draw, animNo 11 selects the dedicated single clip,
            // since GetBallAnimation indexes the legend array directly for one card.
            var anim = MakeGachaAnim(posGo, (mIsLegendGacha) ? 11 : 0, mGachaResultCards[0].Rarity, true);
            listAnims.Add(anim);
            listChrRoots.Add(posGo.transform.position);
            listOwners.Add(posGo);
        }
        else
        {
            if (mGachaResultCards.Count == 11)
            {
                for (int i = 0, iMax = mGachaResultCards.Count; i < iMax; ++i)
                {
                    var posGo = ballPosGo.transform.GetTargetTransformEq(string.Format("pos_{0:00}", i)).gameObject;
                    listChrRoots.Add(posGo.transform.position);
                    var anim = MakeGachaAnim(posGo, i, mGachaResultCards[i].Rarity, false, true);
                    listAnims.Add(anim);
                    listOwners.Add(posGo);
                }
            }
            else
            {
                // 途中でpos_xxがの無い場合は中心座標からのoffsetで位置を補正する
                float offsetX = 1.2f * (11 - (float)mGachaResultCards.Count);
                for (int i = 0, iMax = mGachaResultCards.Count; i < iMax; ++i)
                {
                    var posGo = ballPosGo.transform.GetTargetTransformEq( string.Format("pos_{0:00}", i)).gameObject;
                    posGo.transform.SetPositionX(posGo.transform.position.x - offsetX);
                    listChrRoots.Add(posGo.transform.position);
                    var anim = MakeGachaAnim(posGo, i, mGachaResultCards[i].Rarity, false, true);
                    listAnims.Add(anim);
                    listOwners.Add(posGo);
                }
            }
        }

        outListAnim = listAnims;
        outListChrRoot = listChrRoots;
        outListOwner = listOwners;
    }

    /// <summary>
    /// Instantiates the effect the player sees first as old_ball. When a level-up is rolled it also
    /// adds a hidden second effect as new_ball, which the draw steps later swap in. The clip from
    /// GetBallAnimation is registered under the name "0", which is the name the draw steps play.
    /// </summary>
    private Animation MakeGachaAnim(GameObject posGo, int animNo, int rarity, bool stepUp = false, bool randomColor = false)
    {
        var ballEffList = new List<GameObject>();
        if (mIsLegendGacha)
        {
            ballEffList.Add(effectGachaLegendPlayers[0]);
            ballEffList.Add(effectGachaLegendPlayers[1]);
            ballEffList.Add(effectGachaLegendPlayers[2]);
        }
        else
        {
            ballEffList.Add(effectGachaPlayerNormalGo);
            ballEffList.Add(effectGachaPlayerGoldGo);
            ballEffList.Add(effectGachaPlayerRainbowGo);
        }

        // Effect slots 0, 1 and 2 hold the normal, gold and rainbow prefabs, or the legend set in
        // the same order. For rarity 3 or 4 with stepUp, one roll decides: below 0.05 plain, below
        // 0.6 plain turning gold, otherwise gold. Only rarities 1 to 5 choose an effect.
        GameObject ballEff = null;
        GameObject ballEff2 = null;

        // rarity = 1,2,3,4,5 
        switch (rarity) {
        case 1:
            ballEff = ballEffList[0];
            break;
        case 2:
            ballEff = ballEffList[0];
            break;
        case 3:
		case 4:
            if (stepUp)
            {
                var s = UnityEngine.Random.Range(0f, 1f);
                if (s < 0.05f)
                {
                    ballEff = ballEffList[0];
                }
                else if (s < 0.6f)
                {
                    ballEff = ballEffList[0];
                    ballEff2 = ballEffList[1];
                }
                else
                {
                    ballEff = ballEffList[1];
                }
            }
            else
            {
                ballEff = ballEffList[1];
            }
			break;
        case 5:

            if (stepUp)
            {


                // For rarity 5 with stepUp: up to 0.02 gives plain and up to 0.04 gold, and both
                // add to mBallNoLevelupCount. Up to 0.18 gives plain turning rainbow, up to 0.7
                // gold turning rainbow, and anything higher plain rainbow. A roll of 0.1 gives
                // plain turning rainbow.
                var s = UnityEngine.Random.Range(0f, 1f);
                if (s <= 0.02f)
                {
                    ballEff = ballEffList[0];
                    mBallNoLevelupCount++;
                }
                else if (s <= 0.04f)
                {
                    ballEff = ballEffList[1];
                    mBallNoLevelupCount++;
                }
                else if (s <= 0.18f)
                {
                    ballEff = ballEffList[0];
                    ballEff2 = ballEffList[2];
                }
                else if (s <= 0.7f)
                {
                    ballEff = ballEffList[1];
                    ballEff2 = ballEffList[2];
                }
                else
                {
                    ballEff = ballEffList[2];
                }
            }
            else if (randomColor)
            {
                // randomColor keeps the two counted cases up to 0.04 but otherwise shows rainbow
                // with no second effect.
                var s = UnityEngine.Random.Range(0f, 1f);
                if (s <= 0.02f)
                {
                    ballEff = ballEffList[0];
                    mBallNoLevelupCount++;
                }
                else if (s <= 0.04f)
                {
                    ballEff = ballEffList[1];
                    mBallNoLevelupCount++;
                }
                else
                {
                    ballEff = ballEffList[2];
                }
            }
            else
            {
                ballEff = ballEffList[2];
            }

            break;
        }
        var oldBallEff = Instantiate(ballEff);
        oldBallEff.name = "old_ball";
        posGo.SetChild(oldBallEff, true);

        var anim = posGo.AddComponent<Animation>();
        var clip = GetBallAnimation(animNo);
        anim.AddClip(clip, "0");

        if (ballEff2 != null)
        {
            var newBallEff = Instantiate(ballEff2);
            newBallEff.name = "new_ball";
            posGo.SetChild(newBallEff, true);
            newBallEff.SetActive(false);
        }

        return anim;
    }

    /// <summary>
    /// A single legend draw indexes the legend clips directly with animNo, so the 11 passed in that
    /// case picks clip 11. All other draws go through the count-by-index tables.
    /// </summary>
    public AnimationClip GetBallAnimation(int animNo)
    {
        if (mIsLegendGacha)
        {
            if (mGachaResultCards.Count == 1)
            {
                return this.gachaLegendBallAnimAry[animNo];
            }
            return this.gachaLegendBallAnimAry[GACHA2_BALL_ANIM[mGachaResultCards.Count - 1][animNo]];
        }
        else
        {
            return this.gachaBallAnimAry[GACHA_BALL_ANIM[mGachaResultCards.Count - 1][animNo]];
        }
    }

    public GameObject GetBallLocator()
    {
        if (mIsLegendGacha)
        {
            return gachaLegendPosGo;
        }
        else
        {
            return gachaPosGo;
        }
    }

    #region GachaDraw
    /// <summary>
    /// Once the first-skip wait has run out, a tap jumps to step 6, where the per-card reveals
    /// start at card 0. It also stops the jingle and crowd sounds, ends the BGM mute at half
    /// volume, and covers the jump with a quick fade. The fade is white when two or more cards have
    /// rarity 4 or more, and its colour is set back to black afterwards.
    /// </summary>
    private void SkipCheck()
    {
        mDrawGachaFirstSkipWait -= Time.deltaTime;
        if (0f < mDrawGachaFirstSkipWait) return;
        if (IsTap())
        {
            mStep1 = 6;
            Destroy(mGachaDrawFlashGo);
            SoundUtil.I.StopAllSound("JINGLE");
            SoundUtil.I.StopAllSound("AUDIENCE");
            SoundUtil.I.StopMuteBgmTime();
            SoundUtil.I.ChangeBgmVolume(0.5f);
            if (2 <= mGachaRare4Count)
            {
                UIManager.I.UIFade.FadeColorValue = UnityEngine.Color.white;
            }
            UIManager.I.UIFade.Out(() =>
            {
                UIManager.I.UIFade.In(() =>
                {
                    UIManager.I.UIFade.FadeColorValue = UnityEngine.Color.black; //フェードの色を黒に戻す
                }, 0.4f, 0.05f);
            }, 0.05f, 0.05f);
            mDrawCardPos = 0;
        }
    }

    /// <summary>
    /// Counts the per-card wait down each frame and only then lets a tap skip the card.
    /// </summary>
    private bool IsSkipThisCard()
    {
        mGachaCardSkipWaitTime -= Time.deltaTime;
        if (0f < mGachaCardSkipWaitTime) { return false; }
        if (IsTap())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// エフ３ＤのＮＥＷに対しての参照をもってON/OFFを切り替える
    /// 子供孫の親子関係はなくそれぞれのレアリティのルートに直接子供にあるので気を付けて作成すること
    /// </summary>
    /// <param name="rare">レアリティ</param>
    /// <param name="on">ON:true OFF:false</param>
    public void SetEffNewOnOff(int rare, bool on)
    {
        // Finds this rarity's model UI instance under place0_depth1 by its clone name. Rarity 5
        // calls its marker n_new and the others new055; objects that aren't found are ignored.
        var efCHR = Singleton<ModelUIManager>.I.transform.FindChild("place0_depth1/modelui_rare" + rare + "_prefab(Clone)");
        if (efCHR != null)
        {
            Transform nL;
            if (rare == 5)
            {
                nL = efCHR.GetTargetTransformEq("n_new");
                if (nL != null)
                {
                    nL.gameObject.SetActive(on);
                }
            }
            else
            {
                nL = efCHR.GetTargetTransformEq("new055");
                if (nL != null)
                {
                    nL.gameObject.SetActive(on);
                }
            }
        }
    }

    /// <summary>
    /// Creates the rarity 5 line effect, seeks its animation to time so it runs in step with the
    /// camera, and attaches it to the camera.
    /// </summary>
    private void ShowEffectLine(float time)
    {
        SoundUtil.I.CallSound("se_sys_107");
        mR5LineGo = Instantiate(r5Effects[0]);

        var anim = mR5LineGo.transform.GetTargetTransformEq("eff_line_s5").GetComponent<Animation>();
        anim["eff_line_s5"].time = time;

        // カメラに子供として付ける
        mCamScr.gameObject.SetChild(mR5LineGo);
        mR5LineGo.transform.position = mCamScr.gameObject.transform.position;
    }

    private bool IsInR5()
    {
        for (int i = 0, max = mGachaResultCards.Count; i < max; ++i)
        {
            if (mGachaResultCards[i].Rarity == 5)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sequence for normal cabinets, driven by mStep1. Step 0 starts the balls, flashes and jingle;
    /// step 1 chooses the path; step 2 swaps a level-up ball; step 100 delays the line effect; step
    /// 3 brings in the characters; step 4 raises the pillars; step 5 waits for the camera; steps 6
    /// and 7 start each card's reveal; steps 8 to 10 wait or take taps; step 20 moves to the next
    /// card; steps 50 to 52 end the sequence.
    /// </summary>
    private void StepGachaDraw()
    {
        switch ( mStep1 ) {
        case 0:
            // Smoke from a previous draw is removed before a new holder is made.
            if ( mR4SmkesGo != null ) {
                Destroy ( mR4SmkesGo );
            }
            mR4SmkesGo = new GameObject ("SmokeEff");
            this.mGachaMainGo.SetChild ( mR4SmkesGo ); 

            foreach (var anim in mListGachaBallAnim) {
                anim.Play("0");
            }

            if (effectFlashGo != null) {
                mGachaGachaStoreGo.SetChild(Instantiate(effectFlashGo));
            }

            if ( 1 < mGachaResultCards.Count ) {
                if ( effectFlash2Go != null ) {
                    mGachaDrawFlashGo = Instantiate ( effectFlash2GGo );
                    mGachaGachaStoreGo.SetChild ( mGachaDrawFlashGo );
                }
            } else {
                if ( effectFlash2Go != null ) {
                    mGachaDrawFlashGo = Instantiate ( effectFlash2Go ); 
                    mGachaGachaStoreGo.SetChild ( mGachaDrawFlashGo );
                }
            }

            mGachaGachaStoreGo.SetChild ( Instantiate (effectGacha01Go) );

            mStep1++;
            mTimer1 = 0f;
            mDrawCardPos = 0;


            if ( 1 < mGachaResultCards.Count ) {
                SoundUtil.I.CallJingle ( "jingle_bgm_010_02" );
            }else {
                SoundUtil.I.CallJingle ( "jingle_bgm_010" );	
            }
            // BGM is muted for 5.5 s while the jingle plays; SkipCheck ends the mute early.
            SoundUtil.I.MuteBgmTime(5.5f, 0.25f, 0.25f);


            mDrawGachaFirstSkipWait = this.mGachaConfigScr.gachaDrawFirstDemoSkipWait;

            // Scene camera 1 is the start shot, and step 5 waits for it to end.
            SetSceneCamera(1, false);
            break;

        case 1:
			UIManager.I.UIFade.In( ()=>{ }, 0.2f, 0.05f);
            // -----------
            // ガチャ機のスタート演出
            if ( mListGachaBallAnim.Count == 1 && mListGachaBallOwner[0].transform.childCount != 2 ) {
                // A single draw whose owner doesn't have exactly two children has no level-up ball
                // and jumps past step 2, as does every multi-card draw. If no rarity 5 ball was
                // downgraded and a rarity 5 card is present, step 100 runs first to show the line
                // effect.
                mStep1 += 2;
                if ( mBallNoLevelupCount == 0 && IsInR5 () ) {
                    mStep1 = 100;
                    mTimer1 = 0.0f;
                }
            }
            else if ( 1 < mListGachaBallAnim.Count ) {
                mStep1 += 2;
                if ( mBallNoLevelupCount == 0 && IsInR5 () ) {
                    mStep1 = 100;
                    mTimer1 = 0.0f;
                }
            } else {
                // A single draw whose owner has a second ball child goes to step 2 for the
                // level-up.
                mStep1++;
                SkipCheck();
                break;
            }

            break;

        case 100:
            mTimer1 += Time.deltaTime;
            if(1f < mTimer1) {
                ShowEffectLine ( 1f );
                mStep1 = 3;
            }
            break;
        // After the configured delay the new ball child is shown and the old one moves to the draw
        // store, away from the animated owner. A rarity 5 card also starts the line in step with
        // the camera time.
        case 2:
            mTimer1 += Time.deltaTime;
            if ( this.mGachaConfigScr.gachaDrawSilverToGoldStepupTime < mTimer1 ) {
                mListGachaBallOwner[0].transform.GetChild(1).gameObject.SetActive ( true );
                mGachaGachaStoreGo.SetChild ( mListGachaBallOwner[0].transform.GetChild(0).gameObject );
                if ( mGachaResultCards[mDrawCardPos].Rarity == 5 ) {
                    ShowEffectLine ( mCamScr.GetCamTime() );
                }
                mStep1++;
            }
            SkipCheck();
            break;

        // At 5.7 s on the step timer the balls are hidden and each character appears 0.6 + 0.1 x
        // index seconds later, so the last of 11 appears after 1.6 s.
        case 3:
            mTimer1 += Time.deltaTime;
            if ( 5.7f < mTimer1 ) {
                foreach (var anim in mListGachaBallAnim) {
                    anim.gameObject.SetActive( false );
                }

                int i = 0;
                foreach (var chr in mListGachaDrawChr) {
                    chr.SetAppearDelay( (i++) * 0.1f + 0.6f );
                    chr.SetStep(GachaDrawChr.MainStep.APPEAR);
                    chr.SetVisible(false);
                    chr.gameObject.SetActive(true);
                }

                SoundUtil.I.ChangeBgmVolume(0.5f);

                mStep1++;
                mTimer1 = 0f;
            }
            SkipCheck();
            break;

        // One light pillar rises every 0.07 s at each character root, using the gold variant for
        // rarity above 2, and each removes itself after 5 s. The first goes in the draw store and
        // the rest in the pillar group, which step 7 destroys.
        case 4:

            mTimer1 += Time.deltaTime;
            if (0.07f < mTimer1) {

                var pillarGo = Instantiate ( (2 < mGachaResultCards[mDrawCardPos].Rarity) ? this.effectLightPillarGGo : this.effectLightPillarGo, mListGachaChrRootPos[mDrawCardPos], Quaternion.identity );

                if ( 0 == mDrawCardPos ) {
                    mGachaGachaStoreGo.SetChild( pillarGo );
                } else {
                    mGachaGacharPillarsGo.SetChild( pillarGo );
                }
                pillarGo.AddComponent<WaitAndRun>().Play(5f, () =>
                {
                    Destroy ( pillarGo );
                });
                mTimer1 = 0f;
                mDrawCardPos++;
            }

            if (mListGachaBallAnim.Count <= mDrawCardPos) {
                mStep1++;
                mTimer1 = 0f;
                mDrawCardPos = 0;
            }
            SkipCheck();
            break;

        case 5:
            // --カメラ待ち
            if (mCamScr.IsAnimCameraEnd()) {
                mStep1++;
                mDrawCardPos = 0;
            }
            SkipCheck();
            break;

        // SkipCheck also jumps here, so the line effect is removed on both paths.
        case 6:
            if ( mR5LineGo != null ) {
                Destroy( mR5LineGo );
            }
            mStep1++;
            break;
        // Starts one card's reveal. A pillar follows the character for 4 s, pushed 1.5 units along
        // -z, and the previous card and character are hidden. On the first card, the balls, all
        // characters and the pillar group are put away.
        case 7:

            // -----------
            // 柱のエフェクト登場
            var pillarSingleGo = Instantiate(this.effectPillarGo);

            pillarSingleGo.AddComponent<WaitAndRun>().Play(4.0f, () =>
            {
                Destroy(pillarSingleGo);
            });

            mListGachaDrawChr[mDrawCardPos].gameObject.SetChild(pillarSingleGo, true);

            pillarSingleGo.transform.position += new Vector3(0f, 0f, -1.5f);


            if (0 < mDrawCardPos) {
                mListGachaCardSet[mDrawCardPos - 1].SetActive(false);
                mListGachaDrawChr[mDrawCardPos - 1].gameObject.SetActive(false);
            } else {
                foreach (var anim in this.mListGachaBallAnim) {
                    anim.gameObject.SetActive(false);
                }

                foreach (var chr in mListGachaDrawChr) {
                    chr.SetStep(GachaDrawChr.MainStep.WAIT);
                    chr.gameObject.SetActive(true);
                    chr.SetVisible(false);
                }

                Destroy(mGachaGacharPillarsGo); // 柱ひっこめる
            }

            HideUIEffectSet();
            var rootPos = mListGachaChrRootPos[mDrawCardPos];
            rootPos.y = 0f;
            rootPos.z = 0f;

            mListGachaDrawChr[mDrawCardPos].SetVisible(true);

            var rare = mGachaResultCards[mDrawCardPos].Rarity;
            mListGachaCardSet[mDrawCardPos].SetActive(true);

            // Positions with a crystal are duplicates; they get the crystal reveal and the
            // configured first skip wait.
            if (mListGachaCrystalAnim.ContainsKey(mDrawCardPos) && mListGachaCristalGos.ContainsKey(mDrawCardPos)) {
                // -----------
                // 被ったので虹を出すのだ

                SetupGachaKaburi(mDrawCardPos);
                mGachaCardSkipWaitTime = this.mGachaConfigScr.gachaDrawFirstChrSkipWait;//デフォが0.1f
            } else {
                // -----------
                // 新しい選手ださなきゃ

                switch (rare) {
                case 2:
                    SetupGachaR2(mDrawCardPos);
                    break;
                case 3:
                    SetupGachaR3(mDrawCardPos);
                    break;
                case 4:
                    SetupGachaR4(mDrawCardPos);
                    break;
                case 5:
                    SetupGachaR5(mDrawCardPos);
                    break;
                }
                // The config array is indexed by rarity minus 2, so rarity 4 reads entry 2. When
                // the entry is false, the 200 s wait effectively blocks tap skipping for that
                // card.
                if (this.mGachaConfigScr.gachaDrawNewChrSkipArray[rare - 2]) { 	// 0:R2,1:R3,2:R4,3:R5
                    mGachaCardSkipWaitTime = this.mGachaConfigScr.gachaDrawFirstChrSkipWait;
                }else{
                    mGachaCardSkipWaitTime = 200f;		// スキップボタンの入力無視している預言
                }
            }
            // The card's first queued clip starts now; the Setup call above has already set its
            // camera.
            mListGachaCardAnim[mDrawCardPos].Play(0, false);

            mStep1++;
            break;

        // A card ends when the camera finishes or on a tap. Skipping the last card goes straight
        // to step 51. Otherwise the rest time comes from the config: entry 0 for duplicates and
        // entry rarity minus 1 for new cards, so a new rarity 3 card waits entry 2. With the
        // no-auto-skip flag, rarity 4 and 5 cards wait for a tap in step 10.
        case 8:
            // 終了待ち

            var skip = IsSkipThisCard();
            mTimer1 -= Time.deltaTime;

            if (mCamScr.IsAnimCameraEnd() || skip) {
                mStep1++;


                var drawCardPos = mDrawCardPos;

                if (skip) {
                    HideUIEffectSet();

                    mTimer1 = 0f;
                    // 抽選最後スキップなら休みいれずに
                    if ( (mListGachaBallAnim.Count - 1 ) <= mDrawCardPos ) {
                        mStep1 = 51;
                        break;
                    }
                }
                else if (mListGachaCrystalAnim.ContainsKey(drawCardPos)) {
                    // 虹なら待機時間

                    mTimer1 = this.mGachaConfigScr.gachaDrawWaitTimeArray[0];
                }
                else {
                    mTimer1 = this.mGachaConfigScr.gachaDrawWaitTimeArray[mGachaResultCards[drawCardPos].Rarity - 1];

                    // ただしレア４で休憩オートスキップなし
                    if ( this.mGachaConfigScr.gachaDrawNoAutoSkipRare4 && 4 <= mGachaResultCards[drawCardPos].Rarity ) {
                        mStep1 = 10;
                        break;
                    }
                }
                mStep1 = 9;
            }
            break;

        case 9:
            // 待ち時間後にスキップ可能
            mTimer1 -= Time.deltaTime;
            if (0f < mTimer1) {
                break;
            }
            mStep1 = 20; // 1つ進んだ所へ
            break;

        case 10:
            // タップ待ち
            if (IsTap()) {
                mStep1 = 20;
            }
            break;


        // After the last card the tap-to-next prompt appears. Otherwise the rarity 4 and 5 smoke
        // and camera effects are removed and step 7 shows the next card.
        case 20:
            // 次の演出へ
            mDrawCardPos++;

            if (mListGachaBallAnim.Count <= mDrawCardPos) {
                tapToNextScr.SetVisible(true);
                mStep1 = 50;
                mTimer1 = 0;
            } else {	//次のカード演出

                if (mR4SmkesGo != null) {
                    Destroy(mR4SmkesGo);
                }

                if (mR4GamGo != null) {
                    Destroy(mR4GamGo);
                }

                mStep1 = 7; // 柱前に戻る
                break;
            }
            break;

        // Any touch, not only a tap, ends the sequence here.
        case 50:
            // スキップ
            if (IsTouched()) {
                SoundUtil.I.CallSound("se_sys_001");

                if (mR4SmkesGo != null) {
                    Destroy(mR4SmkesGo);
                }
                if (mR4GamGo != null) {
                    Destroy(mR4GamGo);
                }

                HideUIEffectSet();
                mStep1++;
            }
            break;

        // Fades out. In the fade callback the draw store is destroyed, the characters are reset
        // for the result screen, and INIT opens the result dialog. Step 52 only keeps the UI
        // effects hidden until INIT takes over.
        case 51:	// 最終ガチャの待ち時間をなくした

            tapToNextScr.SetVisible(false);

            HideUIEffectSet();

            SoundUtil.I.ChangeBgmVolume(1f);
            UIManager.I.UIFade.Out(() =>
            {
                Destroy(mGachaGachaStoreGo);	// とりあえずガチャ出すところは削除

                InitResultData();
                SetStep(MainStep.INIT);

                UIManager.I.SetDisplayScreenTap(true);
            }, 0.12f);

            mStep1++;
            break;

        case 52:
            HideUIEffectSet();
            break;
        }
    }

    /// <summary>
    /// Each rarity setup adds two timers to the card set: clip, on a child object, for the early
    /// sounds, and wr for the UI effect and later sounds. Calls are nested, so their delays add up.
    /// In R3 the rarity effect shows at 1.5 s and the last two sounds play at 1.5 + 0.02 + 0.16 +
    /// 0.1 + 0.07 + 0.1 = 1.95 s. The camera shot is set at once.
    /// </summary>
    private void SetupGachaR3(int cardIndex, bool isLegend = false)
    {
        var wr = mListGachaCardSet[cardIndex].AddComponent<WaitAndRun>();

        var clipGo = new GameObject("SoundObj1");
        var clip = clipGo.AddComponent<WaitAndRun>();
        mListGachaCardSet[cardIndex].SetChild(clipGo);

        mListGachaDrawChr[cardIndex].SetAnimPoseRare(3);

        SoundUtil.I.CallJingle("jingle_002");

        clip.Play(0.5f, () =>
        {
            SoundUtil.I.CallSound("se_sys_116");
            clip.Play(0.5f, () =>
            {
                SoundUtil.I.CallSound("se_sys_118"); // ザシャ
            });
        });



        wr.Play(1.5f, () =>
        {
            ShowUIEffectSet(ModelUIManager.ModelType.Rare3);
            SetEffNewOnOff(3, mGachaResultUserCards[cardIndex].ext.IsNewCard);

            SoundUtil.I.CallSound("se_sys_107");

            wr.Play(0.02f, () =>
            {
                wr.Play(0.16f, () =>
                {

                    SoundUtil.I.CallSound("se_sys_115");

                    wr.Play(0.1f, () =>
                    {
                        SoundUtil.I.CallSound("se_sys_115");
                        wr.Play(0.07f, () =>
                        {
                            SoundUtil.I.CallSound("se_sys_115");
                            wr.Play(0.1f, () =>
                            {
                                SoundUtil.I.CallSound("se_sys_111");
                                SoundUtil.I.CallSound("se_sys_114");
                            });
                        });
                    });
                });
            });
        });
        SetFocusCamera(3, isLegend, cardIndex);
    }

    /// <summary>
    /// Same pattern, with the rarity effect at 2.8 s. It adds the camera-attached r4CameraGo effect
    /// and three smoke effects at the character, turned to the fan angle in legend mode. New smokes
    /// replace earlier ones, and step 20 or the end of the sequence removes them.
    /// </summary>
    private void SetupGachaR4(int cardIndex, bool isLegend = false)
    {

        var wr = mListGachaCardSet[cardIndex].AddComponent<WaitAndRun>();

        var clipGo = new GameObject("SoundObj1");
        var clip = clipGo.AddComponent<WaitAndRun>();
        mListGachaCardSet[cardIndex].SetChild(clipGo);

        SoundUtil.I.CallJingle("jingle_105");

        mListGachaDrawChr[mDrawCardPos].SetAnimPoseRare(4);

        clip.Play(0.1f, () =>
        {
            SoundUtil.I.CallSound("se_sys_116"); //SE　効果音
            SoundUtil.I.CallSound("se_sys_122"); // ザワ

            clip.Play(0.4f, () =>
            {
                SoundUtil.I.CallSound("se_sys_118"); // ザシャ
                clip.Play(0.88f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_117"); // ザバ～～
                });
            });

        });


        wr.Play(2.8f, () =>
        {
            ShowUIEffectSet(ModelUIManager.ModelType.Rare4);
            SetEffNewOnOff(4, mGachaResultUserCards[cardIndex].ext.IsNewCard);

            SoundUtil.I.CallSound("se_sys_107");

            wr.Play(0.02f, () =>
            {	//大キラキラ
                wr.Play(0.2f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_114");
                    SoundUtil.I.CallSound("se_sys_115");


                    wr.Play(0.5f, () =>
                    {
                        // 回転
                        SoundUtil.I.CallSound("se_sys_115");

                        wr.Play(0.3f, () =>
                        {
                            SoundUtil.I.CallSound("se_sys_115");
                            wr.Play(0.3f, () =>
                            {
                                SoundUtil.I.CallSound("se_sys_014");
                                SoundUtil.I.CallSound("se_sys_015");
                                SoundUtil.I.CallSound("se_sys_109");

                                wr.Play(0.2f, () =>
                                {
                                    SoundUtil.I.CallSound("se_sys_111"); // ズガーン
                                    SoundUtil.I.CallSound("se_sys_018");
                                });
                            });
                        });
                    });
                });
            });

        });
        // カメラ演出
        SetFocusCamera(4, isLegend, cardIndex);

        mR4GamGo = Instantiate(r4CameraGo);
        if (mR4SmkesGo != null) {
            Destroy(mR4SmkesGo);
        }
        mR4SmkesGo = new GameObject("R4Smokes");

        var smokeGo1 = Instantiate(r4SmokeEffs[0]);
        smokeGo1.transform.position = (mListGachaDrawChr[cardIndex].gameObject.transform.position);
        mR4SmkesGo.SetChild(smokeGo1);

        var smokeGo2 = Instantiate(r4SmokeEffs[1]);
        smokeGo2.transform.position = (mListGachaDrawChr[cardIndex].gameObject.transform.position);
        mR4SmkesGo.SetChild(smokeGo2);

        var smokeGo3 = Instantiate(r4SmokeEffs[2]);
        smokeGo3.transform.position = (mListGachaDrawChr[cardIndex].gameObject.transform.position);
        mR4SmkesGo.SetChild(smokeGo3);

        if ( isLegend ) {
            smokeGo1.transform.rotation = Quaternion.Euler ( 0f, GetLegendCameraRotation(cardIndex, mGachaResultCards.Count), 0f );
            smokeGo2.transform.rotation = Quaternion.Euler ( 0f, GetLegendCameraRotation(cardIndex, mGachaResultCards.Count), 0f );
            smokeGo3.transform.rotation = Quaternion.Euler ( 0f, GetLegendCameraRotation(cardIndex, mGachaResultCards.Count), 0f );
        }

        mCamScr.gameObject.SetChild(mR4GamGo);
        mR4GamGo.transform.position = mCamScr.gameObject.transform.position;
    }


    /// <summary>
    /// Rarity effect at 4.0 s. Smoke 3 is placed at the character's x, or at its full position and
    /// fan angle in legend mode. r4CameraGo sits at the origin with its eff_line_s4 child turned
    /// off.
    /// </summary>
    private void SetupGachaR5(int cardIndex, bool isLegend = false)
    {
        var wr = mListGachaCardSet[cardIndex].AddComponent<WaitAndRun>();

        var clipGo = new GameObject("SoundObj1");
        var clip = clipGo.AddComponent<WaitAndRun>();
        mListGachaCardSet[cardIndex].SetChild(clipGo);

        SoundUtil.I.CallJingle("jingle_111");
        mListGachaDrawChr[cardIndex].SetAnimPoseRare(5);

        clip.Play(1.2f, () =>
        {
            SoundUtil.I.CallSound("se_sys_116"); //SE　効果音
            SoundUtil.I.CallSound("se_sys_122"); // ザワ

            clip.Play(0.4f, () =>
            {
                SoundUtil.I.CallSound("se_sys_116");
                clip.Play(0.88f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_117"); // ザバ～～
                });
            });

        });

        wr.Play(4.0f, () =>
        {
            ShowUIEffectSet(ModelUIManager.ModelType.Rare5);
            SetEffNewOnOff(5, mGachaResultUserCards[cardIndex].ext.IsNewCard);

            wr.Play(0.02f, () =>
            {	//大キラキラ
                SoundUtil.I.CallSound("se_sys_114");
                SoundUtil.I.CallSound("se_sys_115");

                wr.Play(0.45f, () =>
                {
                    // 回転
                    SoundUtil.I.CallSound("se_sys_018");
                    wr.Play(0.4f, () =>
                    {
                        SoundUtil.I.CallSound("se_sys_107");

                        SoundUtil.I.CallSound("se_sys_115");
                        wr.Play(0.2f, () =>
                        {
                            SoundUtil.I.CallSound("se_sys_115");
                            wr.Play(0.2f, () =>
                            {
                                SoundUtil.I.CallSound("se_sys_014");
                                SoundUtil.I.CallSound("se_sys_016");
                                SoundUtil.I.CallSound("se_sys_109");

                                wr.Play(0.2f, () =>
                                {
                                    SoundUtil.I.CallSound("se_sys_111"); // ズガーン
                                    SoundUtil.I.CallSound("se_sys_018");
                                    wr.Play(0.05f, () =>
                                    {
                                        SoundUtil.I.CallSound("se_sys_110");
                                    });
                                });
                            });
                        });

                    });
                });
            });

        });

        // カメラ演出
        SetFocusCamera(5, isLegend, cardIndex);

        mR4GamGo = Instantiate(r4CameraGo);
        if (mR4SmkesGo != null) {
            Destroy(mR4SmkesGo);
        }
        mR4SmkesGo = new GameObject("R4Smokes");

        var smokeGo4 = Instantiate(r4SmokeEffs[3]);
        smokeGo4.transform.SetPositionX(mListGachaDrawChr[cardIndex].gameObject.transform.position.x);
        mR4SmkesGo.SetChild(smokeGo4);

        if ( isLegend ) {
            smokeGo4.transform.position = mListGachaDrawChr[cardIndex].gameObject.transform.position;
            smokeGo4.transform.rotation = Quaternion.Euler ( 0f, GetLegendCameraRotation(cardIndex, mGachaResultCards.Count), 0f );
        }

		mR4GamGo.transform.position = new Vector3( 0f, 0f, 0f );
		var gamObj = mR4GamGo.transform.FindChild("eff_line_s4");
		if( gamObj != null ) {
			gamObj.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Lightest setup: one sound, pose 2, and the rarity effect at 1.33 s followed by two sounds.
    /// </summary>
    private void SetupGachaR2(int cardIndex, bool isLegend = false)
    {
        var wr = mListGachaCardSet[cardIndex].AddComponent<WaitAndRun>();

        var clipGo = new GameObject("SoundObj1");
        clipGo.AddComponent<WaitAndRun>();
        mListGachaCardSet[cardIndex].SetChild(clipGo);

        SoundUtil.I.CallSound("se_sys_121");

        mListGachaDrawChr[cardIndex].SetAnimPoseRare(2);

        wr.Play(1.33f, () => {
            ShowUIEffectSet(ModelUIManager.ModelType.Rare2);
            SetEffNewOnOff(2, mGachaResultUserCards[cardIndex].ext.IsNewCard);

            SoundUtil.I.CallSound("se_sys_107");

            wr.Play(0.02f, ()=>{

                wr.Play(0.2f, ()=>{
                    SoundUtil.I.CallSound("se_sys_115");

                    wr.Play(0.24f, ()=>{
                        SoundUtil.I.CallSound("se_sys_111");		
                    });
                });
            });
        });

        // カメラ演出
        SetFocusCamera(2, isLegend, cardIndex);
    }

    /// <summary>
    /// Duplicate reveal. It plays the crystal's first clip and, after 0.76 s, adds a burst effect
    /// at the crystal under the card set. It uses camera 0 and the rainbow UI effect for the
    /// rarity, and the character gets pose 0. Rarities outside 2 to 5 show no UI effect.
    /// </summary>
    private void SetupGachaKaburi(int cardIndex, bool isLegend = false)
    {
        mListGachaCrystalAnim[cardIndex].Play( 0, true );
        var crystalGo = mListGachaCristalGos[cardIndex];
        var wr = crystalGo.AddComponent<WaitAndRun>();

        wr.Play(0.76f, () =>
        {
            var go = Instantiate(this.effectCrystalGo);
            go.transform.position = crystalGo.transform.position;
            crystalGo.transform.parent.gameObject.SetChild(go);
        });

        // カメラ演出
        SetFocusCamera(0, isLegend, cardIndex);


        switch (mGachaResultCards[cardIndex].Rarity)
        {
            case 2:
                ShowUIEffectSet(ModelUIManager.ModelType.Niji);
                SoundUtil.I.CallSound("se_sys_121");
                SoundUtil.I.CallSound("se_sys_111");
                break;
            case 3:
                ShowUIEffectSet(ModelUIManager.ModelType.NijiHigh);
                SoundUtil.I.CallSound("se_sys_121");
                SoundUtil.I.CallSound("se_sys_111");
                break;
            case 4:
                ShowUIEffectSet(ModelUIManager.ModelType.NijiStar);
                SoundUtil.I.CallJingle("jingle_002");
                SoundUtil.I.CallSound("se_sys_111");
                break;
            case 5:
                ShowUIEffectSet(ModelUIManager.ModelType.Nijicrys05);
                SoundUtil.I.CallJingle("jingle_002");
                SoundUtil.I.CallSound("se_sys_111");
                break;
        }
        mListGachaDrawChr[cardIndex].SetAnimPoseRare(0);
    }

    // ------------------------------------

    private void InitResultData()
    {
        // Moves every drawn character to the origin facing 180 degrees on layer 10, hidden but
        // active, so ShowResultChar can reveal one at a time. The crystal root is shown with every
        // crystal off.
        foreach (var posScr in mListGachaDrawChr)
        {
            posScr.transform.SetLayerNo(10);

            posScr.SetVisible(false);
            posScr.gameObject.SetActive(true);
            posScr.transform.position = new Vector3(0f, 0f, 0f);
            posScr.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }

        // ---
        mGachaResCrystals.SetActive(true);
        ShowResultCrystal(-1);
    }

    /// <summary>
    /// Hides all characters, then shows the first one named with the person id and hides the
    /// crystals. An unknown id leaves everything hidden.
    /// </summary>
    public void ShowResultChar(int personId)
    {
        for (int i = 0, max = mListGachaDrawChr.Count; i < max; ++i)
        {
            mListGachaDrawChr[i].SetVisible(false);
        }


        for (int i = 0, max = mListGachaDrawChr.Count; i < max; ++i)
        {
            if (mListGachaDrawChr[i].gameObject.name.Equals(string.Empty + personId))
            {
                mListGachaDrawChr[i].SetVisible(true);
                ShowResultCrystal(-1);
                return;
            }
        }
    }

    public GachaDrawChr GetTargetResChar(int personId)
    {
        foreach (var chr in mListGachaDrawChr)
        {
            if (chr.gameObject.name.Equals(string.Empty + personId))
            {
                return chr;
            }
        }
        return null;
    }

    /// <summary>
    /// Hides all crystals, then shows the one for rarity; -1 only hides. On first use the crystal
    /// is made from crystalModelsGo[rarity - 1] and cached. Rarity 4, for example, uses model 3 at
    /// height 1.11 and scale 0.97, rarity 5 is scaled to 0.6, and rarity 3 sits at 1.05.
    /// </summary>
    public void ShowResultCrystal(int rarity)
    {
        foreach (var crys in mDicResCrystals)
        {
            crys.Value.SetActive(false);
        }

        if (rarity == -1) return;

        if (mDicResCrystals.ContainsKey(rarity))
        {
            mDicResCrystals[rarity].SetActive(true);
            return;
        }

        var wGo = Instantiate(crystalModelsGo[rarity - 1]);
        wGo.transform.SetLayerNo(10);
        wGo.AddComponent<GachaCrystal>();
        wGo.transform.position = new Vector3(0f, 1f, 0f);

        if(rarity == 5) {
            wGo.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        } else if(rarity == 4) {
            wGo.transform.position = new Vector3(0f, 1.11f, 0f);
            wGo.transform.localScale = new Vector3(0.97f, 0.97f, 0.97f);
        } else if(rarity == 3) {
            wGo.transform.position = new Vector3(0f, 1.05f, 0f);
        }


        mGachaResCrystals.SetChild(wGo);
        mDicResCrystals.Add(rarity, wGo);

        wGo.SetActive(true);
    }

    #endregion
    #region カメラ操作系
    /// <summary>
    /// Legend mode uses the legend table with the shared centre and the card's fan angle. Normal
    /// mode keeps only the x of the character root, so the shot slides sideways along the row.
    /// </summary>
    private void SetFocusCamera(int rare, bool isLegend, int index)
    {
        if (isLegend)
        {
            var rot = GetLegendCameraRotation(index, mGachaResultCards.Count);
            mCamScr.SetAnimCamera(RARE_CAMERA_LEGEND[rare], this.RARE_CAMERA_LEGEND_OFFSET, rot);
        }
        else
        {
            var camPos = mListGachaChrRootPos[index];
            camPos.y = 0f;
            camPos.z = 0f;

            mCamScr.SetAnimCamera(RARE_CAMERA[rare], camPos, 0f);
        }
    }

    /// <summary>
    /// Spreads cards over a fan with 15 degrees between them. One card gets 0, and 11 cards run
    /// from 75 down to -75. Fewer cards shift by 7.5 x (11 - count) to stay centred: with 5 cards,
    /// index 0 gets 75 - 45 = 30 and index 4 gets 75 - 60 - 45 = -30.
    /// </summary>
    private float GetLegendCameraRotation( int index, int cardNum = 1 ){
        if ( 1 == cardNum ) {
            return 0.0f;
        }
        if ( 11 == cardNum ) {
            return 75.0f - 15.0f * index;
        }
        return 75.0f - (15.0f * index) - (7.5f * (11 - (float)cardNum));
    }

    /// <summary>
    /// In legend mode, start shot 1 becomes index 2 for multi-card draws.
    /// </summary>
    private void SetSceneCamera(int no, bool isLegend, bool single = true)
    {
        if (isLegend)
        {
            if (1 == no && !single)
                no = 2;
            mCamScr.SetAnimCamera(SCENE_CAMERA_LEGEND[no], Vector3.zero, 0f);
        }
        else
        {
            mCamScr.SetAnimCamera(SCENE_CAMERA[no], Vector3.zero, 0f);
        }
    }

    #endregion

    /// <summary>
    /// Sequence for legend cabinets, with the same step numbers as StepGachaDraw. It differs in its
    /// field and stepup effects, longer waits, the one stepup ball chosen in Gacha2LoadGachaAnim,
    /// the legend line effect, SetupGachaR5L for legend rarity 5 cards, and
    /// Gacha2RemoveSingleEffect between cards.
    /// </summary>
    private void StepGachaDraw2() {
        switch ( mStep1 ) {
        case 0:
            // メインキャラクターが通るエリアの床エフェクト発光
            if ( mR4SmkesGo != null ) {
                Destroy ( mR4SmkesGo );
            }
            mR4SmkesGo = new GameObject ("SmokeEff");
            this.mGachaMainGo.SetChild ( mR4SmkesGo ); 

            // The floor effect and the jingle differ for single and multi draws, and BGM is muted
            // for 8.7 s.
            if ( 1 < mGachaResultCards.Count ) {
                mR4SmkesGo.SetChild( Instantiate ( Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_field_11") ) );
            } else {
                mR4SmkesGo.SetChild( Instantiate ( Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_field_1") ) );
            }

            // ガチャ起動の幕が開く
            foreach (var anim in mListGachaBallAnim) {
                anim.Play("0");
            }

            mStep1++;
            mTimer1 = 0f;
            mDrawCardPos = 0;

            // 開始ジングル
            if ( 1 < mGachaResultCards.Count ) {
                SoundUtil.I.CallJingle ( "jingle_bgm_109_02" );
            }else {
                SoundUtil.I.CallJingle ( "jingle_bgm_109" );	
            }
            SoundUtil.I.MuteBgmTime(8.7f, 0.25f, 0.25f);


            mDrawGachaFirstSkipWait = this.mGachaConfigScr.gachaDrawFirstDemoSkipWait;

            SetSceneCamera(1, true, mGachaResultCards.Count == 1 );

            // レジェンドカブリのガチャ
            int legendCount = GetLegendCardCount();
            // With any legend card the line effect is made hidden. With two or more it shows at
            // once. With exactly one and no downgraded rarity 5 ball, it shows at once unless the
            // level-up ball is that legend card, in which case step 2 shows it at the swap.
            if ( 0 < legendCount ) {

                SetEffectLineR5L( mGachaResultCards.Count == 1 );
                if ( 2 <= legendCount ) {
                    ShowEffectLineLegend ( true );
                } else {
                    if ( mBallNoLevelupCount == 0 ) {

                        int gachaLevelupBallIndex = GetGacha2LevelupBallIndex();
                        if ( gachaLevelupBallIndex < 0 ) {
                            ShowEffectLineLegend ( true );
                        } else {
                            if (!IsLegendCard(mGachaResultCards[gachaLevelupBallIndex])) {
                                ShowEffectLineLegend ( true );
                            }
                        }
                    }
                }
            }
            break;

        case 1:
			UIManager.I.UIFade.In( ()=>{ }, 0.2f, 0.05f);
            // -----------
            // ガチャ機のスタート演出
            if ( mListGachaBallAnim.Count == 1 ) {

                // Single draws wait 6.8 s for the characters and 5.3 s for the level-up. Multi
                // draws wait 7.8 s, and 5.8 s plus 0.1 s per ball index, so ball 3 changes at 6.1
                // s. Without a level-up ball step 2 is skipped.
                mGacha2EffectWait = 6.8f;

                // レベルアップ演出用カウント
                mGacha2LevelupBallIndex = GetGacha2LevelupBallIndex();
                // 出現演出
                if ( 0 <= mGacha2LevelupBallIndex ) {

                    mGacha2LevelupWait = 5.3f;
                    mStep1++;

                } else {

                    mStep1 += 2;
                    SkipCheck();
                    break;
                }

            }
            else if ( 1 < mListGachaBallAnim.Count ) {

                mGacha2EffectWait = 7.8f;

                // レベルアップ演出用カウント
                mGacha2LevelupBallIndex = GetGacha2LevelupBallIndex();
                // 出現演出
                if ( 0 <= mGacha2LevelupBallIndex ) {

                    mGacha2LevelupWait = 5.8f + mGacha2LevelupBallIndex * 0.1f;
                    mStep1++;

                } else {

                    mStep1 += 2;
                    SkipCheck();
                    break;
                }

            } else {
                mStep1 += 2;
                SkipCheck();
                break;
            }


            break;

        // At the level-up time, moves the stepup effect out and swaps the balls, and shows the
        // line if that card is a legend card.
        case 2:	// レベルアップ演出

            mTimer1 += Time.deltaTime;
            if ( mGacha2LevelupWait < mTimer1 ) {
                // 色違いボール演出
                ShowGacha2LevelupEffect(mListGachaBallOwner[mGacha2LevelupBallIndex]);
		        ShowGacha2LevelupBall(mListGachaBallOwner[mGacha2LevelupBallIndex]);

                if (IsLegendCard(mGachaResultCards[mGacha2LevelupBallIndex])) {
                    ShowEffectLineLegend( true );
                }

                SoundUtil.I.CallSound("se_sys_107");
                SoundUtil.I.CallSound("se_sys_110");

                mStep1++;
            }
            SkipCheck();
            break;

        // A single character appears after 0.8 s; several use the same 0.6 + 0.1 x index stagger
        // as normal draws.
        case 3:
            mTimer1 += Time.deltaTime;
            if (mGacha2EffectWait < mTimer1) {
                // プレイヤー３D出現
                if (mListGachaDrawChr.Count == 1) {
                    var wk = mListGachaDrawChr[0];
                    wk.SetAppearDelay(0.8f);
                    wk.SetStep(GachaDrawChr.MainStep.APPEAR);
                    wk.SetVisible(false);
                    wk.gameObject.SetActive(true);
                }
                else {
                    for (int i = 0, max = mListGachaDrawChr.Count; i < max; ++i)
                    {
                        var wk = mListGachaDrawChr[i];
                        wk.SetAppearDelay(i * 0.1f + 0.6f);
                        wk.SetStep(GachaDrawChr.MainStep.APPEAR);
                        wk.SetVisible(false);
                        wk.gameObject.SetActive(true);
                    }
                }
                SoundUtil.I.ChangeBgmVolume(0.5f);
                mStep1++;
                mTimer1 = 0f;
            }
            SkipCheck();
            break;

        // Pillars rise every 0.03 s here, and each ball is hidden 0.7 s after its pillar.
        case 4:
            mTimer1 += Time.deltaTime;
            if (0.03f < mTimer1) {

                var pillarGo = Instantiate ( (2 < mGachaResultCards[mDrawCardPos].Rarity) ? this.effectLightPillarGGo : this.effectLightPillarGo, mListGachaChrRootPos[mDrawCardPos], Quaternion.identity );

                var dsapperTargetGo = mListGachaBallAnim[mDrawCardPos].gameObject;
                // The ball object is held in a local so the delayed callback hides this ball and
                // not whatever mDrawCardPos points to by then.
                mListGachaBallAnim[mDrawCardPos].gameObject.AddComponent<WaitAndRun>().Play (0.7f, () => { dsapperTargetGo.SetActive ( false ); });

                if ( 0 == mDrawCardPos ) {
                    mGachaGachaStoreGo.SetChild( pillarGo );
                } else {
                    mGachaGacharPillarsGo.SetChild( pillarGo );
                }

                pillarGo.AddComponent<WaitAndRun>().Play(5f, () =>
                {
                    Destroy(pillarGo);
                });
                mTimer1 = 0f;
                mDrawCardPos++;
            }

            if (mListGachaBallAnim.Count <= mDrawCardPos) {
                mStep1++;
                mTimer1 = 0f;
                mDrawCardPos = 0;
            }
            SkipCheck();
            break;

        case 5:
            // --カメラ待ち
            if (mCamScr.IsAnimCameraEnd()) {
                mStep1++;
                mDrawCardPos = 0;
            }
            SkipCheck();
            break;

        // SkipCheck also jumps here; the balls and the legend line are put away before the
        // reveals.
        case 6:


            foreach (var anim in this.mListGachaBallAnim) {
                anim.gameObject.SetActive(false);
            }
            ShowEffectLineLegend(false);

            mStep1++;
            break;

        // Legend cards get the legend pillar under the character's transform named root; if none
        // is found the pillar is left where it was made. Other cards get the normal pillar, moved
        // -1.5 on z after turning by the card's fan angle.
        case 7:

            // -----------
            // プレイヤー３Dを変える
            if ( IsLegendCard(mGachaResultCards[mDrawCardPos]) ) {
                mPillarSingleGo = Instantiate(this.effectPillarLegendGo);

                var rootTr = TransformTool.GetTargetTransformEquals(mListGachaDrawChr[mDrawCardPos].transform, "root");
                if ( null != rootTr ) {
                    rootTr.SetChild(mPillarSingleGo.transform, true);
                }

            } else {
                // -----------
                // 柱のエフェクト登場
                mPillarSingleGo = Instantiate(this.effectPillarGo);
                mListGachaDrawChr[mDrawCardPos].gameObject.SetChild(mPillarSingleGo, true);
                mPillarSingleGo.transform.position += Quaternion.Euler ( 0f, GetLegendCameraRotation(mDrawCardPos, mGachaResultCards.Count) , 0f ) * new Vector3(0f, 0f, -1.5f);
            }

            if (0 < mDrawCardPos) {
                mListGachaCardSet[mDrawCardPos - 1].SetActive(false);
                mListGachaDrawChr[mDrawCardPos - 1].gameObject.SetActive(false);
            } else {
                foreach (var anim in this.mListGachaBallAnim) {
                    anim.gameObject.SetActive(false);
                }

                foreach (var chr in mListGachaDrawChr) {
                    chr.SetStep(GachaDrawChr.MainStep.WAIT);
                    chr.gameObject.SetActive(true);
                    chr.SetVisible(false);
                }

                Destroy(mGachaGacharPillarsGo); // 柱ひっこめる
            }

            HideUIEffectSet();
            var rootPos = mListGachaChrRootPos[mDrawCardPos];
            rootPos.y = 0f;
            rootPos.z = 0f;

            mListGachaDrawChr[mDrawCardPos].SetVisible(true);

            var rare = mGachaResultCards[mDrawCardPos].Rarity;
            var rareBehaviorNo = mGachaResultCards[mDrawCardPos].RarityBehaviorNo;
            mListGachaCardSet[mDrawCardPos].SetActive(true);
            
            if ( this.mListGachaCrystalAnim.ContainsKey( mDrawCardPos ) && this.mListGachaCristalGos.ContainsKey( mDrawCardPos ) ) {
                // -----------
                // 被ったので虹を出すのだ

                SetupGachaKaburi(mDrawCardPos, true);
                mGachaCardSkipWaitTime = this.mGachaConfigScr.gachaDrawFirstChrSkipWait;//デフォが0.1f
            }
            else
            {
                // -----------
                // 新しい選手ださなきゃ
                switch (rare)
                {
                    case 2:
                        SetupGachaR2(mDrawCardPos, true);
                        break;
                    case 3:
                        SetupGachaR3(mDrawCardPos, true);
                        break;
                    case 4:
                        SetupGachaR4(mDrawCardPos, true);
                        break;
                    case 5:
                        // レジェンドカードなら、5色+1キラでレジェンド仕様のキラエフェクト
                        if (IsLegendCard(mGachaResultCards[mDrawCardPos])) {
                            SetupGachaR5L(mDrawCardPos, true);
                        } else {
                            SetupGachaR5(mDrawCardPos, true);
                        }
                        break;
                }
                if (this.mGachaConfigScr.gachaDrawNewChrSkipArray[rare - 2])
                { 	// 0:R2,1:R3,2:R4,3:R5
                    mGachaCardSkipWaitTime = this.mGachaConfigScr.gachaDrawFirstChrSkipWait;
                }
                else
                {
                    mGachaCardSkipWaitTime = 200f;		// スキップボタンの入力無視している預言
                }
            }
            mListGachaCardAnim[mDrawCardPos].Play(0, false);

            mStep1++;
            break;

        case 8:

            var skip = IsSkipThisCard();
            mTimer1 -= Time.deltaTime;

            if (mCamScr.IsAnimCameraEnd() || skip) {
                mStep1++;


                var drawCardPos = mDrawCardPos;

                if (skip) {

                    HideUIEffectSet();

                    mTimer1 = 0f;
                    // 抽選最後スキップなら休みいれずに
                    if ( (mListGachaBallAnim.Count - 1 ) <= mDrawCardPos ) {
                        mStep1 = 51;
                        break;
                    }
                }
                else if (mListGachaCrystalAnim.ContainsKey(drawCardPos)) {
                    // 虹なら待機時間

                    mTimer1 = this.mGachaConfigScr.gachaDrawWaitTimeArray[0];
                }
                else {
                    mTimer1 = this.mGachaConfigScr.gachaDrawWaitTimeArray[mGachaResultCards[drawCardPos].Rarity - 1];

                    // ただしレア４で休憩オートスキップなし
                    if ( this.mGachaConfigScr.gachaDrawNoAutoSkipRare4 && 4 <= mGachaResultCards[drawCardPos].Rarity ) {
                        mStep1 = 10;
                        break;
                    }
                }
                mStep1 = 9;
            }
            break;

        case 9:
            // 待ち時間後にスキップ可能
            mTimer1 -= Time.deltaTime;
            if (0f < mTimer1) {
                break;
            }
            mStep1 = 20; // 1つ進んだ所へ
            break;

        case 10:
            // タップ待ち
            if (IsTap()) {
                mStep1 = 20;
            }
            break;


        // Between cards, the previous card's pillar, smoke, camera and line effects are removed.
        case 20:
            // 次の演出へ
            mDrawCardPos++;

            if (mListGachaBallAnim.Count <= mDrawCardPos) {
                tapToNextScr.SetVisible(true);
                mStep1 = 50;
                mTimer1 = 0;
            } else {	//次のカード演出
                // 単発演出の後片付け
                Gacha2RemoveSingleEffect();
                mStep1 = 7; // 柱前に戻る
                break;
            }
            break;

        case 50:
            // スキップ
            if (IsTouched()) {
                SoundUtil.I.CallSound("se_sys_001");
                Gacha2RemoveSingleEffect();
                HideUIEffectSet();
                mStep1++;
            }
            break;

        case 51:	// 最終ガチャの待ち時間をなくした

            tapToNextScr.SetVisible(false);
            Gacha2RemoveSingleEffect();
            HideUIEffectSet();

            SoundUtil.I.ChangeBgmVolume(1f);
            UIManager.I.UIFade.Out(() =>
            {
                Destroy(mGachaGachaStoreGo);	// とりあえずガチャ出すところは削除

                InitResultData();
                SetStep(MainStep.INIT);

                UIManager.I.SetDisplayScreenTap(true);
            }, 0.12f);

            mStep1++;
            break;

        case 52:
            HideUIEffectSet();
            break;
        }
    }

    /// <summary>
    /// Destroys the per-card effects that exist. mR4SmkesGo and mR4GamGo are not cleared, but
    /// Unity's null check treats destroyed objects as null, so later checks skip them.
    /// </summary>
    private void Gacha2RemoveSingleEffect()
    {
        if (this.mPillarSingleGo != null) {
            Destroy(this.mPillarSingleGo);
            mPillarSingleGo = null;
        }
        if (mR4SmkesGo != null) {
            Destroy(mR4SmkesGo);
        }
        if (mR4GamGo != null) {
            Destroy(mR4GamGo);
        }
        if (mR5LineGo != null ) {
            Destroy( mR5LineGo );       //残留対応
            mR5LineGo = null;
        }
    }


    /// <summary>
    /// Legend rarity 5 reveal: jingle_112, pose 5 with variant 1, a longer chain of early sounds,
    /// and the rarity 5 UI effect at 4.0 s. It uses camera entry 6 and places the lgc_out_kick
    /// smoke at the character, turned to its fan angle. Unlike SetupGachaR5 it creates no
    /// r4CameraGo effect.
    /// </summary>
    private void SetupGachaR5L(int cardIndex, bool isLegend = false)
    {
        var wr = mListGachaCardSet[cardIndex].AddComponent<WaitAndRun>();

        var clipGo = new GameObject("SoundObj1");
        var clip = clipGo.AddComponent<WaitAndRun>();
        mListGachaCardSet[cardIndex].SetChild(clipGo);

        SoundUtil.I.CallJingle("jingle_112");
        mListGachaDrawChr[cardIndex].SetAnimPoseRare(5, 1);

        clip.Play(0.5f, () =>
        {
            SoundUtil.I.CallSound("se_sys_116"); //SE　効果音

            clip.Play(0.2f, () =>
            {
                SoundUtil.I.CallSound("se_sys_116");
                clip.Play(0.2f, () =>
                {
                    SoundUtil.I.CallSound("se_sys_017");
                    clip.Play(0.7f, () =>
                    {
                        SoundUtil.I.CallSound("se_sys_020");
                        clip.Play(0.5f, () =>
                        {
                            SoundUtil.I.CallSound("se_sys_020");
                            clip.Play(0.6f, () =>
                            {
                                SoundUtil.I.CallSound("se_sys_020");
                                clip.Play(0.9f, () =>
                                {
                                    SoundUtil.I.CallSound("se_sys_018");
                                });
                            });
                        });
                    });
                });
            });

        });

        wr.Play(4.0f, () =>
        {
            ShowUIEffectSet(ModelUIManager.ModelType.Rare5);
            SetEffNewOnOff(5, mGachaResultUserCards[cardIndex].ext.IsNewCard);

            wr.Play(0.02f, () =>
            {	//大キラキラ
                SoundUtil.I.CallSound("se_sys_114");
                SoundUtil.I.CallSound("se_sys_115");

                wr.Play(0.45f, () =>
                {
                    // 回転
                    SoundUtil.I.CallSound("se_sys_018");
                    wr.Play(0.4f, () =>
                    {
                        SoundUtil.I.CallSound("se_sys_107");

                        SoundUtil.I.CallSound("se_sys_115");
                        wr.Play(0.2f, () =>
                        {
                            SoundUtil.I.CallSound("se_sys_115");
                            wr.Play(0.2f, () =>
                            {
                                SoundUtil.I.CallSound("se_sys_014");
                                SoundUtil.I.CallSound("se_sys_016");
                                SoundUtil.I.CallSound("se_sys_109");

                                wr.Play(0.2f, () =>
                                {
                                    SoundUtil.I.CallSound("se_sys_111"); // ズガーン
                                    SoundUtil.I.CallSound("se_sys_018");
                                    wr.Play(0.05f, () =>
                                    {
                                        SoundUtil.I.CallSound("se_sys_110");
                                    });
                                });

                            });
                        });

                    });
                });
            });

        });

        // カメラ演出
        SetFocusCamera(6, isLegend, cardIndex);

        if (mR4SmkesGo != null) {
            Destroy(mR4SmkesGo);
        }
        mR4SmkesGo = new GameObject("R4Smokes");

        var smokeGo4 = Instantiate(Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_out_kick"));
        mR4SmkesGo.SetChild(smokeGo4);

        smokeGo4.transform.position = mListGachaDrawChr[cardIndex].gameObject.transform.position;
        smokeGo4.transform.SetLocalPositionY(smokeGo4.transform.position.y);
        smokeGo4.transform.rotation = Quaternion.Euler ( 0f, GetLegendCameraRotation(cardIndex, mGachaResultCards.Count), 0f );

    }

    #region 色違い排出用外部関数
    /// <summary>
    /// A ball owner gains a second child when MakeGachaAnim adds new_ball. The first such owner is
    /// the level-up ball, and -1 means there is none.
    /// </summary>
    int GetGacha2LevelupBallIndex()
    {
	    for (int i = 0; i < mListGachaBallAnim.Count; i++ ) {
		    if ( 1 < mListGachaBallOwner[i].transform.childCount ) {
			    return i;
		    }
	    }
	    return -1;
    }


    /// <summary>
    /// Legend version of LoadGachaAnim. Only one ball may level up, and the locators are rotated
    /// around the shared centre instead of shifted sideways.
    /// </summary>
    void Gacha2LoadGachaAnim( out List<GameObject> outListOwner, out List<Animation> outListAnim, out List<Vector3> outListChrRoot, GameObject parentGo, bool single ) {

        var posParentGo = GetBallLocator();

        var ballPosGo = Instantiate(posParentGo);
        parentGo.SetChild(ballPosGo);

        var listAnims = new List<Animation>();
        var listChrRoots = new List<Vector3>();
        var listOwners = new List<GameObject>();

        GameObject effObjGo = null;


        // レベルアップするボールの個所決定
        // レアリティが1番高いものが対象
        int stepupReceipt = -1;
        // Candidates are new cards of rarity 4 or 5. Because the test is strict, the first card
        // with the highest rarity wins: new rarities 4, 5, 5 at indices 0 to 2 pick index 1.
        int stepupRareLevelLess = 3;
        for(int i = 0, iMax = mGachaResultCards.Count; i < iMax; ++i){
            // 新規が無かったらレベルアップ無し
            if(mGachaResultUserCards[i].ext.isNew == false){
                continue;
            }
            // 4,5のみ対象
            if(mGachaResultCards[i].Rarity < 4){
                continue;
            }
            if(stepupRareLevelLess < mGachaResultCards[i].Rarity){
                stepupRareLevelLess = mGachaResultCards[i].Rarity;
                stepupReceipt = i;
            }
        }


        if (single)
        {
            var posGo = ballPosGo.transform.GetTargetTransformEq( string.Format("pos_{0:00}", 5)).gameObject;
            listChrRoots.Add(posGo.transform.position);
            var anim = MakeGachaAnim(posGo, (mIsLegendGacha) ? 11 : 0, mGachaResultCards[0].Rarity, true);
            listAnims.Add(anim);
            listChrRoots.Add(posGo.transform.position);
            listOwners.Add(posGo);
            if (1 < posGo.transform.childCount)
            {
                effObjGo = posGo;
            }
        }
        else
        {
            for (int i = 0, iMax = mGachaResultCards.Count; i < iMax; ++i)
            {
                var posGo = ballPosGo.transform.GetTargetTransformEq( string.Format("pos_{0:00}", i)).gameObject;

                // Each locator turns by -7.5 x (11 - count) degrees about the point 26 units
                // behind the origin, matching GetLegendCameraRotation; with 11 cards the angle is
                // 0.
                float offsetX = 7.5f * ( 11 - mGachaResultCards.Count );
                Vector3 p = posGo.transform.position;
                p.z += 26f;
                p = Quaternion.Euler( 0f, -offsetX, 0f ) * (p);
                p.z -= 26f;
                posGo.transform.position = p;

                listChrRoots.Add(posGo.transform.position);
                var anim = MakeGachaAnim(posGo, i, mGachaResultCards[i].Rarity, stepupReceipt == i);
                listAnims.Add(anim);
                listOwners.Add(posGo);
                if (1 < posGo.transform.childCount && stepupReceipt == i )
                {
                    effObjGo = posGo;
                }
            }
        }
        // The stepup effect waits hidden in the level-up owner under the name eff_stepup, which
        // ShowGacha2LevelupEffect looks for. It is added only when that owner actually got a
        // second ball.
        if (effObjGo != null)
        {
            var stepUpEffGo = Instantiate(Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_stepup"));
            stepUpEffGo.name = "eff_stepup";   // レベルアップ演出用
            stepUpEffGo.transform.position = effObjGo.transform.position;
            effObjGo.SetChild(stepUpEffGo);
            stepUpEffGo.SetActive(false);   // タイミングで出す
        }

        outListAnim = listAnims;
        outListChrRoot = listChrRoots;
        outListOwner = listOwners;
    }

    /// <summary>
    /// Shows new_ball and moves old_ball into the draw store so it stops following the owner, then
    /// hides old_ball's children. The first tail effect found, eff_tail1 and then eff_tail2, moves
    /// to the new ball, and 0.4 s later the old ball and that tail are hidden. Returns early if
    /// either ball is missing.
    /// </summary>
    void ShowGacha2LevelupBall(GameObject ownerGo)
    {
        GameObject   newBallGo = null;
        GameObject oldBallEff = null;

        for (int i = 0; i < ownerGo.transform.childCount; ++i)
        {
            var tr = ownerGo.transform.GetChild(i);
            if (tr.name.Equals("old_ball"))
            {
                oldBallEff = tr.gameObject;
            }
            else if (tr.name.Equals("new_ball"))
            {
                newBallGo = tr.gameObject;
            }
        }

        if (newBallGo == null || oldBallEff == null) { return; }

        newBallGo.SetActive(true);

        mGachaGachaStoreGo.SetChild(oldBallEff);

        for (int i = 0, iMax = oldBallEff.transform.childCount; i < iMax; ++i)
        {
            oldBallEff.transform.GetChild(i).gameObject.SetActive(false);
        }

        // 尻尾のエフェクトは新しいボールへ移す
        var oldTailTr = oldBallEff.transform.FindChild("eff_tail1");
        if (oldTailTr == null)
        {
            oldTailTr = oldBallEff.transform.FindChild("eff_tail2");
        }

        if (oldTailTr != null)
        {
            oldTailTr.transform.SetParent(newBallGo.transform);
        }

        oldBallEff.AddComponent<WaitAndRun>().Play(0.4f, () =>
        {
            oldBallEff.SetActive(false);
            if (oldTailTr != null)
            {
                oldTailTr.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Moves the stepup effect out of the owner into the draw store before showing it, so it no
    /// longer follows the ball animation.
    /// </summary>
    void ShowGacha2LevelupEffect( GameObject ownerGo )
    {
        for (int i = 0; i < ownerGo.transform.childCount; ++i)
        {
            var tr = ownerGo.transform.GetChild(i);
            if (tr.name.Equals("eff_stepup"))
            {
                mGachaGachaStoreGo.SetChild(tr.gameObject);
                tr.gameObject.SetActive(true);
            }
        }
    }

    GameObject mLegendGachaLoopCameraEffGo = null;
    /// <summary>
    /// The effect is made once under the background root. StepAbInit destroys and rebuilds that
    /// root, and Unity then reports the destroyed instance as null, so the next call makes a new
    /// effect.
    /// </summary>
    void SetLegendGachaLoopCameraEff( bool enable = false )
    {
        if ( null == mLegendGachaLoopCameraEffGo ) {
            mLegendGachaLoopCameraEffGo = Instantiate ( Resources.Load<GameObject>("Gacha/Gacha_effect/Prefabs/lgc_field_loop") );
            this.mGachaBgGo.SetChild ( mLegendGachaLoopCameraEffGo );
        }

        if ( null != mLegendGachaLoopCameraEffGo ) {
            mLegendGachaLoopCameraEffGo.SetActive( enable );
        }
    }
    #endregion
}
