/*
 * Turns a prepared kick into ball motion, effects on nearby players and match bookkeeping for one
 * player. CopyKickParamToMv snapshots KickParamSt into KickParamMv, and KickPhaseSub_ShotCore and
 * KickParamMvPlCtrl read that snapshot. KickPhaseSub_ShotCore trips or staggers opponents,
 * launches the ball through the ball script, awards tech points, sets the trail effect and fills
 * the shared kick-info record. KickParamMvPlCtrl sets panel timers on the target team, resolves
 * gkActMode by rarity and passes goalkeeper and free-kick wall state to the managers; the
 * gkActMode it may rewrite is the value KickPhaseSub_ShotCore tests for 4. The remaining helpers
 * send the ball off loose with fixed or given launch values, or turn screen touches into field
 * hits and flat directions by raycasting.
 */
using DG.Tweening;
using UnityEngine;
using Soccer.Common;

public partial class PlayerScript : MonoBehaviour
{
	//----------------------------------------------------
	// キック処理（コア部）
	//----------------------------------------------------
	private void KickPhaseSub_ShotCore( )
	{
		// Yaw in degrees of the flat kick direction, measured from +Z toward +X because Atan2
		// takes (x, z): a direction of (0,0,1) gives 0 and (1,0,0) gives 90. qYaw is used below to
		// express other players' offsets in a frame aligned with the kick.
		float angY = Mathf.Atan2( KickParamMv.dirXZNml.x, KickParamMv.dirXZNml.z) * 180.0f / (float)System.Math.PI;
		Quaternion qYaw = Quaternion.Euler( 0.0f, angY, 0.0f );
		
		//++++ 立ち絵無反応状態なら ++++//
		if( KickParamMv.gkActMode == 4 )
		{
			PlayerScript		ptScr;
			// Index 0 of the target team is treated as the goalkeeper here and in
			// KickParamMvPlCtrl. With gkActMode 4 the keeper is put into a misstep damage state
			// and its AI command is ended; a null keeper is skipped.
			ptScr = PlMgrScr.GetPlayerScr( TargetTm, 0 );
			if( ptScr != null )
			{
				Vector3		dirXZNmlD;
				dirXZNmlD = ptScr._transform.position - this._transform.position;
				dirXZNmlD.y = 0.0f;
				// Rotating by the inverse yaw makes +z point along the kick and x measure
				// sideways. Example: kick along +Z (identity yaw) and keeper offset (2, 0, 10)
				// gives x = 2, so the R misstep is chosen; x of 0 or less picks the L variant.
				dirXZNmlD = Quaternion.Inverse( qYaw ) * dirXZNmlD;		// 自分から見て左周りの方向
				// Direction from the keeper toward the kicker, handed to the damage state; its y
				// is not flattened, unlike dirXZNmlD.
				Vector3		pwDirXZNml = (this._transform.position - ptScr._transform.position).normalized;
				if( dirXZNmlD.x > 0.0f )
				{		//++++ 自分から見て左 -> GKから見て右 ++++//
					ptScr.PlToDamage( PL_DMG_TYPE.FP_MISS_STEP_R );
					ptScr.PlToDmgDirSet( pwDirXZNml );
					ptScr.AICommanderEnd();
				}
				else
				{		//++++ 自分から見て右 -> GKから見て左 ++++//
					ptScr.PlToDamage( PL_DMG_TYPE.FP_MISS_STEP_L );
					ptScr.PlToDmgDirSet( pwDirXZNml );
					ptScr.AICommanderEnd();
				}
			}
		}
		
		//++++ トラップ効果が付いているなら ++++//
		if( KickParamMv.trGotFlag != 0 )
		{
			// Only field players 1..10 of the target team are tested; each one inside the box in
			// front of the kick gets the trap effect.
			for( int i = 1; i <= 10; i++ )				// GKは対象外
			{
				PlayerScript		ptScr;
				ptScr = PlMgrScr.GetPlayerScr( TargetTm, i );
				if( ptScr != null )
				{
					Vector3		dirXZNmlD;
					dirXZNmlD = ptScr._transform.position - this._transform.position;
					dirXZNmlD.y = 0.0f;
					dirXZNmlD = Quaternion.Inverse( qYaw ) * dirXZNmlD;		// 自分から見て左周りの方向
					// Box in the kick frame: strictly ahead (z > 0), nearer than 70% of force, and
					// within 9 units either side. Example: force 30 gives a depth limit of 21, so
					// an opponent at local (5, 0, 15) is hit and one at (10, 0, 15) or (0, 0, 25)
					// is not.
					if( dirXZNmlD.z > 0.0f && dirXZNmlD.z < KickParamMv.force * 0.70f && dirXZNmlD.x > -9.0f && dirXZNmlD.x < 9.0f )
					{
						// trGotFlag 1 picks a misstep by side like the keeper case above; 2
						// staggers regardless of side; any other nonzero value does nothing to
						// players inside the box.
						switch( KickParamMv.trGotFlag )
						{
						//-------------------------------------
						case 1:	// 当たっても足が取られないやつ
							Vector3		pwDirXZNml = (this._transform.position - ptScr._transform.position).normalized;
							if( dirXZNmlD.x > 0.0f )
							{		//++++ 自分から見て左 -> 敵から見て右 ++++//
								ptScr.PlToDamage( PL_DMG_TYPE.FP_MISS_STEP_R );
								ptScr.PlToDmgDirSet( pwDirXZNml );
								ptScr.AICommanderEnd();
							}
							else
							{		//++++ 自分から見て右 -> 敵から見て左 ++++//
								ptScr.PlToDamage( PL_DMG_TYPE.FP_MISS_STEP_L );
								ptScr.PlToDmgDirSet( pwDirXZNml );
								ptScr.AICommanderEnd();
							}
							break;
						//-------------------------------------
						case 2:	// 当たると足が止まるやつ
							ptScr.PlToDamage( PL_DMG_TYPE.YOROMEKI );
							ptScr.AICommanderEnd();
							break;
						}
					}
				}
			}
		}


		//++++ キックミス時のエフェクトを出す ++++//
		if( KickParamMv.missFlag == true )
		{
			// The miss effect is raised both through the manager (by team and player number) and
			// on this player.
			PlMgrScr.SetPlEffect_KickMiss( PlayerTm, PlayerNo );
			SetMissKickEffect();
		}
		
		// The ball is released from any holder (team -1, player -1) before it is launched, so the
		// launch is not tied to a keeping player.
		PlMgrScr.SetBallKickAsPtsShotFlag( true );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );

        // Turns this player toward the kick target before the ball is sent there.
        DirRotByTargetPos(KickParamMv.targetPos, 1.0f);
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Launch by landing position: the ball script gets the target point plus the elevation,
		// curve, drive and back-spin values from the snapshot.
		bllScr.ShotByLandPos(
			KickParamMv.targetPos, KickParamMv.angX, KickParamMv.markFlag, true, KickParamMv.atrbGrounder, KickParamMv.grnCursorDist,
			KickParamMv.cvAng, KickParamMv.cvStAng, KickParamMv.DrvPer, KickParamMv.DrvPow, KickParamMv.backSpinPow );
		// Team 0 writes kickAfterGeneTimer0; any other team number writes kickAfterGeneTimer1.
		if( PlayerTm == 0 )
		{
			bllScr.kickAfterGeneTimer0 = KickParamMv.vlDisableTime;
		}
		else
		{
			bllScr.kickAfterGeneTimer1 = KickParamMv.vlDisableTime;
		}
		KickOutFlag = false;
		
		// Records the kicking team and player on the manager after the launch.
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
		
		if( KickParamMv.soundFlag == true )
		{
			Singleton<SoundUtil>.I.CallSysSE_KickBall_Weak();
			bllScr.SetBallHitEffect();
		}

        // Computed once and passed to every AddEventTechPts call below.
        int adjPtsPlIndexNo = GameMgrScr.GetTechPtsPlIndexNo(PlayerNo);

        //++++++++
		if( KickParamMv.atrbShoot == true )
		{
			// Shots and non-shots take separate branches; only shots notify the target keeper and
			// the audience, and only for team 0.
			PlMgrScr.SetShootFlagForTargetGk( PlayerTm );

			if( IsOppPnArea )
			{		// 敵パネル付近からのシュート
				if( PlayerTm == 0 )
				{	// 味方選手
					GameMgrScr.AudienceCtrl_Set( true, AudienceControlScript.TRGEVENT.OUR_SHOOT_ENEMYPENALTYAREA, this.gameObject ); 
				}
			}
			else
			{
				if( PlayerTm == 0 )
				{	// 味方選手
					GameMgrScr.AudienceCtrl_Set( true, AudienceControlScript.TRGEVENT.OUR_SHOOT_ENEMYAREA, this.gameObject ); 
				}
			}

			if( KickParamMv.directFlag == true )
			{	// チームポイント設定
				GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_SHOOT_DIRECT, 1, adjPtsPlIndexNo );
			}
		
			// チーム戦術ポイント処理
			if( GameMgrScr.IsMatchGame() )
			{		// マッチゲーム
                // Generic shot points need either flag; the set-play points in the switch below
                // are added whether or not this is true.
                bool    techPtsCalcActive = false;     // ポイント計算有効

                if (GameMgrScr.mtcTechIsInPlayAdd )
                {       // 戦術変更で間違ってペナ外から蹴ったとき用
                    techPtsCalcActive = true;
                }
                else if( GameMgrScr.MtcIsInPlay() )
                {       // 戦術変更無効で試合中
                    techPtsCalcActive = true;                   
                }

                // A non-negative actSklNo adds no match points in this block; only negative values
                // reach the set-play switch.
                if( KickParamMv.actSklNo < 0 ){		// アクションスキル
					bool	isSetPlay = false;
					// NONE and KICKOFF leave isSetPlay false, so such a kick can earn the generic
					// shot point; every other listed type earns its own set-play point instead.
					switch( KickParamMv.setplayType )
					{
					case SET_KICK_TYPE.NONE:    break;
					case SET_KICK_TYPE.KICKOFF: break;
					case SET_KICK_TYPE.THROW:	isSetPlay=true;   GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_THROWIN, 1, adjPtsPlIndexNo );       break;
					case SET_KICK_TYPE.PENALTY:	isSetPlay=true;   GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PENALTY,  1, adjPtsPlIndexNo );      break;
					case SET_KICK_TYPE.FREE:	isSetPlay=true;   GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_FREE_KICK,  1, adjPtsPlIndexNo );      break;
					case SET_KICK_TYPE.CORNER:	isSetPlay=true;   GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_CORNER_KICK, 1, adjPtsPlIndexNo );     break;
					case SET_KICK_TYPE.GOAL:	isSetPlay=true;   GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_GOAL_KICK,   1, adjPtsPlIndexNo );      break;
					}
					// The actSklNo test repeats the outer condition and always passes here; only
					// isSetPlay and techPtsCalcActive decide it.
					if(  isSetPlay==false && KickParamMv.actSklNo < 0 && techPtsCalcActive )
					{
						GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_SHOOT, 1, adjPtsPlIndexNo );	// 一般シュートはゲーム中
					}
				}
			}
			
		}
		else
		{
			// Outside the match-game check, so every non-shot kick earns a tap or flick pass
			// point, and a direct one also earns PTS_PASS_DIRECT.
			if( KickParamMv.tapFlag == true )
			{
				GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PASS_TAP, 1, adjPtsPlIndexNo );
			}
			else
			{
				GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PASS_FLK, 1, adjPtsPlIndexNo );
			}
			
			if( KickParamMv.directFlag == true )
			{	// チームポイント設定
				GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PASS_DIRECT, 1, adjPtsPlIndexNo );
			}
			
			// チーム戦術ポイント処理
			if( GameMgrScr.IsMatchGame() )
			{		// マッチゲーム
                // Same gating as in the shot branch: either flag enables the generic pass points.
                bool    techPtsCalcActive = false;     // ポイント計算有効

                if(GameMgrScr.mtcTechIsInPlayAdd )
                {       // 戦術変更で間違ってペナ外から蹴ったとき用
                    techPtsCalcActive = true;
                }
                else if( GameMgrScr.MtcIsInPlay() )
                {       // 戦術変更無効で試合中
                    techPtsCalcActive = true;                     
                }

                if( KickParamMv.actSklNo < 0 ){		// アクションスキル
					bool	isSetPlay = false;
					switch( KickParamMv.setplayType )
					{
					case SET_KICK_TYPE.NONE:    break;
					case SET_KICK_TYPE.KICKOFF: break;
					case SET_KICK_TYPE.THROW:	isSetPlay = true; GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_THROWIN,     1, adjPtsPlIndexNo );	break;
					case SET_KICK_TYPE.PENALTY:	isSetPlay = true; GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PENALTY,      1, adjPtsPlIndexNo );    break;
					case SET_KICK_TYPE.FREE:	isSetPlay = true; GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_FREE_KICK,      1, adjPtsPlIndexNo );	break;
					case SET_KICK_TYPE.CORNER:	isSetPlay = true; GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_CORNER_KICK,     1, adjPtsPlIndexNo );	break;
					case SET_KICK_TYPE.GOAL:	isSetPlay = true; GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_GOAL_KICK,       1, adjPtsPlIndexNo );    break;
					}
					// For a plain pass the first match wins: centering, then direct, then ordinary
					// pass. A direct pass can therefore hold both PTS_PASS_DIRECT above and
					// PTS_PASS_DIRECT_M here.
					if( isSetPlay==false && techPtsCalcActive )
					{	// 一般パスはゲーム中
						if( KickParamMv.atrbTechPtsCent )
						{
							GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_CENTERING, 1, adjPtsPlIndexNo ); // アクションスキルのセンタリング
						}
						else if( KickParamMv.directFlag == true )
						{	//TRY_DRCT
							GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PASS_DIRECT_M, 1, adjPtsPlIndexNo );	
						}
                        else
                        {
							GameMgrScr.AddEventTechPts( PlayerTm, PLPTS.PTS_PASS, 1, adjPtsPlIndexNo );
						}
					}
				}
			}
			
		}
		
		// Chooses the ball trail and extra effect from the snapshot's ballEf.
		SetBallEffect( KickParamMv.ballEf );
		
		
		//////////////////////////////////////////////////////////////////////////////////////////////////
		// ボールパラメータ
		PlMgrScr.SetBallKickInfoBeforeSet();
		// All fields are written between SetBallKickInfoBeforeSet and SetBallKickInfoAfterSet; a
		// new field belongs inside that pair so it is set in the same update as the rest.
		BallKickInfoData		bkInfo;
		bkInfo = PlMgrScr.GetBallKickInfo();
		bkInfo.kickId			= KickParamMv.kickId;
		bkInfo.teamNo			= PlayerTm;
		bkInfo.masterPlNo		= PlayerNo;
		bkInfo.masterPos		= transform.position;
		bkInfo.jstBallPos		= KickParamMv.jstBallPos;
		bkInfo.jstBallVec		= KickParamMv.jstBallVec;
		bkInfo.jstBallAdj		= Vector3.zero;
		bkInfo.targetPos		= KickParamMv.targetPos;
	    // Line check on the target point with a margin of 0.
	    bkInfo.targetLineIn		= FieldScr.checkLineSimple( KickParamMv.targetPos, 0.0f );
       bkInfo.targetAng		= KickParamMv.angX;
		// targetDst stores force, the same value the trap box above scales by 0.70.
		bkInfo.targetDst		= KickParamMv.force;
		bkInfo.atrbShoot		= KickParamMv.atrbShoot;
		bkInfo.atrbGrounder		= KickParamMv.atrbGrounder;
		bkInfo.setplayFlag		= KickParamMv.setplayFlag;
		bkInfo.atrbAISp			= KickParamMv.atrbAISp;
		bkInfo.atrbNoTrapMiss	= KickParamMv.atrbNoTrapMiss;
		bkInfo.directFlag		= KickParamMv.directFlag;
		bkInfo.actSklNo			= KickParamMv.actSklNo;
		bkInfo.actSklLv			= KickParamMv.actSklLv;
		bkInfo.atrbCentering	= KickParamMv.atrbCentering;
		bkInfo.noCursorTime		= KickParamMv.noCursorTime;
		bkInfo.noGoalFlag		= KickParamMv.noGoalFlag;
		bkInfo.atrbVolley		= KickParamMv.atrbVolley;
		bkInfo.setplayType		= KickParamMv.setplayType;
		bkInfo.ballKpFlag		= KickParamMv.ballKpFlag;
		bkInfo.shootRepMode		= KickParamMv.shootRepMode;
		bkInfo.tapFlag			= KickParamMv.tapFlag;
		bkInfo.contrastFlag		= KickParamMv.contrastFlag;
		bkInfo.flkDirXZNml		= KickParamMv.flkDirXZNml;
		// Flat unit direction from the kicker to the target. Example: kicker at origin and target
		// (3, 5, 4) gives (0.6, 0, 0.8). If the target sits on the kicker's XZ position, Unity's
		// Normalize leaves a zero vector.
		bkInfo.crsChgNmlVec		= KickParamMv.targetPos - base.transform.position;
		bkInfo.crsChgNmlVec.y	= 0.0f;
		bkInfo.crsChgNmlVec.Normalize();
		bkInfo.passRcId			= KickParamMv.passRcId;
		bkInfo.gkNoCatchFlag	= KickParamMv.gkNoCatchFlag;
		PlMgrScr.SetBallKickInfoAfterSet();
		
		
		//======================================================================
		// オフサイド位置ログの取得
		if( KickParamMv.offsideCkFlag == true )
		{
			// Only when the snapshot asks for it is the offside position check run, after the kick
			// info is stored.
			PlMgrScr.CheckOffside( PlayerTm, PlayerNo );
		}


	}
	
	/// <summary>
	/// Maps a ball effect to a trail colour (arguments read as red, green, blue, alpha) and an
	/// optional extra effect. Example: ORANGE_LINE_EF gives (1, 0.75, 0, 0.5). SCORER, BEAM and
	/// VOLLEY set only their effect, and values not listed change nothing on the ball.
	/// </summary>
	private void SetBallEffect( BALL_EFF ballEF )
	{
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		
		switch( ballEF )
		{
		case BALL_EFF.BLUE_LINE_EF:	bllScr.SetTrailDisp( true, 0.2f, 0.2f, 1.0f, 0.5f );						break;
		case BALL_EFF.ORANGE_LINE_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );						break;
		case BALL_EFF.GREEN_LINE_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 0.0f, 0.5f );						break;
		case BALL_EFF.AQBLUE_LINE_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 1.0f, 0.5f );						break;
		case BALL_EFF.RED_LINE_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.0f, 0.0f, 0.5f );						break;
		case BALL_EFF.OLBGREEN_EF:	bllScr.SetTrailDisp( true, 0.8f, 1.0f, 0.0f, 0.5f );						break;
		case BALL_EFF.GRN_SHOOT_EF:	bllScr.SetTrailDisp( true, 0.2f, 0.2f, 1.0f, 0.5f );	bllScr.SetGrounderShootEffect();	break;
		case BALL_EFF.FLY_SHOOT_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );	bllScr.SetShootEffect();			break;
		case BALL_EFF.DGRN_SHOOT_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 1.0f, 0.5f );	bllScr.SetGrounderShootEffect();	break;
		case BALL_EFF.DFLY_SHOOT_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.0f, 0.0f, 0.5f );	bllScr.SetShootEffect();			break;
		case BALL_EFF.AGRN_SHOOT_EF:	bllScr.SetTrailDisp( true, 0.2f, 0.2f, 1.0f, 0.5f );	bllScr.SetVolleyShootEffect();		break;
		case BALL_EFF.AFLY_SHOOT_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );	bllScr.SetHeadingShootEffect();		break;
		case BALL_EFF.SCORER_SHOOT_EF:	bllScr.SetScorerShootEffect();		break;
		case BALL_EFF.A4GRN_PASS_EF:	bllScr.SetTrailDisp( true, 0.2f, 0.2f, 1.0f, 0.5f );	bllScr.SetStar4PassEffect();		break;
		case BALL_EFF.A4FLY_PASS_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );	bllScr.SetStar4PassEffect();		break;
		case BALL_EFF.A4_SHOOT_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );	bllScr.SetStar4ShootEffect();		break;
		case BALL_EFF.AGRN_PASS_EF:	bllScr.SetTrailDisp( true, 0.2f, 0.2f, 1.0f, 0.5f );	bllScr.SetSkillShootEffect();		break;
		case BALL_EFF.AFLY_PASS_EF:	bllScr.SetTrailDisp( true, 1.0f, 0.75f, 0.0f, 0.5f );	bllScr.SetSkillShootEffect();		break;
		case BALL_EFF.A4TAP_SHOOT_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 0.0f, 0.5f );	bllScr.SetStar4ShootEffect();		break;
		case BALL_EFF.ATAP_SHOOT_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 0.0f, 0.5f );	bllScr.SetHeadingShootEffect();		break;
		case BALL_EFF.A4TAP_PASS_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 0.0f, 0.5f );	bllScr.SetStar4PassEffect();		break;
		case BALL_EFF.ATAP_PASS_EF:	bllScr.SetTrailDisp( true, 0.0f, 1.0f, 0.0f, 0.5f );	bllScr.SetSkillShootEffect();		break;
		case BALL_EFF.BEAM_SHOOT_EF:	bllScr.SetShootBeamEffect();		break;
		case BALL_EFF.VOLLEY_SHOOT_EF:	bllScr.SetShootVolleyEffect();		break;
		}
	}
   
	//----------------------------------------------------
	// KickParamをKickParamMvにコピー
	//----------------------------------------------------
	private void CopyKickParamToMv( )
	{
		// Field-by-field copy from KickParamSt into KickParamMv. A field left out here keeps
		// whatever KickParamMv held before, so KickPhaseSub_ShotCore and KickParamMvPlCtrl would
		// read that value.
		KickParamMv.kickId			= KickParamSt.kickId;
		KickParamMv.motNo			= KickParamSt.motNo;
		KickParamMv.motS2No			= KickParamSt.motS2No;
		KickParamMv.dirXZNml		= new Vector3( KickParamSt.dirXZNml.x, KickParamSt.dirXZNml.y, KickParamSt.dirXZNml.z );
		KickParamMv.isTapXY			= KickParamSt.isTapXY;
		KickParamMv.tapXYPos		= new Vector3( KickParamSt.tapXYPos.x, KickParamSt.tapXYPos.y, KickParamSt.tapXYPos.z );
		KickParamMv.angX			= KickParamSt.angX;
		KickParamMv.force			= KickParamSt.force;
		KickParamMv.atrbShoot		= KickParamSt.atrbShoot;
		KickParamMv.markFlag		= KickParamSt.markFlag;
		KickParamMv.offsideCkFlag	= KickParamSt.offsideCkFlag;
		KickParamMv.ballEf			= KickParamSt.ballEf;
		KickParamMv.atrbGrounder	= KickParamSt.atrbGrounder;
		KickParamMv.targetPos		= new Vector3( KickParamSt.targetPos.x, KickParamSt.targetPos.y, KickParamSt.targetPos.z );
		KickParamMv.missFlag		= KickParamSt.missFlag;
		KickParamMv.DrvPer			= KickParamSt.DrvPer;
		KickParamMv.DrvPow			= KickParamSt.DrvPow;
		KickParamMv.cvAng			= KickParamSt.cvAng;
		KickParamMv.cvStAng			= KickParamSt.cvStAng;
		KickParamMv.after_flz_tm	= KickParamSt.after_flz_tm;
		KickParamMv.actSklNo		= KickParamSt.actSklNo;
		KickParamMv.actSklLv		= KickParamSt.actSklLv;
		KickParamMv.soundFlag		= KickParamSt.soundFlag;
		KickParamMv.legType			= KickParamSt.legType;
		KickParamMv.vlDisableTime	= KickParamSt.vlDisableTime;
		KickParamMv.shstop			= KickParamSt.shstop;
		KickParamMv.jstBallPos		= new Vector3( KickParamSt.jstBallPos.x, KickParamSt.jstBallPos.y, KickParamSt.jstBallPos.z );
		KickParamMv.jstBallVec		= new Vector3( KickParamSt.jstBallVec.x, KickParamSt.jstBallVec.y, KickParamSt.jstBallVec.z );
		KickParamMv.shootRepMode	= KickParamSt.shootRepMode;
		KickParamMv.directFlag		= KickParamSt.directFlag;
		KickParamMv.setplayFlag		= KickParamSt.setplayFlag;
		KickParamMv.atrbAISp		= KickParamSt.atrbAISp;
		KickParamMv.atrbNoTrapMiss	= KickParamSt.atrbNoTrapMiss;
		KickParamMv.setplayType		= KickParamSt.setplayType;
		KickParamMv.ballKpFlag		= KickParamSt.ballKpFlag;
		KickParamMv.backSpinPow		= KickParamSt.backSpinPow;
		KickParamMv.tapFlag			= KickParamSt.tapFlag;
		KickParamMv.atrbCentering	= KickParamSt.atrbCentering;
		KickParamMv.atrbTechPtsCent	= KickParamSt.atrbTechPtsCent;
		KickParamMv.atrbVolley		= KickParamSt.atrbVolley;
		KickParamMv.noCursorTime	= KickParamSt.noCursorTime;
		KickParamMv.noGoalFlag		= KickParamSt.noGoalFlag;
		KickParamMv.grnCursorDist	= KickParamSt.grnCursorDist;
		KickParamMv.contrastFlag	= KickParamSt.contrastFlag;
		KickParamMv.kickPhaseType	= KickParamSt.kickPhaseType;
		KickParamMv.flkDirXZNml		= new Vector3( KickParamSt.flkDirXZNml.x, KickParamSt.flkDirXZNml.y, KickParamSt.flkDirXZNml.z );
		KickParamMv.passRcId		= KickParamSt.passRcId;
		KickParamMv.kpKickFlag		= KickParamSt.kpKickFlag;
		KickParamMv.paneDist		= KickParamSt.paneDist;
		KickParamMv.paneAng			= KickParamSt.paneAng;
		KickParamMv.paneTime		= KickParamSt.paneTime;
		KickParamMv.fkWallJmpMode	= KickParamSt.fkWallJmpMode;
		KickParamMv.gkActMode		= KickParamSt.gkActMode;
		KickParamMv.gkNoCatchFlag	= KickParamSt.gkNoCatchFlag;
		KickParamMv.gkActTime		= KickParamSt.gkActTime;
		KickParamMv.gkActDmgFlag	= KickParamSt.gkActDmgFlag;
		KickParamMv.gkActOwnRare	= KickParamSt.gkActOwnRare;
		KickParamMv.gkActGkRare		= KickParamSt.gkActGkRare;
		KickParamMv.noBallChsTime	= KickParamSt.noBallChsTime;
		KickParamMv.noBallChsOwnRare= KickParamSt.noBallChsOwnRare;
		KickParamMv.fkpkRunRate		= KickParamSt.fkpkRunRate;
		KickParamMv.footLR			= KickParamSt.footLR;						// 足フラグ
		KickParamMv.trGotFlag		= KickParamSt.trGotFlag;					// トラップ
		KickParamMv.trGotOwnRare	= KickParamSt.trGotOwnRare;					// トラップの自分のレア度以上
		KickParamMv.trGotOppRare	= KickParamSt.trGotOppRare;					// トラップの相手のレア度以下
		KickParamMv.exParams		= KickParamSt.exParams;
	}
   
	//----------------------------------------------------
	// キック後のプレーヤ制御
	//----------------------------------------------------
	private void KickParamMvPlCtrl( )
	{
		// パネル系のキックプレーヤ制御
		if( KickParamMv.paneTime > 0.0f )
		{
			// With a positive paneTime each field player 1..10 of the target team gets that time
			// in CollOffSpPnTmFlag; otherwise the manager switches the special panels off.
			for( int pi = 1; pi <= 10; pi++ )
			{
				PlayerScript		ptScr;
				ptScr = PlMgrScr.GetPlayerScr( TargetTm, pi );
				if( ptScr != null )
				{
					ptScr.CollOffSpPnTmFlag = KickParamMv.paneTime;
				}
			}
		}
		else
		{
			PlMgrScr.PlSpPaneOff();
		}
		
		if( KickParamMv.paneDist > 0.0f )
		{
			for( int pi = 1; pi <= 10; pi++ )
			{
				// Distances of 0 or less are skipped. Within 3 units a player is hit at any angle;
				// farther out the angle between the kick direction and the direction to that
				// player must be under paneAng degrees. Example: a dot product of 0.9 gives about
				// 25.8 degrees, a hit if paneAng is 30.
				if( ToOPlDistXZ[TargetTm,pi] > 0.0f && ToOPlDistXZ[TargetTm,pi] < KickParamMv.paneDist )
				{
					PlayerScript		ptScr;
					ptScr = PlMgrScr.GetPlayerScr( TargetTm, pi );
					bool		hitFlag = false;		// キックと干渉するパネル効果
					if( ToOPlDistXZ[TargetTm,pi] < 3.0f )
					{	// 3.0m以内なら、角度は無視
						hitFlag = true;
					}
					else
					{
						float dot = Vector3.Dot( KickParamMv.dirXZNml, ToOPlDirXZNml[ TargetTm, pi] );
						float rot = Mathf.Acos( dot ) * 180.0f / Mathf.PI;
						if( rot < KickParamMv.paneAng )
						{
							hitFlag = true;
						}
					}
					if( hitFlag == true )
					{
						// Adds rather than sets, so several kicks in a row accumulate 2.0 each.
						ptScr.CollOffPaneTmFlag += 2.0f;
					}
				}
			}
		}
		

		
		//++++++++++++++++++++++++++++++++
		// ＧＫ選手制御
		
		PlayerScript	gkPlScr = PlMgrScr.GetPlayerScr( TargetTm, 0 );
		// Resetting the mode to 0 keeps the code below from reading a null keeper.
		if( gkPlScr == null )
		{	// ＧＫ選手なし -> フラグ切る
			KickParamMv.gkActMode = 0;
		}
		
		if( KickParamMv.gkActMode != 0 )
		{
			float		tm = -1.0f;
			bool		dmgFlag = false;
			// Both rarity limits must hold. Example: kicker rarity 5 with gkActOwnRare 4, keeper
			// rarity 3 with gkActGkRare 3 passes; otherwise the mode is cleared.
			if( Param.rarity >= KickParamMv.gkActOwnRare && gkPlScr.Param.rarity <= KickParamMv.gkActGkRare )
			{	// 現キック選手のレア度が自身のレア度以上、GK選手のレア度が相手のレア度以下
		
				// Mode 1 is resolved here by comparing rarities: kicker higher gives 4, or 3 with
				// damage and no time limit (tm -1) when gkActDmgFlag is set; equal gives 2 with
				// gkActTime; lower gives 0. Example: rarities 5 vs 3 with the damage flag set end
				// as mode 3, tm -1, dmgFlag true.
				switch( KickParamMv.gkActMode )
				{
				default:
				case 0:		KickParamMv.gkActMode = 0;		break;						// 反応する
				case 1:	// レア度によって無反応にするかしないかを自動判定する
					if( Param.rarity > gkPlScr.Param.rarity )
					{	// 自分の方が高い -> ＧＫのＣＰＵ制御を止める
						KickParamMv.gkActMode = 4;
						if( KickParamMv.gkActDmgFlag == true )
						{
							KickParamMv.gkActMode = 3;
							tm = -1.0f;
							dmgFlag = true;
						}
					}
					else if( Param.rarity == gkPlScr.Param.rarity )
					{	// 相手と同じ -> 指定時間一時的にＧＫのＣＰＵ制御を止める
						KickParamMv.gkActMode = 2;
						tm = KickParamMv.gkActTime;
						dmgFlag = false;
					}
					else
					{	// 相手の方が高い -> ＧＫのＣＰＵ制御を止めない
						KickParamMv.gkActMode = 0;
					}
					break;
				case 2:	// 指定時間一時的にＧＫのＣＰＵ制御を止める
					tm = KickParamMv.gkActTime;
					dmgFlag = false;
					break;
				case 3:	// 指定時間立ち絵を無反応にする
				// Modes 3 and 4 set directly keep tm at -1 and dmgFlag false.
				case 4:
					break;
				}
			}
			else
			{	// レア度により発動しない -> モードを切る
				KickParamMv.gkActMode = 0;
			}
			
			
			//------------------------------------------
			// 指定時間ＧＫ無反応設定
			switch( KickParamMv.gkActMode )
			{
			// Only modes 2 and 3 send the no-reaction request; mode 4 is instead acted on in
			// KickPhaseSub_ShotCore.
			case 2:		// 一時止め
			case 3:		// 指定時間無反応
				if( KickParamMv.isTapXY )
				{
					// A tap kick aims the keeper's non-reaction at the tapped point; otherwise a
					// goal point is guessed along the kick.
					emGkNoReactionSet( tm, KickParamMv.tapXYPos, dmgFlag );
				}
				else
				{
					bool		guessFlag = false;
                    // The guess starts at the kicker's XZ position raised to 0.2 and follows the
                    // flattened kick direction, with 60 passed as the last argument.
                    Vector3		gssStPos   = new Vector3( _transform.position.x, 0.2f, _transform.position.z );
					Vector3		gssDirXZNml = new Vector3( KickParamMv.dirXZNml.x, 0.0f, KickParamMv.dirXZNml.z );
					Vector3		gssGoalPos = FieldScr.GetGoalGuessPoint( out guessFlag, PlayerTm, gssStPos, gssDirXZNml, 60.0f );
					emGkNoReactionSet(  tm, gssGoalPos, dmgFlag  );
				}
				break;
			default:	break;
			}
		}
		
		
		//++++++++++++++++++++++++++++++++
		// ボールの挙動に関する制御

		if( KickParamMv.noBallChsTime >= 0.0f && this.Param.rarity >= KickParamMv.noBallChsOwnRare )
		{
			PlMgrScr.SetNoBallCahseTimer( KickParamMv.noBallChsTime );
		}
		
		if( KickParamMv.atrbShoot )
		{
				SetTargetGkShooting( true );
		}

		
		//------------------------------------
		// シュートブロック制御（wait_flag用は後からやる）
		if( GameMgrScr.IsMatchGame() && KickParamMv.setplayType == SET_KICK_TYPE.FREE )
		{
			// The wall belongs to the other team, 1 - PlayerTm; mode 1 makes it jump, 2 keeps it
			// down, and other values leave it as is.
			int				trgtTm = 1 - PlayerTm;
			switch( KickParamMv.fkWallJmpMode )
			{
			case 1:	GameMgrScr.MtcFkWallForceSetJmp( trgtTm, true );	break;
			case 2:	GameMgrScr.MtcFkWallForceSetJmp( trgtTm, false );	break;
			default: break;
			}
		}
	}	

	//----------------------------------------------------
	// フェイントとアクション用セットプレーのボール制御
	//----------------------------------------------------
	private void KickFeintActSklBall( Vector3 dirXZNml, float angX, float force  )
	{
		// Marks the ball as loose, releases any holder, launches it by direction, elevation and
		// force, then records the kicker.
		PlMgrScr.SetBallKickInfoLooseBall( );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		bllScr.ShotByDirParams( dirXZNml, angX, force, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}

	//----------------------------------------------------
	// ゴールキーパーのパンチボールのボール制御
	//----------------------------------------------------
	private void KickGkPunchBall( Vector3 dirXZNml, float angX, float force  )
	{
		// Same launch as the feint helper but without releasing the ball holder first.
		PlMgrScr.SetBallKickInfoLooseBall( );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		bllScr.ShotByDirParams( dirXZNml, angX, force, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}
	
	//----------------------------------------------------
	// ゴールキーパーのパンチボールのボール制御
	//----------------------------------------------------
	private void KickGkGiantPunchBall( Vector3 dirXZNml, float angX, float force  )
	{
		PlMgrScr.SetBallKickInfoLooseBall( );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Identical in body to KickGkPunchBall.
		bllScr.ShotByDirParams( dirXZNml, angX, force, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}
	
	//----------------------------------------------------
	// ボールを横に逃がす（大きくステップイン用）の制御
	//----------------------------------------------------
	public void KickLooseBall( Vector3 dirXZNml  )
	{
		PlMgrScr.SetBallKickInfoLooseBall( );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Fixed launch of elevation 15 and force 2.5 in the given direction.
		bllScr.ShotByDirParams( dirXZNml, 15.0f, 2.5f, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}


	//----------------------------------------------------
	// ボールを遠くにクリアする
	//----------------------------------------------------
	public void KickClearBall( Vector3 dirXZNml  )
	{
		PlMgrScr.SetBallKickInfoLooseBall( );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );
		
		BallScript      bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Fixed launch of elevation 40 and force 7.0, the largest of these helpers.
		bllScr.ShotByDirParams( dirXZNml, 40.0f, 7.0f, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}
	
	//----------------------------------------------------
	// ボールを横に逃がす（ＧＫ立ち絵上）の制御
	//----------------------------------------------------
	public void KickLooseBallGk( Vector3 dirXZNml  )
	{
		PlMgrScr.SetBallKickInfoLooseBall( );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Elevation 15 like KickLooseBall but twice the force, 5.0.
		bllScr.ShotByDirParams( dirXZNml, 15.0f, 5.0f, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}
	
	//----------------------------------------------------
	// ボールを横に逃がす（転がし）の制御
	//----------------------------------------------------
	public void KickRollBallStepIn( Vector3 dirXZNml  )
	{
		PlMgrScr.SetBallKickInfoLooseBall( );
		PlMgrScr.SetBallKeepPlayer( -1, -1, 0.5f, false );
		
		BallScript		bllScr;
		bllScr = PlMgrScr.GetPlBallScr();
		// Elevation 0 and force 2.0.
		bllScr.ShotByDirParams( dirXZNml, 0.0f, 2.0f, false );
		PlMgrScr.SetBallKickTmPl( PlayerTm, PlayerNo );
	}
	
	
	
	//-------------------------------------------------
	// ターゲットがシュートしてるフラグ設定
	//-------------------------------------------------
	private void SetTargetGkShooting( bool isShooting )
	{
		// Only in a match game is the target keeper's flag set, and a missing keeper is ignored.
		if( GameMgrScr.IsMatchGame() )
		{
			PlayerScript	gkPlScr = PlMgrScr.GetPlayerScr( TargetTm, 0 );
			if( gkPlScr != null )
			{
				gkPlScr.GkIsTargetShooting = isShooting;
			}
		}
	}


    bool GetXYTapHit(int teamNo, Vector2 tapRawPos, out Vector3 hitPos)
    {
        bool finded = false;
        hitPos = Vector3.zero;

        // Returns false with a zero hitPos when CheckUIRaycast reports true for the tap, so no
        // world raycast is made.
        if (!PlMgrScr.CheckUIRaycast(tapRawPos, 1))
        {
            Ray ray = Camera.main.ScreenPointToRay(tapRawPos);
            RaycastHit hit = new RaycastHit();

            // Team 0 uses one layer mask and any other team number the other; the ray reaches at
            // most 1000 units.
            int mask = (teamNo == 0) ? 131072 : 262144;
            if (Physics.Raycast(ray, out hit, 1000.0f, mask))
            {
                hitPos = hit.point;
                finded = true;
            }
        }

        return finded;
    }

    bool GetRayFlkVector(PuniStatusData psd, out Vector3 flkVec, Vector2 addScreenPoint)
    {
        bool finded = false;
        flkVec = Vector3.zero;

        // Needs a flick in progress and both the touch start and the last touch position, each
        // shifted by addScreenPoint, to hit mask 256 within 3000 units.
        if (psd.IsFlkOn)
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(psd.FlkTchPos + addScreenPoint);
            if (Physics.Raycast(ray, out hit, 3000.0f, 256))
            {
                Vector3 pointA = new Vector3(hit.point.x, 0, hit.point.z);
                ray = Camera.main.ScreenPointToRay(psd.FlkLstPos + addScreenPoint);
                if (Physics.Raycast(ray, out hit, 3000.0f, 256))
                {
                    Vector3 pointB = new Vector3(hit.point.x, 0, hit.point.z);
                    // Both hits are flattened to y = 0 and the result points from start to last.
                    // Example: (0, 0, 0) to (3, 0, 4) gives (0.6, 0, 0.8); identical points
                    // normalize to zero, so the method returns false.
                    flkVec = (pointB - pointA).normalized;
                    if (flkVec.magnitude != 0)
                    {
                        finded = true;
                    }
                }
            }
        }

        return finded;
    }

    bool GetTapDirXZNmlDst(Vector2 tapRawPos, out Vector3 dirXZNml, out float dst)
    {
        bool finded = false;
        dst = 0;
        dirXZNml = Vector3.zero;

        if (!PlMgrScr.CheckUIRaycast(tapRawPos, 1))
        {
            Ray ray = Camera.main.ScreenPointToRay(tapRawPos);
            RaycastHit hit = new RaycastHit();

            // No UI check passed and a hit on mask 256 within 1000 units are both required.
            if (Physics.Raycast(ray, out hit, 1000.0f, 256))
            {
                Vector3 pw = hit.point;
                pw.y = 0;
                dirXZNml = pw - this.transform.position;
                dst = dirXZNml.magnitude;
                // dst is returned even when the method fails. A tap no farther than TAP_LIM_DST
                // leaves dirXZNml unnormalized and returns false. Example: hit (0, 0, 10) with the
                // player at the origin gives dst 10, which succeeds if TAP_LIM_DST is below 10.
                if (dst > TAP_LIM_DST)
                {
                    dirXZNml.Normalize();
                    finded = true;
                }
            }
        }

        return finded;
    }
}
