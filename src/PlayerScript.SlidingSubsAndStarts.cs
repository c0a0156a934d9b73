/*
 * Runs the player's sliding-phase skill actions as small per-call state machines, plus entry
 * helpers that record a sliding variant and enter PLM_SLIDING. Each routine switches on mPhase1
 * and runs one case per call, keeping its progress in fields such as mPhase1, mTimer1, mTimer2,
 * mVec2, PlSldDirXZNml and ContactDefenseMotionFlag. Most routines share a start: phase 0 sets up
 * animation and facing, phase 1 waits 0.06 s of DeltaTime3D, and phase 2 holds for the
 * active-skill demo in real time. After that, each action runs its own finish and ends with
 * PlSetPhase(PLM_WAIT). The dribble variants chase the ball and take possession, the defense
 * variants chase a target with a sideways offset and open a contact-tackle window, and the tackle
 * variants play an animation-driven slide.
 */
using UnityEngine;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour {

	#region Ph0_Sliding

	/// <summary>
	/// Chases the ball at 1.6 times max speed in phases 1 and 3 and takes possession once within
	/// reach; phase 3 gives up after 2.7 s or when someone already holds the ball.
	/// </summary>
	private void Ph0_Sliding_Sub_FlashDribble() {
		float move = 0f;
		Vector3 pos;
		float rateOfMvAccl = 1.6f;
		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;
			SetAnimNo (ChrAnimNo.PlRun, 1f);

			BallScript bs = PlMgrScr.GetPlBallScr ();
			PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
			DirRotByNmlVec (PlSldDirXZNml, 1f);

			// Each activation adds 7 to foulPointUpActTimer and 1 to foulPointUpActPoint, so
			// repeated activations stack.
			foulPointUpActTimer += 7f;
			foulPointUpActPoint ++;
			break;

		case 1:
			// During the 0.06 s wind-up the player keeps turning toward the ball and running; the
			// else branch below does the movement.
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				mPhase1 ++;

				if (PlMgrScr.IsActSklEnable ()) {
					
					// Only team 0 gets a 0.5 s demo hold; for the other team the timer starts at
					// 0, so phase 2 exits as soon as any real time has passed.
					if (PlayerTm == 0) {
						mTimer1 = 0.5f;
					} else {
						mTimer1 = 0f;
					}
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
				
			} else {
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);

				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
			}
			break;

		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				// Counts real elapsed time rather than DeltaTime3D, and only while the game is not
				// paused, so a pause stretches the hold.
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				// If the skill is no longer enabled, forcing the timer negative ends the hold on
				// this same call.
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					// Sets the 2.7 s limit for the ball chase in phase 3.
					mTimer1 = 2.7f;

					GameMgrScr.ActSklActOFF (PlayerTm);

					IsActSklDemoOn = false;

					bs = PlMgrScr.GetPlBallScr ();
					bs.ScaleBallSize (0.1f, false);
				}
			}
			break;
			
		case 3:
			// Aborts the chase if a player already holds the ball, as reported by
			// IsBallKeepPlayer.
			if (PlMgrScr.IsBallKeepPlayer ()) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionEffectOFF ();
			} else {
				
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
				
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				
				float ballKeepDist = 1f;
				// The reach distance grows with the ball's per-frame XZ movement. For example, a
				// ball moving 0.3 per frame is caught within 1.3.
				if (ToIBallDistXZ < ballKeepDist + bs.moveXZFrmSpeed) {
					mPhase1++;
					
					pos = _transform.position;
					// Closes half of what remains after this frame's step. For example, with
					// ToIBallDistXZ 1.2 and move 0.2, the extra step is (1.2 - 0.2) / 2 = 0.5.
					move = (ToIBallDistXZ - move) / 2f;
					pos.x += PlSldDirXZNml.x * move;
					pos.z += PlSldDirXZNml.z * move;
					_transform.position = pos;
					
					PlMgrScr.SetBallKeepPlayer (PlayerTm, PlayerNo, 1.0f, true);
					
					BallGetAtckOFF ();
					
					PlSetPhase (PlMovePhase.PLM_WAIT);
					
					// Gives the player a 1.2 s run-up at the same 1.6 rate used for the chase.
					runUpTimer = 1.2f;
					runUpRate = 1.6f;
					
					actionEffectOFF ();
					
				} else if (mTimer1 < 0f) {
					// The chase timed out without reaching the ball.
					PlSetPhase (PlMovePhase.PLM_WAIT);
					actionEffectOFF ();
				} else {
				}
				break;
			}
			break;
			
		case 4:
			// Repeats the exit in case the routine is called again after the phase 3 capture
			// advanced mPhase1 to 4.
			PlSetPhase (PlMovePhase.PLM_WAIT);
			actionEffectOFF ();
			break;
		}
		
	}

	/// <summary>
	/// Targets the TargetTm ball holder, or the ball when no holder script is found, and dashes at
	/// 2 times max speed. It starts a contact tackle within 2 units or after 2 s, then freezes if
	/// the tackle did not win the ball.
	/// </summary>
	private void Ph0_Sliding_Sub_ContactDefense2() {
		float move = 0f;
		Vector3 pos;
		float rateOfMvAccl = 2f;
		// Drives the movement code after the switch. A value of 2 turns and moves toward the
		// offset target, 1 only turns, and 0 does neither.
		int targetMoveType = 0;

		Vector3 targetPos = VECTOR3_ZERO;
		int targetPlayerNo = -1;
		bool isTargetPlayerScript = false;
		// The target is re-resolved on every call, so it follows possession changes mid-action.
		if (PlMgrScr.IsKeepBall (TargetTm)) {
			targetPlayerNo = PlMgrScr.GetBallKeepPlayer ();
			PlayerScript plScript = PlMgrScr.GetPlayerScr (TargetTm, targetPlayerNo);
			if (plScript != null) {
				targetPos = plScript._transform.position;
				isTargetPlayerScript = true;
			}
		}
		if (!isTargetPlayerScript) {
			BallScript bs = PlMgrScr.GetPlBallScr ();
			targetPos = bs._transform.position;
		}

		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;
			SetAnimNo (ChrAnimNo.PlRun, 1f);

			PlSldDirXZNml = (targetPos - _transform.position).normalized;

			Vector3 userDirVecInTarget = targetPos - _transform.position;
			float userBallDirDeg = Mathf.Atan2(PlSldDirXZNml.x, PlSldDirXZNml.z) * Mathf.Rad2Deg;
			float userDirToTargetDeg = Mathf.Atan2(userDirVecInTarget.x, userDirVecInTarget.z) * Mathf.Rad2Deg;
			if(0f < userBallDirDeg - userDirToTargetDeg){
				ContactDefenseMotionFlag = true;
			}else{
				ContactDefenseMotionFlag = false;
			}

			targetMoveType = 2;//タックルダッシュのターゲット位置を取得済み
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				mPhase1 ++;
				
				if (PlMgrScr.IsActSklEnable ()) {
					
					if (PlayerTm == 0) {
						mTimer1 = 0.5f;
					} else {
						mTimer1 = 0f;
					}
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
				
			} else {
				targetMoveType = 2;//タックルダッシュのターゲット位置を取得済み
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;

					GameMgrScr.ActSklActOFF (PlayerTm);

					IsActSklDemoOn = false;

					mTimer1 = 2f;
				}
				// This is set even before the hold ends, so the player keeps turning while the
				// demo runs. While paused the value stays 0 and the player does not turn.
				targetMoveType = 1;//タックルダッシュのターゲットを見失った。直線が目的地！
			}
			break;
			
		case 3:
			// Reuses the 2.0 speed rate as the distance at which the tackle starts.
			float distForTackleStart = rateOfMvAccl;
			// If the player's own team has gained the ball, the action ends with stamina cleared
			// and the ball-get attack off.
			if (PlMgrScr.GetBallKeepTeam () == PlayerTm) {//カウンターカウンター
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionStamina = 0f;
				BallGetAtckOFF ();
			} else {
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				// Uses the full 3D distance, including height, compared against 2, or ends the
				// approach when the 2 s timer runs out.
				if((targetPos - _transform.position).magnitude < distForTackleStart || mTimer1 < 0f){
					mPhase1 ++;

					// The flag set in phase 0 picks the tackle animation and also the side of the
					// target offset applied below.
					if(ContactDefenseMotionFlag){
						SetAnimNo (ChrAnimNo.Ple0530, 1f);
					}else{
						SetAnimNo (ChrAnimNo.Ple0540, 1f);
					}
					targetMoveType = 1;
				}else{
					targetMoveType = 2;
				}
				break;
			}
			break;

		case 4:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			// The contact-tackle attack is re-enabled on each call while animation action 0 is
			// active. During that window targetMoveType stays 0, so the player neither turns nor
			// moves; outside it, the player only turns.
			if ((mAnim.IsActionActive (0))) {
				BallGetAtckON (PL_BGET_ATCK_TYPE.CONTACT_TACKLE);
			} else {
				targetMoveType = 1;
			}
			// At motion end, if the ball was won the action finishes; otherwise phase 5 freezes
			// the player.
			if (IsMotionEnd ()) {
				if (IsBallKeep ()) {
					PlSetPhase (PlMovePhase.PLM_WAIT);
					BallGetAtckOFF ();
					actionStamina = 0f;
				} else {
					mPhase1 ++;
					mTimer1 = 0f;
				}
			}
			break;
			
		case 5:
			// Counts up from 0 until Param.tackleFreezeTime, then returns to wait.
			mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 >= Param.tackleFreezeTime) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionStamina = 0f;
				BallGetAtckOFF ();
			}
			break;
		}

		// Steering applies only while this player does not hold the ball. The 1-unit offset is
		// along world x, to the right when the flag is set and to the left otherwise, and does not
		// depend on facing.
		if (!IsBallKeep ()) {
			float smallVal = 1f;
			if (targetMoveType == 1) {
				if(ContactDefenseMotionFlag){
					targetPos += Vector3.right * smallVal;
				}else{
					targetPos += Vector3.left * smallVal;
				}
				PlSldDirXZNml = (targetPos - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
			} else if (targetMoveType == 2) {

				if(ContactDefenseMotionFlag){
					targetPos += Vector3.right * smallVal;
				}else{
					targetPos += Vector3.left * smallVal;
				}
				PlSldDirXZNml = (targetPos - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);

				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
			}
		}
	}

	/// <summary>
	/// Plays a slide toward the ball. The ball-get attack is on from phase 0, and the player is
	/// moved by a decaying velocity while the animation passes from action 3 to action 1.
	/// </summary>
	private void Ph0_Sliding_Sub_SlidingTackle() {
		switch(mPhase1){
		case 0:
			mPhase1 ++;

			BallScript bs0 = PlMgrScr.GetPlBallScr ();
			Vector3 sldDirNml = (bs0._transform.position - _transform.position).normalized;
			DirRotByNmlVec (sldDirNml, 1f);
			
			mVec2 = ToIBallDirXZNml * PASSCUT_SPEED;
			mTimer1 = 0.06f;
			BallGetAtckON (PL_BGET_ATCK_TYPE.SLIDING);
			// Picks the animation from the signs of the run inertia. When z > 0, x > 0 gives
			// PassCutL and x <= 0 gives PassCutR; when z <= 0 the mapping is mirrored.
			if (RunInertiaVec.z > 0f) {
				if (RunInertiaVec.x > 0f) {
					SetAnimNo (ChrAnimNo.PlPassCutL, 1.2f);
				} else {
					SetAnimNo (ChrAnimNo.PlPassCutR, 1.2f);
				}
			} else {
				if (RunInertiaVec.x > 0f) {
					SetAnimNo (ChrAnimNo.PlPassCutR, 1.2f);//slideR->cutR
				} else {
					SetAnimNo (ChrAnimNo.PlPassCutL, 1.2f);//slideL->cutL
				}
			}

			// Records where the slide attack started.
			PlBGetAtckStartPos = _transform.position;
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				mPhase1 ++;
				// Unlike the dribble variants, both teams get the 0.5 s demo hold here.
				if (PlMgrScr.IsActSklEnable ()) {
					mTimer1 = 0.5f;
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					mTimer2 = SLIDING_ATCK_TIME;
					GameMgrScr.ActSklActOFF (PlayerTm);
					IsActSklDemoOn = false;
				}
			}
			break;
			
		case 3:
			// Waits for animation action 3 before the slide movement begins.
			if (mAnim.IsActionActive (3)) {
				mPhase1++;
			}
			break;
			
		case 4://フレーム移動:スライディング
			if (mAnim.IsActionActive (1)) {
				mPhase1 ++;
			}
			// Moves by mVec2 scaled by DeltaTime3D until animation action 1 becomes active.
			_transform.position += mVec2 * Singleton<TimeManager>.I.DeltaTime3D;
			// The decay is applied once per call, so after n calls the speed is PASSCUT_SPEED
			// times PASSCUT_SPEED_D to the power n.
			mVec2 *= PASSCUT_SPEED_D;
			break;
		case 5:
			// On exit, the skill's tackle power, no-foul flag, stamina and effect are all reset.
			if (IsMotionEnd ()) {
				BallGetAtckOFF ();
				PlSetPhase (PlMovePhase.PLM_WAIT);
				
				actionSkillTacklePower = 1f;
				actionSkillNoFoul = false;
				actionStamina = 0f;
				actionEffectOFF ();
			}
			break;
		}

	}

	/// <summary>
	/// Uses the same flow as the flash dribble: a 1.6 rate chase toward the ball, a 2.7 s limit,
	/// and a 1.2 s run-up at rate 1.6 after capture.
	/// </summary>
	private void Ph0_Sliding_Sub_MachDribble() {
		float move = 0f;
		Vector3 pos;
		float rateOfMvAccl = 1.6f;
		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;

			SetAnimNo (ChrAnimNo.PlRun, 1f);
			
			BallScript bs = PlMgrScr.GetPlBallScr ();
			PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
			DirRotByNmlVec (PlSldDirXZNml, 1f);

			foulPointUpActTimer += 7f;
			foulPointUpActPoint ++;
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				
				mPhase1 ++;
				
				if (PlMgrScr.IsActSklEnable ()) {
					
					if (PlayerTm == 0) {
						mTimer1 = 0.5f;
					} else {
						mTimer1 = 0f;
					}
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
				
			} else {
				
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					mTimer1 = 2.7f;

					GameMgrScr.ActSklActOFF (PlayerTm);

					IsActSklDemoOn = false;

					bs = PlMgrScr.GetPlBallScr ();
					bs.ScaleBallSize (0.1f, false);
				}
			}
			break;
			
		case 3:
			if (PlMgrScr.IsBallKeepPlayer ()) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionEffectOFF ();
			} else {
				
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
				
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				
				float ballKeepDist = 1f;
				if (ToIBallDistXZ < ballKeepDist + bs.moveXZFrmSpeed) {
					mPhase1++;
					
					pos = _transform.position;
					move = (ToIBallDistXZ - move) / 2f;
					pos.x += PlSldDirXZNml.x * move;
					pos.z += PlSldDirXZNml.z * move;
					_transform.position = pos;
					
					PlMgrScr.SetBallKeepPlayer (PlayerTm, PlayerNo, 1.0f, true);
					
					BallGetAtckOFF ();
					
					PlSetPhase (PlMovePhase.PLM_WAIT);
					
					runUpTimer = 1.2f;
					runUpRate = 1.6f;
					
					actionEffectOFF ();
					
				} else if (mTimer1 < 0f) {
					PlSetPhase (PlMovePhase.PLM_WAIT);
					actionEffectOFF ();
				} else {
				}
				break;
			}
			break;
			
		case 4:
			PlSetPhase (PlMovePhase.PLM_WAIT);
			actionEffectOFF ();
			break;
		}
		
	}

	/// <summary>
	/// Performs a stationary tackle. The clear-slide attack is on from phase 0, and the animation
	/// side is chosen from the existing PlSldDirXZNml. The attack is switched off when mTimer2
	/// expires or the motion ends.
	/// </summary>
	private void Ph0_Sliding_Sub_BodyBlock() {
		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;

			BallGetAtckON (PL_BGET_ATCK_TYPE.CLR_SLD);
			mTimer2 = SLDACTSKL_ATCK_TIME;
			
			// When z > 0, x > 0 gives ActTackleLeft and x <= 0 gives ActTackleRight; when z <= 0
			// the mapping is mirrored.
			if (PlSldDirXZNml.z > 0f) {
				if (PlSldDirXZNml.x > 0f) {
					SetAnimNo (ChrAnimNo.ActTackleLeft, 1f);//slideR->actTL
				} else {
					SetAnimNo (ChrAnimNo.ActTackleRight, 1f);//slideR->actTR
				}
			} else {
				if (PlSldDirXZNml.x > 0f) {
					SetAnimNo (ChrAnimNo.ActTackleRight, 1f);//slideL->actTR
				} else {
					SetAnimNo (ChrAnimNo.ActTackleLeft, 1f);//slideL->actTL
				}
			}
			
			BallScript bs = PlMgrScr.GetPlBallScr ();
			PlBGetAtckStartPos = _transform.position;
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				mPhase1 ++;
				if (PlMgrScr.IsActSklEnable ()) {
					mTimer1 = 0.5f;
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					// Restarts the attack window after the demo, so the demo hold does not use it
					// up.
					mTimer2 = SLDACTSKL_ATCK_TIME;
					GameMgrScr.ActSklActOFF (PlayerTm);
					IsActSklDemoOn = false;
				}
			}
			break;
		case 3:
			// The >= 0 guard makes the timeout switch the attack off once; after that mTimer2
			// stays negative and is no longer decremented.
			if(mTimer2 >= 0f){
				mTimer2 -= Singleton<TimeManager>.I.DeltaTime3D;
				if(mTimer2 < 0f){
					BallGetAtckOFF ();//衝突開始後スライドタックル終了
				}
			}
			if (IsMotionEnd ()) {
				BallGetAtckOFF ();
				PlSetPhase (PlMovePhase.PLM_WAIT);
				
				actionSkillTacklePower = 1f;
				actionSkillNoFoul = false;
				actionStamina = 0f;
				actionEffectOFF ();
			}
			break;
		}		
	}

	/// <summary>
	/// Follows the same flow as the second contact defense, but phase 3 aborts when no player holds
	/// the ball, and the tackle uses the ActTackle animations.
	/// </summary>
	private void Ph0_Sliding_Sub_ToshoDefense() {
		float move = 0f;
		Vector3 pos;
		float rateOfMvAccl = 2f;
		int targetMoveType = 0;
		
		Vector3 targetPos = VECTOR3_ZERO;
		int targetPlayerNo = -1;
		bool isTargetPlayerScript = false;
		if (PlMgrScr.IsKeepBall (TargetTm)) {
			targetPlayerNo = PlMgrScr.GetBallKeepPlayer ();
			PlayerScript plScript = PlMgrScr.GetPlayerScr (TargetTm, targetPlayerNo);
			if (plScript != null) {
				targetPos = plScript._transform.position;
				isTargetPlayerScript = true;
			}
		}
		if (!isTargetPlayerScript) {
			BallScript bs = PlMgrScr.GetPlBallScr ();
			targetPos = bs._transform.position;
		}
		
		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;

			SetAnimNo (ChrAnimNo.PlRun, 1f);
			

			PlSldDirXZNml = (targetPos - _transform.position).normalized;
			
			Vector3 userDirVecInTarget = targetPos - _transform.position;
			float userBallDirDeg = Mathf.Atan2(PlSldDirXZNml.x, PlSldDirXZNml.z) * Mathf.Rad2Deg;
			float userDirToTargetDeg = Mathf.Atan2(userDirVecInTarget.x, userDirVecInTarget.z) * Mathf.Rad2Deg;
			if(0f < userBallDirDeg - userDirToTargetDeg){
				ContactDefenseMotionFlag = true;
			}else{
				ContactDefenseMotionFlag = false;
			}
			
			targetMoveType = 2;//タックルダッシュのターゲット位置を取得済み
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				mPhase1 ++;
				
				if (PlMgrScr.IsActSklEnable ()) {
					
					if (PlayerTm == 0) {
						mTimer1 = 0.5f;
					} else {
						mTimer1 = 0f;
					}
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
				
			} else {
				targetMoveType = 2;//タックルダッシュのターゲット位置を取得済み
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					
					GameMgrScr.ActSklActOFF (PlayerTm);
					
					IsActSklDemoOn = false;
					
					mTimer1 = 2f;
				}
				targetMoveType = 1;//タックルダッシュのターゲットを見失った。直線が目的地！
			}
			break;
			
		case 3:
			float distForTackleStart = 2f;
			// This is the opposite of the second contact defense: the action continues only while
			// some player keeps the ball.
			if (!PlMgrScr.IsBallKeepPlayer ()) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionStamina = 0f;
				BallGetAtckOFF ();
			} else {
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if((targetPos - _transform.position).magnitude < distForTackleStart || mTimer1 < 0f){
					mPhase1 ++;
					if(ContactDefenseMotionFlag){
						SetAnimNo (ChrAnimNo.ActTackleLeft, 1f);//slideR->actTL
					}else{
						SetAnimNo (ChrAnimNo.ActTackleRight, 1f);//slideL->actTR
					}
					targetMoveType = 1;
				}else{
					targetMoveType = 2;
				}
				break;
			}
			break;
			
		case 4:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if ((mAnim.IsActionActive (0))) {
				BallGetAtckON (PL_BGET_ATCK_TYPE.CONTACT_TACKLE);
			} else {
				targetMoveType = 1;
			}
			if (IsMotionEnd ()) {
				if (IsBallKeep ()) {
					PlSetPhase (PlMovePhase.PLM_WAIT);
					BallGetAtckOFF ();
					actionStamina = 0f;
				} else {
					mPhase1 ++;
					mTimer1 = 0f;
				}
			}
			break;
			
		case 5:
			mTimer1 += Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 >= Param.tackleFreezeTime) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionStamina = 0f;
				BallGetAtckOFF ();
			}
			break;
		}
		
		if (!IsBallKeep ()) {
			float smallVal = 1f;
			if (targetMoveType == 1) {
				if(ContactDefenseMotionFlag){
					targetPos += Vector3.right * smallVal;
				}else{
					targetPos += Vector3.left * smallVal;
				}
				PlSldDirXZNml = (targetPos - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
			} else if (targetMoveType == 2) {
				
				if(ContactDefenseMotionFlag){
					targetPos += Vector3.right * smallVal;
				}else{
					targetPos += Vector3.left * smallVal;
				}
				PlSldDirXZNml = (targetPos - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
			}
		}
	}

	/// <summary>
	/// Uses the flash dribble flow with a faster 1.8 rate, for both the chase and the 1.2 s run-up
	/// after capture.
	/// </summary>
	private void Ph0_Sliding_Sub_DanganDribble() {
		float move = 0f;
		Vector3 pos;
		float rateOfMvAccl = 1.8f;
		switch (mPhase1) {
		case 0:
			mPhase1++;
			mTimer1 = 0.06f;
			
			SetAnimNo (ChrAnimNo.PlRun, 1f);
			
			BallScript bs = PlMgrScr.GetPlBallScr ();
			PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
			DirRotByNmlVec (PlSldDirXZNml, 1f);
			
			foulPointUpActTimer += 7f;
			foulPointUpActPoint ++;
			break;
			
		case 1:
			mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (mTimer1 < 0f) {
				
				mPhase1 ++;
				
				if (PlMgrScr.IsActSklEnable ()) {
					
					if (PlayerTm == 0) {
						mTimer1 = 0.5f;
					} else {
						mTimer1 = 0f;
					}
					GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
				} else {
					mTimer1 = 0f;
				}
				
			} else {
				
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
			}
			break;
			
		case 2:
			if (!GameMgrScr.IsGamePause ()) {
				mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (!PlMgrScr.IsActSklEnable ()) {
					mTimer1 = -1f;
				}
				if (mTimer1 < 0f) {
					mPhase1 ++;
					mTimer1 = 2.7f;

					GameMgrScr.ActSklActOFF (PlayerTm);

					IsActSklDemoOn = false;

					bs = PlMgrScr.GetPlBallScr ();
					bs.ScaleBallSize (0.1f, false);
				}
			}
			break;
			
		case 3:
			if (PlMgrScr.IsBallKeepPlayer ()) {
				PlSetPhase (PlMovePhase.PLM_WAIT);
				actionEffectOFF ();
			} else {
				
				bs = PlMgrScr.GetPlBallScr ();
				PlSldDirXZNml = (bs._transform.position - _transform.position).normalized;
				DirRotByNmlVec (PlSldDirXZNml, 1f);
				
				float spdRate = rateOfMvAccl;
				float speed = GetMaxSpeed () * spdRate;
				move = speed * timeManager.DeltaTime3D;
				pos = _transform.position;
				pos.x += PlSldDirXZNml.x * move;
				pos.z += PlSldDirXZNml.z * move;
				_transform.position = pos;
				
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				
				float ballKeepDist = 1f;
				if (ToIBallDistXZ < ballKeepDist + bs.moveXZFrmSpeed) {
					mPhase1++;
					
					pos = _transform.position;
					move = (ToIBallDistXZ - move) / 2f;
					pos.x += PlSldDirXZNml.x * move;
					pos.z += PlSldDirXZNml.z * move;
					_transform.position = pos;
					
					PlMgrScr.SetBallKeepPlayer (PlayerTm, PlayerNo, 1.0f, true);
					
					BallGetAtckOFF ();
					
					PlSetPhase (PlMovePhase.PLM_WAIT);
					
					runUpTimer = 1.2f;
					runUpRate = 1.8f;
					
					actionEffectOFF ();
					
				} else if (mTimer1 < 0f) {
					PlSetPhase (PlMovePhase.PLM_WAIT);
					actionEffectOFF ();
				} else {
				}
				break;
			}
			break;
			
		case 4:
			PlSetPhase (PlMovePhase.PLM_WAIT);
			actionEffectOFF ();
			break;
		}	
	}
	
	#endregion
	
	
	/// <summary>
	/// Rotates a direction about the vertical axis by ang degrees. Yaw is measured from +z toward
	/// +x, so (0,0,1) with ang 90 gives (1,y,0) before normalizing. The input's y is kept, so a
	/// non-zero y tilts the normalized result.
	/// </summary>
	Vector3 DirDisplace(Vector3 dirXZNml, float ang){
		float Dir = Mathf.Atan2 (dirXZNml.x, dirXZNml.z) * Mathf.Rad2Deg;
		Dir += ang;
		// Adds 360 only once, so a sum below -360 stays negative after the modulo. Sin and Cos
		// still give the correct direction for such a value.
		if (Dir < 0f) {
			Dir += 360f;
		}
		Dir %= 360f;
		dirXZNml.x = Mathf.Sin (Dir * Mathf.Deg2Rad);
		dirXZNml.z = Mathf.Cos (Dir * Mathf.Deg2Rad);
		return dirXZNml.normalized; 
	}


	/// <summary>
	/// ボールに向かってスライディングして競り合い、ボールを撥ね返す
	/// </summary>
	private void PlToSlidingNormal(){
		// Every entry helper below follows this pattern: it stores the sliding variant in
		// PlSldType, then switches to PLM_SLIDING.
		PlSldType = PL_SLD_TYPE.NORMAL;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSkl(){
		PlSldType = PL_SLD_TYPE.ACTSKL;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingShtBlk(){
		PlSldType = PL_SLD_TYPE.SHTBLK;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklRunSld(){
		PlSldType = PL_SLD_TYPE.ACTSKL_RUNSLD;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklClrSld(){
		PlSldType = PL_SLD_TYPE.ACTSKL_CLRSLD;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklAccordionTrap(){
		PlSldType = PL_SLD_TYPE.ACTSKL_ACCORDION_TRAP;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklContactDefense(){
		PlSldType = PL_SLD_TYPE.ACTSKL_CONTACT_DEFENSE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklDynamoDefense(){
		PlSldType = PL_SLD_TYPE.ACTSKL_DYNAMO_DEFENSE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklFlashDribble(){
		PlSldType = PL_SLD_TYPE.ACTSKL_FLASH_DRIBBLE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklContactDefense2(){
		PlSldType = PL_SLD_TYPE.ACTSKL_CONTACT_DEFENSE2;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklSlidingTackle(){
		PlSldType = PL_SLD_TYPE.ACTSKL_SLIDING_TACKLE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklMachDribble(){
		PlSldType = PL_SLD_TYPE.ACTSKL_MACH_DRIBBLE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklBodyBlock(){
		PlSldType = PL_SLD_TYPE.ACTSKL_BODY_BLOCK;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklToshoDefense(){
		PlSldType = PL_SLD_TYPE.ACTSKL_TOSHO_DEFENSE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}
	private void PlToSlidingActSklDanganDribble(){
		PlSldType = PL_SLD_TYPE.ACTSKL_DANGAN_DRIBBLE;
		PlSetPhase (PlMovePhase.PLM_SLIDING);
	}	
}
