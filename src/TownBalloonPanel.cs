/*
 * Keeps a balloon or coin marker floating above a town character or object in the SpUI layer, and
 * turns taps on it into a one-frame trigger. Create clones one of two cached templates, and
 * SetOwner puts the clone into INIT. Update then runs INIT, which picks up the owner's TownChr or
 * TownObj by type, and then IN_MOVE each frame until the owner disappears or SetDestroy is called,
 * after which the clone is destroyed. Touch input arrives through the IsTouch setter and is read
 * back through IsTouchTrig.
 */
using System;

using UnityEngine;

using DG.Tweening;

public class TownBalloonPanel : MonoBehaviour
{
    const float PUNCH_TIME = 5.0f;
    TownCamera mCamScr;
    GameObject mOwnerGo;

    enum Step
    {
        INIT,
        IN_MOVE,
        DESTROY,
    }
    Step mStep0;
    public enum Type
    {
        BALLOON,
        COIN,
    }
    Type mType;
    /// <summary>
    /// Balloon punch timer. Awake seeds it in [0, 5), so panels created together reach their first
    /// punch at different times.
    /// </summary>
    float mTimer1;

    public bool IsTouch
    {
        set
        {
            mIsTouch = value;
        }
    }
    /// <summary>
    /// True from the IN_MOVE Update that consumed an IsTouch until the next Update clears it.
    /// </summary>
    public bool IsTouchTrig
    {
        get
        {
            return mIsTouchTrig;
        }
    }
    bool mIsTouch;
    //タッチされた瞬間かどうか
    bool mIsTouchTrig;

    TownChr mTownChrScr;
    TownObj mTownObjScr;

    // Use this for initialization
    void Awake ()
    {
        mCamScr = GameObject.Find("TownCamera").GetComponent<TownCamera>();

        mTimer1 = UnityEngine.Random.Range(0, PUNCH_TIME);
    }

    public Type BalloonType
    {
        get
        {
            return mType;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        switch (mStep0)
        {
            case Step.INIT:
                Init();
                break;
            case Step.IN_MOVE:
                InMove();
                break;
            case Step.DESTROY:
                StepDestroy();
                break;
        }
    }

    /// <summary>
    /// If the owner is already gone at the first Update, the panel is destroyed without ever being
    /// shown.
    /// </summary>
    void Init()
    {
        if (mOwnerGo == null)
        {
            mStep0 = Step.DESTROY;
            return;
        }

        switch (mType)
        {
            case Type.BALLOON:
                InitBalloon();
                break;
            case Type.COIN:
                InitCoin();
                break;
        }
        Snap();
        gameObject.SetAllChildActive(true);
    }
    void InitBalloon()
    {
        mStep0 = Step.IN_MOVE;
        if( mOwnerGo != null)
        {
            // Only the BALLOON path sets mTownChrScr and only the COIN path sets mTownObjScr, so
            // the other getter returns null.
            mTownChrScr = mOwnerGo.GetComponent<TownChr>();
        }
    }
    void InitCoin()
    {
        mStep0 = Step.IN_MOVE;
        if (mOwnerGo != null)
        {
            mTownObjScr = mOwnerGo.GetComponent<TownObj>();
        }
    }
    void InMove()
    {
        if (mOwnerGo == null)
        {
            mStep0 = Step.DESTROY;
            return;
        }
        switch( mType )
        {
            case Type.BALLOON:
                InMoveBalloon();
                break;
            case Type.COIN:
                InMoveCoin();
                break;
        }
    }
    void InMoveBalloon()
    {
        InMoveCom();

        // A punch of 0.5 scale over 0.2 s plays each time the timer passes 5 s, and then the timer
        // restarts at 0.
        mTimer1 += Time.deltaTime;
        if (PUNCH_TIME < mTimer1)
        {
            mTimer1 = 0;
            this.transform.DOPunchScale(
                new Vector3(0.5f, 0.5f, 0.5f), 0.2f, 7, 1.0f);
        }
    }
    void InMoveCoin()
    {
        InMoveCom();
    }
    void InMoveCom()
    {
        // Clearing first and then copying the latched flag makes IsTouchTrig last one Update per
        // IsTouch assignment.
        mIsTouchTrig = false;
        if ( mIsTouch)
        {
            mIsTouchTrig = true;
            mIsTouch = false;
        }
        Snap();
    }
    void Snap()
    {
        if (mOwnerGo != null)
        {
            // Raises the marker as the camera climbs. For example, camera y 140 gives 100/200 =
            // 0.5, times 3 = 1.5, so the marker sits 4.0 above the owner. From camera y 240 it is
            // capped at 3 (5.5 in total), and below 40 it becomes negative: y 0 gives -0.6 (1.9 in
            // total).
            float hosei = UnityEngine.Mathf.Min(((mCamScr.transform.position.y - 40) / 200.0f), 1);
            hosei *= 3;
            var screenPos = mCamScr.GetSPUIScreenPos(mOwnerGo.transform.position
                + new Vector3(0, (2.5f) + hosei, 0));
            gameObject.transform.position = new Vector3(screenPos.x, screenPos.y, 0);
        }
    }
    void StepDestroy()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Resets the state to INIT, so calling it again re-runs initialisation on the next Update.
    /// </summary>
    public void SetOwner(GameObject ownerGo, Type balloonType )
    {
        mOwnerGo = ownerGo;
        mType = balloonType;
        mStep0 = Step.INIT;
    }
    public void SetDestroy()
    {
        mStep0 = Step.DESTROY;
    }
    public TownChr GetTownChr()
    {
        return mTownChrScr;
    }
    public TownObj GetTownObj()
    {
        return mTownObjScr;
    }

    static GameObject mBlnPanelGo;
    static GameObject mSpUIGo;
    static GameObject mCoinPanelGo = null;
    /// <summary>
    /// Returns null without creating anything when ownerGo is null.
    /// </summary>
    public static TownBalloonPanel Create(GameObject spuiGo, GameObject ownerGo , Type type)
    {
        if( ownerGo == null)
        {
            return null;
        }
        // The templates are resolved once, from the first SpUI, and cached; a spuiGo passed on
        // later calls has no effect.
        if ( mSpUIGo == null)
        {
            if ( spuiGo == null)
            {
                mSpUIGo = GameObject.Find("SpUI");
            }
            else
            {
                mSpUIGo = GameObject.Find("SpUI");
                mSpUIGo = spuiGo;
            }
            mBlnPanelGo = TransformTool.GetTargetTransformEquals(mSpUIGo.transform, "BalloonPanel").gameObject;
            mCoinPanelGo = TransformTool.GetTargetTransformEquals(mSpUIGo.transform, "BalloonCoinPanel").gameObject;
        }
        GameObject panelSrcGo = null;
        switch (type)
        {
            case Type.BALLOON:
                panelSrcGo = mBlnPanelGo;
                break;
            case Type.COIN:
                panelSrcGo = mCoinPanelGo;
                break;
        }

        GameObject cloneGo = Instantiate(panelSrcGo);
        cloneGo.layer = 28;

        TownBalloonPanel objToWScreenScr = cloneGo.GetComponent<TownBalloonPanel>();
        objToWScreenScr.SetOwner(ownerGo, type);
        cloneGo.transform.SetParent(mSpUIGo.transform);
        cloneGo.transform.localScale = new Vector3(1, 1, 1);
        cloneGo.SetActive(true);
        // The children remain hidden until Init has snapped the panel over its owner.
        cloneGo.SetAllChildActive(false);
        return objToWScreenScr;
    }
}
