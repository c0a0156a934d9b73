/*
 * Passive-behaviour helpers for a player: passiveJpDriCheck decides whether a jump dribble is
 * allowed and passiveJpDriSet starts it and ends the AI command, passiveChanceMaker builds a unit
 * XZ direction from the team and the side of the nearest ToOPlDistXZ entry, passiveSweeperCheck
 * reports whether the team's index-0 player holds GK_ROB_BALL, and passivePasserSub passes to the
 * teammate furthest along z.
 */
using UnityEngine;
public partial class PlayerScript : MonoBehaviour
{
    private bool passiveJpDriCheck()
    {
        bool canJump = false;
        bool isRunning = false;
        // Running means PLM_RUN, or PLM_CONTROL with positive RunInertiaPow; the result is true
        // only when running and passiveJpDriCount is at least 1.
        if (this.mPhase0 == PlMovePhase.PLM_RUN)
        {
            isRunning = true;
        }
        if (this.mPhase0 == PlMovePhase.PLM_CONTROL && this.RunInertiaPow > 0f)
        {
            isRunning = true;
        }
        if (this.passiveJpDriCount >= 1 && isRunning)
        {
            canJump = true;
        }
        return canJump;
    }

    private void passiveJpDriSet()
    {
        this.PlSetPhase(PlMovePhase.PLM_JUMP_DRIBBLE, 0, 0);
        this.AICommanderEnd();
    }

    private Vector3 passiveChanceMaker()
    {
        Vector3 dir = PlayerScript.VECTOR3_ZERO;
        float nearestDist = 999f;
        int nearestNo = -1;
        // Index 0 is skipped, so the closest entry is searched only among indices 1 to 10 other
        // than this player's own number; if every distance is 999 or more, nearestNo stays -1.
        for (int i = 1; i < 11; i++)
        {
            if (i != this.PlayerNo)
            {
                if (nearestDist > this.ToOPlDistXZ[this.PlayerTm, i])
                {
                    nearestDist = this.ToOPlDistXZ[this.PlayerTm, i];
                    nearestNo = i;
                }
            }
        }
        float heading;
        // These defaults, 40 for team 0 and 140 for team 1, stay in use when nearestNo is -1.
        if (this.PlayerTm == 0)
        {
            heading = 40f;
        }
        else
        {
            heading = 140f;
        }
        if (nearestNo != -1)
        {
            // A negative x in the nearest entry's direction turns team 0 from 40 to 320 and team 1
            // from 140 to 220; for team 1 with x = -0.3, heading 220 gives dir ≈ (-0.64, 0,
            // -0.77).
            if (this.PlayerTm == 0)
            {
                if (this.ToOPlDirXZNml[this.PlayerTm, nearestNo].x < 0f)
                {
                    heading = 320f;
                }
            }
            else
            {
                heading = 140f;
                if (this.ToOPlDirXZNml[this.PlayerTm, nearestNo].x < 0f)
                {
                    heading = 220f;
                }
            }
        }
        // heading is in degrees, with 0 along +z and 90 along +x. Example: 320 gives x =
        // sin 320° ≈ -0.64, z = cos 320° ≈ 0.77, a unit vector.
        dir.x = Mathf.Sin(heading * Mathf.Deg2Rad);
        dir.z = Mathf.Cos(heading * Mathf.Deg2Rad);
        return dir;
    }

    private bool passiveSweeperCheck()
    {
        bool result = false;
        // The control phase or a controlled player returns false before the index-0 player is even
        // looked up.
        if (this.mPhase0 == PlMovePhase.PLM_CONTROL)
        {
            return false;
        }
        if (this.IsControlPlayer())
        {
            return false;
        }
        PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(this.PlayerTm, 0);
        if (playerScr == null)
        {
            return false;
        }
        // Only the AI command of player 0 on this player's team decides the result.
        if (playerScr.AiCmdKind == PlayerScript.AI_CMD.GK_ROB_BALL)
        {
            result = true;
        }
        return result;
    }

    private void passivePasserSub()
    {
        PlayerScript playerScript = null;
        // Team 0 looks for the largest z, so it starts at -999; team 1 looks for the smallest z,
        // so it starts at 999.
        float frontZ;
        if (this.PlayerTm == 0)
        {
            frontZ = -999f;
        }
        else
        {
            frontZ = 999f;
        }
        if (!this.PlEnemyFlag)
        {
            for (int i = 1; i < 11; i++)
            {
                PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(this.PlayerTm, i);
                if (!(playerScr == null))
                {
                    if (this.PlayerTm == 0)
                    {
                        if (playerScr._transform.position.z > frontZ)
                        {
                            // This player's own number is skipped, as are null entries, so only
                            // teammates 1 to 10 compete.
                            if (i != this.PlayerNo)
                            {
                                playerScript = playerScr;
                                frontZ = playerScr._transform.position.z;
                            }
                        }
                    }
                    else if (playerScr._transform.position.z < frontZ)
                    {
                        if (i != this.PlayerNo)
                        {
                            playerScript = playerScr;
                            frontZ = playerScr._transform.position.z;
                        }
                    }
                }
            }
            // With no candidate found, no pass is kicked and the AI command is left running.
            if (playerScript != null)
            {
                // The direction is normalized over x, y and z together, so a height difference
                // tilts the pass.
                Vector3 forward = (playerScript._transform.position - this._transform.position).normalized;
                this.PassivePassKickON(forward, 0);
                this.AICommanderEnd();
            }
        }
    }
}
