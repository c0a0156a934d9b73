/*
 * Fills a friend's player status panel from plain values: name, a "Lv." label, rarity stars, total
 * power, a position image and a row of parameter texts.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Soccer.UI.Dialog
{
	public class UI_FriendNodeStatus : MonoBehaviour
	{
		[SerializeField] Text m_PlayerName;
		[SerializeField] Text m_PlayerLevel;
		[SerializeField] RarityStar m_Rarity;
		[SerializeField] Text m_TotalPower;
		[SerializeField] Text[] m_Parameters;
		[SerializeField] ImageSelector m_Position;

		public void SetData(string playerName, int playerLv, int rarity, int totalPower, int position, int[] parameters)
		{
			m_PlayerName.text = playerName;
			m_PlayerLevel.text = string.Format("Lv.{0}", playerLv);

			m_Rarity.SetRarity(rarity);

			m_TotalPower.text = totalPower.ToString();

			// The position is shifted down by one before it is passed to the selector, so position
			// 1 selects image index 0.
			m_Position.SetImage(position-1);

			// Copies only as many values as both arrays hold. A null parameters array leaves every
			// parameter text unchanged.
			for(int i = 0; i < m_Parameters.Length && parameters != null && i < parameters.Length; ++i)
			{
				m_Parameters[i].text = parameters[i].ToString();
			}
		}
	}
}
