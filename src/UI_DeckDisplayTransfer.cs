/*
 * Slides the deck selection screen's elements off and back onto the screen with DOTween, and runs
 * their idle motion and the deck panel swap. A setup method finds elements under a path prefix,
 * sorts them into four lists by the edge they leave toward, and records their anchored positions
 * as home positions. OutDisplay and InDisplay tween those lists away from and back to home. An
 * InputGuard image blocks input while a tween runs. ChangeDeckPanel swaps the deck panel out and
 * back in from the opposite side. One of the two setup methods must run first, because every other
 * method reads the fields they fill.
 */
using System.Collections.Generic;
using Soccer;
using Soccer.UI.Dialog;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UI_DeckDisplayTransfer : MonoBehaviour {
	private RectTransform m_cursor_left;
	private RectTransform m_cursor_right;
	/// <summary>
	/// Cursors of the organize menu, which bob only while SetupOrganizeDefaultMove's loop runs.
	/// </summary>
	private RectTransform m_cursor_org_left;
	private RectTransform m_cursor_org_right;
	private RectTransform m_deck_panel;
	private RectTransform m_gamestart;
	private RectTransform m_training;
	/// <summary>
	/// Home positions recorded at setup; the idle loops and InDisplay return elements to these.
	/// </summary>
	private Vector2 m_pos_original_cursorleft;
	private Vector2 m_pos_original_cursorright;
	private Vector2 m_pos_original_org_cursorleft;
	private Vector2 m_pos_original_org_cursorright;
	private Vector2 m_pos_original_deckpanel;
	private Vector2 m_pos_original_gamestart;
	/// <summary>
	/// Elements grouped by the screen edge they slide out toward; each list lines up index by index
	/// with its m_pos_original_ list.
	/// </summary>
	private List<RectTransform> m_move_left;
	private List<RectTransform> m_move_right;
	private List<RectTransform> m_move_down;
	private List<RectTransform> m_move_up;
	private List<Vector2> m_pos_original_left;
	private List<Vector2> m_pos_original_right;
	private List<Vector2> m_pos_original_up;
	private List<Vector2> m_pos_original_down;
	/// <summary>
	/// Image that is enabled during transitions so that clicks land on it instead of on the buttons
	/// beneath.
	/// </summary>
	private Image m_input_guard;
	private EventSystem es;
	/// <summary>
	/// Duration in seconds of every slide out and slide in.
	/// </summary>
	private float m_transfer_time = .8f;
	[SerializeField]
	private Ease m_in_ease = Ease.OutQuint;
	[SerializeField]
	private Ease m_out_ease = Ease.OutSine;
	/// <summary>
	/// Used by ChangeDeckPanel for a pop on a cursor, which is set to 1.5 scale and then shrinks
	/// back to 1.
	/// </summary>
	private static readonly Vector3 VECOR3_ONE = new Vector3(1f, 1f, 1f);
	private static readonly Vector3 MODEL_SCALE = new Vector3(1.5f, 1.5f, 1.5f);
	

	/// <summary>
	/// デッキ選択画面のセットアップ
	/// </summary>
	public void SetupDeckStatusDialog(string path,UI_DeckStatusDialog dlg)
	{		
		//basics
		m_cursor_left = GameObject.Find(path + "DeckSelectMenu/ButtonDeckLeft").GetComponent<RectTransform>();
		// path is joined to each child name with no separator, so it must carry its own trailing
		// separator when it names a parent.
		m_cursor_right = GameObject.Find(path + "DeckSelectMenu/ButtonDeckRight").GetComponent<RectTransform>();
		m_deck_panel = GameObject.Find(path + "DeckStatusPanel").GetComponent<RectTransform>();
		//organize
		m_cursor_org_left = GameObject.Find(path + "OrganizeMenu/ButtonDeckLeft").GetComponent<RectTransform>();
		m_cursor_org_right = GameObject.Find(path + "OrganizeMenu/ButtonDeckRight").GetComponent<RectTransform>();
		//initialize
		m_move_left = new List<RectTransform>();
		m_move_right = new List<RectTransform>();
		m_move_down = new List<RectTransform>();
		m_move_up = new List<RectTransform>();

		//store path
		m_gamestart = GameObject.Find(path+"DeckSelectMenu/ButtonGameStart").GetComponent<RectTransform>();
		// With m_gamestart null, the game start pulse and its home position are skipped
		// throughout.
		m_training = null;

		//set path
		m_move_up.Add(m_cursor_left);
		m_move_up.Add(m_cursor_right);
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/ButtonDeckLeftField").GetComponent<RectTransform>());
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/ButtonDeckRightField").GetComponent<RectTransform>());
		m_move_up.Add(m_deck_panel);
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/SwipeTarget").GetComponent<RectTransform>());
		m_move_right.Add(GameObject.Find(path+"DeckSelectMenu/ButtonCard").GetComponent<RectTransform>());
		// Game start sits in the right group, so it slides with that group, and its pulse tween is
		// killed when the group is killed.
		m_move_right.Add(GameObject.Find(path+"DeckSelectMenu/ButtonGameStart").GetComponent<RectTransform>());
		m_move_down.Add(GameObject.Find(path+"DeckSelector").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonOrganize").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonCheckSkill").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/Helper").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonBack").GetComponent<RectTransform>());

		m_input_guard = GameObject.Find(path + "InputGuard").GetComponent<Image>();
		
		//basic settings
		SetupOriginalPosition();
		SetupDefaultMove();
		SetupOrganizeDefaultMove();
	}


	/// <summary>
	/// チーム項目用
	/// </summary>
	public void SetupTeamDialog(string path,UI_DeckStatusDialog dlg)
	{		
		//basics
		m_cursor_left = GameObject.Find(path + "DeckSelectMenu/ButtonDeckLeft").GetComponent<RectTransform>();
		m_cursor_right = GameObject.Find(path + "DeckSelectMenu/ButtonDeckRight").GetComponent<RectTransform>();
		m_deck_panel = GameObject.Find(path + "DeckStatusPanel").GetComponent<RectTransform>();
		//organize
		m_cursor_org_left = GameObject.Find(path + "OrganizeMenu/ButtonDeckLeft").GetComponent<RectTransform>();
		m_cursor_org_right = GameObject.Find(path + "OrganizeMenu/ButtonDeckRight").GetComponent<RectTransform>();
		//initialize
		m_move_left = new List<RectTransform>();
		m_move_right = new List<RectTransform>();
		m_move_down = new List<RectTransform>();
		m_move_up = new List<RectTransform>();

		//store path
		m_gamestart = null;
		// Unlike the deck status variant, game start is null here and the left group holds the
		// player list and bond buttons.
		m_training = GameObject.Find(path+"DeckSelectMenu/ButtonTraining").GetComponent<RectTransform>();

		//set path
		m_move_up.Add(m_cursor_left);
		m_move_up.Add(m_cursor_right);
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/ButtonDeckLeftField").GetComponent<RectTransform>());
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/ButtonDeckRightField").GetComponent<RectTransform>());
		m_move_up.Add(m_deck_panel);
		m_move_up.Add(GameObject.Find(path+"DeckSelectMenu/SwipeTarget").GetComponent<RectTransform>());
		m_move_right.Add(GameObject.Find(path+"DeckSelectMenu/ButtonCard").GetComponent<RectTransform>());
		m_move_down.Add(GameObject.Find(path+"DeckSelector").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonOrganize").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonPlayerList").GetComponent<RectTransform>());
		m_move_left.Add(GameObject.Find(path+"DeckSelectMenu/ButtonBond").GetComponent<RectTransform>());

		m_input_guard = GameObject.Find(path + "InputGuard").GetComponent<Image>();
		
		//basic settings
		SetupOriginalPosition();
		SetupDefaultMove();
		SetupOrganizeDefaultMove();
	}

	private void SetupOriginalPosition() {
		m_pos_original_cursorleft = m_cursor_left.anchoredPosition;
		m_pos_original_cursorright = m_cursor_right.anchoredPosition;
		m_pos_original_org_cursorleft = m_cursor_org_left.anchoredPosition;
		m_pos_original_org_cursorright = m_cursor_org_right.anchoredPosition;
		m_pos_original_deckpanel = m_deck_panel.anchoredPosition;
		
		if(m_gamestart != null)
		{
			m_pos_original_gamestart = m_gamestart.anchoredPosition;
		}

		// The lists are filled in the same order as the move lists, so InDisplay can pair
		// m_move_left[i] with m_pos_original_left[i].
		m_pos_original_left = new List<Vector2>(m_move_left.Count);
		m_pos_original_right = new List<Vector2>(m_move_right.Count);
		m_pos_original_up = new List<Vector2>(m_move_up.Count);
		m_pos_original_down = new List<Vector2>(m_move_down.Count);

		foreach(RectTransform rt in m_move_left)
		{
			m_pos_original_left.Add(rt.anchoredPosition);
		}
		foreach(RectTransform rt in m_move_right)
		{
			m_pos_original_right.Add(rt.anchoredPosition);
		}
		foreach(RectTransform rt in m_move_up)
		{
			m_pos_original_up.Add(rt.anchoredPosition);
		}
		foreach(RectTransform rt in m_move_down)
		{
			m_pos_original_down.Add(rt.anchoredPosition);
		}
	}

	/// <summary>
	/// 編成のドキュメント用
	/// </summary>
	private void SetupOrganizeDefaultMove() {
		// Killing without completing and then snapping to home stops a restarted loop from
		// starting at a mid-bob offset. Without this, the cursor would drift further on each
		// restart.
		DOTween.Kill(m_cursor_org_right, false);
		DOTween.Kill(m_cursor_org_left, false);

		m_cursor_org_right.GetComponent<RectTransform>().anchoredPosition = m_pos_original_org_cursorright;
		m_cursor_org_left.GetComponent<RectTransform>().anchoredPosition = m_pos_original_org_cursorleft;
		// Loops forever in yoyo mode. The right cursor moves 5 units left and back, and the left
		// cursor 5 units right and back, one second per leg, so both nudge toward the center.
		m_cursor_org_right.DOAnchorPos(m_pos_original_org_cursorright + new Vector2(-5, 0), 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
		m_cursor_org_left.DOAnchorPos(m_pos_original_org_cursorleft + new Vector2(5, 0), 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
	}

	private void SetupDefaultMove() {
		m_input_guard.enabled = false;

		DOTween.Kill(m_cursor_right, false);
		DOTween.Kill(m_cursor_left, false);

		m_cursor_right.GetComponent<RectTransform>().anchoredPosition = m_pos_original_cursorright;
		m_cursor_left.GetComponent<RectTransform>().anchoredPosition = m_pos_original_cursorleft;
		m_cursor_right.DOAnchorPos(m_pos_original_cursorright + new Vector2(-5, 0), 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
		m_cursor_left.DOAnchorPos(m_pos_original_cursorleft + new Vector2(5, 0), 1f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
		
		if(m_gamestart != null)
		{
			DOTween.Kill(m_gamestart, false);
			m_gamestart.GetComponent<RectTransform>().localScale = Vector3.one;
			// Pulses game start between scale 1 and 1.5 forever, one second per leg.
			m_gamestart.DOScale(Vector3.one * 1.5f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		}

		//編成関連
		DOTween.Kill(m_cursor_org_left, false);
		DOTween.Kill(m_cursor_org_right, false);
	}

	/// <summary>
	/// Stops only the two deck cursor loops. Game start's pulse is stopped by the per-element kill
	/// in the slide methods.
	/// </summary>
	private void KillDefaultMove() {
		DOTween.Kill(m_cursor_right, false);
		DOTween.Kill(m_cursor_left, false);
	}

	//外側に押し出す
	public void OutDisplay() {
		KillDefaultMove();

		//guard on
		m_input_guard.enabled = true;
		
		// Only the first left element's tween gets the callback that drops the guard, so the guard
		// turns off once, when that tween ends. This happens while the buttons are still disabled.
		bool isCallbackSet = false;

		foreach(RectTransform rt in m_move_left)
		{
			DOTween.Kill(rt, false);

			Button[] buttons = rt.gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				// Buttons stay disabled after sliding out; only InDisplay enables them again.
				button.enabled = false;
			}

			if(isCallbackSet)
			{
				// The offset is taken from the current position, not from home, so each call
				// pushes the element a further 426 units out.
				rt.DOAnchorPos( new Vector2(rt.anchoredPosition.x - 426f, rt.anchoredPosition.y), m_transfer_time, false).SetEase(m_out_ease);
			}
			else
			{
				rt.DOAnchorPos( new Vector2(rt.anchoredPosition.x - 426f, rt.anchoredPosition.y), m_transfer_time, false).SetEase(m_out_ease).OnComplete(()=>{
					if(m_input_guard != null) m_input_guard.enabled = false;
				});
				isCallbackSet = true;
			}
		}
		foreach(RectTransform rt in m_move_right)
		{
			DOTween.Kill(rt, false);
			
			Button[] buttons = rt.gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = false;
			}

			rt.DOAnchorPos( new Vector2(rt.anchoredPosition.x + 426f, rt.anchoredPosition.y), m_transfer_time, false).SetEase(m_out_ease);
		}
		foreach(RectTransform rt in m_move_down)
		{
			DOTween.Kill(rt, false);
			
			Button[] buttons = rt.gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = false;
			}

			rt.DOAnchorPos( new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - 568f), m_transfer_time, false).SetEase(m_out_ease);
		}
		foreach(RectTransform rt in m_move_up)
		{
			DOTween.Kill(rt, false);
			
			Button[] buttons = rt.gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = false;
			}

			rt.DOAnchorPos( new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + 568f), m_transfer_time, false).SetEase(m_out_ease);
		}
	}

	//外側に押し出す（即）
	public void OutDisplayDirect() {
		// Jumps with no tween. Unlike OutDisplay, it leaves the guard and the button states as
		// they are.
		KillDefaultMove();

		foreach(RectTransform rt in m_move_left)
		{
			DOTween.Kill(rt, false);
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - 426f, rt.anchoredPosition.y);
		}
		foreach(RectTransform rt in m_move_right)
		{
			DOTween.Kill(rt, false);
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 426f, rt.anchoredPosition.y);
		}
		foreach(RectTransform rt in m_move_down)
		{
			DOTween.Kill(rt, false);
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - 568f);
		}
		foreach(RectTransform rt in m_move_up)
		{
			DOTween.Kill(rt, false);
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + 568f);
		}
	}

	//初期位置に合わせる
	public void SetDisplayForStateReady()
	{
		OutDisplayDirect();
	}

	public void SetDisplayForStateAppear()
	{
		// Everything jumps off screen, and then game start is put back at home with scale 1, so it
		// alone stays visible and still.
		OutDisplayDirect();

		if (m_gamestart != null)
		{
			DOTween.Kill( m_gamestart, false );
			m_gamestart.GetComponent<RectTransform>().anchoredPosition = m_pos_original_gamestart;
			m_gamestart.GetComponent<RectTransform>().localScale = Vector3.one;
		}
	}

	public void SetDisplayForStateAppearEnd()
	{
		OutDisplayDirect();
		// Elements jump out and then slide in, which gives the entry animation a known starting
		// point.
		InDisplay();
		
		if(m_gamestart != null)
		{
			m_gamestart.GetComponent<RectTransform>().anchoredPosition = m_pos_original_gamestart;
		}
	}

	//本来あるべき場所に移動
	public void InDisplay() {
		//guard on
		m_input_guard.enabled = true;
		
		if(m_gamestart != null)
		{
			DOTween.Kill(m_gamestart.GetComponent<RectTransform>(), false);
			m_gamestart.GetComponent<RectTransform>().localScale = Vector3.one;
		}

		// m_move_left must not be empty: index 0 is read directly, and its tween carries the
		// callback that ends the transition.
		DOTween.Kill( m_move_left[0], false);

		Button[] buttons = m_move_left[0].gameObject.GetComponentsInChildren<Button>();
		foreach(Button button in buttons)
		{
			button.enabled = true;
		}

		m_move_left[0].DOAnchorPos( m_pos_original_left[0], m_transfer_time, false).SetEase(m_in_ease).OnComplete(()=>{
			// Unity's overloaded null check catches the case where this component was destroyed
			// before the tween finished. Without it, SetupDefaultMove would touch destroyed
			// objects.
			if(this == null || gameObject == null) return;

			// Restarts the cursor bob and the game start pulse, and drops the guard, only once the
			// first left element has arrived home.
			SetupDefaultMove();
			if(m_input_guard != null) m_input_guard.enabled = false;
		});
		
		for(int i = 1; i< m_move_left.Count; i++)
		{
			DOTween.Kill( m_move_left[i], false);
			
			buttons = m_move_left[i].gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = true;
			}
			
			m_move_left[i].DOAnchorPos( m_pos_original_left[i], m_transfer_time, false).SetEase(m_in_ease);
		}


		for(int i = 0; i< m_move_right.Count; i++)
		{
			DOTween.Kill( m_move_right[i], false);
			
			buttons = m_move_right[i].gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = true;
			}

			m_move_right[i].DOAnchorPos( m_pos_original_right[i], m_transfer_time, false).SetEase(m_in_ease);
		}
		for(int i = 0; i< m_move_up.Count; i++)
		{
			DOTween.Kill( m_move_up[i], false);
			
			buttons = m_move_up[i].gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = true;
			}

			m_move_up[i].DOAnchorPos( m_pos_original_up[i], m_transfer_time, false).SetEase(m_in_ease);
		}
		for(int i = 0; i< m_move_down.Count; i++)
		{
			DOTween.Kill( m_move_down[i], false);
			
			buttons = m_move_down[i].gameObject.GetComponentsInChildren<Button>();
			foreach(Button button in buttons)
			{
				button.enabled = true;
			}

			m_move_down[i].DOAnchorPos( m_pos_original_down[i], m_transfer_time, false).SetEase(m_in_ease);
		}
	}
	
	public void ChangeDeckPanel(int direction, System.Action call1 = null,System.Action call2 = null ) {
		// The panel's current position is taken as its new home, so PanelIn returns it to where it
		// stood when this call began.
		m_pos_original_deckpanel = m_deck_panel.anchoredPosition;

		//guard on
		m_input_guard.enabled = true;

		KillDefaultMove();

		// A negative direction pops the left cursor and any other value pops the right one. Zero
		// counts as right and does not move the panel.
		if (direction < 0) {
			m_cursor_left.localScale = MODEL_SCALE;
			m_cursor_left.DOScale(VECOR3_ONE, 0.2f).SetEase(Ease.InOutBack);
		} else {
			m_cursor_right.localScale = MODEL_SCALE;
			m_cursor_right.DOScale(VECOR3_ONE, 0.2f).SetEase(Ease.InOutBack);
		}

		Vector2 move = m_pos_original_deckpanel;
		// For example, a home x of 0 and a direction of 1 move the panel out to x = 852.
		move.x += direction * 852;

		// call1 runs when the slide out ends, right after the slide in has started. call2 waits
		// until the panel is home again.
		m_deck_panel.DOAnchorPos(move, 0.5f).SetEase(m_out_ease).OnComplete(()=>{
			PanelIn(direction,call2);
			Action.Call(call1);
		});
	}

	/// <summary>
	/// 収納した後のインの動き
	/// </summary>
	private void PanelIn(int direction,System.Action call2 = null) {
		if(this == null || gameObject == null) return;

		// The panel reappears on the far side. With a home x of 0 and a direction of 1 it is
		// placed at x = -640, which is -1 × 1 × 640, and then slides back to 0 over 0.5 seconds.
		m_deck_panel.anchoredPosition = new Vector2(m_pos_original_deckpanel.x + (-1 * direction * 640), m_pos_original_deckpanel.y);
		
		//入りの動き
		m_deck_panel.DOAnchorPos(m_pos_original_deckpanel, 0.5f).SetEase(m_in_ease).OnComplete(()=>{
			if(this == null || gameObject == null) return;


			Action.Call(call2);
			// Brings back the cursor bob and the game start pulse that ChangeDeckPanel stopped,
			// snapping the cursors to their home positions first.
			SetupDefaultMove();

			m_input_guard.enabled = false;
		});
	}
}
