/*
 * Shows a league match result panel. Init fills in the emblems, the scores and the win, draw or
 * lose sprite, and sets the point labels to zero. The StartPointCount coroutine then counts the
 * match points up frame by frame, then the bonus, and updates the point, sum, total and high-score
 * labels as it goes. A new touch in Update, or a call to SetSkip, sets the shared isSkip flag,
 * which ends the running count loop so its label jumps to the final value. Init must run first
 * because StartPointCount compares against the high score it stores. When counting ends, the
 * detail button becomes interactable and starts a looping pulse.
 */
using DG.Tweening;
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_League_Gain : MonoBehaviour
{
    /// <summary>
    /// Read by StartPointCount on every frame. The coroutine sets it to false at its start and at
    /// its end, so a touch before the count begins has no effect.
    /// </summary>
    public bool isSkip = false;
    [SerializeField]
    UnityEngine.UI.Image homeEmblem;

    [SerializeField]
    UnityEngine.UI.Image awayEmblem;

    [SerializeField]
    UnityEngine.UI.Text homeScoreText;

    [SerializeField]
    UnityEngine.UI.Text awayScoreText;

    [SerializeField]
    UnityEngine.UI.Image resultImage;

    [SerializeField]
    Sprite[] resultImages;

    [SerializeField, Space(10)]
    private UnityEngine.UI.Text PointText;

    [SerializeField]
    private UnityEngine.UI.Text BonusText;

    [SerializeField]
    private UnityEngine.UI.Text BonusPointText;

    [SerializeField]
    private UnityEngine.UI.Text SumPointText;

    [SerializeField]
    private UnityEngine.UI.Text HiSocreText;

    [SerializeField]
    private UnityEngine.UI.Text TotalPointText;

    [SerializeField]
    private UnityEngine.UI.Button DetailButton;

    [SerializeField]
    private UnityEngine.UI.Image HiscoreImage;
    /// <summary>
    /// High score passed to Init. StartPointCount rewrites the high-score label and shows its image
    /// only when the gained points are greater than this value.
    /// </summary>
    private int mHiscore;

    public void SetSkip()
    {
        isSkip = true;
    }

    /// <summary>
    /// Only the Began phase of the first touch sets the flag, so holding a finger down does not set
    /// it again on later frames.
    /// </summary>
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                isSkip = true;
            }
        }
    }


    /// <summary>
    /// Every counted label is reset to 0 before the null check, so those fields must be assigned
    /// even when the score widgets are not. The total label starts at totalPoint as given.
    /// </summary>
    public void Init(int homeTeamId, int awayTeamId, int homeScore, int awayScore, int totalPoint, string rank, int bonusRate, int hiscore)
    {
        HiscoreImage.enabled = false;
        mHiscore = hiscore;
        PointText.text = string.Format("{0}pt", 0.ToString("N0"));
        BonusPointText.text = string.Format("+{0}pt", 0.ToString("N0"));
        BonusText.text = string.Format("{0}クラスボーナス {1}%", rank, bonusRate);
        SumPointText.text = string.Format("{0}pt", 0.ToString("N0"));
        HiSocreText.text = string.Format("{0}pt", hiscore);
        DetailButton.interactable = false;
        TotalPointText.text = string.Format("{0}pt", totalPoint.ToString("N0"));

        // If any score widget is unassigned, the emblems, scores and result sprite are left as
        // they were, but the point labels above have already been set.
        if (homeEmblem == null || awayEmblem == null || homeScoreText == null || awayScoreText == null || resultImage == null)
        {
            return;
        }

        homeEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(homeTeamId));
        awayEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(awayTeamId));
        homeScoreText.text = homeScore.ToString();
        awayScoreText.text = awayScore.ToString();

        // The sprite is picked from the home side's view by ResultImageEnum index, so resultImages
        // must be ordered win, draw, lose.
        if (homeScore > awayScore)
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.WIN];
        }
        else if (homeScore < awayScore)
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.LOSE];
        }
        else
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.DRAW];
        }
    }

    private enum ResultImageEnum
    {
        WIN,
        DRAW,
        LOSE,
    }

    public IEnumerator StartPointCount(int pt, int bonus, int totalBase)
    {
        isSkip = false;
        int viewPoint = 0;
        // Rate in points per second that finishes the count in about 1.5 s. For pt 300 the rate is
        // 200/s, about 3 points per frame at 60 fps. For pt 30 the per-frame step truncates to 0,
        // so Mathf.Max forces a step of 1 and the count takes 30 frames.
        float difP = pt / 1.5f;
        while (viewPoint < pt)
        {
            Singleton<SoundUtil>.I.CallSysSE_Result_CountUp();
            // The step can go past pt; the lines after the loop write the exact value.
            viewPoint += Mathf.Max((int)(difP * Time.deltaTime), 1);
            PointText.text = string.Format("{0}pt", viewPoint.ToString("N0"));
            SumPointText.text = string.Format("{0}pt", viewPoint.ToString("N0"));
            TotalPointText.text = string.Format("{0}pt", (totalBase + viewPoint).ToString("N0"));
            if (viewPoint > mHiscore)
            {
                HiSocreText.text = string.Format("{0}pt", viewPoint.ToString("N0"));
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }
        // Reached both when the count completes and when it is skipped, so the labels end on the
        // exact pt either way.
        PointText.text = string.Format("{0}pt", pt.ToString("N0"));
        SumPointText.text = string.Format("{0}pt", pt.ToString("N0"));
        TotalPointText.text = string.Format("{0}pt", (totalBase + pt).ToString("N0"));
        if (pt > mHiscore)
        {
            HiSocreText.text = string.Format("{0}pt", pt.ToString("N0"));
        }

        // Same per-second rate scheme as the point phase, adding the bonus on top of the points
        // already shown.
        int viewBonus = 0;
        float difB = bonus / 1.5f;
        while (viewBonus < bonus)
        {
            Singleton<SoundUtil>.I.CallSysSE_Result_CountUp();
            viewBonus += Mathf.Max((int)(difB * Time.deltaTime), 1);
            BonusPointText.text = string.Format("+{0}pt", viewBonus.ToString("N0"));
            SumPointText.text = string.Format("{0}pt", (viewPoint + viewBonus).ToString("N0"));
            TotalPointText.text = string.Format("{0}pt", (totalBase + viewPoint + viewBonus).ToString("N0"));
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        BonusPointText.text = string.Format("+{0}pt", bonus.ToString("N0"));
        SumPointText.text = string.Format("{0}pt", (pt + bonus).ToString("N0"));
        TotalPointText.text = string.Format("{0}pt", (totalBase + pt + bonus).ToString("N0"));
        // When the gained points exceed the stored high score, the label shows pt plus bonus, and
        // the high-score image appears with a scale tween and a sound effect.
        if (mHiscore < pt)
        {
            HiSocreText.text = string.Format("{0}pt", (pt + bonus).ToString("N0"));
            HiscoreImage.enabled = true;
            HiscoreImage.transform.DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(0, LoopType.Yoyo);
            Singleton<SoundUtil>.I.CallSE(107);
        }

        // Cleared so a touch made during counting does not carry over to a later call.
        isSkip = false;
        DetailButton.interactable = true;
        // Pulses indefinitely (loop count -1, yoyo) between the button's current scale and 1.1.
        DetailButton.transform.DOScale(1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
