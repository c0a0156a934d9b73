/*
 * Handles set-piece and special kicks for one player. Each Pl*Check method reads the touch state
 * from PlMgrScr.GetPuniStatus, turns a tap or flick into an XZ direction, tests it with a
 * Check*DirXZNml method and passes it to the matching *KickON method. The *KickON methods reset
 * the shoot replay number and limit the direction around a centre that depends on team or ball
 * position. They let action-skill checks take the kick over; otherwise they choose tKickId and
 * fill the shared KickParamSt through KickParamSet, which reads kick data by tKickId, so tKickId
 * must be set first. The volley and slide-dive helpers further down only report whether that
 * action is allowed at the moment.
 */
using UnityEngine;
using System;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour
{
	//This script is used to control player move, kick action and collision result.
    ///////////////////////////////////////////////////////////////////////////////////////

    private bool CheckThrowInDirXZNml(Vector3 dirXZNml)
    {
        // The centre points away from the touchline the ball is on. A ball at x > 0 gives
        // Vector3.left, and any other x, including exactly 0, gives Vector3.right. The direction
        // passes when LimDirXzNmlCheck accepts it within -80 to 80 degrees of that centre.
        bool okFlag = false;

        GameObject ballGo = PlMgrScr.GetPlBallGo();

        if (ballGo.transform.position.x > 0.0f)
        {
            okFlag = LimDirXzNmlCheck(Vector3.left, -80.0f, 80.0f, dirXZNml);
        }
        else
        {
            okFlag = LimDirXzNmlCheck(Vector3.right, -80.0f, 80.0f, dirXZNml);
        }

        return okFlag;
    }

    /// <summary>
    /// Uses the same centres and 80-degree bounds as CheckThrowInDirXZNml, but returns the
    /// direction from LimDirXzNml instead of a pass/fail flag.
    /// </summary>
    private Vector3 LimitThrowInDirXZNml(Vector3 dirXZNml)
    {
        Vector3 setDirXZNml;

        GameObject ballGo = PlMgrScr.GetPlBallGo();

        if (ballGo.transform.position.x > 0.0f)
        {
            setDirXZNml = LimDirXzNml(Vector3.left, -80.0f, 80.0f, dirXZNml);
        }
        else
        {
            setDirXZNml = LimDirXzNml(Vector3.right, -80.0f, 80.0f, dirXZNml);
        }

        return setDirXZNml;
    }

    ////////////////////////////////////////////////////////////////////
	// Penalty-Kick.
	
	private bool PlPenaltyKickCheck()
	{
		// The tap is tried first. It needs a hit from GetXYTapHit and a true
		// actionSkillPKTapCheck2, and then the hit position screenPos3 is passed as the kick
		// vector. PenaltyKickON returns true in every case, so a tap that reaches it shuts out the
		// flick path below.
		bool retFlag = false;
		
		PuniStatusData puniStatus = PlMgrScr.GetPuniStatus();
		
		if(puniStatus.IsTapOn == true)
		{
			Vector3 screenPos3 = Vector3.zero;
			
			if(GetXYTapHit(1, puniStatus.TapRawPos, out screenPos3) == true){
                if (actionSkillPKTapCheck2() == true){
                    retFlag = PenaltyKickON(screenPos3, false, true);
                }
			}
		}
		
		// Flick fallback. The 2D flick vector maps x to world x and y to world z. Any FlkDstLv
		// other than 0 sets highDstFlag, which becomes contrast0 in PenaltyKickON.
		if(retFlag == false && PlMgrScr.IsFlkKickDisable() == false && puniStatus.IsFlkOn == true)
		{
			Vector3 dirXZNml3 = new Vector3(puniStatus.FlkNmlVec.x, 0.0f, puniStatus.FlkNmlVec.y);
			
			bool highDstFlag = (puniStatus.FlkDstLv==0) ? false : true;
			
			retFlag = PenaltyKickON(dirXZNml3, highDstFlag, false);
		}
		
		return retFlag;
	}
	
	private bool PenaltyKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag)
	{
        // Tap kicks go straight to PK_TAP_SHOOT_FLY without the 60-degree limit, while flick kicks
        // are limited first. In both branches, a true result from the action-skill check skips
        // KickParamSet here, yet the offside flag and SetPayKickON below still run.
        SetShootReplayNo(-1);
        if (tapFlag == true)
        {
            if (actionSkillPKTapCheck(dirXZNml) == false)
            {
                tKickId = KICKID.PK_TAP_SHOOT_FLY;

                KickParamSet(dirXZNml, -1.0f, contrast0, tapFlag, false, false, PlMovePhase.PLM_INVALID, true);
            }
        }
        else
        {
            dirXZNml = LimitPenaltyKickDirXZNml(dirXZNml);

            if (actionSkillPKCheck(dirXZNml) == false)
            {
                // For the penalty, contrast0 false picks PK_SHOOT_FLY and true picks PK_SHOOT_GRN.
                tKickId = ((contrast0 == false) ? KICKID.PK_SHOOT_FLY : KICKID.PK_SHOOT_GRN);

                KickParamSet(dirXZNml, -1.0f, contrast0, false, false, false, PlMovePhase.PLM_INVALID, true);
            }
        }
		
        KickParamSt.offsideCkFlag = false;

		// set GameManager Wait, Pay-Kick-Pos setting.
		
		GameMgrScr.SetPayKickON();
		
		return true;
	}
	
	private Vector3 LimitPenaltyKickDirXZNml(Vector3 dirXZNml)
	{
		// Team 0 aims along +z and any other team along -z. LimDirXzNml is given bounds of 60
		// degrees either side of that axis.
		Vector3 centerDirXZNml = Vector3.forward;
		
		if(PlayerTm == 0)
		{
			centerDirXZNml = Vector3.forward;
		}
		else
		{
			centerDirXZNml = Vector3.back;
		}
		
		Vector3 setDirXZNml = LimDirXzNml(centerDirXZNml, -60f, 60.0f, dirXZNml);
		
		return setDirXZNml;
	}
	
    ////////////////////////////////////////////////////////////////////
	// Free-Kick.
	
	private bool PlFreeKickCheck()
	{
		// When actionSkillFKTapCheck2(true) holds, a tap has three outcomes. A screen hit from
		// GetXYTapHit is passed as it is, with xyTapFlag set. Failing a hit, the tap becomes a
		// field direction and distance, and the action-skill route is taken only when that
		// direction is within 60 degrees of GameMgrScr.mtcPkFkDirXZNml. Outside that cone, or when
		// the skill check fails, it is a plain tap kick.
		bool retFlag = false;
		
		PuniStatusData puniStatus = PlMgrScr.GetPuniStatus();
		
		if(puniStatus.IsTapOn == true)
		{
			if(actionSkillFKTapCheck2(true) == true){
                Vector3 screenPos3 = Vector3.zero;

                if (GetXYTapHit(1, puniStatus.TapRawPos, out screenPos3) == true){
                    retFlag = FreeKickON(screenPos3, false, true, -1.0f, true, true);
                }
                else{
                    Vector3 tapNmlVec3 = Vector3.zero;
                    float tapDst = 0.0f;

                    if (GetTapDirXZNmlDst(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
                        if (CheckFreeKickDirXZNml(tapNmlVec3))
                        {
                            retFlag = FreeKickON(tapNmlVec3, false, true, tapDst, false, true);
                        }
                        else
                        {
                            retFlag = FreeKickON(tapNmlVec3, false, true, tapDst, false, false);
                        }
                    }
                }
			}
			else{
				Vector3 tapNmlVec3 = Vector3.zero;
				float   tapDst     = 0.0f;
				
				if(GetTapDirXZNmlDst(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
					retFlag = FreeKickON(tapNmlVec3, false, true, tapDst, false, false);
				}
			}
		}
		
		// Flick fallback, reached only when no tap kick was started. It mirrors the penalty
		// version: flick y becomes world z and a non-zero FlkDstLv sets contrast0.
		if(retFlag == false && PlMgrScr.IsFlkKickDisable() == false && puniStatus.IsFlkOn == true)
		{
			Vector3 dirXZNml3 = new Vector3(puniStatus.FlkNmlVec.x, 0.0f, puniStatus.FlkNmlVec.y);
			
			bool highDstFlag = (puniStatus.FlkDstLv==0) ? false : true;
			
			retFlag = FreeKickON(dirXZNml3, highDstFlag, false, -1.0f, false, false);
		}
		
		return retFlag;
	}
	
	private bool FreeKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag, float flagDst, bool xyTapFlag, bool actSklFlag = false)
	{
        SetShootReplayNo(-1);
		
		GameObject ballGo = PlMgrScr.GetPlBallGo();

        // Flick path, with neither tap flag set. If the shot is ready from the ball's position,
        // the curve kicks are used. Otherwise a gridPos.z of 3 or 4 changes only the lofted
        // choice, to FREE_FLY2. Example: contrast0 true, not shoot-ready and gridPos.z = 4 gives
        // FREE_FLY2, while gridPos.z = 2 gives FREE_FLY0.
        if (tapFlag == false && xyTapFlag == false)
        {
            if (actionSkillFKCheck(dirXZNml, contrast0) == false)
            {
                if (FieldScr.IsShootReady(PlayerTm, ballGo.transform.position, dirXZNml, GetShootRange()) == true)
                {
                    tKickId = ((contrast0 == false) ? KICKID.FREE_CUR_GRN : KICKID.FREE_CUR_FLY);
                }
                else
                {
                    if (gridPos.z == 3 || gridPos.z == 4)
                    {
                        tKickId = ((contrast0 == false) ? KICKID.FREE_GRN0 : KICKID.FREE_FLY2);
                    }
                    else
                    {
                        tKickId = ((contrast0 == false) ? KICKID.FREE_GRN0 : KICKID.FREE_FLY0);

                    }
                }

                KickParamSet(dirXZNml, flagDst, contrast0, tapFlag, false, false, PlMovePhase.PLM_INVALID, true);
            }
        }
        else
        {
            if (actSklFlag == true)
            {
                // The action-skill routine handles the kick here. Its return value is not used, so
                // FreeKickON still reports true.
                actionSkillFKTapCheck(dirXZNml, flagDst, xyTapFlag);
            }
            else
            {
                // Plain tap free kick: always FK_TAP_GRN, with contrast forced to false and the
                // tap distance passed on as flagDst.
                tKickId = KICKID.FK_TAP_GRN;

                KickParamSet(dirXZNml, flagDst, false, true, false, false, PlMovePhase.PLM_INVALID, true);
            }
        }

        // Turns the player toward the kick direction unless specialFKFlag is set. In the xyTap
        // case, the vector passed here is the screen hit from GetXYTapHit.
        if(this.specialFKFlag == false)
        {
			DirRotByNmlVec(dirXZNml, 0.7f);
        }

        KickParamSt.offsideCkFlag = false;

		// set GameManager Wait, Pay-Kick-Pos setting.
		
		GameMgrScr.SetPayKickON();
		
		return true;
	}
	
	private bool CheckFreeKickDirXZNml(Vector3 dirXZNml)
	{
		bool okFlag = false;
		
        // Accepts directions within 60 degrees of the match's stored GameMgrScr.mtcPkFkDirXZNml
        // rather than a fixed axis.
        okFlag = LimDirXzNmlCheck(GameMgrScr.mtcPkFkDirXZNml, -60f, 60.0f, dirXZNml);
		
		return okFlag;
	}

    private void NoActionKickON(KICKID kickId, Vector3 dirXZNml, float flagDst = -1.0f, bool contrastFlag = false, bool tapFlag = false, bool directFlag = false, bool fitFlag = false, bool collOffFlag = true)
    {
        // Runs a kick at once rather than only preparing it. Data is looked up with
        // invocationActionSkillId, and if none is found the method returns with only tKickId
        // changed. Otherwise the parameters are filled, copied to the move state and applied to
        // player control, and then the shot core phase runs, in that order.
        tKickId = kickId;

        Soccer.Common.GameKickDataModelAbstract.Param tsdk = GetKickData((int)tKickId, invocationActionSkillId);

        if (tsdk == null)
        {
            return;
        }

        KickParamSetCore(tKickId, tsdk, dirXZNml, flagDst, contrastFlag, tapFlag, directFlag, fitFlag, PlMovePhase.PLM_INVALID, collOffFlag);

        CopyKickParamToMv();

        KickParamMvPlCtrl();

        KickPhaseSub_ShotCore();
    }

    ////////////////////////////////////////////////////////////////////
	// CornerKick.
	
	private bool PlCornerKickCheck()
	{
		bool retFlag = false;
		
		PuniStatusData puniStatus = PlMgrScr.GetPuniStatus();
		
		// Corner kicks try the flick first, the reverse of the penalty and free-kick order.
		if(PlMgrScr.IsFlkKickDisable() == false && puniStatus.IsFlkOn == true)
		{
			Vector3 dirXZNml3 = new Vector3(puniStatus.FlkNmlVec.x, 0.0f, puniStatus.FlkNmlVec.y);
			
			bool highDstFlag = (puniStatus.FlkDstLv==0) ? false : true;
			
			retFlag = CornerKickON(dirXZNml3, highDstFlag, false, -1.0f);
		}
		
		if(retFlag == false && puniStatus.IsTapOn == true)
		{
			Vector3 tapNmlVec3 = Vector3.zero;
			float   tapDst     = 0.0f;
			
            // When actionSkillCornerTapCheck2 holds, the tap is used even if tap kicks are
            // disabled; otherwise IsTapKickDisable must be false. Either way the tapped direction
            // must pass the 40-degree corner check, or no kick starts.
            if (actionSkillCornerTapCheck2() == true){
				
				if(GetTapDirXZNmlDst(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
					
					if(CheckCornerKickDirXZNml(tapNmlVec3) == true){
						retFlag = CornerKickON(tapNmlVec3, false, true, tapDst);
					}
				}
			}
			else if(PlMgrScr.IsTapKickDisable() == false){
				if(GetTapDirXZNmlDst(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
					
					if(CheckCornerKickDirXZNml(tapNmlVec3) == true){
						retFlag = CornerKickON(tapNmlVec3, false, true, tapDst);
					}
				}
			}
		}
		
		return retFlag;
	}
	
	private bool CornerKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag, float flagDst)
	{
        SetShootReplayNo(-1);
		
		// Limits the direction to 38 degrees either side of the corner centre, tighter than the
		// 40-degree check. So a tap 39 degrees off centre passes CheckCornerKickDirXZNml and is
		// then pulled back to 38.
		dirXZNml = LimitCornerKickDirXZNml(dirXZNml);
		
		if(tapFlag == true)
		{
			tKickId = KICKID.CK_TAP_FLY;
			
            KICKID actionSkillKickId;

            // Action-skill corner. For a non-enemy player whose skill kick data has a non-zero
            // Cv_ang, the aim is replaced by GetCurveCkDirXZNml. The skill routine then sets up
            // the kick and the method returns early, skipping DirRotByNmlVec and KickParamSet.
            if (actionSkillCornerTapCheck(dirXZNml, out actionSkillKickId) == true){
				
				// Curve-Shoot-Check.
				
                if (PlEnemyFlag == false) {
					
					Soccer.Common.GameKickDataModelAbstract.Param tsdk = GetKickData((int)actionSkillKickId, Param.actionSkill);
					
                    if (tsdk.Cv_ang != 0){
						dirXZNml = GetCurveCkDirXZNml();
					}
				}
				
                actionSkillCornerTapOn(actionSkillKickId, dirXZNml, flagDst);

                KickParamSt.offsideCkFlag = false;

				// set GameManager Wait, Pay-Kick-Pos setting.
				
				GameMgrScr.SetPayKickON();
				
				return true;
			}
		}
		else
		{
			// Flick corner: contrast0 false gives CK_GRN and true gives CK_FLY. The action-skill
			// branch below follows the same pattern as the tap branch.
			tKickId = ((contrast0 == false) ? KICKID.CK_GRN : KICKID.CK_FLY);
            KICKID actionSkillKickId;

            if (actionSkillCornerCheck(contrast0, out actionSkillKickId) == true){

				// Curve-Shoot-Check.
				
                if (PlEnemyFlag == false) {
					
					Soccer.Common.GameKickDataModelAbstract.Param tsdk = GetKickData((int)actionSkillKickId, Param.actionSkill);
					
                    if (tsdk.Cv_ang != 0)
                    {
						dirXZNml = GetCurveCkDirXZNml();
					}
				}
				
                actionSkillCornerOn(actionSkillKickId, dirXZNml, flagDst);

                KickParamSt.offsideCkFlag = false;

				// set GameManager Wait, Pay-Kick-Pos setting.
				
				GameMgrScr.SetPayKickON();
				
				return true;
			}			
		}
		
        // Reached only when no action skill took over. The direction is limited again before the
        // player turns toward it, and the kick is set with fitFlag true.
        dirXZNml = LimitCornerKickDirXZNml(dirXZNml);
		
		DirRotByNmlVec(dirXZNml, 0.7f);
		
		KickParamSet(dirXZNml, flagDst, contrast0, tapFlag, false, true, PlMovePhase.PLM_INVALID, true);
		
        KickParamSt.offsideCkFlag = false;

		// set GameManager Wait, Pay-Kick-Pos setting.
		
		GameMgrScr.SetPayKickON();
		
		return true;
	}

	private bool CheckCornerKickDirXZNml(Vector3 dirXZNml)
	{
		bool okFlag = false;

        Vector3 centerDirXZNml;

		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		float ballPosX = ballGo.transform.position.x;
		float ballPosZ = ballGo.transform.position.z;

		// The centre is the diagonal from the ball's quadrant toward the origin. Example: a ball
		// at x = -30, z = 50 gives (1, 0, -1), which lies 45 degrees between +x and -z. A ball
		// exactly on x = 0 or z = 0 falls to the last case. The vector is not normalized here.
		if(ballPosX < 0.0f && ballPosZ > 0.0f){	// 3.
			centerDirXZNml = new Vector3( 1.0f, 0.0f, -1.0f);
		}
		else if(ballPosX > 0.0f && ballPosZ > 0.0f){	// 4.
            centerDirXZNml = new Vector3(-1.0f, 0.0f, -1.0f);
		}
		else if(ballPosX < 0.0f && ballPosZ < 0.0f){	// 1.
            centerDirXZNml = new Vector3( 1.0f, 0.0f,  1.0f);
		}
		else{	// 2.
            centerDirXZNml = new Vector3(-1.0f, 0.0f,  1.0f);
		}
		
        okFlag = LimDirXzNmlCheck(centerDirXZNml, -40.0f, 40.0f, dirXZNml);
		
		return okFlag;
	}

	private Vector3 LimitCornerKickDirXZNml(Vector3 dirXZNml)
	{
        Vector3 centerDirXZNml;
		
		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		float ballPosX = ballGo.transform.position.x;
		float ballPosZ = ballGo.transform.position.z;

		// Uses the same quadrant centres as CheckCornerKickDirXZNml with 38-degree bounds, and
		// normalizes the result before returning it.
		if(ballPosX < 0.0f && ballPosZ > 0.0f){	// 3.
			centerDirXZNml = new Vector3( 1.0f, 0.0f, -1.0f);
		}
		else if(ballPosX > 0.0f && ballPosZ > 0.0f){	// 4.
            centerDirXZNml = new Vector3(-1.0f, 0.0f, -1.0f);
		}
		else if(ballPosX < 0.0f && ballPosZ < 0.0f){	// 1.
            centerDirXZNml = new Vector3( 1.0f, 0.0f,  1.0f);
		}
		else{	// 2.
            centerDirXZNml = new Vector3(-1.0f, 0.0f,  1.0f);
		}
		
        Vector3 setDirXZNml = LimDirXzNml(centerDirXZNml, -38.0f, 38.0f, dirXZNml);

        return setDirXZNml.normalized;
	}

	private Vector3 GetCurveCkDirXZNml()
	{
		// Aims at a point on x = 0 at 70% of FieldScr.ptcHEIGHT_H, on positive z for team 0 and
		// negative z otherwise, measured from this player's position flattened to XZ. Example:
		// ptcHEIGHT_H = 50 and a player at (30, y, 50) give target (0, 0, 35) and difference (-30,
		// 0, -15), which normalizes to about (-0.894, 0, -0.447).
		Vector3 dirXZNml = (PlayerTm==0) ? new Vector3(0.0f, 0.0f, FieldScr.ptcHEIGHT_H*0.7f) : new Vector3(0.0f, 0.0f, -FieldScr.ptcHEIGHT_H*0.7f);
		
		dirXZNml = dirXZNml - _transform.position;
		dirXZNml.y = 0.0f;
		dirXZNml.Normalize();
		
		return dirXZNml;
	}

	////////////////////////////////////////////////////////////////////
	// Goal-Kick.
	
	private bool PlGoalKickCheck()
	{
		bool retFlag = false;
		
		PuniStatusData puniStatus = PlMgrScr.GetPuniStatus();
		
		// Goal kicks also try the flick first. The tap needs tap kicks enabled and uses
		// GetTapDirXZNmlDstForGk instead of GetTapDirXZNmlDst.
		if(PlMgrScr.IsFlkKickDisable() == false && puniStatus.IsFlkOn == true)
		{
			Vector3 dirXZNml3 = new Vector3(puniStatus.FlkNmlVec.x, 0.0f, puniStatus.FlkNmlVec.y);
			
			bool highDstFlag = (puniStatus.FlkDstLv==0) ? false : true;
			
			retFlag = GoalKickON(dirXZNml3, highDstFlag, false, -1.0f);
		}
		
		if(retFlag == false && PlMgrScr.IsTapKickDisable() == false && puniStatus.IsTapOn == true)
		{
			Vector3 tapNmlVec3 = Vector3.zero;
			float   tapDst     = 0.0f;
			
			if(GetTapDirXZNmlDstForGk(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
				
				if(CheckGoalKickDirXZNml(tapNmlVec3) == true){
					retFlag = GoalKickON(tapNmlVec3, false, true, tapDst);
				}
			}
		}
		
		return retFlag;
	}
	
	private bool GoalKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag, float flagDst)
	{
        SetShootReplayNo(-1);

		dirXZNml = LimitGoalKickDirXZNml(dirXZNml);
		

        // There is no action-skill hook here. A tap gives GK_TAP_FLY, and a flick gives GK_GRN or
        // GK_FLY depending on contrast0.
        if (tapFlag == true)
        {
            tKickId = KICKID.GK_TAP_FLY;
        }
        else
        {
            tKickId = ((contrast0 == false) ? KICKID.GK_GRN : KICKID.GK_FLY);
        }
		
		DirRotByNmlVec(dirXZNml, 0.7f);
		
		KickParamSet(dirXZNml, flagDst, contrast0, tapFlag, false, true, PlMovePhase.PLM_INVALID, true);
		
        KickParamSt.offsideCkFlag = false;

		// set GameManager Wait, Pay-Kick-Pos setting.
		
		GameMgrScr.SetPayKickON();
		
		return true;
	}
	
	private bool CheckGoalKickDirXZNml(Vector3 dirXZNml)
	{
		bool okFlag = false;
		
		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		// Any direction within 90 degrees of the axis pointing away from the ball's end is
		// accepted. A ball at z > 0 centres on Vector3.back, and any other z, including 0, centres
		// on Vector3.forward.
		if(ballGo.transform.position.z > 0.0f)
		{
            okFlag = LimDirXzNmlCheck(Vector3.back, -90.0f, 90.0f, dirXZNml);
		}
		else
		{
            okFlag = LimDirXzNmlCheck(Vector3.forward, -90.0f, 90.0f, dirXZNml);
		}
		
		return okFlag;
	}
	
	private Vector3 LimitGoalKickDirXZNml(Vector3 dirXZNml)
	{
        Vector3 setDirXZNml;

		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		// Uses the same centres and 90-degree bounds as CheckGoalKickDirXZNml and returns the
		// limited direction.
		if(ballGo.transform.position.z > 0.0f)
		{
            setDirXZNml = LimDirXzNml(Vector3.back, -90.0f, 90.0f, dirXZNml);
		}
		else
		{
            setDirXZNml = LimDirXzNml(Vector3.forward, -90.0f, 90.0f, dirXZNml);
		}
		
		return setDirXZNml;
	}

	////////////////////////////////////////////////////////////////////
	// Keeper-Kick.
	
	private bool PlKeeperKickCheck(bool isInHand)
	{
		bool retFlag = false;
		
		PuniStatusData puniStatus = PlMgrScr.GetPuniStatus();
		
		// Flick first, then the tap if tap kicks are enabled.
		if(PlMgrScr.IsFlkKickDisable() == false && puniStatus.IsFlkOn == true)
		{
			Vector3 dirXZNml3 = new Vector3(puniStatus.FlkNmlVec.x, 0.0f, puniStatus.FlkNmlVec.y);
			
			bool highDstFlag = (puniStatus.FlkDstLv==0) ? false : true;
			
			retFlag = KeeperKickON(dirXZNml3, highDstFlag, false, -1.0f, isInHand);
		}
		
		if(retFlag == false && PlMgrScr.IsTapKickDisable() == false && puniStatus.IsTapOn == true)
		{
			Vector3 tapNmlVec3 = Vector3.zero;
			float   tapDst     = 0.0f;
			
			if(GetTapDirXZNmlDst(puniStatus.TapRawPos, out tapNmlVec3, out tapDst) == true){
				
                // In a match, finds the nearest opponent in ToOPlDistXZ[TargetTm, i], skipping
                // negative entries. If one exists at 10 or more, the tap distance is set to
                // exactly 10, which is below the 14 threshold in KeeperKickON. Example: a nearest
                // opponent 12 away gives tapDst 10 and so GK_TAP_GRN or GK_THR_LOB, while one 8
                // away leaves tapDst as tapped.
                if (GameMgrScr.IsMatchGame() == true){
					float oppPlDist = 9999.0f;
					bool  isOppExist = false;

					for(int i=0; i<PlayerManagerScript.TEAM_PLAYER_NUM; i++){
						float wDist = ToOPlDistXZ[TargetTm, i];

						if(wDist >= 0.0f){
							if(oppPlDist > wDist){
								oppPlDist = wDist;
                                isOppExist = true;
							}
						}
					}
					
                    if (isOppExist == true && oppPlDist >= 10.0f){
						tapDst = 10.0f;
					}
				}
				
				if(CheckKeeperKickDirXZNml(tapNmlVec3) == true){
					retFlag = KeeperKickON(tapNmlVec3, false, true, tapDst, isInHand);
				}
			}
		}
		
		return retFlag;
	}
	
	private bool KeeperKickON(Vector3 dirXZNml, bool contrast0, bool tapFlag, float flagDst, bool isInHand)
	{
        SetShootReplayNo(-1);

        // A ball released from the hands in a match is checked against each opponent slot that has
        // a player script. Within 1.7 a foul is set. Between 1.7 and 2.5, a foul is set when the
        // kick direction is less than 40 degrees from that opponent. Every qualifying opponent
        // calls MtcSetOutPlay_Foul, and the kick still goes on afterward.
        if (GameMgrScr.IsMatchGame() == true && isInHand == true)
        {
            for (int i = 0; i < PlayerManagerScript.TEAM_PLAYER_NUM; i++){
            	PlayerScript oppPlayScr = PlMgrScr.GetPlayerScr(TargetTm, i);

            	if(oppPlayScr != null){
            		if(toOPlDistXZ[TargetTm, i] <= 1.7f){
            			GameMgrScr.MtcSetOutPlay_Foul(0, 0, TargetTm, i, oppPlayScr.PlXZPos);
            		}
            		else if(toOPlDistXZ[TargetTm, i] <= 2.5f){
						float dotVal = Vector3.Dot(dirXZNml, ToOPlDirXZNml[TargetTm, i]);
						float arcVal = Mathf.Acos(dotVal)*Mathf.Rad2Deg;
						if(arcVal < 40.0f){
							GameMgrScr.MtcSetOutPlay_Foul(0, 0, TargetTm, i, oppPlayScr.PlXZPos);
						}
            		}
            	}
            }
        }
        
		dirXZNml = LimitKeeperKickDirXZNml(dirXZNml);
		
        // If the keeper action skill takes the kick, only the offside flag is cleared. Unlike the
        // other set pieces, this keeper path never calls SetPayKickON.
        if (actionSkillGKKickCheck(dirXZNml, flagDst) == true)
        {
            KickParamSt.offsideCkFlag = false;

            return true;
        }

        // Tap kicks choose by distance. Below 14 they take the low option, GK_THR_LOB in hand or
        // GK_TAP_GRN otherwise; at 14 or more they take the fly option. Flick kicks choose by
        // contrast0 instead.
        if (tapFlag == true)
		{
            if (isInHand == true){   // GK ThrowToss.
                tKickId = ((flagDst < 14.0f) ? KICKID.GK_THR_LOB : KICKID.GK_THR_FLY);
            }
            else{   // GK TapKick.
                tKickId = ((flagDst < 14.0f) ? KICKID.GK_TAP_GRN : KICKID.GK_TAP_FLY);
            }
		}
		else
		{
            if (isInHand == true){   // GK ThrowPass.
                tKickId = ((contrast0 == false) ? KICKID.GK_THR_INN : KICKID.GK_THR_LOW);
            }
            else{   // GK FlickPass.
                tKickId = ((contrast0 == false) ? KICKID.GK_FLK_GRN : KICKID.GK_FLK_FLY);
            }
		}
		
		DirRotByNmlVec(dirXZNml, 0.7f);
		
		// Unlike the other set pieces, this uses PLM_PASS_KICK as the phase and sets kpKickFlag
		// afterward.
		KickParamSet(dirXZNml, flagDst, contrast0, tapFlag, false, true, PlMovePhase.PLM_PASS_KICK, true);
		
		KickParamSt.kpKickFlag     = true;
        KickParamSt.offsideCkFlag  = false;
		
		return true;
	}
	
	private bool CheckKeeperKickDirXZNml(Vector3 dirXZNml)
	{
		bool okFlag = false;
		
		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		if(ballGo.transform.position.z > 0.0f)
		{
            // Same test as CheckGoalKickDirXZNml: the direction must lie within 90 degrees of the
            // axis facing away from the ball's end.
            okFlag = LimDirXzNmlCheck(Vector3.back, -90.0f, 90.0f, dirXZNml);
		}
		else
		{
            okFlag = LimDirXzNmlCheck(Vector3.forward, -90.0f, 90.0f, dirXZNml);
		}
		
		return okFlag;
	}
	
	private Vector3 LimitKeeperKickDirXZNml(Vector3 dirXZNml)
	{
        Vector3 setDirXZNml;

		GameObject ballGo = PlMgrScr.GetPlBallGo();
		
		if(ballGo.transform.position.z > 0.0f)
		{
            setDirXZNml = LimDirXzNml(Vector3.back, -90.0f, 90.0f, dirXZNml);
		}
		else
		{
            setDirXZNml = LimDirXzNml(Vector3.forward, -90.0f, 90.0f, dirXZNml);
		}
		
		return setDirXZNml;
	}
	
	////////////////////////////////////////////////////////////////////
	// Action-Skill.
	

	private bool ActSkillPassKickON(KICKID kickId, Vector3 dirXZNml, float flagDst, int sklNo, int sklLv)
	{
		// Wraps KickParamSetActSkl as a pass-phase kick with directFlag false and fitFlag true,
		// and always returns true.
		tKickId = kickId;
        KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_PASS_KICK, false, true, sklNo, sklLv, true);

		return true;
	}
	
	private bool ActSkillShootKickOn(KICKID kickId, Vector3 dirXZNml, float flagDst, int sklNo, int sklLv)
	{
		// Shoot-phase counterpart of ActSkillPassKickON, with the same flags.
		tKickId = kickId;
        KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_SHOOT_KICK, false, true, sklNo, sklLv, true);

		return true;
	}
	
	private bool ActSkillShootVolleyOn(KICKID kickId, Vector3 dirXZNml, float flagDst, bool directFlag, int sklNo, int sklLv)
	{
		tKickId = kickId;

		// Before the kick is set, this player is made the ball keeper, the ball trail display is
		// turned off and mPlVlyFlagTimer starts at 1.2. fitFlag is false here, unlike in the other
		// action-skill kicks.
		PlMgrScr.SetBallKeepPlayer(this.PlayerTm, PlayerNo, 1.0f, false);
		
		BallScript ballScr = PlMgrScr.GetPlBallScr();
		ballScr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
		
		mPlVlyFlagTimer = 1.2f;


        KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_SHOOT_KICK, directFlag, false, sklNo, sklLv, true);

		return true;
	}
	
	// Volley-Sub-Functions.
	
	private bool VolleyPassGkCheckSub(Vector3 dirXZNml)
	{
		bool checkFlag = true;
		
		// Only the keeper, PlayerNo 0, inside its own kick area gets a direction limit, the same
		// 90-degree one used for keeper kicks. Every other case passes.
		if(PlayerNo == 0 && 	// Keeper
		   FieldScr.IsKprOwnKichArea(PlayerTm, this._transform.position) == true)	// Keeper.
		{
			checkFlag = CheckKeeperKickDirXZNml(dirXZNml);
		}
		
		return checkFlag;
	}
	
	private bool VolleyBallHighCheckSub(bool IsOppPnAreaCheck)
	{
		bool checkFlag = true;
		
		BallScript ballScr = PlMgrScr.GetPlBallScr();
		
		// Any ball between foot and head height passes. Otherwise it passes only when the area
		// check is off or the player is in the opponents' penalty area, and the ball's y (held in
		// playerCoreY) lies strictly between the overhead height and that height plus
		// GetDogFightPower(). Example: an overhead height of 2.0 and power 0.5 accept y = 2.3 but
		// reject 2.5.
		if(ballScr.IsBallHgt_Foot_to_Head() == false)
		{
			checkFlag = false;

            if (IsOppPnAreaCheck == false || IsOppPnArea == true){
                float playerCoreY = ballScr.transform.position.y;
                float ballCoreYMin = ballScr.GetBallHgtOvHeadY();
                float ballCoreYMax = ballScr.GetBallHgtOvHeadY() + GetDogFightPower();

                if (playerCoreY > ballCoreYMin && playerCoreY < ballCoreYMax)
                {
					checkFlag = true;
                }
            }
        }
		
		return checkFlag;
	}
	
	private bool VolleyShootIsReady(Vector3 dirXZNml)
	{
		bool shootReadyFlag = false;
		
		GameObject ballGo = PlMgrScr.GetPlBallGo();
		// Shot readiness is judged from the ball's current position along dirXZNml, within
		// GetShootRange().
		shootReadyFlag = FieldScr.IsShootReady(PlayerTm, ballGo.transform.position, dirXZNml, GetShootRange());

		return shootReadyFlag;
	}
	
	private bool VolleyCheckSub(bool isCancel, bool tapFlag, float volleyAdjDist)
	{
		// Rarity 1 maps to index 0, and anything above 5 is capped at index 4, so rarity 7 uses
		// the same flick distance as rarity 5. The lookup expects a rarity of at least 1.
		int rareIndex = Param.rarity - 1;
		
		if(rareIndex >= 5){
			rareIndex = 4;
		}
		
		float volCkFlkDist = VolleyCkDistFlk[rareIndex] + volleyAdjDist;
		float volCkTapDist = VolleyCkDistTap;		
		
		bool checkFlag = true;
		
		// A fresh volley needs a loose ball, while a cancel needs this player to be keeping the
		// ball.
		if(isCancel == false){
			checkFlag = !PlMgrScr.IsBallKeepPlayer();
		}
		else{
			checkFlag = IsBallKeep();
		}
		
		if(checkFlag == true)
		{
			// Flick reach grows with rarity and volleyAdjDist, while tap reach is the fixed
			// VolleyCkDistTap. Both comparisons are inclusive.
			if(tapFlag == false)
			{
				checkFlag = (ToIBallDistXZ <= volCkFlkDist);
			}
			else
			{
				checkFlag = (ToIBallDistXZ <= volCkTapDist);
			}
		}
		
		// for time check, after kick.
		
		if(checkFlag == true){
			BallScript ballScr = PlMgrScr.GetPlBallScr();
			
			// Blocks the volley while the other team's after-kick timer is positive. Team 0 looks
			// at kickAfterGeneTimer1, and any other team looks at kickAfterGeneTimer0.
			if(PlayerTm == 0){
				if(ballScr.kickAfterGeneTimer1 > 0.0f){
					checkFlag = false;
				}
			}
			else{
				if(ballScr.kickAfterGeneTimer0 > 0.0f){
					checkFlag = false;
				}
			}
		}
		
		return checkFlag;
	}
	
	////////////////////////////////////////////////////////////////////
	// Slide-Div check.
	
	private bool SldDivCheckSub(Vector3 dirXZNml, bool isShoot, bool isBDir)
	{
		bool checkFlag = false;
		
		BallScript ballScr = PlMgrScr.GetPlBallScr();
		
		// Needs a loose ball strictly between SldDivCkMinDist and SldDivCkMaxDist, with no other
		// player in the way.
		if(PlMgrScr.IsBallKeepPlayer() == false && 
		   ToIBallDistXZ > SldDivCkMinDist && ToIBallDistXZ < SldDivCkMaxDist){
			
			// Check other-Player-pos between player and ball for Slide-Div.
		
			if(VolComeBetweenCheckSub(false) == false){
				return false;
			}
			
			// Ball Dir XZ check.
			
			float dotVal = Vector3.Dot(ToIBallDirXZNml, dirXZNml);
			
			// The ball must lie within SldDivBPosAng of the dive direction, tested by comparing
			// the dot product with the cosine. For example, 30 degrees gives a threshold of about
			// 0.866.
			if(dotVal > Mathf.Cos(SldDivBPosAng * Mathf.Deg2Rad)){
				bool ballDirOk = true;
			
				if(isBDir == true){
					Vector3 ballVel3 = ballScr.GetBallVelocity();
					
					// With isBDir set, a ball that is nearly still in XZ, with both components
					// under 0.01, fails. Otherwise its flattened heading must be within
					// SldDivBDirAng of the reverse of the dive direction, so the ball must be
					// coming toward the player.
					if(Mathf.Abs(ballVel3.x) < 0.01f && Mathf.Abs(ballVel3.z) < 0.01f){
						ballDirOk = false;
					}
					else{
						ballVel3.y = 0.0f;
						ballVel3.Normalize();
					
						dotVal = Vector3.Dot(ballVel3, -dirXZNml);
						float arcVal = Mathf.Acos(dotVal)*Mathf.Rad2Deg;
					
						if(arcVal > SldDivBDirAng){
							ballDirOk = false;
						}
					}
				}
				
				if(ballDirOk == true){
					bool shootReadyFlag = true;
					
					// For shots, FieldScr.IsShootReady must also agree.
					if(isShoot == true){
			            GameObject ballGo = PlMgrScr.GetPlBallGo();
						shootReadyFlag = FieldScr.IsShootReady(PlayerTm, ballGo.transform.position, dirXZNml, GetShootRange());
					}
					
					if(shootReadyFlag == true){
						checkFlag = true;
					}
				}
			}
		}
		
		return checkFlag;
	}

	private bool VolComeBetweenCheckSub(bool isCancel)
	{
		bool checkFlag = true;
		
		// A cancel skips the test. Otherwise the method returns false as soon as it finds another
		// player who is not in PLM_DAMAGE, has a non-negative distance no greater than the ball's,
		// and lies less than VOLLEY_CK_ANGLE degrees off the line to the ball. The break and
		// isExist leave both loops.
		if(isCancel == true){
			return true;
		}
		
		bool isExist = false;

		for(int tmIdx=0; tmIdx<PlayerManagerScript.TEAM_NUM; tmIdx++){
			for(int plIdx=0; plIdx<PlayerManagerScript.TEAM_PLAYER_NUM; plIdx++){
				
				if(tmIdx == PlayerTm && plIdx == PlayerNo){
					continue;
				}
				
				if(ToOPlDistXZ[tmIdx, plIdx] >= 0.0f){
					if(ToIBallDistXZ >= ToOPlDistXZ[tmIdx, plIdx]){
						
						PlayerScript oplScr = PlMgrScr.GetPlayerScr(tmIdx, plIdx);
						
						if(oplScr != null && oplScr.mPhase0 != PlMovePhase.PLM_DAMAGE){
							
                            float dotVal = Vector3.Dot(ToIBallDirXZNml, ToOPlDirXZNml[tmIdx, plIdx]);
							
							float arcVal = Mathf.Acos(dotVal)*Mathf.Rad2Deg;
							
							if(arcVal < VOLLEY_CK_ANGLE){
								checkFlag = false;
								isExist = true;
								break;
							}
						}
					}
				}
			}
			
			if(isExist == true){
				break;
			}
		}
		
		return checkFlag;
	}

	private void KickParamSet(Vector3 dirXZNml, float flagDst, bool contrastFlag, bool tapFlag, bool directFlag, bool fitFlag, PlMovePhase phase, bool collOffFlag)
	{
		// Outside replay, the stored action-skill number and level are reset to -1; during replay
		// they are left as they are.
		if(GameMgrScr.IsMtcInReplay() == false){
			KickParamSt.actSklNo = -1;
			KickParamSt.actSklLv = -1;
		}
		
		// Data is fetched by the current tKickId, so callers must set tKickId before calling this
		// method.
		Soccer.Common.GameKickDataModelAbstract.Param tsdk = GetRequiredKickData((int)tKickId);
		
		KickParamSetCore(tKickId, tsdk, dirXZNml, flagDst, contrastFlag, tapFlag, directFlag, fitFlag, phase, collOffFlag);
	}

	private void KickParamSetActSkl(Vector3 dirXZNml, float flagDst, PlMovePhase phase, bool directFlag, bool fitFlag, int sklNo, int sklLv, bool collOffFlag)
	{
		Soccer.Common.GameKickDataModelAbstract.Param tsdk;
		
		// Outside replay, the skill number and level are stored and the kick data is looked up for
		// that skill. During replay, SHOOT_GRN data is used instead. The contrast and tap flags
		// are passed as false in both cases.
		if(GameMgrScr.IsMtcInReplay() == false){
			KickParamSt.actSklNo = sklNo;
			KickParamSt.actSklLv = sklLv;
			
			tsdk = GetKickData((int)tKickId, sklNo);
		}
		else{
            tsdk = GetRequiredKickData((int)KICKID.SHOOT_GRN);
        }

		KickParamSetCore(tKickId, tsdk, dirXZNml, flagDst, false, false, directFlag, fitFlag, phase, collOffFlag);
	}
}
