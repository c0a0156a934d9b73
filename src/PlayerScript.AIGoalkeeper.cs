/*
 * Runs one frame of several AI commands for a player at a time, mostly keeper moves: chasing a
 * loose ball, guarding, catching, kicking out, waiting, running to a target and playing card
 * reactions. Each AICmd method is a small state machine keyed by the shared AiCmdPhase and
 * AiCmdTimer; it returns true when the command is over and false while it is still running. A
 * command that hands control to a new move phase calls PlSetPhase and AICommanderEnd and then
 * returns false. Helpers turn the ball's trace point, or a predicted goal-line crossing from
 * CheckBallGoalLine or CheckBallGoal, into a run target that gkRobPosSetSub, gkCatchPosSet and
 * gkGuardPosSet shape. Other checks switch the player into a jump, side step, rob or anger phase.
 * Mirroring is by PlayerTm: team 0 defends the line at z -47.25 and team 1 the line at GOAL_LINE.
 */
using UnityEngine;
using DG.Tweening;
using System;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Chases a loose ball. Phase 0 raises the run speed and starts the run. Phase 1 moves the
	/// target every frame and tests a fixed order of exits. Phase 2 only waits for the current move
	/// to end. A return of true always comes with chaseSpeedRate set back to 1. A return of false
	/// means the chase goes on, or that another phase has taken over through AICommanderEnd.
	/// </summary>
	private bool AICmdGkRobBall()
	{
		bool flg = false;
		// While IACmdCheckGiantPunchJump is true, nothing else runs this frame and the command is
		// kept.
		if( IACmdCheckGiantPunchJump() )
		{
			return false;
		}

		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 pos = pBall.GetTracePos();
		switch( AiCmdPhase )
		{
		case 0:
        {
            // The raised rate lasts through phase 1; every exit that returns true or ends the
            // command sets it back to 1, so any new exit needs the same reset.
            chaseSpeedRate = Param.gkResponseMaxSpeed;            
            AiCmdPhase++;
            // Gives phase 1 a 2 second budget, which it counts down with DeltaTime3D.
            AiCmdTimer = 2.0f;
            pos = gkRobPosSet();
            PlayerScript BkPl = PlMgrScr.GetBallKeepPlayerScr();
            // With no one holding the ball and the trace point in this team's penalty area, the
            // rate is raised by a further 20%; a gkResponseMaxSpeed of 1.5 becomes 1.8.
            if (null == BkPl && FieldScr.IsPenaltyArea(PlayerTm, pBall.GetTracePos()))
            {
                chaseSpeedRate *= 1.2f;
            }

            SetRunPhase(pos);
            // A volley pass is tried only for a ball whose height is strictly between
            // GetBallHgtOvHeadY and that value plus GetDogFightPower; an over-head height of 3 and
            // a power of 1.5 give the window (3, 4.5).
            if (PlMgrScr.BkInfo_IsTeamNo(PlayerTm))
            {
                float hy = pBall.transform.position.y;
                float dy1 = pBall.GetBallHgtOvHeadY();
                float dy2 = pBall.GetBallHgtOvHeadY() + GetDogFightPower();
                if (hy > dy1 && hy < dy2)
                {
                    if (AIPassGkVolley())
                    {
                        AICommanderEnd();
                        return false;
                    }
                }
            }
            // isGkVsJump may already have set PLM_GK_JUMP and called AICommanderEnd, so this frame
            // stops here.
            if (isGkVsJump())
			{
				return false;
			}

            // centeringBallChange returns true only when the keeper is within 0.6 of its catch
            // point, so the keeper waits there; unlike phase 1, the command is not ended and phase
            // 1 starts next frame.
            if (centeringBallChange())
            {
                PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
            }
			break;
        }
		case 1:
        {
            // The target is worked out again every frame, so the run follows the ball's trace
            // point as it moves.
            pos = gkRobPosSet();
            SetRunPhase(pos);

            // Once the ball has touched this player's collision trigger, phase 2 waits for the
            // current move to finish.
            if (mIsBallHitCollTrig)
            {
                AiCmdPhase = 2;
                return false;
            }

            // gkAngerSet sets the anger phase and ends the command; phase 2 then waits for that
            // phase to finish.
            if (gkAngerCheck())
            {
                gkAngerSet();
                AiCmdPhase = 2;
                return false;
            }

            AiCmdTimer -= Singleton<TimeManager>.I.DeltaTime3D;
            if (AiCmdTimer < 0f)
            {
                chaseSpeedRate = 1f;
                return true;
            }

            // Ends the chase when a ball outside the area is less than 0.25 s from the goal line.
            if (gkRobJumpCheck())
            {
                chaseSpeedRate = 1f;
                return true;
            }
            // pos here is the run target from gkRobPosSet, not the ball, so the line test is made
            // on where the keeper is heading.
            bool isPen = FieldScr.IsPenaltyArea(PlayerTm, pos);
            if (!isPen && FieldScr.checkLineSimple(pos))
            {
                chaseSpeedRate = 1f;
                return true;
            }

            if (PlMgrScr.BkInfo_IsTeamNo(PlayerTm))
            {
                float hy = pBall.transform.position.y;
                float dy1 = pBall.GetBallHgtOvHeadY();
                float dy2 = pBall.GetBallHgtOvHeadY() + GetDogFightPower();
                // Unlike in phase 0, KickDisable blocks this volley.
                if(!KickDisable)
                {
                    if (hy > dy1 && hy < dy2)
                    {
                        if (AIPassGkVolley())
                        {
                            AICommanderEnd();
                            return false;
                        }
                    }
                }
            }

            // ballInCheck marks a bouncing ball moving away from this keeper's goal line (positive
            // z velocity for team 0, negative for team 1); such a ball cannot start the
            // keeperRobSet jump.
            bool ballInCheck = false;
            if (pBall.isBound)
            {
                if (PlayerTm == 0)
                {
                    if (pBall.ballRigidbody.velocity.z > 0f)
                    {
                        ballInCheck = true;
                    }
                }
                else
                {
                    if (pBall.ballRigidbody.velocity.z < 0f)
                    {
                        ballInCheck = true;
                    }
                }
            }
            if (keeperRobSet() && !ballInCheck)
            {
                chaseSpeedRate = 1f;
                PlSetPhase(PlMovePhase.PLM_GK_JUMP, 0, 0);
                AICommanderEnd();
                return false;
            }

            if (isGkVsJump())
            {
                return false;
            }

            Vector3 ownpos = this.transform.position;
            ownpos.y = 0f;
            float distToBall = (pBall._transform.position - this.transform.position).magnitude;
            // Starts a contest jump against a centred ball only if all of these hold: ball in own
            // area, gkVsJumpTImer below 0, ball falling, ball height in (4.5, 5.5), 3D distance in
            // (6, 6.5), opponent centering, and rarity 3 or more.
            if (FieldScr.IsPenaltyArea(PlayerTm, pBall._transform.position) && gkVsJumpTImer < 0f)
            {
                if (pBall.ballRigidbody.velocity.y < 0f)
                {
                    if (pBall._transform.position.y > 4.5f)
                    {
                        if (pBall._transform.position.y < 5.5f)
                        {
                            if (distToBall > 6f && distToBall < 6.5f)
                            {
                                if (PlMgrScr.BkInfo_IsOppoCentering(PlayerTm))
                                {
                                    if (Param.rarity >= 3)
                                    {
                                        // Setting the timer to 6 keeps this branch from firing
                                        // again until gkVsJumpTImer is back below 0.
                                        gkVsJumpTImer = 6f;
                                        PlSetPhase(PlMovePhase.PLM_GK_JUMP_VS, 0, 0);
                                        AICommanderEnd();
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Here, unlike in phase 0, reaching the catch point ends the command as well as
            // setting the wait phase.
            if (centeringBallChange())
            {
                chaseSpeedRate = 1f;
                PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
                AICommanderEnd();
                return false;
            }

            // The same away-moving bounce that blocked keeperRobSet above ends the chase at this
            // point.
            if (pBall.isBound)
            {
                if (PlayerTm == 0)
                {
                    if (pBall.ballRigidbody.velocity.z > 0f)
                    {
                        chaseSpeedRate = 1f;
                        return true;
                    }
                }
                else
                {
                    if (pBall.ballRigidbody.velocity.z < 0f)
                    {
                        chaseSpeedRate = 1f;
                        return true;
                    }
                }
            }

            if (isEmShoot())
            {
                chaseSpeedRate = 1f;
                return true;
            }

            // When FieldScr.checkLine rejects the ball's position, the chase ends.
            if (!FieldScr.checkLine(pBall._transform.position))
            {
                chaseSpeedRate = 1f;
                return true;
            }

            // Any nonzero rankTBallDistXZ ends the chase; only rank 0 keeps it going.
            if (rankTBallDistXZ != 0)
            {
                chaseSpeedRate = 1f;
                return true;
            }

            if (AICmdCheckWaitPhase())
            {
                chaseSpeedRate = 1f;
                return true;
            }

            PlayerScript oPlayerScr = PlMgrScr.GetBallKeepPlayerScr();
            // A rob needs all of these: this player not holding the ball, this team not on
            // offence, XZ distance to the ball under 1.2, ball below height 2, and a holder in the
            // RUN, NONE, TIME_WAIT or CONTROL phase. The phase then moves from 1 to 2, which waits
            // for PLM_GK_ROB to finish.
            if ( !IsBallKeep() )
            {
                if (PlMgrScr.GetOffenceTeamNo() != PlayerTm)
                {
                    if (ToIBallDistXZ < 1.2f)
                    {
                        if (pBall._transform.position.y < 2f)
                        {
                            if(null != oPlayerScr)
                            {
                                if (oPlayerScr.mPhase0 == PlMovePhase.PLM_RUN || oPlayerScr.mPhase0 == PlMovePhase.PLM_NONE || oPlayerScr.mPhase0 == PlMovePhase.PLM_TIME_WAIT ||
                                    oPlayerScr.mPhase0 == PlMovePhase.PLM_CONTROL)
                                {
                                    PlSetPhase(PlMovePhase.PLM_GK_ROB, 0, 0);
                                    chaseSpeedRate = 1f;
                                    AiCmdPhase++;
                                    return false;
                                }
                            }
                        }
                    }
                }
                // Jump-outs at a holder are skipped during replays and tutorial matches.
                if (oPlayerScr != null )
                {
                    bool is_replay = GameMgrScr.IsMtcInReplay();
                    bool is_tutorial = GameMgrScr.IsMtcTutoMatch();
                    if(is_replay == false && is_tutorial == false)
                    {
                        // Default trigger distance is 2.5; keepers of rarity 4 or higher with a
                        // rarity behaviour number use 2.1 instead.
                        float GK_JUMP_DCHECK = 2.5f;
                        if (Param.rarity >= 4)
                        {
                            if (Param.rarityBehaviorNo != 0)
                            {
                                GK_JUMP_DCHECK = 2.1f;
                            }
                        }

                        // A jump-out needs |x| under 15. Team 0 also needs GkJumpRarityCk and |z|
                        // over 35; team 1 needs rarity exactly 1 and |z| over 42.5. The side is
                        // mirrored: a team 0 keeper at x = -3, z = -40 jumps left, and a team 1
                        // keeper at negative x jumps right.
                        if (ToIBallDistXZ < GK_JUMP_DCHECK)
                        {
                            float xLen = Mathf.Abs(this._transform.position.x);
                            float zLen = Mathf.Abs(this._transform.position.z);
                            if (xLen < 15f)
                            {
                                // jDir stays 0 when no side applies; the switch then sets no phase
                                // and the chase goes on.
                                int jDir = 0;
                                if (PlayerTm == 0)
                                {
                                    if(GkJumpRarityCk() && zLen > 35f)
                                    {
                                        jDir = this._transform.position.x < 0f ? (int)GK_JMP_TYPE.GK_JUMP_LEFT : (int)GK_JMP_TYPE.GK_JUMP_RIGHT;
                                    }
                                }
                                else
                                {
                                    if(Param.rarity == 1 && zLen > 42.5f)
                                    {
                                        jDir = this._transform.position.x < 0f ? (int)GK_JMP_TYPE.GK_JUMP_RIGHT : (int)GK_JMP_TYPE.GK_JUMP_LEFT;
                                    }
                                }

                                switch (jDir)
                                {
                                case (int)GK_JMP_TYPE.GK_JUMP_LEFT:
                                    PlSetPhase(PlMovePhase.PLM_GK_JUMPOUT_L, 0, 0);
                                    break;
                                case (int)GK_JMP_TYPE.GK_JUMP_RIGHT:
                                    PlSetPhase(PlMovePhase.PLM_GK_JUMPOUT_R, 0, 0);
                                    break;
                                default:
                                    break;
                                }

                                if (jDir != 0)
                                {
                                    AICommanderEnd();
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

			break;
        }
		// Phase 2 only waits for the rob, jump or anger phase set in phase 1 to end.
		case 2:
        {
            if (AICmdCheckWaitPhase())
            {
                chaseSpeedRate = 1f;
                return true;
            }
			break;
        }
		}
		// flg is never set to true, so falling out of the switch keeps the command running.
		return flg;
	}

    /// <summary>
    /// True when this keeper's rarity is 3 or more and at least one TargetTm player is in a diving,
    /// kick, sliding or volley shoot phase; below rarity 3 it is always false.
    /// </summary>
    private bool isEmShoot()
	{
        bool ret = false;
        if (Param.rarity >= 3)
        {
            for (int j = 0; j < (int)FIXED_VAL.PLAYER_NUM; j++)
            {
                PlayerScript pTmpScr = PlMgrScr.GetPlayerScr(TargetTm, j);
                if (null != pTmpScr)
                {
                    if (pTmpScr.mPhase0 == PlMovePhase.PLM_SHOOT_DIVING
                        || pTmpScr.mPhase0 == PlMovePhase.PLM_SHOOT_KICK
                        || pTmpScr.mPhase0 == PlMovePhase.PLM_SHOOT_SLIDING
                        || pTmpScr.mPhase0 == PlMovePhase.PLM_SHOOT_VOLLEY
                        )
                    {
                        ret = true;
                    }
                }
            }
        }
		return ret;
	}

	/// <summary>
	/// True after a goal once the ball has passed this keeper's goal line: -47.25 for team 0,
	/// GOAL_LINE for team 1.
	/// </summary>
	private bool gkAngerCheck()
	{
		bool isAnger = false;
		BallKickInfoData pKickInfoData = PlMgrScr.GetBallKickInfo();
		BallScript pBall = PlMgrScr.GetPlBallScr();
		if (pKickInfoData.isGoalIn)
		{
			if (PlayerTm == 0)
			{
                if (pBall._transform.position.z < -47.25f)
				{
					isAnger = true;
				}
			}
			else
			{
                if (pBall._transform.position.z > GOAL_LINE)
				{
					isAnger = true;
				}
			}
		}
		return isAnger;
	}

	/// <summary>
	/// The int overload of Random.Range leaves out its upper bound, so gkAngerKind is in [0, MAX).
	/// The command then ends, and each caller sets AiCmdPhase so that it waits for the anger phase
	/// to finish.
	/// </summary>
	private void gkAngerSet()
	{
		gkAngerKind = UnityEngine.Random.Range(0,(int)GK_ANGER_KIND.MAX);
		PlSetPhase(PlMovePhase.PLM_GK_ANGER,0,0);
		AICommanderEnd();
	}

	/// <summary>
	/// Returns true only after it has started PLM_GK_JUMP and ended the command. It is never used
	/// while ReplayNoBodyHit is set or a replay is running.
	/// </summary>
	private bool isGkVsJump()
	{
        if(ReplayNoBodyHit == true)
        {
            return false;
        }

        if(GameMgrScr.IsMtcInReplay() == true)
        {
            return false;
        }

		bool isGkVsJump = false;
		BallScript pBall = PlMgrScr.GetPlBallScr();

		// Checks for a contest only when the ball is within 2 in XZ and no player holds it
		// (GetBallKeepPlayer gives -1).
		if (toTBallDistXZ < 2f)
		{
			if (PlMgrScr.GetBallKeepPlayer() == -1)
			{
				int rivalNo = -1;
				// The scan starts at index 1 and keeps the last TargetTm player whose distance is
				// in (0, 1.3); a distance of exactly 0 never counts.
				for (int i = 1; i < (int)FIXED_VAL.PLAYER_NUM; i++)
				{
					if (toOPlDistXZ[TargetTm, i] < 1.3f)
					{
						if (toOPlDistXZ[TargetTm, i] > 0f)
						{
							rivalNo = i;
						}
					}
				}

				if (rivalNo != -1)
				{
					PlayerScript rivalScr = PlMgrScr.GetPlayerScr(TargetTm, rivalNo);
                    
                    // A negative result from the dogfight delegate means the keeper loses, and
                    // nothing changes. Any other result marks the keeper as the winner, even if
                    // the jump below does not happen.
                    float ret = dogFightParamCheckDelegate(rivalScr);
                    if(ret < 0)
                    {
                        return isGkVsJump;
                    }

                    PlDogFightSts = PL_DOGFIGHT_STS.WIN;

                    // The jump itself needs the ball in own area, within 6 in 3D and above height
                    // 2.
                    if (FieldScr.IsPenaltyArea(PlayerTm, pBall._transform.position))
                    {
                        if ((pBall._transform.position - this._transform.position).magnitude < 6f)
                        {
                            if (pBall._transform.position.y > 2f)
                            {
                                PlSetPhase(PlMovePhase.PLM_GK_JUMP, 0, 0);
                                AICommanderEnd();
                                isGkVsJump = true;
                                // The rival staggers only when it is in one of these four simple
                                // phases; it keeps any other action it is in.
                                if (rivalScr.mPhase0 == PlMovePhase.PLM_NONE || rivalScr.mPhase0 == PlMovePhase.PLM_RUN || rivalScr.mPhase0 == PlMovePhase.PLM_TIME_WAIT ||
                                    rivalScr.mPhase0 == PlMovePhase.PLM_CONTROL)
                                {
                                    rivalScr.PlToDamage(PL_DMG_TYPE.YOROMEKI);
                                    rivalScr.AICommanderEnd();
                                }
                            }
                        }
                    }
				}
			}
		}
		return isGkVsJump;
	}

    /// <summary>
    /// Returns true only when the keeper is already within 0.6 of the catch point for an opponent's
    /// centre. Otherwise it may set RunTargetPos and RunType for the run, and it changes nothing
    /// when no one is centering or the keeper is outside its own area.
    /// </summary>
    private bool centeringBallChange()
    {
        bool exeFLG = false;
        BallKickInfoData pKickInfoData = PlMgrScr.GetBallKickInfo();
        BallScript pBall = PlMgrScr.GetPlBallScr();
        if (!PlMgrScr.IsBallKeepPlayer() && PlMgrScr.BkInfo_IsOppoCentering(PlayerTm))
        {
            if (FieldScr.IsPenaltyArea(PlayerTm, this.transform.position))
            {
                // vec2 is the flat offset from the trace point to the ball's current position, so
                // its length shows how far the ball still has to travel.
                Vector3 vec = pBall.GetTracePos();
                Vector3 vec2 = pBall._transform.position - vec;
                vec2.y = 0f;
                float dist = vec2.magnitude;
                float plDist = (pBall._transform.position - this._transform.position).magnitude;
                if (dist > CENTERING_JP_DIST)
                {
                    if (plDist > 8f)
                    {
                        float kakudo = Mathf.Atan2(vec2.x, vec2.z) * Mathf.Rad2Deg;
                        if (kakudo < 0)
                        {
                            kakudo += 360f;
                        }
                        kakudo %= 360f;
                        Vector3 posNew = Vector3.zero;
                        // Sets the catch point 5 back along the ball's path from the trace point,
                        // then shifts it in z for the team: -1.5 for team 0, or
                        // 1.5 for team 1.
                        posNew.x = Mathf.Sin(kakudo * Mathf.Deg2Rad) * 5.0f + vec.x;
                        posNew.z = Mathf.Cos(kakudo * Mathf.Deg2Rad) * 5.0f + vec.z;
                        posNew.z += (PlayerTm == 0 ? -1.5f : 1.5f);
                        // Example for team 0: trace point (0, -43) and ball at (4, -40) give vec2
                        // (4, 3), an angle of 53.13°, sin 0.8 and cos 0.6, so posNew is (4, -40)
                        // before the shift and (4, -41.5) after it.
                        float mg = (posNew - this._transform.position).magnitude;
                        if (mg > 0.6f)
                        {
                            RunTargetPos = posNew;
                            RunType = RUN_TYPE.TARGET_POS;
                        }
                        else
                        {
                            exeFLG = true;
                        }
                    }
                    else
                    {
                        // A keeper within 8 of the ball, or a ball close to its trace point, makes
                        // the keeper run straight at the trace point, and the method returns
                        // false.
                        RunTargetPos = vec;
                        RunType = RUN_TYPE.BALL_REAL_POS;
                    }
                }
                else
                {
                    RunTargetPos = vec;
                    RunType = RUN_TYPE.BALL_REAL_POS;
                }
            }
        }
        return exeFLG;
    }

    /// <summary>
    /// True for a bouncing ball that is predicted to cross the plane at the keeper's own z within
    /// 1.2 in x, in more than 0 and less than 0.2 s, while it is above height 2.
    /// </summary>
    private bool keeperRobSet()
	{
		bool isKeeperRob = false;
		BallScript pBall = PlMgrScr.GetPlBallScr();
		if (pBall.isBound)
		{
			Vector3 keiroPos;
			float   keiroTime;
			pBall.CheckBallGoalLine(out keiroPos, out keiroTime, this.transform.position.z, false);
			if (Mathf.Abs(keiroPos.x - this.transform.position.x) < 1.2f)
			{
				if (keiroTime < 0.2f && keiroTime > 0f)
				{
					if (pBall._transform.position.y > 2f)
					{
						isKeeperRob = true;
					}
				}
			}
		}
		return isKeeperRob;
	}

	/// <summary>
	/// True when no one holds the ball, its trace point is outside own area, a goal-line crossing
	/// is predicted, and the ball will reach the goal centre (0, 0, lineZ) in under 0.25 s. The
	/// time is the 3D distance divided by the flat speed; 10 units at speed 50 gives 0.2, which is
	/// true.
	/// </summary>
	private bool gkRobJumpCheck()
	{
		bool gkJumpCheck = false;
		float  time;
		Vector3 keiroPos;
		float  keiroTime;
		BallScript pBall = PlMgrScr.GetPlBallScr();
		if (FieldScr.IsPenaltyArea(PlayerTm, pBall.GetTracePos()) == false)
		{
			if (PlMgrScr.IsBallKeepPlayer() == false)
			{
				float lineZ = PlayerTm == 0 ? -47.25f : GOAL_LINE;
				bool isKeiro1 = pBall.CheckBallGoalLine(out keiroPos, out keiroTime, lineZ, false);
				bool isKeiro2 = FieldScr.CheckBallGoal(PlayerTm, lineZ, out keiroTime);
				if (isKeiro1 || isKeiro2)
				{
					if (isKeiro2)
					{
						keiroPos.x = keiroTime;
					}
					Vector3 velo = pBall.ballRigidbody.velocity;
					velo.y = 0f;
					float spd = velo.magnitude;
					Vector3 targetPos = new Vector3(0f, 0f, lineZ);
					time = (pBall._transform.position - targetPos).magnitude / spd;
					if (time < 0.25f)
					{
						gkJumpCheck = true;
					}
				}
			}
		}
		return gkJumpCheck;
	}

	/// <summary>
	/// Returns the ball's trace point unless that point is outside own area. In that case the
	/// target is moved to a point in front of the goal through gkRobPosSetSub. dist begins as the
	/// keeper's distance from the goal line plus 1; a team 0 keeper at z -44 gets 4.25.
	/// </summary>
	private Vector3 gkRobPosSet()
	{
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 posAns = pBall.GetTracePos();
		if (FieldScr.IsPenaltyArea(PlayerTm, posAns) == false)
		{
			float lineZ = PlayerTm == 0 ? -47.25f : GOAL_LINE;
			float dist = this.transform.position.z - lineZ;
			if (dist < 0f)
			{
				dist = -dist;
			}
			dist += 1f;
		
			bool isCommandPos = false;
			// A trace point inside |x| < 7 and behind the line (team 0: z in (-54, -47.25)) uses
			// the command position instead, with dist measured from z -46.25; z -50 gives dist
			// 3.75.
			if (posAns.x > -7f && posAns.x < 7f)
			{
				if (PlayerTm == 0)
				{
                    if (posAns.z > -54f && posAns.z < -47.25f)
					{
						dist = -(posAns.z + 46.25f);
						isCommandPos = true;
					}
				}
				else
				{
                    if (posAns.z < 54f && posAns.z > GOAL_LINE)
					{
						dist = posAns.z - 46.25f;
						isCommandPos = true;
					}
				}
			}

			if (isCommandPos)
			{
				posAns = gkRobPosSetSub(posAns, dist);
				return posAns;
			}
			Vector3 keiroPos;
			float keiroTime, keiroX;
			bool isKeiro1 = pBall.CheckBallGoalLine(out keiroPos, out keiroTime, lineZ, false);
			bool isKeiro2 = FieldScr.CheckBallGoal(PlayerTm,lineZ,out keiroX);
			// With no predicted crossing, the trace point outside the area is returned unchanged.
			if (isKeiro1 || isKeiro2)
			{
				if (isKeiro2)
				{
					keiroPos.x = keiroX;
				}
				posAns = gkRobPosSetSub(keiroPos, dist);
			}
		}

		return posAns;
	}

	/// <summary>
	/// Moves from targetPos toward the ball by dist along z, away from the goal, and by tan(angle)
	/// × dist along x, so the result stays on the line from targetPos to the ball. For team 0, a
	/// ball offset (2, 4) gives 26.57°, tan 0.5, and with dist 4 the point moves by (2, 4). Taking
	/// the angle mod 180 keeps the sign right for team 1's mirrored subtraction. If checkLine
	/// rejects the ball, the keeper's own position is returned.
	/// </summary>
	private Vector3 gkRobPosSetSub(Vector3 targetPos, float dist)
	{
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 ballPos = pBall.transform.position;
		if (!FieldScr.checkLine(ballPos))
		{
			return this._transform.position;
		}
		Vector3 posAns = targetPos;
		posAns.y = 0f;
		ballPos.x -= posAns.x;
		ballPos.z -= posAns.z;
		float kakudo = Mathf.Atan2(ballPos.x, ballPos.z) * Mathf.Rad2Deg;
		if (kakudo < 0)
		{
			kakudo += 360f;
		}
		kakudo %= 180f;
		float plus = Mathf.Tan (kakudo * Mathf.Deg2Rad);
		if (PlayerTm == 0)
		{
			posAns.x += plus * dist;
			posAns.z += dist;
		}
		else
		{
			posAns.x -= plus * dist;
			posAns.z -= dist;
		}

		return posAns;
	}

	/// <summary>
	/// Kicks the ball out in five phases. Phase 0 sets a 3 s wait. Phase 1 waits until that time
	/// runs out or no one is within 5, then walks the keeper out toward z ∓33. Phase 2 waits until
	/// the keeper is past z ∓37. Phase 3 kicks, and phase 4 waits for the kick phase to finish.
	/// </summary>
	private bool AICmdGkKick()
	{
		BallScript pBall = PlMgrScr.GetPlBallScr();
		// Mark state is cleared every frame while this command runs.
		markTimer = 0f;
		noMarkFlag = false;
		switch (AiCmdPhase)
		{
		case 0:
        {
            AiCmdPhase++;
            AiCmdTimer = 3f;
            // Outside the penalty area the walk is skipped; phase 3 with a 0.01 s timer kicks
            // almost at once.
            if (FieldScr.IsPenaltyArea(PlayerTm, pBall._transform.position) == false)
            {
                AiCmdPhase = 3;
                AiCmdTimer = 0.01f;
            }
			break;
        }
		case 1:
        {
            AiCmdTimer -= (Singleton<TimeManager>.I.DeltaTime3D);
            if (AiCmdTimer < 0f || isKickOk())
            {
                AiCmdPhase++;
                // A keeper already past z -37 (team 0) or 37 (team 1) goes straight to phase 3
                // with the timer at -1, so the kick comes on the next frame.
                if (PlayerTm == 0)
                {
                    if (this.transform.position.z > -37f)
                    {
                        AiCmdPhase = 3;
                        AiCmdTimer = -1f;
                    }
                }
                else
                {
                    if (this.transform.position.z < 37f)
                    {
                        AiCmdPhase = 3;
                        AiCmdTimer = -1f;
                    }
                }

                Vector3 targetPos = PlayerTm == 0 ? new Vector3(this.transform.position.x, 0f, -33f) : new Vector3(this.transform.position.x, 0f, 33f);
                if((targetPos - this.transform.position).magnitude > 0.6f)
                {
                    SetRunPhase(targetPos);
                }
                // With the ball held in the hands its rotation stops during the walk; phase 3
                // turns it back on when the kick starts.
                if(GKHandBall == true)
                pBall.stopRot = true;
            }
			break;
        }
                
		case 2:
            if (PlayerTm == 0)
			{
				if (this.transform.position.z > -37f)
				{
					AiCmdPhase++;
					AiCmdTimer = -1f;
				}
			}
			else
			{
				if (this.transform.position.z < 37f)
				{
					AiCmdPhase++;
					AiCmdTimer = -1f;
				}
			}
			break;
        case 3:
            {
                AiCmdTimer -= (Singleton<TimeManager>.I.DeltaTime3D);
                if (AiCmdTimer < 0f)
                {
                    // While KickDisable is true, the command stays in phase 3 and tries again
                    // every frame.
                    if(KickDisable == false)
                    {
                        AiCmdPhase++;
                        AiCmdTimer = 0f;
                        if (GKHandBall == true)
                        {
                            pBall.stopRot = false;
                        }
                        bool actionSklExeFLG = false;
                        // The kick aims mostly up-field with a random sideways part; x = 2 and z =
                        // 10 normalise to about (0.196, 0, 0.981).
                        Vector3 kickDir = new Vector3(UnityEngine.Random.Range(-2f, 2f), 0, PlayerTm == 0 ? 10f : -10f);
                        kickDir.Normalize();
                        if (actionSkillInvocation == true)
                        {
                            if(GKHandBall == true)
                            {
                                // A hand-held ball with action skill 95 or 96 is passed at power
                                // 1.8, toward the nearest teammate farther than 25 if there is
                                // one; if not, the random direction is kept.
                                if(Param.actionSkill == 95
                                || Param.actionSkill == 96)
                                {
                                    int otherPlayerNo = nearPlayerCheck(25f);
                                    actionPassPower = 1.8f;
                                    if (otherPlayerNo != -1)
                                    {
                                        kickDir = ToOPlDirXZNml[PlayerTm, otherPlayerNo];
                                    }
                                }
                            }
                            else
                            {
                                // When the ball is not held in the hands, skill 205 gives a 60%
                                // chance (values 0 to 59 of 100) of an action-skill shot. The shot
                                // happens only when both checks pass; if either fails, the normal
                                // keeper kick is used.
                                int pase = UnityEngine.Random.Range(0, 100);
                                if (pase < 60 && Param.actionSkill == 205)
                                {
                                    if (ActSklShootKickCheck(kickDir,true))
                                    {
                                        if (actionSkillShootSet(kickDir,true))
                                        {
                                            actionSklExeFLG = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (actionSklExeFLG == false)
                        {
                            KeeperKickON(kickDir, true, false, -1f, GKHandBall);
                        }
                    }
                }
                break;
            }
        case 4:
            {
                if (AICmdCheckWaitPhase())
                {
                    return true;
                }
                break;
            }
		}
		return false;
	}

    /// <summary>
    /// Returns the index of the closest teammate whose XZ distance is greater than checkDist,
    /// leaving out this player's own number, or -1 if there is none. With distances 10, 30 and 28
    /// and checkDist 25, index 28's player wins. The starting value of 999 ignores anyone at 999 or
    /// farther.
    /// </summary>
    private int nearPlayerCheck(float checkDist)
    {
        int retNo = -1;
        float dist = 999f;
        for (int i = 0; i < (int)FIXED_VAL.PLAYER_NUM; i++)
        {
            if (PlayerNo != i)
            {
                if (dist > ToOPlDistXZ[PlayerTm, i])
                {
                    if (checkDist < ToOPlDistXZ[PlayerTm, i])
                    {
                        {
                            dist = ToOPlDistXZ[PlayerTm, i];
                            retNo = i;
                        }
                    }
                }
            }
        }
        return retNo;
    }

	/// <summary>
	/// Checks every slot of both teams. Negative distances are skipped, and any distance in [0, 5)
	/// makes the kick wait.
	/// </summary>
	private bool isKickOk()
	{
		bool kickOk = true;
		for (int j = 0; j < 2; j++)
		{
			for (int i = 0; i < (int)FIXED_VAL.PLAYER_NUM; i++)
			{
				if (toOPlDistXZ[j, i] >= 0f)
				{
					if (toOPlDistXZ[j, i] < 5f)
					{
						kickOk = false;
					}
				}
			}
		}
		return kickOk;
	}

	/// <summary>
	/// Plays the reaction animation once in phase 0, then keeps returning false, so the command
	/// never ends by itself. The other three card commands below follow the same pattern with their
	/// own animations.
	/// </summary>
	private bool AICmdYelCardSad()
	{
		if (AiCmdPhase == 0)
		{
			AiCmdPhase++;
			SetAnimNo(ChrAnimNo.Ev030pla0000, 1f);
		}
		return false;
	}

	private bool AICmdYelCardAng()
	{
		if (AiCmdPhase == 0)
		{
			AiCmdPhase++;
			SetAnimNo(ChrAnimNo.Ev031pla0000, 1f);
		}
		return false;
	}

	private bool AICmdRedCardSad()
	{
		if (AiCmdPhase == 0)
		{
			AiCmdPhase++;
			SetAnimNo(ChrAnimNo.Ev040pla0000, 1f);
		}
		return false;
	}
	
	private bool AICmdRedCardAng()
	{
		if (AiCmdPhase == 0)
		{
			AiCmdPhase++;
			SetAnimNo(ChrAnimNo.Ev041pla0000, 1f);
		}
		return false;
	}
	
	/// <summary>
	/// Sets the guard phase at once. If the anger check passes it plays the anger move and ends in
	/// phase 1 once that move is done; otherwise the command ends in the same frame.
	/// </summary>
	private bool AICmdGkGuard()
	{
        if (IACmdCheckGiantPunchJump())
        {
            return false;
        }
        
        bool isEnd = false;
		switch (AiCmdPhase)
		{
		case 0:
        {
            noMarkFlag = false;
            PlSetPhase(PlMovePhase.PLM_GK_GUARD, 0, 0);
            if (gkAngerCheck())
            {
                AiCmdPhase++;
                gkAngerSet();
            }
            else
            {
                isEnd = true;
            }

			break;
        }
		case 1:
			if (AICmdCheckWaitPhase())
			{
				isEnd = true;
			}
			break;
		}
		return isEnd;
	}

	/// <summary>
	/// Moves the keeper to a catch point that is worked out again every frame. Phase 0 may start a
	/// side step or side jump and then waits in phase 1. The command ends when the keeper reaches
	/// the point, moves too far up-field or the move phase is finished.
	/// </summary>
	private bool AICmdGkCatch()
	{
		PlayerScript pPl;
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 pos = pBall.GetTracePos();
		pos.y = 0f;
		markTimer = 0f;
		noMarkFlag = false;
		Vector3 posKijun = gkCatchPosSet();

		switch (AiCmdPhase)
		{
		case 0:
        {
            pPl = PlMgrScr.GetBallKeepPlayerScr();
            if (null!=pPl)
            {
                // With a holder within 5 of the ball, the keeper side-steps toward the holder's
                // side. The jump direction is mirrored for team 1, so a holder on the keeper's
                // negative-x side means left for team 0 and right for team 1.
                if ((pBall._transform.position - this.transform.position).magnitude < 5f)
                {
                    AiCmdPhase = 1;
                    if (pPl._transform.position.x - this.transform.position.x < 0f)
                    {
                        if (PlayerTm == 0)
                        {
                            GKJumpDir = (int)GK_JMP_TYPE.GK_JUMP_LEFT;
                            PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                        }
                        else
                        {
                            GKJumpDir = (int)GK_JMP_TYPE.GK_JUMP_RIGHT;
                            PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                        }
                    }
                    else
                    {
                        if (PlayerTm == 0)
                        {
                            GKJumpDir = (int)GK_JMP_TYPE.GK_JUMP_RIGHT;
                            PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                        }
                        else
                        {
                            GKJumpDir = (int)GK_JMP_TYPE.GK_JUMP_LEFT;
                            PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
                        }
                    }
                }
                else
                {
                    if ((posKijun - this.transform.position).magnitude > 0.6f)
                    {
                        SetRunPhase(posKijun);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else
            {
                // With no holder, a side step or jump from AIGkGuardSideJumpCheck moves the
                // command to phase 1 and stops the run.
                if (AIGkGuardSideJumpCheck() == true)
                {
                    AiCmdPhase = 1;
                }

                if (AiCmdPhase == 0)
                {
                    if ((posKijun - this.transform.position).magnitude > 0.6f)
                    {
                        SetRunPhase(posKijun);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            // Even in the frame a side step starts, these later checks still run, so a keeper past
            // z -35 (team 0) or 35 (team 1) ends the command.
            if (PlayerTm == 0)
            {
                if (this.transform.position.z > -35f)
                {
                    return true;
                }
            }
            else
            {
                if (this.transform.position.z < 35f)
                {
                    return true;
                }
            }

            if (gkAngerCheck())
            {
                gkAngerSet();
                AiCmdPhase = 1;
                return false;
            }

            if (AICmdCheckWaitPhase())
            {
                return true;
            }
			break;
        }
		case 1:
            if (AICmdCheckWaitPhase())
            {
                return true;
            }
			break;
		}
		return false;
	}

	/// <summary>
	/// Returns a flat catch point. If checkLine rejects the ball, it is the keeper's own position.
	/// If someone holds the ball, it is the guard position. If no one holds it and the trace point
	/// is outside the area, it is a predicted goal-line crossing pulled out 0.75 by gkRobPosSetSub,
	/// or the guard position when no crossing is predicted. If the trace point is inside the area,
	/// it is that point.
	/// </summary>
	private Vector3 gkCatchPosSet()
	{
		float keiroTime = 0;
		float lineZ = 0;
		bool isKeiro1 = false,
		     isKeiro2 = false;
		lineZ = PlayerTm == 0 ? -47.25f : GOAL_LINE;
		
		Vector3 keiroPos;
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 pos = pBall.GetTracePos();
		pos.y = 0f;
        if(FieldScr.checkLine(pBall._transform.position) == false)
        {
            pos = this._transform.position;
            return pos;
        }
		if (PlMgrScr.IsBallKeepPlayer())
		{
			pos = gkGuardPosSet();
		}
		else
		{
			if (FieldScr.IsPenaltyArea(PlayerTm, pos) == false)
			{
				isKeiro1 = pBall.CheckBallGoalLine(out keiroPos, out keiroTime, lineZ, false);
				isKeiro2 = FieldScr.CheckBallGoal(PlayerTm, lineZ, out keiroTime);
				if (isKeiro1 || isKeiro2)
				{
					// CheckBallGoalLine always sets keiroPos through its out parameter; when the
					// field check also hits, its x value replaces keiroPos.x.
					pos = keiroPos;
					if (isKeiro2)
					{
						pos.x = keiroTime;
					}
					pos.y = 0f;
					pos = gkRobPosSetSub(pos, 0.75f);
				}
				else
				{
					pos = gkGuardPosSet();
				}
			}
		}
		return pos;
	}

	/// <summary>
	/// Picks one of five fixed guard spots from the ball's angle around a point 1 unit inside this
	/// team's end (z ∓(ptcHEIGHT_H − 1)). The angle is measured from +z toward +x in [0, 360), and
	/// the default spot is (0, ∓43). For team 0, a ball offset (5, 5) gives 45°, which is in [35,
	/// 60), so the spot is (4.5, -44). Team 1 uses the mirrored bands around 180°.
	/// </summary>
	private Vector3 gkGuardPosSet()
	{
        Vector3 tBallSet = new Vector3(0, 0, PlayerTm == 0 ? -FieldScr.ptcHEIGHT_H + 1.0f : FieldScr.ptcHEIGHT_H - 1.0f);
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 vec = pBall._transform.position - tBallSet;
		float kakudo = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
		if (kakudo < 0)
		{
			kakudo += 360f;
		}
		kakudo %= 360f;
		Vector3 targetPos = tBallSet;
		if (PlayerTm == 0)
		{
            targetPos = new Vector3(0f, 0f, -43f);
			if (kakudo <= 100f && kakudo >= 60f)
			{
                targetPos = new Vector3(6.5f + 0.0f, 0f, -46f);
			}
			if (kakudo < 60f && kakudo >= 35f)
			{
				targetPos = new Vector3(4.5f + 0.0f, 0f, -44f);
			}
			if (kakudo < 325f && kakudo >= 300f)
			{
                targetPos = new Vector3(-4.5f - 0.0f, 0f, -44f);
			}
			if (kakudo < 300f && kakudo >= 260f)
			{
                targetPos = new Vector3(-6.5f - 0.0f, 0f, -46f);
			}
		}
		else
		{
            targetPos = new Vector3(0f, 0f, 43f);
			if (kakudo >= 80f && kakudo <= 120f)
			{
                targetPos = new Vector3(6.5f + 0.0f, 0f, 46f);
			}
			if (kakudo > 120f && kakudo <= 145f)
			{
                targetPos = new Vector3(4.5f + 0.0f, 0f, 44f);
			}
			if (kakudo > 215f && kakudo <= 240f)
			{
                targetPos = new Vector3(-4.5f - 0.0f, 0f, 44f);
			}
			if (kakudo > 240f && kakudo <= 280f)
			{
                targetPos = new Vector3(-6.5f - 0.0f, 0f, 46f);
			}
		}

		return targetPos;
	}

	/// <summary>
	/// Returns true after it has set a side step or a jump phase, and false when no action is
	/// taken. It never acts while anyone holds the ball, when checkLine rejects the ball, or when
	/// the recorded hit is player 0 of this team.
	/// </summary>
	private bool AIGkGuardSideJumpCheck()
	{
		Vector3 plPos = this._transform.position;
		BallScript pBall = PlMgrScr.GetPlBallScr();
		Vector3 ballPos = pBall._transform.position;
		BallKickInfoData pKickInfoData = PlMgrScr.GetBallKickInfo();
		if (PlMgrScr.IsBallKeepPlayer())
		{
            return false;
		}
		if (FieldScr.checkLine(pBall._transform.position) == false)
		{
            return false;
		}
		Vector3 keiroPos = pBall.GetTracePos();
		keiroPos.y = 0f;
		float plDist = (keiroPos - this._transform.position).magnitude;

		if (pKickInfoData.isPlHitPlNo == 0 && pKickInfoData.isPlHitTmNo == PlayerTm)
		{
			return false;
		}

		// A ball whose trace point is within 0.8, or one already touching the trigger, needs no
		// move.
		if (plDist < 0.8f || this.mIsBallHitCollTrig)
		{
			return false;
		}
		float keiroZ = plPos.z;
		float keiroTime, keiroX;
		// The crossing is predicted at the keeper's own z, so keiroPos.x is where the ball passes
		// the keeper's line.
		bool isKeiro1 = pBall.CheckBallGoalLine(out keiroPos, out keiroTime, keiroZ, false);
		bool isKeiro2 = FieldScr.CheckBallGoal(PlayerTm, keiroZ, out keiroX);
		if (isKeiro1 == false && isKeiro2 == false)
		{
			return false;
		}
		keiroPos.y = 0f;
		if (isKeiro2)
		{
			keiroPos.x = keiroX;
		}
		Vector3 velo = pBall.ballRigidbody.velocity;
		velo.y = 0f;
		float spd = velo.magnitude;
		Vector3 targetPos = ballPos;
		targetPos.y = 0f;
		float diffX = Mathf.Abs(keiroPos.x - plPos.x);
		float diffY = Mathf.Abs(ballPos.y - plPos.y);
		// The time is the distance from the flat ball position to the keeper divided by the flat
		// ball speed; 5 units at speed 25 gives 0.2, which is under the 0.25 limit, so the checks
		// go on.
		keiroTime = (targetPos - this.transform.position).magnitude / spd;
        if (keiroTime > 0.25f)
        {
            return false;
        }
		if (diffX > GKGUARD_JUMP_DIST_X_HIGH || diffY > 6f)
		{
			return false;
		}
		// A ball less than 1 off in x and lower than GKGUARD_JUMP_DIST_Y is left to the keeper's
		// body, with no move.
		if (diffX < 1f && diffY < GKGUARD_JUMP_DIST_Y)
		{
			return false;
		}
        // A near, low ball, or any ball arriving in under 0.09 s, gets a side step rather than a
        // jump, with the direction mirrored for team 1.
        if ((diffX < GKGUARD_SIDE_STEP_X && diffY < GKGUARD_JUMP_DIST_Y) || keiroTime < 0.09f)
		{
			if (PlayerTm == 0)
			{
				GKJumpDir = keiroPos.x < plPos.x ? (int)GK_JMP_TYPE.GK_JUMP_LEFT : (int)GK_JMP_TYPE.GK_JUMP_RIGHT;
			}
			else
			{
				GKJumpDir = keiroPos.x < plPos.x ? (int)GK_JMP_TYPE.GK_JUMP_RIGHT : (int)GK_JMP_TYPE.GK_JUMP_LEFT;
			}
			PlSetPhase(PlMovePhase.PLM_GK_SIDE_STEP_HAND, 0, 0);
			return true;
		}
        // A close ball above GKGUARD_JUMP_DIST_Y gets a straight jump up.
        if (diffX < GKGUARD_JUMP_DIST_X_LOW && diffY > GKGUARD_JUMP_DIST_Y)
		{
            GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_UP);
			return true;
		}

		if (isKeiro1 || isKeiro2)
		{
			// Otherwise the keeper dives toward the crossing x; a crossing at lower x means left
			// for team 0 and right for team 1.
			if (PlayerTm == 0)
			{
                if (keiroPos.x < plPos.x)
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
                }
                else
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
                }
			}
			else
			{
                if (keiroPos.x < plPos.x)
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
                }
                else
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
                }
			}
		}
		else
		{
			keiroPos.x = ballPos.x;
			if (PlayerTm == 0)
			{
                if (keiroPos.x < plPos.x)
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
                }
                else
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
                }
			}
			else
			{
                if (keiroPos.x < plPos.x)
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
                }
                else
                {
                    GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
                }
			}
		}
		return true;
	}

	/// <summary>
	/// Runs to AiCmdTargetPos unless it is already nearer than TARGET_REMOVE_DIST, in which case
	/// the command ends at once. The run ends after DEFRUN_RECHECK_TIME, when RankTBallDistXZ
	/// becomes 0 or when AICmdCheckWaitPhase reports true.
	/// </summary>
	private bool AICmdDefenceRun()
	{
		switch (AiCmdPhase)
		{
		case 0:
        {
            float dist = (AiCmdTargetPos - transform.position).magnitude;
            if (dist >= TARGET_REMOVE_DIST)
            {
                SetRunPhase(AiCmdTargetPos);
                AiCmdPhase++;
                AiCmdTimer = 0f;
            }
            else
            {
                return true;
            }
			break;
        }
		case 1:
        {
            AiCmdTimer += (Singleton<TimeManager>.I.DeltaTime3D);
            if(AiCmdTimer > DEFRUN_RECHECK_TIME)
            {
                return true;
            }
            if (RankTBallDistXZ == 0)
            {
                return true;
            }
            if (AICmdCheckWaitPhase())
            {
                return true;
            }
			break;
        }
		}
		return false;
	}
	
	/// <summary>
	/// Works the same way as AICmdDefenceRun, but with OFFRUN_RECHECK_TIME as the time limit.
	/// </summary>
	private bool AICmdOffenceRun()
	{
		switch (AiCmdPhase)
		{
		case 0:
        {
            float dist = (AiCmdTargetPos - transform.position).magnitude;
            if (dist >= TARGET_REMOVE_DIST)
            {
                SetRunPhase(AiCmdTargetPos);
                AiCmdPhase++;
                AiCmdTimer = 0f;
            }
            else
            {
                return true;
            }
			break;
        }
		case 1:
        {
            AiCmdTimer += (Singleton<TimeManager>.I.DeltaTime3D);
            if(AiCmdTimer > OFFRUN_RECHECK_TIME)
            {
                return true;
            }
            if (RankTBallDistXZ == 0)
            {
                return true;
            }
            if (AICmdCheckWaitPhase())
            {
                return true;
            }
			break;
       }
		}
		return false;
	}

	/// <summary>
	/// Before waiting, player number 0 tries a contest jump, and any other player tries a volley
	/// shot and then a volley pass. Any one of these that starts ends the command. Otherwise phase
	/// 0 sets PLM_TIME_WAIT, and phase 1 ends when AICmdCheckWaitPhase reports true.
	/// </summary>
	private bool AICmdTimeWait()
	{
		if (PlayerNo == 0)
		{
			if (isGkVsJump())
			{
				return false;
			}
        }
		else
        {
            if (AIVolleyShootCheck())
            {
                if(AIShootVolley(AIVlShootDirXZNml, AIVlShootContrast))
                {
                    AICommanderEnd();
                    return false;
                }
            }

            if (AIVolleyPassCheck())
            {
                if(AIPassVolley())
                {
                    AICommanderEnd();
                    return false;
                }
            }
        }
        switch (AiCmdPhase)
		{
		case 0:
        {
            PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
            AiCmdPhase++;
            break;
        }
		case 1:
			if (AICmdCheckWaitPhase())
			{
                return true;
			}
			break;

		}
		return false;
	}
}
