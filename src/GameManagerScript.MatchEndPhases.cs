/*
 * Runs the match state machine's phases for the end of a half, the end of the match, retiring and
 * retrying, and it also builds the substitution dialog and the set-play kicker dialog. Each
 * MtcPhase_* method is called from the update loop and moves through MtcPhase1 steps, with
 * MtcPhase2 and MtcPhase3 as sub-steps; most steps start a fade with FadeStepSet and then poll
 * FadeStepIsOutFix before tearing down UI or players. The half-end path can run a camera demo,
 * sets up the second half, runs MtcPhaseSub_Change when a substitution is requested and then hands
 * over to MTC_GAME_REINIT. The game-end demo moves to MTC_GAME_RESULT, which decides the result
 * and adds technical points before reporting. Dialog callbacks write MtcPhase2 or static dialog
 * flags, and the polling methods read these on later frames.
 */
using UnityEngine;
using System;
using Soccer.Common; //全体で使う共通定義

using Scene = UnityEngine.SceneManagement.Scene;
using Soccer.UI.Dialog;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    //========================================
	// Update 本体 file 2
	//========================================
	// MtcPhase_*
	//========================================
	// メインフェーズ処理:ハーフ終了デモ
	//========================================
	private void MtcPhase_HalfEndDemo() {
		// Step 0 shows the half-end banner and picks the route. With MtcCfgHTDemoMode set, it
		// jumps to step 1 with 3 s left. Otherwise it stays in sub-step 1 with 3.5 s left.
		switch (MtcPhase1) {
		case 0:
			switch (MtcPhase2) {
			case 0:
				if (MtcCfgHTDemoMode != 0) {
					MtcPhase1++;
					MtcPhase2 = 0;
					MtcPhTimer1 = 3f;
				} else {
					MtcPhase2++;
					MtcPhTimer1 = 3.5f;
				}
                    Singleton<SoundUtil>.I.CallSysSE_FinishFirstHalf();
				MtcShowMui(MTC_MUI.MTCmui_Halfend_1, 0);
				SetRealCondition_HarfEnd();
				break;
			case 1:
				MtcPhTimer1 -= Time.deltaTime;
				// The field is frozen when about 0.63 s remain, and step 1 counts down what is
				// left. With 3.5 s, that gives about 2.87 s of banner here and about 0.63 s more
				// before the fade.
				if (MtcPhTimer1 < 0.63f) {
					//フェードアウト開始
					MtcPhase1++;
					MtcPhase2 = 0;
					PlIconGo.SetActive(false);
					MtcSetOutPlayPlInGameOff();
					PlMgrScr.SetStmFreeze(true);
					PlMgrScr.SetOffsideEnable(false);
					PlMgrScr.SetOffsideLineAreaOut();
				}
				break;
			}
			break;
		case 1:
			// 演出待たされタイム
			MtcPhTimer1 -= Time.deltaTime;
			if (MtcPhTimer1 <= 0) {
				MtcPhase1++;
				// The demo-mode route skipped the freeze in sub-step 1, so the freeze is applied
				// here, just before the fade starts.
				if (MtcCfgHTDemoMode != 0) {
					//常カメラハーフ演出時にフェードがかかる
					PlIconGo.SetActive(false);
					MtcSetOutPlayPlInGameOff();
					PlMgrScr.SetStmFreeze(true);
					PlMgrScr.SetOffsideEnable(false);
					PlMgrScr.SetOffsideLineAreaOut();
				}
				MtcHideMui();
				// Starts a black fade. Step 2 waits until FadeStepIsOutFix reports that the screen
				// is fully covered.
				FadeStepSet(1f, 0.5f, 0.5f, Color.black);
			}
			break;
		case 2:
			//ハーフ演出終了待ち
			if (FadeStepIsOutFix()) {
				MtcGameUIScr.EntityPointSync();
				if (MtcCfgHTDemoMode != 0) {
					MtcPhase1++;
					MtcTimeDisp = false;
				} else {
					// Without the camera demo, this goes straight to step 4 and never waits on
					// MtcPhaseSub_HalfDemo.
					MtcPhase1 = 4;
				}
			}
			break;
		case 3:
			//常カメラハーフ演出終了待ち
			if (MtcPhaseSub_HalfDemo()) {
				MtcPhase1++;
				MtcPhase2 = 0;
				// MtcPhase2 and MtcPhase3 are cleared so the sub-sequences of the later steps
				// start from their first case.
				MtcPhase3 = 0;
			}
			break;
		case 4:
			MtcTimeDisp = true;
			//選手選手サブ初期処理（後半開始処理）
			MtcInitHalf(1);
			//交代選手確認処理
			MtcCheckCPUMembChg();	//全員交代力問題の回避
			//今回確認時での交代開始有無確認
			if (MtcChgReq != 0) {
				MtcPhase1++;
			} else {
				//確認カウンタを２Ｐ分進める
				MtcPhase1 += 2;
			}
			// Resets the sub-step so MtcPhaseSub_Change begins at its case 0.
			MtcPhase2 = 0;
			break;
		case 5:
			//選手交代シーケンス
			if (MtcPhaseSub_Change()) {
				MtcPhase1++;
			}
			break;
		case 6: {
				// The explanation and set-play request flags are cleared before the phase is
				// handed to MTC_GAME_REINIT.
				MtcIsExplan = false;
				MtcSetPlayReq = false;
				//ハーフ終了フラグ初期化
				MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
			}
			break;
		}
	}
	//========================================
	// 90分直前外部デモ演出処理
	//========================================
	private void MtcPhase_GameEndDemo() {
		bool	skipReq;
		// skipReq gathers both ways the demo can end: a tap or the timeout.
		skipReq = false;
		switch (MtcPhase1) {
		case 0:
			MtcPhase1++;
			MtcPhTimer1 = 0;
			Singleton<SoundUtil>.I.CallSysSE_EndGame();
			// In FIRST_ONLY mode the match ends after the first half, so the first-half-end banner
			// is shown instead of the second.
			if (MtcCfgHalfMode == (int)HALF_ENBL_MODE.FIRST_ONLY) {
				MtcShowMui(MTC_MUI.MTCmui_Halfend_1, 0);
			} else {
				MtcShowMui(MTC_MUI.MTCmui_Halfend_2, 0);
			}
			SetRealCondition_GameSet();
			break;
		case 1:
			//90分直前外部デモ演出
			MtcPhTimer1 += Time.deltaTime;
			// MtcPhase2 works as a one-shot flag here. After 2.5 s, players are taken out of play
			// and the field is frozen, once.
			if (MtcPhase2 == 0 && MtcPhTimer1 > 2.5f) {
				MtcPhase2 = 1;
				MtcSetOutPlayPlInGameOff();
				PlMgrScr.SetStmFreeze(true);
				PlMgrScr.SetOffsideEnable(false);
				PlMgrScr.SetOffsideLineAreaOut();
			}
			// Once frozen, a touch that does not land on UI skips the demo. Without a touch, the
			// demo ends when the timer passes MTC_ENDDEMO_DIST_TIME2.
			if (MtcPhase2 != 0 && PuniSts.TPIsOn && !MtcCheckUIRayCast()) {
				skipReq = true;
			}
			if (MtcPhTimer1 > MTC_ENDDEMO_DIST_TIME2) {
				skipReq = true;
			}
			if (skipReq) {
				MtcHideMui();
				PlIconGo.SetActive(false);
				MtcSetPhase(MATCH_PHASE.MTC_GAME_RESULT);
			}
			break;
		}
	}
	//========================================
	// 試合結果処理
	//========================================
	private void MtcPhase_GameResult() {
		switch (MtcPhase1) {
		case 0:
			MtcPhase1++;
			MtcTimeDisp = false;
			MtcSetDispTechIcon(false);
			// White fade here, while the half-end and retire fades are black.
			FadeStepSet(1f, 0.5f, 0.5f, Color.white);
			break;
		case 1:
			//試合終了デモフェード待ち
			if (FadeStepIsOutFix()) {
				MtcPhase1++;
				MtcGameUIScr.EntityPointSync();
				// フラグ初期化
				MtcTechResultAddFlag = false;
				// Team 0 is the own team. A win always allows technical points. A loss allows them
				// only under BALLKICK_AND_DRAW. A draw allows them under any clear type except
				// BALLKICK_AND_GOAL.
				if (MtcTeam1Score < MtcTeam0Score) {
					// 自チーム勝ち
					MtcResultType = RESULT_TYPE.WIN;
					MtcTechResultAddFlag = true;
				} else if (MtcTeam0Score < MtcTeam1Score) {
					// 自チーム負け
					MtcResultType = RESULT_TYPE.LOSE;
					if (MtcCfgClearType == (int)GAME_CLEAR_TYPE.BALLKICK_AND_DRAW) {
						MtcTechResultAddFlag = true;
					}
				} else {
					// 引き分け
					MtcResultType = RESULT_TYPE.DRAW;
					if (MtcCfgClearType != (int)GAME_CLEAR_TYPE.BALLKICK_AND_GOAL) {
						MtcTechResultAddFlag = true;
					}
				}
				// 攻撃率算出
				MtcStatsOffeRate[0] = MtcStatsOffeTime[0] / MtcStatsFullTime;
				MtcStatsOffeRate[1] = MtcStatsOffeTime[1] / MtcStatsFullTime;

                int automationRate = 0;
                if (MtcUseAuto)
                {
                    // 自動時間÷総プレイ時間
                    automationRate = (int)((MtcAutoTime / MtcStatsFullTime) * 100);
                }
                int auto_enable = MtcCfgAutoEnable ? 1 : 0;
                int use_auto = MtcUseAuto ? 1 : 0;

                // The auto event records whether auto was enabled and whether it was used, as 0 or
                // 1 flags, along with the rate.
                gameResultData.AddEventAuto( MatchPeriod, MtcPlayGameSec, GameSide.Own, auto_enable, use_auto, automationRate);

				// テクニカルポインント加算
				if (MtcTechResultAddFlag) {
					// プレイ条件
					bool is_got_tech_offrate = false;
					// ポゼッション
					if (MtcStatsOffeRate[0] >= 0.95f) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE95 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.90f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE90 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.85f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE85 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.80f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE80 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.75f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE75 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.70f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE70 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.65f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE65 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.60f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE60 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.55f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE55 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.50f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE50 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.45f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE45 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.4f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE40 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.35f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE35 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.3f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE30 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.25f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE25) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.20f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE20 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.15f && !(is_got_tech_offrate)) {
						if (AddEventTechPts( 0, PLPTS.PTS_OFF_RATE15 ) != 0) is_got_tech_offrate = true;
					}
					if (MtcStatsOffeRate[0] >= 0.10f && !(is_got_tech_offrate)) {
						if (AddEventTechPts(0,PLPTS.PTS_OFF_RATE10) != 0) is_got_tech_offrate = true;
					}
					// アウェー
					if (MtcCfgAway) {
						// The away-match and no-foul bonuses are added independently of the
						// result.
						AddEventTechPts(0,PLPTS.PTS_AWAY_MATCH);
					}
					// 反則なし
					if (MtcTechNoFoul) {
						AddEventTechPts(0,PLPTS.PTS_NO_FOUL);
					}
					// 勝ち負け引き分け
					if (MtcTeam1Score < MtcTeam0Score) {
						// 自得点ー相手得点：大量得点:得点差の数だけ
						for( int dif_no = 0; dif_no < (MtcTeam0Score - MtcTeam1Score); dif_no ++ ) {
							AddEventTechPts(0,PLPTS.PTS_DIFF_GOAL_N, dif_no + 1);
						}
						if (MtcTeam1Score == 0) { // 無失点
							AddEventTechPts(0,PLPTS.PTS_SCORELESS);
						}
						AddEventTechPts(0,PLPTS.PTS_WIN);	// 勝利
						// League matches add a win-streak event carrying the current count when it
						// is nonzero, and a giant-killing event when gkPlayPointId is positive.
						if (MtcMode == MTC_MODE.LEAGUE)
						{
							if (GameMatchModel.league.winningCount != 0)
							{
								AddEventTechPts(0, PLPTS.PTS_WIN_STREAK, GameMatchModel.league.winningCount);
							}
							if (GameMatchModel.league.gkPlayPointId > 0)
							{
								AddEventTechPts(0, PLPTS.PTS_GIANT_KILLING_N);
							}
						}
					} else if (MtcTeam0Score == MtcTeam1Score) {
						AddEventTechPts(0,PLPTS.PTS_DRAW);	// 引き分け
					}
				}
				// This runs whether or not any technical points were added.
				SetRealCondition_GameEndAfter();
			}
			break;
		case 2:
			// The result demo is polled each frame until MtcPhaseSub_ResultDemo reports that it is
			// finished.
			if (MtcPhaseSub_ResultDemo()) {
				//演出終了
				MtcPhase1++;
			}
			break;
		case 3:
			MtcPhase1++;
			// Records the accumulated MtcTechPoint total once the result demo is over.
			gameResultData.AddEventPerH( MatchPeriod, MtcPlayGameSec, GameSide.Own, MtcTechPoint );

			// Normal time scale is restored before control passes to the result UI or the tutorial
			// UI.
			Time.timeScale = 1f;
			if(MtcMode != MTC_MODE.TUTO)
			{
				uiInGame.SendMatchResult(continue_dia);
			}else{
				uiInGame.OnInGameTuto();
			}
			break;
		case 4:
			// Final idle step: nothing happens here until another phase is set from elsewhere.
			break;
		}
	}
	//========================================
	// 試合途中リタイア処理
	//========================================
    private void MtcPhase_GameRetire()
    {
		switch (MtcPhase1) {
		case 0:
			MtcPhase1++;
			Singleton<SoundUtil>.I.FadeoutLoopJingle();
			// A black fade covers the teardown that follows in step 1.
			FadeStepSet(1f, 0.5f, 0.5f, Color.black);
			break;
		case 1:
			//リタイアフェード待ち
			if (FadeStepIsOutFix()) {
				MtcPhase1++;
				// After the fade covers the screen, skills are force-ended, any pause is undone,
				// dialogs and the substitution demo UI are destroyed, and in-game UI is hidden.
				// Ball, animation and camera are put back to their normal state.
				ActSklForceEnd();
				PlMgrScr.SetActSklEnableMode(false);
				PlMgrScr.SetPsvSklEnableMode(false);
				// PauseBtn is called to leave an active pause. After that, both pause flags are
				// cleared and the time scale is forced to 1, which also covers the tutorial pause.
				if (IsGamePause()) {
					PauseBtn();
				}
				if (PauseOn || TutoPauseOn) {
					PauseOn = false;
					TutoPauseOn = false;
					Time.timeScale = 1f;
				}
				if (MtcMsgDialog != null) {
					Destroy(MtcMsgDialog.gameObject);
					MtcMsgDialog = null;
				}
				if (MtcPlChgDemoUIGo != null) {
					Destroy(MtcPlChgDemoUIGo);
					MtcPlChgDemoUIGo = null;
				}
				PlIconGo.SetActive(false);
				MtcSetSpvEnable(false);
				MtcSetDispTechIcon(false);
				MtcSetChgBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetCamBtnSts(MTC_BTN_STS.NO_DISP);
                MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetOutPlayFlagSet();
				PlMgrScr.ToAllPl_SetSweatDisable(true);
				PlMgrScr.ToAllPl_SklEffSetActive(false);
				//デモのなどを画面から消す処理
				MtcHideMui();
				MtcHideMef();
				SkillHintOff();
				//技ポイント得点演出処理
				if (MtcTechGoalCmbUIScr != null) {
					MtcTechGoalCmbUIScr.Erase();
					MtcTechGoalCmbUIScr = null;
				}
				MtcHideGoalPlayerName();
				GameUIParent.GetComponentInChildren<UI_InGameResultTechs>().HideResult();
				BallGo.SetActive(true);
				//単純に、IDな立ったまま繋がったものを、元に戻す（戻らないときがあるのでこうしたかも）
				PlMgrScr.ChangePlayerAnimInGame();
				CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
				// A half demo that is still running is ended through MtcHalfDemoEndSub, and its
				// flag is cleared.
				if(MtcIsNowHalfDemo)
				{
					MtcHalfDemoEndSub();
					MtcIsNowHalfDemo = false;
				}
				RetryRcSoundStop();
                Singleton<SoundUtil>.I.FinishGameAudienceCtrl();
				Time.timeScale = 1f; // レートでステェブり入り込むと、とまっちゃう！
				//リタイアメッセージ表示から、リトライかリザルト

				if (MtcMode == MTC_MODE.TUTO) {
					uiInGame.OnInGameTuto();
				}
				else if (Singleton<DataManager>.I.SceneData.MatchType != DataManager.MatchType.None) // フレ、フレ２、LBの場合
				{
					uiInGame.InFriendMatchRetire();
				}
				else if (Singleton<GameManagerScript>.I.GameMatchModel.isLeague)
				{
					AjaxLeagueController.Retire.Action(gameResultData.GetSendString(), result => {
						uiInGame.InLeagueGameRetire();
					}, error => {
						Singleton<UIManager>.I.UIDialog.Show(error, () => {
							Soccer.Common.SceneManager.I.ChangeScene(Soccer.Common.SceneManager.Scene.League);
						});
					});
				}
				else // クエスト、ツアー、ミッションの場合
				{
					AjaxQuestController.Retire.Action(gameResultData.GetSendString(), result => {
						uiInGame.InGameRetire();
					}, error => {
						Singleton<UIManager>.I.UIDialog.Show(error, () => {
							Soccer.Common.SceneManager.I.ChangeScene(Soccer.Common.SceneManager.Scene.Quest);
						});
					});
				}
			}
			break;
		case 2:
			// While waiting on the server callback or the UI, this step keeps forcing the time
			// scale to 1 every frame.
			Time.timeScale = 1f;
			break;
		}
	}
	//========================================
	// 再試合（QAT）処理
	//========================================
	private void MtcPhase_GameRetry() {
		switch (MtcPhase1) {
		case 0:
			MtcPhase1++;
			Singleton<SoundUtil>.I.FadeoutLoopJingle();
			// Same black fade as retire. The teardown in step 1 also mirrors retire but has no
			// audience-sound finish and no server report.
			FadeStepSet(1f, 0.5f, 0.5f, Color.black);
			break;
		case 1:
			//再試合フェード待ち
			if (FadeStepIsOutFix()) {
				MtcPhase1++;
				ActSklForceEnd();
				PlMgrScr.SetActSklEnableMode(false);
				PlMgrScr.SetPsvSklEnableMode(false);
				if (IsGamePause()) {
					PauseBtn();
				}
				if (PauseOn || TutoPauseOn) {
					PauseOn = false;
					TutoPauseOn = false;
					Time.timeScale = 1f;
				}
				if (MtcMsgDialog != null) {
					Destroy(MtcMsgDialog.gameObject);
					MtcMsgDialog = null;
				}
				if (MtcPlChgDemoUIGo != null) {
					Destroy(MtcPlChgDemoUIGo);
					MtcPlChgDemoUIGo = null;
				}
				PlIconGo.SetActive(false);
				MtcSetSpvEnable(false);
				MtcSetDispTechIcon(false);
				MtcSetChgBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetCamBtnSts(MTC_BTN_STS.NO_DISP);
                MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);

				MtcSetOutPlayFlagSet();
				PlMgrScr.ToAllPl_SetSweatDisable(true);
				PlMgrScr.ToAllPl_SklEffSetActive(false);
				//デモのなどを画面から消す処理
				MtcHideMui();
				MtcHideMef();
				SkillHintOff();
				//技ポイント得点演出処理
				if (MtcTechGoalCmbUIScr != null) {
					MtcTechGoalCmbUIScr.Erase();
					MtcTechGoalCmbUIScr = null;
				}
				MtcHideGoalPlayerName();
				GameUIParent.GetComponentInChildren<UI_InGameResultTechs>().HideResult();
				BallGo.SetActive(true);
				//単純に、IDな立ったまま繋がったものを、元に戻す（戻らないときがあるのでこうしたかも）
				PlMgrScr.ChangePlayerAnimInGame();
				CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
				if(MtcIsNowHalfDemo) {
					MtcHalfDemoEndSub();
					MtcIsNowHalfDemo = false;
				}
				RetryRcSoundStop();
			}
			break;
		case 2:
			//以下の処理が終わったら、初期化し、次に進む
			switch(MtcPhase2)
			{
			// Sub-step 0 resets kick lines, stops the player manager, detaches the ball and places
			// it at Vector3.zero, then rebuilds player objects and reruns the game start init.
			case 0:
				MtcPhase2++;
				KickLineBScr.KickLineResetUp();
				KickLineRScr.KickLineResetUp();
				KickLineOff();
				PlMgrScr.PlayerManagerStop();
				BallScr.FitPlayer(null, 1);
				BallScr.SetNoFitBallPos(Vector3.zero);
				MtcRtyPlayerGameObjReInit();
				MtcRetryStop = true;//スティック情報系をdestory
				MtcGameStartInit();
				//全選手２Ｐ交代サブ初期処理
				MtcCheckCPUMembChg_SubInit();
				// The retried match skips the opening demo and takes the start shortcut.
				MtcCfgIsOpDemo = false;
				MtcCfgIsStartShortCut = true;
				// Pending human and CPU substitution data is dropped so that no change carries
				// into the retried match.
				MtcChgData.Clear();
				MtcChgCpuBncData.Clear();
				//ユーザデッキ取得
				FormMgrScr.RestoreUserDeck();
				//編成スクリプト初期化
				FormMgrScr.FormInitSub();
				break;
			// On the next frame, player scripts are reinitialised, the player manager restarts and
			// supervision is reinitialised.
			case 1:
				MtcPhase2++;
				MtcRtyPlScrReInit();
				PlMgrScr.PlayerManagerReatart();
				Singleton<supervisionScript>.I.SPVReinit();
				break;
			case 2:
                // Waits every frame until the player manager is ready. The match model's TapPass
                // setting then turns tap kicking on or off.
                if (PlMgrScr.IsPlayerMgrReady()) {
					MtcPhase1++;
					MtcPhase2 = 0;
                    // AI-ICON
                    if (!GameMatchModel.match.TapPass)
                    {
                        GameCfgTapEnable = false;
                        GmDeb_TapKick = false;
                        PlMgrScr.SetTapKickDisable(true);
                    }
                    else
                    {
                        GameCfgTapEnable = true;
                        GmDeb_TapKick = true;
                        PlMgrScr.SetTapKickDisable(false);
                    }
                    // Clearing MtcRetryStop here ends the stop state that sub-step 0 set while
                    // objects were being rebuilt.
                    MtcRetryStop = false;
                    MtcNameIconRestartFlag = true;
				}
				break;
			}
			break;
		case 3:
			// The match state is cleared, then the whole match restarts at MTC_GAME_INIT.
			MtcState = MTC_STATE.MTC_ST_NONE;
			MtcSetPhase(MATCH_PHASE.MTC_GAME_INIT);
			break;
		}
	}
	//========================================
	// メインフェーズサブ処理：交代シーケンス
	//========================================
	private bool MtcPhaseSub_Change()
	{
		// Returns true only from sub-step 4, and resets MtcPhase2 to 0 so the next call starts
		// over.
		bool	ret=false;
		switch( MtcPhase2 )
		{
		case 0:
			MtcPhase2 = 1;
			MtcSetSpvEnable(false);
			MtcSetDispTechIcon(false);
			MtcSetChgBtnSts( MTC_BTN_STS.NO_DISP );
			MtcSetCamBtnSts( MTC_BTN_STS.NO_DISP );
			MtcSetPauseBtnSts( MTC_BTN_STS.NO_DISP );
			// When MtcChgReq is 2, no dialog is shown and the sequence goes straight to sub-step
			// 2, which waits on FadeStepIsOutFix.
			if( MtcChgReq == 2 ) {
				//交代デモ無しで交代行う場合
				MtcPhase2 = 2;
			} else {
				//交代ダイアログ表示
				CameraScr.Reset( CameraScript.CameraMode.CM_VALID );
				PuniconScr.PuniconDiable();
				// Fades in so the dialog can be seen. Sub-step 1 then idles until one of the
				// callbacks starts a black fade and sets MtcPhase2 to 2.
				FadeStepFadeIn();

				// Submit and back continue the same way, so cancelling still goes on to the fade
				// and the demo check.
				MakeChangeDialog(false, () => {
					FadeStepSet(1f, 0.5f, 0.5f, Color.black);
					MtcPhase2 = 2;
				}, () => {
					FadeStepSet(1f, 0.5f, 0.5f, Color.black);
					MtcPhase2 = 2;
				});
			}
			break;
		case 1:
			break;
		case 2:
			if( FadeStepIsOutFix() )
			{
				PuniconScr.PuniconEnable();
				MtcPhase2++;
				MtcPhase3 = 0;
				// System pause and back-key flags are cleared when control comes back from the
				// dialog.
				SystemPauseOn = false;
				SystemBackKey = false;
				// With no queued change, the extra increment skips the substitution demo and lands
				// on sub-step 4.
				if( MtcChgData.Count == 0 )
				{
					//交代要求無し
					MtcPhase2++;
				}
			}
			break;
		case 3:
			//交代デモ演出
			if( MtcPhaseSub_ChangeDemo() ) {
				MtcPhase2++;
			}
			break;
		case 4:
			ret = true;
			MtcPhase2 = 0;
			break;
		}
		return (ret);

	}
	//========================================
	// 交代ダイアログの生成
	//========================================
	public void MakeChangeDialog(bool is_pause, Action func1, Action func2 )
	{
		// Builds one PlayerChangeData per team slot for the dialog. Field slots take live stamina
		// and bench slots take stamina from the table.
		UI_PlayerChangeInGameDialog changeDialog = UIManager.I.CreateDialog<UI_PlayerChangeInGameDialog>(ResourceInfo.UI.InGameDialog.CreatePlayerChangeInGameDialog());

		var changePlayerDatas = new System.Collections.Generic.List<PlayerChangeData>();
		GameMatchTeamInfo playerTeamInfo = GameMatchModel.matchInfo.playerTeamInfo;
		// i is the slot, and MtcChgPlTbl[i] maps that slot to the player row now filling it. idx
		// is the slot number plus 1.
		for (int i = 0; i < playerTeamInfo.players.Length; i++)
		{
			var changeData = new PlayerChangeData();
			changeData.idx = i+1;

			int playerTbleIdx = MtcChgPlTbl[i];
			if (i < GAME_TEAM_PLAYER_NUM) {
				// 退場判定
				if (MtcSendOffPlTbl[i] == 1) {
					changeData.idx = -1;
					changeData.staminaMax = changeData.staminaNow = (int)(playerTeamInfo.players[playerTbleIdx].staminaMax);
				}
				else {
					// A field player still on the pitch reads current and maximum stamina from the
					// team-0 player script in that slot.
					PlayerScript playerScript = GmPlayerScrs[(0), i];
					changeData.staminaNow = (int)(playerScript.GetStamina().LmtStamina);
					changeData.staminaMax = (int)(playerScript.GetStamina().MaxStamina);
				}
			}
			else {
				// ベンチ選手の場合、交代済みチェック
				if (MtcChgPlTbl[i] != i)
				{
					continue;
				}
				changeData.staminaMax = changeData.staminaNow = (int)(playerTeamInfo.players[playerTbleIdx].staminaMax);
			}

			// Categories 2 to 4 are copied as they are, and any other value becomes position type
			// 1.
			switch (playerTeamInfo.players[playerTbleIdx].category)
			{
				case 2:
					changeData.positionType = 2;
					break;
				case 3:
					changeData.positionType = 3;
					break;
				case 4:
					changeData.positionType = 4;
					break;
				case 1:
				default:
					changeData.positionType = 1;
					break;
			}
			changeData.uniformPath = GameMatchModel.myTeam.uniformIconPath;
			changeData.teamId = playerTeamInfo.teamId;
			changeData.userCardId = playerTeamInfo.players[playerTbleIdx].userCardId;
			changeData.modelId = playerTeamInfo.players[playerTbleIdx].modelId;
			changeData.personId = playerTeamInfo.players[playerTbleIdx].personId;

			changeData.name = playerTeamInfo.players[playerTbleIdx].shortName;
			changeData.rarity = playerTeamInfo.players[playerTbleIdx].rarity;
			changeData.cardType = playerTeamInfo.players[playerTbleIdx].cardType;
			changeData.isHelper = playerTeamInfo.players[playerTbleIdx].isHelper;
			// Derived from the 1-based idx. The first bench slot, i = GAME_TEAM_PLAYER_NUM, gets
			// idx GAME_TEAM_PLAYER_NUM + 1 and counts as bench. A sent-off idx of -1 never counts
			// as bench.
			changeData.isBench = changeData.idx > GAME_TEAM_PLAYER_NUM;

			changePlayerDatas.Add(changeData);
		}
		changeDialog.Init(MtcChgPlNumRemain, changePlayerDatas, 1, GameMatchModel.myTeam.userDeck,playerTeamInfo.hasHelper, is_pause );


		// Back closes the dialog without queuing changes and calls func2 through
		// Util.Action.CallOnce.
		changeDialog.onBack = () =>
		{
			changeDialog.Close();
			Util.Action.CallOnce(ref func2);
		};


		// Each chosen pair is turned from 1-based field and bench indices into 0-based ones and
		// queued for team 0. A null result queues nothing.
		changeDialog.onSubmit = (ChangePlayerResult result2) =>
		{
			if (result2 != null)
			{
				for (int i = 0; i < result2.changedList.Count; i++)
				{
					MtcAddChangePlayer(0, result2.changedList[i].fieldIdx - 1, result2.changedList[i].benchIdx - 1);
				}
			}
			changeDialog.Close();
			Util.Action.CallOnce(ref func1);

		};

		changeDialog.Open();
	}
	//==================================
	// コールバック系処理関数
	//==================================

		//==================================
		// 選手交代関係処理
		//==================================
		public void MtcSetPlayChangeReqSet() {
			// Acts only during MTC_GAME_START while set-play changes are allowed. It moves
			// MtcPhase1 to 2 and hides the change button.
			if(MtcPhase0 == MATCH_PHASE.MTC_GAME_START && MtcSetPlayChgEnable)	//フリキ発動開始判定
			{
				MtcPhase1 = 2;
				MtcPhase2 = 0;
				MtcSetChgBtnSts( MTC_BTN_STS.NO_DISP );
				MtcSetPauseBtnSts( MTC_BTN_STS.NO_MOVE );
				PlIconGo.SetActive( false );
				//キック対象者オン
				PlMgrScr.ToPl_SetInGameFlag(StartBallTeam,MtcKickerPlNo, false);
				//固定プレイヤーの流れをセット
				switch (MtcStartMode)
				{
				case MATCH_START.CKICK:
					MtcCkKickPlNo[StartBallTeam] = MtcKickerPlNo;
					break;
				case MATCH_START.THROWIN:
					MtcSiKickPlNo[StartBallTeam] = MtcKickerPlNo;
					break;
				case MATCH_START.PKICK:
					MtcPkKickPlNo[StartBallTeam] = MtcKickerPlNo;
					break;
				case MATCH_START.FKICK:
					MtcFkKickPlNo[StartBallTeam] = MtcKickerPlNo;
					break;
				}
				PuniconScr.PuniconDiable();
				// The static flag is set before the dialog opens. MtcSetPlayChange polls this flag
				// to detect when the dialog has closed.
				UI_ChangeSetplayDialog.sIsExec = true;
				var changeSetplayDialog = UIManager.I.CreateDialog<UI_ChangeSetplayDialog>(ResourceInfo.UI.InGameDialog.CreateChangeSetplayDialog());
				var playerList = new System.Collections.Generic.List<PlayerChangeData>();
				var playerTeamInfo = GameMatchModel.matchInfo.playerTeamInfo;
				for (int i = 0; i < playerTeamInfo.players.Length; i++) {
					var playerData = new PlayerChangeData();
					playerData.idx = i + 1;

					int playerTbleIdx = MtcChgPlTbl[i];
					// Only field slots are listed. The loop stops at the first bench slot, so
					// bench players cannot be chosen.
					if (i < GAME_TEAM_PLAYER_NUM) {
						// 退場判定
						if (MtcSendOffPlTbl[i] == 1) {
							playerData.idx = -1;
							playerData.staminaMax = playerData.staminaNow = (int)playerTeamInfo.players[playerTbleIdx].staminaMax;
						}
						else {
							PlayerScript playerScript = GmPlayerScrs[(0), i];
							playerData.staminaNow = (int)(playerScript.GetStamina().LmtStamina);
							playerData.staminaMax = (int)(playerScript.GetStamina().MaxStamina);
						}
					}
					else {
						break;
					}
					switch (playerTeamInfo.players[playerTbleIdx].category)
					{
					case 2:
						playerData.positionType = 2;
						break;
					case 3:
						playerData.positionType = 3;
						break;
					case 4:
						playerData.positionType = 4;
						break;
					case 1:
					default:
						playerData.positionType = 1;
						break;
					}
					playerData.uniformPath = GameMatchModel.myTeam.uniformIconPath;
					playerData.teamId = playerTeamInfo.teamId;
					playerData.userCardId = playerTeamInfo.players[playerTbleIdx].userCardId;
					playerData.modelId = playerTeamInfo.players[playerTbleIdx].modelId;
					playerData.personId = playerTeamInfo.players[playerTbleIdx].personId;

					playerData.name = playerTeamInfo.players[playerTbleIdx].shortName;
					playerData.rarity = playerTeamInfo.players[playerTbleIdx].rarity;
					playerData.isHelper = playerTeamInfo.players[playerTbleIdx].isHelper;
					playerData.isBench = playerData.idx > GAME_TEAM_PLAYER_NUM;

					playerList.Add(playerData);
				}
				var GameMgrScr = GameManagerScript.I;
				string titleText;
				// THROWIN, CKICK and PKICK get their own titles, while FKICK and any other mode
				// use the free-kick title.
				switch (GameMgrScr.mtcStartMode)
				{
				case MATCH_START.THROWIN:
					titleText = "スローイン";
					break;
				case MATCH_START.CKICK:
					titleText = "コーナーキック";
					break;
				case MATCH_START.PKICK:
					titleText = "ペナルティキック";
					break;
				case MATCH_START.FKICK:
				default:
					titleText = "フリーキック";
					break;
				}
				changeSetplayDialog.Init(playerList, GameMgrScr.mtcKickerPlNo, titleText);


				changeSetplayDialog.onBack = () =>
				{
					changeSetplayDialog.Close();
				};


				// The chosen player number is stored in the team-0 taker field for the current
				// start mode.
				changeSetplayDialog.onSubmit = (int result2) =>
				{
					switch (GameMgrScr.mtcStartMode)
					{
					case MATCH_START.THROWIN:
						mtcT0SiKickPlNo = result2;
						break;
					case MATCH_START.CKICK:
						mtcT0CkKickPlNo = result2;
						break;
					case MATCH_START.PKICK:
						mtcT0PkKickPlNo = result2;
						break;
					case MATCH_START.FKICK:
					default:
						mtcT0FkKickPlNo = result2;
						break;
					}
					changeSetplayDialog.Close();
				};
				changeSetplayDialog.Open();

				// Keeping this reference makes IsCpuPlSetKickOK return false until
				// MtcSetPlayChange clears it.
				this.MtcSetplayChgDialog = changeSetplayDialog;
			}
		}
		//本コマンド成立かどうかを返す
		public bool MtcSetPlayChange() {
			bool	ret = false;
			MtcSetPlayReq = false;
			//交代メニュー画面上で「交代」かどうかを返す
			MtcSetPlayReq = UI_ChangeSetplayDialog.sIsChange;
			//交代メニュー画面が閉じられたら
			ret = !UI_ChangeSetplayDialog.sIsExec;
			if(ret)
			{
				//メニューを消す
				PuniconScr.PuniconEnable();
				MtcSetplayChgDialog = null;
			}
			return ret;
		}
		//選手からチェンジシステムへ、能力変更使用中断通達
		public bool MtcSetPlayChgForceOffByPlayer() {
			// Always returns true. It only switches set-play changes off if they were on.
			bool	ret = true;
			if(MtcSetPlayChgEnable)
			{
				MtcSetPlayChgEnable = false;	//能力変更禁止
			}
			return (ret);
		}
		public bool IsCpuPlSetKickOK()
		{
			bool	ret = true;
			// The CPU set kick is blocked while a set-play change dialog reference is still held.
			if( MtcSetplayChgDialog!=null ) ret = false;
			return ret;
		}

}
