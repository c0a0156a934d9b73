/*
 * Decides how an AI-controlled player passes and volleys, and checks its kicking lanes. It also
 * holds a flick-driven batting kick and a captain-skill trigger. AIPassEnableCheck is the entry
 * point for passing. It first tries a fixed direction chosen from the player's grid cell
 * (AIPassNormal_Replace). Only if that fails does it screen up to ten teammates into AIPassTargets
 * and let AIPassSelectMember pick one, and the result is stored in AIPassKick. Both paths test
 * lanes against the lazily built 16-sector table AIShotDir16BlkAr, and the two volley checks roll
 * a rarity-based chance once and cache it in the AiIsCkV fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.Common;

/// <summary>
/// プレイヤー
/// </summary>
public partial class PlayerScript : MonoBehaviour {
/******************************************************************************/

	private bool AIPassNormal_Replace(ref bool resContrast, ref Vector3 resDirXZNml,bool isBlkCk) {
		// Picks a fixed pass direction from the player's grid cell instead of aiming at a
		// teammate. On success it returns true, with resContrast as the full-pass flag and a
		// normalized XZ direction in resDirXZNml. Only columns x 0 and 4 of rows z 0 and 1 are
		// fixed. Rows 2 to 4 aim up the pitch with a small random sideways part. Other cells
		// return false and leave both ref values untouched.
		bool rc = false;
        bool ctrst = false;
        float dx = 0;
        float dz = 0;

        switch(gridPos.z) {
        case 0:
            switch(gridPos.x) {
            case 0:
                rc = true;
                ctrst = true;
                // In a corner of row 0 the kick stays a full pass unless the far point (x ±10, z
                // ±38 by team) is a profitable area, and then a coin flip may make it a normal
                // pass. Team 0 at x 0 gets (10, 0, -2), which normalizes to about (0.98, 0,
                // -0.20).
                Vector3 dstPos00 = new Vector3(-10,0,PlayerTm==0 ? 38 : -38);
                if(PlMgrScr.distribution.IsProfitableArea(dstPos00)) {
                    if(UnityEngine.Random.Range(0f,1f)<0.5f) ctrst = false;
                }
                dx = PlayerTm==0 ? 10 : -10;
                dz = PlayerTm==0 ? -2 : 2;
                break;
            case 4:
                rc = true;
                ctrst = true;
                Vector3 dstPos04 = new Vector3(10,0,PlayerTm==0 ? 38 : -38);
                if(PlMgrScr.distribution.IsProfitableArea(dstPos04)) {
                    if(UnityEngine.Random.Range(0f,1f)<0.5f) ctrst = false;
                }
                dx = PlayerTm==0 ? -10 : 10;
                dz = PlayerTm==0 ? -2 : 2;
                break;
            }
            break;
        case 1:
            switch(gridPos.x) {
            case 0:
                rc = true;
                ctrst = true;
                // The outer columns of row 1 always give a full pass angled inward and forward.
                // For example, team 0 at x 0 gets (10, 0, 4), about (0.93, 0, 0.37) once
                // normalized.
                dx = PlayerTm==0 ? 10 : -10;
                dz = PlayerTm==0 ? 4 : -4;
                break;
            case 4:
                rc = true;
                ctrst = true;
                dx = PlayerTm==0 ? -10 : 10;
                dz = PlayerTm==0 ? 4 : -4;
                break;
            }
            break;
        case 2:
            // Row 2 only qualifies while a team-0 player is below z -3 (team 1: above z 3). Then
            // 35 percent of calls return a forward full pass whose x part is random in -1..1, so
            // it stays within about 6 degrees of straight ahead.
            ctrst = false;
            if(PlayerTm==0) {
                if(_transform.position.z<-3) {
                    ctrst = true;
                    dz = 10;
                }
            } else {
                if(_transform.position.z> 3) {
                    ctrst = true;
                    dz = -10;
                }
            }
            if(ctrst) {
                if(UnityEngine.Random.Range(0f,1f)<0.35f) {
                    rc = true;
                    dx = UnityEngine.Random.Range(-1f,1f);
                }
            }
            break;
        case 3:
            // Rows 3 and 4 skip the position test and just roll: a 70 or 95 percent chance of the
            // same near-straight forward full pass.
            if(UnityEngine.Random.Range(0f,1f)<0.7f) {
                rc = true;
                ctrst = true;
                dx = UnityEngine.Random.Range(-1f,1f);
                dz = PlayerTm==0 ? 10 : -10;
            }
            break;
        case 4:
            if(UnityEngine.Random.Range(0f,1f)<0.95f) {
                rc = true;
                ctrst = true;
                dx = UnityEngine.Random.Range(-1f,1f);
                dz = PlayerTm==0 ? 10 : -10;
            }
            break;
        }
        // The ref values are written as soon as a direction exists, and a blocked lane then only
        // flips the return to false. Callers must therefore trust the return value, not the ref
        // values.
        if(rc) {
            resContrast = ctrst;
            Vector3 vec = new Vector3(dx,0,dz);
            resDirXZNml = vec.normalized;
            if(isBlkCk) {
                if(AIShotVecBlkCheck(resDirXZNml)) rc = false;
            }
        }
        return rc;
    }

	/// <summary>
	/// Filters the candidates prepared by AIPassEnableCheck and returns the chosen teammate's
	/// number, or -1. An active entry is dropped when AIPassPosEmCheck reports it contested or,
	/// with isBlkCk, when its sector is blocked. Survivors are labelled tap, normal or full pass by
	/// distance. The three ref outputs are written only when a winner exists.
	/// </summary>
	private int AIPassSelectMember(
		ref bool resContrast, ref bool tapFlag, ref Vector3 resDirXZNml, bool isBlkCk, bool isTap
	) {
        // Tap passes need both the caller's request and the manager's tap-kick permission. With
        // either one off, short targets fall back to normal passes.
        bool enable = isTap && !PlMgrScr.IsTapKickDisable();
		for(int i=0; i<11; i++) {
			if(!AIPassTargets[i].activeFlag) continue;
            if(AIPassPosEmCheck(i)) {
				AIPassTargets[i].activeFlag = false;
				continue;
            }
            if(isBlkCk) {
                // trgtDir16 was computed from the same vector in AIPassEnableCheck, so this gives
                // the same sector answer that AIShotVecBlkCheck would.
                if(AIShotDir16BlkCheck(AIPassTargets[i].trgtDir16)) {
                    AIPassTargets[i].activeFlag = false;
                    continue;
                }
            }

            /// 簡易処理でとりあえず作った
            float limDist           = 25.0f * Param.passPower;      // 普通パスで許容できる距離
            float tapDist           =  12.0f * Param.passPower;     // この距離以内のパスはタップでいける
            if(AIPassTargets[i].trgtDst<limDist) {                  // 普通パスで行ける範囲か？
                // Tap is chosen only for targets closer than tapDist, e.g. passPower 1 gives taps
                // under 12 m; from 12 m to under 25 m they stay normal passes.
                if(enable && AIPassTargets[i].trgtDst<tapDist){     // タップ可能か？
                    AIPassTargets[i].contrast = false;
                    AIPassTargets[i].tapFlag = true;
                } else {                                            // 普通パス
                    AIPassTargets[i].contrast = false;
                    AIPassTargets[i].tapFlag = false;
                }
            } else {                                                // フルパス
                // Anything at or beyond limDist becomes a full pass, e.g. 25 or more with
                // passPower 1.
                AIPassTargets[i].contrast = true;
                AIPassTargets[i].tapFlag = false;
            }

            // trgtFrBkPts below 0 means the target is not ahead of the passer. So a team-0 full
            // pass to a point below z 0 that goes backward is removed, and team 1 mirrors this
            // above z 0.
            if(AIPassTargets[i].contrast) {                             // フルパス !!
                if(PlayerTm==0) {
                    if(AIPassTargets[i].trgtPos.z<0 &&
                       AIPassTargets[i].trgtFrBkPts<0
                    ) {
                        AIPassTargets[i].activeFlag = false;            // 自陣で後ろに配球するなら禁止
                    }
                } else {
                    if(AIPassTargets[i].trgtPos.z>0 &&
                       AIPassTargets[i].trgtFrBkPts<0
                    ) {
                        AIPassTargets[i].activeFlag = false;            // 自陣で後ろに配球するなら禁止
                    }
                }
            }
		}

        // トライポイントの確認
        float trgMax = -1;
        // Starting at -1 with a strict greater-than test means negative scores never win, and on
        // equal scores the lower index is kept.
        int trgNo = -1;
		for(int i=0; i<11; i++) {
			if(!AIPassTargets[i].activeFlag) continue;
            if(AIPassTargets[i].trgtFrontPts<0) continue;
            if(AIPassTargets[i].trgtFrontPts>trgMax) {
                trgMax = AIPassTargets[i].trgtFrontPts;
                trgNo = i;
            }
		}

        // パス決定
        if(trgNo>=0) {
            resContrast = AIPassTargets[trgNo].contrast;
            tapFlag = AIPassTargets[trgNo].tapFlag;
            resDirXZNml = AIPassTargets[trgNo].trgtVec;
            
            // Only a non-full pass sets aiPassRobBall on the receiver; full passes leave the
            // receiver untouched.
            if(!resContrast) {
                PlayerScript pScr = PlMgrScr.GetPlayerScr(PlayerTm,trgNo);
                if(pScr!=null) pScr.aiPassRobBall = true;
            }
        }
        return trgNo;
    }

    /// <summary>
    /// Returns true when the target point is contested, which makes AIPassSelectMember drop it. The
    /// point counts as free only when the nearest opponent is farther from it than the nearest
    /// teammate other than the passer, and every opponent's stored XZ value for candidate plNo
    /// exceeds 4.5. If no players are found on either side, both minima stay 1000 and the point
    /// counts as contested.
    /// </summary>
    private bool AIPassPosEmCheck(int plNo) {
        bool rc = true;

        float selfMinDist = 1000;
        float toopMinDist = 1000;
        float toopMinDistXZ = 1000;
        Vector3 trgtPos = AIPassTargets[plNo].trgtPos;
        for(int i=0; i<11; i++) {
            PlayerScript plScr = PlMgrScr.GetPlayerScr(PlayerTm,i);
            if(plScr!=null) {
                if(PlayerNo!=i) {
                    float clDist = (trgtPos-plScr._transform.position).magnitude;
                    if(selfMinDist>clDist) selfMinDist = clDist;
                }
            }
            plScr = PlMgrScr.GetPlayerScr(TargetTm,i);
            if(plScr!=null) {
                float clDist = (trgtPos-plScr._transform.position).magnitude;
                if(toopMinDist>clDist) toopMinDist = clDist;
                // This value comes from each opponent's own table, indexed by this team and the
                // candidate number. It therefore relates to the candidate teammate, not to
                // trgtPos.
                clDist = plScr.ToOPlDistXZ[PlayerTm,plNo];
                if(toopMinDistXZ>clDist) toopMinDistXZ = clDist;
            }
        }
        if(toopMinDist>selfMinDist && toopMinDistXZ>4.5f) rc = false;
        return rc;
    }

    /// <summary>
    /// Entry point for AI passing; returns true when a pass has been set up in AIPassKick. Two
    /// random early exits come first, then the grid-based try. If that try fails, teammates are
    /// screened here and AIPassSelectMember chooses among them. AIPassToPlNo is assigned only on
    /// that second path.
    /// </summary>
    private bool AIPassEnableCheck() {

        // While the one-two disable timer is running (0 or more), 70 percent of calls give up
        // before any state is cleared.
        if(PlOneTwoPassDisTimer>=0f && UnityEngine.Random.Range(0f,1f)<0.7f) return false; // 70% ワンツーパスしない場合
        bool rc = false;
        bool contrast = false;          // フルパスフラグ
        bool tapFlag = false;
        Vector3 targetVec = VECTOR3_ZERO;
        bool isMatch = GameMgrScr.IsMtcAfterKickOff();
        BallKickInfoData resInfo = PlMgrScr.GetBallKickInfo();

        // 計算用情報クリア
        AIPassKick.Init(); // (loop1)
        // The passer's position with y forced to 0 is the origin of every candidate vector and the
        // reference for front/back scoring.
        Vector3 entBasePos = new Vector3(_transform.position.x,0f,_transform.position.z);
        // All eleven slots are deactivated and numbered before the next early exit. This keeps a
        // later AIPassSelectMember from seeing candidates left over from a previous call.
        for(int i=0; i<11; i++) {
			AIPassTargets[i].activeFlag = false;
            AIPassTargets[i].trgtPlNo = i;
		}

        // In a match, a further third of calls decline to pass.
        if(isMatch && UnityEngine.Random.Range(0f,1f)<0.33f) return false;  // 低確率（33パーセント）でパスしない

        // トライ（エリアごとに蹴り方パターンが違う場合）
        bool retTry = AIPassNormal_Replace(ref contrast,ref targetVec,true);
        // A successful grid-based try is stored at once. It makes the method return true even if
        // no teammate qualifies below.
        if(retTry) {
            AIPassKick.SetInfo(contrast,false,targetVec); // （loop1）
        }
        // trgPt is the priority handed out in TeamFrontPlNoAry order. In a match it counts up from
        // 11, so later entries score higher and AIPassSelectMember picks the last surviving one;
        // for example, three valid candidates score 11, 12 and 13. Outside a match it counts down,
        // which favours the first.
        float trgPt = 11; // トライ組
        for(int j=0; j<11;j++) {

            // Slots are indexed by the player number i, not by the loop position j, and negative
            // entries are skipped.
            int i = PlMgrScr.TeamFrontPlNoAry[PlayerTm,j];
            if(i<0) continue;
            if(i ==PlayerNo) continue;

            PlayerScript pScr = PlMgrScr.GetPlayerScr(PlayerTm,i);
            if(pScr==null) continue;

            // 自キック下は渡せない
            if( isMatch &&
                resInfo.setplayType==PlayerScript.SET_KICK_TYPE.KICKOFF &&
                resInfo.teamNo==PlayerTm &&
                resInfo.masterPlNo==i
            ) continue;
    
            AIPassTargets[i].trgtPos = pScr.PassTargetPos(); // AIPassTargets[i].trgtPosにはPassTargetPos関数で取ってきたPosition（つま先posの手前0.25m）が格納される

            // オフサイドライン突破確認
            if(PlayerTm==0) {
                // A receiver at or beyond the opposing offside line's z is skipped. Team 0 is
                // checked toward +z and team 1 toward -z.
                Vector3 ofsidLine = PlMgrScr.GetOffsideLineTeam1();
                if(AIPassTargets[i].trgtPos.z>=ofsidLine.z) continue;
            } else {
                Vector3 ofsidLine = PlMgrScr.GetOffsideLineTeam0();
                if(AIPassTargets[i].trgtPos.z<=ofsidLine.z) continue;
            }

            // インパクトポイントの取得（障害物が無ければそのままコース上の適性スペース（つま先posの手前0.25m）のposを返す、障害物があれば迂回した後のposを返す。）
            Vector3 trgPos;
            // PassEnable may move the point around obstacles. If it returns false the candidate is
            // dropped; otherwise the adjusted point replaces the first target.
            if(!PlMgrScr.distribution.PassEnable(PlayerTm,pScr.Param.rarity,_transform.position,pScr.PassTargetPos(),out trgPos,false)) continue;

            AIPassTargets[i].trgtPos = trgPos;

            // 進行ベクトルの作成
            AIPassTargets[i].trgtVec = AIPassTargets[i].trgtPos - entBasePos; // entBasePosはセンタリングエンターの位置

            // 距離関連
            float dist = AIPassTargets[i].trgtVec.magnitude;
            // The distance is measured before normalizing, and passes shorter than 6 or longer
            // than 30 are not considered.
            if(dist<6 || dist>30) continue;
            AIPassTargets[i].trgtDst = dist;

            AIPassTargets[i].trgtVec.Normalize();
            // Atan2(x, z) gives 0 degrees for +z and 90 for +x, turning clockwise seen from above.
            // The result is folded into 0..360.
            float ang = Mathf.Atan2(AIPassTargets[i].trgtVec.x,AIPassTargets[i].trgtVec.z)*Mathf.Rad2Deg;
            if(ang<0) ang+=360;
            ang %= 360;
            AIPassTargets[i].trgtAng = ang;

            // Each angle is rounded to the nearest of 8 or 16 sectors, and the mask wraps the top
            // sector back to 0. For ang 350, (350 + 22.5) / 45 = 8.28 gives 8 & 7 = 0, and (350 +
            // 11.25) / 22.5 = 16.06 gives 16 & 15 = 0. For ang 100, dir8 is 2 and dir16 is 4.
            int dir8 = (int)((ang+22.5f)/45f) & 7;
            int dir16= (int)((ang+11.25f)/22.5f) & 15;
            AIPassTargets[i].trgtDir8 = dir8;
            AIPassTargets[i].trgtDir16 = dir16;

            // Direction points are read from AIPassDirPointAr as it currently stands, and a sector
            // scoring below -1 rules the candidate out.
            AIPassTargets[i].trgtGrid8Pts = AIPassDirPointAr[dir8];
            if(AIPassTargets[i].trgtGrid8Pts<-1f) continue;

            if(PlayerTm==0) {
                // trgtFrBkPts is +1 when the target lies ahead of the passer in the team's z
                // direction and -1 otherwise, including equal z.
                AIPassTargets[i].trgtFrBkPts = AIPassTargets[i].trgtPos.z>entBasePos.z ? 1f : -1f;
            } else {
                AIPassTargets[i].trgtFrBkPts = AIPassTargets[i].trgtPos.z<entBasePos.z ? 1f : -1f;
            }

            // Outside a match, backward passes are refused whenever the passer is on its
            // negative-z side (team 1: positive), for any pass length. In a match, only the
            // full-pass rule in AIPassSelectMember applies.
            if(!isMatch) {
            if(PlayerTm==0) {
                if(entBasePos.z<0 &&
                   AIPassTargets[i].trgtFrBkPts<0
                ) continue;
            } else {
                if(entBasePos.z>0 &&
                   AIPassTargets[i].trgtFrBkPts<0
                ) continue;
            }
            }

            // Only candidates that pass every test reach this point, get a score and become
            // active; rc records that at least one exists.
            AIPassTargets[i].trgtFrontPts = trgPt; // トライ組
            if(isMatch) trgPt++;
            else        trgPt--;
            AIPassTargets[i].activeFlag = true;

            rc = true;
        }
        if(!retTry && rc) {
            rc = false;
            // Sector blocking is checked again per candidate here, and tap passes are allowed.
            // contrast, tapFlag and targetVec change only if a teammate is chosen.
            AIPassToPlNo = AIPassSelectMember(ref contrast,ref tapFlag,ref targetVec, true, true);// AIPassSelectMemberからは
                                                                                                 // ターゲットのプレイヤーのリターンとconstrast（フルパスするかのフラグ）
                                                                                                 // tapFlag（タッチパスするかのフラグ）targetVec（目標行先）
            if(AIPassToPlNo>=0) {
                AIPassKick.SetInfo(contrast,tapFlag,targetVec); // （loop2）
                rc = true;
            }
        }
        // If the grid try succeeded, AIPassToPlNo keeps its earlier value, and the kick uses the
        // stored grid direction.
        return rc || retTry;

    } // AIPassEnableCheck()


    /// <summary>
    /// ボレー判定（シュートパターン）
    /// </summary>
    private bool AIVolleyShootCheck() {
        // Decides once per volley opportunity whether this player tries a volley shot. The first
        // call while AIVolleyCheck holds rolls a rarity-based chance and caches it in
        // AiIsCkVShootRes. Later calls return the cache until AIVolleyCheck fails, which clears
        // AiIsCkVShootRate so the next opportunity rolls again. With PlEnemyFlag set, the result
        // is false and no state changes.
        bool retBl = false;

        if(!PlEnemyFlag) {
            if(AIVolleyCheck()) {
                if(AiIsCkVShootRate) {
                    retBl = AiIsCkVShootRes;
                } else {
                    AiIsCkVShootRate = true;
                    retBl = false;

                    float rate = 0;
                    // Rarity 1 to 7 maps to chances of 5 to 92 percent. Any other rarity leaves
                    // rate at 0, so no volley shot is chosen.
                    switch(Param.rarity) {
                    case 1: rate = 0.05f; break;
                    case 2: rate = 0.15f; break;
                    case 3: rate = 0.4f; break;
                    case 4: rate = 0.7f; break;
                    case 5: rate = 0.85f; break;
                    case 6: rate = 0.9f; break;
                    case 7: rate = 0.92f; break; // リナ
                    }

                    if(UnityEngine.Random.Range(0f,1f)<rate) {
                        retBl = true;
                    }
                    AiIsCkVShootRes = retBl;
                    if(retBl) {
                        float shootRate = 0;
                        switch(Param.rarity) {
                        case 1: shootRate = 0.15f; break;
                        case 2: shootRate = 0.2f; break;
                        case 3: shootRate = 0.3f; break;
                        case 4: shootRate = 0.7f; break;
                        case 5: shootRate = 0.85f; break; // マーシー
                        case 6: shootRate = 0.9f; break; // ガレッティ
                        }
                        bool isRnd = UnityEngine.Random.Range(0f,1f) < shootRate ? false : true;
                        // On success the aim is fixed now as well. It points from the player
                        // toward x from shootXSet and z = ptcHEIGHT_H (team 1: its negative),
                        // flattened to XZ and normalized into AIVlShootDirXZNml.
                        float trgX = shootXSet();
                        float trgZ = (PlayerTm==0)
                            ? FieldScr.ptcHEIGHT_H
                            : -FieldScr.ptcHEIGHT_H
                        ;
                        AIVlShootDirXZNml = new Vector3(trgX-_transform.position.x,0,trgZ-_transform.position.z).normalized;
                    }
                }
            } else {
                AiIsCkVShootRate = false;
            }
        }
        return retBl;
    }

    /// <summary>
    /// ボレー判定（パスパターン）
    /// </summary>
    private bool AIVolleyPassCheck() {
        // Pass counterpart of AIVolleyShootCheck with one extra cache rule. The cached result is
        // reused only while the player stays in the same kind of row it was rolled in, row 4 or
        // any other row, as recorded in AiIsCkVPassGridZ. Moving between those kinds forces a new
        // roll.
        bool retBl = false;

        if(!PlEnemyFlag) {
            if(AIVolleyCheck()) {
                bool gridCk = false;
                if(AiIsCkVPassRate) {
                    if(AiIsCkVPassGridZ) gridCk = gridPos.z==4 ? true : false;
                    else                 gridCk = gridPos.z!=4 ? true : false;
                }
                if(gridCk) {
                    retBl = AiIsCkVPassRes;
                } else {
                    AiIsCkVPassRate = true;
                    retBl = false;

                    float rate = 0;
                    // Base chances run from 5 to 30 percent by rarity and are doubled in row 4.
                    // For example, rarity 4 gives 0.2 elsewhere and 0.4 there.
                    switch(Param.rarity) {
                    case 1: rate = 0.05f; break;
                    case 2: rate = 0.15f; break;
                    case 3: rate = 0.15f; break;
                    case 4: rate = 0.2f; break;
                    case 5: rate = 0.25f; break;
                    case 6: rate = 0.25f; break;
                    case 7: rate = 0.30f; break;
                    }
                    AiIsCkVPassGridZ = false;
                    if(gridPos.z == 4) {
                        rate *= 2.0f;
                        AiIsCkVPassGridZ = true;
                    }

                    if(UnityEngine.Random.Range(0f,1f)<rate) {
                        retBl = true;
                    }
                    // The result of each roll, success or failure, is cached.
                    AiIsCkVPassRes = retBl;
                }
            } else {
                AiIsCkVPassRate = false;
            }
        }
        return retBl;
    }

    /// <summary>
    /// Shared gate for both volley checks. It is false while PlMgrScr reports a ball-keeping
    /// player, outside match games, in the tutorial match, or when the current kick info already
    /// marks a volley shot.
    /// </summary>
    private bool AIVolleyCheck() {
        if(PlMgrScr.IsBallKeepPlayer()) return false;
        if(!GameMgrScr.IsMatchGame()) return false;
        if(GameMgrScr.IsMtcTutoMatch()) return false;
        if(PlMgrScr.BkInfo_IsVolleyShoot()) return false;

        return true;
    }



    /// 16方向キック範囲テーブル作成
    private void AIShotMakeBlkTbl() {
        // Builds AIShotDir16BlkAr, one flag per 22.5-degree sector, marking the sectors that a
        // nearby player covers. It does nothing while AIShotBlkCkFlag is set, so every block check
        // made before the flag is cleared shares one table.
        if(AIShotBlkCkFlag) return;
        AIShotBlkCkFlag = true;

        bool[] blkAr = new bool[11];
        bool[] enmBlkAr = new bool[11];
        bool blkChk = false;

        // Only players whose stored XZ distance from this one is under 2.5 can block. This player
        // is excluded on its own team, and null slots are skipped on both teams.
        for(int i=0; i<11; i++) {
            if(PlayerNo==i ||
               PlMgrScr.GetPlayerScr(PlayerTm,i)==null
            ) {
                blkAr[i] = false;
            } else {
                if(ToOPlDistXZ[PlayerTm,i]<2.5f) {
                    blkChk = true;
                    blkAr[i] = true;
                }
            }
            if(PlMgrScr.GetPlayerScr(TargetTm,i)==null) {
                enmBlkAr[i] = false;
            } else {
                if(ToOPlDistXZ[TargetTm,i]<2.5f) {
                    blkChk = true;
                    enmBlkAr[i] = true;
                }
            }

        }
        // With nobody that close, every sector is cleared and the angle test is skipped.
        if(!blkChk) {
            for(int i=0; i<16; i++) AIShotDir16BlkAr[i] = false;
            return;
        }

        // キックベクトル上に人がいるかのテーブルを作る
        float dir = 0;
        // Sector i points i × 22.5 degrees from forward, rotated about y, which matches the
        // Atan2(x, z) indexing the callers use.
        for(int i=0; i<16; i++) {
            AIShotDir16BlkAr[i] = false;
            Vector3 shootVec = VECTOR3_FORWARD;
            shootVec = Quaternion.Euler(0f, dir, 0f) * shootVec;
            for(int j=0; j<11; j++) {
                bool skCk = false;
                if(blkAr[j]) {
                    float cos = Vector3.Dot(shootVec,ToOPlDirXZNml[PlayerTm,j]);
                    float deg = Mathf.Acos(cos) * Mathf.Rad2Deg;
                    // A player blocks every sector whose centre lies within 45 degrees of its
                    // direction, which is three or four of the sixteen. A player at 0 degrees
                    // blocks sectors 15, 0 and 1; one at 30 degrees blocks sectors 0 through 3.
                    if(deg<45f) {
                        AIShotDir16BlkAr[i] = true;
                        skCk = true;
                    }
                }
                // An opponent is tested only when the teammate with the same number did not
                // already block this sector. Skipping it then leaves the result unchanged.
                if(!skCk && enmBlkAr[j]) {
                    float cos = Vector3.Dot(shootVec,ToOPlDirXZNml[TargetTm,j]);
                    float deg = Mathf.Acos(cos) * Mathf.Rad2Deg;
                    if(deg<45f) {
                        AIShotDir16BlkAr[i] = true;
                    }
                }
            }
            dir += 22.5f;
        }
    }

    // シュートベクトル上に人がいるか？
    private bool AIShotVecBlkCheck(Vector3 targetVec) {
        // Maps a direction to its 16-sector index with the same rounding as AIPassEnableCheck and
        // looks it up, building the table first if needed. For example, (1, 0, 1) is 45 degrees
        // and lands in sector 2.
        AIShotMakeBlkTbl();

        float ang = Mathf.Atan2(targetVec.x,targetVec.z)*Mathf.Rad2Deg;
        if(ang<0) ang+=360;
        ang %= 360;
        int dir16= (int)((ang+11.25f)/22.5f) & 15;
        return AIShotDir16BlkAr[dir16];
    }

    // シュートベクトル上に人がいるか？ ダイレクト方向指定
    private bool AIShotDir16BlkCheck(int dir16) {
        // Same lookup for callers that already hold a sector index, which must be 0 to 15.
        AIShotMakeBlkTbl();
        return AIShotDir16BlkAr[dir16];
    }


    // 8方向ごとのpass方向ポイントを作成
    // キャラがいるポジションで加減する
    private void AIPassMakeDirPtsTbl() {
        // Adds, rather than assigns, per-direction weights to AIPassDirPointAr from the player's
        // grid cell and team, so the result builds on what the array already holds. Index k is the
        // 8-way sector at k × 45 degrees: 0 is +z, 2 is +x, 4 is -z and 6 is -x. +3 marks a
        // favoured direction and -1 a discouraged one, and grid values outside 0..4 add nothing.
        if(AIPassCkedGridX!=gridPos.x ||
           AIPassCkedGridX!=gridPos.z) {
            switch(gridPos.z) {
                case 0:
                    switch(gridPos.x) {
                    case 0:
                        // For example, team 0 in cell (0,0) adds +3 toward +x, +1 to both
                        // neighbours and -1 elsewhere. Team 1 gets the same pattern around -x.
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ?  1f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?  3f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?  1f : -1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? -1f :  1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? -1f :  3f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? -1f :  1f;
                    break;
                    case 1:
                    case 2:
                    case 3:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ?  1f :  1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?  3f :  3f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?  1f :  1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?  1f :  1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?  3f :  3f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ?  1f :  1f;
                    break;
                    case 4:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? -1f :  1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? -1f :  3f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? -1f :  1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?  1f : -1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?  3f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ?  1f : -1f;
                    break;
                    }
                break;
                case 1:
                    switch(gridPos.x) {
                    case 0:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 1f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? 1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : 1f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? -1f : 1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? -1f : -1f;
                    break;
                    case 1:
                    case 2:
                    case 3:
                        // In the middle of row 1, team 0 adds +3 to forward sectors 7, 0 and 1 and
                        // +2 to both sides. Team 1 adds +3 to sectors 3, 4 and 5 instead.
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? 2 : 2;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? 2 : 2;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    case 4:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 1f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? -1f : 1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : 1f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? 1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    }
                break;
                case 2:
                    switch(gridPos.x) {
                    case 0:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? -1f : -1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? -1f : 3f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? -1f : -1f;
                    break;
                    case 1:
                    case 2:
                    case 3:
                        // In the middle of row 2 nearly every direction gets +3. The exceptions
                        // are sector 4 for team 0 and sector 0 for team 1, which get only +1.
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : 1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : 3f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ? 3f : 3f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ? 3f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ? 1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ? 3f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? 3f : 3f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : 3f;
                    break;
                    case 4:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    }
                break;
                case 3:
                    switch(gridPos.x) {
                    case 0:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ?-1f : -1f;
                    break;
                    case 1:
                    case 2:
                    case 3:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    case 4:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    }
                break;
				case 4:
                    switch(gridPos.x) {
                    case 0:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ?-1f : -1f;
                    break;
                    case 1:
                    case 2:
                    case 3:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    case 4:
                        AIPassDirPointAr[ 0] += PlayerTm==0 ? 3f : -1f;
                        AIPassDirPointAr[ 1] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 2] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 3] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 4] += PlayerTm==0 ?-1f : 3f;
                        AIPassDirPointAr[ 5] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 6] += PlayerTm==0 ?-1f : -1f;
                        AIPassDirPointAr[ 7] += PlayerTm==0 ? 3f : -1f;
                    break;
                    }
                break;
            }
        }
    }


    //==============================================================================
    //==============================================================================
    public void SetBaseBallKickId(KICKID kickS ,KICKID kickL) {
        // Short and long kick ids; PlBaseBallKickON chooses between them by flick length.
        mBaseBallKickS = kickS;
        mBaseBallKickL = kickL;
    }
    /// <summary>
    /// Ph0_BaseBallBatter invokes this on the frame a batting kick is accepted, and skips it when
    /// it is null.
    /// </summary>
    public void SetBaseBallKickCallback(System.Action callback) {
        mBaseBallKickCallback = callback;
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 野球ゲーム打撃のキック処理
    /// </summary>
    private bool PlBaseBallKickCheck() {
        // Turns a flick into a batting kick; the flick must be enabled and active, and must not
        // start over UI. The screen vector runs from the touch point to the home base's screen
        // position. GetRayFlkVector turns it into an XZ direction, and a non-zero FlkDstLv selects
        // the long kick.
        bool rc = false;
        PuniStatusData stData = PlMgrScr.GetPuniStatus();
        if(!PlMgrScr.IsFlkKickDisable() && 
           stData.IsFlkOn &&
           !PlMgrScr.CheckUIRaycast(stData.FlkTchPos, 0)
        ) {
            Vector3 dirXZNml;
            Vector3 vStart = Camera.main.WorldToScreenPoint(mHomebasePosition);
            Vector2 vec = new Vector2(vStart.x - stData.FlkTchPos.x, vStart.y - stData.FlkTchPos.y);
            if(GetRayFlkVector(stData,out dirXZNml,vec)) {
                bool isLong = stData.FlkDstLv==0 ? false : true;
                rc = PlBaseBallKickON(dirXZNml, isLong);
            }
        }
        
        return rc;
    }
	/// <summary>
	/// キックパラメータの設定ＯＮ 野球ゲームバージョン
	/// </summary>
    private bool PlBaseBallKickON(Vector3 dirXZNml, bool contrast0) {
        // Clears the shoot replay number and picks the kick id first. The kick is accepted only if
        // the direction is within 65 degrees either side of world forward. A wider angle returns
        // false with tKickId already changed.
        bool rc = false;

        SetShootReplayNo(-1);

		tKickId = !contrast0 ? mBaseBallKickS : mBaseBallKickL;

		if(LimDirXzNmlCheck(Vector3.forward,-65f,65f,dirXZNml)) {
			KickParamSet(dirXZNml,-1,contrast0,false,false,true,PlMovePhase.PLM_INVALID, true);
			rc = true;
		}

        return rc;
    } // PlBaseBallKickON()
    //------------------------------------------------------------------------------

    private void Ph0_BaseBallBatter () {
        // Phase 0 waits for a flick each frame while in game and shows the idle pose otherwise. A
        // kick fires the callback and moves to phase 1. Phase 1 runs DushKickPhaseSub until it
        // reports completion, then switches to the wait phase.
        switch(mPhase1) {
        case 0:
            // KickOutFlag is set on every frame of phase 0, whether or not the player is in game.
            KickOutFlag = true;
            if(PlInGame){
                if(PlBaseBallKickCheck()) {
                    if(mBaseBallKickCallback != null){ 
                        mBaseBallKickCallback();
                    }
                    mPhase1++;
                }
            }else{
                SetAnimNo(ChrAnimNo.PlIdle, 1f);
            }
            break;
        
        case 1:
            if(DushKickPhaseSub()) {
                PlSetPhase(PlMovePhase.PLM_WAIT, 0, 0);
            }
            break;
        }
    }
	/// <summary>
	/// Applies the captain skill for player number 0 only, and only when its non-zero captainSkill
	/// exists in LeaderSkills and passes skillOnCheck. Success sets captainSkillInvocation, so
	/// later calls return at once, and then calls teamParamSetsub. A failed check leaves the flag
	/// clear, so a later call tries again.
	/// </summary>
	public void CaptainSkillCheck() {
		if(captainSkillInvocation) return ;
		if(PlayerNo != 0) return ;
		
		if(Param.captainSkill == 0) return ;
		plSkillNo = Param.captainSkill;
		if(plSkillNo == 0) return ;
		var sk = GameMgrScr.LeaderSkills.GetValueOrNull(plSkillNo);
		if(sk == null) return ;
		
		if(this.skillOnCheck(sk)) {
			captainSkillInvocation = true;
			teamParamSetsub();
		}
	}
}
