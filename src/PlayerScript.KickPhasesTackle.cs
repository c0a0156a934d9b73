/*
 * Runs a footballer's set-piece kicks, run setup, defensive positioning, tackles and sliding
 * tackles for the partial PlayerScript class. The Ph0_ methods each handle one movement phase per
 * call. They share the sub-step counter mPhase1 and the timers mTimer1 and mTimer2, advance
 * mPhase1 as steps finish, and hand control back through PlSetPhase, usually to PLM_WAIT. Check
 * methods such as TklCheck and PlSlidinCheck test distance, angle and cooldown conditions; when
 * these pass, they set state such as PlTklType, TklTargetPlScr or PlSldDirXZNml and then enter the
 * phase whose handler reads it. Many paths split on PlayerTm, mirroring z for team 1, and on
 * PlEnemyFlag, where team 0 with that flag takes its facing from touch input instead of random CPU
 * choices.
 */
using System;
using UnityEngine;

[AddComponentMenu("Scripts/PlayerScript")]
public partial class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Picks a teammate for a short free-kick pass, but only when mOwnTmBallGrid.z is 2. It scans
    /// teammates from index 1 upward, so index 0 is never a candidate. It keeps those ahead of this
    /// player in z (greater z for team 0, smaller for team 1) and strictly between 6 and 14 units
    /// away, then kicks toward the nearest. For example, candidates at 5, 8 and 12 units pick the
    /// one at 8, since 5 fails the lower bound. It returns false without kicking when the grid test
    /// fails or no one qualifies.
    /// </summary>
    private bool freeKickCAreaSet()
    {
        bool result = false;
        // 999 starts above any accepted distance, since only values below 14 can replace it.
        float nearestDist = 999f;
        // -1 marks that no teammate has qualified yet.
        int targetNo = -1;
        if (this.mOwnTmBallGrid.z == 2)
        {
            for (int i = 1; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++)
            {
                if (i != this.PlayerNo)
                {
                    PlayerScript plScr = this.PlMgrScr.GetPlayerScr(this.PlayerTm, i);
                    if (plScr != null)
                    {
                        if (this.PlayerTm == 0)
                        {
                            if (plScr._transform.position.z > this._transform.position.z)
                            {
                                // The distance comes from the cached toOPlDistXZ table, indexed by
                                // own team and teammate number, rather than from the transforms.
                                float dist = this.toOPlDistXZ[this.PlayerTm, i];
                                if (dist > 6f && dist < 14f && nearestDist > dist)
                                {
                                    nearestDist = dist;
                                    targetNo = i;
                                }
                            }
                        }
                        else if (plScr._transform.position.z < this._transform.position.z)
                        {
                            // Team 1 mirrors the test: the teammate must have a smaller z, and the
                            // same 6 to 14 window and nearest rule apply.
                            float dist = this.toOPlDistXZ[this.PlayerTm, i];
                            if (dist > 6f && dist < 14f && nearestDist > dist)
                            {
                                nearestDist = dist;
                                targetNo = i;
                            }
                        }
                    }
                }
            }
            if (targetNo != -1)
            {
                // The direction is read from toOPlDirXZNml with the same indices as the distance,
                // so the kick follows the line that was measured.
                this.FreeKickON(this.toOPlDirXZNml[this.PlayerTm, targetNo], false, false, -1f, false, false);
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Sets up the special free kick. It picks a curl side, plays the matching run-up animation,
    /// turns the player to aim, and registers them as ball keeper. The turn sign and the animation
    /// always pair up: +ROT_RATE goes with Plb0553 and -ROT_RATE with Plb0552. This holds whether
    /// the side comes from dominantFoot 1 or 2 or, for any other foot value, from the player's x
    /// side and team. When the action skill is 175, the same turn is used but Plb0557 is played.
    /// </summary>
    private void specialFKMotionSet()
    {
        // Base aim is the opposing goal line on the z axis. The turn at the end rotates it by ±ROT_RATE about
        // the world origin, so the kick curls toward one side chosen by the strong foot.
        Vector3 aimPos = (this.PlayerTm == 0) ? new Vector3(0f, 0f, GOAL_LINE) : new Vector3(0f, 0f, -GOAL_LINE);
        float turnY = 0f;
        // actionSkill is read after actionSkillFreeKickSet runs, so the branch follows whatever
        // that call leaves in Param.
        this.actionSkillFreeKickSet();
        int actionSkill = this.Param.actionSkill;
        if (actionSkill != 175)
        {
            switch (this.Param.dominantFoot)
            {
                case 1:
                    turnY = this.ROT_RATE;
                    this.SetAnimNo(ChrAnimNo.Plb0553, 1f);
                    break;
                case 2:
                    turnY = -this.ROT_RATE;
                    this.SetAnimNo(ChrAnimNo.Plb0552, 1f);
                    break;
                default:
                    // With no fixed foot, team 0 on the positive-x side gets -ROT_RATE and on the
                    // other side +ROT_RATE, while team 1 takes the opposite sign. For example,
                    // team 1 at x = 3 gets +ROT_RATE and Plb0553. A player at exactly x = 0 takes
                    // the else branch.
                    if (this._transform.position.x > 0f)
                    {
                        this.SetAnimNo((this.PlayerTm == 0) ? ChrAnimNo.Plb0552 : ChrAnimNo.Plb0553, 1f);
                        turnY = ((this.PlayerTm == 0) ? (-this.ROT_RATE) : this.ROT_RATE);
                    }
                    else
                    {
                        this.SetAnimNo((this.PlayerTm == 0) ? ChrAnimNo.Plb0553 : ChrAnimNo.Plb0552, 1f);
                        turnY = ((this.PlayerTm == 0) ? this.ROT_RATE : (-this.ROT_RATE));
                    }
                    break;
            }
        }
        else
        {
            switch (this.Param.dominantFoot)
            {
                case 1:
                    turnY = this.ROT_RATE;
                    break;
                case 2:
                    turnY = -this.ROT_RATE;
                    break;
                default:
                    // Same side rule as the other branch but without an animation; Plb0557 is set
                    // once after the switch.
                    if (this._transform.position.x > 0f)
                    {
                        turnY = ((this.PlayerTm == 0) ? (-this.ROT_RATE) : this.ROT_RATE);
                    }
                    else
                    {
                        turnY = ((this.PlayerTm == 0) ? this.ROT_RATE : (-this.ROT_RATE));
                    }
                    break;
            }
            this.SetAnimNo(ChrAnimNo.Plb0557, 1f);
        }
        // A y rotation by turnY maps (0, 0, L) to (L·sin turnY, 0, L·cos turnY), so a positive
        // turnY shifts the aim point toward +x along an arc around the origin.
        aimPos = Quaternion.Euler(0f, turnY, 0f) * aimPos;
        this.DirRotByTargetPos(aimPos, 1f);
        this.PlMgrScr.SetBallKeepPlayer(this.PlayerTm, this.PlayerNo, 1f, false);
    }

    /// <summary>
    /// Runs a corner kick as sub-steps in mPhase1. Step 0 sets up, step 1 waits for a kick to
    /// start, step 2 lets KickPhaseSub play it out, and step 3 holds until isSetplayOwn clears
    /// before returning to PLM_WAIT.
    /// </summary>
    private void Ph0_CornerKick()
    {
        switch (this.mPhase1)
        {
            case 0:
                {
                    this.mPhase1++;
                    // Only the CPU branch in step 1 uses this two-second delay. It is reset to 2
                    // whenever CPU kicks are not yet allowed, so the countdown starts fresh once
                    // they are.
                    this.mTimer1 = 2f;
                    if (this.IsKeeper)
                    {
                        this.SetAnimNo(ChrAnimNo.GkIdle, 1f);
                    }
                    else
                    {
                        this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
                    }
                    Vector3 crDir = (Vector3.zero - this._transform.position).normalized;
                    this.DirRotByTargetPos(crDir, 1f);
                    break;
                }
            case 1:
                {
                    // Team 0 with PlEnemyFlag set is steered by touch input. It stays in step 1,
                    // turning with the stick, until PlInGame holds and PlCornerKickCheck reports a
                    // kick.
                    if (this.PlayerTm == 0 && this.PlEnemyFlag)
                    {
                        if (this.PlInGame && this.PlCornerKickCheck())
                        {
                            this.mPhase1++;
                        }
                        else
                        {
                            PuniStatusData puniStatus = this.PlMgrScr.GetPuniStatus();
                            // Stick input counts only while touching and above RUN_POW_MIN, so
                            // light touches leave the facing unchanged.
                            if (puniStatus.IsTchOn && puniStatus.TchNmlPow > RUN_POW_MIN)
                            {
                                // The 2D touch vector maps its x to world x and its y to world z.
                                Vector3 nml = new Vector3(puniStatus.TchNmlVec.x, 0f, puniStatus.TchNmlVec.y);
                                BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                                float x = plBallScr._transform.position.x;
                                float z = plBallScr._transform.position.z;
                                Vector3 cornerDir = Vector3.zero;
                                // The diagonal points from the ball's corner into the field; for
                                // example, a ball at x < 0, z > 0 gives (1, 0, -1). A ball with x
                                // or z exactly 0 falls to the last case, (-1, 0, 1).
                                if (x < 0f && z > 0f)
                                {
                                    cornerDir = new Vector3(1f, 0f, -1f);
                                }
                                else if (x > 0f && z > 0f)
                                {
                                    cornerDir = new Vector3(-1f, 0f, -1f);
                                }
                                else if (x < 0f && z < 0f)
                                {
                                    cornerDir = new Vector3(1f, 0f, 1f);
                                }
                                else
                                {
                                    cornerDir = new Vector3(-1f, 0f, 1f);
                                }
                                // The stick direction is clamped to within 40 degrees either side
                                // of that diagonal, an 80-degree fan. The turn then uses a lerp
                                // factor of 0.5.
                                nml = this.LimDirXzNml(cornerDir, -40f, 40f, nml);
                                this.DirRotByNmlVec(nml, 0.5f);
                            }
                        }
                    }
                    else if (GameMgrScr.IsCpuPlSetKickOK())
                    {
                        if (this.PlInGame)
                        {
                            // CPU kicks wait for the two-second countdown, which runs only while
                            // PlInGame holds.
                            this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                            if (this.mTimer1 < 0f)
                            {
                                this.mPhase1++;
                                // MtcSetPlayChgForceOffByPlayer is called at the moment the CPU
                                // commits to the kick, before the target is chosen and
                                // CornerKickON runs.
                                GameMgrScr.MtcSetPlayChgForceOffByPlayer();
                                // The target x is uniform across 1.2 times the penalty-area width,
                                // centred on x = 0; for example, a width of 40 gives x in [-24,
                                // 24].
                                float targetX = FieldScr.ptcPENALTY_AREA_WIDTH * 1.2f / 2f;
                                targetX = UnityEngine.Random.Range(-targetX, targetX);
                                // Integer Random.Range excludes its upper bound, so depthSteps is
                                // 1, 2 or 3. targetZ is then one, two or three thirds of the
                                // penalty-area depth in from ptcHEIGHT_H; a depth of 15 with 2
                                // steps gives ptcHEIGHT_H - 10.
                                int depthSteps = UnityEngine.Random.Range(1, 4);
                                float targetZ = FieldScr.ptcHEIGHT_H - FieldScr.ptcPENALTY_AREA_HEIGHT / 3f * depthSteps;
                                // Team 1 aims at the other end, so z is mirrored.
                                if (this.PlayerTm != 0)
                                {
                                    targetZ *= -1f;
                                }
                                Vector3 kickDir = new Vector3(targetX, 0f, targetZ) - this._transform.position;
                                // y is zeroed before normalizing, so the kick direction lies flat
                                // on the field.
                                kickDir.y = 0f;
                                kickDir.Normalize();
                                float rand = UnityEngine.Random.Range(0f, 1f);
                                bool useThrowFlag = false;
                                // useThrowFlag is true for about 80 percent of CPU corners, those
                                // where rand exceeds 0.2.
                                if (rand > 0.2f)
                                {
                                    useThrowFlag = true;
                                }
                                if (this.IsActionSkillCornerKick())
                                {
                                    this.CornerKickON(kickDir, useThrowFlag, true, -1f);
                                }
                                else
                                {
                                    this.CornerKickON(kickDir, useThrowFlag, false, -1f);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Keeps the delay full until IsCpuPlSetKickOK lets the CPU proceed.
                        this.mTimer1 = 2f;
                    }
                    break;
                }
            case 2:
                // Step 2 ends once KickPhaseSub returns true.
                if (this.KickPhaseSub())
                {
                    this.mPhase1++;
                }
                break;
            case 3:
                // Step 3 holds the kicker until isSetplayOwn goes false.
                if (!this.isSetplayOwn)
                {
                    this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Runs a goal kick in three steps. Step 0 faces the origin and idles. Step 1 waits for an
    /// input or CPU kick. Step 2 runs KickPhaseSub and returns straight to PLM_WAIT, without the
    /// extra hold step the corner kick has.
    /// </summary>
    private void Ph0_GoalKick()
    {
        switch (this.mPhase1)
        {
            case 0:
                {
                    Vector3 crDir = (Vector3.zero - this._transform.position).normalized;
                    this.DirRotByTargetPos(crDir, 1f);
                    if (this.IsKeeper)
                    {
                        this.SetAnimNo(ChrAnimNo.GkIdle, 1f);
                    }
                    else
                    {
                        this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
                    }
                    this.mPhase1++;
                    return;
                }
            case 1:
                {
                    // Same touch-control split as the corner kick: PlGoalKickCheck starts the
                    // kick, and otherwise the stick turns the player.
                    if (this.PlayerTm == 0 && this.PlEnemyFlag)
                    {
                        if (this.PlInGame && this.PlGoalKickCheck())
                        {
                            this.mPhase1++;
                        }
                        else
                        {
                            PuniStatusData puniStatus = this.PlMgrScr.GetPuniStatus();
                            if (puniStatus.IsTchOn && puniStatus.TchNmlPow > RUN_POW_MIN)
                            {
                                Vector3 nml = new Vector3(puniStatus.TchNmlVec.x, 0f, puniStatus.TchNmlVec.y);
                                // For a ball at z < 0, the stick vector is turned 180 degrees,
                                // clamped within 85 degrees of Vector3.back, and then turned back.
                                // Near the positive-z end this keeps the facing within 85 degrees
                                // of -z; near the negative-z end it keeps it within 85 degrees of
                                // +z.
                                float flipAng = 0f;
                                BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                                if (plBallScr._transform.position.z < 0f)
                                {
                                    flipAng = 180f;
                                }
                                nml = Quaternion.Euler(0f, flipAng, 0f) * nml;
                                nml = this.LimDirXzNml(Vector3.back, -85f, 85f, nml);
                                nml = Quaternion.Euler(0f, flipAng, 0f) * nml;
                                this.DirRotByNmlVec(nml, 0.5f);
                            }
                        }
                    }
                    else if (this.PlInGame)
                    {
                        // The CPU kicks as soon as PlInGame holds, with no delay.
                        this.mPhase1++;
                        Vector3 kickDir = (this.PlayerTm == 0) ? new Vector3(0f, 0f, 1f) : new Vector3(0f, 0f, -1f);
                        kickDir = new Vector3(0f, 0f, 0f) - this._transform.position;
                        // The CPU goal kick aims from the kicker toward the field origin, with x
                        // shifted by up to 5 units either way before normalizing. The angular
                        // spread is therefore smaller the farther the kicker is from the origin.
                        kickDir.x += UnityEngine.Random.Range(-5f, 5f);
                        kickDir = kickDir.normalized;
                        this.GoalKickON(kickDir, true, false, -1f);
                    }
                    return;
                }
            case 2:
                if (this.KickPhaseSub())
                {
                    this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                }
                return;
        }
    }

    /// <summary>
    /// Places a player for a motion demo on the first call only. It moves to DemoPos, yaws to
    /// DemoRotY and starts DemoAnimNo, through ForceAnimNo when DemoAnimForce is set and SetAnimNo
    /// otherwise. Later calls do nothing because mPhase1 is no longer 0.
    /// </summary>
    private void Ph0_MotionDemo()
    {
        if (this.mPhase1 == 0)
        {
            this.mPhase1++;
            this._transform.position = this.DemoPos;
            this._transform.rotation = Quaternion.Euler(0f, this.DemoRotY, 0f);
            if (this.DemoAnimForce)
            {
                this.ForceAnimNo(this.DemoAnimNo, 1f);
                return;
            }
            this.SetAnimNo(this.DemoAnimNo, 1f);
        }
    }

    /// <summary>
    /// Replays a recorded shot from the manager's BallKickInfo. shootRepMode 0 to 3 picks the
    /// plain, volley, sliding or diving shot, each using the stored XZ direction and contrastFlag.
    /// Any other mode sends the player to PLM_WAIT.
    /// </summary>
    private void ph0_RepShootKick()
    {
        BallKickInfoData ballKickInfo = this.PlMgrScr.GetBallKickInfo();
        switch (ballKickInfo.shootRepMode)
        {
            case 0:
                this.ShootKickON(ballKickInfo.flkDirXZNml, ballKickInfo.contrastFlag);
                return;
            case 1:
                // Before ShootVolleyON runs, tKickCkIsActSkl is overwritten with the value held in
                // tKickCkIsActSklMv.
                this.tKickCkIsActSkl = this.tKickCkIsActSklMv;
                this.ShootVolleyON(ballKickInfo.flkDirXZNml, ballKickInfo.contrastFlag);
                return;
            case 2:
                this.ShootSldON(ballKickInfo.flkDirXZNml, ballKickInfo.contrastFlag);
                return;
            case 3:
                this.ShootDivON(ballKickInfo.flkDirXZNml, ballKickInfo.contrastFlag);
                return;
            default:
                this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                return;
        }
    }

    /// <summary>
    /// 選手を走らせる初期化<br />
    /// </summary>
    /// <param name="runType">実行する動作の種類</param>
    public void SetRunPhase(PlayerScript.RUN_TYPE runType)
    {
        // Delegates with a zero target, so run types other than TARGET_POS leave RunTargetPos at
        // Vector3.zero.
        this.markTimer = 0f;
        this.SetRunPhase(runType, Vector3.zero);
    }

    /// <summary>
    /// 選手を走らせる初期化<br />
    /// </summary>
    /// <param name="targetPos">移動目標位置</param>
    public void SetRunPhase(Vector3 targetPos)
    {
        // Shortcut that always uses RUN_TYPE.TARGET_POS.
        this.markTimer = 0f;
        this.SetRunPhase(PlayerScript.RUN_TYPE.TARGET_POS, targetPos);
    }

    /// <summary>
    /// 選手を走らせる初期化<br />
    /// </summary>
    /// <param name="runType">実行する動作の種類</param>
    /// <param name="targetPos">移動目標位置</param>
    public void SetRunPhase(PlayerScript.RUN_TYPE runType, Vector3 targetPos)
    {
        // Stores the run type and target that the run phase reads, and clears both mark timers so
        // marking and IsRarityMarkWait start fresh.
        this.RunType = runType;
        this.RunTargetPos = targetPos;
        this.markTimer = 0f;
        this.markWaitTimer = 0f;
        // Only a BASE_POS run rerolls chargeWaitTimer from plRandomTimerSet and clears
        // chargeSetFlag.
        if (runType == PlayerScript.RUN_TYPE.BASE_POS)
        {
            this.chargeWaitTimer = this.plRandomTimerSet();
            this.chargeSetFlag = false;
        }
        // A player not yet running enters PLM_RUN with 0 as the second argument. A player already
        // in PLM_RUN is set again with 2, so a retarget while running does not take the same start
        // as a fresh run.
        if (this.mPhase0 != PlMovePhase.PLM_RUN)
        {
            this.PlSetPhase(PlMovePhase.PLM_RUN, 0, 0);
            return;
        }
        this.PlSetPhase(PlMovePhase.PLM_RUN, 2, 0);
    }

    /// <summary>
    /// Ballの位置からBlock判定を行う<br />
    /// </summary>
    public bool IsBlockPos(Vector3 ballPos)
    {
        // Tells whether this player stands between the ball and the goal that GetGoalPos returns
        // for this team. The first test needs the ball farther from the goal in z than the player
        // is.
        Vector3 goalPos = FieldScr.GetGoalPos(this.PlayerTm, ballPos);
        if (Mathf.Abs(ballPos.z - goalPos.z) > Mathf.Abs(this._transform.position.z - goalPos.z))
        {
            float distZ = Mathf.Abs(this._transform.position.z - ballPos.z);
            float distX = Mathf.Abs(this._transform.position.x - ballPos.x);
            // In front of goal, the player must be within 4 units of the ball in x and farther
            // from it in z than in x. For example, distX 3 with distZ 5 blocks, but distX 3 with
            // distZ 2 does not.
            if (FieldScr.IsGoalFront(ballPos))
            {
                if (distX < 4f && distZ > distX)
                {
                    return true;
                }
            }
            else if (ballPos.x * this._transform.position.x > 0f && Mathf.Abs(goalPos.x - ballPos.x) > distX)
            {
                // Away from the goal front, the player must share the ball's x sign, which a zero
                // x on either side never does. The player must also be closer to the ball in x
                // than the goal is; for example, ball x 10, goal x 0 and player x 6 give distX 4,
                // which is below 10.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 守備時の移動先を計算して返す<br />
    /// </summary>
    /// <param name="ballPos">Ballの位置</param>
    /// <returns>計算後の位置</returns>
    public Vector3 GetDefenseRunPos(Vector3 ballPos)
    {
        // Only players ranked 0 or 1 by RankDefDistXZ move; a higher rank returns the player's own
        // position, so they stay put.
        if (this.RankDefDistXZ > 1)
        {
            return this._transform.position;
        }
        // The ball is flattened to ground level before it becomes the base of the result.
        ballPos.y = 0f;
        // rarity 4 or higher clamps rarityGap to 0. For example, rarity 1 gives rarityGap 3, a standoff of 2 +
        // 3 × 0.5 = 3.5, and a deep fraction of 1 / (8 - 3) = 1/5. Rarity 4 gives 2.0 and 1/8.
        int rarityGap = 4 - this.Param.rarity;
        if (rarityGap < 0)
        {
            rarityGap = 0;
        }
        float standoff = 2f + rarityGap * 0.5f;
        Vector3 goalPos = FieldScr.GetGoalPos(this.PlayerTm, ballPos);
        Vector3 offset = ballPos;
        // Rank 0 presses close. Outside the deep zone it stands standoff units from the ball along
        // the line to the goal; inside it, it moves that fraction of the ball-to-goal vector.
        if (this.RankDefDistXZ == 0)
        {
            if (!FieldScr.IsHomeDeep(this.PlayerTm, ballPos))
            {
                // Normalizing fixes the gap whatever the goal distance; if the ball and goal
                // coincide, the offset is zero.
                offset = (goalPos - ballPos).normalized * standoff;
            }
            else
            {
                offset = (goalPos - ballPos) * (1f / (8f - rarityGap));
            }
        }
        else if (this.RankDefDistXZ == 1)
        {
            // Rank 1 drops off: 10 units toward the goal outside the deep zone, or halfway to the
            // goal inside it. For example, a ball 16 units from goal gives a point 8 from each.
            if (!FieldScr.IsHomeDeep(this.PlayerTm, ballPos))
            {
                offset = (goalPos - ballPos).normalized * 10f;
            }
            else
            {
                offset = (goalPos - ballPos) * 0.5f;
            }
        }
        return ballPos + offset;
    }

    /// <summary>
    /// Steps toward targetPos on the XZ plane after turning to face it fully, leaving y unchanged.
    /// The step is GetMaxSpeed() times spd times DeltaTime3D; max speed 8, spd 0.5 and delta 0.02
    /// give 0.08 units. The step is not cut short near the target, so it can carry past it. With
    /// the default negative hitDist the method always returns true; otherwise it returns true once
    /// the post-move distance is at most hitDist.
    /// </summary>
    public bool PosMove(Vector3 targetPos, float spd, float hitDist = -1f)
    {
        Vector3 nml = (targetPos - this._transform.position).normalized;
        this.DirRotByNmlVec(nml, 1f);
        float speed = this.GetMaxSpeed() * spd;
        float moveDist = speed * this.timeManager.DeltaTime3D;
        Vector3 position = this._transform.position;
        position.x += nml.x * moveDist;
        position.z += nml.z * moveDist;
        this._transform.position = position;
        return hitDist < 0f || (targetPos - this._transform.position).magnitude <= hitDist;
    }

    /// <summary>
    /// Moves the winner of a dogfight under a high ball. It acts only in PL_DOGFIGHT_STS.WIN with
    /// the ball at head height or above, or flying over. It then turns toward the ball and steps at
    /// 5 units per second toward a point 1 unit behind the ball's trace position, measured against
    /// its horizontal velocity.
    /// </summary>
    public void DogFightWinMove()
    {
        if (this.PlDogFightSts != PlayerScript.PL_DOGFIGHT_STS.WIN)
        {
            return;
        }
        BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
        if (!plBallScr.IsBallHgt_Head_or_OVHead() && !plBallScr.IsBallHgt_FlyOv())
        {
            return;
        }
        this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
        Vector3 tracePos = plBallScr.GetTracePos();
        Vector3 ballVelocity = plBallScr.GetBallVelocity();
        // Velocity is flattened before normalizing so the 1-unit pull-back is purely horizontal. A
        // ball with no horizontal speed normalizes to zero, and the target is then the trace
        // position itself.
        ballVelocity.y = 0f;
        ballVelocity.Normalize();
        tracePos -= ballVelocity * 1f;
        tracePos.y = 0f;
        // Within 0.3 units the player is close enough, and beyond 3 units they do not chase, so
        // only gaps from 0.3 to 3 produce a step.
        float targetDist = (this._transform.position - tracePos).magnitude;
        if (targetDist < 0.3f)
        {
            return;
        }
        if (targetDist > 3f)
        {
            return;
        }
        Vector3 pos = (tracePos - this._transform.position).normalized;
        Vector3 nextPos = this._transform.position + pos * Singleton<TimeManager>.I.DeltaTime3D * 5f;
        // The step is applied only if waitVSMoveDistCheck accepts the new position; otherwise the
        // player stays put for this call.
        if (this.waitVSMoveDistCheck(nextPos))
        {
            this._transform.position = nextPos;
        }
    }

    /// <summary>
    /// Rate limiter for marking by rarity. markWaitTimer grows by DeltaTime3D each call, and the
    /// method returns true once it passes the rarity's interval, then resets it. Rarity 2 waits
    /// 0.099 s, rarity 3 waits 0.068 s, 4 to 6 pass on every call, and any other value, rarity 1
    /// included, waits 0.13 s. At 60 updates per second (about 0.0167 s each), the default passes
    /// on every 8th call and rarity 3 on every 5th.
    /// </summary>
    private bool IsRarityMarkWait()
    {
        this.markWaitTimer += Singleton<TimeManager>.I.DeltaTime3D;
        switch (this.Param.rarity)
        {
            case 2:
                if (this.markWaitTimer > 0.099f)
                {
                    this.markWaitTimer = 0f;
                    return true;
                }
                break;
            case 3:
                if (this.markWaitTimer > 0.068f)
                {
                    this.markWaitTimer = 0f;
                    return true;
                }
                break;
            case 4:
            case 5:
            case 6:
                // These rarities return true without resetting the timer, so it keeps growing
                // until SetRunPhase clears it.
                return true;
            default:
                if (this.markWaitTimer > 0.13f)
                {
                    this.markWaitTimer = 0f;
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// タックル判定<br />
    /// </summary>
    public bool TklCheck()
    {
        // Decides whether this player starts a tackle on the opposing ball holder, returning true
        // when a tackle or action-skill charge begins. A chain of guards returns false first: no
        // holder, a teammate holding, the holder beyond TACKLE_RANGE, an active cooldown, this
        // player being index 0, team 1 in a tutorial match, and several holder states. A feinting
        // holder then damages or stalls the tackler. Otherwise two angle tests decide.
        PlayerScript plScr = this.PlMgrScr.GetBallKeepPlayerScr();
        if (plScr == null)
        {
            return false;
        }
        if (plScr.PlayerTm == this.PlayerTm)
        {
            return false;
        }
        // The distance comes from the cached table indexed by TargetTm and the holder's number.
        if (this.ToOPlDistXZ[this.TargetTm, plScr.PlayerNo] > PlayerScript.TACKLE_RANGE)
        {
            return false;
        }
        // TklNoCkTimer is the tackle cooldown set below and in Ph0_Tackle; any positive value
        // blocks.
        if (this.TklNoCkTimer > 0f)
        {
            return false;
        }
        if (this.PlayerNo == 0)
        {
            return false;
        }
        if (GameMgrScr.IsMtcTutoMatch() && this.PlayerTm == 1)
        {
            return false;
        }
        // Players without PlEnemyFlag tackle only once IsBallKeepOverTime reports true.
        if (!this.IsBallKeepOverTime() && !this.PlEnemyFlag)
        {
            return false;
        }
        if (plScr.mPhase0 == PlMovePhase.PLM_GK_JUMPOUT_L)
        {
            return false;
        }
        if (plScr.mPhase0 == PlMovePhase.PLM_GK_JUMPOUT_R)
        {
            return false;
        }
        if (plScr.AiCmdKind == PlayerScript.AI_CMD.GK_KICK)
        {
            return false;
        }
        if (plScr.PlayerNo == 0 && plScr.GKHandBall)
        {
            return false;
        }
        // A holder in PLM_FEINT always defeats the tackle: this branch damages or stalls the
        // tackler and returns false.
        if (plScr.mPhase0 == PlMovePhase.PLM_FEINT)
        {
            // A kick feint or a live feintDamageTimer damages the tackler. Kind 0 gives BUTTOBI;
            // other kinds roll against feintDamageKindRate.
            if (plScr.feintSkill.IsKickFeint == 1 || plScr.feintDamageTimer > 0f)
            {
                this.feintDamageFlag = true;
                this.feintColSet();
                if (plScr.feintDamageKind == 0)
                {
                    this.PlToDamage(PlayerScript.PL_DMG_TYPE.BUTTOBI);
                }
                else
                {
                    Vector3 turnDir = Vector3.zero;
                    float turnAng = plScr.PlChrDirAngYD;
                    if (UnityEngine.Random.Range(0f, 1f) <= plScr.feintDamageKindRate)
                    {
                        // Faces the tackler opposite to the holder's heading, keeping the angle in
                        // [0, 360). For example, a heading of -30 gives 150, and 250 gives 70.
                        // Since x = sin and z = cos, 0 degrees points along +z.
                        turnAng += 180f;
                        if (turnAng < 0f)
                        {
                            turnAng += 360f;
                        }
                        turnAng %= 360f;
                        turnDir.x = Mathf.Sin(turnAng * Mathf.Deg2Rad);
                        turnDir.z = Mathf.Cos(turnAng * Mathf.Deg2Rad);
                        this.DirRotByNmlVec(turnDir, 1f);
                        // The miss-step side follows the field half: team 0 uses MISS_STEP_L on
                        // negative x and MISS_STEP_R on positive x, and team 1 is mirrored.
                        if (this.PlayerTm == 0)
                        {
                            if (this._transform.position.x < 0f)
                            {
                                this.PlToDamage(PlayerScript.PL_DMG_TYPE.MISS_STEP_L);
                            }
                            else
                            {
                                this.PlToDamage(PlayerScript.PL_DMG_TYPE.MISS_STEP_R);
                            }
                        }
                        else if (this._transform.position.x < 0f)
                        {
                            this.PlToDamage(PlayerScript.PL_DMG_TYPE.MISS_STEP_R);
                        }
                        else
                        {
                            this.PlToDamage(PlayerScript.PL_DMG_TYPE.MISS_STEP_L);
                        }
                    }
                    else
                    {
                        // Otherwise the tackler is turned 90 degrees off the holder's heading,
                        // with the sign set by team and x side in the same mirrored way, and takes
                        // SLD_KOKE damage.
                        if (this.PlayerTm == 0)
                        {
                            if (this._transform.position.x < 0f)
                            {
                                turnAng += 90f;
                            }
                            else
                            {
                                turnAng -= 90f;
                            }
                        }
                        else if (this._transform.position.x < 0f)
                        {
                            turnAng -= 90f;
                        }
                        else
                        {
                            turnAng += 90f;
                        }
                        if (turnAng < 0f)
                        {
                            turnAng += 360f;
                        }
                        turnAng %= 360f;
                        turnDir.x = Mathf.Sin(turnAng * Mathf.Deg2Rad);
                        turnDir.z = Mathf.Cos(turnAng * Mathf.Deg2Rad);
                        this.DirRotByNmlVec(turnDir, 1f);
                        this.PlToDamage(PlayerScript.PL_DMG_TYPE.SLD_KOKE);
                    }
                }
            }
            else
            {
                // A feint without damage stalls half of tacklers in PLM_TIME_WAIT. Across all such
                // feints, the second roll gives about 30 percent SORIKAERI, 15 percent YOROMEKI
                // and 5 percent BUTTOBI.
                float rand = UnityEngine.Random.Range(0f, 1f);
                if (rand < 0.5f)
                {
                    this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
                }
                else
                {
                    rand = UnityEngine.Random.Range(0f, 1f);
                    // This splits a second roll. Below 0.6 gives SORIKAERI. From 0.6 up to
                    // 0.9 gives YOROMEKI. At or above it gives BUTTOBI.
                    if (rand < 0.9f)
                    {
                        if (rand < 0.6f)
                        {
                            this.PlToDamage(PlayerScript.PL_DMG_TYPE.SORIKAERI);
                        }
                        else
                        {
                            this.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
                        }
                    }
                    else
                    {
                        this.PlToDamage(PlayerScript.PL_DMG_TYPE.BUTTOBI);
                    }
                }
            }
            // Every feint outcome ends the AI command and returns false, so no tackle starts.
            this.AICommanderEnd();
            return false;
        }
        // isMyTeam tells the audience controller which side made the tackle; it is true only for
        // team 0.
        bool isMyTeam = (this.PlayerTm != 0) ? false : true;
        Vector3 toBallDir = (this.PlMgrScr.GetPlBallScr()._transform.position - this._transform.position).normalized;
        float dot = Vector3.Dot(toBallDir, this.PlChrDirXZNml);
        // First angle test: the ball must lie within 60 degrees of this player's facing.
        float ang = Mathf.Acos(dot) * Mathf.Rad2Deg;
        if (ang < 60f)
        {
            // Negating both vectors leaves the dot unchanged, so this is the angle between the
            // holder's facing and the holder's ToOPlDirXZNml entry; it must be at least 45
            // degrees. No tackle starts against a holder in PLM_PASS_KICK or PLM_SHOOT_KICK.
            dot = Vector3.Dot(plScr.PlChrDirXZNml * -1f, this.ToOPlDirXZNml[this.TargetTm, plScr.PlayerNo] * -1f);
            ang = Mathf.Acos(dot) * Mathf.Rad2Deg;
            if (ang >= 45f && plScr.mPhase0 != PlMovePhase.PLM_PASS_KICK && plScr.mPhase0 != PlMovePhase.PLM_SHOOT_KICK)
            {
                // Players without PlEnemyFlag try action-skill charges first. The first check sets
                // the cooldown and audience event here; the second returns true with neither.
                if (!this.PlEnemyFlag)
                {
                    if (this.actionSkillChargeCheck())
                    {
                        this.TklNoCkTimer = this.plRandomTimerSet();
                        GameMgrScr.AudienceCtrl_Set(isMyTeam, AudienceControlScript.TRGEVENT.OUR_TACKLE, base.gameObject);
                        return true;
                    }
                    if (this.actionSkillChargeCheck2())
                    {
                        return true;
                    }
                }
                // GAME_TRN_04 uses a fixed 0.1 s cooldown; other modes draw a random one.
                if (GameMgrScr.GetGameKind() == GameManagerScript.GAME_KIND.GAME_TRN_04)
                {
                    this.TklNoCkTimer = 0.1f;
                }
                else
                {
                    this.TklNoCkTimer = this.plRandomTimerSet();
                }
                this.PlToTackleNormal();
                this.AICommanderEnd();
                GameMgrScr.AudienceCtrl_Set(isMyTeam, AudienceControlScript.TRGEVENT.OUR_TACKLE, base.gameObject);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the current tackle according to PlTklType. TACKLE lunges: step 0 aims mVec2 at the
    /// ball, step 1 moves by it while shrinking it, with the ball-get attack on for TACKLE_TIME,
    /// and step 2 idles for TACKLE_WAIT_TIME before PLM_WAIT. BALL_GET plays a pass-cut animation
    /// chosen from the target's relative heading, then sets the cooldown and goes to PLM_WAIT when
    /// it ends.
    /// </summary>
    private void Ph0_Tackle()
    {
        BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
        switch (this.PlTklType)
        {
            case PlayerScript.PL_TKL_TYPE.TACKLE:
                {
                    int i = this.mPhase1;
                    if (i == 0)
                    {
                        this.mPhase1++;
                        this.mTimer1 = 0f;
                        this.SetAnimNo(ChrAnimNo.PlRun, 0.01f);
                        this.mVec2 = this.ToIBallDirXZNml * PlayerScript.TACKLE_SPEED;
                        this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
                        this.BallGetAtckON(PlayerScript.PL_BGET_ATCK_TYPE.TACKLE);
                        this.PlBGetAtckStartPos = this._transform.position;
                        return;
                    }
                    if (i == 1)
                    {
                        this._transform.position += this.mVec2 * Singleton<TimeManager>.I.DeltaTime3D;
                        // The decay factor is applied once per call and is not scaled by
                        // DeltaTime3D, so the lunge distance depends on the update rate.
                        this.mVec2 *= PlayerScript.TACKLE_SPEED_D;
                        this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                        if (this.mTimer1 > PlayerScript.TACKLE_TIME)
                        {
                            this.mPhase1++;
                            this.mTimer1 = 0f;
                            // The attack window closes with the lunge, before the wait step
                            // begins.
                            this.BallGetAtckOFF();
                            this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
                            return;
                        }
                        return;
                    }
                    if (i != 2)
                    {
                        return;
                    }
                    this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                    if (this.mTimer1 > PlayerScript.TACKLE_WAIT_TIME)
                    {
                        this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                        return;
                    }
                    return;
                }
            case PlayerScript.PL_TKL_TYPE.BALL_GET:
                {
                    int j = this.mPhase1;
                    if (j != 0)
                    {
                        if (j != 1)
                        {
                            return;
                        }
                        if (this.IsMotionEnd())
                        {
                            // The cooldown after a ball-get is 0.1 s in GAME_TRN_04 and 1 s
                            // otherwise.
                            if (GameMgrScr.GetGameKind() == GameManagerScript.GAME_KIND.GAME_TRN_04)
                            {
                                this.TklNoCkTimer = 0.1f;
                            }
                            else
                            {
                                this.TklNoCkTimer = 1f;
                            }
                            this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                            return;
                        }
                        return;
                    }
                    this.mPhase1++;
                    // The target's heading relative to this player's is wrapped into [0, 360) when
                    // both inputs lie in that range. For example, own 350 and target 10 give -340,
                    // then 20, which picks PlPassCutL; anything above 180 picks PlPassCutR.
                    float relAng = this.TklTargetPlScr.plChrDirAngYD - this.plChrDirAngYD;
                    if (relAng < 0f)
                    {
                        relAng += 360f;
                    }
                    if (relAng > 180f)
                    {
                        this.SetAnimNo(ChrAnimNo.PlPassCutR, 1f);
                        return;
                    }
                    this.SetAnimNo(ChrAnimNo.PlPassCutL, 1f);
                    return;
                }
            // NONE and any unlisted type do nothing.
            case PlayerScript.PL_TKL_TYPE.NONE:
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// PlTklType is set with the phase change so Ph0_Tackle runs the lunge branch from step 0.
    /// </summary>
    private void PlToTackleNormal()
    {
        this.PlTklType = PlayerScript.PL_TKL_TYPE.TACKLE;
        this.PlSetPhase(PlMovePhase.PLM_TACKLE, 0, 0);
    }

    /// <summary>
    /// Also stores the target whose heading Ph0_Tackle reads at step 0 of BALL_GET.
    /// </summary>
    private void PlToTackleBallGet(PlayerScript targetPlScr)
    {
        this.PlTklType = PlayerScript.PL_TKL_TYPE.BALL_GET;
        this.TklTargetPlScr = targetPlScr;
        this.PlSetPhase(PlMovePhase.PLM_TACKLE, 0, 0);
    }

    /// <summary>
    /// Starts an input-driven sliding tackle from a flick. In a match, it declines while the
    /// opposing keeper holds the ball inside their penalty area. Otherwise a flick must be active,
    /// some player must hold the ball, and the ball must be strictly between SLIDING_MIN_DIST and
    /// SLIDING_MAX_DIST away. The flick must also point within SLIDING_MIN_ANG of the ball
    /// direction. The method then aims the slide at the ball; when actionSkillInvocation is set, an
    /// action-skill charge takes over, and otherwise a normal slide starts.
    /// </summary>
    private bool PlSlidinCheck()
    {
        bool result = false;
        if (GameMgrScr.IsMatchGame() && this.PlMgrScr.IsKeeperKeepBall(this.TargetTm))
        {
            PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(this.TargetTm, 0);
            if (playerScr != null && FieldScr.IsPenaltyArea(this.TargetTm, playerScr._transform.position))
            {
                return result;
            }
        }
        PuniStatusData puniStatus = this.PlMgrScr.GetPuniStatus();
        if (puniStatus.IsFlkOn)
        {
            Vector3 flickDir = new Vector3(puniStatus.FlkNmlVec.x, 0f, puniStatus.FlkNmlVec.y);
            flickDir.Normalize();
            if (this.PlMgrScr.IsBallKeepPlayer() && this.ToIBallDistXZ > PlayerScript.SLIDING_MIN_DIST && this.ToIBallDistXZ < PlayerScript.SLIDING_MAX_DIST)
            {
                float dot = Vector3.Dot(this.ToIBallDirXZNml, flickDir);
                // Comparing the dot with a cosine avoids an arccos: for a 30-degree limit, the
                // flick passes when the dot exceeds about 0.866.
                if (dot > Mathf.Cos(PlayerScript.SLIDING_MIN_ANG * Mathf.Deg2Rad))
                {
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    // PlSldDirXZNml is set before PlToSlidingNormal because Ph0_Sliding_Sub_Normal
                    // picks its animation and facing from it.
                    this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                    this.DirRotByTargetPos(plBallScr._transform.position, 1f);
                    if (this.actionSkillInvocation)
                    {
                        if (this.actionSkillChargeCheck())
                        {
                            return true;
                        }
                        if (this.actionSkillChargeCheck2())
                        {
                            return true;
                        }
                    }
                    this.PlToSlidingNormal();
                    this.AICommanderEnd();
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Action-skill version of the slide check. Instead of a flick, it uses the direction to the
    /// holder, allows the ball up to 15 units away, and tries only actionSkillChargeCheck. The
    /// slide direction and facing are set whenever the distance and angle tests pass, even if the
    /// method then returns false.
    /// </summary>
    private bool PlSlidinCheck_ActSkill()
    {
        if (this.PlMgrScr.IsBallKeepPlayer())
        {
            float reach = 15f;
            PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
            if (ballKeepPlayerScr == null)
            {
                return false;
            }
            Vector3 toHolderDir = ballKeepPlayerScr._transform.position - this._transform.position;
            toHolderDir.Normalize();
            if (this.ToIBallDistXZ > PlayerScript.SLIDING_MIN_DIST && this.ToIBallDistXZ < reach)
            {
                float dot = Vector3.Dot(this.ToIBallDirXZNml, toHolderDir);
                if (dot > Mathf.Cos(PlayerScript.SLIDING_MIN_ANG * Mathf.Deg2Rad))
                {
                    BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
                    this.PlSldDirXZNml = (plBallScr._transform.position - this._transform.position).normalized;
                    this.DirRotByTargetPos(plBallScr._transform.position, 1f);
                    if (this.actionSkillInvocation && this.actionSkillChargeCheck())
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Because of the short-circuit, PlSlidinCheck_ActSkill and its facing change run only when
    /// actionSkillInvocation is on.
    /// </summary>
    public bool PlSlidinCheck_ActCtlAutoInvocationCk()
    {
        return this.actionSkillInvocation && this.PlSlidinCheck_ActSkill();
    }

    /// <summary>
    /// Dispatches the slide to the handler for PlSldType; NONE or any unlisted type runs none of
    /// them.
    /// </summary>
    private void Ph0_Sliding()
    {
        switch (this.PlSldType)
        {
            case PlayerScript.PL_SLD_TYPE.NORMAL:
                this.Ph0_Sliding_Sub_Normal();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL:
                this.Ph0_Sliding_Sub_ActSkl();
                break;
            case PlayerScript.PL_SLD_TYPE.SHTBLK:
                this.Ph0_Sliding_Sub_ShtBlk();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_RUNSLD:
                this.Ph0_Sliding_Sub_RunSld();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_CLRSLD:
                this.Ph0_Sliding_Sub_ClrSld();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_ACCORDION_TRAP:
                this.Ph0_Sliding_Sub_AccordionTrap();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_CONTACT_DEFENSE:
                this.Ph0_Sliding_Sub_ContactDefense();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_DYNAMO_DEFENSE:
                this.Ph0_Sliding_Sub_DynamoDefense();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_FLASH_DRIBBLE:
                this.Ph0_Sliding_Sub_FlashDribble();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_CONTACT_DEFENSE2:
                this.Ph0_Sliding_Sub_ContactDefense2();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_SLIDING_TACKLE:
                this.Ph0_Sliding_Sub_SlidingTackle();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_MACH_DRIBBLE:
                this.Ph0_Sliding_Sub_MachDribble();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_BODY_BLOCK:
                this.Ph0_Sliding_Sub_BodyBlock();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_TOSHO_DEFENSE:
                this.Ph0_Sliding_Sub_ToshoDefense();
                break;
            case PlayerScript.PL_SLD_TYPE.ACTSKL_DANGAN_DRIBBLE:
                this.Ph0_Sliding_Sub_DanganDribble();
                break;
        }
        // MoveRun runs after the handler on every call, whichever type is active.
        this.MoveRun(Vector3.zero, -1f, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
    }

    /// <summary>
    /// Normal sliding tackle. Step 0 starts the ball-get attack and animation, and step 1 runs them
    /// until the motion ends or 1 s passes. Step 2 then freezes the player for
    /// Param.tackleFreezeTime, unless the ball was won.
    /// </summary>
    private void Ph0_Sliding_Sub_Normal()
    {
        switch (this.mPhase1)
        {
            case 0:
                this.mPhase1++;
                this.mTimer1 = 1f;
                this.BallGetAtckON(PlayerScript.PL_BGET_ATCK_TYPE.SLIDING);
                if (GameMgrScr.GetGameKind() == GameManagerScript.GAME_KIND.GAME_TRN_04)
                {
                    // mTimer2 is the attack window, taken from SLIDING_ATCK_TIME2 in GAME_TRN_04;
                    // mTimer1 caps the whole slide at 1 s.
                    this.mTimer2 = PlayerScript.SLIDING_ATCK_TIME2;
                }
                else
                {
                    this.mTimer2 = PlayerScript.SLIDING_ATCK_TIME;
                }
                // The animation side depends on signs. z > 0 with x > 0 picks PlSlidingL, z > 0
                // with x ≤ 0 picks R, and for z ≤ 0 the choice flips; for example, (0.6, 0, -0.8)
                // picks PlSlidingR.
                if (this.PlSldDirXZNml.z > 0f)
                {
                    if (this.PlSldDirXZNml.x > 0f)
                    {
                        this.SetAnimNo(ChrAnimNo.PlSlidingL, 1f);
                    }
                    else
                    {
                        this.SetAnimNo(ChrAnimNo.PlSlidingR, 1f);
                    }
                }
                else if (this.PlSldDirXZNml.x > 0f)
                {
                    this.SetAnimNo(ChrAnimNo.PlSlidingR, 1f);
                }
                else
                {
                    this.SetAnimNo(ChrAnimNo.PlSlidingL, 1f);
                }
                this.PlBGetAtckStartPos = this._transform.position;
                this.DirRotByNmlVec(this.PlSldDirXZNml, 1f);
                return;
            case 1:
                {
                    this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    // mTimer2 counts down only while it is non-negative, so BallGetAtckOFF fires
                    // once when the window closes and this check stops after that.
                    if (this.mTimer2 >= 0f)
                    {
                        this.mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
                        if (this.mTimer2 < 0f)
                        {
                            this.BallGetAtckOFF();
                        }
                    }
                    if (this.IsMotionEnd() || this.mTimer1 < 0f)
                    {
                        this.BallGetAtckOFF();
                        // Winning the ball skips the freeze and returns straight to PLM_WAIT.
                        if (this.IsBallKeep())
                        {
                            this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                            return;
                        }
                        this.mPhase1++;
                        this.mTimer1 = 0f;
                        return;
                    }
                    return;
                }
            case 2:
                this.mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
                // Without the ball, the slider stays frozen for tackleFreezeTime before PLM_WAIT.
                if (this.mTimer1 >= this.Param.tackleFreezeTime)
                {
                    this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
                    return;
                }
                break;
            default:
                return;
        }
    }
}
