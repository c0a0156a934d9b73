/*
 * Derives a soccer player's in-match ability values from the base stats in Param, and holds the
 * player's positional category, tension, offside, ball-keep and dogfight helpers. Each Get method
 * returns the raw Param value when PlMgrScr.IsParamEnable() is false. Otherwise it combines the
 * passive add/mul fields, the team rate arrays indexed by PlayerTm, totalTension() and
 * action-skill multipliers; passiveAllRounder drops the tension and skill factors.
 * UpdatePassiveParamBufData clears the passive fields and rebuilds them from the buff table on
 * every call, so the getters only reflect buffs whose time is still positive. ClearPassiveParam
 * must load baseField before any ADD buff is applied.
 */
using UnityEngine;
using Soccer;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// 方向行制化（xz平面２D）
	/// </summary>
	Vector3 LimDirXzNml(Vector3 axVec, float mAng, float pAng, Vector3 dirXZNml)
	{
		// The angle from axVec to dirXZNml is converted from radians to degrees, and its sign
		// picks which limit is used. Example: with mAng -30 and pAng 30, an angle of 45 fails the
		// range test and is not negative, so axVec rotated 30 degrees about Y is returned.
		float ang  = MathTool.Get2DirAngleXZ(Vector3.zero, dirXZNml, axVec) * Mathf.Rad2Deg;
		Vector3 rtnVec = Vector3.zero;
		// The bounds are exclusive, so an angle exactly at a limit is clamped, which gives the
		// same direction.
		if (mAng < ang && ang < pAng) {
			rtnVec = dirXZNml;
		} else if( ang < 0.0f) {
			rtnVec = Quaternion.Euler(0.0f, mAng,0.0f) * axVec;
		} else {
			rtnVec = Quaternion.Euler(0.0f, pAng,0.0f) * axVec;
		}
		return rtnVec;
	}

	/// <summary>
	/// 方向行制化SIM　（xz平面２D）
	/// </summary>
	bool LimDirXzNmlCheck(Vector3 axVec, float mAng, float pAng, Vector3 dirXZNml)
	{
		bool ret = false;
		// Runs the same range test as LimDirXzNml without clamping, so it returns true only when
		// the direction lies strictly inside (mAng, pAng).
		float ang  = MathTool.Get2DirAngleXZ(Vector3.zero, dirXZNml, axVec) * Mathf.Rad2Deg;
		if (mAng < ang && ang < pAng) {
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// 座標が直方体判定内にあるか、2D平面（水平）で判定
	/// </summary>
	bool IsInRotYRect(Vector3 pos, Vector3 dirXZNml, float sx, float sz)
	{
		bool ret = false;
		// Offset from this player to pos, flattened to the horizontal plane.
		Vector3 vec = new Vector3(pos.x - _transform.position.x, 0.0f, pos.z - _transform.position.z);

		// Vector3.Angle is unsigned (0 to 180), so the sign of dirXZNml.x turns it into a signed
		// yaw about Y. Mathf.Sign returns 1 for zero, so a direction straight back gives +180.
		float ang = Vector3.Angle(VECTOR3_FORWARD, dirXZNml) * Mathf.Sign(dirXZNml.x);
		Quaternion qtn = Quaternion.Euler(0.0f, ang, 0.0f);
		// Rotating by the inverse yaw moves the offset into the rectangle's own axes, so the test
		// below is axis-aligned.
		vec = Quaternion.Inverse(qtn) * vec;

		// sx and sz act as half-extents with strict bounds. Example: sx 1 and sz 2 with a local
		// offset of (0.5, 0, 1.9) is inside.
		if (Mathf.Abs(vec.x) < sx && Mathf.Abs(vec.z) < sz) {
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// The category must be computed first, because goodAreaUpCorrection reads PlayerCt through
	/// isGoodAreaPosition.
	/// </summary>
	public void categoryPositionSet()
	{
		myCategoryCalc();
		goodAreaUpCorrection();
	}

	void myCategoryCalc()
	{
		int cellNo = 0;

		// A keeper skips the grid and goes straight to cell 12.
		if (IsKeeper) {
			cellNo = 12;
		} else {
			int x = 0;
			int z = 0;
					
			Vector3 formSetteingPos 
				= Singleton<FormManager>.I.GetFormSetteingPos( PlayerTm, PlayerNo );
					
			// For the team other than 0, the formation position is mirrored on both axes, so both
			// teams are classified with the same orientation.
			float xx = formSetteingPos.x * ( PlayerTm == 0 ? 1 : -1 );
			float zz = formSetteingPos.z * ( PlayerTm == 0 ? 1 : -1 );
									
			// x is 0 at or below -ptcGOOD_AREA_X_LINE, 1 strictly inside the band, and 2 at or
			// above the line.
			if (-Singleton<FieldScript>.I.ptcGOOD_AREA_X_LINE < xx 
				&& xx < Singleton<FieldScript>.I.ptcGOOD_AREA_X_LINE) {
				x = 1;
			} else if (Singleton<FieldScript>.I.ptcGOOD_AREA_X_LINE <= xx) {
				x = 2;
			}
			
			
			// z is 0 at or below -ptcGOOD_AREA_Z_LINE, 1 in (-line, 0], 2 in (0, line] and 3
			// beyond the line.
			if (-Singleton<FieldScript>.I.ptcGOOD_AREA_Z_LINE < zz && zz <= 0) {
				z = 1;
			} else if (0 < zz && zz <= Singleton<FieldScript>.I.ptcGOOD_AREA_Z_LINE) {
				z = 2;
			} else if (Singleton<FieldScript>.I.ptcGOOD_AREA_Z_LINE < zz) {
				z = 3;
			}
			
			// This gives cells 0 to 11 in rows of three. Example: z 2 and x 1 give cell 7, which
			// maps to OMF below.
			cellNo = z * 3 + x;
		}

		switch( cellNo ) {
		case 0: PlayerCt = CATEGORY.LB; break;
		case 1: PlayerCt = CATEGORY.CB; break;
		case 2: PlayerCt = CATEGORY.RB; break;
		case 3: PlayerCt = CATEGORY.LWB; break;
		case 4: PlayerCt = CATEGORY.DMF; break;
		case 5: PlayerCt = CATEGORY.RWB; break;
		case 6: PlayerCt = CATEGORY.LMF; break;
		case 7: PlayerCt = CATEGORY.OMF; break;
		case 8: PlayerCt = CATEGORY.RMF; break;
		case 9: PlayerCt = CATEGORY.LW; break;
		case 10: PlayerCt = CATEGORY.CF; break;
		case 11: PlayerCt = CATEGORY.RW; break;
		case 12: PlayerCt = CATEGORY.GK; break;
		}
	}
	
	/// <summary>
	/// テンショングッドエリア・アップ補正
	/// </summary>
	public void goodAreaUpCorrection()
	{
		// Each call adds 0.01 with no upper limit, so repeated calls accumulate.
		if( isGoodAreaPosition() ) tension += 0.01f;
	}
	
	/// <summary>
	/// テンショングッドエリア・ダウン補正（ドリブル使用時はこっち）
	/// </summary>
	public void goodAreaDownCorrection()
	{
		// Mirrors goodAreaUpCorrection, subtracting 0.01 per call with no lower limit.
		if( isGoodAreaPosition() ) tension -= 0.01f;
	}
	
	bool isGoodAreaPosition()
	{
		bool tension_dwn_flg = false;
					
		// Splits Param.goodArea into its 13 lowest bits, with bits[0] the least significant.
		// Example: goodArea 5 sets bits[0] and bits[2], which flag LW and RW.
		int[] bits = new int[13];
		int val = Param.goodArea;	
		
		for ( int i = 0; i < bits.Length; i++ ) {
			bits[i]  = val % 2;
			val /= 2;
		}
		
		// The bit order runs from LW at bit 0 to GK at bit 12, which is not the cellNo order used
		// in myCategoryCalc.
		switch( PlayerCt ) {
		case CATEGORY.LW :  if( bits[0] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.CF :  if( bits[1] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.RW :  if( bits[2] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.LMF :  if( bits[3] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.OMF :  if( bits[4] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.RMF :  if( bits[5] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.LWB :  if( bits[6] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.DMF :  if( bits[7] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.RWB :  if( bits[8] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.LB :  if( bits[9] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.CB :  if( bits[10] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.RB :  if( bits[11] != 0 ) tension_dwn_flg = true; break;
		case CATEGORY.GK :  if( bits[12] != 0 ) tension_dwn_flg = true; break;
		}
		
		return tension_dwn_flg;
	}

	/// <summary>
	/// 全てのテンションの加算を行う
	/// ・テンションパラメタ
	/// ・テンションの変動
	/// ・スキルで得たテンション
	/// ・スキルで得たテンション倍率 
	/// </summary>
	float totalTension()
	{
		float effectTension;
		effectTension = tension;
		// Team and passive tension are added to the player's own tension. Example: tension 0.5,
		// team rate 1.0, add 0.1 and mul 1.2 give 0.5 + 1.32 = 1.82.
		effectTension += (PlMgrScr.teamTensionRate[PlayerTm] + passiveTensionAdd) * passiveTensionMul;
		return effectTension;
	}

	public float GetDribbleSpeed()
	{
		// With parameters disabled, the raw stat is returned with no team, passive or tension
		// scaling; the other getters follow the same pattern.
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.dribbleMaxSpeed;
		} else {
			//　（パッシブドリブル最大速度＋ドリブル最大速度値）×（チーム能力×ステータス×スキル×テンション×ランアップ×状態による速度の増加値）
			if (!passiveAllRounder) {
				return (Param.dribbleMaxSpeed +passiveDribbleMaxSpeedAdd) * (
					PlMgrScr.teamOfenseRate[PlayerTm] 
						* PlMgrScr.teamSpeedRate[PlayerTm] 
						* passiveDribbleMaxSpeedMul * totalTension() * runUpRate);
			} else {
				// The all-rounder branch keeps the team and passive factors but leaves out
				// totalTension.
				return (Param.dribbleMaxSpeed +passiveDribbleMaxSpeedAdd) * (
					PlMgrScr.teamOfenseRate[PlayerTm] 
						* PlMgrScr.teamSpeedRate[PlayerTm] 
						* passiveDribbleMaxSpeedMul
						* runUpRate);
			}
		}
	}

	/// <summary>
	/// タックル威力
	/// DS 勝敗
	/// </summary>
	public float GetTacklePower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.tacklePower;
		} else {
			//　　（パッシブ守備力＋タックル力値）×（チーム能力×ステータス×スキル（チャージパワー）×状態による速度の増加値）
			if (!passiveAllRounder) {
				// Besides team defense and charge rates, the tackle value is scaled by tension and
				// actionSkillTacklePower; the all-rounder branch leaves out both.
				return (Param.tacklePower+passiveDefenseAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* PlMgrScr.teamChargeRate[PlayerTm] 
						* totalTension()
						* actionSkillTacklePower);
			} else {
				return (Param.tacklePower+passiveDefenseAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* PlMgrScr.teamChargeRate[PlayerTm]);
			}
		}
	}

	public float GetPassCutPower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.passCutPower;
		} else {
			//　（パッシブ守備力＋パッシブパスカット力＋パスカット力値）×（チーム能力×ステータス×スキル（パスカット）×状態による速度の増加値）
			if (!passiveAllRounder) {
				// Pass cut adds both the generic defense and the pass-cut passive bonuses before
				// scaling.
				return (Param.passCutPower+passiveDefenseAdd+passivePassCutAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* PlMgrScr.teamPassCutRate[PlayerTm] 
						* passivePassCutMul
						* totalTension()
						* actionPassCutPower);
			} else {
				return (Param.passCutPower+passiveDefenseAdd+passivePassCutAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* PlMgrScr.teamPassCutRate[PlayerTm] 
						* passivePassCutMul);
			}
		}
	}
	
	public float GetGkCatchPower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.gkCatchPower;
		} else {
			//　（パッシブ守備力＋パッシブGKキャッチ力＋GKキャッチ力値）×（チーム能力×ステータス×スキル（GKキャッチ力）×状態による速度の増加値）
			if (!passiveAllRounder) {
				// GK catch combines the defense and GK-catch passives; no team rate other than
				// defense is applied.
				return (Param.gkCatchPower+passiveDefenseAdd+passiveGkCatchPowerAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* passiveGkCatchPowerMul
						* totalTension()
						* actionGkCatchPower);
			} else {
				return (Param.gkCatchPower+passiveDefenseAdd+passiveGkCatchPowerAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* passiveGkCatchPowerMul);
			}
		}
	}
	
	public float GetgkHighPower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.gkHighPower;
		} else {
			//　（パッシブ守備力＋ハイ力値）×（チーム能力×ステータス×テンション）
			if (!passiveAllRounder) {
				// The GK high value uses only team defense, the defense passive mul and tension.
				return (Param.gkHighPower+passiveDefenseAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul
						* totalTension());
			} else {
				return (Param.gkHighPower+passiveDefenseAdd) * (
					PlMgrScr.teamDefenseRate[PlayerTm] 
						* passiveDefenseMul);
			}
		}
	}
	
	public float GetgkColliderSize()
	{
		// The collider size has no team-rate or tension factor even when parameters are enabled.
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.gkColliderSize;
		} else {
			//　（パッシブGKコライダーの大きさ＋GKコライダーの大きさ値）×パッシブ倍率
			return (Param.gkColliderSize+passiveGkColliderSizeAdd) * (passiveGkColliderSizeMul);
		}
	}

	public float GetPassBlurRange()
	{
		// Returns 0 before any other check when isNearEmBlurCk is false, so no blur applies in
		// that state.
		if (!isNearEmBlurCk) return 0.0f;
	
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.passBlurRange;
		} else {
			//パスブレ範囲値×（2－テクニック×パス力値×テンション）
			if (!passiveAllRounder) {
				// The blur is scaled by 2 minus the tech, pass and tension product. Example: a
				// product of 1.0 keeps the base range and 1.5 halves it. A product above 2 makes
				// the result negative, since nothing clamps it.
				return Param.passBlurRange  * (2 - PlMgrScr.teamTechRate[PlayerTm] 
													* PlMgrScr.teamPassRate[PlayerTm]
													* totalTension());
			} else {
				return Param.passBlurRange  * (2 - PlMgrScr.teamTechRate[PlayerTm] 
													* PlMgrScr.teamPassRate[PlayerTm]);
			}
		}
	}
	
	public float GetBallKeepPower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.ballKeepPower;
		} else {
			//　（パッシブキープ力＋キープ力値）×（チーム能力×ステータス×テンション）
			if (!passiveAllRounder) {
				// Ball keep multiplies team tech and team keep rates together with the keep
				// passive mul.
				return (Param.ballKeepPower +passiveBallKeepPowerAdd) * (
					PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamKeepRate[PlayerTm] 
						* passiveBallKeepPowerMul
						* totalTension());
			} else {
				return (Param.ballKeepPower +passiveBallKeepPowerAdd) * (
					PlMgrScr.teamTechRate[PlayerTm] * PlMgrScr.teamKeepRate[PlayerTm]
						* passiveBallKeepPowerMul);
			}
		}			
	}
	
	public float GetParamMaxSpeed()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			// The disabled path still applies trnRunUpRate (set by setTrnRunUpRate), while the
			// enabled path uses runUpRate.
			return Param.speedMax * trnRunUpRate;
		} else {
			//　（パッシブ最大速度＋最大速度値）×（チーム能力×ステータス×追跡の速さ値×テンション×スキル）×ランアップ
			if (!passiveAllRounder) {
				// chaseSpeedRate and actionDEFSpeedMax join the team speed rate; the all-rounder
				// branch drops tension and actionDEFSpeedMax.
				return (Param.speedMax +passiveSpeedMaxAdd) * (
					PlMgrScr.teamSpeedRate[PlayerTm] * passiveSpeedMaxMul
					 		* chaseSpeedRate * totalTension() * actionDEFSpeedMax * runUpRate );
			} else {
				return (Param.speedMax +passiveSpeedMaxAdd) * (
					PlMgrScr.teamSpeedRate[PlayerTm] * passiveSpeedMaxMul
					 		* chaseSpeedRate * runUpRate );
			}
		}	
	}
	
	public float GetPowerChargePower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.powerChargePower;
		} else {
			//　powerチャージパワー
			if (!passiveAllRounder) {
				// Charge power has no passive add or mul, only the team charge rate, tension and
				// two action multipliers.
				return Param.powerChargePower * PlMgrScr.teamChargeRate[PlayerTm] * totalTension()
					 					* actionSkillChargePower * actionDEFChargePower;
			} else {
				return Param.powerChargePower * PlMgrScr.teamChargeRate[PlayerTm];
			}
		}
	}
	
	//　最大スタミナ 効果：スタミナの上限値が変化する
	public float GetMaxStamina()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			// 1.0 is a neutral rate when team parameters are off.
			return 1.0f;
		} else {
			return PlMgrScr.teamStaminaLmtRate[PlayerTm];
		}
	}
	
	//　スタミナ減少 効果：一定時間ごとに減るスタミナの減少量が変化
	public float GetStaminaSubRate()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return 1.0f;
		} else {
			// The team rate is adjusted by the stamina-sub passive add and then its mul.
			return (PlMgrScr.teamStaminaSubRate[PlayerTm] + passiveStaminaSubAdd) * passiveStaminaSubMul;
		}
	}
	
	public float GetshootAbility()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.shootAbility;
		} else {
			// Penalty and free kick abilities below share the same shoot-ability passive add and
			// mul.
			return (Param.shootAbility +passiveShootAbilityAdd)
						* (passiveShootAbilityMul * PlMgrScr.teamTechRate[PlayerTm]);
		}
	}
	
	public float GetpenaltyKickAbility()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.penaltyKickAbility;
		} else {
			return (Param.penaltyKickAbility +passiveShootAbilityAdd)
						* passiveShootAbilityMul
						* PlMgrScr.teamTechRate[PlayerTm];
		}
	}
	
	public float GetfreeKickAbility()
	{		
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.freeKickAbility;
		} else {
			return (Param.freeKickAbility +passiveShootAbilityAdd)
						* passiveShootAbilityMul
						* PlMgrScr.teamTechRate[PlayerTm];
		}
	}
	
	/// <summary>
	/// シュート射程適用
	/// </summary>
	/// <returns>The shoot range.</returns>
	public float GetShootRange()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.shootRange;
		} else {
			// Only passive buffs scale the shoot range; no team rate is applied.
			return (Param.shootRange + passiveShootRangeAdd) * passiveShootRangeMul;
		}	
	}

	public float GetDogFightPower()
	{
		if( !PlMgrScr.IsParamEnable() ) {
			return Param.powerDogFightPower;
		} else {
			// The dogfight value uses no team rate or tension, only action, timer-driven and
			// passive multipliers.
			return (Param.powerDogFightPower + passiveDogFightPowerAdd) 
				* (actionDEFDogFightPower * actionDogFightPower * dogFightPowerUpRate * passiveDogFightPowerMul);
		}
	}
	
	public void SetMissKickEffect()
	{
		// The effect is parented without keeping world position and then zeroed, so it sits at the
		// player's origin and moves with the player.
		GameObject rs = Instantiate(PlMgrScr.KickMissEffect);
		rs.transform.SetParent(_transform, false);
		rs.transform.localPosition = Vector3.zero;
		rs.name = "efct5";
	}
		
	/// <summary>
	/// 指定した行動スキルを持っていたらtrue
	/// ベンチ中にも判定をかける
	/// </summary>
	/// <returns><c>true</c>, if act skl check was hased, <c>false</c> otherwise.</returns>
	/// <param name="asId">行動ID.</param>
	public bool HasActSklCheck( int asId )
	{
		bool ret = false;
		// A linear scan that stops at the first match; an empty list gives false.
		for( int i = 0; i < Param.actionSkillList.Count; i ++ )
		{
			if( Param.actionSkillList[ i ] == asId )
			{
				ret = true;
				break;
			}
		}
		return ret;
	}
	

	bool IsInScreen()
	{
		return PlMgrScr.PlIsInScreen(_transform.position);
	}
		
	/// <summary>
	/// オフサイド発生開始
	/// </summary>
	public void StartOffside( float offsideArea = 0.5f )
	{
		// Records the current position as the offside position; the default detection radius is
		// 0.5.
		OffsideEnable = true;
		OffsideArea = offsideArea;
		
		OffsidePosition = _transform.position;
	}
	/// <summary>
	/// オフサイド発生リセット
	/// </summary>
	public void ResetOffside()
	{
		// Only the flag is cleared; OffsidePosition and OffsideArea keep their last values, so
		// GetOffsidePosition still returns the old point.
		OffsideEnable = false;
	}
	
	/// <summary>
	/// オフサイド発生可能フラグ
	/// </summary>
	/// <returns></returns>
	public bool IsOffsideEnable()
	{
		return OffsideEnable;
	}

	/// <summary>
	/// オフサイドチェック
	/// </summary>
	/// <param name="position"></param>
	/// <returns></returns>
	public bool CheckOffside( ref Vector3 position )
	{
		// Compares the given point with this player's current position, not with the stored
		// OffsidePosition. The ref argument is not modified.
		bool offsideEnable = false;
		if( OffsideEnable ) {
			Vector3 posXZ = position;
			posXZ.y = 0;

			Vector3 myPosXZ = _transform.position;
			myPosXZ.y = 0;

			float dist = Vector3.Distance(posXZ, myPosXZ);
			// A distance is never negative, so the test reduces to dist < OffsideArea with a
			// height under 2. Example: area 0.5 and a point 0.3 away at height 1 give true.
			if( -OffsideArea < dist && dist < OffsideArea   &&  position.y < 2.0f )
			{
				offsideEnable = true;
			}
		}
		return offsideEnable;
	}
	
	public void SetRunEnableRange( Rect range )
	{
		runOkRange = range;
	}
	
	/// <summary>
	/// オフサイド発生位置を取得する
	/// </summary>
	/// <returns>The offside position.</returns>
	public Vector3 GetOffsidePosition()
	{
		return OffsidePosition;
	}
	

		
	/// <summary>
	/// ボール位置がシュート射程内にあるかの
	/// </summary>
	/// <returns><c>true</c>, if sh oot was ared, <c>false</c> otherwise.</returns>
	public bool PlIsShootArea()
	{
		// Checks the ball against the raw Param.shootRange, not the buffed GetShootRange value.
		BallScript bsc = PlMgrScr.GetPlBallScr();
		return FieldScr.IsShootArea( PlayerTm, bsc._transform.position, Param.shootRange );
	}
	
	
	bool IsBallKeepOverTime()
	{
		bool ret = false;
		PlayerScript bkpsc = PlMgrScr.GetBallKeepPlayerScr();
		//　プレイヤー
		if (bkpsc != null) {
			// -1 marks that no limit has been chosen yet.
			float lmt = -1.0f;
			// Player number 0 inside the penalty area of its team gets the keeper limits: 6
			// seconds when holding the ball in hand, about 3.6 otherwise.
			if (bkpsc.PlayerNo == 0 && FieldScr.IsPenaltyArea(bkpsc.PlayerTm, bkpsc._transform.position) ) {
				if( bkpsc.GKHandBall == true ) {
					lmt = 6.0f;
				} else {
					lmt = 3.6000001f;
				}
			}

			if( lmt < 0.0f ) {
				// Otherwise the limit comes from this player's own rarity, not the ball keeper's.
				// A rarity outside 1 to 6 leaves -1, so any positive keep time counts as over.
				// Example: rarity 3 with a keep time of 3.2 gives true.
				switch( Param.rarity ) {
				case 1: lmt = 6f; break;
				case 2: lmt = 4f; break;
				case 3: lmt = 3f; break;
				case 4: lmt = 2f; break;
				case 5: lmt = 1f; break;
				case 6: lmt = 1f; break;
				}
			}
			
			if (bkpsc.ballKeepTimer > lmt) ret = true;
		}
		
		//　GK
		if (passiveGkPressTimer > 0.0f) {
			bkpsc = PlMgrScr.GetPlayerScr(TargetTm, 0);
			if (bkpsc != null &&  bkpsc.gkBallKeepTimer > 6.0f)  ret = true;
		}
		
		return ret;
	}

	public void setTrnRunUpRate(float rate)
	{
		trnRunUpRate = rate;
	}
		
	/// <summary>
	/// タッチ判定タイマーをセットする
	/// </summary>
	/// <param name="NoMissTime"></param>
	public void trapNoMissTimerSet( float NoMissTime )
	{
		trapNoMissTimer = NoMissTime;
	}
	
	void BallGetAtckON(PL_BGET_ATCK_TYPE ballGetAtckType)
	{
		// The flag and the type are set together; BallGetAtckOFF clears only the flag and leaves
		// the last type in place.
		PlBGetAtckFlag = true;
		PlBGetAtckType = ballGetAtckType;
	}
	
	void BallGetAtckOFF()
	{
		PlBGetAtckFlag = false;
	}
	
	public void BallGetDmgOFF()
	{
		// The naming is inverted: the Off method sets PlBGetDmgOff to true and the On method
		// clears it.
		PlBGetDmgOff = true;
	}
	
	public void BallGetDmgON()
	{
		PlBGetDmgOff = false;
	}

	public void SetPkPsvSkl()
	{
		PlPkPsvSklOn = true;
		// The PK passive skill runs for 0.8 seconds, and its buff entry at PlPkPsvSklIndex is
		// pushed with 0.
		PlPkPsvSklTimer = 0.8f;
		SetPassiveParamBufData(PlPkPsvSklIndex, 0);
	}

	
	public Vector3 PassTargetPos()
	{
		// A player who is not running targets their own position. While running, the target is the
		// midpoint toward RunTargetPos; example: at the origin with target (10, 0, 4) it is (5, 0,
		// 2). Height is always zeroed.
		Vector3 pos = _transform.position;
		if ( IsBallKeep() ) {
			pos = _transform.position;
		} else if( GetPhase() == PlMovePhase.PLM_RUN ) {
			pos = (RunTargetPos - _transform.position) / 2.0f + _transform.position; 
		}
		pos.y = 0.0f;
		return pos;
	}

	/// <summary>
	/// ダイブファイトステータス
	/// </summary>
	/// <param name="sts"></param>
	/// <param name="isChangePhase"></param>
	public void JudgeDogFightSts( PL_DOGFIGHT_STS sts, bool isChangePhase = false )
	{
		// The status is always stored. The phase changes only when isChangePhase is set and the
		// player is in a wait phase; all other phases are left untouched.
		PlDogFightSts = sts;

		//　ファイトが始まったとき現在待機中であれば、
		if (isChangePhase) {
			switch(mPhase0) {
			case PlMovePhase.PLM_WAIT:
			case PlMovePhase.PLM_TIME_WAIT:
				// Forces a timed wait, ends the current AI command and publishes TIME_WAIT as the
				// current command kind.
				PlSetPhase(PlMovePhase.PLM_TIME_WAIT, 0, 0);
				AICommanderEnd();
				
				// 外側とのインターフェイス
				AiCmdKind = AI_CMD.TIME_WAIT;
				break;
			}
		}

	}
	
	public void ResetPlDogFightSts()
	{
		PlDogFightSts = PL_DOGFIGHT_STS.NONE;
	}
	
	/// <summary>
	/// ファイトタイマーリセット
	/// </summary>
	public void ResetPlDogFightTimer()
	{
		// The defensive action timer is cleared only when this player's team holds the ball; the
		// dogfight power-up timer is always cleared.
		if (PlMgrScr.GetBallKeepTeam() == PlayerTm) {
			actionDEFUpTimer = -1.0f;
		}
		
		dogFightPowerUpTimer = -1.0f;
	}

public float CalcFightStaminaRate(float stamina, float staminaMax)
	{
		// Unlike the overload below, this one has no zero guard, so a staminaMax of 0 gives
		// infinity or NaN.
		return stamina / staminaMax;
	}

	
	public float CalcFightStaminaRate(PlayerScript emScr, bool useActionDefStm = false, bool useActionStamina = false)
	{
		// Own current stamina plus the optional action bonuses is divided by the opponent's
		// maximum. Example: 80 + 20 over 200 gives 0.5. A zero maximum returns 0.
		float plStamina = GetStamina().CurrStamina;
		if (useActionDefStm) plStamina +=  actionDefeStm;
		if (useActionStamina) plStamina +=  actionStamina;
		
		float emStaMax  = emScr.Param.staminaMax;
		if (emStaMax == 0.0f) return 0.0f;
		
		return plStamina / emStaMax;
	}

	/// <summary>
	/// スキル関連の値を初期化
	/// </summary>
	public void InitSkillCommonParam()
	{
		// Init runs before Clear, so baseField and the passive fields start from neutral values.
		InitPassiveParam();
		ClearPassiveParam();
	}
	
	/// <summary>
	/// パッシブパラメタ更新（バフデータベース）
	/// 
	/// ターン経過を行う
	/// </summary>
	/// <param name="ParamBufData"></param>
	public void UpdatePassiveParamBufData(ParamBufData[][] ParamBufData)
	{
		// Lazily initialises the passive parameters if InitSkillCommonParam has not been called.
		if (!InitPassiveParamFlag) InitPassiveParam();
		
		int len0 = ParamBufData.Length;
		
		// The accumulators are reset on every call, so the buffs are re-summed from the table each
		// frame and do not stack across frames.
		ClearPassiveParam_Sub();
			
		for (int i = 0; i < len0; i ++) {
			// Each row is read with a fixed 5 slots, so every row needs at least 5 entries.
			for (int k = 0; k < 5; k ++) {
				// Entries whose time is zero or below are treated as expired and skipped.
				if (ParamBufData[i][k].time <= 0.0f) continue;
		
				// Times at or above PARAM_BUF_TIME_INFINITY never count down. Others lose
				// deltaTime in the caller's array, and they still apply on the frame they cross
				// zero.
				if (ParamBufData[i][k].time < PARAM_BUF_TIME_INFINITY) ParamBufData[i][k].time -= UnityEngine.Time.deltaTime;
			
				switch (ParamBufData[i][k].name) {
				case PARAM_BUF_NO.BUF_SHOOT_POW:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						// ADD buffs are converted through CalcBufParam with the stat's baseField
						// minimum ([0]) and unit ([1]); other types multiply the mul field
						// directly.
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["shootPower"][0], baseField["shootPower"][1]);
						passiveShootPowerAdd += val;
					} else {
						passiveShootPowerMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_SHOOT_ABILITY:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["shootAbility"][0], baseField["shootAbility"][1]);
						passiveShootAbilityAdd += val;
					} else {
						passiveShootAbilityMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_DRIBBLE_MAX_SPD:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["dribbleMaxSpeed"][0], baseField["dribbleMaxSpeed"][1]);
						passiveDribbleMaxSpeedAdd += val;
					} else {
						passiveDribbleMaxSpeedMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_DEFENSE:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["tacklePower"][0], baseField["tacklePower"][1]);
						passiveDefenseAdd += val;
					} else {
						passiveDefenseMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_PASS_CUT:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["passCutPower"][0], baseField["passCutPower"][1]);
						passivePassCutAdd += val;
					} else {
						passivePassCutMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_SPD_MAX:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["speedMax"][0], baseField["speedMax"][1]);
						passiveSpeedMaxAdd += val;
					} else {
						passiveSpeedMaxMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_PASS_BLUR:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["passBlur"][0], baseField["passBlur"][1]);
						passivePassBlurAdd += val;
					} else {
						passivePassBlurMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_BALL_KEEP_POW:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["ballKeepPower"][0], baseField["ballKeepPower"][1]);
						passiveBallKeepPowerAdd += val;
					} else {
						passiveBallKeepPowerMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_TENSION:
					//　テンションは絶対値で足していく
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						// Tension ADD buffs are summed as raw values, without CalcBufParam.
						passiveTensionAdd += ParamBufData[i][k].val;
					} else {
						passiveTensionMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_STAMINA_SUB:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["staminaSub"][0], baseField["staminaSub"][1]);
						passiveStaminaSubAdd += val;
					} else {
						passiveStaminaSubMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_GK_CATCH_POW:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["gkCatchPower"][0], baseField["gkCatchPower"][1]);
						passiveGkCatchPowerAdd += val;
					} else {
						passiveGkCatchPowerMul *= ParamBufData[i][k].val;						
					}
					break;
					
				case PARAM_BUF_NO.BUF_GK_COLLIDER_SIZE:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["gkColliderSize"][0], baseField["gkColliderSize"][1]);
						passiveGkColliderSizeAdd += val;
					} else {
						passiveGkColliderSizeMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_PASS_POW:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["passPower"][0], baseField["passPower"][1]);
						passivePassPowerAdd += val;
					} else {
						passivePassPowerMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_SHOOT_RANGE:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["shootRange"][0], baseField["shootRange"][1]);
						passiveShootRangeAdd += val;
					} else {
						passiveShootRangeMul *= ParamBufData[i][k].val;						
					}
					break;

				case PARAM_BUF_NO.BUF_DOG_FIGHT_POW:
					if (ParamBufData[i][k].type == PASSIVE_CALK_TYPE.ADD) {
						float val = CalcBufParam(ParamBufData[i][k].val, baseField["powerDogFightPower"][0], baseField["powerDogFightPower"][1]);
						passiveDogFightPowerAdd += val;
					} else {
						passiveDogFightPowerMul *= ParamBufData[i][k].val;						
					}
					break;

				// The point fields accumulate raw buff values.
				case PARAM_BUF_NO.PTS_SHOOT:
					passivePtsShoot += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_PASS:
					passivePtsPass += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_CHARGE:
					passivePtsCharge += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_KEEP_FORM:
					passivePtsKeepForm += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_ROB_BALL:
					passivePtsRobBall += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_DRIBBLE:
					passivePtsDribble += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTS_DEF_RUN:
					passivePtsDefRun += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.PTSE_OFF_RUN:
					passivePtsOffRun += ParamBufData[i][k].val;
					break;
				case PARAM_BUF_NO.EX_PASS_GET_LV:
					// -1 means no priority; the first buff lifts it to 0 before adding. Example:
					// buffs of 1 and 2 give 3.
					if (passiveBallGetPriorityLv < 0.0f) passiveBallGetPriorityLv = 0.0f;
					passiveBallGetPriorityLv += ParamBufData[i][k].val;
					break;
				}
			}
		}		
		
	}

	/// <summary>
	/// バフ効果計算
	/// </summary>
	/// <param name="baseParam"></param>
	/// <param name="minParam"></param>
	/// <param name="addUnit"></param>
	/// <returns></returns>
	private float CalcBufParam(float baseParam, float minParam, float addUnit)
	{
		// Example: minimum 10, unit 2 and a buff value of 3 give 16.
		return minParam + addUnit * baseParam;
	}

	public void ClearPassiveParam()
	{
		// baseField comes from a fresh PlStatus and supplies the minimum and unit pairs used by
		// the ADD buffs in UpdatePassiveParamBufData.
		Soccer.Common.PlStatus pls = new Soccer.Common.PlStatus();
		baseField = pls.inGameParamBaseField;

		
		ClearPassiveParam_Sub();
	}

	public void ClearPassiveParam_Sub()
	{
		// Add fields reset to 0 and mul fields to 1, so cleared passives leave the getters
		// unchanged.
		passiveShootPowerAdd = 0.0f;
		passiveShootAbilityAdd = 0.0f;
		passiveDribbleMaxSpeedAdd = 0.0f;
		passiveDefenseAdd = 0.0f;
		passivePassCutAdd = 0.0f;
		passiveSpeedMaxAdd = 0.0f;
		passivePassBlurAdd = 0.0f;
		passiveBallKeepPowerAdd = 0.0f;
		passiveTensionAdd = 0.0f;
		passiveStaminaSubAdd = 0.0f;
		passiveGkCatchPowerAdd = 0.0f;
		passiveGkColliderSizeAdd = 0.0f;
		passivePassPowerAdd = 0.0f;
		passiveShootRangeAdd = 0.0f;
		passiveDogFightPowerAdd = 0.0f;
		
		passiveShootPowerMul = 1.0f;
		passiveShootAbilityMul = 1.0f;
		passiveDribbleMaxSpeedMul = 1.0f;
		passiveDefenseMul = 1.0f;
		passivePassCutMul = 1.0f;
		passiveSpeedMaxMul = 1.0f;
		passivePassBlurMul = 1.0f;
		passiveBallKeepPowerMul = 1.0f;
		passiveTensionMul = 1.0f;
		passiveStaminaSubMul = 1.0f;
		passiveGkCatchPowerMul = 1.0f;
		passiveGkColliderSizeMul = 1.0f;
		passivePassPowerMul = 1.0f;
		passiveShootRangeMul = 1.0f;
		passiveDogFightPowerMul = 1.0f;
		
		passivePtsShoot = 0.0f;
		passivePtsPass = 0.0f;
		passivePtsCharge = 0.0f;
		passivePtsKeepForm = 0.0f;
		passivePtsRobBall = 0.0f;
		passivePtsDribble = 0.0f;
		passivePtsDefRun = 0.0f;
		passivePtsOffRun = 0.0f;
		
		// -1 is the no-priority marker that UpdatePassiveParamBufData checks.
		passiveBallGetPriorityLv = -1.0f;
	}
		
		
	/// <summary>
	/// ディフェンス走りタイマーセット
	/// </summary>
	/// <returns>The run time set.</returns>
	float plRandomTimerSet()
	{
		float timerSet = 0.0f;

		// Range with integer bounds excludes the maximum, so judg is 0 to 99.
		int judg = UnityEngine.Random.Range(0, 100);
		
		// Team 1, or a player without PlEnemyFlag, uses the first table; otherwise the P table is
		// used. Thresholds are checked in ascending order, so each one is a cumulative bound.
		if( PlayerTm == 1 || !PlEnemyFlag ) {
			if( judg < PlayerScript.RANDAM_RATE0 ) timerSet = PlayerScript.RANDOM_TIME0;
			else if( judg < PlayerScript.RANDAM_RATE1 ) timerSet = PlayerScript.RANDOM_TIME1;
			else if( judg < PlayerScript.RANDAM_RATE2 ) timerSet = PlayerScript.RANDOM_TIME2;
			else if( judg < PlayerScript.RANDAM_RATE3 ) timerSet = PlayerScript.RANDOM_TIME3;
			else timerSet = PlayerScript.RANDOM_TIME4;
		} else {
			if( judg < PlayerScript.RANDAM_PRATE0 ) timerSet = PlayerScript.RANDOM_PTIME0;
			else if( judg < PlayerScript.RANDAM_PRATE1 ) timerSet = PlayerScript.RANDOM_PTIME1;
			else if( judg < PlayerScript.RANDAM_PRATE2 ) timerSet = PlayerScript.RANDOM_PTIME2;
			else if( judg < PlayerScript.RANDAM_PRATE3 ) timerSet = PlayerScript.RANDOM_PTIME3;
			else timerSet = PlayerScript.RANDOM_PTIME4;
		}
		
		return timerSet;
	}
}
