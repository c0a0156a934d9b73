/*
 * Runs the per-frame match flow in the set-play, kick-off, in-play, foul, line-out and goal
 * phases, each stepped through the sub-step counters MtcPhase1 and MtcPhase2. A restart is always
 * prepared by the reinitialise phase, which resets players, goals, ball and formation for the
 * chosen MtcStartMode and StartBallTeam. Control then passes, sometimes through an announcement
 * phase, to the start phase, which shows the restart banner and waits for the set play to be taken
 * before switching to in-play. In-play checks time-over, goals and line-outs each frame and hands
 * off to the foul, line-out or goal phases, which all end by requesting reinitialise again. Timers
 * advance by Time.deltaTime, so every method expects exactly one call per frame.
 */
using UnityEngine;

public partial class GameManagerScript : Singleton<GameManagerScript> {

	/// <summary>
	/// マッチ管理のフェーズ１（ゲームリイニシャライズ）
	/// </summary>
	private void MtcPhase_GameReInit()
	{
		PlayerScript tmpPlScr;

		switch(this.MtcPhase1){
			case 0:
				// The counter is bumped first, so this setup block runs on one call only and the
				// next frame continues in the second reinitialise step.
				this.MtcPhase1++;
                // 破棄されたゲームオブジェクトを排除
                System.GC.Collect();
				MtcSetOutPlayPlInGameOff();					// 選手インゲーム状態をOFFに
				PlMgrScr.InitAllPlForMatchSetPlay();		// 選手管理全体リイニシャライズ

				GoalScr[0].Reset();
				GoalScr[1].Reset();

				PlMgrScr.InitAdvTimer();

				MtcChgReq = 0;
				MtcDeb_ForceEndReq = false;
				MtcDeb_ForceHalfReq = false;
				MtcDeb_Sc0Add = false;
				MtcDeb_Sc1Add = false;

				MtcSetPauseBtnSts(MTC_BTN_STS.ENABLE);	// 一時停止ボタン有効化
				MtcSetAutoBtnSts(MTC_BTN_STS.ENABLE);	// 自動操作ボタン有効化
				CameraScr.Reset();
				PlMgrScr.SetBallKeepPlayerInit(-1, -1);

				// The ball is moved to StartBallPos here, before the mode switch below, so
				// throw-in and free-kick formations can be built from the same position.
				BallScr.transform.position = this.StartBallPos;

				PlMgrScr.SetOffenceTeamNo(this.StartBallTeam);

				PlMgrScr.SetOffsideEnable(true);
				PlMgrScr.ActSklTpScCheckReset();
				
				// Goal kick, corner and throw-in each arm a 4 second offside-check timer, and the
				// corner also arms a 5 second corner-mode timer. Kick-off, penalty and free kick
				// leave these flags untouched, and the penalty case sets no formation mode.
				switch(this.MtcStartMode){
					case MATCH_START.KICKOFF:
						MtcState = MTC_STATE.MTC_ST_KICKOFF;
						FormMgrScr.SetFmMode_KickOff();
						break;
					case MATCH_START.GKICK:
						MtcState = MTC_STATE.MTC_ST_GKICK;
						MtcCkOffsideFlag = true;
						MtcCkOffsideTimer = 4f;
						FormMgrScr.SetFmMode_GoalKick();
						break;
					case MATCH_START.CKICK:
						MtcState = MTC_STATE.MTC_ST_CKICK;
						MtcCkModeFlag = true;
						MtcCkModeTimer = 5f;
						MtcCkOffsideFlag = true;
						MtcCkOffsideTimer = 4f;
						FormMgrScr.SetFmMode_CornerKick();
						break;
					case MATCH_START.THROWIN:
						MtcState = MTC_STATE.MTC_ST_THROWIN;
						MtcCkOffsideFlag = true;
						MtcCkOffsideTimer = 4f;
						FormMgrScr.SetFmMode_ThrowIn(this.StartBallPos);
						break;
					case MATCH_START.PKICK:
						MtcState = MTC_STATE.MTC_ST_PKICK;
						break;
					case MATCH_START.FKICK:
						MtcState = MTC_STATE.MTC_ST_FKICK;
						FormMgrScr.SetFmMode_FreeKick(this.StartBallPos);
						break;
				}

                Soccer.Common.AjaxTopController.Dummy.Action();
				break;

			case 1:		// ゲームリイニシャライズ（２）
				// The goals are reset a second time, one frame after the first reset.
				GoalScr[0].Reset();
				GoalScr[1].Reset();

				// 選手の走り/バウンド球処理をリセット （走り中・バウンド中を終了させる）
				// 選手のフォーメーション座標をリセット
				for(int wk_i=0;wk_i<2;wk_i++){
					for(int wk_j=0;wk_j<GAME_TEAM_PLAYER_NUM;wk_j++){
						tmpPlScr = this.GmPlayerScrs[wk_i,wk_j];
						if(tmpPlScr != null){
							tmpPlScr.transform.position = FormMgrScr.GetPos(wk_i,wk_j);	// 選手を移動させる		// 選手位置はリセットする前にする。
                            tmpPlScr.ResetupPlayer();
							if (wk_i == 0){
								tmpPlScr.DirRotByNmlVec(Vector3.forward, 1.0f);
							} else {
								tmpPlScr.DirRotByNmlVec(-Vector3.forward, 1.0f);
							}
						}
					}
				}

				// The KickOff value is only a default; every MatchStart case below overwrites it,
				// and the result is what gets logged as the set-play event.
				GameResultData.SetPlayType eventType = GameResultData.SetPlayType.KickOff;
				switch(this.MtcStartMode){
					case MATCH_START.KICKOFF:
						// Every restart except the throw-in marks the ball as inside the pitch,
						// and all of them clear the in-pitch timer.
						this.MtcBallInPitch = true;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_Kickoff();
						PlMgrScr.SetAI_KickOff(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.KickOff;
						// Kick-off and goal kick enable the change button for either team. The
						// other set plays enable it only when team 1 has the ball; for team 0 they
						// set MtcSetPlayChgEnable and show the button as NO_MOVE.
						MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						break;
					case MATCH_START.GKICK:
						this.MtcBallInPitch = true;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_GoalKick();
						PlMgrScr.SetAI_GoalKick(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.GoalKick;
						this.SetRealCondition_GoalKick();
						MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						break;
					case MATCH_START.CKICK:
						this.MtcBallInPitch = true;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_CornerKick();
						PlMgrScr.SetAI_CornerKick(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.CornerKick;
						this.SetRealCondition_CornerKick();
						MtcSetSetplayYalePkFkCk();
						if(this.StartBallTeam == 0){
							MtcSetPlayChgEnable = true;
							MtcSetChgBtnSts(MTC_BTN_STS.NO_MOVE);
						}
						else{
							MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						}
						MtcCkPsvSklCheck();
						break;
					case MATCH_START.THROWIN:
						this.MtcBallInPitch = false;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_ThrowIn();
						PlMgrScr.SetAI_ThrowIn(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.ThrowIn;
						this.SetRealCondition_ThrowIn();
						if(this.StartBallTeam == 0){
							MtcSetPlayChgEnable = true;
							MtcSetChgBtnSts(MTC_BTN_STS.NO_MOVE);
						}
						else{
							MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						}
						break;
					case MATCH_START.PKICK:
						this.MtcBallInPitch = true;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_PenaltyKick();
						// The penalty steps run in this order: general set-play positions, then
						// the penalty-specific player positions, then the ball at its start
						// position, then the kicker adjustment.
						MtcPkPlPosSet();								// ペナルティの時の選手座標セット
						BallScr.SetNoFitBallPos(this.StartBallPos);	// ボールをセット（開始位置にセット）
						MtcPkKickerPosSet(this.MtcKickerPlNo);			// キッカーの位置調整
						PlMgrScr.SetAI_PenaltyKick(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.PenaltyKick;
						this.SetRealCondition_PenaltyKick();
						MtcSetSetplayYalePkFkCk();
						if(this.StartBallTeam == 0){
							MtcSetPlayChgEnable = true;
							MtcSetChgBtnSts(MTC_BTN_STS.NO_MOVE);
						}
						else{
							MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						}
						MtcPkPsvSklCheck();
						break;
					case MATCH_START.FKICK:
						this.MtcBallInPitch = true;
						this.MtcBallInPtcTim = 0;
						MtcSetplayPlPos_FreeKick();
						PlMgrScr.SetAI_FreeKick(StartBallTeam, this.MtcKickerPlNo);
						eventType = GameResultData.SetPlayType.FreeKick;
						this.SetRealCondition_FreeKick();
						MtcSetSetplayYalePkFkCk();
						if(this.StartBallTeam == 0){
							MtcSetPlayChgEnable = true;
							MtcSetChgBtnSts(MTC_BTN_STS.NO_MOVE);
						}
						else{
							MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);
						}
						break;
				}
				// Replays skip logging, so a set play is recorded once. Team 0 logs as Own using
				// T0PlDeckIndexs and team 1 as Opponent using T1PlDeckIndexs, both indexed by
				// MtcKickerPlNo.
				if (!IsMtcInReplay()) {
					if (this.StartBallTeam == 0) {
						this.gameResultData.AddEventSetplay(MatchPeriod, MtcPlayGameSec, GameSide.Own, (PlayerIndexNo)this.T0PlDeckIndexs[this.MtcKickerPlNo], eventType);
					} else {
						this.gameResultData.AddEventSetplay(MatchPeriod, MtcPlayGameSec, GameSide.Opponent, (PlayerIndexNo)this.T1PlDeckIndexs[this.MtcKickerPlNo], eventType);
					}
				}

				// Only a free kick walks through steps 2 to 6 (offside standing-position
				// adjustment, three empty frames, keeper adjustment), so it reaches step 7 on the
				// eighth call. Every other restart jumps from here straight to step 7 and reaches
				// it on the third call.
				if(MtcStartMode == MATCH_START.FKICK){
					MtcPhase1++;
				}
				else{
					MtcPhase1 = 7;
				}
				break;

			// Reached only by a free kick.
			case 2:
				OffsideEqualPosAdjust();	// オフサイド立ち位置補正
				MtcPhase1++;
				break;

			// These steps only let frames pass between the offside adjustment and the free-kick
			// keeper adjustment.
			case 3:
			case 4:
			case 5:
				MtcPhase1++;
				break;

			case 6:
				// フリーキックキーパー位置補正
				SpecialFKFormAdjust();
				MtcPhase1++;
				break;

			case 7:
				// The post-hit value is cleared here so a hit from before the restart is not
				// reported once play resumes.
				BallScr.isGoalPostHitSnd = 0;

				MtcOnSetplayYale();										// セットプレイの場合のイエール
				MtcTimeDisp = true;											// タイマー表示
				FadeStepFadeIn();											// フェードイン セットアップ
				// MtcIsExplan chooses between going straight to the start phase and going through
				// the announcement phase first; the flag is cleared here so it applies to one
				// restart only.
				if(!this.MtcIsExplan){										// ゲーム開始（ UI Text を出さない場合 ）
					MtcSetSpvEnable(true);									// スーパーバイザー有りに
					MtcSetDispTechIcon(true,0);								// テクアイコン表示ON
					// A penalty keeps its own camera, and only the non-penalty branch enables the
					// camera button.
					if(MtcStartMode == MATCH_START.PKICK){
						// PK開始位置のカメラセット
						CameraScr.SetCameraPenaltyKick();
					}
					else{
						// カメラリセット
						CameraScr.SetCameraNormal();
						MtcSetCamBtnSts(MTC_BTN_STS.ENABLE);				// カメラボタン有効化
					}
					// 試合開始フェーズを飛ばしてゲーム中へ
					MtcSetPhase(MATCH_PHASE.MTC_GAME_START);
				}
				else{														// ゲーム開始（ UI Text を出す場合 ）
					this.MtcIsExplan = false;
					MtcSetPhase(MATCH_PHASE.MTC_GAME_EXPLAN);				// ゲーム開始アナウンス
				}
				// プレイヤーチェンジ呼ぶ前にやらなければならないこと
				if(this.StartBallTeam == 0 ){
					if(MtcStartMode == MATCH_START.FKICK || MtcStartMode == MATCH_START.PKICK){
						// オート切り換え初期化
						PlMgrScr.CtrlPlChg_SetAutoMode(flag : false);
					}
					PlMgrScr.SetControlPlayerInit(this.MtcKickerPlNo);
				}
				else{
					PlMgrScr.SetDefenseCtrlPl();
					if(MtcStartMode == MATCH_START.PKICK){
						PlMgrScr.CtrlKpTouchSet(true);
					}
				}
				PlMgrScr.SetPlCursorDisp(true);							// プレイヤーカーソル表示ON
				// For a corner, the defending team's slot 0 player is placed relative to the
				// corner's ball position, after the formation and cursor setup above.
				if(MtcStartMode == MATCH_START.CKICK){
					tmpPlScr = PlMgrScr.GetPlayerScr(1 - StartBallTeam, 0);	// 相手GK
					if(tmpPlScr != null){
						tmpPlScr.setPlayGKPosSet(this.StartBallPos);
					}
				}
				break;
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（ゲーム開始前アナウンス号令フェーズ）
	/// </summary>
	private void MtcPhase_GameExplan()
	{
		// Tutorial mode waits on the tutorial kick-off message flag and shows the auto button only
		// when MtcCfgAutoEnable is set. The other modes wait for a message dialog created here to
		// close.
		if(this.MtcMode == MTC_MODE.TUTO){
			switch(this.MtcPhase1){
				case 0:
					this.MtcPhase1++;	// フェーズ０処理は次回から
					this.MtcSetPauseBtnSts(MTC_BTN_STS.NO_MOVE);		// 一時停止ボタン無効
					if(MtcCfgAutoEnable){
						this.MtcSetAutoBtnSts(MTC_BTN_STS.NO_MOVE);	// 自動操作ボタン無効化
					}
					else{
						this.MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);	// 自動操作ボタン表示なし
					}
					Soccer.UI.Tutorial.UI_TutoInGameWindow.SetMessageGameStart();	// 試合開始メッセージ
					// Pause and back-key requests are forced off on every waiting frame, so
					// neither can interrupt the announcement.
					SystemPauseOn = false;
					SystemBackKey = false;
					break;

				case 1:
					// Until the tutorial flag is raised, the method does nothing but keep pause
					// and back key off. Once it is set, the same enables as the non-tutorial
					// branch run, with the auto button following the config flag.
					if (!MtcTuto_MsgKickoff) {	// キックオフメッセージが終わったかどうか
						SystemPauseOn = false;
						SystemBackKey = false;
					} else {
						MtcPhase1++;
						MtcSetSpvEnable(true);				// スーパーバイザー有りに
						MtcSetDispTechIcon(true,0);			// テクアイコン表示ON
						MtcSetPauseBtnSts(MTC_BTN_STS.ENABLE);	// 一時停止ボタン有効化
						if(MtcCfgAutoEnable){
							this.MtcSetAutoBtnSts(MTC_BTN_STS.ENABLE);	// 自動操作ボタン有効化
						}
						else{
							this.MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);	// 自動操作ボタン表示なし
						}
						MtcSetPhase(MATCH_PHASE.MTC_GAME_START);			// ゲーム開始初期化へ
						MtcSetCamBtnSts(MTC_BTN_STS.ENABLE);				// カメラボタン有効化
						CameraScr.SetCameraNormal();
					}
					break;
			}
		}
		else{
			switch(this.MtcPhase1){
				case 0:
					this.MtcPhase1++;	// フェーズ０処理は次回から
					this.MtcSetPauseBtnSts(MTC_BTN_STS.NO_MOVE);		// 一時停止ボタン無効
					// The announcement text gets display control tags appended, and the dialog
					// finishes on its own. Its onFinish callback nulls MtcMsgDialog, and that null
					// is what the next step waits for.
					this.MtcSetAutoBtnSts(MTC_BTN_STS.NO_MOVE);		// 自動操作ボタン無効化
					// 「それではいよいよゲーム開始ホイッスルです！」
					this.MtcMsgDialog = Soccer.UI.Dialog.UI_MsgDialog.CreateInstance(
						message: this.MtcExplanText + "<stop> <anm1.8><wa1.8> ", 
						onFinish: () => { this.MtcMsgDialog = null; },
						typeNo: 4, 
						autoFinish: true, 
						bustupChr: Soccer.Common.UIManager.LOAD2DBUSTUPCHR.REPORTER );
						
					SystemPauseOn = false;
					SystemBackKey = false;
					break;

				case 1:
					// A non-null dialog means the announcement is still showing.
					if(this.MtcMsgDialog != null){
						SystemPauseOn = false;
						SystemBackKey = false;
					}
					else{
						MtcSetSpvEnable(true);				// スーパーバイザー有りに
						MtcSetDispTechIcon(true,0);			// テクアイコン表示ON
						MtcSetPauseBtnSts(MTC_BTN_STS.ENABLE);	// 一時停止ボタン有効化
						MtcSetAutoBtnSts(MTC_BTN_STS.ENABLE);	// 自動操作ボタン有効化
						MtcSetPhase(MATCH_PHASE.MTC_GAME_START);			// ゲーム開始初期化へ
						MtcSetCamBtnSts(MTC_BTN_STS.ENABLE);				// カメラボタン有効化
						CameraScr.SetCameraNormal();
					}
					break;
			}
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（ゲーム開始初期化））
	/// </summary>
	private void MtcPhase_GameStart()
	{
		bool tmpFlag;

		tmpFlag = false;

		// Step 0 shows the restart banner and waits, step 1 waits for the set play to be taken,
		// and steps 2 to 4 handle a player change during the set play.
		switch(this.MtcPhase1){
			case 0:	// フェードイン前のセットアップ
				switch(MtcPhase2){
					case 0:
						MtcPhase2++;
						MtcPhTimer2 = 0;
						switch(MtcStartMode){
							case MATCH_START.KICKOFF:
								// For kick-offs, MtcKickOffUIType 1 or 2 adds a first-half or
								// second-half banner on top of the normal kick-off banner; any
								// other value adds nothing.
								switch(MtcKickOffUIType){
									case 1:
										MtcShowMui(MTC_MUI.MTCmui_KickOff1st);
										break;
									case 2:
										MtcShowMui(MTC_MUI.MTCmui_KickOff2nd);
										break;
									default:
										break;
								}

								MtcShowMui(MTC_MUI.MTCmui_KickOff);
								MtcShowMui(MTC_MUI.MTCmui_LensFlaresSmall);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_KICKOFF_MUI_DISP_TIME;
								Singleton<SoundUtil>.I.CallSysSE_KickOff();
								// Only the kick-off sets MtcTechIsInPlayAdd, and it is cleared
								// again once play goes live.
								MtcTechIsInPlayAdd = true;
								break;
							case MATCH_START.GKICK:
								MtcShowMui(MTC_MUI.MTCmui_GoalKick);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_MUI_DISP_TIME;
								break;
							case MATCH_START.CKICK:
								MtcShowMui(MTC_MUI.MTCmui_CornerKick);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_MUI_DISP_TIME;
								break;
							case MATCH_START.THROWIN:
								MtcShowMui(MTC_MUI.MTCmui_ThrowIn);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_MUI_DISP_TIME;
								break;
							case MATCH_START.PKICK:
								MtcShowMui(MTC_MUI.MTCmui_PenaltyKick);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_MUI_DISP_TIME;
								// Penalty and free kick both enable tap calculation on goal 1; the
								// free kick also switches the camera to its free-kick mode.
								GoalScr[1].SetTapCalEnable(true);
								break;
							case MATCH_START.FKICK:
								CameraScr.SetFkCameraON();
								MtcShowMui(MTC_MUI.MTCmui_FreeKick);
								// とにかく会わせる
								MtcStartMUITime = MTC_START_MUI_DISP_TIME;
								GoalScr[1].SetTapCalEnable(true);
								break;
						}
						break;

					case 1:
						// MtcPhTimer2 was zeroed in the previous sub-step, so the banner stays up
						// for just over MtcStartMUITime before the kicker is made active and
						// skills and the change button are enabled.
						MtcPhTimer2 += Time.deltaTime;
						if(MtcPhTimer2 > MtcStartMUITime){
							MtcPhase1++;
							MtcPhase2 = 0;
							MtcPhTimer1 = 0;
							//プレイヤーアイコン再表示
							PlIconGo.SetActive(true);
							if(MtcNameIconRestartFlag){
								PlMgrScr.NemeIconDispOn();
								MtcNameIconRestartFlag = false;
							}


							MtcHideMui();	// ゲーム開始メッセージＯＦＦ
							PlMgrScr.ToPl_SetInGameFlag(StartBallTeam, this.MtcKickerPlNo, true);	// ボールを持ってる相手Plの インゲーム フラグをＯＮ
							PlMgrScr.SetActSklEnableMode(true);
							PlMgrScr.SetPsvSklEnableMode(true);
							MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);			// プレイヤーチェンジボタン有効化
						}
						break;
				}
				break;

			case 1:	// フェードイン後のセットアップ
				switch(MtcStartMode){
					case MATCH_START.KICKOFF:
						// Each mode has its own wait helper returning true once the set play is
						// under way. For a kick-off, the real-condition variant is chosen from
						// MtcKickOffUIType (0 in-score, 1 first, 2 second), and the two
						// post-kick-off countdowns are armed at 2 s and 0.5 s.
						tmpFlag = MtcPhase_GmSt_WaitFitOff();
						if(tmpFlag){
							switch(MtcKickOffUIType){
								case 0:
									SetRealCondition_KickOffInScore();
									break;
								case 1:
									SetRealCondition_KickOffFirst(MtcCfgBigMatch);
									break;
								case 2:
									SetRealCondition_KickOffSecond();
									break;
							}
							MtcRC_KickoffTime = 2f;
							MtcAfterKickOff = 0.5f;
						}
						break;
					case MATCH_START.GKICK:
						tmpFlag = MtcPhase_GmSt_WaitFitOff();
						break;
					case MATCH_START.CKICK:
						tmpFlag = MtcPhase_GmSt_WaitFitOff();
						break;
					case MATCH_START.THROWIN:
						tmpFlag = MtcPhase_GmSt_WaitFitOff();
						break;
					case MATCH_START.PKICK:
						tmpFlag = MtcPhase_GmSt_WaitPk();
						break;
					case MATCH_START.FKICK:
						tmpFlag = MtcPhase_GmSt_WaitFK();
						break;
				}
				// Going live unfreezes the player state machines, puts every player in game,
				// switches the formation to in-game and clears the line-out, no-goal-in and
				// set-play-change state before entering the in-game phase.
				if(tmpFlag){	// ゲーム中遷移完了
					MtcState = MTC_STATE.MTC_ST_INPLAY;
					MtcSetAutoBtnSts(MTC_BTN_STS.ENABLE);	// 自動操作ボタン有効化
					PlMgrScr.SetStmFreeze(flag:false);						// 選手ステートマシン凍結解除
					PlMgrScr.ToAllPl_InGameOn();							// 全選手 インゲーム ON
					FormMgrScr.SetFmMode_inGame();							// フォーメーション管理、ゲーム中モードに
					MtcSetPhase(MATCH_PHASE.MTC_IN_GAME);	// ゲーム中初期化ヘ
					MtcLineOutTimer = 0;					// アウト判定用
					MtcInPlayFlag = true;					// インゲーム移行
					MtcInPlayTimer = 0;						// インゲーム移行後のタイマー
					MtcLineOutTeam = -1;
					MtcLineOutGlSts = 0;
					this.MtcIsNoGoalIn = false;
					this.MtcSetPlayChgEnable = false;
					MtcTechIsInPlayAdd = false;
					MtcKickerInit();	// キッカーの初期化
				}
				break;

			case 2:		// フェードアウト（プレイヤーチェンジ処理）
				// The change handler is polled until it returns true. With MtcSetPlayReq set, the
				// screen fades to black and the restart is rebuilt from scratch; otherwise it goes
				// to step 4 with the buttons and icons restored.
				if(MtcSetPlayChange()){
					if(MtcSetPlayReq){	// リプレイがある場合は処理を分ける（画面遷移がリプレイに飛ぶ為）
						this.MtcPhase1++;
						FadeStepSet(1.0f, 0.3f, 0.5f, Color.black);
					}
					else{	// リプレイがない場合
						this.MtcPhase1 = 4;
						MtcSetChgBtnSts(MTC_BTN_STS.ENABLE);	// プレイヤーチェンジボタン有効化
						MtcSetPauseBtnSts(MTC_BTN_STS.ENABLE);	// 一時停止ボタン有効化
						PlIconGo.SetActive(true);		//プレイヤーアイコン再表示	
					}
				}
				break;

			case 3:		// フェードアウト->リプレイフェーズへ
				if(FadeStepIsOutFix()){
					MtcSetPlayReq = false;
					this.SkillHintOff();
					MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
				}
				break;

			case 4:		// フェードアウト->ゲーム中へ
				// Step 4 sends the flow back to step 1 to wait for the set play again and turns
				// the kicker's in-game flag back on.
				MtcPhase1 = 1;	// とりあえずフェードインする
				PlMgrScr.ToPl_SetInGameFlag(StartBallTeam, this.MtcKickerPlNo, true);	// ボールを持ってる相手Plの インゲーム フラグをＯＮ
				break;
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（インゲーム）
	/// </summary>
	private void MtcPhase_InGame()
	{
		//流れ後の時間を流す
		if(MtcRC_KickoffTime >= 0f) MtcRC_KickoffTime -= Time.deltaTime;
		if(MtcAfterKickOff >= 0f) MtcAfterKickOff -= Time.deltaTime;

		MtcInGameUpdateCkForm();
		MtcInGameUpdateSetplayOffside();
		
		MtcInPlayTimer += Time.deltaTime;

		var tmpTime = Time.deltaTime;
		MtcStatsFullTime += tmpTime;
		// Possession time is credited to index 0 only when team 0 attacks; any other offence team
		// number is credited to index 1.
		if(PlMgrScr.GetOffenceTeamNo() == 0){
			MtcStatsOffeTime[0] += tmpTime;
		}
		else{
			MtcStatsOffeTime[1] += tmpTime;
		}

		if(MtcIsAuto){
			MtcAutoTime += tmpTime;
		}

		MtcCheckTutoMsg();

		//プレイヤーチェンジのクールタイム
		if(MtcEmChgTime > 0f) MtcEmChgTime -= Time.deltaTime;

		bool isPause;
		// 残り時間がゼロになっているかどうか
		var isTimeOver = MtcMoveCheckGameTime(isPause : out isPause);
		// Time-over alone does not end the match here; the timer check must also report a pause.
		// The match then ends only if the ball keeper is kicking after more than 3 s in play, or
		// if MtcTimerOverVlCtr has reached 4, and never while DemoStopActive is set. Otherwise
		// play continues until a line-out or a later frame ends it.
		if(isTimeOver && isPause){
			MtcIsTimeOver = true;
			if(!DemoStopActive){
				if(PlMgrScr.IsBallKeepAndKickPlayer() && MtcInPlayTimer > 3f){
					MtcSetOutPlay_TimeOver();
					return;
				}
				if(MtcTimerOverVlCtr >= 4){
					MtcSetOutPlay_TimeOver();
					return;
				}
			}
		}

		// ゴールキーパーの処理
		if(MtcKeeperTimer > 0f){
			// While the keeper timer runs, the goal check is skipped entirely.
			MtcKeeperTimer -= Time.deltaTime;
		}
		// ゴールチェック
		else if(MtcCheckGoal()){
			MtcSetOutPlay_Goal();
			return;
		}

		// ゴールが入っていないのであれば、ラインアウトのチェック
		bool isLineOut = false;

		// MtcIsNoGoalIn forces the line-out path without asking the line check.
		if (MtcIsNoGoalIn) {
			isLineOut = true;
		} else {
			isLineOut = MtcLineCheck();
		}
		// ラインアウトチェック
		if(isLineOut){
			// ラインオーバー時刻と試合時間終了時刻が丁度同じだった場合、試合終了
			if(isTimeOver){
				MtcSetOutPlay_TimeOver();
				return;
			}
			MtcSetOutPlay_LineOut();
			return;
		}

		SetRealCondition_MoveInPlay();

		BallScript bScr = GetBallScr();
		// The post-hit value is cleared before handling so the sound plays once per hit. Value 2
		// triggers the player-side shot-missed condition and the home enemy-hit-post cheer, 3 the
		// enemy-side condition and the our-hit-post cheer, and any other non-zero value only plays
		// the sound.
		if (bScr.isGoalPostHitSnd != 0) {
			var postHitSide = bScr.isGoalPostHitSnd;
			bScr.isGoalPostHitSnd = 0;

			Singleton<SoundUtil>.I.CallSysSE_Hit_GoalBar();
			if (postHitSide == 2) {
				this.SetRealCondition_PlShNG_Hit();
				this.AudienceCtrl_Set(
					isHome: true,
					trg: AudienceControlScript.TRGEVENT.ENM_HIT_GOALPOST,
					plGo: null);
			} else if (postHitSide == 3) {
				this.SetRealCondition_EmShNG_Hit();
				this.AudienceCtrl_Set(
					isHome: true,
					trg: AudienceControlScript.TRGEVENT.OUR_HIT_GOALPOST,
					plGo: null);
			}
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（ファウル）
	/// </summary>
	private void MtcPhase_Foul()
	{
		switch(this.MtcPhase1){
			case 0:	// 共通ファウル演出など
				switch(this.MtcPhase2){
					case 0:
						this.MtcPhase2++;
						MtcPhTimer2 = 0;	// タイマーリセット

						// SE
						if(this.MtcFoulType == 1){	// オフサイド
							Singleton<SoundUtil>.I.CallSysSE_Foul_Offside();
						}
						else{
							if(this.MtcFoulType >= 2){
								Singleton<SoundUtil>.I.CallSysSE_Foul_Card();
							}
							else{
								Singleton<SoundUtil>.I.CallSysSE_Foul();
							}
						}

						// ファウルプレイヤーのキック禁止
						PlMgrScr.ToAllPl_SetKickDisable(flag:true);
						break;

					case 1:
						MtcPhTimer2 += Time.deltaTime;
						// After this first slow phase, the total card-display time is
						// MTC_FOUL_MODELUI_TIME, extended by MTC_FOUL_MODELUI_TIME0 for offside.
						if(MtcPhTimer2 >= MTC_FOUL_MODELUI_TIME0){	// 最初の何秒かの間はスローモーション気味
							this.MtcPhase2++;
							MtcPhTimer2 = 0;	// タイマーリセット

							//暫定時間設定
							MtcFoulModelUITime = MTC_FOUL_MODELUI_TIME;
							if(this.MtcFoulType == 1){		// オフサイドの場合は時間長めにしておく
								MtcFoulModelUITime += MTC_FOUL_MODELUI_TIME0;
							}

							//カードメッセージ セット
							Soccer.Common.GameMatchTeamInfo tmpGMTI;
							// Team 0 fouls are looked up in the player team's info and any other
							// team in the enemy team's info, using the player's in-team number as
							// the index into players.
							tmpGMTI = this.MtcFoulTm == 0 ? GameMatchModel.matchInfo.playerTeamInfo : GameMatchModel.matchInfo.enemyTeamInfo;
							PlayerScript plScr = PlMgrScr.GetPlayerScr(MtcFoulTm, MtcFoulPl);
							Soccer.Common.PlStatus pstatus = tmpGMTI.players[plScr.GetPlInTmNo()];
							if(this.MtcFoulType == 1){
								// オフサイド
								SetRealCondition_Offside();
								MtcShowMui(MTC_MUI.MTCmui_Offside, 0f, 6.2f);
								MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + pstatus.name + " 選手<br>オフサイドです！" + "<stop> <anm1><wa1> ";
							}
							else{
								// ファウル
								SetRealCondition_Foul();
								MtcShowMui(MTC_MUI.MTCmui_Foul, 0f, 6.2f);
								MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + pstatus.name + " 選手<br>ファウルです！" + "<stop> <anm1><wa1> ";
							}

							// A foul by team 0 shows the red UI and effect with the home crowd
							// reaction; any other team shows the blue UI with the away reaction.
							if(MtcFoulTm == 0){
								MtcShowMui(MTC_MUI.MTCmui_UiRed, 0f, 6.2f);
								MtcShowMef(MTC_MEF.MTCmef_UiRed, 0f, 6.2f);
								AudienceCtrl_Set(
									isHome: true,
									trg: AudienceControlScript.TRGEVENT.OUR_FOUL,
									plGo: null);
							}
							else{
								MtcShowMui(MTC_MUI.MTCmui_UiBlue, 0f, 6.2f);
								AudienceCtrl_Set(
									isHome: false,
									trg: AudienceControlScript.TRGEVENT.ENM_FOUL,
									plGo: null);
							}
							
							// This dialog does not finish by itself, so step 5 stays blocked until
							// it is skipped or closed and its callback nulls MtcMsgDialog.
							this.MtcMsgDialog = Soccer.UI.Dialog.UI_MsgDialog.CreateInstance(
								message: this.MtcCardMessage, 
								onFinish: () => { this.MtcMsgDialog = null; },
								typeNo: 5, 
								autoFinish: false, 
								bustupChr: Soccer.Common.UIManager.LOAD2DBUSTUPCHR.REPORTER);
						}
						break;

					case 2:
						MtcPhTimer2 += Time.deltaTime;
						// Players are frozen partway into the display time: with a total of 4 s,
						// the freeze happens once the timer passes 1.8 s. The fade starts when the
						// full time has passed.
						if(MtcPhTimer2 > MtcFoulModelUITime * 0.45f){
							this.MtcPhase2++;
							MtcSetOutPlayPlInGameOff();					// 選手インゲーム状態をOFFに		//プレイヤーアイコンを消す為に追加
							PlMgrScr.SetStmFreeze(flag:true);						// 選手ステートマシン凍結する
							PlMgrScr.SetOffsideEnable(false);
							PlMgrScr.SetOffsideLineAreaOut();
						}
						break;

					case 3:
						MtcPhTimer2 += Time.deltaTime;
						if(MtcPhTimer2 > MtcFoulModelUITime){
							this.MtcPhase2++;
							// リプレイ待ちの間はスキップしてカードメッセージ消しておく
							if(this.MtcMsgDialog != null){
								this.MtcMsgDialog.SetMessageSkip();
							}
							FadeStepSet(1.0f, 0.3f, 0.5f, Color.black);
						}
						break;

					case 4:	// 状態リセット
						if(FadeStepIsOutFix()){
							this.MtcPhase2++;
							// Kicking is allowed again only once the screen is fully black.
							PlMgrScr.ToAllPl_SetKickDisable(flag:false);
						}
						break;

					case 5:
						if(this.MtcMsgDialog == null){	// カードメッセージ終了でデモ終了						
							// ファウル表示を消す
							MtcHideMui();
							MtcHideMef();

							// A negative sub-demo type skips step 1 and goes straight to
							// player-change setup.
							if(this.MtcFoulSubDemoType < 0){	// 演出デモ無し
								MtcPhase1 += 2;
							}
							else{	// 演出デモあり
								MtcPhase1++;
							}
							MtcPhase2 = 0;
							// The ball holder is cleared so the fouled player does not keep the
							// ball they had before the foul.
							PlMgrScr.SetBallKeepPlayerInit(-1,-1);	// ファウルされた相手に元からあったボールを消しておく
							PlIconGo.SetActive(false);		//プレイヤーアイコンを消す
						}
						break;
				}
				break;

			case 1:	// ファウル特殊演出デモ
				if(MtcPhaseSub_FoulDemo()){
					MtcPhase1++;
				}
				break;
	
			case 2:	// プレイヤーチェンジの為の初期化
				MtcSetInPlayMode_Foul();
				// A type 3 foul first picks a replacement kicker, then sends the player off; the
				// CPU substitution check runs afterwards.
				if(this.MtcFoulType == 3){
					MtcKickerSentoffAutoChoice(this.MtcFoulTm, this.MtcFoulPl);
					MtcSendOffPlayer(this.MtcFoulTm, this.MtcFoulPl);
				}
				MtcCheckCPUMembChg();
				// A non-zero change request goes through the change-wait step; otherwise that step
				// is skipped.
				if(this.MtcChgReq != 0){
					MtcPhase1++;
				}
				else{
					MtcPhase1 += 2;
				}
				MtcPhase2 = 0;
				break;

			case 3:	// プレイヤーチェンジ待ち
				if(MtcPhaseSub_Change()){
					MtcPhase1++;	// リプレイ移行フェーズへ
				}
				break;

			case 4:	// リプレイ移行フェーズ
				this.MtcIsExplan = false;
				MtcSetPlayReq = false;
				MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
				break;
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（ラインオーバー）
	/// </summary>
	private void MtcPhase_LineOver()
	{
		switch(this.MtcPhase1){
			case 0:	// 共通演出などの　マッチ側

				switch(this.MtcPhase2){
					case 0:
						this.MtcPhase2++;
						MtcPhTimer2 = 0;	// タイマーリセット
						MtcShowMui(MTC_MUI.MTCmui_BallLost, 0f, 5.5f);		// ボールアウトの文字
						// StartBallTeam 1 gets the red UI with its effect, and any other team the
						// blue UI only.
						if(StartBallTeam == 1){
							MtcShowMui(MTC_MUI.MTCmui_UiRed, 0f, 5.5f);	// ボールロストした方
							MtcShowMef(MTC_MEF.MTCmef_UiRed, 0f, 5.5f);	// ボールロストした方
						}
						else{
							MtcShowMui(MTC_MUI.MTCmui_UiBlue, 0f, 5.5f);	// ボールロストした方
						}
						break;

					case 1:	// スローの1秒
						MtcPhTimer2 += Time.deltaTime;
						// After about 1.02 s, player state is frozen and offside is switched off.
						if(MtcPhTimer2 > 1.0200001f){
							this.MtcPhase2++;	//スローの後の処理
							MtcSetOutPlayPlInGameOff();					// 選手インゲーム状態をOFFに		//プレイヤーアイコンを消す為に追加
							PlMgrScr.SetStmFreeze(flag:true);						// 選手ステートマシン凍結する
							PlMgrScr.SetOffsideEnable(false);
							PlMgrScr.SetOffsideLineAreaOut();
						}
						break;

					case 2:	//ボールアウト表示中
						MtcPhTimer2 += Time.deltaTime;
						// MtcPhTimer2 is not reset in the step before, so this fires when the
						// running total passes 1.2 s, about 0.18 s after the freeze.
						if(MtcPhTimer2 > 1.2f){
							this.MtcPhase1++;	// 次のフェーズへ
							this.MtcPhase2 = 0;
							//MUIを消す
							MtcHideMui();
							MtcHideMef();
							PlIconGo.SetActive(false);					// プレイヤーアイコンを消す
							MtcSetPauseBtnSts(MTC_BTN_STS.NO_MOVE);	// 一時停止ボタン無効
							MtcSetAutoBtnSts(MTC_BTN_STS.NO_MOVE);	// 自動操作ボタン無効化
							FadeStepSet(1.0f, 0.5f, 0.5f, Color.black);
						}
						break;
				}
				break;

			case 1:	// 共通演出終了待ち（フェードアウト終了待ち）
				if(FadeStepIsOutFix()){
					// The CPU substitution check runs only after the fade-out has fully finished.
					MtcCheckCPUMembChg();
					if(this.MtcChgReq != 0){
						MtcPhase1++;
					}
					else{
						MtcPhase1 += 2;
					}
					MtcPhase2 = 0;
				}
				break;

			case 2:	// プレイヤーチェンジ待ち
				if(MtcPhaseSub_Change()){
					MtcPhase1++;	// リプレイ移行フェーズへ
				}
				break;

			case 3:	// リプレイ移行フェーズ
				this.MtcIsExplan = false;
				MtcSetPlayReq = false;
				MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
				break;
		}
	}

	/// <summary>
	/// マッチ管理のフェーズ１（ゴール）
	/// </summary>
	private void MtcPhase_Goal()
	{
		// Goal handling is left entirely to the goal demo; once it reports done, the goal and
		// set-play flags are cleared and a restart is requested.
		if(MtcPhaseSub_GoalDemo()){
			MtcGoalIn = false;
			MtcSetPlayReq = false;
			MtcSetPhase(MATCH_PHASE.MTC_GAME_REINIT);
		}
	}
}
