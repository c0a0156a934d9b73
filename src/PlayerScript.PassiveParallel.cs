/*
 * Advances a player's six passive skill slots by one frame and ends active skills whose conditions
 * have lapsed. The slot index i links passiveStatus, passiveInterval, passiveTimer,
 * passiveNowTimer, passivePhase and the skill id in Param.passiveSkill. INTERVAL slots count down
 * to WAIT. INVOCATION slots tick their timers, then a switch on the skill id runs that skill's end
 * test; when it passes, the slot usually clears buffered parameters with EndPassiveParamBufData,
 * moves to INTERVAL and loads its cooldown with passiveIntervalTimeSet. Some branches also set the
 * player's phase, start a slide, or add to team values on PlMgrScr, and the result tells whether
 * any slot was in INVOCATION.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour {
    //--------------------------------
    // パッシブのパラメーター事前に演算して次フレーム処理へ渡す処理

    /**
     * [パッシブ専用] 事前演算(並列)
     * パッシブ処理を呼び分ける
     *
     * 呼び出し方
     * パッシブ処理が起動中なら処理をさせる。
     */
    private bool passiveParallelCheck() {
        // Only the INVOCATION branch sets this flag. When mPhase0 is outside the five phases
        // tested next, the method returns the still-false flag at once. No interval, timer or end
        // test advances for any slot in that frame, so while the player is in, for example,
        // PLM_SLIDING, every slot's timers stand still.
        bool			passiveActiveFlag = false;

        // フェーズが対象外時は何もしない
        if (    mPhase0 != PlMovePhase.PLM_CONTROL
            &&    mPhase0 != PlMovePhase.PLM_RUN
            &&    mPhase0 != PlMovePhase.PLM_GK_GUARD
            &&    mPhase0 != PlMovePhase.PLM_TIME_WAIT
            &&    mPhase0 != PlMovePhase.PLM_PASSIVE
        ) {
            // パッシブ処理中は再度呼んではいけない。
            return passiveActiveFlag;
        }

        // 必要ならば、スクリプトを取得する
        BallScript	iBallScr = PlMgrScr.GetPlBallScr();

        // 全てのパッシブスキル分回す
        for ( int i = 0 ; i < 6 ; i++ ) {
            // 現在の状態により変化
            switch( passiveStatus[i] ) {
            // 待機中（現在は使っていない）
            case PASSIVE_STATUS.WAIT :
                // WAIT slots are left untouched. Nothing in this method moves a slot from WAIT to
                // INVOCATION, so a waiting slot keeps its status through the whole call.
                break;

            // インターバル
            case PASSIVE_STATUS.INTERVAL :
                // インターバルのカウントダウン
                passiveInterval[i] -= TimeManager.I.DeltaTime3D;
                // 終了したら待機状態へ
                if ( passiveInterval[i] < 0.0f ) {
                    // The test is strictly below zero. With 0.5 left and a DeltaTime3D of 0.25,
                    // the value reads 0.25, then exactly 0.0, and the slot switches to WAIT only
                    // on the third frame, at -0.25.
                    passiveStatus[i]	 = PASSIVE_STATUS.WAIT;
                    // Clamping to zero keeps an overshoot such as -0.25 from staying in
                    // passiveInterval after the slot is back in WAIT.
                    passiveInterval[i] = 0.0f;
                }
                break;

            // 発動中
            case PASSIVE_STATUS.INVOCATION :
                // The flag is raised before any end test runs. A skill that ends during this same
                // call still makes the method return true. Slots in SPECIAL or ALWAYS never raise
                // it.
                passiveActiveFlag = true;

                // タイマー演算
                passiveTimer[i]	 -= TimeManager.I.DeltaTime3D;
                // passiveTimer counts the remaining time down and passiveNowTimer counts the
                // elapsed time up, both by the same frame step. Both change before any end test
                // reads them, so a test of passiveTimer[i] < 0.0f already sees this frame's
                // decrement.
                passiveNowTimer[i] += TimeManager.I.DeltaTime3D;

                {
                    // def: 1	No Limit（条件なし）		[n t f f f f ]
                    // def: 2	Keep End（キープ状態）		[n t f f f f ]
                    // def: 3	Offside End（オフサイド )	[n t f f f t ]
                    // def: 4	Attack Preserve（攻撃保持)	[n t f f f t ]
                    // 攻撃開始か攻撃が終了した場合に、終了
                    switch( Param.passiveSkill[ i ] ) {
                    // 誘導
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // Skills 1 to 4 end when GetOffenceTeamNo returns PlayerTm or the timer
                        // goes negative. The end steps come in a fixed order: clear buffer slot 0
                        // for this index, set INTERVAL, then load the cooldown, so the INTERVAL
                        // branch counts the cooldown down from the next call on.
                        if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            // This break only leaves the skill-id switch early. It has the same
                            // effect as the break after the if.
                            break;
                        }
                        break;


                    // 前に飛び出す
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        // ゴールキック時に途中でドリブルしたらおしまい
                        if ( passiveGKBallChaseEndCheck( i ) ) {
                            EndPassiveParamBufData( i ,0);
                            passiveStatus[ i ] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);

                            // セット中フェーズへ復帰
                            if ( !PlEnemyFlag
                                || mPhase0 != PlMovePhase.PLM_CONTROL
                            ) {
                                // The phase is reset to WAIT unless the player both has
                                // PlEnemyFlag set and is in PLM_CONTROL. A player without
                                // PlEnemyFlag who is in PLM_CONTROL still drops to WAIT, and so
                                // does a PlEnemyFlag player in PLM_RUN.
                                PlSetPhase( PlMovePhase.PLM_WAIT );
                            }
                        }
                        break;

                    // 前に飛び出す
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        // 攻撃開始時に終了する
                        if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || passiveRunEndCheck()
                            || passiveTimer[i] < 0.0f
                        ) {
                            // Skills 9 to 12 end when PlayerTm is the offence team, when
                            // passiveRunEndCheck holds, or on timeout. They also zero
                            // passivePressingFlag, as the endings for 13-20, 25-28, 149-152 and
                            // 207-210 do.
                            passivePressingFlag = 0;
                                            EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // スイーパー
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                        // スライディング以外
                        if ( mPhase0 != PlMovePhase.PLM_SLIDING ) {
                            // Skills 13 to 16 do two things on each frame before their end test: a
                            // run back to a retreat line and, near their own end, a sliding block.
                            // Only z of this target is overwritten below; x and y keep the values
                            // of VECTOR3_ZERO.
                            Vector3	iPos = VECTOR3_ZERO;
                            // 引いたラインに到着したら
                            if ( passiveSweeperCheck() ) {
                                // 現在のリトリートラインに移動
                                iPos.z = ( PlayerTm == 0 ) ? -47.0f : 47.0f;
                                // This writes buffer slot 1 rather than 0 while the run goes to
                                // the z = -47 line for team 0 or the z = 47 line for team 1. The
                                // end path for 13 to 16 clears both slot 0 and slot 1. Any
                                // PlayerTm other than 0 picks 47.
                                SetPassiveParamBufData(i, 1);
                                // The run and AICommanderEnd are issued on every frame on which
                                // passiveSweeperCheck returns true, not just the first.
                                SetRunPhase( iPos );
                                AICommanderEnd();
                            }
                            // ペナ周辺でボールを所持した選手がシュートを打とうとしていたら、スライディングで止める。
                            if ( ( PlayerTm == 0 && _transform.position.z < -45 ) 
                                || ( PlayerTm == 1 && _transform.position.z > 45 ) 
                                ) {
                                // This runs only in a band past the 45 mark, which lies inside the
                                // 47 retreat line: below z -45 for team 0 and above z 45 for team
                                // 1. Any other PlayerTm skips it. The current ball keeper is
                                // fetched, and a null result skips the block.
                                var bkp = PlMgrScr.GetBallKeepPlayerScr();
                                if (bkp != null) {
                                    if ( bkp.mPhase0 == PlMovePhase.PLM_SHOOT_KICK 
                                        || bkp.mPhase0 == PlMovePhase.PLM_SHOOT_VOLLEY
                                        )
                                    {
                                        // The sliding block starts while the keeper is in
                                        // PLM_SHOOT_KICK or PLM_SHOOT_VOLLEY, and passiveStatus is
                                        // not changed. The slot stays in INVOCATION until the end
                                        // test below passes.
                                        PlToSlidingShtBlk();
                                    }
                                }
                            }
                        }

                        // 攻撃開始時に終了する
                        if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || passiveRunEndCheck()
                            || IsControlPlayer()
                            || passiveTimer[i] < 0.0f
                        ) {
                            // Besides the three tests used by 9 to 12, IsControlPlayer also ends
                            // the sweeper. Both buffer slots are cleared because the retreat
                            // branch above fills slot 1.
                            passivePressingFlag = 0;
                                            EndPassiveParamBufData( i ,0 );
                                            EndPassiveParamBufData( i ,1 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                                            passiveIntervalTimeSet(i);
                                            // 移動中にキーが入力されていない場合は待機状態へ
                                            if ( mPhase0 == PlMovePhase.PLM_RUN ) {
                                                // Only a RUN phase is dropped to WAIT. Every other
                                                // phase is left as it is when the skill ends.
                                                PlSetPhase( PlMovePhase.PLM_WAIT );
                                            }
                        }
                        break;

                    // RUNチェンジ
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                        // 攻撃開始時に終了する
                        if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || passiveRunEndCheck()
                            || passiveTimer[i] < 0.0f
                        ) {
                            // Skills 17 to 20 use the same end tests and steps as 9 to 12,
                            // including the passivePressingFlag reset.
                            passivePressingFlag = 0;
                                            EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 25	引き寄せ
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                        // 攻撃開始時に終了する
                        if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || passiveRunEndCheck()
                            || passiveTimer[i] < 0.0f
                        ) {
                            // Skills 25 to 28 also repeat the 9 to 12 end path unchanged.
                            passivePressingFlag = 0;
                                            EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 懐かれる
                    case 29:
                    case 30:
                    case 31:
                    case 32:
                        // パッシブフェーズになったら終了
                        if ( mPhase0 == PlMovePhase.PLM_PASSIVE
                            || passiveTimer[i] < 0.0f
                        ) {
                                        // Skills 29 to 32 end as soon as mPhase0 is PLM_PASSIVE,
                                        // or on timeout. PLM_PASSIVE is one of the phases the gate
                                        // at the top lets through, so this test can run while the
                                        // player is in it.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 待ち伏せ
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                        // ボールが回収された
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                            // This end path has no EndPassiveParamBufData call, unlike the
                            // otherwise identical 37 to 40 case. It sets INTERVAL, loads the
                            // cooldown and calls passiveRunFinish. There is no timer test, so
                            // passivePlHaveTargetRunEndCheck alone ends skills 33 to 36.
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 37	カウンター
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                        // ボールが回収された
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                                        // Skills 37 to 40 share the end test of 33 to 36 and clear
                                        // buffer slot 0 before the status change. The same test
                                        // also ends 73-76, 105-108, 129-132, 197 and 198.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 41	ドリブルに対して前に出る
                    case 41:
                    case 42:
                    case 43:
                    case 44:
                        // ボールをキープされたら他のモードで持つように切り替える。
                        if ( passiveBallChaseEndCheck(i) ) {
                                        // Skills 41 to 44 end on passiveBallChaseEndCheck alone,
                                        // the same test that ends 121 to 124, and then call
                                        // passiveRunFinish.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 45	奪われていたら追う
                    case 45:
                    case 46:
                    case 47:
                    case 48:
                        // ボールが回収された
                        if ( passiveEmHaveTargetRunEndCheck(i) ) {
                                        // Skills 45 to 48 end on passiveEmHaveTargetRunEndCheck,
                                        // the test also used by 53 to 56 and 161 to 164. None of
                                        // these has a timer test.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 49	持たれたら後追い
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                        // ドリブルが終わった
                        if ( passiveDribbleEndCheck(i) ) {
                                        // Skills 49 to 52 end when passiveDribbleEndCheck returns
                                        // true. Like the other cases that call passiveRunFinish,
                                        // they do not look at passiveTimer.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 53	持ってきたら止める
                    case 53:
                    case 54:
                    case 55:
                    case 56:
                        // ボールが回収された
                        if ( passiveEmHaveTargetRunEndCheck(i) ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 57	持たれたら奪う
                    case 57:
                    case 58:
                    case 59:
                    case 60:
                        // ドリブルが終わった、又はボールを所持した
                        if (    passiveDribbleEndCheck(i)
                            ||    ToOPlDistXZ[ TargetTm , 0 ] < 5.0f
                        ) {
                                        // The second test ends skills 57 to 60 once entry
                                        // [TargetTm, 0] of ToOPlDistXZ is under 5.0, for example
                                        // 4.8, even while passiveDribbleEndCheck still returns
                                        // false. A value of exactly 5.0 does not end the skill.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 俺にパス
                    case 61:
                    case 62:
                    case 63:
                    case 64:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        // Skills 61 to 64 end when this player no longer keeps the
                                        // ball or the timer goes negative. The same pair of tests
                                        // ends 65-72, 77-88, 93-100, 109-116, 133-136 and 141-144,
                                        // each with the same three end steps and no
                                        // passiveRunFinish.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 味方にパスのアイコンが出ていたらパス
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                        // Same test and end steps as 61 to 64.
                        if (    !IsBallKeep()
                                        || passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 攻撃開始時に味方が再開地点に侵入した
                    case 69:
                    case 70:
                    case 71:
                    case 72:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 複数サイドチェンジ
                    case 73:
                    case 74:
                    case 75:
                    case 76:
                        // ボールが回収された
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 77	見方のアイコン次第でパス
                    case 77:
                    case 78:
                    case 79:
                    case 80:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 条件付きチームパス
                    case 81:
                    case 82:
                    case 83:
                    case 84:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 特殊チームパス
                    case 85:
                    case 86:
                    case 87:
                    case 88:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // ドリブル開始
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        // Skills 89 to 92 have no end test in INVOCATION. This method leaves them
                        // active with both timers still ticking, and the SPECIAL branch below does
                        // nothing for them either.
                        break;

                    // ドリブル固有
                    case 93:
                    case 94:
                    case 95:
                    case 96:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 中央突破
                    case 97:
                    case 98:
                    case 99:
                    case 100:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // サイド突破
                    case 101:
                    case 102:
                    case 103:
                    case 104:
                        // ドリブルが終わった、又はボールを所有していない
                        if (    passiveDribbleEndCheck(i)
                            ) {
                                        // Skills 101 to 104 end on passiveDribbleEndCheck only, as
                                        // do 137-140, 153-156 and 169-172. Each then calls
                                        // passiveRunFinish.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 中央空中戦
                    case 105:
                    case 106:
                    case 107:
                    case 108:
                        // ボールが回収された
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                                        // Skills 105 to 108 use the same end test and steps as 37
                                        // to 40.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // チームドリブル
                    case 109:
                    case 110:
                    case 111:
                    case 112:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // チーム下がり
                    case 113:
                    case 114:
                    case 115:
                    case 116:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // スライドボール回収
                    case 117:
                    case 118:
                    case 119:
                    case 120:
                        // ペナルティエリア外に出るか、味方がボールを所有、スライディングを完了したら回収モード終了
                        if (    FieldScr.IsPenaltyArea( PlayerTm , iBallScr._transform.position ) == false
                            ||    PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            ||    passiveTimer[i] < 0.0f
                            ) {
                                        // Skills 117 to 120 end in three cases:
                                        // FieldScr.IsPenaltyArea reports the ball position, read
                                        // through iBallScr from before the loop, as outside
                                        // PlayerTm's area; PlayerTm is the offence team; or the
                                        // timer runs out.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 審判のアイコンが出ていたら追う
                    case 121:
                    case 122:
                    case 123:
                    case 124:
                        // ボールが回収された
                        if ( passiveBallChaseEndCheck(i) ) {
                                        // Skills 121 to 124 use the same end test and steps as 41
                                        // to 44.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // スライドボール専用
                    case 125:
                    case 126:
                    case 127:
                    case 128:
                        {
                            // Skills 125 to 128 run as two steps kept in passivePhase[i].
                            // isEndPassive collects every reason to stop, so the end steps run
                            // once at the bottom of the block, whichever reason applies.
                            var isEndPassive = false;
                            switch (passivePhase[i]) 
                            {
                            // 0 ボール所持選手が居るか
                            case 0:
                                // Phase 0: if any player is keeping the ball, the skill ends at
                                // once and no slide starts.
                                var plBallKeep = PlMgrScr.GetBallKeepPlayerScr();
                                // 取れる場所にボールがある場合は次に進んでスライドして取ろうとする
                                if (plBallKeep != null)
                                {
                                    isEndPassive = true;
                                }
                                else
                                {
                                    // With no keeper, a slide starts only when the ball is within
                                    // 5.0 on XZ and the player is not in PLM_CONTROL. At 5.5 the
                                    // skill just waits in phase 0 while its timer keeps running.
                                    if ( ToIBallDistXZ <= 5.0f && mPhase0 != PlMovePhase.PLM_CONTROL)
                                    {
                                        // The slide direction is the normalised vector from the
                                        // player to the ball, height difference included. It is
                                        // stored before PlToSlidingNormal is called.
                                        PlSldDirXZNml = (iBallScr._transform.position - _transform.position).normalized;

                                        // After the slide starts and AICommanderEnd is called,
                                        // passivePhase moves to 1, so the next call checks phase 1
                                        // and does not start another slide.
                                        PlToSlidingNormal( );
                                        AICommanderEnd();
                                        // 次のフェーズに進める
                                        passivePhase[i] += 1;
                                    }
                                }
                                break;

                            // 1 スライディング終了後に終了したらここまで
                            case 1:
                                // Phase 1 ends the skill as soon as mPhase0 is anything other than
                                // PLM_SLIDING.
                                if (mPhase0 != PlMovePhase.PLM_SLIDING)
                                {
                                    isEndPassive = true;
                                }
                                break;
                            }
                            // 2 時間切れで終了
                            if (passiveTimer[i] < 0.0f) {
                                // A timeout ends the skill in either phase. It also ends it for
                                // any other passivePhase value, which the inner switch ignores.
                                isEndPassive = true;
                            }
                            if (isEndPassive)
                            {
                                // passivePhase[i] is not reset to 0 here when the skill ends.
                                EndPassiveParamBufData(i, 0);
                                passiveStatus[i]    = PASSIVE_STATUS.INTERVAL;
                                passiveIntervalTimeSet(i);
                            }
                            // This break leaves only the inner block's case; the outer break after
                            // the skill-id switch then leaves the status switch.
                            break;
                        }

                    // 宣誓
                    case 129:
                    case 130:
                    case 131:
                    case 132:
                        // ボールが回収された
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            // Skills 129 to 132 use the same end test and steps as 37 to 40.
                            passiveRunFinish();
                        }
                        break;

                    // ズラシ
                    case 133:
                    case 134:
                    case 135:
                    case 136:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            // Same test and end steps as 61 to 64.
                                            break;
                        }
                        break;

                    // マーク
                    case 137:
                    case 138:
                    case 139:
                    case 140:
                        // ドリブルが終わった、又はボールを所有していない
                        if (    passiveDribbleEndCheck(i)
                            ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            // Skills 137 to 140 use the same end test and steps as 101 to 104.
                            passiveRunFinish();
                        }
                        break;

                    // 残像
                    case 141:
                    case 142:
                    case 143:
                    case 144:
                        // ボールをキープしていない
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 特別な場所
                    case 145:
                    case 146:
                    case 147:
                    case 148:
                        // Skills 145 to 148 have no end test here and no action in SPECIAL, so
                        // this method never moves them out of either status.
                        break;

                    // こっち行くよ
                    case 149:
                    case 150:
                    case 151:
                    case 152:
                        // 敵がボールタッチで終了
                        if (    PlMgrScr.GetOffenceTeamNo() == PlayerTm
                            || !PlMgrScr.IsBallKeepPlayer()
                            ||  plOffsideCheck()
                            ||  passiveRunEndCheck()
                            ||  passiveTimer[i] < 0.0f
                            ) {
                                        // Skills 149 to 152 end in any of five cases: PlayerTm is
                                        // the offence team, there is no ball keeper at all,
                                        // plOffsideCheck holds, passiveRunEndCheck holds, or the
                                        // timer runs out. Each ending also zeroes
                                        // passivePressingFlag.
                                        EndPassiveParamBufData( i ,0 );
                            passivePressingFlag = 0;
                            passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // ドリブル奪取
                    case 153:
                    case 154:
                    case 155:
                    case 156:
                        // ドリブルが終わった、又は敵がキープ
                        if (    passiveDribbleEndCheck(i)
                            ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            // Skills 153 to 156 use the same end test and steps as 101 to 104.
                            passiveRunFinish();
                        }
                        break;

                    // ゆっくりプ
                    case 157:
                    case 158:
                    case 159:
                    case 160:
                        // 敵がキープ
                        if (    PlMgrScr.IsBallKeepPlayer()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                                        // Skills 157 to 160 end as soon as PlMgrScr reports any
                                        // ball keeper, or on timeout.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 迫られる
                    case 161:
                    case 162:
                    case 163:
                    case 164:
                        // ボールが回収された
                        if ( passiveEmHaveTargetRunEndCheck(i) ) {
                                        // Skills 161 to 164 use the same end test and steps as 45
                                        // to 48.
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // チャージ迫れ
                    case 165:
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                            // Skill 165 ends without clearing a buffer. Instead it adds 0.05 to
                            // teamStaminaSubRate for PlayerTm. The value only grows, so two
                            // endings raise it by 0.10 in total.
                            PlMgrScr.teamStaminaSubRate[PlayerTm] += 0.05f;
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // チームドリブル前進
                    case 166:
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                            // Skill 166 works like 165 but adds 0.03; 167 adds 0.02 and 168 adds
                            // 0.01. Each is a single id rather than a four-id group.
                            PlMgrScr.teamStaminaSubRate[PlayerTm] += 0.03f;
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // リリーの殿堂
                    case 167:
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                            PlMgrScr.teamStaminaSubRate[PlayerTm] += 0.02f;
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // フィリップ
                    case 168:
                        if (    !IsBallKeep()
                            ||    passiveTimer[i] < 0.0f
                        ) {
                            PlMgrScr.teamStaminaSubRate[PlayerTm] += 0.01f;
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // CH2 闘将露の底砲
                    case 169:
                    case 170:
                    case 171:
                    case 172:
                        // ドリブルが終わった、又はボールを所有していない
                        if (    passiveDribbleEndCheck(i)
                            ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            // Skills 169 to 172 use the same end test and steps as 101 to 104.
                            passiveRunFinish();
                        }
                        break;

                    // 全体攻撃＋５秒復帰不可
                    case 173:
                    case 174:
                    case 175:
                    case 176:
                    case 177:
                    case 178:
                    case 179:
                    case 180:
                        // Eight ids, 173 to 180, share the end test of 29 to 32: the PLM_PASSIVE
                        // phase or a timeout.
                        if (mPhase0 == PlMovePhase.PLM_PASSIVE ||
                            passiveTimer[i] < 0.0f
                        )
                        {
                            EndPassiveParamBufData(i, 0);
                            passiveStatus[i]     = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            break;
                        }
                        break;

                    //--------------------------------
                    // エディタ用
                    // 21	一斉射撃（強）
                    // 22	一斉射撃（中）
                    // 23	一斉射撃（弱）
                    // 24	一斉射撃（強制）
                    // 181	包囲誘導（敵陣）
                    // 182	包囲誘導（自陣）
                    // 183	誘導狭い（敵陣）
                    // 184	誘導狭い（自陣）
                    // 185	誘導（汎用１）敵陣
                    // 186	誘導（汎用１）自陣
                    // 187	誘導（汎用２）敵陣
                    // 188	誘導（汎用２)自陣
                    // 189	攻撃誘導（強）
                    // 190	攻撃誘導（中）
                    // 191	攻撃誘導（弱）
                    // 192	攻撃誘導（強制）
                    // 211	守備誘導（強）
                    // 212	守備誘導（中）
                    // 213	守備誘導（弱）
                    // 214	守備誘導（強制）
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 181:
                    case 182:
                    case 183:
                    case 184:
                    case 185:
                    case 186:
                    case 187:
                    case 188:
                    case 189:
                    case 190:
                    case 191:
                    case 192:
                    case 211:
                    case 212:
                    case 213:
                    case 214:
                        // These twenty ids end only when the timer runs out.
                        if ( passiveTimer[i] < 0.0f ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 193	覚醒アイコン誘導（強）
                    // 194	覚醒アイコン誘導（中）
                    // 195	覚醒アイコン誘導（弱）
                    // 196	覚醒アイコン誘導（強制）
                    case 193:
                    case 194:
                    case 195:
                    case 196:
                        // Skills 193 to 196 also end only on timeout.
                        if ( passiveTimer[i] < 0.0f ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 197	両サイドチェンジ誘導（強制）
                    // 198	両サイドチェンジ誘導（弱）
                    case 197:
                    case 198:
                        // Skills 197 and 198 end on passivePlHaveTargetRunEndCheck with the 37 to
                        // 40 end steps.
                        if ( passivePlHaveTargetRunEndCheck(i) ) {
                                        EndPassiveParamBufData( i ,0 );
                            passiveStatus[i] = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                            passiveRunFinish();
                        }
                        break;

                    // 199 攻撃開始時に8秒と50％？
                    // 200 攻撃開始時に8秒と30％？
                    case 199:
                    case 200:
                        {
                            // Skills 199 and 200 count as expired when foulPointUpTimer is under
                            // 3.0 and RunInertiaPow is negative, for example 2.5 and -0.1. A
                            // foulPointUpTimer of exactly 3.0 does not count.
                            bool isExpired = false;
                            if( foulPointUpTimer < 3.0f 
                                && RunInertiaPow < 0.0f
                            ) {
                                isExpired = true;
                            }
                            // ドリブルが終わった、又はボールを所有していない
                            if (passiveDribbleEndCheck(i) || isExpired) {
                                        // On ending, foulPointUpTimer is set to -1.0 and
                                        // foulPointUpPoint to 0. No buffer is cleared, and this is
                                        // the only place in the method where the cooldown comes
                                        // from passiveIntervalTimeSet2 rather than
                                        // passiveIntervalTimeSet.
                                        foulPointUpTimer    = -1.0f;
                                        foulPointUpPoint    = 0;
                                passiveStatus[i]        = PASSIVE_STATUS.INTERVAL;
                                passiveIntervalTimeSet2(i);
                            }
                        }
                        break;

                    // 201	マイボールハンターとかAワイド？
                    // 202	マイボールハンターとかB広め？
                    // 203	マイボールハンターとかC普通？
                    case 201:
                    case 202:
                    case 203:
                        // 自分のボールがJを使用したら追加点を与えて回収モードに移行する
                        if ( passiveJpDriEndCheck(i) ) {
                                        // Skills 201 to 203 end when passiveJpDriEndCheck holds.
                                        // The ending sets passiveJpDriCount to -1 and loads the
                                        // cooldown, with no buffer clear and no timer test.
                                        passiveJpDriCount = -1;
                                        passiveStatus[ i ]  = PASSIVE_STATUS.INTERVAL;
                                        passiveIntervalTimeSet(i);
                        }
                        break;

                    // 204	GK固有　ボール奪取
                    case 204:
                        // ボールから5mより離れている間はタイマーを減らし、切れたらパッシブ終了
                        if ( ToTBallDistXZ > 5.0f ) {
                            // Skill 204 uses passiveGkPressTimer instead of passiveTimer. It
                            // drains only while ToTBallDistXZ is over 5.0 and pauses within that
                            // range. Starting from 1.0 with a DeltaTime3D of 0.25 spent away from
                            // the ball, it reads 0.75, 0.5, 0.25, then 0.0, and ends on the fifth
                            // frame at -0.25.
                            passiveGkPressTimer -= TimeManager.I.DeltaTime3D;
                        }
                        if ( passiveGkPressTimer < 0.0f ) {
                            // No buffer is cleared here; the slot goes straight to INTERVAL with
                            // its cooldown.
                            passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                        }
                        break;

                    // 207	待ち伏せ（人）
                    // 208	待ち伏せ（人）絶対
                    // 209	待ち伏せ（中）
                    // 210	待ち伏せ（中）絶対
                    case 207:
                    case 208:
                    case 209:
                    case 210:
                        // 攻撃開始か攻撃が終了した場合に、終了
                        if (   PlMgrScr.GetOffenceTeamNo() != PlayerTm
                            || passiveRunEndCheck()
                            || passiveTimer[i] < 0.0f
                        ) {
                            // Skills 207 to 210 reverse the team test of 1 to 4: they end when the
                            // offence team is not PlayerTm, as well as on passiveRunEndCheck or
                            // timeout. They also zero passivePressingFlag.
                            passivePressingFlag = 0;
                                            EndPassiveParamBufData( i ,0 );
                            passiveStatus[i]	 = PASSIVE_STATUS.INTERVAL;
                            passiveIntervalTimeSet(i);
                                            break;
                        }
                        break;

                    // 批評字誘導
                    case 215:
                        {
                            // Skills 215 to 234 keep themselves alive. On each call that meets the
                            // condition, they write buffer slot 0 again and refill passiveTimer to
                            // 1.0; once the condition fails, the timer drains until it goes
                            // negative. With a DeltaTime3D of 0.016, the skill ends on the 63rd
                            // failing frame, when the timer drops from about 0.008 to about
                            // -0.008.
                            bool isConditionMet = false;
                            // The skill's tuning row is looked up by id. If the row is null, this
                            // break leaves the skill-id switch and the slot stays in INVOCATION
                            // with no refill and no end test this frame.
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                // The keeping team must equal TargetTm before the keeper's
                                // distance is measured.
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    // In 215 to 217 the keeper's script is used without a null
                                    // test; 218 adds one.
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    // This is the full 3D magnitude, so height counts too. A
                                    // distance exactly equal to TargetDistLessThan still meets the
                                    // condition.
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                // The refill runs after this frame's decrement, so a met condition
                                // leaves the timer at exactly 1.0 when the call returns.
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    // This ending clears slot 0 and sets INTERVAL without calling
                                    // passiveIntervalTimeSet. The countdown therefore starts from
                                    // whatever passiveInterval[i] already holds; if that is 0.0,
                                    // the slot is back in WAIT on the next call.
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            // Each of 215 to 234 ends with a break inside its own braces; the
                            // outer break after the skill-id switch then leaves the status switch.
                            break;
                        }

                    // TCB(危険度) 092.②味方【２人以上】が{PCエリア限定で}攻撃状態になっている場合、発動（解除しない限り継続）
                    case 216:
                        {
                            // Skill 216 repeats 215 unchanged: the grid area test, the keeping
                            // team equal to TargetTm, and the distance to the keeper.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 094.③相手が{自陣エリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 217:
                        {
                            // Skill 217 is again the same code as 215.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 098.④敵が{PCエリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 218:
                        {
                            // Skill 218 matches 215 except for the null check on the keeper script
                            // below.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    // If the keeper script is null, this break leaves the skill-id
                                    // switch and skips both the refill and the ending for this
                                    // frame.
                                    if (plScr == null) break;
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 099.⑩自分が{PCエリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 219:
                        {
                            // Skills 219 to 222 require this player's own IsBallKeep inside the
                            // grid area. They measure the distance to the script
                            // GetTBallDistXZRankPlScr returns for TargetTm and 0, not to the
                            // keeper.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea) && IsBallKeep()) {
                                    PlayerScript plScr = PlMgrScr.GetTBallDistXZRankPlScr(TargetTm, 0);
                                    // A null result breaks out of the skill-id switch, so neither
                                    // the refill nor the ending runs this frame.
                                    if (plScr == null) break;
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 101.⑫味方【１人以上】が{PCエリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 220:
                        {
                            // Skill 220 is the same code as 219.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea) && IsBallKeep()) {
                                    PlayerScript plScr = PlMgrScr.GetTBallDistXZRankPlScr(TargetTm, 0);
                                    if (plScr == null) break;
                                    // 指定距離以下かチェック
                                    float inRange = (_transform.position - plScr._transform.position).magnitude;
                                    if (inRange <= passiveParam.TargetDistLessThan) {
                                        isConditionMet = true;
                                    }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 103.③自分が{PCエリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 221:
                        {
                            // Skill 221 is the same code as 219.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea) && IsBallKeep()) {
                                PlayerScript plScr = PlMgrScr.GetTBallDistXZRankPlScr(TargetTm, 0);
                                if (plScr == null) break;
                                // 指定距離以下かチェック
                                float inRange = (_transform.position - plScr._transform.position).magnitude;
                                if (inRange <= passiveParam.TargetDistLessThan)
                                {
                                    isConditionMet = true;
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 104.④味方【２人以上】が{PCエリア限定で}ボールを所有している場合、発動（解除しない限り継続）
                    case 222:
                        {
                            // Skill 222 is the same code as 219.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea) && IsBallKeep()) {
                                PlayerScript plScr = PlMgrScr.GetTBallDistXZRankPlScr(TargetTm, 0);
                                if (plScr == null) break;
                                // 指定距離以下かチェック
                                float inRange = (_transform.position - plScr._transform.position).magnitude;
                                if (inRange <= passiveParam.TargetDistLessThan)
                                {
                                    isConditionMet = true;
                                }
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }


                    // TCB(危険度) 131.⑤相手が{PCエリア限定}で密集集中バフ値（無効化率条件+攻撃数加算条件）以上でボールを所有している場合、発動（解除しない限り継続）
                    case 227:
                        {
                            // Skills 227 to 230 drop the distance test. The grid area plus a
                            // non-null keeper on team TargetTm is enough to meet the condition.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    if (plScr == null) break;
                                    // This line is reached only when the keeper script is not
                                    // null.
                                    isConditionMet = true;
                                }
                            }
                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 132.⑥自分が{PCエリア限定}で密集集中バフ値（無効化率条件+攻撃数加算条件）以上でボールを所有している場合、発動（解除しない限り継続）
                    case 228:
                        {
                            // Skill 228 is the same code as 227.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    if (plScr == null) break;
                                    isConditionMet = true;
                                }
                            }
                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 133.⑩味方【２人以上】が{PCエリア限定}で密集集中バフ値（無効化率条件+攻撃数加算条件）以上でボールを所有している場合、発動（解除しない限り継続）
                    case 229:
                        {
                            // Skill 229 is the same code as 227.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    if (plScr == null) break;
                                    isConditionMet = true;
                                }
                            }
                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 136.⑩味方【２人以上】が{PCエリア限定}で密集集中バフ値（無効化率条件+攻撃数加算条件）以上でボールを所有している場合、発動（解除しない限り継続）
                    case 230:
                        {
                            // Skill 230 is the same code as 227.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                // ボールを持っているかどうかをチェック
                                int plBallTrgNo = PlMgrScr.GetBallKeepTeam();
                                if (plBallTrgNo == TargetTm) {
                                    // プレイヤーのタグ番号取得
                                    int plNo = PlMgrScr.GetBallKeepPlayer();
                                    PlayerScript plScr = PlMgrScr.GetPlayerScr(plBallTrgNo, plNo);
                                    if (plScr == null) break;
                                    isConditionMet = true;
                                }
                            }
                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 137.④PCエリアに突入した場合、発動（解除しない限り継続）
                    case 231:
                        {
                            // Skills 231 to 234 need only CheckPlayerGridArea with the row's
                            // PlayerGridArea; the ball and distance play no part.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                    isConditionMet = true;
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 138.④PCエリアに突入した場合、発動（解除しない限り継続）
                    case 232:
                        {
                            // Skill 232 is the same code as 231.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                    isConditionMet = true;
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 139.④PCエリアに突入した場合、発動（解除しない限り継続）
                    case 233:
                        {
                            // Skill 233 is the same code as 231.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                    isConditionMet = true;
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 140.④PCエリアに突入した場合、発動（解除しない限り継続）
                    case 234:
                        {
                            // Skill 234 is the same code as 231.
                            bool isConditionMet = false;
                            PassiveSkillModel.Param passiveParam = GameMgrScr.PassiveSkills.GetValueOrNull(Param.passiveSkill[i]);
                            if (passiveParam == null) break;

                            // 指定エリアかどうかの条件
                            if (CheckPlayerGridArea(passiveParam.PlayerGridArea)) {
                                    isConditionMet = true;
                            }

                            // 条件が満たされていたら
                            if (isConditionMet) {
                                SetPassiveParamBufData(i, 0);
                                passiveTimer[i] = 1.0f;
                            } else {
                                // 解除条件が満たされている場合は、パッシブ処理系の終了
                                if (passiveTimer[i] < 0.0f) {
                                                EndPassiveParamBufData( i ,0 );
                                    passiveStatus[ i ]	 = PASSIVE_STATUS.INTERVAL;
                                }
                            }
                            break;
                        }

                    // TCB(危険度) 148.②相手が出力値１以上で陣地内ボールマン限定の場合、発動（解除しない限り継続）
                    // TCB(危険度) 150.②相手が出力値１以上で陣地内ボールマン限定の場合、発動（解除しない限り継続）
                    // TCB(危険度) 152.②相手が出力値１以上で陣地内ボールマン限定の場合、発動（解除しない限り継続）
                    // TCB(危険度) 156.②相手が出力値１以上で陣地内ボールマン限定の場合、発動（解除しない限り継続）
                    case 235:
                    case 236:
                    case 237:
                    case 238:
                        {
                            // Skills 235 to 238 reuse the two-step slide of 125 to 128 but with
                            // different phase 0 rules. The skill ends when there is no keeper or
                            // the keeper's team is not TargetTm.
                            var isEndPassive = false;
                            switch (passivePhase[i]) 
                            {
                            // 0 ボール所持選手が居るか
                            case 0:
                                var iBallPlNo = PlMgrScr.GetBallKeepPlayer();
                                // A result of -1 from GetBallKeepPlayer is treated as no keeper
                                // and ends the skill.
                                if (iBallPlNo == -1 )
                                {
                                    isEndPassive = true;
                                }
                                else
                                {
                                    var iBallPlTm = PlMgrScr.GetBallKeepTeam();
                                    if ( iBallPlTm != TargetTm)
                                    {
                                        isEndPassive = true;
                                    }
                                    else
                                    {
                                        // 取れる場所にボールがある場合は次に進んでスライドして取ろうとする
                                        if ( ToIBallDistXZ <= 5.0f && mPhase0 != PlMovePhase.PLM_CONTROL)
                                        {
                                            // The range test still uses ToIBallDistXZ within 5.0
                                            // and a phase other than PLM_CONTROL. A null keeper
                                            // script skips the slide and leaves passivePhase at 0
                                            // for the next call.
                                            var bkp = PlMgrScr.GetPlayerScr(iBallPlTm, iBallPlNo);
                                            if ( bkp != null )
                                            {
                                                // Unlike 125 to 128, the slide is aimed at the
                                                // keeper's position, not the ball's.
                                                PlSldDirXZNml = (bkp._transform.position - _transform.position).normalized;
                                                PlToSlidingNormal( );
                                                AICommanderEnd();
                                                // 次のフェーズに進める
                                                passivePhase[i] += 1;
                                            }
                                        }
                                    }
                                }
                                break;

                            // 1 スライディング終了後に終了したらここまで
                            case 1:
                                // Phase 1 ends the skill once the player is no longer in
                                // PLM_SLIDING, as in 125 to 128.
                                if (mPhase0 != PlMovePhase.PLM_SLIDING)
                                {
                                    isEndPassive = true;
                                }
                                break;
                            }
                            // 2 時間切れで終了
                            if (passiveTimer[i] < 0.0f) {
                                // A timeout ends the skill in any passivePhase.
                                isEndPassive = true;
                            }
                            if (isEndPassive)
                            {
                                // As in 125 to 128, passivePhase[i] is left unchanged by the
                                // ending.
                                EndPassiveParamBufData(i, 0);
                                passiveStatus[i]    = PASSIVE_STATUS.INTERVAL;
                                passiveIntervalTimeSet(i);
                            }
                            break;
                        }

                    }
                }
                // Skill ids with no case in this switch, such as 205, 206 and 223 to 226, get no
                // end test in INVOCATION, so only their timers advance.
                break;

            // 必殺技等発動中
            case PASSIVE_STATUS.SPECIAL :
                // SPECIAL slots get no timer ticks and do not raise passiveActiveFlag; each listed
                // id only breaks.
                switch( Param.passiveSkill[ i ] ) {

                    // ドリブル開始（開始時の文字表示終了時に技取消）
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        break;

                    // 1度でもスライディングに成功した場合、タイマーを0.5秒ほど減らす
                    case 145:
                    case 146:
                    case 147:
                    case 148:
                        break;

                    // 技使用時の敵進化処理をキャンセル（敵の必殺技中に完全二段ジャンプで潜り込めるようにする）
                    case 205:
                    // Ids 205 and 206 do nothing in SPECIAL.
                    case 206:
                        // 必殺技終了時に無効化は削除されるためここでは何もしなくてOK
                        break;
                    }
                break;

            // 常に発動
            case PASSIVE_STATUS.ALWAYS :
                // ALWAYS slots are not touched: no timers tick and passiveActiveFlag is not
                // raised.
                break;
            }
        }

        // The result is true if at least one slot was in INVOCATION when the loop reached it,
        // including a slot that ended during this call; it is always false after the early
        // phase-gate return.
        return passiveActiveFlag;
    }
}
