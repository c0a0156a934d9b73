/*
 * Scores every candidate action of one player's AI each time it decides, and picks a target point
 * for attacking runs. CulcAIActPointPl zeroes the outfield scores in an AIActPointClass and hands
 * it, by PlAIKind, to one of four scorers. CulcAIActPointGk does the same for the keeper scores.
 * Scores are added points, but later rules may zero a score or set it to 10000 or 20000 so that it
 * outranks the rest, so the order of the steps matters. Inputs come from PlMgrScr, FieldScr,
 * supervisionScr and this player's rank and distance fields, and several timers here are both read
 * and rearmed.
 */
using UnityEngine;

// 選手クラス
public partial class PlayerScript : MonoBehaviour {

	/// <summary>
	/// Starts from mBasePostion. A matching manager order changes one axis and returns at once,
	/// which skips the ball-circle and offside steps below. OVERLAP for players other than LB or
	/// RB, and the DF_LINE orders for a player inside DF_LINE_RANGE, fall through to those steps.
	/// </summary>
	Vector3 AIOffenceRunPosSet()
	{
		Vector3 ptTarget = mBasePostion;
		Vector3 enpos;
		
		if ( supervisionScr != null ) {
			if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_FRONT ) {
				// Only z is taken from enpos. Team 0 moves to z = 35 plus or minus up to 3, which
				// is somewhere from 32 to 38, and team 1 moves to the mirror of that. x keeps its
				// base value.
				enpos = new Vector3( 0.0f, 0.0f, PlayerTm == 0 ? 35.0f + Random.Range( -3.0f, 3.0f ) : -35.0f + Random.Range( -3.0f, 3.0f ) );
				ptTarget.z = enpos.z;
				return ptTarget;
			} else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_BACK ) {
				// Mirrors FORMATION_FRONT: team 0 goes to about -35, and team 1 goes to about +35.
				enpos = new Vector3( 0.0f, 0.0f, PlayerTm == 0 ? -35.0f + Random.Range( -3.0f, 3.0f ) : 35.0f + Random.Range( -3.0f, 3.0f ) );
				ptTarget.z = enpos.z;
				return ptTarget;
			} else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_WIDE ) {
				// The base x is scaled by 1.5 and then clamped to the half pitch width,
				// so the player never leaves the touchlines.
				float wlmt = ptTarget.x * 1.5f;
				if ( wlmt < -FieldScr.ptcWIDTH_H ) wlmt = -FieldScr.ptcWIDTH_H;
				if ( wlmt > FieldScr.ptcWIDTH_H ) wlmt = FieldScr.ptcWIDTH_H;
				ptTarget.x = wlmt;
				return ptTarget;
			} else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_CENTER ) {
				// Pulls the player halfway toward the centre line of the pitch, so a base x of 10
				// becomes 5.
				float xwid = ptTarget.x * 0.5f;
				ptTarget.x = xwid;
				return ptTarget;
			} else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.OVERLAP )
			{
				// Only the full-backs push forward on OVERLAP. Other categories keep scoring with
				// the general logic below.
				if (( PlayerCt == CATEGORY.LB ) || ( PlayerCt == CATEGORY.RB ))
				{
					enpos = new Vector3( 0.0f, 0.0f, PlayerTm == 0 ? 35.0f + Random.Range( -3.0f, 3.0f ) : -35.0f + Random.Range( -3.0f, 3.0f ) );
					ptTarget.z = enpos.z;
					return ptTarget;
				}
			}
			else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_FRONT )
			{
				// Only players whose base |z| is beyond DF_LINE_RANGE move. They shift by 10
				// toward the positive z side for team 0, so a base z of -30 becomes -20. Team 1
				// shifts toward negative z.
				float hang = Mathf.Abs( ptTarget.z );
				if ( hang > DF_LINE_RANGE ) {
					hang = ptTarget.z + ( PlayerTm == 0 ? 10.0f : -10.0f );
					ptTarget.z = hang;
					return ptTarget;
				}
			}
			else if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_BACK )
			{
				float hang = Mathf.Abs( ptTarget.z );
				if ( hang > DF_LINE_RANGE ) {
					hang = ptTarget.z + ( PlayerTm == 0 ? -10.0f : 10.0f );
					ptTarget.z = hang;
					return ptTarget;
				}
			}
		}

		// reactionDist stays 0 when DefStyle is outside 0 to 4. A distance can never be below 0,
		// so the ball-circle step is then skipped.
		float reactionDist = 0.0f;
		
		if( PlMgrScr.IsBallKeepPlayer() ) {
			// ボールキープ時 ==============
			switch( DefStyle ) {
			case 0:
				reactionDist = 8.0f;
				break;
			case 1:
				reactionDist = 13.0f;
				break;
			case 2:
				reactionDist = 16.0f;
				break;
			case 3:
				reactionDist = REACTION_DIST3;
				break;
			case 4:
				reactionDist = REACTION_DIST4;
				break;
			}
			
			BallScript bls = PlMgrScr.GetPlBallScr();
			if( ToTBallDistXZ < reactionDist ) {
				// Puts the target 9 units from the ball, in the direction from the ball toward the
				// base position. Atan2(x, z) measures the angle from the +z axis, so Sin gives the
				// x part and Cos gives the z part. With the base straight along +z from the ball,
				// bang is 0 and the target is ball + (0, 0, 9). Folding the angle into 0 to 360
				// leaves sin and cos unchanged.
				Vector3 dif = ( mBasePostion - bls._transform.position ).normalized;
				float bang = Mathf.Atan2( dif.x, dif.z ) * Mathf.Rad2Deg;
				if( bang < 0.0f )		bang += 360.0f;
				bang %= 360.0f;
				ptTarget.x = Mathf.Sin( bang * Mathf.Deg2Rad ) * 9.0f + bls._transform.position.x;
				ptTarget.z = Mathf.Cos( bang * Mathf.Deg2Rad ) * 9.0f + bls._transform.position.z;
			}
		}
		
		// Keeps the run onside. A team 0 target past team 1's offside line is pulled back to 1 to
		// 6 units short of that line (-4 plus a value from -2 to 3), and x is jittered by up to 3.
		if( PlayerTm == 0 ) {
			Vector3 ofspos = PlMgrScr.GetOffsideLineTeam1();
			if( ofspos.z < ptTarget.z ) {
				ptTarget.z = ofspos.z - 4.0f + Random.Range( -2.0f, 3.0f );
				ptTarget.x += Random.Range( -3.0f, 3.0f );
			}
		} else {
			Vector3 ofspos = PlMgrScr.GetOffsideLineTeam0();
			// Mirror case for team 1, checked against team 0's offside line.
			if( ofspos.z > ptTarget.z ) {
				ptTarget.z = ofspos.z + 4.0f + Random.Range( 2.0f, -3.0f );
				ptTarget.x += Random.Range( -3.0f, 3.0f );
			}
		}
		
		return ptTarget;
	}
	
	// 各戦略ごとのAIの行動ポイントを求める
	// プレイヤー(フィールドプレイヤーGK以外)
	void CulcAIActPointPl( AIActPointClass actPts )
	{
		// Every outfield score starts each call at zero. A PlAIKind outside 0 to 3 leaves them all
		// at zero.
		actPts.pts_shoot = 0.0f;
		actPts.pts_pass = 0.0f;
		actPts.pts_charge = 0.0f;
		actPts.pts_keepForm = 0.0f;
		actPts.pts_robBall = 0.0f;
		actPts.pts_dribble = 0.0f;
		actPts.pts_defRun = 0.0f;
		actPts.pts_offRun = 0.0f;
		actPts.pts_timeWait = 0.0f;
		actPts.pts_formRunOff = 0.0f;
		actPts.pts_formRunDef = 0.0f;
		actPts.pts_trnRobBall = 0.0f;
		actPts.pts_grdCross = 0.0f;

		switch( PlAIKind ) {
		// 一式
		case 0:
			calcAIKind00( actPts );
			break;
	
		// 陣形
		case 1:
			calcAIKind01( actPts );
			break;

		// 攻撃練習
		case 2:
			calcAIKind02( actPts );
			break;

		// 防御練習
		case 3:
			calcAIKind03( actPts );
			break;
		}
	}


	// 作成AIの行動ポイントを求める
	void calcAIKind00( AIActPointClass actPts )
	{
		// There are three branches: attacking with the ball, attacking without it, and defending.
		// After them come overrides that apply to every branch and can zero or swamp what the
		// branches added.
		Vector3 pos = _transform.position;
		GridPoint gpos = gridPos;
		BallScript bls = PlMgrScr.GetPlBallScr();
		BallKickInfoData bkInfo = PlMgrScr.GetBallKickInfo();
		
		// 攻撃中 ==================================
		if( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			if( IsBallKeep() ) {
				// ボールキープ時 ==============

				// エリアパス倍率、エリアドリブル倍率、エリアシュート倍率を行動ポイントに与える
				actPts.pts_pass += AreaPassTable[gpos.z][gpos.x];
				actPts.pts_dribble += AreaDribbleTable[gpos.z][gpos.x];
				actPts.pts_shoot += AreaShootTable[gpos.z][gpos.x];
				
				// 選手の個体別ステータスを行動ポイントに与える
				switch( Param.category ) {
				case 1:		// エース：シュート
					actPts.pts_pass++;
					actPts.pts_dribble++;
					actPts.pts_shoot += 2.0f;
					break;
				case 2:		// テクニック：ドリブル
					actPts.pts_pass++;
					actPts.pts_dribble += 2.0f;
					actPts.pts_shoot++;
					break;
				case 3:
					actPts.pts_pass += 2.0f;
					actPts.pts_dribble++;
					break;
				case 4:		// パワー：パス
					actPts.pts_pass += 2.0f;
					break;
				}
				
				// supervisionOrder holds one order per team, so at most one of these bonuses
				// applies.
				if( supervisionScr != null ) {
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.SHOOT_RATE_UP1 ) {
						actPts.pts_shoot += 2.0f;
					}
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.SHOOT_RATE_UP2 ) {
						actPts.pts_shoot += 4.0f;
					}
					
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.PASS_RATE_UP1 ) {
						actPts.pts_pass += 2.0f;
					}
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.PASS_RATE_UP2 ) {
						actPts.pts_pass += 4.0f;
					}
					
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DRIBBLE_RATE_UP1 ) {
						actPts.pts_dribble += 2.0f;
					}
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DRIBBLE_RATE_UP2 ) {
						actPts.pts_dribble += 4.0f;
					}
				}
				
				// パスのポイントを自分たちの得点地点に近さで変更
				if( ( ( PlayerTm == 0 ) && ( mBasePostion.z < pos.z ) ) || ( ( PlayerTm == 1 ) && ( mBasePostion.z > pos.z ) ) ) {
					actPts.pts_pass += 2.0f;
				} else {
					actPts.pts_dribble += 2.0f;
				}
				
				// パスのポイントをゴールからの角度で加算・シュートのポイントをゴールからの角度で加算
				Vector3 gpt = new Vector3( 0.0f, 0.0f, ( PlayerTm == 0 ) ? GOAL_LINE : -47.25f );
				// gd, the distance to the goal, is used again in the close-range shot test.
				float gd = ( pos - gpt ).magnitude;
				gpt = ( pos - gpt ).normalized;
				float gtg = Mathf.Atan2( gpt.x, gpt.z ) * Mathf.Rad2Deg;
				if( gtg < 0.0f )		gtg += 360.0f;
				gtg %= 360.0f;
				if( PlayerTm == 0 ) {
					if( ( ( gtg > 120.0f ) && ( gtg < 150.0f ) ) || ( ( gtg > 210.0f ) && ( gtg < 240.0f ) ) ) { actPts.pts_shoot += 2.0f; } else { actPts.pts_pass += 2.0f; actPts.pts_dribble += 2.0f; } 
				} else {
					if( ( ( gtg > 300.0f ) && ( gtg < 330.0f ) ) || ( ( gtg > 30.0f ) && ( gtg < 60.0f ) ) ) { actPts.pts_shoot += 2.0f; } else { actPts.pts_pass += 2.0f; actPts.pts_dribble += 2.0f; } 
				}

				// シュートポイントをシュートレンジで加算
				if( IsActionSkillShootArea() && ( AIActionSkillWaitTimer <= 0.0f ) ) {
					actPts.pts_shoot += 16.0f;
				} else if( !FieldScr.IsShootArea( PlayerTm, _transform.position, GetShootRange() ) ) {
					actPts.pts_shoot = 0.0f;
				} else {
					if( plRarityGrdCrossRate() && FieldScr.IsGridAttackPenaltyAreaSide( PlayerTm, bls.GetFitPos() ) ) {
						actPts.pts_grdCross += 24.0f * FieldScr.AttackPenaltyAreaShootDepth( PlayerTm, _transform.position );
					}
					// This fires when the goal is within half the shoot range (range 30 and gd 14
					// gives 28 < 30), or inside the opponent's penalty area. Otherwise a rarity
					// roll runs only while AIShootNoCheckTimer is negative. A failed roll rearms
					// the timer, so the next roll waits.
					if( ( GetShootRange() > gd * 2.0f ) || IsOppPnArea ) {
						actPts.pts_shoot += 8.0f;
					} else if( AIShootNoCheckTimer < 0.0f ) {
						if( plRarityShootRate() ) {
							actPts.pts_shoot += 4.0f;
						} else {
							AIShootNoCheckTimer = plRarityTimerSet();
						}
					}
				}

				// ボールキープ力が強い場合は、ドリブルポイントを加算
				if( Param.ballKeepPower > 0.7f ) {
					actPts.pts_dribble += 2.0f;
				}
				
				// スタミナ残量が少ない場合はパスポイントを加算
				if( GetStamina().GetRemain() < 0.7f ) {
					actPts.pts_pass += 4.0f;
				}

				// 一番自分たちが得点しやすい位置にいるなら、ドリブルポイント加算
				PlayerScript scrTmp;
				bool bEnabled = false;
				for( int i = 1; i < 11; i++ ) {
					if( PlayerNo != i ) {
						scrTmp = PlMgrScr.GetPlayerScr( PlayerTm, i );
						if( scrTmp != null ) {
							if( PlayerTm == 0 ) {
								if( scrTmp._transform.position.z > _transform.position.z ) {
									bEnabled = true;
								}
							} else {
								if( scrTmp._transform.position.z < _transform.position.z ) {
									bEnabled = true;
								}
							}
						}
					}
				}

				if( ! bEnabled ) {
					actPts.pts_dribble += 2.0f;
				} else {
					actPts.pts_pass += 2.0f;
				}
				
				// パスできない場合
				if( ! AIPassEnableCheck() ) {
					actPts.pts_pass = 0.0f;
				}
				
				if( KickDisable ) {
					actPts.pts_pass = 0.0f;
					actPts.pts_shoot = 0.0f;
				}

			} else {	// ボールキープしていない
	
				// Chance to add 10 to waiting: 30% for rarity 1, 20% for rarity 2, 10% for rarity
				// 3 and 1% for rarities 4 to 6. It also needs plOffsideCheck to be false, and that
				// check only runs when the roll succeeds. A failed roll adds 1 to keepForm. Any
				// other rarity adds nothing.
				switch( Param.rarity ) {
				case 1:
					if( ( Random.Range( 0.0f, 1.0f ) < 0.3f ) && ( ! plOffsideCheck() ) ) {
						actPts.pts_timeWait += 10.0f;
					} else {
						actPts.pts_keepForm++;
					}
					break;
				case 2:
					if( ( Random.Range( 0.0f, 1.0f ) < 0.2f ) && ( ! plOffsideCheck() ) ) {
						actPts.pts_timeWait += 10.0f;
					} else {
						actPts.pts_keepForm++;
					}
					break;
				case 3:
					if( ( Random.Range( 0.0f, 1.0f ) < 0.1f ) && ( ! plOffsideCheck() ) ) {
						actPts.pts_timeWait += 10.0f;
					} else {
						actPts.pts_keepForm++;
					}
					break;
				case 4:
				case 5:
				case 6:
					if( ( Random.Range( 0.0f, 1.0f ) < 0.01f ) && ( ! plOffsideCheck() ) ) {
						actPts.pts_timeWait += 10.0f;
					} else {
						actPts.pts_keepForm++;
					}
					break;
				}

				// ボール奪取ポイントをボールレシーバーなら加算
				if( ( ! PlEnemyFlag ) && ( FieldScr.checkLine( bls._transform.position ) ) ) {
					if( ! PlMgrScr.IsBallKeepPlayer() ) {
						if( RankTBallDistXZ == 0 ) {
							actPts.pts_robBall += 11.0f;
						}
					}
				}
				
				// 復帰パス（擬似的な自動パス機能：空間を作る動き優）
				if( ! PlMgrScr.IsBallKeepPlayer() ) {
					// aiPassRobBall raises robBall to at least 11, and a higher value is left as
					// it is.
					if( aiPassRobBall ) {
						if( actPts.pts_robBall < 11.0f ) {
							actPts.pts_robBall = 11.0f;
						}
					}
				}

				// 本格的にポジションへセット
				if( gpos.z != 0 ) {
					// 攻撃ランポイントを加算
					actPts.pts_offRun++;
				}
				// Same DefStyle-to-distance table as in AIOffenceRunPosSet. It stays 0 for styles
				// outside 0 to 4.
				float rdis = 0.0f;
				switch( DefStyle ) {
				case 0:
					rdis = 8.0f;
					break;
				case 1:
					rdis = 13.0f;
					break;
				case 2:
					rdis = 16.0f;
					break;
				case 3:
					rdis = REACTION_DIST3;
					break;
				case 4:
					rdis = REACTION_DIST4;
					break;
				}
				// This distance runs from the base position, not the current one, and includes
				// height. Together with a ball keeper it adds 8 to the attacking run.
				float dis = ( mBasePostion - bls._transform.position ).magnitude;
				if( ( dis < rdis ) && PlMgrScr.IsBallKeepPlayer() ) {
					actPts.pts_offRun += 8.0f;
				}
			
				// ==========================================================
				// ベンチコードによる優先順位UP
				if( supervisionScr != null ) {
					// These orders push attacking runs. OVERLAP does so only for LB and RB.
					if( ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_FRONT ) ||			// 前進
					    ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_BACK ) ||				// 後退
					    ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.MARK_RATE_UP1  ) ||				// ロック重視
					    ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.MARK_RATE_UP2  ) ||				// ロック重視
						( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_FRONT  ) ||				// ディフェンスラインを上げる
						( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_BACK  ) )				// ディフェンスラインを下げる
					{
						actPts.pts_offRun += 3.0f;
					}
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.OVERLAP )						// オーバーラップ
					{
						if(( PlayerCt == CATEGORY.LB ) || ( PlayerCt == CATEGORY.RB )) {
							actPts.pts_offRun += 3.0f;
						}
					}
				}
				// ==========================================================
				actPts.pts_keepForm += 2.0f;
			}
		} else {		// 守備中
			// 位置キープ
			actPts.pts_keepForm += 2.0f;
			// Same rarity odds as in attack, with no offside condition. keepForm has already
			// gained 2.
			switch( Param.rarity ) {
			case 1:
				if( Random.Range( 0.0f, 1.0f ) < 0.3f ) {
					actPts.pts_timeWait += 10.0f;
				}
				break;
			case 2:
				if( Random.Range( 0.0f, 1.0f ) < 0.2f ) {
					actPts.pts_timeWait += 10.0f;
				}
				break;
			case 3:
				if( Random.Range( 0.0f, 1.0f ) < 0.1f ) {
					actPts.pts_timeWait += 10.0f;
				}
				break;
			case 4:
			case 5:
			case 6:
				if( Random.Range( 0.0f, 1.0f ) < 0.01f ) {
					actPts.pts_timeWait += 10.0f;
				}
				break;
			}

			float rdis = 0.0f;
			switch( DefStyle ) {
			case 0:
				rdis = 8.0f;
				break;
			case 1:
				rdis = 13.0f;
				break;
			case 2:
				rdis = 16.0f;
				break;
			case 3:
				rdis = REACTION_DIST3;
				break;
			case 4:
				rdis = REACTION_DIST4;
				break;
			}

			// The two defenders nearest the keeper of the ball challenge once it crosses
			// checkLine. The second one also needs a non-tutorial match and the ball below height
			// 2. Clearing timeWait stops a rolled wait from outranking the challenge.
			if( PlMgrScr.IsBallKeepPlayer() ) {
				// 一番近い選手で自陣に入ってきたらボール奪取ポイントを加算
				if( RankDefDistXZ == 0 ) {
					if( FieldScr.checkLine( bls._transform.position ) ) {
						actPts.pts_robBall += 4.0f;
						actPts.pts_timeWait = 0.0f;
					}
				}
				if( RankDefDistXZ == 1 ) {
					if( ! GameMgrScr.IsMtcTutoMatch() ) {
						if( ( bls._transform.position.y < 2.0f ) && ( FieldScr.checkLine( bls._transform.position ) ) ) {
							actPts.pts_robBall += 4.0f;
							actPts.pts_timeWait = 0.0f;
						}
					}
				}
			} else {
				// 一番近い選手で自陣に入ってきたらボール奪取ポイントを加算
				if( RankTBallDistXZ == 0 ) {
					if( rdis > ToTBallDistXZ ) {
						if( FieldScr.checkLine( bls._transform.position ) ) {
							actPts.pts_robBall += 4.0f;
							actPts.pts_timeWait = 0.0f;
						}
					}
				}
				if( RankTBallDistXZ == 1 ) {
					if( rdis > ToTBallDistXZ ) {
						if( ! GameMgrScr.IsMtcTutoMatch() ) {
							if( ( bls._transform.position.y < 2.0f ) && ( FieldScr.checkLine( bls._transform.position ) ) ) {
								actPts.pts_robBall += 4.0f;
								actPts.pts_timeWait = 0.0f;
							}
						}
					}
				}
			}

			// ==========================================================
			// ベンチコードによる優先順位UP
			if( supervisionScr != null ) {
				// Each order adds to defensive runs. Since there is only one order per team, at
				// most one of these blocks adds.
				if( ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_FRONT ) ||			// 前進
				    ( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.FORMATION_BACK ) ||				// 後退
					( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_FRONT  ) ||			// ディフェンスラインを上げる
					( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DF_LINE_BACK  ) )				// ディフェンスラインを下げる
				{
					actPts.pts_defRun += 3.0f;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.PASS_BLOCK_RATE_UP1 ) {			// パスＵＰ対策
					actPts.pts_defRun++;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.PASS_BLOCK_RATE_UP2 ) {			// さらに対策
					actPts.pts_defRun += 2.0f;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.SHOOT_RATE_UP1 ) {				// シュートＵＰ対策
					actPts.pts_defRun++;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.SHOOT_RATE_UP2 ) {				// さらに対策
					actPts.pts_defRun += 2.0f;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DRIBBLE_BLOCK_RATE_UP1 ) {		// ドリブルＵＰ対策
					actPts.pts_defRun++;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.DRIBBLE_BLOCK_RATE_UP2 ) {		// さらに対策
					actPts.pts_defRun += 2.0f;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.MARK_RATE_UP1 ) {					// ロック重視
					actPts.pts_defRun++;
				}
				if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.MARK_RATE_UP2 ) {					// ロック重視
					actPts.pts_defRun += 2.0f;
				}
			}
			// ==========================================================

			int pncnt = PlMgrScr.PressingCount( PlayerTm );

			if( PlMgrScr.IsBallKeepPlayer() ) {
				// 敵がボールをキープしている場合
				
				// ボールカットレンジに入っている場合は、プレスポイントを加算
				float ibdis = ToIBallDistXZ;
				// ==========================================================
				// ベンチコードによる優先順位UP
				if( supervisionScr != null ) {
					// NO_PRESSING only zeroes the robBall gathered so far. Later rules, such as
					// cover, passivePressingFlag, a kick in flight or keeper pressure, can still
					// raise it.
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.NO_PRESSING ) {				// プレス交代
						actPts.pts_robBall = 0.0f;
					}
					if( supervisionScr.supervisionOrder[PlayerTm] == supervisionScript.ORDER_TYPE.PRESSING_ONLY ) {			// プレス交代
						actPts.pts_robBall += 7.0f;
					}
				}
				// ==========================================================
				
				if( ibdis < Param.passCutRange ) {
					if( gpos.z != 0 ) {
						actPts.pts_defRun += 3.0f;	// パスカットポイント
					}
				}
			}
			
			// ディフェンスラインが完全に裏をとられていたら、下げる
			GridPoint cp = FieldScr.GetGridPoint( PlayerTm, bls._transform.position );
			PlayerScript plb = PlMgrScr.GetBallKeepPlayerScr();

			if( plb != null ) {
				// This sets robBall rather than adding to it. When the keeper of the ball is over
				// time, each of the two nearest defenders is pinned to exactly 4 to cover.
				if( ( RankDefDistXZ < 2 ) && ( IsBallKeepOverTime() ) ) {
					actPts.pts_robBall = 4.0f;		// 抜かれそうな場合はカバーリング
				}
			}

			// Skipped when the ball is in grid row 4, when the keeper is over time, or when at
			// most one player is pressing. Otherwise a defender with the ball more than 3 units
			// past them toward their own goal stops chasing and holds shape.
			if( ( cp.z != 4 ) && ( ! IsBallKeepOverTime() ) && ( pncnt > 1 ) ) {
				if( PlayerTm == 0 ) {
					// 自ゴールに近い
					if( bls._transform.position.z < ( _transform.position.z - 3.0f ) ) {		// ボールキーパーはセーフティーラインの３ｍギリギリから出ない
						actPts.pts_robBall = 0.0f;
						actPts.pts_keepForm += 2.0f;
					}
				} else {
					// 自ゴールに近い
					if( bls._transform.position.z > ( _transform.position.z + 3.0f ) ) {		// ボールキーパーはセーフティーラインの３ｍギリギリから出ない
						actPts.pts_robBall = 0.0f;
						actPts.pts_keepForm += 2.0f;
					}
				}
			}
		}

		// The rules from here on apply whether attacking or defending.
		if( noMarkFlag ) {
			actPts.pts_robBall = 0.0f;
			actPts.pts_timeWait += 10.0f;			// 敵のマークが居ない場合はボールを取りにいかなくてもいい
		}
		
		if( OffsideEnable ) {
			actPts.pts_robBall = 0.0f;
			actPts.pts_keepForm += 2.0f;
		}
		
		// Only -1 and 1 have an effect. Any other value leaves the scores alone.
		if( passivePressingFlag == -1 ) {
			actPts.pts_robBall = 0.0f;
			actPts.pts_keepForm++;
		} else if( passivePressingFlag == 1 ) {
			actPts.pts_robBall += 4.0f;
		}
		
		// A kick in flight that is not a shot sends the nearest player to the ball with +8.
		// Otherwise, a player whose personId is 9000 to 9999 with rarity up to 1 stops chasing in
		// match games while someone keeps the ball and has not gone over time.
		if( ( ! bkInfo.isShStsActive ) && ( bkInfo.isActive ) && ( RankTBallDistXZ == 0 ) ) {
			actPts.pts_robBall += 8.0f;
		} else {
			// シュートしたらど真ん中のやつがボールを取りにいかないバグの修正
			PlayerScript plsc = PlMgrScr.GetBallKeepPlayerScr();
			if( plsc != null ) {
				if( ( Param.personId >= 9000 ) && ( Param.personId <= 9999 ) && ( Param.rarity <= 1 ) ) {		// 主人公のケースのみ
					if( GameMgrScr.IsMatchGame() && PlMgrScr.IsBallKeepPlayer() && ( ! IsBallKeepOverTime() ) ) {
						actPts.pts_robBall = 0.0f;
					}
				}
			}
		}
		
		// These zero robBall late, but the keeper-pressure rules below can still set it to 20000.
		if( ballRobCancelTimer > 0.0f ) {
			actPts.pts_robBall = 0.0f;
		}
		
		if( PlMgrScr.IsNoBallCahse() ) {
			actPts.pts_robBall = 0.0f;
		}

		// At a kickoff, the attacking side waits with 10000 until someone has the ball.
		if( ( bkInfo.setplayType == SET_KICK_TYPE.KICKOFF ) && ( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) && ( ! PlMgrScr.IsBallKeepPlayer() ) ) {
			actPts.pts_timeWait = 10000.00f;
		}
		
		// ゴールキックの思考停止
		bool bKbTeam0 = PlMgrScr.IsKeeperKeepBall( 0 );
		bool bKbTeam1 = PlMgrScr.IsKeeperKeepBall( 1 );
		bool bPn0 = FieldScr.IsPenaltyArea( 0, bls.GetTracePos() );
		bool bPn1 = FieldScr.IsPenaltyArea( 1, bls.GetTracePos() );

		if(( bKbTeam0 && bPn0 ) || ( bKbTeam1 && bPn1 )) {
			actPts.pts_keepForm = 10000.0f;
		}
		
		// 20000 beats the 10000 formation freeze. So the two players nearest an opposing keeper
		// who has held the ball over time still press.
		if( PlMgrScr.IsKeeperKeepBall( TargetTm ) ) {
			if(( IsBallKeepOverTime() ) && ( RankTBallDistXZ < 2 )) {
				actPts.pts_robBall = 20000.0f;
			}
		}
		
		// ゴールキーパーが不当にボールをキープしていた場合、その選手に圧力をかける
		if( passiveGkPressTimer > 0.0f ) {
			// Index 0 of the target team is the player whose gkBallKeepTimer is read. More than 6
			// triggers the press.
			PlayerScript plc = PlMgrScr.GetPlayerScr( TargetTm, 0 );
			if( plc != null ) {
				if( plc.gkBallKeepTimer > 6.0f ) {
					actPts.pts_robBall = 20000.0f;
				}
			}
		}
	}


	// 陣形練習
	void calcAIKind01( AIActPointClass actPts )
	{
		// Formation drill: attackers and defenders mostly run shape. The nearest player inside the
		// central box also goes for the ball.
		if( PlMgrScr.GetOffenceTeamNo() == PlayerTm ) {
			// 攻撃
			actPts.pts_formRunOff += 2.0f;

			if( ( ! IsBallKeep() ) && formRangeCheck() ) {
				if( RankTBallDistXZ == 0 ) {
					actPts.pts_robBall += 4.0f;
				}
			}
		} else {
			// 防御
			actPts.pts_formRunDef += 2.0f;

			if( ( RankTBallDistXZ == 0 ) && formRangeCheck() ) {
				actPts.pts_robBall += 4.0f;
			}
		}
	}
	
	bool formRangeCheck()
	{
		// check is never changed, so the result is true exactly when |x| is at most 12.5 and |z|
		// is at most 25, edges included.
		bool check = true;
		if( _transform.position.x < ( -12.5f ) ) {
			return false;
		}
		if( _transform.position.x > 12.5f ) {
			return false;
		}
		if( _transform.position.z < ( -25.0f ) ) {
			return false;
		}
		if( _transform.position.z > 25.0f ) {
			return false;
		}
		return check;
	}
	
	// パス練習
	void calcAIKind02( AIActPointClass actPts )
	{
		// Attack drill: one flat score, with no position or ball logic.
		actPts.pts_trnRobBall += 2.0f;
	}

	// プレス練習
	void calcAIKind03( AIActPointClass actPts )
	{
		// Defence drill: one flat score for the drill's defensive run.
		actPts.pts_trnDefRun += 2.0f;
	}


	// 各戦略ごとのAIの行動ポイントを求める
	// ゴールキーパー
	void CulcAIActPointGk( AIActPointClass actPts )
	{
		// Keeper scores start each call at zero. A PlAIKind other than 0 or 1 leaves them all at
		// zero.
		actPts.pts_gkGuard = 0.0f;
		actPts.pts_gkJump = 0.0f;
		actPts.pts_gkJumpR = 0.0f;
		actPts.pts_gkJumpL = 0.0f;
		actPts.pts_gkRob = 0.0f;
		actPts.pts_gkCatch = 0.0f;
		actPts.pts_gkPkJump = 0.0f;

		switch( PlAIKind ) {
		// 一式
		case 0:
			calcAIKind00GK( actPts );
			break;
	
		// 陣形
		case 1:
			calcAIKind01GK( actPts );
			break;
		}
	}

	// 作成AIの行動ポイントを求める
	void calcAIKind00GK( AIActPointClass actPts )
	{
		BallScript bls = PlMgrScr.GetPlBallScr();
		// pos is the ball's position, not the keeper's. It is used later to test which half the
		// ball is in.
		Vector3 pos = bls._transform.position;
		BallKickInfoData bkInfo = PlMgrScr.GetBallKickInfo();

		// With the ball, the keeper only gains a pass point. The jump veto and the tutorial wait
		// at the end apply in both cases.
		if( IsBallKeep() ) {
			// ボールキープ時
			actPts.pts_pass++;
		} else {
			actPts.pts_gkGuard++;
			
			// While gkNoReactionTimer is positive, a 20-point guard outweighs most of the rob
			// bonuses below.
			if( gkNoReactionTimer > 0.0f ) {
				actPts.pts_gkGuard += 20f;
			}
			
			if( gkPenaltyAreaCheck( bls.GetTracePos() ) ) {

				if( ToTBallDistXZ < 12.0f ) {
					if( PlMgrScr.GetOffenceTeamNo() != PlayerTm ) {
						actPts.pts_gkRob += 2.0f;
					}
				}

				// ボールが敵に蹴られた場合
				if( ! PlMgrScr.IsBallKeepPlayer() ) {
					actPts.pts_gkRob += 2.0f;
				}

				// キックの際はペナルティエリアを強引に攻める
				if( ( ! bkInfo.isShStsActive ) && ( bkInfo.isActive ) ) {
					actPts.pts_gkRob += 4.0f;
				} else {
					// Keepers with personId 9000 to 9999 and rarity up to 1 hold position in match
					// games unless emDribbleGoalCheck reports true.
					if( ( Param.personId >= 9000 ) && ( Param.personId <= 9999 ) && GameMgrScr.IsMatchGame() && ( Param.rarity <= 1 ) ) {
						if( ! emDribbleGoalCheck() ) {
							actPts.pts_gkGuard += 10.0f;
						}
					}
				}
				
				// １をとれないゴールキーパーはトラップを拾いにいかない
				if( rankTBallDistXZ > 2 ) {
					actPts.pts_gkGuard += 10.0f;
				}
				
			} else if( goalPosCheck() ) {
				// ゴールにボールがある場合
				actPts.pts_gkRob += 4.0f;
			} else {
				// 何もなければ位置キープ
				actPts.pts_gkGuard += 2.0f;
			}
			
			// ゴールキック時のキーパー拾い上げチェック
			PlayerScript plTmp = PlMgrScr.GetBallKeepPlayerScr();
			if( plTmp == null ) {
				int ltm = PlMgrScr.GetLastBallTchTeam();
				int lpn = PlMgrScr.GetLastBallTchPlayer();
				if( ( ltm != -1 ) && ( lpn != -1 ) ) {
					plTmp = PlMgrScr.GetPlayerScr( ltm, lpn );
				}
			}
			
			if( plTmp != null ) {
				// ペナルティーキックをジャンプで防止する
				if( ( plTmp.PlayerTm != PlayerTm ) && ( plTmp.mPhase0 == PlMovePhase.PLM_PENALTY_KICK ) ) {
					actPts.pts_gkPkJump += 100.0f;
				}
				// 至近距離からのシュートをキャッチで防止する
				if( ( plTmp.PlayerTm != PlayerTm ) && ( plTmp.mPhase0 == PlMovePhase.PLM_SHOOT_KICK ) ) {
					// A shot from within 5 of the keeper, by the distance table, earns a catch.
					if( ToOPlDistXZ[TargetTm,plTmp.PlayerNo] < 5.0f ) {
						actPts.pts_gkCatch += 10.0f;
					}
				}
			}
			
			// ゴールに向かってくるパスは蹴りに出ない
			if( bkInfo.isTrPosActive && ( ! PlMgrScr.IsBallKeepPlayer() ) ) {
				if( PlMgrScr.BkInfo_IsOppoCentering( PlayerTm ) ) {
					// ゴールキーパーの性能バランス調整
					if( aiGkNoReactionTImer2 <= 0.0f ) {
						if( aiGkNoReactionTImer <= 0.0f ) {
							if( ( Random.Range( 0.0f, 1.0f ) > Param.gkHighResponse ) || ( Param.rarity <= 2 ) || ( ! centeringDistCheck() ) ) {			// 反応が悪い選手
								actPts.pts_gkGuard += 10.0f;
								aiGkNoReactionTImer = 3.0f;
							} else {
								actPts.pts_gkRob += 10.0f;
								aiGkNoReactionTImer2 = 3.0f;
							}
						} else {
							if( ( ! InGoalBallCheck( bls.GetTracePos() ) ) && ( ! InGoalAreaBallCheck( bls.GetTracePos() ) ) ) {
								actPts.pts_gkGuard += 10.0f;
							} else {
								actPts.pts_gkRob += 10.0f;
							}
						}
					} else {
						actPts.pts_gkRob += 10.0f;
					}
				} else {
					// 他の選手を抜くパスに反応しない
					if( penaltyAreaMemberCheck() && ( rankTBallDistXZ != 0 ) ) {
						actPts.pts_gkRob = 0.0f;
					}
				}
			} else {
				// Both timers reset to -1 once no such pass is in flight, so the next cross gets a
				// fresh roll.
				aiGkNoReactionTImer = -1.0f;
				aiGkNoReactionTImer2 = -1.0f;
			}
		
			// ペナルティエリア内に味方がいる場合はボールを追わない
			if( ! CheckGkPenaltyAeraBallChase() ) {
				actPts.pts_gkRob = 0.0f;
			}
			
			// ゴールキーパーは自分と関係ないゴールリンへユラユラと吸い寄せられたらだめ
			if( IsOwnPnArea && ( bkInfo.teamNo == TargetTm ) )
			{
				Vector3 goalTmp = Vector3.zero;
				float xTmp = 0.0f;
				float candt = 0.0f;
				
				if( ! PlMgrScr.IsBallKeepPlayer() ) {
					if( ( ( PlayerTm == 0 ) && ( pos.z < 0.0f ) ) || ( ( PlayerTm == 1 ) && ( pos.z > 0.0f ) ) ) {
						float linez = ( ( PlayerTm == 0 ) ? -47.25f : GOAL_LINE );
						// goalTmp is the point where the ball reaches the goal line, from either
						// prediction. The field check's x wins when it succeeds.
						bool ckcs = bls.CheckBallGoalLine( out goalTmp, out candt, linez, false );
						bool chk = FieldScr.CheckBallGoal( PlayerTm, linez, out xTmp );
						
						if( ckcs || chk ) {
							if( chk ) {
								goalTmp.x = xTmp;
							}
							
							Vector3 vel = bls.ballRigidbody.velocity;
							vel.y = 0.0f;
							float spd = vel.magnitude;
							Vector3 bpos = bls._transform.position;
							bpos.y = 0.0f;
							// candt is overwritten with ground distance divided by ground speed: 5
							// units at speed 25 gives 0.2, under the 0.25 limit. A stopped ball
							// gives an infinite or NaN time, so no timed bonus is added.
							candt = ( bpos - _transform.position ).magnitude / spd;

							float gkdisX = Mathf.Abs( goalTmp.x - _transform.position.x );
							
							// Between height 0 and 6, a jump needs the ball above GK_JUMP_LINE_Y
							// and within 1 unit along x, and a catch needs it within 14. A ball at
							// height 0 or lower only allows a catch. Height 6 or more adds nothing
							// except the rob point.
							if( goalTmp.y > 0.0f ) {
								if( goalTmp.y < 6.0f ) {
									// ジャンプできなくなる距離を調整
									if(( goalTmp.y > GK_JUMP_LINE_Y ) && ( gkdisX < 1.00f ) && ( candt < 0.25f )) {
										actPts.pts_gkJump += 16.0f;
									}
									
									if( ( gkdisX < 14.0f ) && ( candt < 0.25f ) ) {
										actPts.pts_gkCatch += 9.0f;
									}
								}
							} else  {
								if( ( gkdisX < 14.0f ) && ( candt < 0.25f ) ) {
									actPts.pts_gkCatch += 8.0f;
								}
							}
							
							actPts.pts_gkRob += 3.0f;
						}
					}
				}
			} else if( ! PlMgrScr.IsBallKeepPlayer() ) {
				// 守備範囲チェック
				if( ToTBallDistXZ < Param.gkFlyOutRange ) {
					if( IsOwnPnArea ) {
						if( !penaltyAreaMemberCheck() && ( rankTBallDistXZ == 0 )) {
							actPts.pts_gkRob += 2.0f;
						}
					}
				}
			}
		}

		Vector3 tpos = bls.GetTracePos();
		tpos.y = 0.0f;
		// The jump is vetoed whenever the traced ball is closer than 0.8 on the
		// ground plane.
		if( ( tpos - _transform.position ).magnitude < 0.8f ) {
			actPts.pts_gkJump = 0.0f;
		}
		
		// チュートリアル中は待機
		if( GameMgrScr.IsTutorialGame() ) {
			actPts.pts_timeWait = 1000.0f;
		}
	}
	
	// ペナルティエリア内に味方がいる場合、ボールを追うかどうかを判定する
	bool CheckGkPenaltyAeraBallChase(){
		// The GAME_TRN_05 game kind always lets the keeper chase.
		if(GameMgrScr.GetGameKind()==GameManagerScript.GAME_KIND.GAME_TRN_05){
			return true;
		}
		if( penaltyAreaMemberCheck() && ( rankTBallDistXZ != 0 ) ) {
			return false;
		}
		return true;

	}
	bool gkPenaltyAreaCheck( Vector3 tarPos )
	{
		bool gkCas = false;
		// The reference point is the centre of the keeper's own goal line at ±ptcHEIGHT_H. The
		// ball counts when it is within 18 of that point and beyond z ±32.2 toward that end, but
		// not past it. For team 0, a ball at z -30 fails however close it is.
		Vector3 gk = ( PlayerTm == 0 ) ? new Vector3( 0.0f, 0.0f, -FieldScr.ptcHEIGHT_H ) : new Vector3( 0.0f, 0.0f, FieldScr.ptcHEIGHT_H );
		float gd = ( gk - tarPos ).magnitude;
		
		if( gd < 18.0f ) {
			if( PlayerTm == 0 ) {
				if( ( tarPos.z < -32.2f ) && ( tarPos.z > gk.z ) ) {
					gkCas = true;
				}
			} else {
				if( ( tarPos.z > 32.2f ) && ( tarPos.z < gk.z ) ) {
					gkCas = true;
				}
			}
		}
		
		return gkCas;
	}

	bool penaltyAreaMemberCheck()
	{
		bool cas = false;
		bool cas2 = false;
		BallScript bls = PlMgrScr.GetPlBallScr();
		Vector3 bpos = bls._transform.position;
		float bplz = bls._transform.position.z;
		
		// Scans outfield indices 1 to 10. cas means some teammate is in the area. For keepers of
		// rarity 4 or more with a nonzero rarityBehaviorNo, cas2 means such a teammate is also
		// behind the ball toward their own goal.
		for( int i = 1; i < 11; i++ ) {
			PlayerScript pls = PlMgrScr.GetPlayerScr( PlayerTm, i );
			if( pls != null ) {
				if( pls.isOwnPnArea ) {
					cas = true;

					// ボール位置ラインを裏抜けされた場合出ない
					if( ( Param.rarity >= 4 ) && ( Param.rarityBehaviorNo != 0 ) ) {
						if( PlayerTm == 0 ) {
							if( pls._transform.position.z < bplz ) {
								cas2 = true;
							}
						} else {
							if( pls._transform.position.z > bplz ) {
								cas2 = true;
							}
						}
					}
				}
			}
		}
		
		// The fly-out roll runs only while gkFlyOutCheckTimer is negative, and it rearms the timer
		// to 1. Further calls during the same decision skip the roll and report the area as
		// occupied. With gkFlyOutRange 15, the chance of reporting it empty is 15/60, which is
		// 25%.
		if( ( gkFlyOutCheckTimer < 0.0f ) && ( ( Param.rarity >= 4 ) && ( Param.rarityBehaviorNo != 0 ) ) ) {
			if( cas && ( ! cas2 ) ) {
				//ペナルティーエリア内にディフェンスがいても一定確率で飛んで出る
				gkFlyOutCheckTimer = 1.0f;
				if( Random.Range( 0.0f, 60.0f ) < Param.gkFlyOutRange ) {
					cas = false;
				}
			}
		}
		return cas;
	}
}
