/*
 * Decides on each call whether one of the player's six passive skill slots fires, and applies that
 * skill's effect. It first refreshes the buffered passive parameters. It then stops if passives or
 * action skills are off, an action skill is starting, the phase check fails or a replay is
 * running. Slots are scanned in order: an idle, released slot whose skill passes skillOnCheck
 * rolls against its OnRate, and a miss puts that slot into INTERVAL. A hit ends the scan, starts
 * the slot's timer and runs the skill's effect: a parameter buff, a run target, a shot or pass, or
 * a timer or counter.
 */
using UnityEngine;

public partial class PlayerScript : MonoBehaviour
{
	//パッシブ成功判定
	public void PassiveSkillCheck()
	{
		// Runs before any early return, so the buffered parameters are refreshed even on calls
		// where no passive can fire.
		UpdatePassiveParamBufData(passiveParamBufData);

		// Cleared on every call; only the parallel check below sets it back to true.
		passiveSkillInvocation = false;

		if(!PlMgrScr.IsPsvSklEnable())return;
		if(!PlMgrScr.IsActSklEnable())return;
		if(actionSkillStartFlag)return;

		if(!passivePhaseCheck())return;

		if(GameMgrScr.IsMtcInReplay())return;

		// When the parallel check passes, the call only raises the invocation flag and skips the
		// slot scan, so no roll is made this time.
		if(passiveParallelCheck())
		{
			passiveSkillInvocation = true;
			return;
		}

		// Starts at zero, so a run target leaves y at 0 unless a case changes it.
		Vector3 target = VECTOR3_ZERO;
		// The ball is read only by the cases that place a run target relative to the ball.
		BallScript ball = PlMgrScr.GetPlBallScr();
		bool done = false;

		passiveAfterChangeFlg = false;

		// At most one slot fires per call, because done ends the loop after the first successful
		// roll.
		for ( int slot = 0; !done && slot < 6; slot++ )
		{
			// A slot is considered only while it is IDLE and released; slots in INTERVAL or
			// already active are skipped.
			if( passiveStatus[ slot ] != PASSIVE_STATUS.IDLE || !passiveRelease[ slot ] )continue;

			plSkillNo = Param.passiveSkill[ slot ];
			// A zero skill number ends the whole scan, not just this slot, so any later slots are
			// not checked on this call.
			if( plSkillNo == 0 )return;

			switch ( plSkillNo )
			{
				// These skill numbers are never rolled here and their slots stay IDLE.
				case 211: case 212: case 213: case 214:
				case 223: case 224: case 225: case 226:
					continue;
			}

			Soccer.Common.PassiveSkillModel.Param skill = DictionaryExtensions.GetValueOrNull<int, Soccer.Common.PassiveSkillModel.Param>(GameMgrScr.PassiveSkills, plSkillNo);
			// A skill number missing from GameMgrScr.PassiveSkills also ends the scan for this
			// call.
			if( skill == null )return;

			// Skills 205 and 206 are tried only in the first round of a member change. Once they
			// qualify, done is set before the checks below, so the scan ends after this slot
			// whether or not it fires.
			if( plSkillNo == 205 || plSkillNo == 206 )
			{
				if( !IsChangeMember || ChangeRound != 1 )continue;
				done = true;
			}

			if( !skillOnCheck( skill ) )continue;

			// Random.Range on floats returns a value from 0 to 100. With OnRate 30, a roll of 29.9
			// fires and a roll of 30.0 misses. An OnRate of 0 never fires.
			float roll = Random.Range( 0f, 100f );
			// The phase is checked again together with the roll, and a failed phase check counts
			// as a miss.
			if( !( roll < skill.OnRate && passivePhaseCheck() ) )
			{
				// A miss starts the slot's interval timer, so the slot cannot roll again until it
				// is reset elsewhere.
				passiveStatus[ slot ] = PASSIVE_STATUS.INTERVAL;
				passiveIntervalTimeSet( slot );
				continue;
			}

			done = true;
			// The new status comes from the skill's InvType. Every fired skill gets an 8-second
			// timer, which some cases below lengthen.
			passiveStatus[ slot ] = PassiveStatusMap[ passiveSkillDataList[ slot ].InvType ];
			passiveNowTimer[ slot ] = 0f;
			passiveTimer[ slot ] = 8f;
			passivePhase[ slot ] = 0;

			// Skills whose status is ALWAYS fire without showing their name.
			if( passiveStatus[ slot ] != PASSIVE_STATUS.ALWAYS )passiveNameDispSet( skill.Name );

			// Computed once for every fired skill. Only the shooting cases read it, and skill 178
			// computes it again.
			float shootX = shootXSet();
			Vector3 myPos;
			Vector3 ballPos;
			Vector3 dir;
			float angle;

			switch ( plSkillNo )
			{
				case 1: case 2: case 3: case 4:
				case 25: case 26: case 27: case 28:
				case 69: case 70: case 71: case 72:
				case 77: case 78: case 79: case 80:
				case 81: case 82: case 83: case 84:
				case 85: case 86: case 87: case 88:
				case 93: case 94: case 95: case 96:
				case 109: case 110: case 111: case 112:
				case 113: case 114: case 115: case 116:
				case 125: case 126: case 127: case 128:
				case 145: case 146: case 147: case 148:
				case 157: case 158: case 159: case 160:
				case 189: case 190: case 191: case 192:
				case 193: case 194: case 195: case 196:
				case 205: case 206: case 207: case 208:
				case 209: case 210:
				case 235: case 236: case 237: case 238:
					// Skills in this group have no effect here beyond writing the slot's buff
					// data.
					SetPassiveParamBufData( slot, 0 );
				break;

				case 5: case 6: case 7: case 8:
					SetPassiveParamBufData( slot, 0 );
					// Unlike most run cases, this one also starts the run when the player is on
					// the enemy side, even while in control.
					if( PlEnemyFlag || mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						SetRunPhase( RUN_TYPE.BALL_POS );
						AICommanderEnd();
					}
				break;

				case 9: case 10: case 11: case 12:
					// Lowers the pressing flag to -1, while skills 13 to 20 and 149 to 152 raise
					// it to 1.
					passivePressingFlag = -1;
					SetPassiveParamBufData( slot, 0 );
				break;

				case 13: case 14: case 15: case 16:
				case 17: case 18: case 19: case 20:
					passivePressingFlag = 1;
					SetPassiveParamBufData( slot, 0 );
				break;

				case 21: case 22: case 23: case 24:
				case 181: case 182: case 183: case 184:
				case 185: case 186: case 187: case 188:
					SetPassiveParamBufData( slot, 0 );
					overLapTimer = 0f;
					overLapWaitTimer = -1f;
					overLapPhase = 0;
					// Resets the overlap state and doubles this slot's timer to 16 seconds. The
					// player runs to z = 40 toward their own team's sign, keeping the current x.
					passiveTimer[ slot ] = 16f;
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 40f : -40f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 29: case 30: case 31: case 32:
					SetPassiveParamBufData( slot, 0 );
					passivePasserSub();
				break;

				case 33: case 34: case 35: case 36:
				case 37: case 38: case 39: case 40:
					// Only skills 37 to 40 write buff data; all eight skills in this group take
					// the run below.
					if( plSkillNo >= 37 )SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						ballPos = ball._transform.position;
						myPos = _transform.position;
						dir = myPos - ballPos;
						dir.Normalize();
						// Gives the compass bearing from the ball to the player, shifted into [0,
						// 360). The target is the point 8 units from the ball along that bearing.
						// For example, a player at (0,0,10) with the ball at the origin gets a
						// bearing of 0 and a target of (0,0,8).
						angle = Mathf.Atan2( dir.x, dir.z ) * Mathf.Rad2Deg;
						if( angle < 0f )angle += 360f;
						angle %= 360f;
						target = ballPos;
						target.y = 0f;
						angle *= Mathf.Deg2Rad;
						target.x += Mathf.Sin( angle ) * 8f;
						target.z += Mathf.Cos( angle ) * 8f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 41: case 42: case 43: case 44:
				case 53: case 54: case 55: case 56:
				case 117: case 118: case 119: case 120:
				case 121: case 122: case 123: case 124:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						SetRunPhase( RUN_TYPE.BALL_POS );
						AICommanderEnd();
					}
				break;

				case 45: case 46: case 47: case 48:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						// Runs to the ball only when the player and the ball are on the same side
						// of x = 0. If either x is exactly 0, the player does not run.
						if( _transform.position.x > 0f && ball._transform.position.x > 0f ||
							_transform.position.x < 0f && ball._transform.position.x < 0f )
						{
							target.x = ball._transform.position.x;
							target.y = 0f;
							target.z = ball._transform.position.z;
							SetRunPhase( target );
							AICommanderEnd();
						}
					}
				break;

				case 49: case 50: case 51: case 52:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 32f : -32f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 57: case 58: case 59: case 60:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = 0f;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 47.5f : -47.5f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 61: case 62: case 63: case 64:
				case 177: case 178: case 179: case 180:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						if( plSkillNo == 178 )shootX = shootXSet();
						myPos = _transform.position;
						// Aims at x = shootX on the line z = ±ptcHEIGHT_H, taking the sign from
						// the team, with the kick's y set to level out to 0.
						dir = new Vector3( shootX - myPos.x,
										   -myPos.y,
										   ( PlayerTm == 0 ? FieldScr.ptcHEIGHT_H : -FieldScr.ptcHEIGHT_H ) - myPos.z );
						dir.Normalize();
						ShootKickON( dir, false );
						AICommanderEnd();
					}
				break;

				case 65: case 66: case 67: case 68:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						// Passes sideways toward the centre: a player at x > 0 kicks along -x, and
						// any other player kicks along +x.
						dir = new Vector3( _transform.position.x > 0f ? -1f : 1f, 0f, 0f );
						PassivePassKickON( dir, -1 );
						AICommanderEnd();
					}
				break;

				case 73: case 74: case 75: case 76:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 40f : -40f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 89: case 90: case 91: case 92:
					passiveAllRounder = true;
				break;

				case 97: case 98: case 99: case 100:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						target = _transform.position;
						// Targets differ by team: team 0 aims at 20 on z, and the other
						// team at -20.
						target.x = target.x < 0f ? 20f : -20f;
						target.z = PlayerTm == 0 ? 20f : -20f;
						myPos = _transform.position;
						dir = target - myPos;
						dir.Normalize();
						PassivePassKickON( dir, 1 );
						AICommanderEnd();
					}
				break;

				case 101: case 102: case 103: case 104:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = 0f;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 33f : -33f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 105: case 106: case 107: case 108:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 38f : -38f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 129: case 130: case 131: case 132:
				case 169: case 170: case 171: case 172:
				case 197: case 198:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						target.z = PlayerTm == 0 ? 33f : -33f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 133: case 134: case 135: case 136:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						dir = passiveChanceMaker();
						PassivePassKickON( dir, 0 );
						AICommanderEnd();
					}
				break;

				case 137: case 138: case 139: case 140:
				case 153: case 154: case 155: case 156:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = 0f;
						target.y = 0f;
						target.z = _transform.position.z;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				case 141: case 142: case 143: case 144:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						myPos = _transform.position;
						// Passes toward the point x = 0, y = 0, z = ±15 on the team's side.
						dir = new Vector3( -myPos.x,
										   -myPos.y,
										   ( PlayerTm == 0 ? 15f : -15f ) - myPos.z );
						dir.Normalize();
						PassivePassKickON( dir, 1 );
						AICommanderEnd();
					}
				break;

				case 149: case 150: case 151: case 152:
					SetPassiveParamBufData( slot, 0 );
					passivePressingFlag = 1;
				break;

				case 161: case 162: case 163: case 164:
					SetPassiveParamBufData( slot, 0 );
					if( mPhase0 != PlMovePhase.PLM_CONTROL )
					{
						target.x = _transform.position.x;
						target.y = 0f;
						// The signs are reversed here compared with the other run cases, so team 0
						// runs to z = -25.
						target.z = PlayerTm == 0 ? -25f : 25f;
						SetRunPhase( target );
						AICommanderEnd();
					}
				break;

				// Each firing lowers the team's stamina reduction rate again, so repeated firings
				// add up.
				case 165:	PlMgrScr.teamStaminaSubRate[ PlayerTm ] -= 0.05f;			break;
				case 166:	PlMgrScr.teamStaminaSubRate[ PlayerTm ] -= 0.03f;			break;
				case 167:	PlMgrScr.teamStaminaSubRate[ PlayerTm ] -= 0.02f;		break;
				case 168:	PlMgrScr.teamStaminaSubRate[ PlayerTm ] -= 0.01f;			break;

				case 173: case 174: case 175: case 176:
					SetPassiveParamBufData( slot, 0 );
					if( !PlEnemyFlag )
					{
						myPos = _transform.position;
						dir = new Vector3( -myPos.x,
										   -myPos.y,
										   ( PlayerTm == 0 ? 20f : -20f ) - myPos.z );
						dir.Normalize();
						PassivePassKickON( dir, 1 );
						AICommanderEnd();
					}
				break;

				case 199:
					// Skills 199 and 200 both last 8 seconds and differ only in the points added,
					// 1 or 2.
					foulPointUpTimer = 8f;
					foulPointUpPoint = 1;
				break;

				case 200:
					foulPointUpTimer = 8f;
					foulPointUpPoint = 2;
				break;

				// Sets a jump dribble count of 3, 2 or 1, depending on the skill number.
				case 201:	passiveJpDriCount = 3;		break;
				case 202:	passiveJpDriCount = 2;		break;
				case 203:	passiveJpDriCount = 1;		break;

				case 204:	passiveGkPressTimer = 16f;	break;

				default:								break;
			}
		}
	}
}
