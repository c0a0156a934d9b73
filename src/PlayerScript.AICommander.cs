/*
 * Runs per-player action-skill trigger checks, the rotating pre-activation effect for queued
 * skills, team-wide auto-skill disable flags, skill and kick data lookups, and the AI command
 * state machines. Each skillOnCheck_ condition either passes uncounted when it is unset, or
 * increments checkCount and, on a match, successCount, so a caller can compare the two totals.
 * AICommanderCheck runs the handler for the current AiCmdKind, and each handler moves AiCmdPhase
 * from 0 (start movement or a kick) to 1 (poll every frame). A true return makes AICommanderCheck
 * call AIRequest. Handlers that start another action call AICommanderEnd and return false, which
 * resets the command to NONE and phase 0 without a request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour
{
	private bool skillOnCheck_targetAction(int targetAction, PlayerScript targetPlScr, ref int checkCount, ref int successCount)
	{
		// A code of 0 means the skill has no action condition, so it passes without touching
		// either counter; a null target or an unlisted code is counted as a failed check.
		if (targetAction == 0) return true;
		checkCount++;
		bool res = false;
		if (targetPlScr != null)
		{
			switch (targetAction)
			{
				case 1:
					if (targetPlScr.actionSkillStartFlag == true) res = true;
					break;
				case 2:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_SHOOT_KICK) res = true;
					break;
				case 3:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_PASS_KICK) res = true;
					break;
				case 4:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_PASS_KICK) res = true;
					break;
				case 5:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_CONTROL && targetPlScr.IsBallKeep())
					{
						res = true;
					}
					break;
				case 6:
					if (targetPlScr.IsBallKeep()) res = true;
					break;
				case 7:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_SLIDING) res = true;
					break;
				case 8:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_TACKLE) res = true;
					break;
				case 9:
					if (targetPlScr.AiCmdKind == AI_CMD.DEFENCE_RUN)
					{
						res = true;
					}
					break;
				case 10:
					if (targetPlScr.AiCmdKind == AI_CMD.DEFENCE_RUN)
					{
						res = true;
					}
					break;
				case 11:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_RUN) res = true;
					break;
				case 12:
					if (targetPlScr.AiCmdKind == AI_CMD.GK_ROB_BALL) res = true;
					break;
				case 13:
					if (targetPlScr.mPhase0 == PlMovePhase.PLM_GK_GUARD) res = true;
					break;
			}
		}
		if (res == true)
		{
			successCount++;
		}
		return res;
	}

	private bool skillOnCheck_targetGridArea(int targetGridArea, PlayerScript targetPlScr, int targetType, ref int checkCount, ref int successCount)
	{
		// 0 means no area condition and passes uncounted; a target outside the field lines per
		// FieldScr.checkLine is counted but fails.
		if (targetGridArea == 0) return true;
		checkCount++;
		if (targetPlScr != null && FieldScr.checkLine(targetPlScr.transform.position) == true)
		{
			int mask = targetGridArea;
			// Unpacks the low 25 bits into the shared grid field with x varying fastest, so bit n
			// lands at grid[n % 5, n / 5]; e.g. 33 (bits 0 and 5) sets grid[0,0] and grid[0,1] and
			// clears every other cell.
			for (int zC = 0; zC < 5; zC++)
			{
				for (int xC = 0; xC < 5; xC++)
				{
					grid[xC, zC] = mask % 2;
					mask = mask / 2;
				}
			}
			if (targetType != 5)
			{
				// The cell is taken from this player's team perspective, so the same mask selects
				// mirrored cells for the two teams.
				GridPoint gridPos = FieldScr.GetGridPoint(PlayerTm, targetPlScr._transform.position);
				if (grid[gridPos.x, gridPos.z] != 0)
				{
					successCount++;
					return true;
				}
			}
			else
			{
				// For type 5 the target's own cell is not used: the check passes if any teammate
				// numbered 0 to 10, other than this player, has its stored gridPos on a set cell.
				bool isFlag = false;
				for (int zC = 0; zC < 11; zC++)
				{
					if (zC == PlayerNo) continue;
					PlayerScript xC = PlMgrScr.GetPlayerScr(PlayerTm, zC);
					if (xC == null) continue;
					GridPoint gridPos = xC.gridPos;
					if (grid[gridPos.x, gridPos.z] != 0)
					{
						isFlag = true;
					}
				}
				if (isFlag == true)
				{
					successCount++;
					return true;
				}
			}
		}
		return false;
	}

	private bool skillOnCheck_targetPenaltyArea(PlayerScript targetPlScr, ref int checkCount, ref int successCount)
	{
		// Only skill id 170 carries this condition; for any other current skill it passes without
		// counting.
		if (Param.actionSkill != 170)
			return true;
		checkCount++;
		if (targetPlScr == null)
		{
			return false;
		}
		if (targetPlScr.isOppPnArea)
		{
			successCount++;
			return true;
		}
		return false;
	}


	// アクションスキル発動待ちエフェクト
	private void UpdateOmenEffect()
	{
		// Disabling clears the display and resets the index, so the next enable starts again from
		// the first queued skill.
		if (!afEnable)
		{
			afInvocationIndex = -1;
			passArrowOff();
			omenEffectOff();
			return;
		}
		// Index -1 means nothing is shown yet; the first nonzero entry becomes the displayed skill
		// for a one-second slot.
		if (afInvocationIndex == -1)
		{
			for (int zC = 0; zC < actionSkillInvocationList.Length; zC++)
			{
				if (actionSkillInvocationList[zC] != 0)
				{
					afInvocationIndex = zC;
					afInvocationSkillId = actionSkillInvocationList[zC];
					afLoopTimer = 1.0f;
					passArrowOff();
					passArrowOn(afInvocationSkillId);
					omenEffectOff();
					omenEffectON(afInvocationSkillId);
					ActionSkillMarkSet(afInvocationSkillId);
					break;
				}
			}
		}
		else
		{
			afLoopTimer -= TimeManager.I.DeltaTime3D;
			bool invocationFlag = isInvocationSkillId(afInvocationSkillId);
			// When the slot expires, or the shown skill has left the list, it steps forward
			// cyclically; e.g. with 4 entries and index 2 it tries 3, 0 and 1 but never re-picks 2
			// itself.
			if (afLoopTimer <= 0.0f || invocationFlag == false)
			{
				bool nextSkillFlag = false;
				for (int zC = 1; zC < actionSkillInvocationList.Length; zC++)
				{
					int nextIndex = (afInvocationIndex + zC) % actionSkillInvocationList.Length;
					if (actionSkillInvocationList[nextIndex] != 0)
					{
						afInvocationIndex = nextIndex;
						afInvocationSkillId = actionSkillInvocationList[nextIndex];
						afLoopTimer = 1.0f;
						passArrowOff();
						passArrowOn(afInvocationSkillId);
						omenEffectOff();
						omenEffectON(afInvocationSkillId);
						ActionSkillMarkSet(afInvocationSkillId);
						nextSkillFlag = true;
						break;
					}
				}
				if (nextSkillFlag == false)
				{
					// No other queued skill: keep showing the current one for another second if it
					// is still listed, otherwise clear everything and return to index -1.
					if (invocationFlag == true)
					{
						afLoopTimer = 1.0f;
					}
					else
					{
						afInvocationIndex = -1;
						passArrowOff();
						omenEffectOff();
					}
				}
			}
		}
	}

	private bool isInvocationSkillId(int skillId)
	{
		for (int zC = 0; zC < actionSkillInvocationList.Length; zC++)
		{
			if (skillId == actionSkillInvocationList[zC])
			{
				return true;
			}
		}
		return false;
	}

	private void omenEffectOff()
	{
		for (int zC = 0; zC < actionEfect0Gos.Count; zC++)
		{
			if (actionEfect0Gos[zC] != null && actionEfect0Gos[zC].activeInHierarchy == true)
			{
				actionEfect0Gos[zC].SetActive(false);
			}
		}
	}

	private void omenEffectON(int skillId)
	{
		// Only the effect object whose position equals the skill's list id stays active; if that
		// id matches no position, every object ends up inactive.
		int zC = GetActionSkillListId(skillId, -1);
		for (int xC = 0; xC < actionEfect0Gos.Count; xC++)
		{
			if (actionEfect0Gos[xC] != null)
			{
				actionEfect0Gos[xC].SetActive(zC == xC);
			}
		}
	}

	public bool CheckPlayerGridArea(int playerGridArea)
	{
		int checkCount = 0;
		int successCount = 0;
		// Uses type 0 and throwaway counters, so callers get only the pass or fail result.
		return skillOnCheck_playerGridArea(playerGridArea, 0, ref checkCount, ref successCount);
	}

	// アクションスキルの自動発動無効化
	public void AutoActionSKillDisableOn(bool IsBallKeepEnd = false)
	{
		// One player number is stored per team, so a later call from a teammate takes ownership of
		// the disable.
		PlMgrScr.teamAutoActionSKillDisable[PlayerTm] = PlayerNo;
		PlMgrScr.teamAutoActionSkillDisableBallKeep[PlayerTm] = IsBallKeepEnd;
	}

	// アクションスキルの自動発動無効化解除
	public void AutoActionSKillDisableOff(bool IsForcing = false)
	{
		// A forced release clears the disable whatever player owns it; otherwise it only acts when
		// the reserve flag is set, consumes that flag, and clears the disable only if this player
		// is still the owner.
		if (IsForcing == true)
		{
			PlMgrScr.teamAutoActionSKillDisableReserve[PlayerTm] = false;
			PlMgrScr.teamAutoActionSKillDisable[PlayerTm] = -1;
			return;
		}
		if (PlMgrScr.teamAutoActionSKillDisableReserve[PlayerTm])
		{
			PlMgrScr.teamAutoActionSKillDisableReserve[PlayerTm] = false;
			if (PlMgrScr.teamAutoActionSKillDisable[PlayerTm] == PlayerNo)
			{
				PlMgrScr.teamAutoActionSKillDisable[PlayerTm] = -1;
			}
		}
	}

	// パークアクションスキルが自動発動無効化されたか
	public bool IsAutoActionSKillDisable()
	{
		// -1 is the cleared value; any player number 0 or higher counts as disabled.
		return PlMgrScr.teamAutoActionSKillDisable[PlayerTm] >= 0;
	}

	// 両チームのアクションスキルの自動発動無効化
	public void SetAllAutoActionSKillDisable(bool disable)
	{
		PlMgrScr.allAutoActionSKillDisable = disable;
	}

	// アクションスキル使用時の消費スタミナ値を取得
	public float GetinvocationActionSkillStamina()
	{
		ActionSkillModel.Param skill = GameMgrScr.ActionSkills.GetValueOrNull(invocationActionSkillId);
		// Assumes the invoked skill exists in the master data. A missing entry makes skill null here.
		return skill.SubStaminaByLevel[invocationActionSkillLv];
	}

	// スローイン時のアクションスキル発動判断
	public bool IsActionSkillThrowInAvailable(PlayerScript plScr)
	{
		bool res = false;
		List<int> zzActionSkill = plScr.Param.actionSkillList;
		List<int> zzActionLevel = plScr.Param.actionSkillLvList;
		// Takes the first skill in list order that has the THROW_IN bit, exists in master data and
		// costs no more than current stamina at its level; the level list is read at the same
		// index as the skill list.
		for (int zzC = zzActionSkill.Count, xzC = 0; xzC < zzC; xzC++)
		{
			int skillID = zzActionSkill[xzC];
			int plASType = GetActionSkillType(skillID);
			if ((plASType & (int)ACT_SKILL_TYPE.THROW_IN) == 0)
			{
				continue;
			}
			ActionSkillModel.Param actionSkill = GameMgrScr.ActionSkills.GetValueOrNull(skillID);
			if (actionSkill == null)
			{
				continue;
			}
			float zzSubStamina = actionSkill.SubStaminaByLevel[zzActionLevel[xzC]];
			if (plScr.mStamina.CurrStamina < zzSubStamina)
			{
				continue;
			}
			// The chosen skill and level are written into plScr.Param as the active skill; if none
			// qualifies, Param is left unchanged and false is returned.
			plScr.Param.actionSkill = skillID;
			plScr.Param.actionSkillLevel = zzActionLevel[xzC];
			res = true;
			break;
		}
		return res;
	}


	// 選手のパークアクションスキルデータを取得する
	public ActionSkillModel.Param GetASParam(int id = -1)
	{
		// A negative id means the player's current Param.actionSkill; an unknown id yields null.
		if (id < 0)
		{
			id = Param.actionSkill;
		}
		ActionSkillModel.Param asParam2 = GameMgrScr.ActionSkills.GetValueOrNull(id);
		if (asParam2 != null)
		{
			return asParam2;
		}
		return null;
	}

	// 選手データの蹴るデータ情報を取得
	public GameKickDataModelAbstract.Param GetKickData(int kidkId , int skillId)
	{
		// This reads the match model's skill table, not GameMgrScr.ActionSkills; null is returned
		// only when the skill id is absent, and kidkId indexes the skill's kick list directly.
		if (GameMgrScr.GameMatchModel.actionSkills.ContainsKey(skillId))
		{
			ActionSkillModel.Param value = GameMgrScr.GameMatchModel.actionSkills[skillId];
			List<GameKickDataModelAbstract.Param> tlist = value.gamekickDatas;
			return tlist[kidkId];
		}
		return null;
	}

	// 条件付き蹴るデータ情報を取得
	public GameKickDataModelAbstract.Param GetRequiredKickData(int kidkId)
	{
		if (GameMgrScr.RequiredGameKickDatas.ContainsKey(kidkId))
		{
			return GameMgrScr.RequiredGameKickDatas[kidkId];
		}
		return null;
	}

	public void AICommanderCheck()
	{
		bool fReq = false;
		// PASS and SHOOT share AICmdShot, which branches on AiCmdKind itself; a kind not listed
		// leaves fReq false and requests nothing.
		switch (AiCmdKind)
		{
		case PlayerScript.AI_CMD.DRRIBLE:
			fReq = AICmdDribble();
			break;
		case PlayerScript.AI_CMD.PASS:
			fReq = AICmdShot();
			break;
		case PlayerScript.AI_CMD.SHOOT:
			fReq = AICmdShot();
			break;
		case PlayerScript.AI_CMD.KEEP_FORM:
			fReq = AICmdKeepForm();
			break;
		case PlayerScript.AI_CMD.TR_BALL:
			fReq = AICmdTrBall();
			break;
		case PlayerScript.AI_CMD.ROB_BALL:
			fReq = AICmdRobBall();
			break;
		case PlayerScript.AI_CMD.GK_ROB_BALL:
			fReq = AICmdGkRobBall();
			break;
		case PlayerScript.AI_CMD.GK_KICK:
			fReq = AICmdGkKick();
			break;
		case PlayerScript.AI_CMD.GK_GUARD:
			fReq = AICmdGkGuard();
			break;
		case PlayerScript.AI_CMD.GK_CATCH:
			fReq = AICmdGkCatch();
			break;
		case PlayerScript.AI_CMD.DEFENCE_RUN:
			fReq = AICmdDefenceRun();
			break;
		case PlayerScript.AI_CMD.OFFENCE_RUN:
			fReq = AICmdOffenceRun();
			break;
		case PlayerScript.AI_CMD.TIME_WAIT:
			fReq = AICmdTimeWait();
			break;
		case PlayerScript.AI_CMD.PLCMD:
			fReq = AICmdPlayerCmd();
			break;
		case PlayerScript.AI_CMD.NONE:
			fReq = AICmdCheckWaitPhase();
			break;
		case PlayerScript.AI_CMD.WAIT_IN_GAME:
			fReq = AICmdWaitInGame();
			break;
		case PlayerScript.AI_CMD.GK_PK_JUMP:
			fReq = AICmdGKPKJump();
			break;
		case PlayerScript.AI_CMD.FORM_RUN_OFF:
			fReq = AIFormRunOff();
			break;
		case PlayerScript.AI_CMD.FORM_RUN_DEF:
			fReq = AIFormRunDef();
			break;
		case PlayerScript.AI_CMD.FORM_GK:
			fReq = AIFormGK();
			break;
		case PlayerScript.AI_CMD.TRN_ROB_BALL:
			fReq = AITrnRobBall();
			break;
		case PlayerScript.AI_CMD.TRN_DEFRUN:
			fReq = AITrnDefRun();
			break;
		case PlayerScript.AI_CMD.GRD_CROSS:
			fReq = AICmdGrounderCross();
			break;
		}
		if (fReq == true)
		{
			AIRequest();
		}
	}

	public void AICommanderEnd()
	{
		// Clears the command and the four shoot and pass check flags so the next command starts
		// from phase 0 with fresh evaluations.
		AiCmdKind = PlayerScript.AI_CMD.NONE;
		AiCmdPhase = 0;
		AiIsCkVShootRate = false;
		AiIsCkVPassRate = false;
		AiIsCkVShootRes = false;
		AiIsCkVPassRes = false;
	}

	private bool AICmdDribble()
	{
		switch (AiCmdPhase)
		{
		case 0:
			SetRunPhase(AiCmdTargetPos);
			++AiCmdPhase;
			// Recheck time scales with rarity: rarity 1 gives factor 0.3 + 0.7 * 5 / 5 = 1.0,
			// rarity 5 gives 0.44, so rarer players rethink their dribble sooner; the random 0 to
			// 2 seconds staggers players.
			AiCmdTimer = (DRIBBLE_RECHECK_TIME + UnityEngine.Random.Range(0f, 2f)) * (0.3f + (0.7f * (6 - this.Param.rarity) / 5f));
			break;
		case 1:
			AiCmdTimer -= TimeManager.I.DeltaTime3D;
			if (AiCmdTimer < 0.0f)
			{
				return true;
			}
			if (AICmdCheckWaitPhase() == true)
			{
				return true;
			}
			break;
		}
		return false;
	}

	private bool AICmdGrounderCross()
	{
		switch(AiCmdPhase)
		{
		case 0:
			AiCmdPhase++;
			BallScript ballScr = PlMgrScr.GetPlBallScr();

			// The pass direction aims from the player to a penalty-area target picked from this
			// team and the player's x.
			Vector3 target = AttackPenaltyAreaGrounderTarget(PlayerTm, _transform.position.x);
			PassKickON((target - _transform.position).normalized , false, true, false);
			break;
		case 1:
			if (AICmdCheckWaitPhase() == true)
			{
				return true;
			}
			//呼出したままオフサイドになった場合にも実行するように
			if (mPhase0 == PlMovePhase.PLM_RUN)
			{
				// Ends the command if the team has lost the offence or the player became offside
				// while still running, as well as when the wait-phase check fires.
				if (PlMgrScr.GetOffenceTeamNo() != PlayerTm || plOffsideCheck())
				{
					return true;
				}
			}
			break;

		}

		return false;
	}

	private bool AICmdShot()
	{
		switch (AiCmdPhase)
		{
		case 0:
			++AiCmdPhase;
			bool fReq = true;
			if (AiCmdKind == PlayerScript.AI_CMD.SHOOT)
			{
				// A refused shot turns into a grounder cross when the rarity roll succeeds and the
				// player is on an attacking penalty-area side grid, otherwise into a dribble;
				// phase 0 makes the next check start that command.
				fReq = AIShootKick(AiCmdDirXZNml, AiCmdKickCmdFlag);
				if (fReq == false)
				{
					if (plRarityGrdCrossRate() && FieldScr.IsGridAttackPenaltyAreaSide(PlayerTm, this._transform.position))
					{
						AiCmdPhase = 0;
						AiCmdKind = PlayerScript.AI_CMD.GRD_CROSS;
						return false;
					}
					else
					{
						AiCmdPhase = 0;
						AiCmdKind = PlayerScript.AI_CMD.DRRIBLE;
						return false;
					}
				}
			}
			else
			{
				// A pass first tries an action-skill pass, and only if none fires falls back to
				// AIPassSetSub.
				fReq = actionSkillPassCheck(AiCmdKickCmdFlag);
				if (fReq == false)
				{
					AIPassSetSub();
				}
			}
			break;
		case 1:
			if (AICmdCheckWaitPhase() == true)
			{
				return true;
			}
			//呼出したままオフサイドになった場合にも実行するように
			if (mPhase0 == PlMovePhase.PLM_RUN)
			{
				if (PlMgrScr.GetOffenceTeamNo() != PlayerTm || plOffsideCheck())
				{
					return true;
				}
			}
			break;
		}
		return false;
	}

	private bool AICmdKeepForm()
	{
		Vector3 zMyPos = _transform.position;
		switch (AiCmdPhase)
		{
		case 0:
			++AiCmdPhase;
			AiCmdTimer = 0.0f;

			AIKeepFormSub();
			// zMyPos becomes the vector from the player to the formation spot; the player runs
			// there only when it is farther than the square root of KEEPFORM_REMOVE_DIST_POW2 or
			// is offside, otherwise it waits.
			zMyPos.x = KeepFormPosition.x - zMyPos.x;
			zMyPos.y = KeepFormPosition.y - zMyPos.y;
			zMyPos.z = KeepFormPosition.z - zMyPos.z;
			if ((KEEPFORM_REMOVE_DIST_POW2 < zMyPos.sqrMagnitude) || offsideFormCheck())
			{
				offsideReturnSet();
				SetRunPhase(KeepFormPosition);
			}
			else
			{
				PlSetPhase(PlMovePhase.PLM_TIME_WAIT);
			}

			break;
		case 1:
			// When GetBallKeepPlayer returns 0 the timer is set to the recheck time, so the added
			// delta pushes it over and the spot is recomputed every frame.
			if (PlMgrScr.GetBallKeepPlayer() == 0)
			{
				AiCmdTimer = KEEPFORM_RECHECK_TIME;
			}
			AiCmdTimer += TimeManager.I.DeltaTime3D;
			if (AiCmdTimer > KEEPFORM_RECHECK_TIME)
			{
				AiCmdTimer = 0;
				AIKeepFormSub();
				zMyPos.x = KeepFormPosition.x - zMyPos.x;
				zMyPos.y = KeepFormPosition.y - zMyPos.y;
				zMyPos.z = KeepFormPosition.z - zMyPos.z;
				if ((KEEPFORM_REMOVE_DIST_POW2 < zMyPos.sqrMagnitude) || offsideFormCheck())
				{
					offsideReturnSet();
					SetRunPhase(KeepFormPosition);
				}
				else
				{
					// Being close enough and not offside at a recheck ends the command so a new
					// one can be chosen.
					return true;
				}
			}
			// A RankTBallDistXZ of 0 or a change of offence also ends the command.
			if (RankTBallDistXZ == 0)
			{
				return true;
			}
			if (offenceChangeFlag)
			{
				return true;
			}
			if (AICmdCheckWaitPhase() == true)
			{
				return true;
			}
			break;
		}
		return false;
	}

	private void offsideReturnSet()
	{
		if (offsideFormCheck())
		{
			// Only creativity 4 and 5 get a one-second run-up boost, at rate 1.1 and 1.2; other
			// values leave runUpTimer and runUpRate untouched.
			switch (Param.creativity)
			{
			case 4: runUpTimer = 1f; runUpRate = 1.1f; break;
			case 5: runUpTimer = 1f; runUpRate = 1.2f; break;
			}
		}
	}

	private bool offsideFormCheck()
	{
		bool isOffside = false;
		Vector3 zLine;
		// Team 0 is past the line when its z exceeds team 1's line; team 1 is past it when its z
		// is below team 0's line.
		if (PlayerTm == 0)
		{
			zLine = PlMgrScr.GetOffsideLineTeam1();
			if (zLine.z < _transform.position.z)
			{
				isOffside = true;
			}
		}
		else
		{
			zLine = PlMgrScr.GetOffsideLineTeam0();
			if (zLine.z > _transform.position.z)
			{
				isOffside = true;
			}
		}
		return isOffside;
	}

	private void AIKeepFormSub()
	{
		// AiBasePos overrides the formation base while AiBasePosFlag is set.
		if (AiBasePosFlag == true)
		{
			KeepFormPosition = AiBasePos;
		}
		else
		{
			KeepFormPosition = mBasePostion;
		}

		Vector3 zLine;
		BallScript zBallScr = PlMgrScr.GetPlBallScr();
		Vector3 zTBPos = zBallScr.GetTracePos();
		if (PlayerTm == 0)
		{
			zLine = PlMgrScr.GetOffsideLineTeam1();
			zLine.x = mBasePostion.x;
			// With OffsideEnable the spot moves to 4 units behind the opposing line at the base x;
			// otherwise, when the line is beyond the traced ball and short of the base spot, it
			// becomes 2 units behind the line. E.g. team 0, line z 10, ball z 5, base z 14 gives z
			// 8.
			if (OffsideEnable == true)
			{
				zLine.z = zLine.z - 4;
				KeepFormPosition = zLine;
			}
			else if (zLine.z > zTBPos.z)
			{
				if (zLine.z < mBasePostion.z)
				{
					zLine.z = zLine.z - 2;
					KeepFormPosition = zLine;
				}
			}
		}
		else
		{
			zLine = PlMgrScr.GetOffsideLineTeam0();
			zLine.x = mBasePostion.x;
			if (OffsideEnable == true)
			{
				zLine.z = zLine.z + 4;
				KeepFormPosition = zLine;
			}
			else if (zLine.z < zTBPos.z)
			{
				if (zLine.z > mBasePostion.z)
				{
					zLine.z = zLine.z + 2;
					KeepFormPosition = zLine;
				}
			}
		}
		// While GetBallKeepPlayer is 0 and TargetTm holds the ball, team 0's z is capped at 15 and
		// team 1's z is floored at -15.
		if (PlMgrScr.GetBallKeepPlayer() == 0 && PlMgrScr.GetBallKeepTeam() == TargetTm)
		{
			if (PlayerTm == 0)
			{
				if (KeepFormPosition.z > 15.0f)
				{
					KeepFormPosition.z = 15.0f;
				}
			}
			else
			{
				if (KeepFormPosition.z < -15.0f)
				{
					KeepFormPosition.z = -15.0f;
				}
			}
		}
		// Final clamps keep x within ±28 and z within ±40 for both teams.
		if (KeepFormPosition.x > 28.0f)
		{
			KeepFormPosition.x = 28.0f;
		}
		if (KeepFormPosition.x < -28.0f)
		{
			KeepFormPosition.x = -28.0f;
		}
		if (PlayerTm == 0)
		{
			if (KeepFormPosition.z > 40.0f)
			{
				KeepFormPosition.z = 40.0f;
			}
			if (KeepFormPosition.z < -40.0f)
			{
				KeepFormPosition.z = -40.0f;
			}
		}
		else
		{
			if (KeepFormPosition.z > 40.0f)
			{
				KeepFormPosition.z = 40.0f;
			}
			if (KeepFormPosition.z < -40.0f)
			{
				KeepFormPosition.z = -40.0f;
			}
		}
		var zBKPScr = PlMgrScr.GetBallKeepPlayerScr();
		if (zBKPScr != null)
		{
			// When the ball keeper's PlayerNo is 0, z is further held within ±22.
			if (zBKPScr.PlayerNo == 0)
			{
				if (KeepFormPosition.z < -22.0f)
				{
					KeepFormPosition.z = -22.0f;
				}
				if (KeepFormPosition.z > 22.0f)
				{
					KeepFormPosition.z = 22.0f;
				}
			}
		}
	}

	private bool AICmdTrBall()
	{
		bool end = false;
		switch(AiCmdPhase)
		{
		case 0:
			SetRunPhase(RUN_TYPE.BALL_POS);
			AiCmdPhase++;
			AiCmdTimer = 0.0f;
			break;
		case 1:

			// The ball chase always ends after CMDTRBALL_TRACE_TIME, regardless of what happened
			// to the ball.
			AiCmdTimer += TimeManager.I.DeltaTime3D;
			if(AiCmdTimer > CMDTRBALL_TRACE_TIME)
			{
				end = true;
			}
			break;
		}

		return end;
	}

	// ボール奪取の制御 ミドルレンジ以上
	private bool AICmdRobBall()
	{
		switch(AiCmdPhase)
		{
		case 0:
			{
				//ボール保持者がいるときはその人のいる方に向かって殴る
				PlayerScript targetPlScr = PlMgrScr.GetBallKeepPlayerScr();
				// Runs to the ball position when nobody keeps it, to the real ball position when
				// the keeper is over time and this player ranks 0 on RankDefDistXZ, and to an
				// offset position otherwise.
				if (targetPlScr == null)
				{
					SetRunPhase(RUN_TYPE.BALL_POS);
				}
				else if (IsBallKeepOverTime() && RankDefDistXZ == 0)
				{
					SetRunPhase(RUN_TYPE.BALL_REAL_POS2);
				}
				else
				{
					SetRunPhase(RUN_TYPE.BALL_OFST_POS);
				}
				// Each path below that returns true, and the sliding path, restores chaseSpeedRate
				// to 1.0.
				chaseSpeedRate = this.Param.speedBallChaseRate;
				AiCmdPhase++;
				AiCmdTimer = 0.0f;
			}
			break;
		case 1:
			{
				bool fSededFlag = PlMgrScr.IsBallKeepPlayer();
				if (fSededFlag == true)
				{
					// The chase timer only advances while someone keeps the ball, so a loose ball
					// is chased until one of the other exits fires.
					AiCmdTimer += TimeManager.I.DeltaTime3D;
				}
				if ((AiCmdTimer > CMDROBBALL_TRACE_TIME) || noMarkFlag == true)
				{
					chaseSpeedRate = 1.0f;
					return true;
				}
				if (PlMgrScr.IsNoBallCahse())
				{
					chaseSpeedRate = 1.0f;
					return true;
				}
				// スライディング
				if (supervisionScr != null &&
				    supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.CHARGE &&
				    !PlEnemyFlag && fSededFlag == true && ToIBallDistXZ > SLIDING_MIN_DIST && ToIBallDistXZ < SLIDING_MAX_DIST)
				{
					// Sliding needs the CHARGE order, a non-enemy player, a kept ball and a ball
					// distance strictly between SLIDING_MIN_DIST and SLIDING_MAX_DIST;
					// AICommanderEnd then drops the command without requesting a new one.
					chaseSpeedRate = 1.0f;
					PlToSlidingNormal();
					AICommanderEnd();
					return false;
				}
				// シューティング
				BallScript zBallScr = PlMgrScr.GetPlBallScr();
				Vector3 zMyPos = _transform.position;

				if(PlEnemyFlag == false && GameMgrScr.IsMtcInReplay() == false && KickDisable == false)
				{
					//フレキシブルボレーを出力する特殊条件でボール奪取を優先する
					if (AIVolleyShootCheck() && IsOppPnArea && PlMgrScr.BkInfo_IsTeamNo(PlayerTm) && PlAiRobSldDivTime < 0) 
					{
						// When EmShootSldDivCheck does not take over, setting PlAiRobSldDivTime to
						// ROB_SLDDIV_TIME blocks this branch until the timer is negative again.
						if(EmShootSldDivCheck(AIVlShootDirXZNml, AIVlShootContrast, true))
						{
							AICommanderEnd();
							return false;
						}

						PlAiRobSldDivTime = ROB_SLDDIV_TIME;
					}

					if(AIVolleyShootCheck() && AIShootVolley(AIVlShootDirXZNml, AIVlShootContrast) == true)
					{
						AICommanderEnd();
						return false;
					}

					if(AIVolleyPassCheck() && AIPassVolley() == true)
					{
						AICommanderEnd();
						return false;
					}
				}

				// 位置調整
				Vector3 zTBPos = zBallScr._transform.position;
				var gridPos = FieldScr.GetGridPoint(PlayerTm, zTBPos);
				// Outside grid row 4, and unless the keeper is over time, the chase stops once the
				// ball is more than 3 units behind the player for its team: e.g. team 0 at z 10
				// quits when the ball z is below 7.
				if (gridPos.z != 4)
				{
					if (IsBallKeepOverTime() == false)
					{
						if (PlayerTm == 0)
						{
							if (zTBPos.z < zMyPos.z - 3f)
							{
								chaseSpeedRate = 1.0f;
								return true;
							}
						}
						else
						{
							if (zTBPos.z > zMyPos.z + 3f)
							{
								chaseSpeedRate = 1.0f;
								return true;
							}
						}
					}
				}
				// ボール位置チェック
				if (FieldScr.checkLine(zTBPos) == false)
				{
					chaseSpeedRate = 1.0f;
					return true;
				}
				if (AICmdCheckWaitPhase() == true)
				{
					chaseSpeedRate = 1.0f;
					return true;
				}
				// ボールキープ者はいない
				if (fSededFlag == false && RankTBallDistXZ != 0)
				{
					// With no ball keeper, only the player ranked 0 on RankTBallDistXZ keeps
					// chasing.
					chaseSpeedRate = 1.0f;
					return true;
				}
				// ボールキープ者は交代した
				if (PlMgrScr.IsKeepBall(PlayerTm) == true)
				{
					chaseSpeedRate = 1.0f;
					return true;
				}
				// ゴールキーパが持っているエリア
				if ((PlMgrScr.IsKeeperKeepBall(TargetTm) == true) && IsBallKeepOverTime() == false)
				{
					// A goalkeeper holding the ball inside its own penalty area ends the chase
					// unless the keep is over time.
					if (FieldScr.IsPenaltyArea(TargetTm, zBallScr.GetTracePos()) == true)
					{
						chaseSpeedRate = 1.0f;
						return true;
					}
				}
			}
			break;
		}
		
		return false;
	}
}
