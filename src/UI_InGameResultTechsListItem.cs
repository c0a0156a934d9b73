/*
 * One result row shows a technique's name and points and can slide both in from 700 units to the
 * right after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGameResultTechsListItem : MonoBehaviour
{
	const string FORMAT_POINT = "+{0:N0}pt";
	const float ADD_ANCHORED_POS = 700;

	[SerializeField]
	Text m_PointName;
	[SerializeField]
	TechnicalPointText m_PointScore;

	RectTransform m_RectName;
	RectTransform m_RectScore;
	Vector2 m_NamePos;
	Vector2 m_ScorePos;

	bool m_IsInint;

	void Init()
	{
		// Home positions are cached once, so later calls don't capture a shifted position.
		if (!m_IsInint)
		{
			this.m_RectName = m_PointName.GetComponent<RectTransform>();
			this.m_RectScore = m_PointScore.GetComponent<RectTransform>();
			this.m_NamePos = this.m_RectName.anchoredPosition;
			this.m_ScorePos = this.m_RectScore.anchoredPosition;
			m_IsInint = true;
		}
	}

	public void SetData(GameManagerScript.MtcTechLog tech, bool isTweenIn, float tweenInterval, float tweenSpeed)
	{
		Init();
		m_PointName.text = tech.name;

		m_PointScore.SetPoint(tech.pts, string.Empty);

		if (isTweenIn)
		{
			var seq = DOTween.Sequence();
			seq.AppendInterval(tweenInterval);
			seq.Append(this.m_RectName.DOAnchorPos(this.m_NamePos, tweenSpeed));
			seq.Join(this.m_RectScore.DOAnchorPos(this.m_ScorePos, tweenSpeed));

			// The offsets are applied after the sequence is built; its moves read their start
			// values only when they begin, so both slide from here back to their home positions.
			this.m_RectName.anchoredPosition = this.m_NamePos + new Vector2(ADD_ANCHORED_POS, 0);
			this.m_RectScore.anchoredPosition = this.m_ScorePos + new Vector2(ADD_ANCHORED_POS, 0);
		}
	}
}
