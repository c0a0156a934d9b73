/*
 * Shows a league match result panel from a clear-response model. Init stores the model, fills in
 * emblems, scores and the result sprite, sets every point label to zero, and hides the boost,
 * player and regulation rows that do not apply. StartPointCount then starts one count-up coroutine
 * per label, each 0.05 s after the previous one so the rows animate in a staggered cascade, and
 * waits for most of them before enabling the detail button. The shared isSkip flag, set by a new
 * touch or by SetSkip, makes every running count-up jump to its final value. While counting runs,
 * Update plays the count-up sound every frame through playCountUpSE.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_League_GainNew : MonoBehaviour
{
    public bool isSkip = false;
    /// <summary>
    /// FORMAT_PERSENT_POINT takes a percent and then a point value; for example, 10 and 250 give
    /// "10%   + 250pt".
    /// </summary>
    private const string FORMAT_POINT = "{0}pt";
    private const string FORMAT_PERSENT_POINT = "{0}%   + {1}pt";
    private const string FORMAT_CLASS_BONUS = "{0}クラスボーナス";
    [SerializeField, Header("試合スコア")]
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

    [SerializeField, Header("獲得ポイント")]
    private UnityEngine.UI.Text MatchPointText;

    [SerializeField]
    private UnityEngine.UI.Text OwnBonusText;

    [SerializeField]
    private UnityEngine.UI.Text EnemyBonusText;

    [SerializeField]
    private UnityEngine.UI.Text ClassBonusTitle;

    [SerializeField]
    private UnityEngine.UI.Text ClassBonusText;

    [SerializeField]
    private UnityEngine.UI.Text BoostBonusText;

    [SerializeField]
    private UnityEngine.UI.Text PlayerBonusText;

    [SerializeField]
    private UnityEngine.UI.Text RegulationBonusText;

    [SerializeField]
    private UnityEngine.UI.Image HiscoreImage;

    [SerializeField]
    private UnityEngine.UI.Text SumPointText;

    [SerializeField]
    private UnityEngine.UI.Text GiKillBonusText;

    [SerializeField]
    private UnityEngine.UI.Text GetPointText;

    [SerializeField]
    private UnityEngine.UI.Text TotalPointText;

    [SerializeField]
    private UnityEngine.UI.Button DetailButton;

    /// <summary>
    /// Stored by Init and read by StartPointCount, so Init must run before the count starts.
    /// </summary>
    private Soccer.Common.AjaxLeagueController.Clear.Model.Param mModel;
    /// <summary>
    /// Set in Init from the model. These flags decide both whether each optional row is active and
    /// whether StartPointCount starts a count-up for it.
    /// </summary>
    private bool isShowBoost = false;
    private bool isShowPlayer = false;
    private bool isShowRegulation = false;
    private int mHiscore;
    /// <summary>
    /// True only from the start to the end of StartPointCount. While it is set, Update calls the
    /// count-up sound once per frame.
    /// </summary>
    private bool playCountUpSE = false;

    public void SetSkip()
    {
        isSkip = true;
    }

    /// <summary>
    /// Sets isSkip only on the Began phase of the first touch.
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

        if (playCountUpSE)
        {
            Singleton<SoundUtil>.I.CallSysSE_Result_CountUp();
        }
    }

    public void Init(int teamId, Soccer.Common.AjaxLeagueController.Clear.Model.Param model)
    {
        mModel = model;
        HiscoreImage.enabled = false;
        // If any score widget is unassigned, Init returns here, before the point labels are zeroed
        // and before the optional rows and their flags are set up.
        if (homeEmblem == null || awayEmblem == null || homeScoreText == null || awayScoreText == null || resultImage == null)
        {
            return;
        }

        homeEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(teamId));
        awayEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(mModel.opponentTeamId));
        homeScoreText.text = mModel.ownScore.ToString();
        awayScoreText.text = mModel.opponentScore.ToString();

        // The sprite is picked from the own side's view; resultImages must be ordered to match
        // ResultImageEnum (win, draw, lose).
        if (mModel.ownScore > mModel.opponentScore)
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.WIN];
        }
        else if (mModel.ownScore < mModel.opponentScore)
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.LOSE];
        }
        else
        {
            resultImage.sprite = this.resultImages[(int)ResultImageEnum.DRAW];
        }

        MatchPointText.text = string.Format(FORMAT_POINT, 0.ToString("N0"));
        OwnBonusText.text = string.Format(FORMAT_PERSENT_POINT, 0, 0);
        EnemyBonusText.text = string.Format(FORMAT_PERSENT_POINT, 0, 0);

        // When riseLeagueRank is set, the title uses the name of the UI_League.LEAGUE_RANK member
        // for LeagueRank minus one. Otherwise it uses LeagueRankName as given.
        if (mModel.riseLeagueRank)
        {
            ClassBonusTitle.text = string.Format(FORMAT_CLASS_BONUS, ((UI_League.LEAGUE_RANK)(mModel.userLeague.LeagueRank - 1)).ToString());
        }
        else
        {
            ClassBonusTitle.text = string.Format(FORMAT_CLASS_BONUS, mModel.userLeague.LeagueRankName);
        }

        ClassBonusText.text = string.Format(FORMAT_PERSENT_POINT, 0, 0);
        BoostBonusText.text = string.Format(FORMAT_PERSENT_POINT, 0, 0);
        SumPointText.text = string.Format(FORMAT_POINT, 0);
        GiKillBonusText.text = string.Format(FORMAT_POINT, 0, 0);
        GetPointText.text = string.Format(FORMAT_POINT, 0);
        TotalPointText.text = string.Format(FORMAT_POINT, 0);
        DetailButton.interactable = false;

        // Each row is shown or hidden by toggling the parent object of its text, so each of these
        // texts needs its own row parent.
        this.isShowBoost =  model.league.BoostNeedGold > 0;
        this.isShowPlayer = model.playMemberBonuses != null && model.playMemberBonuses.Count > 0;
        this.isShowRegulation = model.regulationCorrection != 0;
        this.BoostBonusText.transform.parent.gameObject.SetActive(this.isShowBoost);
        this.PlayerBonusText.transform.parent.gameObject.SetActive(this.isShowPlayer);
        this.RegulationBonusText.transform.parent.gameObject.SetActive(this.isShowRegulation);
    }

    private enum ResultImageEnum
    {
        WIN,
        DRAW,
        LOSE,
    }

    public IEnumerator StartPointCount(bool getTechPoint)
    {
        isSkip = false;
        playCountUpSE = true;
        // Each count-up starts without waiting and is followed by a 0.05 s pause. With all rows
        // shown, the last count-up starts about 0.5 s after the first, and each one runs for 1 s.
        var coMatchPt   = StartCoroutine(coStartPointCountUp(MatchPointText, mModel.basePlayScore, 1f));
        yield return new WaitForSeconds(0.05f);

        var coOwnPt     = StartCoroutine(coStartPointPercentCountUp(OwnBonusText, mModel.ownStatusBonusPt, mModel.ownStatusBonus, 1f));
        yield return new WaitForSeconds(0.05f);
        var coEnemyPt   = StartCoroutine(coStartPointPercentCountUp(EnemyBonusText, mModel.opponentStatusBonusPt, mModel.opponentStatusBonus, 1f));
        yield return new WaitForSeconds(0.05f);
        var coClassPt   = StartCoroutine(coStartPointPercentCountUp(ClassBonusText, mModel.classBonusPt, mModel.classBonus, 1f));
        yield return new WaitForSeconds(0.05f);
        // The optional rows start only when Init enabled them. Their handles are not yielded on
        // below, so this method does not wait for them to finish.
        if (this.isShowBoost)
        {
            var coBoostPt = StartCoroutine(coStartPointPercentCountUp(BoostBonusText, mModel.boostBonusPt, mModel.boostBonus, 1f));
            yield return new WaitForSeconds(0.05f);
        }
        if (this.isShowPlayer)
        {
            var coPlayerPt = StartCoroutine(coStartPointPercentCountUp(PlayerBonusText, mModel.playerBonusPt, mModel.playerBonus, 1f));
            yield return new WaitForSeconds(0.05f);
        }
        if (this.isShowRegulation)
        {
            var coRegulatioinPt = StartCoroutine(coStartPointCountUp(RegulationBonusText, mModel.regulationCorrection, 1f));
            yield return new WaitForSeconds(0.05f);
        }
        var coSumPt     = StartCoroutine(coStartPointCountUp(SumPointText, mModel.playScore, 1f));
        yield return new WaitForSeconds(0.05f);

        var coGiKillPt  = StartCoroutine(coStartPointCountUp(GiKillBonusText, mModel.npcPoint, 1f));
        yield return new WaitForSeconds(0.05f);
        var coGetPt     = StartCoroutine(coStartPointCountUp(GetPointText, mModel.leaguePoint, 1f)); 
        yield return new WaitForSeconds(0.05f);
        // The total label counts up from 0 to userLeague.Point in the model, not from an earlier
        // total.
        var coTotalPt   = StartCoroutine(coStartPointCountUp(TotalPointText, mModel.userLeague.Point, 1f));
        yield return new WaitForSeconds(0.05f);


        // Yielding on a coroutine handle waits until that coroutine finishes, or continues at once
        // if it has already ended. Since every count-up runs about 1 s, most of the waiting
        // happens on the first handle.
        yield return coMatchPt;
        yield return coOwnPt;
        yield return coEnemyPt;
        yield return coClassPt;
        yield return coSumPt;
        // The high-score image and sound come after the sum count finishes, and only when
        // playScore is strictly greater than beforeMaxScore; an equal score does not count.
        if (mModel.playScore > mModel.beforeMaxScore)
        {
            Singleton<SoundUtil>.I.CallSE(107);
            HiscoreImage.enabled = true;
        }
        yield return coGiKillPt;
        yield return coGetPt;
        yield return coTotalPt;

        // Stops the per-frame sound in Update. isSkip is not reset here, only at the start of the
        // next call.
        playCountUpSE = false;

        // The detail button stays disabled unless getTechPoint is true.
        if (getTechPoint)
        {
            DetailButton.interactable = true;
        }
    }

    /// <summary>
    /// Linear count-up over duration seconds, measured with Time.time; for point 1000 and duration
    /// 1, a frame at 0.25 s shows 250pt. The first yield waits one frame, so the label keeps its
    /// Init value until the next frame.
    /// </summary>
    private IEnumerator coStartPointCountUp(Text text, int point, float duration)
    {
        float startTime = Time.time;
        yield return null;
        while (startTime + duration > Time.time)
        {
            float div = (Time.time - startTime) / duration;
            // The cast truncates toward zero, so while counting the label never shows more than
            // point in magnitude.
            text.text = string.Format(FORMAT_POINT, ((int)(point * div)).ToString("N0"));
            if (isSkip) break;
            yield return null;
        }
        // Runs after both normal completion and a skip, so the label always ends on the exact
        // value.
        text.text = string.Format(FORMAT_POINT, point.ToString("N0"));
    }

    /// <summary>
    /// Same timing as coStartPointCountUp, scaling the percent and the point value together by the
    /// elapsed fraction; for example, 20% and 500pt at half time show 10% and 250pt.
    /// </summary>
    private IEnumerator coStartPointPercentCountUp(Text text, int point, int percent, float duration)
    {
        float startTime = Time.time;
        yield return null;
        while (startTime + duration > Time.time)
        {
            float div = (Time.time - startTime) / duration;
            text.text = string.Format(FORMAT_PERSENT_POINT, ((int)(percent * div)).ToString("N0"), ((int)(point * div)).ToString("N0"));
            if (isSkip) break;
            yield return null;
        }
        text.text = string.Format(FORMAT_PERSENT_POINT, percent.ToString("N0"), point.ToString("N0"));
    }
}
