/*
 * Decides whether a player's action skill may fire and, for penalty kicks and throw-ins, starts
 * it. The kick checks first pass ActionSkillInvocationCheck, then match the equipped skill id
 * against a fixed list, set tKickId, call KickParamSetActSkl and then commoninvocationActionSkill.
 * The public skillOnCheck runs a chain of condition helpers that share two counters passed by ref:
 * a helper whose setting is non-zero (or positive for floats) adds to checkCount, and adds to
 * successCount when its condition holds, and the skill passes only when both counts match and
 * ActionSkillExCheck agrees. Three of the area helpers reuse the shared grid field as a 5x5
 * bitmask scratch buffer. actionSkillEffectSet pays the stamina cost and resets the AI wait timer
 * once a skill starts.
 */
using Soccer.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Returns true only when the invocation check passes and the equipped skill id is 129, 130,
	/// 131, 320, 321 or 322; every listed case sets K_NONE, so tKickId becomes K_NONE whenever the
	/// skill fires.
	/// </summary>
	private bool actionSkillPKTapCheck(UnityEngine.Vector3 dirXZNml)
	{
		bool isKnownSkill = false;
		KICKID baseSkillKick = KICKID.K_NONE;
		// Fails before any state is touched, so tKickId and the kick parameters stay as they were
		// when invocation is refused.
		if (!this.ActionSkillInvocationCheck(PlayerScript.ACT_SKILL_TYPE.PK, false))
		{
			return false;
		}
		// Any id outside the listed cases leaves isKnownSkill false, and the method returns false
		// without setting kick state.
		switch (this.Param.actionSkill)
		{
		case 129:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 130:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 131:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 320:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 321:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 322:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		}
		if (isKnownSkill)
		{
			this.tKickId = baseSkillKick;
			// The distance argument is -1f here, while the throw-in check passes flagDst in the
			// same position; skill id and level both come from Param.
			this.KickParamSetActSkl(dirXZNml, -1f, PlMovePhase.PLM_INVALID, false, false, this.Param.actionSkill, this.Param.actionSkillLevel, true);
			this.commoninvocationActionSkill();
		}
		return isKnownSkill;
	}

	/// <summary>
	/// Returns true only when the player at (teamNo, plNo) exists, actionSkillPenaltyKickSet
	/// succeeds, that player has a non-zero skill and enough stamina, the ball grid cell is z 0, x
	/// 2, and this player's own skill id is 133 to 136 or 317 to 319. The zero-skill and stamina
	/// tests read the looked-up player, but the final id switch reads this.Param. Id 132, accepted
	/// by actionSkillPKCheck, is not in this list.
	/// </summary>
	public bool actionSkillPKCheck2(int teamNo, int plNo, UnityEngine.Vector3 ballPos)
	{
		bool result = false;
		PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(teamNo, plNo);
		if (playerScr != null)
		{
			bool hasStamina = true;
			// A false result ends the check before the stamina table is read.
			if (!this.actionSkillPenaltyKickSet())
			{
				return false;
			}
			if (playerScr.Param.actionSkill == 0)
			{
				return false;
			}
			// During replay the cost is not compared, so hasStamina stays true. Example outside
			// replay: SubStaminaByLevel[level] of 20 against CurrStamina 15 sets hasStamina false,
			// and the method returns false.
			if (!this.GameMgrScr.IsMtcInReplay())
			{
				ActionSkillModel.Param param = this.GameMgrScr.GameMatchModel.actionSkills[playerScr.Param.actionSkill];
				float subStamina = param.SubStaminaByLevel[playerScr.Param.actionSkillLevel];
				if (playerScr.mStamina.CurrStamina < subStamina)
				{
					hasStamina = false;
				}
			}
			// Uses the looked-up player's own-team ball grid, not this player's.
			GridPoint gridPoint = playerScr.ownTmBallGrid;
			if (gridPoint.z == 0 && gridPoint.x == 2 && hasStamina)
			{
				switch (this.Param.actionSkill)
				{
				case 133:
				case 134:
				case 135:
				case 136:
				case 317:
				case 318:
				case 319:
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same flow as actionSkillPKTapCheck, but for skill ids 132 to 136 and 317 to 319; each listed
	/// case sets K_NONE before the kick parameters are built.
	/// </summary>
	private bool actionSkillPKCheck(UnityEngine.Vector3 dirXZNml)
	{
		bool isKnownSkill = false;
		KICKID baseSkillKick = KICKID.K_NONE;
		if (!this.ActionSkillInvocationCheck(PlayerScript.ACT_SKILL_TYPE.PK, false))
		{
			return false;
		}
		switch (this.Param.actionSkill)
		{
		case 132:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 133:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 134:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 135:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 136:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 317:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 318:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 319:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		}
		if (isKnownSkill)
		{
			this.tKickId = baseSkillKick;
			this.KickParamSetActSkl(dirXZNml, -1f, PlMovePhase.PLM_INVALID, false, false, this.Param.actionSkill, this.Param.actionSkillLevel, true);
			this.commoninvocationActionSkill();
		}
		return isKnownSkill;
	}

	/// <summary>
	/// Throw-in variant for skill ids 137, 138 and 268. Unlike the penalty checks, it turns the
	/// player toward dirXZNml first and passes flagDst and true for the fifth argument of
	/// KickParamSetActSkl.
	/// </summary>
	private bool actionSkillThrowCheck(UnityEngine.Vector3 dirXZNml, float flagDst)
	{
		bool isKnownSkill = false;
		KICKID baseSkillKick = KICKID.K_NONE;
		if (!this.ActionSkillInvocationCheck(PlayerScript.ACT_SKILL_TYPE.THROW_IN, false))
		{
			return false;
		}
		switch (this.Param.actionSkill)
		{
		case 137:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 138:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		case 268:
			isKnownSkill = true;
			baseSkillKick = KICKID.K_NONE;
			break;
		}
		if (isKnownSkill)
		{
			this.DirRotByNmlVec(dirXZNml, 0.7f);
			this.tKickId = baseSkillKick;
			this.KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_INVALID, false, true, this.Param.actionSkill, this.Param.actionSkillLevel, true);
			this.commoninvocationActionSkill();
		}
		return isKnownSkill;
	}

	/// <summary>
	/// Marks the skill as started and resets the AI wait timer. It swaps the herald effects for the
	/// action effect and hides the pass arrow, pays the stamina cost outside replay, plays the
	/// skill sound and ends the AI commander.
	/// </summary>
	private void actionSkillEffectSet()
	{
		this.actionSkillStartFlag = true;
		// The wait grows as rarity falls: rarity 1 gives 5 times a random 5 to 10, so 25 to 50,
		// rarity 5 gives 5 to 10, and rarity 6 gives 0.
		this.AIActionSkillWaitTimer = (6 - this.Param.rarity) * UnityEngine.Random.Range(5f, 10f);
		// Turns off herald effect slots 0 through 4 before the action effect is switched on.
		for (int i = 0; i < 5; i++)
		{
			this.skillHeraldEffectOff(i);
		}
		this.actionheraldParamOff();
		this.actionEffectON();
		this.passArrowOff();
		// The cost comes from the same SubStaminaByLevel lookup that actionSkillPKCheck2 compares
		// against; during replay this method pays nothing.
		if (!this.GameMgrScr.IsMtcInReplay())
		{
			ActionSkillModel.Param param = this.GameMgrScr.GameMatchModel.actionSkills[this.Param.actionSkill];
			float cutValue = param.SubStaminaByLevel[this.Param.actionSkillLevel];
			this.mStamina.Pay(cutValue, this.PlayerTm, this.PlayerNo);
		}
		Singleton<SoundUtil>.I.CallSysSE_ActionSkill();
		this.AICommanderEnd();
	}

	/// <summary>
	/// Starts a three-second defence-up timer and spawns a copy of skillEffect00. The copy is
	/// parented to this player at local origin and named "defup"; the new object's reference
	/// replaces whatever actionDEFUpObj held.
	/// </summary>
	private void actionDEFUPEffectSet()
	{
		this.actionDEFUpTimer = 3f;
		this.actionDEFUpObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.PlMgrScr.skillEffect00);
		UnityEngine.Transform transform = this.actionDEFUpObj.transform;
		transform.parent = this._transform;
		transform.localPosition = PlayerScript.VECTOR3_ZERO;
		this.actionDEFUpObj.name = "defup";
	}

	/// <summary>
	/// Feeds every condition field of the skill's Param into the counting chain. ActionSkillExCheck
	/// with the skill Id runs only after that chain passes, so a failed condition skips it
	/// entirely.
	/// </summary>
	public bool skillOnCheck(ActionSkillModel.Param actionSkill)
	{
		if (!this.skillOnCheck(actionSkill.PlayerTeamId, actionSkill.EnemyTeamId, actionSkill.PlAffiliation, actionSkill.PointDifference, actionSkill.TimeZone, actionSkill.FormCenter, actionSkill.SetPlay, actionSkill.GameScene, actionSkill.PlayerSupervisionOrderId, actionSkill.EnemySupervisionOrderId, actionSkill.BallPossession, actionSkill.BallHigh, actionSkill.BallDistOrMore, actionSkill.BallDistLessThan, actionSkill.BallGridArea, actionSkill.PositionSetting, actionSkill.StaminaPercentOrMore, actionSkill.StaminaPercentLessThan, actionSkill.StaminaOrMore, actionSkill.StaminaLessThan, actionSkill.TensionOrMore, actionSkill.TensionLessThan, actionSkill.PlayerGridArea, actionSkill.PlayingTime, actionSkill.TargetType, actionSkill.TargetFrendly, actionSkill.TargetDistOrMore, actionSkill.TargetDistLessThan, actionSkill.TargetAction, actionSkill.TargetGridArea))
		{
			return false;
		}
		return this.ActionSkillExCheck(actionSkill.Id);
	}

	/// <summary>
	/// Each helper adds one to checkCount when its setting is active and one to successCount when
	/// it holds, so equality means every active condition held. A skill with all settings at zero
	/// passes with 0 == 0. The helpers' return values are ignored here. Example: pointDifference 1
	/// with ballHigh 3 gives checkCount 2; leading with the ball at foot height gives successCount
	/// 1, so the result is false.
	/// </summary>
	private bool skillOnCheck(int playerTeamId, int enemyTeamId, int plAffiliation, int pointDifference, int timeZone, int formCenter, int setPlay, int gameScene, int playerSupervisionOrderId, int enemySupervisionOrderId, int ballPossession, int ballHigh, float ballDistOrMore, float ballDistLessThan, int ballGridArea, int positionSetting, float staminaPercentOrMore, float staminaPercentLessThan, float staminaOrMore, float staminaLessThan, float tensionOrMore, float tensionOrLess, int playerGridArea, int playingTime, int targetType, int targetFrendly, float targetDistOrMore, float targetDistLessThan, int targetAction, int targetGridArea)
	{
		int checkCount = 0;
		int successCount = 0;
		this.skillOnCheck_playerTeamId(playerTeamId, ref checkCount, ref successCount);
		this.skillOnCheck_enemyTeamId(enemyTeamId, ref checkCount, ref successCount);
		this.skillOnCheck_plAffiliation(plAffiliation, ref checkCount, ref successCount);
		this.skillOnCheck_pointDifference(pointDifference, ref checkCount, ref successCount);
		this.skillOnCheck_timeZone(timeZone, ref checkCount, ref successCount);
		this.skillOnCheck_formCenter(formCenter, ref checkCount, ref successCount);
		this.skillOnCheck_setPlay(setPlay, ref checkCount, ref successCount);
		this.skillOnCheck_playerSupervisionOrderId(playerSupervisionOrderId, ref checkCount, ref successCount);
		this.skillOnCheck_enemySupervisionOrderId(enemySupervisionOrderId, ref checkCount, ref successCount);
		this.skillOnCheck_ballPossession(ballPossession, ref checkCount, ref successCount);
		// Ball distance is taken once as a full 3D length and shared by both ball distance
		// helpers.
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		float ballDist = (plBallScr._transform.position - this._transform.position).magnitude;
		this.skillOnCheck_ballHigh(ballHigh, plBallScr, ref checkCount, ref successCount);
		this.skillOnCheck_ballDistOrMore(ballDistOrMore, ballDist, ref checkCount, ref successCount);
		this.skillOnCheck_ballDistLessThan(ballDistLessThan, ballDist, ref checkCount, ref successCount);
		this.skillOnCheck_ballGridArea(ballGridArea, plBallScr, ref checkCount, ref successCount);
		this.skillOnCheck_positionSetting(positionSetting, ref checkCount, ref successCount);
		this.skillOnCheck_staminaPercentOrMore(staminaPercentOrMore, ref checkCount, ref successCount);
		this.skillOnCheck_staminaPercentLessThan(staminaPercentLessThan, ref checkCount, ref successCount);
		this.skillOnCheck_staminaOrMore(staminaOrMore, ref checkCount, ref successCount);
		this.skillOnCheck_staminaLessThan(staminaLessThan, ref checkCount, ref successCount);
		this.skillOnCheck_tensionOrMore(tensionOrMore, ref checkCount, ref successCount);
		this.skillOnCheck_tensionLessThan(tensionOrLess, ref checkCount, ref successCount);
		// ballGridArea is passed in because the player area test is skipped during a free kick
		// when a ball area is set.
		this.skillOnCheck_playerGridArea(playerGridArea, ballGridArea, ref checkCount, ref successCount);
		// The target is resolved once. When targetType is 0 or no candidate exists it is null, and
		// the two target distance helpers then count any active setting as failed.
		PlayerScript playerScript = this.skillOnCheck_setTargetType(targetType);
		this.skillOnCheck_targetDistOrMore(targetDistOrMore, playerScript, ref checkCount, ref successCount);
		this.skillOnCheck_targetDistLessThan(targetDistLessThan, playerScript, ref checkCount, ref successCount);
		this.skillOnCheck_targetAction(targetAction, playerScript, ref checkCount, ref successCount);
		this.skillOnCheck_targetGridArea(targetGridArea, playerScript, targetType, ref checkCount, ref successCount);
		return checkCount == successCount;
	}

	/// <summary>
	/// PlayerTm 0 reads the match's player team id; any other value reads the enemy team id.
	/// </summary>
	private bool skillOnCheck_playerTeamId(int playerTeamId, ref int checkCount, ref int successCount)
	{
		if (playerTeamId == 0)
		{
			return true;
		}
		checkCount++;
		int teamId;
		if (this.PlayerTm == 0)
		{
			teamId = this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.teamId;
		}
		else
		{
			teamId = this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.teamId;
		}
		if (playerTeamId == teamId)
		{
			successCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same mapping as the player team check, but keyed on TargetTm, so the opposing side's team id
	/// is compared.
	/// </summary>
	private bool skillOnCheck_enemyTeamId(int enemyTeamId, ref int checkCount, ref int successCount)
	{
		if (enemyTeamId == 0)
		{
			return true;
		}
		checkCount++;
		int teamId;
		if (this.TargetTm == 0)
		{
			teamId = this.GameMgrScr.GameMatchModel.matchInfo.playerTeamInfo.teamId;
		}
		else
		{
			teamId = this.GameMgrScr.GameMatchModel.matchInfo.enemyTeamInfo.teamId;
		}
		if (enemyTeamId == teamId)
		{
			successCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares PersonTeamId directly with the setting; there is no team-side mapping.
	/// </summary>
	private bool skillOnCheck_plAffiliation(int plAffiliation, ref int checkCount, ref int successCount)
	{
		if (plAffiliation == 0)
		{
			return true;
		}
		checkCount++;
		if (this.PersonTeamId == plAffiliation)
		{
			successCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Settings from this player's side: 1 leading by any margin, 2 leading by 3 or more, 3 leading
	/// by exactly 2, 4 leading by exactly 1, 5 a 0-0 score, 6 trailing by 1, 7 trailing by 2, 8
	/// trailing by 3 or more, 9 trailing by any margin. A score of 2-1 meets both 1 and 4. Any
	/// other value counts a check that never succeeds.
	/// </summary>
	private bool skillOnCheck_pointDifference(int pointDifference, ref int checkCount, ref int successCount)
	{
		if (pointDifference == 0)
		{
			return true;
		}
		checkCount++;
		bool isMet = false;
		switch (pointDifference)
		{
		case 1:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) > this.GameMgrScr.MtcGetScore(this.TargetTm))
			{
				isMet = true;
			}
			break;
		case 2:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) - this.GameMgrScr.MtcGetScore(this.TargetTm) >= 3)
			{
				isMet = true;
			}
			break;
		case 3:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) - this.GameMgrScr.MtcGetScore(this.TargetTm) == 2)
			{
				isMet = true;
			}
			break;
		case 4:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) - this.GameMgrScr.MtcGetScore(this.TargetTm) == 1)
			{
				isMet = true;
			}
			break;
		case 5:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) == 0 && this.GameMgrScr.MtcGetScore(this.TargetTm) == 0)
			{
				isMet = true;
			}
			break;
		case 6:
			if (this.GameMgrScr.MtcGetScore(this.TargetTm) - this.GameMgrScr.MtcGetScore(this.PlayerTm) == 1)
			{
				isMet = true;
			}
			break;
		case 7:
			if (this.GameMgrScr.MtcGetScore(this.TargetTm) - this.GameMgrScr.MtcGetScore(this.PlayerTm) == 2)
			{
				isMet = true;
			}
			break;
		case 8:
			if (this.GameMgrScr.MtcGetScore(this.TargetTm) - this.GameMgrScr.MtcGetScore(this.PlayerTm) >= 3)
			{
				isMet = true;
			}
			break;
		case 9:
			if (this.GameMgrScr.MtcGetScore(this.PlayerTm) < this.GameMgrScr.MtcGetScore(this.TargetTm))
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	private bool skillOnCheck_timeZone(int timeZone, ref int checkCount, ref int successCount)
	{
		if (timeZone == 0)
		{
			return true;
		}
		checkCount++;
		// mtcRound 0 selects cases 1 to 6 and any other round selects 7 to 13.
		int mtcRound = this.GameMgrScr.mtcRound;
		// Integer division truncates to whole minutes, so 299 seconds gives 4 and meets the
		// under-5 windows.
		int minutes = this.GameMgrScr.matchTimeSecInt / 60;
		int halfMinutes = (int)this.GameMgrScr.mtcCfgHalfMin;
		bool isMet = false;
		// The window bounds are strict, so exact minutes 15 and 30 fall in no window: 930 seconds
		// gives 15, which fails both under 15 and over 15. Unlisted values count a check that
		// never succeeds.
		switch (timeZone)
		{
		case 1:
			if (mtcRound == 0)
			{
				isMet = true;
			}
			break;
		case 2:
			if (mtcRound == 0 && minutes < 5)
			{
				isMet = true;
			}
			break;
		case 3:
			if (mtcRound == 0 && minutes < 15)
			{
				isMet = true;
			}
			break;
		case 4:
			if (mtcRound == 0 && minutes > 15 && minutes < 30)
			{
				isMet = true;
			}
			break;
		case 5:
			if (mtcRound == 0 && minutes > 30 && minutes < 45)
			{
				isMet = true;
			}
			break;
		// halfMinutes is the configured half length in whole minutes. Cases 6 and 12 need time past it,
		// and case 13 needs time before it.
		case 6:
			if (mtcRound == 0 && minutes > halfMinutes)
			{
				isMet = true;
			}
			break;
		case 7:
			if (mtcRound != 0)
			{
				isMet = true;
			}
			break;
		case 8:
			if (mtcRound != 0 && minutes < 5)
			{
				isMet = true;
			}
			break;
		case 9:
			if (mtcRound != 0 && minutes < 15)
			{
				isMet = true;
			}
			break;
		case 10:
			if (mtcRound != 0 && minutes > 15 && minutes < 30)
			{
				isMet = true;
			}
			break;
		case 11:
			if (mtcRound != 0 && minutes > 30 && minutes < 45)
			{
				isMet = true;
			}
			break;
		case 12:
			if (mtcRound != 0 && minutes > halfMinutes)
			{
				isMet = true;
			}
			break;
		case 13:
			if (mtcRound != 0 && minutes < halfMinutes)
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	/// <summary>
	/// Unpacks formCenter as a 25-bit mask in which bit k lands in grid[k % 5, k / 5], then tests
	/// the cell that holds the team's formation centre. Example: a mask of 128 sets bit 7, so only
	/// x 2, z 1 passes.
	/// </summary>
	private bool skillOnCheck_formCenter(int formCenter, ref int checkCount, ref int successCount)
	{
		if (formCenter == 0)
		{
			return true;
		}
		checkCount++;
		// The centre is converted to a map position, then to a grid point relative to PlayerTm.
		UnityEngine.Vector3 centerPos = Singleton<FormManager>.I.GetFormCenter(this.PlayerTm);
		centerPos = Singleton<FormManager>.I.GetMapPos(centerPos);
		GridPoint gridPoint = this.FieldScr.GetGridPoint(this.PlayerTm, ref centerPos);
		int mask = formCenter;
		// Every call rewrites all 25 cells, so after the chain the shared grid holds only the last
		// unpacked mask.
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				this.grid[j, i] = mask % 2;
				mask /= 2;
			}
		}
		if (this.grid[gridPoint.x, gridPoint.z] != 0)
		{
			successCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Settings: 1 throw-in, then the named constants for goal kick, corner, both free kick
	/// settings and penalty. The two free kick settings and the penalty setting are also met
	/// whenever skipSkillOnCheckSetPlayFlag is OFF, whatever the phase. Unlisted values count a
	/// check that never succeeds.
	/// </summary>
	private bool skillOnCheck_setPlay(int setPlay, ref int checkCount, ref int successCount)
	{
		if (setPlay == 0)
		{
			return true;
		}
		checkCount++;
		bool isMet = false;
		switch (setPlay)
		{
		case 1:
			if (this.mPhase0 == PlMovePhase.PLM_THROWIN)
			{
				isMet = true;
			}
			break;
		case SKILL_SETPLAY_GOAL_KICK:
			if (this.mPhase0 == PlMovePhase.PLM_GOAL_KICK)
			{
				isMet = true;
			}
			break;
		case SKILL_SETPLAY_CORNER:
			if (this.mPhase0 == PlMovePhase.PLM_CORNER_KICK)
			{
				isMet = true;
			}
			break;
		case SKILL_SETPLAY_FREE_KICK0:
			if (this.mPhase0 == PlMovePhase.PLM_FREE_KICK)
			{
				isMet = true;
			}
			else if (this.skipSkillOnCheckSetPlayFlag == PlayerScript.SKIP_SKILL_ON_CHECK_TYPE.OFF)
			{
				isMet = true;
			}
			break;
		case SKILL_SETPLAY_FREE_KICK1:
			if (this.mPhase0 == PlMovePhase.PLM_FREE_KICK)
			{
				isMet = true;
			}
			else if (this.skipSkillOnCheckSetPlayFlag == PlayerScript.SKIP_SKILL_ON_CHECK_TYPE.OFF)
			{
				isMet = true;
			}
			break;
		case SKILL_SETPLAY_PENALTY:
			if (this.mPhase0 == PlMovePhase.PLM_PENALTY_KICK)
			{
				isMet = true;
			}
			else if (this.skipSkillOnCheckSetPlayFlag == PlayerScript.SKIP_SKILL_ON_CHECK_TYPE.OFF)
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	/// <summary>
	/// A non-zero setting adds a check that never succeeds, so it alone makes the chain fail.
	/// </summary>
	private bool skillOnCheck_gameScene(int gameScene, ref int checkCount, ref int successCount)
	{
		if (gameScene == 0)
		{
			return true;
		}
		checkCount++;
		return false;
	}

	/// <summary>
	/// supervisionOrder0 is indexed by order id, then team. A null supervisionScr makes an active
	/// setting fail.
	/// </summary>
	private bool skillOnCheck_playerSupervisionOrderId(int playerSupervisionOrderId, ref int checkCount, ref int successCount)
	{
		if (playerSupervisionOrderId == 0)
		{
			return true;
		}
		checkCount++;
		if (this.supervisionScr != null && this.supervisionScr.supervisionOrder0[playerSupervisionOrderId, this.PlayerTm])
		{
			successCount++;
			return true;
		}
		return false;
	}

	private bool skillOnCheck_enemySupervisionOrderId(int enemySupervisionOrderId, ref int checkCount, ref int successCount)
	{
		if (enemySupervisionOrderId == 0)
		{
			return true;
		}
		checkCount++;
		// Same table as the player order check, but read with the opposing team index TargetTm.
		if (this.supervisionScr != null && this.supervisionScr.supervisionOrder0[enemySupervisionOrderId, this.TargetTm])
		{
			successCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Settings: 1 this player keeps the ball; 2 PlayerTm is the offence team,
	/// PlMgrScr.IsBallKeepPlayer() is true and this player is not keeping; 3 TargetTm is the
	/// offence team and IsBallKeepPlayer() is true; 4 IsBallKeepPlayer() is false; 5 either 3 or 4;
	/// 6 either 1 or 4. Other values fail.
	/// </summary>
	private bool skillOnCheck_ballPossession(int ballPossession, ref int checkCount, ref int successCount)
	{
		if (ballPossession == 0)
		{
			return true;
		}
		checkCount++;
		bool isMet = false;
		switch (ballPossession)
		{
		case 1:
			if (this.IsBallKeep())
			{
				isMet = true;
			}
			break;
		case 2:
			if (this.PlMgrScr.GetOffenceTeamNo() == this.PlayerTm && this.PlMgrScr.IsBallKeepPlayer() && !this.IsBallKeep())
			{
				isMet = true;
			}
			break;
		case 3:
			if (this.PlMgrScr.GetOffenceTeamNo() == this.TargetTm && this.PlMgrScr.IsBallKeepPlayer())
			{
				isMet = true;
			}
			break;
		case 4:
			if (!this.PlMgrScr.IsBallKeepPlayer())
			{
				isMet = true;
			}
			break;
		case 5:
			if ((this.PlMgrScr.GetOffenceTeamNo() == this.TargetTm && this.PlMgrScr.IsBallKeepPlayer()) || !this.PlMgrScr.IsBallKeepPlayer())
			{
				isMet = true;
			}
			break;
		case 6:
			if (this.IsBallKeep() || !this.PlMgrScr.IsBallKeepPlayer())
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	/// <summary>
	/// Settings 1 to 4 map to the ball's foot, breast, head and over-head height tests; other
	/// values fail.
	/// </summary>
	private bool skillOnCheck_ballHigh(int ballHigh, BallScript ballScr, ref int checkCount, ref int successCount)
	{
		if (ballHigh == 0)
		{
			return true;
		}
		checkCount++;
		bool isMet = false;
		switch (ballHigh)
		{
		case 1:
			if (ballScr.IsBallHgt_Foot())
			{
				isMet = true;
			}
			break;
		case 2:
			if (ballScr.IsBallHgt_Brest())
			{
				isMet = true;
			}
			break;
		case 3:
			if (ballScr.IsBallHgt_Head())
			{
				isMet = true;
			}
			break;
		case 4:
			if (ballScr.IsBallHgt_OvHead())
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	/// <summary>
	/// A setting of zero or less means no check. Both bounds are inclusive, so ballDistOrMore 5
	/// with ballDistLessThan 10 passes for any distance from 5 through 10.
	/// </summary>
	private bool skillOnCheck_ballDistOrMore(float ballDistOrMore, float ballDist, ref int checkCount, ref int successCount)
	{
		if (ballDistOrMore > 0f)
		{
			checkCount++;
			if (ballDist >= ballDistOrMore)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_ballDistLessThan(float ballDistLessThan, float ballDist, ref int checkCount, ref int successCount)
	{
		if (ballDistLessThan > 0f)
		{
			checkCount++;
			if (ballDist <= ballDistLessThan)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The ball position must pass FieldScr.checkLine first, or the active check fails. It then
	/// tests the mOwnTmBallGrid cell against the mask, using the same bit layout as the formation
	/// centre check.
	/// </summary>
	private bool skillOnCheck_ballGridArea(int ballGridArea, BallScript ballScr, ref int checkCount, ref int successCount)
	{
		if (ballGridArea == 0)
		{
			return true;
		}
		checkCount++;
		if (this.FieldScr.checkLine(ballScr._transform.position))
		{
			GridPoint gridPoint = this.mOwnTmBallGrid;
			int mask = ballGridArea;
			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					this.grid[j, i] = mask % 2;
					mask /= 2;
				}
			}
			if (this.grid[gridPoint.x, gridPoint.z] != 0)
			{
				successCount++;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Settings 1 to 4 test the captain, penalty, corner and free kick duty flags. 5 is GK, 6 any
	/// of LB, RB or CB, 7 any of OMF, LMF, RMF, LWB, RWB or DMF, and 8 any of LW, RW or CF. 9 to 20
	/// each name a single position, and 21 is any non-GK. Other values fail.
	/// </summary>
	private bool skillOnCheck_positionSetting(int positionSetting, ref int checkCount, ref int successCount)
	{
		if (positionSetting == 0)
		{
			return true;
		}
		checkCount++;
		bool isMet = false;
		switch (positionSetting)
		{
		case 1:
			if (this.captainInCharge)
			{
				isMet = true;
			}
			break;
		case 2:
			if (this.PKInCharge)
			{
				isMet = true;
			}
			break;
		case 3:
			if (this.CKInCharge)
			{
				isMet = true;
			}
			break;
		case 4:
			if (this.FKInCharge)
			{
				isMet = true;
			}
			break;
		case 5:
			if (this.PlayerCt == PlayerScript.CATEGORY.GK)
			{
				isMet = true;
			}
			break;
		case 6:
			if (this.PlayerCt == PlayerScript.CATEGORY.LB || this.PlayerCt == PlayerScript.CATEGORY.RB || this.PlayerCt == PlayerScript.CATEGORY.CB)
			{
				isMet = true;
			}
			break;
		case 7:
			if (this.PlayerCt == PlayerScript.CATEGORY.OMF || this.PlayerCt == PlayerScript.CATEGORY.LMF || this.PlayerCt == PlayerScript.CATEGORY.RMF || this.PlayerCt == PlayerScript.CATEGORY.LWB || this.PlayerCt == PlayerScript.CATEGORY.RWB || this.PlayerCt == PlayerScript.CATEGORY.DMF)
			{
				isMet = true;
			}
			break;
		case 8:
			if (this.PlayerCt == PlayerScript.CATEGORY.LW || this.PlayerCt == PlayerScript.CATEGORY.RW || this.PlayerCt == PlayerScript.CATEGORY.CF)
			{
				isMet = true;
			}
			break;
		case 9:
			if (this.PlayerCt == PlayerScript.CATEGORY.LB)
			{
				isMet = true;
			}
			break;
		case 10:
			if (this.PlayerCt == PlayerScript.CATEGORY.CB)
			{
				isMet = true;
			}
			break;
		case 11:
			if (this.PlayerCt == PlayerScript.CATEGORY.RB)
			{
				isMet = true;
			}
			break;
		case 12:
			if (this.PlayerCt == PlayerScript.CATEGORY.LWB)
			{
				isMet = true;
			}
			break;
		case 13:
			if (this.PlayerCt == PlayerScript.CATEGORY.DMF)
			{
				isMet = true;
			}
			break;
		case 14:
			if (this.PlayerCt == PlayerScript.CATEGORY.RWB)
			{
				isMet = true;
			}
			break;
		case 15:
			if (this.PlayerCt == PlayerScript.CATEGORY.LMF)
			{
				isMet = true;
			}
			break;
		case 16:
			if (this.PlayerCt == PlayerScript.CATEGORY.OMF)
			{
				isMet = true;
			}
			break;
		case 17:
			if (this.PlayerCt == PlayerScript.CATEGORY.RMF)
			{
				isMet = true;
			}
			break;
		case 18:
			if (this.PlayerCt == PlayerScript.CATEGORY.LW)
			{
				isMet = true;
			}
			break;
		case 19:
			if (this.PlayerCt == PlayerScript.CATEGORY.CF)
			{
				isMet = true;
			}
			break;
		case 20:
			if (this.PlayerCt == PlayerScript.CATEGORY.RW)
			{
				isMet = true;
			}
			break;
		case 21:
			if (this.PlayerCt != PlayerScript.CATEGORY.GK)
			{
				isMet = true;
			}
			break;
		}
		if (isMet)
		{
			successCount++;
		}
		return isMet;
	}

	/// <summary>
	/// Percent thresholds read GetRemain, while the raw thresholds below read CurrStamina. All four
	/// use inclusive bounds and treat zero or less as no check, so a threshold of exactly 0 cannot
	/// be set.
	/// </summary>
	private bool skillOnCheck_staminaPercentOrMore(float staminaPercentOrMore, ref int checkCount, ref int successCount)
	{
		if (staminaPercentOrMore > 0f)
		{
			checkCount++;
			if (this.mStamina.GetRemain() >= staminaPercentOrMore)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_staminaPercentLessThan(float staminaPercentLessThan, ref int checkCount, ref int successCount)
	{
		if (staminaPercentLessThan > 0f)
		{
			checkCount++;
			if (this.mStamina.GetRemain() <= staminaPercentLessThan)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_staminaOrMore(float staminaOrMore, ref int checkCount, ref int successCount)
	{
		if (staminaOrMore > 0f)
		{
			checkCount++;
			if (this.mStamina.CurrStamina >= staminaOrMore)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_staminaLessThan(float staminaLessThan, ref int checkCount, ref int successCount)
	{
		if (staminaLessThan > 0f)
		{
			checkCount++;
			if (this.mStamina.CurrStamina <= staminaLessThan)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same inclusive, positive-only rule as the stamina checks, applied to tension.
	/// </summary>
	private bool skillOnCheck_tensionOrMore(float tensionOrMore, ref int checkCount, ref int successCount)
	{
		if (tensionOrMore > 0f)
		{
			checkCount++;
			if (this.tension >= tensionOrMore)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_tensionLessThan(float tensionOrLess, ref int checkCount, ref int successCount)
	{
		if (tensionOrLess > 0f)
		{
			checkCount++;
			if (this.tension <= tensionOrLess)
			{
				successCount++;
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true without counting when the skip flag is OFF, or during a free kick with a ball
	/// area set, so the ball area decides there. Otherwise the player's position must pass
	/// checkLine, and its gridPos cell is tested against the mask with the same bit layout as the
	/// other area checks.
	/// </summary>
	private bool skillOnCheck_playerGridArea(int playerGridArea, int ballGridArea, ref int checkCount, ref int successCount)
	{
		if (playerGridArea == 0)
		{
			return true;
		}
		if (this.skipSkillOnCheckSetPlayFlag == PlayerScript.SKIP_SKILL_ON_CHECK_TYPE.OFF)
		{
			return true;
		}
		if (this.mPhase0 != PlMovePhase.PLM_FREE_KICK || ballGridArea == 0)
		{
			checkCount++;
			if (this.FieldScr.checkLine(this._transform.position))
			{
				GridPoint gridPoint = this.gridPos;
				int mask = playerGridArea;
				for (int i = 0; i < 5; i++)
				{
					for (int j = 0; j < 5; j++)
					{
						this.grid[j, i] = mask % 2;
						mask /= 2;
					}
				}
				if (this.grid[gridPoint.x, gridPoint.z] != 0)
				{
					successCount++;
					return true;
				}
			}
			return false;
		}
		return true;
	}

	private bool skillOnCheck_playingTime(int playingTime, ref int checkCount, ref int successCount)
	{
		if (playingTime == 0)
		{
			return true;
		}
		checkCount++;
		return false;
	}

	/// <summary>
	/// Settings 1 and 5 both pick the TargetTm player ranked 0 by XZ distance to the ball, and 2
	/// picks TargetTm player number 0. 3 picks the ball keeper unless it is on TargetTm or its
	/// PlayerNo equals this player's. 4 picks the ball keeper unless it is on PlayerTm. 6 picks the
	/// nearest teammate. Unlisted values give null.
	/// </summary>
	private PlayerScript skillOnCheck_setTargetType(int targetType)
	{
		if (targetType == 0)
		{
			return null;
		}
		PlayerScript tBallDistXZRankPlScr = this.PlMgrScr.GetTBallDistXZRankPlScr(this.TargetTm, 0);
		PlayerScript result = null;
		switch (targetType)
		{
		case 1:
			result = tBallDistXZRankPlScr;
			break;
		case 2:
			result = this.PlMgrScr.GetPlayerScr(this.TargetTm, 0);
			break;
		case 3:
			result = this.PlMgrScr.GetBallKeepPlayerScr();
			if (result != null)
			{
				if (result.PlayerTm == this.TargetTm)
				{
					result = null;
				}
				else if (result.PlayerNo == this.PlayerNo)
				{
					result = null;
				}
			}
			break;
		case 4:
			result = this.PlMgrScr.GetBallKeepPlayerScr();
			if (result != null && result.PlayerTm == this.PlayerTm)
			{
				result = null;
			}
			break;
		case 5:
			result = tBallDistXZRankPlScr;
			break;
		case 6:
		{
			// The search starts here and index 0 is skipped; only distances below the running
			// minimum are taken. If none is, nearestNo stays -1 and the result is null.
			float nearestDist = 9999.9f;
			int nearestNo = -1;
			for (int i = 1; i < 11; i++)
			{
				if (i != this.PlayerNo && nearestDist > this.ToOPlDistXZ[this.PlayerTm, i])
				{
					nearestNo = i;
					nearestDist = this.ToOPlDistXZ[this.PlayerTm, i];
				}
			}
			if (nearestNo != -1)
			{
				result = this.PlMgrScr.GetPlayerScr(this.PlayerTm, nearestNo);
			}
			else
			{
				result = null;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// A non-zero setting adds a check that never succeeds.
	/// </summary>
	private bool skillOnCheck_targetFrendly(int targetFrendly, PlayerScript targetPlScr, ref int checkCount, ref int successCount)
	{
		if (targetFrendly != 0)
		{
			checkCount++;
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares squared lengths, so no square root is taken: a threshold of 3 is checked against 9.
	/// Both target bounds are inclusive, and a null target makes an active check fail.
	/// </summary>
	private bool skillOnCheck_targetDistOrMore(float targetDistOrMore, PlayerScript targetPlScr, ref int checkCount, ref int successCount)
	{
		if (targetDistOrMore > 0f)
		{
			checkCount++;
			if (targetPlScr != null)
			{
				if ((targetPlScr._transform.position - this._transform.position).sqrMagnitude >= targetDistOrMore * targetDistOrMore)
				{
					successCount++;
					return true;
				}
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	private bool skillOnCheck_targetDistLessThan(float targetDistLessThan, PlayerScript targetPlScr, ref int checkCount, ref int successCount)
	{
		if (targetDistLessThan > 0f)
		{
			checkCount++;
			if (targetPlScr != null)
			{
				if ((targetPlScr._transform.position - this._transform.position).sqrMagnitude <= targetDistLessThan * targetDistLessThan)
				{
					successCount++;
					return true;
				}
			}
		}
		else
		{
			return true;
		}
		return false;
	}
}
