/*
 * Runs a player's feint action skill and its goalkeeper behaviour, frame by frame. Ph0_Feint is a
 * phase machine on mPhase1 that shares the feintSkill data, the reused timers mTimer0/1/2 and the
 * feint state with its helpers. Phase 0 loads the skill and enlarges the body box with
 * feintColSet. Later phases play the activation demo, apply contact damage once through
 * feintAttackSet, move and kick, then end through feintColReset and a return to PLM_WAIT. GkGuard
 * walks the keeper toward a target from GetGkKeepPos, refreshed only when the ball moves far
 * enough, and the jump handlers dispatch shared jump steps by mPhase1.
 */
using UnityEngine;
using System;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour {

	/*****************************************************************/
	/********************* フェイント ********************************/
	/*****************************************************************/
	private void Ph0_Feint(){
		// Team 0 heads toward +z and team 1 toward -z, matching the keeper goal lines below. This
		// vector is used for the initial facing and the straight kick, and is later replaced by
		// the direction to the ball.
		Vector3 DirVec = (PlayerTm == 0) ? VECTOR3_FORWARD:VECTOR3_BACK;
		BallScript ballscr = PlMgrScr.GetPlBallScr();
		// Reassigned every frame in every phase from the invoked skill's entry.
		overrideAnimationName = Singleton< GameManagerScript >.I.ActionSkills[ invocationActionSkillId ].AnimationAssetName;
		switch(mPhase1){
			case 0:
				// Phase 0 runs once and caches the skill data that every later phase and
				// feintCtrlKeep read, so it must come first.
				feintSkill = Singleton< GameManagerScript >.I.ActionSkills[ invocationActionSkillId ].feintSkill;
				mPhase1++;
				// 0.12 s of 3D time before the demo check in phase 1. feintDamageTimer stays
				// positive until phase 2 replaces it with the skill's DamageTimer.
				mTimer1 = 0.12f;
				feintDamageTimer = 1f;
				feintDamageKind = feintSkill.DamageKind;
				// With UsePlayerDirection 0 the player turns fully (rate 1) to face straight
				// up-field.
				if(feintSkill.UsePlayerDirection == 0){
					//PlayerDirection をつくらない
					// ← → フェイントは真っ直ぐに変更 
					DirRotByNmlVec(DirVec,1);
				}
				// The enlarged box lasts for the whole feint, and each path that ends the skill
				// calls feintColReset.
				feintColSet();
				// Value written back to the skill's no-check entry when the feint ends: 0 for
				// these three ids, 2 for every other skill.
				switch( invocationActionSkillId ){
				case 153: //アーリークロス
				case 185: //フェイク形態
				case 195: //WON懲罰技
					feintActSkillNoCheckTime = 0f;
					break;
				default:
					feintActSkillNoCheckTime = 2f;
					break;
				}
				// Holds 2 s while the feint runs and is overwritten with feintActSkillNoCheckTime
				// on exit.
				actionSkillNoCheckTimeDict[ invocationActionSkillId ] = 2f;
				if(feintSkill.NoBallChsTime > 0f){
					//ボールに対する チェイス禁止タイマーの設定
					PlMgrScr.SetNoBallCahseTimer(feintSkill.NoBallChsTime);
				}
				// The duration is added to each nearby opponent's CollOffTimeFlag. Slot 0 is
				// skipped because the loop starts at 1.
				if(feintSkill.IgnoreEnemyCollider > 0f){
					//近くにいる敵側プレイヤーとの接触を無効にする
					for(int k=1;k<PlayerManagerScript.TEAM_PLAYER_NUM;k++){
						// Only distances strictly between 0 and 8 count, so a zero distance is
						// treated as no entry.
						if(ToOPlDistXZ[TargetTm,k] > 0f && ToOPlDistXZ[TargetTm,k] < 8f){
							PlayerScript oppscr = PlMgrScr.GetPlayerScr(TargetTm , k);
							if(oppscr != null){
								oppscr.CollOffTimeFlag += feintSkill.IgnoreEnemyCollider;
							}
						}
					}
				}
				//モーション開始
				if(feintSkill.AnimationsCount > 1){
					// Two or more animations means a left or right variant, chosen from the side
					// of the pitch.
					feintMotLRSet(ChrAnimNo.ActFeintLeft,ChrAnimNo.ActFeintRight,feintSkill.AnimatorSpeed);
				}else{
					SetAnimNo( ChrAnimNo.ActFeintLeft, feintSkill.AnimatorSpeed );
				}
				// Called in every phase so control can be forced over at any point of the feint.
				feintCtrlKeep();
				break;
			case 1:
				//発動演出のウエイトタイマー
				mTimer1 -= Singleton< TimeManager >.I.DeltaTime3D;
				// When the wait ends, the demo starts only if the manager allows it, with a
				// follow-up wait of 0.5 s for team 0 and 0 for team 1.
				if(mTimer1 < 0f){
					mPhase1++;
					if( PlMgrScr.IsActSklEnable() == true ){
						//ボール誘導演出に任せる
						mTimer1 = 0.5f;
						if( PlayerTm == 1 ){
							mTimer1 = 0f;
						}
						// IsActSklDemoOn stays set until phase 2 calls ActSklActOFF.
						GameMgrScr.ActSklActON( invocationActionSkillId, invocationActionSkillLv, PlayerTm, PlayerNo );
						IsActSklDemoOn = true;
					}else{
						mTimer1 = 0f;
					}
				}
				feintCtrlKeep();
				break;
			case 2:
				// Frozen while paused, and counted with RealTimeSpan instead of DeltaTime3D.
				if(GameMgrScr.IsGamePause() == false){
					//発動演出のウエイトタイマー
					mTimer1 -= Singleton< TimeManager >.I.RealTimeSpan;
					// Leaves on whichever comes first: the demo no longer enabled or the wait
					// expired.
					if( PlMgrScr.IsActSklEnable() == false || mTimer1 < 0f ){
						mPhase1++;
						feintDamageTimer = feintSkill.DamageTimer;
						GameMgrScr.ActSklActOFF(PlayerTm);
						IsActSklDemoOn = false;
						// Frames become seconds at 0.033 each, so MotionCancelFrames 30 gives 0.99
						// s. mTimer0 is the boost time, mTimer1 the time to the end checks and
						// mTimer2 the time to the kick.
						mTimer0 = feintSkill.MotionRunBoostFrames * 0.033f;
						mTimer1 = feintSkill.MotionCancelFrames * 0.033f;
						mTimer2 = feintSkill.MotionShootWaitFrames * 0.033f;
						// feintAttackSet compares a 0–1 roll against this value. With 1 the roll
						// never exceeds it, so the sideways slide only happens for DamageKindRate
						// 0.
						feintDamageKindRate = ( feintSkill.DamageKindRate == 0 ) ? 0.5f:1f;
						//ダメージセット
						feintAttackSet();
					}
					feintCtrlKeep();
				}
				break;
			// Main motion phase, all on 3D time: boost movement, dribble steering, the delayed
			// kick and the end checks.
			case 3:
				mTimer0 -= Singleton< TimeManager >.I.DeltaTime3D;
				feintCtrlKeep();
				PuniStatusData puni = PlMgrScr.GetPuniStatus();
				// flickCheck gates touch steering. It is cleared when IsFlkOn and FlkIsOne are
				// both set, or when panel control is locked.
				bool flickCheck = puni.IsTchOn;
				if(puni.IsFlkOn && puni.FlkIsOne){
					//ドラッグ（タップのみ）の時は 無効
					flickCheck = false;
				}
				if(PlPuniRunDisable){
					//「パニーニ操作強制終了」（操作機能ロック）
					flickCheck = false;
				}
				// Only team 0 with a flick-shoot skill can cut in with a shot or pass. On success
				// the frame returns, skipping the rest of this phase.
				if(PlayerTm == 0 && feintSkill.CanFlickShoot == 1 && puni.IsFlkOn) {
					//シュート・パス
					if(PlShootKickCheck() || PlPassKickCheck()) {
						return;
					}
				}

				// A player with PlEnemyFlag false steers toward the centre of the goal line it
				// heads for, at z = ±ptcHEIGHT_H. Otherwise it steers by the touch vector, only
				// for team 0 with enough touch power.
				if(feintSkill.HasDribbleFlag == 1 && IsDribbleAction()){
					//ドリブル歩行移動　向きの制御
					if(PlEnemyFlag == false){
						//プレイヤー
						DirRotByTargetPos(new Vector3(0f,0f,(PlayerTm == 0)?FieldScr.ptcHEIGHT_H:-FieldScr.ptcHEIGHT_H),feintSkill.FreeMovement);
					}else{
						//Palnya 操作移動
						if(PlayerTm == 0 && flickCheck == true && puni.TchNmlPow > RUN_POW_MIN){
							DirRotByNmlVec( new Vector3( puni.TchNmlVec.x , 0f , puni.TchNmlVec.y ) , feintSkill.FreeMovement);
						}
					}
				}

				//ドリブル前進演出
				if(mTimer0 > 0f && Singleton< TimeManager >.I.DeltaTime3D > 0f){
					Vector3 pos = _transform.position;
					// A curved boost moves along the current facing at a speed built from the run
					// curves. A straight boost shifts the player along z.
					if(feintSkill.IsCurvedBoost == 1 ){
						//向きを変えながら移動
						if(feintSkill.HasDribbleFlag == 0 && feintSkill.FreeMovement > 0f){
							//方向転換させる
							if(PlEnemyFlag == false){
								//プレイヤー
								DirRotByTargetPos(new Vector3(0f,0f,(PlayerTm == 0)?FieldScr.ptcHEIGHT_H:-FieldScr.ptcHEIGHT_H),feintSkill.FreeMovement);
							}else{
								//Palnya 操作移動
								if(PlayerTm == 0 && flickCheck == true && puni.TchNmlPow > RUN_POW_MIN){
									DirRotByNmlVec( new Vector3( puni.TchNmlVec.x , 0f , puni.TchNmlVec.y ) , feintSkill.FreeMovement);
								}
							}
						}
						float spdy = 0f;
						float spd = PlMgrScr.GetRunSpdCurve().Evaluate(1f);
						//シュート用にドリブル速度を計算する
						spdy = spd * GetMaxDribbleSpeed() * 1.5f;
						spdy *= PlMgrScr.GetRunTimeCurve().Evaluate(1f);
						spdy *= timeManager.DeltaTime3D;
						//移動
						pos += _transform.TransformDirection(VECTOR3_FORWARD) * spdy;
					}else{
						if(PlayerTm == 0){
							// Added every boost frame without time scaling, so the total shift
							// grows with the number of frames the boost lasts.
							pos.z += feintSkill.MotionBoostDistance;
						}else{
							pos.z -= feintSkill.MotionBoostDistance;
						}
					}
					_transform.position = pos;
				}
				//シュートモーション中にボールを飛ばす
				if(feintSkill.MotionShootWaitFrames > 0){
					mTimer2 -= Singleton< TimeManager >.I.DeltaTime3D;
					if( mTimer2 < 0f ){
						// The end checks below still run this frame under phase 3, and the next
						// frame enters phase 4.
						mPhase1++;
						//キック演出
						if(feintSkill.UsePlayerDirection == 1){
							//プレイヤーに従う
							KickFeintActSklBall(PlChrDirXZNml,feintSkill.KickBallAngle,feintSkill.KickBallForce);
						}else{
							//プレイヤーの元の向きのベクトルを使う
							KickFeintActSklBall(DirVec,feintSkill.KickBallAngle,feintSkill.KickBallForce);
						}
					}
				}

				//終了等の動作
				mTimer1 -= Singleton< TimeManager >.I.DeltaTime3D;
				// With an end motion, the end animation is set and the timer pushed far out so
				// this block does not fire again. Otherwise the feint ends here when
				// SkipEnemyMotion is 1, or when it is 0 and CtrlPlCheck holds.
				if(mTimer1 < 0f){
					//エンドモーションのチェック
					if(feintSkill.HasEndMotion == 1){
						if(feintSkill.AnimationsCount > 1){
							feintMotLRSet(ChrAnimNo.ActSpecialLeft0,ChrAnimNo.ActSpecialRight0,feintSkill.AnimatorSpeed);
						}else{
							SetAnimNo(ChrAnimNo.ActSpecialLeft0,feintSkill.AnimatorSpeed);
						}
						// 999 frames at 0.033 s, about 33 s.
						mTimer1 = ( 0.033F * 999F );
						return;
					}else if(feintSkill.SkipEnemyMotion == 1 || (feintSkill.SkipEnemyMotion == 0 && CtrlPlCheck())){
						//コマンダーソルジャー無しで最後まで行ったとき / 敵に操作が移った
						actionEffectOFF();
						//アクションキャンセル解除
						actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
						actionSkillInvocation = false;
						feintColReset();
						//OFF
						SetAnimNo(ChrAnimNo.PlRun,1f);
						PlSetPhase(PlMovePhase.PLM_WAIT);
						//エンドキャンセル器官
						if(feintSkill.IsCancelRunUp == 1){
							runUpTimer = feintSkill.RunUpTimer;
							runUpRate = feintSkill.RunUpRate;
						}
					}
				}
				// Checked even after the end-check block. It switches to the run, aims at the
				// ball, then either extends the run in phase 5 or ends the feint now.
				if(IsMotionEnd()){
					//ランに戻せ
					runUpTimer = feintSkill.RunUpTimer;
					runUpRate = feintSkill.RunUpRate;
					SetAnimNo(ChrAnimNo.PlRun,1f);
					//シュート方向にベクトルを作る
					ballscr = PlMgrScr.GetPlBallScr();
					DirVec = (ballscr._transform.position - _transform.position).normalized;
					// Phase 5 is entered directly, skipping 4.
					if(feintSkill.ExtendedRunTime > 0f){
						mPhase1 = 5;
						mTimer0 = feintSkill.ExtendedRunTime;
						MoveRun(DirVec,1f,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
					}else{
						MoveRun(DirVec,1f,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
						PlSetPhase(PlMovePhase.PLM_WAIT);
						actionEffectOFF();
						//アクションキャンセル解除
						actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
						actionSkillInvocation = false;
						feintColReset();
					}
				}
				break;
			// Post-kick phase. After mTimer1, a skill with kick force goes to phase 5, or to phase
			// 6 if RandomShootChance is above 0, with mTimer0 at 999 so in practice those phases
			// end on run-up or ball keep.
			case 4:
				mTimer1 -= Singleton< TimeManager >.I.DeltaTime3D;
				feintCtrlKeep();
				if(mTimer1 < 0f){
					//エンドモーション等
					if(feintSkill.KickBallForce > 0f){
						runUpTimer = feintSkill.RunUpTimer;
						runUpRate = feintSkill.RunUpRate;
						//シュート演出に移行
						mTimer0 = 999f;
						mPhase1++;
						if(feintSkill.RandomShootChance > 0f){
							mPhase1 = 6;
						}
						actionEffectOFF();
						actionSkillInvocation = false;
						actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
					}
					// When control passes to the other side, the skill is closed without a phase
					// or animation change, and the break skips the motion-end check.
					if(CtrlPlCheck()){
						//敵側に操作が移っている場合
						actionEffectOFF();
						actionSkillInvocation = false;
						feintColReset();
						break;
					}
				}
				//戻す応答
				if( IsMotionEnd() == true ){
					SetAnimNo(ChrAnimNo.PlRun,1f);
					PlSetPhase(PlMovePhase.PLM_WAIT);
					actionEffectOFF();
					//アクションキャンセル解除
					actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
					actionSkillInvocation = false;
					feintColReset();
				}
				break;
			// Runs toward the ball at FinalRunSpeed until, for a kicking skill, runUpTimer is
			// below 0 or someone keeps the ball, or mTimer0 expires. It then applies the final
			// run-up and returns to wait.
			case 5:
				mTimer0 -= Singleton< TimeManager >.I.DeltaTime3D;
				feintCtrlKeep();
				if( ( feintSkill.KickBallForce > 0f && ( runUpTimer < 0f || PlMgrScr.IsBallKeepPlayer() == true ) ) || mTimer0 < 0f ){
					SetAnimNo(ChrAnimNo.PlRun,1f);
					actionEffectOFF();
					//最後の加速
					runUpTimer = feintSkill.FinalRunUpTimer;
					runUpRate = feintSkill.FinalRunUpRate;
					//アクションキャンセル解除
					actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
					actionSkillInvocation = false;
					PlSetPhase(PlMovePhase.PLM_WAIT);
					feintColReset();
				}else{
					//シュート方向にベクトルを作る
					ballscr = PlMgrScr.GetPlBallScr();
					DirVec = (ballscr._transform.position - _transform.position).normalized;
					MoveRun(DirVec,feintSkill.FinalRunSpeed,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
				}
				break;
			// Same exit as phase 5, plus a volley chance for a player with PlEnemyFlag false when
			// AIVolleyCheck passes, aimed at a goal-line point whose x comes from shootXSet.
			case 6:
				//タイマーが切れるまでシュートしていなかった場合、条件付きで、自動でシュートに移行させる
				mTimer0 -= Singleton< TimeManager >.I.DeltaTime3D;
				feintCtrlKeep();
				if( ( feintSkill.KickBallForce > 0f && ( runUpTimer < 0f || PlMgrScr.IsBallKeepPlayer() == true ) ) || mTimer0 < 0f ){
					SetAnimNo(ChrAnimNo.PlRun,1f);
					actionEffectOFF();
					//最後の加速
					runUpTimer = feintSkill.FinalRunUpTimer;
					runUpRate = feintSkill.FinalRunUpRate;
					//アクションキャンセル解除
					actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
					actionSkillInvocation = false;
					PlSetPhase(PlMovePhase.PLM_WAIT);
					feintColReset();
				}else if(PlEnemyFlag == false && AIVolleyCheck() == true ){
					//確率に従ってボレー
					float staX = shootXSet();
					float staZ = ((PlayerTm == 0)?FieldScr.ptcHEIGHT_H:-FieldScr.ptcHEIGHT_H);
					Vector3 dir = ((new Vector3(staX,0f,staZ)) - _transform.position).normalized;
					bool CPFlag = true;
					// A goal-possible result always drops to phase 5, even when the volley is not
					// fired. The skill only ends here if ShootVolleyON succeeds, with a fixed
					// run-up of 0.5 s at rate 1.8.
					bool GoalFlag = ShootVolleyCheck(dir,CPFlag,false,false);
					if(GoalFlag == true){
						mPhase1 = 5;
						float exRand = UnityEngine.Random.Range(0f,1f);
						// 0.8 is a probability threshold against a 0–1 roll.
						if(exRand < 0.8f ){
							if(ShootVolleyON(dir,CPFlag) == true){
								//アクションキャンセル解除
								actionSkillNoCheckTimeDict[ invocationActionSkillId ] = feintActSkillNoCheckTime;
								actionSkillInvocation = false;
								runUpTimer = 0.5f;
								runUpRate = 1.8f;
								feintColReset();
							}
						}
					}
				}else{
					//シュート方向にベクトルを作る
					ballscr = PlMgrScr.GetPlBallScr();
					DirVec = (ballscr._transform.position - _transform.position).normalized;
					MoveRun(DirVec,feintSkill.FinalRunSpeed,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
				}
				break;
		}
	}

	//フェイントスキルのダメージ判定	
	private void feintAttackSet(){
		// Acts only while feintDamageTimer is positive, and feintColReset zeroes it. Hits each
		// opponent from slot 1 that is waiting, time-waiting, running or controlling and lies
		// within ±2 on both x and z.
		if(feintDamageTimer > 0f){
			for(int i=1;i<PlayerManagerScript.TEAM_PLAYER_NUM;i++){
				PlayerScript oppplscr = PlMgrScr.GetPlayerScr(TargetTm , i);
				if(oppplscr != null){
					if(oppplscr.mPhase0 == PlMovePhase.PLM_WAIT || oppplscr.mPhase0 == PlMovePhase.PLM_TIME_WAIT || oppplscr.mPhase0 == PlMovePhase.PLM_RUN || oppplscr.mPhase0 == PlMovePhase.PLM_CONTROL ){
						// For kinds other than 1, this roll picks the damage: below 0.6 SORIKAERI,
						// 0.6 up to 0.9 YOROMEKI, 0.9 and above BUTTOBI.
						float Rrand = UnityEngine.Random.Range(0f,1f);
						float Dis_X = oppplscr._transform.position.x-_transform.position.x;
						float Dis_Z = oppplscr._transform.position.z-_transform.position.z;
						if(PlayerTm == 0){
							//ダメージ判定を敵側プレイヤーにセットする
							if(Dis_Z>-2f && Dis_Z<2f && Dis_X>-2f && Dis_X<2f){
								//接触したフラグ
								oppplscr.feintDamageFlag = true;
								// The victim is flagged and its own box is enlarged too.
								oppplscr.feintColSet();
								// Kind 1 uses a second roll. Above feintDamageKindRate, the victim
								// turns 90° from this player's facing, the sign set by this
								// player's side of x, and slides. Otherwise it turns 180° and gets
								// a miss step.
								if(feintDamageKind == 1){
									float targetDir = PlChrDirAngYD;
									Vector3 vec = Vector3.zero;
									if(UnityEngine.Random.Range(0f,1f) > feintDamageKindRate){
										if(_transform.position.x > 0f){
											// Example: facing 350° on the x > 0 side gives 440,
											// and the modulo folds it to 80°, so vec ≈ (0.98, 0,
											// 0.17).
											targetDir += 90f;
										}else{
											targetDir -= 90f;
										}
										// Folds a negative or overflowing angle back into 0–360
										// before building the vector.
										if(targetDir < 0f){
											targetDir += 360f;
										}
										targetDir %= 360f;
										// Sin goes to x and cos to z, so 0° points along +z and
										// 90° along +x. Facing 0° turned 180° gives (0, 0, -1).
										vec.x = Mathf.Sin(targetDir * Mathf.Deg2Rad);
										vec.z = Mathf.Cos(targetDir * Mathf.Deg2Rad);
										oppplscr.DirRotByNmlVec(vec,1f);
										oppplscr.PlToDamage(PL_DMG_TYPE.SLD_KOKE);
										//アイコンステータス変更
										oppplscr.AICommanderEnd();
									}else{
										targetDir += 180f;
										if(targetDir < 0f){
											targetDir += 360f;
										}
										targetDir %= 360f;
										vec.x = Mathf.Sin(targetDir * Mathf.Deg2Rad);
										vec.z = Mathf.Cos(targetDir * Mathf.Deg2Rad);
										oppplscr.DirRotByNmlVec(vec,1f);
										// The miss-step side follows this player's x. The team 1
										// branch mirrors both this mapping and the 90° turn.
										if(_transform.position.x < 0f){
											oppplscr.PlToDamage(PL_DMG_TYPE.MISS_STEP_L);
										}else{
											oppplscr.PlToDamage(PL_DMG_TYPE.MISS_STEP_R);
										}
										//アイコンステータス変更
										oppplscr.AICommanderEnd();
									}
								}else if(Rrand < 0.9){
									if(Rrand < 0.6f){
										oppplscr.PlToDamage(PL_DMG_TYPE.SORIKAERI);
										//アイコンステータス変更
										oppplscr.AICommanderEnd();
									}else{
										oppplscr.PlToDamage(PL_DMG_TYPE.YOROMEKI);
										//アイコンステータス変更
										oppplscr.AICommanderEnd();
									}
								}else{
									oppplscr.PlToDamage(PL_DMG_TYPE.BUTTOBI);
									//アイコンステータス変更
									oppplscr.AICommanderEnd();
								}
							}
						}else{
							// Same as the team 0 branch with every left and right swapped.
							if(Dis_Z>-2f && Dis_Z<2f && Dis_X>-2f && Dis_X<2f){
								//接触したフラグ
								oppplscr.feintDamageFlag = true;
								oppplscr.feintColSet();
								if(feintDamageKind == 1){
									float targetDir = PlChrDirAngYD;
									Vector3 vec = Vector3.zero;
									if(UnityEngine.Random.Range(0f,1f) > feintDamageKindRate){
										if(_transform.position.x > 0f){
											targetDir -= 90f;
										}else{
											targetDir += 90f;
										}
										if(targetDir < 0f){
											targetDir += 360f;
										}
										targetDir %= 360f;
										vec.x = Mathf.Sin(targetDir * Mathf.Deg2Rad);
										vec.z = Mathf.Cos(targetDir * Mathf.Deg2Rad);
										oppplscr.DirRotByNmlVec(vec,1f);
										oppplscr.PlToDamage(PL_DMG_TYPE.SLD_KOKE);
										//アイコンステータス変更									
										oppplscr.AICommanderEnd();
									}else{
										targetDir += 180f;
										if(targetDir < 0f){
											targetDir += 360f;
										}
										targetDir %= 360f;
										vec.x = Mathf.Sin(targetDir * Mathf.Deg2Rad);
										vec.z = Mathf.Cos(targetDir * Mathf.Deg2Rad);
										oppplscr.DirRotByNmlVec(vec,1f);
										if(_transform.position.x < 0f){
											oppplscr.PlToDamage(PL_DMG_TYPE.MISS_STEP_R);
										}else{
											oppplscr.PlToDamage(PL_DMG_TYPE.MISS_STEP_L);
										}
										//アイコンステータス変更								
										oppplscr.AICommanderEnd();
									}
								}else if(Rrand < 0.9){
									if(Rrand < 0.6f){
										oppplscr.PlToDamage(PL_DMG_TYPE.SORIKAERI);
										//アイコンステータス変更								
										oppplscr.AICommanderEnd();
									}else{
										oppplscr.PlToDamage(PL_DMG_TYPE.YOROMEKI);
										//アイコンステータス変更								
										oppplscr.AICommanderEnd();
									}
								}else{
									oppplscr.PlToDamage(PL_DMG_TYPE.BUTTOBI);
									//アイコンステータス変更								
									oppplscr.AICommanderEnd();
								}
							}
						}
					}
				}
			}
		}
	}

	//接触判定サイズ変更
	private void feintColSet(){
		// All three axes are overwritten, so the enlarged size does not depend on the stored size.
		Vector3 size = mBodyCollSize;
		size.x = FEINT_COLL_SCALE_X;
		size.y = FEINT_COLL_SCALE_Y;
		size.z = FEINT_COLL_SCALE_Z;	
		mBodyColl.size = size;
		// The enlarged box is lowered to centre y -2; feintColReset restores the stored size but
		// uses 0.9 as its centre height.
		mBodyColl.center = new Vector3(0f,-2f,0f);
	}

	//接触判定サイズ戻す
	private void feintColReset(){
		// Zeroing the damage timer stops feintAttackSet from hitting anyone after the feint.
		feintDamageTimer = 0f;
		mBodyColl.size = mBodyCollSize;
		mBodyColl.center = new Vector3(0f,0.9f,0f);
	}

	//左右
	private void feintMotLRSet(ChrAnimNo LeftMotion , ChrAnimNo RightMotion , float speed = 1.0f){
		// Team 0 on x > 0 plays the left motion and team 1 is mirrored. x exactly 0 counts as the
		// non-positive side.
		if( PlayerTm == 0 ){
			if(_transform.position.x > 0f){
				SetAnimNo(LeftMotion,speed);
			}else{
				SetAnimNo(RightMotion,speed);
			}
		}else{
			if(_transform.position.x > 0f){
				SetAnimNo(RightMotion,speed);
			}else{
				SetAnimNo(LeftMotion,speed);
			}
		}
	}
	
	//操作キープ
	private void feintCtrlKeep(){
		// With IsCtrlKeep 1, control is forced over when nobody keeps the ball and this player is
		// within 3 units, or when this player is the keeper of the ball.
		if(feintSkill.IsCtrlKeep == 1){
			if(PlMgrScr.IsBallKeepPlayer() == false){
				if(ToIBallDistXZ <= 3f){
					//操作を強制変更
					PlMgrScr.CtrlPlChg_OffeNoChg(true);
				}
			}else{
				//ボールキープしているプレイヤーが、
				int ballkeepTag = PlMgrScr.GetBallKeepTeam();
				int ballkeepNo = PlMgrScr.GetBallKeepPlayer();
				//自分の時は 相手側とチーム変更処理! 
				if(ballkeepTag == PlayerTm && ballkeepNo == PlayerNo){
					//操作を強制変更
					PlMgrScr.CtrlPlChg_OffeNoChg(true);
				}
			}
		}
	}

	/*************************************************************/
	/***********************  GKガード  **************************/
	/*************************************************************/
	private void GkGuard(){
		// Per-frame guard: the hands are released, the target is refreshed when needed, then the
		// keeper either holds position or runs to it.
		GKHandBall = false;
		BallScript ballscr = PlMgrScr.GetPlBallScr();
		Vector3 traceBallPos = ballscr.GetTracePos();
		Vector3 dis0 = mOldBallPos;
		dis0.x -= traceBallPos.x;
		dis0.y -= traceBallPos.y;
		dis0.z -= traceBallPos.z;
		float rad02D = dis0.sqrMagnitude;
		// Squared distances are compared, so the threshold constant is a squared length. The
		// target is refreshed when the traced ball has moved past it from mOldBallPos, or when the
		// ball is within 10 units.
		if( GKGUARD_MOVE_START_DIST_POW2 < rad02D || ToTBallDistXZ < 10.0f ){
			//	ボールが一定以上離れたらキープ位置を更新する
			mOldBallPos = traceBallPos;
			mGkKeepPos = GetGkKeepPos();
		}
		Vector3 nowPos = _transform.position;
		Vector3 dis1 = new Vector3( mGkKeepPos.x - nowPos.x , mGkKeepPos.y - nowPos.y , mGkKeepPos.z - nowPos.z );
		float rad12D = dis1.sqrMagnitude;
		// 0.36 is 0.6 squared. Within 0.6 units the keeper faces the ball and switches to idle
		// once mTimer2 passes 0.5 s.
		if( rad12D < 0.36f ){
			mTimer2 += Singleton< TimeManager >.I.DeltaTime3D;
			if( mTimer2 > 0.5f ){
				SetAnimNo(ChrAnimNo.GkIdle,1f);
			}
			DirRotByTargetPos(ballscr._transform.position,0.25f);
		}else{
			mTimer2 = 0f;
			Vector3 SetVec = new Vector3( dis1.x , 0 , dis1.z ).normalized;
			if( FieldScr.IsPenaltyArea( PlayerTm, nowPos ) && GameMgrScr.IsMatchGame() ){
				// In its own penalty area during a match and within 4 units (16 squared), the
				// keeper uses the keeper run type. Every other case uses a normal run.
				if( rad12D < 16f ){
					MoveRun(SetVec,1f,MVRUN_ATYPE.KEEPER,MVRUN_DTYPE.INST_BALL);
				}else{
					MoveRun(SetVec,1f,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
				}
			}else{
				MoveRun(SetVec,1f,MVRUN_ATYPE.NORMAL,MVRUN_DTYPE.NORMAL);
			}
		}
		// A no-reaction window with a miss step sends the keeper into the miss-step phase instead
		// of trying to trap.
		if( gkNoReactionTimer > 0f && gkMissStep == true ){
			PlSetPhase( PlMovePhase.PLM_GK_MISS_STEP );
			AICommanderEnd();
		}else{
			TrapCheck();
		}
	}

	//ゴールキープするベクトルを指定する
	private Vector3 GetGkKeepPos(){
		// Centre of this team's goal line, 1 unit inside the field end.
		Vector3 ZentaiVec = new Vector3(0,0,(PlayerTm == 0)?-FieldScr.ptcHEIGHT_H + 1f:FieldScr.ptcHEIGHT_H - 1f);
		Vector3 SetVec = ZentaiVec;
		// During the no-reaction window the current position is returned, so the keeper stays put.
		if( gkNoReactionTimer > 0f ){
			//動いてくれないタイマー中
			return _transform.position;
		}
		BallScript ballscr = PlMgrScr.GetPlBallScr();
		// Off the line check, the keeper holds its current position. Otherwise mOldBallPos, which
		// GkGuard also uses as its move threshold, becomes the actual ball outside the area or the
		// traced ball inside it.
		if(FieldScr.checkLine(ballscr._transform.position)){
			if(FieldScr.IsPenaltyArea(PlayerTm,ballscr.GetTracePos()) == false) {
				mOldBallPos = ballscr._transform.position;
			} else {
				mOldBallPos = ballscr.GetTracePos();
			}
			Vector3 BallVec = mOldBallPos - ZentaiVec;
			float disvec0Val = (mOldBallPos - ZentaiVec).magnitude;
			// Bearing from the goal centre, measured from +z toward +x and folded into 0–360. A
			// ball straight up-field of team 0's goal gives 0°.
			float vec0Rad = Mathf.Atan2(BallVec.x,BallVec.z)*Mathf.Rad2Deg;
			if(vec0Rad<0){
				vec0Rad += 360;
			}
			vec0Rad %= 360;
			// When this team attacks and the ball is outside its area, the keeper comes out along
			// the bearing by 8 sideways and 4 forward, plus (distance − 15) / 10 on each. Example:
			// distance 35 at 0° for team 0 adds 2, so z rises by 6 from the goal centre.
			bool oenceCheck = ( PlMgrScr.GetOffenceTeamNo() == PlayerTm );
			if(FieldScr.IsPenaltyArea(PlayerTm,mOldBallPos) == false
                && oenceCheck == true) {
				disvec0Val -= 15f;
				if(disvec0Val < 0f){
					disvec0Val = 0f;
				}else{
					disvec0Val = disvec0Val / 10f;
				}
				// Bearings pointing behind the goal are snapped to 90° or 270°, so the keeper
				// never steps back past the line.
				if(PlayerTm == 0){
					if(vec0Rad > 180f && vec0Rad <= 270f){
						vec0Rad = 270f;
					}
					if(vec0Rad <= 180f && vec0Rad >= 90f){
						vec0Rad = 90f;
					}					
				}else{
					if(vec0Rad >= 270f){
						vec0Rad = 270f;
					}
					if(vec0Rad <= 90f){
						vec0Rad = 90f;
					}
				}
				float x = Mathf.Sin(vec0Rad*Mathf.Deg2Rad);
				float z = Mathf.Cos(vec0Rad*Mathf.Deg2Rad);
				SetVec.x += x * (8f + disvec0Val);
				SetVec.z += z * (4f + disvec0Val);
			}else if(PlayerTm == 0){
				SetVec = new Vector3(0f,0f,-43f);
				if(vec0Rad >= 10f && vec0Rad <= 40f) {
					SetVec = new Vector3(2.25f,0f,-43f);
				}
				if(vec0Rad >= 320f && vec0Rad <= 350f) {
					SetVec = new Vector3(-2.25f,0f,-43f);
				}
				if(vec0Rad <= 100f && vec0Rad >= 60f) {
					SetVec = new Vector3(6.5f,0f,-46f);
				}
				if(vec0Rad < 60f && vec0Rad >= 40f) {
					SetVec = new Vector3(4.5f,0f,-44f);
				}
				if(vec0Rad < 320f && vec0Rad >= 300f) {
					SetVec = new Vector3(-4.5f,0f,-44f);
				}
				if(vec0Rad < 300f && vec0Rad >= 260f) {
					SetVec = new Vector3(-6.5f,0f,-46f);
				}
			}else{
				SetVec = new Vector3(0f,0f,43f);
				if(vec0Rad >= 140f && vec0Rad <= 170f) {
					SetVec = new Vector3(2.25f,0f,43f);
				}
				if(vec0Rad >= 190f && vec0Rad <= 220f) {
					SetVec = new Vector3(-2.25f,0f,43f);
				}
				if(vec0Rad >= 80f && vec0Rad <= 120f) {
					SetVec = new Vector3(6.5f,0f,46f);
				}
				if(vec0Rad > 120f && vec0Rad <= 140f) {
					SetVec = new Vector3(4.5f,0f,44f);
				}
				if(vec0Rad > 220f && vec0Rad <= 240f) {
					SetVec = new Vector3(-4.5f,0f,44f);
				}
				if(vec0Rad > 240f && vec0Rad <= 280f) {
					SetVec = new Vector3(-6.5f,0f,46f);
				}
			}

		}else{
			SetVec = _transform.position;
		}
		return SetVec;
	}		

	//ゴールキープ位置をセットするメソッド（プレイボール時に使用）
	public void setPlayGKPosSet(Vector3 ballpos){
		// Same slot table as GetGkKeepPos but for a given ball position, with x scaled by
		// SetPosRate and the keeper placed there at once instead of run to.
		Vector3 ZentaiVec = new Vector3(0,0,(PlayerTm == 0)?-FieldScr.ptcHEIGHT_H + 1f:FieldScr.ptcHEIGHT_H - 1f);
		Vector3 SetVec = ZentaiVec;
		Vector3 BallVec = ballpos - ZentaiVec;
		float disvec0Val = (ballpos - ZentaiVec).magnitude;
		float vec0Rad = Mathf.Atan2(BallVec.x,BallVec.z)*Mathf.Rad2Deg;
		if(vec0Rad<0){
			vec0Rad += 360;
		}
		vec0Rad %= 360;
		if(PlayerTm == 0){
			SetVec = new Vector3(0f * SetPosRate,0f,-43f);
			if(vec0Rad >= 10f && vec0Rad <= 40f) {
				SetVec = new Vector3(2.25f * SetPosRate,0f,-43f);
			}
			if(vec0Rad >= 320f && vec0Rad <= 350f) {
				SetVec = new Vector3(-2.25f * SetPosRate,0f,-43f);
			}
			if(vec0Rad <= 100f && vec0Rad >= 60f) {
				SetVec = new Vector3(6.5f * SetPosRate,0f,-46f);
			}
			if(vec0Rad < 60f && vec0Rad >= 40f) {
				SetVec = new Vector3(4.5f * SetPosRate,0f,-44f);
			}
			if(vec0Rad < 320f && vec0Rad >= 300f) {
				SetVec = new Vector3(-4.5f * SetPosRate,0f,-44f);	
			}
			if(vec0Rad < 300f && vec0Rad >= 260f) {
				SetVec = new Vector3(-6.5f * SetPosRate,0f,-46f);	
			}
		}else{
			SetVec = new Vector3(0f * SetPosRate,0f,43f);
			if(vec0Rad >= 140f && vec0Rad <= 170f) {
				SetVec = new Vector3(2.25f * SetPosRate,0f,43f);	
			}
			if(vec0Rad >= 190f && vec0Rad <= 220f) {
				SetVec = new Vector3(-2.25f * SetPosRate,0f,43f);		
			}
			if(vec0Rad >= 80f && vec0Rad <= 120f) {
				SetVec = new Vector3(6.5f * SetPosRate,0f,46f);	
			}
			if(vec0Rad > 120f && vec0Rad <= 140f) {
				SetVec = new Vector3(4.5f * SetPosRate,0f,44f);	
			}
			if(vec0Rad > 220f && vec0Rad <= 240f) {
				SetVec = new Vector3(-4.5f * SetPosRate,0f,44f);	
			}
			if(vec0Rad > 240f && vec0Rad <= 280f) {
				SetVec = new Vector3(-6.5f * SetPosRate,0f,46f);	
			}
		}
		_transform.position = SetVec;
	}

	//キーパーとキーパートラップエリアのチェック
	private int isGkDefArea(){
		// Returns 1 near either slot on one side and 4 near either slot on the other, mirrored
		// between teams, and 0 otherwise. The radius is 2.8 units, and later matches overwrite
		// earlier ones.
		int rVal = 0;
		if(PlayerTm == 0){
			if((new Vector3(-6.5f,0f,-46f) - _transform.position).magnitude < 2.8f){
				rVal = 1;
			}
			if((new Vector3(-4.5f,0f,-44f) - _transform.position).magnitude < 2.8f){
				rVal = 1;
			}

			if((new Vector3(4.5f,0f,-44f) - _transform.position).magnitude < 2.8f){
				rVal = 4;
			}
			if((new Vector3(6.5f,0f,-46f) - _transform.position).magnitude < 2.8f){
				rVal = 4;
			}

		}else{
			if((new Vector3(6.5f,0f,46f) - _transform.position).magnitude < 2.8f){
				rVal = 1;
			}
			if((new Vector3(4.5f,0f,44f) - _transform.position).magnitude < 2.8f){
				rVal = 1;
			}
			
			if((new Vector3(-4.5f,0f,44f) - _transform.position).magnitude < 2.8f){
				rVal = 4;
			}
			if((new Vector3(-6.5f,0f,46f) - _transform.position).magnitude < 2.8f){
				rVal = 4;
			}		
			
		}
		return rVal;
	}

	/*************************************************************/
	/***********************　ボール弾き　***********************/
	/*************************************************************/
	private void ph0_GKRobBall(){
		// Inside its own area the keeper takes the ball in hand with ball rotation off. Outside it
		// uses a foot trap. Either way it becomes the ball keeper, and phase 1 waits for the
		// motion to end.
		switch(mPhase1){
			case 0:
				if(FieldScr.IsPenaltyArea(PlayerTm,_transform.position)) {
					GKHandBall = true;
					PlMgrScr.GetPlBallScr().SetBallRotation(false);
					SetAnimNo(ChrAnimNo.Gka0300);
				}else{
					GKHandBall = false;
					SetAnimNo(ChrAnimNo.PlTrapInsideL);
				}
				BallScript ballscr = PlMgrScr.GetPlBallScr();
				ballscr.SetBallTrapEffect();
				PlMgrScr.SetBallKeepPlayer(PlayerTm,PlayerNo,0.5f,false);
				mPhase1++;
				break;
			case 1:
				if(IsMotionEnd()){
					PlSetPhase(PlMovePhase.PLM_WAIT);
				}
				break;
		}
	}

	/*************************************************************/
	/***********************　左ジャンプ　***********************/
	/*************************************************************/
	private void ph0_GKJumpL(){
		// mPhase1 is not changed in this method, so the step order comes from the jump helpers it
		// calls.
		switch(mPhase1){
			case 0:
				GkJumpStart();
				break;
			case 1:
				GKJumpComFall();
				GKCollChangeCheck();
				// Only GKJumpKind 0 tries to trap in the air. Both TrapCheck results leave the
				// switch the same way.
				if(GKJumpKind == 0){
					if(TrapCheck()){
						break;
					}
				}
				break;
			case 2:
				GkJumpLand();
				break;
			case 3:
				GkJumpFreez();
				break;
			case 4:
				GkJumpLandWait();
				break;
		}
	}

	/*************************************************************/
	/***********************　右ジャンプ　***********************/
	/*************************************************************/
	private void ph0_GKJumpR(){
		// Matches ph0_GKJumpL line for line.
		switch(mPhase1){
			case 0:
				GkJumpStart();
				break;
			case 1:
				GKJumpComFall();
				GKCollChangeCheck();
				if(GKJumpKind == 0){				
					if(TrapCheck()){
						break;
					}
				}
				break;
			case 2:
				GkJumpLand();
				break;
			case 3:
				GkJumpFreez();
				break;
			case 4:
				GkJumpLandWait();
				break;
		}
	}

	/*************************************************************/
	/***********************　ジャンプ　***********************/
	/*************************************************************/
	private void ph0_GKJump(){
		// Three phases only. TrapCheck runs whatever GKJumpKind is, and phase 2 goes straight to
		// the landing wait.
		switch(mPhase1){
			case 0:
				GkJumpStart();
				break;
			case 1:
				GKJumpComFall();
				GKCollChangeCheck();
				if(TrapCheck()){
					break;
				}
				break;
			case 2:
				GkJumpLandWait();
				break;
		}
	}

}
