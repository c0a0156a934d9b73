/*
 * Builds a result panel: one list row per technique, then a total that counts up to the final
 * score and plays a highlight. ShowResult clears old rows and adds rows from techList up to the
 * first zero-point entry. It shows the total minus their sum at once, and after tweenInterval
 * TotalPointSeq counts it up to techTotalPoint over one second. It then scales the effect copy to
 * 1.5 and fades its child images. Panel and name visibility are set only through CanvasGroup
 * alpha, and plus and minus text objects are swapped by sign.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGameResultTechs : MonoBehaviour
{
	const string FORMAT_POINT = "+{0:N0}pt";
	const float TWEEN_INTERVAL = 2.0f;
	const float TWEEN_SPEED = 0.1f;

    [SerializeField]
    CanvasGroup m_PtsCanvasGroup;
    [SerializeField]
    CanvasGroup m_NameCanvasGroup;

    [SerializeField]
    RectTransform mPanel;

    [SerializeField]
    Text m_TotalPointName;
    [SerializeField]
	TechnicalPointText m_TotalPointScorePlus;
	[SerializeField]
	TechnicalPointText m_TotalPointScoreMinus;
    [SerializeField]
    GameObject m_TotalPointScoreEffBase;
    [SerializeField]
    TechnicalPointText m_TotalPointScoreEffPlus;
    [SerializeField]
    TechnicalPointText m_TotalPointScoreEffMinus;

    [SerializeField]
    GameObject m_PointItemPrefab;
	[SerializeField]
	GameObject m_PointItemParent;

    [SerializeField]
    GameObject m_Player;
    [SerializeField]
    Text m_PlayerName;
	[SerializeField]
	Image m_PlayerCategory;
    [SerializeField]
    RectTransform m_NameBg;

    [SerializeField]
	Sprite[] m_CategoryIcons;

	Color TotalPointStartColor = new Color(1, 1, 1, 1);
	Color TotalPointEndColor = new Color(1, 1, 1, 0);

	void Start()
    {
        m_PtsCanvasGroup.alpha = 0.0f;
        m_NameCanvasGroup.alpha = 0.0f;
        // The template stays inactive; clones are activated as they are made.
        m_PointItemPrefab.SetActive(false);

		m_TotalPointScoreMinus.gameObject.SetActive(false);
		m_TotalPointScoreMinus.gameObject.SetActive(false);
	}

    // Z[géR[obN
    public void ShowResult(string totalName, GameManagerScript.MtcTechLog[] techList, int techTotalPoint, float showTime, bool isBottom, bool isTweenIn, float tweenInterval = TWEEN_INTERVAL )
	{
        if(isBottom)
        {
            this.mPanel.anchoredPosition = new Vector2(0, 20);
        }
        else
        {
            this.mPanel.anchoredPosition = new Vector2(0, 100);
        }

        var point = 0;
        // ObW FNgÌssr
        var cnt = m_PointItemParent.transform.childCount;
        var selTrs = m_PointItemParent.transform;
        var selBase = m_PointItemPrefab.transform;
		for (int i = 0; i < cnt; i++)
		{
			var trs = selTrs.GetChild(i);
			// Skips the parent and the template, which can sit under the same parent; Destroy is
			// deferred, so the indices stay valid while looping.
			if (trs == selTrs || trs == selBase)
				continue;

			Destroy(trs.gameObject);
		}

		//ZbgÝè
		cnt = techList.Length;
		for (int i = 0; i < cnt; i++)
		{
			var tech = techList[i];
			// Rows stop at the first zero-point entry; later entries are neither shown nor summed.
			if (tech.pts == 0)
			{
				break;
			}

			point += tech.pts;

			GameObject techPointItem = this.InstantiateChild(m_PointItemPrefab, m_PointItemParent);
			techPointItem.SetActive(true);
			var pointItem = techPointItem.GetComponent<UI_InGameResultTechsListItem>();
			// Rows enter 0.1 s apart: with an interval of 2 they start at 2.0, 2.1 and 2.2 s.
			pointItem.SetData(tech, isTweenIn, tweenInterval + TWEEN_SPEED * i , TWEEN_SPEED);
		}

		// For example, a total of 500 with 120 listed starts the counter at 380.
		int baseTotalPoint = techTotalPoint - point;

		// gUéÊûÌÝè
		m_TotalPointName.text = totalName;

        SetTotalPoint(baseTotalPoint);
		StartCoroutine(TotalPointSeq(tweenInterval, baseTotalPoint, point, 1.0f));

		// A positive showTime hides the panel after that many seconds; otherwise it stays visible.
		if (showTime > 0.0f)
        {
            StartCoroutine(coShowResult(showTime));
        }
        else
        {
            m_PtsCanvasGroup.alpha = 1.0f;
        }
	}

	IEnumerator TotalPointSeq(float tweenInterval, int baseTotalPoint, int addTotalPoint, float animTime)
	{
		// Hides the effect left from an earlier result before the count starts.
		m_TotalPointScoreEffBase.gameObject.SetActive(false);

		yield return new WaitForSeconds(tweenInterval);

		int totalPoint = 0;
		float addPoint = addTotalPoint / animTime;

		float time = 0;
		while (time < animTime)
		{
			// The rate is points per second: with 120 over 1 s, at 0.5 s this shows 380 + 60 =
			// 440. The cast truncates toward zero.
			totalPoint = baseTotalPoint + (int)(addPoint * time);
			SetTotalPoint(totalPoint);
			yield return null;
			time += Time.deltaTime;
		}

		// The loop ends before time reaches animTime, so the exact total is set here.
		totalPoint = baseTotalPoint + addTotalPoint;
		SetTotalPoint(totalPoint);
		SetTotalPointEff(totalPoint);

		m_TotalPointScoreEffBase.transform.localScale = Vector3.one;
		m_TotalPointScoreEffBase.gameObject.SetActive(true);
		m_TotalPointScoreEffBase.GetComponent<RectTransform>().DOScale(1.5f, 0.5f);

		var totalPointTrs = GetTotalPointEffTransform(totalPoint);
		var cnt = totalPointTrs.childCount;
		for (int i = 0; i < cnt; i++)
		{
			// Each child needs an Image; each is reset to opaque white and faded to transparent
			// over 0.5 s while the effect grows.
			var img = totalPointTrs.GetChild(i).GetComponent<Image>();
			img.color = TotalPointStartColor;
			img.DOColor(TotalPointEndColor, 0.5f);
		}
	}


    public void ShowPlayerName(string playerName, int playerCategory)
    {
		m_NameCanvasGroup.alpha = 1.0f;
		m_PlayerName.text = playerName;
		// playerCategory must be a valid index into m_CategoryIcons.
		m_PlayerCategory.sprite = this.m_CategoryIcons[playerCategory];

        var sizeDelta = this.m_NameBg.sizeDelta;
        // The width estimate assumes each character is about fontSize wide: a 24 px font and 5
        // characters give 70 + 120 + 10 = 200.
        sizeDelta.x = 70 + (m_PlayerName.fontSize * playerName.Length) + 10;
        this.m_NameBg.sizeDelta = sizeDelta;
    }

    public void HidePlayerName()
    {
        m_NameCanvasGroup.alpha = 0.0f;
    }

    IEnumerator coShowResult(float showTime)
    {
        m_PtsCanvasGroup.alpha = 1.0f;

        if (showTime < 0.0f)
            yield break;

        yield return new WaitForSeconds(showTime);

        HideResult();
        yield break;
    }

    public void HideResult()
    {
        m_PtsCanvasGroup.alpha = 0.0f;
    }

    IEnumerator coHideResult()
	{
        float startTime = Time.time;
        while ((Time.time - startTime) < 0.5)
        {
            // Alpha falls as 1 - 2t, reaching 0 at 0.5 s; the line after the loop pins it to 0
            // because the last frame stops short.
            m_PtsCanvasGroup.alpha = 1.0f - ((Time.time - startTime) * 2f);
            yield return null;
        }
        m_PtsCanvasGroup.alpha = 0.0f;
	}

	void SetTotalPoint(int totalPoint)
	{
		// Zero counts as positive; the visible object is swapped only when the sign changes.
		if (totalPoint >= 0)
		{
			if (!m_TotalPointScorePlus.gameObject.activeSelf)
			{
				m_TotalPointScoreMinus.gameObject.SetActive(false);
				m_TotalPointScorePlus.gameObject.SetActive(true);
			}
			m_TotalPointScorePlus.SetPoint(totalPoint, string.Empty);
		}
		else
		{
			if (!m_TotalPointScoreMinus.gameObject.activeSelf)
			{
				m_TotalPointScorePlus.gameObject.SetActive(false);
				m_TotalPointScoreMinus.gameObject.SetActive(true);
			}
			m_TotalPointScoreMinus.SetPoint(totalPoint, string.Empty);
		}
	}

	void SetTotalPointEff(int totalPoint)
	{
		if (totalPoint >= 0)
		{
			if (!m_TotalPointScoreEffPlus.gameObject.activeSelf)
			{
				m_TotalPointScoreEffMinus.gameObject.SetActive(false);
				m_TotalPointScoreEffPlus.gameObject.SetActive(true);
			}
			m_TotalPointScoreEffPlus.SetPoint(totalPoint, string.Empty);
		}
		else
		{
			if (!m_TotalPointScoreEffMinus.gameObject.activeSelf)
			{
				m_TotalPointScoreEffPlus.gameObject.SetActive(false);
				m_TotalPointScoreEffMinus.gameObject.SetActive(true);
			}
			m_TotalPointScoreEffMinus.SetPoint(totalPoint, string.Empty);
		}
	}

	Transform GetTotalPointEffTransform(int totalPoint)
	{
		if (totalPoint >= 0)
		{
			return m_TotalPointScoreEffPlus.transform;
		}
		else
		{
			return m_TotalPointScoreEffMinus.transform;
		}
	}
}
