/*
 * Builds the scrollable ranking-reward list. Each tier gets a divider with its rank range, then
 * entries for a trophy, a selectable card and each present. The divider is marked when the
 * player's ranking lies in that range. Rows are recorded for the same distance-based culling as
 * the point list. After two frames the list scrolls to the top and the layout is frozen.
 */
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueRewardRanking : MonoBehaviour
{
	[SerializeField] private GameObject m_ListParent = null;
	[SerializeField] private GameObject m_DividerPrefab = null;
	[SerializeField] private GameObject m_ItemPrefab = null;
	[SerializeField] private ScrollRect m_Scroll = null;
    private float pageUnit;
    private bool isActiveScroll;
    private readonly List<ChildObj> m_children = new List<ChildObj>();

    public void ClearChildren()
    {
        m_children.Clear();
        isActiveScroll = false;
    }
    public void OnScrollValueChange(Vector2 pos)
    {
        if (isActiveScroll && m_children.Count > 10)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                m_children[i].mCanvas.gameObject.SetActive(Mathf.Abs(1 - pos.y - m_children[i].pos) < pageUnit * 5);
            }
        }
    }
    
    private void Start()
	{
		m_DividerPrefab.SetActive(false);
		m_ItemPrefab.SetActive(false);
	}

	public void SetData(int ranking, AjaxLeagueController.RankingRewardList.Model.Param param)
	{
		m_DividerPrefab.SetActive(true);
		m_ItemPrefab.SetActive(true);
		m_ListParent.GetComponent<ContentSizeFitter>().enabled = true;
		m_ListParent.GetComponent<VerticalLayoutGroup>().enabled = true;
        if (param.leagueRankingRewards.Count > 0)
        {
            pageUnit = 1f / param.leagueRankingRewards.Count;
        }
        // Upper bound of the previous tier; tiers are expected in ascending Ranking order. Tiers
        // 1, 3, 10 with ranking 5 give dividers 1, 2–3 and 4–10, and only the last is marked (5 >
        // 3 and 5 <= 10).
        int prevMaxRank = 0;
		for (int i = 0; i < param.leagueRankingRewards.Count; i++)
		{
			LeagueRankingRewardModel.Param reward = param.leagueRankingRewards[i];
            // A ranking of zero or below never marks a tier, because the first lower bound is 0
            // and the test is strictly greater.
            bool isNow = (ranking > prevMaxRank) && (ranking <= reward.Ranking);
            GameObject node = this.InstantiateChild(m_DividerPrefab, m_ListParent);
			node.GetComponent<UI_LeagueRewards_RankingDivide>().SetData(reward.Ranking, prevMaxRank + 1, isNow);
            m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leagueRankingRewards.Count));
            if (reward.TrophyId > 0)
			{
				node = this.InstantiateChild(m_ItemPrefab, m_ListParent);
				// The trophy is looked up by Id in param.trophies.
				node.GetComponent<UI_LeagueRewardItem>().SetData(param.trophies.Find((TrophyModelAbstract.Param p) => p.Id == reward.TrophyId));
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leagueRankingRewards.Count));
            }
			if (reward.SelectableCardType != 0)
			{
				node = this.InstantiateChild(m_ItemPrefab, m_ListParent);
				node.GetComponent<UI_LeagueRewardItem>().SetCardData((int)reward.SelectableCardType, reward.SelectableCardTypeText);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leagueRankingRewards.Count));
            }
			foreach (PresentDetailModel.Param item in reward.PresentDetails)
			{
				node = this.InstantiateChild(m_ItemPrefab, m_ListParent);
				// Ranking entries always use NotGet, so they are neither grayed nor pulsed.
				node.GetComponent<UI_LeagueRewardItem>().SetData(item, UI_LeagueRewardItem.State.NotGet);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leagueRankingRewards.Count));
            }
            prevMaxRank = reward.Ranking;
		}
		m_DividerPrefab.SetActive(false);
		m_ItemPrefab.SetActive(false);
        StartCoroutine(SetPos(() =>
        {
            m_ListParent.GetComponent<ContentSizeFitter>().enabled = false;
            m_ListParent.GetComponent<VerticalLayoutGroup>().enabled = false;
            isActiveScroll = true;
        }));
    }
    private IEnumerator SetPos(System.Action complete)
    {
        yield return null;
        yield return null;
        // 1 is the top of the list.
        m_Scroll.verticalNormalizedPosition = 1;
        Soccer.Common.Util.Action.Call(complete);
    }

    class ChildObj
    {
        public CanvasGroup mCanvas;
        public float pos;
        public ChildObj(CanvasGroup cg, float p)
        {
            mCanvas = cg;
            pos = p;
        }
    }
}
