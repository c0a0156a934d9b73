/*
 * Runs per-frame player behaviour for several movement phases: waiting near a throw-in, snapping
 * onto a cut pass, AI running and marking, player-to-player collisions, keeper-catch crowd events,
 * an action-skill pause, wall jumps, jump dribbles and direct user control. Most phase routines
 * step a sub-state counter mPhase1 with a countdown mTimer1, and several leave by calling
 * PlSetPhase, often followed by AICommanderEnd. The AI run logic keeps RunType and RunTargetPos
 * between frames, and switches between ball chasing, offset marking and retreat to mBasePostion.
 * Both Ph0_Run and Ph0_Control call runPlHitCheck each frame, so contact with a nearby player can
 * end the current phase before the player moves.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Loops through sub-states: wait until a ball keeper is within 25 units, pause a random time,
	/// run toward the keeper, pause, run back to mBasePostion, then return to the pause in state 1.
	/// States 1 and 3 keep the player idle and turned toward the ball. Once it leaves state 0, the
	/// loop never checks the distance again.
	/// </summary>
	private void waitTrowIn()
	{
		PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		switch (this.mPhase1)
		{
		case 0:
			if (ballKeepPlayerScr == null)
			{
				return;
			}
			// throwInRunKind stays -1 while no keeper is in range and becomes 0 once the loop
			// starts.
			this.throwInRunKind = -1;
			// ToOPlDistXZ is indexed by team and player number, so this reads the distance to the
			// keeper.
			if (this.ToOPlDistXZ[ballKeepPlayerScr.PlayerTm, ballKeepPlayerScr.PlayerNo] > 25f)
			{
				return;
			}
			this.throwInRunKind = 0;
			this.mPhase1 = 1;
			this.mTimer1 = UnityEngine.Random.Range(0f, 1f);
			break;
		case 1:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (this.mTimer1 < 0f)
			{
				if (ballKeepPlayerScr == null)
				{
					// With no keeper left to approach, the random pause is rolled again and the
					// player stays in state 1.
					this.mPhase1 = 1;
					this.mTimer1 = UnityEngine.Random.Range(0f, 1f);
				}
				else
				{
					this.mPhase1 = 2;
					// The approach run lasts 0.5 to 1.0 seconds and aims at where the keeper stood
					// at this moment. The target does not follow the keeper afterwards.
					this.mTimer1 = 0.5f + UnityEngine.Random.Range(0f, 0.5f);
					this.RunTargetPos = ballKeepPlayerScr._transform.position;
				}
			}
			this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
			this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
			break;
		case 2:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			// The run stops at whichever comes first, the timer or getting within 6 units of the
			// target. Either one leads to the pause in state 3.
			if (this.mTimer1 >= 0f && (this.RunTargetPos - this._transform.position).magnitude >= 6f)
			{
				Vector3 runDir = (this.RunTargetPos - this._transform.position).normalized;
				this.MoveRun(runDir, 0.7f, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
			}
			else
			{
				this.mPhase1 = 3;
				this.mTimer1 = UnityEngine.Random.Range(0.1f, 1f);
			}
			break;
		case 3:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (this.mTimer1 < 0f)
			{
				this.mPhase1 = 4;
				this.mTimer1 = 0.5f + UnityEngine.Random.Range(0f, 1f);
				this.RunTargetPos = this.mBasePostion;
			}
			this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
			this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
			break;
		case 4:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			// The return run uses a tighter 0.6-unit arrival radius than the 6 units used for the
			// approach.
			if (this.mTimer1 >= 0f && (this.RunTargetPos - this._transform.position).magnitude >= 0.6f)
			{
				Vector3 runDir = (this.RunTargetPos - this._transform.position).normalized;
				this.MoveRun(runDir, 0.7f, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
			}
			else
			{
				this.mPhase1 = 1;
				this.mTimer1 = UnityEngine.Random.Range(0.1f, 1.5f);
			}
			break;
		}
	}
	/// <summary>
	/// Turns the player against the ball's horizontal motion and places them 0.7 units from the
	/// ball on their own side. It then gives this player the ball and moves them into the trap
	/// phase.
	/// </summary>
	private void ph0_PassCut()
	{
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		Vector3 moveVec = plBallScr.moveVec;
		moveVec.y = 0f;
		moveVec = moveVec.normalized;
		this.DirRotByNmlVec(-moveVec, 1f);
		Vector3 toBallDir = (plBallScr._transform.position - this._transform.position).normalized;
		// Flipping both components gives the bearing from the ball back to the player. For
		// example, a player due -z of the ball gets bearing 0, so the new position is ball + (0,
		// 0.7) along sin and cos. Only the horizontal components are used, and y keeps the
		// player's current height.
		float bearing = Mathf.Atan2(-toBallDir.x, -toBallDir.z) * Mathf.Rad2Deg;
		Vector3 position = this._transform.position;
		position.x = Mathf.Sin(bearing * Mathf.Deg2Rad) * 0.7f + plBallScr._transform.position.x;
		position.z = Mathf.Cos(bearing * Mathf.Deg2Rad) * 0.7f + plBallScr._transform.position.z;
		this._transform.position = position;
		this.PlMgrScr.SetBallKeepPlayer(this.PlayerTm, this.PlayerNo, 1f, false);
		Singleton<SoundUtil>.I.CallSysSE_Trap();
		plBallScr.SetBallTrapEffect();
		this.PlSetPhase(PlMovePhase.PLM_TRAP, 200, 0);
	}
	/// <summary>
	/// Compares this player's charge power with the opponent's, each scaled by its fight stamina
	/// rate against the other. A positive result means this player is stronger, for example 1.2
	/// against 1.0 gives 0.2. An exact tie returns +1 when this player's team is not the offence
	/// team and -1 when it is.
	/// </summary>
	private float powerChargeParamCheck(PlayerScript emScr)
	{
		float myPower = this.GetPowerChargePower() * this.CalcFightStaminaRate(emScr, false, false);
		float emPower = emScr.GetPowerChargePower() * emScr.CalcFightStaminaRate(this, false, false);
		if (myPower == emPower)
		{
			return (this.PlMgrScr.GetOffenceTeamNo() != this.PlayerTm) ? 1 : -1;
		}
		return myPower - emPower;
	}
	/// <summary>
	/// Works like powerChargeParamCheck but uses dogfight power. Ties again go to the team that is
	/// not on offence.
	/// </summary>
	private float dogFightParamCheck(PlayerScript emScr)
	{
		float myPower = this.GetDogFightPower() * this.CalcFightStaminaRate(emScr, false, false);
		float emPower = emScr.GetDogFightPower() * emScr.CalcFightStaminaRate(this, false, false);
		if (myPower == emPower)
		{
			return (this.PlMgrScr.GetOffenceTeamNo() != this.PlayerTm) ? 1 : -1;
		}
		return myPower - emPower;
	}
	/// <summary>
	/// Drives an AI player toward RunTargetPos using the current RunType. It may switch RunType for
	/// the next frame. It then either moves or ends the run by going to a wait phase.
	/// </summary>
	private void Ph0_Run()
	{
		PlayerScript.MVRUN_ATYPE aType = PlayerScript.MVRUN_ATYPE.NORMAL;
		PlayerScript.MVRUN_DTYPE dType = PlayerScript.MVRUN_DTYPE.NORMAL;
		float runPow = 0.7f;
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		// markGiveUpCheck rolls at most once per second. A success in a match sets noMarkFlag,
		// which makes this frame end in PLM_TIME_WAIT further down.
		if (this.markGiveUpCheck() && GameMgrScr.IsMatchGame())
		{
			this.noMarkFlag = true;
			this.noMarkTimer = this.plRarityTimerSet() * 2f;
		}
		switch (this.RunType)
		{
		case PlayerScript.RUN_TYPE.BASE_POS:
			this.RunTargetPos = this.mBasePostion;
			break;
		case PlayerScript.RUN_TYPE.BALL_POS:
		{
			this.RunTargetPos = plBallScr.GetTracePos();
			PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
			if (ballKeepPlayerScr != null)
			{
				// A teammate holding the ball sends this player back to base. Otherwise an
				// opponent holding it switches to offset marking, unless the hold has run past its
				// time limit, in which case the player chases the ball directly.
				if (ballKeepPlayerScr.PlayerTm == this.PlayerTm)
				{
					this.RunType = PlayerScript.RUN_TYPE.BASE_POS;
					this.RunTargetPos = this.mBasePostion;
				}
				else if (!this.IsBallKeepOverTime())
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_OFST_POS;
					this.chargeWaitTimer = this.plRandomTimerSet();
					this.chargeSetFlag = false;
				}
				else
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_REAL_POS;
				}
			}
			break;
		}
		case PlayerScript.RUN_TYPE.BALL_REAL_POS:
			this.PlMgrScr.PressingCountUp(this.PlayerTm);
			this.RunTargetPos = plBallScr.GetTracePos();
			// A player allowed to rob keeps chasing the real ball position. A player not allowed
			// to rob falls back to offset marking while someone holds the ball.
			if (this.PlMgrScr.IsBallKeepPlayer() && !this.RunBallRobCheck())
			{
				this.RunType = PlayerScript.RUN_TYPE.BALL_OFST_POS;
				this.chargeWaitTimer = this.plRandomTimerSet();
				this.chargeSetFlag = false;
			}
			break;
		case PlayerScript.RUN_TYPE.BALL_REAL_POS2:
			this.PlMgrScr.PressingCountUp(this.PlayerTm);
			if (this.IsRarityMarkWait())
			{
				// Aims three moveVec steps ahead of the ball. When IsRarityMarkWait is false,
				// RunTargetPos keeps last frame's value.
				this.RunTargetPos = plBallScr._transform.position + plBallScr.moveVec * 3f;
				if (!this.RunBallRobCheck())
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_OFST_POS;
					this.chargeWaitTimer = this.plRandomTimerSet();
					this.chargeSetFlag = false;
				}
			}
			break;
		case PlayerScript.RUN_TYPE.BALL_OFST_POS:
		{
			this.PlMgrScr.PressingCountUp(this.PlayerTm);
			if (!this.PlMgrScr.IsBallKeepPlayer())
			{
				// This RunType change only takes effect next frame. The rest of this case still
				// runs as offset marking now.
				this.RunType = PlayerScript.RUN_TYPE.BALL_REAL_POS;
			}
			if (this.chargeSetFlag && this.RunBallRobCheck())
			{
				// powerChargePower is used directly as a 0 to 1 chance. On success the player
				// commits to a real chase and the give-up counters restart. On failure the charge
				// wait timer is rolled again.
				if (UnityEngine.Random.Range(0f, 1f) < this.Param.powerChargePower)
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_REAL_POS2;
					this.markTimer = 0f;
					this.markWaitTimer = 0f;
					this.markCount = 0;
				}
				else
				{
					this.chargeSetFlag = false;
					this.chargeWaitTimer = this.plRandomTimerSet();
				}
			}
			bool isMarkWait = this.IsRarityMarkWait();
			if (isMarkWait)
			{
				// The goal line at z = -ptcHEIGHT_H is used for team 0 and +ptcHEIGHT_H for the
				// other team. markAng is the bearing from the ball toward that goal, shifted into
				// 0 to 360.
				Vector3 goalPos = new Vector3(0f, 0f, (float)((this.PlayerTm != 0) ? FieldScr.ptcHEIGHT_H : (-FieldScr.ptcHEIGHT_H)));
				Vector3 ballToGoal = goalPos - plBallScr.GetTracePos();
				float markAng = Mathf.Atan2(ballToGoal.x, ballToGoal.z) * Mathf.Rad2Deg;
				if (markAng < 0f)
				{
					markAng += 360f;
				}
				this.RunTargetPos = plBallScr.GetTracePos();
				this.RunTargetPos.y = 0f;
				float extraDist = 0f;
				// After 2.5 seconds of marking, the offset is pushed 1.8 units further out along a
				// fixed axis: 180 degrees (-z) for team 0 and 0 degrees (+z) otherwise.
				if (this.markTimer > 2.5f)
				{
					extraDist = 1.8f;
					markAng = ((this.PlayerTm != 0) ? 0f : 180f);
				}
				Vector3 toBall = plBallScr.GetTracePos() - this._transform.position;
				float toBallAng = Mathf.Atan2(toBall.x, toBall.z) * Mathf.Rad2Deg;
				if (toBallAng < 0f)
				{
					toBallAng += 360f;
				}
				// DeltaAngle gives the signed difference in the range -180 to 180. When the
				// player-to-ball bearing is within 30 degrees of markAng, the mark point is swung
				// 45 degrees against that sign. For example, markAng 180 and a bearing of 190 give
				// +10, so markAng becomes 135.
				toBallAng = Mathf.DeltaAngle(markAng, toBallAng);
				if (toBallAng > -30f && toBallAng < 30f)
				{
					if (toBallAng > 0f)
					{
						markAng -= 45f;
					}
					else
					{
						markAng += 45f;
					}
				}
				float offsetX = Mathf.Sin(markAng * Mathf.Deg2Rad);
				float offsetZ = Mathf.Cos(markAng * Mathf.Deg2Rad);
				// The mark point sits rarityDistanceSet() units from the ball, plus the 1.8 extra
				// when it applies.
				float markDist = this.rarityDistanceSet();
				this.RunTargetPos.x = this.RunTargetPos.x + offsetX * (markDist + extraDist);
				this.RunTargetPos.z = this.RunTargetPos.z + offsetZ * (markDist + extraDist);
			}
			float targetDist = (this.RunTargetPos - this._transform.position).magnitude;
			// For the two players ranked closest on RankDefDistXZ, a marking target is replaced by
			// GetDefenseRunPos. The distance is recomputed in every case because the target may
			// have changed.
			if (this.RankDefDistXZ < 2)
			{
				if (isMarkWait)
				{
					this.RunTargetPos = this.GetDefenseRunPos(plBallScr._transform.position);
				}
				targetDist = (this.RunTargetPos - this._transform.position).magnitude;
			}
			// A backstep starts only while backStepCancelTimer is negative. It also needs the
			// player to be at the target already or still inside an earlier backstep's 0.5-second
			// window.
			if (this.backStepCancelTimer < 0f && (targetDist < 0.6f || this.backStepTimer > 0f))
			{
				if (targetDist < 2f && this.IsBlockPos(plBallScr._transform.position))
				{
					aType = PlayerScript.MVRUN_ATYPE.BACKSTEP;
					dType = PlayerScript.MVRUN_DTYPE.INST_BALL;
					this.backStepTimer = 0.5f;
					// The player nearest the ball gets a much slower run-up rate (0.05) than the
					// others (0.5).
					if (this.RankTBallDistXZ == 0)
					{
						this.runUpRate = 0.05f;
						this.runUpTimer = -1f;
					}
					else
					{
						this.runUpRate = 0.5f;
						this.runUpTimer = -1f;
					}
				}
				else
				{
					// A failed block check holds the cancel timer at 1.2, which keeps this branch
					// off until the timer drops below zero again.
					this.backStepCancelTimer = 1.2f;
				}
			}
			break;
		}
		case PlayerScript.RUN_TYPE.BALL_TRANSFORM_POS:
		{
			// Same transitions as BALL_POS, but this case aims at the ball's transform position
			// instead of its trace position and adds to the pressing count.
			this.PlMgrScr.PressingCountUp(this.PlayerTm);
			this.RunTargetPos = plBallScr._transform.position;
			PlayerScript ballKeepPlayerScr = this.PlMgrScr.GetBallKeepPlayerScr();
			if (ballKeepPlayerScr != null)
			{
				if (ballKeepPlayerScr.PlayerTm == this.PlayerTm)
				{
					this.RunType = PlayerScript.RUN_TYPE.BASE_POS;
					this.RunTargetPos = this.mBasePostion;
				}
				else if (!this.IsBallKeepOverTime())
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_OFST_POS;
					this.chargeWaitTimer = this.plRandomTimerSet();
					this.chargeSetFlag = false;
				}
				else
				{
					this.RunType = PlayerScript.RUN_TYPE.BALL_REAL_POS;
				}
			}
			break;
		}
		}
		// The keeper's catch command overrides any movement type chosen above, including a
		// backstep.
		if (this.PlayerNo == 0)
		{
			if (this.AiCmdKind == PlayerScript.AI_CMD.GK_CATCH && GameMgrScr.IsMatchGame())
			{
				aType = PlayerScript.MVRUN_ATYPE.KEEPER;
				dType = PlayerScript.MVRUN_DTYPE.INST_BALL;
			}
		}
		this.runPlHitCheck();
		// The target is clamped to the pitch lines after the collision check, so every branch
		// below uses a clamped target.
		this.RunTargetPos = FieldScr.RevisePitchLinePos(this.RunTargetPos, 0f);
		Vector3 runTargetPos = this.RunTargetPos;
		runTargetPos.y = 0f;
		if (this.noMarkFlag)
		{
			this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
			this.AICommanderEnd();
		}
		else
		{
			float targetDist = (runTargetPos - this._transform.position).magnitude;
			if (aType == PlayerScript.MVRUN_ATYPE.BACKSTEP)
			{
				this.MoveRun((plBallScr._transform.position - this._transform.position).normalized, PlayerScript.RUN_POW_MIN, aType, dType);
			}
			else if (targetDist < 0.6f || this.offenceChangeFlag || this.PlMgrScr.PressingCount(this.PlayerTm) > 2)
			{
				this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
				this.AICommanderEnd();
			}
			else
			{
				// The distance test uses a flattened copy, but the direction is taken from the
				// unflattened RunTargetPos.
				Vector3 runDir = (this.RunTargetPos - this._transform.position).normalized;
				this.MoveRun(runDir, runPow, aType, dType);
			}
		}
	}
	/// <summary>
	/// Resolves contact with the nearest player: a teammate, an opponent near the ball, or an
	/// opponent away from the ball. Depending on the case it sets dogfight status, causes damage,
	/// or moves to a timed wait. A floating ground ball skips all of this.
	/// </summary>
	private void runPlHitCheck()
	{
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		if (plBallScr.GetBallStatus() == BallScript.BALL_STATUS.GRN_FLOAT)
		{
			return;
		}
		// ToTBallDistXZ below 2 counts as near. GetBallKeepPlayer returns -1 when nobody holds the
		// ball.
		bool isBallNear = (this.ToTBallDistXZ >= 2f) ? false : true;
		bool isBallKept = (this.PlMgrScr.GetBallKeepPlayer() == -1) ? false : true;
		if (isBallNear && !isBallKept)
		{
			// With no body contact and a target that passes the simple line check, no contact
			// handling is needed.
			if (!this.IsHitPlPl && FieldScr.checkLineSimple(this.RunTargetPos, 0f))
			{
				return;
			}
			float nearDist = this.mostNearDist;
			int nearPlNo = this.mostNearPlNo;
			int nearTmNo = this.mostNearTmNo;
			// Only the nearest player counts, and only within 1.3 units. mostNearPlNo of -1 means
			// there is none.
			if (nearPlNo != -1 && nearDist < 1.3f)
			{
				if (nearTmNo == this.PlayerTm)
				{
					// The keeper (player 0) ignores contact with teammates. A field player enters
					// the AREA dogfight status unless already in a one-on-one. Outside the CONTROL
					// phase, the field player also waits.
					if (this.PlayerNo != 0)
					{
						if (!this.IsDogFightVs())
						{
							this.PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.AREA;
						}
						if (this.mPhase0 != PlMovePhase.PLM_CONTROL)
						{
							this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
							this.AICommanderEnd();
						}
					}
				}
				else if (this.ToIBallDistXZ < 5f)
				{
					PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(nearTmNo, nearPlNo);
					// Losing the charge comparison knocks this player into one of the three damage
					// reactions below. Winning or tying moves on to the dogfight comparison.
					if (this.powerChargeParamCheck(playerScr) < 0f)
					{
						float rand = UnityEngine.Random.Range(0f, 1f);
						// The damage is chosen by one random draw. Under 0.6 gives SORIKAERI,
						// below 0.9 otherwise gives YOROMEKI, and anything else gives BUTTOBI.
						if (rand < 0.9f)
						{
							if (rand < 0.6f)
							{
								this.PlToDamage(PlayerScript.PL_DMG_TYPE.SORIKAERI);
								this.AICommanderEnd();
							}
							else
							{
								this.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
								this.AICommanderEnd();
							}
						}
						else
						{
							this.PlToDamage(PlayerScript.PL_DMG_TYPE.BUTTOBI);
							this.AICommanderEnd();
						}
					}
					else
					{
						// A negative result means this player loses. Each side's JudgeDogFightSts
						// call gets the opposite status, and the second argument is true only for
						// the other player.
						if (this.dogFightParamCheckDelegate(playerScr) < 0f)
						{
							this.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.LOST, false);
							playerScr.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.WIN, true);
						}
						else
						{
							this.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.WIN, false);
							playerScr.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.LOST, true);
						}
						if (this.mPhase0 != PlMovePhase.PLM_CONTROL)
						{
							this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
							this.AICommanderEnd();
							// The AI command is also set to TIME_WAIT with its phase reset, so the
							// commander restarts from a wait.
							this.AiCmdKind = PlayerScript.AI_CMD.TIME_WAIT;
							this.AiCmdPhase = 0;
						}
					}
				}
				else if (this.PlayerNo != 0)
				{
					PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(nearTmNo, nearPlNo);
					if (this.dogFightParamCheckDelegate(playerScr) < 0f)
					{
						this.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.LOST, false);
						playerScr.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.WIN, true);
					}
					else
					{
						this.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.WIN, false);
						playerScr.JudgeDogFightSts(PlayerScript.PL_DOGFIGHT_STS.LOST, true);
					}
					if (this.mPhase0 != PlMovePhase.PLM_CONTROL)
					{
						this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
						this.AICommanderEnd();
						this.AiCmdKind = PlayerScript.AI_CMD.TIME_WAIT;
					}
				}
			}
		}
		else if (GameMgrScr.IsMtcTutoMatch() && this.PlayerTm == 1 && this.IsHitPlPl && this.ToIBallDistXZ < 5f)
		{
			if (!this.IsDogFightVs())
			{
				this.PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.AREA;
			}
			this.PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
			this.AICommanderEnd();
		}
	}
	/// <summary>
	/// Maps rarity 1 to 5 to ROB_OFFSET1 to ROB_OFFSET5. Any other value, including 0, negatives
	/// and anything above 5, gives ROB_OFFSET6. The starting value of 6 is always overwritten.
	/// </summary>
	private float rarityDistanceSet()
	{
		float result = 6f;
		switch (this.Param.rarity)
		{
		case 1:
			result = PlayerScript.ROB_OFFSET1;
			break;
		case 2:
			result = PlayerScript.ROB_OFFSET2;
			break;
		case 3:
			result = PlayerScript.ROB_OFFSET3;
			break;
		case 4:
			result = PlayerScript.ROB_OFFSET4;
			break;
		case 5:
			result = PlayerScript.ROB_OFFSET5;
			break;
		default:
			result = PlayerScript.ROB_OFFSET6;
			break;
		}
		return result;
	}
	/// <summary>
	/// Rolls a chance to stop marking about once per second, but never for the player ranked
	/// nearest the ball. The chance for successive rolls, by markCount, is 0, 0.25, 0.5, 0.75, and
	/// then 1 from the fifth roll onward. For example, the third roll gives up half the time.
	/// </summary>
	private bool markGiveUpCheck()
	{
		bool result = false;
		if (this.RankTBallDistXZ != 0)
		{
			this.markTimer += Singleton<TimeManager>.I.DeltaTime3D;
			if (this.markTimer > 1f)
			{
				float giveUpRate = 0f;
				switch (this.markCount)
				{
				case 0:
					giveUpRate = 0f;
					break;
				case 1:
					giveUpRate = 0.25f;
					break;
				case 2:
					giveUpRate = 0.5f;
					break;
				case 3:
					giveUpRate = 0.75f;
					break;
				default:
					giveUpRate = 1f;
					break;
				}
				this.markCount++;
				this.markTimer = 0f;
				if (UnityEngine.Random.Range(0f, 1f) < giveUpRate)
				{
					result = true;
				}
				// The result is forced false when no one holds the ball or when this player holds
				// it. The roll still advances markCount.
				if (!this.PlMgrScr.IsBallKeepPlayer() || this.IsBallKeep())
				{
					result = false;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Returns true when rarity is 2 or more, when not in a match game, when no one holds the ball,
	/// or when the hold has passed its time limit. Otherwise it returns false.
	/// </summary>
	private bool RunBallRobCheck()
	{
		bool canRob = false;
		if (this.Param.rarity >= 2)
		{
			return true;
		}
		if (!GameMgrScr.IsMatchGame())
		{
			return true;
		}
		if (!this.PlMgrScr.IsBallKeepPlayer())
		{
			return true;
		}
		if (this.IsBallKeepOverTime())
		{
			return true;
		}
		return canRob;
	}
	/// <summary>
	/// Chooses the crowd reaction for a keeper catch from the last kicker's team and whether that
	/// kicker was inside the penalty area checked for that team. For each pair, it turns one event
	/// on and the other off. Nothing happens if the last kicker cannot be found.
	/// </summary>
	private void GkCatchSoundSub()
	{
		int lastBallKickTeam = this.PlMgrScr.GetLastBallKickTeam();
		int lastBallKickPlayer = this.PlMgrScr.GetLastBallKickPlayer();
		PlayerScript playerScr = this.PlMgrScr.GetPlayerScr(lastBallKickTeam, lastBallKickPlayer);
		if (playerScr != null)
		{
			if (FieldScr.IsPenaltyArea(lastBallKickTeam, playerScr._transform.position))
			{
				if (playerScr.PlayerTm == 0)
				{
					GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_GK_CATCH_OURPENALTYAREA_ENEMY_SHOOT, base.gameObject);
					GameMgrScr.AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.ENM_GK_CATCH_OURPENALTYAREA_OUR_SHOOT, playerScr.gameObject);
				}
				else
				{
					GameMgrScr.AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.OUR_GK_CATCH_OURPENALTYAREA_ENEMY_SHOOT, base.gameObject);
					GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.ENM_GK_CATCH_OURPENALTYAREA_OUR_SHOOT, playerScr.gameObject);
				}
			}
			else if (playerScr.PlayerTm == 0)
			{
				GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_SHOOT_ENMEMYGK_CATCH, base.gameObject);
				GameMgrScr.AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.ENM_SHOOT_OURGK_CATCH, playerScr.gameObject);
			}
			else
			{
				GameMgrScr.AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.OUR_SHOOT_ENMEMYGK_CATCH, base.gameObject);
				GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.ENM_SHOOT_OURGK_CATCH, playerScr.gameObject);
			}
		}
	}
	/// <summary>
	/// Plays the trap animation and, when action skills are enabled, shows the skill demo for 0.5
	/// seconds of real time. It then goes to PLM_WAIT.
	/// </summary>
	private void ph0_DefUp()
	{
		switch (this.mPhase1)
		{
		case 0:
			this.mPhase1++;
			this.SetAnimNo(ChrAnimNo.PlTrapC, 1f);
			break;
		case 1:
			this.mPhase1++;
			this.mTimer1 = 0.5f;
			if (this.PlMgrScr.IsActSklEnable())
			{
				this.mTimer1 = 0.5f;
				GameMgrScr.ActSklActON(this.invocationActionSkillId, this.invocationActionSkillLv, this.PlayerTm, this.PlayerNo);
				this.IsActSklDemoOn = true;
			}
			else
			{
				this.mTimer1 = 0f;
			}
			break;
		case 2:
			// Nothing advances while the game is paused. If skills become disabled mid-demo, the
			// timer is forced below zero so the demo ends on this frame.
			if (!GameMgrScr.IsGamePause())
			{
				if (!this.PlMgrScr.IsActSklEnable())
				{
					this.mTimer1 = -1f;
				}
				this.mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
				if (this.mTimer1 < 0f)
				{
					this.mPhase1++;
					// ActSklActOFF is called on the way out even when no demo was started.
					GameMgrScr.ActSklActOFF(this.PlayerTm);
					this.IsActSklDemoOn = false;
				}
			}
			break;
		case 3:
			this.actionSkillNoFoul = false;
			this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
			this.actionEffectOFF();
			break;
		}
	}
	/// <summary>
	/// Performs a requested wall jump after a short delay of up to 0.1 seconds, or immediately when
	/// wallTimeZero is set. Without a request it waits 0.5 seconds and then clears the collision
	/// flags.
	/// </summary>
	private void ph0_wallJump()
	{
		switch (this.mPhase1)
		{
		case 0:
			if (!this.wallJumpRequest)
			{
				this.mPhase1 = 3;
				this.mTimer1 = 0.5f;
				this.wallPosition = false;
			}
			else
			{
				this.mPhase1++;
				this.mTimer1 = UnityEngine.Random.Range(0f, 0.1f);
				if (this.wallTimeZero)
				{
					this.mTimer1 = 0f;
				}
			}
			// The AI command ends on the first frame whichever branch is taken.
			this.AICommanderEnd();
			break;
		case 1:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (this.mTimer1 < 0f)
			{
				this.mPhase1++;
				// Consumes the request and turns on wall-jump collision for the length of the
				// animation. Case 2 turns it off once the motion ends.
				this.wallJumpRequest = false;
				this.wallPosition = false;
				this.mIsWallJmpColl = true;
				this.SetAnimNo(ChrAnimNo.Plc0201, 1f);
			}
			break;
		case 2:
			if (this.IsMotionEnd())
			{
				this.mIsWallJmpColl = false;
				this.BodyHitDisable = false;
				this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
			}
			break;
		case 3:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (this.mTimer1 < 0f)
			{
				this.mIsWallJmpColl = false;
				this.BodyHitDisable = false;
				this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
			}
			break;
		}
	}
	/// <summary>
	/// Moves the player forward along their facing with body hits off. This lasts until the
	/// animation ends or 0.4662 seconds pass, whichever comes first.
	/// </summary>
	private void ph0_JumpDribble()
	{
		switch (this.mPhase1)
		{
		case 0:
			this.mPhase1++;
			this.mTimer1 = 0.46620002f;
			this.BodyHitDisable = true;
			this.SetAnimNo(ChrAnimNo.Plb0210, 1f);
			break;
		case 1:
			this.mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
			if (this.IsMotionEnd() || this.mTimer1 < 0f)
			{
				// passiveJpDriCount counts down by one per jump. When it reaches zero it is stored
				// as -1.
				this.passiveJpDriCount--;
				if (this.passiveJpDriCount == 0)
				{
					this.passiveJpDriCount = -1;
				}
				this.BodyHitDisable = false;
				this.runUpRate = 1f;
				this.runUpTimer = -1f;
				this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
			}
			else
			{
				// While airborne, the run-up is boosted to 1.5. It is reset to 1 when the jump
				// finishes.
				this.RunTime = 1f;
				this.runUpRate = 1.5f;
				this.runUpTimer = 1f;
				this.MvRun_MvPos(this.PlChrDirXZNml, 1f, true);
			}
			break;
		}
	}
	/// <summary>
	/// Handles the user-controlled player each frame. Without the ball, it tries slides and volleys
	/// and otherwise auto-runs or follows the touch input. With the ball, it tries shots and
	/// passes, then dribbles and tracks dribble achievements.
	/// </summary>
	private void Ph0_Control()
	{
		if (!this.IsControlPlayer())
		{
			this.PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
			return;
		}
		PuniStatusData puniStatus = this.PlMgrScr.GetPuniStatus();
		bool hasRunInput = false;
		float runPow = -1f;
		Vector3 runDir = Vector3.zero;
		// A touch counts as a run unless it is a one-finger flick or running is disabled. Input
		// strength must exceed RUN_POW_MIN, and the 2D input vector is mapped onto the XZ plane.
		bool isTouchRun = puniStatus.IsTchOn;
		if (puniStatus.IsFlkOn && puniStatus.FlkIsOne)
		{
			isTouchRun = false;
		}
		if (this.PlPuniRunDisable)
		{
			isTouchRun = false;
		}
		if (isTouchRun && puniStatus.TchNmlPow > PlayerScript.RUN_POW_MIN)
		{
			hasRunInput = true;
			runPow = puniStatus.TchNmlPow;
			runDir = new Vector3(puniStatus.TchNmlVec.x, 0f, puniStatus.TchNmlVec.y);
		}
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
		if (!this.IsBallKeep())
		{
			this.runPlHitCheck();
			// Without the ball, both dribble trackers are reset, so the counts start again on the
			// next possession.
			this.PlRCDrbTimer = 0f;
			this.PlTechDrbDist = 0f;
			bool isActed = false;
			// Actions are tried in a fixed order: slide, sliding shot, sliding pass, shot volley,
			// pass volley. The first one that succeeds stops the rest.
			if (this.PlSlidinCheck())
			{
				isActed = true;
			}
			if (!isActed && !this.KickDisable && !this.PlVKickDisable)
			{
				if (!this.PlShootDisable && this.PlShootSldDivCheck())
				{
					isActed = true;
				}
				if (!isActed && !this.PlPassDisable && this.PlKickSldDivCheck())
				{
					isActed = true;
				}
				if (!isActed && !this.PlShootDisable && this.PlShootVolleyCheck(false))
				{
					isActed = true;
				}
				if (!isActed && !this.PlPassDisable && this.PlKickVolleyCheck(false))
				{
					isActed = true;
				}
			}
			if (isActed)
			{
				this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
				return;
			}
			if (this.PlCtrlTrDisable)
			{
				if (this.RunInertiaPow < 0f)
				{
					this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
				}
				this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
				return;
			}
			if (isTouchRun && !hasRunInput)
			{
				if (this.RunInertiaPow < 0f)
				{
					this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
				}
				this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
				return;
			}
			if (GameMgrScr.IsMatchGame() && !GameMgrScr.MtcIsInPlay())
			{
				if (this.RunInertiaPow < 0f)
				{
					this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
				}
				this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
				return;
			}
			// Auto-run happens with no touch input, or in a match whenever the keeper of TargetTm
			// holds the ball.
			if (!hasRunInput || (this.PlMgrScr.IsKeeperKeepBall(this.TargetTm) && GameMgrScr.IsMatchGame()))
			{
				if (this.PlMgrScr.IsKeeperKeepBall(this.TargetTm))
				{
					Vector3 basePos = this.mBasePostion;
					// When that keeper holds the ball, the player heads to base with z clamped: at
					// most 15 for team 0 and at least -15 otherwise.
					if (this.PlayerTm == 0)
					{
						if (basePos.z > 15f)
						{
							basePos.z = 15f;
						}
					}
					else if (basePos.z < -15f)
					{
						basePos.z = -15f;
					}
					runDir = basePos - this._transform.position;
				}
				else
				{
					Vector3 tracePos = plBallScr.GetTracePos();
					runDir = tracePos - this._transform.position;
					if (this.PlMgrScr.IsBallKeepPlayer())
					{
						// When someone holds the ball, the target is 4 units from the ball toward
						// the goal at z = -ptcHEIGHT_H.
						Vector3 toGoal = new Vector3(0f, 0f, (float)(-FieldScr.ptcHEIGHT_H)) - tracePos;
						float goalAng = Mathf.Atan2(toGoal.x, toGoal.z) * Mathf.Rad2Deg;
						Vector3 markPos;
						markPos.x = Mathf.Sin(goalAng * Mathf.Deg2Rad) * 4f + tracePos.x;
						markPos.z = Mathf.Cos(goalAng * Mathf.Deg2Rad) * 4f + tracePos.z;
						markPos.y = 0f;
						runDir = markPos - this._transform.position;
					}
				}
				// A keeper with the ball inside its penalty area runs straight at the ball
				// instead.
				if (this.PlayerNo == 0 && FieldScr.IsPenaltyArea(this.PlayerTm, plBallScr._transform.position))
				{
					runDir = plBallScr._transform.position - this._transform.position;
				}
				runDir.y = 0f;
				float targetDist = runDir.magnitude;
				runDir.Normalize();
				// A dogfight winner within waitVSDistCheck range, with the ball at head height or
				// above, plays the Pla0700 animation and makes the winning move.
				if (this.waitVSDistCheck() && (plBallScr.IsBallHgt_Head_or_OVHead() || plBallScr.IsBallHgt_FlyOv()) && this.PlDogFightSts == PlayerScript.PL_DOGFIGHT_STS.WIN)
				{
					this.SetAnimNo(ChrAnimNo.Pla0700, 1f);
					this.DogFightWinMove();
				}
				else if (targetDist < 0.7f)
				{
					this.MvRun_ForceStop();
					if (!this.waitVSDistCheck())
					{
						this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
						this.PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.NONE;
					}
					else
					{
						this.SetAnimNo(ChrAnimNo.Pla0700, 1f);
					}
					this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
				}
				else if (this.PlAiOff2 && this.PlAiOff)
				{
					runPow = 0f;
				}
				else
				{
					runPow = 0.8f;
				}
			}
			this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
		}
		else
		{
			// Shots are tried first. A keeper holding the ball in hand cannot shoot.
			bool isKicked = false;
			if (!this.KickDisable)
			{
				if (!this.PlShootDisable)
				{
					if (this.PlayerNo == 0)
					{
						if (!this.GKHandBall && this.PlShootKickCheck())
						{
							isKicked = true;
						}
					}
					else if (this.PlShootKickCheck())
					{
						isKicked = true;
					}
				}
				if (!isKicked && !this.PlPassDisable)
				{
					if (this.PlayerNo != 0)
					{
						if (this.PlPassKickCheck())
						{
							isKicked = true;
						}
					}
					else if (this.GKKickRequest)
					{
						this.GKKickRequest = false;
						Vector3 kickDir = new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, (this.PlayerTm != 0) ? -10f : 10f).normalized;
						this.KeeperKickON(kickDir, true, false, -1f, false);
					}
					else if (FieldScr.IsKprOwnKichArea(this.PlayerTm, base.transform.position))
					{
						if (this.PlKeeperKickCheck(this.GKHandBall))
						{
							isKicked = true;
						}
					}
					else if (this.PlPassKickCheck())
					{
						isKicked = true;
					}
				}
			}
			if (isKicked)
			{
				this.PlRCDrbTimer = 0f;
				this.PlTechDrbDist = 0f;
				this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
				return;
			}
			// A keeper carrying the ball in hand out of the penalty area loses the hand-ball state
			// and any pending kick.
			if (this.PlayerNo == 0 && this.GKHandBall && !FieldScr.IsPenaltyArea(this.PlayerTm, plBallScr._transform.position))
			{
				this.GKHandBall = false;
				this.GKKickRequest = false;
			}
			if (this.RunInertiaPow < 0f)
			{
				if (this.PlayerNo == 0)
				{
					this.SetAnimNo((!this.GKHandBall) ? ChrAnimNo.Pl0_idle : ChrAnimNo.Pl0_T01, 1f);
				}
				else
				{
					this.SetAnimNo(ChrAnimNo.PlIdle, 1f);
				}
				if (!this.IsBallKeep())
				{
					this.DirRotByTargetPos(plBallScr._transform.position, PlayerScript.BASE_LERP);
				}
			}
			// Running at power 0.8 or more with positive z for one continuous second, timed by
			// Time.deltaTime, triggers the dribble condition once. The timer is then set to -1.
			// Any frame that breaks the condition restarts the count.
			if (this.PlRCDrbTimer >= 0f)
			{
				if (runPow >= 0.8f && runDir.z > 0f)
				{
					this.PlRCDrbTimer += Time.deltaTime;
					if (this.PlRCDrbTimer >= 1f)
					{
						this.PlRCDrbTimer = -1f;
						GameMgrScr.SetRealCondition_Dribble();
					}
				}
				else
				{
					this.PlRCDrbTimer = 0f;
				}
			}
			Vector3 position = this._transform.position;
			this.MoveRun(runDir, runPow, PlayerScript.MVRUN_ATYPE.NORMAL, PlayerScript.MVRUN_DTYPE.NORMAL);
			// Distance moved this frame is added while runPow is at least 0.3. Reaching 27 units
			// awards one long-dribble tech point and sets the tracker to -1 until the ball is
			// lost. Dropping below 0.3 resets the total.
			if (this.PlTechDrbDist >= 0f)
			{
				if (runPow >= 0.3f)
				{
					float moveDist = (this._transform.position - position).magnitude;
					this.PlTechDrbDist += moveDist;
					if (this.PlTechDrbDist >= 27f)
					{
						this.PlTechDrbDist = -1f;
						int techPtsPlIndexNo = GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo);
						GameMgrScr.AddEventTechPts(this.PlayerTm, PLPTS.PTS_LONG_DRIBBLE, 1, techPtsPlIndexNo);
					}
				}
				else
				{
					this.PlTechDrbDist = 0f;
				}
			}
		}
	}
}
