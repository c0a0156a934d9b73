/*
 * Runs two extra-skill shooting routines as per-frame phase machines, gives each extra skill a
 * small entry method that records its type, and plans a one-two pass between teammates. Both
 * shooting routines step through mPhase1 using mTimer1. They start with a short delay, then an
 * optional skill cut-in that waits out pauses, then a timed chase of the ball at twice maximum
 * speed. The chase ends either in a volley aimed near the goal or in a return to PLM_WAIT. The
 * one-two planner starts in PlOneTwoWatch, which calls PlOneTwoSendInvCheck to pick a receiver
 * short of the offside line. PlOneTwoSendRevInv then computes the pass vectors, copies them into
 * the receiver's own fields and switches the receiver into receive mode, so both players hold the
 * same plan by value.
 */
using UnityEngine;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour {

	//--------------------------------------------
	//ぬけめのないボンバー
	//--------------------------------------------
	void Ph0_ExtraSkill_Sub_NukemenonaiBomber () {

		// Chase budget in seconds for phase 3. It also sets this skill's
		// actionSkillNoCheckTimeDict entry to judgeWait + 3, which is 6.
		float judgeWait = 3f;
		// XZ distance to the ball below which the volley may fire, provided ball status flag 10 is
		// on.
		float judgeDist = 3f;
		// Set in phase 3 and acted on after the switch, so the shot fires in the same call that
		// advances the phase to 4. Phase 4 then ends the skill on the next call.
		bool isShootAction = false;

		switch (mPhase1) {
		case 0:
			mPhase1++;
			// Phase 1 counts these 0.06 s down with game time before the run animation and cut-in
			// start.
			mTimer1 = 0.06f;
			//モーション終了後も判定の不具合対応
			actionSkillNoCheckTimeDict[invocationActionSkillId] = judgeWait + 3f;
			break;
		case 1: {	//same1_2
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if (mTimer1 < 0f) {
					mPhase1++;
					SetAnimNo (ChrAnimNo.PlRun, 1f);
					if (PlMgrScr.IsActSklEnable ()) {
						// エキスキル登場カットイン
						if (PlayerTm == 0) {
							// Team 0 gets half a second of cut-in counted in phase 2. Team 1
							// starts at 0, so its phase 2 ends as soon as any unpaused real time
							// passes.
							mTimer1 = 0.5f;
						} else {
							mTimer1 = 0f;
						}
						GameMgrScr.ActSklActON (invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo);
						IsActSklDemoOn = true;
					} else {
						mTimer1 = 0f;
					}
				}
			}
			break;
		case 2: {	//same2_2
					// ポーズ解除待ち
				if (!GameMgrScr.IsGamePause()) {

					// Counts RealTimeSpan rather than DeltaTime3D, and nothing at all while
					// paused, so the cut-in is timed apart from the 3D game clock.
					mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
					if (!PlMgrScr.IsActSklEnable()) {
				 		// With skills disabled the timer is forced negative, so the phase ends at
				 		// once but still calls ActSklActOFF.
				 		mTimer1 = -1f;
					}
					if (mTimer1 < 0f) {
						mPhase1++;
						GameMgrScr.ActSklActOFF(PlayerTm);
						IsActSklDemoOn = false;
						// Reloads the timer as the chase budget; from here on it counts down with
						// DeltaTime3D.
						mTimer1 = judgeWait;
					}
				}
			}
			break;
		case 3: {
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
                    
				BallScript ballScr = PlMgrScr.GetPlBallScr();        
				// Any one of three checks ends the chase: the ball's position fails
				// checkLineSimple, a player keeps the ball or the budget runs out, or
				// BkInfo_IsShoot reports a shot.
				bool isResetPhase = false;

                // ライン外になれば終了
				if (!FieldScr.checkLineSimple(ballScr._transform.position, 0f)) {
					isResetPhase = true;
				}
                // ボールキープで終了
				if (PlMgrScr.IsBallKeepPlayer() || mTimer1 < 0f) {
					isResetPhase = true;
				}
                // シュート終了で終了
				if (PlMgrScr.BkInfo_IsShoot()) {
					isResetPhase = true;
				}

				if (isResetPhase) {
					actionEffectOFF ();
					// Ends the skill straight from phase 3, without passing through phase 4.
					PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
				} else {
					Vector3 tagPos = ballScr._transform.position;
					// Only the x and z parts of this direction are applied below, so the player's
					// height stays unchanged.
					Vector3 diffNml = (tagPos - _transform.position).normalized;

					DirRotByNmlVec (diffNml, 1f);

					float SPEED_RATE = 2f;
					float spdBase = SPEED_RATE;
					float spd = this.GetMaxSpeed() * spdBase;
					// Distance for this frame is twice GetMaxSpeed times the frame time. For
					// example, a max speed of 5 and DeltaTime3D of 0.02 give 10 × 0.02 = 0.2
					// units.
					float dt = spd * timeManager.DeltaTime3D;
					Vector3 wk = _transform.position;

					wk.x += diffNml.x * dt;
					wk.z += diffNml.z * dt;
					_transform.position = wk;

					// Both conditions are needed; otherwise the chase continues until a reset
					// condition or the timer ends it.
					if (ballScr.GetBallActStatusFlags().IsOn (10) && ToIBallDistXZ < judgeDist) {
						isShootAction = true;
						mPhase1 += 1;
					}
				}
			}
			break;

		case 4:
			actionEffectOFF ();
			PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
			break;
		}

		if (isShootAction) {
			SetShootReplayNo (1);

			tKickId = KICKID.K_NONE;

			// シュートベクトル作成
			float outside = 5.7f;

			// The opposing team's player at index 0 decides the aim. If there is none, the goal
			// centre is used: +GOAL_LINE for team 0 and -GOAL_LINE for team 1.
			PlayerScript targetScr = PlMgrScr.GetPlayerScr (TargetTm, 0);
			Vector3 targetGoalPos = Vector3.zero;
			if (targetScr == null) {
				targetGoalPos = PlayerTm == 0 ? new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
			} else {
				targetGoalPos = targetScr._transform.position;
			}

			Vector3 sPntOutSider = Vector3.zero;
			Vector3 aimPnt = Vector3.zero;

			// The sender's half picks a reference point at x = ±5.7 on the goal line. A target at
			// or beyond that point sends the shot to the goal centre; otherwise the shot goes to
			// the x midpoint between them. For example, a target at x 1.3 on the right gives (1.3
			// + 5.7) / 2 = 3.5.
			if (_transform.position.x > 0f) {
				sPntOutSider = PlayerTm == 0 ? 
					new Vector3 (outside, 0f, GOAL_LINE) : new Vector3 (outside, 0f, -GOAL_LINE);
				if (targetGoalPos.x >= sPntOutSider.x) {
					aimPnt = PlayerTm == 0 ? 
						new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
				} else {
					aimPnt = new Vector3 ((targetGoalPos.x + sPntOutSider.x) / 2f, sPntOutSider.y, sPntOutSider.z);
				}
			} else {
				// Mirror of the right side: a target at x -1.3 gives (-1.3 - 5.7) / 2 = -3.5, and
				// a target at -5.7 or further out sends the shot to the centre.
				sPntOutSider = PlayerTm == 0 ? 
					new Vector3 (-outside, 0f, GOAL_LINE) : new Vector3 (-outside, 0f, -GOAL_LINE);
				if (targetGoalPos.x <= sPntOutSider.x) {
					aimPnt = PlayerTm == 0 ? 
						new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
				} else {
					aimPnt = new Vector3 ((targetGoalPos.x + sPntOutSider.x) / 2f, sPntOutSider.y, sPntOutSider.z);
				}
			}
				
			// Faces the player along the same normalized vector that is then used as the shot
			// direction.
			Vector3 diffNml = (aimPnt - _transform.position).normalized;
			DirRotByNmlVec(diffNml, 1f);
                
			ActSkillShootVolleyOn (tKickId, diffNml, -1f, true, invocationActionSkillId, invocationActionSkillLv);
		}
	}

	//--------------------------------------------
	//カケアガルシュート
	//--------------------------------------------
	void Ph0_ExtraSkill_Sub_KakeagaruShoot () {

		float judgeWait = 3f;
		// The chase is judged by a distance of 1.5, but the volley fires only inside 3 units. Either
		// way the phase advances once inside judgeDist, so a ball out of shooting range ends the
		// skill without a shot.
		float judgeDist = 1.5f;
		// Tracing these values: at an XZ distance of 1.2 both checks pass, the shot fires and
		// mPhase1 becomes 4. At 2.0 neither block runs and the chase goes on.
		float shootDist = 3f;

		switch (mPhase1) {
		case 0:
			mPhase1 += 1;
			mTimer1 = 0.06f;
			//モーション終了後も判定の不具合対応
			actionSkillNoCheckTimeDict[invocationActionSkillId] = judgeWait + 3f;
			break;
		case 1: {	//same1_2
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;
				if (mTimer1 < 0f) {
					mPhase1++;
					SetAnimNo (ChrAnimNo.PlRun, 1.0f);
					if (PlMgrScr.IsActSklEnable ()) {
						// エキスキル登場カットイン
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
				}
			}
			break;
		case 2: {	//same2_2
				// ポーズ解除待ち
				if (!GameMgrScr.IsGamePause()) {

					mTimer1 -= Singleton<TimeManager>.I.RealTimeSpan;
					if (!PlMgrScr.IsActSklEnable()) {
						mTimer1 = -1f;
					}

					if (mTimer1 < 0f) {
						mPhase1 += 1;
						GameMgrScr.ActSklActOFF(PlayerTm);
						IsActSklDemoOn = false;
						mTimer1 = judgeWait;
					}
				}
			}
			break;
		case 3: {
				mTimer1 -= Singleton<TimeManager>.I.DeltaTime3D;

				BallScript ballScr = PlMgrScr.GetPlBallScr();
				bool isResetPhase = false;

                // ライン外になれば終了
				Vector3 tracePos = ballScr.GetTracePos();
				// Unlike the bomber routine, the line check uses the ball's trace position rather
				// than its transform position, and the shot needs no ball status flag.
				if (!FieldScr.checkLineSimple(tracePos, 0f)) {
					isResetPhase = true;
				}
                // ボールキープで終了
				if (PlMgrScr.IsBallKeepPlayer() || mTimer1 < 0f) {
					isResetPhase = true;
				}
                // シュート終了で終了
				if (PlMgrScr.BkInfo_IsShoot()) {
					isResetPhase = true;
				}

				if (isResetPhase) {
					actionEffectOFF ();
					PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
				} else {
					Vector3 tagPos = ballScr._transform.position;
					Vector3 diffNml = (tagPos - _transform.position).normalized;

					DirRotByNmlVec (diffNml, 1f);

					float SPEED_RATE = 2f;
					float spdBase = SPEED_RATE;
					float spd = this.GetMaxSpeed() * spdBase;
					float dt = spd * timeManager.DeltaTime3D;
					Vector3 wk = _transform.position;

					wk.x += diffNml.x * dt;
					wk.z += diffNml.z * dt;
					_transform.position = wk;

					if (ToIBallDistXZ < judgeDist) {
						if (ToIBallDistXZ < shootDist) {
							// Before aiming, the kick animation is replaced by the skill's
							// AnimationAssetName from GameManagerScript.ActionSkills.
							SetShootReplayNo (1);

							// モーションをアクションスキルのものに変更
							overrideAnimationName = Singleton<GameManagerScript>.I.ActionSkills [invocationActionSkillId].AnimationAssetName;

							tKickId = KICKID.K_NONE;

							// シュートベクトル作成
							float outside = 5.7f;

							PlayerScript targetScr = PlMgrScr.GetPlayerScr (TargetTm, 0);
							Vector3 targetGoalPos = Vector3.zero;
							if (targetScr == null) {
								targetGoalPos = PlayerTm == 0 ? new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
							} else {
								targetGoalPos = targetScr._transform.position;
							}

							Vector3 sPntOutSider = Vector3.zero;
							Vector3 aimPnt = Vector3.zero;

							// Same aim rule as the bomber routine: a ±5.7 reference point, then
							// either the goal centre or the midpoint.
							if (_transform.position.x > 0f) {
								sPntOutSider = PlayerTm == 0 ? 
									new Vector3 (outside, 0f, GOAL_LINE) : new Vector3 (outside, 0f, -GOAL_LINE);
								if (targetGoalPos.x >= sPntOutSider.x) {
									aimPnt = PlayerTm == 0 ? 
										new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
								} else {
									aimPnt = new Vector3 ((targetGoalPos.x + sPntOutSider.x) / 2f, sPntOutSider.y, sPntOutSider.z);
								}
							} else {
								sPntOutSider = PlayerTm == 0 ? 
									new Vector3 (-outside, 0f, GOAL_LINE) : new Vector3 (-outside, 0f, -GOAL_LINE);
								if (targetGoalPos.x <= sPntOutSider.x) {
									aimPnt = PlayerTm == 0 ? 
										new Vector3 (0f, 0f, GOAL_LINE) : new Vector3 (0f, 0f, -GOAL_LINE);
								} else {
									aimPnt = new Vector3 ((targetGoalPos.x + sPntOutSider.x) / 2f, sPntOutSider.y, sPntOutSider.z);
								}
							}

							Vector3 diffNml2 = (aimPnt - _transform.position).normalized;
							DirRotByNmlVec(diffNml2, 1f);

							ActSkillShootVolleyOn (tKickId, diffNml2, -1f, true, invocationActionSkillId, invocationActionSkillLv);
						}

						// The phase advances inside phase 3 itself, so phase 4 runs on the next
						// call.
						mPhase1 += 1;
					}
				}
			}
			break;
		case 4:
			// The final phase ends the skill and returns to waiting.
			actionEffectOFF ();
			PlSetPhase (PlMovePhase.PLM_WAIT, 0, 0);
			break;
		}
	}

	//--------------------------------------------
	//晒しスペシャル
	//--------------------------------------------
    void PlToExSklPostPlay () {

		// Each PlToExSkl method here records its PL_EX_SKILL_TYPE and enters PLM_EXTRA_SKILL with
		// both phase arguments 0, except PlToExSklOneTwoRev.
		PlExSkillType = PL_EX_SKILL_TYPE.POST_PLAY;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//絶妙ポジショニング
	//--------------------------------------------
    void PlToExSklExquisitePositiion() {

		PlExSkillType = PL_EX_SKILL_TYPE.EXQUISITE_POSITION;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//寿司ボンバー
	//--------------------------------------------
    void PlToExSklSushiBomber() {

		PlExSkillType = PL_EX_SKILL_TYPE.SUSHI_BOMBER;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//絶妙スルーロングシュート
	//--------------------------------------------
    void PlToExSklExquisiteSldShoot() {

		PlExSkillType = PL_EX_SKILL_TYPE.EXQUISITE_SLD_SHOOT;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//ヤマグチジャンピングインターセプトグラン
	//--------------------------------------------
    void PlToExSklYamaguchiInterceptGrn() {

		PlExSkillType = PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_GRN;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//ヤマグチジャンピングインターセプトフライ
	//--------------------------------------------
    void PlToExSklYamaguchiInterceptFly() {

		PlExSkillType = PL_EX_SKILL_TYPE.YAMAGUCHI_INTERCEPT_FLY;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//エキスキルショートパスタメ
	//--------------------------------------------
    public void PlToExSklOneTwoRev() {

		// Public, and called on the receiver by PlOneTwoSendRevInv after the pass data has been
		// copied in. Instead of PlSetPhase it issues the one-two receive AI command.
		PlExSkillType = PL_EX_SKILL_TYPE.ONETWO_PASS_RCV;
		SetAICmd_OneTwoPassRcv ();
    }

	//--------------------------------------------
	//エキスキルストライカーシュート
	//--------------------------------------------
    void PlToExSklStrikerShoot () {

		PlExSkillType = PL_EX_SKILL_TYPE.STRIKER_SHOOT;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//エキスキル瞬足あらしシュート
	//--------------------------------------------
    void PlToExSklShunsokuShoot () {

		PlExSkillType = PL_EX_SKILL_TYPE.SHUNSOKU_SHOOT;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//エキスキルぬけめのないボンバー
	//--------------------------------------------
    void PlToExSklNukemenonaiShoot () {

		PlExSkillType = PL_EX_SKILL_TYPE.NUKEMENONAI_SHOOT;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//カケアガルシュート
	//--------------------------------------------
    void PlToExSklKakeagaruShoot () {

		PlExSkillType = PL_EX_SKILL_TYPE.KAKEAGARU_SHOOT;
		PlSetPhase(PlMovePhase.PLM_EXTRA_SKILL, 0, 0);
    }

	//--------------------------------------------
	//ワンツーパス
	//--------------------------------------------
	bool PlOneTwoWatch(ref Vector3 dirXZNml) {

		//受信側探索の入口

		Vector3 fltNml_base = dirXZNml;

		float sklAngXZ = Mathf.Atan2(fltNml_base.x, fltNml_base.z) * Mathf.Rad2Deg;
		float sklDist;

		// Returns false and leaves dirXZNml unchanged when no receiver qualifies. On success
		// sklDist holds the dribble distance, which later sets how far the sender's landing point
		// lies.
		if (!PlOneTwoSendInvCheck(0f, out sklDist)) {
			return false;
		}

		// These must be set before PlOneTwoSendRevInv, which copies them into the receiver.
		OneTwoSndPlNo = PlayerNo;
		OneTwoSndShotPos = _transform.position;

		PlOneTwoSendRevInv(fltNml_base, sklDist);

		// The caller's direction becomes the pass direction toward the receiver's target. The
		// original direction has already been used for the sender's landing point.
		dirXZNml = OneTwoSndVec;
		return true;
	}

	//送信側インビジブル
	//ワンツーパスを出すかどうかの判断
	bool PlOneTwoSendInvCheck(float flkAngle, out float dribbleDist) {

		// Grid column 0 allows only the first direction, column rBorder only the mirrored one, and
		// any other column allows both.
		int kind = 0;
		if (gridPos.x == 0) {
			kind = 2;
		} else if (gridPos.x == (int)FieldScript.LittlePieceX.rBorder) {
			kind = 1;
		}
			
		float sklDist = ONETWO_PASS_DIST;

		Vector3 fltPnt = VECTOR3_FORWARD;
		Vector3 fltPnt2 = VECTOR3_FORWARD;

		if (kind == 0 || kind == 2) {
			//本来の方向
			float sklAngXZ = PlayerTm == 0 ? ONETWO_PASS_ANG : 180f - ONETWO_PASS_ANG;
			// Team 1 uses 180 minus ONETWO_PASS_ANG in place of ONETWO_PASS_ANG.
			sklAngXZ = sklAngXZ + flkAngle;
			if (sklAngXZ < 0f) {
				sklAngXZ = sklAngXZ + 360f;
			}
			// Wraps the angle into range: -20 becomes 340 and 370 becomes 10.
			sklAngXZ = sklAngXZ % 360f;

			// Turns VECTOR3_FORWARD about Y by the angle, scales it to ONETWO_PASS_DIST and places
			// it relative to the sender.
			fltPnt = Quaternion.Euler(0f, sklAngXZ, 0f) * fltPnt;
			fltPnt = fltPnt * sklDist;
			fltPnt = fltPnt + _transform.position;
		}

		if (kind == 0 || kind == 1) {
			//逆方向
			float sklAngXZ = PlayerTm == 0 ? 360f - ONETWO_PASS_ANG : 180f + ONETWO_PASS_ANG;
			// This angle is the first one negated, modulo 360, so the two target points are mirror
			// images across the vertical plane through the sender along VECTOR3_FORWARD.
			sklAngXZ = sklAngXZ + flkAngle;
			if (sklAngXZ < 0f) {
				sklAngXZ = sklAngXZ + 360f;
			}
			sklAngXZ = sklAngXZ % 360f;

			fltPnt2 = Quaternion.Euler(0f, sklAngXZ, 0f) * fltPnt2;
			fltPnt2 = fltPnt2 * sklDist;
			fltPnt2 = fltPnt2 + _transform.position;
		}

		// Base dribble distance; it grows later if the receiver's target is pulled in.
		dribbleDist = ONETWO_DRIBBLE_DIST;

		int searchPlNo_1 = -1;
		int searchPlNo_2 = -1;

		// 1000 stands for "none found"; any accepted candidate is already within
		// ONETWO_SEARCH_MAX_DIST + 5.
		float minDist1 = 1000f;
		float minDist2 = 1000f;

    	// Scans indexes 1 to 10 of the sender's team; index 0 and the sender itself never qualify.
    	for (int i = 1; i < 11; i++) {

			PlayerScript plScr = PlMgrScr.GetPlayerScr(PlayerTm, i);
			if (plScr == null) {
				continue;
			}

			// 自分はスキップ
			if (i == PlayerNo) {
				continue;
			}

			// Team 0 needs z below the opposing offside line and team 1 needs z above it; a player
			// exactly on the line is skipped.
			float borderLine = PlMgrScr.GetOffsideLineZ(TargetTm);
			if (PlayerTm == 0) {
				if (plScr._transform.position.z >= borderLine) {
					continue;
				}
			} else {
				if (plScr._transform.position.z <= borderLine) {
					continue;
				}
			}

			// 距離チェック
			if (kind == 0 || kind == 2) {
				// The first target pairs with searchPlNo_2. The nearest candidate to fltPnt wins,
				// and a tie keeps the lower index.
				if (plScr._transform.position.x > _transform.position.x + ONETWO_SEARCH_MIN_DIST - 2f) {
					float dist = (fltPnt - plScr._transform.position).magnitude;
					if (dist < ONETWO_SEARCH_MAX_DIST + 5f) {
						if (dist < minDist2) {
							searchPlNo_2 = i;
							minDist2 = dist;
						}
					}
				}
			}
 
			if (kind == 0 || kind == 1) {
				// The mirrored target pairs with searchPlNo_1, with the x test reversed.
				if (plScr._transform.position.x < _transform.position.x - ONETWO_SEARCH_MIN_DIST - 2f) {
					float dist = (fltPnt2 - plScr._transform.position).magnitude;
					if (dist < ONETWO_SEARCH_MAX_DIST + 5f) {
						if (dist < minDist1) {
							searchPlNo_1 = i;
							minDist1 = dist;
						}
					}
				}
			}
		}

		if (searchPlNo_1 == -1 && searchPlNo_2 == -1) {
			return false;
		}

		// When both sides have a receiver, a sender at x > 0 keeps the higher-x one
		// (searchPlNo_2); otherwise it keeps the lower-x one.
		if (searchPlNo_1 != -1 && searchPlNo_2 != -1) {
			if (_transform.position.x > 0f) {
				searchPlNo_1 = -1;
			} else {
				searchPlNo_2 = -1;
			}
		}

		if (searchPlNo_1 != -1) {
			OneTwoRcvPlNo = searchPlNo_1;
			OneTwoRcvTagPos = fltPnt2;
			// For now this holds the candidate's distance to its target; it becomes a speed ratio
			// below.
			OneTwoRcvRunSpd = minDist1;
		}

		if (searchPlNo_2 != -1) {
			OneTwoRcvPlNo = searchPlNo_2;
			OneTwoRcvTagPos = fltPnt;
			OneTwoRcvRunSpd = minDist2;
		}

	    // 受信にインビジパスがあるかどうかチェック
		PlayerScript recScr = PlMgrScr.GetPlayerScr (PlayerTm, OneTwoRcvPlNo);

		// recScr exists here because the chosen index passed the null check in the loop.
		float toTagDist = (OneTwoRcvTagPos - recScr._transform.position).magnitude;
	    // RCV_RUN_DIST移動させる
		if (toTagDist > ONETWO_RCV_RUN_DIST) {
			// Pulls the target toward the receiver so its run is at most ONETWO_RCV_RUN_DIST. For
			// example, 9 units away with a run distance of 6 moves the target 3 units, adds 1.5 to
			// dribbleDist, and makes sklDist the sender's distance to the new target.
			float moveDist = toTagDist - ONETWO_RCV_RUN_DIST;
			Vector3 runNml = (recScr._transform.position - OneTwoRcvTagPos).normalized;
			OneTwoRcvTagPos = OneTwoRcvTagPos + (runNml * moveDist);

			//ドリブルシュート位置をずらして計算させる
			sklDist = (_transform.position - OneTwoRcvTagPos).magnitude;
			dribbleDist = dribbleDist + (moveDist * 0.5f);
	    }

		// For example, a candidate 4 units from the target with sklDist 8 gives 4 / 8 × 0.55 =
		// 0.275.
		OneTwoRcvRunSpd = OneTwoRcvRunSpd / sklDist * 0.55f;
		// The receiver fields set above stay set even when this returns false.
		if (!recScr.PlOneTwoRevInvCheck()) {
			return false;
		}

		return true;
	}

	//受信側インビジブル
	//ワンツーパスを受信できる状態になっているかチェック
	bool PlOneTwoRevInvCheck() {

		// The receiver qualifies only in PLM_WAIT, PLM_TIME_WAIT or PLM_RUN.
		bool rDf = false;

		if (mPhase0 == PlMovePhase.PLM_WAIT) {
			rDf = true;
		}
		if (mPhase0 == PlMovePhase.PLM_TIME_WAIT) {
			rDf = true;
		}
		if (mPhase0 == PlMovePhase.PLM_RUN) {
			rDf = true;
		}

		return rDf;
	}

	/// <summary>
	/// Builds the pass geometry on the sender and hands it to the receiver; sklDist is the dribble
	/// distance from PlOneTwoSendInvCheck.
	/// </summary>
	void PlOneTwoSendRevInv(Vector3 sklNmlVec, float sklDist) {

		Vector3 flatSndPnt;
		// Both the pass vector and the landing point start from the sender's position with y set
		// to 0.
		flatSndPnt = new Vector3(_transform.position.x, 0f, _transform.position.z);

		// 方向決定
		OneTwoSndVec = (OneTwoRcvTagPos - flatSndPnt).normalized;

		// 送信側着地地点
		flatSndPnt = sklNmlVec * sklDist + flatSndPnt;
		// For example, direction (0,0,1) and distance 10 from (2,0,5) give a landing point of
		// (2,0,15).
		OneTwoSndTagPos = flatSndPnt;

		// 受信側方向
		OneTwoRcvVec = (this.OneTwoSndTagPos - this.OneTwoRcvTagPos).normalized;

		// 受信側インビジブルセット
		PlayerScript revPlScr = PlMgrScr.GetPlayerScr(PlayerTm, OneTwoRcvPlNo);

		// All values, including the sender's current OneTwoRcvShotPos, are copied, so the receiver
		// holds the same plan before PlToExSklOneTwoRev switches it to receive mode.
		revPlScr.PlOneTwoRevInvSub(OneTwoSndPlNo, OneTwoRcvPlNo, 
			OneTwoSndVec, OneTwoSndShotPos, OneTwoSndTagPos, 
			OneTwoRcvVec, OneTwoRcvShotPos, OneTwoRcvTagPos, OneTwoRcvRunSpd);

		// 情報登録
		PlSetOneTwoPhase(OneTwoRcvPlNo, -1);

		// 受信側はワンツーパスを受けて、ランからスタート.
		revPlScr.PlToExSklOneTwoRev ();
	}

	//ワンツーパスステータスセット
	public void PlOneTwoRevInvSub(int _OneTwoSndPlNo, int _OneTwoRcvPlNo, Vector3 _OneTwoSndVec, Vector3 _OneTwoSndShotPos, Vector3 _OneTwoSndTagPos,
		Vector3 _OneTwoRcvVec, Vector3 _OneTwoRcvShotPos, Vector3 _OneTwoRcvTagPos, float _OneTwoRcvRunSpd) {
		//ワンツーパスステータス
		OneTwoSndPlNo = _OneTwoSndPlNo;
		// A plain field copy with no checks.
		OneTwoRcvPlNo = _OneTwoRcvPlNo;

		OneTwoSndVec = _OneTwoSndVec;
		OneTwoSndShotPos = _OneTwoSndShotPos;
		OneTwoSndTagPos = _OneTwoSndTagPos;

		OneTwoRcvVec = _OneTwoRcvVec;
		OneTwoRcvShotPos = _OneTwoRcvShotPos;
		OneTwoRcvTagPos = _OneTwoRcvTagPos;

		OneTwoRcvRunSpd = _OneTwoRcvRunSpd;
	}

	//ワンツーパスの送信側と受信側のフェーズをセット
    public void PlSetOneTwoPhase(int duoPlNo, int phase) {
        
		PlayerScript plScr = PlMgrScr.GetPlayerScr(PlayerTm, duoPlNo);

		// Writes the same value to both players. A later direct write to one side's OneTwoDuoPhase
		// would leave the other unchanged.
		OneTwoDuoPhase = phase;
		plScr.OneTwoDuoPhase = OneTwoDuoPhase;
    }
}
