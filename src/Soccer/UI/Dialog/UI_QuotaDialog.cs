/*
 * Shows a quest's clear condition plus a title and a cleared toggle for each sub-mission. Open
 * does nothing, so Init fills the whole view and Close destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.UIScene;
using DG.Tweening;
using Soccer.Common;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_QuotaDialog : UI_DialogAbstract
	{
		
		#region StageSerializeField

#pragma warning disable 649
		[SerializeField]
		private Text mTextClearCondition;

		[SerializeField]
		private List<Text> mTextSubQuestTitleList;

		[SerializeField]
		private List<Toggle> mSubQuestClearIconList;
#pragma warning restore 649
	

		#endregion
		
		public override void Open ()
		{
			
		}
		
		public override void Close()
		{
			
			Destroy(gameObject);
		}
		
		
		public void Init(string clear_condition, List<string> sub_mission_list, List<bool> sub_mission_clear_flg_list)
		{
			mTextClearCondition.text = clear_condition;



			// Titles and flags are matched by index to the serialized lists, so neither input may
			// be longer than its UI list. Extra UI entries keep their previous content.
			for (int i = 0,size = sub_mission_list.Count; i < size; i++)
			{
				mTextSubQuestTitleList[i].text = sub_mission_list[i];
			}

			for (int i = 0,size = sub_mission_clear_flg_list.Count; i < size; i++)
			{
				mSubQuestClearIconList[i].isOn = sub_mission_clear_flg_list[i];
			}

		}
		
	}
}
