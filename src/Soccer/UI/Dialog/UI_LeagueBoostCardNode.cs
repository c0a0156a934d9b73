/*
 * Fills one league boost card row with the card art, player name, bonus percent and active period,
 * and sends the gacha button to the card's cabinet.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_LeagueBoostCardNode : MonoBehaviour
	{

		[SerializeField]
		Text m_PlayerName;

		[SerializeField]
		Text m_Date;

		[SerializeField]
		Text m_Bonus;

		[SerializeField]
		Image m_CardImage;

		[SerializeField]
		GameObject m_GachaBtn;


		int cabinetId;

		public void SetData(PlayMemberBonusModel.Param data)
		{
			this.cabinetId = data.CabinetId;

			// A negative cabinet id hides the gacha button; zero or higher shows it.
			m_GachaBtn.SetActive(cabinetId >= 0);

			// ToLocalTime treats this unspecified epoch as UTC, so adding StartAt or EndAt seconds
			// gives local wall-clock times.
			var unixEpoc = new DateTime(1970, 1, 1).ToLocalTime();

			m_CardImage.SetAssetBundleSprite(Common.AssetBundleManager.PlayerCard.CardPath(data.CardId));

			m_PlayerName.text = data.Name;

			m_Bonus.text = string.Format("+{0}%", data.LeagueBonusPercent);

			m_Date.text = string.Format("{0} ～ {1}",
			 (unixEpoc + TimeSpan.FromSeconds(data.StartAt)).ToString("yyyy/M/d HH:mm"),
			(unixEpoc + TimeSpan.FromSeconds(data.EndAt)).ToString("yyyy/M/d HH:mm"));
		}

		public void OnClickGachaBtn()
		{
			// A cabinet id of 12, for example, sends "scene:Gacha:12".
			Singleton<Common.ApplicationManager>.I.OnUrlHandling("scene:Gacha:" + this.cabinetId);
		}
	}
}
