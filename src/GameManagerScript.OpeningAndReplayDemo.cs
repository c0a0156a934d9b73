/*
 * Runs three scripted sequences: the pre-match opening demo, the goal replay, and the half-time
 * demo, which is first initialised, then played, then ended. Opening and replay are step machines.
 * MtcPhase2, plus MtcPhase3 for the replay, advances at most one step per call, so the caller must
 * call them every frame until they return true. They return true only on the call that restores
 * match state and resets MtcPhase2 to 0. Both rely on the fade step helpers and on PlMgrScr and
 * CameraScr to hold the state between calls.
 */
using UnityEngine;
using Soccer.Common;

//--------------------------------------------------
/// <summary>
/// ゲームマネージャスクリプト.
/// </summary>
//--------------------------------------------------
public partial class GameManagerScript : Singleton<GameManagerScript>
{ 
	#region Method

	//--------------------------------------------------
	/// <summary>
	/// ハーフタイムデモのアニメータ初期化
	/// </summary>
	//--------------------------------------------------
	private void InitHalfTimeAnimator(int halfTimeDirId)
	{
		// 観客
		if (halfTimeDirId == 1 || halfTimeDirId == 2)
		{
			GmCheerTopGo.SetActive(true);
			for (int i=0; i<GmCheerScrs.Length; ++i)
			{
				if (GmCheerScrs[i] != null) GmCheerScrs[i].CacheChangeAnimator(CharaLoadData.CharaAnimType.CheerHalfTime);
			}
			for (int i=0; i<GmCheerPosScrs.Length; ++i)
			{
				if (GmCheerPosScrs[i] != null) GmCheerPosScrs[i].CacheChangeAnimator(CharaLoadData.CharaAnimType.CheerHalfTime);
			}
		}

		// マスコット
		if (halfTimeDirId == 1 || halfTimeDirId == 3)
		{
			GmMascotTopGo.SetActive(true);
			for (int i=0; i<GmMascotScrs.Length; ++i)
			{
				// Unlike the crowd loops, mascot entries are not null-checked here, so every slot
				// in GmMascotScrs must be filled for ids 1 and 3.
				GmMascotScrs[i].CacheChangeAnimator(CharaLoadData.CharaAnimType.Mascot);
				
				// For each mascot a ball from GetBallScr is shown, fitted to that mascot with no
				// blend time, and kept from rotating.
				BallScript ballScr = GetBallScr();
				ballScr.gameObject.SetActive(true);
				ballScr.FitPlayer(GmMascotScrs[i].gameObject, 0f);
				ballScr.stopRot = true;
			}
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// ハーフタイムデモの再生
	/// </summary>
	//--------------------------------------------------
	private void MtcPlayHalfTimeAnimator(int halfTimeDirId)
	{
		// 観客
		if (halfTimeDirId == 1 || halfTimeDirId == 2)
		{
			for (int i=0; i<GmCheerPosScrs.Length; ++i)
			{
				// Each positioned crowd member gets its own clip by offsetting from the first by
				// its index, e.g. index 2 plays Ev080che0001 + 2.
				if (GmCheerPosScrs[i] != null) GmCheerPosScrs[i].ForceAnim(ChrAnimNo.Ev080che0001 + i, Vector3.zero, 0f);
			}
			
			for (int i=0; i<GmCheerScrs.Length; ++i)
			{
				if (GmCheerScrs[i] != null) GmCheerScrs[i].ForceAnim(ChrAnimNo.Ev080che0000, Vector3.zero, 0f);
			}
		}
		
		// マスコット
		if (halfTimeDirId == 1 || halfTimeDirId == 3)
		{
			// Only the first two mascot slots are animated, indexed directly, so the array needs
			// at least two entries.
			if (GmMascotScrs[0] != null) GmMascotScrs[0].ForceAnim(ChrAnimNo.Ev082mas0000, Vector3.zero, 0f);
			if (GmMascotScrs[1] != null) GmMascotScrs[1].ForceAnim(ChrAnimNo.Ev082mas0001, Vector3.zero, 0f);
		}

		// カメラ.
		if (halfTimeDirId == 1 || halfTimeDirId == 2)
		{
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev080cm0000);
		}
		else
		{
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev080cm0001);
		}
	}

	//--------------------------------------------------
	/// <summary>
	/// ハーフタイムデモの終了（共通処理）
	/// </summary>
	//--------------------------------------------------
	private void MtcHalfDemoEndSub()
	{
		// Mode 1 restores the full match view: players, camera, bench, culling, cursors, sound and
		// tap UI. Any other mode only hides the crowd and mascot groups and shows the players
		// again.
		if (MtcCfgHTDemoMode == 1)
		{
			MtcEndHalfTimeAnimatorTr(MtcCfgHTCheerType);
			MtcHalfDemoEndUsePlayer();
			
			PlMgrScr.DemoAllPlSetActive(true);
			CameraScr.enabled = true;
			CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
			GmBenchTopGo.SetActive(false);
			BallGo.SetActive(true);
			
			StadiumScr.OcclusionCullingEnable(true);
			PlMgrScr.SetPlBodyHitEnableMode(true);
			PlMgrScr.SetPlCursorDisp(true);
			
			SetPauseOnMoveMode(false);
			PlMgrScr.ToAllPl_SetSweatDisable(false);
			
			if (MtcGameUIScr != null) MtcGameUIScr.TapToNextEnable(false);
			
			Singleton<SoundUtil>.I.StopBgm();
			Singleton<SoundUtil>.I.AudienceCheerMute(false);
		}
		else
		{
			CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
			
			GmCheerTopGo.SetActive(false);
			GmMascotTopGo.SetActive(false);
			
			GmPlayerTopGo.SetActive(true);
			BallGo.SetActive(true);

			PlMgrScr.SetPlBodyHitEnableMode(true);
			PlMgrScr.SetPlCursorDisp(true);
			
			SetPauseOnMoveMode(false);
			PlMgrScr.ToAllPl_SetSweatDisable(false);
		}
		
		// Cleared in both branches so the half-time state ends whichever mode ran.
		MtcIsNowHalfDemo = false;
	}

	//--------------------------------------------------
	/// <summary>
	/// メインフェイズ中のInGame時SubStep
	/// </summary>
	/// <returns>ゲーム開始デモ終了フラグ.</returns>
	//--------------------------------------------------
	private bool MtcPhaseSub_OpeningDemo()
	{
		bool retFlg = false;
		
		// Steps: 0 freeze and hide match elements, 1 show officials, 2 wait for them to load, 3
		// start the intro animations and fade in, 4 wait for the camera, 5 wait for the fade out
		// and hide officials, 6 restore play and report completion.
		switch(MtcPhase2)
		{
		case 0:
			MtcPhase2++;
			MtcSetDispTechIcon(false, 0);
			MtcSetSpvEnable(false);
			
			MtcTimeDisp = false;
			
			BallGo.SetActive(false);
			PlMgrScr.SetPlBodyHitEnableMode(false);
			PlMgrScr.ToAllPl_SetSweatDisable(true);
			PlMgrScr.ToAllPl_SklEffSetActive(false);
			
			// Player positions are saved here and put back with AllPlBackPos_Demo in the final
			// step, so the demo can move players freely.
			PlMgrScr.AllPlKeepPos_Demo();
			
			StadiumScr.StadiumReset(false);
			
			StadiumScr.OcclusionCullingEnable(false);
			
			break;
			
		case 1:
			MtcPhase2++;

			GmRefereeTopGo.SetActive(true);
			
			if (GmRefereeGos[0] != null) GmRefereeGos[0].SetActive(true);
			if (GmRefShdwGos[0] != null) GmRefShdwGos[0].SetActive(true);
			// OffActive is followed by the IsActive polling in the next step, which treats each
			// scripted NPC as loading until it reports active again.
			if (GmRefereeScrs[0] != null) GmRefereeScrs[0].OffActive();
			if (GmRefereeGos[1] != null) GmRefereeGos[1].SetActive(true);
			if (GmRefShdwGos[1] != null) GmRefShdwGos[1].SetActive(true);
			if (GmRefereeScrs[1] != null) GmRefereeScrs[1].OffActive();
			if (GmRefereeGos[2] != null) GmRefereeGos[2].SetActive(true);
			if (GmRefShdwGos[2] != null) GmRefShdwGos[2].SetActive(true);
			if (GmRefereeScrs[2] != null) GmRefereeScrs[2].OffActive();
			
			GmSpvTopGo.SetActive(true);			

			if (GmSpvGos[0] != null) GmSpvGos[0].SetActive(true);
			if (GmSpvShdwGos[0] != null) GmSpvShdwGos[0].SetActive(true);
			if (GmSpvScrs[0] != null) GmSpvScrs[0].OffActive();
			if (GmSpvGos[1] != null) GmSpvGos[1].SetActive(true);
			if (GmSpvShdwGos[1] != null) GmSpvShdwGos[1].SetActive(true);
			if (GmSpvScrs[1] != null) GmSpvScrs[1].OffActive();
			
			PlMgrScr.ChangePlayerAnimOpening();

			break;
			
		// The step repeats on every call until every non-null referee and supervisor reports
		// active; null slots are skipped.
		case 2:
			//NPCロード待機
			
			bool npcLoadFlag = true;
			
			if (GmRefereeScrs[0] != null && GmRefereeScrs[0].IsActive() == false) npcLoadFlag = false;
			if (GmRefereeScrs[1] != null && GmRefereeScrs[1].IsActive() == false) npcLoadFlag = false;
			if (GmRefereeScrs[2] != null && GmRefereeScrs[2].IsActive() == false) npcLoadFlag = false;
			
			if (GmSpvGos[0] != null && GmSpvScrs[0].IsActive() == false) npcLoadFlag = false;
			if (GmSpvGos[1] != null && GmSpvScrs[1].IsActive() == false) npcLoadFlag = false;
			
			if (npcLoadFlag == true) MtcPhase2++;
			
			break;

		case 3:
			MtcPhase2++;
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev000cm0000);
			
			int plTmNo;
			int ecTmNo;
			int retCapID;
			int retOppCapID;
            // mCaptainIndex is 1-based, so it is shifted to a 0-based player slot. In an away
            // match the user's team is team 1 and the two captains swap roles.
            if (!MtcCfgAway)
            {
                plTmNo = 0;
                retCapID = GameMatchModel.matchInfo.playerTeamInfo.mCaptainIndex - 1;
                retOppCapID = GameMatchModel.matchInfo.enemyTeamInfo.mCaptainIndex - 1;
            }
            else
            {
                plTmNo = 1;
                retOppCapID = GameMatchModel.matchInfo.playerTeamInfo.mCaptainIndex - 1;
                retCapID = GameMatchModel.matchInfo.enemyTeamInfo.mCaptainIndex - 1;
            }
			// Out-of-range captains fall back to slot 0, e.g. an index of 0 gives -1 and becomes
			// 0.
			if (retCapID < 0 || retCapID > 10) retCapID = 0;
			if (retOppCapID < 0 || retOppCapID > 10) retOppCapID = 0;
			
			// ecTmNo counts only non-captain players, so the motion table is read densely. With
			// captain slot 3, players 0–2 use entries 0–2 and player 4 uses entry 3. Each table
			// therefore needs GAME_TEAM_PLAYER_NUM minus one entries.
			ecTmNo = 0;
			for (int i = 0; i < GAME_TEAM_PLAYER_NUM; ++i)
			{
				if (i == retCapID)
				{
					PlMgrScr.SetAI_MotDemo(plTmNo, i, Vector3.zero, ChrAnimNo.Ev000gka000, 0f, false);
				}
				else
				{
					PlMgrScr.SetAI_MotDemo(plTmNo, i, Vector3.zero, OpMotNoTbl0[ecTmNo], 0f, false);
					++ecTmNo;
				}
			}
			
			if (GmSpvScrs[0] != null) GmSpvScrs[0].SetAnim(ChrAnimNo.Ev000co0000, Vector3.zero, 0f);
			
			// Flips to the other team (0↔1) for the opponent's intro motions.
			plTmNo = 1 - plTmNo;
			ecTmNo = 0;
			
			for (int i = 0; i < GAME_TEAM_PLAYER_NUM; ++i)
			{
				if (i == retOppCapID)
				{
					PlMgrScr.SetAI_MotDemo(plTmNo, i, Vector3.zero, ChrAnimNo.Ev000gkb000, 0f, false);
				}
				else
				{
					PlMgrScr.SetAI_MotDemo(plTmNo, i, Vector3.zero, OpMotNoTbl1[ecTmNo], 0f, false);
					++ecTmNo;
				}
			}
			
			if (GmSpvScrs[1] != null) GmSpvScrs[1].SetAnim(ChrAnimNo.Ev000co0001, Vector3.zero, 0f);
			
			if (GmRefereeScrs[0] != null) GmRefereeScrs[0].SetAnim(ChrAnimNo.Ev000rf0000, Vector3.zero, 0f);
			if (GmRefereeScrs[1] != null) GmRefereeScrs[1].SetAnim(ChrAnimNo.Ev000rf0001, Vector3.zero, 0f);
			if (GmRefereeScrs[2] != null) GmRefereeScrs[2].SetAnim(ChrAnimNo.Ev000rf0002, Vector3.zero, 0f);
			
			SetRealCondition_OpenDemo();

			FadeStepFadeIn();
			
			break;

		case 4:
			//カメラ・フェード終了待機
			float camBlendWait = MtcCamDemoEndCheck(10f, false);
			if (camBlendWait >= 0f)
			{
				MtcPhase2++;
				// Very long or near-zero waits use a black fade, with 10 or more replaced by 0.5
				// seconds. Otherwise the wait itself times a white fade, e.g. 2.0 gives a 2-second
				// white fade, 12 gives a 0.5-second black one.
				if (camBlendWait >= 10f || camBlendWait < 0.1f)
				{
					if (camBlendWait >= 10f) camBlendWait = 0.5f;
					
					FadeStepSet(1.0f, camBlendWait, 0.5f, Color.black);
				}
				else
				{
					FadeStepSet(1.0f, camBlendWait, 0.5f, Color.white);
				}
			}
			
			break;
			
		// Officials are hidden only once the screen is fully faded out, so the swap is never
		// visible.
		case 5:
			if (FadeStepIsOutFix() == true)
			{
				MtcPhase2++;

				CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
				
				GmRefereeTopGo.SetActive(false);
				
				if (GmRefereeGos[0] != null) GmRefereeGos[0].SetActive(false);
				if (GmRefShdwGos[0] != null) GmRefShdwGos[0].SetActive(false);
				if (GmRefereeGos[1] != null) GmRefereeGos[1].SetActive(false);
				if (GmRefShdwGos[1] != null) GmRefShdwGos[1].SetActive(false);
				if (GmRefereeGos[2] != null) GmRefereeGos[2].SetActive(false);
				if (GmRefShdwGos[2] != null) GmRefShdwGos[2].SetActive(false);

				GmSpvTopGo.SetActive(false);			

				if (GmSpvGos[0] != null) GmSpvGos[0].SetActive(false);
				if (GmSpvShdwGos[0] != null) GmSpvShdwGos[0].SetActive(false);
				if (GmSpvGos[1] != null) GmSpvGos[1].SetActive(false);
				if (GmSpvShdwGos[1] != null) GmSpvShdwGos[1].SetActive(false);
			
			}
			
			break;
			
		// The only step that returns true; MtcPhase2 is reset so the next opening demo starts from
		// step 0.
		case 6:
			retFlg = true;
			MtcPhase2 = 0;

			//スタジアム解除
			StadiumScr.OcclusionCullingEnable(true);
			
			MtcTimeDisp = true;

			BallGo.SetActive(true);
			PlMgrScr.SetPlBodyHitEnableMode(true);
			PlMgrScr.ToAllPl_SetSweatDisable(false);
			
			PlMgrScr.AllPlBackPos_Demo();
			MtcStadiumDirSet();
			PlMgrScr.ChangePlayerAnimInGame();

			break;
		}
		
		return retFlg;
	}

	//--------------------------------------------------
	/// <summary>
	/// メインフェイズ中のReplayShootデモSubStep
	/// </summary>
	/// <returns>リプレイシュートデモ終了フラグ.</returns>
	//--------------------------------------------------
	private bool MtcPhaseSub_ReplayShootDemo()
	{
		bool retFlg = false;
		
		// Only used in sub-step 0 of the replay loop to seed MtcPhTimer2.
		float replayCamTime = 0f;
		
		switch(MtcPhase2)
		{
		// Sub-step 0 prepares the replay once; sub-steps 1–3 pass three idle calls before sub-step
		// 4 enters the replay loop.
		case 0:
			switch(MtcPhase3)
			{
			case 0:
				MtcPhase3++;
				
				MtcInReplay = true;
				MtcReplayCtr = 0;
			
				StadiumScr.OcclusionCullingEnable(false);
				
				MtcSetSpvEnable(false);
				MtcSetDispTechIcon(false, 0);
				MtcSetChgBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetCamBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetAutoBtnSts(MTC_BTN_STS.NO_DISP);
				MtcSetPauseBtnSts(MTC_BTN_STS.NO_DISP);

				SoundRcFlag = false;

				PlMgrScr.SetActSklEnableMode(true);
				PlMgrScr.SetPsvSklEnableMode(true);
				PlMgrScr.AllPlSetReplayCollOff(MtcGoalInTmNo, MtcGoalInPlNo, true);
				
				// Stamina is saved here and put back with AllPlBackOrgStmn when the replay ends.
				PlMgrScr.AllPlKeepOrgStmn();
				PlMgrScr.ToAllPl_AIAndPhaseReset();
				PlMgrScr.AllPlBackReplayData(MtcGoalInTmNo, MtcGoalInPlNo);
				
				break;

			case 1:
			case 2:
			case 3:
				MtcPhase3++;

				break;
				
			case 4:
				
				MtcPhase2++;
				MtcPhase3 = 0;
				
				break;
			}
			break;
		// The loop plays the goal up to three times, with MtcReplayCtr 0, 1, 2 picking a different
		// camera each pass. Sub-step 7 resets MtcPhase3 to 0 to start the next pass.
		case 1:
			switch(MtcPhase3)
			{
			case 0:
				MtcPhase3++;
				
				// The third pass gets a longer 1.9-second hold; the first two get 0.8 seconds. The
				// timer is only counted down in sub-step 5.
				replayCamTime = 0.8f;
				if (MtcReplayCtr == 2)
				{
					replayCamTime = 1.9f;							
				}
							
				MtcInReplayDemoStop = false;
				
				PlMgrScr.ToAllPl_AIAndPhaseReset();

				// Each pass rewinds players to the recorded replay data so every pass shows the
				// same play.
				PlMgrScr.AllPlBackReplayData(MtcGoalInTmNo, MtcGoalInPlNo);
				PlMgrScr.SetStmFreeze(false);

				MtcPhTimer2 = replayCamTime;
				
				BallKickInfoData bkData = PlMgrScr.GetBallKickInfo();
				// If nobody held the ball, it is placed at the recorded position plus
				// MtcReplayAdjPos and given the recorded velocity. Otherwise the scorer is made to
				// keep it.
				if (!bkData.ballKpFlag)
				{
					PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
					
					BallScr.transform.position = bkData.jstBallPos;
					BallScr.transform.position += MtcReplayAdjPos;
					BallScr.SetBallVelocity(bkData.jstBallVec);
				}
				else
				{
					PlMgrScr.SetBallKeepPlayer(MtcGoalInTmNo, MtcGoalInPlNo, 1f, false);
				}

				break;

			case 1:
				MtcPhase3++;
		
				PlMgrScr.SetAI_ReplayShootKick(MtcGoalInTmNo, MtcGoalInPlNo);

				break;
				
			// Sub-steps 2 and 3 only pass a call each, giving the kick two calls before the camera
			// is set.
			case 2:
			
				MtcPhase3++;
			
				break;
			
			case 3:
			
				MtcPhase3++;
			
				break;

			case 4:
				MtcPhase3++;
				CameraScr.Reset(CameraScript.CameraMode.CM_VALID);
				
				CameraScr.SetTargetPlayer(MtcGoalInTmNo, MtcGoalInPlNo);
				
				switch(MtcReplayCtr)
				{
				case 0:
					// The first two passes turn off the active-skill camera and use fixed replay
					// cameras; the third allows it.
					ActSklCameraOff = true;
					CameraScr.SetCameraReplay1(true);
					break;
				case 1:
					ActSklCameraOff = true;
					CameraScr.SetCameraReplay2(true);
					break;
				case 2:
					ActSklCameraOff = false;
					CameraScr.SetCameraReplay(true);
					break;
				}

				FadeStepFadeIn();
				break;

			case 5:
				// A tap that does not hit UI skips straight to the final fade and end, whatever
				// pass is playing.
				if (PuniSts.TPIsOn == true && MtcCheckUIRayCast() == false)
				{
					MtcPhase2++;
					MtcPhase3 = 0;
					FadeStepSet(1.0f, 0.1f, 0.5f, Color.black);
				}
				else
				{
					// For the first two passes, running out of time moves to sub-step 6 with a
					// short 0.1-second fade and bumps the counter. On the third pass, running out
					// of time ends the replay with a 0.5-second fade.
					if (MtcReplayCtr < 2)
					{
						// Real time is used so the timer runs at the same rate regardless of game
						// time scaling.
						MtcPhTimer2 -= TimeManager.I.RealTimeSpan;
						if (MtcPhTimer2 < 0f)
						{
							MtcPhase3++;
							MtcReplayCtr++;
							FadeStepSet(1.0f, 0.1f, 0.1f, Color.black);
						}
						else
						{
							if (MtcInReplayDemoStop == false && DemoStopActive == true)
							{
								MtcInReplayDemoStop = true;
							}
						}
					}
					else
					{
						MtcPhTimer2 -= TimeManager.I.RealTimeSpan;
						if (MtcPhTimer2 < 0f)
						{
							MtcPhase2++;
							MtcPhase3 = 0;
							FadeStepSet(1.0f, 0.1f, 0.5f, Color.black);
						}
					}
				}

				break;
				
			case 6:
				// Active skills are ended and the scorer forced idle only after the screen is
				// black, before the next pass rewinds.
				if (FadeStepIsOutFix() == true)
				{
					MtcPhase3++;
					
					MtcInReplayDemoStop = false;
					ActSklForceEnd();
					
					PlMgrScr.SetReplayForceIdleMot(MtcGoalInTmNo, MtcGoalInPlNo);
				}
				
				break;
			
			case 7:
				MtcPhase3 = 0;
				break;
			}
			
			break;
			
		case 2:

			// Waits for the final fade before undoing every replay setting and returning true
			// once.
			if (FadeStepIsOutFix() == true)
			{
				PlMgrScr.ToAllPl_AIAndPhaseReset();
				retFlg = true;
				MtcPhase2 = 0;
				
				ActSklForceEnd();
				
				StadiumScr.OcclusionCullingEnable(true);
				
				SoundRcFlag = true;
				
				MtcInReplay = false;
				MtcInReplayDemoStop = false;

				ActSklCameraOff = false;

				PlMgrScr.SetActSklEnableMode(false);
				PlMgrScr.SetPsvSklEnableMode(false);
				PlMgrScr.AllPlSetReplayCollOff(MtcGoalInTmNo, MtcGoalInPlNo, false);

				// Stamina is frozen again after being unfrozen during the passes, then the saved
				// values are put back.
				PlMgrScr.SetStmFreeze(true);
				
				PlMgrScr.AllPlBackOrgStmn();
			}

			break;
		}
		
		return retFlg;
	}
	#endregion
}
