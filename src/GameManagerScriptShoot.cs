/*
 * Runs a penalty-kick training round as a state machine driven by Phase1. GameInit builds the
 * position markers, the goal target panel, and the kicker, keeper and blocker references once.
 * GameStart then resets the ball, goals and positions before each attempt. GamePlay moves each
 * attempt through INIT, MOVE, SHOOT, JUDGE and JUDGE_RESULT, and telop and fade callbacks advance
 * the phase while the game idles in WAIT. Three controlled players take turns as kicker through
 * mControlPlayerIdx. Goals add technical points and a combo bonus that grows over consecutive
 * goals and is reset by a miss or by time-up.
 */
using System;
using UnityEngine;

using Training.UI;

using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	#region Challenge
	/// <summary>PK組み立て
	/// </summary>
	private partial class GameMgrTrnSetPlayPKChallenge : TrainingModule
	{
		/// <summary>
		/// INIT starts the start telop and switches to PLAY, which does nothing each frame. The
		/// telop callback sets FINISH, and FINISH calls StartGame.
		/// </summary>
		enum OPENING_PHASE
		{
			INIT = 0,
			PLAY,
			FINISH,
		}

		/// <summary>
		/// These values are stored in Phase1 and read by GamePlay. WAIT and TIMEUP have no handler
		/// there, so WAIT idles until a callback sets a new phase.
		/// </summary>
		enum IN_GAME_PHASE
		{
			INIT = 0,
			MOVE_INI,
			MOVE,
			SHOOT,
			JUDGE,
			JUDGE_RESULT,
			RESTART,
			WAIT,
			TIMEUP,
		}

		/// <summary>
		/// WAIT has no handler, so the result flow stays idle until PlayScore's callback sets
		/// FINISH.
		/// </summary>
		enum GAME_RESULT_PHASE
		{
			INIT = 0,
			FINISH,
			WAIT,
		}

		/// <summary>
		/// GameInit
		/// </summary>
		protected override void GameInit()
		{
			base.GameInit();
			comboUI.ShowDummy(false);

			float time = GetTimeLimit();
			// Multiplying by 1f leaves the value unchanged. The int cast drops any fraction before
			// the limit is stored back.
			time *= 1f;
			SetTimeLimit((int)time);

			// ResetBlockPlayerPosition reads the blocker positions from enemyPos in this object.
			mPkPlaceInfo = new Soccer.Common.PkPlaceInfo(gameMgr.GameMatchModel.training.questTrainingSet.PlaceInfo);

			gameMgr.trainingUI.ChangeMode(TrainingUI.MODE.COMMON);

			comboUI.AddValue((int)KEY_PLPTS.NORM, FORMAT_NORM, 0);
			comboUI.AddValue((int)KEY_PLPTS.CORNER, FORMAT_CORNER, 0);

			// 組み立て位置の生成
			UnityEngine.Object prefab = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(ResourceInfo.Training.SetPlay.PKChallengePosition());
			// The "Player" child holds one child per order slot, and getPlayerOrderPosition reads
			// the local positions of those children.
			mTrnPosRoot = ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform;
			mTrnPosRoot.parent = gameMgr.transform;
			mPlayerPosRoot = mTrnPosRoot.FindChild("Player");

			KEEPER_START_POSITION = mTrnPosRoot.FindChild("Enemy").position;
			// The ball spot is at x 0, with z equal to ptcHEIGHT_H minus ptcPENALTY_KICK_Z.
			INIT_BALL_POSITION = new Vector3(0f, 0f, gameMgr.FieldScr.ptcHEIGHT_H - gameMgr.FieldScr.ptcPENALTY_KICK_Z);

			// Slot 0 is the kicker's slot. It is moved 0.6 to the left of the ball spot and 2.5
			// lower in z, so the kicker starts from that offset.
			Transform tr = mPlayerPosRoot.GetChild(0);
			tr.localPosition = new Vector3(INIT_BALL_POSITION.x - 0.6f,
										   0f,
										   INIT_BALL_POSITION.z - 2.5f);

			prefab = Singleton<ResourceManager>.I.Load<UnityEngine.Object>(ResourceInfo.Training.Common.GoalObject());
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			go.transform.SetParent(gameMgr.transform);
			mGoalTarget = go.GetComponent<Training.GoalTarget>();
			mGoalTargetMarker = go.GetComponent<Training.GoalTargetMark>();
			mGoalTarget.InitPanel();
			mGoalTargetMarker.Init(gameMgr.GoalScr[1], mGoalTarget);

			// カメラ設定
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();
			gameMgr.PlMgrScr.CtrlPlChg_SetAutoMode(false);

			gameMgr.BallGo.transform.position = INIT_BALL_POSITION;
			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);

			// TEAM0 players 0 to 2 take turns as kicker. ChangePlayerRestart wraps the index
			// modulo 3, which matches this array length.
			mControlPlayers = new PlayerScript[3];

			for (int i = 0; i < mControlPlayers.Length; ++i)
			{
				mControlPlayers[i] = GetPlayerScr(PlayerManagerScript.TEAM0, i);
			}

			// TEAM1 index 0 is the keeper, so InitBlockPlayer fills blockers starting at index 1.
			mEnemyKeeperPlayer = GetPlayerScr(PlayerManagerScript.TEAM1, 0);
			// InitBlockPlayer must run first because ResetBlockPlayerPosition iterates the arrays
			// it creates.
			InitBlockPlayer();
			ResetBlockPlayerPosition();

			mControlPlayerIdx = 0;
			mComboCount = 0;

			gameMgr.GetBallScr().SetNoFitBallPos(INIT_BALL_POSITION);
			gameMgr.trainingUI.SetTimeLimit(gameMgr.trainingInputParam.timeCondition);
			gameMgr.trainingUI.SetPoint(0, false);
			Singleton<PuniconScript>.I.SetFlkXAdj(0.4f);
			gameMgr.trainingUI.SetTimeLimit(GetTimeLimit());


			StartGame();
		}

		/// <summary>
		/// GameStart
		/// </summary>
		protected override void GameStart()
		{
			ResetGame();

			// Each player is placed at the slot given by its turn order. For example, with
			// mControlPlayerIdx 1, player 1 takes slot 0, player 2 takes slot 1 and player 0 takes
			// slot 2.
			for (int i = 0, max = mControlPlayers.Length; i < max; ++i)
			{
				int playerIdx = getPlayerOrder(i);
				mControlPlayers[i].transform.position = getPlayerOrderPosition(playerIdx);
				mControlPlayers[i].ResetupPlayer();
			}

			mEnemyKeeperPlayer.transform.localPosition = KEEPER_START_POSITION;
			ResetBlockPlayerPosition();

			// The timer stays paused between attempts. GamePlayInit's BeginInGame callback starts
			// it again.
			PauseTimer();

			gameMgr.FadeStepFadeIn();
			PlayGame();
		}

		/// <summary>
		/// リセット
		/// </summary>
		private void ResetGame()
		{
			gameMgr.CameraScr.SetTrainingCameraPhase(gameMgr.GameMatchModel.training.questTrainingCameraPlace, true);
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.PlMgrScr.ToAllPl_InGameOff();

			// Resetting the goals stops the previous goal from satisfying IsGoalInBall in the next
			// JUDGE phase.
			foreach (GoalScript goal in gameMgr.GoalScr) goal.Reset();

			// Passing -1 and PL_NONE leaves no player holding the ball until the kick command is
			// issued.
			gameMgr.PlMgrScr.SetBallKeepPlayerInit(-1, PlayerManagerScript.PL_NONE);
			gameMgr.GetBallScr().SetNoFitBallPos(INIT_BALL_POSITION);
			gameMgr.PlMgrScr.SetControlPlayerInit(controlPlayer.GetPlayerNo());

			// These per-attempt flags are cleared here. mPostHit limits the post bonus to once per
			// attempt.
			mIsSuccess = false;
			mPostHit = false;

			// The panel stays frozen until GamePlayShoot detects the kick and activates it.
			mGoalTarget.FreezePanel();
			mGoalTargetMarker.HideTargetMarker();
		}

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
				case OPENING_PHASE.FINISH: StartGame(); break;
			}
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		private void GameOpeningInit()
		{
			// PLAY is set before the telop starts, so later frames do not re-enter init and start
			// the telop a second time.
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
			// Every frame, this dispatches the current phase and then pulls waiting players back
			// to their slots. It also refreshes the target marker and the score display.
			IN_GAME_PHASE phase = (IN_GAME_PHASE)Phase1;
			switch (phase)
			{
				case IN_GAME_PHASE.INIT: GamePlayInit(); break;
				case IN_GAME_PHASE.MOVE_INI: GamePlayMoveIni(); break;
				case IN_GAME_PHASE.MOVE: GamePlayMove(); break;
				case IN_GAME_PHASE.SHOOT: GamePlayShoot(); break;
				case IN_GAME_PHASE.JUDGE: GamePlayJudge(); break;
				case IN_GAME_PHASE.JUDGE_RESULT: GamePlayJudgeResult(); break;
				case IN_GAME_PHASE.RESTART: GamePlayRestart(); break;
			}

			for (int i = 0, max = mControlPlayers.Length; i < max; ++i)
			{
				int playerIdx = getPlayerOrder(i);
				// Players whose order equals FRONT or MID are skipped. Any other player that is
				// more than 0.7 away from its slot is sent to run back to it.
				if (playerIdx == (int)NOW_TEAM_ORDER_POSITION.FRONT || playerIdx == (int)NOW_TEAM_ORDER_POSITION.MID) continue;
				Vector3 pos = getPlayerOrderPosition(playerIdx);
				if (Vector3.Distance(mControlPlayers[i].transform.position, pos) > 0.7f)
				{
					mControlPlayers[i].SetRunPhase(getPlayerOrderPosition(playerIdx));
				}
			}

			mGoalTargetMarker.UpdateMarker();
			gameMgr.trainingUI.SetPoint(GetTotalTechnicalPoint(), true);
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		private void GamePlayInit()
		{
			// WAIT is set before BeginInGame, so the call happens only once after the fade-in. Its
			// callback goes straight to MOVE.
			if (gameMgr.IsFadeIn())
			{
				SetPhase1((int)IN_GAME_PHASE.WAIT);
				BeginInGame(delegate ()
				{
					StartTimer();
					Singleton<SoundUtil>.I.CallSysSE_TouchLine();
					mIsConer = false;
					SetPhase1((int)IN_GAME_PHASE.MOVE);
				}, false);
			}
		}

		/// <summary>
		/// 動き初期設定
		/// </summary>
		private void GamePlayMoveIni()
		{
			mEnemyKeeperPlayer.SetRunPhase(KEEPER_START_POSITION);
			SetPhase1((int)IN_GAME_PHASE.MOVE);
		}

		/// <summary>
		/// 動き
		/// </summary>
		private void GamePlayMove()
		{
			// moveCount reaches 2 only when the kicker is within 0.7 of slot 0 and the keeper is
			// no longer running. Only then is the penalty kick command issued.
			int moveCount = 0;
			Vector3 controlPosition = getPlayerOrderPosition(0);
			if (Vector3.Distance(controlPlayer.transform.position, controlPosition) > 0.7f)
			{
				controlPlayer.SetRunPhase(controlPosition);
			}
			else
			{
				moveCount += 1;
			}
			if (mEnemyKeeperPlayer.GetPhase() != PlMovePhase.PLM_RUN)
			{
				mEnemyKeeperPlayer.DirRotByNmlVec(-Vector3.forward, 1f);
				moveCount += 1;
			}
			if (moveCount == 2)
			{
				foreach (PlayerScript player in mControlPlayers)
				{
					player.InGameOn();
				}
				controlPlayer.SetAICmd_PenaltyKick();
				// This snapshot of the kick info id lets GamePlayShoot notice when the kick is
				// registered, because the id changes at that point.
				mKickInfoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
				SetPhase1((int)IN_GAME_PHASE.SHOOT);
			}
		}

		/// <summary>
		/// シュート
		/// </summary>
		private void GamePlayShoot()
		{
			int infoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
			if (infoId != mKickInfoId)
			{
				// Only after the kick are the corner panel made hittable and the keeper given
				// control.
				mGoalTarget.ActivePanel();
				mKickInfoId = infoId;
				mEnemyKeeperPlayer.InGameOn();
				mEnemyKeeperPlayer.AIOff_Off();
				mIsConer = false;
				SetPhase1((int)IN_GAME_PHASE.JUDGE);
			}
		}

		/// <summary>
		/// 判定
		/// </summary>
		private void GamePlayJudge()
		{
			// A panel hit while the panel is active awards the corner bonus. Freezing the panel
			// afterwards stops it from scoring twice.
			if (!mGoalTarget.IsFreeze && mGoalTarget.LastHitPanelIdx != -1)
			{
				mIsConer = true;
				AddTechnicalPoint(PLPTS.PTS_CORNER_GOAL);
				mGoalTarget.FreezePanel();
			}

			if (gameMgr.GetBallScr().isGoalPostHitSnd != 0 && !mPostHit)
			{
				mPostHit = true;
				AddTechnicalPoint(PLPTS.PTS_GOAL_POST);
			}

			CheckBlockPlayerShake();

			// The first branch that matches ends the attempt, so a goal is checked before any
			// failure reason. A later kick-id change, the ball being kept by either player, or an
			// out-of-line ball each counts as a miss.
			int infoId = gameMgr.PlMgrScr.BkInfo_GetBKInfoId();
			if (System.Array.FindIndex(gameMgr.GoalScr, x => x.IsGoalInBall()) != -1)
			{
				Singleton<SoundUtil>.I.CallSysSE_Tap();
				mIsSuccess = true;
				AddTechnicalPoint(PLPTS.PTS_GOAL);
				if (mIsConer) comboUI.GetValue((int)KEY_PLPTS.CORNER).AddValue(1);
				else comboUI.GetValue((int)KEY_PLPTS.NORM).AddValue(1);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (infoId != mKickInfoId)
			{
				SetRequestAdvice(ADVICE_REQUEST_BLOCK_KEEPER);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (controlPlayer.IsBallKeep())
			{
				SetRequestAdvice(ADVICE_REQUEST_BLOCK_KEEPER);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (mEnemyKeeperPlayer.IsBallKeep())
			{
				SetRequestAdvice(ADVICE_REQUEST_BLOCK_KEEPER);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (!gameMgr.FieldScr.checkLine(gameMgr.BallGo.transform.position))
			{
				SetRequestAdvice(ADVICE_REQUEST_GUIDANCE);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (IsJudgeAreaOut())
			{
				SetRequestAdvice(ADVICE_REQUEST_GUIDANCE);
				SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
			}
			else if (Vector3.Dot(Vector3.forward, gameMgr.GetBallScr().ballRigidbody.velocity) < 0f)
			{
				if (GetBlockPlayerFrontPositionZ() > gameMgr.GetBallScr().transform.position.z)
				{
					SetRequestAdvice(ADVICE_REQUEST_BLOCK_KEEPER);
					SetPhase1((int)IN_GAME_PHASE.JUDGE_RESULT);
				}
			}
		}

		/// <summary>
		/// 判定エリアよりも外の場合はtrueを返却
		/// </summary>
		/// <returns></returns>
		private bool IsJudgeAreaOut()
		{
			Vector3 ballPos = gameMgr.GetBallScr().transform.position;
			FieldScript field = gameMgr.FieldScr;

			// 横ライン判定
			float borderLeft = field.ptcGOAL_WIDTH / 2 + 1f;
			if (ballPos.x < -borderLeft || borderLeft < ballPos.x)
			{
				return true;
			}

			// 縦ライン判定ライン
			float borderBottom = field.ptcHEIGHT_H - 12f;
			if (ballPos.z < borderBottom)
			{
				return true;
			}

			float borderTop = field.ptcHEIGHT_H + 2f;
			if (ballPos.z > borderTop)
			{
				return true;
			}

			return false;
		}

		protected override void SetPhase1(int phase1, int phase2 = 0)
		{
			base.SetPhase1(phase1, phase2);
		}

		/// <summary>
		/// 判定結果
		/// </summary>
		private void GamePlayJudgeResult()
		{
			// The advice request is read and then cleared, so it does not carry over into the next
			// attempt.
			int reqAdvice = GetRequestAdvice();
			SetRequestAdvice(0);

			// ゴールターゲットノンアクティブ
			mGoalTarget.FreezePanel();
			// プレイヤー動作を止める
			controlPlayer.InGameOff();
			mEnemyKeeperPlayer.InGameOff();
			mEnemyKeeperPlayer.AIOff_CtrlTr_On();

			int lastBallTchTeam = gameMgr.PlMgrScr.GetLastBallTchTeam();

			// A last touch by TEAM1 is recorded as a keeper touch, whether or not the attempt
			// succeeded.
			if (lastBallTchTeam == PlayerManagerScript.TEAM1)
			{
				gameMgr.gameResultData.AddTrnCommonTouchGk();
			}

			if (mIsSuccess)
			{
				gameMgr.trainingOutputParam.successCount += 1;
				AddContinueSuccessCount();
				gameMgr.gameResultData.AddTrnCountList(ResultTrnCount.Type.Goal, 1, gameMgr.trainingOutputParam.GetTime());
				// The combo is counted only after success has been tallied. The telop callback
				// then rotates to the next kicker.
				CalcTechnicalPointCombo();
				SetPhase1((int)IN_GAME_PHASE.WAIT);
				PlayTelopSuccess(delegate ()
				{
					ChangePlayerRestart();
				}, isPlaySe: false);
			}
			else
			{
				// If the finish condition already holds, a miss changes nothing here. No telop
				// plays and no restart is queued.
				if (!isFinishCondition)
				{
					PauseTimer();

					gameMgr.trainingOutputParam.failureCount += 1;
					gameMgr.gameResultData.NextTrnCount(ResultTrnCount.Type.Goal);
					EndTechnicalPointCombo();
					ResetContinueSuccessCount();
					Singleton<SoundUtil>.I.CallSysSE_TouchLine();
					Singleton<SoundUtil>.I.CallSysSE_TrainingMiss();
					SetPhase1((int)IN_GAME_PHASE.WAIT);

					if (CheckAdviceMessage(reqAdvice))
					{
						switch (reqAdvice)
						{
							case ADVICE_REQUEST_BLOCK_KEEPER:
								// The advice text depends on the reason the attempt ended. Both
								// messages are shown at the same offset, 0 and -320.
								gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePkBlock(), 0, -320, true);
								break;

							case ADVICE_REQUEST_GUIDANCE:
								// ラインアウトアドバイス
								gameMgr.trainingUI.SetAdviceMessage(GetHintInfo().AdvicePkOutLine(), 0, -320, true);
								break;
						}
					}

					PlayTelopMiss(delegate ()
					{
						ChangePlayerRestart();
					}, isPlaySe: false);
				}
			}
		}

		/// <summary>
		/// プレイヤー交代
		/// </summary>
		private void ChangePlayerRestart()
		{
			if (!isFinishCondition)
			{
				// The kicker rotates 0, 1, 2, then back to 0, and everyone's slot shifts on the
				// next GameStart.
				mControlPlayerIdx = (mControlPlayerIdx + 1) % 3;

				Vector3 pos = getPlayerOrderPosition(0);
				controlPlayer.SetRunPhase(pos);

				PlayFadeOut(delegate ()
				{
					// The phase and the finish condition are checked again here, because time can
					// run out while the fade is playing.
					if (IsPhasePlay())
					{
						gameMgr.trainingUI.MessageHideNow();
						if (!isFinishCondition)
						{
							StartGame();
						}
					}
				});
			}
		}

		/// <summary>
		/// リスタート
		/// </summary>
		private void RestartGame()
		{
			// This only sets RESTART. GamePlayRestart calls StartGame on the next frame.
			if (IsPhasePlay())
			{
				SetPhase1((int)IN_GAME_PHASE.RESTART);
			}
		}

		/// <summary>
		/// リスタートフェーズ
		/// </summary>
		private void GamePlayRestart()
		{
			StartGame();
		}
		#endregion

		#region GameResult
		/// <summary>
		/// GameResult
		/// </summary>
		protected override void GameResult()
		{
			GAME_RESULT_PHASE phase = (GAME_RESULT_PHASE)Phase1;
			switch (phase)
			{
				case GAME_RESULT_PHASE.INIT: GameResultInit(); break;
				case GAME_RESULT_PHASE.FINISH: GameResultFinish(); break;
			}
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		private void GameResultInit()
		{
			// WAIT is set first, so PlayScore is started only once.
			SetPhase1((int)GAME_RESULT_PHASE.WAIT);
			gameMgr.PlMgrScr.ToAllPl_AIOff_CtrlTr();
			gameMgr.FadeStepFadeIn();

			PlayScore(GetTotalTechnicalPoint(), delegate ()
			{
				HideTelopResultRank();
				SetPhase1((int)GAME_RESULT_PHASE.FINISH);
			});
		}

		/// <summary>
		/// 終了
		/// </summary>
		private void GameResultFinish()
		{
			SetPhase1((int)GAME_RESULT_PHASE.WAIT);
			FinishGame();
		}
		#endregion

		/// <summary>
		/// 制限時間終了
		/// </summary>
		protected override void TimeupEnd()
		{
			base.TimeupEnd();
			// Time-up ends the combo streak, so it is not carried into the result.
			EndTechnicalPointCombo();
		}



		private int getPlayerOrder(int idx)
		{
			// This gives a player's turn order relative to the current kicker, wrapping negative
			// values. For example, with index 0 and kicker 2, 0 - 2 = -2, and 3 + -2 = 1.
			int rtn = idx - mControlPlayerIdx;
			if (rtn < 0)
			{
				rtn = mControlPlayers.Length + rtn;
			}
			return rtn;
		}

		private Vector3 getPlayerOrderPosition(int order)
		{
			return mPlayerPosRoot.GetChild(order).localPosition;
		}

		protected override void TechPtsCallBack(GameTechPtsData techPtsData)
		{
			base.TechPtsCallBack(techPtsData);

			Training.PointEffectManager.PointType type = Training.PointEffectManager.PointType.Base;
			// Points for PTS_PK_COMB_N are shown as a bonus effect and trigger the gallery's bonus
			// word. Every award is added to the total.
			if (techPtsData.id == (int)PLPTS.PTS_PK_COMB_N)
			{
				type = Training.PointEffectManager.PointType.Bonus;
				gameMgr.trainingGallery.RequestBonusWord();
			}
			CreateMainPointEffect(gameMgr.GetBallGo().transform.position, techPtsData.addPoint, techPtsData.cmbCtr, type);

			AddTotalTechnicalPoint(techPtsData.addPoint);
		}

		private void CalcTechnicalPointCombo()
		{
			// count is the number of consecutive goals minus one. The first goal adds no combo,
			// and the third in a row calls addPlayPts with a count of 2.
			mComboCount++;
			int count = mComboCount-1;
			if (count > 0)
			{
				int comboPoint = addPlayPts(PLPTS.PTS_PK_COMB_N, count);
				CreateMainPointEffect(gameMgr.BallGo.transform.position, comboPoint, count, Training.PointEffectManager.PointType.Combo);
				AddTotalTechnicalPoint(comboPoint);
			}
		}

		private void EndTechnicalPointCombo()
		{
			mComboCount = 0;
		}


		private void InitBlockPlayer()
		{
			// Both arrays are sized by enemyPersonNum, and slot 0 stays null because it belongs to
			// the keeper. Missing players are skipped, so their shake entries stay null.
			int playerCount = gameMgr.trainingInputParam.enemyPersonNum;
			mEnemyBlockPlayers = new PlayerScript[playerCount];
			mEnemyShakePlayers = new PlayerShakeScript[playerCount];

			for (int i = 1; i < mEnemyBlockPlayers.Length; ++i)
			{
				mEnemyBlockPlayers[i] = GetPlayerScr(PlayerManagerScript.TEAM1, i);
				if (mEnemyBlockPlayers[i] == null)
				{
					continue;
				}
				mEnemyShakePlayers[i] = mEnemyBlockPlayers[i].gameObject.AddComponent<PlayerShakeScript>();
			}
		}

		private void ResetBlockPlayerPosition()
		{
			for (int i = 1; i < mEnemyBlockPlayers.Length; ++i)
			{
				PlayerScript player = mEnemyBlockPlayers[i];
				if (player == null)
				{
					continue;
				}
				// Blocker i takes enemyPos entry i - 1, because blockers start at index 1.
				player.transform.position = mPkPlaceInfo.enemyPos[i - 1];
				player.DirRotByNmlVec(-Vector3.forward, 1f);
				gameMgr.PlMgrScr.SetPlLookDir(player.GetPlayerTm(), player.GetPlayerNo(), false);
			}
		}

		private void CheckBlockPlayerShake()
		{
			BallKickInfoData kickInfo = gameMgr.PlMgrScr.GetBallKickInfo();

			// The hit flags are cleared after handling, so each blocker hit shakes and spawns the
			// effect only once. Slot 0 is null and is skipped.
			if (kickInfo.isPlHit)
			{
				// ボールに当たったブロック役の敵プレイヤーを揺らす
				for (int i = 0; i < mEnemyBlockPlayers.Length; ++i)
				{
					PlayerScript player = mEnemyBlockPlayers[i];
					if (player != null && player.GetPlayerTm() == kickInfo.isPlHitTmNo && player.GetPlayerNo() == kickInfo.isPlHitPlNo)
					{
						mEnemyShakePlayers[i].PlayShake();
						Vector3 effectPos = mEnemyShakePlayers[i].transform.position;
						effectPos.y -= 0.4f;
						CreateBallLostEffectPos(effectPos);
					}
				}
				kickInfo.isPlHit = false;
				kickInfo.isPlHitTmNo = -1;
				kickInfo.isPlHitPlNo = -1;
				gameMgr.BallScr.ResetBallPlHit();
			}
		}

		private float GetBlockPlayerFrontPositionZ()
		{
			// Returns the smallest blocker z minus 2, which marks the front blocking line. It
			// returns 100 when there are no blockers.
			float lastPositionZ = 100f;
			for (int i = 1; i < mEnemyBlockPlayers.Length; ++i)
			{
				PlayerScript player = mEnemyBlockPlayers[i];
				if (player == null)
				{
					continue;
				}
				float judgeZ = player.transform.position.z - 2f;
				if (lastPositionZ > judgeZ)
				{
					lastPositionZ = judgeZ;
				}
			}
			return lastPositionZ;
		}
	}
	#endregion
}
