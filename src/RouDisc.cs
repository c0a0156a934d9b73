/*
 * Spins a roulette disc by driving the playback speed of an Animation clip. StartDisc takes speed
 * and panel counts from Rou.ROU_CONFIG and enters ROTATE (12 slots) or ROTATE18 (18 slots); Update
 * then dispatches on mStep0 and the sub-step mStep1. Animation events added by SetupDiscEvent call
 * OnInArea, which records the slot at the arrow in mCurrRouNo and counts down
 * mRoulettePanelRemain. The rotate steps use these values to slow the disc so it lands on
 * mStopTarRouNo. Afterwards RESULT sends the chosen item panel toward the camera, or RESULT_CHR
 * starts the chosen character, and both set mIsEnd when finished.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class RouDisc : MonoBehaviour
{
    public enum RouType
    {
        ITEM,
        CHARA,

    }

    public enum DiscStep
    {
        WAIT,                   //待機
        ROTATE,                 //回じゅ
        ROTATE18,               //回じゅ12
        RESULT,                 //結果表示
        RESULT_CHR,             //結果表示  キャラクターのアニメーション
        SHOW_ITEM,              //アイテムの?を消し結果を表示
    }

    private const float SHOW_ITEM_DELAY = 0.05f;

    /// <summary>
    /// Awake reads this to choose the clip name and the pin count: 12 for ITEM, 18 otherwise.
    /// </summary>
    [SerializeField] private RouType type = RouType.ITEM;
    [SerializeField] private RouArrow arrowScr = null;

    private DiscStep mStep0 = DiscStep.WAIT;
    private string mAnimName = "roulette_anm";
    private Animation mAnim;
    private float mAnimSpeed = 0.0f;
    private RouCamera mCamScr;
    private int mStep1;
    private float mTimer1;
    private int mCurrRouNo = 0;//アニメーション終了位置
    private int mCurrForceStop = 0;//強制終了位置
    /// <summary>
    /// Indexes both mListItemPanels and mListRouChrs, so it has to stay below the count of
    /// whichever list is used.
    /// </summary>
    private int mStopTarRouNo = 5;//止めるルーレットの位置
    private bool mDoStop;//停止処理を開始するか
    private bool mStopAble;//止められるか
    private bool mIsEnd;//終了
    private float mOneSedDecSpeed;//1秒後で0になる減速度
    /// <summary>
    /// Case 4 sets this to the panel count and OnInArea counts it down; case 5 is the only place
    /// that reads it.
    /// </summary>
    private int mRoulettePanelRemain;//ルーレットが回す残りの枚数
    private int mRouletteStopCounter;//ルーレットが止まるまでのコマ数
    private float mRouStopOneFrameStep;//1コマあたりのスピード

    /// <summary>
    /// SetItems fills this in slot order, so index i is the panel on rou_{i+1}.
    /// </summary>
    private List<RouItemPanel> mListItemPanels = new List<RouItemPanel>();

    private int mCurrDrawItem = 0;

    private int mThrewPanelCount = 10;//全体枚数

    private float mRouMaxSpeed = 5.0f;//最大回転速度
    private int mRouTarThrowPanels = 30;//最終的に回す枚数

    /// <summary>
    /// SetChr assigns this, indexed by slot in the same way as the item panels.
    /// </summary>
    private List<RouChr> mListRouChrs = new List<RouChr>();//キャラクターロイド

    /// <summary>
    /// 止めることができるか
    /// </summary>
    public bool StopAble()
    {
        return mStopAble;
    }

    /// <summary>
    /// 終了しているか
    /// </summary>
    public bool IsEnd()
    {
        return mIsEnd;
    }

    public bool IsStoping()
    {
        return mDoStop;
    }

    public bool IsRotate()
    {
        // Stays true through acceleration, deceleration and the final stepping, until case 8
        // switches to a result step.
        return mStep0 == DiscStep.ROTATE || mStep0 == DiscStep.ROTATE18;
    }

    public GameObject GetNextStopTargetChrGo()
    {
        // The list indexer throws if SetChr supplied no character at index mStopTarRouNo.
        return mListRouChrs[mStopTarRouNo].gameObject;
    }

    public void ResetDisc()
    {
        // WAIT does nothing to the disc. Each panel's NORMAL step snaps it back to its slot at
        // scale 1 every frame.
        SetStep(DiscStep.WAIT);
        //アイテムパネルのステップも初期化
        foreach (var items in mListItemPanels)
        {
            items.SetStep(RouItemPanel.Step.NORMAL);
        }
    }

    /// <summary>
    /// 強制的に全てのアイテムパネルを小さくする
    /// </summary>
    public void SetActiveAllItemToSmall()
    {
        foreach (var items in mListItemPanels)
        {
            // A zero scale hides the child panel until SetAppear and the APPEAR step grow it back
            // toward the scale captured in RouItemPanel.Awake.
            items.transform.GetChild(0).transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    public void SetStep(DiscStep step0, int step1 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    private void Awake()
    {
        // Awake needs an object named RouCamera in the scene and an Animation component on this
        // object.
        mCamScr = GameObject.Find("RouCamera").GetComponent<RouCamera>();

        mAnim = gameObject.GetComponent<Animation>();
        mStep1 = 0;
        mTimer1 = 0.0f;
        mAnimName = "roulette_anm" + (type == RouType.ITEM ? string.Empty : "18");
        // Speed 0 keeps the disc still until a rotate step raises it.
        mAnim[mAnimName].speed = 0.0f;

        SetupPinCollider(type == RouType.ITEM ? 12 : 18);
    }

    private void Update()
    {
        switch (mStep0)
        {
            case DiscStep.WAIT: StepWait(); break;
            case DiscStep.ROTATE: StepRotate(); break;
            case DiscStep.ROTATE18: StepRotate18(); break;
            case DiscStep.RESULT: StepResult();break;
            case DiscStep.RESULT_CHR: StepResultChr(); break;
            case DiscStep.SHOW_ITEM: StepShowItem(); break;
        }

    }

    /// <summary>
    /// 回転速度取得(域を出ていない　演出用)
    /// </summary>
    public float GetSpeedRate()
    {
        // The speed is clamped to the range 4 to 5 and then divided by 5, so the result lies
        // between 0.8 and 1.0. For example, speed 0 gives 0.8 and speed 4.5 gives 0.9.
        return Mathf.Min(Mathf.Max(4.0f, mAnimSpeed),5.0f) / 5.0f;
    }

    public void StepWait()
    {
        switch (mStep1)
        {
        }
    }

    public void StepRotate()
    {
        switch (mStep1)
        {
            // Turns on the arrow's HitActive and switches every item panel to ROTATE, so panels
            // react to the arrow while the disc spins.
            case 0:
                {
                    mAnim[mAnimName].speed = 0.0f;
                    arrowScr.HitActive = true;

                    mStep1++;
                    foreach(var items in mListItemPanels)
                    {
                        items.SetStep(RouItemPanel.Step.ROTATE);
                    }

                } break;
            case 1:
                {
                    // Speed rises by 15 per second from the 0 set in StartDisc. With the normal
                    // maximum of 5 it passes the limit after about 0.34 s, and from then on
                    // StopDisc is accepted.
                    mAnimSpeed += 15.0f * Time.deltaTime;

                    if (mRouMaxSpeed < mAnimSpeed)
                    {
                        mStep1++;
                        mTimer1 = 0.0f;
                        mStopAble = true;
                    }

                    mAnim[mAnimName].speed = mAnimSpeed;
                } break;
            case 2:
                {
                    // Holds full speed until StopDisc sets mDoStop. The deceleration is chosen so
                    // speed falls linearly to zero over mThrewPanelCount panels, at an average
                    // speed of half the current one. Example: a clip length of 6, speed 5 and 40
                    // panels give 0.5/2.5 = 0.2 s per panel, 8 s in total, and 5/8 = 0.625 speed
                    // lost per second.
                    if (mDoStop)
                    {
                        mStopAble = false;
                        mDoStop = true;
                        // Adding two jumps straight to case 4.
                        mStep1 += 2;
                        //止める場所の計算と止める枚数の決定

                        mThrewPanelCount = mRouTarThrowPanels;

                        //アニメーション一枚の再生時間
                        var aAnimOnePanelTime = (mAnim[mAnimName].length / 12.0f) / (mAnimSpeed * 0.5f);

                        //止める枚数にかかるアニメーションの時間
                        var aAnimTime = aAnimOnePanelTime * mThrewPanelCount;

                        //それまでに止まるための減速度(一秒間に減るスピード)
                        mOneSedDecSpeed = (mAnimSpeed) / aAnimTime;
                    }
                } break;
            case 4:
                {
                    // Deceleration starts only at the slot from which mThrewPanelCount panels end
                    // on the target. Example: target 5 and 40 panels give (5 + 12 − 4) % 12 = 1,
                    // and 1 + 40 = 41 wraps to slot 5.
                    if ((mStopTarRouNo + 12 - (mThrewPanelCount % 12)) % 12 == mCurrRouNo)
                    {
                        mRoulettePanelRemain = mThrewPanelCount; 
                        mStep1++;
                    }
                } break;
            case 5:
                {
                    mAnimSpeed -= mOneSedDecSpeed * Time.deltaTime;

                    // With fewer than two panels left, the final distance is covered by stepping
                    // the clip time directly.
                    if (mRoulettePanelRemain < 2)
                    {
                        mStep1++;
                    }
                    mAnim[mAnimName].speed = mAnimSpeed;
                } break;
            case 6:
                {
                    mStep1++;

                    // Playback stops. The gap from the current slot to the target, wrapped into 0
                    // to 11, is turned into clip time and split by the counter of 10. Example: a
                    // clip length of 6, current slot 3 and target 5 give 2 × 0.5 = 1.0 clip
                    // seconds, so each step is 0.1.
                    mAnim[mAnimName].speed = 0.0f;

                    //最後に回す枚数
                    mRouletteStopCounter = 10;

                    //最終的に進むべき位置と現在位置の差
                    float aAnimTime = (mAnim[mAnimName].length / 12.0f);
                    var aOffset = (mStopTarRouNo - mCurrRouNo);
                    if (aOffset < 0)
                    {
                        aOffset += 12;
                    }
                    float aFrameTime = aOffset * aAnimTime;
                    mRouStopOneFrameStep = aFrameTime / mRouletteStopCounter;
                    mAnim[mAnimName].time += mRouStopOneFrameStep;

                } break;
            case 7:
                {
                    // After each decrement the counter runs from 9 down to 0, adding one step per
                    // frame; reaching −1 moves on.
                    mRouletteStopCounter--;
                    if(mRouletteStopCounter < 0)
                    {
                        mStep1++;
                    }
                    else
                    {
                        mAnim[mAnimName].time += mRouStopOneFrameStep;
                    }
                }break;
            case 8:
                {
                    // The arrow's hits are turned off before the result sequence begins.
                    arrowScr.HitActive = false;

                    SetStep(DiscStep.RESULT);
                } break;
        }
    }


    /// <summary>
    /// Follows the StepRotate sequence on 18 slots, accelerating by 8 per second and leaving the
    /// item panels alone. It pauses 0.5 s before RESULT_CHR.
    /// </summary>
    public void StepRotate18()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mAnim[mAnimName].speed = 0.0f;
                    arrowScr.HitActive = true;

                    mStep1++;
                }
                break;
            case 1:
                {
                    // With the default character maximum of 3, the limit is passed after about
                    // 0.38 s.
                    mAnimSpeed += 8.0f * Time.deltaTime;

                    if (mRouMaxSpeed < mAnimSpeed)
                    {
                        mStep1++;
                        mTimer1 = 0.0f;
                        mStopAble = true;
                    }

                    mAnim[mAnimName].speed = mAnimSpeed;
                }
                break;
            case 2:
                {
                    if (mDoStop)
                    {
                        mStopAble = false;
                        mDoStop = true;
                        mStep1 += 2;
                        //止める場所の計算と止める枚数の決定

                        mThrewPanelCount = mRouTarThrowPanels;

                        //アニメーション一枚の再生時間
                        var aAnimOnePanelTime = (mAnim[mAnimName].length / 18.0f) / (mAnimSpeed * 0.5f);

                        //止める枚数にかかるアニメーションの時間
                        var aAnimTime = aAnimOnePanelTime * mThrewPanelCount;

                        //それまでに止まるための減速度(一秒間に減るスピード)
                        mOneSedDecSpeed = (mAnimSpeed) / aAnimTime;
                    }
                }
                break;
            case 4:
                {
                    // Example: target 7 with 10 panels gives (7 + 18 − 10) % 18 = 15, and 15 + 10
                    // = 25 wraps to slot 7.
                    if ((mStopTarRouNo + 18 - (mThrewPanelCount % 18)) % 18 == mCurrRouNo)
                    {
                        mRoulettePanelRemain = mThrewPanelCount;
                        mStep1++;
                    }
                }
                break;
            case 5:
                {
                    mAnimSpeed -= mOneSedDecSpeed * Time.deltaTime;

                    if (mRoulettePanelRemain < 2)
                    {
                        mStep1++;
                    }
                    mAnim[mAnimName].speed = mAnimSpeed;
                }
                break;
            case 6:
                {
                    mStep1++;

                    mAnim[mAnimName].speed = 0.0f;

                    //最後に回す枚数
                    mRouletteStopCounter = 10;

                    //最終的に進むべき位置と現在位置の差
                    float aAnimTime = (mAnim[mAnimName].length / 18.0f);
                    var aOffset = (mStopTarRouNo - mCurrRouNo);
                    if(aOffset < 0)
                    {
                        aOffset += 18;
                    }
                    float aFrameTime = aOffset * aAnimTime;
                    //一枚あたりのスピード
                    mRouStopOneFrameStep = aFrameTime / mRouletteStopCounter;
                    mAnim[mAnimName].time += mRouStopOneFrameStep;

                }
                break;
            case 7:
                {
                    mRouletteStopCounter--;
                    if (mRouletteStopCounter < 0)
                    {
                        mStep1++;
                        // Resetting the timer here makes case 8 measure its 0.5 s pause from the
                        // end of stepping.
                        mTimer1 = 0.0f;
                    }
                    else
                    {
                        mAnim[mAnimName].time += mRouStopOneFrameStep;
                    }
                }
                break;
            case 8:
                {
                    arrowScr.HitActive = false;

                    mTimer1 += Time.deltaTime;
                    if (0.5f < mTimer1)
                    {
                        SetStep(DiscStep.RESULT_CHR);
                    }

                }
                break;
        }
    }

    private void StepResult()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    mTimer1 = 0.0f;
                }
                break;
            case 1:
                {
                    mTimer1 += Time.deltaTime;
                    // One second after the stop, the chosen panel starts its TO_CENTER move. The
                    // next case sets mIsEnd 0.2 s later, the same as the panel's TO_CENTER_TIME.
                    if (1.0f < mTimer1)
                    {
                        //SE
                        Singleton<SoundUtil>.I.CallSound("se_sys_101");

                        mStep1++;
                        mTimer1 = 0.0f;

                        //選ばれたアイテムをカメラの前へ移動させる
                        mListItemPanels[mStopTarRouNo].SetStep(RouItemPanel.Step.TO_CENTER);
                    }
                }
                break;
            case 2:
                {
                    mTimer1 += Time.deltaTime;
                    if (0.2f < mTimer1)
                    {
                        mIsEnd = true;
                        mStep1++;
                    }
                }
                break;
            case 3: break;
        }
    }

    private void StepResultChr()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    mTimer1 = 0.0f;
                }
                break;
            case 1:
                {
                    mTimer1 += Time.deltaTime;
                    // One second after the stop, the character on the target slot starts ACTION.
                    // mIsEnd follows 1.5 s later, and case 3 then idles.
                    if (1.0f < mTimer1)
                    {
                        //SE
                        Singleton<SoundUtil>.I.CallSound("se_sys_101");

                        mStep1++;
                        mTimer1 = 0.0f;

                        //選ばれたキャラクターのアクション開始
                        mListRouChrs[mStopTarRouNo].SetStep(RouChr.Step.ACTION);
                    }
                }
                break;
            case 2:
                {
                    mTimer1 += Time.deltaTime;
                    if (1.5f < mTimer1)
                    {
                        mIsEnd = true;
                        mStep1++;
                    }
                }
                break;
            case 3: break;
        }
    }

    public bool IsShowAllItems()
    {
        // Returns true whenever the reveal sequence is not running, including before it has ever
        // run.
        return mStep0 != DiscStep.SHOW_ITEM;
    }

    private void StepShowItem()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    // A zero timer lets case 1 pass on the next frame, so the first panel appears
                    // without delay.
                    mTimer1 = 0.0f;
                    mCurrDrawItem = 0;
                }break;
            case 1:
                {
                    mTimer1 -= Time.deltaTime;
                    if (mTimer1 < 0.0f)
                    {
                        mStep1++;
                    }
                }break;
            case 2:
                {
                    mListItemPanels[mCurrDrawItem].SetAppear();
                    mCurrDrawItem++;
                    // Panels 0 to 11 appear SHOW_ITEM_DELAY (0.05 s) apart. After panel 11 the
                    // index is 12 and case 3 returns to WAIT, so all 12 panels from SetItems must
                    // exist.
                    if (11 < mCurrDrawItem)
                    {
                        mStep1++;
                    }
                    else
                    {
                        mTimer1 = SHOW_ITEM_DELAY;
                        mStep1 = 1;
                    }
                }break;
            case 3:
                {
                    SetStep(DiscStep.WAIT);
                }break;
        }
    }

    /// <summary>
    /// ルーレット会する
    /// </summary>
    public void StartDisc(int tarNo,bool fast,bool is18 = false)
    {
        mStep1 = 0;
        mTimer1 = 0.0f;
        mStopTarRouNo = tarNo;
        mAnimSpeed = 0.0f;
        // is18 takes precedence over fast, so the character disc always uses the chr settings.
        if (is18)
        {
            mRouMaxSpeed = Rou.ROU_CONFIG.chrRotateMaxSpeed;
            mRouTarThrowPanels = Rou.ROU_CONFIG.chrRotateStopThrewPanels;
        }
        else if (fast)
        {
            mRouMaxSpeed = Rou.ROU_CONFIG.rankupRotateMaxSpeed;
            mRouTarThrowPanels = Rou.ROU_CONFIG.rankupRotateStopThrewPanels;
        }
        else
        {
            mRouMaxSpeed = Rou.ROU_CONFIG.normalRotateMaxSpeed;
            mRouTarThrowPanels = Rou.ROU_CONFIG.normalRotateStopThrewPanels;
        }
        // Clearing the flags means StopDisc is ignored until the new spin reaches full speed.
        mIsEnd = mDoStop = mStopAble = false;

        if (!is18)
        {
            SetStep(DiscStep.ROTATE);
        }
        else
        {
            SetStep(DiscStep.ROTATE18);
        }

    }

    /// <summary>
    /// ルーレットを止める
    /// </summary>
    public void StopDisc()
    {
        // A stop request is accepted only between reaching full speed and the start of
        // deceleration, which clears mStopAble.
        if(mStopAble)
        {
            mDoStop = true;
        }
    }

    /// <summary>
    /// アニメーションイベント　矢印の処理
    /// </summary>
    private void OnInArea(int rouNo)
    {
        //域に入った時の外蘇を変更
        mCurrRouNo = rouNo;
        // Every event decrements the counter, but only values after case 4 assigns it are checked.
        mRoulettePanelRemain--;
    }

    /// <summary>
    /// アニメーションイベント　矢印の処理
    /// </summary>
    private void OnForceStop(int rouNo)
    {
        mCurrForceStop = rouNo;

    }
    /// <summary>
    /// アニメーションイベント設定（必要なら）
    /// </summary>
    public void SetupDiscEvent(int div = 12)
    {
        //アニメーションイベントの設定
        float aDiv = div;
        // Each slot i gets an OnInArea event one margin before its boundary at i × area, and an
        // OnForceStop event one area after that boundary. Slot 0's entry event sits one margin
        // before the clip end. Example: a clip length of 6 with 12 slots gives an area of 0.5 and
        // a margin of about 0.227, so OnInArea(3) fires at about 1.273 and OnForceStop(3) at 2.0.
        float aAreaLen = (mAnim[mAnimName].length / aDiv);
        float aSafezoneLen = (aAreaLen / 2.2f);//ここらへんは感覚
        float aOneFrameTime = (aAreaLen) ;
        // The 18-slot disc uses a narrower margin of a quarter area.
        if (div == 18)
        {
            aSafezoneLen = aAreaLen / 4.0f;//ここらへんは感覚
        }

        // Each call appends events to the clip, and mAnimName must already have been set by Awake.
        var aEvent = new AnimationEvent { functionName = "OnInArea", intParameter = 0 };

        //矢印が外部から侵入した瞬間
        aEvent.time = (aAreaLen * aDiv) - aSafezoneLen;
        mAnim.GetClip(mAnimName).AddEvent(aEvent);

        //矢印が１フレームだけすり抜けて判定をもらっていた八橋
        aEvent = new AnimationEvent { functionName = "OnForceStop", intParameter = 0 };
        aEvent.time = aOneFrameTime;
        mAnim.GetClip(mAnimName).AddEvent(aEvent);

        for (int i = 1; i < div; i++)
        {
            //矢印が侵入した瞬間
            aEvent = new AnimationEvent { functionName = "OnInArea", intParameter = i };
            aEvent.time = (aAreaLen * i) - aSafezoneLen;
            mAnim.GetClip(mAnimName).AddEvent(aEvent);

            //矢印が１フレームだけすり抜けて判定をもらっていた八橋
            aEvent = new AnimationEvent{ functionName = "OnForceStop", intParameter= i };
            aEvent.time = (aAreaLen * i) + aOneFrameTime;
            mAnim.GetClip(mAnimName).AddEvent(aEvent);
        }
    }

    /// <summary>
    /// ルーレットに報酬を入力
    /// </summary>
    public void SetItems(List<Rou.RouletteInfo.Prize> listPrize, GameObject panelGo,int level = 0)
    {
        //ルーレットの一番外の物体
        var aRougeRoot = TransformExtender.GetTargetTransformEq(gameObject.transform, "roulette_mo");

        // Exactly 12 slots are filled, so listPrize needs at least 12 entries; entry i goes to
        // slot rou_{i+1}.
        mListItemPanels.Clear();
        for (int i = 0; i < 12; i++)
        {
            var aStrRou = string.Format("rou_{0:00}", i + 1);
            var aRouTra = aRougeRoot.Find(aStrRou);//アイテムを置く場所
            var aChildTra = aRouTra.GetChild(0);//アイテムの子供
            var aStr = "Item" + i;
            var aItemTra = aChildTra.Find(aStr);
            // A panel left by an earlier call is destroyed before its replacement is built.
            if (aItemTra != null)
            {
                Destroy(aItemTra.gameObject);
            }

            //アイテムオブジェクト作る
            var aItemRouGo = new GameObject("Item" + i);

            //アイテムパネル(もと)を複製生成、ペアレントする
            var aPanelInstGo = Instantiate(panelGo);
            aPanelInstGo.name = i.ToString();
            aPanelInstGo.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            aPanelInstGo.SetActive(true);

            Transform aImageTrans;
            Transform aTextTrans;
            //画像を変更
            aImageTrans = TransformExtender.GetTargetTransformEq(aPanelInstGo.transform, "Image");
            var aImage = aImageTrans.GetComponent<Image>();
            //アイテムの場合は特別処理（アイテムの絵を拡縮して表示）
            Rou.LoadIcon(aImage, listPrize[i].itemType, listPrize[i].iconId, true);
            // After the icon is loaded, item rewards have their image narrowed to 75% of its
            // width.
            if (listPrize[i].itemType == (int)Rou.REWARD_TYPE.ITEM)
            {
                aImage.transform.SetLocalScaleX(aImage.transform.localScale.x * 0.75f);
            }

            //個数を更新
            aTextTrans = TransformExtender.GetTargetTransformEq(aPanelInstGo.transform, "Text");
            var aText = aTextTrans.GetComponent<Text>();
            //報酬が1つの場合は個数を表示
            if (listPrize[i].items.Count == 1)
            {
                // A single reward shows its amount, and several rewards hide the text object. The
                // slot number is then prefixed, so index 2 with amount 3 reads [3]x3.
                aText.text = "x" + listPrize[i].items[0].amount;
            }
            else
            {
                aText.gameObject.SetActive(false);
            }

            //データ確認のためのテキスト
            aText.text = "[" + (i + 1) + "]" + aText.text;


            //アイテムオブジェクトの子供にして、
            //パネルをアイテムオブジェクトに張りつける
            TransformExtender.SetChild(aItemRouGo, aPanelInstGo);


            //転がすペアレントの子供にする(アイテムを置く場所の下にする)
            aItemRouGo.transform.SetParent(aChildTra);

            //座標
            aPanelInstGo.transform.position = new Vector3(0.0f, 0.1f, 0.0f);

            //SetArrow
            var aScr = aItemRouGo.AddComponent<RouItemPanel>();
            // The panel instance is already a child when RouItemPanel is added, so its Awake,
            // which reads GetChild(0), finds the panel.
            aScr.SetArrow(arrowScr.gameObject);

            // Panels are added in loop order, which keeps each list index equal to its slot index.
            mListItemPanels.Add(aScr);
        }
    }

    public void SetChr(List<RouChr> listChrs)
    {
        //ルーレットの一番外の物体
        var aRougeRoot = TransformExtender.GetTargetTransformEq(gameObject.transform, "roulette_mo");

        // The caller's list is stored by reference, and its order defines which slot each
        // character takes.
        mListRouChrs = listChrs;
        // Slots are 20° apart and character i is turned to 20·i + 180°; for example, index 3 faces
        // 240°.
        float aDeg = 360.0f / 18.0f;
        for (int i = 0, imax = listChrs.Count; i < imax; i++)
        {
            var aRouChr = listChrs[i];

            var aStrRou = string.Format("rou_{0:00}", i + 1);
            Transform aRouTran = aRougeRoot.Find(aStrRou);
            Transform aChildTra = aRouTran.GetChild(0);

            // Anything already under the slot holder is destroyed before the character is parented
            // there.
            if(0<aChildTra.childCount)
            {
                Destroy(aChildTra.GetChild(0).gameObject);
            }

            var aChrGo = aRouChr.gameObject;
            aChrGo.SetActive(true);
            aChrGo.transform.position = aChildTra.position;
            aChrGo.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            aChrGo.transform.rotation = Quaternion.Euler(0.0f, aDeg * i + 180.0f, 0.0f);
            TransformExtender.SetChild(aChildTra.gameObject, aChrGo);
            aRouChr.SetArrow(arrowScr.gameObject);
        }
    }

    private void SetupPinCollider(int pinNum = 12)
    {
        //ルーレットの一番外の物体
        var aRougeRoot = TransformExtender.GetTargetTransformEq(gameObject.transform, "roulette_mo");

        // Each pin_NN under roulette_mo gets a thin trigger box on layer 10.
        for (int i = 0; i < pinNum; i++)
        {
            var aStrRou = string.Format("pin_{0:00}", i + 1);
            var aRouTran = aRougeRoot.Find(aStrRou);

            TransformTool.SetLayerNo(aRouTran, 10);

            //コライダ―取
            var aCol = aRouTran.gameObject.AddComponent<BoxCollider>();
            aCol.center = new Vector3(0.0f, 0.0f, 0.0f);
            aCol.size = new Vector3(0.05f, 0.5f, 0.05f);
            aCol.isTrigger = true;
            aCol.transform.position = aRouTran.transform.position;
        }
    }

    /// <summary>
    /// Gives the arrow object a trigger box, long along its local z, on layer 9.
    /// </summary>
    private void SetupArrowCollider()
    {
        //出るドル一番外の物体
        var aTran = TransformExtender.GetTargetTransformEq(gameObject.transform, "arrow");

        TransformTool.SetLayerNo(aTran, 9);

        //コライダ―取
        var aCol = aTran.gameObject.AddComponent<BoxCollider>();
        aCol.center = new Vector3(0.0f, 0.0f, 0.0f);
        aCol.size = new Vector3(0.05f, 0.05f, 0.4f);
        aCol.isTrigger = true;
        aCol.transform.position = aTran.transform.position;
    }
}
