/*
 * Runs the computer-controlled side of a soccer player. It picks and carries out passes and
 * volleys, decides shots, chooses goalkeeper dives and skill saves, and runs multi-frame run,
 * defend and chase commands. The command methods are step machines on the shared AiCmdPhase
 * counter: step 0 issues a phase or run target and advances the counter, and later steps poll each
 * frame, returning true when the command should end. Several also share AiCmdTimer, stepped by the
 * 3D delta time. Team 0 attacks toward +z and team 1 toward -z, so most position tests flip a sign
 * or a comparison on PlayerTm.
 */
using UnityEngine;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour
{
	#region AIセット・リセット.

    #region パス.
	// AIパスセット - サブ.
    #region INFORMATION
    // ・パスに必要な処理完了で、呼び出す
    #endregion INFORMATION.
    private void AIPassSetSub()
	{
        // AI - AIの種類 0.中..1.弱..2.う..
		if(PlAIKind != 0)
		{
			// For any nonzero PlAIKind the pass target is fixed rather than chosen: player 0
			// returns without kicking, and every other player kicks toward its own team's player 0
			// along the normalized offset between the two transforms.
			if(PlayerNo == 0) 
			{
				return;
			}

			PlayerScript target = PlMgrScr.GetPlayerScr(PlayerTm,0);
			Vector3 plToDirXZNml=(target._transform.position-this._transform.position).normalized;
			PassKickON(plToDirXZNml,false,false);
		}
		else
		{
            // AI - 新規バージョン.
			if (AIPassKick.enable)
			{
                // The new-style pass only uses a direction, contrast flag and tap flag already
                // stored in AIPassKick. AIPassToPlNo is cleared because no member was selected
                // here, and Init is called on AIPassKick after the kick has been issued.
                AIPassToPlNo = -1;
                PassKickON(AIPassKick.dirXZNml, AIPassKick.contrast, AIPassKick.tapPass);
				AIPassKick.Init();
			}
			else
			{
				// With no prepared pass the player does not kick, and the current AI command is
				// ended instead.
				AICommanderEnd();
			}									
		}
	}

	// AIパス・GK.
	private bool AIPassGkVolley()
	{
		// Returns true only when all four gates pass in order: the first volley check,
		// AIPassEnableCheck, a prepared AIPassKick, and the second volley check using the stored
		// direction.
		bool ret=false;
		
		bool tapPass = false;
		Vector3 kickDir = VECTOR3_ZERO;	
		if(EmKickVolleyCkFst()==true)
		{
			if(AIPassEnableCheck()==true)
			{
				if(AIPassKick.enable)
				{
					// The keeper's volley pass is always checked as a tap pass, whatever tap flag
					// AIPassKick carries.
					tapPass = true;
					
					if( EmKickVolleyCkScnd(false,AIPassKick.dirXZNml,tapPass,true) )
					{
						ret=true;
					}							
				}
			}
		}
		
		return ret;
	}

	// AIパス・ボレー対応.
	private bool AIPassVolley()
	{
		bool ret=false;

		if (EmKickVolleyCkFst() )
		{
			// The volley is cancelled in one case only: this player is in grid row 0, columns 1 to
			// 3, and the current kick info is this team's free-kick set play marked as a shot. In
			// that case AiIsCkVShootRes is cleared and false is returned before any pass is looked
			// for.
			bool cancelVolley = false;

            // AI補正：ボレーしたらバウンドボールをヘディングしたら、
            // 欠点を吸収するために、ボレーしないチェック.
            #region 補正説明.
            // ・・カメラが狭いために対空させられない.
            // ・・シュート対空で代用.
            #endregion 補正説明.
			if (gridPos.z == 0) 
			{
				if (gridPos.x > 0) 
				{
					if (gridPos.x < 4) 
					{
						BallKickInfoData kickInfo = PlMgrScr.GetBallKickInfo();
						if(kickInfo.teamNo==PlayerTm)
						{
							if (kickInfo.setplayFlag == true) 
							{
								if (kickInfo.setplayType == SET_KICK_TYPE.FREE) 
								{
									if (kickInfo.atrbShoot == true) 
									{
										cancelVolley = true;
									}
								}
							}
						}
					}
				}
			}

			// 返却.
			if( cancelVolley)
			{
				AiIsCkVShootRes=false;
				return false;
			}

			// パス可能チェック - 新規追加.
			if (AIPassEnableCheck())
			{
				Vector3 dirXZNml = VECTOR3_ZERO;
				bool kickSub = false;
				
				bool tapPass=false;
				// nolob starts true and becomes false only when the ball is at head height or
				// above. The same flag goes to both direction choosers below.
				bool nolob=true;

                // 「高いボールかどうか」をチェック.
                BallScript ballScr = PlMgrScr.GetPlBallScr();
                if (ballScr.IsBallHgt_Head_or_OVHead())
                {
                    nolob = false;
                }

                // 特殊状態のパス出し.
                bool ck = AIPassNormal_Replace(ref tapPass, ref dirXZNml, nolob);

                // AIPassToPlNo is reset first, so it only holds a member after AIPassSelectMember
                // runs. That selector is asked only when AIPassNormal_Replace found no
                // special-case direction.
                AIPassToPlNo = -1;
				if( ck==false)
				{
					AIPassToPlNo = AIPassSelectMember(ref tapPass, ref kickSub, ref dirXZNml, nolob, false);
				}

                // A volley is attempted when either the replacement succeeded or the selector
                // returned a player number of 0 or more. Otherwise the method returns false and
                // nothing is kicked.
                if (ck || AIPassToPlNo >= 0)
				{
                    if (EmKickVolleyCkScnd(false, dirXZNml, tapPass, true))
                    {
                        ret = true;
                    }
                    
				}
			}
		}
		return ret;
	}

	#endregion パス.

	#region シュート.

	// AIシュートキック.
	private bool AIShootKick(Vector3 dirXZNml,bool contrast)
	{
		// passFlg starts true, so with a clear shot line the shot always happens. When
		// AIShotVecBlkCheck reports a player in the line, a roll in 0..1 below 0.7 still shoots,
		// and the other ~30% skips the kick. The return value is true exactly when ShootKickON was
		// called.
		bool passFlg = true;
		// シュートコース内に味方選手のチェック 30%でパス.
		if( AIShotVecBlkCheck(dirXZNml)==true )
		{
			if( UnityEngine.Random.Range(0.0f,1.0f)<0.7f)
			{
				passFlg=true;
			}
			else
			{
				passFlg=false;
			}
		}
		
		//シュートする.
		if( passFlg )
		{
			ShootKickON(dirXZNml,contrast);
		}

		return passFlg;
	}
	
	// AIシュート・対空.
	private bool AIShootVolley(Vector3 dirXZNml,bool contrast)
	{
		// flg ends false in one case only: the player is in grid row 0, columns 1 to 3, the ball
		// is IsBallGrnFloat, and the player is not on the own-goal side of the ball. For team 0
		// that means player z is at or beyond ball z; for team 1, at or below it. In that case the
		// method returns false at once.
		bool flg=false;
		
		if(gridPos.z==0)
		{
			if(gridPos.x>0)
			{
				if(gridPos.x<4)
				{
					BallScript ballScr=PlMgrScr.GetPlBallScr();
					if( ballScr.IsBallGrnFloat() )
					{
						if(PlayerTm==0)
						{
							if(this._transform.position.z < ballScr.transform.position.z)
							{
								flg=true;
							}
						}
						else
						{
							if(this._transform.position.z > ballScr.transform.position.z)
							{
								flg=true;
							}
						}
					}
					else
					{
						flg=true;
					}
				}
				else
				{
					flg=true;
				}					
			}
			else
			{
				flg=true;
			}
		}
		else
		{
			flg=true;
		}

		if(!flg)
		{
			return flg;
		}

		// Same blocked-line roll as AIShootKick: with a teammate in the line, roughly 30% of calls
		// skip the volley.
		flg=true;
		// シュートコース内に味方選手のチェック 30%でパス.
		if( AIShotVecBlkCheck(dirXZNml) )
		{
			if( UnityEngine.Random.Range(0.0f,1.0f)<0.7f )
			{
				flg=true;
			}
			else
			{
				flg=false;
			}
		}

		// ret is only the result of EmShootVolleyCheck, so a rolled-out shot returns false just
		// like a refused volley.
		bool ret=false;
		if(flg==true)
		{
			ret=EmShootVolleyCheck(dirXZNml,contrast,true);
		}

		return ret;
	}

	#endregion シュート.

	#region 司令・その他.

	// キック・ジャンプ・GK セットポーン.
	private void GkJumpSetPhase(GK_JMP_TYPE gkJmpType)
	{
		// Each direction first asks actionSkillGKAICheckOn for a skill number. An up jump
		// recognizes only 184, while left and right also recognize 252. A recognized number
		// activates the skill, records the save type and the requested jump type in GkAsSaveType
		// and GkAsSaveJmpType, and enters PLM_GK_ASKL_SAVE. Any other number plays the plain jump
		// phase for that direction. A jump type not listed here leaves the phase unchanged.
		switch(gkJmpType)
		{
			case GK_JMP_TYPE.GK_JUMP_UP:
				//////////////////////////////////////
				//ここでAISき優先じゃみのキャンセルチェック.
				int skillNo=actionSkillGKAICheckOn();
				switch(skillNo)
				{
					default:
						PlSetPhase(PlMovePhase.PLM_GK_JUMP,0,0);
						break;

					case 184://AlphaPower.
						actionSkillGKAIOn();
						GkAsSaveType=GK_AS_SAVE_TYPE.GK_AS_SAVE184;
						GkAsSaveJmpType=gkJmpType;
						PlSetPhase(PlMovePhase.PLM_GK_ASKL_SAVE,0,0);
						break;

				}
				break;

			case GK_JMP_TYPE.GK_JUMP_LEFT:
				//////////////////////////////////////
				//ここでAISき優先じゃみのキャンセルチェック.
				int skillNoLeft=actionSkillGKAICheckOn();
				switch(skillNoLeft)
				{
					default:
					PlSetPhase(PlMovePhase.PLM_GK_JUMP_L,0,0);
					break;

				case 184://AlphaPower.
						actionSkillGKAIOn();
						GkAsSaveType=GK_AS_SAVE_TYPE.GK_AS_SAVE184;
						GkAsSaveJmpType=gkJmpType;
						PlSetPhase(PlMovePhase.PLM_GK_ASKL_SAVE,0,0);
						break;

				case 252://GoldPunch.
						actionSkillGKAIOn();
						GkAsSaveType=GK_AS_SAVE_TYPE.GK_AS_SAVE252;
						GkAsSaveJmpType=gkJmpType;
						PlSetPhase(PlMovePhase.PLM_GK_ASKL_SAVE,0,0);
						break;

				}
				break;

			case GK_JMP_TYPE.GK_JUMP_RIGHT:
				//////////////////////////////////////
				//ここでAISき優先じゃみのキャンセルチェック.
				int skillNoRight=actionSkillGKAICheckOn();
				switch(skillNoRight)
				{
					default:
					PlSetPhase(PlMovePhase.PLM_GK_JUMP_R,0,0);
					break;

				case 184://AlphaPower.
						actionSkillGKAIOn();
						GkAsSaveType=GK_AS_SAVE_TYPE.GK_AS_SAVE184;
						GkAsSaveJmpType=gkJmpType;
						PlSetPhase(PlMovePhase.PLM_GK_ASKL_SAVE,0,0);
						break;

				case 252://GoldPunch.
						actionSkillGKAIOn();
						GkAsSaveType=GK_AS_SAVE_TYPE.GK_AS_SAVE252;
						GkAsSaveJmpType=gkJmpType;
						PlSetPhase(PlMovePhase.PLM_GK_ASKL_SAVE,0,0);
						break;

				}
				break;
		}
	}

	#endregion 司令・その他.

    #region 旧AIコマンド.
	// AICmd - GKPKセーブ.
	private bool AICmdGKPKJump()
	{
		// Three steps: wait in place, decide the dive on the first frame no player keeps the ball,
		// then finish once the keeper is back in an idle phase.
		switch(AiCmdPhase)
		{
			case 0:
				PlSetPhase(PlMovePhase.PLM_TIME_WAIT,0,0);
				AiCmdPhase++;
				break;
				
			case 1:
				if(PlMgrScr.IsBallKeepPlayer()==false)
				{
					// AiCmdPhase is advanced before deciding, so every branch below leaves the
					// command in its waiting step whatever phase it sets.
					AiCmdPhase++;

					//シュートスキルのボタンを押す確率.
					bool actionSkillInvocation=false;

					//相手の方向にシュートする確率.
					bool targetDirection=false;

					// Outside ROLLPK, the chance of a skill-guided dive depends on Param.solidity:
					// 2 to 5 give 20, 40, 60 and 80 of the 100 values 0..99, and any other value
					// gives none. targetDirection stays false. For ROLLPK the guided dive is
					// always used, and values 10..99 (90%) set targetDirection.
					if(PlMgrScr.BkInfo_GetAISpType()!=KICK_AI_SP_TYPE.ROLLPK)
					{
						int ramdomValue=UnityEngine.Random.Range(0,100);
						switch(Param.solidity)
						{
							//買い0%.
							default:
								break;

								//常勝20%.
							case 2:
								if(ramdomValue<20)
								{
									actionSkillInvocation=true;
								}
								break;

								//強い40%.
							case 3:
								if(ramdomValue<40)
								{
									actionSkillInvocation=true;
								}
								break;

								//伝説60%.
							case 4:
								if(ramdomValue<60)
								{
									actionSkillInvocation=true;
								}
								break;

								//無敵80%.
							case 5:
								if(ramdomValue<80)
								{
									actionSkillInvocation=true;
								}
								break;
						}
					}
					else
					{
						actionSkillInvocation=true;

						int ramdomValue=UnityEngine.Random.Range(0,100);
						if(ramdomValue<10)
						{
							targetDirection=false;
						}
						else
						{
							targetDirection=true;
						}
					}

					// ボールLineセーブチェック.
					BallScript gSaveBallScr=PlMgrScr.GetPlBallScr();

					//キーパースキル発動中.
					if( actionSkillInvocation )
					{
						// gkGalLine is the z of this keeper's own goal line, negative for team 0.
						// Two predictions are made: CheckBallGoalLine gives a hit position, and
						// when CheckBallGoal succeeds its x replaces hitPos.x.
						float gkGalLine = (PlayerTm == 0) ? -GOAL_LINE : GOAL_LINE;
						Vector3 hitPos;
						float passTime;
						bool result = gSaveBallScr.CheckBallGoalLine(out hitPos, out passTime, gkGalLine);

						float hitPosX;
						bool goalResult = FieldScr.CheckBallGoal(PlayerTm, gkGalLine, out hitPosX);
						if (goalResult)
						{
							hitPos.x = hitPosX;
						}

						if ( result || goalResult )
						{
							// When either prediction hits, passTime is recomputed as the distance
							// from the ball to the goal-line centre over the ball's horizontal
							// speed. For example, 20 units away at 10 units per second gives 2.
							Vector3 v = gSaveBallScr.ballRigidbody.velocity;
							v.y = 0;
							float bvel = v.magnitude;
							passTime = (gSaveBallScr._transform.position - new Vector3(0.0f, 0.0f, gkGalLine)).magnitude / bvel;
						}

						// ジャンプに主にLeftが入るようにしているか？
                        if ( targetDirection == false )	// LeftRight
						{
							// A hit with x strictly between -1 and 1 counts as central: above
							// height 2 the keeper jumps up, otherwise stays waiting. Wider hits
							// pick a side mirrored per team: x at or below -1 is a left jump for
							// team 0 and a right jump for team 1. All of these go through
							// GkJumpSetPhase, so skill saves can still trigger.
							if(hitPos.x>-1.0f && hitPos.x<1.0f )
							{
								if( hitPos.y>2.0f )
								{
									GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_UP);
								}
								else
								{
									PlSetPhase(PlMovePhase.PLM_TIME_WAIT,0,0);
								}
							}
							else if(hitPos.x<=-1.0f )
							{
								if(PlayerTm==0)
								{
									GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
								}
								else
								{
									GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
								}
							}
							else
							{
								if(PlayerTm==0)
								{
									GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
								}
								else
								{
									GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
								}
							}
						}
						else
						{
							// 左なら.
							if(hitPos.x<-1.0f )
							{
								// With targetDirection set, the plain jump phases are used
								// directly, so no skill save is possible. The side is the opposite
								// of the branch above: x below -1 gives JUMP_R for team 0. Central
								// hits, including exactly -1, fall to the other side.
								if(PlayerTm!=0)
								{
									PlSetPhase(PlMovePhase.PLM_GK_JUMP_L,0,0);
								}
								else
								{
									PlSetPhase(PlMovePhase.PLM_GK_JUMP_R,0,0);
								}
							}
							else
							{
								if(PlayerTm!=0)
								{
									PlSetPhase(PlMovePhase.PLM_GK_JUMP_R,0,0);
								}
								else
								{
									PlSetPhase(PlMovePhase.PLM_GK_JUMP_L,0,0);
								}
							}
						}
					}
					else
					{
						// ランダムに飛ぶ方向を決める.
						int upOrLeftOrRight=UnityEngine.Random.Range(0,3);
						// Without a skill dive, Range(0,3) returns 0, 1 or 2 with equal chance:
						// stay waiting, or dive left or right through GkJumpSetPhase, which may
						// still start a skill save.
						switch(upOrLeftOrRight)
						{
							// UP.
							case 0:
								PlSetPhase(PlMovePhase.PLM_TIME_WAIT,0,0);
								break;

								// 左.
							case 1:
								GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_LEFT);
								break;

								// 右.
							case 2:
								GkJumpSetPhase(GK_JMP_TYPE.GK_JUMP_RIGHT);
								break;
						}
					}
				}
				break;
				
			case 2:
				// The command reports done only when AICmdCheckWaitPhase sees the keeper idle
				// again.
				if(AICmdCheckWaitPhase())
				{
					return true;
				}
				break;
		}
		
		return false;
	}
	
	// AICmd - プレイヤー.
	private bool AICmdPlayerCmd()
	{
		switch(AiCmdPhase)
		{
			case 0:
				// Plays whatever phase is stored in AiCmdPlPhase, then finishes once the player is
				// back in an idle phase.
				PlSetPhase(AiCmdPlPhase,0,0);
				AiCmdPhase++;
				break;
				
			case 1:
				if(AICmdCheckWaitPhase())
				{
					return true;
				}
				break;
		}
		
		return false;
	}

	// AICmd - 待機モードかどうかチェック.
	private bool AICmdCheckWaitPhase()
	{
		// A phase of 0, PLM_CONTROL or PLM_GK_GUARD counts as idle. Most commands here poll this
		// to learn that the phase they set has ended or been replaced.
		if(mPhase0 == 0)
		{
			return true;
		}
		
		if(mPhase0==PlMovePhase.PLM_CONTROL)
		{
			return true;
		}
		
		if(mPhase0==PlMovePhase.PLM_GK_GUARD)
		{
			return true;
		}
		
		return false;
	}

	// AI 特殊スキル待機コマンド.
	private bool AICmdWaitInGame()
	{
		switch(AiCmdPhase)
		{
			case 0:
				PlSetPhase(PlMovePhase.PLM_WAIT_IN_GAME,0,0);
				AiCmdPhase++;
                //スキルを起動したか.
                actionSkillInvocation = false;
                // actionSkillInvocation here is the class field; the local of the same name in
                // AICmdGKPKJump hides it and does not change it. The herald effect is switched off
                // for indexes 0 to 4, then the action effect.
                for (int i = 0; i < 5; i++)
                {
                    skillHeraldEffectOff(i);
                }
                actionEffectOFF();
                break;
				
			case 1:
				if(AICmdCheckWaitPhase())
				{
					return true;
				}
				break;
		}

		return false;
	}
    #endregion 旧AIコマンド.

    #region 新AIコマンド.
	// AICmd - フォームランオフコマンド.
	private bool AIFormRunOff()
	{
		// This has room for every player the loop below scans, numbers 1 to 10. The later loop
		// over i < 3 needs the first three slots filled.
		PlayerScript[] deffender=new PlayerScript[10];	// ボールを持たれてるチームメイトのディフェンダー.
		// chPlSaki is the first teammate found other than this player and chPlGole the last. The
		// ball-holder branches below compare both of their z positions, so they need at least two
		// such teammates.
		PlayerScript chPlSaki = null;
		PlayerScript chPlGole = null;
		Vector3 trgPos=Vector3.zero;

		BallScript ballScr=PlMgrScr.GetPlBallScr();
		PlayerManagerScript.FormGridpoint plGrd=PlMgrScr.GetFormGrid(PlayerTm,this._transform.position);
		PlayerManagerScript.FormGridpoint ballGrd=PlMgrScr.GetFormGrid(PlayerTm,ballScr._transform.position);

		//////////////////////////////////////////////
		//相手チームのメンバーを取得.
		int dcnt=0;
		// Fills deffender from TargetTm, not this player's team. Found players are packed from
		// slot 0 with no gaps, and null entries are skipped.
		for(int i=1;i<PlayerManagerScript.TEAM_PLAYER_NUM;i++)
		{
			PlayerScript plScr=PlMgrScr.GetPlayerScr(TargetTm,i);
			if(plScr!=null)
			{
				deffender[dcnt]=plScr;
				dcnt++;
			}
		}

		//////////////////////////////////////////////
		// 自分以外の味方メンバーを取得.
		bool isCh = false;
		for( int i=1; i<PlayerManagerScript.TEAM_PLAYER_NUM;i++ )
		{
			PlayerScript plScr=PlMgrScr.GetPlayerScr(PlayerTm,i);
			if(plScr !=null)
			{
				if(plScr.PlayerNo != this.PlayerNo)
				{
					if(isCh==false)
					{
						chPlSaki = plScr;
						isCh = true;
					}else{
						chPlGole = plScr;
					}
				}
			}
		}

		//////////////////////////////////////////////
		//フォーム・ランオフケース分け.
		switch(AiCmdPhase)
		{
			//コマンド開始時.
			case 0:
				//開始遷移へ変更.
				AiCmdPhase++;

				// AiCmdTimer counts down from FORM_RUN_OFF_TIME plus a per-player random offset;
				// step 1 ends the command once it drops below zero.
				AiCmdTimer = FORM_RUN_OFF_TIME + plRandomTimerSet();

				// ポジションを知る.
				//////////////////////////////////////////////
				//1......ボールを持っていること.
				if( IsBallKeep() ==true)
				{
					// With the ball and standing in grid row 0 or 1, the player aims at a point 25
					// units toward the attacking end on the centre line. The pass goes straight
					// there only when none of the first three collected TargetTm players lies
					// within 30 degrees of that heading.
					if( plGrd.z == 0 || plGrd.z == 1)
					{
						// キック方向のシナリオ読むのターゲット決め...
						Vector3 aTgtPos;
						if(PlayerTm==0)    //0...Home •1....Away
						{
							aTgtPos = new Vector3(0f,0f,25f);
						}else{
							aTgtPos = new Vector3(0f,0f,-25f);
						}
						
						// カエター目標へ.
						Vector3 gTargPos=aTgtPos-this._transform.position;
						// Angles come from Atan2(x, z), in degrees measured from +z: straight
						// ahead is 0 and toward +x is 90. The difference below is not wrapped, so
						// headings of 170 and -170 count as 340 apart.
						float hentaiAngle=Mathf.Atan2(gTargPos.x, gTargPos.z) * 180f/Mathf.PI;
						
						// ディフェンダーの開くがあるかどうか.
						bool defIsHirakuva=true;	// 開く.
						for(int i=0; i<3;i++)
						{
							// 味方ディフェンダーのゴール方向の角度を測る.
							Vector3 difPlSePos = deffender[i]._transform.position-this._transform.position;
							float difPlHenTaiAngle=Mathf.Atan2(difPlSePos.x, difPlSePos.z)*180f/Mathf.PI;
							
							// 目標外角度算出.
							float difDev = difPlHenTaiAngle - hentaiAngle;
							
							// 入り込みチェック.30度以内開く.
							if(difDev>-30.0f && difDev<30.0f)
							{
								defIsHirakuva=false;
							}
						}
						
						//////////////////////////////////////////////
						//３．そして死角が無い.
						if(defIsHirakuva==true)
						{
							// trgPos holds a unit direction here, and it is used as the kick
							// direction.
							trgPos=gTargPos.normalized;
							PassKickON(trgPos,false,false);
						}
						else
						{
							// hoSou becomes true when either teammate is further toward the
							// attacking end than this player. For team 0 that means a larger z.
							bool hoSou=false; // 今ボールがディフェンスよりシュート側とする.
							if(PlayerTm==0)
							{
								if(this._transform.position.z<chPlSaki._transform.position.z){
									hoSou=true;
								}
								
								if(this._transform.position.z<chPlGole._transform.position.z){
									hoSou=true;
								}
								
							}else{
								if(this._transform.position.z>chPlSaki._transform.position.z){
									hoSou=true;
								}
								
								if(this._transform.position.z>chPlGole._transform.position.z){
									hoSou=true;
								}
							}
							
							
							//////////////////////////////////////////////
							if(hoSou==true)
							{
								// kaMiSou is true when chPlGole is strictly further forward than
								// chPlSaki. Either way the pass goes to the more advanced of the
								// two, and chPlSaki wins a tie.
								bool kaMiSou=false;
								if(PlayerTm==0)
								{
									if(chPlSaki._transform.position.z<chPlGole._transform.position.z){
										kaMiSou=true;
									}
								}
								else
								{
									if(chPlSaki._transform.position.z>chPlGole._transform.position.z){
										kaMiSou=true;
									}
								}
								
								//////////////////////////////////////////////
								// 自分は守備ラインの横か.
								if( kaMiSou==false )
								{
									trgPos = (chPlSaki._transform.position - this._transform.position).normalized;
									PassKickON(trgPos,false,false);
								}
								else
								{
									trgPos = (chPlGole._transform.position - this._transform.position).normalized;
									PassKickON(trgPos,false,false);
								}
							}
							else
							{	
								// ボーンと left right かチェック.
								int uwati=UnityEngine.Random.Range(0,5);
								// Range(0,5) gives 0..4, so x is one of -10, -5, 0, 5 or 10. z is
								// 22 units toward the attacking end, and the player runs there
								// instead of passing.
								trgPos.x=(uwati-2)*5.0f;
								if(PlayerTm==0)
								{
									trgPos.z=22.0f;
								}
								else
								{
									trgPos.z=-22.0f;
								}
								SetRunPhase(trgPos);
							}
						}
					}
					else
					{
						// Outside rows 0 and 1, the same forward-teammate test applies. A pass is
						// made only if, in addition, one of TargetTm's players 1 to 3 is within 4
						// units according to ToOPlDistXZ.
						bool kaMiSou=false;
						// 守備側に近い選手がいないかチェック.
						if(PlayerTm==0)
						{
							if(this._transform.position.z<chPlSaki._transform.position.z){
								kaMiSou=true;
							}
							
							if(this._transform.position.z<chPlGole._transform.position.z){
								kaMiSou=true;
							}																	
						}
						else
						{
							if(this._transform.position.z>chPlSaki._transform.position.z){
								kaMiSou=true;
							}
							
							if(this._transform.position.z>chPlGole._transform.position.z){
								kaMiSou=true;
							}
						}
						
						//相手選手が近くにいたらパス出し.
						if(kaMiSou==true && (ToOPlDistXZ[this.TargetTm,1]<4 || ToOPlDistXZ[this.TargetTm,2]<4 ||ToOPlDistXZ[this.TargetTm,3]<4))
						{	
							bool kaMiSou2=false;
							if(PlayerTm==0)
							{
								if(chPlSaki._transform.position.z<chPlGole._transform.position.z){
									kaMiSou2=true;
								}
							}
							else
							{
								if(chPlSaki._transform.position.z>chPlGole._transform.position.z){
									kaMiSou2=true;
								}
							}
							
							// As above, the pass goes to whichever of the two teammates is further
							// forward, with chPlSaki on a tie.
							if(kaMiSou2==false)
							{
								trgPos = (chPlSaki._transform.position - this._transform.position).normalized;
								PassKickON(trgPos,false,false);
							}
							else
							{
								trgPos = (chPlGole._transform.position - this._transform.position).normalized;
								PassKickON(trgPos,false,false);
							}
						}
						else
						{
							// ボーンと left right かチェック.
							int uwati=UnityEngine.Random.Range(0,5);
							// The same five-lane forward run as the ball-holder branch above, used
							// when no pass is made.
							trgPos.x=(uwati-2)*5.0f;
							if(PlayerTm==0)
							{
								trgPos.z=22.0f;
							}
							else
							{
								trgPos.z=-22.0f;
							}
							SetRunPhase(trgPos);
						}
					}
				}
				else
				{
					//////////////////////////////////////////////
					//攻守、ボール持ちじゃない.
					if(rankCPlDistXZ==1)
					{
						// When rankCPlDistXZ is 1, a neighbouring grid cell is chosen with two
						// coin flips. For example, ball column 2 gives column 1 or 3, and ball row
						// 1 gives row 0 or 2. Edge cells pick from 0/2, 2/4, 0/1 or 3/4.
						float ga=UnityEngine.Random.Range(0.0f,1.0f);
						float ra=UnityEngine.Random.Range(0.0f,1.0f);
						
						int xx=0;
						int zz=0;
						
						// 選手位置左右.
						switch(ballGrd.x)
						{
							case 0:
								xx=ga<0.5f?0:2;
								break;
								
							case 1:
							case 2:
							case 3:
								xx=ga<0.5f?1:3;
								break;
							case 4:
								xx=ga<0.5f?2:4;
								break;
						}
						
						switch(ballGrd.z)
						{
							case 0:
								zz=ra<0.5f?0:1;
								break;
								
							case 1:
								zz=ra<0.5f?0:2;
								break;
							case 2:
								zz=ra<0.5f?1:3;
								break;
							case 3:
								zz=ra<0.5f?2:4;
								break;
							case 4:
								zz=ra<0.5f?3:4;
								break;
						}
						
						// For team 1 both cell indexes are mirrored, so column 0 becomes 4 and row
						// 1 becomes 3.
						if(PlayerTm!=0)
						{
							xx = 4-xx;
							zz = 4-zz;
						}
						
						// Example: xx=3 gives x=5. For team 0 with zz=2, z is 20 minus
						// 20.
						trgPos.x=(xx-2)*5.0f;
						// For either team, z is 20 - zz*10, so rows 0 to 4 map to 20, 10, 0, -10
						// and -20.
						if(PlayerTm==0)
						{
							trgPos.z=20f - (zz*10.0f);
						}
						else
						{
							trgPos.z=20.0f - (zz*10.0f);
						}
					}
					else
					{
						// Other players without the ball run to the defensive point from
						// formDefGkPosSet.
						trgPos = formDefGkPosSet();
					}
					SetRunPhase(trgPos);
				}
				break;
				
			//対象がついてくる時.
			case 1:
				// The command ends when the countdown passes zero, when the player becomes idle,
				// or when the other team takes the offence.
				AiCmdTimer -= TimeManager.I.DeltaTime3D;
				if( AiCmdTimer<0 )
				{
					// 時間で抜けさせる.
					return true;
				}
				
				//////////////////////////////////////////////
				//コマンドが変わるとき 以下チェック...
				if( AICmdCheckWaitPhase() ||PlMgrScr.GetOffenceTeamNo()!=PlayerTm)
				{
					return true;
				}
				break;
		}
		
		return false;
	}

	// AICmd - フォームランディフェンス.
	private bool AIFormRunDef()
	{
		BallScript ballscr=PlMgrScr.GetPlBallScr();
		
		PlayerScript[] def=new PlayerScript[10];
		PlayerScript[] offe=new PlayerScript[10];
		
		//ディフェンダー吸いだし.
		int pcnt=0;
		for(int i=1;i<PlayerManagerScript.TEAM_PLAYER_NUM;i++)
		{
			PlayerScript plScr=PlMgrScr.GetPlayerScr(PlayerTm,i);
			if(plScr!=null)
			{
				def[pcnt]=plScr;
				pcnt++;
			}
		}
		
		pcnt=0;
		int targtRnk2=0;
		// offe packs TargetTm's players in the same way. targtRnk2 is the offe index of the one
		// with RankTBallDistXZ 1, and it stays 0 when there is none.
		for(int i=1;i<PlayerManagerScript.TEAM_PLAYER_NUM;i++)
		{
			PlayerScript plScr=PlMgrScr.GetPlayerScr(TargetTm,i);
			if(plScr!=null)
			{
				//ボールの１位をチェック.
				if(plScr.RankTBallDistXZ==1)
				{
					targtRnk2=pcnt;
				}
				offe[pcnt]=plScr;
				pcnt++;
			}
		}
		
		switch(AiCmdPhase)
		{			
			//コマンド開始時.
			case 0:
				//攻守切り替え直後なので、そこそこ早い.
				AiCmdPhase++;
				// Unlike the run-off command, this timer counts up from 0 and ends the command
				// after TRN_DEFRUN_TIME.
				AiCmdTimer=0.0f;
				
				// ディフェンスラインに行く.
				Vector3 posDefTemp;
				// posDefTemp is the centre of this team's own defence line, at z -25 for team 0.
				if(PlayerTm==0)
				{
					posDefTemp = new Vector3(0f, 0f, -25f);
				}
				else{
					posDefTemp = new Vector3(0f, 0f, 25f);
				}
				
				// ボールの目線とディフェンスラインを吸わせる.
				Vector3 sakiOver=ballscr.GetTracePos();
				// The starting target is the ball's trace position on the ground. Rank 0, and any
				// rank not listed below, runs here.
				sakiOver.y=0;
				
				// AIタイプ吸い出し.
				switch(this.RankTBallDistXZ)
				{
						//////////////////////////////////////////////
						//ボールの位置へ.
					case 0:
						break;
						
						//////////////////////////////////////////////
						//ボール保持者とディフェンスラインの中間へ.
					case 1:
					{
						// For rank 1, the target is a point from the selected holder toward the
						// defence-line centre, at a distance of half their z gap. For example, a
						// holder at (0,0,5) with the line at z -25 gives direction (0,0,-1), angle
						// 180, halfDist 15, and target (0,0,-10).
						Vector3 holderPos = offe[targtRnk2]._transform.position;
						sakiOver = (posDefTemp - holderPos).normalized;
						
						float toDefAngle = Mathf.Atan2(sakiOver.x, sakiOver.z)*180.0f/Mathf.PI;
						// Atan2 returns -180..180 degrees; negatives are shifted into 0..360. The
						// constant 0.0174532925 converts degrees to radians for Sin and Cos.
						if( toDefAngle<0.0f )
						{
							toDefAngle += 360.0f;
						}
						toDefAngle%=360.0f;
						
						float halfDist = Mathf.Abs(posDefTemp.z - holderPos.z)/2f;
						
						// 寄せる.
						sakiOver.x = holderPos.x + Mathf.Sin(toDefAngle*0.0174532925f)*halfDist;
						sakiOver.z = holderPos.z + Mathf.Cos(toDefAngle*0.0174532925f)*halfDist;
					}
						break;
						
						//////////////////////////////////////////////
						//ゴール前の守備位置へ.
					case 2:
						sakiOver = this.formDefGkPosSet();
						break;
				}
				
				// A run is issued only when the target is more than 2 units away; otherwise the
				// player waits where it is.
				if((sakiOver-this._transform.position).magnitude>2)
				{
					SetRunPhase(sakiOver);
				}
				else
				{
					PlSetPhase(PlMovePhase.PLM_TIME_WAIT,0,0);
				}
				break;
				
			//対象がついてくる時.
			case 1:
				AiCmdTimer += TimeManager.I.DeltaTime3D;
				//////////////////////////////////////////////
				//数秒でやめさせる.
				if( AiCmdTimer>TRN_DEFRUN_TIME)
				{
					return true;
				}
				
				//////////////////////////////////////////////
				//コマンドが変わるとき 以下チェック...
				
				//経過チェック.
				if(PlMgrScr.GetOffenceTeamNo()==PlayerTm)
				{
					// Besides the timeout, the command ends when this team takes the offence, when
					// this player's rank becomes 0, or when the player is idle.
					return true;
				}
				
				if( this.RankTBallDistXZ ==0)
				{
					return true;
				}
				
				//unique.
				if( AICmdCheckWaitPhase() )
				{
					return true;
				}
				break;
		}
		
		return false;
	}
	
	// AIフォームランディフェンス　GKdefPos.
	private Vector3 formDefGkPosSet()
	{
		// 追尾距離調整.
		// 「２．ボール目線」だと限界に行かないので、スマートな感じを作るために調整するので.
		float dink=5.0f;
		
		BallScript ballscr=PlMgrScr.GetPlBallScr();
		
		// b.ディフェンダー・ターゲット目標を作る.
		Vector3 defSetrun_base;
		
		// ディフェンスラインを得る.
		if(PlayerTm==0)
		{
			defSetrun_base = new Vector3(0f, 0f, -25f);
		}
		else
		{
			defSetrun_base = new Vector3(0f, 0f, 25f);
		}
		
		Vector3 toTargPos=new Vector3(0f,0f,0f);
		// .タッチ側を見とるか？
		if( ToTBallDistXZ != 0 )
		{
			
			// With a nonzero ToTBallDistXZ, the target lies on an ellipse around the own
			// defence-line centre, 5 units wide in x and 2.5 in z, in the direction of the ball.
			// For example, team 0 with the ball at the origin gives angle 0 and target
			// (0,0,-22.5).
			Vector3 gSakuy=ballscr.GetTracePos();
			
			// キック方向のシナリオ読むのターゲット決め...
			toTargPos=gSakuy-defSetrun_base;
			toTargPos=toTargPos.normalized;
			
			
			// 自軍ゴールを向く角度全体の角度をつける.
			float toPlToTargAngle = Mathf.Atan2(toTargPos.x,toTargPos.z )*180.0f/Mathf.PI;
			
			// 180になっちゃってるので、0-360に補正する.
			if( toPlToTargAngle<0.0f )
			{
				toPlToTargAngle += 360.0f;
			}
			// Normalizes the angle to 0..360; Sin and Cos give the same values either way.
			toPlToTargAngle%=360.0f;
			
			
			//////////////////////////////////////////////
			// b2.ターゲットを3次元にもっていく.
			toTargPos.x = defSetrun_base.x+Mathf.Sin(toPlToTargAngle*0.0174532925f)*dink;
			toTargPos.z = defSetrun_base.z+Mathf.Cos(toPlToTargAngle*0.0174532925f)*dink/2;
		}
		else
		{
			//ボールを目標に出す
			toTargPos=ballscr.GetTracePos();
		}
		
		return toTargPos;
	}
	
	
	
	// AICmd - フォームランディフェンス　GK.
	private bool AIFormGK()
	{
		//ボールだけはとる.
		BallScript ballscr = PlMgrScr.GetPlBallScr();
		// plGrd is the ball's formation grid cell, not the keeper's. In row 1 or beyond, the
		// keeper returns to mBasePostion and finishes with PLM_WAIT once within 1 unit. In row 0
		// it follows the ball's x along its base line only while its own team is on offence. True
		// is returned only in the arrived case.
		PlayerManagerScript.FormGridpoint plGrd=PlMgrScr.GetFormGrid(PlayerTm,ballscr._transform.position);
		if(plGrd.z >= 1)
		{
			
			float dd=(this._transform.position-mBasePostion).magnitude;
			Vector3 posGoal;
			posGoal = mBasePostion;
			
			//1m以上離れたら戻る.
			if(dd<1.0f)
			{
				PlSetPhase(PlMovePhase.PLM_WAIT,0,0);
				return true;
			}
			
			SetRunPhase(posGoal);
		}
		else if(PlMgrScr.GetOffenceTeamNo()==PlayerTm)
		{
			Vector3 posGoal;
			posGoal = mBasePostion;
			posGoal.x = ballscr._transform.position.x;
			SetRunPhase(posGoal);
		}
		
		return false;
	}
	#endregion 新AIコマンド.

    #region 旧チームAIコマンド
	// AiTrnRobBall ... trnTask直後のBallを取りに行くCmd.
    // ボールを取りにいってBall中心のゲームに戻すAI.
    private bool AITrnRobBall()
    {
        switch (AiCmdPhase)
        {
            // The chase uses Param.speedBallChaseRate, and every exit below restores
            // chaseSpeedRate to 1.0, so the boost lasts only as long as this command.
            case 0:
                SetRunPhase(RUN_TYPE.BALL_POS);
                chaseSpeedRate = Param.speedBallChaseRate;
                AiCmdPhase++;
                AiCmdTimer = 0;
                break;

            //捕まった.
            case 1:
                AiCmdTimer += TimeManager.I.DeltaTime3D;

                // 特定時間経過.
                if ( AiCmdTimer > CMDROBBALL_TRACE_TIME )
                {
                    chaseSpeedRate = 1.0f;
                    return true;
                }

                //Ballを取る.
                BallScript ballscr = PlMgrScr.GetPlBallScr();
                // The chase ends when the ball is more than 3 units behind the player toward its
                // own goal. For team 0 that means ball z is below player z minus 3.
                if (PlayerTm == 0)
                {
                    if (ballscr._transform.position.z < _transform.position.z - 3.0f)
                    {
                        chaseSpeedRate = 1.0f;
                        return true;
                    }
                }
                else
                {
                    if (ballscr._transform.position.z > _transform.position.z + 3.0f)
                    {
                        chaseSpeedRate = 1.0f;
                        return true;
                    }
                }

                // It also ends when checkLine rejects the ball position, or when the player has
                // gone idle.
                if (!FieldScr.checkLine(ballscr._transform.position))
                {
                    chaseSpeedRate = 1.0f;
                    return true;
                }

                // 入れ替え 他のリーイベントで止まったら.
                if (AICmdCheckWaitPhase())
                {
                    chaseSpeedRate = 1.0f;
                    return true;
                }

                // ボールとの距離が１位じゃない.
                if (RankTBallDistXZ > 1)
                {
                    // It also ends when RankTBallDistXZ is above 1, or when this player's team
                    // keeps the ball.
                    chaseSpeedRate = 1.0f;
                    return true;
                }

                //BallKeepがAIだった場合、キックCMDに移行する
                if (PlMgrScr.IsKeepBall(PlayerTm) )
                {
                    chaseSpeedRate = 1.0f;
                    return true;
                }

                // ボールキーパーが相手のペナルティエリアの内にいたら.
                if (PlMgrScr.IsKeeperKeepBall(TargetTm)==true && FieldScr.IsPenaltyArea(TargetTm,ballscr.GetTracePos())==true)
                {
                    // The final exit is when TargetTm's keeper holds the ball and its trace
                    // position is inside TargetTm's penalty area.
                    chaseSpeedRate = 1.0f;
                    return true;
                }
                break;
        }

        return false;
    }

	// AiTrnDefRun ... ボール奪取場所 まで迫ってチェック */
    // ボール関係なく行ったAI 、あとモーションで操ってるか
    #region INFORMATION
    // AiTrnRobBall方式になってる.
    #endregion INFORMATION.
    private bool AITrnDefRun()
    {
        BallScript ballscr = PlMgrScr.GetPlBallScr();

        //ディフェンダー4バー吸いだし.
        PlayerScript[] deffender = new PlayerScript[4];
        // Each of TargetTm's players 1 to 4 is stored at the index of its RankTBallDistXZ. The
        // averages below therefore need those four players present with distinct ranks 0 to 3.
        for (int i = 1; i < 5; i++)
        {
            PlayerScript plScr = PlMgrScr.GetPlayerScr(TargetTm, i);
            deffender[plScr.RankTBallDistXZ] = plScr;
        }

        switch (AiCmdPhase)
        {
            //コマンド開始時.
            case 0:
                AiCmdPhase++;
                AiCmdTimer = 0;

                Vector3 posSetTemp = ballscr.GetTracePos();
                posSetTemp.y = 0f;

                // AIタイプ吸い出し.
                switch (RankTBallDistXZ)
                {
                    //////////////////////////////////////////////
                    //Ok.	ボールの横側に攻守ごとのディフェンスラインで行く.
                    case 0:
                        // Rank 0 runs straight to the ball's trace position.
                        SetRunPhase(posSetTemp);
                        break;


                    //////////////////////////////////////////////
                    //2Nd.	DefLineと、Idealのここに.
                    //		Zだけを現在値に戻す補正をかける（ブレた際use_V3X).
                    case 1:
                        // Rank 1 runs to the centroid of the collected players ranked 0, 1 and 3,
                        // and rank 2 to that of ranks 0, 2 and 3. For example, x values 0, 6 and 3
                        // give x 3.
                        posSetTemp.x = (deffender[0]._transform.position.x + deffender[1]._transform.position.x + deffender[3]._transform.position.x) / 3f;
                        posSetTemp.z = (deffender[0]._transform.position.z + deffender[1]._transform.position.z + deffender[3]._transform.position.z) / 3f;
                        SetRunPhase(posSetTemp);
                        break;

                    //////////////////////////////////////////////
                    //3Rd.	DefLineと、Idealのここに.
                    //		Zだけを現在値に戻す補正をかける（ブレた際use_V3X).
                    case 2:
                        posSetTemp.x = (deffender[0]._transform.position.x + deffender[2]._transform.position.x + deffender[3]._transform.position.x) / 3f;
                        posSetTemp.z = (deffender[0]._transform.position.z + deffender[2]._transform.position.z + deffender[3]._transform.position.z) / 3f;
                        SetRunPhase(posSetTemp);
                        break;

                    //////////////////////////////////////////////
                    //4Th.	ボールの3D上のいる位置に追いかける.
                    default:
                        // Every other rank chases the ball itself at the boosted chase rate.
                        SetRunPhase(RUN_TYPE.BALL_POS);
                        chaseSpeedRate = Param.speedBallChaseRate;
                        break;

                }
                break;

            //対象がついてくる時.
            case 1:
                AiCmdTimer += TimeManager.I.DeltaTime3D;
                //////////////////////////////////////////////
                //数秒でやめさせる.
                if (AiCmdTimer > TRN_DEFRUN_TIME)
                {
                    // Ends after TRN_DEFRUN_TIME, when this team takes the offence, or when the
                    // player goes idle.
                    return true;
                }

                //////////////////////////////////////////////
                //コマンドが変わるとき 以下チェック...
                if (PlMgrScr.GetOffenceTeamNo() == PlayerTm)
                {
                    return true;
                }

                if (AICmdCheckWaitPhase())
                {
                    return true;
                }
                break;
        }

        return false;
    }
    #endregion 旧チームAIコマンド.

    #region キック・シュートセーブ.

	// 当たる当たる行くタイプ.
	private bool IACmdCheckGiantPunchJump()
	{
		BallScript ballScr=PlMgrScr.GetPlBallScr();
		BallKickInfoData bkInfo=PlMgrScr.GetBallKickInfo();
		Vector3 pos=ballScr.GetTracePos();
        
		// The width test uses half the goal width plus 1. A ball outside the posts allows a margin
		// of 3 past the pitch end, and a ball in front of the goal allows 8.
		float goalWidthHalf=FieldScr.ptcGOAL_WIDTH/2+1;
		float chkSpace;
		if(pos.x < -goalWidthHalf || goalWidthHalf < pos.x)
		{
			chkSpace=3;
		}
		else
		{
			chkSpace=8;
		}

		// The check is abandoned when the ball is beyond this keeper's end of the pitch, at
		// -ptcHEIGHT_H for team 0 and +ptcHEIGHT_H for team 1, by more than that margin.
		if(PlayerTm==0)
		{
			if( pos.z < -FieldScr.ptcHEIGHT_H-chkSpace ){
				return false;
			}
		}
		else
		{
			if( pos.z > FieldScr.ptcHEIGHT_H+chkSpace){
				return false;
			}
		}

		//キーパーからの距離
		float toBallDist=(ballScr._transform.position-this._transform.position).magnitude;

		// ペナルティエリアないかチェック.
		if( FieldScr.IsPenaltyArea(PlayerTm,ballScr._transform.position) )
		{
			// Every condition must hold: the ball is in this team's penalty area, there is no kick
			// info or it is not a shot, gkVsJumpTImer is negative, the ball height is strictly
			// between 4.5 and 6.5, and the keeper is within 10 units.
			if(bkInfo==null || bkInfo.atrbShoot==false)
			{
				if( gkVsJumpTImer<0 )
				{
					if( ballScr._transform.position.y > 4.5f )
					{
						if( ballScr._transform.position.y < 6.5f && toBallDist < 10.0f)
						{
							int skillNoGoVsAs=actionSkillGKJumpAICheckOn();
							switch(skillNoGoVsAs)
							{
							// 263 falls through to 213, so both skill numbers start the same punch
							// jump.
							case 263:	//恐竜.

							// Setting gkVsJumpTImer to 6 blocks another attempt for as long as it
							// stays non-negative. The command then ends, and true tells the caller
							// the jump was taken.
							case 213://当たるパンチ.
								//これに入った時リミット.
								gkVsJumpTImer = 6.0f;
								
								//コマンドの更新.
								PlSetPhase(PlMovePhase.PLM_GK_ASKL_JUMP_PUNCH,0,0);
								
								AICommanderEnd();
								
								//抜ける！
								return true;
							}
						}
					}
				}
			}
		}

		return false;
	}
	#endregion キック・シュートセーブ.

#endregion AIメソッド.

    #region AI-パス実態-新版.
    // AI - ノーマルパス出し - 目標値を強制上書き.
    private void AIPassNormal_Force(ref bool resContrast,ref Vector3 resDirXZNml)
	{
		// The direction depends only on gridPos and team, and team 1 negates the signs. Wide
		// columns 0 and 4, and rows 3 and 4, set the contrast flag. For example, row 0, column 0
		// for team 0 targets (10,-2), normalized to about (0.98,0,-0.20). An unlisted grid value
		// leaves both components 0, and normalizing gives the zero vector.
		bool trgSakuRam = false;
		float trgX=0.0f;
		float trgZ=0.0f;
		
		//////////////////////////////////////////////
		//Z.GKRR.
		switch(gridPos.z)
		{
		default:
			break;
			
		case 0:
			//XZ 強制上書き.
			switch(gridPos.x)
			{
			default:
				break;
				
			case 0:
				trgSakuRam = true;
				trgX=(PlayerTm==0)?10.0f:-10.0f;
				trgZ=(PlayerTm==0)?-2.0f:2.0f;
				break;
				
			case 1:
			case 2:
			case 3:
				trgSakuRam = false;
				trgX=UnityEngine.Random.Range(-10.0f,10.0f);
				trgZ=(PlayerTm==0)?-2.0f:2.0f;
				break;
				
			case 4:
				trgSakuRam = true;
				trgX=(PlayerTm==0)?-10.0f:10.0f;
				trgZ=(PlayerTm==0)?-2.0f:2.0f;
				break;
				
			}
			break;
			//////////////////////////////////////////////
			//Z.OVMF.
		case 1:
			//XZ 強制上書き.
			switch(gridPos.x)
			{
			default:
				break;
				
			case 0:
				trgSakuRam = true;
				trgX=(PlayerTm==0)?10.0f:-10.0f;
				trgZ=(PlayerTm==0)?UnityEngine.Random.Range(3.0f,7.0f):UnityEngine.Random.Range(-7.0f,-3.0f);
				break;
				
			case 1:
			case 2:
			case 3:
				trgSakuRam = false;
				trgX=UnityEngine.Random.Range(-10.0f,10.0f);
				trgZ=(PlayerTm==0)?5.0f:-5.0f;
				break;
				
			case 4:
				trgSakuRam = true;
				trgX=(PlayerTm==0)?-10.0f:10.0f;
				trgZ=(PlayerTm==0)?UnityEngine.Random.Range(3.0f,7.0f):UnityEngine.Random.Range(-7.0f,-3.0f);
				break;
				
			}
			break;
			//////////////////////////////////////////////
			//Z.DF.
		case 2:
			//XZ 強制上書き.
			switch(gridPos.x)
			{
			default:
				break;
				
			case 0:
				// ドーンと10mから20mターゲット.
				trgX=(PlayerTm==0)?UnityEngine.Random.Range(10.0f,20f):UnityEngine.Random.Range(-20.0f,-10.0f);
				
				// 前半分か後ろ半分.
				trgZ=(PlayerTm==0)?5.0f:-5.0f;
				trgSakuRam = true;
				break;
				
			case 2:
				trgX=UnityEngine.Random.Range(-10.0f,10.0f);
				trgZ=(PlayerTm==0)?10.0f:-10.0f;
				trgSakuRam = false;
				break;
				
			case 1:
			case 3:
				trgX=UnityEngine.Random.Range(-10.0f,10.0f);
				trgZ=(PlayerTm==0)?10.0f:-10.0f;
				trgSakuRam = false;
				break;
				
			case 4:
				trgX=(PlayerTm==0)?UnityEngine.Random.Range(-20.0f,-10.0f):UnityEngine.Random.Range(10.0f,20f);
				
				// 前半分か後ろ半分.
				trgZ=(PlayerTm==0)?5.0f:-5.0f;
				trgSakuRam = true;
				break;
				
			}
			break;
			//////////////////////////////////////////////
			//Z.
		case 3:
		case 4:
			// Rows 3 and 4 aim almost straight at the attacking end: x within ±2 against z of 30.
			trgX=UnityEngine.Random.Range(-2.0f,2.0f);
			trgZ=(PlayerTm==0)?30.0f:-30.0f;
			trgSakuRam = true;
			break;
		}
		
		resContrast = trgSakuRam;
		resDirXZNml=new Vector3(trgX,0f,trgZ).normalized;
	}

	// シュートに当たるように安心してあそべとか.
	public Vector3 AttackPenaltyAreaGrounderTarget(int teamNo,float xpos)
	{
		// z lies between half and the full penalty-area depth inside the +ptcHEIGHT_H end for team
		// 0, and is mirrored for team 1. For example, with ptcHEIGHT_H 50 and a depth of 16, z
		// falls in 34..42.
		Vector3 ret;
		ret=new Vector3();

		ret.y=0.0f;

		//Z......
		if(teamNo==0)
		{
			ret.z=FieldScr.ptcHEIGHT_H-UnityEngine.Random.Range(0.5f,1.0f)*FieldScr.ptcPENALTY_AREA_HEIGHT;
		}
		else{
			ret.z=-FieldScr.ptcHEIGHT_H+UnityEngine.Random.Range(0.5f,1.0f)*FieldScr.ptcPENALTY_AREA_HEIGHT;
		}

		//x......
		if(xpos>0.0f)
		{
			ret.x=-FieldScr.ptcPENALTY_AREA_WIDTH/2;
		}
		else{
			ret.x=FieldScr.ptcPENALTY_AREA_WIDTH/2;
		}
			
		return ret;
	}

    #endregion AI-パス実態-新版.
}
