/*
 * Builds the scrollable point-reward list. Each tier gets a header (current or normal), then one
 * entry for a selectable card and one per present, all cloned from templates. Each clone is
 * recorded with its tier's fractional position, so OnScrollValueChange can hide rows far from the
 * view. SetData enables the layout components to size the content, waits two frames in SetPos,
 * scrolls to the next tier, then disables the layout and turns culling on. ClearChildren resets
 * the record and the culling flag but leaves the clones in place.
 */
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueRewardPoint : MonoBehaviour
{
	[SerializeField] private GameObject m_ListParent = null;
	[SerializeField] private GameObject m_ItemPrefab = null;
	[SerializeField] private GameObject m_HeaderCurrent = null;
	[SerializeField] private GameObject m_HeaderNormal = null;
	[SerializeField] private ScrollRect m_Scroll = null;
    /// <summary>
    /// Normalized vertical scroll target, where 1 is the top.
    /// </summary>
    private float initPos;
    /// <summary>
    /// The fraction of the list one tier takes: 1 divided by the tier count.
    /// </summary>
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
        // Culling only runs after layout is frozen and when more than 10 rows exist. A row stays
        // active while the distance between 1 - pos.y and its tier fraction is under five tiers.
        // With 20 tiers and pos.y 0.6, that keeps tiers 4 to 12.
        if (isActiveScroll && m_children.Count > 10)
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                m_children[i].mCanvas.gameObject.SetActive(Mathf.Abs(1 - pos.y - m_children[i].pos) < pageUnit * 5);
            }
        }
    }
	/// <summary>
	/// Templates are hidden so that they never appear as rows themselves.
	/// </summary>
	private void Start()
	{
		m_HeaderCurrent.SetActive(false);
		m_HeaderNormal.SetActive(false);
		m_ItemPrefab.SetActive(false);
	}

	/// <summary>
	/// Tiers are expected in descending Point order. A tier below point is AlreadyGot, and the
	/// lowest tier not yet passed is NextGet. For points 1000, 500, 200 with point 300, that gives
	/// NotGet, NextGet, AlreadyGot. A Point equal to point is not counted as got.
	/// </summary>
	public void SetData(int point, AjaxLeagueController.PointRewardList.Model.Param param)
	{
		m_HeaderCurrent.SetActive(true);
		m_HeaderNormal.SetActive(true);
		// Templates are active while they are cloned and are hidden again after the loop.
		m_ItemPrefab.SetActive(true);
		m_ListParent.GetComponent<ContentSizeFitter>().enabled = true;
		m_ListParent.GetComponent<VerticalLayoutGroup>().enabled = true;
        if (param.leaguePointRewards.Count > 0)
        {
            pageUnit = 1f / param.leaguePointRewards.Count;
        }
        int count = 0;
		for (int i = 0; i < param.leaguePointRewards.Count; i++)
		{
			UI_LeagueRewardItem.State st = UI_LeagueRewardItem.State.NotGet;
			if (param.leaguePointRewards[i].Point < point)
			{
				st = UI_LeagueRewardItem.State.AlreadyGot;
			}
			else if (i == param.leaguePointRewards.Count - 1 || param.leaguePointRewards[i + 1].Point < point)
			{
				st = UI_LeagueRewardItem.State.NextGet;
			}
			else
			{
				st = UI_LeagueRewardItem.State.NotGet;
			}
			// ポイントヘッダー
			GameObject node;
			if (st == UI_LeagueRewardItem.State.NextGet)
			{
				node = this.InstantiateChild(m_HeaderCurrent, m_ListParent);
				node.GetComponent<UI_LeagueRewardPointHeader>().SetData(param.leaguePointRewards[i].Point, param.leaguePointRewards[i].Point - point);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leaguePointRewards.Count));
                // count keeps the NextGet tier's index and stays 0 when no tier qualifies.
                count = i;
			}
			else 
			{
				node = this.InstantiateChild(m_HeaderNormal, m_ListParent);
				node.GetComponent<UI_LeagueRewardPointHeader>().SetData(param.leaguePointRewards[i].Point);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leaguePointRewards.Count));
            }
			// 特殊報酬
			if (param.leaguePointRewards[i].SelectableCardType != 0)
			{
				node = this.InstantiateChild(m_ItemPrefab, m_ListParent);
				node.GetComponent<UI_LeagueRewardItem>().SetCardData((int)param.leaguePointRewards[i].SelectableCardType, param.leaguePointRewards[i].SelectableCardTypeText, st);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leaguePointRewards.Count));
            }
			// その他報酬
			foreach (PresentDetailModel.Param item in param.leaguePointRewards[i].PresentDetails)
			{
				node = this.InstantiateChild(m_ItemPrefab, m_ListParent);
				node.GetComponent<UI_LeagueRewardItem>().SetData(item, st);
                m_children.Add(new ChildObj(node.GetComponent<CanvasGroup>(), i / (float)param.leaguePointRewards.Count));
            }
		}
		m_HeaderCurrent.SetActive(false);
		m_HeaderNormal.SetActive(false);
		m_ItemPrefab.SetActive(false);
        if (param.leaguePointRewards.Count > 0)
        {
            // Picks a scroll position near the next tier. With 12 tiers and count 6: 1 - 4/8 =
            // 0.5. Count 2 gives 1 (the top), and count 0 gives 1.25, clamped to 1.
            initPos = Mathf.Clamp(1 - (count == 2 ? 0f : (count - 2) / (float)(param.leaguePointRewards.Count - 4)), 0f, 1f);
        }
        StartCoroutine(SetPos(() =>
        {
            m_ListParent.GetComponent<ContentSizeFitter>().enabled = false;
            m_ListParent.GetComponent<VerticalLayoutGroup>().enabled = false;
            isActiveScroll = true;
        }));
	}
    /// <summary>
    /// The two-frame wait lets the enabled layout components size the content before the position
    /// is applied and the layout is frozen.
    /// </summary>
    private IEnumerator SetPos(System.Action complete)
    {
        yield return null;
        yield return null;
        m_Scroll.verticalNormalizedPosition = initPos;
        Soccer.Common.Util.Action.Call(complete);
    }

    /// <summary>
    /// Pairs a row's CanvasGroup with its tier fraction; culling toggles the group's GameObject.
    /// </summary>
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
