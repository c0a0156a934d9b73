/*
 * Plays two match cutscenes as frame-by-frame state machines: a foul demo that ends with a yellow
 * or red card, and a substitution demo. Each is called repeatedly, runs one step per call based on
 * its phase counter (MtcPhase2 or MtcPhase3), and returns true on the call where it restores the
 * scene and resets the counter to 0. Both disable the ball, body hits and occlusion culling at
 * setup, play an animation camera, fade out, and wait for the message dialog's close callback to
 * clear MtcMsgDialog before restoring. MtcCardMsgFlag keeps the card message to one showing per
 * foul demo. The tech-icon coroutines check the stop flag on GameUIScript after each wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UI;
using Soccer.UI.Dialog;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	/// <summary>
	/// MTC - Match Phase sub Foul Demo.
	/// </summary>
	/// <returns>
	/// true:End.
	/// </returns>
	private bool MtcPhaseSub_FoulDemo()
	{
		// Filled in step 2 with the fouling team's info: team 0 reads playerTeamInfo, any other
		// value reads enemyTeamInfo.
		Soccer.Common.GameMatchTeamInfo tmInfo;
		bool ret = false;

		// One step runs per call, so the caller must keep calling until true is returned; steps 0
		// and 2 advance at once, and the other steps wait on the referee, the camera, a timer, the
		// fade or the dialog.
		switch (MtcPhase2) {
		// Setup state; case 6 turns sweat, occlusion culling, body hits, players, the ball and the
		// referee objects back to normal.
		case 0:
			MtcPhase2++;
			MtcPhTimer2 = 0;
			MtcSetSpvEnable(false);
			MtcSetDispTechIcon(false);
			StadiumScr.OcclusionCullingEnable(false);
			
			PlMgrScr.DemoPlSetActiveOther (MtcFoulTm, MtcFoulPl, false);
			PlMgrScr.ToAllPl_SetSweatDisable(true);
			PlMgrScr.ToAllPl_SklEffSetActive(false);
			BallGo.SetActive(false);
			PlMgrScr.SetPlBodyHitEnableMode(false);
			
			GmRefereeTopGo.SetActive(true);
			if (GmRefereeGos[0] != null) {
				GmRefereeGos[0].SetActive(true);
			}
			if (GmRefShdwGos[0] != null) {
				GmRefShdwGos[0].SetActive(true);
			}
			if (GmRefereeScrs[0] != null) {
				GmRefereeScrs[0].OffActive();
			}

			break;
		
		case 1:
			// The referee script is switched off in step 0, and this step waits until it reports
			// itself active again.
			if (GmRefereeScrs[0] != null && GmRefereeScrs[0].IsActive()) {
				MtcPhase2++;
			}
			break;

		case 2:
			MtcPhase2++;
			// Cleared here so MtcPhase_FoulDispCardMsg can show the card once in step 3.
			MtcCardMsgFlag = false;
			var tmp_playerScript = PlMgrScr.GetPlayerScr(MtcFoulTm, MtcFoulPl);
			tmInfo = ((MtcFoulTm == 0)? GameMatchModel.matchInfo.playerTeamInfo: GameMatchModel.matchInfo.enemyTeamInfo);
			// GetPlInTmNo gives the player's index into the team info's players array, which
			// supplies the name for the card message.
			var plSt = tmInfo.players[tmp_playerScript.GetPlInTmNo()];
			// Cleared so step 6 waits on the dialog that the card message creates, not on an
			// earlier one.
			MtcMsgDialog = null;
			Vector3 demoPos = Vector3.zero;

			// Types 0 and 1 are yellow-card demos and types 2 and 3 are red-card demos. The
			// position returned by the camera anchors both the player and the referee animation.
			// Any other value leaves demoPos at zero and MtcCardMessage unchanged.
			switch (MtcFoulSubDemoType) {
			case 0:
				demoPos = CameraScr.SetAnimCamera(CameraScript.CamNo.ev030cm0000, MtcFoulPos);
				PlMgrScr.SetAI_MotDemo(MtcFoulTm, MtcFoulPl, demoPos, ChrAnimNo.Ev030pla0000, 0, false);
				if (GmRefereeScrs[0] != null) {
					GmRefereeScrs[0].SetAnim(ChrAnimNo.Ev030rf0000, demoPos, 0);
				}
				MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + plSt.name + " 選手<br>イエローカードです！<stop> <anm1><wa1> ";
				break;

			case 1:
				demoPos = CameraScr.SetAnimCamera(CameraScript.CamNo.ev031cm0000, MtcFoulPos);
				PlMgrScr.SetAI_MotDemo(MtcFoulTm, MtcFoulPl, demoPos, ChrAnimNo.Ev031pla0000, 0, false);
				if (GmRefereeScrs[0] != null) {
					GmRefereeScrs[0].SetAnim(ChrAnimNo.Ev031rf0000, demoPos, 0);
				}
				MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + plSt.name + " 選手<br>イエローカードです！<stop> <anm1><wa1> ";
				break;

			case 2:
				demoPos = CameraScr.SetAnimCamera(CameraScript.CamNo.ev040cm0000, MtcFoulPos);
				PlMgrScr.SetAI_MotDemo(MtcFoulTm, MtcFoulPl, demoPos, ChrAnimNo.Ev040pla0000, 0, false);
				if (GmRefereeScrs[0] != null) {
					GmRefereeScrs[0].SetAnim(ChrAnimNo.Ev040rf0000, demoPos, 0);
				}
				MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + plSt.name + " 選手<br>レッドカード！<br>無念の退場です！<stop> <anm1><wa1> ";
				break;

			case 3:
				demoPos = CameraScr.SetAnimCamera(CameraScript.CamNo.ev041cm0000, MtcFoulPos);
				PlMgrScr.SetAI_MotDemo(MtcFoulTm, MtcFoulPl, demoPos, ChrAnimNo.Ev041pla0000, 0, false);
				if (GmRefereeScrs[0] != null) {
					GmRefereeScrs[0].SetAnim(ChrAnimNo.Ev041rf0000, demoPos, 0);
				}
				MtcCardMessage = MtcTeamName[MtcFoulTm] + "<br>" + plSt.name + " 選手<br>レッドカード！<br>無念の退場です！<stop> <anm1><wa1> ";
				break;

			}
			PlMgrScr.ToAllPl_SetSweatDisable(true);
			PlMgrScr.ToAllPl_SklEffSetActive(false);

			// The fade-in happens only after the camera and animations are set.
			FadeStepFadeIn();
			break;

		case 3:
			// The card message appears once the camera animation key reaches 100, or at the latest
			// when the camera reports its end below; because of the flag, the second call does
			// nothing.
			if (!MtcCardMsgFlag &&CameraScr.GetAnimCameraKey() >= 100.0f) {
				MtcPhase_FoulDispCardMsg();
			}

			// A negative result means the camera demo is still running.
			float endtime = MtcCamDemoEndCheck(10.0f);
			if (endtime >= 0) {
				MtcPhase_FoulDispCardMsg();
				// An end time of 10 or more means the camera ran its full length, so the message
				// stays up for 1.5 seconds; a shorter end time skips the wait phase
				// and fades straight out.
				if  (endtime >= 10.0f) {
					MtcPhase2++;
					MtcPhTimer2 = 1.5f;
				}
				else {
					MtcPhase2 += 2;
					FadeStepSet(1.0f, endtime, 0.5f);
					if (MtcMsgDialog != null) {
						MtcMsgDialog.SetMessageSkip();
					}
				}
			}
			break;
		
		case 4:
			MtcPhTimer2 -= Time.deltaTime;
			endtime = MtcCamDemoEndCheck();
			// The timer runs down from 1.5 seconds, so the demo ends when the camera
			// reports an end or that time has passed, whichever comes first.
			if (endtime > 0 || MtcPhTimer2 < 0) {
				MtcPhase2++;
				if (MtcPhTimer2 < 0) {
					// When the timer runs out, endtime may be zero or negative, so it is replaced
					// with a 0.5 value for the fade.
					endtime = 0.5f;
				}
				if (MtcMsgDialog != null) {
					MtcMsgDialog.SetMessageSkip();
				}
				FadeStepSet(1.0f, endtime, 0.5f);
			}
			break;

		case 5:
			// Waits until the fade-out is complete before releasing the scene.
			if (FadeStepIsOutFix()) {
				MtcPhase2++;
			}
			break;
		
		case 6:
			// The dialog's close callback sets MtcMsgDialog to null; the earlier SetMessageSkip
			// shortens how long this wait takes.
			if (MtcMsgDialog == null) {
				ret = true;
				MtcPhase2 = 0;
				PlMgrScr.ToAllPl_SetSweatDisable(false);
				MtcSetDispTechIcon(false);
				
				StadiumScr.OcclusionCullingEnable(true);
				PlMgrScr.SetPlBodyHitEnableMode(true);

				// The card UI is hidden only if the card message was shown.
				if(MtcCardMsgFlag){
					MtcHideMui();
				}

				PlMgrScr.DemoAllPlSetActive(true);
				BallGo.SetActive(true);
				GmRefereeTopGo.SetActive(false);
				if (GmRefereeScrs[0] != null) {
					GmRefereeScrs[0].OffActive();
				}
				if (GmRefereeGos[0] != null) {
					GmRefereeGos[0].SetActive(false);
				}
				if (GmRefShdwGos[0] != null) {
					GmRefShdwGos[0].SetActive(false);
				}
				CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
			}
			break;
		}

		return ret;
	}

	/// <summary>
	/// Displays the foul card message.
	/// </summary>
	private void MtcPhase_FoulDispCardMsg() {

		// This runs at most once per foul demo, because step 2 of MtcPhaseSub_FoulDemo resets the
		// flag to false.
		if (!MtcCardMsgFlag) {
			MtcCardMsgFlag = true;

			var isOwn = ((MtcFoulTm == 0) ? true : false);

			// The tech-icon event plays only for a foul by the player's team when MtcTechPoint is
			// nonzero.
			if (MtcFoulTm == 0 && MtcTechPoint != 0) {
				StartCoroutine(MtcPhase_FoulTechIconMinusEvent());
			}

			// Only types 2 and 3 show a card, set a condition and update the audience. With any
			// other value, the dialog below is still created.
			switch (MtcFoulType) {
			case 2: // Yellow card
				MtcShowMui(MTC_MUI.MTCmui_YellowCard);
				SetRealCondition_YellowCard();
				if (MtcFoulTm == 0) {
					var plsIdx = GetTechPtsPlIndexNo(MtcGoalInPlNo);
					AddEventTechPts(0, PLPTS.PTS_FOUL_YEL_N, 1, plsIdx);
					AudienceCtrl_Set(isOwn, AudienceControlScript.TRGEVENT.OUR_YELLOWCARD);
				} else {
					AudienceCtrl_Set(isOwn, AudienceControlScript.TRGEVENT.ENM_YELLOWCARD);
				}
				break;
			
			case 3: // Red card
				MtcShowMui(MTC_MUI.MTCmui_RedCard);
				SetRealCondition_RedCard();
				if (MtcFoulTm == 0) {
					var plsIdx = GetTechPtsPlIndexNo(MtcGoalInPlNo);
					AddEventTechPts(0, PLPTS.PTS_FOUL_RED_N, 1, plsIdx);
					AudienceCtrl_Set(isOwn, AudienceControlScript.TRGEVENT.OUR_REDCARD);
				} else {
					AudienceCtrl_Set(isOwn, AudienceControlScript.TRGEVENT.ENM_REDCARD);
				}
				break;
			}

			// The close callback clears MtcMsgDialog, and step 6 of the foul demo waits for that.
			MtcMsgDialog = UI_MsgDialog.CreateInstance(MtcCardMessage, ()=>{ MtcMsgDialog = null; }, 5, false, UIManager.LOAD2DBUSTUPCHR.REPORTER);
		}
	}
	
	/// <summary>
	/// Shows icon mode 1 for 1.5 seconds and then hides it. If the stop flag is set during the
	/// wait, the icon is left as it is. The flag is reset first so that an earlier stop request
	/// cannot cancel this run.
	/// </summary>
	private IEnumerator MtcPhase_FoulTechIconMinusEvent() {
		Singleton<GameUIScript>.I.FoulTechIconMinusEventCoroutineStopFlag = false;
		MtcSetDispTechIcon(true, 1);
		yield return new WaitForSeconds(1.5f);
		if (Singleton<GameUIScript>.I.FoulTechIconMinusEventCoroutineStopFlag)	yield break;
		MtcSetDispTechIcon(false);
	}

	/// <summary>
	/// Hides the icon, waits 0.7 seconds, shows mode 2 and adds the tech points, then hides the
	/// icon after 1.5 seconds. A stop during the first wait also skips adding the points.
	/// </summary>
	private IEnumerator MtcPhase_FoulTechIconMinusEvent2(PLPTS plpts, int plIndexNo) {
		Singleton<GameUIScript>.I.FoulTechIconMinusEventCoroutineStopFlag = false;
		MtcSetDispTechIcon(false);
		yield return new WaitForSeconds(0.7f);
		if (Singleton<GameUIScript>.I.FoulTechIconMinusEventCoroutineStopFlag)	yield break;
		
		MtcSetDispTechIcon(true, 2);

		AddEventTechPts(0, plpts, 1, plIndexNo);
		yield return new WaitForSeconds(1.5f);
		if (Singleton<GameUIScript>.I.FoulTechIconMinusEventCoroutineStopFlag)	yield break;
		
		MtcSetDispTechIcon(false);
	}
	/// <summary>
	/// MTC - Match Phase sub Change Demo.
	/// </summary>
	/// <returns>
	///  true:End.
	/// </returns>
	private bool MtcPhaseSub_ChangeDemo()
	{
		bool ret = false;

		// MtcPhase3 drives this demo the same way MtcPhase2 drives the foul demo.
		switch (MtcPhase3) {
		case 0:
			MtcPhase3++;
			// Changes for team 1 are applied before those for team 0.
			foreach (var e in MtcChgData) {
				if (e.chgTeamNo == 1) {
					MtcChangeOneMember(1, e.chgPlayerNo, e.chgNewPlInTmNo);
				}
			}
			foreach (var e in MtcChgData) {
				if (e.chgTeamNo == 0) {
					MtcChangeOneMember(0, e.chgPlayerNo, e.chgNewPlInTmNo);
				}
			}
			
			PlMgrScr.DemoAllPlSetActive(false);
			PlMgrScr.ToAllPl_SetSweatDisable(true);
			PlMgrScr.ToAllPl_SklEffSetActive(false);
			PlMgrScr.SetPlCursorDisp(false);
			BallGo.SetActive(false);
			PlMgrScr.SetPlBodyHitEnableMode(false);
			StadiumScr.StadiumReset(false); 
			StadiumScr.OcclusionCullingEnable(false);

			// The shadow is destroyed in step 6.
			MtcChgDemoShdwScr = CreateShadow(MtcChgDemoOldPlGo, 1);
			// The incoming player's position is saved so step 6 can put it back after the demo.
			MtcChgDemoNewPlPos.x = MtcChgDemoNewPlGo.transform.position.x;
			MtcChgDemoNewPlPos.y = MtcChgDemoNewPlGo.transform.position.y;
			MtcChgDemoNewPlPos.z = MtcChgDemoNewPlGo.transform.position.z;
			GmBenchTopGo.SetActive(true);
			MtcChgDemoOldPlGo.SetActive(true);
			MtcChgDemoNewPlGo.SetActive(true);

			// 会場サウンド停止(ジングル)
			Singleton<SoundUtil>.I.FadeoutLoopJingle();

			break;
		
		case 1:
			MtcPhase3++;
			CameraScr.SetAnimCamera(CameraScript.CamNo.ev050cm0000);

			MtcChgDemoOldPlScr.demoPos = Vector3.zero;
			MtcChgDemoOldPlScr.demoAnimNo = ChrAnimNo.Ev050pla0000;
			MtcChgDemoNewPlScr.demoAnimForce = false;
			MtcChgDemoOldPlScr.SetAICmd_MotionDemo(0);

			MtcChgDemoNewPlScr.demoPos = Vector3.zero;
			MtcChgDemoNewPlScr.demoAnimNo = ChrAnimNo.Ev050pla0001;
			MtcChgDemoNewPlScr.demoAnimForce = false;
			MtcChgDemoNewPlScr.SetAICmd_MotionDemo(0);

			int trgTyp = -1;
			// A bitmap of 2 means only the enemy team changed and 3 means both teams changed; any
			// other value goes to the default branch and counts as the player's team.
			var selTm = MtcChgDataClass.GetTeamBitmap(MtcChgData);
			string msg = "交代選手の活躍に期待です！<stop> <anm1><wa1> ";
			switch (selTm) {
			// The count of remaining substitutions decides which condition is set. The both-teams
			// case sets no condition.
			default: trgTyp = 0; MtcChgIsBothTeam = false; AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_SUBSTITUTION); if (MtcChgPlNumRemain != 0) SetRealCondition_ChgPlNml(); else SetRealCondition_ChgBoth(); break;
			case 2: trgTyp = 1; MtcChgIsBothTeam = false; AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.ENM_SUBSTITUTION); msg = "相手監督の狙いはいかに！？<stop> <anm1><wa1> "; if (MtcChgEmNumRemain != 0) SetRealCondition_ChgEmNml(); else SetRealCondition_ChgBoth(); break;
			case 3: trgTyp = 0; MtcChgIsBothTeam = true; AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_SUBSTITUTION); msg = "選手交代が吉と出るか…？<stop> <anm1><wa1> "; break;
			}

			MtcMsgDialog = UI_MsgDialog.CreateInstance(msg, ()=>{ MtcMsgDialog = null; }, 5, false, UIManager.LOAD2DBUSTUPCHR.REPORTER);

			// 下からのUIを作成
			if (PlayerChangeDemoUI_prefab != null)
			{
				MtcPlChgDemoUIGo = GameObject.Instantiate<GameObject>(PlayerChangeDemoUI_prefab);
				var scr = MtcPlChgDemoUIGo.GetComponent<PlayerChangeDemoUI>();
				if (trgTyp==0)
				{
					var oldNms = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 0, true);
					var newNms = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 0, false);
					var oldCats = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 0, true);
					var newCats = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 0, false);
					if (MtcChgIsBothTeam)
					{
						var oldNms2 = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 1, true);
						var newNms2 = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 1, false);
						var oldCats2 = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 1, true);
						var newCats2 = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 1, false);
						scr.Setup(PlayerChangeDemoUI.ChangeType.BothTeam, MtcChgDataClass.GetTeamName(MtcChgData, 0), oldNms, oldCats, newNms, newCats, MtcChgDataClass.GetTeamName(MtcChgData, 1), oldNms2, oldCats2, newNms2, newCats2, 20.0f, () =>
						{
							MtcPlChgDemoUIGo = null;
						});
					}
					else
					{
						scr.Setup(PlayerChangeDemoUI.ChangeType.MyTeam,  MtcChgDataClass.GetTeamName(MtcChgData, 0), oldNms, oldCats, newNms, newCats, MtcChgDataClass.GetTeamName(MtcChgData, 1), null, null, null, null, 20.0f, () =>
						{
							MtcPlChgDemoUIGo = null;
						});
					}
				}
				else
				{
					var oldNms = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 1, true);
					var newNms = MtcChgDataClass.GetTeamPlayerNames(MtcChgData, 1, false);
					var oldCats = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 1, true);
					var newCats = MtcChgDataClass.GetTeamPlayerCategories(MtcChgData, 1, false);
					scr.Setup(PlayerChangeDemoUI.ChangeType.EnemyTeam,  MtcChgDataClass.GetTeamName(MtcChgData, 0), null, null, null, null, MtcChgDataClass.GetTeamName(MtcChgData, 1), oldNms, oldCats, newNms, newCats, 20.0f, () =>
					{
						MtcPlChgDemoUIGo = null;
					});
				}
			}
			// Step 2 waits 0.68 seconds before hiding the pause button and starting the fade-in.
			MtcPhTimer3 = 0.68f;
			break;

		case 2:
			MtcPhTimer3 -= Time.deltaTime;
			if (MtcPhTimer3 < 0) {
				MtcPhase3++;
				MtcSetPauseBtnSts(MTC_BTN_STS.NO_DISP);
				FadeStepFadeIn();
			}
			break;

		case 3:
			var endtime = MtcCamDemoEndCheck(0.5f, true);
			// A negative result means the camera demo has not finished.
			if (endtime >= 0) {
				MtcPhase3++;
				FadeStepSet(1.0f, endtime, 0.5f);
			}
			break;

		case 4:
			if (FadeStepIsOutFix()) {
				MtcPhase3++;
				// The dialog and the panel are destroyed directly and their fields cleared, so
				// steps 5 and 6 do not wait on their own timers.
				if (MtcMsgDialog != null)
				{
					GameObject.Destroy(MtcMsgDialog.gameObject);
					MtcMsgDialog = null;
				}
				if (MtcPlChgDemoUIGo != null)
				{
					GameObject.Destroy(MtcPlChgDemoUIGo);
					MtcPlChgDemoUIGo = null;
				}
			}
			break;

		case 5:
			if (MtcPlChgDemoUIGo == null)
			{
				MtcPhase3++;
			}
			break;

		case 6:
			if (MtcMsgDialog == null) {
				ret = true;
				MtcPhase3 = 0;

				MtcDestroyBenchPlayerComponent();

				StadiumScr.OcclusionCullingEnable(true);
				GmBenchTopGo.SetActive(false);
				MtcChgDemoOldPlGo.SetActive(false);
				// The shadow was created in step 0 for the outgoing player.
				MtcChgDemoShdwScr.DestroyShadow();
				MtcChgDemoNewPlGo.SetActive(false);
				MtcChgDemoNewPlGo.transform.position = MtcChgDemoNewPlPos;
				PlMgrScr.ToAllPl_SetSweatDisable(false);
				
				PlMgrScr.DemoAllPlSetActive(true);
				BallGo.SetActive(true);
				PlMgrScr.SetPlBodyHitEnableMode(true);

				CameraScr.SetCamAnmMode(CameraScript.CamAnmMode.NORMAL);
				MtcStadiumDirSet();
				// The list is emptied so the next substitution demo starts with no entries.
				MtcChgData.Clear();
			}
			break;
		}

		// The outgoing player moves on every call while it is active, in every step. It stops once
		// step 6 deactivates it.
		if (MtcChgDemoOldPlGo.activeSelf) {
			MtcChgDemoOldPlScr.Update_Move();
		}

		return ret;
	}
}
