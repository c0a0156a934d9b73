/*
 * Resolves two player events: a one-time friend skill that adjusts team-wide rates, and a body hit
 * on this player. DamageCheck handles the hit in steps. It weighs the attacker's power against
 * this player's keep power, builds foul points, and rolls whether the ball is kept, knocked loose
 * or taken. It then applies the knockdowns and ball moves, and finally rolls against the match
 * referee's table for a red, yellow or normal foul, or for advantage. Ball-get events and tech
 * points are recorded only when no foul results. Each counted foul raises the attacker's
 * foulBasePoint, which feeds the foul points of that attacker's later hits.
 */
using UnityEngine;
using Soccer.Common;

//----------------------------------------------------------------------
// プレイヤースクリプト
//----------------------------------------------------------------------
public partial class PlayerScript : MonoBehaviour {

	//----------------------------------------------------------------------
	//	フレンド発動スキルチェック
	//----------------------------------------------------------------------
	public void FriendSkillCheck() {
		// すでに発動している場合は処理を抜ける
		if (friendSkillInvocation) return;

		// キャプテンスキルがないなら処理を抜ける
		if (Param.captainSkill == 0) return;

		// フレンドじゃないなら処理を抜ける
		if (!Param.isHelper) return;
		
		// スキルを取得
		plSkillNo = Param.captainSkill;
		// Only a helper with a nonzero captain skill gets this far. If the skill number has no
		// entry, the method returns without setting friendSkillInvocation, so the lookup is
		// retried on the next call.
		LeaderSkillModel.Param LeaderSkillParam = GameMgrScr.LeaderSkills.GetValueOrNull(plSkillNo);
		if(LeaderSkillParam == null){
			return;
		}

		// 発動条件チェック
		if(skillOnCheck(LeaderSkillParam)) {
			// The flag is set before the team rates are adjusted, so the bonus is applied once.
			// Repeated calls would otherwise keep stacking the multiplications and additions.
			friendSkillInvocation = true;
			
			// チーム全体に影響するフレンドスキルなら値補正
			teamParamSetsub();

		}
	}

	/// <summary>
	/// Maps plSkillNo to one team-indexed rate change. Tension, tech, charge and stamina-sub rates
	/// change by addition; offense, defense, shoot and stamina-limit rates change by
	/// multiplication. For example, skill 20 with teamOfenseRate[0] at 1.0 gives 1.05, and a second
	/// such skill on the same team gives 1.1025. Skills 101 and 102, and any number not listed,
	/// change nothing.
	/// </summary>
	private void teamParamSetsub() {
		switch (plSkillNo) {
			case 0:		case 1:		case 2:		case 3:
			case 4:		case 5:		case 6:		case 7:
			case 8:		case 9:		case 10:	case 11:
			case 12:	case 13:	case 14:	case 15:
			case 16:	case 17:	case 18:
				// Several separate groups give the same +0.01 tension: 0–18, 73–90, 103–124 and
				// 93.
				PlMgrScr.teamTensionRate [PlayerTm] += 0.01f;
				break;
			case 19:	case 20:	case 21:	case 22:
			case 23:	case 24:	case 25:	case 26:
			case 27:	case 28:	case 29:	case 30:
			case 31:	case 32:	case 33:	case 34:
			case 35:	case 36:
			case 125:	case 126:	case 127:	case 128:
			case 129:	case 130:	case 131:	case 132:
			case 133:	case 134:	case 135:	case 136:
			case 137:	case 138:	case 139:	case 140:
			case 141:	case 142:	case 143:	case 144:
			case 145:	case 146:	case 191:	case 194:
				PlMgrScr.teamOfenseRate [PlayerTm] *= 1.05f;
				break;
			case 37:	case 38:	case 39:	case 40:
			case 41:	case 42:	case 43:	case 44:
			case 45:	case 46:	case 47:	case 48:
			case 49:	case 50:	case 51:	case 52:
			case 53:	case 54:
			case 147:	case 148:	case 149:	case 150:
			case 151:	case 152:	case 153:	case 154:
			case 155:	case 156:	case 157:	case 158:
			case 159:	case 160:	case 161:	case 162:
			case 163:	case 164:	case 165:	case 166:
			case 167:	case 168:	case 192:	case 195:
				PlMgrScr.teamTechRate [PlayerTm] += 0.05f;
				break;
			case 55:	case 56:	case 57:	case 58:
			case 59:	case 60:	case 61:	case 62:
			case 63:	case 64:	case 65:	case 66:
			case 67:	case 68:	case 69:	case 70:
			case 71:	case 72:
			case 169:	case 170:	case 171:	case 172:
			case 173:	case 174:	case 175:	case 176:
			case 177:	case 178:	case 179:	case 180:
			case 181:	case 182:	case 183:	case 184:
			case 185:	case 186:	case 187:	case 188:
			case 189:	case 190:	case 193:	case 196:
				PlMgrScr.teamDefenseRate [PlayerTm] *= 1.05f;
				break;
			case 73:	case 74:	case 75:	case 76:
			case 77:	case 78:	case 79:	case 80:
			case 81:	case 82:	case 83:	case 84:
			case 85:	case 86:	case 87:	case 88:
			case 89:	case 90:
			case 103:	case 104:	case 105:	case 106:
			case 107:	case 108:	case 109:	case 110:
			case 111:	case 112:	case 113:	case 114:
			case 115:	case 116:	case 117:	case 118:
			case 119:	case 120:	case 121:	case 122:
			case 123:	case 124:
				PlMgrScr.teamTensionRate [PlayerTm] += 0.01f;
				break;
			case 91:
				PlMgrScr.teamShootRate [PlayerTm] *= 1.05f;
				break;
			case 92:
				PlMgrScr.teamShootRate [PlayerTm] *= 1.1f;
				break;
			case 93:
				PlMgrScr.teamTensionRate [PlayerTm] += 0.01f;
				break;
			case 94:
				// This is the only case that changes the opposing team (TargetTm), lowering its
				// tension instead of raising this team's.
				PlMgrScr.teamTensionRate [TargetTm] -= 0.01f;
				break;
			case 95:
                PlMgrScr.teamStaminaLmtRate[PlayerTm] *= 1.05f;
                break;
			case 96:
                PlMgrScr.teamStaminaLmtRate[PlayerTm] *= 1.1f;
                break;
			case 97:
				PlMgrScr.teamDefenseRate [PlayerTm] *= 1.05f;
				break;
			case 98:
				PlMgrScr.teamDefenseRate [PlayerTm] *= 1.1f;
				break;
			case 99:
				PlMgrScr.teamChargeRate [PlayerTm] += 0.05f;
				break;
			case 100:
				PlMgrScr.teamTensionRate [PlayerTm] += 0.1f;
				break;
			case 101:		case 102:
				break;
			case 197:
				// This is the only case that lowers one of this team's rates.
				PlMgrScr.teamStaminaSubRate [PlayerTm] -= 0.05f;
				break;
		}            
	}
	
	// スキルの発動条件
	public bool skillOnCheck(LeaderSkillModel.Param leaderSkill) {
		// A null record counts as not met. The overload receives the record's condition fields by
		// position, so their order must match its parameter list.
		if (leaderSkill == null) return false;
		return skillOnCheck(
			leaderSkill.PlayerTeamId, leaderSkill.EnemyTeamId, leaderSkill.PlAffiliation, leaderSkill.PointDifference,
			leaderSkill.TimeZone, leaderSkill.FormCenter, leaderSkill.SetPlay, leaderSkill.GameScene, leaderSkill.PlayerSupervisionOrderId,
			leaderSkill.EnemySupervisionOrderId, leaderSkill.BallPossession, leaderSkill.BallHigh, leaderSkill.BallDistOrMore, leaderSkill.BallDistLessThan,
			leaderSkill.BallGridArea, leaderSkill.PositionSetting, leaderSkill.StaminaPercentOrMore, leaderSkill.StaminaPercentLessThan,
			leaderSkill.StaminaOrMore, leaderSkill.StaminaLessThan, leaderSkill.TensionOrMore, leaderSkill.TensionLessThan,
			leaderSkill.PlayerGridArea, leaderSkill.PlayingTime, leaderSkill.TargetType, leaderSkill.TargetFrendly, leaderSkill.TargetDistOrMore, leaderSkill.TargetDistLessThan,
			leaderSkill.TargetAction, leaderSkill.TargetGridArea
		);
	}
	
	//----------------------------------------------------------------------
	//	ダメージ判定
	//----------------------------------------------------------------------
	bool DamageCheck() {
		// Returning false means no body contact was resolved. The caller gets true whenever the
		// hit is processed, foul or not.
		if (GameMgrScr.IsMtcInReplay()) return false;

		// A positive plAdvantageTimer, set to 1.0 by DckAdvantageCheck, blocks new contacts while
		// it runs. Every foul path sets it to -1.
		if (plAdvantageTimer > 0.0f) return false;

		// 体を当たるダメージを受けていない
		if (!IsBGetHitDmg) return false;

		// Attacker and hit direction come from fields filled before this call. If the referee
		// punishment triggers, the method returns true at once, skipping damage, outcome and all
		// event records.
		PlayerScript atckPlScr = BGetAtckPlScr;	// 攻撃プレイヤーのスクリプト
		PL_BGET_ATCK_DIR atckDir = BGetAtckDir;
		
		// 審判の天罰
		if (DckForceBodyHitFoulCheck(atckPlScr)) {
			// 反則
			return true;
		}

		// ダメージ値算出
		float culcedDamage = DckDamageCulc(atckPlScr);

		// 反則発生値
		int foulPts = DckFoulPtsCulc(atckPlScr, atckDir);

		// ダメージタイプ決定
		BGET_DMG_TYPE bgetDmgType = DckCulcDmgTypeByDir(atckPlScr, atckDir, culcedDamage);

		// 技術点処理関係
		BGET_TECH_TYPE techType = BGET_TECH_TYPE.TECH_NONE;					// 技術カウント
		BGET_RESULT_TYPE resultType = BGET_RESULT_TYPE.RESULT_NONE;			// ボールゲット結果
		int plTechPtsIndex = GameMgrScr.GetTechPtsPlIndexNo (atckPlScr.PlayerNo);	// 技術点対象プレイヤー
		
		// Filled as an out value by DckGetButtobiRate in the LOOSE and DEPPRIVE branches. It stays
		// false for KEEP.
		bool isActionSkill = false;		// アクションスキルでの防御かを記録するワーク		
		
		// ダメージタイプ別の処理
		switch (bgetDmgType) {
		// キープの場合
		case BGET_DMG_TYPE.KEEP:
			// ボールに触れない時間を加算
			atckPlScr.cursorNoCheckTime = CURSOR_NO_CHECK_TIME;

			// タックルの場合はシチュエーション発行
			bool isTckCallBack = false;
			// When the ball is kept against a tackle, the attacker is the one knocked back: about
			// 20% BUTTOBI, otherwise YOROMEKI.
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.TACKLE) {
				
				float rnd = Random.Range(0.0f, 1.0f);
				if (rnd < 0.2f) {
	            	atckPlScr.PlToDamage(PL_DMG_TYPE.BUTTOBI);
				} else {
					atckPlScr.PlToDamage(PL_DMG_TYPE.YOROMEKI);
				}
				atckPlScr.AICommanderEnd();  // 指示解除

				// For a tackle, PlBGetAtckFlag is left as it is; it is cleared only for other
				// attack types.
				isTckCallBack = true;
	        }	        

	        if (!isTckCallBack) {
				atckPlScr.PlBGetAtckFlag = false;    // コールバック終了
			}
			// On KEEP the attack icon goes on this player, while DEPPRIVE puts it on the attacker.
			PlMgrScr.NameIconSetAttack(PlayerTm, PlayerNo);	// アタックアイコン
			break;

		// ルーズの場合
		case BGET_DMG_TYPE.LOOSE:
			float diffOnPts = 0.0f;
			
			// タックルの場合はシチュエーション発行
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.TACKLE) {
				// ボールに触れない時間を加算
				atckPlScr.cursorNoCheckTime = CURSOR_NO_CHECK_TIME;

				float rnd = Random.Range(0.0f, 1.0f);
				if (rnd < 0.2f) {
					atckPlScr.PlToDamage(PL_DMG_TYPE.BUTTOBI);
				} else {
					atckPlScr.PlToDamage(PL_DMG_TYPE.YOROMEKI);
				}
				atckPlScr.AICommanderEnd();
			}	        

			// ボールに触れない時間を加算
			cursorNoCheckTime = CURSOR_NO_CHECK_TIME;
			// Adds 0.6 when the attacker's action skill 75–78 is active, which lifts this player's
			// BUTTOBI chance in DckFoulDamageSet. On a tackle, both players get the cursor
			// no-check time in this branch.
			diffOnPts += DckGetButtobiRate(atckPlScr, out isActionSkill);

			// 反則値調整
			foulPts = DckFoulDamageSet(foulPts, diffOnPts, atckPlScr, isActionSkill);

			// チャージの場合(シュートチャージ/クリアチャージ)
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.CLR_SLD) {

				// -60〜+60°の範囲で算出
				Vector3 vClearDir = Quaternion.Euler (
					0,
					Random.Range(-60f, 60f),
					0
				) * atckPlScr.PlChrDirXZNml;
				
				// Both players get a 0.4 collision-off time so the kick direction is not
				// immediately blocked by the collision.
				atckPlScr.CollOffTimeFlag = 0.4f;
				CollOffTimeFlag = 0.4f;
				//※指示削除は上で行ってるので、ここでは消さない

				// GKポジションチェンジアクションフラグを建てる
				PlMgrScr.SetActSklTpClrBall (atckPlScr.GetPlayerTm(), atckPlScr.GetPlayerNo());

				// GKクリアボールにキック命令
				KickClearBall (vClearDir);
			}
			// 通常の処理
			else{
				// Damage at zero or above uses the attacker's facing; negative damage uses this
				// player's own facing. The loose ball is then spread by ±25°.
				Vector3 vRgtCharDir = (culcedDamage < 0.0f) ? PlChrDirXZNml : atckPlScr.PlChrDirXZNml; // キーパーならば自身の向き、選手の場合はタックルの向き
				Vector3 vLooseDir = Quaternion.Euler (
					0,
					Random.Range(-25f, 25f),
					0
				) * vRgtCharDir;
				
				// ルーズ処理
				KickLooseBall(vLooseDir);
			}


			break;

		// ボール獲得の場合
		case BGET_DMG_TYPE.DEPPRIVE:
			float diffOnPts2 = 0.0f;
			// シュートチャージ
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SHT_SLD) {
				// A shot slide takes the ball with no transfer here. The extra 1 makes rate <
				// borderBtb + 1 always true in DckFoulDamageSet, so this player always gets
				// BUTTOBI. Because the bonus is positive, that branch adds no foul point.
				diffOnPts2 += 1;
			}
			else
			{
				// タックル処理
				if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.TACKLE) {
					atckPlScr.PlToTackleBallGet (this);							// タックルを受ける
					atckPlScr.Ph0_Tackle();
					atckPlScr.AICommanderEnd();
				}

				// 一度ボール所持解除してから
				PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
				// ボールをゲット！
				PlMgrScr.SetBallKeepPlayer (atckPlScr.GetPlayerTm(), atckPlScr.GetPlayerNo(), 0.5f, false);
				BallScript bs = PlMgrScr.GetPlBallScr();
				bs.SetBallTrapEffect();

				// Team 0 maps to true for the audience event, and any other team maps to false.
				bool isPlTeam = (PlayerTm == 0) ? true : false;
				// 味方タックル成功観察対象セット
				GameMgrScr.AudienceCtrl_Set(isPlTeam, AudienceControlScript.TRGEVENT.OUR_TACKLE_TAKEBALL, this.gameObject );
			}

			cursorNoCheckTime = CURSOR_NO_CHECK_TIME;
			diffOnPts2 += DckGetButtobiRate(atckPlScr, out isActionSkill);
			foulPts = DckFoulDamageSet(foulPts, diffOnPts2, atckPlScr, isActionSkill);
			PlMgrScr.NameIconSetAttack(atckPlScr.PlayerTm, atckPlScr.PlayerNo);
			break;
		}
		
		// ルーズとボール獲得のときは反則チェックする
		if (bgetDmgType == BGET_DMG_TYPE.LOOSE || bgetDmgType == BGET_DMG_TYPE.DEPPRIVE) {

			// スライディング
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SLIDING ||  atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SHT_SLD ||  atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.CLR_SLD) {
				// Slide-type attacks (SLIDING, SHT_SLD, CLR_SLD) count as sliding. LOOSE gives the
				// plain tech type and DEPPRIVE gives the PFCT type; all other attack types follow
				// the same split as charges.
				resultType = BGET_RESULT_TYPE.RESULT_SLIDING;
				if (bgetDmgType == BGET_DMG_TYPE.LOOSE) {
					techType = BGET_TECH_TYPE.TECH_TKL_GET;
				} else {
					techType = BGET_TECH_TYPE.TECH_TKL_GET_PFCT;
				}
			}
			// ダッシュ体当たり
			else {
				resultType = BGET_RESULT_TYPE.RESULT_CHARGE;
				if (bgetDmgType == BGET_DMG_TYPE.LOOSE) {
					techType = BGET_TECH_TYPE.TECH_CHG_GET;
				} else {
					techType = BGET_TECH_TYPE.TECH_CHG_GET_PFCT;
				}
			}

		}

		// キープの場合はボール所持のまま
		bool isGrey = (bgetDmgType == (int)BGET_DMG_TYPE.KEEP) ? true : false;

		// 反則チェック
		bool foulFlag = DckFoulCheck(atckPlScr, foulPts, isGrey);
		// 反則でない場合は残りの処理
		if (!foulFlag) {
			
			// ボールゲットカウント
			switch (resultType) {
			// Reached only when DckFoulCheck found no foul, including no advantage. KEEP leaves
			// both types at NONE, so only LOOSE and DEPPRIVE are recorded. The isGrey value passed
			// earlier is true only for KEEP, and that is the sole case where advantage can apply.
			case BGET_RESULT_TYPE.RESULT_SLIDING: 			// スライディング
				GameMgrScr.MtcAddEventBallGet(atckPlScr.PlayerTm, atckPlScr.PlayerNo, true);
				break;
			case BGET_RESULT_TYPE.RESULT_CHARGE:			// ダッシュ体当たり
				GameMgrScr.MtcAddEventBallGet(atckPlScr.PlayerTm, atckPlScr.PlayerNo, false);
				break;
			case BGET_RESULT_TYPE.RESULT_NONE:				// 処理しない
				break;
			}
			
			// 技術ポイント
			switch (techType) {
			case BGET_TECH_TYPE.TECH_TKL_GET:				// スライディング-ボール獲得
				GameMgrScr.AddEventTechPts(atckPlScr.PlayerTm, PLPTS.PTS_TKL_GET, 1, plTechPtsIndex);
				break;
			case BGET_TECH_TYPE.TECH_TKL_GET_PFCT:			// スライディング-ボール獲得(完璧)
				GameMgrScr.AddEventTechPts(atckPlScr.PlayerTm, PLPTS.PTS_TKL_GET_PFCT, 1, plTechPtsIndex);
				break;
			case BGET_TECH_TYPE.TECH_CHG_GET:				// ダッシュ体当たり-ボール獲得
				GameMgrScr.AddEventTechPts(atckPlScr.PlayerTm, PLPTS.PTS_CHG_GET, 1, plTechPtsIndex);
				break;
			case BGET_TECH_TYPE.TECH_CHG_GET_PFCT:			// ダッシュ体当たり-ボール獲得(完璧)
				GameMgrScr.AddEventTechPts(atckPlScr.PlayerTm, PLPTS.PTS_CHG_GET_PFCT, 1, plTechPtsIndex);
				break;
			case BGET_TECH_TYPE.TECH_NONE:					// 処理しない
				break;
			}
			if (techType != (int)BGET_TECH_TYPE.TECH_NONE) {
				// ゲーム勝負画面で技術点をカウント時、成功記録
				if (GameMgrScr.IsMatchGame()) {
					// Tackle successes are tallied per attacker team, only in match games and only
					// when a tech type was set.
					GameMgrScr.MtcStatsTkl[atckPlScr.PlayerTm] += 1;
				}
			}
		}

		// 体のぶつかり発生
		return true;
	}
	
	//----------------------------------------------------------------------
	//	ダメージ反則値セット
	//----------------------------------------------------------------------
	int DckFoulDamageSet(int foulPts, float actSklTklUp, PlayerScript atckPlScr, bool isActionSkill) {
		// Picks this player's reaction and returns adjusted foul points. borderBtb depends on
		// foulPts: 0–3 gives 2%, 4–7 give 3–6%, and anything else (negative or 8+) gives 20%. For
		// example, with foulPts 5 and no bonus, rate 0.03 is below 0.04, so the result is BUTTOBI
		// and 6. Rate 0.5 gives SORIKAERI and 6. Rate 0.8 gives YOROMEKI and 6.
		float borderBtb = 0.0f;				// 1段階目の境界線(ばたつき)
		float borderMax = 0.0f;				// 2段階最後の境界線(よろめき)
		float rate = Random.Range (0.0f, 1.0f);
		int foulPtsCulc = foulPts;
		
		switch (foulPts) {
		case 0:case 1: case 2: case 3:
			borderBtb = 0.02f; 			//　2% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		case 4:
			borderBtb = 0.03f; 			//　3% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		case 5:
			borderBtb = 0.04f; 			//　4% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		case 6:
			borderBtb = 0.05f; 			//　5% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		case 7:
			borderBtb = 0.06f; 			//　6% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		default:
			borderBtb = 0.2f; 			//　20% ばたつき
			borderMax = 0.7f;			//　70% よろめき配分
			break;
		}
		
		//　ばたつき発生
		if (rate < borderBtb + actSklTklUp) {
			// With a positive bonus, BUTTOBI keeps the incoming foul points unchanged. Both
			// attack-type branches add the same single point.
			if (actSklTklUp <= 0.0f) {
				// タックルダメージの場合は1ピッチ加算
				if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.TACKLE) {
					foulPtsCulc +=1;
				}
				else
				{
					foulPtsCulc +=1;
				}
				// ActionSkillのときは反則値UP
				if (isActionSkill) { foulPtsCulc = (int)(foulPtsCulc * 1.5); }
			}

			PlToDamage (PL_DMG_TYPE.BUTTOBI);
		}
		//　よろめき発生
		else {
			// Every non-BUTTOBI outcome adds one foul point. borderMax splits the range below 0.7
			// for SORIKAERI from 0.7 and above for YOROMEKI.
			foulPtsCulc +=1;
			// よろめきとそりかえりの選出
			if (rate < borderMax) {
				PlToDamage (PL_DMG_TYPE.SORIKAERI);
			} else {
				PlToDamage (PL_DMG_TYPE.YOROMEKI);
			}
		}

		// ダメージ被害者側の指示解除
		AICommanderEnd();
		
		return (foulPtsCulc);
    }
	
	//----------------------------------------------------------------------
	//	ダメージ反則UP値チェック
	//----------------------------------------------------------------------
	float DckGetButtobiRate(PlayerScript atckPlScr, out bool isActionSkill) {
		// 反則UP値
		float actSklTklUp = 0.0f;
		// Both outputs are set together: isActionSkill is true exactly when the bonus is 0.6, and
		// otherwise both stay at false and 0.
		isActionSkill = false;

		// アクションスキル発生時
		if (atckPlScr.actionSkillStartFlag &&
		    (atckPlScr.Param.actionSkill >= 75 && atckPlScr.Param.actionSkill <= 78)) {	// アクションスキル発動 チャージ反則ばたつき -75..78		
			// The active skill number is checked against 75 to 78, inclusive at both ends.
			isActionSkill = true;
			actSklTklUp = 0.6f; // 60%
		}

		return actSklTklUp;
	}
	
	//----------------------------------------------------------------------
	//	ダメージ反則値計算
	//----------------------------------------------------------------------
	PlayerScript.BGET_DMG_TYPE DckCulcDmgTypeByDir (PlayerScript atckPlScr, PL_BGET_ATCK_DIR atckDir, float culcedDamage) {

		// ダメージタイプ初期化
		BGET_DMG_TYPE bgetDmgType = BGET_DMG_TYPE.DEPPRIVE;

		// 所持中以外は獲得にして処理を抜ける
		if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.CLR_SLD) {
			// Clear slides always give LOOSE and shot slides always give DEPPRIVE, with no random
			// roll. Other attacks roll against a per-direction table, and an unknown direction
			// uses the front table.
			bgetDmgType = BGET_DMG_TYPE.LOOSE; // ルーズ
		} else if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SHT_SLD) {
			bgetDmgType = BGET_DMG_TYPE.DEPPRIVE; // 獲得
		} else {
			// 方向別のデータを取ってくる
			float rnd = Random.Range(0.0f, 1.0f);
			// Each table holds cumulative thresholds: entries 0 and 1 for positive damage, entries
			// 2 and 3 otherwise. With thresholds 0.3 and 0.7, rnd 0.2 gives DEPPRIVE, 0.5 gives
			// LOOSE and 0.9 gives KEEP.
			float[] rateTbl;
			switch (atckDir) {
			case PL_BGET_ATCK_DIR.DIR_FRONT:	// 正面方向
				rateTbl = frontRateTbl; break;
			case PL_BGET_ATCK_DIR.DIR_LR:		// 左右
				rateTbl = lrRateTbl; break;
			case PL_BGET_ATCK_DIR.DIR_BACK:		// 背面
				rateTbl = backRateTbl; break;
			default:
				rateTbl = frontRateTbl; break;
			}

			// ダメージ値プラス
			if (culcedDamage > 0.0f) {
				if (rnd < rateTbl[0]) {
					bgetDmgType = BGET_DMG_TYPE.DEPPRIVE; // 獲得
				} else if (rnd < rateTbl[1]) {
					bgetDmgType = BGET_DMG_TYPE.LOOSE; // ルーズ
				} else {
					bgetDmgType = BGET_DMG_TYPE.KEEP; // キープ
				}
			}
			// ダメージ値マイナス
			else {
				if (rnd < rateTbl[2]) {
					bgetDmgType = BGET_DMG_TYPE.DEPPRIVE; // 獲得
				} else if (rnd < rateTbl[3]) {
					bgetDmgType = BGET_DMG_TYPE.LOOSE; // ルーズ
				} else {
					bgetDmgType = BGET_DMG_TYPE.KEEP; // キープ
				}
			}
		}

		return (bgetDmgType);
	}

	//----------------------------------------------------------------------
	//	ダメージ時の反則チェック
	//----------------------------------------------------------------------
	bool DckFoulCheck(PlayerScript atckPlScr, int foulPts, bool isBallKeep) {
		// 反則判定フラグ
		bool foulFlag = false;
		// Outside a match game this always reports no foul. tblKeyNum is drawn from 0 to 99, since
		// the integer Random.Range excludes its upper bound.
		if (!GameMgrScr.IsMatchGame()) return false;

		// 反則振分を形成
		// 3, not, yellow, red
		int[] chkPer = new int[4];
		// テーブル振分チェック数値を作る
		int tblKeyNum = Random.Range(0, 100);

		// 選出された審判パラメータを取得する
		Soccer.Common.RefereeModel.Param RefereeParam = GameMgrScr.GameMatchModel.match.referee;
		// Foul points are clamped to 0–19, selecting one of 20 four-entry rows in FoulPointArray.
		// When the no-foul skill or foul-disable applies, row 0 is still rolled instead of
		// skipping the roll.
		if (RefereeParam == null) return false;

		// 反則値がテーブルを超えていた場合は最高値を代入
		if (foulPts > 19) foulPts = 19;
		// 反則値が0以下だったら0を代入
		if (foulPts < 0) foulPts = 0;
		// 反則なし時に反則値を0に
		if (actionSkillNoFoul || !PlMgrScr.IsFoulEnable()) {
			foulPts = 0;
		}

		// Builds cumulative bands from the row: [3] is the red share, [2] adds yellow, and [1]
		// adds normal. For example, with red 2, yellow 5 and normal 10, rolls 0–1 give red, 2–6
		// yellow, 7–16 normal, and 17 or more no foul.
		chkPer [3] = RefereeParam.FoulPointArray[foulPts * 4 + 3];
		chkPer [2] = chkPer [3] + RefereeParam.FoulPointArray[foulPts * 4 + 2];
		chkPer [1] = chkPer [2] + RefereeParam.FoulPointArray[foulPts * 4 + 1];
		chkPer [0] = chkPer [1] + RefereeParam.FoulPointArray[foulPts * 4];

		// The clamped value is stored on both players for debugging, before any band is chosen.
		DebugFoulPTS = foulPts;
		atckPlScr.DebugFoulPTS = foulPts;
		
		// 反則なし時のアドバンテージチェック有無
		bool fntChk = false;
		
		// カード配色を上から振分チェック
		if (chkPer [3] > tblKeyNum) {
			// アドバンテージチェック
			foulFlag = DckAdvantageCheck (atckPlScr, isBallKeep);

			// アドバンテージでなければ退場の反則処理へ
			if (!foulFlag) {
				foulFlag = RedCardFoul(atckPlScr, isBallKeep);
			}
			
		} else if (chkPer [2] > tblKeyNum) {
			// アドバンテージチェック
			foulFlag = DckAdvantageCheck(atckPlScr, isBallKeep);
			
			// アドバンテージでなければ警告反則処理へ
			if (!foulFlag) {
				foulFlag = YellowCardFoul(atckPlScr, isBallKeep);
			}

		} else if (chkPer [1] > tblKeyNum) {
			// アドバンテージチェック
			foulFlag = DckAdvantageCheck (atckPlScr, isBallKeep);
			// フラグが立たなかった時
			if (!foulFlag) {
				// Advantage in the normal band sets fntChk, so it does not add to the attacker's
				// foul count. Advantage in the red or yellow band still counts.
				foulFlag = NormalFoul(atckPlScr, isBallKeep);	// 通常反則処理へ
			} else {
				// 出来事カウントしないフラグを立てる
				fntChk = true;
			}
		}

		// 反則したとわかったら反則回数をカウント
		if (foulFlag){
			// foulFlag is also true for advantage, so counting follows any true result.
			DckFoulCountSub (atckPlScr, fntChk);
		}
		
		return foulFlag;
    }

	//----------------------------------------------------------------------
	//	ダメージ時の反則値加算
	//----------------------------------------------------------------------
	public void DckFoulCountSub(PlayerScript atckPlScr, bool noCount) {
		// 反則回数加算(カウントするかどうか)
		if (!noCount) {
			// The attacker's foulBasePoint grows by 1, 1 and then 3, reaching 1, 2 and 5 after the
			// first three counted fouls. From the fourth foul on it stays the same. DckFoulPtsCulc
			// adds it to every later hit by that attacker.
			atckPlScr.foulCount += 1;
			switch (atckPlScr.foulCount) {
			case 1: atckPlScr.foulBasePoint += 1; break;
			case 2: atckPlScr.foulBasePoint += 1; break;
			case 3: atckPlScr.foulBasePoint += 3; break;
			}
		}
	}
	
	//----------------------------------------------------------------------
	//	退場反則チェック
	//----------------------------------------------------------------------
	bool RedCardFoul(PlayerScript atckPlScr, bool isBallKeep) {
		// The sending-off is applied only if MtcSetOutPlay_Foul accepts it. The second argument is
		// 0 or 1 from the integer range. On success this player is knocked down, both attack icons
		// are turned off, and a kept ball is released.
		bool isFoulFlag = false;
		
		if (GameMgrScr.MtcSetOutPlay_Foul(3, Random.Range(0, 2), TargetTm, atckPlScr.PlayerNo, atckPlScr._transform.position)) {
			// -1 ends any advantage window, so the next contact is resolved normally.
			plAdvantageTimer = -1;

			// 自身がヨロめきチャレンジ
			PlToDamage (PL_DMG_TYPE.L_BUTTOBI);
			
			// アタックアイコン
			PlMgrScr.NameIconAttackOff(atckPlScr.PlayerTm, atckPlScr.PlayerNo);
			PlMgrScr.NameIconAttackOff(PlayerTm, PlayerNo);
			
			// ファウル処理
			if (isBallKeep){
				// ボール転がし
				PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
				
				// A player whose ball is released also gets the 0.4 collision-off time.
				CollOffTimeFlag = 0.4f;
			}
			isFoulFlag = true;
			
		}
		
		return isFoulFlag;
	}
	
	//----------------------------------------------------------------------
	//	警告反則チェック
	//----------------------------------------------------------------------
	bool YellowCardFoul(PlayerScript atckPlScr, bool isBallKeep) {
		// A first caution sets the attacker's yellowCardFlag. An attacker already cautioned goes
		// through the same call and effects as RedCardFoul, but that path does not set the flag
		// again.
		bool isFoulFlag = false;
		
		// 非警告者
		if (!atckPlScr.yellowCardFlag) {

			// 警告
			if (GameMgrScr.MtcSetOutPlay_Foul(2, Random.Range(0, 2), TargetTm, atckPlScr.PlayerNo, atckPlScr._transform.position)) { 

				atckPlScr.yellowCardFlag = true;
				plAdvantageTimer = -1;
				PlToDamage (PL_DMG_TYPE.L_BUTTOBI);
				
				// アタックアイコン
				PlMgrScr.NameIconAttackOff(atckPlScr.PlayerTm, atckPlScr.PlayerNo);
				PlMgrScr.NameIconAttackOff(PlayerTm, PlayerNo);
				
				// ファウル処理
				if (isBallKeep){
					// ボール転がし
					PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
					
					CollOffTimeFlag = 0.4f;
				}
				isFoulFlag = true;
			}

		}
		// 警告者
		else {
			// イエローフラグが立ってたら退場
			if (GameMgrScr.MtcSetOutPlay_Foul(3, Random.Range(0, 2), TargetTm, atckPlScr.PlayerNo, atckPlScr._transform.position)) { 
				
				plAdvantageTimer = -1;
				// 自身がヨロめきチャレンジ
				PlToDamage (PL_DMG_TYPE.L_BUTTOBI);
				
				// アタックアイコン
				PlMgrScr.NameIconAttackOff(atckPlScr.PlayerTm, atckPlScr.PlayerNo);
				PlMgrScr.NameIconAttackOff(PlayerTm, PlayerNo);
				
				// ファウル処理
				if (isBallKeep){
					// ボール転がし
					PlMgrScr.SetBallKeepPlayer(-1, -1, 0.5f, false);
					CollOffTimeFlag = 0.4f;
				}
				isFoulFlag = true;
			}
		}

		return isFoulFlag;
	}
	
	//----------------------------------------------------------------------
	//	反則直接フリーキックチェック
	//----------------------------------------------------------------------
	bool NormalFoul(PlayerScript atckPlScr, bool isBallKeep) {
		// Unlike the card paths, this one neither knocks this player down nor releases a kept
		// ball. It only sets up the foul, ends advantage and clears the icons.
		bool isFoulFlag = false;
		
		// 反則セット
		if(GameMgrScr.MtcSetOutPlay_Foul(0, 0, TargetTm, atckPlScr.PlayerNo, atckPlScr._transform.position)){
			plAdvantageTimer = -1;
			
			// アクションアイコンオフ
			PlMgrScr.NameIconAttackOff(atckPlScr.PlayerTm, atckPlScr.PlayerNo);
			PlMgrScr.NameIconAttackOff(PlayerTm, PlayerNo);
			
			isFoulFlag = true;
		}
		
		return isFoulFlag;
	}
	
	//----------------------------------------------------------------------
	// 反則時のアドバンテージチェック
	//----------------------------------------------------------------------
	bool DckAdvantageCheck(PlayerScript atckPlScr, bool isBallKeep) {
		// Advantage needs the ball still kept (the KEEP outcome) and a slide-type attack. It
		// starts a 1.0 advantage timer, which makes DamageCheck ignore contacts while positive,
		// and records an advantage tech point for the attacker's team. The index comes from this
		// player's number.
		bool foulFlag = false;

		if (isBallKeep) {
			if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SLIDING ||
				atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.SHT_SLD ||
				atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.CLR_SLD) {

				plAdvantageTimer = 1.0f;

				// レポートデータ更新
				int plTechPtsIndex = GameMgrScr.GetTechPtsPlIndexNo (PlayerNo);
				GameMgrScr.AddEventTechPts (atckPlScr.PlayerTm, PLPTS.PTS_FOUL_ADVANTAGE, 1, plTechPtsIndex);

				foulFlag = true;
			}
		}

		return foulFlag;
	}

	//----------------------------------------------------------------------
	//	ダメージ反則値算出
	//----------------------------------------------------------------------
	int DckFoulPtsCulc(PlayerScript atckPlScr, PL_BGET_ATCK_DIR atckDir) {
		// 反則値初期化
		int atckPlFoul = (PlayerNo == 0) ? 3 : 0;

		// 反則値変更タイマの値で基礎値加算
		if (foulPointUpTimer > 0.0f) {
			// Sums the foul points. The base is 3 for player number 0 and 0 otherwise, plus active
			// timer bonuses, the attacker's foulBasePoint, the attacker's tackleFoulRate and one
			// direction-table entry chosen by attack type. For example, player 0 holding the ball
			// by hand, hit by a sliding attacker with base 2 and rate 1, gets 3 + 2 + 1 +
			// tblFoul[0] + tblFoul[2].
			atckPlFoul += foulPointUpPoint;
		}
		if (foulPointUpActTimer > 0.0f) {
			atckPlFoul += foulPointUpActPoint;
		}

		// 反則回数での加算
		atckPlFoul += atckPlScr.foulBasePoint;
		
		// 追加反則値
		atckPlFoul += atckPlScr.Param.tackleFoulRate;
		
		// 方向とタックル種類
		int[] tblFoul;
		// An unknown direction uses the front table, the same as DIR_FRONT.
		switch (atckDir) {
		case PL_BGET_ATCK_DIR.DIR_FRONT:	// 正面方向
		default:
			tblFoul = frontFoulPointTbl; break;
		case PL_BGET_ATCK_DIR.DIR_LR:		// 左右
			tblFoul = lrFoulPointTbl; break;
		case PL_BGET_ATCK_DIR.DIR_BACK:		// 背面
			tblFoul = backFoulPointTbl; break;
		}

		// キーパーボールを持ってる場合は反則値加算
		if (PlayerNo == 0 && GKHandBall)	{ atckPlFoul += tblFoul [0]; }

		// 当たり方(シュートチャージ/スライディング/それ以外)
		switch (atckPlScr.PlBGetAtckType) {
		case PL_BGET_ATCK_TYPE.SHT_SLD:		// シュートチャージ
			atckPlFoul += tblFoul [1];
			break;
		case PL_BGET_ATCK_TYPE.SLIDING:		// スライディング
		case PL_BGET_ATCK_TYPE.CLR_SLD:		// クリアスライディング
			atckPlFoul += tblFoul [2];
			break;
		case PL_BGET_ATCK_TYPE.TACKLE:		// タックル
		case PL_BGET_ATCK_TYPE.CONTACT_TACKLE:	// 体当たり
		default:
			atckPlFoul += tblFoul [3];
			break;
		}

		return (atckPlFoul);
    }

	//----------------------------------------------------------------------
	//	ダメージ値算出
	//----------------------------------------------------------------------
	float DckDamageCulc(PlayerScript atckPlScr) {
		// Damage is this player's keep power times its stamina rate, minus the attacker's power
		// times the attacker's rate. For example, 10 × 0.9 − 8 × 1.0 = 1, which is positive and
		// selects the first table pair in DckCulcDmgTypeByDir.
		float getPow = GetBallKeepPower();	// ボールキープ強さを取得
		float chgPow = atckPlScr.GetPowerChargePower();	// 体当たりの強さを取得
		float atkPow = atckPlScr.GetTacklePower();		// タックルの強さを取得
		
		float getTotal = getPow * CalcFightStaminaRate(atckPlScr, true, false);		// ボールキープ強さ修正強さ
		
		float atkTotal = 0.0f;
		float dmRate = atckPlScr.CalcFightStaminaRate(this, false, true);
		// 当たる側の状態異常を攻撃に適応
		if (atckPlScr.GetPhase() == PlMovePhase.PLM_TACKLE) {
			// Charge power is used when the attacker is in the tackle phase or making a contact
			// tackle. Otherwise tackle power is used.
			atkTotal = chgPow * dmRate;
		}
		else if (atckPlScr.PlBGetAtckType == PL_BGET_ATCK_TYPE.CONTACT_TACKLE) {
			atkTotal = chgPow * dmRate;
		}else{
			atkTotal = atkPow * dmRate;
		}
		
		// ダメージ値算出(ダメージ判定を反対方向にしたら正の値で)
		return getTotal - atkTotal;
	}
	
	//----------------------------------------------------------------------
	//	審判の神の天罰チェック
	//----------------------------------------------------------------------
	bool DckForceBodyHitFoulCheck( PlayerScript atckPlScr ) {
		// Applies only in a non-tutorial match, for team 0, with gridPos.z at 1, punishment count
		// left and the referee timer below zero. A roll of 0.25 or less fouls the attacker's team.
		// On success the count drops, this player is knocked down and the ball is sent loose
		// within ±60° of this player's facing.
		bool foulFlag = false;
		
		// 条件を満たしていれば25%で反則
		if (GameMgrScr.IsMatchGame() && !GameMgrScr.IsMtcTutoMatch() && PlayerTm == 0) {
			if (gridPos.z == 1 &&
			    PlMgrScr.GetRefereeOfGodCount() > 0 &&
			    PlMgrScr.GetRefereeOfGodTime() < 0.0f) {
				// The timer is restarted after every eligible check, hit or miss, so the next
				// attempt waits until it falls below zero again.
				if(Random.Range(0f, 1f) <= 0.25f) {
					int atckPlayerTm = atckPlScr.PlayerTm;
					int atckPlayerNo = atckPlScr.PlayerNo;
					            
					Vector3 fpos = atckPlScr._transform.position;	// 反則ポジション
					
		    		bool isFoul = GameMgrScr.MtcSetOutPlay_Foul(
		    			0, 0, atckPlayerTm, atckPlayerNo, fpos
		    		);

					if (isFoul) {
						PlMgrScr.SetRefereeOfGodCountDown();

						plAdvantageTimer = -1;
						PlToDamage(PL_DMG_TYPE.L_BUTTOBI);
						
						// -60〜+60°の範囲で算出
						Vector3 vClearDir = Quaternion.Euler (
							0,
							Random.Range(-60f, 60f),
							0
						) * PlChrDirXZNml;

						// ルーズ処理
						KickLooseBall(vClearDir);

						foulFlag = true;
					}
				}

				// 1秒ほど猶予を作る
				PlMgrScr.SetRefereeOfGodTimer();
			}
		}
		
		return foulFlag;
	}
}
