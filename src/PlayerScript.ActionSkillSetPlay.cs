/*
 * Decides whether a player's equipped action skill (`Param.actionSkill`) may fire in the current
 * match situation and, for most checks, fires it. `actionSkillExCheck` gates ex skills against the
 * player's phase, the ball kick info from `PlMgrScr`, the focus state and the ball's status flags.
 * It returns a type code that `actionSkillExOn` passes to `SetPlToSlidingActSklType` to start the
 * matching routine. The goalkeeper, free-kick, corner and penalty checks follow one pattern:
 * `ActionSkillInvocationCheck` for the situation, a switch on the skill id, then, in the launching
 * variants, `tKickId` set before `KickParamSetActSkl` and `commoninvocationActionSkill` called
 * last. The methods ending in 2 only report eligibility, and fields such as
 * `actionSkillTacklePower`, `actionGkCatchPower`, `actionSkillGKRobRate`, `specialFKFlag` and
 * `sweatOutDisable` are written as side effects of a passing check.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour {

	/// <summary>
	/// Returns -1 when the skill cannot fire now, otherwise the type code for
	/// `SetPlToSlidingActSklType`. Only a passing check writes state: `actionSkillTacklePower`
	/// becomes `ACTION_LV4` for 186, 198, 223, 243 and 253, and `ballKeepEndCk` becomes true only
	/// for 200 and 221. Ids without a case return -1.
	/// </summary>
	public int actionSkillExCheck(int skillId, out bool ballKeepEndCk) {
		// Cleared first so that every -1 exit leaves the out value false.
		ballKeepEndCk = false;
		// Every case either returns -1 or assigns a nonzero code, so 0 is never returned by this
		// method.
		int PlToSlidingActSklType = 0;
		switch(skillId){
		// The guards run in order: free phase, not kickoff, this player is not the recorded
		// holder, the ball is not recorded for the `TargetTm` team, no focus, and finally the
		// `TOUCH_REAL` ball flag. The first failure returns -1.
		case 186:
			// スライディングからの加速対策：ここから
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData = PlMgrScr.GetBallKickInfo();
			if(pKickData.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData.teamNo == PlayerTm && pKickData.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if(pKickData.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr = PlMgrScr.GetPlBallScr();
			// This ball flag is the situational trigger; all earlier guards only rule out set
			// plays and ownership.
			if(pBlScr.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.TOUCH_REAL)==false){
				return -1;
			}
			// スライディングからの加速対策：ここまで
			PlToSlidingActSklType = 3;
			actionSkillTacklePower = ACTION_LV4;
			break;
		// Same guards as 186, but it requires the `TOUCH_SIMU` flag and yields code 6.
		case 198:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData198 = PlMgrScr.GetBallKickInfo();
			if(pKickData198.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData198.teamNo == PlayerTm && pKickData198.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if(pKickData198.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr198 = PlMgrScr.GetPlBallScr();
			if(pBlScr198.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.TOUCH_SIMU)==false){
				return -1;
			}
			PlToSlidingActSklType = 6;
			actionSkillTacklePower = ACTION_LV4;
			break;
		// Instead of a touch flag, the ball's traced position must pass `FieldScr.checkLineSimple`
		// with a margin of 0, and `SIMU_CONT_MOVE` must be on. No tackle power is set;
		// `ballKeepEndCk` is set instead and later reaches `AutoActionSKillDisableOn`.
		case 200:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData200 = PlMgrScr.GetBallKickInfo();
			if(pKickData200.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData200.teamNo == PlayerTm && pKickData200.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if(pKickData200.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr200 = PlMgrScr.GetPlBallScr();
			Vector3 pLandPos200 = pBlScr200.GetTracePos();
			if(FieldScr.checkLineSimple(pLandPos200, 0f)==false){
				return -1;
			}
			if(pBlScr200.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.SIMU_CONT_MOVE)==false){
				return -1;
			}
			ballKeepEndCk = true;
			PlToSlidingActSklType = 8;
			break;
		// Identical gating to 200, yielding code 10.
		case 221:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData221 = PlMgrScr.GetBallKickInfo();
			if(pKickData221.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData221.teamNo == PlayerTm && pKickData221.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if(pKickData221.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr221 = PlMgrScr.GetPlBallScr();
			Vector3 pLandPos221 = pBlScr221.GetTracePos();
			if(FieldScr.checkLineSimple(pLandPos221, 0f)==false){
				return -1;
			}
			if(pBlScr221.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.SIMU_CONT_MOVE)==false){
				return -1;
			}
			ballKeepEndCk = true;
			PlToSlidingActSklType = 10;
			break;
		// Same as 198 except the focus test comes before the enemy test; since both return -1, the
		// order does not change the result. Yields code 11.
		case 223:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData223 = PlMgrScr.GetBallKickInfo();
			if(pKickData223.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData223.teamNo == PlayerTm && pKickData223.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			if(pKickData223.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			BallScript pBlScr223 = PlMgrScr.GetPlBallScr();
			if(pBlScr223.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.TOUCH_SIMU)==false){
				return -1;
			}
			PlToSlidingActSklType = 11;
			actionSkillTacklePower = ACTION_LV4;
			break;
		// The holder and enemy tests apply only while the ball is not loose, so a loose ball
		// passes regardless of the recorded team. It requires the traced position to pass the line
		// check and the `AIR_MOVE` flag.
		case 216:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData216 = PlMgrScr.GetBallKickInfo();
			if(pKickData216.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData216.atrbLooseBall==false){
				if(pKickData216.teamNo == PlayerTm && pKickData216.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
				if(pKickData216.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			}
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr216 = PlMgrScr.GetPlBallScr();
			Vector3 pLandPos216 = pBlScr216.GetTracePos();
			if(FieldScr.checkLineSimple(pLandPos216, 0f)==false){
				return -1;
			}
			if(pBlScr216.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.AIR_MOVE)==false){
				return -1;
			}
			PlToSlidingActSklType = 14;
			break;
		// `IsFreeStatus(false)` skips the controlled-player test. A team 0 player must stand at a
		// lower z than the ball, and any other team at a higher z. Example: team 0 with player
		// z=10 and ball z=12 passes, while ball z=10 fails because of the `>=` test. Kickoff and
		// corner kicks are both excluded.
		case 238:
			if (IsFreeStatus(false)==false) {
				return -1;
			}
			BallScript pBlScr238 = PlMgrScr.GetPlBallScr();
			if(PlayerTm == 0){
				if(_transform.position.z>=pBlScr238._transform.position.z){
					return -1;
				}
			}else{
				if(_transform.position.z<=pBlScr238._transform.position.z){
					return -1;
				}
			}
			// The kick info is fetched only after the positional test, which needs only the ball
			// script.
			BallKickInfoData pKickData238 = PlMgrScr.GetBallKickInfo();
			if(pKickData238.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData238.setplayType == SET_KICK_TYPE.CORNER){ return -1; }	// コーナーキック中はスキル発動できない
			if(pKickData238.atrbLooseBall==false){
				if(pKickData238.teamNo == PlayerTm && pKickData238.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
				if(pKickData238.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			}
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			// `CHANCE_KEEPER` must be on for code 15.
			if(pBlScr238.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.CHANCE_KEEPER)==false){
				return -1;
			}
			PlToSlidingActSklType = 15;
			break;
		// Any kick info recorded for the player's own team blocks this skill, whether or not the
		// player is the holder. It sets no holder-based exception for loose balls.
		case 243:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData243 = PlMgrScr.GetBallKickInfo();
			if(pKickData243.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData243.teamNo == PlayerTm){ return -1; } // 自分のボールなら強奪を発動できない
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr243 = PlMgrScr.GetPlBallScr();
			// `STEAL_LOOSE` wins only within an XZ distance of 5 (code 16); otherwise `STEAL_REAL`
			// is tried (code 17). Example: `STEAL_LOOSE` on at distance 6 with `STEAL_REAL` on
			// gives 17, while with `STEAL_REAL` off it gives -1.
			if(pBlScr243.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.STEAL_LOOSE) && ToTBallDistXZ <= 5){
				PlToSlidingActSklType = 16;
			}else if(pBlScr243.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.STEAL_REAL)){
				PlToSlidingActSklType = 17;
			}else{
				return -1;
			}
			actionSkillTacklePower = ACTION_LV4;
			break;
		// Same gating as 216 (loose-ball exception, line check, `AIR_MOVE`), yielding code 18.
		case 251:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData251 = PlMgrScr.GetBallKickInfo();
			if(pKickData251.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData251.atrbLooseBall==false){
				if(pKickData251.teamNo == PlayerTm && pKickData251.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
				if(pKickData251.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			}
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr251 = PlMgrScr.GetPlBallScr();
			Vector3 pLandPos251 = pBlScr251.GetTracePos();
			if(FieldScr.checkLineSimple(pLandPos251, 0f)==false){
				return -1;
			}
			if(pBlScr251.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.AIR_MOVE)==false){
				return -1;
			}
			PlToSlidingActSklType = 18;
			break;
		// There is no holder rejection here. The focus test is applied only when this player is
		// not the recorded holder, so the holder passes even while `OffsideEnable` is on. It
		// requires `STEAL_SIMU`.
		case 253:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData253 = PlMgrScr.GetBallKickInfo();
			if(pKickData253.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData253.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			if(pKickData253.teamNo != PlayerTm || pKickData253.masterPlNo != PlayerNo){ // 所持者はスキルを発動できない
				if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			}
			BallScript pBlScr253 = PlMgrScr.GetPlBallScr();
			if(pBlScr253.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.STEAL_SIMU)==false){
				return -1;
			}
			PlToSlidingActSklType = 19;
			actionSkillTacklePower = ACTION_LV4;
			break;
		// After the shared guards and the line check, `MACH_S_LF` gives code 20 directly.
		// `MACH_CC_LF` gives 20 only when the ball is ahead in z for the player's team (team 0:
		// ball z > player z; others: ball z < player z). All other cases return -1.
		case 254:
			if (IsFreeStatus()==false) {
				return -1;
			}
			BallKickInfoData pKickData254 = PlMgrScr.GetBallKickInfo();
			if(pKickData254.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData254.atrbLooseBall==false){
				if(pKickData254.teamNo == PlayerTm && pKickData254.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
				if(pKickData254.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			}
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr254 = PlMgrScr.GetPlBallScr();
			Vector3 pLandPos254 = pBlScr254.GetTracePos();
			if(FieldScr.checkLineSimple(pLandPos254, 0f)==false){
				return -1;
			}
			if(pBlScr254.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.MACH_S_LF)){
				PlToSlidingActSklType = 20;
			}else if(pBlScr254.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.MACH_CC_LF)){
				if(PlayerTm == 0){
					if(pBlScr254._transform.position.z>_transform.position.z){
						PlToSlidingActSklType = 20;
					}else{
						return -1;
					}
				}else{
					if(pBlScr254._transform.position.z<_transform.position.z){
						PlToSlidingActSklType = 20;
					}else{
						return -1;
					}
				}
			}else{
				return -1;
			}
			break;
		// Skips the controlled-player test. The only ownership rejection is a non-loose ball held
		// by this player; the enemy team is not checked. It requires `FIRE_DEFENSE`.
		case 257:
			if (IsFreeStatus(false)==false) {
				return -1;
			}
			BallKickInfoData pKickData257 = PlMgrScr.GetBallKickInfo();
			if(pKickData257.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData257.atrbLooseBall==false && pKickData257.teamNo == PlayerTm && pKickData257.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			BallScript pBlScr257 = PlMgrScr.GetPlBallScr();
			if(pBlScr257.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.FIRE_DEFENSE)==false){
				return -1;
			}
			PlToSlidingActSklType = 21;
			break;
		// Same position, kickoff, corner and ownership gating as 238, but it requires
		// `WALL_DEFENSE` and yields code 22.
		case 259:
			if (IsFreeStatus(false)==false) {
				return -1;
			}
			BallScript pBlScr259 = PlMgrScr.GetPlBallScr();
			if(PlayerTm == 0){
				if(_transform.position.z>=pBlScr259._transform.position.z){
					return -1;
				}
			}else{
				if(_transform.position.z<=pBlScr259._transform.position.z){
					return -1;
				}
			}
			BallKickInfoData pKickData259 = PlMgrScr.GetBallKickInfo();
			if(pKickData259.setplayType == SET_KICK_TYPE.KICKOFF){ return -1; }	// キックオフ中はスキル発動できない
			if(pKickData259.setplayType == SET_KICK_TYPE.CORNER){ return -1; }	// コーナーキック中はスキル発動できない
			if(pKickData259.atrbLooseBall==false){
				if(pKickData259.teamNo == PlayerTm && pKickData259.masterPlNo == PlayerNo){ return -1; } // 所持者はスキルを発動できない
				if(pKickData259.teamNo == TargetTm){ return -1; } // 敵はスキルを発動できない スライディング中の相手に、スライディングすると偶に所有権が移るため【P0019-231対策】
			}
			if (OffsideEnable) { return -1; }	// フォーカス中はスキル発動できない
			if(pBlScr259.GetBallActStatusFlags().IsOn(BallScript.BALL_STATS.WALL_DEFENSE)==false){
				return -1;
			}
			PlToSlidingActSklType = 22;
			break;
		default:
			return -1;
		}
		return PlToSlidingActSklType;
	}

	/// <summary>
	/// Expects a code produced by `actionSkillExCheck`. The skill data is looked up by
	/// `Param.actionSkill`, so `Param.actionSkillLevel` must be a valid index into
	/// `SubStaminaByLevel`. The stamina cost is recorded before the routine starts, then the voice,
	/// the common invocation, and finally the auto-skill disable with the keep flag.
	/// </summary>
	private void actionSkillExOn(int PlToSlidingActSklType, bool ballKeepEndCk=false) {
		var asData = GameMgrScr.GameMatchModel.actionSkills[Param.actionSkill];
		actionStamina = asData.SubStaminaByLevel[Param.actionSkillLevel];

		// Dispatches to the movement routine matching the code; an unknown code starts nothing but
		// the later steps still run.
		SetPlToSlidingActSklType(PlToSlidingActSklType);

		skillVoiceSet(SKILL_VOICE.vic_name0000, false, 0);
		commoninvocationActionSkill();
		AutoActionSKillDisableOn(ballKeepEndCk);
	}

	/// <summary>
	/// Returns true only in the idle, run, time-wait or control phase. With `isControlCheck` true,
	/// a player whose `PlEnemyFlag` is true must also be the controlled player; players with the
	/// flag false skip that test.
	/// </summary>
	private bool IsFreeStatus(bool isControlCheck = true){
		// 操作中のプレイヤーでなければ移動しない
		if(isControlCheck == true && PlEnemyFlag == true && IsControlPlayer() == false) {
			return false;
		}
		// 移動中状態とコントロール中状態以外なら移動しない
		if( mPhase0 != PlMovePhase.PLM_IDOL &&
			mPhase0 != PlMovePhase.PLM_RUN &&
			mPhase0 != PlMovePhase.PLM_TIME_WAIT &&
			mPhase0 != PlMovePhase.PLM_CONTROL){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Maps codes 0 to 22 to their routines; any other value falls through the switch and does
	/// nothing.
	/// </summary>
	private void SetPlToSlidingActSklType(int PlToSlidingActSklType) {
		switch(PlToSlidingActSklType){
		case 0:		PlToSlidingActSkl();				break;
		case 1: 	PlToSlidingActSklRunSld();			break;
		case 2:		PlToSlidingActSklClrSld();			break;
		case 3:		PlToSlidingActSklAccordionTrap();	break;
		case 4:		PlToSlidingActSklContactDefense();	break;
		case 5:		PlToSlidingActSklDynamoDefense();	break;
		case 6:		PlToSlidingActSklFlashDribble();	break;
		case 7:		PlToSlidingActSklContactDefense2();	break;
		case 8:		PlToExSklPostPlay();				break;
		case 9:		PlToSlidingActSklSlidingTackle();	break;
		case 10:	PlToExSklExquisitePositiion();		break;
		case 11:	PlToSlidingActSklMachDribble();		break;
		case 12:	PlToSlidingActSklBodyBlock();		break;
		case 13:	PlToSlidingActSklToshoDefense();	break;
		case 14:	PlToExSklSushiBomber();				break;
		case 15:	PlToExSklExquisiteSldShoot();		break;
		case 16:	PlToExSklYamaguchiInterceptGrn();	break;
		case 17:	PlToExSklYamaguchiInterceptFly();	break;
		case 18:	PlToExSklStrikerShoot();			break;
		case 19:	PlToSlidingActSklDanganDribble();	break;
		case 20:	PlToExSklShunsokuShoot();			break;
		case 21:	PlToExSklNukemenonaiShoot();		break;
		case 22:	PlToExSklKakeagaruShoot();			break;
		}
	}

	/// <summary>
	/// Returns `Param.actionSkill` for 184 or 252 once the `EX_AUTO` invocation check passes,
	/// otherwise -1. Unlike `actionSkillGKJumpAICheckOn`, it does not invoke the skill itself, so
	/// the caller must.
	/// </summary>
	private int actionSkillGKAICheckOn() {
		// アクションスキルのAI判断　通常のユーザーは発動しない
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.EX_AUTO, false)==false){
			return -1;	// 発動しない
		}

		// 自動発動のチェック
		switch(Param.actionSkill){
		case 184:	// ショート☆自動プレー
		case 252:	// シュート☆自動プレー
			break;
		default:
			return -1;
		}
		return Param.actionSkill;
	}

	/// <summary>
	/// Ids 213 and 263 also need `isGkPunchEnable`. On success the skill is invoked through
	/// `actionSkillGKAIOn` before the id is returned.
	/// </summary>
	private int actionSkillGKJumpAICheckOn() {
		// アクションスキルのAI判断　通常のユーザーは発動しない
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.EX_AUTO, false)==false){
			return -1;	// 発動しない
		}

		switch(Param.actionSkill){
		case 213:	// パンチング☆自動プレー
		case 263:	// ロングキック＜＜「カット＆挙動速度」対策
			if(isGkPunchEnable() == false){
				return -1;
			}
			break;
		default:
			return -1;
		}
		actionSkillGKAIOn();
		return Param.actionSkill;
	}

	/// <summary>
	/// The result is true only when the kick info is not a kickoff and is not recorded for the
	/// player's own team.
	/// </summary>
	private bool isGkPunchEnable() {
		// パンチング使用判定
		BallKickInfoData pKickData = PlMgrScr.GetBallKickInfo();
		if(pKickData.setplayType == SET_KICK_TYPE.KICKOFF){ return false; }	// キックオフ中はスキル発動できない
		if(pKickData.teamNo == PlayerTm && pKickData.masterPlNo == PlayerNo){ return false; } // 所持者はスキルを発動できない
		if(pKickData.teamNo == PlayerTm){ return false; } // 自チームはスキルを発動できない【P0019-333対策】
		return true;
	}

	/// <summary>
	/// Always returns true; it only runs the common invocation.
	/// </summary>
	private bool actionSkillGKAIOn() {
		commoninvocationActionSkill();
		return true;
	}

	/// <summary>
	/// Returns true and moves the player into `PLM_PASS_CUT` when the feint can cut passes, the
	/// last kick came from the other team, no replay is running, it is not a kickoff, and auto
	/// skills are not globally disabled. Any failed test returns false with no state changed.
	/// </summary>
	private bool PerformFeintActionPassCutCheck (FeintSkillModelAbstract.Param feintSkill) {
		// パスカットに割れないフェイントスキルならば無視
		if (feintSkill.IsPassCut != 1) {
			return false;
		}

		// パスのチームが自チームならば無視
		if (PlMgrScr.GetLastBallKickTeam () == PlayerTm) {
			return false;
		}
		
		// リプレイ中は使用不可
		if (GameMgrScr.IsMtcInReplay ()) {
			return false;
		}

		BallKickInfoData pKickData = PlMgrScr.GetBallKickInfo();
		// キックオフ中は使用不可
		if(pKickData.setplayType == SET_KICK_TYPE.KICKOFF){
			return false;
		}

		// 全アクションスキルが発動不可ならば無視
		if (PlMgrScr.allAutoActionSKillDisable == true) {
			return false;
		}
		
		// アクションスキルのパラメータを渡す
		actionPassCutPower = feintSkill.ActionPassCutPower;

		// コール対象になるようにモードを変更する
		PlSetPhase( PlMovePhase.PLM_PASS_CUT, 0, 0 );	// PLM_PASS_CUT
		// The voice and the common invocation follow the phase change, so the player is already in
		// the pass-cut phase when they run.
		skillVoiceSet(SKILL_VOICE.vic_defense0001, false, 0);
		
		commoninvocationActionSkill();

		return true;
	}

	/// <summary>
	/// Only the goalkeeper (`PlayerNo` 0) holding the ball qualifies, and either the `GK_KICK` or
	/// the `GK_THROW` invocation check may pass. Every listed id gives `K_NONE`. On success the
	/// keeper turns toward `dirXZNml` and is set up with `PLM_PASS_KICK`; unlisted ids return false
	/// with nothing changed.
	/// </summary>
	private bool actionSkillGKKickCheck(Vector3 dirXZNml, float flagDst) {
		bool result = false;
		KICKID wKickId = KICKID.K_NONE;

		// GKのキック・投げ上げモーション系のキャンセル処理

		// ゴールキーパー以外は以降の処理を行わない
		if(PlayerNo != 0){
			return false;
		}

		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.GK_KICK, false)==false && ActionSkillInvocationCheck(ACT_SKILL_TYPE.GK_THROW, false)==false){
			return false;
		}

		// GK手にボールがない場合
		if(GKHandBall==false){
			return false;
		}

		switch(Param.actionSkill){
		case 95:		// ハワイアンマーチ
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 96:		// ダンシング☆サイド
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 97:		// ターン＆チェック
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 98:		// リフレクタ
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 99:		// GKフルベット
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 100:	// スピードstreet
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 101:	// リワインド☆Backamove
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 102:	// つらら踊り
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 209:	// GKフルベット改
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 212:	// リフレクタ改
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 248:	// つらら踊り改
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		}
		if(result){
			// The turn comes before the kick parameters so the kick starts from the new facing.
			DirRotByNmlVec(dirXZNml, 0.7f);
			tKickId = wKickId;
			KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_PASS_KICK, false, true, Param.actionSkill, Param.actionSkillLevel, true);
			commoninvocationActionSkill();
		}
		return result;
	}
	// GKの飛び出し
	private bool actionSkillJumpOutCheck() {
		bool result = false;
		
		// ゴールキーパー以外は以降の処理を行わない
		if(PlayerNo != 0){
			return false;
		}

		if(actionSkillInvocation==false){
			return false;
		}

		switch(Param.actionSkill){
		case 103:		// クールダイブ
			result = true;
			actionSkillGKRobRate = 0.7f;
			break;
		case 104:		// ファイアースロー
			result = true;
			actionSkillGKRobRate = 0.75f;
			break;
		case 105:		// スローイング☆ライン
			result = true;
			actionSkillGKRobRate = 0.8f;
			break;
		case 106:		// ロケットジャンプ
			result = true;
			actionSkillGKRobRate = 0.95f;
			break;
		}
		if(result){
			commoninvocationActionSkill();
		}
		return result;
	}
	// GKのジャンプキャッチ
	private bool actionSkillGkJumpCheck() {
		bool result = false;
		
		// ゴールキーパー以外は以降の処理を行わない
		if(PlayerNo != 0){
			return false;
		}
		
		if(mPhase0 != PlMovePhase.PLM_GK_JUMP_L && mPhase0 != PlMovePhase.PLM_GK_JUMP_R){
			return false;
		}
		
		if(actionSkillInvocation==false){
			return false;
		}

		switch(Param.actionSkill){
		case 107:		// ミッドレンジキャッチ
			result = true;
			actionGkCatchPower = 1.05f;
			break;
		case 108:		// スーパークロスハイン
			result = true;
			actionGkCatchPower = 1.1f;
			break;
		case 109:		// ジャンピング☆ミット
			result = true;
			actionGkCatchPower = 1.15f;
			break;
		case 110:		// 友情出演
			result = true;
			actionGkCatchPower = 1.2f;
			break;
		}
		if(result){
			commoninvocationActionSkill();
		}
		return result;
	}

	// FKTAPの反射・流しモーション系のキャンセル処理
	// （シュートスキル有効）
	private bool actionSkillFKTapCheck2(bool isInvCheck = true) {
		bool result = false;
		
		// アクションスキルが発動可能な状態であるかチェック
		if(isInvCheck==false || ActionSkillInvocationCheck(ACT_SKILL_TYPE.FK, false)){
			switch(Param.actionSkill){
			case 111: 	// ヘッシュルーア跳躍弾
			case 112:	// メトロが閉まるぜ
			case 113:  	// エレガントミドル
			case 115:	// ファスト☆inソード
			case 307:	// FK「跳躍弾」つづき
			case 308:	// FK「メトロが閉まるぜ つづき」
			case 309:	// FK「文字化けシュート（表裏）」
			case 310:	// FK「文字化けシュート（縦横）」	
			case 311:	// FK「エレod」
			case 155:	// キック&ダッシュ	【REQ0002-81 追加キャラ対応】
			case 175:	// ルネッサンス	【REQ0002-81 追加キャラ対応】
			case 183:	// ウイングカーブ☆キック	【REQ0002-81 追加キャラ対応】
			case 245:	// オーバーラップ☆逆	【REQ0002-81 追加キャラ対応】
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Every listed id follows one rule: `isXYTap` selects `K_DATA`, otherwise `K_NONE`. The kick
	/// is set up with `PLM_INVALID` and then invoked.
	/// </summary>
	private bool actionSkillFKTapCheck(Vector3 dirXZNml, float flagDst, bool isXYTap) {
		bool result = false;
		KICKID wKickId = KICKID.K_NONE;
		
		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.FK, false)==false){
			return false;
		}

		switch(Param.actionSkill){
		case 111:		// 跳躍弾
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 112:		// メトロが閉まるぜ
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 113:		// エレガントミドル改
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 115:		// ファスト☆inソード
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 155:		// キック＆ダッシュ
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 175:		// ルネッサンス
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 183:		// ウイングカーブ☆キック
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 245:		// オーバーラップ☆逆
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 307:		// FK「跳躍弾」つづき
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 308:		// FK「メトロが閉まるぜ つづき」
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 309:		// FK「文字化けシュート（表裏）」
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 310:		// FK「文字化けシュート（縦横）」	
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 311:		// FK「おれってエレガント」
			result = true;
			if(isXYTap){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		}
		if(result){
			tKickId = wKickId;
			KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_INVALID, false, false, Param.actionSkill, Param.actionSkillLevel, true);
			commoninvocationActionSkill();
		}
		return result;
	}
	
	/// <summary>
	/// フリーキック・テクニック発動キー取得
	/// </summary>
	private KICKID GetKickIdSpecialFk() {
		KICKID kickID = KICKID.K_NONE;

		switch(Param.actionSkill){
		case 115:		// ファスト☆inソード
			kickID = KICKID.K_DATA;
			break;
		case 155:		//キック＆ダッシュ
			kickID = KICKID.K_DATA;
			break;
		case 175:		//ルネッサンス
			kickID = KICKID.K_DATA;
			break;
		case 183:		//ウイングカーブ☆キック
			kickID = KICKID.K_DATA;
			break;
		}
		return kickID;
	}

	/// <summary>
	/// フリーキックで、アクションスキルが発生するか
	/// </summary>
	/// <returns>アクションスキルの種類（AC_TYPE.aT00（TAP操作））</returns>
	/// <param name="teamNo">チーム番号</param>
	/// <param name="plNo">プレイヤー番号</param>
	public int actionSkillFKCheck2(int teamNo, int plNo, Vector3 ballPos) {
		int resultFKtype = -1;
		specialFKFlag = false;

		// 誰のアクションスキルを見るか
		PlayerScript pPl = PlMgrScr.GetPlayerScr(teamNo, plNo);
		if(pPl == null){
			return -1;	// そんな選手は居ない
		}

		// プレイヤーが使用できるアクションスキルの制限
		if( actionSkillFreeKickSet() == false ){
			return -1;
		}

		// スタミナが足りているか
		if(GameMgrScr.IsMtcInReplay() == false){
			var asData = GameMgrScr.GameMatchModel.actionSkills[pPl.Param.actionSkill];
			float needStamina = asData.SubStaminaByLevel[pPl.Param.actionSkillLevel];
			if(pPl.mStamina.CurrStamina < needStamina){
				return -1;	// スタミナ足りない
			}
		}

		var playAsParam = GetASParam(-1);
		bool isPlayFK = false;
		if(playAsParam != null){
			isPlayFK = ActionSkillTypeCheck(playAsParam.SkillType, ACT_SKILL_TYPE.FK);
		}
		if(isPlayFK == false){
			return -1;	// そのアクションスキルはFKで使用できない
		}

		if(playAsParam == null) {
			return -1;
		}


		// `BallGridArea` is a 25-bit mask over a 5x5 grid, where bit `y*5+x` fills
		// `ballPosArr[x,y]`. Example: `BallGridArea` 32 has only bit 5 set, which lands at `yLoop`
		// 1, `xLoop` 0, so only cell [0,1] allows the kick. The ball grid x and z must lie in 0 to
		// 4.
		var ballGrid = mOwnTmBallGrid;
		var ballPosArr = new int[5, 5];
		int tBallGridArea = playAsParam.BallGridArea;
		for( int yLoop = 0; yLoop < 5; yLoop++) {
			for( int xLoop = 0; xLoop < 5; xLoop++) {
				ballPosArr[xLoop, yLoop] = tBallGridArea % 2;
				tBallGridArea /= 2;
			}
		}
		// A cleared bit for the ball's current cell means the skill cannot be used from here.
		if (ballPosArr[ballGrid.x, ballGrid.z] == 0) {
			return -1;
		}
		// AcTypeGroupの確認
		switch(pPl.Param.actionSkill){
		// 特殊フリーキック系
		case 114:	// モーターフリー☆キック
			resultFKtype = 1;
			break;
		// These ids give type 2 and also set `specialFKFlag` and `sweatOutDisable`;
		// `sweatOutDisable` is not cleared anywhere in this method.
		case 115:	// ファスト☆inソード

		case 155:	// キック&ダッシュ	【REQ0002-81 追加キャラ対応】
		case 175:	// ルネッサンス	【REQ0002-81 追加キャラ対応】
		case 183:	// ウイングカーブ☆キック	【REQ0002-81 追加キャラ対応】

			resultFKtype = 2;
			specialFKFlag = true;

			sweatOutDisable = true;

			break;
		// 間接フリーキック系
		case 116:	// ファスティント☆レイダイン
			resultFKtype = 0;
			break;
		case 117:	//	跳躍弾
			resultFKtype = 0;
			break;
		case 118:	// ヘッシュルーア転がし弾
			resultFKtype = 0;
			break;
		case 119:	// 正義のカーブ？
			resultFKtype = 1;
			break;
		case 120:	// VIPアタック
			resultFKtype = 1;
			break;
		case 187:  	// ◯◯◯◯
			resultFKtype = 1;
			break;
		}
		// An id that passes every gate but has no case here (for example 237) still returns -1.
		return resultFKtype;
	}
	// アクションスキルのFKがタッチ操作で実行できるかの判定
	private bool actionSkillFKCheck(Vector3 dirXZNml, bool contrast0) {
		bool result = false;
		KICKID wKickId = KICKID.K_NONE;

		BallScript pBlScr = PlMgrScr.GetPlBallScr();
		if(FieldScr.IsShootReady(PlayerTm, pBlScr._transform.position, dirXZNml, 60.0f) == false) {
			return false;
		}

		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.FK, false)==false){
			return false;
		}

		switch(Param.actionSkill){
		case 114:	// モーターフリー☆キック
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 116:	// ファスティント☆レイダイン
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 117:	//	跳躍弾
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 118:	// ヘッシュルーア転がし弾
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		// センタリング用特殊アクションスキル
		case 119:	// 正義のカーブ？
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 120:	// VIPアタック
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		case 187:
			result = true;
			if(contrast0){
				wKickId = KICKID.K_DATA;
			}else{
				wKickId = KICKID.K_NONE;
			}
			break;
		case 237:	// トーキョー☆影丸！
			result = true;
			wKickId = KICKID.K_NONE;
			break;
		}
		if(result){
			tKickId = wKickId;
			KickParamSetActSkl(dirXZNml, -1, PlMovePhase.PLM_INVALID, false, false, Param.actionSkill, Param.actionSkillLevel, true);
			commoninvocationActionSkill();
		}
		return result;
	}
	// コーナーのタッチ操作発動チェック
	private bool actionSkillCornerTapCheck2() {
		bool result = false;
		
		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.CK, false)){
			switch(Param.actionSkill){
			case 121:	// 回転力
				result = true;
				break;
			case 122:	// すごい回転力
				result = true;
				break;
			case 123:	// マッハ回転力
				result = true;
				break;
			case 314:	// 回転力 新コーナー（精密）
				result = true;
				break;
			case 315:	// 回転力 新コーナー（反発）
				result = true;
				break;
			case 316:	// 回転力 新コーナー（高精密）
				result = true;
				break;
			}
		}
		return result;
	}
	// タッチ操作のコーナー発動
	private bool actionSkillCornerTapCheck(Vector3 dirXZNml, out KICKID kickID) {
		bool result = false;
		kickID = KICKID.K_NONE;
		
		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.CK, false)==false){
			return false;
		}
		switch(Param.actionSkill){
		case 121:	// 回転力
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 122:	// すごい回転力
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 123:	// マッハ回転力
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 314:	// 回転力 新コーナー（精密）
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 315:	// 回転力 新コーナー（反発）
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 316:	// 回転力 新コーナー（高精密）
			result = true;
			kickID = KICKID.K_NONE;
			break;
		}
		return result;
	}
	// タッチ操作のコーナー発動
	private void actionSkillCornerTapOn(KICKID kickID, Vector3 dirXZNml, float flagDst) {
		// タッチ操作はキック方向に向かないのでここで向かせる
		DirRotByNmlVec(dirXZNml, 0.7f);
		
		// The kick id is stored before `KickParamSetActSkl`, and the common invocation runs last,
		// as in the other launch paths.
		tKickId = kickID;
		KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_INVALID, false, true, Param.actionSkill, Param.actionSkillLevel, true);
		commoninvocationActionSkill();
	}
	// コーナーのタッチ発動判定
	private bool actionSkillCornerCheck(bool contrast0, out KICKID kickID) {
		bool result = false;
		kickID = KICKID.K_NONE;
		float addDistance = 0;
		
		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.CK, false)==false){
			return false;
		}
		
		switch(Param.actionSkill){
		case 124:	// 反転シューター
			result = true;
			kickID = KICKID.K_NONE;
			break;
		case 125:	// いらんカーブ
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		case 126:	// 捻りカーブ
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		case 127:	// 他所の角度
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		case 128:	// Kick△Curve
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		case 269:	// カーブキック
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;

		case 312:	// 他所の角度 新コーナー（精密）
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		case 313:	// Kick△Curve 新コーナー（反発）
			if(PlayerTm == 0 && PlEnemyFlag == true){
				if(contrast0 == false){
					result = true;
					kickID = KICKID.K_NONE;
				}
			}else{
				result = true;
				kickID = KICKID.K_NONE;
			}
			break;
		}
		return result;
	}
	// コーナーがタッチ操作で発動された時の、方向修正
	private void actionSkillCornerOn(KICKID kickID, Vector3 dirXZNml, float flagDst) {
		// 発動スキル部分でいじるのは倫理的に問題があるので、入力文に入ってくる前にdirXZNmlをいじる
		if(Param.actionSkill == 124){	// 反転シューター
			// Rotates the direction about Y by -23 degrees for `dominantFoot` 1 and by +23 for any
			// other value. Example: `dirXZNml` (0,0,1) turned +23 becomes about (0.39,0,0.92)
			// after normalizing.
			float addYRot = 0.0f;
			switch(Param.dominantFoot){
			case 1:
				addYRot = -23.0f;
				break;
			case 2:
				addYRot = 23f;
				break;
			default:
				addYRot = 23f;
				break;
			}
			dirXZNml = (Quaternion.Euler(0, addYRot, 0)* dirXZNml).normalized;
		}
		// Other ids pass the direction through unchanged.
		tKickId = kickID;
		KickParamSetActSkl(dirXZNml, flagDst, PlMovePhase.PLM_INVALID, false, true, Param.actionSkill, Param.actionSkillLevel, true);
		commoninvocationActionSkill();
	}
	// PKのタッチ操作のキャンセル処理
	private bool actionSkillPKTapCheck2() {
		bool result = false;

		// アクションスキルが発動可能な状態であるかチェック
		if(ActionSkillInvocationCheck(ACT_SKILL_TYPE.PK, false)){
			switch(Param.actionSkill){
			case 129:	// じゅーしーカーブ
				result = true;
				break;
			case 130:	// でざーとかーぶ
				result = true;
				break;
			case 131:	// ゆるっとシュート
				result = true;
				break;
			case 320:	// じゅーしーカーブ 新PK（高弾道）
				result = true;
				break;
			case 321:	// でざーとかーぶ 新PK（低弾道）
				result = true;
				break;
			case 322:	// ゆるっとシュート 新PK（川の字）
				result = true;
				break;
			}
		}
		return result;
	}
}
