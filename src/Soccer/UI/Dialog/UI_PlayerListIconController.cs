/*
 * List icon for a player card: UpdateData keeps a copy of the list data and draws the card, and a
 * click while enabled flips the selected mark, reports the card's user id and this icon to the
 * registered callback, then plays the tap sound. The icon starts unselected and unmasked.
 */
using Soccer;
using Soccer.UIScene;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerListIconController : UI_PlayerBaseController
	{
		private PlayerListData mPlayerListData;
		private Action<long, UI_PlayerListIconController> mCallBack;
		public PlayerListData playerListData
		{
			get
			{
				return this.mPlayerListData;
			}
		}
		protected override void Awake()
		{
			base.Awake();
			this.mIsSelectedMarkEnable = true;
			base.SetSeletedMark(false);
			base.SetDisabledMask(false);
		}
		public void SetCallBack(Action<long, UI_PlayerListIconController> callback)
		{
			this.mCallBack = callback;
		}
		public void UpdateData(int user_team_id, PlayerListData data, string uniformPath)
		{
			this.mPlayerListData = new PlayerListData(data);
            base.SetCardIcon(user_team_id, this.mPlayerListData.modelId, this.mPlayerListData.rarity, this.mPlayerListData.cardType, this.mPlayerListData.positionType, this.mPlayerListData.shortName, uniformPath);
		}
		public override void OnPointerClick(PointerEventData eventData)
		{
			if (this.mIsEnable)
			{
				// The new mark state is the inverse of whether the mark is currently shown in the
				// hierarchy.
				base.SetSeletedMark(!this.mSelectedMark.activeInHierarchy);
				if (this.mCallBack != null)
				{
					this.mCallBack(this.mPlayerListData.userCardId, this);
				}
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}
	}
}
