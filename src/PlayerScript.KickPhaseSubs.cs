/*
 * Runs a player's kick sequences as per-frame state machines. Each entry method (one-two pass,
 * dribble shoot, running kick, penalty kick) steps `mPhase2`. Its first step copies the kick
 * parameters into `KickParamMv` and resets `KickStopDemoPhase`, `KickStopDemoTimer` and
 * `KickMvPhase`. After that it calls one `KickSub_*` variant every frame until the variant returns
 * true. The variants share `KickMvPhase` and `KickMvTimer`, and each first asks
 * `KickPhaseSub_IsStopDemo` whether the action-skill slow-motion demo is holding it.
 * `KickPhaseSub_ShotCore` applies the kick only while `IsBallKeep()` is true; if the ball was
 * lost, the animation finishes without a shot.
 */
using System;
using System.Globalization;
using UnityEngine;
using Soccer.Common;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour {
	// ワンツー時、受け手の方がプレイヤーであるときにキック位置へ走りに行く等の動作
	private bool KickPhaseSub_OneTwoPassRun() {
		// `ret` becomes true only on the frame the receiver-run sub-sequence reports it is
		// finished, and the caller treats that as the end of this kick.
		bool ret = false;
		switch(mPhase2) {
		case 0:
			// While `KeeperKickWaitCheck` is false, the method stays in case 0 and retries next
			// frame, so the kick start is delayed rather than skipped.
			if(KeeperKickWaitCheck()) {
				mPhase2++;
				// `KickParamMvPlCtrl`, `SetAnimNo` and `DirRotByTargetPos` below all read
				// `KickParamMv`, so the copy has to come first.
				CopyKickParamToMv();
				KickParamMvPlCtrl();
				SetAnimNo(KickParamMv.motNo, 1f);	// 先にキックアニメの開始をしないとキックできない。
				DirRotByTargetPos(KickParamMv.targetPos, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				// This is the only place `KickMvTimer` is set for the one-two run; the
				// receiver-run case 2 counts down what is left of these 5 seconds, with
				// `DeltaTime3D`.
				KickMvTimer = 5f;
				// 受け手の方にフェーズセットする
				PlSetOneTwoPhase(OneTwoRcvPlNo, 0);
				PlMgrScr.SetOneTwoPassCollOff(PlayerTm, PlayerNo, true);// ワンツーパスモードのプレイヤーなのでコリジョンはオフにする
				// Body hits stay off for the whole run and are restored in case 1 when the
				// sub-sequence ends.
				bodyHitDisable = true;
				SetAllAutoActionSKillDisable(true);	// 全員のオートアクションスキルを禁止
			}
			break;
		case 1:
			ret = KickPhaseSub_KickSub_OneTwoPassRun();
			if(ret) {
				PlMgrScr.SetOneTwoPassCollOff(PlayerTm, PlayerNo, false);// ワンツーパスモード解除
				bodyHitDisable = false;
				PlayerScript pscr = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoRcvPlNo);
				// Only a partner whose `OneTwoDuoPhase` is 0 gets its body hits restored here;
				// partners in other duo phases keep their current flag.
				if(pscr.OneTwoDuoPhase == 0) {
					pscr.bodyHitDisable = false;	// NonMoveのデュオだったらそちらも戻す
				}
				PlMgrScr.CtrlPlChg_OffeBallNoChg(false);
				PlMgrScr.CtrlPlChg_OffeNoChg(false);
				SetAllAutoActionSKillDisable(false);	// 全員のオートアクションスキルを有効化
				// スキルは一定時間使わないように
				actionSkillNoCheckTimeDict[invocationActionSkillId] = 1f;
				PlOneTwoPassDisTimer = 0.15f;
			}
			break;
		}
		return ret;
	}
	/// <summary>
	/// Dribble-shoot entry: it starts a feint animation, then hands over to
	/// `KickPhaseSub_KickSub_DribbleShoot`.
	/// </summary>
	private bool KickPhaseSub_DribbleShoot() {
		bool ret = false;
		switch(mPhase2) {
		case 0:
			if(KeeperKickWaitCheck()) {
				// In a replay the facing flag is not set, so the body is turned toward the target
				// here before the normal start.
				if(Singleton<GameManagerScript>.I.IsMtcInReplay()) {
					// リプレイなどでは向きフラグが立っていないのでここで強制的に体の向きを蹴りたい方向にする
					DirRotByTargetPos(KickParamMv.targetPos, 1f);
				}
				mPhase2++;
				CopyKickParamToMv();
				KickParamMvPlCtrl();
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				// The animation asset named by the invoked action skill replaces the clip of the
				// generic feint number set below.
				overrideAnimationName = Singleton<GameManagerScript>.I.ActionSkills[invocationActionSkillId].AnimationAssetName;
				// アニメーション速度
				float anim_speed = float.Parse(KickParamMv.exParams.Split(',')[2], CultureInfo.InvariantCulture);
				// A zero or negative speed falls back to normal speed, so "0.3,20,0" plays at 1.
				if(anim_speed <= 0) {
					anim_speed = 1;
				}
				SetAnimNo(ChrAnimNo.ActFeintLeft, anim_speed);
			}
			break;
		case 1:
			ret = KickPhaseSub_KickSub_DribbleShoot();
			break;
		}
		return ret;
	}
	/// <summary>
	/// Running kick: the FK-special path starts the kick animation at once, while the normal path
	/// first runs the player onto the ball.
	/// </summary>
	private bool DushKickPhaseSub() {
		// 走っていて移動可能時のキック動作
		bool ret = false;
		float tmp_chase;
		if(specialFKFlag) {
			switch(mPhase2) {
			case 0:
				mPhase2++;
				KICKID kickId = GetKickIdSpecialFk();
				if(kickId != KICKID.NULL) {	// 特殊FKシュートの場合
					// FK用の方向などの決定はACTSKLの方でやるので一応呼んでおく(ダミーデータ取得)
					Soccer.Common.GameKickDataModelAbstract.Param dummy_data = GetKickData((int)kickId, Param.actionSkill);
					KickParamMotSet(dummy_data);
				}
				CopyKickParamToMv();
				KickParamMvPlCtrl();
				SetAnimNo(KickParamMv.motNo, 1f);
				KickStopDemoPhase = 0;
				KickStopDemoTimer = 0f;
				KickMvPhase = 0;
				break;

			case 1:
				ret = KickPhaseSub_KickSub_Normal();
				break;
			}
		} else {
			// Normal path: case 0 copies parameters, case 1 chases the ball until it is at the
			// feet, and case 2 runs the standard kick.
			switch(mPhase2) {
			case 0:
				mPhase2++;
				CopyKickParamToMv();
				KickParamMvPlCtrl();
				break;

			case 1:	// すぐに蹴りたい場合はここに来ない
				// When the ball is within 0.5 XZ units, the player takes possession, starts the
				// kick motion, faces the target and stops with a zero move.
				if(ToIBallDistXZ < 0.5f) { // ボールが足元に入ったら蹴る
					mPhase2++;
					PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f);
					SetAnimNo(KickParamMv.motNo, 1f);
					DirRotByTargetPos(KickParamMv.targetPos, 1f);
					KickStopDemoPhase = 0;
					KickStopDemoTimer = 0f;
					KickMvPhase = 0;
					MoveRun(Vector3.zero, -1f);
				}
				else { // ボールに近づく
					// `chaseSpeedRate` is swapped to the FK/PK run rate only for this `MoveRun`
					// call, then restored in the same frame. Without the restore, later movement
					// would keep the kick run rate.
					tmp_chase = chaseSpeedRate;
					chaseSpeedRate = KickParamMv.fkpkRunRate;
					MoveRun(ToIBallDirXZNml, 1f);
					chaseSpeedRate = tmp_chase;
				}
				break;

			case 2:
				ret = KickPhaseSub_KickSub_Normal();
				break;
			}
		}
		// Shooting-target state is cleared once, on the frame the sequence finishes.
		if(ret) {
			//試合中のみ有効
			SetTargetGkShooting(false);
		}
		return ret;
	}
	private bool DushKickPhaseSub_PK() {
		// ＰＫキック動作
		bool ret = false;
		float tmp_chase;

		switch(mPhase2) {
		case 0:
			mPhase2 ++;
			CopyKickParamToMv();
			KickParamMvPlCtrl();
			break;

		case 1:
			{
				mPhase2++;
				BallScript bscr = PlMgrScr.GetPlBallScr();
				// `vect` points from the target back through the ball and is 0.7 long. For
				// example, ball (0,0,11) and target (0,0,0) give (0,0,0.7), so `reBallPos` is
				// (0,0,11.7), just behind the ball.
				Vector3 vect = (KickParamMv.targetPos - bscr.transform.position).normalized * 0.7f * (-1);
				reBallPos = bscr.transform.position + vect;
				//左右の位置補正
				plRun = new Vector3(reBallPos.x, 0, reBallPos.z);
				// With `footLR` true the run-up point moves 0.2 sideways: team 1 goes to x − 0.2
				// and other teams to x + 0.2.
				if(KickParamMv.footLR == true) {
					if(PlayerTm == 1) {
						plRun = new Vector3(reBallPos.x - 0.2f, 0, reBallPos.z);
					}
					else {
						plRun = new Vector3(reBallPos.x + 0.2f, 0, reBallPos.z);
					}
				}

				// The run direction is fixed once here and not re-aimed while the player moves
				// toward `plRun`.
				plRunor = (plRun - transform.position).normalized;	//移動方向
			}
			break;

		case 2:
			{
				//目標位置から一定の位置まで移動
				float tmp_distance = Vector3.Distance(plRun, transform.position);
				// Within 0.45 of the run-up point, the player takes the ball, starts the kick
				// motion and stops moving.
				if(tmp_distance <= 0.45f) {
					mPhase2++;
					PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f);
					SetAnimNo(KickParamMv.motNo, 1f);
					DirRotByTargetPos(KickParamMv.targetPos, 1f);
					KickStopDemoPhase = 0;
					KickStopDemoTimer = 0f;
					KickMvPhase = 0;
					MoveRun(Vector3.zero, -1f);
				} else {
					tmp_chase = chaseSpeedRate;
					chaseSpeedRate = KickParamMv.fkpkRunRate;
					MoveRun(plRunor, 1f);
					chaseSpeedRate = tmp_chase;
				}
			}
			break;

		case 3:
			ret = KickPhaseSub_KickSub_Normal();
			break;
		}
		if(ret) {
			//試合中のみ有効
			SetTargetGkShooting(false);
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_Normal() {
		// 一般的、標準的なパターン
		bool	ret = false;
		bool	yet = false;
		// With no stop time (`shstop` ≤ 0) no demo runs and `yet` stays false, so the sequence
		// never holds.
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				// The kick is applied on the animation's KICK action frame or at motion end,
				// whichever comes first. The phase moves on even without the ball, so the
				// follow-through still plays.
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) KickPhaseSub_ShotCore();
				}
				break;
				
			case 1:
				if(IsMotionEnd()) {
					// A negative `after_flz_tm` ends the kick at motion end. Zero or more freezes
					// for that many seconds; for example 0 ends on the next frame, because 0 − dt
					// ≤ 0.
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 2:
				// This freeze uses Unity's `Time.deltaTime`, while the other timers in this file
				// use the `TimeManager` clocks.
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	/// <summary>
	/// Two-motion kick: the first motion plays out, the second motion (`motS2No`) starts, and one
	/// frame later the body turns toward the target before the kick frame.
	/// </summary>
	private bool KickPhaseSub_KickSub_Reversal() {
		// 斜め方向を向くパターン
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				if(IsMotionEnd()) {
					KickMvPhase++;
					SetAnimNo(KickParamMv.motS2No, 1f);
				}
				break;

			case 1:
				KickMvPhase++;
				// The turn uses rate 0.85 here, where most other kicks use 1.
				DirRotByTargetPos(KickParamMv.targetPos, 0.85f);
				break;

			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) KickPhaseSub_ShotCore();
				}
				break;
				
			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_StepIn() {
		// ステップインフェイントしてからのシュート動作
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {	// アクションスキルデモなら出来る限りキック中断などの状態変更は控える
			switch(KickMvPhase) {
			case 0:
				if ((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					// With the ball, it is rolled along the step-in direction and held without
					// snapping to the feet. Without it, the sequence jumps to phase 3 and skips
					// the shot.
					if(IsBallKeep()) {
						KickRollBallStepIn(stepInShootDirXZNml);
						Singleton<PlayerManagerScript>.I.SetBallKeepPlayerNoFit(PlayerTm, PlayerNo);
						KickMvPhase = 1;
					} else {
						KickMvPhase = 3;
					}
				}
				break;
				
			case 1://フィジックス力が入るまで待機
				if(IsMotionEnd()) {
					KickMvPhase++;
					SetAnimNo(KickParamMv.motS2No, 1f);
					BallScript bscr = PlMgrScr.GetPlBallScr();
					// The player turns to face wherever the ball rolled before the second motion's
					// kick frame.
					Vector3 vect = (bscr._transform.position - _transform.position).normalized;
					DirRotByNmlVec(vect);
				}
				break;
			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					DirRotByNmlVec(KickParamMv.dirXZNml);
					KickMvPhase++;
					// Within 2 XZ units the ball is forced into possession (last argument true),
					// so the `ShotCore` call below can fire.
					if(ToIBallDistXZ < 2f){	// スライディングとは言え目前にボールが来たら重力で受ける
						PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f, true);
					}
					if(IsBallKeep()) KickPhaseSub_ShotCore();
				}
				break;
				
			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	/// <summary>
	/// Heel-kick: it waits on timers rather than on the KICK action frame, and it ends by putting
	/// the player back into the wait phase itself.
	/// </summary>
	private bool KickPhaseSub_KickSub_HeelLeft() {
		// かかとキックパターン
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				if(!GameMgrScr.IsGamePause()) {	//ポーズ中は無効
					// This wait counts real time and stops while the game is paused. Its starting
					// value is whatever `KickMvTimer` held when this sequence began.
					KickMvTimer -= Singleton<TimeManager>.I.RealTimeSpan;
					// When action skills are disabled, the timer is forced below zero so the wait
					// ends on this frame.
					if(!PlMgrScr.IsActSklEnable()) KickMvTimer = -1f;
					if(KickMvTimer < 0) {
						KickMvPhase++;
						// After the real-time wait, a further 0.264 on the 3D clock passes before
						// the shot is applied.
						KickMvTimer = 0.264f;
					}
				}
				break;

			case 1://フィジックス力が入るまで待機
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if(KickMvTimer < 0) {
					KickMvPhase++;
					if(IsBallKeep()) KickPhaseSub_ShotCore();
					KickMvTimer = 1.056f;
				}
				break;
				
			case 2:
				// At motion end, this variant ignores `after_flz_tm`. It switches straight to run
				// and `PLM_WAIT`, blocks the skill (entry 2) and clears invocation, then reports
				// done one frame later from case 3.
				if(IsMotionEnd()) {
					KickMvPhase++;
					SetAnimNo(ChrAnimNo.PlRun, 1f);
					PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
					actionEffectOFF();
					//アクションスキルのシュートは一定時間使わないように
					actionSkillNoCheckTimeDict[invocationActionSkillId] = 2;
					actionSkillInvocation = false;
					feintColReset();
				}
				break;

			case 3:
				ret = true;
				break;
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_KickFeint() {
		// キックフェイントパターン
		bool	ret = false;
		PlayerScript	plScr;
		Vector3	toPlDir;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {	// アクションスキルデモなら出来る限りキック中断などの状態変更は控える
			switch(KickMvPhase) {
			case 0:
				// 蹴る方向を基準にした回転
				float dirAgl = Mathf.Atan2(KickParamMv.dirXZNml.x, KickParamMv.dirXZNml.z) * Mathf.Rad2Deg;
				Quaternion dirRot = Quaternion.Euler(0f, dirAgl, 0f);
				// Field 1 of `exParams` picks the feint effect: 0 means none, 1 a slip, 2 a
				// stagger. It is parsed without an explicit culture.
				int feintType = int.Parse(KickParamMv.exParams.Split(',')[1]);
				if(feintType != 0) {
					// Opponent indices 1 to 10 are checked; index 0 is never affected.
					for(int j = 1; j < 11; j++) {
						plScr = PlMgrScr.GetPlayerScr(TargetTm, j);
						if(plScr != null) {
							toPlDir = plScr._transform.position - _transform.position;
							toPlDir.y = 0f;
							toPlDir = Quaternion.Inverse(dirRot) * toPlDir;	// 蹴る方向から見た相手の相対位置
							// The effect zone is a box ahead of the kicker: 0 < z < 0.7 × force
							// and |x| < 9. For example, force 20 reaches 14 units forward.
							if(toPlDir.z > 0f && toPlDir.z < KickParamMv.force * 0.7f && toPlDir.x > -9f && toPlDir.x < 9f) {
								switch(feintType) {
								case 1:	// 相手の左右の位置によって足を滑らせる向きを変える
									// `dmgDir` points from the opponent toward the kicker; the
									// opponent's side (x > 0 or not) picks the right- or left-slip
									// damage type.
									Vector3 dmgDir = (_transform.position - plScr._transform.position).normalized;
									if(toPlDir.x > 0f) {
										plScr.PlToDamage(PlayerScript.PL_DMG_TYPE.FP_MISS_STEP_R);
										plScr.PlToDmgDirSet(dmgDir);
										plScr.AICommanderEnd();
									} else {
										plScr.PlToDamage(PlayerScript.PL_DMG_TYPE.FP_MISS_STEP_L);
										plScr.PlToDmgDirSet(dmgDir);
										plScr.AICommanderEnd();
									}
									break;
								case 2:	// よろめき
									plScr.PlToDamage(PlayerScript.PL_DMG_TYPE.YOROMEKI);
									plScr.AICommanderEnd();
									break;
								}
							}
						}
					}
				}
				KickMvPhase++;
				// Case 1 waits for the feint motion to end, or for 1 second on the 3D clock if it
				// never ends.
				KickMvTimer = 1.0f;
				break;

			case 1://各演出が何フレームで終わるかがさすがに分からないのでタイマー処理も兼用している（リプレイが分かれば確実に正常になる）
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if(IsMotionEnd() || KickMvTimer < 0) {
					SetAnimNo(KickParamMv.motNo, 1f);
					DirRotByTargetPos(KickParamMv.targetPos, 0.5f);//0.5fで固定
					KickMvPhase++;
				}
				break;

			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) {
						//--上下角度リセット処理
						float kickUpDownAngle = float.Parse(KickParamMv.exParams.Split(',')[0], CultureInfo.InvariantCulture) / 100;
						KickParamMv.dirXZNml = dirAdjust(KickParamMv.dirXZNml, kickUpDownAngle);
						// The target is rebuilt as position + force × adjusted direction, so
						// `ShotCore` uses the new direction.
						Vector3 add_vec = KickParamMv.force * KickParamMv.dirXZNml + _transform.position;
						KickParamMv.targetPos = new Vector3(add_vec.x, add_vec.y, add_vec.z);
						//--上下角度リセット処理
						KickPhaseSub_ShotCore();
					}
				}
				break;
				
			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
			// Every frame the sequence is not held by the demo, the position is pulled back with a
			// −1.10 offset through `RevisePitchLinePos`.
			_transform.position = FieldScr.RevisePitchLinePos(_transform.position, -1.10f);
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_TrapVolley() {
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		float animationOffestTime = 0.08f;
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				KickMvPhase++;
				// 0.34 seconds on the 3D clock passes before the player turns and waits for the
				// kick frame.
				KickMvTimer = 0.34f;
				break;

			case 1://リプレイの方で0.34秒に設定しているのでこの数字と連動(フィジックス力が入るまで待機)
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				// Either the first motion ending or the timer running out moves on, whichever
				// comes first.
				if(IsMotionEnd() || KickMvTimer < 0) {
					KickMvPhase++;
					DirRotByTargetPos(KickParamMv.targetPos, 1f);
					KickMvTimer = animationOffestTime;
				}
				break;

			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) {
						KickPhaseSub_ShotCore();
					}
				}
				break;
				
			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_ReversalVolley() {
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		float animationOffestTime = 0.08f;
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				KickMvPhase++;
				KickMvTimer = 0.34f;
				break;

			case 1://リプレイの方で0.34秒に設定しているのでこの数字と連動(フィジックス力が入るまで待機)
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				// Unlike the trap volley, only the 0.34 timer ends this wait; motion end does not.
				if(KickMvTimer < 0) {
					KickMvPhase++;
					DirRotByTargetPos(KickParamMv.targetPos, 1f);
					KickMvTimer = animationOffestTime;
				}
				break;

			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) {
						KickPhaseSub_ShotCore();
					}
				}
				break;
				
			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_SldShoot() {
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				// アニメーション番号3「攻撃中アニメーション開始」での硬直
				if(mAnim.IsActionActive(ChrAnimAct.ATCK)) {
					KickMvPhase++;
					if(IsBallKeep()) {
						// ボールに力を加える
						KickPhaseSub_ShotCore();
					}
				}
				break;
				
			case 1:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 2:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_OneTwoPassRun() {
		// ワンツーの受け手側
		bool	ret = false;
		bool	yet = false;
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo();
		// This check runs every frame, even while the demo holds the sequence.
		if(PlEnemyFlag && IsControlPlayer()) {	// 敵の操作プレイヤーがワンツー対象ならプレイヤーチェンジ許可
			PlMgrScr.CtrlPlChg_OffeBallNoChg(true);	// 1.03でワンツー対象は敵がチェンジ最優先で選ぶように対象を選ぶ
			PlMgrScr.CtrlPlChg_OffeNoChg(true);		// 1.03でワンツー対象は敵がチェンジ最優先で選ぶように対象を選ぶ
		}
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) {
						KickPhaseSub_ShotCore();
						// 受け手の行動
						PlSetOneTwoPhase(OneTwoRcvPlNo, 1);	// ワンツーの受け手の行動を「次のボール位置へ移動開始」にセットして次行へ
						SetAnimNo(ChrAnimNo.PlRun, 1f);
					}
				}
				break;

			case 1:	// ワンツーの受け手が移動開始
				// The distance is measured before this frame's move, and the player then runs
				// straight at `OneTwoSndTagPos`.
				Vector3 tmp_plRunor = OneTwoSndTagPos - _transform.position;
				float tmp_dist = tmp_plRunor.magnitude;
				tmp_plRunor.Normalize();
				DirRotByNmlVec(tmp_plRunor);
				float tmp_chseRate = 2f;
				float tmp_rate = tmp_chseRate;
				// Speed is 2 × max speed, applied directly to the transform rather than through
				// `MoveRun`. For example, max 7 at 1/60 s gives about 0.233 units per frame.
				float tmp_speed = GetMaxSpeed() * tmp_rate;
				float tmp_out = tmp_speed * timeManager.DeltaTime3D;
				Vector3 tmp_pos = _transform.position;
				tmp_pos.x += tmp_plRunor.x * tmp_out;
				tmp_pos.z += tmp_plRunor.z * tmp_out;
				_transform.position = tmp_pos;
				// Within 0.5 units the trap motion starts, facing against `OneTwoRcvVec`.
				if(tmp_dist < 0.5f) {	// ボールに近づいたらトラップ動作に移行
					SetAnimNo(ChrAnimNo.Pla0700, 1f);
					DirRotByNmlVec(OneTwoRcvVec * (-1));
					KickMvPhase++;
				}
				break;

			case 2:	// 次トラップボール位置へ移動完了。トラップ動作終了処理立ち
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if(KickMvTimer < 0f) {
					ret = true;
				}
				break;
			}
			// From phase 1 on, the run also ends early. This happens when a holder exists who is
			// an opponent, or a teammate other than this player or the partner; or when duo phase
			// 2 sees a trap, own possession or a missed return; or when the duo phase is negative;
			// or when a partner in duo phase 0 or 1 has left `PLM_EXTRA_SKILL`.
			if(KickMvPhase > 0) {	// 終了待ち分岐
				if(PlMgrScr.IsBallKeepPlayer()) {
					PlayerScript pscr = PlMgrScr.GetBallKeepPlayerScr();
					if(pscr != null) {
						if(pscr.PlayerTm == PlayerTm) {
							if(pscr.PlayerNo != PlayerNo && pscr.PlayerNo != OneTwoRcvPlNo) {
								ret = true;
							}
						}
						else {
							ret = true;
						}
					}
				} else if(OneTwoDuoPhase == 2) {
					if(TrapCheck()) {
						ret = true;
					}
					else if(IsBallKeep()) {
						ret = true;
					}
					if(OneTwoTwoCheckMiss2(OneTwoRcvVec, OneTwoSndTagPos)) {
						ret = true;
					}
				} else if(OneTwoDuoPhase < 0) {
					ret = true;
				}
				else if(OneTwoDuoPhase == 0 || OneTwoDuoPhase == 1) {	// ディフェンスデュオは受け手がスキル動作を抜けた時点で終了にする
					PlayerScript pscr = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoRcvPlNo);
					if(pscr.mPhase0 != PlMovePhase.PLM_EXTRA_SKILL) {	// 操作キャラにされた
						ret = true;
					}
				}
			}
		}
		return ret;
	}
	private bool KickPhaseSub_KickSub_DribbleShoot() {
		bool	ret = false;
		bool	yet = false;
		// The dribble-shoot option starts the demo without waiting for a kick, head or attack
		// action frame.
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo(false, true);	//キックアクションスキル用発動地点補正
		if(!yet) {
			switch(KickMvPhase) {
			case 0:
				KickMvPhase++;
				// Field 0 of `exParams` gives both the feint duration and the feint damage time;
				// `feintAttackSet` is called each frame through case 1.
				KickMvTimer = float.Parse(KickParamMv.exParams.Split(',')[0], CultureInfo.InvariantCulture);
				feintDamageTimer = KickMvTimer;
				feintDamageKindRate = 1f;
				feintAttackSet();
				break;

			case 1://リプレイの方でfloat.Parse(KickParamMv.exParams.Split(',')[0])に設定しているのでこの数字と連動
				KickMvTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if(IsMotionEnd() || KickMvTimer < 0) {
					SetAnimNo(KickParamMv.motNo, 1f);
					DirRotByTargetPos(KickParamMv.targetPos, 0.5f);//0.5fで固定
					KickMvPhase++;
				}
				feintAttackSet();
				break;

			case 2:
				if((mAnim.IsActionActive(ChrAnimAct.KICK)) || IsMotionEnd()) {
					KickMvPhase++;
					if(IsBallKeep()) {
						//--上下角度リセット処理
						float kickUpDownAngle = float.Parse(KickParamMv.exParams.Split(',')[1], CultureInfo.InvariantCulture) / 100;
						KickParamMv.dirXZNml = dirAdjust(KickParamMv.dirXZNml, kickUpDownAngle);
						Vector3 add_vec = KickParamMv.force * KickParamMv.dirXZNml + _transform.position;
						KickParamMv.targetPos = new Vector3(add_vec.x, add_vec.y, add_vec.z);
						//--上下角度リセット処理
						KickPhaseSub_ShotCore();
					}
				}
				break;

			case 3:
				if(IsMotionEnd()) {
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 4:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
			_transform.position = FieldScr.RevisePitchLinePos(_transform.position, -1.10f);
		}
		return ret;
	}

	#region スライディング
	private bool KickPhaseSub_SldDivSub() {
		// スライディングシュートはここでも動作
		bool	ret = false;
		bool	yet = false;
		// With `noKeepCk` the demo neither refuses to start nor stops early because the ball is
		// not held; only its timer ends it.
		if(KickParamMv.shstop > 0f) yet = KickPhaseSub_IsStopDemo(true);
		if(!yet) { // アクションスキルデモなら出来る限りキック中断などの状態変更は控える
			BallScript bscr = PlMgrScr.GetPlBallScr();
			// `KickAtckTimer` counts down only while it is zero or more, and `BallGetAtckOFF` runs
			// on the frame it first goes negative.
			if(KickAtckTimer >= 0f) {
				KickAtckTimer -= Singleton<TimeManager>.I.DeltaTime3D;
				if(KickAtckTimer < 0) {
					BallGetAtckOFF();
				}
			}
			switch(KickMvPhase) {
			case 0:
				if(IsMotionEnd()) {
					// A motion that ends before the ball is caught goes straight to the wrap-up,
					// and no shot is applied.
					KickMvPhase = 2;
				} else {
					// `SlvDivKickOkFlag` latches on the first ATCK frame; from then on the KICK
					// frame or motion end skips to the wrap-up.
					if (!SlvDivKickOkFlag && mAnim.IsActionActive(ChrAnimAct.ATCK)) {
						SlvDivKickOkFlag = true;
					}
					if(SlvDivKickOkFlag){
						if(mAnim.IsActionActive(ChrAnimAct.KICK) || IsMotionEnd()) {
							KickMvPhase = 2;
						} else {
							// ボール捕まえるまで向きは変えておく(自動判定系に使われる)
							if(!bscr.isBound) {
								KickParamMv.directFlag = true;
							}
							if(!PlMgrScr.IsBallKeepPlayer() && ToIBallDistXZ < SLD_BALL_CATCH_DST) {		// まだボールを持っていない場合は接近状態を見る。スライディングとは言え目前にボールがあったら重力で受ける
								// The ball is caught only if nobody holds it, it is within
								// `SLD_BALL_CATCH_DST`, and it lies on the kick-direction side
								// (dot > 0).
								float dot = Vector3.Dot(ToIBallDirXZNml, KickParamMv.dirXZNml); // ボールに対してシュートするスライディングでないとボールキープ状態にならない
								if(dot > 0f) {
									PlMgrScr.SetBallKeepPlayer(PlayerTm, PlayerNo, 1f);
									// The ball-fit position is recorded only in live play, not
									// during a replay.
									if(!GameMgrScr.IsMtcInReplay()) {
										GameMgrScr.mtcReplayAdjPos = bscr.GetBallFitAdjPos();
									}
									KickMvPhase++;
								}
							}
						}
					}
				}
				break;

			case 1:
				KickMvPhase++;
				// The shot comes one frame after the catch, after the trail is hidden and kick
				// collision is turned off.
				bscr.SetTrailDisp(false, 0.5f, 0.5f, 0.5f, 0.5f);
				KickCollOffFlag = true;
				if(KickParamMv.atrbShoot && KickParamMv.actSklNo < 0) { //シュートのフラグを持っていて、別のアクションスキルの特別シュートではなかったらリプレイでのストーリー演出判定条件の変更を加える
					GameMgrScr.SetRealCondition_PlNmlShoot();
				}
				KickPhaseSub_ShotCore();
				break;

			case 2:
				if(IsMotionEnd()) {
					BallGetAtckOFF();
					if(KickParamMv.after_flz_tm < 0) {
						ret = true;
					} else {
						KickMvPhase++;
						KickMvTimer = KickParamMv.after_flz_tm;
					}
					actionEffectOFF();
				}
				break;

			case 3:
				KickMvTimer -= Time.deltaTime;
				if(KickMvTimer <= 0f) {
					ret = true;
				}
				break;
			}
			// A zero move is sent every frame the sequence is not held, so the slide does not add
			// run movement.
			MoveRun(Vector3.zero, -1f);
		}
		if(ret) {
			//試合中のみ有効
			SetTargetGkShooting(false);
		}
		return ret;
	}
	#endregion

	/// <summary>
	/// アクションスキルスローモーションデモ
	/// </summary>
	/// <param name="noKeepCk"> 真なら0.5秒デモ開始ボールキープチェックパス </param>
	/// <param name="forDrribbleShoot"> フェイントシュートタイプなら2秒デモ開始ボールキープチェックパス </param>
	/// <returns> ストップフェーズに縛られるときtrueを返す。スキル発動を決めた時のみのチェック </returns>
	private bool KickPhaseSub_IsStopDemo(bool noKeepCk = false, bool forDrribbleShoot = false) {
		// The demo states are 0 (not started), 1 (running) and 2 (done or skipped). A true return
		// tells the caller to hold its kick sequence.
		bool ret = false;
		switch(KickStopDemoPhase) {
		case 0:
			if(!IsBallKeep() && !noKeepCk) {
				// Without the ball, and without `noKeepCk`, the demo is skipped for good.
				KickStopDemoPhase = 2;
			}
			else if(!forDrribbleShoot)
			{
				// The default path starts the demo only on a kick, head or attack action frame,
				// and the caller holds from that same frame.
				if(mAnim.IsActionActive(ChrAnimAct.KICK) || mAnim.IsActionActive(ChrAnimAct.HEAD) || mAnim.IsActionActive(ChrAnimAct.ATCK))
				{
					bool kjp = true;
					if(noKeepCk && !IsBallKeep()) kjp = false;
					if(kjp)
					{
						KickStopDemoPhase = 1;
						KickStopDemoTimer = KickParamMv.shstop;
						GameMgrScr.ActSklActON(KickParamMv.actSklNo, KickParamMv.actSklLv, PlayerTm, PlayerNo);
						IsActSklDemoOn = true;
						ret = true;
					}
				}
			}
			else
			{
				bool kjp = true;
				if(noKeepCk && !IsBallKeep()) kjp = false;
				if(kjp)
				{
					KickStopDemoPhase = 1;
					KickStopDemoTimer = KickParamMv.shstop;
					GameMgrScr.ActSklActON(KickParamMv.actSklNo, KickParamMv.actSklLv, PlayerTm, PlayerNo);
					IsActSklDemoOn = true;
					ret = true;
				}
			}
			break;

		case 1:
			//キックデモ中
			if(GameMgrScr.IsGamePause()) {
				ret = true;
			} else {
				if(!GameMgrScr.mtcInReplayDemoStop) {
					// The demo timer uses real time, so slow motion does not stretch it, and it is
					// frozen while the replay demo stop is on.
					KickStopDemoTimer -= Singleton<TimeManager>.I.RealTimeSpan;
				}
				// Losing the ball ends the demo early unless `noKeepCk` is set.
				if(KickStopDemoTimer < 0 || (!IsBallKeep() && !noKeepCk)) {
					KickStopDemoPhase = 2;
					GameMgrScr.ActSklActOFF(PlayerTm);
					IsActSklDemoOn = false;
				} else {
					ret = true;
				}
			}
			break;

		case 2:
			break;
		}
		// 非リアルプレイ：デモストップさせない
		if(PlayerTm != 0) {
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// ゴールキーパーシュート動作待ち判定
	/// </summary>
	/// <returns></returns>
	private bool KeeperKickWaitCheck() {
		// The default is to kick; only the keeper case below can make it wait.
		bool	ret = true;
		// Only a keeper kick, not past the ball-keep time, inside its own penalty area waits. It
		// waits while any opponent has a distance strictly between 0 and 6; entries of 0 are
		// skipped.
		if(KickParamMv.kpKickFlag && !IsBallKeepOverTime() && IsOwnPnArea) {
			for(int i = 0; i < 11; ++i) {
				if(ToOPlDistXZ[TargetTm, i] > 0f && ToOPlDistXZ[TargetTm, i] < 6f) {
					ret = false;
					break;
				}
			}
		}
		return ret;
	}

	private void KickPhaseUtil_SetRobTime() {
		// 引っかかりチェック
		// アクションスキルでのボール捕まり中動作不能を防止するため
		if(Param.rarity == 1) {
			for(int i = 0; i < 11; ++i) {
				if(i != PlayerNo) {
					PlayerScript scr = PlMgrScr.GetPlayerScr(PlayerTm, i);
					if(scr != null) {
						if(scr.toTBallDistXZ < 9f) { // ばらつき考慮3m余分に
							ballRobCancelTimer = ROB_CANCEL_TIME;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 足止め判定
	/// </summary>
	/// <param name="dirXZNml"></param>
	/// <param name="dist"></param>
	/// <param name="ang"></param>
	/// <returns>
	/// -1：左足止め
	/// 0：足止めされない
	/// 1：右足止め
	/// </returns>
	private int SearchEnemyPlayer(Vector3 dirXZNml, float dist, float ang) {
		float dist_wk = dist;
		float agl_wk = ang;
		int Strack = -1;
		int StrackDir = 0;
		// This scan keeps the nearest opponent that is closer than `dist` and whose direction lies
		// within `ang` degrees of `dirXZNml`. For example, direction (0.6,0,0.8) against (0,0,1)
		// has dot 0.8, about 36.9°, so it passes when `ang` is 45.
		for(int i = 0; i < 11; ++i) {
			// ToOPlDistXZは[Tm corr TargetTm, i]になる
			if(ToOPlDistXZ[TargetTm, i] > 0f && ToOPlDistXZ[TargetTm, i] < dist) {
				float cos = Vector3.Dot(dirXZNml, ToOPlDirXZNml[TargetTm, i]);
				// `Acos` of the dot product gives the angle in degrees here only when both vectors
				// are unit length.
				float agl = Mathf.Acos(cos) * Mathf.Rad2Deg;
				if(agl < ang && dist_wk > ToOPlDistXZ[TargetTm, i]) {
					dist_wk = ToOPlDistXZ[TargetTm, i];
					agl_wk = agl;
					Strack = i;
				}
			}
		}
		if(Strack >= 0) {
			// The sign depends only on world x: −1 when this player's x is greater than the
			// opponent's, otherwise 1. It stays 0 when no opponent qualified.
			if(_transform.position.x > PlMgrScr.GetPlayerScr(TargetTm, Strack)._transform.position.x) {
				StrackDir = -1;
			}
			else {
				StrackDir = 1;
			}
		}
		return StrackDir;
	}
}
