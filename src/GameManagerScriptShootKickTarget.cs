/*
 * Sets up and runs a shooting drill at kick-target panels. GameInit loads the panel object with
 * its check lines, a parameter object and the goal target, registers four combo counters, and
 * places the TEAM0 player before starting. GameStart resets goals and players before each kick,
 * passes the previous kick's success to ChangePanel, and places the ball one unit from the player
 * toward the goal target. GamePlay dispatches Phase1 to the init, kick, judge, result and restart
 * handlers, then refreshes the target marker and score. The control player, the kick setup and the
 * kick-target data are virtual so they can be overridden.
 */
using UnityEngine;

using Training.UI;

using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	private partial class GameMgrTrnShootKickTarget : TrainingModule
	{
		/// <summary>
		/// GameInit passes this rate to the punicon's SetFlkXAdj.
		/// </summary>
		protected const float PUNI_RATE = 0.4f;

		private const int PANEL_IDX_MISS = -1;

		private const float PlayerAreaWidth = 12f;
		private const float PlayerAreaBottom = 27f;

		/// <summary>
		/// GameInit registers each key with its format label, and each counter starts at 0.
		/// </summary>
		protected const int KEY_NUKI1 = 1;
		protected const string FORMAT_NUKI1 = "1枚抜き";
		protected const int KEY_NUKI2 = 2;
		protected const string FORMAT_NUKI2 = "2枚抜き";
		protected const int KEY_NUKI3 = 3;
		protected const string FORMAT_NUKI3 = "3枚抜き";
		protected const int KEY_NUKI4 = 4;
		protected const string FORMAT_NUKI4 = "4枚抜き";

		protected int[][] mPointTable;
		protected PLPTS[][] mPlptsTable;
		protected int[] mPoints;
		protected PLPTS[] mPlptss;

		protected PlayerScript m_ControlPlayer;
		/// <summary>
		/// All of the shown code reaches the player through this property. An override therefore
		/// changes which player is placed, turned and enabled.
		/// </summary>
		protected virtual PlayerScript mControlPlayer
		{
			get { return m_ControlPlayer; }
			set { m_ControlPlayer = value; }
		}
		protected KickTargetPanels mKickTargetPanels;
		protected PassCheckPoint[] mCheckLines;

		protected Training.GoalTargetMark mGoalTargetMarker;
		protected Training.GoalTarget mGoalTarget;

		protected Vector3 mPlayerPos;
		protected Vector3 mOldPlayerPos;
		private Vector3 mShootPos;
		protected bool mIsSuccess;

		protected int mKickCount;
		protected int mKickInfoId;		// 現在のキックのKickInfoId
		protected Soccer.Common.KickTargetPlaceInfo mKickTargetPlaceInfo;

		/// <summary>
		/// GameInit loads the panel prefab from this field, so a different value here swaps the
		/// target object.
		/// </summary>
		protected ResourceInfo kickTargetInfo = ResourceInfo.Training.Shoot.KickTargetObject();

		/// <summary>
		/// GameLoad
		/// </summary>
		protected override void GameLoad()
		{
		}

		/// <summary>
		/// CreateFukidashi
		/// </summary>
		/// <param name="hintControl"></param>
		protected override void CreateFukidashi(HintControl hintControl)
		{
			hintControl.SetHintShoot(GetHintInfo());
		}

		/// <summary>
		/// キックターゲット情報設定
		/// </summary>
		public virtual void SetKickTargetData()
		{
			// GameInit calls this first because mKickTargetPanels.Init and the player and ball
			// placement all read this place info.
			mKickTargetPlaceInfo = new Soccer.Common.KickTargetPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
		}

		#region GameInit
		/// <summary>
		/// GameInit
		/// </summary>
		protected override void GameInit()
		{
			base.GameInit();
			comboUI.ShowDummy(false);
			SetKickTargetData();

			gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.COMMON);

			InitPanelPointTable();

			comboUI.AddValue(KEY_NUKI1, FORMAT_NUKI1, 0);
			comboUI.AddValue(KEY_NUKI2, FORMAT_NUKI2, 0);
			comboUI.AddValue(KEY_NUKI3, FORMAT_NUKI3, 0);
			comboUI.AddValue(KEY_NUKI4, FORMAT_NUKI4, 0);

			// キックターゲット
			UnityEngine.Object prefab = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(kickTargetInfo);
			Transform kickTargetTransform = ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform;
			TrainingObjectSetup.Setup(kickTargetTransform.gameObject);
			kickTargetTransform.SetParent(gameMgr.transform);

			mKickTargetPanels = kickTargetTransform.GetComponent<KickTargetPanels>();
			// The panels are initialised from the same place info that supplies the player
			// position.
			mKickTargetPanels.Init(mKickTargetPlaceInfo);

			Transform _checkLine = kickTargetTransform.FindChild("CheckLine");
			// This collects every PassCheckPoint under the "CheckLine" child of the target object.
			mCheckLines = _checkLine.GetComponentsInChildren<PassCheckPoint>();

			// パネル位置、キック速度を変更する
			prefab = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(ResourceInfo.Training.Shoot.KickTargetParam());
			// The parameter object is instantiated and parented, but no reference to it is kept
			// here.
			Transform _params = ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform;
			TrainingObjectSetup.Setup(_params.gameObject);
			_params.SetParent(gameMgr.transform);

			// ゴールターゲット
			prefab = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(ResourceInfo.Training.Common.GoalObject());
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			go.transform.SetParent(gameMgr.transform);
			mGoalTarget = go.GetComponent<Training.GoalTarget>();
			mGoalTargetMarker = go.GetComponent<Training.GoalTargetMark>();
			mGoalTarget.InitPanel();
			mGoalTargetMarker.Init(gameMgr.GoalScr[1], mGoalTarget);

			mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 0);
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();
			gameMgr.PlMgrScr.SetKick_KickTargetTap(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
			gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

			gameMgr.BallGo.transform.position = mKickTargetPlaceInfo.playerPos;

			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);

			mPlayerPos = mKickTargetPlaceInfo.playerPos;

			SetRunEnableRange();
			// This passes next: false. GameStart passes mIsSuccess instead, so advancing the
			// panels depends on the previous kick.
			ChangePanel(next: false);

			gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
			gameMgr.trainingUI.SetPoint(0, false);

			mControlPlayer.transform.localPosition = mPlayerPos;

			Singleton<PuniconScript>.I.SetFlkXAdj(PUNI_RATE);

			StartGame();
		}
		#endregion

		#region GameStart
		/// <summary>
		/// GameStart
		/// </summary>
		protected override void GameStart()
		{
			foreach (GoalScript goal in gameMgr.GoalScr) goal.Reset();

			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();

			// mIsSuccess still holds the last kick's result at this point. It is cleared below
			// only after ChangePanel has read it.
			ChangePanel(next: mIsSuccess);
			mGoalTarget.FreezePanel();
			mGoalTargetMarker.HideTargetMarker();

			// The ball is placed one unit from the player toward the goal target. For example, a
			// player at (0,0,20) and a target at (0,0,30) put the ball at (0,0,21).
			Vector3 dirPos = mGoalTarget.transform.position - mPlayerPos;
			Vector3 shootPos = mPlayerPos + dirPos.normalized;

			gameMgr.GetBallScr().SetNoFitBallPos(shootPos);
			mControlPlayer.transform.localPosition = mPlayerPos;
			mControlPlayer.DirRotByTargetPos(mGoalTarget.transform.position, 1f);
			// The control player starts holding the ball and is set as the player under control
			// for this kick.
			gameMgr.PlMgrScr.SetBallKeepPlayerInit(mControlPlayer.GetPlayerTm(), mControlPlayer.GetPlayerNo());
			gameMgr.PlMgrScr.SetControlPlayerInit(mControlPlayer.GetPlayerNo());

			mOldPlayerPos = mControlPlayer.transform.localPosition;
			mIsSuccess = false;

			// This records the kick info id for this attempt while the player is still out of
			// play.
			mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();

			// The timer stays paused until GamePlayKickIni starts it again.
			PauseTimer();

			gameMgr.FadeStepFadeIn();
			PlayGame();
		}
		#endregion

		#region GameOpening
		/// <summary>
		/// GameOpening
		/// </summary>
		protected override void GameOpening()
		{
			OPENING_PHASE phase = (OPENING_PHASE)Phase1;
			switch (phase)
			{
				case OPENING_PHASE.INIT: GameOpeningInit(); break;
				case OPENING_PHASE.PLAY: break;
				// Here FINISH resumes play directly instead of restarting the game.
				case OPENING_PHASE.FINISH: PlayGame(); break;
			}
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		private void GameOpeningInit()
		{
			SetPhase1((int)OPENING_PHASE.PLAY);
			PlayTelopTrainigStart(delegate ()
			{
				SetPhase1((int)OPENING_PHASE.FINISH);
			});
		}
		#endregion

		#region GamePlay
		/// <summary>
		/// GamePlay
		/// </summary>
		protected override void GamePlay()
		{
			IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;
			switch (phase)
			{
				case IN_GAME_PHASE.INIT: GamePlayInit(); break;
				case IN_GAME_PHASE.KICK_INI: GamePlayKickIni(); break;
				case IN_GAME_PHASE.KICK: GamePlayKick(); break;
				case IN_GAME_PHASE.JUDGE: GamePlayJudge(); break;
				case IN_GAME_PHASE.JUDGE_RESULT: GamePlayJudgeResult(); break;
				case IN_GAME_PHASE.RESTART: GamePlayRestart(); break;
			}

			mGoalTargetMarker.UpdateMarker();
			gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		private void GamePlayInit()
		{
			// The kick setup waits until the fade-in has finished.
			if (gameMgr.IsFadeIn())
			{
				SetPhase1((int)IN_GAME_PHASE.KICK_INI);
			}
		}

		/// <summary>
		/// シュート
		/// </summary>
		protected virtual void GamePlayKickIni()
		{
			// The timer starts and the player is enabled in the same frame, and the phase then
			// moves straight to KICK.
			StartTimer();
			Singleton<SoundUtil>.I.CallSysSE_TouchLine();

			mControlPlayer.InGameOn();
			SetPhase1((int)IN_GAME_PHASE.KICK);
		}
		#endregion

		#region GameResult
		/// <summary>
		/// GameResult
		/// </summary>
		protected override void GameResult()
		{
			// This dispatches only the INIT and FINISH result phases.
			GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;
			switch (phase)
			{
				case GAME_RESULT_PHASE.INIT: GameResultInit(); break;
				case GAME_RESULT_PHASE.FINISH: GameResultFinish(); break;
			}
		}
		#endregion
	}
}
