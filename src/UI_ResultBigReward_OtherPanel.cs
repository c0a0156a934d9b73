/*
 * Shows one non-card reward or a trophy and waits for the player to confirm it. Each SetData
 * overload sets the title, icon and message, and stores the model type that ShowAnim later shows,
 * triggers and hides, so SetData must run before ShowAnim. ShowAnim plays sounds, shows that
 * model, grows the icon and window from zero scale, starts the pulsing get image, and waits for
 * OK. As in the card panel, one nextFlg field links the tween callback, OnButtonOK and the wait
 * loops.
 */
using UnityEngine;
using System.Collections;
using Soccer.Common;
using UnityEngine.UI;
using DG.Tweening;

public class UI_ResultBigReward_OtherPanel : MonoBehaviour
{
    [SerializeField]
    private Image m_ItemImage;
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Text m_Message;
    [Space(10f)]
    [SerializeField]
    private RectTransform m_GetImage;
    [SerializeField]
    private GameObject m_WindowPanel;
    [SerializeField]
    private GameObject m_OKButton;
    /// <summary>
    /// This field keeps its value between calls. A present type that matches no case below leaves
    /// both it and the image as the previous SetData left them.
    /// </summary>
    private ModelUIManager.ModelType m_ModelUIType;

    private bool nextFlg = false;

    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// townBuilding is read only for the TownBuilding type and must not be null in that case.
    /// </summary>
    public void SetData(
        string title, UserPresentModel.PresentType type,
        int itemID, string itemName, int itemAmount, TownBuildingModelAbstract.Param townBuilding = null)
    {
        m_Title.text = title;
        switch (type)
        {
            // For cards, itemID is used as the card id when looking up the card image.
            case UserPresentModel.PresentType.Card:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(itemID));
                m_ModelUIType = ModelUIManager.ModelType.GetCard;
                break;
            // The Money type shows the gold icon and the GetGold model, while Gold shows the
            // diamond icon and the GetDiamond model.
            case UserPresentModel.PresentType.Money:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Gold());
                m_ModelUIType = ModelUIManager.ModelType.GetGold;
                break;
            case UserPresentModel.PresentType.Gold:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond());
                m_ModelUIType = ModelUIManager.ModelType.GetDiamond;
                break;
            case UserPresentModel.PresentType.Spirit:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit());
                m_ModelUIType = ModelUIManager.ModelType.GetSpirits;
                break;
            case UserPresentModel.PresentType.Item:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(itemID));
                m_ModelUIType = ModelUIManager.ModelType.GetItem;
                break;
            case UserPresentModel.PresentType.TownBuilding:
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(townBuilding.Id));
                m_ModelUIType = ModelUIManager.ModelType.GetTown;
                break;
            case UserPresentModel.PresentType.GachaTicket:
                // The ticket icon always uses the legend gacha type, paired with itemID.
                m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket((int)eCharaGachaType.LEGEND_GACHA, itemID));
                m_ModelUIType = ModelUIManager.ModelType.GetTicket;
                break;
        }

        // For example, a name of "Potion" and an amount of 3 show "Potion×3".
        m_Message.text = string.Format("{0}×{1}", itemName, itemAmount);

        m_ItemImage.transform.localScale = Vector3.zero;
        m_WindowPanel.transform.localScale = Vector3.zero;

        m_OKButton.SetActive(false);
        m_GetImage.gameObject.SetActive(false);
    }

    public void SetData(TrophyModelAbstract.Param trophy)
    {
        m_Title.text = trophy.Name;
        m_ItemImage.SetAssetBundleSprite(AssetBundleManager.Trophy.Icon(trophy.ImageId));
        m_ModelUIType = ModelUIManager.ModelType.GetTrophy;

        m_Message.text = string.Format("{0}", trophy.Description);

        m_ItemImage.transform.localScale = Vector3.zero;
        m_WindowPanel.transform.localScale = Vector3.zero;

        m_OKButton.SetActive(false);
        m_GetImage.gameObject.SetActive(false);
    }

    public IEnumerator ShowAnim(bool isTrophy)
    {
        nextFlg = false;
        // Trophies play an extra sound before the sound effect that every reveal plays.
        if (isTrophy)
        {
            SoundUtil.I.CallSound("se_adc_203");
        }
        SoundUtil.I.CallSound("se_gacha_004");
        ModelUIManager.I.RequestShow(m_ModelUIType);
        yield return new WaitForSeconds(1f);
        // The flag is cleared again so an OK press during the one-second wait does not skip the
        // scale-up.
        nextFlg = false;
        m_ItemImage.transform.DOScale(1f, 0.3f);
        // The window tween's completion both starts the pulse and releases the wait loop below.
        m_WindowPanel.transform.DOScale(1f, 0.3f).OnComplete(
                    () =>
                    {
                        m_GetImage.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo);
                        nextFlg = true;
                    });
        while (nextFlg == false)
        {
            yield return null;
        }

        m_GetImage.gameObject.SetActive(true);
        m_GetImage.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo);

        // When OK is pressed, the model stored by SetData receives the "Next" trigger and is
        // hidden 0.3 s later.
        yield return StartCoroutine(WaitForOkClick());
        ModelUIManager.I.SetAnimationTrigger(m_ModelUIType, "Next");
        yield return new WaitForSeconds(0.3f);
        ModelUIManager.I.RequestHide(m_ModelUIType);
    }

    /// <summary>
    /// Called by the OK button. It also ends any wait loop that is polling the flag at that moment.
    /// </summary>
    public void OnButtonOK()
    {
        nextFlg = true;
    }

    private IEnumerator WaitForOkClick()
    {
        m_OKButton.SetActive(true);
        nextFlg = false;
        while (nextFlg == false)
        {
            yield return null;
        }
        m_OKButton.SetActive(false);
    }
}
