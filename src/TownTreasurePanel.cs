/*
 * Pops a reward panel in the SpUI that shows an item icon and an "x" amount, floats it upward over
 * a world position for about two seconds, then destroys it. Create clones a template next to the
 * template and stores the world position and item values. The first Update runs INIT, which snaps,
 * fills and scales the panel in. MOVE then raises and holds it, and TERM removes it.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Soccer;
using Soccer.Common;

public class TownTreasurePanel : MonoBehaviour
{
    enum Step
    {
        INIT,
        MOVE,
        TERM,
    }
    [SerializeField]
    Text textNum;
    [SerializeField]
    Image imageIcon;
    /// <summary>
    /// Serialized on the template and copied to clones. When it is unset, Snap leaves the panel
    /// where it is.
    /// </summary>
    [SerializeField]
    TownCamera townCameraScr;

    Vector3 mCurrWPos;
    Step mStep0;
    int mStep1;
    float mTimer1;

    int mTypeId;
    int mItemId;
    int mValue;

    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (mStep0)
        {
            case Step.INIT:
                StepInit();
                break;
            case Step.MOVE:
                StepMove();
                break;
            case Step.TERM:
                StepTerm();
                break;
        }
    }
    void StepInit()
    {
        Snap();
        textNum.text = "x" + mValue;
        LoadIcon(mTypeId , mItemId);
        gameObject.SetAllChildActive(true);
        // Scales from 0 to 1 over 0.3 s, so the panel pops in.
        this.gameObject.transform.localScale = new Vector3(0, 0, 0);
        this.gameObject.transform.DOScale(1, 0.3f);

        mStep0 = Step.MOVE;
    }
    public void Snap()
    {
        if (townCameraScr == null)
        {
            return;
        }
        var screenPos = townCameraScr.GetSPUIScreenPos(mCurrWPos);
        gameObject.transform.position = new Vector3(screenPos.x, screenPos.y, 0);
    }
    void StepMove()
    {
        switch (mStep1)
        {
            case 0:
                mTimer1 = 0;
                mStep1++;
                break;
            case 1:
                // Rises 0.05 world units per frame, so the distance depends on frame rate: about
                // 5.4 units over 1.8 s at 60 fps. After 1.8 s it holds still, still tracking the
                // camera, for another 0.3 s.
                mCurrWPos.y += 0.05f;
                Snap();
                mTimer1 += Time.deltaTime;
                if (1.8f < mTimer1)
                {
                    mStep1++;
                    mTimer1 = 0;
                }
                break;
            case 2:
                Snap();
                mTimer1 += Time.deltaTime;
                if (0.3f < mTimer1)
                {
                    mStep1++;
                }
                break;
            case 3:
                mStep0 = Step.TERM;
                mStep1 = 0;
                break;
        }
    }
    void StepTerm()
    {
        switch (mStep1)
        {
            case 0:
                // Destroy takes effect at the end of the frame; bumping mStep1 keeps the call from
                // repeating until then.
                Destroy(this.gameObject);
                mStep1++;
                break;
            case 1:
                break;
        }
    }

    //アイコンの動的読み込み
    public void LoadIcon(int itemType = 0, int itemId = 1)
    {
        // Type codes 1–6 pick the gold, diamond, spirit, item, player card or building icon. Only
        // 4, 5 and 6 use itemId, and any other type leaves the template's image.
        switch (itemType)
        {
            case 1:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Gold());
                break;
            case 2:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1));
                break;
            case 3:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit());
                break;
            case 4:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Item(itemId));
                break;
            case 5:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(itemId));
                break;
            case 6:
                imageIcon.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(itemId));
                break;
        }
    }
    public static void Create(GameObject tresurePanelGo
        , Vector3 popPos
        , int typeId = 1, int itemId = 1, int value = 1)
    {
        GameObject clonePrefab = tresurePanelGo;

        GameObject animTextCloneGo = Instantiate(clonePrefab);

        TownTreasurePanel treasurePanelScr = animTextCloneGo.GetComponent<TownTreasurePanel>();

        // Parented to the template's parent, so the template itself is left in place. The children
        // stay hidden until StepInit positions the panel.
        animTextCloneGo.transform.SetParent(tresurePanelGo.transform.parent);
        animTextCloneGo.transform.localScale = new Vector3(1, 1, 1);
        treasurePanelScr.mCurrWPos = popPos;
        treasurePanelScr.mTypeId = typeId;
        treasurePanelScr.mItemId = itemId;
        treasurePanelScr.mValue = value;

        animTextCloneGo.SetActive(true);
        animTextCloneGo.SetAllChildActive(false);
    }
}
