/*
 * Shows one helper entry, friend or NPC, with four switchable detail panels: base info, captain
 * skill, status and trophy. SetFrindNodeData fills the icon, texts, follow icons and all four
 * panels, then fades the node in. ChangeViewMode cycles the active panel behind a vertical flip
 * and can save the choice in PlayerPrefs under "HelperView", which Awake reads back so new nodes
 * open on the same panel. NPC nodes are limited to the captain skill and status panels. A helper
 * id of zero or less leaves the panels unfilled and shows mNoHelperView.
 */
namespace Soccer.UI.Dialog
{
	using Soccer.Common;
	using Soccer.Common.Util;
	using DG.Tweening;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_FriendNode : MonoBehaviour
	{
		/// <summary>
		/// The order matters: ChangeViewMode steps to the next value and wraps to BASE after
		/// TROPHY.
		/// </summary>
		public enum HELPER_VIEW_IDX
		{
			BASE,
			CAPTAIN_SKILL,
			STATUS,
			TROPHY
		}
		private enum FORROW_ICON_IDX
		{
			FORROWING,
			FORROWER,
			CROSS_FORROW
		}
		[SerializeField]
		private Image mPlayerIcon;
		[SerializeField]
		private Text[] mTextLevel;
		[SerializeField]
		private Text[] mTextClubName;
		[SerializeField]
		private ImageSelector[] mForrowIconList;
		[SerializeField]
		private UI_FriendNodeBase m_Base;
		[SerializeField]
		private UI_FriendNodeSkill m_Skill;
		[SerializeField]
		private UI_FriendNodeStatus m_Status;
		[SerializeField]
		private UI_FriendNodeTrophy m_Trophy;
		private GameObject m_BaseObj;
		private GameObject m_SkillObj;
		private GameObject m_StatusObj;
		private GameObject m_TrophyObj;
		[SerializeField]
		private GameObject mNoHelperView;
		public int mHelperId;
		private long mHelperCardId;
		private UI_FriendNode.HELPER_VIEW_IDX mCurrentHelperViewIdx;
		private FriendModel.Param m_data;
		private bool isNPC;
		public Action<int> onSelectedCallBack;
		public Action<FriendModel.Param> onClickPlayerIconCallBack;
		private void Awake()
		{
			// Defaults to BASE when nothing has been saved.
			this.mCurrentHelperViewIdx = (UI_FriendNode.HELPER_VIEW_IDX)PlayerPrefs.GetInt("HelperView", 0);
			this.m_BaseObj = this.m_Base.gameObject;
			this.m_SkillObj = this.m_Skill.gameObject;
			this.m_StatusObj = this.m_Status.gameObject;
			this.m_TrophyObj = this.m_Trophy.gameObject;
		}
		public void SetFrindNodeData(FriendModel.Param data, bool isnpc = false)
		{
			this.m_data = data;
			this.mHelperId = this.m_data.userCommon.Id;
			this.mHelperCardId = this.m_data.UserCardId;
			this.isNPC = isnpc;
			// The icon takes no clicks unless a real helper is set below.
			this.mPlayerIcon.raycastTarget = false;
			if (this.isNPC)
			{
				// NPCs never show the base or trophy panel, so either starting value falls back to
				// captain skill.
				if (this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.BASE || this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.TROPHY)
				{
					this.mCurrentHelperViewIdx = UI_FriendNode.HELPER_VIEW_IDX.CAPTAIN_SKILL;
				}
			}
			if (this.mHelperId > 0)
			{
				// The view is refreshed once at the end of this block and again when the callback
				// delivers the sprite; the icon stays hidden on the trophy panel.
				this.mPlayerIcon.SetAssetBundleSpriteWithCallback(AssetBundleManager.PlayerCard.CardPath(this.m_data.userCardStatusTotal.CardId, false), delegate(Sprite sp)
				{
					if (this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.TROPHY)
					{
						this.mPlayerIcon.enabled = false;
					}
					this.UpdateView();
				});
				this.mPlayerIcon.raycastTarget = true;
				for (int i = 0; i < this.mTextLevel.Length; i++)
				{
					this.mTextLevel[i].text = this.m_data.userCommon.Level.ToString();
				}
				for (int j = 0; j < this.mTextClubName.Length; j++)
				{
					this.mTextClubName[j].text = this.m_data.userCommon.Name;
				}
				for (int k = 0; k < this.mForrowIconList.Length; k++)
				{
					this.mForrowIconList[k].SetImage((int)this.m_data.FollowStatus);
				}
				// Guarantees the skill panel at least one entry: a missing or empty list gets the
				// single actionSkillName, and the list is filled in on data.
				if (data.actionSkillNames == null)
				{
					data.actionSkillNames = new List<string>();
				}
				if (data.actionSkillNames.Count == 0)
				{
					data.actionSkillNames.Add(data.actionSkillName);
				}
				this.m_Base.SetData(this.m_data.userCommon.UserName, this.m_data.userCommon.LoginAt, this.m_data.userCommon.AppealComment);
				// ActionSkillLv is passed plus one, so a stored 0 is shown as level 1.
				this.m_Skill.SetData(this.m_data.person.Name, this.m_data.leaderSkillName, data.actionSkillNames, this.m_data.userCardStatusTotal.ActionSkillLv + 1, this.m_data.person.Position, this.m_data.card.GoodArea);
				this.m_Status.SetData(this.m_data.person.Name, this.m_data.userCardStatusTotal.Level, this.m_data.card.Rarity, this.m_data.userCardStatusTotal.GetTotalPower(), this.m_data.person.Position, this.m_data.userCardStatusTotal.GetParameterList().ToArray());
				this.m_Trophy.SetData(data.UserId, data.userCommon.AppealTrophyId, data.trophy);
				this.UpdateView();
			}
			this.mNoHelperView.SetActive(this.mHelperId <= 0);
			CanvasGroup cg = base.GetComponent<CanvasGroup>();
			// On every call, empty slots included, the node's CanvasGroup fades from 0 to 1 over
			// 0.5 s; this object needs a CanvasGroup.
			DOTween.To(delegate(float value)
			{
				cg.alpha = value;
			}, 0f, 1f, 0.5f);
		}
		/// <summary>
		/// With follow true, None becomes Follow and Followed becomes Mutual; with false, Follow
		/// becomes None and Mutual becomes Followed. Any other status stays as it is, so repeating
		/// a call changes nothing. The icons are then redrawn with the status's integer value as
		/// the image index.
		/// </summary>
		public void ChangeFollowState(bool follow)
		{
			if (follow)
			{
				switch (this.m_data.FollowStatus)
				{
				case UserFriendModel.FollowStatus.None:
					this.m_data.FollowStatus = UserFriendModel.FollowStatus.Follow;
					break;
				case UserFriendModel.FollowStatus.Followed:
					this.m_data.FollowStatus = UserFriendModel.FollowStatus.Mutual;
					break;
				}
			}
			else
			{
				switch (this.m_data.FollowStatus)
				{
				case UserFriendModel.FollowStatus.Follow:
					this.m_data.FollowStatus = UserFriendModel.FollowStatus.None;
					break;
				case UserFriendModel.FollowStatus.Mutual:
					this.m_data.FollowStatus = UserFriendModel.FollowStatus.Followed;
					break;
				}
			}
			for (int i = 0; i < this.mForrowIconList.Length; i++)
			{
				this.mForrowIconList[i].SetImage((int)this.m_data.FollowStatus);
			}
		}
		public void ChangeViewMode(bool idxSave = false)
		{
			if (this.mHelperId > 0)
			{
				this.mCurrentHelperViewIdx += 1;
				if (this.mCurrentHelperViewIdx > UI_FriendNode.HELPER_VIEW_IDX.TROPHY)
				{
					this.mCurrentHelperViewIdx = UI_FriendNode.HELPER_VIEW_IDX.BASE;
				}
				// Worked step for an NPC: STATUS advances to TROPHY, which is replaced by
				// CAPTAIN_SKILL, so NPCs alternate between captain skill and status.
				if (this.isNPC)
				{
					if (this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.BASE || this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.TROPHY)
					{
						this.mCurrentHelperViewIdx = UI_FriendNode.HELPER_VIEW_IDX.CAPTAIN_SKILL;
					}
				}
				// The node squashes to zero height in 0.15 s and the panels swap at that moment;
				// the second tween, delayed by 0.15 s, grows it back, so the swap happens while
				// the node is flat.
				base.transform.DOScaleY(0f, 0.15f).OnComplete(delegate
				{
					this.UpdateView();
				});
				base.transform.DOScaleY(1f, 0.15f).SetDelay(0.15f);
				// Saved only when asked; a save from an NPC node stores captain skill or status.
				if (idxSave)
				{
					PlayerPrefs.SetInt("HelperView", (int)this.mCurrentHelperViewIdx);
				}
			}
		}
		/// <summary>
		/// Exactly one panel is active, and the player icon is hidden only on the trophy panel.
		/// </summary>
		private void UpdateView()
		{
			this.m_BaseObj.SetActive(this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.BASE);
			this.m_SkillObj.SetActive(this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.CAPTAIN_SKILL);
			this.m_StatusObj.SetActive(this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.STATUS);
			this.m_TrophyObj.SetActive(this.mCurrentHelperViewIdx == UI_FriendNode.HELPER_VIEW_IDX.TROPHY);
			this.mPlayerIcon.enabled = (this.mCurrentHelperViewIdx != UI_FriendNode.HELPER_VIEW_IDX.TROPHY);
		}
		public void OnClickItem()
		{
			Soccer.Common.Util.Action.Call<int>(this.onSelectedCallBack, this.mHelperId);
		}
		public void OnPlayerIconClick()
		{
			UI_PlayerStatusDialog mPlayerDetailDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog(), true);
			// The detail dialog closes itself when its back callback runs.
			mPlayerDetailDialog.onBackCallBack = delegate()
			{
				mPlayerDetailDialog.Close();
			};
			mPlayerDetailDialog.Init(UI_PlayerListDialog.CALL_TYPE.FRIEND, this.m_data.userCommon.Id, this.m_data.userCardStatusTotal.Id, null);
		}
		public void OnClickMatch()
		{
			UI_FriendEnemyFormation.ShowMatchDialog(this.m_data.UserId, DataManager.MatchType.FriendMatchNotTown);
		}
	}
}
