/*
 * Positions players for a free kick and times the crowd and play-by-play sound cues during a
 * match. MtcFreeKickPlPosSet lays out both teams from GameFForm tables and picks wall players
 * through CheckWallMember_PosIds, whose substitute cursor MtcWallHelpIndex is shared across picks.
 * It places them with WallMemberSet, which records them in MtcWallPlNoBuff so MtcFkWallForceSetJmp
 * can revisit them later. MtcPlPosOutRange and MtcPlPosDismissFkVec push players out of the ball's
 * clearance circle or the kick's path. On the sound side, the _Set methods store one pending crowd
 * trigger and one pending commentary line with a timer, the _Move methods subtract Time.deltaTime
 * and fire them, and RetryRcSoundStop cancels both.
 */
using Soccer.Common;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public partial class GameManagerScript : Singleton<GameManagerScript>
{
    /// <summary>
    /// Lays out both teams for a free kick: StartBallTeam from the form table for foul area co, the
    /// other team tm from table co + 10, and for areas 1 to 8 some of tm's players are then moved
    /// into a wall. StartBallTeam and StartBallPos must already hold this restart's values. jmpFlag
    /// is drawn once with a 50 % chance (Random.Range(0, 100) yields 0 to 99), so every member of
    /// one wall gets the same jump setting.
    /// </summary>
    private void MtcFreeKickPlPosSet()
    {
        //ボールを取られた側
        int tm = 1 - this.StartBallTeam;
        //取られた側から見た基本位置Z向き
        float flip = (StartBallTeam == 1) ? -1.0f : 1.0f;

        //どのエリアでファールを受けたか
        int co = FieldScr.GetFoulAreaNo(StartBallTeam, StartBallPos);

        //そのときの形取得
        int[] defSrcIds = Singleton<FormManager>.I.CalcPositionIds(StartBallTeam);   //ボールを取った（ファールをした）側
        // Both arrays map a form-table slot to a player index, so table data and wall slot numbers
        // below are written per slot and applied to whichever player fills that slot in each
        // team's current formation.
        int[] atkSrcIds = Singleton<FormManager>.I.CalcPositionIds(tm);       //ボールを取られた（ファールを受けた）側

        //FKの動き
        MtcFoulPosSetByTbl_PosIds(GameFFormDatas.GetGameFFormData(co), StartBallTeam, -1, flip, defSrcIds);

        //的はずれのポジション取得
        Soccer.Common.GameFForm atFormData = GameFFormDatas.GetGameFFormData(co + 10);

        //壁カウンタインデックス初期化
        MtcWallHelpIndex = 0;
        //壁移動待ちフラグ
        MtcWallWaitFlag = false;

        //壁へのジャンプ確率テスト
        bool jmpFlag = (UnityEngine.Random.Range(0, 100) < 50) ? true : false;

        //壁メンバーバッファ初期化
        for (int i = 0; i < GameManagerScript.GAME_TEAM_PLAYER_NUM; i++)
        {
            // -1 marks a free slot. WallMemberSet fills the first -1 slot and MtcFkWallForceSetJmp
            // visits only slots of 0 or more, so without this reset, members of an earlier wall
            // would still receive jump requests.
            MtcWallPlNoBuff[i] = -1;
        }

        //エリア別処理
        switch (co)
        {
            // Areas 0 and 9 build no wall and leave MtcWallWaitFlag false; only the 9 m clearance
            // around the ball is enforced for tm. A co outside 0 to 9 matches no case and keeps
            // just the two table layouts.
            case 0:
            case 9:
                //対象プレイヤーがいるはずの位置からボールから9m以内ならば9mの円外に強制移動させる
                MtcPlPosOutRange(tm, 9.0f, StartBallPos);
                break;
            // Areas 1 to 5 share one pattern: aim at a point at the goal, place the wall on the
            // ball-to-goal line either 9 m from the ball or at the table's wall distance from the
            // goal, then line members up 0.7 m apart beside it.
            case 1:
                float tmpZ = FieldScr.ptcHEIGHT_H;
                // x is half the goal width on the side of -flip, and z is the goal line at
                // ptcHEIGHT_H times flip. With flip 1 and a goal width of 7.32 this is (-3.66, 0,
                // ptcHEIGHT_H). Cases 1, 2, 6 and 7 use this side, while cases 3, 4, 5 and 8 use
                // +flip.
                Vector3 gGoalPos = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * -1.0f), 0.0f, tmpZ * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                Vector3 atCent0 = MtcFoulPosSetByTbl_PosIds(atFormData, tm, 4, flip, atkSrcIds);

                //ゴールと壁の中心目標位置の距離x
                float atDistance0 = (gGoalPos - atCent0).magnitude;

                //ボールとゴールを結ぶベクトル
                Vector3 ballToGoal0 = gGoalPos - StartBallPos;
                //距離
                float ballGoalDis0 = ballToGoal0.magnitude;
                // y is cleared only after the distance is taken, so ballGoalDis0 still includes
                // any height difference between ball and goal point, while the direction used for
                // placing stays flat on the pitch.
                ballToGoal0.y = 0.0f;
                ballToGoal0.Normalize();

                Vector3 pWall0;

                // atCent0 is where table slot 4 would stand for tm, and atDistance0 is its
                // distance from the goal. Example: ballGoalDis0 20 and atDistance0 14 gives 11 <
                // 14, so the wall goes 14 m from the goal, only 6 m from the ball. With
                // ballGoalDis0 30 the result is 21 ≥ 14, so the wall goes 9 m from the ball.
                if (ballGoalDis0 - 9.0f < atDistance0)
                {
                    //ボールとゴールの間に壁を設置できないときはボールとゴールを結ぶ直上に設置
                    pWall0 = gGoalPos - ballToGoal0 * atDistance0;
                }
                else
                {
                    //ボールから9m離れた位置
                    pWall0 = StartBallPos + ballToGoal0 * 9.0f;

                    //壁表示位置がペナルティエリアにかかる可能性があるならエリア角との延長線に強制変更（シーケンス表記S009e）
                    if (co == 1)
                    {
                        //ペナルティエリア左右（X）座標
                        float dspPaZ;
                        // The side-line x takes +half the penalty-area width when tm is not 1 and
                        // -half when tm is 1. The test below matches that sign: for tm 1 the wall
                        // moves when its x is below -half, otherwise when its x is above +half.
                        if (tm != 1)
                        {
                            dspPaZ = FieldScr.ptcPENALTY_AREA_WIDTH * 0.5f;
                        }
                        else
                        {
                            dspPaZ = FieldScr.ptcPENALTY_AREA_WIDTH * -0.5f;
                        }
                        //ペナルティエリア角とゴール位置の結ぶ線がペナルティエリア横線と接する場所を計算する
                        if (tm == 1)
                        {
                            //ボールが下側にあるとき
                            if (pWall0.x < dspPaZ)
                            {
                                // The wall point becomes the crossing of the ball-to-goal line
                                // with that x, with y 0, so it is no longer 9 m from the ball.
                                // ballToGoal0 is left unchanged, so the later members still spread
                                // from this new point along the same perpendicular.
                                pWall0 = MtcCulcPASideLine(StartBallPos, gGoalPos, dspPaZ);
                            }
                        }
                        else
                        {
                            //ボールが上側にあるとき
                            if (pWall0.x > dspPaZ)
                            {
                                pWall0 = MtcCulcPASideLine(StartBallPos, gGoalPos, dspPaZ);
                            }
                        }
                    }
                }

                //壁メンバーの設置
                int wmNo1 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                // A negative result means that neither slot 4's player nor any remaining
                // WallHelperTbl substitute exists, and that place in the wall stays empty. The 0.7
                // m step below still happens, so later members keep their spacing.
                if (wmNo1 >= 0)
                {
                    WallMemberSet(tm, wmNo1, pWall0, jmpFlag);
                }
                // Turning the flat ball-to-goal direction by 90° about Y gives a line across it on
                // the ground; for (0, 0, 1) it yields (1, 0, 0). Each further member stands 0.7 m
                // further along it, so the wall grows from the computed point to one side only.
                Vector3 wallcent0 = Quaternion.Euler(0, 90 + 0, 0) * ballToGoal0;
                pWall0 += wallcent0 * 0.7f;
                // In area 1 only three members (slots 4, 5 and 6) are placed.
                wmNo1 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo1 >= 0)
                {
                    WallMemberSet(tm, wmNo1, pWall0, jmpFlag);
                }
                pWall0 += wallcent0 * 0.7f;
                wmNo1 = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo1 >= 0)
                {
                    WallMemberSet(tm, wmNo1, pWall0, jmpFlag);
                }
                //移動するまで待つ
                MtcWallWaitFlag = true;
                // MtcWallWaitFlag ends true only in cases 1 to 5; in cases 0, 6, 7, 8 and 9 it
                // keeps the false set before the switch.
                break;
            // Area 2 follows the area 1 pattern without the penalty-area test and places four
            // members from slots 4 to 7.
            case 2:
                float tmpZ1 = FieldScr.ptcHEIGHT_H;
                Vector3 gGoalPos1 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * -1.0f), 0.0f, tmpZ1 * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                Vector3 atCent = MtcFoulPosSetByTbl_PosIds(atFormData, tm, 4, flip, atkSrcIds);

                //ゴールと壁の中心目標位置の距離x
                float atDistance = (gGoalPos1 - atCent).magnitude;

                //ボールとゴールを結ぶベクトル
                Vector3 ballToGoal = gGoalPos1 - StartBallPos;
                //距離
                float ballGoalDis = ballToGoal.magnitude;
                ballToGoal.y = 0.0f;
                ballToGoal.Normalize();

                Vector3 pWall;

                // The same rule as area 1: when fewer than atDistance metres would remain between
                // a 9 m wall and the goal, the wall is set atDistance from the goal instead.
                if (ballGoalDis - 9.0f < atDistance)
                {
                    //ボールとゴールの間に壁を設置できないときはボールとゴールを結ぶ直上に設置
                    pWall = gGoalPos1 - ballToGoal * atDistance;
                }
                else
                {
                    //ボールから9m離れた位置
                    pWall = StartBallPos + ballToGoal * 9.0f;
                }

                //壁メンバーの設置
                int wmNo = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo >= 0)
                {
                    WallMemberSet(tm, wmNo, pWall, jmpFlag);
                }
                Vector3 wallcent = Quaternion.Euler(0, 90 + 0, 0) * ballToGoal;
                pWall += wallcent * 0.7f;
                wmNo = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo >= 0)
                {
                    WallMemberSet(tm, wmNo, pWall, jmpFlag);
                }
                pWall += wallcent * 0.7f;
                wmNo = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo >= 0)
                {
                    WallMemberSet(tm, wmNo, pWall, jmpFlag);
                }
                pWall += wallcent * 0.7f;
                wmNo = CheckWallMember_PosIds(tm, 7, atkSrcIds);
                if (wmNo >= 0)
                {
                    WallMemberSet(tm, wmNo, pWall, jmpFlag);
                }
                //移動するまで待つ
                MtcWallWaitFlag = true;
                break;
            // Area 3 aims at the +flip side of the goal and places five members (slots 4 to 8).
            case 3:
                float tmpZ2 = FieldScr.ptcHEIGHT_H;
                Vector3 gGoalPos2 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * 1.0f), 0.0f, tmpZ2 * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                Vector3 atCent2 = MtcFoulPosSetByTbl_PosIds(atFormData, tm, 4, flip, atkSrcIds);

                //ゴールと壁の中心目標位置の距離x
                float atDistance2 = (gGoalPos2 - atCent2).magnitude;

                //ボールとゴールを結ぶベクトル
                Vector3 ballToGoal2 = gGoalPos2 - StartBallPos;
                //距離
                float ballGoalDis2 = ballToGoal2.magnitude;
                ballToGoal2.y = 0.0f;
                ballToGoal2.Normalize();

                Vector3 pWall2;

                if (ballGoalDis2 - 9.0f < atDistance2)
                {
                    //ボールとゴールの間に壁を設置できないときはボールとゴールを結ぶ直上に設置
                    pWall2 = gGoalPos2 - ballToGoal2 * atDistance2;
                }
                else
                {
                    //ボールから9m離れた位置
                    pWall2 = gGoalPos2 - ballToGoal2 * (ballGoalDis2 - 9.0f);
                }

                //壁メンバーの設置
                int wmNo2 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo2 >= 0)
                {
                    WallMemberSet(tm, wmNo2, pWall2, jmpFlag);
                }
                // A -100° turn points the wall line the opposite way to cases 1 and 2 and tilts it
                // 10° back toward the ball. For dir (0, 0, 1) the step direction is about (-0.985,
                // 0, -0.174).
                Vector3 wallcent2 = Quaternion.Euler(0, (-90 + -10), 0) * ballToGoal2;
                pWall2 += wallcent2 * 0.7f;
                wmNo2 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo2 >= 0)
                {
                    WallMemberSet(tm, wmNo2, pWall2, jmpFlag);
                }
                pWall2 += wallcent2 * 0.7f;
                wmNo2 = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo2 >= 0)
                {
                    WallMemberSet(tm, wmNo2, pWall2, jmpFlag);
                }
                pWall2 += wallcent2 * 0.7f;
                wmNo2 = CheckWallMember_PosIds(tm, 7, atkSrcIds);
                if (wmNo2 >= 0)
                {
                    WallMemberSet(tm, wmNo2, pWall2, jmpFlag);
                }
                pWall2 += wallcent2 * 0.7f;
                wmNo2 = CheckWallMember_PosIds(tm, 8, atkSrcIds);
                if (wmNo2 >= 0)
                {
                    WallMemberSet(tm, wmNo2, pWall2, jmpFlag);
                }
                //移動するまで待つ
                MtcWallWaitFlag = true;
                break;
            // Area 4 mirrors area 2: it uses the +flip goal side and a -90° turn, so the wall
            // extends the other way, with four members from slots 4 to 7.
            case 4:
                float tmpZ3 = FieldScr.ptcHEIGHT_H;
                Vector3 gGoalPos3 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * 1.0f), 0.0f, tmpZ3 * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                Vector3 atCent3 = MtcFoulPosSetByTbl_PosIds(atFormData, tm, 4, flip, atkSrcIds);

                //ゴールと壁の中心目標位置の距離x
                float atDistance3 = (gGoalPos3 - atCent3).magnitude;

                //ボールとゴールを結ぶベクトル
                Vector3 ballToGoal3 = gGoalPos3 - StartBallPos;
                //距離
                float ballGoalDis3 = ballToGoal3.magnitude;
                ballToGoal3.y = 0.0f;
                ballToGoal3.Normalize();

                Vector3 pWall3;

                if (ballGoalDis3 - 9.0f < atDistance3)
                {
                    //ボールとゴールの間に壁を設置できないときはボールとゴールを結ぶ直上に設置
                    pWall3 = gGoalPos3 - ballToGoal3 * atDistance3;
                }
                else
                {
                    //ボールから9m離れた位置
                    pWall3 = StartBallPos + ballToGoal3 * 9.0f;
                }

                //壁メンバーの設置
                int wmNo4 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo4 >= 0)
                {
                    WallMemberSet(tm, wmNo4, pWall3, jmpFlag);
                }
                // -90° maps (0, 0, 1) to (-1, 0, 0), the opposite side from the +90° used in areas
                // 1 and 2.
                Vector3 wallcent3 = Quaternion.Euler(0, -90 + 0, 0) * ballToGoal3;
                pWall3 += wallcent3 * 0.7f;
                wmNo4 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo4 >= 0)
                {
                    WallMemberSet(tm, wmNo4, pWall3, jmpFlag);
                }
                pWall3 += wallcent3 * 0.7f;
                wmNo4 = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo4 >= 0)
                {
                    WallMemberSet(tm, wmNo4, pWall3, jmpFlag);
                }
                pWall3 += wallcent3 * 0.7f;
                wmNo4 = CheckWallMember_PosIds(tm, 7, atkSrcIds);
                if (wmNo4 >= 0)
                {
                    WallMemberSet(tm, wmNo4, pWall3, jmpFlag);
                }
                //移動するまで待つ
                MtcWallWaitFlag = true;
                break;
            // Area 5 mirrors area 1 on the +flip goal side, with a penalty-area test and three
            // members from slots 4 to 6.
            case 5:
                float tmpZ4 = FieldScr.ptcHEIGHT_H;
                Vector3 gGoalPos4 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * 1.0f), 0.0f, tmpZ4 * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                Vector3 atCent4 = MtcFoulPosSetByTbl_PosIds(atFormData, tm, 4, flip, atkSrcIds);

                //ゴールと壁の中心目標位置の距離x
                float atDistance4 = (gGoalPos4 - atCent4).magnitude;

                //ボールとゴールを結ぶベクトル
                Vector3 ballToGoal4 = gGoalPos4 - StartBallPos;
                //距離
                float ballGoalDis4 = ballToGoal4.magnitude;
                ballToGoal4.y = 0.0f;
                ballToGoal4.Normalize();

                Vector3 pWall4;

                if (ballGoalDis4 - 9.0f < atDistance4)
                {
                    //ボールとゴールの間に壁を設置できないときはボールとゴールを結ぶ直上に設置
                    pWall4 = gGoalPos4 - ballToGoal4 * atDistance4;
                }
                else
                {
                    //ボールから9m離れた位置
                    pWall4 = StartBallPos + ballToGoal4 * 9.0f;

                    //壁表示位置がペナルティエリアにかかる可能性があるならエリア角との延長線に強制変更（シーケンス表記S009e）
                    if (co == 5)
                    {
                        //ペナルティエリア左右（X）座標
                        float dspPaZ;
                        // The signs here are the reverse of area 1. For tm 1 the limit is +half
                        // the width and the wall moves when its x is above it; otherwise the limit
                        // is -half and the wall moves when its x is below it.
                        if (tm == 1)
                        {
                            dspPaZ = FieldScr.ptcPENALTY_AREA_WIDTH * 0.5f;
                        }
                        else
                        {
                            dspPaZ = FieldScr.ptcPENALTY_AREA_WIDTH * -0.5f;
                        }
                        //ペナルティエリア角とゴール位置の結ぶ線がペナルティエリア横線と接する場所を計算する
                        if (tm != 1)
                        {
                            //ボールが下側にあるとき
                            if (pWall4.x < dspPaZ)
                            {
                                pWall4 = MtcCulcPASideLine(StartBallPos, gGoalPos4, dspPaZ);
                            }
                        }
                        else
                        {
                            //ボールが上側にあるとき
                            if (pWall4.x > dspPaZ)
                            {
                                pWall4 = MtcCulcPASideLine(StartBallPos, gGoalPos4, dspPaZ);
                            }
                        }
                    }
                }

                //壁メンバーの設置
                int wmNo5 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo5 >= 0)
                {
                    WallMemberSet(tm, wmNo5, pWall4, jmpFlag);
                }
                Vector3 wallcent4 = Quaternion.Euler(0, -90 + 0, 0) * ballToGoal4;
                pWall4 += wallcent4 * 0.7f;
                wmNo5 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo5 >= 0)
                {
                    WallMemberSet(tm, wmNo5, pWall4, jmpFlag);
                }
                pWall4 += wallcent4 * 0.7f;
                wmNo5 = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo5 >= 0)
                {
                    WallMemberSet(tm, wmNo5, pWall4, jmpFlag);
                }
                //移動するまで待つ
                MtcWallWaitFlag = true;
                break;
            // Areas 6, 7 and 8 lay out tm from the table with no wall slot (-1), so the returned
            // position is not used. The wall always starts exactly 9 m from the ball with no
            // goal-distance test, and the 9 m push-out runs afterwards.
            case 6:
                Vector3 gGoalPos5 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * -1.0f), 0.0f, FieldScr.ptcHEIGHT_H * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                MtcFoulPosSetByTbl_PosIds(atFormData, tm, -1, flip, atkSrcIds);

                //エリアの角側にゴールがあるとき、ボールとゴールを結ぶ線からのけぞらせる
                Vector3 ballToGoal5 = gGoalPos5 - StartBallPos;
                ballToGoal5.y = 0.0f;
                ballToGoal5.Normalize();

                Vector3 pWall5;

                //ボールから9m離れた位置
                pWall5 = StartBallPos + ballToGoal5 * 9.0f;

                //壁メンバーの設置
                int wmNo6 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo6 >= 0)
                {
                    WallMemberSet(tm, wmNo6, pWall5, jmpFlag);
                }
                // Only two members are placed in area 6. The push-out after them moves tm players
                // nearer than 9 m, but wall members stand at 9 m or more (the second at √(81 +
                // 0.49) ≈ 9.03 m), so at most rounding moves them.
                Vector3 wallcent5 = Quaternion.Euler(0, 90 + 0, 0) * ballToGoal5;
                pWall5 += wallcent5 * 0.7f;
                wmNo6 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo6 >= 0)
                {
                    WallMemberSet(tm, wmNo6, pWall5, jmpFlag);
                }
                //対象プレイヤーがいるはずの位置からボールから9m以内ならば9mの円外に強制移動させる
                MtcPlPosOutRange(tm, 9.0f, StartBallPos);
                break;
            // Area 7 aims at the same goal side as area 6 but places four members.
            case 7:
                Vector3 gGoalPos6 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * -1.0f), 0.0f, FieldScr.ptcHEIGHT_H * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                MtcFoulPosSetByTbl_PosIds(atFormData, tm, -1, flip, atkSrcIds);

                //エリアの角側にゴールがあるとき、ボールとゴールを結ぶ線からのけぞらせる
                Vector3 ballToGoal6 = gGoalPos6 - StartBallPos;
                ballToGoal6.y = 0.0f;
                ballToGoal6.Normalize();

                Vector3 pWall6;

                //ボールから9m離れた位置
                pWall6 = StartBallPos + ballToGoal6 * 9.0f;

                //壁メンバーの設置
                int wmNo7 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo7 >= 0)
                {
                    WallMemberSet(tm, wmNo7, pWall6, jmpFlag);
                }
                Vector3 wallcent6 = Quaternion.Euler(0, 90 + 0, 0) * ballToGoal6;
                pWall6 += wallcent6 * 0.7f;
                wmNo7 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo7 >= 0)
                {
                    WallMemberSet(tm, wmNo7, pWall6, jmpFlag);
                }
                pWall6 += wallcent6 * 0.7f;
                wmNo7 = CheckWallMember_PosIds(tm, 6, atkSrcIds);
                if (wmNo7 >= 0)
                {
                    WallMemberSet(tm, wmNo7, pWall6, jmpFlag);
                }
                pWall6 += wallcent6 * 0.7f;
                // The fourth member of this wall comes from slot 2, not slot 7.
                wmNo7 = CheckWallMember_PosIds(tm, 2, atkSrcIds);
                if (wmNo7 >= 0)
                {
                    WallMemberSet(tm, wmNo7, pWall6, jmpFlag);
                }
                //対象プレイヤーがいるはずの位置からボールから9m以内ならば9mの円外に強制移動させる
                MtcPlPosOutRange(tm, 9.0f, StartBallPos);
                break;
            // Area 8 aims at the +flip goal side yet turns by +90° like area 6, and places two
            // members.
            case 8:
                Vector3 gGoalPos7 = new Vector3((FieldScr.ptcGOAL_WIDTH / 2.0f) * (flip * 1.0f), 0.0f, FieldScr.ptcHEIGHT_H * (flip * 1.0f));

                //壁を作る人間４人の目標位置を計算
                MtcFoulPosSetByTbl_PosIds(atFormData, tm, -1, flip, atkSrcIds);

                //エリアの角側にゴールがあるとき、ボールとゴールを結ぶ線からのけぞらせる
                Vector3 ballToGoal7 = gGoalPos7 - StartBallPos;
                ballToGoal7.y = 0.0f;
                ballToGoal7.Normalize();

                Vector3 pWall7;

                //ボールから9m離れた位置
                pWall7 = StartBallPos + ballToGoal7 * 9.0f;

                //壁メンバーの設置
                int wmNo8 = CheckWallMember_PosIds(tm, 4, atkSrcIds);
                if (wmNo8 >= 0)
                {
                    WallMemberSet(tm, wmNo8, pWall7, jmpFlag);
                }
                Vector3 wallcent7 = Quaternion.Euler(0, 90 + 0, 0) * ballToGoal7;
                pWall7 += wallcent7 * 0.7f;
                wmNo8 = CheckWallMember_PosIds(tm, 5, atkSrcIds);
                if (wmNo8 >= 0)
                {
                    WallMemberSet(tm, wmNo8, pWall7, jmpFlag);
                }
                //対象プレイヤーがいるはずの位置からボールから9m以内ならば9mの円外に強制移動させる
                MtcPlPosOutRange(tm, 9.0f, StartBallPos);
                break;
        }
    }
    //--------------------------------------------------
    //	壁で、ペナルティエリアの約束をまもる
    //--------------------------------------------------
    public Vector3 MtcCulcPASideLine(Vector3 bPos, Vector3 gPos, float pa_x)
    {
        //グラディエント
        float grd = (bPos.z - gPos.z) / (bPos.x - gPos.x);
        //そのときのZポジション
        float pzz = grd * (pa_x - gPos.x) + gPos.z;

        // The point lies on the straight line through the ball and goal in the XZ plane at x =
        // pa_x, with y set to 0. Example: ball (10, 0, 40), goal (0, 0, 50) and pa_x 5 give a
        // gradient of -10 / 10 = -1 and z = -1 × 5 + 50 = 45, so (5, 0, 45). When the ball and
        // goal share an x the float division yields infinity or NaN rather than throwing.
        Vector3 cPos = new Vector3(pa_x, 0, pzz);

        return (cPos);
    }
    /* ---------------------------------------------------------------------------------------- */
    /*	壁メンバーの設置																				*/
    /* ---------------------------------------------------------------------------------------- */
    private void WallMemberSet(int defTm, int wm, Vector3 setPos, bool jumpFlag)
    {
        // Both arrays are indexed [team, player]. The player is moved at once to setPos, and
        // bodyHitDisable turns off body collision for wall members.
        this.GmPlayerGos[defTm, wm].transform.position = setPos;        //	現在位置
        this.GmPlayerScrs[defTm, wm].wallPosition = true;               //	壁の中にいる
        this.GmPlayerScrs[defTm, wm].bodyHitDisable = true;             //	壁のなかで当たり判定をなくす

        // A wall built with jumpFlag gets the request with wallTimeZero false;
        // MtcFkWallForceSetJmp sets that flag to true instead.
        if (jumpFlag)
        {
            this.GmPlayerScrs[defTm, wm].wallJumpRequest = true;            //	壁へのジャンプ要求
            this.GmPlayerScrs[defTm, wm].wallTimeZero = false;              //	壁へのジャンプ要求時間スタートフラグ
        }

        //リストへ壁入りメンバーの登録
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            // The member goes into the first free slot. If all GAME_TEAM_PLAYER_NUM slots are
            // taken it is not recorded, and the same player placed twice takes two slots.
            if (this.MtcWallPlNoBuff[i] < 0)
            {
                this.MtcWallPlNoBuff[i] = wm;
                break;
            }
        }
    }
    /* ---------------------------------------------------------------------------------------- */
    /*	壁へのジャンプ要求																				*/
    /* ---------------------------------------------------------------------------------------- */
    public void MtcFkWallForceSetJmp(int defTm, bool jmpFlag)
    {
        // Re-sends a jump setting to every player listed in MtcWallPlNoBuff; unlike WallMemberSet
        // it can also clear the request. The buffer stores only player indices, so defTm must be
        // the team the wall was built from.
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            if (this.MtcWallPlNoBuff[i] >= 0)
            {
                int wm = this.MtcWallPlNoBuff[i];
                PlayerScript wallP = this.GmPlayerScrs[defTm, wm];
                // A listed player whose script slot is now null is skipped.
                if (wallP != null)
                {
                    wallP.wallJumpRequest = jmpFlag;        //	壁へのジャンプ要求
                    if (jmpFlag)
                    {
                        wallP.wallTimeZero = true;              //	壁へのジャンプ要求時間スタートフラグ
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns wm when that player's GameObject exists. Otherwise it takes the next existing player
    /// from WallHelperTbl starting at MtcWallHelpIndex and moves the index past it. Example: table
    /// {7, 8} with players 5 and 7 missing: asking for 5 skips 7, returns 8 and leaves the index at
    /// 2, and the next missing player gets -1.
    /// </summary>
    private int CheckWallMember(int defTm, int wm)
    {
        int checkWm = wm;

        if (this.GmPlayerGos[defTm, checkWm] == null)
        {
            // Without this test, the loop below would read WallHelperTbl past its end once every
            // substitute is used.
            if (WallHelperTbl.Length == MtcWallHelpIndex) return (-1);

            while (this.GmPlayerGos[defTm, WallHelperTbl[MtcWallHelpIndex]] == null)
            {
                MtcWallHelpIndex++;
                if (WallHelperTbl.Length == MtcWallHelpIndex)
                {
                    checkWm = -1;
                    break;
                }
            }
            // checkWm can only be negative here when the loop ran out of table entries.
            if (checkWm >= 0)
            {
                checkWm = WallHelperTbl[MtcWallHelpIndex];
                MtcWallHelpIndex++;
            }
        }
        return (checkWm);
    }

    /// <summary>
    /// Works like CheckWallMember, but wm and the WallHelperTbl entries are table slots, each
    /// passed through posIds, and the result is a player index. It shares the same MtcWallHelpIndex
    /// cursor, so a slot's substitute is taken from whatever the earlier calls for this wall left.
    /// </summary>
    private int CheckWallMember_PosIds(int defTm, int wm, int[] posIds)
    {
        int checkWm = posIds[wm];

        if (this.GmPlayerGos[defTm, checkWm] == null)
        {
            if (WallHelperTbl.Length == MtcWallHelpIndex) return (-1);

            while (this.GmPlayerGos[defTm, posIds[WallHelperTbl[MtcWallHelpIndex]]] == null)
            {
                MtcWallHelpIndex++;
                if (WallHelperTbl.Length == MtcWallHelpIndex)
                {
                    checkWm = -1;
                    break;
                }
            }
            if (checkWm >= 0)
            {
                checkWm = posIds[WallHelperTbl[MtcWallHelpIndex]];
                MtcWallHelpIndex++;
            }
        }
        return (checkWm);
    }

    /// <summary>
    /// Places every player of teamNo whose table entry is not 150 and returns the table position of
    /// player wallPlNo. If that player has no entry, or wallPlNo is -1, it returns Vector3.zero.
    /// </summary>
    private Vector3 MtcFoulPosSetByTbl(Soccer.Common.GameFForm fData, int teamNo, int wallPlNo, float flip)
    {
        Vector3 tmpWallPos = Vector3.zero;

        //（傾っき）可動域
        float wRange = FieldScr.ptcWIDTH_H * flip;
        // Table values are hundredths of the half-width and half-length, signed by flip. For
        // example, entries 50 and -30 with flip -1 give x = -0.5 × ptcWIDTH_H and z = 0.3 ×
        // ptcHEIGHT_H.
        float hRange = FieldScr.ptcHEIGHT_H * flip;

        //	人
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            //Pos(0〜14･･・15)の並び
            if (fData.pos[(i * 2)] != 150)
            {
                //配置コードが150(999.99)でないならば人配置
                float rx = fData.pos[(i * 2)] / 100.0f;
                float rz = fData.pos[(i * 2) + 1] / 100.0f;
                Vector3 pos = new Vector3(rx * wRange, 0.0f, rz * hRange);
                if (this.GmPlayerGos[teamNo, i] != null)
                {
                    this.GmPlayerGos[teamNo, i].transform.position = pos;
                    //キック時のVS処理
                    if (i == 0)
                    {
                        Vector3 tmpPos = this.GmPlayerGos[teamNo, i].transform.position;
                        // Random.Range with int bounds excludes 5, so one of five x offsets from
                        // +1.4 m to -1.4 m, in 0.7 m steps, is chosen with equal chance.
                        int rndVal = UnityEngine.Random.Range(0, 5);
                        switch (rndVal)
                        {
                            case 0:
                                tmpPos.x += 1.4f;
                                break;
                            case 1:
                                tmpPos.x += 0.7f;
                                break;
                            case 2:
                                tmpPos.x += 0.0f;
                                break;
                            case 3:
                                tmpPos.x -= 0.7f;
                                break;
                            case 4:
                                tmpPos.x -= 1.4f;
                                break;
                        }
                        this.GmPlayerGos[teamNo, i].transform.position = tmpPos;
                    }
                }
                //壁人間の位置を取っておく
                if (i == wallPlNo)
                {
                    // The returned point is the table position, taken before any random offset and
                    // even when the player's GameObject is missing.
                    tmpWallPos = new Vector3(pos.x, 0.0f, pos.z);
                }
            }
        }
        return (tmpWallPos);
    }

    /// <summary>
    /// Same layout as MtcFoulPosSetByTbl, except that table slot i is applied to player posIds[i],
    /// and the random offset goes to player index 0 whichever slot it fills.
    /// </summary>
    private Vector3 MtcFoulPosSetByTbl_PosIds(Soccer.Common.GameFForm fData, int teamNo, int _wallPlNo, float flip, int[] posIds)
    {
        Vector3 tmpWallPos = Vector3.zero;

        //（傾っき）可動域
        float wRange = FieldScr.ptcWIDTH_H * flip;
        float hRange = FieldScr.ptcHEIGHT_H * flip;

        // A wall slot is turned into a player index; -1 is passed on unmapped, and callers that
        // pass -1 do not use the returned point.
        int wallPlNo = (_wallPlNo == -1) ? -1 : posIds[_wallPlNo];

        //	人
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            //Pos(0〜14･･・15)の並び
            if (fData.pos[(i * 2)] != 150)
            {
                //配置コードが150(999.99)でないならば人配置
                float rx = fData.pos[(i * 2)] / 100.0f;
                float rz = fData.pos[(i * 2) + 1] / 100.0f;
                Vector3 pos = new Vector3(rx * wRange, 0.0f, rz * hRange);
                //キック時のVS処理
                int judgeNo = posIds[i];
                // The wall position below is recorded even when this player's GameObject is
                // missing.
                if (this.GmPlayerGos[teamNo, judgeNo] != null)
                {
                    this.GmPlayerGos[teamNo, judgeNo].transform.position = pos;
                    //キック時のVS処理
                    if (judgeNo == 0)
                    {
                        Vector3 tmpPos = this.GmPlayerGos[teamNo, judgeNo].transform.position;
                        int rndVal = UnityEngine.Random.Range(0, 5);
                        switch (rndVal)
                        {
                            case 0:
                                tmpPos.x += 1.4f;
                                break;
                            case 1:
                                tmpPos.x += 0.7f;
                                break;
                            case 2:
                                tmpPos.x += 0.0f;
                                break;
                            case 3:
                                tmpPos.x -= 0.7f;
                                break;
                            case 4:
                                tmpPos.x -= 1.4f;
                                break;
                        }
                        this.GmPlayerGos[teamNo, judgeNo].transform.position = tmpPos;
                    }
                }
                //壁人間の位置を取っておく
                if (judgeNo == wallPlNo)
                {
                    tmpWallPos = new Vector3(pos.x, 0.0f, pos.z);
                }
            }
        }
        return (tmpWallPos);
    }

    private void MtcPlPosDismissFkVec()
    {
        //	壁と関係のない人間を強制移動　設置されたFKにめり込まないようにする
        float ry = Mathf.Atan2(MtcPkFkDirXZNml.x, MtcPkFkDirXZNml.z) * Mathf.Rad2Deg;
        // ry is the yaw of MtcPkFkDirXZNml (Atan2 of x over z), so tmpQ turns local +Z onto the
        // kick direction and its inverse brings world offsets into a kick-aligned frame.
        Quaternion tmpQ = Quaternion.Euler(0, ry, 0);
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            PlayerScript tmpPlScr = this.GmPlayerScrs[StartBallTeam, i];
            if (tmpPlScr != null)
            {
                //	FKを蹴った向きに対して人間がめり込んでないか探す
                Vector3 plForwF = tmpPlScr.transform.position - StartBallPos;
                plForwF.y = 0;
                // In this frame z runs along the kick from the ball and x runs across it.
                plForwF = Quaternion.Inverse(tmpQ) * plForwF;
                // The cleared corridor runs from 8 m behind to 25 m ahead of the ball and 4 m to
                // either side. Example: a StartBallTeam player at local (1.5, 0, 10) is inside and
                // is moved to (4, 0, 10).
                if ((plForwF.z > -8.0f) && (plForwF.z < 25.0f) && (plForwF.x > -4.0f) && (plForwF.x < 4.0f))
                {
                    //	めり込んでいる人間を移動
                    float posX;
                    // Players go to the nearer edge of the corridor, and a player exactly on the
                    // centre line goes to +4.
                    if (plForwF.x < 0.0f)
                    {
                        posX = -4.0f;
                    }
                    else
                    {
                        posX = 4.0f;
                    }

                    Vector3 tmpPosB = plForwF;
                    plForwF.x = posX;
                    plForwF = tmpQ * plForwF;
                    plForwF += StartBallPos;    //	実際のポジションに戻す

                    //	プレーヤーが攻撃側から見て、オフサイドラインをオーバーしているならLineの外に出す
                    float offLineZ = this.PlMgrScr.GetOffsideLineZ(tmpPlScr.GetPlayerTm());

                    // When the new spot fails checkLineSimple or lies beyond the z that
                    // GetOffsideLineZ returns, the opposite edge is used instead. That edge is
                    // only pulled back by RevisePitchLinePos, and it is not tested against the
                    // offside line.
                    if (!FieldScr.checkLineSimple(plForwF, 0.0f) || plForwF.z > offLineZ)
                    {
                        //逆側に埒るか
                        tmpPosB.x = -posX;
                        tmpPosB = tmpQ * tmpPosB;
                        tmpPosB += StartBallPos;
                        plForwF = FieldScr.RevisePitchLinePos(tmpPosB, 0.0f);
                    }
                    tmpPlScr.transform.position = plForwF;
                }
            }
        }
    }

    /// <summary>
    /// Every existing player of team tm who stands less than rr from cPos, measured on the ground,
    /// is moved onto the circle along the same direction.
    /// </summary>
    private void MtcPlPosOutRange(int tm, float rr, Vector3 cPos)
    {
        //	Cpos中心、r半径の円外に選手を強制移動する。
        for (int i = 0; i < GAME_TEAM_PLAYER_NUM; i++)
        {
            if (this.GmPlayerGos[tm, i] != null)
            {
                Vector3 plPos = this.GmPlayerGos[tm, i].transform.position;
                Vector3 distFl = plPos - cPos;
                distFl.y = 0.0f;
                float distFlLength = distFl.magnitude;
                if (distFlLength < rr)
                {
                    // Normalize leaves a zero vector for a player standing exactly on cPos, so
                    // that player is set onto cPos itself. Example: cPos at the origin, a player
                    // at (3, 0, 4) at distance 5 and rr 9 give (5.4, 0, 7.2).
                    distFl.Normalize();
                    Vector3 setPos = distFl * rr + cPos;
                    // If the spot on the circle fails the pitch test with margin -0.5, the point
                    // on the opposite side of the circle is used; that point is not tested again.
                    if (!FieldScr.checkLineSimple(setPos, -0.5f))
                    {
                        //	ピッチ外に飛び出していたら180度逆にして配置　
                        setPos = -distFl * rr + cPos;
                    }
                    // The new position takes cPos's y, because the flat offset is added to cPos.
                    this.GmPlayerGos[tm, i].transform.position = setPos;
                }
            }
        }
    }

    /* ---------------------------------------------------------------------------------------- */
    /*	環境音スピードアップ																		*/
    /* ---------------------------------------------------------------------------------------- */
    public void AmbientSdUp()
    {
    }

    /* ---------------------------------------------------------------------------------------- */
    /*	観客成長																					*/
    /* ---------------------------------------------------------------------------------------- */
    public void AudienceCtrl_Set(bool isHome, AudienceControlScript.TRGEVENT trg, GameObject plGo = null)
    {
        // A newer trigger flushes any still-pending one at once, during a match with SoundAcFlag
        // set, and then waits 0.15 s itself. Outside a match the pending trigger is simply
        // overwritten.
        if (this.MtcAC_DelayTimer >= 0.0f && this.GameKind == GameManagerScript.GAME_KIND.GM_MTC_MATCH && this.SoundAcFlag)
        {
            Singleton<SoundUtil>.I.SetEventTrg_AudienceCtrl(this.MtcAC_DelayIsHome, this.MtcAC_DelayTrg, this.MtcAc_DelayGo);
        }

        this.MtcAC_DelayTimer = 0.15f;
        this.MtcAC_DelayIsHome = isHome;
        this.MtcAC_DelayTrg = trg;
        this.MtcAc_DelayGo = plGo;
    }

    private void AudienceCtrl_Move()
    {
        if (this.MtcAC_DelayTimer >= 0.0f)
        {
            // The timer stays negative after it crosses zero, so each stored trigger fires at most
            // once, and RetryRcSoundStop's -1 keeps it from firing.
            MtcAC_DelayTimer -= Time.deltaTime;
            if (this.MtcAC_DelayTimer < 0.0f)
            {
                //	試合中か
                if (this.GameKind == GameManagerScript.GAME_KIND.GM_MTC_MATCH && this.SoundAcFlag)
                {
                    Singleton<SoundUtil>.I.SetEventTrg_AudienceCtrl(this.MtcAC_DelayIsHome, this.MtcAC_DelayTrg, this.MtcAc_DelayGo);
                }
            }
        }
    }
    /* ---------------------------------------------------------------------------------------- */
    /*	実況																						*/
    /* ---------------------------------------------------------------------------------------- */
    private void RealCondition_Set(int prio, float tim, string code, int bCardID = 0, int aCardID = 0)
    {
        // Holds at most one delayed line. While one is pending (timer ≥ 0), calls with a lower
        // prio are dropped entirely. Example: with FLOW0018 waiting at prio 1, a prio 0 in-play
        // line is lost, while a prio 1 line with tim 0 plays at once and FLOW0018 still follows.
        bool setFlag = false;

        if (this.MtcRC_DelayTimer >= 0.0f)
        {
            if (prio >= this.MtcRC_DelayPrio) setFlag = true;
        }
        else
        {
            setFlag = true;
        }

        if (setFlag)
        {
            // An immediate line does not touch the pending one, so both can play.
            if (tim <= 0.0f)
            {
                //	試合中か
                if (this.GameKind == GameManagerScript.GAME_KIND.GM_MTC_MATCH && this.SoundRcFlag)
                {
                    Singleton<SoundUtil>.I.SetEventTrg_PlayByPlayVoiceCtrl(code, bCardID, aCardID);
                }
            }
            else
            {
                // A delayed call replaces any pending line of equal or lower prio, so its code is
                // never played.
                this.MtcRC_DelayTimer = tim;
                this.MtcRC_DelayPrio = prio;
                this.MtcRC_DelayCode = code;
                this.MtcRC_DelayBCardId = bCardID;
                this.MtcRC_DelayACardId = aCardID;
            }
        }
    }

    /// <summary>
    /// Fires the delayed commentary line once its timer runs out, but only during a match with
    /// SoundRcFlag set; otherwise the line is discarded.
    /// </summary>
    private void RaalCondition_Move()
    {
        if (this.MtcRC_DelayTimer >= 0.0f)
        {
            this.MtcRC_DelayTimer -= Time.deltaTime;
            if (this.MtcRC_DelayTimer < 0.0f)
            {
                // Clearing the code after firing means a timer that stays negative cannot replay
                // it.
                if (this.MtcRC_DelayCode != null)
                {
                    //	試合中か
                    if (this.GameKind == GameManagerScript.GAME_KIND.GM_MTC_MATCH && this.SoundRcFlag)
                    {
                        Singleton<SoundUtil>.I.SetEventTrg_PlayByPlayVoiceCtrl(this.MtcRC_DelayCode, this.MtcRC_DelayBCardId, this.MtcRC_DelayACardId);
                    }
                    this.MtcRC_DelayCode = null;
                }
            }
        }
    }

    private void RetryRcSoundStop()
    {
        // -1 stops both countdowns. The stored commentary code is kept, but it cannot fire until a
        // new delayed call replaces it.
        this.MtcRC_DelayTimer = -1.0f;
        this.MtcAC_DelayTimer = -1.0f;
        Singleton<SoundUtil>.I.StopAllSound("PLAYBYPLAY_VOICE");
    }

    private void SetRealCondition_OpenDemo()
    {
        // Priority 1 with no delay, so it plays at once unless a higher-priority line is pending.
        this.RealCondition_Set(1, 0.0f, "FLOW0001");
    }

    private void SetRealCondition_KickOffFirst(bool isBigMatch)
    {
        // In TUTO mode the first kickoff is silent, and only the flag is set. Every other path
        // also sets the flag, so later kickoffs play FLOW0004, or FLOW0008 for a big match.
        if (this.MtcMode == GameManagerScript.MTC_MODE.TUTO && this.MtcTuto_RcKickoff == false)
        {
            this.MtcTuto_RcKickoff = true;
            return;
        }
        else
        {
            this.MtcTuto_RcKickoff = true;
        }
        if (isBigMatch == false)
        {
            this.RealCondition_Set(1, 0.0f, "FLOW0004");
        }
        else
        {
            this.RealCondition_Set(1, 0.0f, "FLOW0008");
        }
    }
    private void SetRealCondition_KickOffSecond()
    {
        //セカンドハーフスタート
        if (this.MtcTeam0Score == this.MtcTeam1Score)
        {
            if (this.MtcTeam0Score == 0)
            {
                this.RealCondition_Set(1, 0.0f, "FLOW0029");
            }
            else
            {
                this.RealCondition_Set(1, 0.0f, "FLOW0030");
            }
        }
        else
        {
            this.RealCondition_Set(1, 0.0f, "FLOW0027");
        }
    }

    private void SetRealCondition_KickOffInScore()
    {
        // When team 0 kicks off after a goal, FLOW0012 plays whatever the score. For team 1, the
        // absolute score gap picks the line: 0 gives FLOW0014, 1 gives FLOW0010, and more gives
        // FLOW0011; for example, 3-1 gives FLOW0011.
        if (this.StartBallTeam == 0)
        {
            this.RealCondition_Set(1, 0.0f, "FLOW0012");
        }
        else
        {
            if (this.MtcTeam0Score == this.MtcTeam1Score)
            {
                this.RealCondition_Set(1, 0.0f, "FLOW0014");
            }
            else
            {
                int diffN = this.MtcTeam0Score - this.MtcTeam1Score;
                if (diffN < 0) diffN *= -1;
                if (diffN == 1)
                {
                    this.RealCondition_Set(1, 0.0f, "FLOW0010");
                }
                else
                {
                    this.RealCondition_Set(1, 0.0f, "FLOW0011");
                }
            }
        }
    }

    /// <summary>
    /// A phase state machine in MtcRC_TimePhase that says each in-play line once. Phases 0 to 9
    /// cover the first half and 10 to 19 the second. These lines use priority 0, so a pending
    /// priority 1 line blocks them.
    /// </summary>
    private void SetRealCondition_MoveInPlay()
    {
        //	継続試合中の実況をちょっとずつ実行
        if (this.MtcRound != 0)
        {
            // Any nonzero MtcRound lifts the phase into the second-half range, skipping whatever
            // first-half lines were not yet said.
            if (this.MtcRC_TimePhase < 10)
            {
                this.MtcRC_TimePhase = 10;
            }
        }

        switch (this.MtcRC_TimePhase)
        {
            //---------------
            //前半
            //---------------
            case 0: //　試合経過前半１
                // For halves shorter than 30 minutes, the mid-half line is skipped.
                if (this.MtcCfgHalfMin < 30.0f)
                {
                    //ゲーム時間が短いとき
                    this.MtcRC_TimePhase++;
                }
                else
                {
                    // The cast applies before the division: a 45-minute half gives (int)45 / 2 =
                    // 22, so the line plays once MtcPlayGameSec / 60 reaches 22.
                    int halfTime = (int)this.MtcCfgHalfMin / 2;
                    if ((this.MtcPlayGameSec / 60) >= halfTime)
                    {
                        this.MtcRC_TimePhase++;
                        //ハーフゲーム経過状態を表示
                        this.RealCondition_Set(0, 0.0f, "FLOW0015");
                    }
                }
                break;

            case 1: //　試合終了目前前半１
                // With no added time configured, the phase jumps straight to the silent phase 9.
                // Otherwise FLOW0016 plays when added time starts, and the phase moves to 2, which
                // has no case, so the first half says nothing more.
                if (this.MtcCfgAdd0Min == 0)
                {
                    this.MtcRC_TimePhase = 9;
                }
                else
                {
                    if (this.MtcIsAddTime == true)
                    {
                        this.MtcRC_TimePhase++;
                        //前半終了目前を告げるアナウンス
                        this.RealCondition_Set(0, 0.0f, "FLOW0016");
                    }
                }
                break;

            case 9:
                break;

            //---------------
            //後半
            //---------------
            case 10: //　試合後半２
                if (this.MtcCfgHalfMin < 30.0f)
                {
                    //ゲーム時間が短いとき
                    this.MtcRC_TimePhase++;
                }
                else
                {
                    // Same halfway test as phase 0, using the same half length.
                    int halfTime = (int)this.MtcCfgHalfMin / 2;
                    if ((this.MtcPlayGameSec / 60) >= halfTime)
                    {
                        //ハーフゲーム経過状態を表示
                        this.MtcRC_TimePhase++;
                        this.RealCondition_Set(0, 0.0f, "FLOW0033");
                    }
                }
                break;
            case 11: //　試合終了目前後半
                // Both branches end in the silent phase 19, so the end-of-half line plays at most
                // once, and only when added time is configured.
                if (this.MtcCfgAdd1Min == 0)
                {
                    this.MtcRC_TimePhase = 19;
                }
                else
                {
                    if (this.MtcIsAddTime == true)
                    {
                        this.MtcRC_TimePhase = 19;
                        //後半終了目前を告げるアナウンス
                        if (this.MtcTeam0Score == this.MtcTeam1Score)
                        {
                            this.RealCondition_Set(0, 0.0f, "FLOW0034");	//同点
                        }
                        else
                        {
                            // The absolute score gap chooses between the one-goal and larger-gap
                            // lines.
                            int diffN = this.MtcTeam0Score - this.MtcTeam1Score;
                            if (diffN < 0) diffN *= -1;
                            if (diffN == 1)
                            {
                                this.RealCondition_Set(0, 0.0f, "FLOW0035");	//1点差
                            }
                            else
                            {
                                this.RealCondition_Set(0, 0.0f, "FLOW0036");	//2点差以上
                            }
                        }
                    }
                }
                break;
            case 19:
                break;
        }
    }

    public void SetRealCondition_HarfEnd()
    {
        // The 0.15 s delay makes this a pending priority 1 line, which holds back the priority 0
        // in-play lines until it plays.
        this.RealCondition_Set(1, 0.15f, "FLOW0018");		//前半終了
    }

    public void SetRealCondition_HarfEndAfter()
    {
        // Also delayed 0.15 s at priority 1, so if this runs while FLOW0018 is still pending it
        // replaces it. Gaps of 1, 2 and 3 or more pick FLOW0023, FLOW0025 and FLOW0026.
        if (this.MtcTeam0Score == MtcTeam1Score)
        {
            if (this.MtcTeam0Score == 0)
            {
                this.RealCondition_Set(1, 0.15f, "FLOW0020");	//0対0
            }
            else
            {
                this.RealCondition_Set(1, 0.15f, "FLOW0022");	//同点
            }
        }
        else
        {
            int diffN = this.MtcTeam0Score - this.MtcTeam1Score;
            if (diffN < 0) diffN *= -1;
            if (diffN == 1)
            {
                this.RealCondition_Set(1, 0.15f, "FLOW0023");	//1点差
            }
            else if (diffN == 2)
            {
                this.RealCondition_Set(1, 0.15f, "FLOW0025");	//2点差
            }
            else
            {
                this.RealCondition_Set(1, 0.15f, "FLOW0026");	//2点差以上
            }
        }
    }

    public void SetRealCondition_GameSet()
    {
        // Delayed 0.15 s at priority 1, like the half-end line.
        this.RealCondition_Set(1, 0.15f, "FLOW0037");	//試合終了
    }

    public void SetRealCondition_GameEndAfter()
    {
        // These lines play at once (delay 0). For a team 0 win, MtcRC_InLose set picks FLOW0043
        // whatever the margin. Otherwise the margin, or team 1's margin when team 1 wins, picks
        // the 1, 2 or 3-or-more line.
        if (this.MtcTeam0Score == this.MtcTeam1Score)
        {
            if (this.MtcTeam0Score == 0)
            {
                this.RealCondition_Set(1, 0, "FLOW0044");	//0対0
            }
            else
            {
                this.RealCondition_Set(1, 0, "FLOW0045");	//同点
            }
        }
        else if (this.MtcTeam0Score > this.MtcTeam1Score)
        {
            //プレーヤー側の勝ち
            if (this.MtcRC_InLose == true)
            {
                this.RealCondition_Set(1, 0, "FLOW0043");	//劣勢からの勝利
            }
            else
            {
                int diffScN = this.MtcTeam0Score - this.MtcTeam1Score;
                if (diffScN == 1)
                {
                    this.RealCondition_Set(1, 0, "FLOW0040");	//1点差
                }
                else if (diffScN == 2)
                {
                    this.RealCondition_Set(1, 0, "FLOW0041");	//2点差
                }
                else
                {
                    this.RealCondition_Set(1, 0, "FLOW0042");	//2点差以上
                }
            }
        }
        else
        {
            //CPU側の勝ち
            int diffScN = this.MtcTeam1Score - this.MtcTeam0Score;
            if (diffScN == 1)
            {
                this.RealCondition_Set(1, 0, "FLOW0046");	//1点差
            }
            else if (diffScN == 2)
            {
                this.RealCondition_Set(1, 0, "FLOW0047");	//2点差
            }
            else
            {
                this.RealCondition_Set(1, 0, "FLOW0048");	//2点差以上
            }
        }
    }

    public void SetRealCondition_ThrowIn()
    {
        // Plays at once at priority 1 unless a pending line of higher priority blocks it.
        this.RealCondition_Set(1, 0.0f, "SET0001");	//ThrowInセットプレー
    }

    public void SetRealCondition_GoalKick()
    {
        // Plays at once at priority 1 under the same priority rule as the throw-in line.
        this.RealCondition_Set(1, 0.0f, "SET0003");	//GoalKickセットプレー
    }
}
