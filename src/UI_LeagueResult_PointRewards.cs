/*
 * Shows one league reward panel that grows vertically out of zero height. The panel is filled from
 * a point reward, or from a ranking reward turned into one. SetData writes the target and
 * remaining-points texts and chooses the icon. It uses the selectable card type when set, and
 * otherwise the first present's type. co_GetRewards plays the reached rewards one at a time from
 * the end of the list back to the start, each with a sound, a reveal, an optional clear mark and a
 * collapse before the next. Awake flattens the panel first, so every reveal starts from zero
 * height.
 */
using DG.Tweening;
using Soccer.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_LeagueResult_PointRewards : MonoBehaviour
{
	[SerializeField] private Text m_GoalPoint = null;
	[SerializeField] private Text m_RestPoint = null;
	[SerializeField] private Text m_RewardText = null;
	[SerializeField] private Image m_RewardImage = null;
	[SerializeField] private GameObject m_Clear = null;
	[SerializeField] private Image m_Add = null;

	/// <summary>
	/// A currentPoint below zero means no progress is shown: the remaining text is emptied and
	/// m_Add enabled, just as when the target is reached. For example, target 500 and current 320
	/// give rest 180, so "残り180pt" is shown and m_Add is hidden; current 600 gives rest -100, so
	/// the text is empty.
	/// </summary>
	private void SetData(int currentPoint, LeaguePointRewardModel.Param model)
	{
		m_GoalPoint.text = string.Format("目標 {0:N0}pt", model.Point);
        int rest = model.Point - currentPoint;

		if (rest <= 0 || currentPoint < 0)
		{
			m_RestPoint.text = string.Empty;
			if (m_Add != null)
				m_Add.enabled = true;
		}
		else
		{
			m_RestPoint.text = string.Format("残り{0:N0}pt", model.Point - currentPoint);
			if (m_Add != null)
				m_Add.enabled = false;
		}

		if (m_Clear != null)
			m_Clear.SetActive(false);

		// A selectable card type takes priority over presents, and only the first present is
		// drawn. Present types missing from the switch keep the previous sprite and scale.
		if (model.SelectableCardType > 0)
		{
			m_RewardText.text = model.SelectableCardTypeText;
			m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Card.CardPath(model.SelectableCardType));
			m_RewardImage.transform.localScale = Vector3.one;
		}
		else if (model.PresentDetails.Count > 0)
		{
			PresentDetailModel.Param present = model.PresentDetails[0];
			m_RewardText.text = model.PresentDetails[0].Text;
			switch (present.Type)
			{
				case (int)PresentDetailModel.Type.Card:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(present.ValueId));
					// Card art is narrowed to 0.8 width, and every other icon resets the scale to
					// one, because the same image is reused across rewards.
					m_RewardImage.transform.localScale = new Vector3(0.8f, 1f, 1f);
					break;
				case (int)PresentDetailModel.Type.Diamond:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Diamond(1));
					m_RewardImage.transform.localScale = Vector3.one;
					break;
				case (int)PresentDetailModel.Type.Gold:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Gold());
					m_RewardImage.transform.localScale = Vector3.one;
					break;
				case (int)PresentDetailModel.Type.Item:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Item(present.ValueId));
					m_RewardImage.transform.localScale = Vector3.one;
					break;
				case (int)PresentDetailModel.Type.Spirit:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Spirit());
					m_RewardImage.transform.localScale = Vector3.one;
					break;
                case (int)PresentDetailModel.Type.GachaTicket:
                    m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.GachaTicket());
                    m_RewardImage.transform.localScale = Vector3.one;
                    break;
                case (int)PresentDetailModel.Type.BuildingIcon:
					m_RewardImage.SetAssetBundleSprite(AssetBundleManager.Icon.Town.BuildingIcon(present.ValueId));
					m_RewardImage.transform.localScale = Vector3.one;
					break;
			}
		}
	}

	public void Awake()
	{
		transform.localScale = new Vector3(1f, 0f, 1f);
	}

	public void Show(LeaguePointRewardModel.Param reward, float delay = 0f)
	{
		// Passing -1 hides the remaining-points text.
		SetData(-1, reward);
		transform.DOScaleY(1f, 0.25f).SetDelay(delay);
	}

	/// <summary>
	/// A ranking reward shows the same way, with its rank range in place of the target points.
	/// </summary>
	public void Show(LeagueRankingRewardModel.Param reward, float delay = 0f)
	{
		// Only the present details and selectable card fields are copied, so the goal text SetData
		// wrote from the default Point is replaced here. RankBegin 4 and RankEnd 10 give "4位～10位";
		// equal ranks give a single "4位".
		Show(new LeaguePointRewardModel.Param { pd = reward.pd, _sct = reward._sct, _sctTxt = reward._sctTxt }, delay);
		m_GoalPoint.text = reward.RankBegin == reward.RankEnd ? string.Format("{0:N0}位", reward.RankBegin)
			: string.Format("{0:N0}位～{1:N0}位", reward.RankBegin, reward.RankEnd);
	}

	/// <summary>
	/// Must run as a coroutine. Each reward holds for 1.25s after its reveal starts, plus 0.7s more
	/// when m_Clear exists, then collapses over 0.25s. Index 0 is handled last and stays open. With
	/// an empty list and a null nextReward, nothing is shown.
	/// </summary>
	public IEnumerator co_GetRewards(int currentPoint, List<LeaguePointRewardModel.Param> rewards, LeaguePointRewardModel.Param nextReward)
	{
		if (rewards.Count > 0)
		{
			for (int i = rewards.Count - 1; i >= 0; i--)
			{
				SetData(currentPoint, rewards[i]);
				Singleton<SoundUtil>.I.CallSE(103);
				transform.DOScaleY(1f, 0.25f);
				yield return new WaitForSeconds(1.25f);
				if (m_Clear != null)
				{
					m_Clear.SetActive(true);
					yield return new WaitForSeconds(0.7f);
					Singleton<SoundUtil>.I.CallSE(108);
				}
				if (i > 0)
				{
					// The wait matches the tween length, so the next SetData swaps the content
					// while the panel is flat.
					transform.DOScaleY(0f, 0.25f);
					yield return new WaitForSeconds(0.25f);
					if (m_Clear != null)
						m_Clear.SetActive(false);
				}
			}
		}
		else
		{
			if (nextReward != null)
			{
				SetData(currentPoint, nextReward);
				Singleton<SoundUtil>.I.CallSE(103);
				transform.DOScaleY(1f, 0.25f);
			}
		}
	}
}
