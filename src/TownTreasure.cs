/*
 * Places a tap-able treasure in the town and runs its life cycle as a state machine driven from
 * Update. Create builds the object, injects the Town, the user treasure record and its item
 * definition, and starts INIT. INIT loads the model asynchronously, attaches a collider and a
 * tween, then chooses WAIT_ITEM or WAIT_NO_ITEM from the record's status. In WAIT_ITEM a tap sends
 * a server request, then plays effects and pops one TownTreasurePanel per reward item, after which
 * the treasure either disappears or waits empty. Touches arrive through the public mIsTouch field
 * and are latched once per frame by ToucheCheck.
 */
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

using DG.Tweening;
using Soccer.Common;

public class TownTreasure : MonoBehaviour
{
    public enum Step0
    {
        INIT,
        WAIT_NO_ITEM,
        WAIT_ITEM,
        DISAPPER,
    }
    public class TownTreasureInfo
    {
        public Soccer.Common.UserTapItemObjectModelAbstract.Param userTapItemObj;
    }
    public class ItemInfo
    {
        public int type;
        public int valueId;
        public int amount;

        /// <summary>
        /// Reads comma-separated "type:valueId:amount" entries, so "1:0:100,4:12:2" gives two
        /// items. An empty string yields an empty list, entries with fewer than three fields or a
        /// non-integer field are skipped, and fields after the third are ignored.
        /// </summary>
        public static List<ItemInfo> Parse(string itemsText)
        {
            List<ItemInfo> ret = new List<ItemInfo>();

            if (0 < itemsText.Length)
            {
                var aryData = itemsText.Split(',');
                for (int i = 0, max = aryData.Length; i < max; i++)
                {
                    var itemText = aryData[i].Split(':');
                    if (itemText.Length < 3)
                    {
                        continue;
                    }
                    var ii = new ItemInfo();

                    // Each TryParse runs even after an earlier one fails, and &= keeps the entry
                    // only if all three succeed.
                    bool isOk = int.TryParse(itemText[0], out ii.type);
                    isOk &= int.TryParse(itemText[1], out ii.valueId);
                    isOk &= int.TryParse(itemText[2], out ii.amount);
                    if(isOk )
                    {
                        ret.Add(ii);
                    }
                }
            }
            return ret;
        }
    }

    readonly Vector3 mPunch = new Vector3(0.3f, -0.1f, 0.3f);
    Town mTownScr;
    TownTreasureInfo mTownTreasureInfo;
    TapItemObjectModelAbstract.Param mTapItemObj;
    List<ItemInfo> mListItems = new List<ItemInfo>();

    TownObjTween mTween;
    GameObject mModelGo;
    /// <summary>
    /// Set from outside when the treasure is tapped; ToucheCheck consumes it at the start of the
    /// next Update.
    /// </summary>
    public bool mIsTouch;

    Step0 mStep0;
    float mTimer0;
    int mStep1;
    float mTimer1;
    int mStep2;
    float mTimer2;

    /// <summary>
    /// The sub-steps default to 0, so each new Step0 starts at its first case.
    /// </summary>
    public void SetStep(Step0 step0, int step1 = 0, int step2 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
        mStep2 = step2;
    }
    public bool IsItemGetAble()
    {
        return (mStep0 == Step0.WAIT_ITEM);
    }

    // Use this for initialization
    void Awake ()
    {
    }

    void Update()
    {
        // Runs before the state switch, so every step sees this frame's touch and control state.
        ToucheCheck();

        switch (mStep0)
        {
            case Step0.INIT:
                StepInit();
                break;
            case Step0.WAIT_ITEM:
                StepHasItem();
                break;
            case Step0.WAIT_NO_ITEM:
                StepNoItem();
                break;
            case Step0.DISAPPER:
                StepDisapper();
                break;
        }
    }

    void StepInit()
    {
        switch (mStep1)
        {
            case 0:
                {
                    // 100 is a holding value while the prefab loads, so the load is requested only
                    // once; the callback then moves on to 1.
                    mStep1 = 100;
                    // A ModelId of 0 is loaded as model 1.
                    AssetBundleManager.Town.LoadTreasurePrefab((mTapItemObj.ModelId == 0) ? 1 : mTapItemObj.ModelId , (prefab) =>
                    {
                        mModelGo = Instantiate(prefab);

                        MaterialBinder.ResetShader2(mModelGo);

                        this.gameObject.SetChild(mModelGo, true);
                        // Direction counts 45° steps on top of a 180° turn, so Direction 2 gives
                        // 270°.
                        this.gameObject.transform.rotation *= Quaternion.Euler(0, 180 + (mTapItemObj.Direction * 45), 0);

                        // Runs after the model is parented, so the layer set in AttachCollider
                        // covers the model too. mTween, created next, must exist before WAIT_ITEM
                        // or WAIT_NO_ITEM run.
                        AttachCollider(this);

                        mTween = mModelGo.AddComponent<TownObjTween>();

                        mStep1 = 1;
                    });
                    break;
                }
            case 1:
                {
                    // Status 3 is the only value that makes the treasure hold an item.
                    if (mTownTreasureInfo.userTapItemObj.Status == 3)
                    {
                        SetStep(Step0.WAIT_ITEM, 0, 0);
                    }
                    else
                    {
                        SetStep(Step0.WAIT_NO_ITEM, 0, 0);
                    }
                    break;
                }
            case 100:
                //２重処理防止ガード
                break;
        }
    }

    void StepNoItem()
    {
        if( mIsTouchThisFrame )
        {
            // Sound 102 plays only when a new punch actually starts, not on taps during a running
            // one.
            if (mTween.SetPunch(TownObjTween.AnimType.TAP))
            {
                Singleton<SoundUtil>.I.CallSE(102);
            }
        }
    }
    void StepDisapper()
    {
        // Waits 0.2 s, then case 2 turns the treasure 20° and shrinks it to 0 over 0.3 s. The
        // value 1000 holds the step until the tween's callback resumes at 3, and after 2 more
        // seconds the object is destroyed.
        switch (mStep1)
        {
            case 0:
                mTimer1 = 0;
                mStep1++;
                break;
            case 1:
                mTimer1 += Time.deltaTime;
                if (0.2f < mTimer1)
                {
                    mStep1++;
                }
                break;
            case 2:
                mStep1 = 1000;
                this.gameObject.transform.rotation *= Quaternion.Euler(0, 20, 0);
                this.gameObject.transform.DOScale(0, 0.3f).OnComplete(() =>
                {
                    mStep1 = 3;
                    mTimer1 = 0;
                });
                break;
            case 3:
                mTimer1 += Time.deltaTime;
                if (2f < mTimer1)
                {
                    mStep1++;
                }
                break;
            case 4:
                Destroy(this.gameObject);
                break;
        }
    }

    TownCtrlState mCtrlState;
    void ToucheCheck()
    {
        mCtrlState = mTownScr.GetCtrlState();

        // Copies the flag and then clears it, so a single tap is seen by exactly one Update.
        mIsTouchThisFrame = mIsTouch;
        mIsTouch = false;
    }

    GameObject mHasItemEffectGo;
    int mCurrShowItem;
    bool mIsTouchThisFrame;
    void StepHasItem()
    {
        switch (mStep1)
        {
            case 0:
                mStep1++;
                // A random 0–0.5 s head start staggers the 1.5 s idle punch between treasures.
                mTimer1 = UnityEngine.Random.Range(0.0f, 0.5f);

                mHasItemEffectGo = mTownScr.CreateConstructEffect(1, 1);
                if (mHasItemEffectGo != null)
                {
                    this.gameObject.SetChild(mHasItemEffectGo, true);
                    mHasItemEffectGo.transform.rotation *= Quaternion.Euler(0, 45, 0);
                }
                // Rewards are parsed when this state starts, before any tap.
                mListItems = ItemInfo.Parse(mTownTreasureInfo.userTapItemObj.Reward);
                mCurrShowItem = 0;
                break;
            case 1:
                mTimer1 += Time.deltaTime;
                if (1.5f < mTimer1)
                {
                    mModelGo.transform.DOPunchScale(new Vector3(0.1f, -0.1f, 0.1f), 1.2f, 10, 2.5f);
                    mTimer1 = 0;
                }
                // A tap counts only when the control state reports a press and this treasure was
                // touched in the same frame.
                if (mCtrlState.isDown)
                {
                    if ( mIsTouchThisFrame )
                    {
                        mTween.SetPunch(TownObjTween.AnimType.TAP2);

                        mTownScr.Set3dNoTouchASecond(0.1f);

                        // This is the delay before the open effect in case 3.
                        mTimer1 = 0.05f;
                        mStep1++;
                        Singleton<SoundUtil>.I.CallSE(106);
                    }
                }
                break;
            case 2:
                {
                    // Holds at 100 while the request runs. Success moves to 3, and an error
                    // returns to 1 so the treasure can be tapped again.
                    mStep1 = 100;
                    Soccer.Common.AjaxTownController.GetTapItemObject.Action(mTownTreasureInfo.userTapItemObj.Id, (result) =>
                    {
                        mStep1 = 3;
                        if( result.user != null )
                        {
                            mTownScr.IsUpdateTownMissionBadge = true;
                        }
                    }
                    ,(error) =>
                    {
                        mStep1 = 1;
                    });
                    break;
                }
            case 3:
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0)
                {
                    var build = (mTownScr.CreateTapItemEffect());
                    // The effect is parented to the treasure's parent rather than the treasure, so
                    // the treasure's shrink and destruction do not affect it.
                    this.transform.parent.gameObject.SetChild(build, false);
                    build.transform.position = this.gameObject.transform.position;

                    Singleton<SoundUtil>.I.CallSE(110);
                    Destroy(mHasItemEffectGo);
                    mTimer1 = 0.05f;
                    mStep1++;
                }
                break;
            case 4:
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0)
                {
                    // Panels appear 1.3 above the treasure, the first 0.05 s after the open effect
                    // and then one every 1.2 s; for example, three items pop at 0.05, 1.25 and
                    // 2.45 s.
                    var pos = this.gameObject.transform.position;
                    pos.y += 1.3f;
                    var item = mListItems[mCurrShowItem];
                    mCurrShowItem++;

                    var tpTra = TransformTool.GetTargetTransformEquals(mTownScr.GetSpuiGo().transform, "TreasurePanel");
                    if( tpTra != null)
                    {
                        TownTreasurePanel.Create(tpTra.gameObject, pos, item.type, item.valueId, item.amount);
                    }
                    if( mListItems.Count <= mCurrShowItem)
                    {
                        mStep1++;
                    }
                    else
                    {
                        mTimer1 = 1.2f;
                    }
                }
                break;
            case 5:
                {
                    switch (mTapItemObj.TapType)
                    {
                        // TapType 1 makes the treasure vanish after its reward. Any other type
                        // leaves it in place as an empty treasure.
                        case 1:
                            SetStep(Step0.DISAPPER, 0, 0);
                            break;
                        default:
                            SetStep(Step0.WAIT_NO_ITEM, 0, 0);
                            break;
                    }
                }
                break;
        }
    }

    public static void AttachCollider(TownTreasure tt)
    {
        var box = tt.gameObject.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = tt.gameObject.AddComponent<BoxCollider>();
        }
        // The hit area "x:y:z" sizes the box, and its centre is lifted by half the height so the
        // box starts at the object's origin. For example, "2:4:2" gives centre (0,2,0) and size
        // (2,4,2).
        Vector3 size = ParseScale(tt.mTapItemObj.HitArea);
        box.center = new Vector3(0, size.y*0.5f, 0);
        box.size = new Vector3(size.x, size.y, size.z);

        // GetComponentsInChildren includes the object itself, so the root and every descendant
        // move to layer 9.
        var ary = tt.gameObject.GetComponentsInChildren<Transform>();
        foreach (var c in ary)
        {
            c.gameObject.layer = 9;
        }
    }

    public static TownTreasure Create(GameObject ownerGo, TownTreasureInfo townTreasureInfo , Town townScr)
    {
        // The fields are set here before the first Update, which needs mTownScr, mTapItemObj and
        // mTownTreasureInfo.
        GameObject go = new GameObject("treasure");
        go.transform.position = ParsePosition(townTreasureInfo.userTapItemObj.p);

        ownerGo.SetChild(go, false);

        var treasureScr = go.AddComponent<TownTreasure>();
        treasureScr.mTownScr = townScr;
        treasureScr.mTownTreasureInfo = townTreasureInfo;
        treasureScr.mTapItemObj = townScr.GetTapItem(townTreasureInfo.userTapItemObj.TapItemObjectId);
        treasureScr.SetStep(Step0.INIT, 0 ,0);
        return treasureScr;
    }
    /// <summary>
    /// Reads "x:z" ground coordinates with the invariant culture, so "12.5:-3" gives (12.5, 0, -3).
    /// The y value stays 0, fewer than two fields leave the origin, and a field that fails to parse
    /// becomes 0.
    /// </summary>
    public static Vector3 ParsePosition( string positionText)
    {
        Vector3 pos = new Vector3(0, 0, 0);
        if( 0 < positionText.Length)
        {
            var aryPos = positionText.Split(':');
            if( 2 <= aryPos.Length)
            {
                float.TryParse(aryPos[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pos.x);
                float.TryParse(aryPos[1], NumberStyles.Float, CultureInfo.InvariantCulture, out pos.z);
            }
        }
        return pos;
    }
    /// <summary>
    /// Needs three ":" fields and otherwise returns (1,1,1); a field that fails to parse becomes 0.
    /// </summary>
    public static Vector3 ParseScale(string scaleText)
    {
        Vector3 size = new Vector3(1, 1, 1);
        if (0 < scaleText.Length)
        {
            var ary = scaleText.Split(':');
            if (3 <= ary.Length)
            {
                float.TryParse(ary[0], NumberStyles.Float, CultureInfo.InvariantCulture, out size.x);
                float.TryParse(ary[1], NumberStyles.Float, CultureInfo.InvariantCulture, out size.y);
                float.TryParse(ary[2], NumberStyles.Float, CultureInfo.InvariantCulture, out size.z);
            }
        }
        return size;
    }
}
