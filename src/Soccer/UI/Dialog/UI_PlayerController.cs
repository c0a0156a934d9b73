/*
 * Drives one player icon on the formation screen: it turns a player's field position, stored as a
 * 0 to 1 rate of fieldRect, into anchored pixels, or pins the icon to a fixed bench, friend or
 * set-play slot instead. Pointer events run a press, drag and release cycle: OnPointerDown marks
 * the press, OnBeginDrag records where the icon started and notifies organizeCtrl and trayCtrl,
 * OnDrag follows the pointer, and EndDragExecution restores input and visuals. Swaps between icons
 * go through ChangePlayerData and SetSetPosition. A tap with little movement runs the click
 * callback, which by default cycles the stat shown under the icon.
 */
using indigo.SoundManager;
using Soccer;
using Soccer.Common;
using Soccer.UIScene;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerController : UI_PlayerBaseController, IPointerDownHandler, IDragHandler, IPointerUpHandler, IEndDragHandler, IBeginDragHandler
	{
		/// <summary>
		/// Slot an icon can be pinned to instead of the field; its integer value (0 to 3) also
		/// multiplies SET_PLAYER_POSITION_SPACE to place the slot horizontally. NONE means the icon
		/// sits on the field or bench and can be dragged.
		/// </summary>
		public enum SETPOSITION_TYPE
		{
			NONE = -1,
			LEADER,
			CORNER_KICKER,
			FREE_KICKER,
			PENALTY_KICKER,

			// セットプレー枠の先頭（キャプテン）
			SETPLAY_CAPTAIN = LEADER,
			/// <summary>
			/// Also an alias of LEADER with value 0, so it maps to the same first slot at zero
			/// horizontal step.
			/// </summary>
			SETPLAY_0 = LEADER,
		}

		/// <summary>
		/// Run by OnPointerClick on a tap; Awake points it at ChangeStatusDisp and SetCallBack
		/// replaces it.
		/// </summary>
		private Action<UI_PlayerController> mClickCallBack;
		private UI_PlayerController.SETPOSITION_TYPE mSetpositionType;
		/// <summary>
		/// Pixel layout for bench icons: index 11 sits at the base x and each later index moves
		/// BENCH_PLAYER_POSITION_SPACE further, while BENCH_PLAYER_POSITION_OFFSET is added only
		/// when isOfst is 1.
		/// </summary>
		private readonly Vector2 BENCH_PLAYER_POSITION_BASE = new Vector2(380f, -625f);
		private readonly Vector2 BENCH_PLAYER_POSITION_OFFSET = new Vector2(-53f, 15f);
		private readonly float BENCH_PLAYER_POSITION_SPACE = -95f;
		private readonly Vector2 FRIEND_PLAYER_POSITION = new Vector2(0f, -625f);
		private readonly Vector2 LEADER_PLAYER_POSITION = new Vector2(100f, 121f);
		private readonly Vector2 LEADER_PLAYER_POSITION_OFFSET = new Vector2(-82f, -5f);
		/// <summary>
		/// Seconds after OnPointerDown during which OnDrag ignores movement, so a short tap does
		/// not shift the icon.
		/// </summary>
		private readonly float MOVE_WAIT = 0.1f;
		/// <summary>
		/// Horizontal pixel step between set-play slots; the two sizes below are the icon edge
		/// lengths used by the collision tests, ICON_SIZE for field icons and SETPLAY_ICON_SIZE
		/// otherwise.
		/// </summary>
		private readonly float SET_PLAYER_POSITION_SPACE = 104f;
		private readonly float ICON_SIZE = 40f;
		private readonly float SETPLAY_ICON_SIZE = 80f;
		private int mUserTeamId;
		private float mBeginTime;
		public int currentDispId;
		/// <summary>
		/// Used as a 0 or 1 multiplier that switches the bench and set-play offset vectors on; only
		/// SetOffset changes it, to 1.
		/// </summary>
		private int isOfst;
		/// <summary>
		/// True while the 0.2 s move tween started by SetPosition runs; while set, pointer down and
		/// up reactions are skipped and OnPointerLongPress returns true at once.
		/// </summary>
		private bool isMove;
		public UI_PlayerController.SETPOSITION_TYPE setPositionType
		{
			get
			{
				return this.mSetpositionType;
			}
		}
		public DeckPlayerData playerData
		{
			get;
			private set;
		}
		/// <summary>
		/// Anchored pixel position captured at drag start, restored by ResetPosition for bench or
		/// tray icons and by EndDragExecution after a member change.
		/// </summary>
		public Vector3 prePosition
		{
			get;
			private set;
		}
		/// <summary>
		/// Position rate at drag start, the rate counterpart of prePosition.
		/// </summary>
		public Vector3 prePositionRate
		{
			get;
			private set;
		}
		/// <summary>
		/// Anchored position the icon was last dragged to; OnDrag refreshes it on each accepted
		/// move.
		/// </summary>
		public Vector3 dropPosition
		{
			get;
			set;
		}
		public bool isDraggable
		{
			get;
			set;
		}
		public bool isReaction
		{
			get;
			set;
		}
		public bool isDragging
		{
			get;
			set;
		}
		public bool isTray
		{
			get
			{
				return this.playerData.isTray;
			}
		}
		public bool isBench
		{
			get
			{
				return this.playerData.isBench;
			}
		}
		public bool isGoalKeeper
		{
			get
			{
				return this.playerData.isGoalKeeper;
			}
		}
		public bool isHelper
		{
			get
			{
				return this.playerData.isHelper;
			}
		}
		/// <summary>
		/// Field area in pixels; its width and height convert rates into anchored coordinates, with
		/// y negated so rate 0 maps to y 0 and rate 1 to minus the height.
		/// </summary>
		public Rect fieldRect
		{
			get;
			set;
		}
		/// <summary>
		/// Extra pixel shift added to both bench and friend slot positions.
		/// </summary>
		public Vector2 benchOffset
		{
			get;
			set;
		}
		public Rect outFieldRect
		{
			get;
			set;
		}
		public bool isPositionChange
		{
			get;
			set;
		}
		/// <summary>
		/// Read by EndDragExecution: when true, the icon snaps back to prePosition and the flag is
		/// cleared.
		/// </summary>
		public bool isMemberChange
		{
			get;
			set;
		}
		public UI_PositionGridController posgridCtrl
		{
			get;
			set;
		}
		public UI_OrganizeOperation organizeCtrl
		{
			get;
			set;
		}
		public UI_TrayOperation trayCtrl
		{
			get;
			set;
		}
		/// <summary>
		/// Index passed to InitData; for bench icons, values below 15 pick a spot on the bench row
		/// and 15 or more the friend slot.
		/// </summary>
		public int ctrlIdx
		{
			get;
			private set;
		}
		/// <summary>
		/// Raised by every OnPointerDown and cleared by OnPointerLongPress; drag begin and drag
		/// move do nothing while it is false.
		/// </summary>
		public bool isActiveFocus
		{
			get;
			set;
		}
        /// <summary>
        /// Press point converted by CalcRate, compared with the release or long-press point to tell
        /// a tap from a drag.
        /// </summary>
        private Vector2 mPickPosition;
		/// <summary>
		/// Starts the icon inert: not draggable, not dragging, in no set-play slot, and with taps
		/// cycling the status text.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			this.isDraggable = false;
			this.isReaction = true;
			this.isDragging = false;
			this.isMove = false;
			this.mSetpositionType = UI_PlayerController.SETPOSITION_TYPE.NONE;
			this.benchOffset = Vector2.zero;
			this.mClickCallBack = new Action<UI_PlayerController>(this.ChangeStatusDisp);
		}
		public void SetOffset()
		{
			this.isOfst = 1;
		}
		public void SetCallBack(Action<UI_PlayerController> click_callback)
		{
			this.mClickCallBack = click_callback;
		}
		/// <summary>
		/// Euclidean distance between the two players' position rates, not pixels; for (0.2, 0.5)
		/// and (0.5, 0.9) it is 0.5.
		/// </summary>
		public float CalcDistance(UI_PlayerController other)
		{
			return (this.playerData.position - other.playerData.position).magnitude;
		}
		/// <summary>
		/// Axis-aligned box overlap on the icons' anchored pixels. Boxes are ICON_SIZE wide only
		/// when the other icon has no set-play slot and neither is on the bench; otherwise the
		/// larger SETPLAY_ICON_SIZE applies. Example: this at (100, -200) and other at (130, -180)
		/// differ by 30 and 20, both under 40, so they collide.
		/// </summary>
		public bool IsCollidePixel(UI_PlayerController other)
		{
			Vector2 anchoredPosition = base.gameObject.GetComponent<RectTransform>().anchoredPosition;
			Vector2 anchoredPosition2 = other.gameObject.GetComponent<RectTransform>().anchoredPosition;
			if (other.mSetpositionType == UI_PlayerController.SETPOSITION_TYPE.NONE && !this.isBench && !other.isBench)
			{
				if (anchoredPosition.x + this.ICON_SIZE > anchoredPosition2.x && anchoredPosition.x < anchoredPosition2.x + this.ICON_SIZE && anchoredPosition.y < anchoredPosition2.y + this.ICON_SIZE && anchoredPosition.y + this.ICON_SIZE > anchoredPosition2.y)
				{
					return true;
				}
			}
			else if (anchoredPosition.x + this.SETPLAY_ICON_SIZE > anchoredPosition2.x && anchoredPosition.x < anchoredPosition2.x + this.SETPLAY_ICON_SIZE && anchoredPosition.y < anchoredPosition2.y + this.SETPLAY_ICON_SIZE && anchoredPosition.y + this.SETPLAY_ICON_SIZE > anchoredPosition2.y)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same overlap test in rate space: ICON_SIZE is divided by the field size, so on an
		/// 800-pixel-wide field the box is 0.05 wide. It uses stored playerData rates, not where a
		/// running tween currently draws the icon.
		/// </summary>
		public bool IsCollide(UI_PlayerController other)
		{
			float rateWidth = this.ICON_SIZE / this.fieldRect.width;
			float rateHeight = this.ICON_SIZE / this.fieldRect.height;
			Vector2 position = this.playerData.position;
			Vector2 otherPosition = other.playerData.position;
			return position.x + rateWidth > otherPosition.x && position.x < otherPosition.x + rateWidth && position.y < otherPosition.y + rateHeight && position.y + rateHeight > otherPosition.y;
		}
		public void SetPrePositionRate()
		{
			this.SetPosition(this.prePositionRate);
		}
		/// <summary>
		/// Places the icon immediately with no tween, by the same rules SetPosition uses, except
		/// that SetPosition animates ordinary field players. Set-play slots and bench icons ignore
		/// position_rate.
		/// </summary>
		public void SetPositionNI(Vector2 position_rate)
		{
			if (this.mSetpositionType != UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				// Example: PENALTY_KICKER (3) with isOfst 0 lands at (100 + 104 * 3, 121) = (412,
				// 121); with isOfst 1 the offset gives (330, 116).
				this.mTransform.anchoredPosition = new Vector2(this.LEADER_PLAYER_POSITION_OFFSET.x * this.isOfst + this.LEADER_PLAYER_POSITION.x + this.SET_PLAYER_POSITION_SPACE * (float)this.mSetpositionType, this.LEADER_PLAYER_POSITION_OFFSET.y * this.isOfst + this.LEADER_PLAYER_POSITION.y);
				return;
			}
			if (!this.isBench)
			{
				if (this.isGoalKeeper)
				{
					Vector2 goalRate = new Vector2(0.5f, 1f);
					// A goalkeeper within 0.1 of (0.5, 1) is snapped onto the goal spot, drawn a
					// further 0.06 of the field height down; on a 600x800 field that is (300,
					// -848).
					if ((goalRate - position_rate).magnitude < 0.1f)
					{
						this.mTransform.anchoredPosition = new Vector2(goalRate.x * this.fieldRect.width, (goalRate.y + 0.06f) * -this.fieldRect.height);
						this.playerData.position = goalRate;
						return;
					}
					// Farther away, the icon is drawn at the given rate while the stored position
					// is still set to the goal rate.
					this.mTransform.anchoredPosition = new Vector2(position_rate.x * this.fieldRect.width, position_rate.y * -this.fieldRect.height);
					this.playerData.position = goalRate;
					return;
				}
				else
				{
					// Rates map straight to pixels: (0.25, 0.5) on a 600x800 field gives (150,
					// -400).
					this.mTransform.anchoredPosition = new Vector2(position_rate.x * this.fieldRect.width, position_rate.y * -this.fieldRect.height);
					this.playerData.position = position_rate;
					return;
				}
			}
			else
			{
				// Bench slots step left by 95 pixels per index past 11: ctrlIdx 13 with isOfst 0
				// and no benchOffset gives x = 380 - 190 = 190, y = -625.
				if (this.ctrlIdx < 15)
				{
					this.mTransform.anchoredPosition = new Vector2(this.BENCH_PLAYER_POSITION_OFFSET.x * this.isOfst + this.benchOffset.x + this.BENCH_PLAYER_POSITION_BASE.x + (this.ctrlIdx - 11) * this.BENCH_PLAYER_POSITION_SPACE, this.BENCH_PLAYER_POSITION_OFFSET.y * this.isOfst + this.benchOffset.y + this.BENCH_PLAYER_POSITION_BASE.y);
				}
				else
				{
					this.mTransform.anchoredPosition = new Vector2(this.BENCH_PLAYER_POSITION_OFFSET.x * this.isOfst + this.benchOffset.x + this.FRIEND_PLAYER_POSITION.x, this.BENCH_PLAYER_POSITION_OFFSET.y * this.isOfst + this.benchOffset.y + this.FRIEND_PLAYER_POSITION.y);
				}
				// Bench players keep a zero position rate rather than a field spot.
				this.playerData.position = Vector2.zero;
				return;
			}
		}
		/// <summary>
		/// Returns the goalkeeper to the goal spot, tweening over 0.5 s when its stored rate is
		/// more than 0.1 away and snapping otherwise; the stored rate becomes (0.5, 1) at once,
		/// before any tween ends.
		/// </summary>
		public void SetGKPosition()
		{
			Vector2 goalRate = new Vector2(0.5f, 1f);
			if ((this.playerData.position - goalRate).magnitude > 0.1f)
			{
				this.mTransform.DOAnchorPos(new Vector2(goalRate.x * this.fieldRect.width, (goalRate.y + 0.06f) * -this.fieldRect.height), 0.5f, false);
			}
			else
			{
				this.mTransform.anchoredPosition = new Vector2(goalRate.x * this.fieldRect.width, (goalRate.y + 0.06f) * -this.fieldRect.height);
			}
			this.playerData.position = goalRate;
		}
		/// <summary>
		/// Shows "Lv:" and the level on the child named Level when it has a Text component, and
		/// hides the child when it has none.
		/// </summary>
		public void SetLevel(int level)
		{
			GameObject levelObj = base.transform.FindChild("Level").gameObject;
			if (null != levelObj)
			{
				Text levelText = levelObj.GetComponent<Text>();
				if (null != levelText)
				{
					levelObj.SetActive(true);
					levelText.text = string.Format("Lv:{0}", level);
				}
				else
				{
					levelObj.SetActive(false);
				}
			}
			else
			{
				levelObj.SetActive(false);
			}
		}
		/// <summary>
		/// Passes the count to the RarityStar on the LimitBreak child and shows it, hiding the
		/// child when that component is absent.
		/// </summary>
		public void SetLimitBreak(int limitBreakCount)
		{
			GameObject limitBreakObj = base.transform.FindChild("LimitBreak").gameObject;
			if (null != limitBreakObj)
			{
				RarityStar stars = limitBreakObj.GetComponent<RarityStar>();
				if (null != stars)
				{
					stars.SetRarityObj(limitBreakCount);
					limitBreakObj.SetActive(true);
				}
				else
				{
					limitBreakObj.SetActive(false);
				}
			}
			else
			{
				limitBreakObj.SetActive(false);
			}
		}
		/// <summary>
		/// Shows the IcnHelper child only for helper players and hides it for all others.
		/// </summary>
		public void CheckHelper()
		{
			if (this.isHelper)
			{
				Image icon = base.transform.FindChild("IcnHelper").GetComponent<Image>();
				icon.gameObject.SetActive(true);
				return;
			}
			Image helperIcon = base.transform.FindChild("IcnHelper").GetComponent<Image>();
			helperIcon.gameObject.SetActive(false);
		}
		public void SetCaptain()
		{
			Image icon = base.transform.FindChild("IcnCaptain").GetComponent<Image>();
			icon.gameObject.SetActive(true);
		}
		public void DisableCaptain()
		{
			Image icon = base.transform.FindChild("IcnCaptain").GetComponent<Image>();
			icon.gameObject.SetActive(false);
		}
		public void SetAwaken()
		{
			Image icon = base.transform.FindChild("IcnAwaken").GetComponent<Image>();
			icon.gameObject.SetActive(true);
		}
		public void DisableAwaken()
		{
			Image icon = base.transform.FindChild("IcnAwaken").GetComponent<Image>();
			icon.gameObject.SetActive(false);
		}
		/// <summary>
		/// Main placement routine. Set-play slots and bench icons jump to fixed pixel spots, and
		/// goalkeepers follow the goal-spot rule. Other field players tween there over 0.2 s with
		/// isMove raised until the tween completes. playerData.position is updated right away, not
		/// when the tween ends.
		/// </summary>
		public void SetPosition(Vector2 position_rate)
		{
			if (this.mSetpositionType != UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				this.mTransform.anchoredPosition = new Vector2(this.LEADER_PLAYER_POSITION_OFFSET.x * this.isOfst + this.LEADER_PLAYER_POSITION.x + this.SET_PLAYER_POSITION_SPACE * (float)this.mSetpositionType, this.LEADER_PLAYER_POSITION_OFFSET.y * this.isOfst + this.LEADER_PLAYER_POSITION.y);
				return;
			}
			if (!this.isBench)
			{
				if (this.isGoalKeeper)
				{
					Vector2 goalRate = new Vector2(0.5f, 1f);
					if ((goalRate - position_rate).magnitude < 0.1f)
					{
						this.mTransform.anchoredPosition = new Vector2(goalRate.x * this.fieldRect.width, (goalRate.y + 0.06f) * -this.fieldRect.height);
						this.playerData.position = goalRate;
						return;
					}
					this.mTransform.anchoredPosition = new Vector2(position_rate.x * this.fieldRect.width, position_rate.y * -this.fieldRect.height);
					this.playerData.position = goalRate;
					return;
				}
				else
				{
					this.isMove = true;
					this.mTransform.DOAnchorPos(new Vector2(position_rate.x * this.fieldRect.width, position_rate.y * -this.fieldRect.height), 0.2f, false).OnComplete(delegate
					{
						this.isMove = false;
					});
					this.playerData.position = position_rate;
					return;
				}
			}
			else
			{
				if (this.ctrlIdx < 15)
				{
					this.mTransform.anchoredPosition = new Vector2(this.BENCH_PLAYER_POSITION_OFFSET.x * this.isOfst + this.benchOffset.x + this.BENCH_PLAYER_POSITION_BASE.x + (this.ctrlIdx - 11) * this.BENCH_PLAYER_POSITION_SPACE, this.BENCH_PLAYER_POSITION_OFFSET.y * this.isOfst + this.benchOffset.y + this.BENCH_PLAYER_POSITION_BASE.y);
				}
				else
				{
					this.mTransform.anchoredPosition = new Vector2(this.BENCH_PLAYER_POSITION_OFFSET.x * this.isOfst + this.benchOffset.x + this.FRIEND_PLAYER_POSITION.x, this.BENCH_PLAYER_POSITION_OFFSET.y * this.isOfst + this.benchOffset.y + this.FRIEND_PLAYER_POSITION.y);
				}
				this.playerData.position = Vector2.zero;
				return;
			}
		}
		/// <summary>
		/// Binds the icon to a roster slot. Order matters: the slot type must be set before
		/// SetPosition reads it, and UpdateData must run before ReversePosition, which mirrors the
		/// newly stored data.
		/// </summary>
		public void InitData(int idx, int user_team_id, DeckPlayerData data, UI_PlayerController.SETPOSITION_TYPE setposition_type = UI_PlayerController.SETPOSITION_TYPE.NONE, bool reverse = false)
		{
			this.ctrlIdx = idx;
			this.mUserTeamId = user_team_id;
			this.mSetpositionType = setposition_type;
			// Index 0 starts at (0.5, 1.06); without reverse, a goalkeeper there is 0.06 from
			// (0.5, 1), under the 0.1 limit, so SetPosition snaps it onto the goal spot.
			if (idx == 0)
			{
				data.position.x = 0.5f;
				data.position.y = 1.06f;
			}
			this.UpdateData(data);
			if (reverse)
			{
				this.ReversePosition();
			}
			this.SetPosition(this.playerData.position);
		}
		/// <summary>
		/// Mirrors the stored rate for the opposite side: x becomes 1 - x and y becomes 0.9 - y, so
		/// (0.2, 0.3) becomes (0.8, 0.6). Only the data changes; the icon is not moved here.
		/// </summary>
		public void ReversePosition()
		{
			Vector2 position = this.playerData.position;
			position.x = 1f - position.x;
			position.y = 0.9f - position.y;
			this.playerData.position = position;
		}
		/// <summary>
		/// Replaces playerData with a new DeckPlayerData built from data, then redraws the card. A
		/// userCardId of -2 shows the blank card icon and returns early, so the status text and
		/// awaken icon are left as they were.
		/// </summary>
		public void UpdateData(DeckPlayerData data)
		{
			this.playerData = new DeckPlayerData(data);
			if (data.userCardId == -2L)
			{
                this.SetBlankCardIcon(true);
				return;
			}
            this.SetCardIcon(this.mUserTeamId, data.modelId, data.rarity, data.cardType, data.positionType, data.shortName, data.uniformPath);
			this.SetStatusDisp();
			if (data.isAwaken)
			{
				this.SetAwaken();
			}
			else
			{
				this.DisableAwaken();
			}
		}
		/// <summary>
		/// Redraws at the stored rate without animation.
		/// </summary>
		public void SetPositionSelf()
		{
			this.SetPositionNI(this.playerData.position);
		}
		/// <summary>
		/// Starts a drag only after OnPointerDown raised isActiveFocus, and only for draggable
		/// icons outside set-play slots. Raycast blocking is turned off so pointer events reach
		/// what lies under the carried icon, and it is moved last among its siblings so it draws on
		/// top.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!this.isActiveFocus)
			{
				return;
			}
			if (this.isDraggable && this.mSetpositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				this.dropPosition = this.mTransform.anchoredPosition;
				this.prePosition = this.mTransform.anchoredPosition;
				this.prePositionRate = this.playerData.position;
				this.mTransform.SetAsLastSibling();
				this.mCanvasGroup.blocksRaycasts = false;
				if (null != this.organizeCtrl)
				{
					this.organizeCtrl.PickUpBegin(this);
				}
				if (null != this.trayCtrl)
				{
					this.trayCtrl.PickUpBegin(this);
				}
				this.isDragging = true;
			}
		}
		/// <summary>
		/// Ignored until MOVE_WAIT has passed since the press. The pointer's screen point is
		/// projected onto the icon's plane through mUICamera, and the strong-point grid is filled
		/// in whenever it is not already set.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			if (!this.isActiveFocus)
			{
				return;
			}
			if (this.isDraggable && this.mSetpositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				if (!this.isDragging)
				{
					return;
				}
				if (Time.timeSinceLevelLoad - this.mBeginTime <= this.MOVE_WAIT)
				{
					return;
				}
				Vector3 v = Vector3.zero;
				RectTransformUtility.ScreenPointToWorldPointInRectangle(this.mTransform, eventData.position, this.mUICamera, out v);
				this.mTransform.position = v;
				this.dropPosition = base.gameObject.GetComponent<RectTransform>().anchoredPosition;
				if (null != this.posgridCtrl && !this.posgridCtrl.IsSet())
				{
					this.posgridCtrl.SetStrongPoint(this.playerData.strong_point_list);
				}
			}
		}
		/// <summary>
		/// Fills a set-play slot from target: the slot takes target's data unless target is on the
		/// bench, and target is placed back at its own rate without animation. Does nothing for
		/// icons outside a set-play slot.
		/// </summary>
		public void SetSetPosition(UI_PlayerController target)
		{
			if (this.mSetpositionType != UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				if (!target.isBench)
				{
					this.UpdateData(target.playerData);
				}
				target.SetPositionNI(target.playerData.position);
			}
		}
		/// <summary>
		/// Swaps players between this icon and target. Working on a copy keeps the flag and
		/// position edits off target's current data until it is replaced. Bench and tray flags are
		/// exchanged only when they differ, and position rates always swap. Only target is
		/// repositioned here: instantly for the tray, tweened otherwise.
		/// </summary>
		public void ChangePlayerData(UI_PlayerController target)
		{
			DeckPlayerData data = new DeckPlayerData(target.playerData);
			if (data.isBench ^ this.isBench)
			{
				bool isBench = data.isBench;
				data.isBench = this.isBench;
				this.playerData.isBench = isBench;
			}
			if (data.isTray ^ this.isTray)
			{
				bool isTray = data.isTray;
				data.isTray = this.isTray;
				this.playerData.isTray = isTray;
			}
			Vector2 position = data.position;
			data.position = this.playerData.position;
			this.playerData.position = position;
			// target is given this icon's data before this icon takes the copy of target's, since
			// each UpdateData replaces playerData.
			target.UpdateData(this.playerData);
			this.UpdateData(data);
			if (target.isTray)
			{
				target.SetPositionNI(target.playerData.position);
			}
			else
			{
				target.SetPosition(target.playerData.position);
			}
			target.isPositionChange = true;
		}
		/// <summary>
		/// Bench and tray icons return to their pre-drag spot. A field icon converts its current
		/// pixel position back to rates, clamps them into 0 to 1 and moves there; on a 600x800
		/// field, (-30, -400) gives rates (-0.05, 0.5), clamped to (0, 0.5) and drawn at (0, -400).
		/// </summary>
		public void ResetPosition()
		{
			if (this.isBench || this.isTray)
			{
				this.SetPosition(this.prePositionRate);
				this.dropPosition = this.prePosition;
				return;
			}
			float posX = this.mTransform.anchoredPosition.x;
			float posY = -this.mTransform.anchoredPosition.y;
			float rateX = posX / this.fieldRect.width;
			float rateY = posY / this.fieldRect.height;
			if (rateX < 0f || rateX > 1f || rateY < 0f || rateY > 1f)
			{
				rateX = Mathf.Clamp(rateX, 0f, 1f);
				rateY = Mathf.Clamp(rateY, 0f, 1f);
				this.SetPosition(new Vector2(rateX, rateY));
				return;
			}
			this.SetPosition(new Vector2(rateX, rateY));
		}
		/// <summary>
		/// Ends the drag and plays the drop sound, only for draggable icons outside set-play slots.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			if (this.isDraggable && this.mSetpositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
			{
				this.EndDragExecution();
				Singleton<indigo.SoundManager.SoundManager>.I.CallSound("se_sys_106", "__sndmgr_mixer_group_default__", 0f);
			}
		}
		/// <summary>
		/// Shared teardown for drag end and long press, guarded by isDragging so a second call does
		/// nothing. Restores scale and raycast blocking, clears the position grid and ends the
		/// pickup on the organize and tray controllers.
		/// </summary>
		public void EndDragExecution()
		{
			if (this.isDragging)
			{
				this.isDragging = false;
				this.mTransform.DOKill(false);
				this.isMove = false;
				this.mTransform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutCubic);
				if (null != this.posgridCtrl)
				{
					this.posgridCtrl.AllOff();
				}
				if (null != this.organizeCtrl)
				{
					this.organizeCtrl.PickUpEnd();
				}
				if (null != this.trayCtrl)
				{
					this.trayCtrl.PickUpEnd();
				}
				this.mCanvasGroup.blocksRaycasts = true;
				// After a member change the icon is put back at its pre-drag pixel spot.
				if (this.isMemberChange)
				{
					this.mTransform.anchoredPosition = this.prePosition;
					this.dropPosition = this.prePosition;
					this.isMemberChange = false;
				}
			}
		}
		/// <summary>
		/// Unity's overloaded equality makes a destroyed component compare equal to null, so such
		/// late events are dropped. A release more than 20 units from the press point, both
		/// converted by CalcRate, counts as a drag rather than a tap.
		/// </summary>
		public override void OnPointerClick(PointerEventData eventData)
		{
			if (null == this || null == base.gameObject)
			{
				return;
			}
			if (!this.isReaction)
			{
				return;
			}

			Vector2 anchor = eventData.position;
			UI_PlayerChangeInGameDialog.CalcRate(ref anchor);
			if ((anchor - mPickPosition).magnitude > 20f)
				return;

			Singleton<SoundUtil>.I.CallSysSE_Tap();
			Soccer.Common.Util.Action.Call<UI_PlayerController>(this.mClickCallBack, this);
		}
		/// <summary>
		/// Starts a press when reactions are on and no move tween runs: icons outside set-play
		/// slots grow to 1.5 then settle at 1.2, the strong-point grid is shown, and the time and
		/// press point are recorded for OnDrag and the tap and long-press checks. isActiveFocus is
		/// raised even when the press is otherwise ignored.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			if (null == this || null == base.gameObject)
			{
				return;
			}
			if (this.isReaction && !isMove)
			{
				isDragging = true;
				if (this.mSetpositionType == UI_PlayerController.SETPOSITION_TYPE.NONE)
				{
					Singleton<indigo.SoundManager.SoundManager>.I.CallSound("se_sys_105", "__sndmgr_mixer_group_default__", 0f);
					this.mTransform.DOKill(false);
					this.isMove = false;
					this.mTransform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.2f).SetEase(Ease.OutCubic).OnComplete(delegate
					{
						this.mTransform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f).SetEase(Ease.OutCubic);
					});
				}
				if (null != this.posgridCtrl)
				{
					this.posgridCtrl.SetStrongPoint(this.playerData.strong_point_list);
				}
				this.mBeginTime = Time.timeSinceLevelLoad;

                mPickPosition = eventData.position;
                UI_PlayerChangeInGameDialog.CalcRate(ref mPickPosition);
			}
			this.isActiveFocus = true;
		}
		/// <summary>
		/// Returns true without changing anything while a move tween runs or when the first touch
		/// has moved more than 20 units from the press point. Otherwise it cancels the press:
		/// tweens stop, scale resets, focus clears so later drag events are ignored, and the drag
		/// is ended. With no touches the point stays (0, 0) before conversion.
		/// </summary>
		public bool OnPointerLongPress()
		{
			if (isMove)
			{
				return true;
			}

			Vector2 anchor = new Vector2();
			if(Input.touchCount > 0)
				anchor = Input.GetTouch(0).position;
			UI_PlayerChangeInGameDialog.CalcRate(ref anchor);
			if ((anchor - mPickPosition).magnitude > 20f)
			{
				return true;
			}
			mTransform.DOKill(false);
			isMove = false;
			mTransform.localScale = new Vector3(1f, 1f, 1f);
			isActiveFocus = false;
			EndDragExecution();
			return false;
		}
		/// <summary>
		/// Shrinks the icon back and clears the grid unless reactions are off or a move tween runs;
		/// the drag state is left to EndDragExecution.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData)
		{
			if (null == this || null == base.gameObject)
			{
				return;
			}
			if (this.isReaction && !isMove)
			{
				this.mTransform.DOKill(false);
				this.isMove = false;
				this.mTransform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.OutCubic);
				if (null != this.posgridCtrl)
				{
					this.posgridCtrl.AllOff();
				}
			}
		}
		/// <summary>
		/// Resets the display cycle to the short name.
		/// </summary>
		public void ResetStatusDisp()
		{
			this.currentDispId = 0;
			this.SetNameText(this.playerData.shortName);
		}
		public void ChangeStatusDisp(UI_PlayerController p)
		{
			this.ChangeStatusDisp_In_UIPlayerController();
		}
		/// <summary>
		/// Steps through the nine status displays, wrapping from 8 back to 0, the short name.
		/// </summary>
		public void ChangeStatusDisp_In_UIPlayerController()
		{
			this.currentDispId++;
			if (this.currentDispId >= 9)
			{
				this.currentDispId = 0;
			}
			this.SetStatusDisp();
		}
		/// <summary>
		/// Writes the chosen value into the name label, each number clamped to a display range: 0
		/// name, 1 level, 2 total, 3 to 8 the six parameters at list indexes 0 to 5. Other ids
		/// leave the label unchanged.
		/// </summary>
		private void SetStatusDisp()
		{
			switch (this.currentDispId)
			{
			case 0:
				this.SetNameText(this.playerData.shortName);
				return;
			case 1:
				this.SetNameText("Lv:" + Mathf.Clamp(this.playerData.level, 0, 999));
				return;
			case 2:
				this.SetNameText("総:" + Mathf.Clamp(this.playerData.total_param, 0, 9999));
				return;
			case 3:
				this.SetNameText("OFS:" + Mathf.Clamp(this.playerData.player_parameter_list[0], 0, 999));
				return;
			case 4:
				this.SetNameText("DFS:" + Mathf.Clamp(this.playerData.player_parameter_list[1], 0, 999));
				return;
			case 5:
				this.SetNameText("TEC:" + Mathf.Clamp(this.playerData.player_parameter_list[2], 0, 999));
				return;
			case 6:
				this.SetNameText("SPD:" + Mathf.Clamp(this.playerData.player_parameter_list[3], 0, 999));
				return;
			case 7:
				this.SetNameText("POW:" + Mathf.Clamp(this.playerData.player_parameter_list[4], 0, 999));
				return;
			case 8:
				this.SetNameText("STM:" + Mathf.Clamp(this.playerData.player_parameter_list[5], 0, 999));
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Shows text on the PlayerIconName child, leaving it untouched when that child has no Text
		/// component.
		/// </summary>
		private void SetNameText(string text)
		{
			GameObject nameObj = base.transform.FindChild("PlayerIconName").gameObject;
			if (null == nameObj)
			{
				return;
			}
			Text nameText = nameObj.GetComponent<Text>();
			if (null == nameText)
			{
				return;
			}
			nameText.text = text;
			nameObj.SetActive(true);
		}
		/// <summary>
		/// Makes the icon unavailable: no dragging, no reaction to pointer events, and its four
		/// images tinted gray. IconOn reverses both.
		/// </summary>
		public void IconOff()
		{
			this.isDraggable = false;
			this.isReaction = false;
			base.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.gray;
			base.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.gray;
			base.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.gray;
			base.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.gray;
		}
		public void IconOn()
		{
			this.isDraggable = true;
			this.isReaction = true;
			base.gameObject.transform.FindChild("PlayerBodyImage").gameObject.GetComponent<Image>().color = Color.white;
			base.gameObject.transform.FindChild("PlayerFrameImage").gameObject.GetComponent<Image>().color = Color.white;
			base.gameObject.transform.FindChild("PlayerFaceImage").gameObject.GetComponent<Image>().color = Color.white;
			base.gameObject.transform.FindChild("PlayerPositionImage").gameObject.GetComponent<Image>().color = Color.white;
		}
	}
}
