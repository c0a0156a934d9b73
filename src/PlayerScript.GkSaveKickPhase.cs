/*
 * Drives the goalkeeper's skill save, jump punch and kick phases as per-frame state machines keyed
 * on mPhase1 and mPhase2. Each method is called once per update, moves through its steps by
 * incrementing these counters, and hands back to the wait phase through PlSetPhase when done. The
 * save paths aim the dive at the point where the ball is predicted to cross the keeper's z line.
 * The jump-punch path strikes the ball once the keeper's hand point comes close enough. The kick
 * paths dispatch on KickMvPhaseType to per-style routines that return true when the kick has
 * finished.
 */
using UnityEngine;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour
{
	private void ph0_GkASklSave()
	{
		// Phase 0 takes off and runs the skill demo, phase 1 flies until landing, phases 2 and 3
		// play the side-dive landing and freeze, and phase 4 gets up and returns to wait.
		switch (mPhase1) {
		case 0:
			// The hit point is recomputed on every phase-0 tick, so each nudge and jump vector
			// below uses the ball's current predicted crossing at the keeper's z.
			BallScript plBallScr = PlMgrScr.GetPlBallScr ();
			Vector3 hitPos;
			float passTime;
			plBallScr.CheckBallGoalLine (out hitPos, out passTime, _transform.position.z, false);
			float goalX;
			float x;
			// When FieldScr.CheckBallGoal returns true, its goalX replaces the predicted x, so the
			// dive aims at that x rather than the raw crossing.
			if (FieldScr.CheckBallGoal (PlayerTm, _transform.position.z, out goalX)) {
				hitPos.x = goalX;
			}

			// Sub-phases 0 and 1 run on consecutive calls, so take-off happens one frame after the
			// start pose is set.
			switch (mPhase2) {
			case 0:
				mPhase2++;
				Vector3 dir = (PlayerTm == 0) ? VECTOR3_FORWARD : VECTOR3_BACK;
				DirRotByNmlVec (dir, 1f);
				parablicRate2 = new Vector3 (0f, GKJUMP_GRAVITY, 0f);
				// The keeper steps 0.5 toward the hit x only when it is more than 0.5 away. For
				// example, hit x 2 with keeper x 0 moves the keeper to 0.5.
				x = hitPos.x - _transform.position.x;
				Vector3 position = _transform.position;
				if (x < -0.5f) {
					position.x -= 0.5f;
				}
				if (x > 0.5f) {
					position.x += 0.5f;
				}
				_transform.position = position;
				switch (GkAsSaveJmpType) {
				case GK_JMP_TYPE.GK_JUMP_UP:
					SetAnimNo (ChrAnimNo.GkJumpStart, 1f);
					break;
				case GK_JMP_TYPE.GK_JUMP_LEFT:
					SetAnimNo (ChrAnimNo.GkJumpLStart, 1f);
					break;
				case GK_JMP_TYPE.GK_JUMP_RIGHT:
					SetAnimNo (ChrAnimNo.GkJumpRStart, 1f);
					break;
				}
				break;
			// A second, larger 0.6 step follows. Continuing the example, the remaining 1.5 exceeds
			// 0.6, so x becomes 1.1.
			case 1:
				mPhase2++;
				x = hitPos.x - _transform.position.x;
				position = _transform.position;
				if (x < -0.6f) {
					position.x -= 0.6f;
				}
				if (x > 0.6f) {
					position.x += 0.6f;
				}
				_transform.position = position;
				switch (GkAsSaveJmpType) {
				case GK_JMP_TYPE.GK_JUMP_UP:
				{
					// The straight jump goes 18 up with no forward push. Beyond 0.3 off-centre it
					// adds a 2-unit local sideways part whose sign is opposite to the world x
					// difference.
					float jumpForward = 0f;
					float jumpUp = 18f;
					Vector3 jumpVec = new Vector3 (0f, jumpUp, jumpForward);
					x = hitPos.x - _transform.position.x;
					if (x < -0.3f) {
						jumpVec = new Vector3 (2f, jumpUp, jumpForward);
					}
					if (x > 0.3f) {
						jumpVec = new Vector3 (-2f, jumpUp, jumpForward);
					}
					// The launch vector is rotated into the keeper's facing and stored both as
					// velocity and as the parabola rate used by the air update.
					mVec2 = _transform.rotation * jumpVec;
					parablicRate1 = _transform.rotation * jumpVec;
					SetAnimNo (ChrAnimNo.GkJumpAir, 1f);
					break;
				}
				case GK_JMP_TYPE.GK_JUMP_LEFT:
				case GK_JMP_TYPE.GK_JUMP_RIGHT:
				{
					Vector3 faceDir = (PlayerTm == 0) ? VECTOR3_FORWARD : VECTOR3_BACK;
					// sideSign gives the sign of the side: -1 dives left, +1 dives right. The 1 degree
					// yaw keeps the dive from lining up exactly with the field axis.
					float sideSign = -1f;
					if (GkAsSaveJmpType == GK_JMP_TYPE.GK_JUMP_LEFT) {
						sideSign = -1f;
						faceDir = Quaternion.Euler (0f, -1f, 0f) * faceDir;
					} else {
						sideSign = 1f;
						faceDir = Quaternion.Euler (0f, 1f, 0f) * faceDir;
					}
					DirRotByNmlVec (faceDir, 1f);
					ChrAnimNo target_num = (GkAsSaveJmpType == GK_JMP_TYPE.GK_JUMP_LEFT) ? ChrAnimNo.GkJumpLAir : ChrAnimNo.GkJumpRAir;
					Vector3 jumpVec;
					// A hit point above 1.8 high gets the high dive: 12 sideways and 18 up.
					if (hitPos.y > 1.8f) {
						jumpVec = new Vector3 (12f * sideSign, 18f, 0f);
					} else {
						// Lower shots use 10 up, with 15 sideways when the hit point is more than
						// 3 away horizontally and 13 otherwise.
						x = Mathf.Abs (hitPos.x - _transform.position.x);
						if (x > 3f) {
							jumpVec = new Vector3 (15f * sideSign, 10f, 0f);
						} else {
							jumpVec = new Vector3 (13f * sideSign, 10f, 0f);
						}
					}
					mVec2 = _transform.rotation * jumpVec;
					parablicRate1 = _transform.rotation * jumpVec;
					SetAnimNo (target_num, 1.5f);
					break;
				}
				}

				// The save collider that is switched on depends on the save type: 184 uses
				// mIsGkSaveColl and 252 uses mIsGkSvBoxColl. Both are cleared again on landing.
				switch (GkAsSaveType) {
				case GK_AS_SAVE_TYPE.GK_AS_SAVE184:
					mIsGkSaveColl = true;
					break;
				case GK_AS_SAVE_TYPE.GK_AS_SAVE252:
					mIsGkSvBoxColl = true;
					break;
				}
				// The skill demo lasts 0.5 s for team 0. For team 1 it ends on the next unpaused
				// tick.
				mTimer2 = ((PlayerTm == 0) ? 0.5f : 0);
				Singleton<GameManagerScript>.I.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
				this.IsActSklDemoOn = true;
				break;
			// The timer counts real time and is skipped while paused. A disabled skill forces it
			// negative so the demo ends at once.
			case 2:
				if (!Singleton<GameManagerScript>.I.IsGamePause ()) {
					mTimer2 -= Singleton<TimeManager>.I.RealTimeSpan;
					if (!this.PlMgrScr.IsActSklEnable ()) {
						mTimer2 = -1f;
					}
					if (mTimer2 < 0f) {
						mPhase1++;
						mPhase2 = 0;
						Singleton<GameManagerScript>.I.ActSklActOFF (PlayerTm);
						this.IsActSklDemoOn = false;
					}
				}
				break;
			}
			break;
		// GkJumpCalcAir returns false once the jump has finished, which moves the save into its
		// landing steps.
		case 1:
			if (!GkJumpCalcAir()) {
				mPhase1++;
				// The straight jump has no freeze or get-up steps, so it jumps directly to phase
				// 4.
				if (GkAsSaveJmpType == GK_JMP_TYPE.GK_JUMP_UP) {
					mPhase1 = 4;
				}
				switch (GkAsSaveType) {
				case GK_AS_SAVE_TYPE.GK_AS_SAVE184:
					mIsGkSaveColl = false;
					break;
				case GK_AS_SAVE_TYPE.GK_AS_SAVE252:
					mIsGkSvBoxColl = false;
					break;
				}

				switch (GkAsSaveJmpType) {
				case GK_JMP_TYPE.GK_JUMP_UP:
					SetAnimNo (ChrAnimNo.GkJumpLand, 2f);
					break;
				case GK_JMP_TYPE.GK_JUMP_LEFT:
					SetAnimNo (ChrAnimNo.GkEjectLLand, 2f);
					break;
				case GK_JMP_TYPE.GK_JUMP_RIGHT:
					SetAnimNo (ChrAnimNo.GkEjectRLand, 2f);
					break;
				}
			}
			break;
		case 2:
			if (IsMotionEnd ()) {
				mPhase1++;
				// mTimer1 starts at 0.3, so the freeze lasts gkResponseFreezeTime minus 0.3
				// seconds. For example, a value of 1.0 gives 0.7 s.
				mTimer1 = 0.3f;
				actionEffectOFF ();
				switch (GkAsSaveJmpType) {
				case GK_JMP_TYPE.GK_JUMP_LEFT:
					SetAnimNo (ChrAnimNo.GkEjectLFreez, 1f);
					break;
				case GK_JMP_TYPE.GK_JUMP_RIGHT:
					SetAnimNo (ChrAnimNo.GkEjectRFreez, 1f);
					break;
				}
			}
			break;
		case 3:
			// Uses DeltaTime3D rather than real time, so this wait follows the game clock.
			mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 > Param.gkResponseFreezeTime) {
				mPhase1++;
				// mTimer1 is reused as a 1-second cap on the get-up animation.
				mTimer1 = 1f;
				switch (GkAsSaveJmpType) {
				case GK_JMP_TYPE.GK_JUMP_LEFT:
					SetAnimNo (ChrAnimNo.GkEjectLGetUp, 2f);
					break;
				case GK_JMP_TYPE.GK_JUMP_RIGHT:
					SetAnimNo (ChrAnimNo.GkEjectRGetUp, 2f);
					break;
				}
			}
			break;
		case 4:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			// The keeper leaves when the get-up motion ends or after 1 s, whichever comes first.
			if (IsMotionEnd () || mTimer1 < 0f) {
				switch (GkAsSaveType) {
				case GK_AS_SAVE_TYPE.GK_AS_SAVE184:
					mIsGkSaveColl = false;
					break;
				case GK_AS_SAVE_TYPE.GK_AS_SAVE252:
					mIsGkSvBoxColl = false;
					break;
				}
				PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
			}
			break;
		}
	}

	/// <summary>
	/// Takes off for a skill save across its own sub-phases, raising mPhase1 only when the skill
	/// demo ends, so a caller's air phase follows.
	/// </summary>
	private void GkAsSaveJmpStart()
	{
		BallScript plBallScr = PlMgrScr.GetPlBallScr ();
		Vector3 hitPos;
		float passTime;
		plBallScr.CheckBallGoalLine (out hitPos, out passTime, _transform.position.z, false);
		float goalX;
		float x;
		if (FieldScr.CheckBallGoal (PlayerTm, _transform.position.z, out goalX)) {
			hitPos.x = goalX;
		}
		// Sub-phase 0 sets the start pose, 1 launches, 2 counts down mTimer2, and 3 runs the skill
		// demo.
		switch (mPhase2) {
		case 0:
			mPhase2++;
			mTimer2 = 1f;
			Vector3 dir = (PlayerTm == 0) ? VECTOR3_FORWARD : VECTOR3_BACK;
			// In PLM_GK_JUMP the keeper faces straight ahead only when the ball is behind it along
			// z (less for team 0, greater for team 1). Otherwise it turns toward the ball.
			if (mPhase0 != PlMovePhase.PLM_GK_JUMP) {
				DirRotByTargetPos (dir, 1f);
			} else if (PlayerTm == 0) {
				if (plBallScr._transform.position.z < _transform.position.z) {
					DirRotByNmlVec (dir, 1f);
				} else {
					DirRotByTargetPos (plBallScr._transform.position, 1f);
				}
			} else if (plBallScr._transform.position.z > _transform.position.z) {
				DirRotByNmlVec (dir, 1f);
			} else {
				DirRotByTargetPos (plBallScr._transform.position, 1f);
			}
			parablicRate2 = new Vector3 (0f, GKJUMP_GRAVITY, 0f);
			x = hitPos.x - _transform.position.x;
			Vector3 position = _transform.position;
			if (x < -0.5f) {
				position.x -= 0.5f;
			}
			if (x > 0.5f) {
				position.x += 0.5f;
			}
			_transform.position = position;
			// GKJumpDir records the dive as 0 up, 1 left or 2 right, so sub-phase 1 can branch on
			// it.
			switch (GkAsSaveJmpType) {
			case GK_JMP_TYPE.GK_JUMP_UP:
				GKJumpDir = 0;
				GKJumpKind = 0;
				SetAnimNo (ChrAnimNo.GkJumpStart, 1f);
				break;
			case GK_JMP_TYPE.GK_JUMP_LEFT:
				GKJumpDir = 1;
				GKJumpKind = 0;
				SetAnimNo (ChrAnimNo.GkJumpLStart, 1f);
				break;
			case GK_JMP_TYPE.GK_JUMP_RIGHT:
				GKJumpDir = 2;
				GKJumpKind = 0;
				SetAnimNo (ChrAnimNo.GkJumpRStart, 1f);
				break;
			}
			break;
		case 1:
			// mTimer2 is 1 from sub-phase 0, so the 0.6 nudge runs once. Setting it to -1 also
			// makes sub-phase 2 finish on its first tick.
			if (mTimer2 > 0f) {
				mTimer2 = -1f;
				x = hitPos.x - _transform.position.x;
				position = _transform.position;
				if (x < -0.6f) {
					position.x -= 0.6f;
				}
				if (x > 0.6f) {
					position.x += 0.6f;
				}
				_transform.position = position;
			}

			switch (GKJumpDir) {
			case 0:
			{
				float jumpForward = 0f;
				float jumpUp = 18f;
				Vector3 jumpVec = new Vector3 (0f, jumpUp, jumpForward);
				x = hitPos.x - _transform.position.x;
				if (x < -0.3f) {
					jumpVec = new Vector3 (2f, jumpUp, jumpForward);
				}
				if (x > 0.3f) {
					jumpVec = new Vector3 (-2f, jumpUp, jumpForward);
				}
				mVec2 = _transform.rotation * jumpVec;
				parablicRate1 = _transform.rotation * jumpVec;
				SetAnimNo (ChrAnimNo.GkJumpAir, 1f);
				break;
			}
			case 1:
			{
				// JumpKindSet picks the animation family: kind 0 uses the normal air motion at
				// speed 1, and any other kind uses the eject motion at 1.5.
				GKJumpKind = JumpKindSet ();
				Vector3 jumpVec = Vector3.zero;
				// When gkJumpLowCheck is false, the high dive (12 sideways, 18 up) is used.
				// Otherwise the low 10-up dive is used, with 15 or 13 sideways depending on the
				// 3-unit distance.
				if (!gkJumpLowCheck()) {
					jumpVec = new Vector3 (-12f, 18f, 0f);
				} else {
					x = Mathf.Abs (hitPos.x - _transform.position.x);
					if (x > 3f) {
						jumpVec = new Vector3 (-15f, 10f, 0f);
					} else {
						jumpVec = new Vector3 (-13f, 10f, 0f);
					}
				}
				mVec2 = _transform.rotation * jumpVec;
				parablicRate1 = _transform.rotation * jumpVec;
				if (GKJumpKind == 0) {
					SetAnimNo (ChrAnimNo.GkJumpLAir, 1f);
				} else {
					SetAnimNo (ChrAnimNo.GkEjectLAir, 1.5f);
				}
				break;
			}
			case 2:
			{
				GKJumpKind = JumpKindSet ();
				Vector3 jumpVec = Vector3.zero;
				if (!gkJumpLowCheck()) {
					jumpVec = new Vector3 (12f, 18f, 0f);
				} else {
					x = Mathf.Abs (hitPos.x - _transform.position.x);
					if (x > 3f) {
						jumpVec = new Vector3 (15f, 10f, 0f);
					} else {
						jumpVec = new Vector3 (13f, 10f, 0f);
					}
				}
				mVec2 = _transform.rotation * jumpVec;
				parablicRate1 = _transform.rotation * jumpVec;
				if (GKJumpKind == 0) {
					SetAnimNo (ChrAnimNo.GkJumpRAir, 1f);
				} else {
					SetAnimNo (ChrAnimNo.GkEjectRAir, 1.5f);
				}
				break;
			}
			}
			switch (GkAsSaveType) {
			case GK_AS_SAVE_TYPE.GK_AS_SAVE184:
				mIsGkSaveColl = true;
				break;
			case GK_AS_SAVE_TYPE.GK_AS_SAVE252:
				mIsGkSvBoxColl = true;
				break;
			}
			mPhase2++;
			break;
		case 2:
			mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer2 < 0f) {
				mPhase2++;

				// The demo starts only when the skill is enabled. Otherwise the timer is 0 and
				// sub-phase 3 ends on its next unpaused tick.
				mTimer2 = ((PlayerTm == 0) ? 0.5f : 0);
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer2 = 0f;
				} else {
					Singleton<GameManagerScript>.I.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					this.IsActSklDemoOn = true;
				}
			}
			break;
		// Ends the demo after its real-time countdown, or at once if the skill becomes disabled,
		// then advances mPhase1.
		case 3:
			if (!Singleton<GameManagerScript>.I.IsGamePause()) {
				mTimer2 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!this.PlMgrScr.IsActSklEnable ()) {
					mTimer2 = -1f;
				}

				if (mTimer2 < 0f) {
					mPhase1++;
					mPhase2 = 0;
					Singleton<GameManagerScript>.I.ActSklActOFF (PlayerTm);
					IsActSklDemoOn = false;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Runs a jumping punch. Phase 0 launches, phase 1 flies while checking for ball contact once,
	/// and phase 2 waits for the landing.
	/// </summary>
	private void Ph0_GkAsklJumpPunch()
	{
		BallScript plBallScr = PlMgrScr.GetPlBallScr();
		switch (mPhase1) {
		case 0:
			switch (mPhase2) {
			case 0:
				parablicRate2 = new Vector3 (0f, GKJUMP_GRAVITY, 0f);
				Vector3 dir = (PlayerTm == 0) ? new Vector3(0f, 0f, 1f) : new Vector3(0f, 0f, -1f);
				DirRotByTargetPos (dir, 1f);
				mPhase2++;
				GKJumpDir = 0;
				SetAnimNo (ChrAnimNo.Gka0360, 1f);
				break;
			case 1:
				mPhase1++;
				mPhase2 = 0;
				mTimer2 = 0f;
				// The jump goes 16 up and 6 forward, or 18 up and 7 forward when the ball is
				// higher than 5.
				Vector3 jumpVec = new Vector3 (0f, 16f, 6f);
				if (plBallScr._transform.position.y > 5f) {
					jumpVec = new Vector3 (0f, 18f, 7f);
				}
				mVec2 = _transform.rotation * jumpVec;
				parablicRate1 = _transform.rotation * jumpVec;
				break;
			}
			break;
		case 1:
			// On landing, mTimer2 becomes -1, which blocks the contact check below in the same
			// call so no punch can start after touchdown.
			if (!GkJumpCalcAir()) {
				mPhase1++;
				mTimer1 = 0f;
				mTimer2 = -1f;
				SetAnimNo (ChrAnimNo.Gka0361, 1f);
			}
			switch (mPhase2) {
			case 0:
				// Contact is tested only while no player keeps the ball and mTimer2 is not
				// negative. mTimer2 is 0 from take-off.
				if (!PlMgrScr.IsBallKeepPlayer() && mTimer2 >= 0f) {
					BallKickInfoData ballKickInfo = PlMgrScr.GetBallKickInfo();
					Vector3 position = _transform.position;
					Vector3 ballPos = plBallScr._transform.position;
					// The strike point sits GK_JUMP_LINE_Y above the keeper and 0.5 toward the
					// opponent goal. The ball's y is flattened to that height so the horizontal
					// reach is measured separately.
					position.y += GK_JUMP_LINE_Y;
					position.z += ((PlayerTm == 0) ? 0.5f : -0.5f);
					float heightDiff = Mathf.Abs(position.y - ballPos.y);
					ballPos.y = position.y;
					float reachDist = (ballPos - position).magnitude;
					// Because && binds tighter than ||, the hit trigger alone is enough. Otherwise
					// both gaps must be under 3: for example, a height gap of 1.5 and a reach of 2
					// qualify.
					if (heightDiff < 3f && reachDist < 3f || mIsBallHitCollTrig) {
						// Skill 213 gives the giant punch and 263 the jump punch. Any other id
						// still advances the sub-phase without striking.
						switch (invocationActionSkillId) {
						case 213:
							GkAsGiantPunchKick ();
							PlMgrScr.BkInfo_SetBallFlk (PlayerTm, PlayerNo);
							break;
						case 263:
							GkAsJumpPunchKick (KICKID.K_NONE);
							PlMgrScr.BkInfo_SetBallFlk (PlayerTm, PlayerNo);
							break;
						}
						mPhase2++;
						mTimer2 = ((PlayerTm == 0) ? 0.5f : 0);
						if (!PlMgrScr.IsActSklEnable ()) {
							mTimer2 = 0f;
						} else {
							GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
							this.IsActSklDemoOn = true;
						}
					}
				}
				break;
			case 1:
				if (!Singleton<GameManagerScript>.I.IsGamePause()) {
					mTimer2 -= Singleton<TimeManager>.I.RealTimeSpan;
					if (!this.PlMgrScr.IsActSklEnable ()) {
						mTimer2 = -1f;
					}
					if (mTimer2 < 0f) {
						mPhase2++;
						Singleton<GameManagerScript>.I.ActSklActOFF (PlayerTm);
						IsActSklDemoOn = false;
					}
				}
				break;
			}
			break;
		case 2:
			// GkJumpLandWait handles the rest of the landing.
			GkJumpLandWait();
			break;
		}
	}

	private void GkAsGiantPunchKick()
	{
		BallScript plBallScr = PlMgrScr.GetPlBallScr();
		// A random x in [-5, 5] against a z of 10, after normalizing, sends the ball up to about
		// 26.6 degrees off straight ahead.
		float x = UnityEngine.Random.Range(-5f, 5f);
		float forwardZ = (PlayerTm == 0) ? 10f : -10f;
		Vector3 serchDir = new Vector3(x, 0f, forwardZ).normalized;
		KickGkGiantPunchBall(serchDir, 30f, 10f);
		PlMgrScr.BkInfo_OffCentering();
		// The ball is placed 1.5 ahead of and 2 above the keeper, using both SetNoFitBallPos and
		// the transform.
		Vector3 position = _transform.position;
		position.z += ((PlayerTm == 0) ? 1.5f : -1.5f);
		position.y += 2f;
		plBallScr.SetNoFitBallPos(position);
		plBallScr._transform.position = position;
		// The collision trigger is cleared here, so the next contact check starts from a cleared
		// flag.
		mIsBallHitCollTrig = false;
		plBallScr.SetTrailDisp(true, 0.5f, 0.5f, 0f, 0.5f);
	}

	private void GkAsJumpPunchKick(KICKID kickId)
	{
		BallScript plBallScr = PlMgrScr.GetPlBallScr();
		// The direction is straight toward the opponent goal: +z for team 0 and -z for team 1.
		float x = (PlayerTm == 0) ? 1f : -1f;
		Vector3 serchDir = new Vector3(0f, 0f, x).normalized;
		Vector3 position = _transform.position;
		position.z += ((PlayerTm == 0) ? 1.5f : -1.5f);
		position.y += 2f;
		plBallScr.SetNoFitBallPos(position);
		plBallScr._transform.position = position;
		mIsBallHitCollTrig = false;
		// The ball is moved to the strike point before the kick is issued.
		NoActionKickON(kickId, serchDir, -1f, false, false, true, false, true);
	}

	/// <summary>
	/// Advances the kick. After it finishes, a non-controlled field player with enough room may
	/// start a forward run instead of waiting.
	/// </summary>
	private void Ph0_Kick()
	{
		// KickPhaseUtil_SetRobTime is called before the phase switches to wait.
		if (this.KickPhaseSub ()) {
			KickPhaseUtil_SetRobTime ();
			PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
			Vector3 offsideLine;
			bool isLineAhead = true;
			if (PlayerTm == 0) {
				offsideLine = PlMgrScr.GetOffsideLineTeam1 ();
			} else {
				offsideLine = PlMgrScr.GetOffsideLineTeam0 ();
			}
			// After subtracting, offsideLine.z is the line's signed distance from the player. Team
			// 0 needs at least 7 ahead (+z), and team 1 at least 7 the other way.
			offsideLine.z -= base.transform.position.z;
			if (PlayerTm == 0) {
				if (offsideLine.z < 7f) {
					isLineAhead = false;
				}
			} else if (offsideLine.z > -7f) {
				isLineAhead = false;
			}
			BallScript plBallScr = PlMgrScr.GetPlBallScr ();
			// The run needs all of these: a match game, room before the line, no ball kept, z
			// within (-33, 33), a grounder kick, the ball more than 3 away, an uncontrolled
			// player, PlayerNo not 0, and plRarityRate true.
			if (GameMgrScr.IsMatchGame () && isLineAhead && !IsBallKeep ()) {
				if (base.transform.position.z > -33f) {
					if (base.transform.position.z < 33f && KickParamMv.atrbGrounder) {
						if ((plBallScr.transform.position - base.transform.position).magnitude > 3f && !IsControlPlayer ()) {
							if (PlayerNo != 0) {
								if (plRarityRate ()) {
									Vector3 pos = base.transform.position;
									// The target is 20 ahead but clamped to the opponent offside
									// line. For example, a player at z 10 with the line at 20
									// gives a target z of 20.
									pos.z += ((PlayerTm == 0) ? 20f : (-20f));
									if (PlayerTm == 0) {
										offsideLine = PlMgrScr.GetOffsideLineTeam1 ();
										if (pos.z > offsideLine.z) {
											pos.z = offsideLine.z;
										}
									} else {
										offsideLine = PlMgrScr.GetOffsideLineTeam0 ();
										if (pos.z < offsideLine.z) {
											pos.z = offsideLine.z;
										}
									}
									// The target shifts 5 plus or minus 2 sideways toward the side
									// of the ball, so the offset is between 3 and 7.
									if (plBallScr.transform.position.x - base.transform.position.x < 0f) {
										pos.x -= 5f + UnityEngine.Random.Range (-2f, 2f);
									} else {
										pos.x += 5f + UnityEngine.Random.Range (-2f, 2f);
									}
									// Returns here, so MoveRun is skipped on the frame the run
									// starts.
									AiCmdKind = AI_CMD.OFFENCE_RUN;
									AiCmdPhase = 0;
									AiCmdTargetPos = pos;
									SetRunPhase (pos);
									return;
								} else {
									// A player that fails the rarity check waits instead, but
									// still reaches MoveRun below.
									PlSetPhase (PlMovePhase.PLM_TIME_WAIT, 0, 0);
								}
							}
						}
					}
				}
			}
		}
		// Runs on every path except the started run, including while the kick is unfinished.
		MoveRun (Vector3.zero, -1f, MVRUN_ATYPE.NORMAL, MVRUN_DTYPE.NORMAL);
	}

	private void Ph0_SldDivKick()
	{
		switch (mPhase1) {
		case 0:
			mPhase1++;
			// Copies the kick parameters into the move state and applies the player-control
			// changes before the motion starts.
			CopyKickParamToMv ();
			KickParamMvPlCtrl ();
			SetAnimNo (KickParamMv.motNo, 1f);
			SlvDivKickOkFlag = false;
			KickStopDemoPhase = 0;
			KickStopDemoTimer = 0f;
			KickMvPhase = 0;
			KickAtckTimer = -1f;
			// Only shoot sliding enables the ball-steal attack, for SLIDING_ATCK_TIME.
			if (mPhase0 == PlMovePhase.PLM_SHOOT_SLIDING) {
				BallGetAtckON (PL_BGET_ATCK_TYPE.SHT_SLD);
				KickAtckTimer = SLIDING_ATCK_TIME;
			}
			break;
		case 1:
			// KickPhaseSub_SldDivSub returns true when the move is done.
			if (KickPhaseSub_SldDivSub ()) {
				KickPhaseUtil_SetRobTime ();
				PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
			}
			break;
		}
	}

	/// <summary>
	/// Picks the sub-routine for KickMvPhaseType. Unknown values fall back to the normal kick.
	/// </summary>
	private bool KickPhaseSub()
	{
		bool result = false;
		switch ((PlayerScript.KICK_PHASE_TYPE)KickMvPhaseType) {
		case PlayerScript.KICK_PHASE_TYPE.NORMAL:
			result = KickPhaseSub_Normal ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.REVERSAL:
			result = KickPhaseSub_Reversal ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.STEP_IN:
			result = KickPhaseSub_StepIn ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.HEEL_LIFT:
			result = KickPhaseSub_HeelLeft ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.KICK_FEINT:
			result = KickPhaseSub_KickFeint ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.TRAP_VOLLEY:
			result = KickPhaseSub_TrapVolley ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.REVERSAL_VOLLEY:
			result = KickPhaseSub_ReversalVolley ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.SLD_SHOOT:
			result = KickPhaseSub_SldShoot ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.ONETWO_PASS_SND:
			result = KickPhaseSub_OneTwoPassRun ();
			break;
		case PlayerScript.KICK_PHASE_TYPE.DRIBBLE_SHOOT:
			result = KickPhaseSub_DribbleShoot ();
			break;
		default:
			result = KickPhaseSub_Normal ();
			break;
		}
		// A finished kick clears the goalkeeper shooting target.
		if (result) {
			SetTargetGkShooting (false);
		}
		return result;
	}

	/// <summary>
	/// Sub-phase 0 waits until KeeperKickWaitCheck passes and then starts the motion facing the
	/// target. Sub-phase 1 returns the sub-routine's result, so sub-phase 0 always returns false.
	/// </summary>
	private bool KickPhaseSub_Normal()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByTargetPos (KickParamMv.targetPos, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_Normal ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Same start as the normal kick, but the player faces the skill-168 reversal direction.
	/// </summary>
	private bool KickPhaseSub_Reversal()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByNmlVec (getActionSkill168RevRotDir (), 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_Reversal ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Step-in kick: before starting, it turns away from enemy players found along the shot line.
	/// </summary>
	private bool KickPhaseSub_StepIn()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByTargetPos (KickParamMv.targetPos, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				// In a replay the search is skipped and the field's current stepInShootDirXZNml is
				// used.
				if (!Singleton<GameManagerScript>.I.IsMtcInReplay()) {
					float radius = 10f;
					stepInShootDirXZNml = KickParamMv.dirXZNml;
					float lDisplaceAngle = 0f;
					// The shot line is probed straight, then at +20, -20, +40 and -40 degrees. The
					// first clear probe applies 0, 50, -50, 70 or -70 degrees. If every probe is
					// blocked, the angle stays 0.
					if (SearchEnemyPlayer (stepInShootDirXZNml, radius, 10f) == 0) {
						lDisplaceAngle = 0f;
					} else if (SearchEnemyPlayer (KickDirDisplace (stepInShootDirXZNml, 20f), radius, 10f) == 0) {
						lDisplaceAngle = 50f;
					} else if (SearchEnemyPlayer (KickDirDisplace (stepInShootDirXZNml, -20f), radius, 10f) == 0) {
						lDisplaceAngle = -50f;
					} else if (SearchEnemyPlayer (KickDirDisplace (stepInShootDirXZNml, 40f), radius, 10f) == 0) {
						lDisplaceAngle = 70f;
					} else if (SearchEnemyPlayer (KickDirDisplace (stepInShootDirXZNml, -40f), radius, 10f) == 0) {
						lDisplaceAngle = -70f;
					}
					stepInShootDirXZNml = KickDirDisplace (stepInShootDirXZNml, lDisplaceAngle);
				}
				DirRotByNmlVec (stepInShootDirXZNml, 1f);
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_StepIn ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Heel kick: it also resets the feint timers and sets the feint collision.
	/// </summary>
	private bool KickPhaseSub_HeelLeft()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByTargetPos (KickParamMv.targetPos, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				KickMvTimer = 0f;
				feintDamageTimer = -1f;
				feintDamageKind = 0;
				FeintSkillModelAbstract.Param feintSkill = Singleton<GameManagerScript>.I.ActionSkills [invocationActionSkillId].feintSkill;
				// When the skill's feint uses UsePlayerDirection 0, facing switches from the
				// target to the flick direction.
				if (feintSkill != null && feintSkill.UsePlayerDirection == 0) {
					DirRotByNmlVec (KickParamMv.flkDirXZNml, 1f);
				}
				feintColSet ();
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_HeelLeft ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Feint kick: its motion comes from the skill's animation asset through feintMotLRSet rather
	/// than KickParamMv.motNo.
	/// </summary>
	private bool KickPhaseSub_KickFeint()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				// In a replay only, the player is turned to the target before the feint starts.
				if (Singleton<GameManagerScript>.I.IsMtcInReplay()) {
					DirRotByTargetPos (KickParamMv.targetPos, 1f);
				}
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				overrideAnimationName = Singleton<GameManagerScript>.I.ActionSkills [invocationActionSkillId].AnimationAssetName;
				feintMotLRSet (ChrAnimNo.ActFeintLeft, ChrAnimNo.ActFeintRight, 1f);
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_KickFeint ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Same start as the normal kick, facing the skill-196 direction.
	/// </summary>
	private bool KickPhaseSub_TrapVolley()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByNmlVec (getActionSkill196RevRotDir (), 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_TrapVolley ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Same start as the normal kick, facing the skill-228 direction.
	/// </summary>
	private bool KickPhaseSub_ReversalVolley()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByNmlVec(getActionSkill228RevRotDir(), 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_ReversalVolley ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Same start as the normal kick, using the sliding-shoot sub-routine.
	/// </summary>
	private bool KickPhaseSub_SldShoot()
	{
		bool result = false;
		switch (mPhase2) {
		case 0:
			if (KeeperKickWaitCheck ()) {
				mPhase2++;
				CopyKickParamToMv ();
				KickParamMvPlCtrl ();
				SetAnimNo (KickParamMv.motNo, 1f);
				DirRotByTargetPos (KickParamMv.targetPos, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
			}
			break;
		case 1:
			result = KickPhaseSub_KickSub_SldShoot ();
			break;
		}
		return result;
	}
}
