/*
 * Adds end-condition checks for timed passive actions, rarity-based interval resets, passive-skill
 * activation checks gated on master data, and the per-frame damage and extra-skill handlers to the
 * player behaviour. The end checks each OR independent conditions into one flag, and the run and
 * chase checks share passiveRunEndCheck. Ph0_Damage and the extra-skill sub-handlers step through
 * mPhase1 with mTimer1 as a countdown, and each sequence leaves through PlSetPhase with PLM_WAIT.
 * PlToDamage clears the damage-direction flag, so PlToDmgDirSet must be called after it for the
 * facing to be applied on the first damage step.
 */
using UnityEngine;
using System;
using Soccer.Common;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour
{
	// ====================================================================================================
	private bool passiveDribbleEndCheck(int No)
	{
		// True once this player no longer keeps the ball or the timer of slot No has dropped below
		// zero; every test only sets the flag, so all of them are evaluated before returning.
		bool brRet = false;

		if ( IsBallKeep() == false ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passiveJpDriEndCheck(int No)
	{
		bool brRet = false;

		if ( IsBallKeep() == false ) {
			brRet = true;
		}
		// A passiveJpDriCount of -1 is an extra stop signal on top of the plain dribble
		// conditions.
		if ( passiveJpDriCount == -1 ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passivePlHaveTargetRunEndCheck(int No)
	{
		bool brRet = false;

		// Player-side target run: stops when TargetTm is the offence team, on offside, when
		// RankTBallDistXZ is 0, when the shared run check fires, or when the slot timer is below
		// zero.
		if ( PlMgrScr.GetOffenceTeamNo() == TargetTm ) {
			brRet = true;
		}
		if( plOffsideCheck() ) {
			brRet = true;
		}
		if ( RankTBallDistXZ == 0 ) {
			brRet = true;
		}
		if ( passiveRunEndCheck() ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passiveEmHaveTargetRunEndCheck(int No)
	{
		bool brRet = false;

		// Same conditions as the player-side run, except the run stops when this player's own
		// team, PlayerTm, is on offence.
		if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			brRet = true;
		}
		if( plOffsideCheck() ) {
			brRet = true;
		}
		if ( RankTBallDistXZ == 0 ) {
			brRet = true;
		}
		if ( passiveRunEndCheck() ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passiveBallChaseEndCheck(int No)
	{
		bool brRet = false;

		// Matches the enemy-side target run without the RankTBallDistXZ test.
		if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			brRet = true;
		}
		if( plOffsideCheck() ) {
			brRet = true;
		}
		if ( passiveRunEndCheck() ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passiveGKBallChaseEndCheck(int No)
	{
		bool brRet = false;

		if ( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			brRet = true;
		}
		// The keeper variant also stops as soon as PlMgrScr reports any player keeping the ball.
		if ( PlMgrScr.IsBallKeepPlayer() ) {
			brRet = true;
		}
		if( plOffsideCheck() ) {
			brRet = true;
		}
		if ( passiveRunEndCheck() ) {
			brRet = true;
		}
		if ( passiveTimer[No] < 0.0f ) {
			brRet = true;
		}

		return brRet;
	}
	private bool passiveRunEndCheck()
	{
		bool brRet = false;

		// Shared by the run and chase end checks: true while this player keeps the ball.
		if ( IsBallKeep() == true ) {
			brRet = true;
		}
		// When either team's keeper holds the ball during a match game, the end only fires if the
		// TargetTm slot-0 player is flagged in either penalty area.
		if ( PlMgrScr.IsKeeperKeepBall( PlayerTm ) == true || PlMgrScr.IsKeeperKeepBall( TargetTm ) == true ) {
			if ( GameMgrScr.IsMatchGame() == true ) {
				var scrK = PlMgrScr.GetPlayerScr( TargetTm, 0 );
				if ( scrK.isOppPnArea == true || scrK.isOwnPnArea == true ) {
					brRet = true;
				}
			}
		}

		return brRet;
	}
	private void passiveRunFinish()
	{
		// Only a player still in PLM_RUN is moved to a timed wait and has its AI command ended;
		// any other phase is left untouched.
		if( mPhase0 == PlMovePhase.PLM_RUN) {
			PlSetPhase( PlMovePhase.PLM_TIME_WAIT, 0, 0 );
			AICommanderEnd();
		}
	}
	private void passiveIntervalTimeSet(int No)
	{
		// Resets the slot timer and keeps the longest passiveNowTimer seen so far in
		// passiveMaxTimer.
		passiveTimer[No] = 0.0f;
		if( passiveMaxTimer[No] < passiveNowTimer[No] ) {
			passiveMaxTimer[No] = passiveNowTimer[No];
		}

		// Rarity 0 and 1 use PASSIVE_INTERVAL1, 2 gives 3.0, 3 gives 2.5, and 4 to 6 give 2.0; any
		// other rarity leaves passiveInterval[No] as it was.
		switch (Param.rarity) {
		case 0: passiveInterval[No] = PASSIVE_INTERVAL1; break;
		case 1: passiveInterval[No] = PASSIVE_INTERVAL1; break;
		case 2: passiveInterval[No] = 3.0f; break;
		case 3: passiveInterval[No] = 2.5f; break;
		case 4: passiveInterval[No] = 2.0f; break;
		case 5: passiveInterval[No] = 2.0f; break;
		case 6: passiveInterval[No] = 2.0f; break;
		};
	}
	// ====================================================================================================
	private void passiveIntervalTimeSet2(int No)
	{
		passiveTimer[No] = 0.0f;
		if( passiveMaxTimer[No] < passiveNowTimer[No] ) {
			passiveMaxTimer[No] = passiveNowTimer[No];
		}

		// 試合中発動をスルーするための設定
		switch (Param.rarity) {
		// Rarities 0 to 6 all get 100.0; a rarity outside that range keeps the previous interval.
		case 0: passiveInterval[No] = 100.0f; break;
		case 1: passiveInterval[No] = 100.0f; break;
		case 2: passiveInterval[No] = 100.0f; break;
		case 3: passiveInterval[No] = 100.0f; break;
		case 4: passiveInterval[No] = 100.0f; break;
		case 5: passiveInterval[No] = 100.0f; break;
		case 6: passiveInterval[No] = 100.0f; break;
			
		};
	}

	/***********************************************************************/
	// ここから先は、マスタ参照必須のパッシブスキル発動チェック処理   ---ここから---
	// 先ずは「ハットトリック」スキル発動処理（強化型専用処理）
	public bool passiveCkAtkEntry()
	{
		// Stops scanning at the first skill ID from 211 to 214, so passive_id holds that ID for
		// the master lookup; with no match the method returns false before the lookup.
		int passive_id = 0;
		bool hasSkill = false;

		for(int i=0; i<Param.passiveSkill.Length; i++)
		{
			passive_id = Param.passiveSkill[i];
			switch (passive_id) {
			case 211:
			case 212:
			case 213:
			case 214:

				hasSkill = true; //該当スキル(パッシブスキルID211 〜 214)持ち選手である
				break;
			}

			if( hasSkill == true )
			{
				break;
			}
		}

		if( hasSkill == false ) //強化型の「ハットトリック」２指定パッシブスキルを一つも持っていないので、このスキルは発動しない
		{
			return false;
		}

		// A missing master record means no activation, as does a failed skillOnCheck.
		Soccer.Common.PassiveSkillModel.Param param = GameMgrScr.PassiveSkills.GetValueOrNull( passive_id );
		if(param == null)
		{
			return false;
		}

		if( skillOnCheck( param ) == false ) //このままだと発動しない
		{
			return false;
		}

		//今回、ハットトリックスキルが発動した
		return true;
	}


	// 9.4. パッシブスキル「ビデオ判定」の発動チェック
	public bool passivePkMaster()
	{
		// Same scan as passiveCkAtkEntry for IDs 223 to 226, with the matching slot index also
		// stored in PlPkPsvSklIndex.
		int passive_id = 0;
		bool hasSkill = false;

		for(int i=0; i<Param.passiveSkill.Length; i++)
		{
			passive_id = Param.passiveSkill[i];
			switch (passive_id) {
			case 223:
			case 224:
			case 225:
			case 226:
				// PlPkPsvSklIndex is written only on a match, so when nothing matches it keeps its
				// earlier value.
				PlPkPsvSklIndex = i;
				hasSkill = true; //該当スキル(パッシブスキルID223 〜 226)持ち選手である
				break;
			}

			if( hasSkill == true )
			{
				break;
			}
		}

		if( hasSkill == false ) //ビデオ判定スキルを一つも持っていないので、このスキルは発動しない
		{
			return false;
		}

		Soccer.Common.PassiveSkillModel.Param param = GameMgrScr.PassiveSkills.GetValueOrNull( passive_id );
		if(param == null)
		{
			return false;
		}

		if( skillOnCheck( param ) == false ) //このままだと発動しない
		{
			return false;
		}

		//今回、ビデオ判定スキルが発動した
		return true;
	}

	public bool skillOnCheck(Soccer.Common.PassiveSkillModel.Param passiveSkill)
	{
		// Unpacks every condition field of the master record into the long overload in its
		// parameter order; both callers above null-check the record first.
		return skillOnCheck( passiveSkill.PlayerTeamId, passiveSkill.EnemyTeamId, passiveSkill.PlAffiliation, passiveSkill.PointDifference, passiveSkill.TimeZone, passiveSkill.FormCenter, passiveSkill.SetPlay, passiveSkill.GameScene, passiveSkill.PlayerSupervisionOrderId, passiveSkill.EnemySupervisionOrderId, passiveSkill.BallPossession, passiveSkill.BallHigh, passiveSkill.BallDistOrMore, passiveSkill.BallDistLessThan, passiveSkill.BallGridArea, passiveSkill.PositionSetting, passiveSkill.StaminaPercentOrMore, passiveSkill.StaminaPercentLessThan, passiveSkill.StaminaOrMore, passiveSkill.StaminaLessThan, passiveSkill.TensionOrMore, passiveSkill.TensionLessThan, passiveSkill.PlayerGridArea, passiveSkill.PlayingTime, passiveSkill.TargetType, passiveSkill.TargetFrendly, passiveSkill.TargetDistOrMore, passiveSkill.TargetDistLessThan, passiveSkill.TargetAction, passiveSkill.TargetGridArea );
	}

	public void PassivePassKickON( Vector3 dirNml, int contrastVal = -1 )
	{
		// contrastVal 0 forces false, 1 forces true, and any other value leaves true unless the
		// random draw passes and the point ahead is a profitable area.
		bool contrast = true;	// ゴロパス

		// contrastVal 0:必ず一定の割合でロング pass 1:必ず一定の割合でゴロ pass
		if( contrastVal == 0 ) {
			contrast = false;
		}
		else if( contrastVal == 1 ) {
			contrast = true;
		}
		else {
			// 自分の先方にプレー可能なエリアがある場合は、ゴロパス
			if( CheckPassiveGrounderPassEnable( dirNml, 0.5f ) ) {
				contrast = false;
			}
		}

		PassKickON( dirNml, contrast );
	}

	private bool CheckPassiveGrounderPassEnable( Vector3 dirXZNml, float rand = 1.0f, float distance = 10.0f )
	{
		bool brRet = false;

		// A rand of exactly 1.0 skips the draw; otherwise Random.Range(0,1) < rand decides, so 0.5
		// lets about half the calls through and 0 lets none through.
		if( rand == 1.0f || UnityEngine.Random.Range( 0.0f, 1.0f ) < rand ) {

			// Samples a point distance units along dirXZNml from the player, e.g. player at
			// (0,0,0), direction (0,0,1) and distance 10 gives (0,0,10); the direction is not
			// renormalised here.
			Vector3 pos = _transform.position + dirXZNml * distance;
			brRet = PlMgrScr.distribution.IsProfitableArea( pos );
		}

		return brRet;
	}
	/*** ここから先は、マスタ参照必須のパッシブスキル発動チェック処理   ---ここまで--- ***/

	private void Ph0_Damage()
	{
		// NONE leaves the player in the damage phase with no animation or timer change.
		switch( PlDmgType ) {
		case PL_DMG_TYPE.NONE:
			break;
		case PL_DMG_TYPE.BUTTOBI:
		case PL_DMG_TYPE.YOROMEKI:
		case PL_DMG_TYPE.SLD_KOKE:
		case PL_DMG_TYPE.SORIKAERI:
			// These four reactions use two steps: step 0 starts the animation and applies any
			// pending facing, and step 1 waits for the motion to finish, undoes a feint hit, then
			// returns to wait.
			switch( mPhase1 ) {
			case 0:
				mPhase1++;
				switch( PlDmgType ) {
				case PL_DMG_TYPE.BUTTOBI: SetAnimNo( ChrAnimNo.PlDown, 1.0f ); break;
				case PL_DMG_TYPE.YOROMEKI: SetAnimNo( ChrAnimNo.Pla0301, 1.0f ); break;
				case PL_DMG_TYPE.SLD_KOKE: SetAnimNo( ChrAnimNo.PlSlidingL, 1.0f ); break;
				case PL_DMG_TYPE.SORIKAERI: SetAnimNo( ChrAnimNo.PlTrapC, 1.0f ); break;
				};
				// The flag is cleared after the turn so the facing is applied once, not on every
				// frame.
				if( PlDmgDirFlag ) {
					PlDmgDirFlag = false;
					DirRotByNmlVec( PlDmdDirNmlVec );
				}
				break;
			case 1:
				if( IsMotionEnd() ) {
					if( feintDamageFlag ) {
						feintDamageFlag = false;
						feintColReset();
					}
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				break;
			}
			break;
		// 後ろにズレる系モーションはこちら
		case PL_DMG_TYPE.L_BUTTOBI:
			switch( mPhase1 ) {
			case 0:
				mPhase1++;
				// mVec2 comes from the rotation before the damage-direction turn below; at 3 units
				// per second for 0.4995 s the player slides about 1.5 units along that vector.
				mVec2 = _transform.rotation * (new Vector3( 0, 0, 3.0f ));
				mTimer0 = 0.4995f;
				SetAnimNo( ChrAnimNo.PlDown, 1.0f );
				if( PlDmgDirFlag ) {
					PlDmgDirFlag = false;
					DirRotByNmlVec( PlDmdDirNmlVec );
				}
				break;
			case 1:
				// The frame on which the timer runs out advances to step 2 without moving the
				// player.
				mTimer0 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( mTimer0 < 0 ) {
					mPhase1++;
				}
				else {
					Vector3 pos = _transform.position;
					pos += mVec2 * Singleton<TimeManager>.I.DeltaTime3D;
					_transform.position = pos;
				}
				break;
			case 2:
				if( IsMotionEnd() ) {
					if( feintDamageFlag ) {
						feintDamageFlag = false;
						feintColReset();
					}
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				break;
			}
			break;
		case PL_DMG_TYPE.MISS_STEP_L:
		case PL_DMG_TYPE.MISS_STEP_R:
			switch( mPhase1 ) {
			case 0:
				mPhase1++;
				// The 0.957 s cap ends step 1 even if the keeper motion has not finished;
				// whichever comes first wins.
				mTimer1 = 0.957f;
				switch( PlDmgType ) {
				case PL_DMG_TYPE.MISS_STEP_L: SetAnimNo( ChrAnimNo.Gka0410, 1.0f ); break;
				case PL_DMG_TYPE.MISS_STEP_R: SetAnimNo( ChrAnimNo.Gka0411, 1.0f ); break;
				};
				if( PlDmgDirFlag ) {
					PlDmgDirFlag = false;
					DirRotByNmlVec( PlDmdDirNmlVec );
				}
				break;
			case 1:
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( IsMotionEnd()
					|| mTimer1 < 0.0f
				) {
					if( feintDamageFlag ) {
						feintDamageFlag = false;
						feintColReset();
					}
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				break;
			}
			break;
		// フィールドプレイヤー用
		case PL_DMG_TYPE.FP_MISS_STEP_L:
		case PL_DMG_TYPE.FP_MISS_STEP_R:
			switch( mPhase1 ) {
			case 0:
				mPhase1++;
				// Field-player version of the miss-step reaction, with the same 0.957 s cap and
				// its own animations.
				mTimer1 = 0.957f;
				switch( PlDmgType ) {
				case PL_DMG_TYPE.FP_MISS_STEP_L: SetAnimNo( ChrAnimNo.Pla0302, 1.0f ); break;
				case PL_DMG_TYPE.FP_MISS_STEP_R: SetAnimNo( ChrAnimNo.Pla0303, 1.0f ); break;
				};
				if( PlDmgDirFlag ) {
					PlDmgDirFlag = false;
					DirRotByNmlVec( PlDmdDirNmlVec );
				}
				break;
			case 1:
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( IsMotionEnd()
					|| mTimer1 < 0.0f
				) {
					if( feintDamageFlag ) {
						feintDamageFlag = false;
						feintColReset();
					}
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				break;
			}
			break;
		}
	}

	public void PlToDamage( PL_DMG_TYPE dmgType )
	{
		// The direction flag is cleared here, so a facing set before this call is lost.
		PlDmgType = dmgType;
		PlDmgDirFlag = false;
		PlSetPhase( PlMovePhase.PLM_DAMAGE );

		// 2018/07/24 強制アクションスキルの場合の処理
		if( IsActSklDemoOn ) {
			// A running forced action-skill demo for this team is switched off when the player is
			// hit.
			GameMgrScr.ActSklActOFF( PlayerTm );
			IsActSklDemoOn = false;
		}
	}

	public void PlToDmgDirSet( Vector3 dirXZNml )
	{
		// Stored facing is read and consumed on the first step of Ph0_Damage.
		PlDmgDirFlag = true;
		PlDmdDirNmlVec = dirXZNml;
	}

	private void Ph0_ExtraSkill()
	{
		// Each extra-skill type has its own phase handler; types not listed fall through to the
		// movement call below alone.
		switch( PlExSkillType ) {
		case PL_EX_SKILL_TYPE.POST_PLAY:	Ph0_ExtraSkill_Sub_PostPlay();	break;	// 棒立ちストライカー
		case PL_EX_SKILL_TYPE.EXQUISITE_POSITION:	Ph0_ExtraSkill_Sub_ExquisitePositiion();	break;
		case PL_EX_SKILL_TYPE.SUSHI_BOMBER:	Ph0_ExtraSkill_Sub_SushiBomber();	break;
		case PL_EX_SKILL_TYPE.EXQUISITE_SLD_SHOOT:	Ph0_ExtraSkill_Sub_ExquisiteSldShoot();	break;
		case PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_GRN:	Ph0_ExtraSkill_Sub_YamaguchiInterceptGrn();	break;
		case PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_FLY:	Ph0_ExtraSkill_Sub_YamaguchiInterceptFly();	break;
		case PL_EX_SKILL_TYPE.ONETWO_PASS_RCV:	Ph0_ExtraSkill_Sub_OneTwoRev();	break;
		case PL_EX_SKILL_TYPE.STRIKER_SHOOT:	Ph0_ExtraSkill_Sub_StrikerShoot();	break;
		case PL_EX_SKILL_TYPE.SHUNSOKU_SHOOT:	Ph0_ExtraSkill_Sub_VGoalShoot();	break;
		case PL_EX_SKILL_TYPE.NUKEMENONAI_SHOOT:	Ph0_ExtraSkill_Sub_NukemenonaiBomber();	break;
		case PL_EX_SKILL_TYPE.KAKEAGARU_SHOOT:	Ph0_ExtraSkill_Sub_KakeagaruShoot();	break;
		};

		// Runs every frame after the sub-handler with a zero vector and -1.0, regardless of skill
		// type.
		MoveRun( Vector3.zero, -1.0f );
	}

	private void Ph0_ExtraSkill_Sub_PostPlay()
	{
		// demoDrSp is both the chase time limit of step 3 and, plus 3, the no-recheck time for
		// this skill.
		float demoDrSp = 3.0f;

		switch( mPhase1 ) {
		case 0:
			{
				mPhase1++; mTimer1 = 0.06f;

				// Blocks rechecking this action skill for demoDrSp + 3 = 6.0.
				actionSkillNoCheckTimeDict[invocationActionSkillId] = demoDrSp + 3.0f;
			}
			break;
		case 1:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( mTimer1 < 0.0f ) {
					mPhase1++;
					SetAnimNo( ChrAnimNo.PlRun, 1.0f);

					// ここに、アクションスキル発動
					if( PlMgrScr.IsActSklEnable() ) {
						// Team 0 holds the demo for 0.5 s of real time; the other team starts at
						// 0, so step 2 ends on the first unpaused frame that brings the countdown
						// below zero.
						if( PlayerTm == 0 ) {
							mTimer1 = 0.5f;
						}
						else {
							mTimer1 = 0;
						}						
						GameMgrScr.ActSklActON( invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo );
						IsActSklDemoOn = true;
					}
					else {
						mTimer1 = 0;
					}
				}
			}
			break;
		case 2:
			{
				if( !GameMgrScr.IsGamePause() ) {
					// The demo countdown uses real time and stops while the game is paused, so
					// DeltaTime3D does not affect its length.
					mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;

					// ここで打ち切りがありえるので制御する
					if( PlMgrScr.IsActSklEnable() == false ) {
						mTimer1 = -1;
					}
					if( mTimer1 < 0.0f ) {
						mPhase1++;
						GameMgrScr.ActSklActOFF( PlayerTm );
						IsActSklDemoOn = false;
						// The chase in step 3 then runs for at most demoDrSp, 3 seconds of 3D
						// time.
						mTimer1 = demoDrSp;
					}
				}
			}
			break;
		case 3:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;

				var scrB = PlMgrScr.GetPlBallScr();

				var brEnd = false;

				// While TrapCheck reports true the frame ends here and the phase stays at step 3.
				if( TrapCheck() )
				{
					break;
				}

				// ここに、ボールを保持したら、追尾終了
				if( IsBallKeep() == true ) {
					brEnd = true;
				}

				var vPosB = scrB.GetTracePos();

				// コート外に出たら終了は必要。。ボールの座標が狩られちゃうとだめなんで
				if( FieldScr.checkLineSimple( vPosB ) == false ) {
					brEnd = true;
				}

				// The chase ends when any player keeps the ball or the 3 s run out.
				if( PlMgrScr.IsBallKeepPlayer() || mTimer1 < 0.0f ) {
					brEnd = true;
				}
				
				if( scrB.isBound || PlMgrScr.BkInfo_IsShoot() ) {
					brEnd = true;
				}

				// ここで追尾で難しいのがボールの軌道予測
				if( brEnd ) {
					actionEffectOFF();
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				else {
					// ターゲット確定
					Vector3 aimPos = new Vector3( vPosB.x, vPosB.y, vPosB.z );
					{	// ボールの少し先の座標をAimに設定する
						// Moves the aim by 0.8 units along the line from the
						// trace position to the ball's current position.
						Vector3 dir = (scrB._transform.position - aimPos).normalized;
						aimPos = aimPos + dir * 0.8f;
					}

					// dirMag is taken before normalising, so it is the real distance to the aim
					// point used for the arrival test.
					Vector3 dirNml = aimPos - _transform.position;
					float dirMag = dirNml.magnitude;

					dirNml.Normalize();
					DirRotByNmlVec( dirNml );

					float mAI_RUN_SPEED = (float)2.000f;
					{	// AIの移動速度
						float	mAI_RUN_SPEED_fixRate = mAI_RUN_SPEED;
						// Speed is GetMaxSpeed times 2 per second on X and Z only; e.g. a max
						// speed of 5 and a 0.02 s frame move the player 0.2 units.
						float aiMoveSpeed = GetMaxSpeed() * mAI_RUN_SPEED_fixRate;
						float aimSpd = aiMoveSpeed * timeManager.DeltaTime3D;

						Vector3 pos = _transform.position;
						pos.x += dirNml.x * aimSpd;
						pos.z += dirNml.z * aimSpd;
						_transform.position = pos;
					}

					// Aimとの距離 到着時間
					if( dirMag < 0.7f )
					{
						// Within 0.7 units of the aim point the sequence moves to the buff step on
						// the next frame.
						mPhase1++;
					}
				}
			}
			break;
		case 4: 
			{
				// 狩られたら終了に変更 
				dogFightPowerUpRate = 1.5f;
				// Arrival grants a 1.5 dogfight power-up rate for 3 s.
				dogFightPowerUpTimer = 3.0f;

				var param = GameMgrScr.ActionSkills.GetValueOrNull( invocationActionSkillId );
				// The stamina value is read from the action skill record's SubStaminaByLevel at
				// the invoked level and held for 3 s.
				actionDefeStm = param.SubStaminaByLevel[ invocationActionSkillLv ];
				actionDefeStmTiemr = 3.0f;

				actionEffectOFF();
				PlSetPhase( PlMovePhase.PLM_WAIT );
			}
			break;
		}
	}

	private void Ph0_ExtraSkill_Sub_ExquisitePositiion()
	{
		float demoDrSp = 3.0f;

		switch( mPhase1 ) {
		case 0:
			{
				// Same opening as the post-play skill: a 0.06 s delay and a 6.0 no-recheck entry
				// for this skill.
				mPhase1++; mTimer1 = 0.06f;

				actionSkillNoCheckTimeDict[invocationActionSkillId] = demoDrSp + 3.0f;
			}
			break;
		case 1:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( mTimer1 < 0.0f ) {
					mPhase1++;
					SetAnimNo( ChrAnimNo.PlRun, 1.0f);

					// ここに、アクションスキル発動
					if( PlMgrScr.IsActSklEnable() ) {
						// Team 0 gets the 0.5 s real-time demo hold, the other team none.
						if( PlayerTm == 0 ) {
							mTimer1 = 0.5f;
						}
						else {
							mTimer1 = 0;
						}						
						GameMgrScr.ActSklActON( invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo );
						IsActSklDemoOn = true;
					}
					else {
						mTimer1 = 0;
					}
				}
			}
			break;
		case 2:
			{
				if( !GameMgrScr.IsGamePause() ) {
					// Real-time countdown, paused with the game, and cut short when action skills
					// become disabled.
					mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;

					// ここで打ち切りがありえるので制御する
					if( PlMgrScr.IsActSklEnable() == false ) {
						mTimer1 = -1;
					}
					if( mTimer1 < 0.0f ) {
						mPhase1++;
						GameMgrScr.ActSklActOFF( PlayerTm );
						IsActSklDemoOn = false;
						mTimer1 = demoDrSp;
					}
				}
			}
			break;
		case 3:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;

				var scrB = PlMgrScr.GetPlBallScr();

				var brEnd = false;

				// TrapCheck holds the player in step 3 for that frame without any end test.
				if( TrapCheck() )
				{
					break;
				}

				// ここに、ボールを保持したら、追尾終了
				if( IsBallKeep() == true ) {
					brEnd = true;
				}

				var vPosB = scrB.GetTracePos();

				// コート外に出たら終了は必要。。ボールの座標が狩られちゃうとだめなんで
				if( FieldScr.checkLineSimple( vPosB ) == false ) {
					brEnd = true;
				}

				if( PlMgrScr.IsBallKeepPlayer() || mTimer1 < 0.0f ) {
					brEnd = true;
				}
				
				if( scrB.isBound || PlMgrScr.BkInfo_IsShoot() ) {
					brEnd = true;
				}

				// ここで追尾で難しいのがボールの軌道予測
				if( brEnd ) {
					actionEffectOFF();
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				else {
					// ターゲット確定
					Vector3 aimPos = new Vector3( vPosB.x, vPosB.y, vPosB.z );
					{	// ボールの少し先の座標をAimに設定する
						Vector3 dir = (scrB._transform.position - aimPos).normalized;
						aimPos = aimPos + dir * 0.8f;
					}

					Vector3 dirNml = aimPos - _transform.position;
					float dirMag = dirNml.magnitude;

					dirNml.Normalize();
					DirRotByNmlVec( dirNml );

					float mAI_RUN_SPEED = (float)2.000f;
					{	// AIの移動速度
						float	mAI_RUN_SPEED_fixRate = mAI_RUN_SPEED;
						// Same chase speed as the post-play skill: twice GetMaxSpeed per second on
						// the XZ plane.
						float aiMoveSpeed = GetMaxSpeed() * mAI_RUN_SPEED_fixRate;
						float aimSpd = aiMoveSpeed * timeManager.DeltaTime3D;

						Vector3 pos = _transform.position;
						pos.x += dirNml.x * aimSpd;
						pos.z += dirNml.z * aimSpd;
						_transform.position = pos;
					}

					// Aimとの距離 到着時間
					if( dirMag < 0.7f )
					{
						// Reaching within 0.7 units leads to the same dogfight and stamina buffs
						// in step 4.
						mPhase1++;
					}
				}
			}
			break;
		case 4: 
			{
				// 狩られたら終了に変更 
				dogFightPowerUpRate = 1.5f;
				dogFightPowerUpTimer = 3.0f;

				var param = GameMgrScr.ActionSkills.GetValueOrNull( invocationActionSkillId );
				// The stamina value is read from the action skill record at the invoked level, as
				// in the post-play skill.
				actionDefeStm = param.SubStaminaByLevel[ invocationActionSkillLv ];
				actionDefeStmTiemr = 3.0f;

				actionEffectOFF();
				PlSetPhase( PlMovePhase.PLM_WAIT );
			}
			break;
		}
	}

	private void Ph0_ExtraSkill_Sub_SushiBomber()
	{
		float demoDrSp = 3.0f;

		// isChainKick is a local, so it is false at the start of every frame and only fires the
		// kick on the frame that sets it.
		bool isChainKick = false;

		switch( mPhase1 ) {
		case 0:
			{
				mPhase1++; mTimer1 = 0.06f;

				actionSkillNoCheckTimeDict[invocationActionSkillId] = demoDrSp + 3.0f;
			}
			break;
		case 1:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if( mTimer1 < 0.0f ) {
					mPhase1++;
					SetAnimNo( ChrAnimNo.PlRun, 1.0f);

					// ここに、アクションスキル発動
					if( PlMgrScr.IsActSklEnable() ) {
						if( PlayerTm == 0 ) {
							mTimer1 = 0.5f;
						}
						else {
							mTimer1 = 0;
						}						
						GameMgrScr.ActSklActON( invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo );
						IsActSklDemoOn = true;
					}
					else {
						mTimer1 = 0;
					}
				}
			}
			break;
		case 2:
			{
				if( !GameMgrScr.IsGamePause() ) {
					mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;

					// ここで打ち切りがありえるので制御する
					if( PlMgrScr.IsActSklEnable() == false ) {
						mTimer1 = -1;
					}
					if( mTimer1 < 0.0f ) {
						mPhase1++;
						GameMgrScr.ActSklActOFF( PlayerTm );
						IsActSklDemoOn = false;
						mTimer1 = demoDrSp;
					}
				}
			}
			break;
		case 3:
			{
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;

				var scrB = PlMgrScr.GetPlBallScr();

				var brEnd = false;

				// Unlike the two chase skills above, this chase has no TrapCheck and no own
				// ball-keep test.
				var vPosB = scrB.GetTracePos();
				{
					// コート外に出たら終了は必要。。ボールの座標が狩られちゃうとだめなんで
					if( FieldScr.checkLineSimple( vPosB ) == false ) {
						brEnd = true;
					}

					if( PlMgrScr.IsBallKeepPlayer() || mTimer1 < 0.0f ) {
						brEnd = true;
					}
				
					if( scrB.isBound || PlMgrScr.BkInfo_IsShoot() ) {
						brEnd = true;
					}
				}
				if( brEnd ) {
					actionEffectOFF();
					PlSetPhase( PlMovePhase.PLM_WAIT );
				}
				else {
					// ターゲット確定
					Vector3 aimPos = new Vector3( vPosB.x, vPosB.y, vPosB.z );
					{	// ボールの少し先の座標をAimに設定する
						Vector3 dir = (scrB._transform.position - aimPos).normalized;
						aimPos = aimPos + dir * 0.8f;
					}

					Vector3 dirNml = aimPos - _transform.position;
					float dirMag = dirNml.magnitude;

					dirNml.Normalize();
					DirRotByNmlVec( dirNml );

					float mAI_RUN_SPEED = (float)2.000f;
					{	// AIの移動速度
						float	mAI_RUN_SPEED_fixRate = mAI_RUN_SPEED;
						float aiMoveSpeed = GetMaxSpeed() * mAI_RUN_SPEED_fixRate;
						float aimSpd = aiMoveSpeed * timeManager.DeltaTime3D;

						Vector3 pos = _transform.position;
						pos.x += dirNml.x * aimSpd;
						pos.z += dirNml.z * aimSpd;
						_transform.position = pos;
					}

					// If the ball is in its kick status within 3 units, step 4 is skipped and the
					// chain kick fires this frame, after which step 5 ends the sequence.
					if( scrB.GetBallActStatusFlags().IsOn( BallActStatusFlag.ON_KICK_STATUS ) 
						&& ToIBallDistXZ < 3.0f) {
						// チェイン開始
						isChainKick = true;
						mPhase1 += 2;
					}

					// Aimとの距離 到着時間
					else if( dirMag < 0.7f )
					{
						// 守備直前モーション
						SetAnimNo( ChrAnimNo.Pla0700, 1.0f);
						mPhase1++;
					}
				}
			}
			break;
		case 4: 
			{
				// Step 4 has no time limit; it faces the ball each frame until the ball is kept,
				// bounces or is shot, or a close kick triggers the chain.
				var scrB = PlMgrScr.GetPlBallScr();

				var brEnd = false;

				if( PlMgrScr.IsBallKeepPlayer()) {
					brEnd = true;
				}
				
				if( scrB.isBound || PlMgrScr.BkInfo_IsShoot() ) {
					brEnd = true;
				}

				if (brEnd) {
					actionEffectOFF();
					PlSetPhase(PlMovePhase.PLM_WAIT);
				}
				else {
					Vector3 dirNml = (scrB._transform.position - _transform.position).normalized;
					DirRotByNmlVec( dirNml );

					if( scrB.GetBallActStatusFlags().IsOn( BallActStatusFlag.ON_KICK_STATUS ) 
						&& ToIBallDistXZ < 3.0f) {
						// チェイン終了
						isChainKick = true;
						mPhase1 += 1;
					}
				}
			}
			break;
		case 5: 
			{	// 最終処理：チェインボンバー終了
				// Reached only after a chain kick, so this just ends the effect and returns to
				// wait.
				actionEffectOFF();
				PlSetPhase(PlMovePhase.PLM_WAIT);
			}
			break;
		}
		//-------------------------
		// ここで、ボールチェインする
		if( isChainKick ) {
			// Kick block, shared by the chain starts in steps 3 and 4.
			SetShootReplayNo( 1 );

			tKickId = KICKID.K_NONE;

			// Lateral limit on X used to pull the shot aim away from the keeper.
			float SKIP_DISTANCE_X = 5.7f;

			// Uses the TargetTm slot-0 player as the reference; when it is null, the aim falls
			// back to the goal centre, at +GOAL_LINE for team 0 and -GOAL_LINE otherwise.
			var scr2 = PlMgrScr.GetPlayerScr( TargetTm, 0 );	// キーパーいればターゲットはキーパーとする
			var vGoalPos = Vector3.zero;

			if( scr2 == null ) {
				vGoalPos = (PlayerTm == 0) ? new Vector3( 0, 0, GOAL_LINE ) : new Vector3( 0, 0, -GOAL_LINE );
			}
			else {
				vGoalPos = scr2._transform.position;
			}

			Vector3 effGoalPos = Vector3.zero;
			Vector3 vGoalPos2 = Vector3.zero;
			// シュートコースXから補正をここで実施してみます
			if( _transform.position.x > 0 ) {
				effGoalPos = (PlayerTm == 0)	? new Vector3( (float)+ SKIP_DISTANCE_X, 0, GOAL_LINE ) : new Vector3( (float)+ SKIP_DISTANCE_X, 0, -GOAL_LINE );
				if( vGoalPos.x >= effGoalPos.x ) {
					vGoalPos2 = (PlayerTm == 0) ? new Vector3( 0, 0, GOAL_LINE ) : new Vector3( 0, 0, -GOAL_LINE );
				}
				else {
					vGoalPos2 = new Vector3( (vGoalPos.x + effGoalPos.x) / 2.0f, effGoalPos.y , effGoalPos.z );
				}
			}
			else {
				effGoalPos = (PlayerTm == 0)	? new Vector3( (float)- SKIP_DISTANCE_X, 0, GOAL_LINE ) : new Vector3( (float)- SKIP_DISTANCE_X, 0, -GOAL_LINE );
				if( vGoalPos.x <= effGoalPos.x ) {
					vGoalPos2 = (PlayerTm == 0) ? new Vector3( 0, 0, GOAL_LINE ) : new Vector3( 0, 0, -GOAL_LINE );
				}
				else {
					vGoalPos2 = new Vector3( (vGoalPos.x + effGoalPos.x) / (float)+ 2.0f, effGoalPos.y , effGoalPos.z );
				}
			}

			// The player is turned to the kick direction before the skill shot is started with it.
			var dirKickNml = (vGoalPos2 - _transform.position).normalized;
			DirRotByNmlVec( dirKickNml ); 
			ActSkillShootVolleyOn( tKickId, dirKickNml, -1.0f, true, invocationActionSkillId, invocationActionSkillLv );
		}
	}

}
