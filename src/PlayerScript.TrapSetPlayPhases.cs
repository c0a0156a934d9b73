/*
 * Runs the per-frame behaviour of a player for ball reception and for set plays: traps, goalkeeper
 * catches, trap misses, the pass-cut skill reaction, kick-off, throw-in, penalty kick and free
 * kick. Each Ph0_ method is a state machine stepped once per frame on mPhase1. The trap helpers
 * are nested state machines on mPhase2, with mTimer2 as their clock, so a helper's state only has
 * meaning while its parent is in the matching mPhase1 case. Team 0 players with PlEnemyFlag set
 * move set plays on through the Pl...Check methods, while other players wait on mTimer1 and then
 * choose a kick themselves. Most paths end in PlSetPhase with PLM_WAIT, and possession is claimed
 * through PlMgrScr.SetBallKeepPlayer.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Soccer;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour {
    /* 行動フェイズ：コマンド制御制御									*/
    /*   GetCtrlCom系：ゲームマネージャから取得したコマンドを処理する	*/
    /*   CtrlComCheck：処理した結果より行動を分岐させる必要があるか		*/
    /*   Ph0_Trap	  ：ボールトラップ状態の制御							*/


    void Ph0_Trap() {
        // Case 0 decides once whether the reception fails (state 100) or becomes a foot trap
        // (state 1) or a chest trap (state 2). States 10, 20, 30, 40, 50 and 200 are never set by
        // this method, so they are entered with mPhase1 already on them. Every break inside case 0
        // leaves the whole switch, so a miss decision takes effect on the next frame, when case
        // 100 runs.
        BallScript BallScr = PlMgrScr.GetPlBallScr();
        switch (mPhase1) {
            case 0:
                if (PlInGame) {
                    BallKickInfoData bkinfo = PlMgrScr.GetBallKickInfo();
                    // Trap-miss rolls happen only when the kick info lacks atrbNoTrapMiss; with
                    // that flag set, the player goes straight to the possession check and the trap
                    // itself.
                    if (!bkinfo.atrbNoTrapMiss) {
                        // A kick flagged as a goal always forces the miss state, so the ball is
                        // not stopped.
                        if (bkinfo.isGoalIn) {
                            // シュートミス直後までに入るとゴール届いてなく失点扱い
                            // シュートミスした場合はシュートミスさせる行動を取りたい。
                            mPhase1 = 100;
                            break;
                        } else {
                            // Team 0 fails at or beyond -ptcHEIGHT_H on z and team 1 at or beyond
                            // +ptcHEIGHT_H; the ball's position decides this, not the player's.
                            if (PlayerTm == 0) {
                                if (BallScr._transform.position.z <= -FieldScr.ptcHEIGHT_H) {
                                    mPhase1 = 100;  // 自軍ゴールキック、エリアライン際トラップ不能
                                    break;
                                }
                            } else {
                                if (BallScr._transform.position.z >= FieldScr.ptcHEIGHT_H) {
                                    mPhase1 = 100;  // 敵軍ゴールキック、エリアライン際トラップ不能
                                    break;
                                }
                            }
                            // Random misses are rolled only while trapNoMissTimer is negative.
                            // Each miss sets it to 4.0, which blocks further rolls until it is
                            // below zero again.
                            if (trapNoMissTimer < 0) {
                                if (PlayerNo == 0) {
                                    // GK
                                    if ((Param.rarity == 1) && (Param.personId >= 9000) && (Param.personId <= 9999)) {
                                        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.7f) {
                                            mPhase1 = 100;
                                            trapNoMissTimer = 4.0f;
                                            break;
                                        }
                                    }
                                } else {
                                    // field player
                                    float edgeTrapFailOffset = 0.0f;
                                    {
                                        // A field player counts as near the edge within 6 units of
                                        // either sideline on x, or within 7.5 units of either end
                                        // line on z. There a higher rarity lowers the miss chance
                                        // more, and rarities outside 1..6 get no reduction.
                                        bool isEdgeTrap = false;
                                        // ライン近辺のギアレベルとトラップミス補正
                                        if (_transform.position.x < (-FieldScr.ptcWIDTH_H + 6.0f)) {
                                            isEdgeTrap = true;
                                        }
                                        if (_transform.position.x > (FieldScr.ptcWIDTH_H - 6.0f)) {
                                            isEdgeTrap = true;
                                        }
                                        if (_transform.position.z < (-FieldScr.ptcHEIGHT_H + 7.5f)) {
                                            isEdgeTrap = true;
                                        }
                                        if (_transform.position.z > (FieldScr.ptcHEIGHT_H - 7.5f)) {
                                            isEdgeTrap = true;
                                        }
                                        if (isEdgeTrap) {
                                            switch (Param.rarity) {
                                                case 1:
                                                    edgeTrapFailOffset = 0.1f;
                                                    break;
                                                case 2:
                                                    edgeTrapFailOffset = 0.1f;
                                                    break;
                                                case 3:
                                                    edgeTrapFailOffset = 0.08f;
                                                    break;
                                                case 4:
                                                    edgeTrapFailOffset = 0.06f;
                                                    break;
                                                case 5:
                                                    edgeTrapFailOffset = 0.05f;
                                                    break;
                                                case 6:
                                                    edgeTrapFailOffset = 0.04f;
                                                    break;
                                            }
                                        }
                                    }
                                    // The miss threshold is ballTrapFailRate, plus team pressure
                                    // scaled by PURESSUER_TRAP_RATE, minus the edge offset.
                                    // Example: a fail rate of 0.2, a pressure term of 0.05 and
                                    // rarity 4 at the edge give 0.25 - 0.06 = 0.19, so a roll
                                    // below 0.19 misses. A threshold at or below zero can never
                                    // miss.
                                    if (UnityEngine.Random.Range(0.0f, 1.0f) < (Param.ballTrapFailRate + PlMgrScr.GetTeamPressure(PlayerTm) * PURESSUER_TRAP_RATE - edgeTrapFailOffset)) {
                                        mPhase1 = 100;
                                        trapNoMissTimer = 4.0f;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // If someone already holds the ball, the player gives up the trap and waits
                    // instead of contesting it.
                    if (PlMgrScr.IsBallKeepPlayer()) {
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                        break;
                    }
                }
                // トラップ移行
                if(BallScr._transform.position.y < 1.2f) {
                    mPhase1 = 1;
                    IsMoveRun = true;
                    mKickCancelTimer = KICK_CANCEL_TIMER;
                } else {
                    mPhase1 = 2;
                    IsMoveRun = true;
                    mKickCancelTimer = KICK_CANCEL_TIMER;
                }
                break;
            case 1:
                TrapTrapF();	// 足でボールをとめる
                // While this is the controlled player and mKickCancelTimer is still non-negative,
                // the trap can turn into a first-time kick. The timer falls by DeltaTime3D each
                // frame, so the window closes after about KICK_CANCEL_TIMER seconds.
                if (IsControlPlayer()) {
                    if (mKickCancelTimer >= 0.0f) {
                        mKickCancelTimer -= Singleton<TimeManager>.I.DeltaTime3D;
                        if (!KickDisable) {
                            // The volley shot is checked first, and the volley pass only when the
                            // shot does not fire, so both can never start in one frame.
                            // PlVKickDisable blocks both.
                            bool vkFlag = false;
                            if (!PlShootDisable && !PlVKickDisable) {
                                if (PlShootVolleyCheck(true) == true) {
                                    vkFlag = true;
                                }
                            }
                            if (!vkFlag && !PlPassDisable && !PlVKickDisable) {
                                PlKickVolleyCheck(true);
                            }
                        }
                    }
                }
                break;
            case 2:
                TrapTrapC();	// おなか胸らへんでボールをとめる
                // The same volley window as the foot trap, checked while the body trap runs.
                if (IsControlPlayer()) {
                    if (mKickCancelTimer >= 0.0f) {
                        mKickCancelTimer -= Singleton<TimeManager>.I.DeltaTime3D;
                        if (!KickDisable) {
                            bool vkFlag = false;
                            if (!PlShootDisable && !PlVKickDisable) {
                                if (PlShootVolleyCheck(true) == true) {
                                    vkFlag = true;
                                }
                            }
                            if (!vkFlag && !PlPassDisable && !PlVKickDisable) {
                                PlKickVolleyCheck(true);
                            }
                        }
                    }
                }
                break;
            // Each catch entry state runs once. It plays the catch sound, stores
            // gkPenaltyAreaCheck's result in GKHandBall, clears GKKickRequest, gives the keeper
            // the ball and moves on to the next state.
            case 10:	// ゴールキック キャッチ
                        // キャッチ移行時の処理
                GkCatchSoundSub();
                GKHandBall = gkPenaltyAreaCheck();
                GKKickRequest = false;
                // ボールコントロール付与
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                BallScr.SetBallTrapEffect();
                mPhase1++;
                break;
            // This method never advances mPhase1 out of states 11 to 14; it calls the same GK
            // helper every frame while mPhase1 stays there.
            case 11:	// 落下開始
                        // 落下処理
                GKJumpComFall();
                break;
            case 12:	// 接地
                        // 落下後接地処理
                GkJumpLand();
                break;
            case 13:	// 静止				*これはすぐに切れる。
                        // 落下後静止処理
                GkJumpFreez();
                break;
            case 14:	// 接地姿勢のまま、アクション待機
                        // 落下後待機処理
                GkJumpLandWait();
                break;
            case 20:	// ゴールキック 上キャッチ
                        // キャッチ移行時の処理
                GkCatchSoundSub();
                GKHandBall = gkPenaltyAreaCheck();
                GKKickRequest = false;
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                BallScr.SetBallTrapEffect();
                mPhase1++;
                break;
            case 21:
                GKJumpComFall();
                break;
            case 22:
                GkJumpLand();
                break;
            case 23:
                GkJumpFreez();
                break;
            case 24:
                GkJumpLandWait();
                break;
            // The 30 sequence has only two follow-up states, the fall and the landing wait, with
            // no land or freeze step.
            case 30:	// 后ろ前へ落とす
                        // キャッチ移行時の処理
                GkCatchSoundSub();
                GKHandBall = gkPenaltyAreaCheck();
                GKKickRequest = false;
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                BallScr.SetBallTrapEffect();
                mPhase1++;
                break;
            case 31:
                GKJumpComFall();
                break;
            case 32:
                GkJumpLandWait();	// 横向きなので待機待ちになる
                break;
            case 40:	// 弱キャッチ
                        // キャッチ移行時の処理
                GkCatchSoundSub();
                GKHandBall = gkPenaltyAreaCheck();
                GKKickRequest = false;
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                BallScr.SetBallTrapEffect();
                mPhase1++;
                break;
            // The 40 and 50 sequences use the Out variants of fall, land and freeze, and share the
            // landing wait used by the other catches.
            case 41:	// 落下開始
                GKJumpOutFall();
                break;
            case 42:	// 接地
                GkJumpOutLand();
                break;
            case 43:	// 静止				*これはすぐに切れる。
                GkJumpOutFreez();
                break;
            case 44:	// 接地姿勢のまま、アクション待機
                GkJumpLandWait();
                break;
            case 50:	// ゴールキック 弱上キャッチ
                        // キャッチ移行時の処理
                GkCatchSoundSub();
                GKHandBall = gkPenaltyAreaCheck();
                GKKickRequest = false;
                PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                BallScr.SetBallTrapEffect();
                mPhase1++;
                break;
            case 51:
                GKJumpOutFall();
                break;
            case 52:
                GkJumpOutLand();
                break;
            case 53:
                GkJumpOutFreez();
                break;
            case 54:
                GkJumpLandWait();
                break;
            // Reached from the miss decisions in case 0; TrapTrapMiss runs its own sub-states on
            // mPhase2.
            case 100:	// シュートを外すハードトラップミスの場合の処理
                TrapTrapMiss();
                break;
            case 200:	// アクション：パスカット
                TrapActionSkill();
                break;
        }
    }


    // おなか胸らへんでボールをとめる。モーション ABへ移行
    void TrapTrapC() {
        // The body-trap state machine on mPhase2. State 0 does all setup once. States 1 and 2 wait
        // for the motion or for the Param.ballTrapResponse limit, and states 10 to 12 play the
        // three-part keeper drop. Possession is given with a third argument of 1.0, where
        // TrapTrapF passes 0.5.
        BallScript BallScr = PlMgrScr.GetPlBallScr();
        switch (mPhase2) {
            case 0:
                // mPhase2 is incremented before anything else, so any path that does not set it
                // later continues in state 1.
                mPhase2++;
                mTimer2 = 0.0f;
                // If the ball is already held, no trap animation or possession change happens.
                // CtrlPlCheck gets the first chance to redirect the player; otherwise the player
                // waits.
                if(PlMgrScr.IsBallKeepPlayer()) {
                    // 狙ってキックをした直後のキーパーの挙動。
                    // ボールをつかんでいる->つかんでないと制御の間に１フレームの空白が出来てしまう。
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                } else {
                    // キーパーとゴールキックは降ってきたボールをキャッチするとハンドをする
                    // それ以外は足でトラップしたことにする。
                    if (IsKeeper) {
                        // Any keeper that gets here records a real-condition event and earns one
                        // GK catch tech point, whichever branch follows.
                        GameMgrScr.SetRealCondition_Keeper(this, false);


                        int PlayerPointNo = GameMgrScr.GetTechPtsPlIndexNo(PlayerNo);

                        // TechPts キーパーのキャッチのポイント獲得
                        GameMgrScr.AddEventTechPts(PlayerTm, PLPTS.PTS_GK_CATCH, 1, PlayerPointNo);
                    }
                    // A keeper taking a ball last held by the other team plays a catch instead of
                    // a trap. After a high-speed action-skill shot it starts the three-part drop
                    // at Gka0370 and jumps to state 10; otherwise it plays Gka0300 and stays on
                    // state 1.
                    if (IsKeeper && (PlMgrScr.GetLastBallKeepTeam() != PlayerTm)) {
                        // 俊足＋枠外シュート限定アクションスキル  手前に落とす
                        if(PlMgrScr.BkInfo_IsHiSpeedActSklShoot()) {
                            // G_ka0370 左にズレ
                            SetAnimNo(ChrAnimNo.Gka0370, 1.0f);
                            mPhase2 = 10;
                        } else {
                            // G_ka0300 そのまま
                            SetAnimNo(ChrAnimNo.Gka0300, 1.0f);
                        }
                    } else {
                        // The reversed, normalised ballHitVec is the direction the player turns
                        // toward, and the one compared with the body heading to choose the slide
                        // side.
                        Vector3 PlChrDirXZNmlUnder = ballHitVec * -1.0f;
                        PlChrDirXZNmlUnder = PlChrDirXZNmlUnder.normalized;
                        // A negative RunInertiaPow means no running momentum, so the standing
                        // chest trap plays; the player turns toward the ball only when
                        // checkLineSimple returns true for the current position.
                        if (RunInertiaPow < 0) {
                            if (FieldScr.checkLineSimple(_transform.position, -1f)) DirRotByNmlVec(PlChrDirXZNmlUnder, 1.0f);
                            SetAnimNo(ChrAnimNo.PlTrapC, 1.0f);
                        } else {
                            // With momentum, state 2 is used so the player keeps running along
                            // RunInertiaVec through the slide trap.
                            mPhase2 = 2;
                            IsMoveRun = true;	// (通常は移動しないモーションだが)移動方向
                            // This turns the incoming ball direction into a 0-360 heading and
                            // subtracts the body's heading. A positive difference picks the right
                            // slide trap and anything else the left. Example: ball heading 90,
                            // body 30, difference +60, so the right slide. The difference is
                            // wrapped to -180..180, so a ball at 10 with the body at 350 gives +20
                            // and the right slide.
                            float bkAngleD = Mathf.Atan2(PlChrDirXZNmlUnder.x, PlChrDirXZNmlUnder.z) * Mathf.Rad2Deg;
                            if (bkAngleD < 0.0f) bkAngleD += 360.0f;
                            bkAngleD %= 360.0f;
                            bkAngleD = Mathf.DeltaAngle(PlChrDirAngYD, bkAngleD);
                            if (bkAngleD > 0.0f) {
                                SetAnimNo(ChrAnimNo.pla0530, 1.0f);		// 右ｽﾗｲﾄﾞﾄﾗｯﾌﾟ
                            } else {
                                SetAnimNo(ChrAnimNo.pla0531, 1.0f);		// 左ｽﾗｲﾄﾞﾄﾗｯﾌﾟ
                            }
                            // Field players start moving on this same frame. The keeper instead
                            // drops to state 1 (or 10) and stays in place, only turning toward the
                            // ball.
                            if (PlayerNo != 0) { // フィールドプレイヤーの動きを開始するために移動する
                                IsMoveRun = true;
                                DirRotByNmlVec(RunInertiaVec, 1.0f);
                                MvRun_MvPos(RunInertiaVec, RunInertiaPow, true);
                            } else {  // GK
                                      // ボールが上がらないキックでトラップをする。下キックループでGKに渡される事がある。
                                      // ２重トラップ扱い
                                mPhase2 = 1;
                                // めり込み補正だけ発動。落下点目がけて回転。
                                DirRotByNmlVec(PlChrDirXZNmlUnder, 1.0f);
                                if(PlMgrScr.BkInfo_IsHiSpeedActSklShoot()) {
                                    // G_ka0370 左にズレ
                                    SetAnimNo(ChrAnimNo.Gka0370, 1.0f);
                                    mPhase2 = 10;
                                } else {
                                    // G_ka0300 そのまま
                                    SetAnimNo(ChrAnimNo.Gka0300, 1.0f);
                                }
                            }
                        }
                        // The audience reaction fires only for team 0, and only inside the area
                        // IsPenaltyArea reports for PlayerTm.
                        if( FieldScr.IsPenaltyArea(PlayerTm, _transform.position) && PlayerTm == 0)
                            GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_DRIBBLE_ENEMYPENALTYAREA, this.gameObject);
                    }
                    // Possession, the trap sound and the trap effect are applied on every path
                    // where the ball was not already held, keeper catches included.
                    PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1.0f);
                    Singleton<SoundUtil>.I.CallSysSE_Trap();
                    BallScr.SetBallTrapEffect();
                }
                break;
            // State 1 ends on whichever comes first, the end of the motion or mTimer2 passing
            // Param.ballTrapResponse. CtrlPlCheck may then take over; otherwise the player waits.
            case 1:	// 移動中
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
            // State 2 uses the same exit test but keeps running along RunInertiaVec every frame,
            // including the frame on which it hands over to the wait phase.
            case 2:	// キャッチ時移動
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                IsMoveRun = true;
                DirRotByNmlVec(RunInertiaVec, 1.0f);
                MvRun_MvPos(RunInertiaVec, RunInertiaPow, true);
                break;
            // mTimer2 does not advance in this state and is still 0 from setup, so the limit in
            // state 11 counts only time spent in state 11. Example: with ballTrapResponse at 0.3,
            // the Gka0371 step ends 0.3 s after it starts unless its motion ends sooner.
            case 10:	// G_ka0370 終了待ち
                if (IsMotionEnd()) {
                    if (CtrlPlCheck()) break;
                    mPhase2++;
                    // G_ka0371 後に落ち
                    SetAnimNo(ChrAnimNo.Gka0371, 1.0f);
                }
                break;
            case 11:	// G_ka0371 時間待ち
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    mPhase2++;
                    // G_ka0372 後に上がり
                    SetAnimNo(ChrAnimNo.Gka0372, 1.0f);
                }
                break;
            // The final Gka0372 step ignores the time limit and waits only for its motion to end.
            case 12:
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd()) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }  // TrapTrapC_E

    // 足でボールをトラップする。モーション ABへ移行
    void TrapTrapF() {
        // The foot-trap counterpart of TrapTrapC, with the same state layout. Here keepers also go
        // through the standing or slide logic and earn no catch points. Possession is given with
        // 0.5 instead of 1.0, the audience check runs on every non-held path, and states 1 and 2
        // also end as soon as BallScr.IsBallGrnFloat returns true.
        BallScript BallScr = PlMgrScr.GetPlBallScr();

        switch (mPhase2) {
            case 0:
                mPhase2++;
                mTimer2 = 0.0f;
                if(PlMgrScr.IsBallKeepPlayer()) {
                    // 狙ってキックをした直後のキーパーの挙動。
                    // ボールをつかんでいる->つかんでないと制御の間に１フレームの空白が出来てしまう。
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                } else {
                    Vector3 PlChrDirXZNmlUnder = ballHitVec * -1.0f;
                    PlChrDirXZNmlUnder = PlChrDirXZNmlUnder.normalized;
                    // キーパーとゴールキックは降ってきたボールをキャッチするとハンドをする
                    // それ以外は足でトラップしたことにする。
                    if (RunInertiaPow < 0) {
                        if (FieldScr.checkLineSimple(_transform.position, -1f)) DirRotByNmlVec(PlChrDirXZNmlUnder, 1.0f);
                        // The standing trap uses PlTrapInsideL when there is no running momentum.
                        SetAnimNo(ChrAnimNo.PlTrapInsideL, 1.0f);
                    } else {
                        mPhase2 = 2;
                        // 簡易制御へ
                        float bkAngleD = Mathf.Atan2(PlChrDirXZNmlUnder.x, PlChrDirXZNmlUnder.z) * Mathf.Rad2Deg;
                        if (bkAngleD < 0.0f) bkAngleD += 360.0f;
                        bkAngleD %= 360.0f;
                        bkAngleD = Mathf.DeltaAngle(PlChrDirAngYD, bkAngleD);
                        if (bkAngleD > 0.0f) {
                            SetAnimNo(ChrAnimNo.pla0532, 1.0f);	// 右ｽﾗｲﾄﾞﾄﾗｯﾌﾟ
                        } else {
                            SetAnimNo(ChrAnimNo.pla0533, 1.0f);	// 左ｽﾗｲﾄﾞﾄﾗｯﾌﾟ
                        }
                        if (PlayerNo != 0) { // フィールドプレイヤーの動きを開始するために移動する
                            IsMoveRun = true;
                            DirRotByNmlVec(RunInertiaVec, 1.0f);
                            MvRun_MvPos(RunInertiaVec, RunInertiaPow, true);
                        } else {  // GK
                            // A keeper is switched to state 1 (or 10) and does not run; its drop
                            // sequence matches the one in the body trap.
                            mPhase2 = 1;
                            // めり込み補正だけ発動。落下点目がけて回転。
                            DirRotByNmlVec(PlChrDirXZNmlUnder, 1.0f);
                            if (PlMgrScr.BkInfo_IsHiSpeedActSklShoot()) {
                                // G_ka0370 左にズレ
                                SetAnimNo(ChrAnimNo.Gka0370, 1.0f);
                                mPhase2 = 10;
                            } else {
                                // G_ka0300 そのまま
                                SetAnimNo(ChrAnimNo.Gka0300, 1.0f);	
                            }
                        }
                    }
                    PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 0.5f);
                    Singleton<SoundUtil>.I.CallSysSE_Trap();
                    BallScr.SetBallTrapEffect();
                    if( FieldScr.IsPenaltyArea(PlayerTm, _transform.position) && PlayerTm == 0)
                        GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_DRIBBLE_ENEMYPENALTYAREA, this.gameObject);
                }
                break;
            case 1:	// 移動中
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                // Besides the motion end and the time limit, the foot trap ends as soon as
                // IsBallGrnFloat reports true.
                if(BallScr.IsBallGrnFloat() || IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
            case 2:	// キャッチ時移動
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if(BallScr.IsBallGrnFloat() || IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                IsMoveRun = true;
                DirRotByNmlVec(RunInertiaVec, 1.0f);
                MvRun_MvPos(RunInertiaVec, RunInertiaPow, true);
                break;
            case 10:	// G_ka0370 終了待ち
                if (IsMotionEnd()) {
                    if (CtrlPlCheck()) break;
                    mPhase2++;
                    // G_ka0371 後に落ち
                    SetAnimNo(ChrAnimNo.Gka0371, 1.0f);
                }
                break;
            case 11:	// G_ka0371 時間待ち
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd() || mTimer2 > Param.ballTrapResponse) {
                    if (CtrlPlCheck()) break;
                    mPhase2++;
                    // G_ka0372 後に上がり
                    SetAnimNo(ChrAnimNo.Gka0372, 1.0f);
                }
                break;
            case 12:
                mTimer2 += Singleton<TimeManager>.I.DeltaTime3D;
                if (IsMotionEnd()) {
                    if (CtrlPlCheck()) break;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }  // TrapTrapF_E

    // トラップに失敗する。ボールはランダムなところに飛ぶ。弾くモーション
    void TrapTrapMiss() {
        // A failed reception. State 0 runs once: it plays the trap motion, shows the kick-miss
        // effect and knocks the ball loose. State 1 returns the player to waiting when the motion
        // ends. Possession is never given here.
        BallScript BallScr = PlMgrScr.GetPlBallScr();
        switch (mPhase2) {
            case 0:
                mPhase2++;
                mTimer2 = 0.0f;
                SetAnimNo(ChrAnimNo.PlTrapInsideL, 1.0f);
                PlMgrScr.SetPlEffect_KickMiss(PlayerTm, PlayerNo);
                // The loose ball goes out at a random angle from -60 to +60 degrees around the
                // player's facing.
                Vector3 ShootVec = Quaternion.Euler(0, UnityEngine.Random.Range(-60f, 60f), 0) * PlChrDirXZNml;
                // The rotation is about the Y axis, applied to PlChrDirXZNml. Example: facing +z
                // with a roll of 30 gives about (0.5, 0, 0.87).
                KickLooseBall(ShootVec);
                break;
            case 1:
                if (IsMotionEnd()) {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }

    // 相手のアクションスキルを弾くパターン
    void TrapActionSkill() {
        // The pass-cut reaction to an opposing action skill, stepped on mPhase2 with mTimer2 as a
        // countdown. It sets up the facing and the lunge, may run a skill demo, then passes
        // through three timed windows that move the player and end in the wait phase.
        switch (mPhase2) {
            case 0:
                mPhase2++;
                // Setting mTimer2 to 0 makes state 1 go below zero on its first frame, so the demo
                // decision comes one frame after setup.
                mTimer2 = 0.0f;
                BallScript BallScr = PlMgrScr.GetPlBallScr();
                // キックした相手に向きを合わせる
                Vector3 bkActVec = (BallScr._transform.position - _transform.position).normalized;
                DirRotByNmlVec(bkActVec, 1.0f);

                // パスカットを実行
                mVec2 = ToIBallDirXZNml * PASSCUT_SPEED;
                // The cut animation side depends only on the sign of the ball's x: left for
                // negative x, right otherwise.
                if(BallScr._transform.position.x < 0) {
                    SetAnimNo(ChrAnimNo.PlPassCutL, 1.0f);
                }else {
                    SetAnimNo(ChrAnimNo.PlPassCutR, 1.0f);
                }
                break;

            case 1:
                mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer2 < 0) {
                    mPhase2++;
                    // The demo starts only if action skills are enabled. Team 0 holds it for 0.3
                    // seconds and team 1 for none, but both pass through state 2, which turns it
                    // off.
                    if (PlMgrScr.IsActSklEnable()) {
                        mTimer2 = 0.3f;
                        if (PlayerTm == 1) mTimer2 = 0.0f;
                        // デモ実行
                        GameMgrScr.ActSklActON(invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
                        IsActSklDemoOn = true;
                    } else {
                        mTimer2 = 0.0f;
                    }
                }
                break;
            case 2:
                // The demo countdown uses RealTimeSpan and stops while the game is paused. Losing
                // IsActSklEnable forces it to end on this frame.
                if (!GameMgrScr.IsGamePause()) {
                    mTimer2 -= Singleton<TimeManager>.I.RealTimeSpan;
                    // アクションスキルのデモ解除不能状態に移行した時の処理
                    if (!PlMgrScr.IsActSklEnable()) {
                        mTimer2 = -1.0f;
                    }
                    if (mTimer2 < 0) {
                        mPhase2++;
                        // After the demo come three windows: 0.06 s or animation action 3, then
                        // 0.13 s or action 1 while the player moves, then 0.17 s or the motion
                        // end.
                        mTimer2 = 0.06f;
                        GameMgrScr.ActSklActOFF(PlayerTm);
                        IsActSklDemoOn = false;
                    }
                }
                break;
            case 3:
                mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer2 < 0 || mAnim.IsActionActive(3)) {
                    mTimer2 = 0.13f;
                    mPhase2++;
                }
                break;
            case 4:
                mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer2 < 0 || mAnim.IsActionActive(1)) {
                    mTimer2 = 0.17f;
                    mPhase2++;
                }
                // The player moves by mVec2 each frame, and the speed is then multiplied by
                // PASSCUT_SPEED_D, so the lunge decays geometrically. With a factor of 0.9, for
                // example, about 0.81 of the speed is left after two frames.
                _transform.position += (mVec2 * Singleton<TimeManager>.I.DeltaTime3D);
                mVec2 *= PASSCUT_SPEED_D;
                break;
            case 5:
                mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                if (mTimer2 < 0 || IsMotionEnd()) {
                    mTimer2 = 0.0f;
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    // The action effect is cleared only when the phase is left through this state.
                    actionEffectOFF();
                }
                break;
        }
    }

    /// <summary>
    /// Kick-off. It waits for PlInGame, then either waits for PlKickOffKickCheck (team 0 with
    /// PlEnemyFlag) or kicks by itself after 0.5 s. State 2 runs the kick until KickPhaseSub
    /// reports completion.
    /// </summary>
    void Ph0_KickOff() {
        switch (mPhase1) {
            case 0:
                // The kick-miss effect is cleared on every frame spent waiting for PlInGame.
                PlMgrScr.SetPlEffect_KickMissOff(PlayerTm, PlayerNo);
                if (PlInGame) {
                    mPhase1++;
                    mTimer1 = 0.5f;
                }
                break;
            case 1:
                // Unlike the other set plays, other players do not check IsCpuPlSetKickOK here;
                // they kick as soon as the 0.5 s runs out.
                if (PlayerTm == 0 && PlEnemyFlag) {
                    if (PlKickOffKickCheck()) {
                        mPhase1++;
                    }
                } else {
                    mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if(mTimer1 < 0) {
                        mPhase1++;
                        KickOffKickON();
                    }
                }
                break;
            case 2:
                if(KickPhaseSub()) PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                break;
        }
    }

    /// <summary>
    /// スローイン
    /// </summary>
    void Ph0_ThrowIn() {
        // Throw-in. State 0 turns the thrower toward the field, state 1 waits for the throw
        // decision, state 2 runs the throw and state 3 waits for the set play to finish.
        BallScript BallScr = PlMgrScr.GetPlBallScr();
        switch (mPhase1) {
            case 0:
                mPhase1++;
                SetAnimNo(ChrAnimNo.PlThrowInWait, 1.0f);
                Vector3 PlChrDirXZNml = Vector3.left;
                // The thrower faces +x when the ball is on the negative-x side and -x otherwise,
                // so always toward x = 0.
                if (BallScr._transform.position.x < 0) PlChrDirXZNml = Vector3.right;
                DirRotByNmlVec(PlChrDirXZNml, 1.0f);
                break;
            case 1:
                if (PlayerTm == 0 && PlEnemyFlag) {
                    if (PlInGame && PlThrowInCheck()) {
                        mPhase1++;
                    }else {	// スローイン中もプレイヤー調整を変更できるように
                        // Until the throw starts, touch input above RUN_POW_MIN turns the thrower.
                        // LimDirXzNml keeps the turn within 80 degrees either side of the inward
                        // direction, and the touch vector's y becomes the map's z.
                        PuniStatusData PunSt = PlMgrScr.GetPuniStatus();
                        if (PunSt.IsTchOn) {
                            if (PunSt.TchNmlPow > RUN_POW_MIN) {
                                Vector3 PuniDirMap = new Vector3(PunSt.TchNmlVec.x, 0, PunSt.TchNmlVec.y);
                                if (BallScr._transform.position.x > 0) {
                                    PuniDirMap = LimDirXzNml(Vector3.left, -80, 80, PuniDirMap);
                                } else {
                                    PuniDirMap = LimDirXzNml(Vector3.right, -80, 80, PuniDirMap);
                                }
                                DirRotByNmlVec(PuniDirMap, 0.5f);							
                            }
                        }
                    }
                } else if(GameMgrScr.IsCpuPlSetKickOK() && PlInGame) {
                    // 相手のスローインを実行
                    mPhase1++;
                    GameMgrScr.MtcSetPlayChgForceOffByPlayer();	// ボールを保持しているCpuなのでチェンジ禁止
                    // aiTrowInDirSet picks the direction and starts the throw itself, so state 2
                    // can follow directly.
                    aiTrowInDirSet();
                }
                break;
            case 2:
                if(KickPhaseSub()) mPhase1++;
                break;
            case 3:     // セットプレイセットアップ終了待ち
                // isSetplayOwn is polled every frame; the player stays here until it becomes
                // false.
                if (!isSetplayOwn) {
                    PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }  // Ph0_ThrowIn_E

    // プレイヤーのスローイン接続用のAI方向決めメソッド
    void aiTrowInDirSet() {
        // Picks a throw direction from the player's row, gridPos.z. Rows 0 and 2, and row 1 in a
        // match game, try ThrowInAngleSet first; rows 3 and 4, and row 1 outside a match game, use
        // fixed headings. Headings take 0 as +z and 90 as +x, since the sine feeds x and the
        // cosine z.
        Vector3 PlChrDirXZNml = new Vector3(1f, 0f, 1f);
        float bkAngleD = 0;
        bool jumpThrowingFlag = false;
        bool infiniteComboFlag = false;
        bool isPassCutWait  = false;
        Vector3 NowPosStateOfPlayer = new Vector3();
        
        // スローイン側のプレイヤーがフィールド外に出ていたら補正をかける
        NowPosStateOfPlayer = this._transform.position;
        if (NowPosStateOfPlayer.x > FieldScr.ptcWIDTH_H) {
            NowPosStateOfPlayer.x = FieldScr.ptcWIDTH_H - 1f;
        } else if (NowPosStateOfPlayer.x < -FieldScr.ptcWIDTH_H) {
            NowPosStateOfPlayer.x = -FieldScr.ptcWIDTH_H + 1f;
        }
        if (NowPosStateOfPlayer.z > FieldScr.ptcHEIGHT_H) {
            NowPosStateOfPlayer.z = FieldScr.ptcHEIGHT_H - 1f;
        } else if (NowPosStateOfPlayer.z < - FieldScr.ptcHEIGHT_H) {
            NowPosStateOfPlayer.z = - FieldScr.ptcHEIGHT_H + 1f;
        }

        // A gridPos.z outside 0..4 leaves the heading at 0 with both flags false, so the throw
        // goes straight along +z with no spread and infiniteComboFlag false.
        switch (gridPos.z) {
            // DF前
            case 0:
                jumpThrowingFlag = false;
                infiniteComboFlag = true;
                
                // ThrowInAngleSet already starts the throw when it finds a teammate. That is why
                // isPassCutWait is set and the final ThrowInON below is skipped; a negative result
                // means no throw has happened yet.
                bkAngleD = ThrowInAngleSet(); // 味方に対してスローイン
                isPassCutWait = true;
                if (bkAngleD < 0f) { //味方がいなくて、処理的に行けなかったら
                    isPassCutWait = false;
                    // The fallback heading 90 gives (1, 0, 0) and 270 gives (-1, 0, 0), so the
                    // throw goes across toward x = 0 with no z component.
                    bkAngleD = _transform.position.x < 0f ? 90f : 270f; // 斜め前に投げる
                }
                break;
            // SB
            case 1:
                jumpThrowingFlag = true;
                infiniteComboFlag = true;

                if (GameMgrScr.IsMatchGame()) {
                    bkAngleD = ThrowInAngleSet(); // 味方に対してスローイン
                    isPassCutWait = true;
                    if (bkAngleD < 0f) {
                        isPassCutWait = false;
                        if (_transform.position.x < 0f) {
                            // In the match fallback, team 0's headings of 60 and 300 lean toward
                            // +z and team 1's 120 and 240 toward -z; heading 60 gives about (0.87,
                            // 0, 0.5).
                            bkAngleD = PlayerTm == 0 ? 60f : 120f;
                        } else {
                            bkAngleD = PlayerTm == 0 ? 300f : 240f;
                        }
                    }
                } else {
                    // In the non-match headings, 100 gives about (0.98, 0, -0.17), so team 0
                    // throws almost straight across, slightly toward -z.
                    if (_transform.position.x < 0f) { //盤面左
                        bkAngleD = PlayerTm == 0 ? 100f : 70f;
                    } else { //盤面右
                        bkAngleD = PlayerTm == 0 ? 250f : 290f;
                    }
                }
                break;
            // CB
            case 2:
                jumpThrowingFlag = true;
                infiniteComboFlag = true;
                
                bkAngleD = ThrowInAngleSet(); // 味方に対してスローイン
                isPassCutWait = true;
                if (bkAngleD < 0f) {
                    isPassCutWait = false;
                    if (_transform.position.x < 0f) { //盤面左
                        // The CB fallback heading of 75 gives about (0.97, 0, 0.26).
                        bkAngleD = PlayerTm == 0 ? 75f : 105f;
                    } else { //盤面右
                        bkAngleD = PlayerTm == 0 ? 285f : 255f;
                    }
                }
                break;

            // DH
            case 3:
                jumpThrowingFlag = true;
                infiniteComboFlag = true;
                // チームの場所による相手ゴール方向を設定
                if (_transform.position.x < 0f) {
                    // Rows 3 and 4 never look for a teammate. DH uses the 45-degree set, where 45
                    // gives about (0.71, 0, 0.71).
                    bkAngleD = PlayerTm == 0 ? 45f : 135;
                } else {
                    bkAngleD = PlayerTm == 0 ? 315f : 225f;
                }
                break;
            // MH
            case 4:
                jumpThrowingFlag = true;
                infiniteComboFlag = true;
                // チームの場所による相手ゴール方向を設定
                if (_transform.position.x < 0f) {
                    // MH uses flatter headings toward the end lines; 20 gives about (0.34, 0,
                    // 0.94).
                    bkAngleD = PlayerTm == 0 ? (20f) : 160f;
                } else {
                    bkAngleD = PlayerTm == 0 ? 340f : 200f;
                }
                break;
        }
        // The final throw runs only when no teammate throw was made. Jump-throw rows add up to 15
        // degrees of random spread either way, so 45 can become anything from 30 to 60.
        if (!isPassCutWait) {
            if (jumpThrowingFlag) {
                bkAngleD += UnityEngine.Random.Range(-15.0f, 15.0f);
            }

            PlChrDirXZNml.x = UnityEngine.Mathf.Sin(bkAngleD * Mathf.Deg2Rad);
            PlChrDirXZNml.z = UnityEngine.Mathf.Cos(bkAngleD * Mathf.Deg2Rad);

            ThrowInON(PlChrDirXZNml, infiniteComboFlag, false, -1f);
        }
    }

    // ポジションに対してスローインをする方向を設定 味方がいなかったら-1を返す
    private float ThrowInAngleSet() {
        // Scores field teammates for a targeted throw-in. If one wins, it starts ThrowInON toward
        // that teammate and returns the 0-360 heading; otherwise it returns -1 without throwing. A
        // candidate must be more than 6 and less than 20 units away and scores 10, minus one for
        // each opponent within 3 units of it.
        float pass_angleD = -1f;
        Vector3 PlChrDirXZNml = Vector3.zero;
        bool infiniteComboFlag = false;
        // スローインをする方向をむく味方がいる場所を探す
        bool[] check_flag  = new bool[PlayerManagerScript.TEAM_PLAYER_NUM];
        int[] check_point  = new int[PlayerManagerScript.TEAM_PLAYER_NUM];

        for (int plno = 1; plno < PlayerManagerScript.TEAM_PLAYER_NUM; ++plno) {// キーパーは除く
            check_flag[plno] = false;
            check_point[plno] = 0;
            if (PlayerNo != plno) { //自分以外でポイントを考える
                PlayerScript PlScr = PlMgrScr.GetPlayerScr(PlayerTm, plno);
                if (PlScr != null) {
                    // Distances come from this player's ToOPlDistXZ table, indexed by team and
                    // player number.
                    if ((ToOPlDistXZ[PlayerTm, plno] > 6f) // 近すぎる味方は対象外
                        && (ToOPlDistXZ[PlayerTm, plno] < 20f) // 一定距離以内
                        ) {
                        // 気になる味方を発見
                        check_flag[plno] = true;
                        check_point[plno] += 10;
                    }
                }
            }
        }

        // 気になる味方の周囲に他の味方がいるかを判定
        for (int plno = 1; plno < PlayerManagerScript.TEAM_PLAYER_NUM; ++plno) {
            if (check_flag[plno]) {
                PlayerScript CheckPlScr = PlMgrScr.GetPlayerScr(PlayerTm, plno);
                for (int other_plno = 1; other_plno < PlayerManagerScript.TEAM_PLAYER_NUM; ++other_plno) {
                    // Opponent nearness is read from the candidate's own ToOPlDistXZ for TargetTm,
                    // counting opposing indexes from 1 up, so their keeper is not counted.
                    if (CheckPlScr.ToOPlDistXZ[TargetTm, other_plno] < 3.0f) {
                        --check_point[plno];// 近くに相手がいると減点
                    }
                }
            }
        }

        // 一番高い位置にいる人を向く
        int point = 0;
        int plyno = -1;
        // Scans indexes 10 down to 1 with a strict greater-than, so among tied scores the highest
        // index wins. Because point starts at 0, a candidate whose score fell to 0 or below is
        // never chosen. Example: candidate 7 at 9 points and candidate 4 at 10 points picks 4.
        for (int check_plno = 10; check_plno > 0; --check_plno) {// GKは除く
            if (check_flag[check_plno]) {
                if (point < check_point[check_plno]) {
                    point = check_point[check_plno];
                    plyno = check_plno;
                }
            }
        }

        // When a target exists, a distance over 12 units sets infiniteComboFlag for the throw.
        if(plyno != -1) {
            // ポイントが一番高いプレイヤーが味方がいた場合
            if (ToOPlDistXZ[PlayerTm, plyno] > 12f) {
                //	遠い味方にはキック移動
                infiniteComboFlag = true;
            }
            Vector3 NowPosStateOfPassTarget = ToOPlDirXZNml[PlayerTm, plyno];
            // The heading is taken from the stored direction to the teammate; (0.6, 0, 0.8) gives
            // atan2(0.6, 0.8), about 36.9 degrees.
            pass_angleD = Mathf.Atan2(NowPosStateOfPassTarget.x, NowPosStateOfPassTarget.z) * Mathf.Rad2Deg;
            if (pass_angleD < 0.0f) pass_angleD += 360.0f;
            pass_angleD %= 360.0f;

            // A full 10 means no opponent is near the target. Any lower score shifts the aim by 10
            // degrees to a random side, so 36.9 becomes 46.9 or 26.9, wrapped back into 0..360.
            if (point != 10) { // 最大値以外ならパスの角度を少し広げる
                pass_angleD += UnityEngine.Random.Range(0.00f, 1.00f) < 0.5f ? +10.0f : -10.0f;
                if (pass_angleD < 0.0f) pass_angleD += 360.0f;
                pass_angleD %= 360.0f;
            }

            PlChrDirXZNml.x = UnityEngine.Mathf.Sin(pass_angleD * Mathf.Deg2Rad);
            PlChrDirXZNml.z = UnityEngine.Mathf.Cos(pass_angleD * Mathf.Deg2Rad);
            ThrowInON(PlChrDirXZNml, infiniteComboFlag, false, -1f);
        }
        // The returned heading includes any 10-degree shift, so the caller sees the direction
        // actually thrown.
        return pass_angleD;
    }


    /// <summary>
    /// Penalty kick. State 0 sets KickOutFlag and idles until PlInGame. State 1 waits for
    /// PlPenaltyKickCheck or, for other players, 0.5 s of IsCpuPlSetKickOK before shooting. State 2
    /// runs the kick until DushKickPhaseSub_PK completes.
    /// </summary>
    void Ph0_PenaltyKick() {
        switch (mPhase1) {
            case 0:
                KickOutFlag = true;
                if (PlInGame) {
                    mPhase1++;
                    mTimer1 = 0.5f;
                } else {
                    SetAnimNo(ChrAnimNo.PlIdle, 1.0f);
                }
                break;
            case 1:
                if (PlayerTm == 0 && PlEnemyFlag) {
                    if (PlPenaltyKickCheck()) {
                        mPhase1++;
                    }
                } else if (GameMgrScr.IsCpuPlSetKickOK()) {
                    // The 0.5 s countdown runs only while IsCpuPlSetKickOK holds, and the timer
                    // goes back to 0.5 whenever it does not, so the wait must be unbroken.
                    mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (mTimer1 < 0) {
                        mPhase1++;
                        GameMgrScr.MtcSetPlayChgForceOffByPlayer();	// ボールを保持しているCpuなのでチェンジ禁止
                                                                    // とりあえず、適当にけります
                                                                    // GK移動ONならゴール中央  GK移動OFFなら-5～5
                        float ShootX = ((PlayerTm == 0) ? GOAL_LINE : -(GOAL_LINE));
                        // The target is a random x in -5..5 at z = +GOAL_LINE for team 0 and
                        // -GOAL_LINE for team 1; ShootVec then becomes the unit vector from the
                        // kicker to it.
                        Vector3 ShootVec = new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, ShootX);
                        ShootVec = (ShootVec - _transform.position).normalized;
                        // gkCtrlOn is a 50 percent coin flip.
                        bool gkCtrlOn = ((UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f) ? true : false);

                        // IsActionSkillPenaltyKick takes ShootVec by reference, so the vector
                        // passed on may differ from the one just computed; its result chooses the
                        // forced-shot variant.
                        if (IsActionSkillPenaltyKick(ref ShootVec)) { // 強制的にシュート
                            PenaltyKickON(ShootVec, gkCtrlOn, true);
                        } else {
                            PenaltyKickON(ShootVec, gkCtrlOn, false);
                        }
                    }
                }else {
                    mTimer1 = 0.5f;
                }
                break;
            case 2:
                if(DushKickPhaseSub_PK()) PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                break;
        }
    }  // Ph0_PenaltyKick_E


    /// <summary>
    /// Free kick with two paths chosen by specialFKFlag. The normal path faces the ball while
    /// waiting, and the special path sets its motion first. Both show a skill hint when
    /// actionSkillFKTapCheck2(false) allows it, hide it once the kick is decided, and let other
    /// players kick after 2.5 s of unbroken IsCpuPlSetKickOK.
    /// </summary>
    void Ph0_FreeKick() {
        BallScript BallScr = PlMgrScr.GetPlBallScr();
        if (!specialFKFlag) {
            switch (mPhase1) {
                case 0:
                    // State 0 repeats until PlInGame, so the turn toward the ball is refreshed
                    // every frame until then.
                    KickOutFlag = true;
                    // ボールの方を向く
                    DirRotByTargetPos(BallScr._transform.position, 1.0f);
                    // チェンジ分の遅延を加える
                    if (PlInGame) {
                        mPhase1++;
                        // mPhase2 is reset to 0 before the kick states run.
                        mPhase2 = 0;
                        mTimer1 = 2.5f;
                        if (actionSkillFKTapCheck2(false)) {
                            GameMgrScr.SkillHintOn(this);
                        }
                    }
                    break;
                case 1:
                    if (PlayerTm == 0 && PlEnemyFlag) {
                        if (PlFreeKickCheck()) {
                            mPhase1++;
                            GameMgrScr.SkillHintOff();
                        }
                    } else if (GameMgrScr.IsCpuPlSetKickOK()) {
                        mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                        if (mTimer1 < 0) {
                            mPhase1++;
                            GameMgrScr.MtcSetPlayChgForceOffByPlayer();

                            // shootXSet gives the target x. The target lies on the end line at z =
                            // +ptcHEIGHT_H for team 0 and -ptcHEIGHT_H for team 1, and ShootVec is
                            // the unit vector to it.
                            float ShootX = shootXSet();
                            Vector3 ShootTarget = (PlayerTm == 0) ? (new Vector3(ShootX, 0, FieldScr.ptcHEIGHT_H)) : (new Vector3(ShootX, 0, -FieldScr.ptcHEIGHT_H));
                            Vector3 ShootVec = (ShootTarget - _transform.position).normalized;
                            var angle = UnityEngine.Random.Range(0.0f, 1.0f);
                            bool hbxctcCtrlOn = true;
                            if (PlayerTm == 0) {  // 味方側
                                if (_transform.position.z > 0 && angle > 0.5f) {
                                    hbxctcCtrlOn = true;
                                }
                            } else {
                                if (_transform.position.z < 0 && angle > 0.5f) {
                                    hbxctcCtrlOn = true;
                                }
                            }

                            // With the action skill, FreeKickON gets the target point raised to
                            // height 3, not a direction, plus the skill flags. Otherwise the plain
                            // direction shot is used when freeKickCAreaSet returns false. When it
                            // returns true, this method makes no FreeKickON call, yet mPhase1 has
                            // already advanced.
                            if (actionSkillFKTapCheck2(true)) {
                                ShootTarget.y = 3;
                                GameMgrScr.SkillHintOff();
                                FreeKickON(ShootTarget, false, true, -1.0f, true, true);
                            } else if (!freeKickCAreaSet()) {
                                GameMgrScr.SkillHintOff();
                                FreeKickON(ShootVec, hbxctcCtrlOn, false, -1.0f, false, false);
                            }
                        }
                    } else {
                        mTimer1 = 2.5f;
                    }
                    break;
                case 2:
                    if (DushKickPhaseSub()) PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    break;
            }
        } else {
            switch (mPhase1) {
                case 0:
                    // The special path moves on at once, so the motion set and the hint check run
                    // exactly once, before state 1 checks PlInGame.
                    mPhase1++;
                    KickOutFlag = true;
                    specialFKMotionSet();
                    if (actionSkillFKTapCheck2(false)) {
                        GameMgrScr.SkillHintOn(this);
                    }
                    break;
                case 1:
                    if (PlInGame) {
                        mPhase1++;
                        mTimer1 = 2.5f;
                    }
                    break;
                case 2:
                    if (PlayerTm == 0 && PlEnemyFlag) {
                        if (PlFreeKickCheck()) {
                            mPhase1++;
                            mPhase2 = 0;
                            GameMgrScr.SkillHintOff();
                        }
                    } else if (GameMgrScr.IsCpuPlSetKickOK()) {
                        mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                        if (mTimer1 < 0) {
                            mPhase1++;
                            float ShootX = shootXSet();
                            // The special kick for other players always targets the end line at
                            // height 3 with the skill flags; this path has no plain shot.
                            Vector3 ShootVec = (PlayerTm == 0) ? (new Vector3(ShootX, 3, FieldScr.ptcHEIGHT_H)) : (new Vector3(ShootX, 3, -FieldScr.ptcHEIGHT_H));
                            FreeKickON(ShootVec, false, true, -1.0f, true, true);
                            GameMgrScr.SkillHintOff();
                        }
                    } else {
                        mTimer1 = 2.5f;
                    }
                    break;
                case 3:
                    // スペシャルFKだとスウイートアウト制御を終了
                    if (DushKickPhaseSub()) {
                        // Only the special path clears sweatOutDisable, once the kick finishes.
                        sweatOutDisable = false;
                        PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    }
                    break;
            }
        }
    }  // Ph0_FreeKick_E
}
