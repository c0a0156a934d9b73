/*
 * Shows one obtained player card and waits for the player to confirm it. SetData fills the text
 * fields and stats from the card and person, and collapses the card image and status panel to zero
 * scale. StartAnim plays a sound, shows the GetCard model, grows both views back, and waits for
 * the OK button before triggering the model's "Next" animation and hiding it. The single nextFlg
 * field is shared by the tween callback, OnButtonOK and both wait loops. Prepare separately loads
 * the GetCard model bundle and fades the canvas group in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using UnityEngine.UI;
using DG.Tweening;

public class UI_ResultBigReward_CardPanel : MonoBehaviour
{
    [SerializeField]
    private Image m_CardImage;

    [SerializeField]
    private Text m_Title;

    [SerializeField]
    private Text m_PlayerName;
    [SerializeField]
    private Text m_Level;
    [SerializeField]
    private ImageSelector m_Position;
    [SerializeField]
    private RarityStar m_Rarity;
    [Space(10f)]
    [SerializeField]
    private Text m_Total;
    [SerializeField]
    private Text m_Offence;
    [SerializeField]
    private Text m_Defence;
    [SerializeField]
    private Text m_Technique;
    [SerializeField]
    private Text m_Speed;
    [SerializeField]
    private Text m_Power;
    [SerializeField]
    private Text m_Stamina;

    [Space(10f)]
    [SerializeField]
    private RectTransform m_GetImage;
    [SerializeField]
    private GameObject m_StatusPanel;
    [SerializeField]
    private GameObject m_OKButton;
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// This flag is set by the scale tween callback and by OnButtonOK, and the wait loops poll it.
    /// It is cleared before each wait so an earlier true cannot end that wait early.
    /// </summary>
    private bool nextFlg = false;

    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    public void SetData(string title, CardModel.Param card, PersonModel.Param person)
    {
        m_CardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(card.Id));
        m_Title.text = title;
        m_PlayerName.text = person.Name;
        // The level is always shown as 1, whatever the card holds.
        m_Level.text = string.Format("Lv.{0}", 1);
        // The position is shifted down by one, so position 1 selects image index 0.
        m_Position.SetImage(person.Position - 1);
        m_Rarity.SetRarity(card.Rarity);

        // The stat list is read by fixed index in the order offence, defence, technique, speed,
        // power and stamina, so it needs at least six entries. Both it and the total depend on
        // whether the person is a goalkeeper.
        var param = card.GetParameterList(person.IsGK);
        m_Offence.text = param[0].ToString();
        m_Defence.text = param[1].ToString();
        m_Technique.text = param[2].ToString();
        m_Speed.text = param[3].ToString();
        m_Power.text = param[4].ToString();
        m_Stamina.text = param[5].ToString();
        m_Total.text = card.GetTotalPower(person.IsGK).ToString();

        // The views start at zero scale so the tweens in StartAnim grow them from nothing.
        m_CardImage.transform.localScale = Vector3.zero;
        m_StatusPanel.transform.localScale = Vector3.zero;

        m_OKButton.SetActive(false);
        m_GetImage.gameObject.SetActive(false);
    }

    public IEnumerator Prepare()
    {
        if (m_CanvasGroup != null)
        {
            // The group stays transparent until the model bundle has loaded, then fades in over
            // 0.25 s.
            m_CanvasGroup.alpha = 0f;
        }

        AssetBundleManager.I.LoadCollectInit();
        var m = ModelUIManager.I;
        m.AddAssetBundlesLoadCollectAppend(
        new List<ModelUIManager.ModelUIDataFromAssetBundle>
        {
            new ModelUIManager.ModelUIDataFromAssetBundle(
                ModelUIManager.ModelType.GetCard)
        });
        var isWait = true;
        AssetBundleManager.I.LoadCollectLoad((ptrs) =>
        {
            isWait = false;
        });

        while (isWait)
        {
            yield return null;
        }

        if (m_CanvasGroup != null)
        {
            m_CanvasGroup.DOFade(1f, 0.25f);
        }

        // The wait equals the fade length, so the caller resumes once the fade-in is complete.
        yield return new WaitForSeconds(0.25f);
    }

    public IEnumerator StartAnim(bool richSound = false)
    {
        nextFlg = false;
        // A rich reveal plays a jingle and mutes the background music for four seconds. Otherwise
        // only a sound effect plays.
        if (richSound)
        {
            SoundUtil.I.CallJingle("jingle_010");
            SoundUtil.I.MuteBgmTime(4.0f, 0.25f, 0.25f, 0f);
        } else
        {
            SoundUtil.I.CallSound("se_gacha_004");
        }
        ModelUIManager.I.RequestShow(ModelUIManager.ModelType.GetCard);
        yield return new WaitForSeconds(1f);
        // The flag is cleared again so an OK press during the one-second wait does not skip the
        // scale-up.
        nextFlg = false;
        m_CardImage.transform.DOScale(1f, 0.3f);
        // Only the status panel tween signals completion, and both tweens last 0.3 s. The loop
        // count of -1 makes the get image pulse between its scale and 1.2 with no end.
        m_StatusPanel.transform.DOScale(1f, 0.3f).OnComplete(
            () =>
            {
                m_GetImage.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo);
                nextFlg = true;
            });
        while (nextFlg == false)
        {
            yield return null;
        }
        yield return StartCoroutine(WaitForOkClick());
        ModelUIManager.I.SetAnimationTrigger(ModelUIManager.ModelType.GetCard, "Next");
        // The 0.3 s pause lets the model's "Next" animation play before the model is hidden.
        yield return new WaitForSeconds(0.3f);
        ModelUIManager.I.RequestHide(ModelUIManager.ModelType.GetCard);
    }

    public void OnButtonOK()
    {
        nextFlg = true;
    }

    /// <summary>
    /// The OK button is shown only for this wait, and the flag is cleared after showing it so the
    /// true left by the tween callback does not pass straight through.
    /// </summary>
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
