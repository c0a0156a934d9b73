/*
 * Card icon in the training member selection that can be dragged onto a member zone. UpdateData
 * stores the team id and player data and draws the card. During a drag, a separate dragging icon
 * (set through SetDraggingIconObj) follows the pointer. basePlayerIcon gets a focus highlight
 * while the drag lasts. The drop zone flags are set from outside. OnEndDrag reads them: a drop
 * onto the zone masks the base icon, and dragging a member copy out of the zone unmasks the base
 * icon, reports the card id and destroys the copy. basePlayerIcon and the dragging icon must both
 * be set before any drag while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	public class UI_TrainingPlayerController : UI_PlayerBaseController, IDragHandler, IEndDragHandler, IEventSystemHandler, IBeginDragHandler
	{
		private int mUserTeamId;
		private Soccer.UIScene.DeckPlayerData mPlayerData;
		private UI_TrainingPlayerController mDeckPlayer;
		private UnityEngine.GameObject mDraggingIcon;
		public System.Action<int, long> onClickCallBack;
		public System.Action<long> onRemoveMemberZoneCallBack;
		/// <summary>
		/// The icon in the source list that this one stands for; UpdateData sets it to this icon
		/// itself when is_base is true.
		/// </summary>
		public Soccer.UI.Dialog.UI_TrainingPlayerController basePlayerIcon
		{
			get;
			set;
		}
		public UnityEngine.GameObject draggingIcon
		{
			get
			{
				return this.mDraggingIcon;
			}
		}
		public int userTeamId
		{
			get
			{
				return this.mUserTeamId;
			}
		}
		public Soccer.UIScene.DeckPlayerData playerData
		{
			get
			{
				return this.mPlayerData;
			}
		}
		/// <summary>
		/// Set from outside when the drag is released over the member zone; OnEndDrag reads it and
		/// clears it.
		/// </summary>
		public bool isDropTrainingMemberZone
		{
			get;
			set;
		}
		/// <summary>
		/// Marks an icon already placed in the member zone; on a base icon, it is cleared when its
		/// member copy is dragged out.
		/// </summary>
		public bool isTrainingMember
		{
			get;
			set;
		}
		public bool isEnable
		{
			get
			{
				return this.mIsEnable;
			}
		}
		/// <summary>
		/// Set from outside; a zone drop promotes the icon only when this is true, and the
		/// promotion clears it.
		/// </summary>
		public bool isAddedMember
		{
			get;
			set;
		}
		public void UpdateData(int user_team_id, Soccer.UIScene.DeckPlayerData data, bool is_base = false)
		{
			this.mUserTeamId = user_team_id;
			this.mPlayerData = new Soccer.UIScene.DeckPlayerData(data);
			if (is_base)
			{
				this.basePlayerIcon = this;
			}
			// The uniform path comes from the data argument, while every other card field comes
			// from the stored mPlayerData.
			base.SetCardIcon(this.mUserTeamId, this.mPlayerData.modelId, this.mPlayerData.rarity, this.mPlayerData.cardType, this.mPlayerData.positionType, this.mPlayerData.shortName, data.uniformPath);
			base.EnableName();
		}
		public void SetDraggingIconObj(UnityEngine.GameObject go)
		{
			this.mDraggingIcon = go;
		}
		public override void OnPointerClick(PointerEventData eventData)
		{
			// A click reports the player's userId and userCardId.
			Soccer.Common.Util.Action.Call<int, long>(this.onClickCallBack, this.mPlayerData.userId, this.mPlayerData.userCardId);
		}
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!this.mIsEnable)
			{
				return;
			}
			Singleton<SoundUtil>.I.CallSE(105);
			this.basePlayerIcon.ChangeShowForcus(true);
			this.mDraggingIcon.SetActive(true);
			this.mDraggingIcon.GetComponent<UI_PlayerBaseController>().SetCardIcon(this.mUserTeamId, this.mPlayerData.modelId, this.mPlayerData.rarity, this.mPlayerData.cardType, this.mPlayerData.positionType, this.mPlayerData.shortName, this.mPlayerData.uniformPath);
			Vector3 worldPoint = Vector3.zero;
			// Converts the pointer's screen position to a world point on this icon's rectangle
			// plane, as seen by mUICamera.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(this.mTransform, eventData.position, this.mUICamera, out worldPoint);
			this.mDraggingIcon.transform.position = worldPoint;
		}
		public void OnDrag(PointerEventData eventData)
		{
			if (!this.mIsEnable)
			{
				return;
			}
			Vector3 worldPoint = Vector3.zero;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(this.mTransform, eventData.position, this.mUICamera, out worldPoint);
			// The floating copy is hidden while the pointer is still over the original icon, so
			// the card is not drawn twice.
			if (eventData.hovered.Contains(base.gameObject))
			{
				this.mDraggingIcon.SetActive(false);
			}
			else
			{
				this.mDraggingIcon.SetActive(true);
				this.mDraggingIcon.transform.position = worldPoint;
			}
		}
		public void OnEndDrag(PointerEventData eventData)
		{
			if (!this.mIsEnable)
			{
				return;
			}
			Singleton<SoundUtil>.I.CallSE(106);
			this.basePlayerIcon.ChangeShowForcus(false);
			this.mDraggingIcon.SetActive(false);
			// The flag is cleared at once so the next drag starts unset. Only an icon not yet a
			// member, with isAddedMember set, is promoted; its base icon is then masked.
			if (this.isDropTrainingMemberZone)
			{
				this.isDropTrainingMemberZone = false;
				if (!this.isTrainingMember && this.isAddedMember)
				{
					this.basePlayerIcon.SetDisabledMask(true);
					this.isTrainingMember = true;
					this.isAddedMember = false;
				}
			}
			else
			{
				// A release outside the zone removes only a member copy. The base icon is unmasked
				// and marked as no longer a member, the card id is reported, and the copy destroys
				// itself.
				if (this.isTrainingMember)
				{
					this.basePlayerIcon.SetDisabledMask(false);
					this.basePlayerIcon.isTrainingMember = false;
					Soccer.Common.Util.Action.CallOnce<long>(ref this.onRemoveMemberZoneCallBack, this.playerData.userCardId);
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
	}
}
