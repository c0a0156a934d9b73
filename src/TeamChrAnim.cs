/*
 * Drives a character's animation through three states: idle, an action played once before
 * returning to idle, and an action replayed each time its motion ends. Start adds the ChrAnim
 * component and plays idle. The SetAnim methods switch state and animation at once. The SetTimer
 * methods switch state now but apply the animation only after a delay that Update counts down.
 */
using UnityEngine;

public class TeamChrAnim : MonoBehaviour {

	protected enum StateID{
		Idle,
		ActionOnce,
		Action,
	}

	protected StateID m_state;

	protected ChrAnimNo m_animid_idle;
	protected ChrAnimNo m_animid_action;
	protected ChrAnimNo m_animid_levelup;

	protected ChrAnim m_anim;

	protected float m_wait = 0f;

	public void SetPlayerAnimation(){
		m_animid_idle = ChrAnimNo.Plz0000;
		m_animid_action = ChrAnimNo.Plz9000;
		m_animid_levelup = ChrAnimNo.Plz9001;
	}

	public void SetGKAnimation(){
		m_animid_idle = ChrAnimNo.Gkz0300;
		m_animid_action = ChrAnimNo.Gkz9000;
		m_animid_levelup = ChrAnimNo.Gkz9001;
	}

	// Use this for initialization
	void Start () {
		m_animid_idle = ChrAnimNo.Plz0000;
		m_animid_action = ChrAnimNo.Plz9000;
		m_animid_levelup = ChrAnimNo.Plz9001;
		ChrAnim anim = gameObject.AddComponent<ChrAnim>();
		anim.SetAnimNo(m_animid_idle,1f);
		m_anim = anim;
	}
	
	// Update is called once per frame
	void Update () {
		// While a delay runs, the end-of-motion checks are skipped. When the delay expires, the
		// pending state's setter runs and plays that state's animation.
		if(m_wait >0f){
			m_wait-=Time.deltaTime;
			if(m_wait<=0f){
				
				switch(m_state){
				case StateID.Idle:
					SetAnimIdle();
					break;
				case StateID.ActionOnce:
					SetAnimActionOnce();
					break;
				case StateID.Action:
					SetAnimAction();
					break;
				}
				
				m_wait = 0f;
			}
		}
		else{
			if(m_anim == null){
				return;
			}
			switch(m_state){
			case StateID.Idle:
				break;
			// The state stays ActionOnce after returning to idle, so the idle animation is set
			// again whenever IsMotionEnd reports true.
			case StateID.ActionOnce:
				if(m_anim.IsMotionEnd()){
					m_anim.SetAnimNo(m_animid_idle,1f);
				}
				break;
			case StateID.Action:
				if(m_anim.IsMotionEnd()){
					m_anim.SetAnimNo(m_animid_action,1f);
				}
				break;
			}
		}
	}
	
	public void SetAnimAction(){
		m_state = StateID.Action;
		if(m_anim != null){
			m_anim.SetAnimNo(m_animid_action,1f);
		}
	}
	
	public void SetAnimActionOnce(){
		m_state = StateID.ActionOnce;
		if(m_anim != null){
			m_anim.SetAnimNo(m_animid_action,1f);
		}
	}
	
	/// <summary>
	/// Reuses the ActionOnce state, so the character falls back to idle when the level-up motion
	/// ends.
	/// </summary>
	public void SetAnimLevelUpOnce(){
		m_state = StateID.ActionOnce;
		if(m_anim != null){
			m_anim.SetAnimNo(m_animid_levelup,1f);
		}
	}
	
	public void SetAnimIdle(){
		m_state = StateID.Idle;
		if(m_anim != null){
			m_anim.SetAnimNo(m_animid_idle,1f);
		}
	}
	
	public void SetTimerAnimAction(float time = 1f){
		m_state = StateID.Action;
		m_wait = time;
	}
	
	public void SetTimerAnimActionOnce(float time = 1f){
		m_state = StateID.ActionOnce;
		m_wait = time;
	}
	
	public void SetTimerAnimIdle(float time = 1f){
		m_state = StateID.Idle;
		m_wait = time;
	}
}
