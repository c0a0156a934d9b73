/*
 * Loads up to three character models into display slots using a two-state machine driven from
 * Update. SetInfo stores a player's parameters and raises isChangePerson. In Wait, that flag moves
 * the machine to WaitLoad, whose Init builds load data for each slot and asks ChrModelManager to
 * check asset bundles; the check's callback sets isLoad. After that, Exec loads the models one at
 * a time, hands each to the matching RegistDispChr, and returns to Wait. Slots must be registered
 * in order with AddDispChr before a load starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer.Common;

public class RegistLoadChr : MonoBehaviour {

	#region 内蔵クラス
	//ステートマシン用の内蔵
	public enum StateID{
		Wait,
		WaitLoad,
	}
	private abstract class State{
		protected RegistLoadChr P;
		public abstract void Init();
		public abstract void Exec();
		public abstract void Exit(); 
		public State( RegistLoadChr parent){
			P = parent;
		}
	}

	private class Wait : State{

		public Wait( RegistLoadChr parent)
			:base(parent){

		}
		public override void Init(){
		}

		public override void Exec ()
		{
			if (P.isChangePerson) {
				P.ChangeState (StateID.WaitLoad);
			}
		}

		public override void Exit ()
		{
		}
	}
	private class WaitLoad : State{
		public WaitLoad( RegistLoadChr parent)
			:base(parent){

		}
		public override void Init(){
			//チームデータ作る。
			List<CharaLoadData> list = new List<CharaLoadData> ();
			// Every entry of mCustomPersons is read: three by default, or one after
			// SetSingleModelSystem.
			for (int i = 0; i < P.mCustomPersons.Length; i++) {
				list.Add ( Team.SetupModel(P.mCustomPersons [i],false));
			}
			P.mLoad = list;
			P.isLoad = false;
			ChrModelManager.I.CheckAssetBundle (P.mLoad,
				() => {
					P.isLoad = true;
				},true);

			UIManager.I.HideDisplayLoading ();
			// The flag is cleared after the request is made, so any SetInfo call from here on
			// marks this load as stale.
			P.isChangePerson = false;
		}

		public override void Exec ()
		{
			if (P.isLoad) {
				// If the players changed during the bundle check, WaitLoad is entered again; its
				// Init reruns and rebuilds the load list.
				if (P.isChangePerson) {
					P.ChangeState (StateID.WaitLoad);
					return;
				}
				// Clearing isLoad keeps later frames from starting the load chain a second time.
				P.isLoad = false;
				System.GC.Collect ();
				//ロード終わったからモデル作る。
				ChrModelManager.I.LoadCharacterSingle (( GameObject firstCharacter) => {
						// A position value of 4 selects the goalkeeper animation. The first slot
						// gets no angle bias, the second 15 and the third -15.
						P.mDispChrs [0].AddModel (firstCharacter, P.mCustomPersons [0].Position == 4, 0f);

						// Each further load starts only inside the previous callback, so models
						// load one after another. Exec does nothing meanwhile because isLoad is
						// false, and the last callback switches back to Wait.
						if (P.mDispChrs.Count > 1) {
							ChrModelManager.I.LoadCharacterSingle ((GameObject secondCharacter) => {
								P.mDispChrs [1].AddModel (secondCharacter, P.mCustomPersons [1].Position == 4,  15f);
								
								if (P.mDispChrs.Count > 2) {
									ChrModelManager.I.LoadCharacterSingle ((GameObject thirdCharacter) => {
										P.mDispChrs [2].AddModel (thirdCharacter, P.mCustomPersons [2].Position == 4, -15);
										P.ChangeState (StateID.Wait);
									}, P.mLoad [2] as CharaLoadDataPlayer, P.mDispChrs [2].gameObject);
								} else {
									P.ChangeState (StateID.Wait);
								}

							}, P.mLoad [1] as CharaLoadDataPlayer, P.mDispChrs [1].gameObject);

						} else {
							P.ChangeState (StateID.Wait);
						}

					}, P.mLoad [0] as CharaLoadDataPlayer, P.mDispChrs [0].gameObject);

			}
		}

		public override void Exit ()
		{
		}
	}

	#endregion

	//ステート管理
	List<State> m_states;
	State m_nowstate;

	//登録されたVertual Cam
	List<RegistDispChr> mDispChrs;

	//ロードするキャラを登録する。
	List<CharaLoadData> mLoad;

	//ステートマシン用の変数
	bool isChangePerson;

	//ロード完了したもん
	bool isLoad;


	Soccer.Common.PersonCustomModel.Param[] mCustomPersons;

	//初期化
	void Awake()
	{
		mCustomPersons = new Soccer.Common.PersonCustomModel.Param [3];

		//ステートセットアップ
		m_states = new List<State>(2);
		//各ステートを突っ込んでくよ
		m_states.Add (new Wait (this));
		m_states.Add (new WaitLoad (this));
		//最初は待機状態
		m_nowstate = m_states[(int)StateID.Wait];

		isChangePerson = false;

		mDispChrs = new List<RegistDispChr> (3);





	}

	//一件だけ表示する場合、
	public void SetSingleModelSystem()
	{
		//でかるただけしか使わないので確保はしない。
		Array.Clear (mCustomPersons, 0, mCustomPersons.Length);
		
		// Switches to one slot and replaces the display list, dropping any displays already
		// registered, so call it before AddDispChr.
		mCustomPersons = new Soccer.Common.PersonCustomModel.Param[1];
		mDispChrs.Clear();
		
		mDispChrs = new List<RegistDispChr> (1);
		
	}


	//消去
	public void Close()
	{
		if (mDispChrs != null) {
			for (int i = 0; i < mDispChrs.Count; i++) {
				if ( mDispChrs[i] != null)
				{
					mDispChrs[i].Close();
				}
			}
		}

		Destroy (this.gameObject);
	}

	//表示先の追加
	public void AddDispChr( RegistDispChr d )
	{
		mDispChrs.Add (d);
	}


	//今ロードが可能な状態かどうか調べる。
	public bool IsLoadEnd()
	{
		// Returns true while in Wait, meaning no load is running.
		return m_nowstate == m_states [(int)StateID.Wait];
	}

	//表示する選手のデータをセットする。
	public void SetInfo(int index , Soccer.Common.PersonCustomModel.Param cp )
	{
		//範囲外は無視
		if (index >= mCustomPersons.Length) {
			return;
		}
		mCustomPersons [index] = cp;
		// The load starts on the next Update in which the machine is in Wait.
		isChangePerson = true;
	}


	//ステート遷移
	private void ChangeState(StateID next)
	{
		// Runs the old state's Exit and then the new state's Init, so changing to the current
		// state reruns its Init.
		m_nowstate.Exit ();
		m_nowstate = m_states [(int)next];
		m_nowstate.Init ();
	}

	//Updateで回す
	private void Update()
	{
		m_nowstate.Exec ();
	}
}
