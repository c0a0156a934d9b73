/*
 * Fills the captain skill panel with the player and captain skill names, a scrolling list of
 * action skill names with their level, a position icon and good-area markers.
 */
namespace Soccer.UI.Dialog
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_FriendNodeSkill : MonoBehaviour
	{
		[SerializeField]
		private Text m_PlayerName;
		[SerializeField]
		private Text m_CaptainName;
		[SerializeField]
		private UI_LoopScrollFriendSkill m_ActionSkillName;
		[SerializeField]
		private ImageSelector m_PositionSelector;
		[SerializeField]
		private Image[] m_GoodPositions;
		public void SetData(string playerName, string captainSkillName, List<string> actionSkillNames, int actionSkillLv, int position, int goodPos)
		{
			this.m_PlayerName.text = playerName;
			this.m_CaptainName.text = captainSkillName;
			this.m_ActionSkillName.SetScrollTexts(actionSkillLv, actionSkillNames, 0.3f);
			// Position counts from 1 while image indices start at 0: position 3 selects image 2.
			this.m_PositionSelector.SetImage(position - 1);
			for (int i = 0; i < this.m_GoodPositions.Length; i++)
			{
				// goodPos is a bit mask with bit i for marker i, so 5 (binary 101) turns on
				// markers 0 and 2; the shift binds tighter than &.
				this.m_GoodPositions[i].enabled = ((1 << i & goodPos) > 0);
			}
		}
	}
}
