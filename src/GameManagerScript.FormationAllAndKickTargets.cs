/*
 * Runs several training modes nested in GameManagerScript: a full-formation match that scores
 * goals and restarts by kick-off or throw-in, two shoot-at-panel drills (one with moving panels,
 * one with a limited ball supply that rotates through team-0 players), and the setup and phase
 * dispatch of a four-versus-one pass drill. Each mode is driven by a phase number read through
 * Phase1 and changed with SetPhase1, and per-frame handlers switch on it. Telop, fade and in-game
 * callbacks advance that phase or call StartGame again. Scores, restart position, restart team,
 * throw-in flag and UI live on the shared gameMgr, which these classes read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript> {

	private partial class GameMgrTrnFormationAll : TrainingModule {
		//--------------------------------------------------
		//メソッド

		/// <summary>
		/// ゲームの判定結果を行います。
		/// </summary>
		private void GamePlayJudgeResult() {

			// タイマーを止める
			PauseTimer();

			// パニック状態の解除
			PuniconDisable();

			//AIを無効にする
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();

			// コンティニューできるか
			bool isContinuable = true;
			// 終了条件が満たされている場合はコンティニューできない
			if (isFinishCondition)
				isContinuable = false;

			// Team 0 scoring gives points. The first-goal bonus is checked before playerScore is
			// incremented, so it only fires at 0-0; reversing the order would mean it never fires.
			if (mGoalTeam == PlayerManagerScript.TEAM0) {

				StopAPSkill(false);

				// Both scores zero means this is the match's first goal, e.g. 0-0 earns the bonus
				// while 1-0 does not.
				if (gameMgr.trainingOutputParam.playerScore == 0 && gameMgr.trainingOutputParam.enemyScore == 0)
					AddTechnicalPoint(PLPTS.PTS_GOAL_CORN_FIRST);

				gameMgr.trainingOutputParam.playerScore++;
				// The goal is recorded in the result data with the current training time, and the
				// restart is set up as a kick-off before the goal points and combo step are added.
				gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Goal, 1, gameMgr.trainingOutputParam.GetTime());
				InGame_SetGoal();
				AddTechnicalPoint(PLPTS.PTS_GOAL_CORN);
				CalcTechnicalPointCombo();
				SetPhase1(IN_GAME_PHASE.WAIT);

				Singleton<SoundUtil>.I.CallSysSE_Tap();
				mGoalEffect.SetActive(true);
				// The goal effect stays visible until the telop ends. Play only restarts from the
				// callback if the finish condition still does not hold at that point.
				PlayTelopGoal(() =>{
					mGoalEffect.SetActive(false);

					if (!isFinishCondition)
						StartGame();
				}, isContinuable);

			} else if (mGoalTeam == PlayerManagerScript.TEAM1) {

				// An enemy goal while the finish condition already holds only stops skills; the
				// score, result count and combo are left unchanged.
				StopAPSkill(false);

				if (!isFinishCondition) {
					gameMgr.trainingOutputParam.enemyScore++;
					gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Goal);
					InGame_SetGoal();
					// Conceding breaks the combo, so the next team-0 goal counts as the first of a
					// new streak.
					EndTechnicalPointCombo();

					Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
					SetPhase1(IN_GAME_PHASE.WAIT);

					PlayTelopMiss(() => {
						if (!isFinishCondition)
							StartGame();
					}, isContinuable);
				}

			} else {
				// Neither team scored, e.g. a line-out. Active skills are force-ended here, unlike
				// on goals, and play restarts after a fade-out.
				if (!isFinishCondition) {

					StopAPSkill(true);
					SetPhase1(IN_GAME_PHASE.WAIT);

					PlayFadeOut(() => {
						if (!isFinishCondition)
							StartGame();
					});
				}
			}

			//得点表示セット
			gameMgr.trainingUI.SetContinuePass(continueSuccessCount, is_anm: true);
			// The continue-pass count is shown with animation before it is reset, so the display
			// shows the streak that just ended.
			ResetContinueSuccessCount();

			gameMgr.trainingUI.SetScore(gameMgr.trainingOutputParam.playerScore, gameMgr.trainingOutputParam.enemyScore);
		}

		//--------------------------------------------------

		protected override void TimeupEnd() {
			// Running out of time also ends the combo streak, the same as conceding.
			base.TimeupEnd();
			EndTechnicalPointCombo();
		}

		//---------------------------------------

		private void InGame_SetGoal() {
			// A goal restarts as a kick-off from the origin. 1 - mGoalTeam turns team value 0 into
			// 1 and 1 into 0, so the team that conceded kicks off.
			gameMgr.StartBallPos = Vector3.zero;
			mGameStartMode = IN_GAME_START_MODE.KICK_OFF;
			gameMgr.formAllThrowInFlag = false;
			gameMgr.StartBallTeam = 1 - mGoalTeam;
		}

		//--------------------------------------------------
		/// <summary>
		/// ラインアウト時の再開処理
		/// </summary>
		private void InGame_SetLineOut() {

			// 位置補正
			Vector3 lastBallPos = Vector3.zero;
			BallScript ballScr = gameMgr.GetBallScr();
			// A ball that has almost stopped (speed under 0.1) is out where it lies. Its position
			// is copied with y set to 0 so the restart is on the ground.
			if (ballScr.ballRigidbody.velocity.magnitude < 0.1f) {
				lastBallPos = ballScr.transform.position;
				gameMgr.StartBallPos = lastBallPos;
				gameMgr.StartBallPos.y = 0f;
			} else {
				// For a moving ball, a point 20 units back along its velocity is taken, and the
				// segment from there to the ball is crossed with the court edge. The crossing is
				// written into lastBallPos, and dir tells which edge was crossed.
				Vector3 startBallPos = ballScr.transform.position
									 - ballScr.ballRigidbody.velocity.normalized * 20.0f;
				int dir = mGameCourt.GetPtcCrossPosXZ
							(ref lastBallPos, startBallPos, ballScr.transform.position);
				// Vector3 is a struct, so the restart position is copied here, before the 1.3
				// scaling. The scaling only pushes the test point outward for the end-line checks
				// below, e.g. a crossing at z = 10 becomes z = 13.
				gameMgr.StartBallPos = lastBallPos;
				if (dir == 0) {
					lastBallPos.x *= 1.3f;
				} else if (dir == 1) {
					lastBallPos.z *= 1.3f;
				}
			}

			// The team that touched the ball last gives up possession for every kind of restart
			// below.
			int lastTchTeam = gameMgr.PlMgrScr.GetLastBallTchTeam();

			// areaRect's y range holds the court's z limits. Leaving past the low-z end counts as
			// over the end line, and play restarts with a kick-off from the origin by the team
			// that did not touch last.
			if (lastBallPos.z <= mGameCourt.areaRect.yMin) {
				gameMgr.StartBallPos = Vector3.zero;
				mGameStartMode = IN_GAME_START_MODE.KICK_OFF;
				gameMgr.formAllThrowInFlag = false;
				if (lastTchTeam == PlayerManagerScript.TEAM0) {
					gameMgr.StartBallTeam = PlayerManagerScript.TEAM1;
				} else {
					gameMgr.StartBallTeam = PlayerManagerScript.TEAM0;
				}
			} else if (mGameCourt.areaRect.yMax <= lastBallPos.z) {
				gameMgr.StartBallPos = Vector3.zero;
				mGameStartMode = IN_GAME_START_MODE.KICK_OFF;
				gameMgr.formAllThrowInFlag = false;
				if (lastTchTeam == PlayerManagerScript.TEAM1) {
					gameMgr.StartBallTeam = PlayerManagerScript.TEAM0;
				} else {
					gameMgr.StartBallTeam = PlayerManagerScript.TEAM1;
				}
			} else {
				// A side-line exit is a throw-in at the StartBallPos set above, taken by 1 -
				// lastTchTeam, i.e. the other team.
				mGameStartMode = IN_GAME_START_MODE.THROWIN;
				gameMgr.formAllThrowInFlag = true;
				gameMgr.StartBallTeam = 1 - lastTchTeam;
			}

		}//InGame_SetLineOut


		//--------------------------------------------------

		/// <summary>
		/// ゲーム結果を行います。
		/// </summary>
		protected override void GameResult() {
			// Phase1 is reinterpreted as a result phase. WAIT has no case, so the handler idles
			// until a callback sets FINISH.
			GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;

			switch (phase) {
				case GAME_RESULT_PHASE.INIT:
					// The phase moves to WAIT before the demo starts, so the next frame does not
					// start the fade and score telop a second time.
					SetPhase1(GAME_RESULT_PHASE.WAIT);

					gameMgr.FadeStepFadeIn();
					Phase_SuccessDemo();
					break;

				case GAME_RESULT_PHASE.FINISH:
					SetPhase1(GAME_RESULT_PHASE.WAIT);

					FinishGame();
					break;
			}
		}


		//--------------------------------------------------
		private void Phase_StartDemo() {
			// This only parks the result phase in WAIT.
			SetPhase1(GAME_RESULT_PHASE.WAIT);
		}

		/// <summary>
		///クリア時テロップ再生
		/// </summary>
		private void Phase_SuccessDemo() {

			// The score telop shows the accumulated technical points. Its callback hides the rank
			// and sets FINISH, which GameResult then turns into FinishGame.
			PlayScore(GetTotalTechnicalPoint(), () => {
				HideTelopResultRank();
				SetPhase1(GAME_RESULT_PHASE.FINISH);
			});
		}

		private void Phase_FailedDemo() {
			// The failure telop ends in the same FINISH phase as success.
			PlayTelopTrainigMiss(() => {
				SetPhase1(GAME_RESULT_PHASE.FINISH);
			});
		}

		//--------------------------------------------------

		//チーム0がプレイヤーがヒットするとコールバック時に呼ばれます
		private void Team0HitCallBack() {
			// This stores which team's goal was hit in mHitGoalTeam. That field is separate from
			// the mGoalTeam that GamePlayJudgeResult branches on.
			mHitGoalTeam = PlayerManagerScript.TEAM0;
		}
		//チーム1がプレイヤーがヒットするとコールバック時に呼ばれます
		private void Team1HitCallBack() {
			mHitGoalTeam = PlayerManagerScript.TEAM1;
		}

		//--------------------------------------------------
		private Vector3 GetFormPos(int teamNo, int plNo) {

			// フォーメーション用の位置を返す
			return gameMgr.FormMgrScr.GetPos(teamNo, plNo);

		}//GetFormPos

		//--------------------------------------------------
		IEnumerator WaitForSeconds(float seconds, Action callback) {
			// Unity's WaitForSeconds yields for the given scaled time, after which the callback
			// runs once.
			yield return new WaitForSeconds(seconds);
			callback();
		}

		//--------------------------------------------------
		protected override void TechPtsCallBack(GameTechPtsData techPtsData) {
			// After the base handling, the four listed ids get the Bonus effect style and a
			// bonus-word request, and all other ids get the Base style. Either way the points
			// appear at the ball and are added to the total.
			base.TechPtsCallBack(techPtsData);
			Training.PointEffectManager.PointType pointType = Training.PointEffectManager.PointType.Base;

			if (techPtsData.id == 38 || techPtsData.id == 44 || techPtsData.id == 46 || techPtsData.id == 48) {
				pointType = Training.PointEffectManager.PointType.Bonus;
				gameMgr.trainingGallery.RequestBonusWord();
			}

			CreateMainPointEffect(gameMgr.BallGo.transform.position, techPtsData.addPoint, techPtsData.cmbCtr, pointType);
			AddTotalTechnicalPoint(techPtsData.addPoint);
		}

		//--------------------------------------------------
		// コンボ管理系の処理を軽量化するため、個々の処理をメソッド化
		/// <summary>
		/// テクニカルポイントコンボ点加算
		/// </summary>
		void CalcTechnicalPointCombo() {
			// mComboCount is a raw count of goals in a row, and the display shows one less. The
			// first goal makes it 1 and shows 0 with no combo points. The second makes it 2, so
			// comboCount is 1 and combo points are calculated for 1.
			mComboCount++;

			// コンボ数表示用 最初に达成したコンボ数は１ではなく０なので、－する
			int comboCount = mComboCount - 1;

			// 新記録が発生したら
			comboUI.SetCombo(mComboCount - 1,UIComp_TrnAdditional.AnimType.UP);
			// maxCombo is kept as a raw count and compared raw, so it is also shown minus one.
			if (mComboCount > this.maxCombo) {
				// 最大コンボ更新
				this.maxCombo = mComboCount;

				// -1はコンボ数の初期値(=0)がカウント的には１なので、１を引いている
				comboUI.SetMaxCombo(mComboCount - 1);
			}
			// 二連目以降ならコンボ点獲得
			if (comboCount > 0) {
				// コンボ点求め技テクニカルポイントと合算
				int comboPt = addPlayPts(PLPTS.PTS_3VS3_COMB_N, comboCount);
				CreateMainPointEffect(gameMgr.BallGo.transform.position, comboPt, comboCount, Training.PointEffectManager.PointType.Combo
					, 0.01f);
				AddTotalTechnicalPoint(comboPt);
			}
		}

		//--------------------------------------------------
		/// <summary>
		/// コンボのリセットを一つの関数にまとめた
		/// </summary>
		void EndTechnicalPointCombo() {
			// Ending a streak shows 0 with the down animation and zeroes the raw counter, so the
			// next goal starts again at raw 1.
			comboUI.SetCombo(0,UIComp_TrnAdditional.AnimType.DOWN);
			mComboCount = 0;
		}

		//--------------------------------------------------
		/// <summary>
		/// 使用されているballのYの値を調べ、ゴールした際の高さをこえているかを
		/// 測る。
		/// </summary>
		bool CheckBallHeight(GameObject ball,float goalHeight,float halfBallSize = 0.3f){
			// The result is true when the ball's centre is below goalHeight plus half the ball
			// size, e.g. a goalHeight of 2.0 with the default 0.3 gives true for y < 2.3.
			bool ret = false;
			if(ball.transform.position.y < goalHeight + halfBallSize){
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// These values are cast to and from the integer Phase1, so their numbers must stay as they
		/// are.
		/// </summary>
		enum GAME_RESULT_PHASE {
			INIT = 0,
			FINISH = 1,
			WAIT = 2,
		}

		enum GAME_START_PHASE {
			SETUP = 0,
			FINISH = 1,
			/// <summary>
			/// START_WAIT shares FINISH's value, so both names select the same phase.
			/// </summary>
			START_WAIT = FINISH,	// マップイン後そのまま開始
		}

		enum IN_GAME_PHASE {
			OPENING = 0,
			START = 1,
			PLAY = 2,
			JUDGE_RESULT = 3,
			RESTART = 4,
			WAIT = 5,
		}

		/// <summary>
		/// This is the restart kind chosen by InGame_SetGoal and InGame_SetLineOut.
		/// </summary>
		enum IN_GAME_START_MODE {
			KICK_OFF = 0,
			THROWIN = 1,
			FREE_KICK = 2,
		}

		enum OPENING_PHASE {
			INIT = 0,
			PLAY = 1,
			FINISH = 2,
		}
		enum PASS_STATE {
			NONE = 0,
			PASS = 1,
		}
		#region アクティブ・パッシブスキル仕切り直し
		/// <summary>
		/// The no-goal restart passes true so that a running active skill is cut off. Both skill
		/// kinds are then disabled until StartAPSkill turns them back on.
		/// </summary>
		void StopAPSkill(bool forceEnd) {
			if (forceEnd) {
				gameMgr.ActSklForceEnd();
			}
			gameMgr.PlMgrScr.SetActSklEnableMode(false);
			gameMgr.PlMgrScr.SetPsvSklEnableMode(false);
		}
		//--------------------------------------------------

		void StartAPSkill() {
			gameMgr.PlMgrScr.SetActSklEnableMode(true);
			gameMgr.PlMgrScr.SetPsvSklEnableMode(true);

		}
		#endregion
	}

	//--------------------------------------------------

	private class GameMgrTrnMoveShootKickTarget : GameMgrTrnShootKickTarget {

		public GameMgrTrnMoveShootKickTarget() {
			// The only change from the base class at construction is which target-object resource
			// is loaded.
			this.kickTargetInfo = Soccer.Common.ResourceInfo.Training.Shoot.MovingKickTargetObject();
		}

		protected override void GamePlayKick() {
			(mKickTargetPanels as MovingKickTargetPanels).MovePanels(CurrentNum());
			base.GamePlayKick();
		}

		protected override void GamePlayJudge() {
			(mKickTargetPanels as MovingKickTargetPanels).MovePanels(CurrentNum());
			base.GamePlayJudge();
		}

		protected override void GamePlayJudgeResult() {
			(mKickTargetPanels as MovingKickTargetPanels).StopSwitchPanels();
			base.GamePlayJudgeResult();
		}

		/// <summary>
		/// This picks the panel count for the current kick stage. A step value of 0 turns that
		/// stage off, and later stages are checked first. With panelStep {_,3,6} and panelNum
		/// {1,2,3}, kicks 0–2 give 1, kicks 3–5 give 2, and 6 or more give 3. panelStep[0] is never
		/// read.
		/// </summary>
		public int CurrentNum() {
			int panelCount = 0;
			int step1 = mKickTargetPlaceInfo.panelStep[1];
			int step2 = mKickTargetPlaceInfo.panelStep[2];

			if (step2 != 0 && step2 <= mKickCount) {
				panelCount = mKickTargetPlaceInfo.panelNum[2];
			} else if (step1 != 0 && step1 <= mKickCount) {
				panelCount = mKickTargetPlaceInfo.panelNum[1];
			} else {
				panelCount = mKickTargetPlaceInfo.panelNum[0];
			}
			return panelCount;
		}

	}

	//--------------------------------------------------
	private class GameMgrTrnNewShootKickTarget : GameMgrTrnShootKickTarget {

		//--------------------------------------------------
		public GameMgrTrnNewShootKickTarget() {
			this.kickTargetInfo = Soccer.Common.ResourceInfo.Training.Shoot.NewKickTargetObject();
		}

		//--------------------------------------------------
		int currentPanelPosition = -1;
		/// <summary>
		/// This is the team-0 member number of the player kicking now. It wraps to 0 when the next
		/// number has no player.
		/// </summary>
		int currentPlayer = 0;
		Training.BallCounter mBallCounter;
		bool initialized = false;
		/// <summary>
		/// These are the waiting spots, indexed by member number and filled from the place info in
		/// GameInit.
		/// </summary>
		Vector3[] otherTrainingPositions = new Vector3[3];

		/// <summary>
		/// This makes the ChangePanel call that follows the initial one do nothing.
		/// </summary>
		bool firstTime = true;

		//--------------------------------------------------
		protected override PlayerScript mControlPlayer {
			get { return m_ControlPlayer; }
			set {
				// Each time the kicking player changes, the ball is resized for that player.
				m_ControlPlayer = value;
				ApplyBallScale();
			}
		}

		//--------------------------------------------------
		Soccer.Common.NewKickTargetPlaceInfo mNewKickTargetPlaceInfo {
			// This is null unless SetKickTargetData has stored a NewKickTargetPlaceInfo.
			get { return mKickTargetPlaceInfo as Soccer.Common.NewKickTargetPlaceInfo; }
		}

		//--------------------------------------------------
		public override void SetKickTargetData() {
			mKickTargetPlaceInfo = new Soccer.Common.NewKickTargetPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);
		}

		public override void CreateHintDialog() {
			gameMgr.trainingUI.CreateTrainingHintDialog(mNewKickTargetPlaceInfo.startBalls, -1);
		}

		//--------------------------------------------------
		/// <summary>キックパネル情報を初期化します ※継承クラスで再定義してください</summary>
		public override void InitPanelPointTable() {

			// パネルポイント表は、追加でレベルも判定に入ってくるため、
			// クエストデータで判定できないので、
			// 直接数値とPLPTSを入力
			//								0	1	2	3	4	5
			mPointTable = new int[1][];
			// There is one row of six columns, and InitPanel indexes the columns by the highScore
			// and lowScore values from the place info.
			mPointTable[0] = new int[6];
			mPlptsTable = new PLPTS[1][];
			mPlptsTable[0] = new PLPTS[6];

			mPointTable[0][0] = GetTechnicalPoint(PLPTS.HUNDRED_PANEL);
			mPointTable[0][1] = GetTechnicalPoint(PLPTS.THREE_HUNDRED_PANEL);
			mPointTable[0][2] = GetTechnicalPoint(PLPTS.FIVE_HUNDRED_PANEL);
			mPointTable[0][3] = GetTechnicalPoint(PLPTS.THOUSAND_PANEL);
			mPointTable[0][4] = GetTechnicalPoint(PLPTS.TWO_THOUSAND_PANEL);
			mPointTable[0][5] = GetTechnicalPoint(PLPTS.THREE_THOUSAND_PANEL);
			mPlptsTable[0][0] = PLPTS.HUNDRED_PANEL;
			mPlptsTable[0][1] = PLPTS.THREE_HUNDRED_PANEL;
			mPlptsTable[0][2] = PLPTS.FIVE_HUNDRED_PANEL;
			mPlptsTable[0][3] = PLPTS.THOUSAND_PANEL;
			mPlptsTable[0][4] = PLPTS.TWO_THOUSAND_PANEL;
			mPlptsTable[0][5] = PLPTS.THREE_THOUSAND_PANEL;
		}

		//--------------------------------------------------
		public void ApplyBallScale() {
			// The scale is 1 + 0.01 × questValue × (ballParameter − 1), clamped to [1,
			// ballParameter]. With questValue 50 and ballParameter 1.5 it is 1.25. With questValue
			// 200 it would be 2.0, which is clamped to 1.5. With no player, a questValue of 0 or
			// less, or a ballParameter of 1 or less, the size is reset instead.
			if (mControlPlayer != null && mControlPlayer.questValue > 0 && 1.0f < mNewKickTargetPlaceInfo.ballParameter) {
				Singleton<GameManagerScript>.I.GetBallScr().ScaleBallSize(
					Mathf.Clamp(1.0f + 0.01f * mControlPlayer.questValue * (mNewKickTargetPlaceInfo.ballParameter - 1.0f),
						1.0f, mNewKickTargetPlaceInfo.ballParameter)
					);
			} else {
				Singleton<GameManagerScript>.I.GetBallScr().ResetBallSize();
			}
		}

		//--------------------------------------------------
		protected override void GamePlayKickIni() {
			// The sound plays and the kicker is put in-game before play moves to the KICK phase.
			Singleton<SoundUtil>.I.CallSysSE_TouchLine();
			mControlPlayer.InGameOn();
			SetPhase1(IN_GAME_PHASE.KICK);
		}

		//--------------------------------------------------
		protected override void GamePlay() {
			// RESTART moves control to the next player, and JUDGE_RESULT sends players walking.
			// Both then fall through to the base handler.
			switch ((IN_GAME_PHASE)Phase1) {
				case IN_GAME_PHASE.RESTART:
					ChangeActivePlayer();
					break;

				case IN_GAME_PHASE.KICK:
					// If the base handler moved the phase out of KICK, a kick happened and one
					// ball is used up. The return stops the base handler from running twice in one
					// frame.
					base.GamePlay();
					if ((IN_GAME_PHASE)Phase1 != IN_GAME_PHASE.KICK) {
						UseBall();
					}
					return;

				case IN_GAME_PHASE.JUDGE_RESULT:
					SwitchPlayers();
					break;
			}
			base.GamePlay();
		}

		//--------------------------------------------------
		protected override void GameInit() {
			// The base setup runs first. The ball counter is found among comboUI's children and
			// starts at the quest's ball count.
			base.GameInit();

			mBallCounter = comboUI.GetComponentInChildren<Training.BallCounter>();
			mBallCounter.SetBalls(mNewKickTargetPlaceInfo.startBalls);
			gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.NEWSHOOT);
			for (int i = 0; i < 3; i++) {
				otherTrainingPositions[i] = mNewKickTargetPlaceInfo.playerWaitingPositions[i];
			}
			int memberNo = 0;
			PlayerScript player = null;
			// Team-0 players 1 onward go to the waiting spots, using index memberNo, and the loop stops
			// at the first missing player. The array holds three spots, so indices 1 and 2 are
			// reached and player 0 is not placed here.
			while ((player = GetPlayerScr(PlayerManagerScript.TEAM0, ++memberNo)) != null) {
				player.transform.position = otherTrainingPositions[memberNo];
				gameMgr.PlMgrScr.SetKick_KickTargetTap(player.GetPlayerTm(), player.GetPlayerNo());
			}
		}

		//--------------------------------------------------
		/// <summary>条件クリアチェック</summary>
		/// <remarks>継承クラスで再定義しないならここ</remarks>
		protected override void CheckCondition() {
			// CheckBallConditionに移動
		}

		//--------------------------------------------------
		bool CheckBallCondition() {
			// When the training condition is met for the remaining balls, input is disabled and
			// the finish sequence plays. Otherwise the result is the condition's isFinish flag, so
			// true from either source tells the caller not to continue play.
			if (gameMgr.trainingCondition.CheckBall(mBallCounter.RemainingBalls)) {
				DisableInput();
				PlayFinish(() => FinishedEnd());
				return true;
			}

			return gameMgr.trainingCondition.isFinish;
		}


		//--------------------------------------------------
		/// <summary>Trainigのコンテンツごとの初期化</summary>
		protected override void InitializeTrainingUI() {
			comboUI.ChangeMode(Training.UI.TrainingUI.MODE.NEWSHOOT);
		}

		//--------------------------------------------------
		/// <summary>キックターゲットポイントを求めます。技ポイントを優先して取れます。</summary>
		protected override void CalcTechnicalPoint() {
			// Every panel hit by this kick adds its points, and one effect shows the sum at the
			// ball, e.g. hits worth 100 and 300 show 400. The effect is flagged when any hit panel
			// is the maximum-point one. As written, totalCalcCount and totalCount always hold the
			// same value.
			int totalCount = 0;
			int totalCalcCount = 0;
			int hitCount = mKickTargetPanels.hitPanelCount;
			bool flg = false;

			for (int i = 0; i < hitCount; i++) {
				int panelIdx = mKickTargetPanels.GetLastHitPanelIdxs(i);
				if (panelIdx == mKickTargetPanels.GetMaxPointIndex()) {
					flg = true;
				}
				int count = AddTechnicalPoint(mPlptss[panelIdx]);
				totalCalcCount += count;
				totalCount += count;
			}

			var isExcellentMaybe = flg;
			CreateMainPointEffect(gameMgr.BallGo.transform.position, totalCalcCount, 0, Training.PointEffectManager.PointType.Base, 0.5f , isExcellentMaybe);
			AddTotalTechnicalPoint(totalCount);
		}

		protected override void AddContinueSuccessCount() {
			// パネル破壊では加算しない
		}

		//--------------------------------------------------
		protected override void PlayTelopSuccess(Action callback, bool fade_out = true, bool isPlaySe = true) {
			// The caller's callback only runs when the ball condition has not ended the drill.
			// Fading out is skipped once no balls remain, so the finish sequence follows directly.
			base.PlayTelopSuccess(() => {
				if (!CheckBallCondition()) {
					callback();
				}
			}, mBallCounter.RemainingBalls>0 ? fade_out : false, isPlaySe);
		}

		protected override void PlayTelopNuki(int hitCount, Action callback, bool fade_out = true) {
			// A through shot is handled exactly like a success, and hitCount is not used.
			PlayTelopSuccess(callback, fade_out);
		}

		//--------------------------------------------------
		protected override void ChangePanel(bool next) {
			// The first call builds the panels and the second does nothing. After that, clearing
			// every panel of the stage counts a kick and rebuilds the panels, possibly for the
			// next stage. Otherwise the hit panels come back and the hit record is cleared.
			if (!initialized) {
				// 初回のみ出現させる
				InitPanel();
				initialized = true;
			} else if (firstTime) {
				// 初回時のみ
				firstTime = false;
			} else if ((mKickTargetPanels as NewKickTargetPanels).AllPanelsHit(mKickTargetPlaceInfo.panelNum[currentPanelPosition])) {
				mKickCount++;
				InitPanel();
			} else {
				(mKickTargetPanels as NewKickTargetPanels).ReactivatePanels(mKickTargetPlaceInfo.panelNum[currentPanelPosition]);
				mKickTargetPanels.Clear();
			}
		}

		//--------------------------------------------------
		void UseBall() {
			mBallCounter.UseBall();
		}

		//--------------------------------------------------
		void SwitchPlayers() {
			// The next player is member currentPlayer + 1, wrapping to member 0. The run range is
			// widened first so that the current kicker can walk back to its waiting spot. That
			// walk is skipped while time is stopped.
			var actorPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, currentPlayer + 1);
			if (actorPlayer == null) {
				actorPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, 0);
			}

			ResetRunRange(mControlPlayer);
			if (!Singleton<TimeManager>.I.IsStopped()) {
				mControlPlayer.SetRunPhase(PlayerScript.RUN_TYPE.TARGET_POS, otherTrainingPositions[currentPlayer]);
			}
			// The incoming player walks to the kick position mPlayerPos.
			actorPlayer.SetRunPhase(PlayerScript.RUN_TYPE.TARGET_POS, mPlayerPos);
		}

		//--------------------------------------------------
		void ChangeActivePlayer() {
			// The outgoing player is snapped to its waiting spot in case the walk did not finish.
			// Assigning mControlPlayer goes through its setter, so the ball is rescaled for the
			// new player.
			mControlPlayer.transform.position = otherTrainingPositions[currentPlayer];
			currentPlayer++;
			mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, currentPlayer);
			if (mControlPlayer == null) {
				currentPlayer = 0;
				mControlPlayer = GetPlayerScr(PlayerManagerScript.TEAM0, currentPlayer);
			}

			SetRunEnableRange();
		}

		//--------------------------------------------------
		void ResetRunRange(PlayerScript playerScript) {
			// The range starts at the origin and spans the pitch size plus a 3-unit margin.
			playerScript.SetRunEnableRange(new Rect(0.0f, 0.0f, Singleton<FieldScript>.I.ptcWIDTH + 3.0f, Singleton<FieldScript>.I.ptcHEIGHT + 3.0f));
		}

		//--------------------------------------------------
		protected override void PlayTelopMiss(Action callback, bool fade_out = true, float posx = 0f, float posy = 0f, bool isPlaySe = true) {
			// With no balls left, the miss telop does not fade and its callback only checks the
			// ball condition. The caller's callback is dropped, so play does not restart.
			if (mBallCounter.RemainingBalls > 0) {
				base.PlayTelopMiss(callback, fade_out, posx, posy, isPlaySe);
			} else {
				base.PlayTelopMiss(() => {
					CheckBallCondition();
				}, false, posx, posy);
			}
		}

		//--------------------------------------------------
		void InitPanel() {
			int panelCount;
			int step1 = mKickTargetPlaceInfo.panelStep[1];
			int step2 = mKickTargetPlaceInfo.panelStep[2];
			// The stage is chosen the same way as CurrentNum, and the stage index is also kept for
			// the score lookups below.
			if (step2 != 0 && step2 <= mKickCount) {
				currentPanelPosition = 2;
				panelCount = mKickTargetPlaceInfo.panelNum[2];
			} else if (step1 != 0 && step1 <= mKickCount) {
				currentPanelPosition = 1;
				panelCount = mKickTargetPlaceInfo.panelNum[1];
			} else {
				currentPanelPosition = 0;
				panelCount = mKickTargetPlaceInfo.panelNum[0];
			}

			mPoints = new int[panelCount];
			mPlptss = new PLPTS[panelCount];

			// Random.Range with integers excludes the upper bound, so this picks one panel from 0
			// to panelCount − 1. With 3 panels and a pick of 1, the points become [low, high,
			// low].
			int random = UnityEngine.Random.Range(0, panelCount);

			// ランダムで最大点を入れる
			for (int i = 0; i < panelCount; i++) {
				if (i == random) {
					mPoints[i] = mPointTable[0][(int)mNewKickTargetPlaceInfo.highScore[currentPanelPosition]];
					mPlptss[i] = mPlptsTable[0][(int)mNewKickTargetPlaceInfo.highScore[currentPanelPosition]];
				} else {
					mPoints[i] = mPointTable[0][(int)mNewKickTargetPlaceInfo.lowScore[currentPanelPosition]];
					mPlptss[i] = mPlptsTable[0][(int)mNewKickTargetPlaceInfo.lowScore[currentPanelPosition]];
				}

			}
			// The panels are rebuilt with the new values and their hit record is cleared, so the
			// last kick's hits do not carry over.
			mKickTargetPanels.SetPanels(panelCount, mPoints);
			mKickTargetPanels.Clear();
		}

	}	// GameMgrTrnNewShootKickTarget

	//--------------------------------------------------
	/// <summary>
	/// 4対1ドリブルブロックパス
	/// </summary>
	private partial class GameMgrTrnPassFourVsOne : TrainingModule {

		//--------------------------------------------------
		private const int CONTROL_PLAYER_MAX = 4;

		/// <summary>
		/// This is the key under which the direct-pass counter is registered in comboUI, shown with
		/// the label text below.
		/// </summary>
		private const int KEY_PASS_DIRECT = 2;

		private const string FORMAT_DIRECT = "ダイレクトパス";

		/// <summary>
		/// These are team-0 members 0–3 and all team-1 members, filled in GameInit.
		/// SetRunEnableRange loops over both.
		/// </summary>
		PlayerScript[] mControlPlayers = null;

		PlayerScript[] mEnemyPlayer = null;

		bool mIsSuccess = false;

		//--------------------------------------------------
		Transform mPassFourVsOneObj = null;     //!< 4対1にて作成するゲームオブジェクトの親となるゲームオブジェクト

		TrainingArea mPlayCourt = null;

		/// <summary>
		/// This is reset to member 0 at each GameStart, matching the player given the ball.
		/// </summary>
		int mLastBallKeepPlayerNo = 0;

		int maxCombo=0;

		//--------------------------------------------------
		int mKickInfoId = 0;

		BallKickInfoData mKickInfo = null;
		//--------------------------------------------------
		Soccer.Common.PassFourPlaceInfo mPassFourPlaceInfo;

		//--------------------------------------------------
		/// <summary>クエスト情報のロード</summary>
		/// <remarks>継承クラスで再定義してください</remarks>
		protected override void GameLoad() { }

		protected override void CreateFukidashi(HintControl hintControl) {
			var areaStartX = this.mPassFourPlaceInfo.areaPos.x;
			// The hint anchor sits at the area's x and its low-z edge, e.g. areaPos.z 10 with
			// areaSizeZ 8 gives z 6.
			var areaStartZ = this.mPassFourPlaceInfo.areaPos.z - (this.mPassFourPlaceInfo.areaSizeZ / 2.0f);
			hintControl.SetHintPass4vs1(GetHintInfo(), this.mControlPlayers, new UnityEngine.Vector3(areaStartX,0.0f, areaStartZ));
		}

		//--------------------------------------------------
		/// <summary>
		/// ゲーム内コンボ初期化
		/// </summary>
		public override void ResetComboInfo() {
			base.ResetComboInfo();

			this.maxCombo = 0;
		}

		//--------------------------------------------------
		/// <summary>
		/// ゲームの初期化を行います。
		/// </summary>
		protected override void GameInit() {
			isShowCombo = false;
			isShowMaxCombo = false;
			base.GameInit();
			comboUI.ShowDummy(false);

			// The place info has to exist before the court and run ranges are set, because
			// SetRunEnableRange returns early while it is null.
			this.mPassFourPlaceInfo = new Soccer.Common.PassFourPlaceInfo(this.gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);

			gameMgr.trainingUI.ChangeMode(Training.UI.TrainingUI.MODE.COMMON);

			comboUI.AddValue(KEY_PASS_DIRECT, FORMAT_DIRECT, 0);

			// The drill's prefab is instantiated under the game manager, and its "Court" child's
			// TrainingArea is then sized from the place info.
			UnityEngine.Object loadObj = Singleton<Soccer.Common.ResourceManager>.I.Load<UnityEngine.Object>(Soccer.Common.ResourceInfo.Training.Pass.PassFourVsOneObject());
			this.mPassFourVsOneObj = (UnityEngine.Object.Instantiate(loadObj) as GameObject).transform;
			this.mPassFourVsOneObj.SetParent(this.gameMgr.transform);

			Soccer.Common.TrainingObjectSetup.Setup(mPassFourVsOneObj.gameObject);

			this.mPlayCourt = this.mPassFourVsOneObj.FindChild("Court").GetComponent<TrainingArea>();

			this.mPlayCourt.SetPlaceInfo(mPassFourPlaceInfo.areaPos, mPassFourPlaceInfo.areaSizeX, mPassFourPlaceInfo.areaSizeZ);

			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();


			// Automatic control switching is turned on, and the ball starts at the first player
			// position from the place info.
			gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(true);
			gameMgr.PlMgrScr.CtrlPlChg_SetNoFrBk(true);
			gameMgr.BallGo.transform.position = mPassFourPlaceInfo.playerPos[0];

			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace);

			this.mControlPlayers = new PlayerScript[CONTROL_PLAYER_MAX];

			for (int i = 0; i < this.mControlPlayers.Length; ++i) {
				this.mControlPlayers[i] = GetPlayerScr(PlayerManagerScript.TEAM0, i);
			}

			// The enemy count comes from the training input, and every enemy is switched to AI
			// kind 3.
			this.mEnemyPlayer = new PlayerScript[this.gameMgr.trainingInputParam.enemyPersonNum];

			for (int i = 0; i < this.gameMgr.trainingInputParam.enemyPersonNum; ++i) {
				this.mEnemyPlayer[i] = GetPlayerScr(PlayerManagerScript.TEAM1, i);
				this.mEnemyPlayer[i].SetAIKind(3);
			}

			// This is called after both player arrays are filled, because it iterates over both of
			// them.
			this.SetRunEnableRange();

			gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
			gameMgr.trainingUI.SetPoint(0, false);
			StartGame();
		}

		//--------------------------------------------------
		private void SetRunEnableRange() {
			if (this.mPassFourPlaceInfo == null)
				return;

			// Every player is confined to a rectangle starting at the area position, with each
			// size 4 units larger than the area, e.g. an 8 × 6 area gives a 12 × 10 range.
			Rect range = new Rect(this.mPassFourPlaceInfo.areaPos.x,
											this.mPassFourPlaceInfo.areaPos.z,
											this.mPassFourPlaceInfo.areaSizeX + 4.0f,
											this.mPassFourPlaceInfo.areaSizeZ + 4.0f);
			for (int i = 0; i < this.mControlPlayers.Length; ++i) {
				this.mControlPlayers[i].SetRunEnableRange(range);
			}

			for (int i = 0; i < this.mEnemyPlayer.Length; ++i) {
				this.mEnemyPlayer[i].SetRunEnableRange(range);
			}
		}

		//--------------------------------------------------
		/// <summary>
		/// ゲーム開始設定を行います。
		/// </summary>
		protected override void GameStart() {

			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();

			this.PuniconEnable();
			//プレイヤー初期化
			for (int i = 0; i < this.mControlPlayers.Length; ++i) {
				// Each start places players at their drill positions, and the ball goes 0.5 units
				// off member 0 in both x and z, at member 0's feet.
				this.mControlPlayers[i].transform.localPosition = GetPlayerPosition(i);
				this.mControlPlayers[i].DirRotByNmlVec(Vector3.zero);
			}

			//ボールを最初の人の足元に
			PlayerScript ctrlPl = this.mControlPlayers[0];
			Vector3 ballPos = ctrlPl.transform.position;
			ballPos.x += 0.5f;
			ballPos.z += 0.5f;
			gameMgr.GetBallScr().SetNoFitBallPos(ballPos);

			//相手チームを初期化
			for (int i = 0; i < mEnemyPlayer.Length; ++i) {
				this.mEnemyPlayer[i].transform.localPosition = GetEnemyPosition(i);
				// Enemies face backward and wait. They are only made active when GamePlayInit's
				// in-game callback runs.
				this.mEnemyPlayer[i].DirRotByNmlVec(Vector3.back);
				this.mEnemyPlayer[i].SetAICmd_WaitInGame();
			}

			// Member 0 is registered as both ball keeper and controlled player, in line with where
			// the ball was placed.
			this.gameMgr.PlMgrScr.SetBallKeepPlayerInit(ctrlPl.GetPlayerTm(), ctrlPl.GetPlayerNo());
			this.gameMgr.PlMgrScr.SetControlPlayerInit(ctrlPl.GetPlayerNo());

			mLastBallKeepPlayerNo = 0;



			this.mIsSuccess = false;

			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, false);

			// The timer stays paused during the fade-in and starts in GamePlayInit once the
			// in-game callback fires.
			PauseTimer();
			gameMgr.FadeStepFadeIn();
			PlayGame();

		}

		//--------------------------------------------------
		/// <summary>
		///開始前のゲームのモード分岐を行います。
		/// </summary>
		protected override void GameOpening() {
			// INIT starts the start telop and then idles in PLAY. The telop's callback sets
			// FINISH, which starts the game on the next call.
			OPENING_PHASE phase = (OPENING_PHASE)Phase1;

			switch (phase) {
				case OPENING_PHASE.INIT:
					GameOpeningInit();
					break;

				case OPENING_PHASE.PLAY:
					break;

				case OPENING_PHASE.FINISH:
					StartGame();
					break;
			}//switch
		}//GameOpening

		//--------------------------------------------------
		/// <summary>
		/// ゲーム中のモード分岐を行います。
		/// </summary>
		protected override void GamePlay() {
			IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;

			switch (phase) {
				case IN_GAME_PHASE.INIT:
					GamePlayInit();
					break;

				case IN_GAME_PHASE.CONTINUE:
					GamePlayContinue();
					break;

				case IN_GAME_PHASE.PASS:
					GamePlayPass();
					break;

				case IN_GAME_PHASE.JUDGE:
					GamePlayJudge();
					break;

				case IN_GAME_PHASE.JUDGE_RESULT:
					GamePlayJudgeResult();
					break;

				case IN_GAME_PHASE.RESTART:
					GamePlayRestart();
					break;

			}

			//ポイント表示
			gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
		}

		//--------------------------------------------------
		//// <summary>
		/// ゲーム結果を行います。
		/// </summary>
		protected override void GameResult() {
			GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;

			switch (phase) {
				case GAME_RESULT_PHASE.INIT:
					GameResultInit();
					break;

				case GAME_RESULT_PHASE.FINISH:
					GameResultFinish();
					break;
			}
		}


		//--------------------------------------------------
		/// <summary>
		/// ゲームの開始前処理を行います。
		/// </summary>
		private void GameOpeningInit() {
			// The phase changes before the telop starts, so the next frame does not start a second
			// telop.
			SetPhase1(OPENING_PHASE.PLAY);

			PlayTelopTrainigStart(() =>
				SetPhase1(OPENING_PHASE.FINISH)
			);
		}


		//--------------------------------------------------
		/// <summary>
		/// ゲームの初期処理を行います。
		/// </summary>
		private void GamePlayInit() {
			// Nothing happens until the fade-in completes. The phase then leaves INIT at once so
			// the begin sequence starts only once, and its callback enables everyone, starts the
			// timer and moves on to PASS.
			if (gameMgr.IsFadeIn()) {
				SetPhase1(IN_GAME_PHASE.JUDGE);

				BeginInGame(() => {
					StartTimer();

					Singleton<SoundUtil>.I.CallSysSE_TouchLine();

					foreach (PlayerScript playerScript in this.mControlPlayers) {
						playerScript.InGameOn();
					}

					for (int i = 0; i < this.mEnemyPlayer.Length; ++i) {
						mEnemyPlayer[i].AIOff_Off();
						mEnemyPlayer[i].InGameOn();
					}

					mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
					SetPhase1(IN_GAME_PHASE.PASS);
				}, false);
			}
		}

		//--------------------------------------------------
		/// <summary>
		/// ゲームの継続処理を行います。
		/// </summary>
		private void GamePlayContinue() {

			// The success flag is cleared before the next pass so that a previous success does not
			// carry over.
			mIsSuccess = false;
			SetPhase1(IN_GAME_PHASE.PASS);
		}


	}   //GameMgrTrn4vs1

}   //class GameManagerScript
