/*
 * Player detail panel. Show resolves the card's skill names and then calls SetData. SetData
 * displays the card either as a sprite or, for legend cards, through a LegendCameraController
 * view. Hide fades the panel out and then invokes the stored hide callback. The panel owns the
 * legend view: it is destroyed on each new SetData, on Hide and on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_LeaguePlayerDetail : MonoBehaviour
	{

		private CanvasGroup _cg;
		/// <summary>
		/// The CanvasGroup is fetched lazily on first use and cached.
		/// </summary>
		private CanvasGroup CG { get { if (_cg == null) { _cg = GetComponent<CanvasGroup>(); } return _cg; } }

		[SerializeField]
		Image m_CardImage;

		[SerializeField]
		Text m_PlayerName;

		[SerializeField]
		ImageSelector m_Position;

		[SerializeField]
		RarityStar m_Rarity;

		[SerializeField]
		Text m_Point;

		[SerializeField]
		UI_LoopScrollSkillname m_SkillName;

		LegendCameraController m_legend;

		Action onHide;

		public void Show(long point, CardModel.Param card, PersonModel.Param person, Dictionary<int, ActionSkillModel.Param> skills, Dictionary<int, ActionSkillDangleModel.Param> skillDangles, Action hide)
		{
			List<string> temp = new List<string>();
			// A dangle entry takes priority and expands to several skill ids, skipping any id that
			// has no skill. Otherwise the card's single skill is used if present; if neither
			// exists, the list stays empty.
			if (skillDangles.ContainsKey(card.ActionSkillId))
			{
				ActionSkillDangleModel.Param data = skillDangles[card.ActionSkillId];
				for (int i = 0; i < data.SkillIdList.Count; i++)
				{
					if (skills.ContainsKey(data.SkillIdList[i]))
					{
						temp.Add(skills[data.SkillIdList[i]].Name);
					}
				}
			}
			else if (skills.ContainsKey(card.ActionSkillId))
			{
				temp.Add(skills[card.ActionSkillId].Name);
			}

			onHide = hide;

			this.gameObject.SetActive(true);
			// A card with CardType 1 is shown as a legend.
			this.SetData(card.Id, person.Name, person.Position, card.Rarity, point, temp, (card.CardType == 1));
		}

		public void Hide()
		{
			if (m_legend != null)
			{
				Destroy(m_legend.gameObject);
				m_legend = null;
			}

			// Alpha is forced to 1 so the fade always starts fully visible, even if the fade-in
			// was still running.
			CG.alpha = 1f;

			CG.DOFade(0, 0.3f).OnComplete(() => {
				this.gameObject.SetActive(false);
				Soccer.Common.Util.Action.CallOnce(ref onHide);
			});
		}

		private void OnDestroy()
		{
			if (m_legend != null)
			{
				Destroy(m_legend.gameObject);
				m_legend = null;
			}
		}



		public void SetData(int cardId, string playername, int position, int rarity, long point, List<string> skillname, bool isLegend)
		{

			if (m_legend != null)
			{
				Destroy(m_legend.gameObject);
				m_legend = null;
			}

			if (isLegend)
			{
				// Hidden for legend cards; re-enabled below for a normal card shown after a
				// legend one.
				m_CardImage.enabled = false;
				m_legend = LegendCameraController.Create(cardId, new Vector2(0, 60f), 3.3f, 42f, 1, "Normal");
			}
			else
			{
				m_CardImage.enabled = true;
				m_CardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(cardId, true));
			}

			m_PlayerName.text = playername;
			// Position arrives 1-based here and is shifted to the selector's 0-based index;
			// UI_LeaguePlayerRankingNode passes person.Position without shifting it.
			m_Position.SetImage(position - 1);
			m_Rarity.SetRarity(rarity);
			// N0 adds group separators, so 12345 shows as "12,345pt" under an English culture.
			m_Point.text = string.Format("{0:N0}pt", point);

			m_SkillName.SetScrollTexts(skillname, 0.3f);


			// Every SetData restarts the fade-in from transparent.
			CG.alpha = 0;
			CG.DOFade(1, 0.3f);
		}

	}
}
