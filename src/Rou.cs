/*
 * Runs a single-disc roulette scene as a per-frame step machine. LoadAB reserves the reward models
 * and effect, and once they load it moves the step to INIT. From there Update dispatches on mStep0
 * through INIT, the opening demo and WAIT_START. In WAIT_START, outside calls (OnButton,
 * StartRoulette, StopRoulette) only set flags, and the spin steps pick these up on later frames.
 * The spin steps drive the first RouDisc and the serialized camScr camera, then park in RESULT
 * until ResetRoulette or SetRouletteData restarts the sequence. mStep1 is the sub-step inside each
 * step, and static helpers map prize item types to icons and reward models.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルーレット処理.
/// </summary>
public class Rou : MonoBehaviour
{
    /// <summary>
    /// コメットのインターバル最低値.
    /// </summary>
    private const float COMET_INTERVAL_LOW = 2.0f;

    /// <summary>
    /// コメットのインターバル最高値.
    /// </summary>
    private const float COMET_INTERVAL_HIGH = 10.0f;
    /// <summary>
    /// 報酬の種類 (prize itemType; the numbers LoadIcon and ShowEffect switch on).
    /// </summary>
    public enum REWARD_TYPE
    {
        /// <summary>
        /// LoadIcon and ShowEffect switch on literal numbers, not on these members, so renumbering
        /// a member does not update them. They also handle 99, which has no member here.
        /// </summary>
        GOLD = 1,
        DIAMOND = 2,
        SPIRIT = 3,
        ITEM = 4,
        CARD = 5,
        BUILDING = 6,
    }

    #region ルーレット進行

    /// <summary>
    /// ルーレット進行.
    /// </summary>
    public enum RouStep
    {
        /// <summary>
        /// Update does nothing in this step, so the machine idles here until the LoadAB callback
        /// sets INIT. IsOpenDemoEnd compares steps by declaration order, so INIT and OPEN_DEMO must
        /// stay declared before WAIT_START and the spin steps.
        /// </summary>
        WAIT_AB_INIT,

        /// <summary>
        /// 初期化.
        /// </summary>
        INIT,

        /// <summary>
        /// オープンデモ.
        /// </summary>
        OPEN_DEMO,

        /// <summary>
        /// スタートウエイト.
        /// </summary>
        WAIT_START,

        /// <summary>
        /// 通常ルーレット.
        /// </summary>
        NORMAL,

        /// <summary>
        /// キャラクタ表示版ルーレット.
        /// </summary>
        CHR_ROULETTE,

        /// <summary>
        /// ステップアップ中.
        /// </summary>
        STEPUP,

        /// <summary>
        /// マスク.
        /// </summary>
        MASK,
        
        /// <summary>
        /// ルーレットアップデート.
        /// </summary>
        UPDATE_ROULETTE,

        /// <summary>
        /// リザルト処理.
        /// </summary>
        RESULT,

        /// <summary>
        /// ルーレット切り替え.
        /// </summary>
        CHANGE_ROULETTE,
    }
    #endregion

    #region ルーレット情報
    /// <summary>
    /// アイテム情報.
    /// </summary>
    public class ItemInfo
    {
        /// <summary>
        /// アイテム.
        /// </summary>
        public int valueId;

        /// <summary>
        /// 個数.
        /// </summary>
        public int amount;

        /// <summary>
        /// Reads a comma-separated list of id:amount pairs. For "4:10,7:x,9" it keeps only {4, 10}:
        /// "7:x" fails the amount parse and "9" has no colon. Parts after a second colon are
        /// ignored, an empty string gives an empty list, and a null string throws on Length.
        /// </summary>
        public static List<ItemInfo> Parse(string itemsText)
        {
            List<ItemInfo> listItem = new List<ItemInfo>();

            if (0 < itemsText.Length)
            {
                var items = itemsText.Split(',');
                for (int i = 0, iMax = items.Length; i < iMax; i++)
                {
                    var idAndAmount = items[i].Split(':');

                    if (idAndAmount.Length < 2)
                    {
                        continue;
                    }

                    ItemInfo item = new ItemInfo();

                    // The &= still runs the second TryParse after a failed first one; the
                    // half-filled item is simply not added.
                    var isOK = int.TryParse(idAndAmount[0], out item.valueId);
                    isOK &= int.TryParse(idAndAmount[1], out item.amount);
                    if (isOK)
                    {
                        listItem.Add(item);
                    }
                }
            }
            return listItem;
        }
    }

    /// <summary>
    /// ルーレット情報.
    /// </summary>
    public class RouletteInfo
    {
        /// <summary>
        /// 通貨チケット.
        /// </summary>
        public UserItemModelAbstract.Param userItemParam;

        /// <summary>
        /// ルーレット情報.
        /// </summary>
        public RouletteModelAbstract.Param rouParam;

        /// <summary>
        /// ルーレットパネル情報.
        /// </summary>
        public RouletteItemModel.Param rouItemParam;

        /// <summary>
        /// 開催期間.
        /// </summary>
        public string period;

        /// <summary>
        /// 景品リスト.
        /// </summary>
        public List<Prize> listPrize = new List<Prize>();

        /// <summary>
        /// 報酬情報から景品情報設定.
        /// </summary>
        public void SetPrize(List<int> types, List<string> items, List<string> names)
        {
            // Clears first, so each call replaces the prizes instead of appending to them.
            listPrize.Clear();
            // types, items and names are parallel lists indexed by prize. types and names need at
            // least items.Count entries, or indexing throws.
            for (int i = 0, max = items.Count; i < max; i++)
            {
                Prize prize = new Prize();
                prize.itemType = types[i];
                prize.items = ItemInfo.Parse(items[i]);
                // Names are split on commas like the items, so "Potion,Card" gives two entries;
                // nothing checks that this count matches prize.items.
                prize.names = new List<string>(names[i].Split(','));
                // iconId comes from the same raw string, so it is the id of the first pair, for
                // example 12 for "12:3,5:1".
                prize.iconId = this.GetIconId(items[i]);
                listPrize.Add(prize);
            }
        }

        /// <summary>
        /// アイテムIDを取得.
        /// </summary>
        /// <param name="itemsStr"></param>
        public int GetIconId(string itemsStr)
        {
            // Returns -1 only for an empty string. If the first id does not parse, the result is
            // 0, because int.TryParse writes 0 to its out argument on failure. A string without a
            // colon is parsed whole, so "9" gives 9.
            int iconId = -1;
            if (0 < itemsStr.Length)
            {
                var items = itemsStr.Split(',');
                var idAndAmount = items[0].Split(':');
                int.TryParse(idAndAmount[0], out iconId);
            }
            return iconId;
        }

        /// <summary>
        /// 景品情報.
        /// </summary>
        public class Prize
        {
            /// <summary>
            /// 種別.
            /// </summary>
            public int itemType;

            /// <summary>
            /// アイコンID.
            /// </summary>
            public int iconId;

            /// <summary>
            /// 個数.
            /// </summary>
            public List<ItemInfo> items;

            /// <summary>
            /// 表記リスト.
            /// </summary>
            public List<string> names;
        }
    }
    #endregion

    /// <summary>
    /// 設定.
    /// </summary>
    [SerializeField]
    private RouConfig mRouConfig;

    /// <summary>
    /// Static copy of the inspector config, set in Awake so other code can reach it without a
    /// reference; with several Rou instances the last one awakened wins.
    /// </summary>
    public static RouConfig ROU_CONFIG;

    /// <summary>
    /// Current step; Update dispatches on it every frame.
    /// </summary>
    [SerializeField]
    private RouStep mStep0;

    /// <summary>
    /// Sub-step within mStep0, zeroed by SetStep; StepMask parks it at 100 while a fade runs.
    /// </summary>
    [SerializeField]
    private int mStep1;

    /// <summary>
    /// Seconds accumulated by timed sub-steps. SetStep does not reset it; it is zeroed in Awake,
    /// StepWaitStart, StepStepupRoulette and when the spin steps detect the disc end.
    /// </summary>
    private float mTimer1;

    /// <summary>
    /// Set by StartRoulette, cleared in StepWaitStart case 0 and read in its case 1, so a start
    /// requested before WAIT_START's first frame is lost.
    /// </summary>
    private bool mStartRoulette;

    /// <summary>
    /// Set by StopRoulette and cleared when a spin starts. A stop pressed during spin-up is kept
    /// and stops the disc as soon as it becomes stoppable.
    /// </summary>
    private bool mStopRoulette;

    /// <summary>
    /// Awake instantiates only index 2, so the array needs at least three entries.
    /// </summary>
    [SerializeField]
    private GameObject[] rouletteArray;

    [SerializeField]
    private RouCamera camScr;

    [SerializeField]
    private GameObject rouItemPanelSrc;

    /// <summary>
    /// Parent of this object; the Discs holder is created under it.
    /// </summary>
    private GameObject mMainGo;

    private GameObject mDiscsGo;
    
    /// <summary>
    /// This list and mListRouDisc are filled once in Awake with one entry each, and every step
    /// reads index 0.
    /// </summary>
    private List<GameObject> mListRouGo = new List<GameObject>();
    
    private List<RouDisc> mListRouDisc = new List<RouDisc>();

    [SerializeField]
    private GameObject cometFolderGo;

    [SerializeField]
    private GameObject cometSrcGo;

    /// <summary>
    /// Stop target passed to RouDisc.StartDisc; OnButton always passes 0.
    /// </summary>
    private int mStopTargetNo;

    private RouCamera mCamScr;

    private Text mNextTxt;

    /// <summary>
    /// Chooses camera speed 1.5 instead of 1.0 in the normal spin and is forwarded to StartDisc.
    /// </summary>
    private bool mDiscSpeedHigh;

    /// <summary>
    /// Seconds until the next comet. It starts at 0, so the first Update already drives it negative
    /// and spawns a comet.
    /// </summary>
    private float mCometCheckInterval;

    private RouletteData mCurrRouletteData;

    /// <summary>
    /// Prize set last passed to SetRouletteData.
    /// </summary>
    private RouletteInfo mRouletteInfo;

    /// <summary>
    /// Panel prefab that SetRouletteData hands to the disc.
    /// </summary>
    [SerializeField]
    private GameObject rouItemPanelSrcGo;

    // --------------------------------------------------
    // static
    // --------------------------------------------------

    /// <summary>
    /// アイコン.
    /// </summary>
    /// <param name="image"></param>
    /// <param name="itemType"></param>
    /// <param name="itemId"></param>
    /// <param name="large"></param>
    public static void LoadIcon(Image image, int itemType = 0, int itemId = 1, bool large = true)
    {
        // Maps the raw item type to a sprite path. itemId matters only for types 4, 5, 6 and 99,
        // and any other type leaves the image untouched.
        switch (itemType)
        {
            case 1:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Gold(large));
                break;
            case 2:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1, large));
                break;
            case 3:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit(large));
                break;
            case 4:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Item(itemId, large));
                break;
            case 5:
                image.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(itemId, large));
                break;
            case 6:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(itemId, large));
                break;
            case 99:
                image.SetAssetBundleSprite(AssetBundleManager.Icon.Item(itemId, large));
                break;
        }
    }

    /// <summary>
    /// モデルUIのAssetBundle予約.
    /// </summary>
    public void AppendModelUIAssetBundle()
    {
        // Each manager is checked separately, so a missing manager only skips its own
        // reservations. Must run between LoadCollectInit and LoadCollectLoad, as LoadAB arranges
        // it.
        if (EffectUIManager.IsValid())
        {
            List<EffectUIManager.EffectUIDataFromAssetBundle> bundles = new List<EffectUIManager.EffectUIDataFromAssetBundle>();

            // レベルアップ時のエフェクト.
            bundles.Add(new EffectUIManager.EffectUIDataFromAssetBundle(EffectUIManager.EffectType.SbLevelF, 2, 0, 1));

            // 読み込み予約.
            EffectUIManager.I.AddAssetBundlesLoadCollectAppend(bundles);
        }

        // One model per reward type 1 to 6 that ShowEffect can request; type 99 reuses the item
        // model.
        if (ModelUIManager.IsValid())
        {
            List<ModelUIManager.ModelUIDataFromAssetBundle> bundles = new List<ModelUIManager.ModelUIDataFromAssetBundle>();

            // ゴールドゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetGold,
                2, 0, 1
                ));

            // ダイヤモンドゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetDiamond,
                2, 0, 1
                ));

            // スピリットゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetSpirits,
                2, 0, 1
                ));

            // アイテムゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetItem,
                2, 0, 1
                ));

            // カードゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetCard,
                2, 0, 1
                ));

            // 町アイテムゲットモデル.
            bundles.Add(new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetTown,
                2, 0, 1
                ));

            // 読み込み予約.
            ModelUIManager.I.AddAssetBundlesLoadCollectAppend(bundles);
        }
    }

    /// <summary>
    /// 演出を表示.
    /// </summary>
    /// <param name="itemType"></param>
    public static void ShowEffect(int itemType)
    {
        // モデル.
        switch (itemType)
        {
            // Uses ModelUIManager.I and EffectUIManager.I without the validity checks done when
            // reserving, so it relies on AppendModelUIAssetBundle having run. Unknown types show
            // nothing.
            case 1:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetGold);
                break;
            case 2:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetDiamond);
                break;
            case 3:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetSpirits);
                break;
            case 4:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetItem);
                break;
            // Cards and type 99 also play the SbLevelF effect on top of the model.
            case 5:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetCard);
                // カード入手演出.
                EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelF);
                break;
            case 6:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetTown);
                break;
            case 99:
                ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetItem);
                // 入手演出.
                EffectUIManager.I.RequestShow(EffectUIManager.EffectType.SbLevelF);
                break;
        }
    }

    /// <summary>
    /// UIエフェクト[モデル、エフェクト]の全開放.
    /// </summary>
    public void ReleaseUIEffect()
    {
        // エフェクト.
        EffectUIManager.I.ReleaseObjectAll();

        // モデル.
        ModelUIManager.I.ReleaseObjectAll();
    }

    /// <summary>
    /// ルーレット用のAB読み込み.
    /// </summary>
    public void LoadAB()
    {
        // LoadCollectInit, the reservations and LoadCollectLoad must run in this order. The load
        // callback is the only path shown from WAIT_AB_INIT to INIT.
        var ab = AssetBundleManager.I;

        ab.LoadCollectInit();

        // UIモデル.
        AppendModelUIAssetBundle();

        ab.LoadCollectLoad(ptrs =>
        {
            SetStep(RouStep.INIT);
        });
    }

    /// <summary>
    /// スタート可能か.
    /// </summary>
    /// <returns></returns>
    public bool IsStartReady()
    {
        // mStep1 reaches 1 only after StepWaitStart's first frame has cleared the flags and
        // stilled the camera, so a start before that would be thrown away.
        return (RouStep.WAIT_START == mStep0) && (1 <= mStep1);
    }

    /// <summary>
    /// 戻れるか.
    /// </summary>
    /// <returns></returns>
    public bool IsBackable()
    {
        // Backing out is allowed for the whole WAIT_START step, including its first frame.
        return (RouStep.WAIT_START == mStep0);
    }

    /// <summary>
    /// ステップのセット.
    /// </summary>
    /// <param name="step0">ステップ0.</param>
    /// <param name="step1">ステップ1.</param>
    private void SetStep(RouStep step0, int step1 = 0)
    {
        // Zeroing mStep1 makes the new step's handler start at case 0 on the next Update; mTimer1
        // is left as it is.
        mStep0 = step0;
        mStep1 = 0;
    }

    /// <summary>
    /// Sets up the single disc. It finds the RouCamera object by name, creates a Discs holder under
    /// the parent and instantiates rouletteArray[2] into it. That instance becomes index 0 in both
    /// lists, which every later method reads. It throws if there is no parent or no object named
    /// RouCamera.
    /// </summary>
    private void Awake()
    {
        ROU_CONFIG = mRouConfig;
        mStep1 = 0;
        mTimer1 = 0;

        mCamScr = GameObject.Find("RouCamera").GetComponent<RouCamera>();

        mMainGo = this.gameObject.transform.parent.gameObject;
        mDiscsGo = new GameObject("Discs");
        mMainGo.SetChild(mDiscsGo);

        var rouPrefab = rouletteArray[2];
        var t = GameObject.Instantiate(rouPrefab);
        t.transform.position = new Vector3(t.transform.position.x, t.transform.position.y, t.transform.position.z);
        mDiscsGo.SetChild(t);
        mListRouGo.Add(t);

        RouDisc disc = t.GetComponentInChildren<RouDisc>();
        mListRouDisc.Add(disc);

        mListRouDisc[0].SetupDiscEvent(12);
        mListRouGo[0].SetActive(true);
    }

    /// <summary>
    /// ボタンが押された通知受信.
    /// </summary>
    /// <param name="obj"></param>
    public void OnButton(UnityEngine.Object obj)
    {
        // Dispatches on the sender's object name, so renaming a button in the scene disconnects
        // it. Start always targets slot 0 at normal speed.
        switch (obj.name)
        {
            case "BtnStart":
                this.StartRoulette(0); break;
            case "BtnStop":
                this.StopRoulette(); break;
            case "BtnExit":
                SceneManager.I.ChangeScene(SceneManager.Scene.Title);
                break;
        }
    }

    /// <summary>
    /// ストップボタンのアクティブ.
    /// </summary>
    /// <param name="enable"></param>
    public void SetStopButtonEnable(bool enable)
    {

        // Looked up by name on every call. Nothing happens if no BtnStop exists, but a found
        // object must carry a Button.
        var btnObj = GameObject.Find("BtnStop");
        if (null != btnObj)
        {
            btnObj.GetComponent<Button>().interactable = enable;
        }
    }

    public void SetLog(string msg)
    {
    }

    /// <summary>
    /// Only records the request. StepWaitStart switches to NORMAL on a later frame, and
    /// StepNormalRoulette reads the target and speed when it calls StartDisc.
    /// </summary>
    public void StartRoulette(int stopTargetNo, bool speedHigh = false)
    {
        mStopTargetNo = stopTargetNo;
        mStartRoulette = true;
        mDiscSpeedHigh = speedHigh;
    }

    /// <summary>
    /// This query and IsDiscStop ask only the first disc.
    /// </summary>
    public bool IsRouletteReady()
    {
        RouDisc disc = mListRouDisc[0];

        return disc.StopAble();
    }

    public bool IsDiscStop()
    {
        RouDisc disc = mListRouDisc[0];

        return disc.IsEnd();
    }

    public void StopRoulette()
    {
        // Only a flag, read by StepNormalRoulette case 2; the character roulette stops without it.
        mStopRoulette = true;
    }

    public void ResetRoulette()
    {
        // Returns to WAIT_START, whose case 0 clears both flags and sets camera speed 0, ready for
        // the next spin.
        mListRouDisc[0].ResetDisc();
        SetStep(RouStep.WAIT_START);
    }
    
    public void OnRouletteStopButtonActive(bool active)
    {
        SetStopButtonEnable(active);
    }

    /// <summary>
    /// Runs the current step's handler, then the comet timer, every frame whatever the step. Steps
    /// without a branch here do nothing until something calls SetStep.
    /// </summary>
    private void Update()
    {
        this.SetLog("step: " + mStep0.ToString() + " s1:" + mStep1 + " n: " + mStopTargetNo);
        switch (mStep0)
        {
            case RouStep.WAIT_AB_INIT: 
                break;
            case RouStep.INIT:
                StepInit(); break;
            case RouStep.WAIT_START: 
                StepWaitStart(); break;
            case RouStep.NORMAL: 
                StepNormalRoulette(); break;
            case RouStep.STEPUP: 
                StepStepupRoulette(); break;
            case RouStep.MASK: 
                StepMask(); break;
            case RouStep.UPDATE_ROULETTE:
                StepUpdateRoulette(); break;
            case RouStep.RESULT: 
                StepResult(); break;
            case RouStep.OPEN_DEMO: 
                StepOpenDemo(); break;
            case RouStep.CHR_ROULETTE: 
                StepChrRoulette(); break;
        }

        this.CommetCheck();
    }

    /// <summary>
    /// Counts down a random 2 to 10 second interval and then spawns a comet under a new holder in
    /// cometFolderGo.
    /// </summary>
    private void CommetCheck()
    {
        mCometCheckInterval -= Time.deltaTime;
        if (0 > mCometCheckInterval)
        {
            mCometCheckInterval = UnityEngine.Random.Range(COMET_INTERVAL_LOW, COMET_INTERVAL_HIGH);

            GameObject parentGo = new GameObject("commet");
            GameObject cometGo = GameObject.Instantiate(cometSrcGo);
            parentGo.SetChild(cometGo);
            cometFolderGo.SetChild(parentGo);

            var war = parentGo.AddComponent<WaitAndRun>();
            // After 0.1 s the holder moves to a random x between -1.5 and 1.5, except during the
            // opening demo. It is destroyed 5 s later, and the null check uses Unity's equality,
            // which also treats an already destroyed object as null.
            war.Play(0.1f, () =>
            {
                if (RouStep.OPEN_DEMO != mStep0)
                {
                    parentGo.transform.position = new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 0, 0);
                }

                war.Play(5.0f, () =>
                {
                    if (null != parentGo)
                    {
                        GameObject.Destroy(parentGo);
                    }
                });
            });
        }
    }

    public static Rou GetScript()
    {
        // Finds the object named RouBase on every call, which scans the scene, and throws if it is
        // missing.
        return GameObject.Find("RouBase").GetComponent<Rou>();
    }

    /// <summary>
    /// ルーレットの切り替え.
    /// </summary>
    /// <param name="data"></param>
    public void ChangeRoulette(RouletteData data)
    {
        // お知らせ情報.
        mCurrRouletteData = data;
        // Update has no branch for CHANGE_ROULETTE, so the step machine idles here until
        // SetRouletteData or another SetStep call moves it on.
        this.SetStep(RouStep.CHANGE_ROULETTE);
    }

    /// <summary>
    /// 景品情報変更.
    /// </summary>
    public void SetRouletteData(RouletteInfo rouletteInfo, Action onResult)
    {
        mRouletteInfo = rouletteInfo;

        // Rebuilds the disc's panels from the new prize list.
        mListRouDisc[0].SetItems(rouletteInfo.listPrize, rouItemPanelSrcGo);

        mDiscsGo.transform.position = new Vector3(0, 0, 0);

        // The callback runs synchronously while the old step is still set; a null onResult throws
        // before the restart.
        onResult.Invoke();

        // 切り替え.
        this.SetStep(RouStep.INIT);
    }

    // --------------------------------------------------
    // ステップ処理
    // --------------------------------------------------

    #region ステップ処理

    /// <summary>
    /// ルーレットの初期化.
    /// </summary>
    public void StepInit()
    {
        // Puts the camera at the demo start pose before OPEN_DEMO switches it to its demo step.
        camScr.ResetDemoStart();

        this.SetStep(RouStep.OPEN_DEMO);
    }

    /// <summary>
    /// スタート待ち.
    /// </summary>
    public void StepWaitStart()
    {
        // Case 0 runs once per entry to clear stale start and stop requests and still the camera;
        // case 1 then polls the start flag every frame.
        switch (mStep1)
        {
            case 0:
                mTimer1 = 0;
                mStep1 += 1;
                mStartRoulette = false;
                mStopRoulette = false;
                camScr.SetAnimCamera(0);
                camScr.SetSpeed(0);
                break;

            case 1:
                // 待ち.
                if (mStartRoulette)
                {
                    this.SetStep(RouStep.NORMAL);
                }
                break;
        }
    }

    /// <summary>
    /// ルーレット.
    /// </summary>
    public void StepNormalRoulette()
    {
        // Player-stopped spin. It starts the disc, waits until stopping is allowed, then waits for
        // a stop request. It then waits for the disc to finish and goes to RESULT, checking each
        // wait once per frame.
        RouDisc disc = mListRouDisc[0];

        switch (mStep1)
        {
            case 0:
                // For example, a high-speed spin runs the camera at 1.5 and a normal spin at 1.0.
                camScr.SetSpeed(mDiscSpeedHigh ? 1.5f : 1.0f);

                SoundUtil.I.CallSound("se_sys_111");

                disc.StartDisc(mStopTargetNo, mDiscSpeedHigh);
                mStopRoulette = false;
                mStep1 += 1;
                break;

            case 1:
                if (disc.StopAble())
                {
                    mStep1 += 1;
                    mTimer1 = 0;
                }
                break;

            case 2:
                if (mStopRoulette)
                {
                    disc.StopDisc();
                    mStep1 += 1;
                }
                break;

            case 3:
                if (disc.IsEnd())
                {
                    mTimer1 = 0;
                    mStep1 += 1;
                }
                break;

            // A separate final sub-step means RESULT begins one frame after the disc ends.
            case 4:
                this.SetStep(RouStep.RESULT);
                break;

        }
    }

    /// <summary>
    /// キャラクター入りルーレット.
    /// </summary>
    public void StepChrRoulette()
    {
        // Starts like the normal spin, but case 2 stops the disc as soon as it is stoppable, with
        // no button. Once rotation halts, the camera is sent to the stop target's character object
        // before waiting for the disc to end.
        RouDisc disc = mListRouDisc[0];

        switch (mStep1)
        {
            case 0:
                camScr.SetCamera(RouCamera.CamStep.CHR_ROULETTE_WAIT);

                SoundUtil.I.CallSound("se_sys_111");
                disc.StartDisc(mStopTargetNo, mDiscSpeedHigh);
                mStopRoulette = false;
                mStep1 += 1;
                break;

            case 1:
                if (disc.StopAble())
                {
                    mStep1 += 1;
                    mTimer1 = 0;
                }
                break;

            case 2:
                disc.StopDisc();
                mStep1 += 1;
                break;

            case 3:
                // 回転が止まった.
                if (!disc.IsRotate())
                {
                    camScr.SetChrCam(disc.GetNextStopTargetChrGo());
                    mStep1 += 1;
                }
                break;

            case 4:
                if (disc.IsEnd())
                {
                    mTimer1 = 0;
                    mStep1 += 1;
                }
                break;

            case 5:
                this.SetStep(RouStep.RESULT);
                break;

        }
    }


    /// <summary>
    /// ルーレットをステップアップさせる.
    /// </summary>
    public void StepStepupRoulette()
    {
        // Spins at high speed towards slot 0 while the camera is held still, resumes the camera at
        // speed 1 after one second, then waits for the disc to end.
        RouDisc disc = mListRouDisc[0];

        switch (mStep1)
        {
            case 0:
                // ステップアップ演出.

                // まわり開始.
                disc.StartDisc(0, true);

                // カメラ停止.
                camScr.SetAnimCamera(0);
                camScr.SetSpeed(0.0f);

                mStep1 += 1;
                mTimer1 = 0;
                break;

            case 1:
                // ちょっと待ち.

                mTimer1 += Time.deltaTime;

                // mTimer1 was zeroed in case 0, so this counts one second from the spin start.
                if (1.0f < mTimer1)
                {
                    // カメラ再開.
                    camScr.SetSpeed(1.0f);

                    mStep1 += 1;
                }

                break;

            case 2:
                if (disc.IsEnd())
                {
                    // ルーレットの回転が終わった.

                    mStep1 += 1;
                    mTimer1 = 0;

                    // 結果へ.
                    this.SetStep(RouStep.RESULT);
                }
                break;
        }
    }

    /// <summary>
    /// ルーレットのアクティブ切り替え.
    /// </summary>
    /// <param name="level"></param>
    private void SetRouletteActive(int level)
    {
        // Deactivates every roulette, then activates only level, which must index mListRouGo.
        // After Awake the list has one entry, so 0 is the only valid level unless more are added.
        for (int i = 0, iMax = mListRouGo.Count; i < iMax; i++)
        {
            mListRouGo[i].SetActive(false);
        }
        mListRouGo[level].SetActive(true);
    }

    /// <summary>
    /// マスク.
    /// </summary>
    public void StepMask()
    {
        // Covers a camera cut with a 0.12 s white fade out and back in.
        switch (mStep1)
        {
            case 0:
                UIManager.I.UIFade.FadeColorValue = Color.white;

                UIManager.I.UIFade.Out(() =>
                {
                    camScr.SetAnimCamera(0);
                    camScr.SetSpeed(0);
                    mStep1 = 1;
                }, 0.12f, 0);

                // Parks the sub-step at 100, which no case handles, so Out is not called again on
                // later frames; the fade-out callback sets 1 when the fade finishes.
                mStep1 = 100;
                break;

            case 1:
                // While the screen is white, the camera switches to NORMAL and the step moves to
                // RESULT before the fade-in. The fade colour goes back to black only after the
                // fade-in ends.
                camScr.SetCamera(RouCamera.CamStep.NORMAL);
                this.SetStep(RouStep.RESULT);

                UIManager.I.UIFade.In(() =>
                {
                    UIManager.I.UIFade.FadeColorValue = Color.black;
                }, 0.12f, 0);

                break;
        }
    }

    /// <summary>
    /// ルーレットアップデート.
    /// </summary>
    public void StepUpdateRoulette()
    {
        // Waits exactly one frame before switching to STEPUP.
        switch (mStep1)
        {
            case 0:

                // ボタンが押された待ち.
                mStep1 += 1;

                break;
                
            case 1:
                this.SetStep(RouStep.STEPUP);
                break;
        }
    }

    /// <summary>
    /// 結果待ち.
    /// </summary>
    public void StepResult()
    {
    }

    /// <summary>
    /// 起動時デモが終了したか.
    /// </summary>
    /// <returns></returns>
    public bool IsOpenDemoEnd()
    {
        // Relies on the enum order: true from WAIT_START onward, including the spin and result
        // steps, and false in WAIT_AB_INIT, INIT and OPEN_DEMO.
        return mStep0 > RouStep.OPEN_DEMO;
    }

    /// <summary>
    /// オープニングデモ.
    /// </summary>
    public void StepOpenDemo()
    {
        // Opening sequence: shrink all items and start the camera demo, hold for one second, then
        // tell the disc to show its items. Once all items are shown, it enters WAIT_START.
        switch (mStep1)
        {
            case 0:
                mStep1 += 1;

                mDiscsGo.transform.position = new Vector3(0, 0, 0);
                mListRouDisc[0].SetActiveAllItemToSmall();

                camScr.SetCamera(RouCamera.CamStep.DEMO);
                break;

            // スタート前ちょっと止めて、演出お見せする.
            case 1:
                // mTimer1 is not zeroed when this step starts, so the hold counts on from whatever
                // value earlier steps left in it.
                mTimer1 += Time.deltaTime;

                if (1.0f < mTimer1)
                {
                    mStep1 += 1;
                }
                break;

            case 2:
                mStep1 += 1;
                mListRouDisc[0].SetStep(RouDisc.DiscStep.SHOW_ITEM);
                break;

            // アイテムが全て大きくなるの待ち.
            case 3:
                if (mListRouDisc[0].IsShowAllItems())
                {
                    mStep1 += 1;
                }
                break;

            case 4:
                this.SetStep(RouStep.WAIT_START);
                break;
        }
    }

    /// <summary>
    /// パネルの説明を閉じる.
    /// </summary>
    public void OnTapPanel(UnityEngine.Object obj)
    {
        string name = obj.name;
    }

    #endregion
}
