/*
 * Shows one reward entry in a list, filled from a present, a trophy or a card rarity with a
 * caption. All three SetData variants apply the state in the same way. NextGet enables the add
 * image and starts an endless pulse of the whole entry. AlreadyGot grays every Image under the
 * entry, and NotGet leaves its look unchanged.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueRewardItem : MonoBehaviour
{
	public enum State
	{
		NotGet,
		NextGet,
		AlreadyGot
	}

	[SerializeField] private UI_ItemIconController m_RewardItemImage = null;
	[SerializeField] private Text m_RewardItemText = null;
	[SerializeField] private Image m_AddImage = null;

	/// <summary>
	/// The present's Type is cast straight to UserPresentModel.PresentType, so both numberings have
	/// to agree.
	/// </summary>
	public void SetData(PresentDetailModel.Param present, State st = State.NotGet)
	{
		m_RewardItemImage.SetData(present.ValueId, (UserPresentModel.PresentType)present.Type);
		m_RewardItemText.text = present.Text;
		if (m_AddImage != null)
			m_AddImage.enabled = st == State.NextGet;
		switch (st)
		{
			case State.NextGet:
				// Loops of -1 repeat forever, scaling between the current scale and 1.05 by 1.1,
				// one second each way.
				transform.DOScale(new Vector3(1.05f, 1.1f, 1), 1f).SetLoops(-1, LoopType.Yoyo);
				return;
			case State.AlreadyGot:
				// The gray covers the icon's own child images too, and no later call restores the
				// original colors.
				Image[] cps = transform.GetComponentsInChildren<Image>();
				foreach (Image cp in cps)
					cp.color = Color.gray;
				return;
		}
	}

	public void SetData(TrophyModelAbstract.Param trophy, State st = State.NotGet)
	{
		m_RewardItemImage.SetData(trophy);
		m_RewardItemText.text = trophy.Name;
		if (m_AddImage != null)
			m_AddImage.enabled = st == State.NextGet;
		switch (st)
		{
			case State.NextGet:
				transform.DOScale(new Vector3(1.05f, 1.1f, 1), 1f).SetLoops(-1, LoopType.Yoyo);
				return;
			case State.AlreadyGot:
				Image[] cps = transform.GetComponentsInChildren<Image>();
				foreach (Image cp in cps)
					cp.color = Color.gray;
				return;
		}
	}

	public void SetCardData(int rarity, string msg, State st = State.NotGet)
	{
		m_RewardItemImage.SetCardData(rarity);
		m_RewardItemText.text = msg;
		if (m_AddImage != null)
			m_AddImage.enabled = st == State.NextGet;
		switch (st)
		{
			case State.NextGet:
				transform.DOScale(new Vector3(1.05f, 1.1f, 1), 1f).SetLoops(-1, LoopType.Yoyo);
				return;
			case State.AlreadyGot:
				Image[] cps = transform.GetComponentsInChildren<Image>();
				foreach (Image cp in cps)
					cp.color = Color.gray;
				return;
		}
	}
}
