/*
 * Fills one league player ranking row with the card art, name, position, rarity stars, rank number
 * and points, giving the top three ranks their own background and header.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

public class UI_LeaguePlayerRankingNode : MonoBehaviour
{

	[SerializeField]
	Image m_CardImage;

	[SerializeField]
	Text m_PlayerName;

	[SerializeField]
	ImageSelector m_BG;

	[SerializeField]
	ImageSelector m_Header;

	[SerializeField]
	ImageSelector m_Position;

	[SerializeField]
	UI_RankNumber m_Rank;

	[SerializeField]
	RarityStar m_Star;

	[SerializeField]
	Text m_Point;

	public void SetData(CardModel.Param card, PersonModel.Param person, int rank, Int64 point)
	{
		m_CardImage.SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(card.Id));
		m_PlayerName.text = person.Name;
		// Ranks 1 to 3 use their own image index; every other rank, including zero or a negative
		// value, uses index 0.
		if (rank >= 1 && rank <= 3)
		{
			m_BG.SetImage(rank);
			m_Header.SetImage(rank);
		}
		else
		{
			m_BG.SetImage(0);
			m_Header.SetImage(0);
		}
		m_Rank.SetRank(rank);
		// Position goes in unshifted, unlike in UI_LeaguePlayerDetail.
		m_Position.SetImage(person.Position);
		m_Star.SetRarity(card.Rarity);
		m_Point.text = string.Format("{0}pt", point.ToString("N0"));
	}
}
