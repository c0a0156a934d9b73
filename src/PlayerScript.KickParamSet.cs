/*
 * Turns one kick data record plus the caller's direction, distance and flags into the kick state
 * held in KickParamSt: direction, force, launch angle, curve, sideways blur and miss flag, foot
 * and animation, ball effect, timed side effects and a presentation id. KickParamSetCore does this
 * only when no replay is running, and its order matters. KickParamMotSet reads the dirXZNml and
 * kickPhaseType it has just stored, KickParamCurveSet reads isTapXY and the cvStAng from the tap
 * branch, and KickParamRcSet reads targetPos and atrbGrounder. Integer table fields are mostly
 * scaled by dividing by 100, and several effects are gated by UnityEngine.Random rolls.
 */
using UnityEngine;
using DG.Tweening;
using Soccer.Common;

//--------------------------------------------------------------------
// プレイヤーの挙動を司るスクリプト。
//--------------------------------------------------------------------

/// <summary>
/// プレイヤーの挙動スクリプト
/// </summary>
public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Builds the whole kick state. In tap mode (Xy_tap nonzero) dirXZNml arrives as a target
    /// point; otherwise it is a direction. The phase change and the collision-off flag at the end
    /// run even during replay.
    /// </summary>
    private void KickParamSetCore(KICKID kickId, Soccer.Common.GameKickDataModelAbstract.Param kData, Vector3 dirXZNml, float flagDst, bool contrastFlag, bool tapFlag, bool directFlag,
                                  bool fitFlag, PlMovePhase phase, bool collOffFlag)
    {
        // The ball is read several times below: its flat position for distances, and its position
        // and velocity for the kick-time snapshot.
        GameObject ballGo = PlMgrScr.GetPlBallGo();
        BallScript ballScr = PlMgrScr.GetPlBallScr();

        //--------------------
        // 変数セット
        //--------------------
        if (GameMgrScr.IsMtcInReplay() == false)
        {
            // シュートひき転送用
            KickParamSt.shootRepMode = tShootRepMode;

            KickParamSt.kickId = kickId;

            // Both adjustments run before the branch, so in tap mode they change the target point
            // and in flag mode they change the direction. Shoot_adj is scaled by 1/100 before
            // dirAdjust uses it.
            dirXZNml = actionSkillPassAdjust(kData.Pass_adj, dirXZNml);
            dirXZNml = dirAdjust(dirXZNml, kData.Shoot_adj / 100.0f);

            //----- 角度、力、方向 -----
            if (kData.Xy_tap != 0) // X,Y指定
            {
                KickParamSt.isTapXY = true;
                // Keeps the target's height before the vector is flattened; it later becomes the
                // opposite side in the Atan2 for the launch angle.
                float tmp = dirXZNml.y;

                KickParamSt.tapXYPos = new Vector3(dirXZNml.x, dirXZNml.y, dirXZNml.z);
                Vector3 tmpTarget = new Vector3(dirXZNml.x, 0f, dirXZNml.z);
                Vector3 tmpBall = new Vector3(ballGo.transform.position.x, 0f, ballGo.transform.position.z);
                // Horizontal vector from the ball to the target. orgDst is its length, for example
                // ball (0,0,0) and target (3,1,4) give orgDst 5, and dirXZNml is then normalised.
                dirXZNml = tmpTarget - tmpBall;
                float orgDst = dirXZNml.magnitude;
                dirXZNml.Normalize();

                float force = KickParamForceSet(kData);
                float pow = KickParamPowerGet(kData);

                // Range is the table force, with its random spread, times the power multiplier
                // from KickParamPowerGet.
                KickParamSt.force = force * pow;

                // スルールートの場合は力＜ターゲット距離ならターゲット距離まで飛距離をあげる
                if ((kData.Xy_tap == 2) && (KickParamSt.force < orgDst))
                {
                    // For Xy_tap 2 the force is raised to the target distance, so the ball always
                    // reaches the target.
                    KickParamSt.force = orgDst;
                }

                // 力からカーブ開始角を算出
                if (orgDst > KickParamSt.force)
                {
                    // When the target lies beyond the force, the start angle stays at -0.5, which
                    // is the same value the formula below gives when force equals orgDst.
                    KickParamSt.cvStAng = -0.5f;
                }
                else
                {
                    // Example: force 10 and orgDst 5 give -1 / (2 * 2) = -0.25. The more spare
                    // range, the smaller the start angle. KickParamCurveSet later multiplies this
                    // by the signed curve angle.
                    KickParamSt.cvStAng = (-1.0f / (KickParamSt.force / orgDst * 2.0f));
                }

                if (kData.Xy_tap == 1) // ディープロブ
                {
                    // With more than twice the needed range, the angle aims straight at the
                    // target's height. Example: tmp 2 and orgDst 2 give Atan2(2, 2) = 45 degrees.
                    if ((KickParamSt.force / 2.0f) > orgDst)	// 飛距離に余裕がある場合は飛距離により角度調整
                    {
                        KickParamSt.angX = Mathf.Atan2(tmp, orgDst) * Mathf.Rad2Deg;
                    }
                    else if (kData.Max_y_pos > 0) // 余裕がない かつ、Max_y_pos指定ありの場合
                    {
                        // Max_y_pos / 100 is taken as the height reached at half the range.
                        // Example: Max_y_pos 300 and force 12 give Atan2(3, 6), about 26.6
                        // degrees.
                        float tmp2 = ((float)kData.Max_y_pos / 100);
                        KickParamSt.angX = Mathf.Atan2(tmp2, KickParamSt.force / 2.0f) * Mathf.Rad2Deg;
                    }
                    else   // 余裕がない かつ、 Max_y_pos指定なしの場合
                    {
                        KickParamSt.angX = KickParamAngSet(kData);
                    }
                }
                else if (kData.Xy_tap == 2) // スルー
                {
                    // The through kick adds the elevation to the target's height to the table
                    // angle and its random spread.
                    KickParamSt.angX = KickParamAngSet(kData) + Mathf.Atan2(tmp, orgDst) * Mathf.Rad2Deg;
                }
            }
            else // フラグ指定
            {
                KickParamSt.isTapXY = false;

                //----- 力、方向(陣とりパスの場合は進路が陣地にくるよう力を算出) -----
                float orgForce;
                // A nonzero Land_gr_mode replaces the direction and base force with those toward a
                // pitch grid cell. The side of that cell is picked by actLandFlag.
                if (kData.Land_gr_mode != 0)
                {
                    // 向きと位置により陣内か敵陣かのフラグ算出
                    bool actLandFlag = false;
                    Vector3 ballXZ = new Vector3(ballGo.transform.position.x, 0f, ballGo.transform.position.z);
                    switch (kData.Land_gr_mode)
                    {
                        case 1: // ゴールライン
                            // For team 0, actLandFlag is false when the ball's x is above 0 and
                            // true otherwise. Team 1 uses the mirrored test, x below 0.
                            actLandFlag = ((((PlayerTm == 0) ? (ballXZ.x > 0.0f) : (ballXZ.x < 0.0f))) ? false : true);
                            break;
                        case 2:// リバースゴールライン
                            // This is the reverse of case 1: team 0 tests x below 0, team 1 tests
                            // x above 0.
                            actLandFlag = ((((PlayerTm == 0) ? (ballXZ.x < 0.0f) : (ballXZ.x > 0.0f))) ? false : true);
                            break;
                        case 3: // ベクトルのXで判定
                        default:
                            // Heading in degrees, from +Z toward +X, in the range -180 to 180.
                            // Unlisted modes also land here through default.
                            float ang = Mathf.Atan2(dirXZNml.x, dirXZNml.z) * Mathf.Rad2Deg;
                            if (PlayerTm == 1)
                            {
                                // For team 1 the heading is turned by 180 degrees and wrapped into
                                // 0 to 360. Example: direction (-1,0,0) gives -90, then -270, then
                                // 90, so actLandFlag is true. For team 0 the same direction stays
                                // at -90 and gives false.
                                ang -= 180.0f;
                                if (ang < 0.0f)     ang += 360.0f;
                                ang %= 360.0f;
                            }
                            actLandFlag = ((0.0f <= ang) && (ang <= 180.0f)) ? true : false;
                            break;
                    }

                    // グリッド番号取得
                    int gridCd = ((actLandFlag == false) ? kData.Land_gr0 : kData.Land_gr1);
                    // The grid code is read as two digits, ones for X and tens for Y, each clamped
                    // to 0..4. Example: 23 gives gX 3 and gY 2. A negative code such as -7 gives
                    // gX -7, which is clamped to 0, and gY 0.
                    int gX = gridCd % 10;
                    int gY = gridCd / 10;
                    if (gX > 4)		                        gX = 4;
                    else if (gX < 0)                        gX = 0;
                    if (gY > 4)		                        gY = 4;
                    else if (gY < 0)                        gY = 0;
                    Vector3 targetPos = FieldScr.GetGridToPichPos(PlayerTm, gX, gY);

                    // グリッドのブレが有る場合は目標位置にランダムで加算する
                    if (kData.Land_gr_rnd != 0)
                    {
                        // Land_gr_rnd / 100 is the half-width of a uniform offset applied on each
                        // axis separately. Example: 150 moves the target by up to 1.5 in x and in
                        // z.
                        float setData = (float)kData.Land_gr_rnd / 100;
                        targetPos.x += UnityEngine.Random.Range(-1.0f * setData, setData);
                        targetPos.z += UnityEngine.Random.Range(-1.0f * setData, setData);
                    }

                    // The base force becomes the distance to the grid point, so before the power
                    // multiplier the ball is sized to land there.
                    dirXZNml = targetPos - ballXZ;
                    orgForce = dirXZNml.magnitude;
                    dirXZNml.Normalize();
                }
                else
                {
                    orgForce = KickParamForceSet(kData);
                }

                //----- 候補出し用フラグ又はキック用 -----
                KickParamSt.isTapXY = false;
                // Keeps the pre-blur direction; dirXZNml itself may still be changed by the blur
                // step.
                KickParamSt.flkDirXZNml = dirXZNml;
                KickParamSt.angX = KickParamAngSet(kData);
                float pow2 = KickParamPowerGet(kData);
                KickParamSt.force = orgForce * pow2;
                // A positive flagDst caps the force, for example force 20 with flagDst 12 gives
                // 12. Atrb_tap_dist 1 sets dst to -1, which switches the cap off.
                float dst = flagDst;
                if (kData.Atrb_tap_dist == 1)
                {
                    dst = -1;		// 意図的に外す
                }
                if ((dst > 0.0f) && (dst < KickParamSt.force)) KickParamSt.force = dst;

                // Max_y_pos指定ありの場合、ボールのYが指定値以下になるよう角度を算出する
                if (kData.Max_y_pos > 0)
                {
                    // Same half-range apex formula as in tap mode. It overrides the table angle
                    // whenever Max_y_pos is set.
                    float tmp = ((float)kData.Max_y_pos / 100);
                    KickParamSt.angX = Mathf.Atan2(tmp, KickParamSt.force / 2.0f) * Mathf.Rad2Deg;
                }
            }

            // ターゲット保存
            if (KickParamSt.force < 2.0f) KickParamSt.force = 2.0f;
            // The force has just been floored at 2. The target is measured from the player's
            // transform, not from the ball, and is force units along the direction.
            Vector3 targetVec = (KickParamSt.force * dirXZNml);
            Vector3 target = targetVec + this.transform.position;
            KickParamSt.targetPos = new Vector3(target.x, target.y, target.z);

            //----- ブレ -----
            KickParamSt.missFlag = false;
            // Blur applies only in flag mode (Xy_tap 0). ang is uniform in [-bd, bd], and the
            // target is moved sideways along the direction turned 90 degrees about Y. Example: ang
            // 0.2 and BlurMaxDst 5 move it 1 unit.
            float bd = KickParamBulrGet(kData);
            if ((bd > 0) && (kData.Xy_tap == 0))
            {
                float ang = UnityEngine.Random.Range(-bd, bd);
                Vector3 vec2 = Quaternion.Euler(0f, 90f, 0f) * dirXZNml;
                float rng = BlurMaxDst * ang;
                vec2 *= rng;
                float x = vec2.x;
                float z = vec2.z;

                KickParamSt.targetPos.x += x;
                KickParamSt.targetPos.z += z;

                // Direction and force are recomputed from the player to the moved target, so the
                // force grows slightly, for example 10 becomes about 10.05 with a 1 unit offset.
                dirXZNml = KickParamSt.targetPos - transform.position;
                KickParamSt.force = dirXZNml.magnitude;
                dirXZNml.Normalize();

                // 距離ブレ算出(シュート属性で敵ゴールシュートの場合はブレ無効の距離を確認する)
                bool guessing = false;
                // Only shots ask the field whether this direction is a goal guess; guessing stays
                // false for other kicks.
                if (kData.Atrb_shoot != 0)
                {
                    Vector3 ball = new Vector3(ballGo.transform.position.x, 0.2f, ballGo.transform.position.z);
                    Vector3 dirVec = new Vector3(dirXZNml.x, 0.0f, dirXZNml.z);
                    FieldScr.GetGoalGuessPoint(out guessing, PlayerTm, ball, dirVec, 60f);
                }

                // A sideways offset larger than MissRngDst marks the kick as a miss, unless the
                // goal guess check reported guessing.
                if ((Mathf.Abs(rng) > MissRngDst) && (guessing == false))
                {
                    KickParamSt.missFlag = true;
                }
            }

            //----- キック位相、アニメ -----
            KickParamSt.kickPhaseType = kData.Kick_ph_type;
            // The phase type is kept both in the kick state and in KickMvPhaseType.
            KickMvPhaseType = kData.Kick_ph_type;
            KickParamSt.contrastFlag = contrastFlag;
            KickParamSt.tapFlag = tapFlag;
            KickParamSt.dirXZNml = dirXZNml;
            // Must follow the dirXZNml and kickPhaseType assignments just above, because the foot
            // and animation choice reads both.
            KickParamMotSet(kData);

            //----- キックミート -----
            KickParamSt.atrbShoot = ((kData.Atrb_shoot == 1) ? true : false);
            KickParamSt.setplayType = (SET_KICK_TYPE)kData.Atrb_setplay;
            KickParamSt.setplayFlag = ((KickParamSt.setplayType != SET_KICK_TYPE.SET_KICK_NONE) ? true : false);
            KickParamSt.atrbAISp = (KICK_AI_SP_TYPE)kData.Atrb_ai_sp;
            KickParamSt.ballKpFlag = fitFlag;
            KickParamSt.directFlag = directFlag;

            // Runs after tap mode has set cvStAng and isTapXY; it may rescale or replace cvStAng.
            // When Cv_ang is 0, cvStAng is not written here.
            KickParamSt.cvAng = KickParamCurveSet(kData);

            // A Drive_per of 0 or less falls back to 0.3; otherwise the value is divided by 100,
            // so 45 gives 0.45.
            KickParamSt.DrvPer = ((kData.Drive_per <= 0) ? 0.3f : (float)kData.Drive_per / 100);
            KickParamSt.DrvPow = (float)kData.Drive_pow / 100;
            KickParamSt.backSpinPow = (float)kData.Back_pow / 100;
            KickParamSt.after_flz_tm = (float)kData.After_flz / 100;
            KickParamSt.vlDisableTime = (float)kData.Vol_time / 100;
            KickParamSt.markFlag = ((kData.Mark == 1) ? true : false);
            KickParamSt.soundFlag = ((kData.Sound == 1) ? true : false);

            KickParamBallEffSet(kData);

            KickParamSt.atrbGrounder = ((kData.Atrb_grn != 0) ? true : false);
            // Each new kick starts with the offside check on and the kpKickFlag cleared.
            KickParamSt.offsideCkFlag = true;
            KickParamSt.kpKickFlag = false;
            KickParamSt.atrbCentering = kData.Atrb_cent;
            KickParamSt.fkWallJmpMode = kData.Fk_wall_jmp;
            KickParamSt.atrbTechPtsCent = ((kData.Atrb_t_cent != 0) ? true : false);
            KickParamSt.noGoalFlag = ((kData.No_goal != 0) ? true : false);
            KickParamSt.atrbVolley = ((kData.Atrb_volley != 0) ? true : false);
            KickParamSt.noCursorTime = ((float)kData.No_cur_time / 100);
            KickParamSt.grnCursorDist = kData.Grn_cur_dist;
            KickParamSt.exParams = kData.Ex_params;
            KickParamSt.atrbNoTrapMiss = ((kData.Atrb_ntrm != 0) ? true : false);

            KickParamSt.gkNoCatchFlag = false;
            // Failure roll for a goalkeeper catch. It needs Gk_poor and a skill number above 0.
            // Skill level 0 to 4 gives 60 to 100 percent, higher levels give 100 and negative
            // levels give 0. Random.Range(0, 100) returns 0..99, so 100 always succeeds.
            if ((kData.Gk_poor != 0) && (KickParamSt.actSklNo > 0))
            {// GK ボールキャッチ失敗
                int per = 0;
                switch (KickParamMv.actSklLv)
                {
                    case 0: per = 60; break;
                    case 1: per = 70; break;
                    case 2: per = 80; break;
                    case 3: per = 90; break;
                    case 4: per = 100; break;
                    default: if (KickParamMv.actSklLv > 4) per = 100; break;
                }
                if (UnityEngine.Random.Range(0, 100) < per)
                {
                    KickParamSt.gkNoCatchFlag = true;
                }
            }

            // -1 marks the penetration values as off. Example: Pene_dist 250 gives 2.5.
            if (kData.Pene_dist <= 0)
            {
                KickParamSt.paneDist = -1;
                KickParamSt.paneAng = -1;
            }
            else
            {
                KickParamSt.paneDist = ((float)kData.Pene_dist / 100);
                KickParamSt.paneAng = ((float)kData.Pene_ang / 100);
            }

            if (kData.Pene_time <= 0)
            {
                KickParamSt.paneTime = -1;
            }
            else
            {
                // A positive Pene_time takes precedence and turns off distance and angle.
                KickParamSt.paneTime = ((float)kData.Pene_time / 100);
                KickParamSt.paneDist = -1;
                KickParamSt.paneAng = -1;
            }

            // GKキャッチ無効化
            KickParamSt.gkActMode = kData.Gk_nr_flag;
            // The catch-disable effect stays active only if the Gk_nr_per roll succeeds; otherwise
            // gkActMode goes back to 0. On success a second, independent roll with Gk_nr_dper sets
            // the damage flag. The time and rare fields are written only on success.
            if (KickParamSt.gkActMode != 0)
            {
                float inv_per = (float)kData.Gk_nr_per / 100;
                if (UnityEngine.Random.Range(0f, 1f) < inv_per)
                {
                    KickParamSt.gkActTime = (float)kData.Gk_nr_time / 100;
                    inv_per = (float)kData.Gk_nr_dper / 100;
                    KickParamSt.gkActDmgFlag = (UnityEngine.Random.Range(0f, 1f) < inv_per) ? true : false;
                    KickParamSt.gkActOwnRare = kData.Gk_nr_mr;
                    KickParamSt.gkActGkRare = kData.Gk_nr_tr;
                }
                else
                {
                    KickParamSt.gkActMode = 0;
                }
            }

            // NoBallチェイス
            KickParamSt.noBallChsTime = -1.0f;
            // -1 means no ball chase. Nbch_per of 100 or more skips the roll; a lower value is a
            // chance, for example 40 gives 40 percent.
            if (kData.Nbch_time != 0)
            {
                if (kData.Nbch_per >= 100)
                {
                    KickParamSt.noBallChsTime = (float)kData.Nbch_time / 100;
                }
                else {
                    float setData = (float)kData.Nbch_per / 100;
                    if (UnityEngine.Random.Range(0f, 1f) < setData)
                    {
                        KickParamSt.noBallChsTime = (float)kData.Nbch_time / 100;
                    }
                }
            }
            // The rare value is -1 whenever the chase did not activate, so both fields agree.
            if (KickParamSt.noBallChsTime < 0.0f)
            {
                KickParamSt.noBallChsOwnRare = -1.0f;
            }
            else {
                KickParamSt.noBallChsOwnRare = kData.Nbch_mr;
            }

            // セットプレー乱数UP
            if (kData.Fkpk_run_rate != 0)
            {
                // A table value of 0 means an unchanged rate of 1.0.
                KickParamSt.fkpkRunRate = (float)kData.Fkpk_run_rate / 100;
            }
            else
            {
                KickParamSt.fkpkRunRate = 1.0f;
            }


            // トリッキーMISS効果
            KickParamSt.trGotFlag = 0;
            KickParamSt.trGotOwnRare = -1;
            KickParamSt.trGotOppRare = -1;
            // Same roll pattern as the ball chase. Flag 0 and rare values -1 stay unless
            // Tr_got_flag is set and the Tr_got_per roll passes.
            if (kData.Tr_got_flag != 0)
            {
                if (kData.Tr_got_per >= 100)
                {
                    KickParamSt.trGotFlag = kData.Tr_got_flag;
                    KickParamSt.trGotOwnRare = kData.Tr_got_mr;
                    KickParamSt.trGotOppRare = kData.Tr_got_tr;
                }
                else {
                    float setData = (float)kData.Tr_got_per / 100;
                    if (UnityEngine.Random.Range(0f, 1f) < setData)
                    {
                        KickParamSt.trGotFlag = kData.Tr_got_flag;
                        KickParamSt.trGotOwnRare = kData.Tr_got_mr;
                        KickParamSt.trGotOppRare = kData.Tr_got_tr;
                    }
                }
            }

            KickParamSt.shstop = ((float)kData.Shstop / 100);

            // Snapshot of the ball's position and velocity at the moment the kick is set up.
            KickParamSt.jstBallPos = new Vector3(ballGo.transform.position.x, ballGo.transform.position.y, ballGo.transform.position.z);
            KickParamSt.jstBallVec = new Vector3(ballScr.ballRigidbody.velocity.x, ballScr.ballRigidbody.velocity.y, ballScr.ballRigidbody.velocity.z);

            // リプレイ補正値を初期化
            GameMgrScr.mtcReplayAdjPos = Vector3.zero;

            // 演出セット
            KickParamRcSet(kData, directFlag);
        }

        // Runs in replay too. PLM_INVALID means the phase stays as it is; otherwise the phase is
        // set and the AI command ends. collOffFlag can only set KickCollOffFlag here, never clear
        // it.
        if (phase != PlMovePhase.PLM_INVALID)
        {
            PlSetPhase(phase, 0, 0);
            AICommanderEnd();
        }

        if (collOffFlag == true)
        {
            KickCollOffFlag = true;
        }
    }

    /// <summary>
    /// Chooses a pass presentation id or triggers a shot condition on the game manager, only for
    /// team 0. passRcId is reset to NONE first, so team 1 and the early return both leave NONE. It
    /// reads targetPos and atrbGrounder, so it must run after both are stored.
    /// </summary>
    private void KickParamRcSet(Soccer.Common.GameKickDataModelAbstract.Param kData, bool directFlag)
    {
        KickParamSt.passRcId = PASS_RC_ID.NONE;

        // 演出は１チームしか出さない
        if (PlayerTm == 0)
        {
            // 直接操作時に演出無しの場合は終了
            if ((kData.Sd_rc_direct != 0) && (directFlag == true))
            {
                // Sd_rc_direct nonzero means no presentation when the kick is under direct
                // control.
                return;
            }

            // 演出有る場合
            Vector3 targetVec = KickParamSt.targetPos - transform.position;
            // The offside z from GetOffsideLineTeam1 decides the behind-the-line pass case below.
            Vector3 offRight = PlMgrScr.GetOffsideLineTeam1();
            float dst = targetVec.magnitude;
            // frt is the cosine between +Z and the target direction: 1 straight ahead, 0 sideways,
            // -1 straight back.
            float frt = Vector3.Dot(Vector3.forward, targetVec.normalized);
            KICK_RC sndRc = (KICK_RC)kData.Sound_rc;
            // Sd_rc_wait / 100 is the delay, and Sd_rc_inplay the flag, handed to the two skill
            // shot conditions.
            float sndWt = (float)kData.Sd_rc_wait / 100;
            bool constFlag = ((kData.Sd_rc_inplay != 0) ? true : false);
            switch (sndRc)
            {
                case KICK_RC.NML_PASS:	// 通常パス
                    // The player must be at z above -10 and the target more than 10 away. Checks
                    // run in order: beyond the offside line wins first. Then frt above 0.65
                    // (within about 49 degrees) is front, or LONG for an airborne pass over 13.
                    // Then frt above -0.5 (within 120 degrees) is right or left by the sign of x.
                    // Anything else is BACK.
                    if ((transform.position.z > -10.0f) && (dst > 10.0f)) // 目標が近い場合には出さない
                    {
                        // 裏パス
                        if (offRight.z < KickParamSt.targetPos.z)
                        {
                            KickParamSt.passRcId = PASS_RC_ID.URA;
                        }
                        // 前パス
                        else if (frt > 0.65f)
                        {
                            if ((KickParamSt.atrbGrounder == false) && (dst > 13.0f))
                            {// 一定距離離れていてロングボール
                                KickParamSt.passRcId = PASS_RC_ID.LONG;
                            }
                            else {
                                KickParamSt.passRcId = PASS_RC_ID.FRONT;
                            }
                        }
                        // 横パス
                        else if (frt > -0.5f)
                        {
                            KickParamSt.passRcId = ((targetVec.x > 0.0f) ? PASS_RC_ID.RIGHT : PASS_RC_ID.LEFT);
                        }
                        // 後ろパス
                        else {
                            KickParamSt.passRcId = PASS_RC_ID.BACK;
                        }
                    }
                    break;

                // タップグラウンダー演出
                case KICK_RC.TAP_GRN_PASS:
                    // Needs a tighter forward cone (cosine above 0.7, about 45 degrees), more than
                    // 10 distance and a grounder.
                    if ((frt > 0.7f) && (dst > 10.0f) && (KickParamSt.atrbGrounder == true))
                    {
                        KickParamSt.passRcId = PASS_RC_ID.GRAND;
                    }
                    break;

                // センタリング演出
                case KICK_RC.CENTER_PASS:
                    KickParamSt.passRcId = PASS_RC_ID.CENTER;
                    break;

                // アクションスキルパス
                case KICK_RC.AS_PASS:
                    KickParamSt.passRcId = PASS_RC_ID.ACTSKL;
                    break;
                case KICK_RC.AS_CPASS:
                    KickParamSt.passRcId = PASS_RC_ID.ACTSKL_C;
                    break;

                // シュート演出
                case KICK_RC.NML_SHOOT:	// 通常
                    // The shot cases set no passRcId; they only call the game manager.
                    GameMgrScr.SetRealCondition_PlNmlShoot();
                    break;
                case KICK_RC.HEAD_SHOOT:	// ヘッド
                    GameMgrScr.SetRealCondition_PlHeadShoot();
                    break;
                case KICK_RC.VOLLEY_SHOOT:// ボレー
                    GameMgrScr.SetRealCondition_PlVlyShoot();
                    break;

                // アクションスキルシュート(ブレイク用)
                case KICK_RC.AS_NAME:	// カットイン発動
                    GameMgrScr.SetRealCondition_PlSklName(this, constFlag, sndWt);
                    break;
                case KICK_RC.AS_SHOOT:	// アクションスキルシュート
                    GameMgrScr.SetRealCondition_PlSklShoot(this, constFlag, sndWt);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the signed curve angle Cv_ang / 100 and sets cvStAng. Cv_foot 1 or 2 flips the sign
    /// when the dominant foot matches. Otherwise Cv_side 1 or 2 flips it by the player's side of
    /// the pitch and again for team 1, so two flips cancel. Example: Cv_side 1, team 1, x above 0
    /// keeps the original sign. A Cv_ang of 0 returns 0 and leaves cvStAng alone.
    /// </summary>
    private float KickParamCurveSet(Soccer.Common.GameKickDataModelAbstract.Param kData)
    {
        float setCv_ang = 0.0f;

        //----- キックカーブ -----
        if (kData.Cv_ang != 0)
        {
            bool isSetOneFlg = false;

            setCv_ang = (float)kData.Cv_ang / 100;		// 度数法に変換

            // ベーシックキックはユニット設定の利き足
            switch (kData.Cv_foot)
            {
                case 1: // 右足
                    if (Param.dominantFoot == 1)
                    {
                        setCv_ang = setCv_ang * -1.0f;
                    }
                    isSetOneFlg = true;
                    break;

                case 2: // 左足
                    if (Param.dominantFoot == 2)
                    {
                        setCv_ang = setCv_ang * -1.0f;
                    }
                    isSetOneFlg = true;
                    break;
            }

            // 上記以外の場合はキックの側面フラグを参照
            if (isSetOneFlg != true)
            {
                // 右足（X側がプラス ピッチ右)
                switch (kData.Cv_side)
                {
                    case 1:
                        if ((_transform.position.x > 0.0f))
                        {
                            setCv_ang = setCv_ang * -1.0f;
                        }
                        if (PlayerTm == 1)
                        {
                            setCv_ang = setCv_ang * -1.0f;
                        }
                        break;

                    // 左足(X側がマイナス ピッチ左)
                    case 2:
                        if ((_transform.position.x < 0.0f))
                        {
                            setCv_ang = setCv_ang * -1.0f;
                        }
                        if (PlayerTm == 1)
                        {
                            setCv_ang = setCv_ang * -1.0f;
                        }
                        break;
                }
            }

            // Xyタップ利用時は元カーブを維持する
            if (KickParamSt.isTapXY == true)
            {
                // Tap mode scales the start angle from KickParamSetCore. Example: -0.25 times 20
                // gives -5.
                KickParamSt.cvStAng = (setCv_ang * KickParamSt.cvStAng);
            }
            else {
                // 0未満はカーブ角から計算する
                if (kData.Cv_st_ang < 0)
                {
                    // A negative Cv_st_ang derives the start from the curve, for example curve 20
                    // gives -10.
                    KickParamSt.cvStAng = (setCv_ang * -0.5f);
                }
                else {
                    // Otherwise the table value is used, negated when the curve is positive, so a
                    // positive table value ends up with the opposite sign to the curve.
                    KickParamSt.cvStAng = (float)kData.Cv_st_ang / 100;		// カーブ開始角度
                    if (setCv_ang > 0.0f)
                    {
                        KickParamSt.cvStAng = KickParamSt.cvStAng * -1.0f;
                    }
                }
            }

        }

        return setCv_ang;
    }

    /// <summary>
    /// Base force is Force / 100 plus a uniform spread. Only a negative Force_amin and a positive
    /// Force_amax count, so the spread always includes 0. Example: 1500, -200 and 100 give 15 plus
    /// a value in [-2, 1]. Each call rolls again.
    /// </summary>
    private float KickParamForceSet(Soccer.Common.GameKickDataModelAbstract.Param kData)
    {
        float force = (float)kData.Force / 100;

        float amin = 0, amax = 0;
        if (kData.Force_amin < 0)
        {
            amin = ((float)kData.Force_amin / 100);
        }

        if (kData.Force_amax > 0)
        {
            amax = ((float)kData.Force_amax / 100);
        }

        if ((amin != 0.0f) || (amax != 0.0f))
        {
            force += UnityEngine.Random.Range(amin, amax);
        }

        return force;
    }

    /// <summary>
    /// Same scheme as the force: Ang_x / 100 degrees, spread only by a negative Ang_x_amin and a
    /// positive Ang_x_amax.
    /// </summary>
    private float KickParamAngSet(Soccer.Common.GameKickDataModelAbstract.Param kData)
    {
        float ang_x = (float)kData.Ang_x / 100;

        float amin = 0, amax = 0;
        if (kData.Ang_x_amin < 0)
        {
            amin = ((float)kData.Ang_x_amin / 100);
        }

        if (kData.Ang_x_amax > 0)
        {
            amax = ((float)kData.Ang_x_amax / 100);
        }

        if ((amin != 0.0f) || (amax != 0.0f))
        {
            ang_x += UnityEngine.Random.Range(amin, amax);
        }

        return ang_x;
    }

    /// <summary>
    /// Sets footLR, where true selects the *_r motions, and the two motion numbers. The default
    /// choice comes from the direction's quadrant: true for x above 0 with z at most 0, or for x at
    /// most 0 with z above 0.
    /// </summary>
    private void KickParamMotSet(Soccer.Common.GameKickDataModelAbstract.Param kData)
    {
        //----- 挙動番号 -----
        bool lrFlag = false;

        KickParamSt.legType = kData.Leg_type;

        if (KickParamSt.dirXZNml.x > 0) { lrFlag = ((KickParamSt.dirXZNml.z > 0) ? false : true); }
        else { lrFlag = ((KickParamSt.dirXZNml.z > 0) ? true : false); }

        switch (KickParamSt.legType)
        {
            case 0: // ボールキックによる			
                break;
            case 1: // 利き足
                // A dominant foot of 1 gives true and 2 gives false; any other value keeps the
                // direction-based choice.
                switch (Param.dominantFoot)
                {
                    case 1: lrFlag = true; break;
                    case 2: lrFlag = false; break;
                    default: break;
                }
                break;
            // The same 1 and 2 mapping as case 1; only other dominantFoot values invert the
            // direction-based choice.
            case 2: // 逆足
                switch (Param.dominantFoot)
                {
                    case 1: lrFlag = true; break;
                    case 2: lrFlag = false; break;
                    default: lrFlag = ((lrFlag) ? false : true); break;
                }
                break;
            case 3: // ボール側
                BallScript ballScr = PlMgrScr.GetPlBallScr();
                switch (Param.dominantFoot)
                {
                    case 1: lrFlag = true; break;
                    case 2: lrFlag = false; break;
                    default:
                        // With no dominant foot 1 or 2, the ball's quadrant decides: true for x at
                        // most 0 with z above 0, or for x above 0 with z at most 0.
                        if (ballScr._transform.position.z > 0.0f)
                        {
                            lrFlag = ((ballScr._transform.position.x > 0.0f) ? false : true);
                        }
                        else {
                            lrFlag = ((ballScr._transform.position.x > 0.0f) ? true : false);
                        }
                        break;
                }
                break;
        }

        KickParamSt.footLR = lrFlag;

        // キックタイプにより、挙動を変える
        switch (KickParamSt.kickPhaseType)
        {
            case (int)KICK_PHASE_TYPE.NORMAL: // おもに通常シュート
                KickParamSt.motNo = (ChrAnimNo)((lrFlag == true) ? kData.Mot_r : kData.Mot_l);
                KickParamSt.motS2No = (ChrAnimNo)((lrFlag == true) ? kData.Mot_s2_r : kData.Mot_s2_l);
                break;

            case (int)KICK_PHASE_TYPE.REVERSAL: // アクションスキル168挙動
                // The main motion comes from getActionSkill168ChrAnimNo with the chosen side; the
                // second-stage motion still comes from the table.
                KickParamSt.motNo = getActionSkill168ChrAnimNo(lrFlag);
                KickParamSt.motS2No = (ChrAnimNo)((lrFlag == true) ? kData.Mot_s2_r : kData.Mot_s2_l);
                break;

            case (int)KICK_PHASE_TYPE.STEP_IN: // ステップイン系
                // Step-in kicks use fixed animation numbers instead of table values.
                KickParamSt.motNo = (ChrAnimNo)((lrFlag == true) ? 900008 : 900005);
                KickParamSt.motS2No = (ChrAnimNo)((lrFlag == true) ? 900004 : 900003);
                break;

            default:
                KickParamSt.motNo = (ChrAnimNo)((lrFlag == true) ? kData.Mot_r : kData.Mot_l);
                KickParamSt.motS2No = (ChrAnimNo)((lrFlag == true) ? kData.Mot_s2_r : kData.Mot_s2_l);
                break;
        }
    }

    /// <summary>
    /// Picks the table effect column by rarity 1 to 8; any other rarity falls back to Eff_1. The
    /// chosen code is then mapped to a BALL_EFF value. Codes outside 0 to 24 match no case and
    /// leave ballEf unchanged.
    /// </summary>
    private void KickParamBallEffSet(Soccer.Common.GameKickDataModelAbstract.Param kData)
    {
        // レアリティ適用
        int rareBallEf = 0;
        switch (Param.rarity)
        {
            case 1:
                rareBallEf = kData.Eff_1;
                break;

            case 2:
                rareBallEf = kData.Eff_2;
                break;

            case 3:
                rareBallEf = kData.Eff_3;
                break;

            case 4:
                rareBallEf = kData.Eff_4;
                break;

            case 5:
                rareBallEf = kData.Eff_5;
                break;

            case 6:
                rareBallEf = kData.Eff_6;
                break;

            case 7:
                rareBallEf = kData.Eff_7;
                break;

            case 8:
                rareBallEf = kData.Eff_8;
                break;

            default:
                rareBallEf = kData.Eff_1;
                break;

        }

        switch (rareBallEf)// ボールエフェクトセット
        {
            case 0: //--- なし
                KickParamSt.ballEf = BALL_EFF.NONE_EF;
                break;
            case 1: //--- 青白ライン
                KickParamSt.ballEf = BALL_EFF.BLUE_LINE_EF;
                break;
            case 2: //--- オレンジライン
                KickParamSt.ballEf = BALL_EFF.ORANGE_LINE_EF;
                break;
            case 3: //--- 緑ライン
                KickParamSt.ballEf = BALL_EFF.GREEN_LINE_EF;
                break;
            case 4: //--- 水色ライン
                KickParamSt.ballEf = BALL_EFF.AQBLUE_LINE_EF;
                break;
            case 5: //--- 赤系ライン
                KickParamSt.ballEf = BALL_EFF.RED_LINE_EF;
                break;
            case 6:
                KickParamSt.ballEf = BALL_EFF.OLBGREEN_EF;
                break;
            case 7:
                KickParamSt.ballEf = BALL_EFF.GRN_SHOOT_EF;
                break;
            case 8:
                KickParamSt.ballEf = BALL_EFF.FLY_SHOOT_EF;
                break;
            case 9:
                KickParamSt.ballEf = BALL_EFF.DGRN_SHOOT_EF;
                break;
            case 10:
                KickParamSt.ballEf = BALL_EFF.DFLY_SHOOT_EF;
                break;
            case 11:
                KickParamSt.ballEf = BALL_EFF.AGRN_SHOOT_EF;
                break;
            case 12:
                KickParamSt.ballEf = BALL_EFF.AFLY_SHOOT_EF;
                break;
            case 13:
                KickParamSt.ballEf = BALL_EFF.SCORER_SHOOT_EF;
                break;
            case 14:
                KickParamSt.ballEf = BALL_EFF.A4GRN_PASS_EF;
                break;
            case 15:
                KickParamSt.ballEf = BALL_EFF.A4FLY_PASS_EF;
                break;
            case 16:
                KickParamSt.ballEf = BALL_EFF.A4_SHOOT_EF;
                break;
            case 17:
                KickParamSt.ballEf = BALL_EFF.AGRN_PASS_EF;
                break;
            case 18:
                KickParamSt.ballEf = BALL_EFF.AFLY_PASS_EF;
                break;
            case 19:
                KickParamSt.ballEf = BALL_EFF.A4TAP_SHOOT_EF;
                break;
            case 20:
                KickParamSt.ballEf = BALL_EFF.ATAP_SHOOT_EF;
                break;
            case 21:
                KickParamSt.ballEf = BALL_EFF.A4TAP_PASS_EF;
                break;
            case 22:
                KickParamSt.ballEf = BALL_EFF.ATAP_PASS_EF;
                break;
            case 23:
                KickParamSt.ballEf = BALL_EFF.BEAM_SHOOT_EF;
                break;
            case 24:
                KickParamSt.ballEf = BALL_EFF.VOLLEY_SHOOT_EF;
                break;
        }

    }
}
