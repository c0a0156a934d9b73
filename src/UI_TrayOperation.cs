/*
 * Drives drag-and-drop of player icons in the deck editor through the static instance I.
 * SetPlayerIconList must run first. It fills m_player_list with the field, bench and tray icons,
 * m_receive_list with the drop targets, and the per-group lists. PickUpBegin enters the PickUp
 * state and reparents the dragged icon. Each Update in that state highlights the nearest
 * overlapping receiver. PickUpEnd validates the drop, then either swaps or returns the icon,
 * refreshes captain marks and totals, and goes back to None. Totals are pushed to the owner
 * dialog, which restores its panel when this object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Soccer.Common;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.UI.Dialog;
using Soccer.UIScene;

public class UI_TrayOperation : MonoBehaviour
{
	/// <summary>
	/// Drop targets in field, set-play, bench order. Index 0 is the first field icon, which Update
	/// and PickUpEnd keep placed with SetGKPosition.
	/// </summary>
	private List<UI_PlayerController> m_receive_list;
	/// <summary>
	/// Holds every icon that has trayCtrl set to this controller: field, bench and tray icons, but
	/// not set-play icons.
	/// </summary>
	private List<UI_PlayerController> m_player_list;
	private List<UI_PlayerController> m_field_list;
	private List<UI_PlayerController> m_bench_list;
	/// <summary>
	/// Slot 0 defines the captain: SetCaptain and CalcNowMemberTotal both read its userCardId.
	/// </summary>
	private List<UI_PlayerController> m_setplay_list;
	private List<UI_PlayerController> m_tray_list;
	private UI_PlayerController m_select_icon;
	/// <summary>
	/// The receiver currently enlarged to 1.2 scale. It is null while the dragged icon overlaps no
	/// acceptable receiver.
	/// </summary>
	private UI_PlayerController m_receivable_icon;
	private bool isOperation = false;
	public static UI_TrayOperation I;
	public StateId m_state_id;
	private UI_DeckStatusDialog m_ownerdialog = null;

	// 元々の親
	private Transform pickParent = null;
	public Transform fieldParent;

	public System.Action iconChangeCallback;
	public System.Action iconMoveCallback;


	public bool IsOperation()
	{
		return isOperation;
	}
	public bool IsDragNow()
	{
		if(m_state_id == StateId.PickUp) {
			return true;
		}
		return false;
	}


	private void Awake()
	{
		// The component from an earlier Awake is destroyed before this one takes over I.
		if(I != null) {
			Destroy(I);
		}
		// m_field_list, m_bench_list, m_setplay_list and m_tray_list stay null until
		// SetPlayerIconList runs.
		m_receive_list = new List<UI_PlayerController>();
		m_player_list = new List<UI_PlayerController>();
		m_select_icon = null;
		m_receivable_icon = null;
		m_state_id = StateId.None;
		I = this;
		isOperation = false;
	}

	private void OnDestroy()
	{
		// 閉じるとき元の値を再適応
		if(m_ownerdialog != null) {
			m_ownerdialog.RestorePanel();
		}
	}


	public void PickUpBegin(UI_PlayerController go)    // プレイヤーがポインターダウンしたとき
	{
		// スクロール中にタップすることがあるのでその対策
		if(m_select_icon != null) {
			m_select_icon.GetComponent<UI_PlayerController>().EndDragExecution();
			m_select_icon = null;
		}
		m_state_id = StateId.PickUp;
		m_select_icon = go;
		this.isOperation = true;

		// 自分を親にいれる
		// このままだとスクロールビューと一緒にスクロールするので、親を戻す
		this.pickParent = go.gameObject.transform.parent;
		go.gameObject.transform.SetParent(fieldParent);

		// iconMoveCallback fires at the start of every drag.
		Util.Action.Call(this.iconMoveCallback);
	}

	public void PickUpEnd()
	{
		// DeckStatusDialogのベンチスクロールビューの親を戻す
		if(m_select_icon != null) {
			m_select_icon.gameObject.transform.SetParent(this.pickParent);
		}

		if(m_receivable_icon != null) {
			RectTransform t_rs = m_receivable_icon.GetComponent<RectTransform>();
			t_rs.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic);
		}


		// Dropping a tray icon onto a different player is cancelled when the same
		// registrationNumber is already on the field or bench. Clearing m_receivable_icon sends
		// the later block down its return-to-position path. Both loops run to the end, so a
		// duplicate found in both lists shows two messages.
		if(m_select_icon != null) {
			int registration_num = m_select_icon.playerData.registrationNumber;
			if(m_receivable_icon != null && m_select_icon.playerData.isTray) {
				if(m_receivable_icon.playerData.registrationNumber != registration_num) {
					for(int i = 0; i < m_field_list.Count; i++) {
						if(registration_num == m_field_list[i].playerData.registrationNumber) {
							Singleton<UIManager>.I.UIDialog.Show("スタメンに同じ選手が存在します", null);
							m_receivable_icon = null;
						}
					}
					for(int i = 0; i < m_bench_list.Count; i++) {
						if(registration_num == m_bench_list[i].playerData.registrationNumber) {
							Singleton<UIManager>.I.UIDialog.Show("ベンチに同じ選手が存在します", null);
							m_receivable_icon = null;
						}
					}
				}
			}
		}


		if(m_select_icon != null) {
			if(m_receivable_icon != null) {
				UI_PlayerController receive_icon = m_receivable_icon.GetComponent<UI_PlayerController>();
				UI_PlayerController select_icon = m_select_icon.GetComponent<UI_PlayerController>();

				// The goalkeeper rule applies only when the pair is not tray-with-bench in either
				// direction, not bench-with-bench, and the receiver has no set-play position. For
				// example, dropping a field GK on a field defender plays the close sound, shows
				// the message, moves the icon back and ends the drag without a swap.
				if( !( receive_icon.playerData.isTray && select_icon.playerData.isBench ) &&
					!( receive_icon.playerData.isBench && select_icon.playerData.isTray ) &&
					receive_icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE
					) {
					if( !(receive_icon.playerData.isBench && select_icon.playerData.isBench) ) {
						if( ( receive_icon.playerData.positionType == (int)DeckPlayerData.POSITION_TYPE.GK    &&
							  select_icon.playerData.positionType  != (int)DeckPlayerData.POSITION_TYPE.GK  ) ||
							( select_icon.playerData.positionType  == (int)DeckPlayerData.POSITION_TYPE.GK    &&
							  receive_icon.playerData.positionType != (int)DeckPlayerData.POSITION_TYPE.GK  ) ) {

							Singleton<SoundUtil>.I.CallSysSE_Close();
							Singleton<UIManager>.I.UIDialog.Show("GKは\nGK以外と入替できません", null);
							m_select_icon.SetPosition(m_select_icon.playerData.position);

							this.m_state_id = StateId.None;
							return;
						}
					}
				}

				Singleton<SoundUtil>.I.CallSysSE_Tap();

				// A normal receiver takes over the dragged player's data, then set-play, captain
				// and totals are updated and iconChangeCallback fires. A set-play receiver only
				// takes the set-play assignment and refreshes the captain.
				if(receive_icon.setPositionType == UI_PlayerController.SETPOSITION_TYPE.NONE) {
					receive_icon.ChangePlayerData(select_icon);
					CheckSetPlay(receive_icon, select_icon);
					SetCaptain();
					CalcNowMemberTotal();

					Util.Action.Call(this.iconChangeCallback);
				}
				else {
					receive_icon.SetSetPosition(select_icon);
					SetCaptain();
				}
			}
			else {
				// With no receiver, an unchanged icon snaps back, and a tray icon is also moved to
				// its stored position. If a member change has already happened, totals are
				// recomputed instead.
				if(!m_select_icon.isMemberChange) {				// メンバーの変更をしていないとき
					m_select_icon.ResetPosition();
					if(m_select_icon.playerData.isTray) {
						m_select_icon.SetPositionNI(m_select_icon.playerData.position);
					}
				}
				else { // 入れ替えがあった場合
					CalcNowMemberTotal();
				}
			}
		}

		if(m_select_icon != null) {
			m_receivable_icon = null;
			m_receive_list[0].SetGKPosition();
			// Searches field icons (skipping bench, tray and the dragged icon) for the one nearest
			// by CalcDistance, starting from a threshold of 1. If none is nearer, index 0 is used.
			// SetPrePositionRate runs only when the dragged icon collides with that icon.
			float f_distance = 1f;
			int distance=0;
			for(int i = 0; i < m_player_list.Count; i++) {
				if(m_player_list[i].isBench) {
					continue;
				}
				if(m_player_list[i].isTray) {
					continue;
				}
				if(m_select_icon == m_player_list[i]) {
					continue;
				}
				float m_distance = m_select_icon.CalcDistance(m_player_list[i]);
				if(f_distance > m_distance) {
					f_distance = m_distance;
					distance = i;
				}
			}
			if(m_select_icon.IsCollide(m_player_list[distance])) {
				m_select_icon.SetPrePositionRate();
			}

			this.m_state_id = StateId.None;
		}
		// Cleared on every path that reaches here, so the next PickUpBegin starts with no
		// selection.
		m_select_icon = null;
	}

	public void SetOwnerDialog( UI_DeckStatusDialog dialog )
	{
		this.m_ownerdialog = dialog;
	}

	public void UpdateTrayList(List<UI_PlayerController> mTrayPlayerList)
	{
		// Only m_tray_list is replaced; m_player_list keeps the tray icons given to
		// SetPlayerIconList.
		m_tray_list = mTrayPlayerList;
	}

	public void SetPlayerIconList(List<UI_PlayerController> mFieldPlayerList, List<UI_PlayerController> mSetPlayerList, List<UI_PlayerController> mBenchPlayerList, List<UI_PlayerController> mTrayPlayerList)
	{
		// The owned lists are cleared rather than reallocated. The group fields keep references to
		// the caller's own lists.
		m_player_list.Clear();
		m_receive_list.Clear();
		foreach(var player in mFieldPlayerList) {
			m_player_list.Add(player);
			player.trayCtrl = this;
			m_receive_list.Add(player);
		}
		foreach(var player in mSetPlayerList) {
			m_receive_list.Add(player);
		}
		foreach(var player in mBenchPlayerList) {
			m_player_list.Add(player);
			player.trayCtrl = this;
			m_receive_list.Add(player);
		}
		foreach(var player in mTrayPlayerList) {
			m_player_list.Add(player);
			player.trayCtrl = this;
		}
		m_field_list = mFieldPlayerList;
		m_setplay_list = mSetPlayerList;
		m_bench_list = mBenchPlayerList;
		m_tray_list = mTrayPlayerList;

		SetCaptain();
	}

	public void CheckTrayMask()
	{
		// Turns every tray icon on, then turns off each tray icon whose userCardId also appears on
		// the field or bench, so a card already in use is masked. The break stops at the first
		// match for each field or bench icon.
		for(int i = 0; i < m_tray_list.Count; i++) {
			m_tray_list[i].IconOn();
		}
		for(int i = 0; i < m_field_list.Count; i++) {
			for(int j = 0; j < m_tray_list.Count; j++) {
				if(m_field_list[i].playerData.userCardId == m_tray_list[j].playerData.userCardId) {
					m_tray_list[j].IconOff();
					break;
				}
			}
		}
		for(int i = 0; i < m_bench_list.Count; i++) {
			for(int j = 0; j < m_tray_list.Count; j++) {
				if(m_bench_list[i].playerData.userCardId == m_tray_list[j].playerData.userCardId) {
					m_tray_list[j].IconOff();
					break;
				}
			}
		}
	}

	bool CheckIconReceivable(UI_PlayerController pc)
	{
		// Set-play receivers accept only icons dragged from the field; all other receivers accept
		// any icon. This expects m_select_icon to be set, as it is during PickUp.
		for( int i = 0; i < m_setplay_list.Count; i++ ) {
			var t_setplay = m_setplay_list[i];
			if( pc == t_setplay ) {
				if( m_select_icon.isBench ) { return false; }
				if( m_select_icon.isTray ) { return false; }
				return true;
			}
		}

		return true;
	}

	public void SetCaptain()
	{
		// The first set-play icon's card is the captain. Each owned icon with that userCardId is
		// marked and the others are cleared. Bench icons are then cleared again, so a bench copy
		// of the captain's card stays unmarked.
		long id = m_setplay_list[0].playerData.userCardId;
		for(int i = 0; i < m_player_list.Count; i++) {
			if(m_player_list[i].playerData.userCardId == id) {
				m_player_list[i].SetCaptain();
			}
			else {
				m_player_list[i].DisableCaptain();
			}
		}
		for(int i = 0; i < m_bench_list.Count; i++) {
			m_bench_list[i].DisableCaptain();
		}
	}

	/// <summary>
	/// When one side of a swap comes from the bench or tray, any set-play icon holding that side's
	/// card is reassigned to the other side.
	/// </summary>
	private void CheckSetPlay(UI_PlayerController select_icon, UI_PlayerController receive_icon)
	{
		// 入れ替える先がベンチまたは控えのとき
		if(receive_icon.isBench || receive_icon.isTray) {
			foreach(var o in m_setplay_list) {
				if(o.playerData.userCardId == receive_icon.playerData.userCardId) {
					o.SetSetPosition(select_icon);
				}
			}
		}

		// 入れ替える元がベンチまたは控えのとき
		if(select_icon.isBench || select_icon.isTray) {
			foreach(var o in m_setplay_list) {
				if(o.playerData.userCardId == select_icon.playerData.userCardId) {
					o.SetSetPosition(receive_icon);
				}
			}
		}

	}

	void Update()
	{
		switch(m_state_id) {
			case StateId.None:
				// While idle, the highlight is cleared and the first receiver is kept in its
				// goalkeeper position on every frame.
				m_receivable_icon = null;
				if(m_receive_list != null) {
					m_receive_list[0].SetGKPosition();
				}
				break;
			case StateId.PickUp:
				// Finds the nearest receiver by anchoredPosition distance, skipping the dragged
				// icon. The starting value of 100000 lets any nearer receiver win.
				UI_PlayerController receive_icon = null;
				float f_distance = 100000;

				RectTransform select_rect_trs = m_select_icon.GetComponent<RectTransform>();
				for(int i = 0; i < m_receive_list.Count; i++) {
					if(m_receive_list[i] == m_select_icon) {
						continue;
					}
					RectTransform rect_trs = m_receive_list[i].GetComponent<RectTransform>();
					float s_distance = (rect_trs.anchoredPosition - select_rect_trs.anchoredPosition).magnitude;
					if(s_distance < f_distance) {
						f_distance = s_distance;
						receive_icon = m_receive_list[i];
					}
				}

				// The highlight changes only when a pixel-level overlap is found with a different
				// receiver. The old receiver shrinks back to scale 1, and the new one grows to 1.2
				// if CheckIconReceivable allows it. With no overlap, the highlight is dropped.
				if(m_select_icon.IsCollidePixel(receive_icon)) {
					if(m_receivable_icon != receive_icon) {
						if(m_receivable_icon != null) {
							RectTransform t_rs = m_receivable_icon.GetComponent<RectTransform>();
							t_rs.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic);
							m_receivable_icon = null;
						}
						if(CheckIconReceivable(receive_icon))
						{
							m_receivable_icon = receive_icon;
							RectTransform t_rs = m_receivable_icon.GetComponent<RectTransform>();
							t_rs.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
						}
					}
				}
				else {
					if(m_receivable_icon) {
						RectTransform t_rs = m_receivable_icon.GetComponent<RectTransform>();
						t_rs.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCubic);
					}
					m_receivable_icon = null;
				}
				break;
			default:
				break;
		}
	}

	public void CalcNowMemberTotal()
	{
		// Tray icons are left out, so the list covers field and bench players, and the captain's
		// card id from set-play slot 0 is passed along. SetOwnerDialog must have been called
		// first.
		List<DeckPlayerData> mMemberList = new List<DeckPlayerData>();
		for(int i=0;i<m_player_list.Count;i++) {
			if(!m_player_list[i].playerData.isTray) {
				mMemberList.Add(m_player_list[i].playerData);
			}
		}

		m_ownerdialog.UpdatePanel( mMemberList, m_setplay_list[0].playerData.userCardId );
	}

	/// <summary>
	/// Update acts only on None and PickUp; any other value does nothing there.
	/// </summary>
	public enum StateId
	{
		None = 0,
		PickUp = 1,
		Change = 2,
		Collide = 3,
	}
}
