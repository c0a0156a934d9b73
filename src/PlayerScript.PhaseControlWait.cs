/*
 * Runs a player's per-frame movement state machine. OnMove first runs body-hit, AI, skill and
 * stamina checks. It then dispatches on mPhase0 to a phase handler, and for the waiting, running,
 * timed-wait and control phases follows the handler with damage, tackle, trap and control checks,
 * stopping at the first that switches phase. PlSetPhase writes all three phase fields at once and
 * clears per-kick state. TrapCheck decides whether a ball touch becomes a trap, and for the keeper
 * applies a chain of rejection rules that turn a catch into a punch. After dispatch, run timers
 * are updated and the position is clamped to the allowed rectangle and kept out of the goal posts.
 */
using UnityEngine;
using Soccer.Common;
using System;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour
{
	// ==========================================================.
	// スクリプトの使用関数.
	// ==========================================================.
	// プレイヤーとタップされた場所での処理関数.
	private bool GetTapDirXZNmlDstForGk(Vector2 tapRawPos, out Vector3 dirXZNml, out float dst)
	{
		// The result is true only when all of these hold: the tap is not over UI, the screen ray
		// hits layer mask 256 within 1000 units, the hit point lies outside this team's penalty
		// area, and the point is more than 2.1 units away. Only then is dirXZNml normalized. On
		// false, dst can still be filled, so a point 1.5 away outside the area gives dst 1.5 and
		// returns false.
		bool hasDir = false;
		dst = 0f;
		dirXZNml = Vector3.zero;
		if (!PlMgrScr.CheckUIRaycast(tapRawPos, 1)) {
			Ray r = Camera.main.ScreenPointToRay(tapRawPos);
			RaycastHit hit;
			hit = new RaycastHit();
			if (Physics.Raycast(r, out hit, 1000f, 256) == false) {
				return false;
			}
			Vector3 point = hit.point;
			point.y = 0f;
			dirXZNml = point - base.transform.position;
			if (!FieldScr.IsPenaltyArea(PlayerTm, point)) {
				dst = dirXZNml.magnitude;
				if (dst > 2.1f)
				{
					dirXZNml.Normalize();
					hasDir = true;
				}
			}
		}
		return hasDir;
	}

	private void GetAheadDirXZNmlDst(Vector3 hitPos, out Vector3 dirXZNml, out float dst)
	{
		// The position is added and then subtracted, so dirXZNml is just hitPos with y dropped.
		// For example, hitPos (3, 7, 4) gives dst 5 and direction (0.6, 0, 0.8).
		hitPos.y = 0f;
		hitPos += base.transform.position;
		dirXZNml = hitPos - base.transform.position;
		dst = dirXZNml.magnitude;
		dirXZNml.Normalize();
	}

	private void InitKickDefData()
	{
		// Every tuning value below is the kick-table field divided by 100, so a stored 250 becomes
		// 2.5. The table columns are reused for unrelated settings, so the trailing comments, not
		// the field names, say what each slot means.
		GameKickDataModelAbstract.Param kickData = GetRequiredKickData(1);	// スキル
		VolleyCkDistFlk		= new float[5];
		VolleyCkDistFlk[0]	= kickData.Atrb_shoot / 100f;	// ボール距離長
		VolleyCkDistFlk[1]	= kickData.Atrb_grn / 100f;		// ボール距離短
		VolleyCkDistFlk[2]	= kickData.Grn_cur_dist / 100f;	// 敵プレイヤー距離
		VolleyCkDistFlk[3]	= kickData.Atrb_cent / 100f;	// 敵プレイヤー距離検索範囲
		VolleyCkDistFlk[4]	= kickData.Atrb_setplay / 100f;
		// 顔ブレ
		BlurMaxDst = kickData.Atrb_ai_sp / 100f;
		// マイミス
		MissRngDst = kickData.Xy_tap / 100f;

		//------------------------------------------------------------------.
		SldDivBPosAng = kickData.No_goal / 100f;			// ゴール角度
		SldDivBDirAng = kickData.Atrb_volley / 100f;		// ボール進行方向.
		SldDivCkMinDist = kickData.Atrb_tap_dist / 100f;	// ターゲットに最小距離.
		SldDivCkMaxDist = kickData.Atrb_t_cent / 100f;		// ターゲットに最大距離.
		VolleyCkDistTap = kickData.No_cur_time / 100f;	//タップの場所とその方向と近くのキャラのチェック

		// ドッグファイト時の特殊シュートに入った際の運動量.
		VolleySkillDogFightPower = kickData.Kick_ph_type / 100f;
	}

	private void SetShootReplayNo(int no)
	{
		// The mode stays -1 when no is negative or a replay is playing, so replay data is only
		// captured during live play.
		tShootRepMode = -1;
		if (no >= 0 && !GameMgrScr.IsMtcInReplay ())
		{
			tShootRepMode = no;
			PlMgrScr.AllPlKeepReplayData();
		}
	}

	public int Phase1
	{
		get
		{
			return this.mPhase1;
		}
	}

	public int Phase2
	{
		get
		{
			return this.mPhase2;
		}
	}

	// 移動フェイズを設定する関数.
	public PlMovePhase GetPhase ()
	{
		return this.mPhase0;
	}
	/// <summary>
	/// The phase1 and phase2 sub-steps default to 0, so each handler starts its own step sequence
	/// from the beginning.
	/// </summary>
	public void PlSetPhase(PlMovePhase phase0, int phase1 = 0, int phase2 = 0)
	{
		this.mPhase0 = phase0;
		this.mPhase1 = phase1;
		this.mPhase2 = phase2;
		// キックの際の移動動作
		KickMvPhase = 0;
		KickCollOffFlag = false;
		PlBGetAtckFlag = false;
		PlRCDrbTimer = 0f;
		Act170Active = false;
		// If this player is the one recorded as auto-action-skill-disabled for its team, the
		// team's reserve flag is raised.
		if (PlMgrScr.teamAutoActionSKillDisable [this.PlayerTm] == this.PlayerNo) {
			PlMgrScr.teamAutoActionSKillDisableReserve [this.PlayerTm] = true;
		}
	}

	// Controlに入っているかの判定.
	private bool CtrlPlCheck()
	{
		// Applies only to an in-game player with PlEnemyFlag set who IsControlPlayer reports as
		// controlled. The keeper (PlayerNo 0) additionally needs an active touch with normalised
		// power above 0.02, while field players switch at once. A true result tells OnMove to skip
		// any later checks this frame.
		bool isControlled = false;
		if (this.PlEnemyFlag && this.PlInGame && IsControlPlayer())
		{
			PuniStatusData punieStat = PlMgrScr.GetPuniStatus ();
			bool setInput = false;
			if (punieStat.IsTchOn && punieStat.TchNmlPow > 0.02f) {
				setInput = true;
			} 
			if (this.PlayerNo != 0 || setInput) {
				isControlled = true;
				this.PlSetPhase (PlMovePhase.PLM_CONTROL, 0, 0);
				this.AICommanderEnd();
			}
		}
		return isControlled;
	}

	// ボールを持っているかどうかを確認する関数.
	private bool TrapCheck()
    {
		// The hit trigger is read and cleared before any early return, so each collision is
		// consumed at most once.
		bool isBallHit = this.mIsBallHitCollTrig;
		this.mIsBallHitCollTrig = false;
		if ( !isBallHit )
		{
			// Resetting the flag when there is no contact lets the punch sound and punch points
			// fire once per contact, not every frame.
			catchSoundFlag = false;
		}

		if (this.GameMgrScr.IsMtcInReplay ()) {
			return false;
		}

		// No trap is possible while any player already keeps the ball.
		if (this.PlMgrScr.IsBallKeepPlayer ()) {
			return false;
		}
		BallScript plBallScr = this.PlMgrScr.GetPlBallScr ();
		BallKickInfoData ballKickInfo = this.PlMgrScr.GetBallKickInfo ();
		bool actReq = false;
		// This is a proximity trap that needs no collision. It applies to controlled players, to
		// the four listed extra-skill types, and to a pass kick with KickMvPhaseType 8, and is
		// skipped while CollOffOneTwoFlag is set.
		if (!this.CollOffOneTwoFlag) {
			if (this.mPhase0 == PlMovePhase.PLM_CONTROL) {
				actReq = true;
			} else if (this.mPhase0 == PlMovePhase.PLM_EXTRA_SKILL) {
				if (this.PlExSkillType == PL_EX_SKILL_TYPE.POST_PLAY) {
					actReq = true;
				} else if (this.PlExSkillType == PL_EX_SKILL_TYPE.EXQUISITE_POSITION) {
					actReq = true;
				} else if (this.PlExSkillType == PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_GRN) {					
					actReq = true;
				} else if (this.PlExSkillType == PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_FLY) {
					actReq = true;
				}
			} else if (this.mPhase0 == PlMovePhase.PLM_PASS_KICK) {
				if (this.KickMvPhaseType == 8) {
					actReq = true;
				}
			}
		}
		if (actReq) {			
			// The ball must be below 1.2 high and within 1.2 on XZ, and ballTrapResponse must be
			// zero or less. Possession is given directly with a 0.5 argument, but the method still
			// returns false, so OnMove goes on to CtrlPlCheck in the same frame.
			if (plBallScr._transform.position.y < 1.2f && this.ToIBallDistXZ < 1.2f) {
				if (this.Param.ballTrapResponse <= 0f) {
					this.AICommanderEnd();
					if (this.FieldScr.checkLineSimple(this._transform.position, -1f)) {
						Vector3 dirNml = (plBallScr._transform.position - this._transform.position).normalized;
						DirRotByNmlVec(dirNml, 1f);
					}
					this.PlMgrScr.SetBallKeepPlayer (this.PlayerTm, this.PlayerNo, 0.5f, false);
					Singleton<SoundUtil>.I.CallSysSE_Trap();
					plBallScr.SetBallTrapEffect ();
					return false;
				}
			}
		}

		if (!isBallHit) {
			return false;
		}
		// While the ball's after-kick timer is running, collisions are ignored unless this team is
		// taking the kick-off.
		if ((this.PlMgrScr.BkInfo_IsKickOff (this.PlayerTm) == false) && plBallScr.kickAfterTimer > 0f)
		{
			return false;
		}

		int nextPhase1 = 0;	// 指定フェイズの処理を行うパターン判定の引数用
		bool result = false;
		// プレイヤー
		if (this.PlayerNo != 0)	// キーパー以外はTRAPへ
		{
			// Every non-keeper hit becomes a trap with sub-phase 0; the keeper-only rules below
			// are skipped.
			this.PlSetPhase(PlMovePhase.PLM_TRAP, nextPhase1, 0);
			this.AICommanderEnd ();
			result = true;
		}
		else
		{
			GKKickRequest = false;
			// A keeper cannot collect a ball whose last keeper is still in the penalty-kick phase.
			PlayerScript target = this.PlMgrScr.GetLastBallKeepPlayerScr();
			if (target != null) {
				if (target.GetPhase() == PlMovePhase.PLM_PENALTY_KICK) {
					return false;
				}
			}
			// A true stateBridge means the catch is rejected. Each rule below only runs while it
			// is still false, so the first matching rule decides.
			bool stateBridge = false;
			if (this.PlMgrScr.BkInfo_IsGkNoCatch())
			{
				stateBridge = true;
			}

			// モンスター７つ目の取れない判定にMonsterIDを使用できなかったのでここで対処
			if (!stateBridge)
			{
				if ((this.Param.personId >= 9000) && (this.Param.personId <= 9999) && (this.Param.rarity == 1))
				{
					// For this personId range with rarity 1, a ball outside foot-to-breast height
					// is rejected 70% of the time, since Random.Range(0, 1) < 0.7.
					if (!plBallScr.IsBallHgt_Foot_to_Brest())
					{
						if( UnityEngine.Random.Range( 0f, 1f ) < 0.7f )
						{
							stateBridge = true;
						}
					}
				}
			}

			if (!stateBridge) {
				// This takes the angle of the ball around a point one unit above the keeper,
				// measured from straight up. The x value is mirrored for team 0 so both keepers
				// share the same sectors. For example, a team 1 ball one unit to the side at that
				// height gives x 1 and top 0, so 90°, which is sector 4. For team 0 the same ball
				// gives -90°, wrapped to 270°, which is sector 8.
				float x = plBallScr._transform.position.x - this._transform.position.x;
				float top =  plBallScr._transform.position.y - this._transform.position.y;
				if( this.PlayerTm == 0 )
				{
					x *= -1f;
				}
				top --;
				float y = Mathf.Atan2( x, top) * Mathf.Rad2Deg;
				if ( y < 0)
				{
					y += 360;
				}
				y %= 360;
				// gkPoorCourse 1 to 8 each names one 45° sector that the keeper cannot catch; 0
				// disables the rule. Sector 2 wraps around 0°, which is why it is tested with an
				// OR.
				if( Param.gkPoorCourse != 0 )
				{
					if( Param.gkPoorCourse == 1 && y >= 292.5f && y < 337.5f )
					{
						stateBridge = true;
					}
					
					if( Param.gkPoorCourse == 2 )
					{
						if( (y >= 337.5f) || (y < 22.5f ))
						{
							stateBridge = true;
						}
					}
					if( Param.gkPoorCourse == 3 && y >= 22.5f && y < 67.5f )
					{
						stateBridge = true;
					}
					if( Param.gkPoorCourse == 4 && y >= 67.5f && y < 112.5f )
					{
						stateBridge = true;
					}
					if( Param.gkPoorCourse == 5 && y >= 112.5f && y < 157.5f )
					{
						stateBridge = true;
					}
					if( Param.gkPoorCourse == 6 && y >= 157.5f && y < 202.5f )
					{
						stateBridge = true;
					}
					if( Param.gkPoorCourse == 7 && y >= 202.5f && y < 247.5f )
					{
						stateBridge = true;
					}
					if( Param.gkPoorCourse == 8 && y >= 247.5f && y < 292.5f )
					{
						stateBridge = true;
					}
				}
			}

			if (!stateBridge)
			{
				// A ball beyond the half-pitch height value in z, or any ball after a goal has
				// been scored, cannot be caught.
				float w = Mathf.Abs(plBallScr._transform.position.z);
				if (w >= FieldScr.ptcHEIGHT_H)
				{
					stateBridge = true;
				}
				if (this.GameMgrScr.mtcIsGoalIn)
				{
					stateBridge = true;
				}
			}
			if (!stateBridge && ballKickInfo.isTrPosActive && this.PlMgrScr.BkInfo_IsOppoCentering(this.PlayerTm)) //相手サイドのセンタリングは受けられない
			{
				// On an opponent's cross with an active trajectory, the ball must be within
				// gkHighPower + 2 vertically. For example, with gkHighPower 1.5 a ball 3.6 above
				// or below is rejected.
				float v = Mathf.Abs(plBallScr._transform.position.y - this._transform.position.y);
				if (v > this.Param.gkHighPower + 2f)
				{
					stateBridge = true;
				}
			}
			if (!stateBridge)
			{
				float ballDistX = plBallScr._transform.position.x - this._transform.position.x;
				ballDistX = Mathf.Abs(ballDistX);
				// The sideways reach is tested on x only, against gkCatchRange.
				if (ballDistX >= this.Param.gkCatchRange)
				{
					stateBridge = true;
				}
			}

			if (!stateBridge) {
				// キーパー処理

				// --------------------------------------------------.
				// キャッチ成分保持
				this.GKHandBall = this.gkPenaltyAreaCheck ();
				// 触ったのが自分の味方だとハンドにならない
				if (this.GKHandBall) {
					if (PlMgrScr.GetLastBallKickTeam () == this.PlayerTm) {
						this.GKHandBall = false;
					}
				}

				// --------------------------------------------------.
				// キャッチ判定が通ってます

				// フェイズ判定
				switch (this.mPhase0) {
				// Each dive phase maps to its own trap sub-phase (10, 20, 30, 40 or 50) so the
				// trap handler knows which dive caught the ball, and each records a catch point. A
				// catch from any other phase keeps sub-phase 0 and scores nothing.
				case PlMovePhase.PLM_GK_JUMP_L:
					nextPhase1 = 10;
					this.GameMgrScr.SetRealCondition_Keeper(this, false);
					this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_CATCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					break;
				case PlMovePhase.PLM_GK_JUMP_R:
					nextPhase1 = 20;
					this.GameMgrScr.SetRealCondition_Keeper(this, false);
					this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_CATCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					break;
				case PlMovePhase.PLM_GK_JUMP:
					nextPhase1 = 30;
					this.GameMgrScr.SetRealCondition_Keeper(this, false);
					this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_CATCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					break;
				case PlMovePhase.PLM_GK_JUMPOUT_L:
					nextPhase1 = 40;
					this.GameMgrScr.SetRealCondition_Keeper(this, false);
					this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_CATCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					break;
				case PlMovePhase.PLM_GK_JUMPOUT_R:
					nextPhase1 = 50;
					this.GameMgrScr.SetRealCondition_Keeper(this, false);
					this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_CATCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					break;
				default:
					break;
				}

				this.PlSetPhase (PlMovePhase.PLM_TRAP, nextPhase1, 0);
				this.AICommanderEnd ();
				result = true;
			} else {
				// キャッチのキーパーだけど失敗としてます
				// パンチっぽく
				switch (this.mPhase0) {
				// A rejected contact during a dive counts as a punch once per contact, guarded by
				// catchSoundFlag. In any other phase a rejected contact simply returns false.
				case PlMovePhase.PLM_GK_JUMP:
				case PlMovePhase.PLM_GK_JUMP_L:
				case PlMovePhase.PLM_GK_JUMP_R:
				case PlMovePhase.PLM_GK_JUMPOUT_L:
				case PlMovePhase.PLM_GK_JUMPOUT_R:
					if( !catchSoundFlag ){
						catchSoundFlag = true;
						Singleton<SoundUtil>.I.CallSysSE_Punching();
						this.GameMgrScr.SetRealCondition_Keeper(this, true);
						this.GameMgrScr.AddEventTechPts( this.PlayerTm, PLPTS.PTS_GK_PUNCH, 1, this.GameMgrScr.GetTechPtsPlIndexNo(this.PlayerNo) );
					}
					break;
				}

				result = false;
			}
        }
        return result;
    }

	// ハンド可能か判定用関数.
	public bool gkPenaltyAreaCheck()
	{
		// The box is |x| ≤ 17.5, with z between the goal line and 33 on this team's own end. The
		// bounds are inclusive, so a keeper exactly at 33 still counts as inside.
		if( this._transform.position.x < -17.5 || this._transform.position.x > 17.5 )
		{
			return false;
		}
		if( this.PlayerTm == 0 )
		{
			if( this._transform.position.z < -GOAL_LINE || this._transform.position.z > -33f )
			{
				return false;
			}
		}
		else
		{
			if( this._transform.position.z > GOAL_LINE || this._transform.position.z < 33 )
			{
				return false;
			}
		}
		return true;
	}

	// スタミナを減らす関数.
	private void StaminaCheck()
	{
		// ボールを持っている以外は除外.
		if (!this.IsBallKeep ())
		{
			return;
		}

		if (this.GameMgrScr.IsGamePause ())
		{
			return;
		}

		// フリーズ系は除外.
		if (this.PlMgrScr.IsStmAllTimeMax()) return;
		// 特殊状態で消費しない場合は除外.
		if (this.PlMgrScr.IsStmDecStop ()) return;
		if (this.PlMgrScr.IsStmFreeze ()) return;
		// セットプレイ中は除外.
		if (this.mPhase0 == PlMovePhase.PLM_KICK_OFF_KICK) return;
		if (this.mPhase0 == PlMovePhase.PLM_CORNER_KICK) return;
		if (this.mPhase0 == PlMovePhase.PLM_THROWIN) return;
		if (this.mPhase0 == PlMovePhase.PLM_FREE_KICK) return;
		if (this.mPhase0 == PlMovePhase.PLM_GOAL_KICK) return;
		if (this.mPhase0 == PlMovePhase.PLM_PENALTY_KICK) return;
		// OnMove sets RunInertiaPow to -1 on every non-running frame, so holding the ball while
		// standing costs half. For example, staminaSub 2 at rate 1 costs 1 per call when running
		// and 0.5 when not. The value is read from the previous frame, because this runs before
		// the phase handler.
		float movR = 1f;
		if (this.RunInertiaPow < 0) {
			movR = 0.5f;
		}

		this.GetStamina().Pay( movR * this.Param.staminaSub * GetStaminaSubRate(), this.PlayerTm, this.PlayerNo );
	}

	public bool IsDogFightVs()
	{
		// The result is true only for WIN or LOST; NONE and any other status give false.
		return (this.PlDogFightSts == PlayerScript.PL_DOGFIGHT_STS.WIN || 
		        this.PlDogFightSts == PlayerScript.PL_DOGFIGHT_STS.LOST) ? true : false;
	}

	// 移動動作中.
	private void OnMove()
	{
		// These checks run every frame before the phase dispatch, so skill and stamina effects
		// apply whatever the current phase is.
		this.bodyBallHitCheck();
		this.AICommanderCheck();
		this.CaptainSkillCheck();
		this.FriendSkillCheck();
		this.ActionSkillCheck();
		this.PassiveSkillCheck();
		this.StaminaCheck();

		// Phase handlers set IsMoveRun back to true when they run, and the timers below depend on
		// it.
		IsMoveRun = false;
		switch (mPhase0) {
		// After the handler, the damage, tackle, trap and control checks run in that order and the
		// first that returns true stops the rest. So damage in a frame prevents a trap in that
		// frame.
		case PlMovePhase.PLM_WAIT:			Ph0_Wait();					if(DamageCheck() == true) break;if(TklCheck() == true) break;if(TrapCheck() == true) break;if(CtrlPlCheck() == true) break;break;
			case PlMovePhase.PLM_RUN:				Ph0_Run();					if(DamageCheck() == true) break;if(TklCheck() == true) break;if(TrapCheck() == true) break;if(CtrlPlCheck() == true) break;break;
		case PlMovePhase.PLM_FEINT:			Ph0_Feint();				break;
		case PlMovePhase.PLM_SHOOT_KICK:	Ph0_Kick();					break;
		case PlMovePhase.PLM_SHOOT_VOLLEY:	Ph0_Kick();					break;
		case PlMovePhase.PLM_SHOOT_SLIDING:	Ph0_SldDivKick();			break;
		case PlMovePhase.PLM_SHOOT_DIVING:	Ph0_SldDivKick();			break;
		// Only the pass-kick phase also pulls a ball-holding keeper back inside the box.
		case PlMovePhase.PLM_PASS_KICK:		Ph0_Kick();					gkRangeOutCheck();break;
		case PlMovePhase.PLM_PASS_VOLLEY:	Ph0_Kick();					break;
		case PlMovePhase.PLM_PASS_DIVING:	Ph0_SldDivKick();			break;
		case PlMovePhase.PLM_TACKLE:		Ph0_Tackle();				break;
		case PlMovePhase.PLM_SLIDING:		Ph0_Sliding();				break;
		case PlMovePhase.PLM_GK_GUARD:		GkGuard();			if(TrapCheck()) break;break;
		case PlMovePhase.PLM_DAMAGE:		Ph0_Damage();				break;
		// Checks run only if the control handler left the phase as CONTROL. CtrlPlCheck is not
		// repeated because the player is already controlled.
		case PlMovePhase.PLM_CONTROL:		if(this.PlInGame){Ph0_Control();if(mPhase0==PlMovePhase.PLM_CONTROL){if(DamageCheck()==true){break;}if(this.TklCheck()==true){break;}if(this.TrapCheck()==true){break;}}}break;
		case PlMovePhase.PLM_KICK_OFF_KICK:	Ph0_KickOff();				break;
		case PlMovePhase.PLM_TRAP:			Ph0_Trap();					break;
		case PlMovePhase.PLM_THROWIN:		Ph0_ThrowIn();				break;
		case PlMovePhase.PLM_PENALTY_KICK:	Ph0_PenaltyKick();			break;
		case PlMovePhase.PLM_FREE_KICK:		Ph0_FreeKick();				break;
		case PlMovePhase.PLM_CORNER_KICK:	Ph0_CornerKick();			break;
		case PlMovePhase.PLM_GOAL_KICK:		Ph0_GoalKick();				break;
		case PlMovePhase.PLM_MOTION_DEMO:	Ph0_MotionDemo();			break;
		case PlMovePhase.PLM_GK_JUMP:		ph0_GKJump();				break;
		case PlMovePhase.PLM_GK_JUMP_L:		ph0_GKJumpL();				break;
		case PlMovePhase.PLM_GK_JUMP_R:		ph0_GKJumpR();				break;
		case PlMovePhase.PLM_GK_JUMPOUT_L:	ph0_GKJumpOutL();			break;
		case PlMovePhase.PLM_GK_JUMPOUT_R:	ph0_GKJumpOutR();			break;
		case PlMovePhase.PLM_GK_ROB:		ph0_GKRobBall();			break;
		case PlMovePhase.PLM_GK_SIDE_STEP_HAND:	ph0_GKSideStepHand();		break;
		case PlMovePhase.PLM_GK_SIDE_STEP_FOOT:	ph0_GKSideStepFoot();		break;
		case PlMovePhase.PLM_TIME_WAIT:		Ph0_TimeWait();				if(DamageCheck() == true) break;if(TklCheck() == true) break;if(TrapCheck() == true) break;if(CtrlPlCheck() == true) break;break;
		case PlMovePhase.PLM_WAIT_IN_GAME:	Ph0_WaitInGame();			break;
		case PlMovePhase.PLM_PASSIVE_SKILL:	ph0_PassiveSkill();			break;
		case PlMovePhase.PLM_PASS_CUT:		ph0_PassCut();				break;
		case PlMovePhase.PLM_REP_SHOOT_KICK:	ph0_RepShootKick();			break;
		case PlMovePhase.PLM_DEFUP:			ph0_DefUp();				break;
		case PlMovePhase.PLM_GK_JUMP_VS:	ph0_GKJumpVS();				break;
		case PlMovePhase.PLM_WALL_JUMP:		ph0_wallJump();				break;
	    case PlMovePhase.PLM_GK_MISS_STEP:		ph0_GKMissStep();					break;
		case PlMovePhase.PLM_GK_BALL_PUT:		ph0_GKBallPut();					break;
		case PlMovePhase.PLM_JUMP_DRIBBLE:		ph0_JumpDribble();					break;
		case PlMovePhase.PLM_GK_ANGER:			ph0_GKAngrey();						break;
		case PlMovePhase.PLM_GK_ASKL_SAVE:		ph0_GkASklSave();					break;
		case PlMovePhase.PLM_GK_ASKL_JUMP_PUNCH:	Ph0_GkAsklJumpPunch();				break;
		case PlMovePhase.PLM_BB_BATTER:		Ph0_BaseBallBatter();				break;
		case PlMovePhase.PLM_EXTRA_SKILL:	Ph0_ExtraSkill(); break;
		}

		// Clearing the trigger here stops a hit that no check consumed this frame from carrying
		// into the next.
		this.mIsBallHitCollTrig = false;

		if( IsMoveRun )
		{
			RunTime += Singleton<TimeManager>.I.DeltaTime3D;
			// During the first 0.2 s of running NoRunTime is 100, and after that it is 0.
			NoRunTime = RunTime >= 0.2f ? 0 : 100f;
		}
		else
		{
			NoRunTime += Singleton<TimeManager>.I.DeltaTime3D;
			RunTime = 0;
			RunInertiaPow = -1;
		}

		// 範囲制限.
		plRangeCheck();
		// ゴール範囲外は侵入を拒否.
		plGoalRangeCheck();
	}

	// 移動範囲を制限する関数.
	private void plRangeCheck()
	{
		float minX = runOkRange.xMin;
		float maxX = runOkRange.xMax;
		float minZ = runOkRange.yMin;		//	yMinがz
		float maxZ = runOkRange.yMax;
		// (min - max) is minus the range width, so both bounds move down by half of it: the Rect's
		// position is read as the centre. Example: xMin -10, xMax 10 gives a clamp from -20 to 0.
		float outMinX = (minX - maxX) * 0.5f + minX;
		float outMaxX = (minX - maxX) * 0.5f + maxX;
		float outMinZ = (minZ - maxZ) * 0.5f + minZ;
		float outMaxZ = (minZ - maxZ) * 0.5f + maxZ;

		// Each axis is clamped on its own and y is left unchanged.
		Vector3 pos = this._transform.position;
		if( pos.x < outMinX ){
			pos.x = outMinX;
		}
		if( pos.x > outMaxX ){
			pos.x = outMaxX;
		}
		if (pos.z < outMinZ)
		{
			pos.z = outMinZ;
		}
		if (pos.z > outMaxZ)
		{
			pos.z = outMaxZ;
		}
		this._transform.position = pos;
	}

	// ボールを持ったキーパーがペナルティエリアのラインを越えないようにする関数.
	private void gkRangeOutCheck()
	{
		// This acts only on the keeper while holding the ball with hands. z is pushed back to ±33,
		// the same box edge used by gkPenaltyAreaCheck, and x is not clamped.
		Vector3 pos = this._transform.position;
		if( this.PlayerNo == 0 )
		{
			if( this.GKHandBall )
			{
				if( this.PlayerTm == 0 )
				{
					if( this._transform.position.z > -33f )
					{
						pos.z = -33f;
					}
				}
				else
				{
					if( this._transform.position.z < 33f )
					{
						pos.z = 33f;
					}
				}
				this._transform.position = pos;
			}
		}
	}

	// ゴール範囲外なら押し出しで侵入は不可.
	private void plGoalRangeCheck()
	{
		if (this.GameMgrScr.IsMatchGame())
		{
			BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
			float rad = plBallScr.GetBallCollRadius();
			Vector3 pos = this._transform.position;
			// A player at exactly z 0 is treated as being on the negative end.
			float zSign = (pos.z > 0f) ? 1f : -1f;
			float goalLineZ = FieldScr.ptcHEIGHT_H;
			// overLine is how far the player is past the goal line, minus one ball radius, on
			// whichever end the player is nearer.
			float overLine = pos.z * zSign - (goalLineZ - rad);
			if (overLine > 0f)
			{
				float postOuter = 0f;
				float postInner = 0f;
				float pushX = 1000f;
				// GetPostWidth returns the inner and outer post offsets in postInner and postOuter; only a
				// player between them is pushed out.
				this.FieldScr.GetPostWidth(out postInner, out postOuter);
				if (pos.x < 0f)
				{
					if (pos.x > -postOuter && pos.x < -postInner)
					{
						// toOuter and toInner are signed x offsets to the two post edges, and the
						// smaller move wins. For example, with inner 3, outer 4 and x -3.3,
						// toOuter is -0.7 and toInner is 0.3, so the player moves to -3.0.
						float toOuter = -postOuter - pos.x;
						float toInner = -postInner - pos.x;
						// より近いポストを探して、行けないところは除外する
						pushX = ((toOuter * -1) > toInner) ? toInner : toOuter;
					}
				}
				else if (pos.x < postOuter && pos.x > postInner)
				{
					float toOuter = postOuter - pos.x;
					float toInner = postInner - pos.x;
					pushX = (toOuter > (toInner * -1)) ? toInner : toOuter;
				}
				if (pushX < 1000f)
				{
					// A player less than one ball radius past the line is pushed back along z
					// instead of sideways. A player deeper than that is moved on x.
					if (overLine < rad)
					{
						pos.z = (goalLineZ - rad) * zSign;
					}
					else{
						pos.x += pushX;
					}
					this._transform.position = pos;
				}
			}
		}
	}

	// 待機状態かを確認する関数.
	public bool isPlWait()
	{
		return this.mPhase0 == PlMovePhase.PLM_WAIT;
	}

	// 待機.
	private void Ph0_Wait()
	{
		// Each waiting frame resets action multipliers to 1 and clears per-action flags, so the
		// next action starts from defaults.
		this.chaseSpeedRate = 1f;
		this.actionShootPower = 1f;
		this.actionPassPower = 1f;
		this.actionPassCutPower = 1f;
		this.actionGkCatchPower = 1 ;
		this.actionSkillStartFlag = false;
		this.actionStamina = 0f;
		this.chargeSetFlag = false;
		this.markTimer = 0f;
		this.markCount = 0;
		this.mIsWallJmpColl = false;
		this.mIsGkSaveColl = false;
		this.mIsGkSvBoxColl = false;
		this.BodyHitDisable = false;
		this.PlBGetAtckStartPos = new Vector3(1000f, 1000f, 1000f);
		throwInRunKind = 0;
		this.PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.NONE;
		// 蹴りエフェクトのお掃除
		Transform tmpTransform = this._transform.FindChild("efct5");
		if (tmpTransform != null) {
			GameObject.Destroy (tmpTransform.gameObject);
		}

		// 重力停止しているかもしれないの、各重力方向を戻す処理
		Vector3 pos = _transform.position;
		pos.y = 0;
		this._transform.position = pos;
		if( LookDirFlag )
		{
			if( LookDirGo == null )
			{
				// With no look target, a keeper holding the ball faces +z on team 0 or -z on team
				// 1. Every other player faces the ball.
				BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
				if( this.PlayerNo == 0 && IsBallKeep() )
				{
					Vector3 n = this.PlayerTm == 0 ? new Vector3( 0.0f, 0f, 1f) : new Vector3( 0.0f, 0f, -1f );
					this.DirRotByNmlVec( n, BASE_LERP );
				}
				else
				{
					this.DirRotByTargetPos( plBallScr._transform.position, BASE_LERP );
				}
			}
			else{
				this.DirRotByTargetPos( LookDirGo.transform.position, BASE_LERP );
			}
		}

		if (this.PlayerNo == 0) {
			// The keeper's idle animation depends on whether the ball is held in hands.
			SetAnimNo (this.GKHandBall ? ChrAnimNo.GkBallIdle : ChrAnimNo.GkIdle, 1f);
		} else {
			SetAnimNo (ChrAnimNo.PlIdle, 1f);
		}
    }

	private void Ph0_TimeWait()
	{
		// Sub-phase 0 is a one-frame setup that arms both timers and drops the player to the
		// ground. Sub-phase 1 counts down each frame.
		switch (this.mPhase1) {
		case 0:
			this.mPhase1 ++;
			mTimer1 = plRarityTimerSet();
			mTimer2 = plRandomTimerSet();

			Vector3 rot = this._transform.position;
			rot.y = 0f;
			this._transform.position = rot;
			break;
		case 1:
			float dTime3d = Singleton<TimeManager>.I.DeltaTime3D;
			this.mTimer1 -= dTime3d;
			this.mTimer2 -= dTime3d;
			// Without a dogfight mTimer1 decides the exit, and during a dogfight mTimer2 does.
			// Expiry returns the player to WAIT and clears the dogfight status.
			float time = (this.PlDogFightSts == PlayerScript.PL_DOGFIGHT_STS.NONE) ? this.mTimer1 : this.mTimer2;
			if (time < 0f)
			{
				this.PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.NONE;
				this.PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
				this.AICommanderEnd();
			}
			if (this.PlDogFightSts == PlayerScript.PL_DOGFIGHT_STS.NONE)
			{
				
				// With no dogfight, the wait also ends early when the player is past the offside
				// line or is the closest to the ball (rank 0). The facing and animation below
				// still run in the same frame.
				if (plOffsideCheck ())
				{
					// 走り込んではいけない区域に入った時は、走りを止める
					PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
					AICommanderEnd();
				}

				if (this.RankTBallDistXZ == 0) {
					this.PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
					this.AICommanderEnd ();
				}
			}
			break;
		}
		if( LookDirFlag )
		{
			if( LookDirGo == null )
			{
				BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
				this.DirRotByTargetPos( plBallScr._transform.position, BASE_LERP );
			}
			else{
				this.DirRotByTargetPos( LookDirGo.transform.position, BASE_LERP );
			}
		}
		// The dogfight lasts only while an opponent stays in range. Once none does, the status is
		// cleared every frame.
		if( waitVSDistCheck() == true ){
			if (this.GetIsKeeper()){
				this.SetAnimNo(ChrAnimNo.GkIdle, 1f);
			}else{
				this.SetAnimNo(ChrAnimNo.Pla0700, 1f);
				DogFightWinMove();
			}
		}else{
			PlDogFightSts = PlayerScript.PL_DOGFIGHT_STS.NONE;
			this.SetAnimNo((this.GetIsKeeper() ? ChrAnimNo.GkIdle : ChrAnimNo.Pla0100), 1f);
		}
	}

	// 対決になっているか
	private bool waitVSDistCheck()
	{
		// Only opposing field players (index 1 and up) that are themselves in a dogfight are
		// considered, using the precomputed XZ distance with a 1.5 threshold.
		bool isVs = false;
		if (this.IsDogFightVs ())
		{
			for ( int i = 1; i < PlayerManagerScript.TEAM_PLAYER_NUM; i ++ )
			{
				PlayerScript plScr = this.PlMgrScr.GetPlayerScr(this.TargetTm, i);
				if (plScr != null)
				{
					if (!plScr.IsDogFightVs ())
					{
						continue;
					}
					if ( this.ToOPlDistXZ[this.TargetTm, i] < 1.5f ){
						isVs = true;
					}
				}
			}
		}
		return isVs;
	}
	// 対決になっているか
	private bool waitVSMoveDistCheck(Vector3 pos)
	{
		bool isVs = false;
		if (this.IsDogFightVs ())
		{
			for ( int i = 1; i < PlayerManagerScript.TEAM_PLAYER_NUM; i ++ )
			{
				PlayerScript plScr = this.PlMgrScr.GetPlayerScr(this.TargetTm, i);
				if (plScr != null)
				{
					if (!plScr.IsDogFightVs ())
					{
						continue;
					}
					// Unlike waitVSDistCheck, this measures a full 3D distance from the given
					// position rather than the player's own cached XZ distance.
					float len = (plScr._transform.position - pos).magnitude;
					if ( len < 1.5f ){
						isVs = true;
					}
				}
			}
		}
		return isVs;
	}

	// オフサイドラインを越えているかの判定
	private bool plOffsideCheck()
	{
		bool isOffside = false;
		// Team 0 is past the line when its z is greater than team 1's offside line, and team 1
		// when its z is less than team 0's line.
		if (this.PlayerTm == 0)
		{
			Vector3 offsideLineTeam = this.PlMgrScr.GetOffsideLineTeam1();
			if (this._transform.position.z > offsideLineTeam.z)
			{
				isOffside = true;
			}
		}
		else
		{
			Vector3 offsideLineTeam = this.PlMgrScr.GetOffsideLineTeam0();
			if (this._transform.position.z < offsideLineTeam.z)
			{
				isOffside = true;
			}
		}
		return isOffside;
	}

	// Waitループ処理.
	private void Ph0_WaitInGame()
	{
		Vector3 pos = _transform.position;
		// Height is always dropped because pos is written back below even when no clamp applies.
		pos.y = 0;
		this.actionEffectOFF ();
		this.actionArrowDispTime = -1f;
		kickLineOn = false;
		// While fouls are enabled and this team is attacking, z is held at the opposing offside
		// line.
		if ( this.PlMgrScr.IsFoulEnable() && this.PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			if( PlayerTm == 0 ){
				Vector3 tmpL = this.PlMgrScr.GetOffsideLineTeam1();
				if( pos.z > tmpL.z ){
					pos.z = tmpL.z;
				}
			}else{
				Vector3 tmpL = this.PlMgrScr.GetOffsideLineTeam0();
				if( pos.z < tmpL.z ){
					pos.z = tmpL.z;
				}
			}
		}
		this._transform.position = pos;
		this.PlMgrScr.SetPlEffect_KickMissOff( this.PlayerTm, this.PlayerNo );
		// Once the player is in game, the phase moves on to WAIT or WALL_JUMP at once. Until then
		// it idles here.
		if( this.PlInGame )
		{
			if( this.wallPosition == false )
			{
				this.PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
				this.AICommanderEnd();
			}
			else{
				this.PlSetPhase (PlMovePhase.PLM_WALL_JUMP, 0, 0);
				this.AICommanderEnd();
			}
		}else{
			if( this.waitInGameSub() == false)
			{
				if (this.LookDirFlag)
				{
					if (this.LookDirGo == null)
					{
						BallScript plBallScr = this.PlMgrScr.GetPlBallScr();
						this.DirRotByTargetPos(plBallScr._transform.position, BASE_LERP);
					}
					else
					{
						this.DirRotByTargetPos(this.LookDirGo.transform.position, BASE_LERP);
					}
				}
				if( this.wallPosition == false ){
					SetAnimNo((this.GetIsKeeper() ? ChrAnimNo.GkIdle : ChrAnimNo.Pla0100), 1f);
				}else{
					SetAnimNo(ChrAnimNo.Plc0200, 1f);
				}
			}
		}
	}

	private bool waitInGameSub()
	{
		// The keeper never takes this path. When a throw-in wait runs, true is returned so the
		// caller skips its own facing and idle animation.
		bool isThrowInWait = false;

		// キーパーのときの立ち位置は別の所でやる.
		if (this.PlayerNo == 0) {
			return false;
		}
		switch (this.GameMgrScr.GetGameKind ()) {
		case GameManagerScript.GAME_KIND.GAME_MATCH:
			// フォーム組んでる時の動き
			switch (this.GameMgrScr.GetMtcState ()) {
			case GameManagerScript.MTC_STATE.MTC_ST_THROWIN:
				// A throwInRunKind of -1 skips the throw-in wait. Ph0_Wait resets this value to 0.
				if (throwInRunKind != -1) {
					waitTrowIn ();
					isThrowInWait = true;
				}
				break;
			}
			break;
		case GameManagerScript.GAME_KIND.GAME_TRN_06:
			if (GameMgrScr.GetFormAllMode () && throwInRunKind != -1) {
				waitTrowIn ();
				isThrowInWait = true;
			}
			break;
		default:
			break;
		}
		return isThrowInWait;
	}
}
