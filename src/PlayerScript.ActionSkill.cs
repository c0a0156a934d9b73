/*
 * Covers the action-skill part of PlayerScript. Checks decide whether the current
 * Param.actionSkill may fire for the kind of kick and the set-play phase; the kick methods then
 * start the skill kick and run the common invocation step. Helpers handle the pass-direction arrow
 * and the effect objects for each skill. Skill data is looked up in GameMgrScr.ActionSkills by id,
 * and an unknown id means no set-play, no mark and no arrow. actionSkillPassDir is set by
 * passArrowOn and cleared when the arrow timer runs out; the pass and volley pass methods prefer
 * this direction.
 */
using UnityEngine;
using Soccer.Common;

// アクションスキル：発動の共通処理、キック別の発動チェック、予兆（ヘラルド・パスアロー・マーク）
public partial class PlayerScript : MonoBehaviour
{
	// パスアローの表示時間
	private const float ACTION_ARROW_DISP_TIME = 1.0f;

	// セットプレーの種類（ActionSkillModel.SetPlay）
	private const int SKILL_SETPLAY_GOAL_KICK = 2;
	/// <summary>
	/// These codes are compared with ActionSkillModel SetPlay. A skill with a value not listed
	/// here, or an unknown id (0), passes every phase check below.
	/// </summary>
	private const int SKILL_SETPLAY_CORNER = 3;
	private const int SKILL_SETPLAY_FREE_KICK0 = 4;
	/// <summary>
	/// There are two free-kick codes, and IsFreeKickSkill accepts either one.
	/// </summary>
	private const int SKILL_SETPLAY_FREE_KICK1 = 5;
	private const int SKILL_SETPLAY_PENALTY = 6;

	//----------------------------------------------------
	// 発動の共通処理
	//----------------------------------------------------
	/// <summary>
	/// 発動したアクションスキル（Param.actionSkill）の共通処理：発動エフェクト・スタミナ消費、名前表示と記録
	/// </summary>
	private void commoninvocationActionSkill()
	{
		// Runs after the skill kick has started: shows the effects, clears the pending flag, then
		// reports skill, level, team and number through ActSklActON before ActSklActOFF for the
		// team.
		actionSkillEffectSet();
		actionSkillInvocation = false;
		GameMgrScr.ActSklActON(Param.actionSkill, Param.actionSkillLevel, PlayerTm, PlayerNo);
		GameMgrScr.ActSklActOFF(PlayerTm);
	}

	/// <summary>今のスキルを自動で発動してよいか（操作中の自チーム選手以外は自動）</summary>
	private void actionSkillCtlAutoInvocationInit()
	{
		// Enemy players always fire on their own; own-team players fire on their own only when
		// they are not the controlled player.
		actionSkillCtlAutoInvocation = PlEnemyFlag || !IsControlPlayer();
	}

	// 予兆中の名前アイコンのマーク
	private void actionheraldParamOn()
	{
		ActionSkillMarkSet(Param.actionSkill);
	}

	private void actionheraldParamOff()
	{
		// -1 means no mark, the same value ActionSkillMarkSet uses for an unknown skill id.
		ActionSkillMarkCheck = -1;
	}

	// 名前アイコンに出すスキルのマーク
	private void ActionSkillMarkSet(int skillId)
	{
		ActionSkillModel.Param skill = GameMgrScr.ActionSkills.GetValueOrNull(skillId);
		ActionSkillMarkCheck = (skill != null) ? skill.MarkId : -1;
	}

	/// <summary>スキルごとのエフェクト（予兆・発動）を選手の子に作る</summary>
	private void actionEffectsSet(PlayerScript player)
	{
		// Clearing only drops the references; ActSklEffDestroy is what removes existing effect
		// objects from the scene.
		player.actionEfect0Gos.Clear();
		player.actionEfect1Gos.Clear();
		player.actionEfect2Gos.Clear();
		if (player.Param.actionSkillList == null)
		{
			return;
		}
		for (int i = 0; i < player.Param.actionSkillList.Count; i++)
		{
			// Makes one child per skill for each of the three slots, named by prefix plus index,
			// so index i in each list matches actionSkillList[i].
			player.actionEfect0Gos.Add(CreateActionEffect(player, ACTION_EFFECT0_NAME + i));
			player.actionEfect1Gos.Add(CreateActionEffect(player, ACTION_EFFECT1_NAME + i));
			player.actionEfect2Gos.Add(CreateActionEffect(player, ACTION_EFFECT2_NAME + i));
		}
	}

	private static GameObject CreateActionEffect(PlayerScript player, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(player.transform, false);
		// Created inactive, so nothing shows until the object is switched on.
		go.SetActive(false);
		return go;
	}

	// スキルのエフェクトを消す（選手交代）
	public void ActSklEffDestroy()
	{
		// The three lists are handled the same way: null entries are skipped and each list is
		// emptied afterwards.
		foreach (var list in new[] { actionEfect0Gos, actionEfect1Gos, actionEfect2Gos })
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					Destroy(list[i]);
				}
			}
			list.Clear();
		}
	}

	//----------------------------------------------------
	// パスアロー
	//----------------------------------------------------
	// パスのスキルなら攻める向きのアロー
	private PassArrowParam GetPassArrowParam(int skillId)
	{
		ActionSkillModel.Param skill = GameMgrScr.ActionSkills.GetValueOrNull(skillId);
		// Only skills with the pass bit set in their type flags get an arrow; an unknown id also
		// returns null.
		if (skill == null || (GetActionSkillType(skillId) & (int)ACT_SKILL_TYPE.PASS) == 0)
		{
			return null;
		}
		PassArrowParam param = new PassArrowParam();
		param.arrowType = PlEnemyFlag ? ARROW_ORANGE : ARROW_BLUE;
		// Team 0 attacks at 0 degrees, any other team at 180.
		param.arrowAngle = (PlayerTm == 0) ? 0f : 180f;
		param.arrowScaY = 1f;
		param.arrowScaZ = 1f;
		return param;
	}

	private void passArrowOn(int skillId)
	{
		PassArrowParam param = GetPassArrowParam(skillId);
		if (param == null)
		{
			return;
		}
		float cv = param.arrowAngle * Mathf.Deg2Rad;
		// Turns the angle into an XZ unit vector: 0 degrees gives (0,0,1) and 180 gives about
		// (0,0,-1).
		actionSkillPassDir = new Vector3(Mathf.Sin(cv), 0f, Mathf.Cos(cv));
		// The arrow then lasts one second of 3D time, counted down in actionArrowRoutine.
		actionArrowDispTime = ACTION_ARROW_DISP_TIME;
	}

	private void passArrowOff()
	{
		// -1 marks the arrow as inactive, so actionArrowRoutine returns early.
		actionArrowDispTime = -1f;
		actionSkillPassDir = VECTOR3_ZERO;
	}

	// 攻撃方向が設定されているスキルの攻撃方向（アローの表示時間）
	private void actionArrowRoutine()
	{
		if (actionArrowDispTime < 0f)
		{
			return;
		}
		actionArrowDispTime -= TimeManager.I.DeltaTime3D;
		// When the remaining time drops below zero, the direction is cleared, so pass skills go
		// back to the attack direction.
		if (actionArrowDispTime < 0f)
		{
			passArrowOff();
		}
	}

	//----------------------------------------------------
	// 発動の条件
	//----------------------------------------------------
	private int GetSkillSetPlay()
	{
		ActionSkillModel.Param skill = GameMgrScr.ActionSkills.GetValueOrNull(Param.actionSkill);
		return (skill != null) ? skill.SetPlay : 0;
	}

	public bool IsFreeKickSkill()
	{
		int setPlay = GetSkillSetPlay();
		return setPlay == SKILL_SETPLAY_FREE_KICK0 || setPlay == SKILL_SETPLAY_FREE_KICK1;
	}

	public bool IsPenaltyKickSkill()
	{
		return GetSkillSetPlay() == SKILL_SETPLAY_PENALTY;
	}

	// セットプレーのスキルはそのセットプレーの時だけ
	private bool actionPKCheck()
	{
		// Each phase check lets skills of other set-plays through and blocks a set-play skill
		// outside its own phase; for example, a corner skill during PLM_FREE_KICK fails
		// actionCornerCheck.
		return !IsPenaltyKickSkill() || mPhase0 == PlMovePhase.PLM_PENALTY_KICK;
	}

	private bool actionCornerCheck()
	{
		return GetSkillSetPlay() != SKILL_SETPLAY_CORNER || mPhase0 == PlMovePhase.PLM_CORNER_KICK;
	}

	private bool actionGoalKickCheck()
	{
		return GetSkillSetPlay() != SKILL_SETPLAY_GOAL_KICK || mPhase0 == PlMovePhase.PLM_GOAL_KICK;
	}

	private bool actionFreeKickCheck()
	{
		return !IsFreeKickSkill() || mPhase0 == PlMovePhase.PLM_FREE_KICK;
	}

	// キーパーのキック・スローのスキルはボールを持っている時だけ
	private bool keeperActionSkillThrowCheck()
	{
		int type = GetActionSkillType(Param.actionSkill);
		// The type is a bit mask; either the keeper kick bit or the throw bit means the skill
		// needs the ball in hand.
		if ((type & ((int)ACT_SKILL_TYPE.GK_KICK | (int)ACT_SKILL_TYPE.GK_THROW)) != 0)
		{
			return IsBallKeep();
		}
		return true;
	}

	//----------------------------------------------------
	// キック別の発動
	//----------------------------------------------------
	// シュートのスキルが発動できるか
	private bool ActSklShootKickCheck(Vector3 dirXZNml, bool contrast)
	{
		return ActionSkillInvocationCheck(ACT_SKILL_TYPE.SHOOT, false);
	}

	// シュートのスキルを発動する
	private bool actionSkillShootSet(Vector3 dirXZNml, bool contrast0)
	{
		if (!ActionSkillInvocationCheck(ACT_SKILL_TYPE.SHOOT, false))
		{
			return false;
		}
		// contrast0 chooses K_DATA over K_NONE. The kick starts before commoninvocationActionSkill
		// clears the pending flag.
		ActSkillShootKickOn(contrast0 ? KICKID.K_DATA : KICKID.K_NONE, dirXZNml, -1f, Param.actionSkill, Param.actionSkillLevel);
		commoninvocationActionSkill();
		return true;
	}

	// パスのスキルを発動する（向きはパスアロー、なければ攻める向き）
	private bool actionSkillPassCheck(bool contrast)
	{
		if (!ActionSkillInvocationCheck(ACT_SKILL_TYPE.PASS, false))
		{
			return false;
		}
		// A zero vector means no arrow is live, so the team's attack direction is used instead.
		Vector3 dir = (actionSkillPassDir != VECTOR3_ZERO) ? actionSkillPassDir : GetAttackDirXZNml();
		ActSkillPassKickON(contrast ? KICKID.K_DATA : KICKID.K_NONE, dir, -1f, Param.actionSkill, Param.actionSkillLevel);
		commoninvocationActionSkill();
		return true;
	}

	// AIのシュートで使うキック（シュートのスキルがあればそのキック）
	private bool GetCurrentKick(out KICKID kickId, bool kickCmdFlag)
	{
		if (ActionSkillInvocationCheck(ACT_SKILL_TYPE.SHOOT, false))
		{
			// This only reports the kick id; it starts nothing and does not run the common
			// invocation step.
			kickId = kickCmdFlag ? KICKID.K_DATA : KICKID.K_NONE;
			return true;
		}
		kickId = KICKID.K_NONE;
		return false;
	}

	// AIのPKでスキルを使うか
	private bool IsActionSkillPenaltyKick(ref Vector3 shootVec)
	{
		return actionSkillPenaltyKickSet();
	}

	// ボレーシュートのスキル
	private bool ShootVolleyActSklCheck(Vector3 dirXZNml, bool isCancel)
	{
		// The result is kept in tKickCkIsActSkl, tKickId and tKickDirXZNml for
		// ShootVolleyActSklON. A cancel always clears the flag.
		tKickCkIsActSkl = !isCancel && ActionSkillInvocationCheck(ACT_SKILL_TYPE.V_SHOOT, false);
		if (tKickCkIsActSkl)
		{
			tKickId = KICKID.K_NONE;
			tKickDirXZNml = dirXZNml;
		}
		return tKickCkIsActSkl;
	}

	private void ShootVolleyActSklON(Vector3 dirXZNml, bool ballBound)
	{
		ActSkillShootVolleyOn(tKickId, dirXZNml, -1f, ballBound, Param.actionSkill, Param.actionSkillLevel);
		commoninvocationActionSkill();
	}

	// ボレーパスのスキル（向きは攻める向き）
	private bool KickVolleyActSklCheck(bool isCancel)
	{
		tKickCkIsActSkl = !isCancel && ActionSkillInvocationCheck(ACT_SKILL_TYPE.V_PASS, false);
		if (tKickCkIsActSkl)
		{
			tKickId = KICKID.K_NONE;
			// The direction is chosen the same way as in actionSkillPassCheck: the arrow direction
			// if live, otherwise the attack direction.
			tKickDirXZNml = (actionSkillPassDir != VECTOR3_ZERO) ? actionSkillPassDir : GetAttackDirXZNml();
		}
		return tKickCkIsActSkl;
	}

	private void KickVolleyActSklON(Vector3 dirXZNml, bool ballBound)
	{
		ActSkillPassKickON(tKickId, dirXZNml, -1f, Param.actionSkill, Param.actionSkillLevel);
		commoninvocationActionSkill();
	}

	private Vector3 GetAttackDirXZNml()
	{
		// Team 0 attacks toward +Z, matching the 0-degree arrow; any other team attacks toward -Z.
		return (PlayerTm == 0) ? VECTOR3_FORWARD : VECTOR3_BACK;
	}

	//----------------------------------------------------
	// キックの向き・モーション
	//----------------------------------------------------
	/// <summary>XZの向きに上下の角度（upRate：水平1に対する高さ）を付ける</summary>
	private Vector3 dirAdjust(Vector3 dirXZNml, float upRate)
	{
		// An upRate of exactly zero returns the input as it is, without normalizing it.
		if (upRate == 0f)
		{
			return dirXZNml;
		}
		// Example: (1,0,0) with upRate 1 becomes (1,1,0), normalized to about (0.707,0.707,0), a
		// 45-degree lift.
		Vector3 dir = new Vector3(dirXZNml.x, 0f, dirXZNml.z).normalized;
		dir.y = upRate;
		return dir.normalized;
	}

	// 反転キック（スキル168・196・228）はキックの向きと逆を向いてから蹴る
	private Vector3 getActionSkill168RevRotDir()
	{
		// A stored target direction wins; otherwise the player faces opposite the kick direction.
		if (actSkill168ToDirXZNml != VECTOR3_ZERO)
		{
			return actSkill168ToDirXZNml;
		}
		return -KickParamMv.dirXZNml;
	}

	private Vector3 getActionSkill196RevRotDir()
	{
		return -KickParamMv.dirXZNml;
	}

	private Vector3 getActionSkill228RevRotDir()
	{
		return -KickParamMv.dirXZNml;
	}

	// 反転キックのモーション（右足・左足）
	private ChrAnimNo getActionSkill168ChrAnimNo(bool lrFlag)
	{
		return lrFlag ? ChrAnimNo.Plb0553 : ChrAnimNo.Plb0552;
	}
}
