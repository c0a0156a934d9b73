/*
 * A plain mutable record of public fields: ids, team and player numbers, positions and vectors,
 * timing floats and many boolean flags. It has no logic beyond an empty constructor, so every
 * value is read and written directly by other code.
 */
using UnityEngine;

public class BallKickInfoData
{
	public int				infoId;
	public bool				asPtShotFlag;

	public KICKID			kickId;
	public int 				teamNo;
	public int 				masterPlNo;
	public Vector3 			masterPos;

	/// <summary>
	/// UnityEngine's Vector3 is a struct, so assigning these fields copies the vector rather than
	/// sharing it between instances.
	/// </summary>
	public Vector3 			targetPos;
	public float 			targetAng;
	public float 			targetDst;
	public bool 			targetLineIn;
	public Vector3 			jstBallPos;
	public Vector3 			jstBallVec;
	public Vector3 			jstBallAdj;
	public bool				contrastFlag;

	public bool				tapFlag;
	public bool 			atrbShoot;
	public bool 			atrbGrounder;
	public int 				atrbCentering;
	public bool 			atrbTechPtsCent;
	public bool 			atrbLooseBall;
	public bool 			atrbNoTrapMiss;
	public bool 			setplayFlag;
	public PlayerScript.KICK_AI_SP_TYPE	atrbAISp;
	public PlayerScript.SET_KICK_TYPE	setplayType;
	public bool 			directFlag;
	public bool 			ballKpFlag;
	public int 				actSklNo;
	public int 				actSklLv;
	public bool				noGoalFlag;
	public bool 			atrbVolley;
	public Vector3 			flkDirXZNml;

	public int				shootRepMode;
	public float 			afterTime;
	public float 			noCursorTime;
	public PASS_RC_ID		passRcId;
	public Vector3			crsChgNmlVec;
	public bool				gkNoCatchFlag;

	/// <summary>
	/// Nothing in this class resets these fields, so an instance that is reused keeps its earlier
	/// values until code outside the class overwrites them.
	/// </summary>
	public bool				isActive;
	public bool				isGoalIn;
	public bool				isPlKeep;
	public int 				isPlKpTmNo;
	public int				isPlKpPlNo;
	public float			realBallVeleMag;
	public bool				isTrPosActive;
	public bool				isShStsActive;
	public bool				isPlHit;
	public bool				isPlHitLg;
	public int				isPlHitTmNo;
	public int				isPlHitPlNo;
	public bool				isBound;
	public bool				isCourseChg;
	public bool				isReplayOk;
	public bool				isRCAllReady;
	public bool				isBallStop;
	public bool				isGoalPostHit;
	public bool				isBallFlk;
	public int 				BallFlkTm;
	public int 				BallFlkPl;

	/// <summary>
	/// The empty constructor leaves every field at its C# default: zero, false, Vector3.zero, or
	/// enum value zero.
	/// </summary>
	public BallKickInfoData() {
	}
	
}
