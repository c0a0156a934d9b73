/*
 * Drives the gains panel of the result screen: Start blanks the counters, SetMatchScore fills
 * emblems and scores, and separate coroutines count up points, pop in the rank image, count gold
 * and spirit, and lay out won items. The counting coroutines clear the public isSkip flag on
 * entry, and a tap seen in Update or a SetSkip call ends their animation early and jumps to the
 * final value. EnableDetailButton unlocks the detail button that Start disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UIScene;

public class UI_Result_Gain : MonoBehaviour
{
    [SerializeField] private Image homeEmblem;

    [SerializeField] private Image awayEmblem;

    [SerializeField] private Text homeScoreText;

    [SerializeField] private Text awayScoreText;

    [SerializeField] private Image resultImage;

    [SerializeField] private Sprite[] resultImages;

    [Space(10)]
    [SerializeField] private Text PointText;

    [SerializeField] private Button DetailButton;

    [SerializeField] private Image ValuationImage;

    [SerializeField] private Sprite[] ValuationImages;

    [Space(10)]
    [SerializeField] private Text GoldText;

    [SerializeField] private Text SpiritText;

    [SerializeField] private GameObject ItemPrefab;

    [SerializeField] private Transform ItemParent;

    public bool isSkip;


    enum ResultImageEnum
    {
        WIN,
        DRAW,
        LOSE,
    }


    public void SetSkip()
    {
        isSkip = true;
    }

    private void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            isSkip = true;
        }
    }

    void Start()
    {
        PointText.text = string.Format("{0}pt", 0.ToString("N0"));
        GoldText.text = 0.ToString("N0");
        SpiritText.text = 0.ToString("N0");
        ValuationImage.enabled = false;
        DetailButton.interactable = false;
    }

    /// <summary>
    /// チームエンブレムとスコアを表示。
    /// </summary>
    /// <param name="homeTeamId">ホームチーム</param>
    /// <param name="awayTeamId">アウェイチーム</param>
    /// <param name="homeScore">ホームスコア</param>
    /// <param name="awayScore">アウェイスコア</param>
    public void SetMatchScore(int homeTeamId, int awayTeamId, int homeScore, int awayScore)
    {
        // Any unassigned reference makes the call do nothing, leaving the panel untouched.
        if (homeEmblem == null || awayEmblem == null || homeScoreText == null || awayScoreText == null || resultImage == null)
        {
            return;
        }

        // チーム画像を取得
        homeEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(homeTeamId));
        awayEmblem.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(awayTeamId));
        homeScoreText.text = homeScore.ToString();
        awayScoreText.text = awayScore.ToString();

        // 対戦結果の画像を設定
        if (homeScore > awayScore)
        {
            // resultImages must follow ResultImageEnum order, WIN 0, DRAW 1, LOSE 2; scores
            // compare from the home side, so a home win shows WIN.
            resultImage.sprite = resultImages[(int)ResultImageEnum.WIN];
        }
        else if (homeScore < awayScore)
        {
            resultImage.sprite = resultImages[(int)ResultImageEnum.LOSE];
        }
        else
        {
            resultImage.sprite = resultImages[(int)ResultImageEnum.DRAW];
        }
    }

    public IEnumerator StartPointCount(int pt)
    {
        isSkip = false;
        var viewPoint = 0;
        // Rate per second chosen so the count takes about 1.5 seconds; e.g. pt 300 gives 200 per
        // second, about 3 per frame at 60 fps, while the Max keeps small totals moving by at least
        // 1 per frame.
        var dif = pt / 1.5f;
        while (viewPoint < pt)
        {
            SoundUtil.I.CallSysSE_Result_CountUp();

            viewPoint += Mathf.Max(1, (int)(dif * Time.deltaTime));
            PointText.text = string.Format("{0}pt", Mathf.Clamp(viewPoint, 0, 999999).ToString("N0"));

            // The skip is consumed here so it does not carry into the next coroutine.
            if (isSkip)
            {
                isSkip = false;
                break;
            }

            yield return null;
        }
        // Overwrites any overshoot from the last step and covers skips, so the label ends on pt.
        PointText.text = string.Format("{0}pt", Mathf.Clamp(pt, 0, 999999).ToString("N0"));
    }

    public IEnumerator StartValueationAnim(QuestResultData.TechRank rank)
    {

        isSkip = false;

        // The rank's enum value is the sprite index.
        ValuationImage.sprite = ValuationImages[(int)rank];
        ValuationImage.enabled = true;

        // From() makes both tweens start at the given values, transparent and 1.5x, and end at the
        // image's current state; the sound plays when the scale tween finishes.
        ValuationImage.DOFade(0, 1.0f).From();
        ValuationImage.transform.DOScale(Vector3.one * 1.5f, 0.5f).From().OnComplete(() =>
        {
            SoundUtil.I.CallSE(SoundUtil.SE.AVERAGE_MARK_POP);
        });

        var goalTime = Time.time + 1.0f;

        while (goalTime > Time.time && !isSkip)
            yield return null;

        // Completes all running DOTween tweens, not only these two, so a skip jumps them to their
        // end state.
        DOTween.CompleteAll();
    }

    public IEnumerator StartGoldSpiritCount(int gold, int spirit)
    {

        var viewGold = 0;
        var viewSpirit = 0;
        var isGoldOk = false;
        var isSpiritOk = false;
        var difGold = gold / 1.5f;
        var difSpirit = spirit / 1.5f;
        isSkip = false;

        // Continues only while both counters are short of their targets, so it stops when the
        // first one arrives; the lines after the loop write both exact totals.
        while (!isGoldOk && !isSpiritOk)
        {
            SoundUtil.I.CallSysSE_Result_CountUp();

            if (!isGoldOk)
            {
                viewGold += Mathf.Max(1, (int)(difGold * Time.deltaTime));
                if (viewGold >= gold) isGoldOk = true;
                GoldText.text = Mathf.Clamp(viewGold, 0, 99999999).ToString("N0");
            }
            if (!isSpiritOk)
            {
                viewSpirit += Mathf.Max(1, (int)(difSpirit * Time.deltaTime));
                if (viewSpirit >= spirit) isSpiritOk = true;
                SpiritText.text = Mathf.Clamp(viewSpirit, 0, 99999999).ToString("N0");
            }

            // The skip is consumed so it does not carry into the next coroutine.
            if (isSkip)
            {
                isSkip = false;
                break;
            }

            yield return null;
        }
        GoldText.text = Mathf.Clamp(gold, 0, 99999999).ToString("N0");
        SpiritText.text = Mathf.Clamp(spirit, 0, 99999999).ToString("N0");
    }

    public IEnumerator StartGetItemAnimation(List<ResultItemData> items)
    {

        // One icon per item, built from the prefab and parented under ItemParent; the scale is
        // reset after parenting so each icon shows at unit scale.
        foreach (var item in items)
        {
            var itemObject = Instantiate(ItemPrefab);
            itemObject.SetActive(true);

            itemObject.GetComponent<UI_GetItemIconController>().Init(item);
            ItemParent.SetChild(itemObject.transform);
            itemObject.transform.localScale = Vector3.one;
        }

        SoundUtil.I.CallSysSE_Result_ItemGet();

        // Waits half a second; a tap does not shorten it.
        var goalTime = Time.time + 0.5f;
        while (Time.time < goalTime)
            yield return null;
    }

    public void EnableDetailButton()
    {
        DetailButton.interactable = true;
        // Pulses between the current scale and 1.1 with no end, since -1 loops repeats
        // indefinitely.
        DetailButton.transform.DOScale(1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
