/*
 * Shows one training character in its own camera view, loading the model for a card through
 * ChrModelManager. A small state machine moves from NoDisp to WaitLoad, which loads the model, and
 * then to Disp once loading ends. The model object itself is created during WaitLoad's exit.
 * Callers use Build, then Open, then SetCard and SetUp, and finally Close to release the loaded
 * data and destroy both objects.
 */
using UnityEngine;
using System.Collections.Generic;
using static Soccer.Common.AjaxDeckController.Deck.Model;

public class TeamTrainingChr : MonoBehaviour {
	
	[SerializeField]
	GameObject m_levelup_effect_prefab;
	
	private enum StateID{
		NoDisp,
		WaitLoad,
		Disp,
	}
	
	/// <summary>
	/// Indexed by casting StateID, so the entries must follow the enum's order.
	/// </summary>
	private List<State> m_states;
	
	private State m_nowstate;
	
	Param m_model;
	
	int m_card_id;

	List<CharaLoadData> m_load;

	private GameObject m_character;

	GameObject m_effect;

	private TeamChrAnim m_anim;
	
	private GameObject m_camobj;
	private Camera m_cam;
	
	public void SetCard(int card_id){
		m_card_id = card_id;
	}
	
	public void SetUp(){
		ChangeState(StateID.WaitLoad);
	}
	
	public void Delete(){
		ChangeState(StateID.NoDisp);
	}
	
	/// <summary>
	/// m_anim is set only when the model reload calls back, so Action and LevelUp depend on that
	/// having happened.
	/// </summary>
	public void Action(){
		m_anim.SetAnimActionOnce();
	}
	
	public void LevelUp(){
		m_anim.SetAnimLevelUpOnce();
	}

	public void ParameterUpEffect(){
		if(m_effect != null){
			Destroy(m_effect);
		}
		// The effect is placed at the model's origin on layer 11, the same layer the model gets.
		// Any previous effect is destroyed first, so only one exists at a time.
		GameObject go = Instantiate(m_levelup_effect_prefab);
		TransformTool.SetLayerNo(go.transform, 11);
		go.transform.SetParent(m_character.transform);
		go.transform.localPosition = Vector3.zero;
		m_effect = go;
	}

	/// <summary>
	/// 各ステート追加.
	/// </summary>
	public void Open(Param model){
		m_states = new List<State>(3);
		m_states.Add(new NoDisp(this));
		m_states.Add(new WaitLoad(this));
		m_states.Add(new Disp(this));
		// The first state becomes current without Init being called. Open must run before the
		// first Update, because Update calls into m_nowstate.
		m_nowstate = m_states[0];
		m_load = new List<CharaLoadData>();
		m_model = model;
	}
	
	/// <summary>
	/// 読み込んだモデルと自身を解放.
	/// </summary>
	public void Close(){
		m_model = null;
		Singleton<ChrModelManager>.I.UnloadCharacter(m_load);
		m_load.Clear();
		Destroy(m_camobj);
		Destroy(this.gameObject);
	}
	
	public static TeamTrainingChr Build(){
		GameObject go = (GameObject.Instantiate(Resources.Load("Team/TeamTrainingChr")) as GameObject);
		return go.GetComponent<TeamTrainingChr>();
	}
	/// <summary>
	/// 更新ステート変更.
	/// </summary>
	private void ChangeState(StateID next){
		m_nowstate.Exit();
		m_nowstate = m_states[(int)next];
		m_nowstate.Init();
	}
	
	void Start () {
		m_cam = gameObject.GetComponentInChildren<Camera>();
		m_camobj = m_cam.gameObject;
		// The camera stands 5.5 units in front of x=100, looking along +z at a point above where
		// the model is placed.
		m_camobj.transform.position = new Vector3(100f,0.9f,-5.5f);
		m_camobj.transform.LookAt(new Vector3(100f,0.9f,0f));
		m_cam.backgroundColor = new Color(1f,1f,1f,0f);
	}
	
	void Update () {
		m_nowstate.Exec();
	}
	
	// --------------------------------
	// 各ステート
	// --------------------------------
	/// <summary>
	/// ステート基本クラス.
	/// 次に登録する各クラスのためにpublicにはしない.
	/// </summary>
	private abstract class State {
		protected TeamTrainingChr P;
		public abstract void Init();
		public abstract void Exec();
		public abstract void Exit();
		public State(TeamTrainingChr parent){
			P = parent;
		}
	}
	/// <summary>
	/// ステートその１.
	/// </summary>
	private class NoDisp : State {
		public NoDisp(TeamTrainingChr parent) : base(parent){} //init
		public override void Init(){
			if(P.m_character != null){
				P.m_character.SetActive(false);
			}
		}
		public override void Exec(){}    //update
		public override void Exit(){}    //exit
	}
	private class WaitLoad : State {
		public WaitLoad(TeamTrainingChr parent) : base(parent){} //init
		public override void Init(){
			// Unloads any earlier character first, so repeated SetUp calls don't stack loads. The
			// completion callback moves to Disp, which runs this state's Exit.
			Singleton<ChrModelManager>.I.UnloadCharacter(P.m_load);
			P.m_load.Clear();
			CharaLoadData load = Team.SetupModel(P.m_card_id,P.m_model,false);
			P.m_load.Add(load);
			Singleton<ChrModelManager>.I.LoadCollectAppend(P.m_load,()=>{
				P.ChangeState(StateID.Disp);
			});
		}
		public override void Exec(){}    //update
		public override void Exit(){
			if(P == null){
				return;
			}
			if(P.gameObject == null){
				return;
			}
			// Slot 0,15 receives the loaded data. Only in the reload callback is the model
			// fetched, turned 180 degrees about y, parented here and given its TeamChrAnim.
			Singleton<ChrModelManager>.I.OverwriteModel(0,15,P.m_load[0]);
			Singleton<ChrModelManager>.I.ReloadModels((success) => {
				GameObject model = Singleton<ChrModelManager>.I.GetModel(0,15);
				TransformTool.SetLayerNo(model.transform, 11);
				model.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
				model.transform.position = new Vector3(100f,0f,0f);
				model.transform.SetParent(P.gameObject.transform);
				P.m_anim = model.AddComponent<TeamChrAnim>();
				P.m_character = model;
			}, 0);
		}    //exit
	}
	/// <summary>
	/// ステートその２.
	/// </summary>
	private class Disp : State {
		public Disp(TeamTrainingChr parent) : base(parent){} //init
		public override void Init(){
			
		}
		public override void Exec(){}    //update
		public override void Exit(){
			// Leaving Disp destroys the model, so SetUp reloads from scratch and Delete finds
			// nothing to hide.
			Destroy(P.m_character);
			P.m_character = null;
		}    //exit
	}
}
