/*
 * Runs the goal celebration and the half-time demo as per-frame state machines on the game
 * manager, each call doing one step and returning true only on the frame a sequence completes. The
 * goal demo walks MtcPhase1 through scoring, staging celebration animations for the scorer,
 * teammates and opponents, an animated camera, a fade, an optional shot replay, an optional side
 * change and a final reset to 0. The half-time entry picks a training or cheer variant, each
 * stepping MtcPhase2 (and MtcPhase3) and fading out before MtcHalfDemoEndSub. The training variant
 * borrows bench or starter models, drives them with NPCScript and half-time animations, and
 * attaches demo balls and shadows; paired helpers undo that binding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	//==========================================================================================
	// ゴールデモ
	//==========================================================================================
	bool MtcPhaseSub_GoalDemo()
	{
		// Only case 9 sets this to true, so the caller sees completion on exactly one frame per
		// goal sequence.
		bool retFg = false;

		// 後方スキップ時は取得しきれていなかったので取得し直す
		if((MtcIsGoalTechKpBall == true) && (PlMgrScr.IsBallKeepPlayer() == false))
		{
			// Clearing the flag first means the kick info is copied into the Mtc temporaries at
			// most once per goal, on the first frame the ball is no longer kept.
			MtcIsGoalTechKpBall = false;
			BallKickInfoData ballKickData = PlMgrScr.GetBallKickInfo();
			MtcTmpAtrbShoot = ballKickData.atrbShoot;
			MtcTmpActSklNo = ballKickData.actSklNo;
			MtcTmpStPlyType = ballKickData.setplayType;
			MtcTmpDrctFlag = ballKickData.directFlag;
			MtcTmpAtrbTPCent = ballKickData.atrbTechPtsCent;
		}

		// Every case is one frame's work. Most advance MtcPhase1 by one; case 5 jumps to 6 or 7,
		// case 7 adds 1 or 2, and case 9 returns it to 0.
		switch(MtcPhase1) {
			case 0:		// ゴール演出開始
				// The phase advances at once, so the score, sound and UI changes below run on a
				// single frame only.
				MtcPhase1++;
				MtcPhTimer1 = 0.0f;

				// ゴール可視化
				MtcShowMui(MTC_MUI.MTCmui_Goal, 0.0f, 0.0f);

				// Occlusion culling stays off for the whole demo and is switched back on in case
				// 5.
				StadiumScr.OcclusionCullingEnable(false);
				MtcSetSpvEnable(false);
				MtcSetDispTechIcon(false, TechnicalPointText.EffectPlayType.TYPE_00);
				Singleton<SoundUtil>.I.CallSound("vic_001");		// 得点
				// The score is added before it is checked. Team 0 going from 1-0 to 2-0 sets
				// GLEV_10To20, and from 2-0 to 3-0 sets GLEV_3Vs0. A team 1 goal sets no goal
				// event.
				if(MtcGoalTeamNo == 0)
				{	// Ａチームゴール
					MtcAddScore(0, 1);
					if((MtcTeam0Score == 2) && (MtcTeam1Score == 0))
					{	// 2Ｖｓ０
						MtcSetRC_GoalEv(MTC_RC_GLEV.GLEV_10To20);
					}
					else if((MtcTeam0Score == 3) && (MtcTeam1Score == 0))
					{	// 3Ｖｓ０
						MtcSetRC_GoalEv(MTC_RC_GLEV.GLEV_3Vs0);
					}
				}
				else
				{	// Ｂチームゴール
					MtcAddScore(1, 1);
				}
				break;

			case 1:		// ゴール演出終了判定
				// The timer counts up, and the phase moves on the first frame it passes
				// MTC_GOAL_DEMO_WAIT.
				MtcPhTimer1 += Time.deltaTime;
				if(MtcPhTimer1 > MTC_GOAL_DEMO_WAIT)
				{
					// The 0.06 set just below is counted down in case 2, so the camera switch
					// comes a few frames after the players are staged.
					MtcPhase1++;
					// 切り替わり待ち
					MtcPhTimer1 = 0.06f;
					// チェンジボタン非表示
					MtcSetChgBtnSts(MTC_BTN_STS.NO_DISP);

					// The post-goal technical points and event are set here only for team 0 goals
					// not already prepared.
					if((MtcGoalTeamNo == 0) && (MtcIsGoalTechReady == false))
					{	// ゴール後のテクニカルポイントとRC設定
						MtcSetGoalAfterTPtsAndRc();
					}

					MtcPlay_GoalEvRC();
					PlIconGo.SetActive(false);
					Singleton<SoundUtil>.I.CallLoopJingle("jingle_001", null);	//ゴール時のジングル

					// プレイヤーフリーズ
					PlMgrScr.SetStmFreeze(true);

					// コンボUI初期化
					MtcTechGoalCmbUIScr = null;


					// ゴールプレイヤー名表示
					MtcShowGoalPlayerName();

					// ゴールデモの向き設定
					float goalAngle = (MtcGoalTeamNo == 0) ? 0f : 180f;

					// Normal goals stage a chosen celebration for the scorer, teammates and
					// possibly the opponents. Own goals stage only the scorer and one neighbour.
					if(MtcOwnGoal == false)
					{
						string clipName = string.Empty;
						string enemyClipName = string.Empty;
						int needDemoPlNum = 0;	// 何人のアニメーションを上書きするか
						int needEmDemoPlNum = 0;// （CPUの）何人のアニメーションを上書きするか
						// Maps team 0 to 1 and team 1 to 0.
						int eneTeamNo = Mathf.Abs(MtcGoalInTmNo - 1);	// 敵チーム

						//==========================================================================================
						// ゴールデモ切り替えを挿す場所を調べる
						// アニメーションを上書きする人数数える and アニメーション上書きする
						//==========================================================================================
						if(PlMgrScr.GoalAnimation(MtcGoalInTmNo, MtcGoalInPlNo, out clipName) == true)
						{
							// 演出プレイヤはゴールデモが上書きされているかどうか確認
							// ゴールデモ上書きなら上書き済み人数を数える
							needDemoPlNum = PlMgrScr.OverridePlayerAnim(MtcGoalInTmNo, MtcGoalInPlNo, CharaLoadData.CharaAnimType.InGame, clipName) - 1;
							// A demo type of -1 marks the dedicated-clip path. The count returned
							// by OverridePlayerAnim, minus one, becomes the number of teammates to
							// stage, and the switch below keeps it for this type.
							MtcGoalDemoType = -1;
							CameraScr.SetGoalOverrideClip(clipName);

							// 得点を喰らったプレイヤーのアニメーション決めて、上書き
							if(PlMgrScr.EnemyGoalAnimation(MtcGoalInTmNo, MtcGoalInPlNo, out enemyClipName) == true)
							{
								// The conceding team's slot 0 is overridden first. Its count minus
								// one is the number of further opponents to stage.
								needEmDemoPlNum = PlMgrScr.OverridePlayerAnim(eneTeamNo, 0, CharaLoadData.CharaAnimType.InGame, enemyClipName) - 1;
							}
						}
						else
						{
							// Without a dedicated clip, one of three generic demos is used: random
							// 0–2 the first time or after a dedicated goal (type still -1), then
							// cycling 0→1→2→0 on later goals.
							if(MtcGoalDemoType < 0)
							{
								// 乱数生成する
								MtcGoalDemoType = UnityEngine.Random.Range(0, 3);
							}
							else
							{
								// 順番に回す
								MtcGoalDemoType++;
								if(MtcGoalDemoType > 2)
								{
									MtcGoalDemoType = 0;
								}
							}
						}

						//==========================================================================================
						// モーション決定
						// ゴールデモ再生直前にモーション決めて、プレイヤ再生処理
						//==========================================================================================
						// とりあえずプレイヤーを非表示
						PlMgrScr.DemoAllPlSetActive(false);

						// ゴールデモタイプ別再生
						List<ChrAnimNo> motTable = new List<ChrAnimNo>();
						// GoalMotNoTbl0 is the teammate table for type 0; the other types replace
						// it.
						motTable.AddRange(GoalMotNoTbl0);
						ChrAnimNo goalMot = ChrAnimNo.None;

						// Each type fixes the scorer's motion, the teammate count (5, 3 or 4 for
						// types 0–2) and the table whose entries are handed out in order.
						switch(MtcGoalDemoType)
						{
							case -1:	// 専用アニメーション
								goalMot = ChrAnimNo.Ev063pla0000;
								motTable.Clear();
								motTable.AddRange(GoalMotNoTbl3);
								break;

							case 0:		// ゴールデモ０
								needDemoPlNum = 5;
								goalMot = ChrAnimNo.Ev060pla0000;
								break;

							case 1:		// ゴールデモ１
								needDemoPlNum = 3;
								goalMot = ChrAnimNo.Ev061pla0000;
								motTable.Clear();
								motTable.AddRange(GoalMotNoTbl1);
								break;

							case 2:		// ゴールデモ２
								needDemoPlNum = 4;
								goalMot = ChrAnimNo.Ev062pla0000;
								motTable.Clear();
								motTable.AddRange(GoalMotNoTbl2);
								break;
						}


						// ゴールを決めたプレイヤーはそれ用のアニメーションをしてもらう。
						PlMgrScr.SetAI_MotDemo(MtcGoalInTmNo, MtcGoalInPlNo, Vector3.zero, goalMot, goalAngle, false);
						// All players were hidden just above, so only those made active here and
						// in the loops appear in the demo.
						PlMgrScr.DemoPlSetActive(MtcGoalInTmNo, MtcGoalInPlNo, true);

						PlMgrScr.ToAllPl_SetSweatDisable(true);
						PlMgrScr.ToAllPl_SklEffSetActive(false);

						// コード側でゴールデモの無いプレイヤを補う
						int playerNum;			// ゴールデモに使うプレイヤー
						int demoType;			// ゴールデモの種類
						// Scans the scoring team's slots from 10 down to 0, skipping the scorer
						// and empty slots, and gives each remaining player the next table entry
						// until the count is met or slots run out. With type 1 and scorer 10,
						// slots 9, 8 and 7 get motTable[0..2], so the table needs at least as many
						// entries as the count.
						playerNum = 10;	// 後ろから使う
						demoType = 0;
						while((playerNum >= 0) && (needDemoPlNum != 0))
						{
							if((MtcGoalInPlNo == playerNum))
							{	// ゴールを決めたプレイヤーなら飛ばす
								playerNum--;
							}
							else if(PlMgrScr.GetPlayerScr(MtcGoalInTmNo, playerNum) == null)
							{
								playerNum--;
							}
							else
							{
								// ゴールデモ用アニメーション差し替え
								if(MtcGoalDemoType == -1)
								{	// 専用アニメなら、上書きします
									PlMgrScr.OverridePlayerAnim(MtcGoalInTmNo, playerNum, CharaLoadData.CharaAnimType.InGame, clipName);
								}
								PlMgrScr.SetAI_MotDemo(MtcGoalInTmNo, playerNum, Vector3.zero, motTable[demoType], goalAngle, false);

								PlMgrScr.DemoPlSetActive(MtcGoalInTmNo, playerNum, true);
								demoType++;
								needDemoPlNum--;
								playerNum--;
							}
						}

						// Opponents are staged only on the dedicated path with an opponent clip.
						// Slot 0 gets the keeper motion, and the scan below stops above 0 so that
						// slot is not staged twice.
						if((MtcGoalDemoType == -1) && (string.IsNullOrEmpty(enemyClipName) == false))
						{
							PlMgrScr.SetAI_MotDemo(eneTeamNo, 0, Vector3.zero, ChrAnimNo.EnemyGoalKeeperAnim, goalAngle, false);
							PlMgrScr.DemoPlSetActive(eneTeamNo, 0, true);

							// ゴールデモ用アニメーション差し替え
							playerNum = 10;			// 後ろから使う
							demoType = 0;
							while((playerNum > 0) && (needEmDemoPlNum != 0))
							{
								if(PlMgrScr.GetPlayerScr(eneTeamNo, playerNum) == null)
								{
									playerNum--;
								}
								else
								{
									PlMgrScr.OverridePlayerAnim(eneTeamNo, playerNum, CharaLoadData.CharaAnimType.InGame, enemyClipName);
									PlMgrScr.SetAI_MotDemo(eneTeamNo, playerNum, Vector3.zero, EnemyGoalMotTbl[demoType], goalAngle, false);
									PlMgrScr.DemoPlSetActive(eneTeamNo, playerNum, true);
									demoType++;
									needEmDemoPlNum--;
									playerNum--;
								}
							}
						}

						// ゴールデモに合わせてコンボUIとテクニカルポイント表示
						if(MtcMode != MTC_MODE.TUTO){	//チュートリアル時は出さない。
							// In tutorial mode neither the combo UI nor the point log is shown.
							// Team 0 goals create the combo UI only when the combo counter is
							// nonzero; both teams get the point log.
							if(MtcGoalTeamNo == 0)
							{
								if(MtcTechGCombCtr != 0)
								{
									var tgcGo = Instantiate(TechGoalCmbUIPrefab);
									tgcGo.transform.SetParent(GameUIParent.transform);

									MtcTechGoalCmbUIScr = tgcGo.GetComponent<TechGoalCmbUI>();
									MtcTechGoalCmbUIScr.TechGoalCmbSetUp(MtcTechGCombCtr);
								}

								// テクニカルポイントログ演出
								MtcShowGoalTechPoint();
							}
							else
							{
								// テクニカルポイントログ演出
								MtcShowGoalTechPoint();
							}
						}
					}
					else
					{	// オウンゴール
						// とりあえずプレイヤー非表示
						PlMgrScr.DemoAllPlSetActive(false);
						// ゴールしたプレイヤー表示
						PlMgrScr.SetAI_MotDemo(MtcGoalInTmNo, MtcGoalInPlNo, Vector3.zero, ChrAnimNo.Ev070pla0000, goalAngle, false);
						PlMgrScr.DemoPlSetActive(MtcGoalInTmNo, MtcGoalInPlNo, true);
						// その隣のプレイヤー表示
						int pId = MtcGoalInPlNo + 1;
						if(pId > 10)
						{
							pId = 1;
						}
						while(PlMgrScr.GetPlayerScr(MtcGoalInTmNo, pId) == null)
						{
							pId++;
							if(pId > 10)
							{
								pId = 1;
							}
						}

						// The neighbour plays the partner motion with the same facing angle as the
						// scorer.
						PlMgrScr.SetAI_MotDemo(MtcGoalInTmNo, pId, Vector3.zero, ChrAnimNo.Ev070pla0001, goalAngle, false);
						PlMgrScr.DemoPlSetActive(MtcGoalInTmNo, pId, true);

						if(MtcMode != MTC_MODE.TUTO){	//チュートリアル時は出さない。
							// テクニカルポイントログ演出
							MtcShowGoalTechPoint();
						}
					}

					// ゴールデモに合わせてRCトーク再生
					MtcSetSetplayYaleGoal();
				}
				break;

			case 2:		// ゴールデモに切り替え
				// RCトーク再生時間を待つ
				MtcPhTimer1 -= Time.deltaTime;
				// Once the countdown from case 1 expires, the ball, cursors and body collision are
				// turned off, and the animated camera is picked by demo type and scoring team. Own
				// goals always use the ev070 pair.
				if(MtcPhTimer1 <= 0.0f)
				{
					MtcPhase1++;
					// ボールを消す
					BallGo.SetActive(false);
					// プレイヤーカーソルを消す
					PlMgrScr.SetPlCursorDisp(false);
					// 体のヒット判定停止
					PlMgrScr.SetPlBodyHitEnableMode(false);
					if(MtcOwnGoal == false)
					{
						// ゴールデモカメラ起動
						switch(MtcGoalDemoType)
						{
							case -1:
								if(MtcGoalTeamNo == 0)
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.teamGoalAnimation);
								}
								else
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.enemyGoalAnimation);
								}
								break;
							case 0:
								if(MtcGoalTeamNo == 0)
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev060cm0000);
								}
								else
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev060cm0001);
								}
								break;
							case 1:
								if(MtcGoalTeamNo == 0)
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev061cm0000);
								}
								else
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev061cm0001);
								}
								break;
							case 2:
								if(MtcGoalTeamNo == 0)
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev062cm0000);
								}
								else
								{
									CameraScr.SetAnimCamera(CameraScript.CamNo.ev062cm0001);
								}
								break;
						}
					}
					else
					{
						if(MtcGoalTeamNo == 0)
						{
							CameraScr.SetAnimCamera(CameraScript.CamNo.ev070cm0000);
						}
						else
						{
							CameraScr.SetAnimCamera(CameraScript.CamNo.ev070cm0001);
						}
					}
				}
				break;

			case 3:		// ゴール演出終了 か 手動スキップ
				// -1 is passed for team 0 goals; other goals pass 0.3, the fade-out time used when
				// a touch skips the demo.
				float tchFadeOutTime = (MtcGoalTeamNo == 0) ? -1f : 0.3f;
				// The phase waits while this value is negative or the game is paused. The value is
				// kept as the fade-out time applied in case 4.
				MtcTmpFOutTime = MtcCamDemoEndCheck(tchFadeOutTime);

				// 終了するまで押し止めておく
				if(MtcTmpFOutTime >= 0f && IsGamePause() == false)
				{
					MtcPhase1++;
					// Fade-in defaults to 0.5 seconds. A replay shortens it to 0.1 and keeps the
					// scorer from taking damage until case 6 clears it.
					MtcTmpFInTime = 0.5f;

							// フラグ取得
							MtcReplayOn = false;
							var pData = PlMgrScr.GetBallKickInfo();

							// リプレイ判定
							if( (MtcCfgReplayDisable == false) &&
								(MtcGoalTeamNo == 0) && (MtcOwnGoal == false) && (MtcRunGoal == false) &&
								(pData.shootRepMode >= 0) && (pData.isReplayOk == true) ) //リプレイするかどうかの判定フラグ
							{
								// A replay needs replays enabled, a team 0 non-own, non-run goal,
								// kick info that allows it, and a scorer present and not in the
								// damage phase.
								PlayerScript ddsPlayer = PlMgrScr.GetPlayerScr(MtcGoalInTmNo, MtcGoalInPlNo);
								if( ddsPlayer != null && ddsPlayer.GetPhase() != PlMovePhase.PLM_DAMAGE )
								{
									MtcReplayOn = true;
									MtcTmpFInTime = 0.1f;
									PlMgrScr.SetPlDmgDisable( MtcGoalInTmNo, MtcGoalInPlNo, true );
								}
									
							}

							//テクニカルポイント演出
							MtcGameUIScr.SetTechPoint(MtcTechPoint, false, 0, string.Empty, TechnicalPointText.EffectPlayType.TYPE_00, true);

					// The pause and auto buttons are hidden from this point on.
					MtcSetPauseBtnSts(MTC_BTN_STS.NO_DISP);			// ポーズボタン非表示
					MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);			// オートボタン非表示
				}
				break;

			case 4:		// フェードアウト
				MtcPhase1++;
				// Starts the black fade with the fade-out and fade-in times chosen in case 3.
				FadeStepSet(1.0f, MtcTmpFOutTime, MtcTmpFInTime, Color.black);
				break;

			case 5:		// フェードアウト済待ちフェードイン解除
				// フェードアウトが終わっていなかったら待つ
				if(FadeStepIsOutFix() == true)
				{
					// テクニカルポイント非表示
					var uiIGRT = GameUIParent.GetComponentInChildren<UI_InGameResultTechs>();
					uiIGRT.HideResult();

					// カメラを通常に戻す
					CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
					// Everything the demo turned off is restored while the screen is fully dark,
					// before any replay or side change is shown.
					PlMgrScr.ToAllPl_SetSweatDisable(false);

					// ゴールの技ログの記録を削除
					MtcClrGoalTechLog();

					StadiumScr.OcclusionCullingEnable(true);
					BallGo.SetActive(true);
					// 体のヒット判定再開
					PlMgrScr.SetPlBodyHitEnableMode(true);
					// プレイヤー表示
					PlMgrScr.DemoAllPlSetActive(true);

					if(MtcTechGoalCmbUIScr != null)
					{	// コンボUI消滅
						MtcTechGoalCmbUIScr.Erase();
						MtcTechGoalCmbUIScr = null;
					}

					// UI非表示
					MtcHideMui();

					// With a replay, MtcSetOutPlayPlInGameOff runs after the replay in case 6;
					// otherwise it runs here and the replay is skipped.
					if(MtcReplayOn == true)
					{
						MtcPhase1 = 6;
					}
					else
					{
						MtcPhase1 = 7;		//	攻守交替へ

						// ゴールに絡まなかったプレイヤーの処理切り替え
						MtcSetOutPlayPlInGameOff();
					}
				}
				break;

			case 6:		// ゴール演出終了時のリプレイ表示
				if(MtcPhaseSub_ReplayShootDemo() == true)
				{
					MtcPhase1++;

					PlMgrScr.SetPlDmgDisable( MtcGoalInTmNo, MtcGoalInPlNo, false );

					// ゴールに絡まなかったプレイヤーの処理切り替え
					MtcSetOutPlayPlInGameOff();
				}
				break;

			case 7:		// 攻守交替の判定
				// MtcChgReq is read right after this call to decide whether the side change in
				// case 8 runs.
				MtcCheckCPUMembChg();

				// ゴール表示消す
				MtcHideGoalPlayerName();

				// Nonzero goes to case 8; zero skips to case 9. MtcPhase2 is zeroed in both cases
				// so the next sub-sequence starts from its first step.
				if(MtcChgReq != 0)
				{	// 攻守交替チェンジ
					MtcPhase1++;
				}
				else
				{	// 攻守交替無し
					MtcPhase1+=2;
				}
				MtcPhase2 = 0;
				break;

			case 8:		// 攻守交替
				if(MtcPhaseSub_Change() == true)
				{
					MtcPhase1++;
				}
				break;

			case 9:		// ゴールモード終了

				retFg = true;		// ゴールモード終了 通知
				// The reset lets the next goal start again at case 0.
				MtcPhase1 = 0;
				Singleton<SoundUtil>.I.FadeoutLoopJingle();	//ゴールジングルのフェードアウト

				// プレイヤのアニメーションをメインのものに切り替え
				MtcIsExplan = false;	// PositionAnimationTable.GoalReplaceの切り替えフラグを初期値に戻す
				Singleton<PlayerManagerScript>.I.ChangePlayerAnimInGame();
				break;
		}
		return(retFg);
	}

	/// <summary>
	/// Does nothing if the result UI component is not under the game UI parent.
	/// </summary>
	void MtcShowGoalTechPoint()
	{
		var uiIGRT = GameUIParent.GetComponentInChildren<UI_InGameResultTechs>();
		if(uiIGRT != null){
			uiIGRT.ShowResult("累計ポイント", MtcTechGoalLog, MtcTechPoint, -1f, true, true, 0.3f);
		}
	}

	/// <summary>
	/// Own goals and missing scorers show no name.
	/// </summary>
	void MtcShowGoalPlayerName()
	{
		if(MtcOwnGoal == false)
		{
			PlayerScript pScr = PlMgrScr.GetPlayerScr(MtcGoalInTmNo, MtcGoalInPlNo);
			if(pScr != null){
				var uiIGRT = GameUIParent.GetComponentInChildren<UI_InGameResultTechs>();
				if(uiIGRT != null){
					uiIGRT.ShowPlayerName(pScr.Param.shortName, pScr.Param.category);
				}
			}
		}
	}

	void MtcHideGoalPlayerName()
	{
		var uiIGRT = GameUIParent.GetComponentInChildren<UI_InGameResultTechs>();
		if(uiIGRT != null){
			uiIGRT.HidePlayerName();
		}
	}

	// ハーフタイムデモ
	bool MtcPhaseSub_HalfDemo()
	{
		bool retFg = false;

		// A config value of 1 selects the training demo; any other value selects the cheer demo.
		if(MtcCfgHTDemoMode == 1)
		{
			retFg = MtcPhaseSub_HtDemoTr();
		}
		else
		{
			retFg = MtcPhaseSub_HtDemoCheer();
		}
		return(retFg);
	}

	bool MtcPhaseSub_HtDemoTr()
	{
		bool retFg = false;

		// Training variant: 0 borrows players, 1 starts the animations and fade-in, 2 waits on the
		// camera demo, and 3 finishes after the fade-out.
		switch(MtcPhase2)
		{
			case 0:		// ハーフタイムデモ準備
				// The loop flag starts false so case 2 cannot end the demo on a non-positive check
				// before one pause loop has happened.
				GmBenchTopGo.SetActive(true);
				MtcHalfDemoInitUsePlayer();
				MtcHalfDemoLoop = false;
				MtcPhase2++;

				break;

			case 1:		// ハーフタイム演出に入る時の準備
				MtcPhase2++;
				MtcPhase3 = 0;
				BallGo.SetActive(false);
				StadiumScr.StadiumReset(false);	// 観客をハーフタイム待機にする
				StadiumScr.OcclusionCullingEnable(false);
				PlMgrScr.SetPlBodyHitEnableMode(false);
				PlMgrScr.DemoAllPlSetActive(false);
				MtcSetDispTechIcon(false, TechnicalPointText.EffectPlayType.TYPE_00);
				SetPauseOnMoveMode(true);

				PlMgrScr.ToAllPl_SetSweatDisable(true);
				PlMgrScr.ToAllPl_SklEffSetActive(false);

				// ハーフタイムデモ再生前アニメーションセットアップ
				MtcPlayHalfTimeAnimatorTr(MtcCfgHTCheerType);

				if(MtcGameUIScr !=null){
					MtcGameUIScr.TapToNextEnable(true);
				}

				Singleton<SoundUtil>.I.AudienceCheerMute(true);
				Singleton<SoundUtil>.I.CallBgm("bgm_105");
				MtcIsNowHalfDemo = true;
				FadeStepFadeIn();
				break;

			case 2:		// ハーフタイム演出中実行する処理
				// With limit 10, a result of 10 or more ends the demo. A result between 0 and 10
				// ends it unless paused, in which case the demo restarts at case 1 and the loop
				// flag is set. A result of 0 or less ends it only after such a restart and while
				// unpaused.
				float endFadeOut = MtcCamDemoEndCheck(10f);		// カメラデモ終了判定
				bool isEnd = false;
				if(endFadeOut > 0f){
					if(endFadeOut < 10f){
						if(IsGamePause()){
							MtcPhase2 = 1;
							MtcHalfDemoLoop = true;
							// 本処理のままループ
						}else{
							// The camera script is disabled only on this early-end path.
							CameraScr.enabled = false;
							isEnd = true;
						}
					}else{
						isEnd = true;
					}
				}else if(MtcHalfDemoLoop && (IsGamePause() == false)){
					isEnd = true;
				}

				// 終わりの通知が来たら終了
				if(isEnd){
					MtcPhase2++;
					// A 0.5-second fade and a BGM mute start together when the demo ends.
					FadeStepSet(1.0f, 0.5f, 0.5f, Color.black);
					Singleton<SoundUtil>.I.MuteBgmTime(1f, 1f, 0.25f, 0f);
				}
				break;

			case 3:		// ハーフタイム演出終了時の処理
				if(FadeStepIsOutFix() == true)
				{	// フェードアウト完了待ち
					// MtcPhase2 is zeroed before MtcHalfDemoEndSub runs and incremented after it
					// returns.
					retFg = true;
					MtcPhase2 = 0;
					MtcPhase3 = 0;
					MtcHalfDemoEndSub();
					MtcPhase2++;
				}
				break;
		}

		return(retFg);
	}
	/// <summary>
	/// ハーフプレイ前プレイヤーアニメーションセットアップ
	/// </summary>
	void MtcPlayHalfTimeAnimatorTr(int halfTimeDirId)
	{
		// Directions 1 and 3 use the Ev082 set with mascots, their camera and two extra balls (8
		// and 9); any other value uses Ev081. All four slots of both teams must be filled.
		if((halfTimeDirId == 1) || (halfTimeDirId == 3))
		{	// マスコット演出も行う
			MtcHalfDemoUsePlayer[0, 0].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082pla0000, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 1].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082pla0001, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 2].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082pla0002, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 3].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082pla0003, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 0].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082plb0000, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 1].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082plb0001, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 2].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082plb0002, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 3].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082plb0003, Vector3.zero, 0f);
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev082cm0000);
			GmMascotTopGo.SetActive(true);
			GmMascotScrs[0].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082mas0000, Vector3.zero, 0f);
			GmMascotScrs[1].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev082mas0001, Vector3.zero, 0f);
			MtcSetHalfTimeDemoBall(GmMascotGos[0], MtcDemoBalls[8], true, true);
			MtcSetHalfTimeDemoBall(GmMascotGos[1], MtcDemoBalls[9], true, true);
		}
		else
		{
			MtcHalfDemoUsePlayer[0, 0].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081pla0000, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 1].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081pla0001, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 2].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081pla0002, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[0, 3].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081pla0003, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 0].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081plb0000, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 1].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081plb0001, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 2].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081plb0002, Vector3.zero, 0f);
			MtcHalfDemoUsePlayer[1, 3].GetComponent<NPCScript>().ForceAnim(ChrAnimNo.Ev081plb0003, Vector3.zero, 0f);
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev081cm0000);
		}
		// Balls go to seven of the eight players; slot [0,3] gets none. The teardown detaches all
		// eight, including ball 3.
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 0], MtcDemoBalls[0], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 1], MtcDemoBalls[1], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 2], MtcDemoBalls[2], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 0], MtcDemoBalls[4], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 1], MtcDemoBalls[5], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 2], MtcDemoBalls[6], true, true);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 3], MtcDemoBalls[7], true, true);
	}

	/// <summary>
	/// ハーフプレイ後プレイヤーアニメーションセットアップ
	/// </summary>
	void MtcEndHalfTimeAnimatorTr(int halfTimeDirId)
	{
		// Mirrors the setup: every player's ball is detached and hidden, and with directions 1 or
		// 3 the mascot balls are too, before the mascot root is hidden.
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 0], MtcDemoBalls[0], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 1], MtcDemoBalls[1], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 2], MtcDemoBalls[2], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[0, 3], MtcDemoBalls[3], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 0], MtcDemoBalls[4], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 1], MtcDemoBalls[5], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 2], MtcDemoBalls[6], false, false);
		MtcSetHalfTimeDemoBall(MtcHalfDemoUsePlayer[1, 3], MtcDemoBalls[7], false, false);
		if((halfTimeDirId == 1) || (halfTimeDirId == 3))
		{	// マスコット演出の後始末
			MtcSetHalfTimeDemoBall(GmMascotGos[0], MtcDemoBalls[8], false, false);
			MtcSetHalfTimeDemoBall(GmMascotGos[1], MtcDemoBalls[9], false, false);
			GmMascotTopGo.SetActive(false);
		}
	}

	/// <summary>
	/// ハーフプレイ時ボール処理
	/// </summary>
	void MtcSetHalfTimeDemoBall(GameObject player, GameObject ball, bool isFit, bool ballActive)
	{
		// Does nothing without a ball or a BallScript. When showing, the ball is enabled before it
		// is fitted; when hiding, it is released before its shadow and object are disabled. Both
		// fit paths stop rotation.
		if(ball == null)
		{
			return;
		}
		var bls = ball.GetComponent<BallScript>();
		if(bls == null)
		{
			return;
		}
		if(ballActive)
		{
			ball.SetActive(ballActive);
			bls.ShadowEnable(ballActive);
		}
		if(isFit)
		{
			bls.FitPlayer(player,0f);
			bls.stopRot = true;
		}
		else
		{
			bls.FitPlayer(null,0f);
			bls.stopRot = true;
		}
		if(ballActive == false)
		{
			bls.ShadowEnable(ballActive);
			ball.SetActive(ballActive);
		}
	}

	/// <summary>
	/// ハーフプレイ前プレイヤーアニメーション等セットアップ
	/// </summary>
	void MtcHalfDemoInitUsePlayer()
	{
		// Clears both slot arrays, fills them per team from that team's change and send-off
		// tables, then turns each chosen model into a half-time actor. The last loop assumes every
		// slot was filled.
		for(int teamNo = 0; teamNo < GAME_TEAM_NUM; teamNo++)
		{
			for(int listNo = 0; listNo < MTC_HALFDEMO_PL_NUM; listNo++)
			{
				MtcHalfDemoUsePlayer[teamNo, listNo] = null;
				MtcHalfDemoUseShadow[teamNo, listNo] = null;
			}
		}

		for(int teamNo = 0; teamNo < GAME_TEAM_NUM; teamNo++)
		{
			if(teamNo == 0)
			{
				HtSearchUsePlayer(teamNo, MtcChgPlTbl, MtcSendOffPlTbl);
			}
			else
			{
				HtSearchUsePlayer(teamNo, MtcChgEmTbl, MtcSendOffEmTbl);
			}
		}

		for(int teamNo = 0; teamNo < MtcHalfDemoUsePlayer.GetLength(0); teamNo++)
		{
			for(int listNo = 0; listNo < MtcHalfDemoUsePlayer.GetLength(1); listNo++)
			{
				GameObject team0Pl = MtcHalfDemoUsePlayer[teamNo, listNo];
				// Each borrowed model is activated, given an NPCScript if it has none, has its
				// PlayerScript disabled, is bound to the half-time cheer animation set, and gets a
				// shadow.
				team0Pl.SetActive(true);
				NPCScript npc = team0Pl.GetComponent<NPCScript>();
				if(npc == null)
				{
					team0Pl.AddComponent<NPCScript>();
				}
				PlayerScript pSc = team0Pl.GetComponent<PlayerScript>();
				if(pSc != null)
				{
					pSc.enabled = false;
				}
				Singleton<ChrModelManager>.I.BindAnimation(team0Pl, CharaLoadData.CharaAnimType.CheerHalfTime);
				MtcHalfDemoUseShadow[teamNo, listNo] = CreateShadow(team0Pl, 1f);
			}
		}
	}

	/// <summary>
	/// ハーフプレイ後プレイヤーアニメーション等セットアップ
	/// </summary>
	void MtcHalfDemoEndUsePlayer()
	{
		// Reverses the setup for every slot: removes the NPCScript, re-enables PlayerScript or, if
		// there is none, removes ChrAnim, rebinds the in-game animations, hides the model and
		// destroys its shadow.
		for(int teamNo = 0; teamNo < MtcHalfDemoUsePlayer.GetLength(0); teamNo++)
		{
			for(int listNo = 0; listNo < MtcHalfDemoUsePlayer.GetLength(1); listNo++)
			{
				GameObject mUseEd = MtcHalfDemoUsePlayer[teamNo, listNo];
				NPCScript npc = mUseEd.GetComponent<NPCScript>();
				if(npc != null)
				{
					UnityEngine.Object.Destroy(npc);
				}
				PlayerScript pSc = mUseEd.GetComponent<PlayerScript>();
				if(pSc != null)
				{
					pSc.enabled = true;
				}
				else
				{
					ChrAnim cAnim = mUseEd.GetComponent<ChrAnim>();
					if(cAnim != null)
					{
						UnityEngine.Object.Destroy(cAnim);
					}
				}
				Singleton<ChrModelManager>.I.BindAnimation(mUseEd, CharaLoadData.CharaAnimType.InGame);
				mUseEd.SetActive(false);
				if(MtcHalfDemoUseShadow[teamNo, listNo] != null){
					MtcHalfDemoUseShadow[teamNo, listNo].DestroyShadow();
				}
			}
		}
	}

	/// <summary>
	/// ハーフプレイで表示するプレイヤー情報のセットアップ
	/// </summary>
	/// <remarks>
	/// MtcHalfDemoUsePlayerで、team=0,no=0,1,2,3、team=1,no=0,1,2,3 に
	/// ハーフプレイで用いるプレイヤーを入れる
	/// </remarks>
	void HtSearchUsePlayer(int team, int[] chgPlTbl, int[] offPlTble)
	{
		// Bench indices from GAME_TEAM_PLAYER_NUM up are tried first. Any slots still empty are
		// then filled from starters beginning at index 1, so index 0 is never used.
		int useCt = 0;
		GameObject mUse;

		for(int playerNo = GAME_TEAM_PLAYER_NUM; playerNo < GAME_TEAM_ALL_PL_NUM; playerNo++)
		{
			if(useCt >= MtcHalfDemoUsePlayer.GetLength(1))
			{
				break;
			}
			// まず控えから
			mUse = MtcHalfDemoCkEnablePlayer(team, playerNo, chgPlTbl, offPlTble);
			if(mUse == null)
			{
				continue;
			}
			MtcHalfDemoUsePlayer[team, useCt] = mUse;
			useCt++;
		}

		int subScrCt = 1;	// 足りなければスタメンから
		for(int slot = useCt; slot < MtcHalfDemoUsePlayer.GetLength(1); slot++)
		{
			// subScrCt carries over between slots, so each starter is tried at most once. The
			// manual increment is needed because break skips the loop's own increment. If bench
			// players fill 2 of 4 slots, slots 2 and 3 take the first two usable starters;
			// leftover slots stay null.
			for(; subScrCt < GAME_TEAM_PLAYER_NUM; subScrCt++)
			{
				mUse = MtcHalfDemoCkEnablePlayer(team, subScrCt, chgPlTbl, offPlTble);
				if(mUse == null)
				{
					continue;
				}
				MtcHalfDemoUsePlayer[team, useCt] = mUse;
				useCt++;
				subScrCt++;
				break;
			}
		}
	}

	GameObject MtcHalfDemoCkEnablePlayer(int team, int no, int[] chgPlTbl, int[] offPlTble)
	{
		// The index is mapped to a player id through the change table, and that id is checked in
		// the send-off table, where 1 means sent off, and then used to fetch the model.
		int pid = chgPlTbl[no];
		if(offPlTble[pid] == 1)
		{	// 退場済み
			return(null);
		}
		var mUse = Singleton<ChrModelManager>.I.GetModel(team, pid);
		if(mUse == null)
		{	// モデル未登録
			return(null);
		}
		return(mUse);
	}

	/// <summary>
	/// ハーフタイム応援デモ
	/// </summary>
	bool MtcPhaseSub_HtDemoCheer()
	{
		bool retFg = false;

		// Cheer variant: 0 hides all players, 1 builds the animator and then fades in on the next
		// frame, 2 starts playback, 3 waits on the camera demo, and 4 finishes after the fade-out.
		switch(MtcPhase2)
		{
			case 0:		// ハーフタイム演出に入る時の準備
				MtcPhase2++;
				MtcPhase3 = 0;
				BallGo.SetActive(false);
				PlMgrScr.SetPlBodyHitEnableMode(false);
				GmPlayerTopGo.SetActive(false);
				SetPauseOnMoveMode(true);
				MtcIsNowHalfDemo = true;
				PlMgrScr.ToAllPl_SetSweatDisable(true);
				PlMgrScr.ToAllPl_SklEffSetActive(false);

				break;

			case 1:		// ハーフタイム演出を挟む前の準備
				switch(MtcPhase3)
				{
					case 0:
						InitHalfTimeAnimator(MtcCfgHTCheerType);
						MtcPhase3++;
						break;

					case 1:
						MtcPhase2++;
						FadeStepFadeIn();
						break;
				}
				break;

			case 2:		// ハーフタイム演出再生
				MtcPhase2++;
				MtcPlayHalfTimeAnimator(MtcCfgHTCheerType);
				break;

			case 3:		// ハーフタイム演出中実行する処理
				// With limit 10, a result between 0 and 10 restarts playback through case 2, a
				// result of 10 or more starts the fade-out, and a result of 0 or less keeps
				// waiting.
				float camDemoChk = MtcCamDemoEndCheck(10f);
				if(camDemoChk > 0f)
				{
					if(camDemoChk < 10f)
					{
						MtcPhase2 = 2;
						MtcPlayHalfTimeAnimator(MtcCfgHTCheerType);
					}
					else
					{
						MtcPhase2++;
						FadeStepSet(1.0f, 0.5f, 0.5f, Color.black);
					}
				}
				break;

			case 4:		// ハーフタイム演出終了時の処理
				if(FadeStepIsOutFix() == true)
				{	// フェードアウト完了待ち
					retFg = true;
					MtcPhase2 = 0;
					MtcPhase3 = 0;
					// The main ball is released from any player and its rotation is allowed again
					// before the end processing runs.
					BallScr.FitPlayer(null,0f);
					BallScr.stopRot = false;
					MtcHalfDemoEndSub();
					MtcPhase2++;
				}
				break;
		}

		return(retFg);
	}
}
