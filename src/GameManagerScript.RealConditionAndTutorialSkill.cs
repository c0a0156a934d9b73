/*
 * Picks a commentary id for match events and passes it to RealCondition_Set, and runs two tutorial
 * step machines. Each SetRealCondition_ method chooses the id from match state: the kicking or
 * fouling team, tutorial flags, the last kick's info from PlMgrScr, and sometimes a random roll.
 * Most of them return early unless MtcInPlayFlag is set. The tutorial methods advance through the
 * counters TutoPhase1, TutoPhase2 and TutoPhase3 and share TutoTimer2 and TutoDlgCbFlag. They step
 * timers by Time.deltaTime, so they expect one call per frame, and each lesson returns true only
 * once, when its last step finishes.
 */
using Soccer.Common;
using Soccer.UI.Tutorial;
using UnityEngine;
using Soccer;
using DG.Tweening;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// Team 0 in StartBallTeam selects one id, and any other value selects the second one; most of
    /// the set-play and card methods below follow this same two-way pattern.
    /// </summary>
    public void SetRealCondition_CornerKick()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.0f, "SET0004", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.0f, "SET0007", 0, 0);
        }
    }
    /// <summary>
    /// Unlike the other set plays, no id is queued when StartBallTeam is not 0 and MtcWallWaitFlag
    /// is false.
    /// </summary>
    public void SetRealCondition_FreeKick()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.0f, "SET0008", 0, 0);
        }
        else if (MtcWallWaitFlag == true)
        {
            RealCondition_Set(1, 0.0f, "SET0010", 0, 0);
        }
    }

    public void SetRealCondition_PenaltyKick()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.0f, "SET0019", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.0f, "SET0021", 0, 0);
        }
    }

    /// <summary>
    /// The choice here depends on MtcFoulTm, the team recorded for the foul, rather than on
    /// StartBallTeam.
    /// </summary>
    public void SetRealCondition_Foul()
    {
        if (MtcFoulTm == 0)
        {
            RealCondition_Set(1, 0.0f, "FOUL0001", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.0f, "FOUL0003", 0, 0);
        }
    }
    public void SetRealCondition_Offside()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.0f, "FOUL0004", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.0f, "FOUL0006", 0, 0);
        }
    }

    /// <summary>
    /// Both card methods pass 0.5 as the second argument, where the other set-play and foul methods
    /// pass 0.0.
    /// </summary>
    public void SetRealCondition_YellowCard()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.5f, "FOUL0010", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.5f, "FOUL0008", 0, 0);
        }
    }
    public void SetRealCondition_RedCard()
    {
        if (StartBallTeam == 0)
        {
            RealCondition_Set(1, 0.5f, "FOUL0014", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.5f, "FOUL0011", 0, 0);
        }
    }

    public void SetRealCondition_ChgPlNml()
    {
        RealCondition_Set(1, 0.0f, "CHANGE0001", 0, 0);
    }
    public void SetRealCondition_ChgEmNml()
    {
        RealCondition_Set(1, 0.0f, "CHANGE0004", 0, 0);
    }
    public void SetRealCondition_ChgBoth()
    {
        RealCondition_Set(1, 0.0f, "CHANGE0005", 0, 0);
    }

    //---------------------------------------------------------------
    // アクション系
    public void SetRealCondition_PlNmlShoot()
    {
        // Nothing is queued outside open play, and the tutorial flag below is left unchanged in
        // that case.
        if (MtcInPlayFlag == false) return;

        // In tutorial mode, the first call that finds MtcTuto_RcShoot false only sets the flag and
        // returns, so that shot gets no commentary and later shots do. MtcTuto_RcShoot is shared
        // by all four shoot methods, so whichever of them fires first consumes it.
        if (MtcMode == MTC_MODE.TUTO)
        {
            if (MtcTuto_RcShoot == false)
            {
                MtcTuto_RcShoot = true;
                return;
            }
        }
        // Outside tutorial mode the flag is set as well, so a later switch into tutorial mode does
        // not suppress a shot unless the flag is cleared again first.
        MtcTuto_RcShoot = true;

        RealCondition_Set(1, 0.15f, "SHOOT0001", 0, 0);
    }
    public void SetRealCondition_PlHeadShoot()
    {
        if (MtcInPlayFlag == false) return;

        if (MtcMode == MTC_MODE.TUTO)
        {
            if (MtcTuto_RcShoot == false)
            {
                MtcTuto_RcShoot = true;
                return;
            }
        }
        MtcTuto_RcShoot = true;

        RealCondition_Set(1, 0.15f, "SHOOT0002", 0, 0);
    }
    public void SetRealCondition_PlVlyShoot()
    {
        if (MtcInPlayFlag == false) return;

        if (MtcMode == MTC_MODE.TUTO)
        {
            if (MtcTuto_RcShoot == false)
            {
                MtcTuto_RcShoot = true;
                return;
            }
        }
        MtcTuto_RcShoot = true;

        RealCondition_Set(1, 0.15f, "SHOOT0003", 0, 0);
    }
    /// <summary>
    /// When noCkInPlay is true the in-play check is skipped, so this can also queue an id outside
    /// open play.
    /// </summary>
    public void SetRealCondition_PlSklName(PlayerScript plScr, bool noCkInPlay, float delayTime)
    {
        if (noCkInPlay == false)
        {
            if (MtcInPlayFlag == false) return;
        }
        int plId = plScr.Param.cardId;

        // The caller's delay is extended by 0.15, the same value the plain shoot methods pass; for
        // example, 0.2 becomes 0.35.
        delayTime += 0.15f;
        RealCondition_Set(1, delayTime, "NOVOICE", plId, 0);
    }
    /// <summary>
    /// This follows the same tutorial first-shot gate as the plain shoot methods, but the gate is
    /// checked after the in-play check, which noCkInPlay can bypass.
    /// </summary>
    public void SetRealCondition_PlSklShoot(PlayerScript plScr, bool noCkInPlay, float delayTime)
    {
        if (noCkInPlay == false)
        {
            if (MtcInPlayFlag == false) return;
        }
        int plId = plScr.Param.cardId;

        if (MtcMode == MTC_MODE.TUTO)
        {
            if (MtcTuto_RcShoot == false)
            {
                MtcTuto_RcShoot = true;
                return;
            }
        }

        MtcTuto_RcShoot = true;

        delayTime += 0.15f;
        // A shooter flagged isOppPnArea gets NOVOICE instead of SHOOT0004; both calls pass the
        // player's card id as the fourth argument.
        if (plScr.isOppPnArea)
        {
            RealCondition_Set(1, delayTime, "NOVOICE", plId, 0);
        }
        else
        {
            RealCondition_Set(1, delayTime, "SHOOT0004", plId, 0);
        }
    }

    public void SetRealCondition_PlShNG()
    {
        // The four _NG methods read the last kick's info and act only when the kicking team
        // matches their side: team 0 for the Pl methods and team 1 for the Em methods.
        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        if (bk.teamNo == 0)
        {
            // The non-Hit variants also require isShStsActive, while the _Hit variants queue their
            // id whenever the team matches.
            if (bk.isShStsActive == true)
            {
                RealCondition_Set(1, 0.15f, "SHOOT0008", 0, 0);
            }
        }
    }
    public void SetRealCondition_PlShNG_Hit()
    {
        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        if (bk.teamNo == 0)
        {
            RealCondition_Set(1, 0.15f, "SHOOT0007", 0, 0);
        }
    }
    public void SetRealCondition_EmShNG()
    {
        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        if (bk.teamNo == 1)
        {
            if (bk.isShStsActive == true)
            {
                RealCondition_Set(1, 0.15f, "SHOOT0011", 0, 0);
            }
        }
    }
    public void SetRealCondition_EmShNG_Hit()
    {
        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        if (bk.teamNo == 1)
        {
            RealCondition_Set(1, 0.15f, "SHOOT0010", 0, 0);
        }
    }

    public void SetRealCondition_Goal()
    {
        RealCondition_Set(1, 0.0f, "GOAL0001", 0, 0);
    }
    public void SetRealCondition_GlEv_DHT()
    {
        RealCondition_Set(1, 0.0f, "GOAL0012", 0, 0);
    }
    public void SetRealCondition_GlEv_HT()
    {
        RealCondition_Set(1, 0.0f, "GOAL0011", 0, 0);
    }
    public void SetRealCondition_GlEv_3vs0()
    {
        RealCondition_Set(1, 0.0f, "GOAL0010", 0, 0);
    }
    public void SetRealCondition_GlEv_10to20()
    {
        RealCondition_Set(1, 0.0f, "GOAL0009", 0, 0);
    }
    public void SetRealCondition_GlEv_GFirst()
    {
        RealCondition_Set(1, 0.0f, "GOAL0008", 0, 0);
    }
    public void SetRealCondition_GlEv_First()
    {
        RealCondition_Set(1, 0.0f, "GOAL0007", 0, 0);
    }
    public void SetRealCondition_GlEv_Super()
    {
        RealCondition_Set(1, 0.0f, "GOAL0006", 0, 0);
    }
    public void SetRealCondition_GlEv_Pk()
    {
        RealCondition_Set(1, 0.0f, "GOAL0005", 0, 0);
    }
    public void SetRealCondition_GlEv_Skl()
    {
        RealCondition_Set(1, 0.0f, "GOAL0004", 0, 0);
    }
    public void SetRealCondition_GlEv_Direct()
    {
        RealCondition_Set(1, 0.0f, "GOAL0002", 0, 0);
    }
    public void SetRealCondition_OwnGoal()
    {
        // The roll is drawn from 0 to 0.9, not 0 to 1, so the last branch only gets the part of
        // that range above 0.6.
        float rnd = UnityEngine.Random.Range(0.0f, 0.9f);
        // The three branches split the 0 to 0.9 roll into equal widths of 0.3, so each id is
        // chosen about one time in three.
        if (rnd < 0.3f)
        {
            RealCondition_Set(1, 0.0f, "GOAL0013", 0, 0);
        }
        else if (rnd < 0.6f)
        {
            RealCondition_Set(1, 0.0f, "GOAL0014", 0, 0);
        }
        else
        {
            RealCondition_Set(1, 0.0f, "GOAL0015", 0, 0);
        }
    }

    public void SetRealCondition_Dribble()
    {
        // The id is queued only while MtcRC_KickoffTime is negative and play is live, and then
        // only on a roll under 0.75, about three times in four.
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.75f)
        {
            RealCondition_Set(0, 0.0f, "DRIBBLE0001", 0, 0);
        }
    }
    public void SetRealCondition_SklDribble(PlayerScript plScr)
    {
        if (MtcInPlayFlag == false) return;
        int plId = plScr.Param.cardId;

        RealCondition_Set(1, 0.15f, "DRIBBLE0006", plId, 0);
    }

    /// <summary>
    /// The pass methods share this gate. Only their chance thresholds differ: 0.65, 0.7, 0.73, 0.75
    /// or 0.55. PassRight is the only one of them that passes 1 as the first argument.
    /// </summary>
    public void SetRealCondition_PassRight()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.65f)
        {
            RealCondition_Set(1, 0.0f, "PASS0001", 0, 0);
        }
    }
    public void SetRealCondition_PassLeft()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.65f)
        {
            RealCondition_Set(0, 0.0f, "PASS0002", 0, 0);
        }
    }
    public void SetRealCondition_PassFront()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.7f)
        {
            RealCondition_Set(0, 0.0f, "PASS0003", 0, 0);
        }
    }
    public void SetRealCondition_PassGrn()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.73f)
        {
            RealCondition_Set(0, 0.0f, "PASS0004", 0, 0);
        }
    }
    public void SetRealCondition_PassBack()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.65f)
        {
            RealCondition_Set(0, 0.0f, "PASS0005", 0, 0);
        }
    }
    /// <summary>
    /// Unlike the other pass methods, this one has no MtcRC_KickoffTime check, so it can fire while
    /// that value is still non-negative.
    /// </summary>
    public void SetRealCondition_PassCenter()
    {
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.75f)
        {
            RealCondition_Set(0, 0.0f, "PASS0011", 0, 0);
        }
    }
    public void SetRealCondition_PassLong()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.75f)
        {
            RealCondition_Set(0, 0.0f, "PASS0015", 0, 0);
        }
    }
    public void SetRealCondition_PassUra()
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < 0.55f)
        {
            RealCondition_Set(0, 0.0f, "PASS0006", 0, 0);
        }
    }
    public void SetRealCondition_SklPass(PlayerScript plScr)
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;
        int plId = plScr.Param.cardId;

        // 0.3 is the queue delay in seconds.
        RealCondition_Set(1, 0.3f, "PASS0008", plId, 0);
    }
    /// <summary>
    /// Unlike SklPass, this skill pass queues its id with no delay.
    /// </summary>
    public void SetRealCondition_SklCtPass(PlayerScript plScr)
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;
        int plId = plScr.Param.cardId;

        RealCondition_Set(1, 0.0f, "PASS0013", plId, 0);
    }
    public void SetRealCondition_PassComb(PlayerScript plScr)
    {
        if (MtcRC_KickoffTime >= 0) return;
        if (MtcInPlayFlag == false) return;

        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        // No id is queued once the last kick's isRCAllReady is set.
        if (bk.isRCAllReady == true) return;

        // Only team 0 passers can trigger this, and then only on a roll under 0.3.
        if (plScr.GetPlayerTm() == 0)
        {
            float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
            if (rnd < 0.3f)
            {
                RealCondition_Set(1, 0.15f, "PASS0023", 0, 0);
            }
        }
    }


    public void SetRealCondition_TklChg(PlayerScript plScr)
    {
        if (MtcInPlayFlag == false) return;
        int plId = plScr.Param.cardId;

        RealCondition_Set(1, 0.15f, "DEFENSE0001", plId, 0);
    }
    public void SetRealCondition_PassCut(PlayerScript plScr)
    {
        if (MtcInPlayFlag == false) return;
        int plId = plScr.Param.cardId;

        RealCondition_Set(1, 0.15f, "DEFENSE0004", plId, 0);
    }
    public void SetRealCondition_Keeper(PlayerScript plScr, bool isSave)
    {
        if (MtcInPlayFlag == false) return;

        BallKickInfoData bk = PlMgrScr.GetBallKickInfo();
        // A keeper on the same team as the last kicker is ignored, so only keepers facing the
        // opposing kick produce an id.
        if (plScr.GetPlayerTm() == bk.teamNo) return;

        // The cases are checked in priority order: a skill shot (a non-negative actSklNo together
        // with atrbShoot), then a penalty, then a save, then anything else. Only the team 0
        // skill-shot case passes the keeper's card id.
        if (bk.actSklNo >= 0 && bk.atrbShoot == true)
        {
            if (plScr.GetPlayerTm() == 0)
            {
                int plId = plScr.Param.cardId;

                RealCondition_Set(1, 0.15f, "DEFENSE0010", plId, 0);
            }
            else
            {
                RealCondition_Set(1, 0.15f, "DEFENSE0015", 0, 0);
            }
        }
        else if (bk.setplayType == PlayerScript.SET_KICK_TYPE.PENALTY)
        {
            if (plScr.GetPlayerTm() == 0)
            {
                RealCondition_Set(1, 0.15f, "DEFENSE0011", 0, 0);
            }
            else
            {
                RealCondition_Set(1, 0.15f, "DEFENSE0016", 0, 0);
            }
        }
        else if (isSave == true)
        {
            // A save queues an id only when the kick was a shot with isShStsActive; any other save
            // falls through with nothing queued.
            if (bk.atrbShoot == true && bk.isShStsActive == true)
            {
                if (plScr.GetPlayerTm() == 0)
                {
                    RealCondition_Set(1, 0.15f, "DEFENSE0008", 0, 0);
                }
                else
                {
                    RealCondition_Set(1, 0.15f, "DEFENSE0013", 0, 0);
                }
            }
        }
        else
        {
            if (plScr.GetPlayerTm() == 0)
            {
                RealCondition_Set(1, 0.15f, "DEFENSE0007", 0, 0);
            }
            else
            {
                RealCondition_Set(1, 0.15f, "DEFENSE0012", 0, 0);
            }
        }
    }
    public void SetRealCondition_Defence()
    {
    }

    //---------------------------------------------------------------
    // チュートリアル：アクションスキル発動
    private void TutoPhase_ActSkl()
    {
        // TutoPhase1 has a single step here. When the lesson reports it has finished, the main
        // tutorial phase moves to TMAIN_END and the in-game window is closed.
        switch (TutoPhase1)
        {
            // 説＆操
            case 0:
                if (TutoPhase_As_HealLiftOpe() == true)
                {
                    SetTMainPhase(TMAIN_PHASE.TMAIN_END);
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
        }
    }

    private bool TutoPhase_As_HealLiftOpe()
    {
        // The method returns true only on the frame that step 10 sees the fade-out complete. Every
        // other call returns false and only advances or holds the TutoPhase2 step.
        bool retFlag = false;

        // プレイヤー情報取得(自チーム→選手1, 相手チーム→選手0, 相手チーム→選手2)
        PlayerScript plScr01 = PlMgrScr.GetPlayerScr(0, 1);
        // The two team 1 players are fetched both as GameObjects, so they can be activated, and as
        // scripts, so they can be positioned.
        GameObject emGo10 = PlMgrScr.GetPlayerGo(1, 0);
        PlayerScript emScr10 = PlMgrScr.GetPlayerScr(1, 0);
        GameObject emGo12 = PlMgrScr.GetPlayerGo(1, 2);
        PlayerScript emScr12 = PlMgrScr.GetPlayerScr(1, 2);

        switch (TutoPhase2)
        {
            // Step 0 runs once. It advances the step counter straight away, so the setup below is
            // not repeated on the next frame.
            case 0:     // 配置初期化
                Soccer.Common.AjaxTopController.Dummy.Action(null, null, null);

                TutoPhase2++;
                TutoPlayerPosOut();
                TutoPlayerOtherInit();

                TutoActSklOk = false;
                emGo10.SetActive(true);
                // Positions are fractions of the half pitch length ptcHEIGHT_H. The controlled
                // player starts at 0.22 with one opponent at 0.47 ahead of him and the other at
                // 0.9999, near the far end.
                emScr10.transform.position = new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H * 0.9999f);
                emGo12.SetActive(true);
                emScr12.transform.position = new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H * 0.47f);
                plScr01.transform.position = new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H * 0.22f);
                // Gives the ball to team 0's player 1 before his controls are locked below.
                PlMgrScr.SetBallKeepPlayer(0, 1, 1.0f, false);

                plScr01.actionEffectReset(0, 1, TutorialActionSkillNo);

                PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, true);     // ターンコントローラ操作不可
                PlMgrScr.ToPl_SetInGameFlag(0, 1, false);       // スキルドリブル操作不可
                PlMgrScr.SetStmAllTimeMax(true);                // スタミナ減少無し
                PlMgrScr.ToPl_SetKickDisable(0, 1, true);       // シュート不可
                PlMgrScr.SetActSklEnableMode(true);             // アクションスキル発動エリア
                PlIconGo.SetActive(true); // アイコン表示

                TutoGameUIScr.SetExplan(false); //スキル情報閉じる

                // Records the current kick-info id, so step 5 can detect a new kick by comparing
                // against it.
                TutoKickInfoId = PlMgrScr.BkInfo_GetBKInfoId();

                // The ball is placed at 0.2201 of ptcHEIGHT_H, just ahead of the player at 0.22.
                BallScr.SetNoFitBallPos(new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H * 0.2201f));
                plScr01.DirRotByNmlVec(Vector3.forward, 1.0f);
                plScr01.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

                TutoActSkil_InitFlag = false;
                TutoTimer2 = 0.0f;
                GoalScr[0].Reset();
                GoalScr[1].Reset();

                CameraScr.SetCameraTutoPuni(true);  // プレイヤーサイド方向へ寄る
                break;
            case 1:
                // For the first 0.08 seconds the player's rotation is forced back to zero each
                // frame before the fade-in starts. After that the explanation dialogs run until
                // they report done.
                if (TutoActSkil_InitFlag == false)
                {
                    plScr01.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                    TutoTimer2 += Time.deltaTime;
                    if (TutoTimer2 >= 0.08f)
                    {
                        TutoActSkil_InitFlag = true;
                        TutoTimer2 = 0.0f;
                        FadeStepFadeIn();
                    }
                }
                else if (TutoPhase_As_HealLiftOpeExplan() == true)
                {
                    // TutoPhase3 is reset because step 2 reuses it for its hint loop after the
                    // explanation has used it for dialogs.
                    TutoPhase2++;
                    TutoPhase3 = 0;
                    PlMgrScr.ToPl_SetInGameFlag(0, 1, true);                // スキルドリブル操作可能
                    UI_TutoInGameWindow.SetCaptionNormal();  // ノーマルキャプション
                    UI_TutoInGameWindow.SetCaption(TextManager.I.Translate(Lang.INGAMETUTORIAL_TUTO_CAPTION_SKILL));     // キャプション
                    TutoActSklOnTrg = false;
                }
                break;
            case 2:
                // The caption is ended on any frame where TutoActSklCkPhase is true, whether or
                // not the skill has fired yet.
                if (TutoActSklCkPhase == true)
                {
                    UI_TutoInGameWindow.EndCaptionDirect();     // キャプション終了
                }
                // Once TutoActSklOnTrg is set, the lesson moves on, with TutoTimer2 set to 1.0 for
                // the countdown in steps 3 and 4.
                if (TutoActSklOnTrg == true)
                {
                    TutoPhase2++;
                    TutoPhase3 = 0;
                    TutoTimer2 = 1.0f;
                    TutoSetDelaySd(0.2f, "se_adc_206");              // 選手チップ表示音
                }
                else
                {
                    // While waiting, a hint loop runs. After 5 seconds without the skill, the hint
                    // message is shown for 2 seconds, then closed, and the 5-second wait starts
                    // again.
                    switch (TutoPhase3)
                    {
                        case 0:
                            TutoTimer2 += Time.deltaTime;
                            if (TutoTimer2 > 5.0f)
                            {
                                TutoPhase3++;
                                TutoTimer2 = 2.0f;
                                UI_TutoInGameWindow.SetMessageStringEternal("ドリブルスキルは、敵選手に\n近寄ると発動できますよ。", false);
                            }
                            break;
                        case 1:
                            TutoTimer2 -= Time.deltaTime;
                            if (TutoTimer2 <= 0.0f)
                            {
                                UI_TutoInGameWindow.ForceClose();
                                TutoPhase3 = 0;
                                TutoTimer2 = 0.0f;
                            }
                            break;
                    }
                }
                break;
            case 3:
                // The timer counts down from 1.0. Success is shown once it reaches 0.5, and step 4
                // waits out the remaining 0.5 seconds.
                TutoTimer2 -= Time.deltaTime;
                if (TutoTimer2 <= 0.5f)
                {
                    TutoPhase2++;
                    TutoSetModelUI(1.2f, ModelUIManager.ModelType.Success);   // SUCCESS出力
                }
                break;
            case 4:
                TutoTimer2 -= Time.deltaTime;
                if (TutoTimer2 <= 0.0f)
                {
                    TutoPhase2++;
                    TutoActSklOk = true;
                    TutoTimer2 = 500.0f;
                    // Shooting is unlocked and passing is locked for team 0's player 1, so his
                    // next kick is a shot.
                    PlMgrScr.ToPl_SetKickDisable(0, 1, false);  // シュート可能
                    PlMgrScr.ToPl_SetPassDisable(0, 1, true);   // パス無し
                    PlMgrScr.SetActSklEnableMode(false);        // アクションスキル発動エリア解除
                    UI_TutoInGameWindow.SetMessageStringEternal("うまくいきましたね！\nすかさずそこで、\n<col #ff0000ff>フリック<colend>でシュートーッ！！", false);
                }
                break;
            case 5:
                {
                    // A kick-info id that differs from the stored one means a new kick has been
                    // made; the stored id is then updated.
                    int kickInfoId = PlMgrScr.BkInfo_GetBKInfoId();
                    if (kickInfoId != TutoKickInfoId)
                    {
                        TutoKickInfoId = kickInfoId;
                        TutoPhase2++;
                        TutoShoot_Timer = 0.0f;
                        TutoSetDelaySd(0.2f, "se_adc_209");       // カットイン型AD音
                    }
                }
                break;
            case 6:
                TutoShoot_Timer += Time.deltaTime;
                // The shot step ends on a goal, on the ball leaving the lines checked by
                // FieldScr.checkLine, or after 2.6 seconds, whichever comes first. Only the first
                // two play a sound.
                if (TutoCheckInGoal() == true)
                {
                    TutoPhase2++;
                    TutoSetModelUI(2.5f, ModelUIManager.ModelType.Goal);   // GOAL出力
                    SoundUtil.I.CallSound("se_adc_207");              // ゴール型AD音
                }
                else if (FieldScr.checkLine(BallGo.transform.position) == false)
                {
                    TutoPhase2++;
                    SoundUtil.I.CallSound("se_adc_208");              // ゴール型AD音(ハズレ)
                }
                else if (TutoShoot_Timer >= 2.6f)
                {
                    TutoPhase2++;
                }
                break;
            case 7:
                // A progress value of 1 leads to step 8's extra message. Any other value skips two
                // steps to step 9, which then waits on this message's callback.
                if (TutorialProgress.GetProgress() == 1)     // チュートリアル通常完了
                {
                    TutoPhase2++;
                }
                else
                {
                    TutoPhase2 += 2;
                }
                UI_TutoInGameWindow.SetMessageStringEternal("ＯＫ！\n基本操作はこれで終了です。", false);
                UI_TutoInGameWindow.SetOptIsTapDelay(true, 1.0f);
                // The flag is cleared before the one-shot callback is registered, so a true left
                // over from an earlier message cannot advance the next step.
                TutoDlgCbFlag = false;
                UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                {
                    TutoDlgCbFlag = true;
                });
                break;
            case 8:
                if (TutoDlgCbFlag == true)   // ダイアログCB
                {
                    TutoPhase2++;
                    UI_TutoInGameWindow.SetMessageStringEternal("\nそれでは<col #ff0000ff>試合<colend>に行きましょうか！", false);
                    UI_TutoInGameWindow.SetOptIsTapDelay(true, 1.0f);
                    TutoDlgCbFlag = false;
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                    {
                        TutoDlgCbFlag = true;
                    });
                }
                break;
            case 9:
                if (TutoDlgCbFlag == true)
                {
                    TutoPhase2++;
                    // Starts a fade to black that step 10 polls with FadeStepIsOutFix.
                    FadeStepSet(1.0f, 0.3f, 0.3f, Color.black);
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
            case 10:
                if (FadeStepIsOutFix() == true)   // フェードアウト完了
                {
                    retFlag = true;
                    // Resets the step counter to 0 so the lesson can be entered again. Then it
                    // undoes the locks from step 0, and also clears the pass lock on team 1's
                    // player 1.
                    TutoPhase2 = 0;
                    PlMgrScr.SetActSklEnableMode(true);         // アクションスキル発動エリア設定
                    PlMgrScr.ToPl_SetPassDisable(1, 1, false);  // パス解除
                    PlMgrScr.ToPl_SetPassDisable(0, 1, false);  // パス解除
                    PlMgrScr.SetStmAllTimeMax(false);           // スタミナ減少戻す
                    PlMgrScr.ToPl_SetInGameFlag(0, 1, false);   // スキル操作戻す
                    PlMgrScr.ToPl_SetKickDisable(0, 1, false);  // シュート禁止解除
                    PlMgrScr.ToPl_SetCtrlTrDisable(0, 1, false);    // ターンコントローラ操作可能
                    PlIconGo.SetActive(false); // アイコン非表示
                }
                break;
        }

        // The clamp below runs on every call, whatever the step.
        Vector3 plPos = plScr01.transform.position;

        // Until TutoActSklOk is set in step 4, the player is held on a narrow lane: z between 0.18
        // and 0.7 of ptcHEIGHT_H, and x within 1% of ptcWIDTH_H. For example, with ptcHEIGHT_H at
        // 50, z stays between 9 and 35.
        if (TutoActSklOk == false)
        {
            if (plPos.z > FieldScr.ptcHEIGHT_H * 0.7f)
            {
                plPos.z = FieldScr.ptcHEIGHT_H * 0.7f;
            }
            else if (plPos.z < FieldScr.ptcHEIGHT_H * 0.18f)
            {
                plPos.z = FieldScr.ptcHEIGHT_H * 0.18f;
            }

            if (plPos.x > FieldScr.ptcWIDTH_H * 0.01f)
            {
                plPos.x = FieldScr.ptcWIDTH_H * 0.01f;
            }
            else if (plPos.x < FieldScr.ptcWIDTH_H * -0.01f)
            {
                plPos.x = FieldScr.ptcWIDTH_H * -0.01f;
            }
        }
        else
        {
            // After the skill succeeds the area widens: z from -0.5 to 0.7 of ptcHEIGHT_H, and x
            // within 35% of ptcWIDTH_H either side, leaving room to shoot.
            if (plPos.z > FieldScr.ptcHEIGHT_H * 0.7f)
            {
                plPos.z = FieldScr.ptcHEIGHT_H * 0.7f;
            }
            else if (plPos.z < FieldScr.ptcHEIGHT_H * -0.5f)
            {
                plPos.z = FieldScr.ptcHEIGHT_H * -0.5f;
            }

            if (plPos.x > FieldScr.ptcWIDTH_H * 0.35f)
            {
                plPos.x = FieldScr.ptcWIDTH_H * 0.35f;
            }
            else if (plPos.x < FieldScr.ptcWIDTH_H * -0.35f)
            {
                plPos.x = FieldScr.ptcWIDTH_H * -0.35f;
            }
        }
        // The clamped value is written back even when no axis changed.
        plScr01.transform.position = plPos;

        return retFlag;
    }

    private bool TutoPhase_As_HealLiftOpeExplan()
    {
        // Returns true once, after the last dialog closes, and resets TutoPhase3 to 0 at that
        // point.
        bool retFlag = false;
        // Each dialog step shows a message, clears TutoDlgCbFlag and registers a one-shot end
        // callback. The next step then waits for that callback to set the flag again.
        switch (TutoPhase3)
        {
            case 0:
                TutoPhase3++;
                UI_TutoInGameWindow.SetMessageStringEternal("最後の練習は\n<col #ff0000ff>アクションスキル<colend>です！\nスゴ技が出せるんですよ！", true);
                UI_TutoInGameWindow.SetOptIsTapDelay(true, 1.0f);
                TutoDlgCbFlag = false;
                UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                {
                    TutoDlgCbFlag = true;
                });
                break;
            case 1:
                if (TutoDlgCbFlag == true)   // ダイアログCB
                {
                    UI_TutoInGameWindow.SetMessageStringEternal("ある条件で、選手の足元に\n<col #ff0000ff>オーラが表示<colend>されます。すると\n<col #ff0000ff>アクションスキル<colend>が出せます。", true);
                    UI_TutoInGameWindow.SetOptIsTapDelay(true, 1.0f);
                    TutoDlgCbFlag = false;
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                    {
                        TutoDlgCbFlag = true;
                    });
                    TutoPhase3++;
                }
                break;
            case 2:
                if (TutoDlgCbFlag == true)   // ダイアログCB
                {
                    UI_TutoInGameWindow.SetMessageStringEternal("発動できる<col #ff0000ff>条件<colend>はスキルによって\n違います。ではドリブルスキルを\n練習してみましょうか！", true);
                    UI_TutoInGameWindow.SetOptIsTapDelay(true, 1.0f);
                    TutoDlgCbFlag = false;
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                    {
                        TutoDlgCbFlag = true;
                    });
                    TutoPhase3++;
                }
                break;
            case 3:
                if (TutoDlgCbFlag == true)   // ダイアログCB
                {
                    TutoPhase3++;
                    UI_TutoInGameWindow.SetMessageStringEternal("ドリブルスキルは、敵選手に\n<col #ff0000ff>近寄ると発動<colend>できますよ。\nやってみましょう！", false);
                    // About 2.8 seconds later the coroutine shows the TrainingStart model and
                    // plays its jingle. Step 5 hides the model again.
                    StartCoroutine(DialogTimeDelay(2.8f, () => {
                        Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.TrainingStart);
                        SoundUtil.I.CallJingle("jingle_012", null);    // Training Start
                    }));
                    // This message has a timed option of 2.3 seconds, unlike the tap-delay option
                    // used for the earlier messages.
                    UI_TutoInGameWindow.SetOptTime(2.3f);
                    TutoDlgCbFlag = false;
                    UI_TutoInGameWindow.SetEndMessageCallbackOnce(delegate ()
                    {
                        TutoDlgCbFlag = true;
                    });
                }
                break;
            case 4:
                if (TutoDlgCbFlag == true)   // ダイアログCB
                {
                    TutoPhase3++;
                    // Gives the TrainingStart model 2.1 more seconds on screen before step 5 hides
                    // it and closes the window.
                    TutoTimer2 = 2.1f;
                }
                break;
            case 5:
                TutoTimer2 -= Time.deltaTime;
                if (TutoTimer2 <= 0.0f)
                {
                    Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.TrainingStart, KeepUI.NONE);
                    SoundUtil.I.CallSound("se_sys_010");        // 特殊モデルオブジェクト(画像ダイアログ)消滅音

                    UI_TutoInGameWindow.ForceClose();


                    retFlag = true;
                    TutoPhase3 = 0;
                    TutoTimer2 = 0.0f;
                }
                break;
        }
        return retFlag;
    }
    //---------------------------------------------------------------
    // チュートリアル：キック
    private void TutoPhase_Kick()
    {
        // The explanation runs until it returns true, then the hands-on part runs. When that
        // finishes, the tutorial moves to the shoot phase and the window is closed.
        switch (TutoPhase1)
        {
            case 0:
                if (TutoPhase_KickExp() == true)
                {
                    TutoPhase1++;
                }
                break;
            case 1:
                if (TutoPhase_KickOpe() == true)
                {
                    SetTutoPhase(TUTO_PHASE.TUTO_SHOOT);
                    UI_TutoInGameWindow.ForceClose();
                }
                break;
        }
    }
}
