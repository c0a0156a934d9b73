/*
 * Shows a floating coin-amount label over a town object for about two seconds. Create clones a
 * template panel found under SpUI, gives it the owner and the amount from TownObj.GetAddMoney, and
 * hides its children. The clone's Update then runs INIT, which shows the children and the number,
 * and IN_MOVE, which drifts the label upward while it tracks the owner's screen position. DESTROY
 * then removes it.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class CoinPanel : MonoBehaviour
{
    [SerializeField]
    Text coinCountTextScr;

    TownCamera mCamScr;

    [SerializeField]
    Soccer.UI.Dialog.UI_SpriteNum uiSpriteNum;

    enum Step
    {
        INIT,
        IN_MOVE,
        DESTROY,
    }
    /// <summary>
    /// Starts at INIT, the enum's zero value, so each new clone runs StepInit on its first Update.
    /// </summary>
    Step mStep;
    GameObject mOwnerGo;
    float mTimer;
    int mCoins;

    /// <summary>
    /// World-space offset added to the owner's position. Its y grows by 2.5 per second, so over the
    /// 2-second lifetime the label rises about 5 units.
    /// </summary>
    Vector3 mOffset = Vector3.zero;

    // Use this for initialization
    void Start ()
    {
        mCamScr = GameObject.Find("TownCamera").GetComponent<TownCamera>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        switch (mStep)
        {
            case Step.INIT:
                StepInit();
                break;
            case Step.IN_MOVE:
                StepInMove();
                break;
            case Step.DESTROY:
                StepDestroy();
                break;
        }
    }
    void StepInit()
    {
        mOffset = Vector3.zero;
        mTimer = 2.0f;
        mStep = Step.IN_MOVE;
        Snap();
        gameObject.SetAllChildActive(true);
        uiSpriteNum.Value = mCoins;
    }

    public void Snap()
    {
        // Converts the owner's world position plus the drift offset to SpUI screen space, with z
        // flattened to 0.
        var screenPos = mCamScr.GetSPUIScreenPos(mOwnerGo.transform.position + mOffset );
        gameObject.transform.position = new Vector3(screenPos.x, screenPos.y, 0);
    }
    void StepInMove()
    {
        mOffset.y += 2.5f * Time.deltaTime;
        if (mOwnerGo != null)
        {
            Snap();
        }
        else
        {
            // With the owner gone, zeroing the timer makes the subtraction below go negative, so
            // DESTROY follows on the next frame.
            mTimer = 0;
        }

        mTimer -= Time.deltaTime;
        if (mTimer < 0)
        {
            mStep = Step.DESTROY;
            return;
        }
    }
    void StepDestroy()
    {
        Destroy(this.gameObject);
    }
    public void SetOwnerObject(GameObject ownerGo , int coins)
    {
        mOwnerGo = ownerGo;
        mCoins = coins;
    }

    static GameObject mCoinSpUIGo;
    static GameObject mCoinPanelGo = null;
    public static void Create(GameObject targetObjGo)
    {
        // The template lookup runs once, before the target is checked, and is cached in static
        // fields for later calls.
        if ( mCoinPanelGo == null)
        {
            mCoinSpUIGo = GameObject.Find("SpUI");
            mCoinPanelGo = TransformTool.GetTargetTransformEquals(mCoinSpUIGo.transform, "CoinPanel").gameObject;
        }

        if( targetObjGo == null)
        {
            return;
        }
        var objScr = targetObjGo.GetComponent<TownObj>();
        if(objScr == null)
        {
            return;
        }

        GameObject cloneGo = Instantiate(mCoinPanelGo);

        CoinPanel objToWScreenScr = cloneGo.GetComponent<CoinPanel>();
        objToWScreenScr.SetOwnerObject(targetObjGo, objScr.GetAddMoney());
        
        cloneGo.transform.SetParent(mCoinSpUIGo.transform);
        cloneGo.transform.localScale = new Vector3(1, 1, 1);
        cloneGo.SetActive(true);
        // The children stay hidden until StepInit snaps the panel to its owner and shows them.
        cloneGo.SetAllChildActive(false);
    }
}
