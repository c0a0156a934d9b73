/*
 * Moves the match between stopped play and restarts. Each frame's checks for clock, goal and
 * line-out set flags, and the MtcSetOutPlay methods end play, store the restart mode and switch
 * phase. Every phase change goes through MtcSetPhase, which clears the sub-phases and timers that
 * phase handlers count with. Fouls can be reported from outside but are refused unless play is
 * running; accepted fouls update team stats and, outside replays, the result record. After a goal,
 * tech points and commentary are chosen from the stored scorer and goal time.
 */
using UnityEngine;
using Soccer.Common;

// 試合：フェーズ・ボタン状態の設定、インプレー終了（ゴール・ラインアウト・ファウル・時間切れ）と再開の設定
public partial class GameManagerScript : Singleton<GameManagerScript>
{
	// ゴールライン際のラインアウトとみなすx（ゴールエリアの幅）
	private const float MTC_NEAR_GOAL_X = 8.25f;

	//------------------------------------------------
	// フェーズ・ボタン
	//------------------------------------------------
	private void MtcSetPhase(MATCH_PHASE phase)
	{
		// Resetting sub-phases and timers makes the new phase's handler start at step 0 with a
		// fresh clock.
		MtcPhase0 = phase;
		MtcPhase1 = 0;
		MtcPhase2 = 0;
		MtcPhase3 = 0;
		MtcPhTimer1 = 0f;
		MtcPhTimer2 = 0f;
		MtcPhTimer3 = 0f;
	}

	public void MtcSetPauseBtnSts(MTC_BTN_STS sts)	{ MtcPauseBtnSts = sts; }
	public void MtcSetChgBtnSts(MTC_BTN_STS sts)	{ MtcChgBtnSts = sts; }
	public void MtcSetCamBtnSts(MTC_BTN_STS sts)	{ MtcCamBtnSts = sts; }
	public void MtcSetAutoBtnSts(MTC_BTN_STS sts)	{ MtcAutoBtnSts = sts; }

	// スーパーバイザー（監督指示）の有効・無効
	public void MtcSetSpvEnable(bool enable)
	{
		MtcSvOrderEnable = enable;
	}

	// テクニカルポイントのアイコン表示（posIndex:表示位置）
	public void MtcSetDispTechIcon(bool disp, int posIndex = 0)
	{
		MtcTechPointDisp = disp;
		MtcTechPointPosIndex = posIndex;
	}

	public void MtcSetDispTechIcon(bool disp, TechnicalPointText.EffectPlayType type)
	{
		MtcSetDispTechIcon(disp, (int)type);
	}

	// 黒でのフェード
	private void FadeStepSet(float targetAlpha, float inTime, float outTime)
	{
		FadeStepSet(targetAlpha, inTime, outTime, Color.black);
	}

	//------------------------------------------------
	// 試合時間
	//------------------------------------------------
	/// <summary>
	/// 試合時間を進める。前半・後半の終了時刻（追加時間込み）を過ぎたら true。isPause は時計が止まっている（終了時刻に達した）か
	/// </summary>
	private bool MtcMoveCheckGameTime(out bool isPause)
	{
		// Example: with an end time of 45 and 44.99 elapsed, a 0.02 frame clamps the clock to 45
		// and isPause becomes true. The clock never runs past the end.
		float endTime = (MtcRound == MTC_FIRST) ? MtcCfgT_Game0EndTime : MtcCfgT_Game1EndTime;
		if (MtcPlayRealSec < endTime)
		{
			MtcPlayRealSec = Mathf.Min(MtcPlayRealSec + Time.deltaTime, endTime);
		}
		// Game seconds are real seconds scaled by MtcCfgT_RealOneSec and truncated. Added time
		// starts once real time reaches the half end time.
		MtcPlayGameSec = (int)(MtcPlayRealSec * MtcCfgT_RealOneSec);
		MtcIsAddTime = MtcPlayRealSec >= MtcCfgT_HalfEndTime;
		isPause = MtcPlayRealSec >= endTime;
		return isPause;
	}

	// 終了間際のワンプレー計測をやり直す
	private void MtcResetLastOneTime()
	{
		MtcIsLastOneCtr = 0;
		MtcLastOneRealTime = 0f;
	}

	//------------------------------------------------
	// インプレー中の判定
	//------------------------------------------------
	/// <summary>どちらかのゴールにボールが入ったか。入ったら得点チーム・最後に触った選手を記録する</summary>
	private bool MtcCheckGoal()
	{
		for (int i = 0; i < GoalScr.Length; i++)
		{
			if (GoalScr[i] == null || !GoalScr[i].IsGoalInBall())
			{
				continue;
			}
			// ゴール0はチーム0が守るゴール
			MtcGoalIn = true;
			// Goal i is the goal team i defends, so the scoring team is the other one. It is an
			// own goal when the last touch came from a different team than the scorers.
			MtcGoalTeamNo = 1 - i;
			MtcGoalInTmNo = PlMgrScr.GetLastBallTchTeam();
			MtcGoalInPlNo = PlMgrScr.GetLastBallTchPlayer();
			MtcOwnGoal = (MtcGoalInTmNo != MtcGoalTeamNo);
			return true;
		}
		return false;
	}

	/// <summary>
	/// ボールがラインを越えたか。越えたら MtcLineOutGlSts（0:タッチライン、-1/1:チーム0/1側のゴールライン、-2/2:そのゴール際）を記録する
	/// </summary>
	private bool MtcLineCheck()
	{
		int reIndex;
		// While the ball only straddles a line it stays in play, so a line-out waits until the
		// ball is fully over.
		if (FieldScr.BallCheckLine(out reIndex))
		{
			return false;
		}
		Vector3 pos = BallScr.transform.position;
		if (FieldScr.CheckPitchLine(pos, out reIndex))
		{
			return false;
		}
		if (reIndex == 0)
		{
			MtcLineOutGlSts = 0;
		}
		else
		{
			int side = (pos.z < 0f) ? -1 : 1;
			// Example: ball out over z = +47.25 at x = 5 gives 2, and at x = 20 gives 1.
			MtcLineOutGlSts = (Mathf.Abs(pos.x) < MTC_NEAR_GOAL_X) ? side * 2 : side;
		}
		return true;
	}

	// チュートリアル試合のメッセージ（シュートエリアに入った）を出す
	private void MtcCheckTutoMsg()
	{
		if (MtcMode != MTC_MODE.TUTO)
		{
			MtcTuto_MsgShAreaReq = false;
			return;
		}
		// Only the first request opens the message and pauses the tutorial, because
		// MtcTuto_MsgShootArea stays set; every request is cleared each call.
		if (MtcTuto_MsgShAreaReq && !MtcTuto_MsgShootArea)
		{
			MtcTuto_MsgShootArea = true;
			TutoPauseOn = true;
		}
		MtcTuto_MsgShAreaReq = false;
	}

	// チュートリアルのメッセージを閉じた
	public void MtcTutoMsgEnd()
	{
		TutoPauseOn = false;
	}

	// チュートリアルのキックオフ説明を終えた
	public void MtcSetKickoffTutoOk()
	{
		MtcTuto_MsgKickoff = true;
		MtcTuto_MsgKickoffCh = true;
		TutoPauseOn = false;
	}

	// キーパーがボールを取った（しばらくゴール判定をしない）
	public void MtcSetKeeperCatch()
	{
		MtcKeeperTimer = 0.5f;
	}

	//------------------------------------------------
	// インプレー終了
	//------------------------------------------------
	// 選手のインゲーム状態をOFFに
	private void MtcSetOutPlayPlInGameOff()
	{
		PlMgrScr.ToAllPl_InGameOff();
	}

	// インプレーを終える共通処理
	private void MtcSetOutPlayFlagSet()
	{
		MtcInPlayFlag = false;
		MtcState = MTC_STATE.MTC_ST_NONE;
		// The change and auto buttons are locked until play resumes.
		MtcSetChgBtnSts(MTC_BTN_STS.NO_MOVE);
		MtcSetAutoBtnSts(MTC_BTN_STS.NO_MOVE);
	}

	private void MtcSetOutPlay_Goal()
	{
		MtcSetOutPlayFlagSet();
		// 得点されたチームのキックオフで再開
		MtcSetInPlayMode_Kickoff(MtcRound, 0);
		// The kickoff setup picks team 0 for the first round, so StartBallTeam must be overwritten
		// after it with the team that conceded.
		StartBallTeam = 1 - MtcGoalTeamNo;
		MtcSetPhase(MATCH_PHASE.MTC_GOAL);
	}

	private void MtcSetOutPlay_LineOut()
	{
		MtcSetOutPlayFlagSet();
		MtcSetInPlayMode_LineOut();
		MtcSetPhase(MATCH_PHASE.MTC_LINE_OVER);
	}

	private void MtcSetOutPlay_TimeOver()
	{
		MtcSetOutPlayFlagSet();
		MtcIsTimeOver = true;
		// 前半（前半のみの試合は除く）ならハーフタイム、それ以外は試合終了
		if (MtcRound == MTC_FIRST && MtcCfgHalfMode == (int)HALF_ENBL_MODE.START_END)
		{
			MtcSetPhase(MATCH_PHASE.MTC_HALF_END_DEMO);
		}
		else
		{
			MtcSetPhase(MATCH_PHASE.MTC_GAME_END_DEMO);
		}
	}

	/// <summary>
	/// ファウル（foulType 0:ファウル 1:オフサイド 2:イエローカード 3:レッドカード）。tmNo・plNo は反則した選手。受け付けたら true
	/// </summary>
	public bool MtcSetOutPlay_Foul(int foulType, int demoType, int tmNo, int plNo, Vector3 pos)
	{
		// Accepted only during running in-game play, so a second foul in the same stoppage is
		// refused.
		if (!MtcInPlayFlag || MtcPhase0 != MATCH_PHASE.MTC_IN_GAME)
		{
			return false;
		}
		MtcSetOutPlayFlagSet();
		MtcFoulType = foulType;
		MtcFoulDemoType = demoType;
		// カードの時だけ演出デモ（イエロー:0,1 レッド:2,3）
		MtcFoulSubDemoType = (foulType >= 2) ? (foulType - 2) * 2 + demoType : -1;
		MtcFoulTm = tmNo;
		MtcFoulPl = plNo;
		MtcFoulPos = pos;
		MtcFoulPos.y = 0f;

		ResultInGameEvent.FoulType type = ResultInGameEvent.FoulType.Foul;
		switch (foulType)
		{
			// Offsides count only toward the offside stat; cards and other fouls also add to the
			// foul count.
			case 1: type = ResultInGameEvent.FoulType.OffSide; MtcStatsOffside[tmNo]++; break;
			case 2: type = ResultInGameEvent.FoulType.Yellow; MtcStatsYellow[tmNo]++; MtcStatsFoul[tmNo]++; break;
			case 3: type = ResultInGameEvent.FoulType.Red; MtcStatsRed[tmNo]++; MtcStatsFoul[tmNo]++; break;
			default: MtcStatsFoul[tmNo]++; break;
		}
		if (!IsMtcInReplay())
		{
			// plNo indexes the team's deck index list, and team 0 is recorded as GameSide.Own.
			PlayerIndexNo indexNo = (PlayerIndexNo)((tmNo == 0) ? T0PlDeckIndexs[plNo] : T1PlDeckIndexs[plNo]);
			gameResultData.AddEventFoul(MatchPeriod, MtcPlayGameSec, (tmNo == 0) ? GameSide.Own : GameSide.Opponent, indexNo, type);
		}
		MtcSetPhase(MATCH_PHASE.MTC_FOUL);
		return true;
	}

	//------------------------------------------------
	// 再開の設定
	//------------------------------------------------
	/// <summary>キックオフで再開（round:前半0/後半1、uiType:キックオフ表示 0:なし 1:前半 2:後半）</summary>
	private void MtcSetInPlayMode_Kickoff(int round, int uiType)
	{
		StartBallTeam = (round == MTC_FIRST) ? 0 : 1;
		StartBallPos = Vector3.zero;
		MtcStartMode = MATCH_START.KICKOFF;
		MtcKickOffUIType = uiType;
	}

	/// <summary>ファウルの位置から反則されたチームのフリーキック（反則したチームのペナルティエリア内ならPK）で再開</summary>
	private void MtcSetInPlayMode_Foul()
	{
		StartBallTeam = 1 - MtcFoulTm;
		// The free kick spot is the foul position clamped onto the pitch.
		StartBallPos = FieldScr.RevisePitchLinePos(MtcFoulPos, 0f);
		// Offside never gives a penalty. A penalty is taken 9.9 from the fouling team's goal line,
		// at z = -37.35 when team 0 fouled and +37.35 when team 1 fouled.
		if (MtcFoulType != 1 && FieldScr.IsPenaltyArea(MtcFoulTm, MtcFoulPos))
		{
			MtcStartMode = MATCH_START.PKICK;
			StartBallPos = new Vector3(0f, 0f, (MtcFoulTm == 0 ? -1f : 1f) * (FieldScr.ptcHEIGHT_H - FieldScr.ptcPENALTY_KICK_Z));
			MtcStatsPK[StartBallTeam]++;
		}
		else
		{
			MtcStartMode = MATCH_START.FKICK;
			MtcStatsFK[StartBallTeam]++;
		}
	}

	//------------------------------------------------
	// 再開のキック待ち
	//------------------------------------------------
	// キッカーがボールを蹴ったら（ボールが選手から離れたら）true
	private bool MtcPhase_GmSt_WaitFitOff()
	{
		// The kick counts as taken only when the ball is neither fitted to a player nor kept by
		// one.
		return !BallScr.IsFitPlayer() && !PlMgrScr.IsBallKeepPlayer();
	}

	private bool MtcPhase_GmSt_WaitPk()
	{
		return MtcPhase_GmSt_WaitFitOff();
	}

	private bool MtcPhase_GmSt_WaitFK()
	{
		return MtcPhase_GmSt_WaitFitOff();
	}

	//------------------------------------------------
	// ゴール後
	//------------------------------------------------
	private void MtcSetRC_GoalEv(MTC_RC_GLEV ev)
	{
		MtcRC_GoalEv = (int)ev;
	}

	// ゴール後のテクニカルポイント（ゴール・ゴールの時間）
	private void MtcSetGoalAfterTPtsAndRc()
	{
		// Only team 0 scorers supply their deck index; otherwise index 0 is used. Points always go
		// to team slot 0.
		int plIndexNo = (MtcGoalInTmNo == 0 && MtcGoalInPlNo >= 0) ? T0PlDeckIndexs[MtcGoalInPlNo] : 0;
		AddEventTechPts(0, PLPTS.PTS_GOAL, 1, plIndexNo);
		int min = MtcPlayGameSec / 60;
		// Example: game second 725 is minute 12, which gives PTS_GOAL_F20MIN. From minute 30 on,
		// no time bonus is added.
		PLPTS timePts = (min < 5) ? PLPTS.PTS_GOAL_F05MIN : (min < 10) ? PLPTS.PTS_GOAL_F10MIN : (min < 20) ? PLPTS.PTS_GOAL_F20MIN : PLPTS.PTS_GOAL_F30MIN;
		if (min < 30)
		{
			AddEventTechPts(0, timePts, 1, plIndexNo);
		}
		MtcIsGoalTechReady = true;
	}

	// 試合結果の演出（結果の表示、勝ちはエフェクトも出して一定時間待ち、消す）
	private const float MTC_RESULT_DEMO_TIME = 2.0f;

	private bool MtcPhaseSub_ResultDemo()
	{
		// Step 0 shows the result UI and resets the timer. Step 1 waits over 2 seconds, hides the
		// UI and resets the step so the demo can run again.
		switch (MtcPhase2)
		{
			case 0:
				MtcPhase2++;
				MtcPhTimer2 = 0f;
				switch (MtcResultType)
				{
					case RESULT_TYPE.WIN:
						MtcShowMui(MTC_MUI.MTCmui_Win);
						MtcShowMef(MTC_MEF.MTCmef_Win);
						break;
					case RESULT_TYPE.LOSE:
						MtcShowMui(MTC_MUI.MTCmui_Lose);
						break;
					default:
						MtcShowMui(MTC_MUI.MTCmui_Draw);
						break;
				}
				break;
			case 1:
				MtcPhTimer2 += Time.deltaTime;
				if (MtcPhTimer2 > MTC_RESULT_DEMO_TIME)
				{
					MtcHideMui();
					MtcHideMef();
					MtcPhase2 = 0;
					return true;
				}
				break;
		}
		return false;
	}

	// ゴールの実況
	private void MtcPlay_GoalEvRC()
	{
		// Own goals override the recorded event. The event is reset to -1 afterwards, and -1 falls
		// to plain goal commentary unless a new event is set.
		if (MtcOwnGoal)
		{
			SetRealCondition_OwnGoal();
		}
		else
		{
			switch (MtcRC_GoalEv)
			{
				case (int)MTC_RC_GLEV.GLEV_DIRECT: SetRealCondition_GlEv_Direct(); break;
				case (int)MTC_RC_GLEV.GLEV_SKL: SetRealCondition_GlEv_Skl(); break;
				case (int)MTC_RC_GLEV.GLEV_PK: SetRealCondition_GlEv_Pk(); break;
				case (int)MTC_RC_GLEV.GLEV_SUPER: SetRealCondition_GlEv_Super(); break;
				case (int)MTC_RC_GLEV.GLEV_FIRST: SetRealCondition_GlEv_First(); break;
				case (int)MTC_RC_GLEV.GLEV_GdFIRST: SetRealCondition_GlEv_GFirst(); break;
				case (int)MTC_RC_GLEV.GLEV_10To20: SetRealCondition_GlEv_10to20(); break;
				case (int)MTC_RC_GLEV.GLEV_3Vs0: SetRealCondition_GlEv_3vs0(); break;
				default: SetRealCondition_Goal(); break;
			}
		}
		MtcRC_GoalEv = -1;
	}
}
