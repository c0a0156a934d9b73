/*
 * Places players for each set-piece restart: kickoff, goal kick, corner kick, throw-in, free kick
 * and penalty kick. Each MtcSetplayPlPos_* method picks a kicker, stores it in MtcKickerPlNo and
 * passes it to PlMgrScr.SetBallKeepPlayerInit. It then moves other players clear of the ball and
 * places the kicker last, so the clearing step cannot displace it. The kicker comes from a
 * per-team designation, a configured designation, or a search by category priority and distance,
 * or by ability score. All methods share the GmPlayerGos/GmPlayerScrs grids indexed [team, slot],
 * plus StartBallTeam and StartBallPos. Helpers clamp positions to the pitch, split players stacked
 * on the offside line, and reassign configured kickers after a send-off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soccer;
using Soccer.Common;

public partial class GameManagerScript : Singleton<GameManagerScript>
{
	//=========================================================================
	//	プレイヤー配置 キックオフ
	//		① ５ｍ以内のプレイヤーを押しのける
	//		② 自分のキッカー、受け手の配置
	//=========================================================================
	private void MtcSetplayPlPos_Kickoff()
	{
		int kickPlNo;		/* キッカー */
		int recvPlNo;		/* 受け手 */

		/* キッカー選定 */
		kickPlNo = MtcGetKickOffPlayerNo();
		/* 受け手選定 */
		recvPlNo = MtcGetKickOffRecipPlNo( kickPlNo );

		/* キッカー登録 */
		MtcKickerPlNo = kickPlNo;
		/* ボールキーププレイヤー情報の初期化 */
		PlMgrScr.SetBallKeepPlayerInit(StartBallTeam, MtcKickerPlNo);
		/* キックオフ、テロップ用のディスプレイ、Ｘ軸側（袖）に飛び出させる */
		float XDistEx = 1.4f;		/* テロップ用のディスプレイをらめている見えない壁(右手)の飛び出し幅 */
		// Separate push-out widths for the +X and -X sides. Each grows by 1.4 every time a moved
		// player lands too close to someone, so successive crowded players are spread further out:
		// 1.4, then 2.8, then 4.2.
		float XRDistEx = 1.4f;		/* テロップ用のディスプレイをらめている見えない壁(左手)の飛び出し幅 */

		/* 全員ループ -> ５ｍ以内の場合は強制移動 */
		for(int Team = 0; Team < GAME_TEAM_NUM; Team++)
		{
			// Both teams are scanned, the kicker and receiver included; their positions are
			// overwritten after the loop.
			for(int PlayerNo = 0; PlayerNo < GAME_TEAM_PLAYER_NUM; PlayerNo++)
			{
				if(GmPlayerGos[Team, PlayerNo] == null) continue;

				/* 位置取得 */
				Vector3 ChangePos = GmPlayerGos[Team, PlayerNo].transform.position;
				Vector3 TmpPos = ChangePos;

				/* センターサークルとの距離チェック */
				TmpPos.y = 0f;
				// With y zeroed this is the horizontal distance from the world origin, which the
				// kickoff treats as the centre spot; only players inside radius 12.2 are moved.
				float vlength = TmpPos.magnitude;
				if(vlength < 12.2f)
				{	/* ５ｍ以内 */
					// Players in the band |z| < 6 around the halfway line are handled specially,
					// because projecting them radially would leave them near the line.
					if(Mathf.Abs(ChangePos.z) < 3.0f + 3.0f) {
						// A player almost on the centre line in X is sent straight back to z = -11
						// (team 0) or z = 11 (team 1) on the X axis.
						if(Mathf.Abs(ChangePos.x) < 1.0f)
						{	/* 手前と相手のフォーメーションによっては処理負荷が高い場合がある */
							if(Team == 0) {
								ChangePos.x = 0.0f;
								ChangePos.z = -11.0f;
							} else {
								ChangePos.x = 0.0f;
								ChangePos.z = 11.0f;
							}
						}
						else
						{
							/* Ｘ軸正負に飛ばすか */
							if(ChangePos.x > 0.0f)
							{	/* テロップ用のディスプレイをらめている見えない壁を超えない位置までＸ座標を移動 */
								// Otherwise the player goes to x = ±11 on its own side of the
								// point it started from, half a unit into its own half in Z.
								ChangePos.x = 11.0f;
								/* Ｚ座標移動 */
								if(Team == 0) {
									ChangePos.z = -0.5f;
								} else {
									ChangePos.z = 0.5f;
								}
							}
							else
							{
								ChangePos.x = -11.0f;
								if(Team == 0) {
									ChangePos.z = -0.5f;
								} else {
									ChangePos.z = 0.5f;
								}
							}
						}
					} else {

						// Outside the band, the player is pushed radially onto the 12.2 circle.
						// For example, (3,0,8) has length about 8.54, so it becomes about
						// (4.28,0,11.43).
						TmpPos.Normalize();
						ChangePos = TmpPos * 12.2f;

					}

					/* プレイヤー座標補正チェック */
					if(MtcKickoffPosOverCk(ChangePos, kickPlNo, recvPlNo))
					{
						/* Ｘ+側か、Ｘ-側かで飛び出す方向が変わる */
						if(ChangePos.x > 0.0f)
						{	/* テロップ用のディスプレイが左手に飛び出す幅を加算して、飛び出し幅加算 */
							// The new position was within 0.5 of another player, so it is shifted
							// further outward in X and the width for that side grows. The shifted
							// position is not checked again.
							ChangePos.x += XDistEx;
							XDistEx += 1.4f;
						}
						else
						{
							ChangePos.x -= XRDistEx;
							XRDistEx += 1.4f;
						}
					}

					/* プレイヤーの移動 */
					GmPlayerGos[Team, PlayerNo].transform.position = ChangePos;
				}
			}
		}

		/* ボールを真ん中に */
		if(StartBallTeam == 0) {
			// The kicker and receiver of the starting team are placed at fixed field offsets, in
			// negative Z for team 0 and positive Z for team 1. The receiver's X sign is flipped
			// for team 0, and the kicker's X is the same for both teams.
			GmPlayerGos[StartBallTeam, kickPlNo].transform.position = new Vector3(FieldScr.ptcKICKOFF_KX, 0f, -FieldScr.ptcKICKOFF_KZ);
			GmPlayerGos[StartBallTeam, recvPlNo].transform.position = new Vector3(-FieldScr.ptcKICKOFF_RX, 0f, -FieldScr.ptcKICKOFF_RZ);
		} else {
			GmPlayerGos[StartBallTeam, kickPlNo].transform.position = new Vector3(FieldScr.ptcKICKOFF_KX, 0f, FieldScr.ptcKICKOFF_KZ);
			GmPlayerGos[StartBallTeam, recvPlNo].transform.position = new Vector3(FieldScr.ptcKICKOFF_RX, 0f, FieldScr.ptcKICKOFF_RZ);
		}

		/* チェック用のキックオフの受け手位置登録 */
		PlMgrScr.SetKickOffRecipPos( GmPlayerGos[StartBallTeam, recvPlNo].transform.position );
	}

	//=========================================================================
	//	プレイヤー配置 キックオフ ボールに触れる選手と受け手選手との座標チェック
	//		テロップ用のディスプレイを転がらせる見えない壁から飛び出ないようにするため。
	//		Ｚ位置は同じのため動かせない。なので、触れる選手がボールに当たらないようにしながら、
	//		ボールに触れないようにあら相手選手をキックオフ跳ね飛ばす。
	//		そうするとプレイヤーのＸ値が正0.5～0.968、負-0.5～-0.968に配置されてしまう。
	//	パラメータ：
	//		pos		:	選手座標
	//		kickPlNo:	キッカー選手インデックス番号
	//		recvPlNo:	受け手選手インデックス番号
	//
	//	戻り値　：true 0.5未満に選手がいる
	//=========================================================================
	private bool MtcKickoffPosOverCk(Vector3 pos, int kickPlNo, int recvPlNo)
	{
		// Reports whether pos lies within 0.5 of any other player. Empty slots and the starting
		// team's kicker and receiver are skipped, because those two are placed afterwards. The
		// player being moved still stands at its old position, so that position counts too.
		bool PosOverFlg = false;
		/* 値チェック */
		for(int Team = 0; Team < GAME_TEAM_NUM; Team++)
		{
			for(int PlayerNo = 0; PlayerNo < GAME_TEAM_PLAYER_NUM; PlayerNo++)
			{
				/* トリガーゲームオブジェクト判断 */
				bool PerCheckFlg = false;
				if(GmPlayerGos[Team, PlayerNo] == null) {
					PerCheckFlg = true;
				} else {
					/* スペシャルＩＤ（テロップ用のディスプレイ）判断 */
					if(Team == StartBallTeam && (PlayerNo == kickPlNo || PlayerNo == recvPlNo)) {
						PerCheckFlg = true;
					}
				}
				if(!PerCheckFlg) {
					float wkDist = Mathf.Abs((pos - GmPlayerGos[Team, PlayerNo].transform.position).magnitude);
// Full 3D distance is used, so a height difference also counts.
if(wkDist  < 0.5f) {
						PosOverFlg = true;
					}
				}
				// Stops at the first overlap found, because only the yes/no result is needed.
				if(PosOverFlg) {
					break;
				}
			}
			if(PosOverFlg) {
				break;
			}
		}
		return PosOverFlg;
	}

	/* 概要：キックオフ プレイヤー配置 カテゴリ検索 */
	private int MtcGetKickOffPlayerNo()
	{
		// Attacking categories come first, then midfield, then wing-backs, then defenders. The
		// goalkeeper category is absent, so a keeper is chosen only if no listed category has a
		// player.
		PlayerScript.CATEGORY[] categoryPriority = 
		{
			PlayerScript.CATEGORY.CF,		/* 1.9つの内から決める	*/
			PlayerScript.CATEGORY.LW,		/* 2.9つの内から決める	*/
			PlayerScript.CATEGORY.RW,		/* 3.9つの内から決める	*/
			PlayerScript.CATEGORY.OMF,		/* 4.9つの内から決める	*/
			PlayerScript.CATEGORY.LMF,		/* 5.9つの内から決める	*/
			PlayerScript.CATEGORY.RMF,		/* 6.9つの内から決める	*/
			PlayerScript.CATEGORY.DMF,		/* 7.9つの内から決める	*/
			PlayerScript.CATEGORY.LWB,		/* 8.9つの内から決める	*/
			PlayerScript.CATEGORY.RWB,		/* 9.9つの内から決める	*/
			PlayerScript.CATEGORY.CB,		/* 10.20210719 追加 */
			PlayerScript.CATEGORY.LB,		/* 11.20210719 追加 */
			PlayerScript.CATEGORY.RB		/* 12.20210719 追加 */
		};
		// Returns -1 when no player of the starting team matches any listed category.
		return getShortDistanceCategoryPlayerNo(categoryPriority);
	}

	/* 概要：キックオフ 受け手プレイヤー設定 カテゴリ検索	*/
	private int MtcGetKickOffRecipPlNo(int kickPlNo)
	{
		PlayerScript.CATEGORY[] categoryPriority = 
		{
			PlayerScript.CATEGORY.CF,		/* 1.9つの内から決める	*/
			PlayerScript.CATEGORY.LW,		/* 2.9つの内から決める	*/
			PlayerScript.CATEGORY.RW,		/* 3.9つの内から決める	*/
			PlayerScript.CATEGORY.OMF,		/* 4.9つの内から決める	*/
			PlayerScript.CATEGORY.LMF,		/* 5.9つの内から決める	*/
			PlayerScript.CATEGORY.RMF,		/* 6.9つの内から決める	*/
			PlayerScript.CATEGORY.DMF,		/* 7.9つの内から決める	*/
			PlayerScript.CATEGORY.LWB,		/* 8.9つの内から決める	*/
			PlayerScript.CATEGORY.RWB,		/* 9.9つの内から決める	*/
			PlayerScript.CATEGORY.CB,		/* 10.20210719 追加 */
			PlayerScript.CATEGORY.LB,		/* 11.20210719 追加 */
			PlayerScript.CATEGORY.RB		/* 12.20210719 追加 */
		};
		// The receiver uses the same priority list with the chosen kicker excluded, so the two
		// always differ when a second candidate exists.
		var exclusionNoList = new List<int>();
		exclusionNoList.Add(kickPlNo);
		return getShortDistanceCategoryPlayerNo(categoryPriority, exclusionNoList);
	}

	/// <summary>
	/// Groups the starting team's players by category, skipping excluded numbers. It then walks
	/// categoryPriority and, in the first category that yields any player with a game object,
	/// returns the one nearest the origin in the XZ plane. The value from GetPlayerNo() is used
	/// directly as the GmPlayerGos slot index.
	/// </summary>
	private int getShortDistanceCategoryPlayerNo(PlayerScript.CATEGORY[] categoryPriority, List<int> exclusionNoList = null)
	{
		if(exclusionNoList == null) exclusionNoList = new List<int>();

		var categoryNoListDict = new Dictionary<PlayerScript.CATEGORY, List<int>>(); 

		/* 取得可能な選手No.をカテゴリ別に分類	*/
		for(int plNo = 0; plNo < GAME_TEAM_PLAYER_NUM; plNo++)
		{
			PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNo];
			if(plScr != null)
			{
				int playerNo = plScr.GetPlayerNo();
				// Exclusion compares GetPlayerNo() values, which the callers pass back in as slot
				// numbers.
				if(exclusionNoList.Contains(playerNo) == true) continue;
				PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
				if(categoryNoListDict.ContainsKey(plCate) == false)
				{	categoryNoListDict[plCate] = new List<int>();	}
				categoryNoListDict[plCate].Add( playerNo );			/* カテゴリ登録	*/
			}
		}

		int candidacyNo = -1;
		// A player farther than 10000 from the origin can never be chosen.
		float nearDist = 10000.0f;

		/* カテゴリ毎にループ */
		foreach(var category in categoryPriority)
		{
			if(categoryNoListDict.ContainsKey(category) == false) continue;

			/* カテゴリ内の選手を確認	*/
			foreach(var plNo in categoryNoListDict[category])
			{
				GameObject plGo = GmPlayerGos[StartBallTeam, plNo];
				if(plGo != null)
				{
					/* カテゴリで最も短い位置にいる選手	*/
					var pos = plGo.transform.position;
					float nowDist  = new Vector2(pos.x ,pos.z).magnitude;
					// The strict comparison keeps the earlier-listed player on equal distances.
					// For example, with no CF and LW players at distances 5 and 3, the one at 3 is
					// returned.
					if(nearDist > nowDist)
					{
						nearDist  = nowDist ;
						candidacyNo = plNo;
					}
				}
			}
			// Stops at the first category that produced a candidate. A nearer player in a later
			// category is ignored, which is why nearDist need not be reset between categories.
			if(candidacyNo != -1) break;
		}

		/* 見つからない場合は -1	*/
		return candidacyNo;
	}
	//=========================================================================
	//	プレイヤー配置 ゴールキック
	//		ゴールキーパーをキッカーとして配置
	//=========================================================================
	private void MtcSetplayPlPos_GoalKick()
	{
		/* ボールキーププレイヤー情報の初期化	*/
		MtcKickerPlNo = 0;
		// Slot 0 is used as the goal kick taker.
		PlMgrScr.SetBallKeepPlayerInit(StartBallTeam, MtcKickerPlNo);

		// X takes the sign of the ball's X, with 0 counting as the negative side. Z is on team 0's
		// negative half or team 1's positive half.
		float x = StartBallPos.x > 0 ? FieldScr.ptcGK_PL_X : -FieldScr.ptcGK_PL_X;
		float z = StartBallTeam == 0 ? -FieldScr.ptcGK_PL_Z : +FieldScr.ptcGK_PL_Z;
		var newPlPos = new Vector3( x, 0, z );
		// Only the kicker is moved; every other player keeps its position.
		GmPlayerGos[StartBallTeam, MtcKickerPlNo].transform.position = newPlPos;
	}
	//=========================================================================
	//	プレイヤー配置 コーナーキック
	//		① ５ｍ以内のプレイヤーを押しのける
	//		② 特別試合の場合は、FK能力を使用してキッカー選出、未指定の場合は、カテゴリ優先順で
	//		③ リスト優先順位を使用してキッカー以外に配置
	//=========================================================================
	private void MtcSetplayPlPos_CornerKick()
	{
		int kickPlNo;

		/* CK未指定チェック */
		kickPlNo = MtcCkKickPlNo[StartBallTeam];
		// A negative per-match designation means none is set, so the configured corner taker is
		// used.
		if(kickPlNo < 0) {
			kickPlNo = MtcCfgCkKickPlNo[StartBallTeam];
		}

		/* コーナーキック設定ゲームオブジェクトチェック */
		if( GmPlayerGos[StartBallTeam, kickPlNo] == null) {
			// A designated taker whose slot has no game object is dropped, which triggers the
			// ability search.
			kickPlNo = -1;		/* 一旦 -1 にする	*/
		}

		if(kickPlNo >= 0) {
			; /* プレイメーカが退場してまったことを想定 */
		} else {
			/* 過剰なFKで能力値最高選手をキッカーにする	*/
			int maxAbility = 0;
			for(int plNo = 0; plNo < GAME_TEAM_PLAYER_NUM; plNo++)
			{
				PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNo];
				if(plScr != null)
				{
					// The score is freeKickAbility scaled by 10000 and truncated, plus the slot
					// number. Ties therefore go to the higher slot: 0.75 in slot 3 gives 7503,
					// which beats slot 2's 7502. A player needs a positive score to be chosen;
					// otherwise kickPlNo stays -1.
					int nowAbility = (int)(plScr.Param.freeKickAbility * 10000f) + plNo;
					if(nowAbility > maxAbility)
					{
						kickPlNo = plNo;
						maxAbility = nowAbility;
					}
			 	}
			}
		}

		/* コーナーキックキッカー選定 */
		MtcKickerPlNo = kickPlNo;
		/* ボールキーププレイヤー情報の初期化 */
		PlMgrScr.SetBallKeepPlayerInit(StartBallTeam, MtcKickerPlNo);

		/* Ｘ軸正負でボールの位置が決まるためコーナーの良し悪しで移動距離が変更になる	*/
		float XDist = StartBallPos.x < 0.0f ? -FieldScr.ptcCK_PL_X : FieldScr.ptcCK_PL_X;
		// Each coordinate of the kicker spot takes the sign of the ball's coordinate, so the
		// kicker stands at whichever corner matches the ball's quadrant. A ball coordinate of
		// exactly 0 counts as positive.
		float ZDist = StartBallPos.z < 0.0f ? -FieldScr.ptcCK_PL_Z : FieldScr.ptcCK_PL_Z;
		Vector3 ReplacePos = new Vector3(XDist, 0, ZDist);
		/* 自分のチーム */
		MtcPlPosOutRange(0, 10.00f, ReplacePos);
		/* 対戦相手チーム */
		MtcPlPosOutRange(1, 10.00f, ReplacePos);

		// The kicker is placed after both teams are cleared from the 10-unit radius, so the
		// clearing cannot push it off the corner.
		GmPlayerGos[StartBallTeam, MtcKickerPlNo].transform.position = ReplacePos;
	}

	//===========================================================================
	// プレイヤー配置 スローイン
	//		① 5ｍ以内のプレイヤーを押しのける
	//		③ 手で投げられる選手のカテゴリ単位で近い選手を配置
	//	1.14再開方法解説:「配置には[手でスローインを投げられる技を持っている選手]が最優先になります 」
	//===========================================================================
	private void MtcSetplayPlPos_ThrowIn()
	{
		/* 対象チームの配置番号取得 */
		int plNo = -1;

		//----------------------------------------------------------------------
		// 優先位置が付いたものから探す
		// 		CH04：チェンジ側の指定スローインがキッカーの場合のチェック
		//		プレイヤ交代が発生したら、その指定を外す
		// 指定なしパターン
		//	 ー カテゴリ  & 距離優先
		//	 ーーー　ここから　ーーー
		//		1. DF４人で一番近い選手　LB、RB、LWB、RWB　LMF or RMF
		//		2. MFで一番近い選手 LMF or RMF
		//		3. FWでで一番近い選手 RWF or LWF
		//		4. GKが近いなら、GK
		//	ーーーー ここまで ーーーー
		//----------------------------------------------------------------------
		plNo = MtcSiKickPlNo[StartBallTeam];
		// A designated thrower whose slot has no script is ignored and the automatic choice runs.
		if( plNo >= 0 && GmPlayerScrs[StartBallTeam, plNo] == null) {
			plNo = -1;					/* 見つからなかった */
		}
		// The throw spot is the ball position with height forced to 0, and it is used for both the
		// distance checks and the final placement.
		Vector3 ThrowInPos = new Vector3(StartBallPos.x, 0, StartBallPos.z);
		/* ここから自動設定スタート */
		if(plNo < 0) {

			/* プレイ位置カテゴリ設定 */
			bool posSideFlg = false;							/* ボール位置の縦辺が ここまで */
			if(StartBallTeam == 0) {
				if(ThrowInPos.z > 0.0f) posSideFlg = true;		/* 魔のピッチ右辺	*/
			} else {
				if(ThrowInPos.z < 0.0f) posSideFlg = true;		/* 魔のピッチ左辺	*/
			}

			/* CH04：スローイン手候補者登録 */
			var tmpCandidacyPlayers = new Dictionary<int, PlayerScript>();
			// Candidates are players of the starting team holding any action skill whose type has
			// the 1024 bit set. The first matching skill adds the player and ends its skill loop,
			// so no slot is added twice.
			for(int plNum = 0; plNum < GAME_TEAM_PLAYER_NUM; plNum++)
			{
				/* 一つのチームの選手オブジェクトを見る	*/
				PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNum];
				if(plScr != null)
				{
					for(int i = 0; i < plScr.Param.actionSkillList.Count; i++)
					{
						int act_type = plScr.GetActionSkillType( plScr.Param.actionSkillList[i] );
						if( (act_type & 1024) != 0 )
						{
				 			PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
							tmpCandidacyPlayers.Add(plNum, plScr);
							break;
						}
					}
				}
			}

			/* 守備寄りのを登録 */
			if(StartBallTeam == 0) {
				// The category chain depends on both team and touchline. Team 0 on +X, or team 1
				// on -X, tries RB, RWB, RMF; the other two cases try LB, LWB, LMF. The first
				// category with a candidate wins.
				if(ThrowInPos.x > 0.0f) {	/* 魔のピッチ右辺 */ 

					plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RWB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RMF, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/

				} else {
					plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LWB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LMF, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/

				}
			} else {
				if(ThrowInPos.x > 0.0f) {
					plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LWB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.LMF, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
				} else {	/* 魔のピッチ左辺 */ 

					plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RWB, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/
					if(plNo < 0) plNo = ThrowInPlayerSetOnList(PlayerScript.CATEGORY.RMF, ThrowInPos, tmpCandidacyPlayers);		/* 一番前にいる	*/

				}
			}

			/* 候補者からGK以外を選ぶ */
			if(plNo < 0) {
				// Next comes any skilled candidate that is not a GK, in whatever order the
				// dictionary enumerates them.
				foreach(var plKeyVale in tmpCandidacyPlayers)
				{
					/* 一つのチームの選手オブジェクトを見る	*/
					PlayerScript plScr = plKeyVale.Value;
					PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
					if(plCate != PlayerScript.CATEGORY.GK) {
						plNo = plKeyVale.Key;
						break;
					}
				}
			}

			/* 班候補者持参をクリア */
			tmpCandidacyPlayers.Clear();

			/* カテゴリ攻撃寄りのを登録 */
			if(plNo < 0) {
				// Without a skilled candidate, the same category chain is searched across the
				// whole team.
				if(StartBallTeam == 0) {
					if(ThrowInPos.x > 0.0f) {	/* 魔のピッチ右辺 */ 

						plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RWB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RMF, ThrowInPos);		/* 一番前にいる	*/

					} else {
						plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LWB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LMF, ThrowInPos);		/* 一番前にいる	*/

					}
				} else {
					if(ThrowInPos.x > 0.0f) {
						plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LWB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.LMF, ThrowInPos);		/* 一番前にいる	*/
					} else {	/* 魔のピッチ左辺 */ 

						plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RWB, ThrowInPos);		/* 一番前にいる	*/
						if(plNo < 0) plNo = ThrowInPlayerSet(PlayerScript.CATEGORY.RMF, ThrowInPos);		/* 一番前にいる	*/

					}
				}
			}

			/* もどいないならオフェンス陣 */
			if(plNo < 0) {

				/* 最も近い選手を抽出 */
				float fNearDist = 1000f;
				// The last fallback is the non-GK nearest the throw spot by 3D distance. If only a
				// GK remains, plNo stays -1.
				for(int plNum = 0; plNum < GAME_TEAM_PLAYER_NUM; plNum++)
				{
					/* 一つのチームの選手オブジェクトを見る	*/
					PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNum];
					if(plScr != null)
					{
			 			PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
						if(plCate != PlayerScript.CATEGORY.GK) {
							float nowNear = (ThrowInPos - plScr.transform.position).magnitude;
							if(fNearDist > nowNear) {
								fNearDist = nowNear;
								plNo = plNum;
							}
						}
					}
				}
			}
		}


		/* スローイン選定 */
		MtcKickerPlNo = plNo;

		/* スローイン未指定なら	*/
		if(MtcSiKickPlNo[StartBallTeam] < 0) {
			// An automatically chosen thrower is stored as this team's designation, so later
			// throw-ins reuse that player while its slot still holds a script.
			MtcSiKickPlNo[StartBallTeam] = MtcKickerPlNo;
		}

		/* ボールキーププレイヤー情報の初期化 */
		PlMgrScr.SetBallKeepPlayerInit(StartBallTeam, MtcKickerPlNo);

		/* 全員ループ -> ５ｍ以内の場合は強制移動 */
		/* 自分のチーム */
		MtcPlPosOutRange(0, 6.12f, ThrowInPos);

		/* 対戦相手チーム */
		MtcPlPosOutRange(1, 6.12f, ThrowInPos);

		/* ボールの近くに配置 */
		GmPlayerGos[StartBallTeam, MtcKickerPlNo].transform.position = ThrowInPos;
	}

	/*-------------------------------------------------------------------------*/
	/* 概要：配置に最も近い選手を指定カテゴリ単位で探す */
	/* 引数：																	*/
	/*		O PosCategory	: プレイヤーカテゴリ									*/
	/*		O Pos			: 配置位置												*/
	/* 戻り値:																	*/
	/*		候補選手のインデックス番号											*/
	/*-------------------------------------------------------------------------*/
	/* 概要：プレイヤー配置 スローイン スローイン選手設定 カテゴリ検索 */
	private int ThrowInPlayerSet(PlayerScript.CATEGORY posCategory, Vector3 tiPos)
	{
		// Returns the slot of the starting team's player in posCategory nearest to tiPos by 3D
		// distance, or -1 if none. The strict comparison keeps the lower slot on ties.
		int candidacyNo = -1;
		// Players 1000 or more away are never chosen.
		float nearDist = 1000.0f;
		for(int plNum = 0; plNum < GAME_TEAM_PLAYER_NUM; plNum++)
		{
			/* 一つのチームの選手オブジェクトを見る	*/
			PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNum];
			if(plScr != null)
			{
	 			PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
				if(plCate == posCategory) {
					float fNowDist = (tiPos - plScr.transform.position).magnitude;
					if(nearDist > fNowDist) {
						nearDist = fNowDist;
						candidacyNo = plNum;
					}
				}
			}
		}
		return candidacyNo;
	}

	/*-------------------------------------------------------------------------*/
	/* 概要：配置に最も近い選手を指定カテゴリ単位で探す */
	/* 引数：																	*/
	/*		O PosCategory	: プレイヤーカテゴリ									*/
	/*		O Pos			: 配置位置												*/
	/* 戻り値:																	*/
	/*		候補選手のインデックス番号											*/
	/*-------------------------------------------------------------------------*/
	/* 概要：プレイヤー配置 スローイン スローイン選手設定 カテゴリ検索 */
	private int ThrowInPlayerSetOnList(PlayerScript.CATEGORY posCategory,
								Vector3 tiPos, Dictionary<int, PlayerScript> tmpCandidacy)
	{
		// Same nearest-in-category search, restricted to the candidate dictionary. It returns the
		// dictionary key, which is the player's slot.
		int candidacyNo = -1;
		float nearDist = 1000.0f;
		foreach(var plKeyVale in tmpCandidacy)
		{
			/* 一つのチームの選手オブジェクトを見る */
			PlayerScript plScr = plKeyVale.Value;
			if(plScr != null)
			{
	 			PlayerScript.CATEGORY plCate = plScr.GetPlayerCT();
				if(plCate == posCategory) {
					float fNowDist = (tiPos - plScr.transform.position).magnitude;
					if(nearDist > fNowDist) {
						nearDist = fNowDist;
						candidacyNo = plKeyVale.Key;
					}
				}
			}
		}
		return candidacyNo;
	}

	//===========================================================================
	//	プレイヤー配置 フリーキック
	//		① 5ｍ以内のプレイヤーを押しのける
	//		② 特別試合の場合は、FK能力を使用してキッカー選択
	//		③ 距離で近い相手側のGK以外の後ろ２番目の選手
	//===========================================================================
	private void MtcSetplayPlPos_FreeKick()
	{
		// A per-match designation skips all automatic selection below.
		int kickPlNo = MtcFkKickPlNo[StartBallTeam];
		if(kickPlNo < 0) {					/* CH04 */

			// idProc 1 means the configured kicker exists and may be overridden by ball position;
			// 2 means the ability search chose the kicker.
			int idProc = 1;						/* 固定設定で決めるチェック中 */
			kickPlNo = MtcCfgFkKickPlNo[StartBallTeam];	/* プレイメーカ 指定Ｆキック いるなら */
			// When the configured slot is empty, the kicker is picked by the same freeKickAbility
			// score used for corners.
			if(GmPlayerGos[StartBallTeam, kickPlNo] == null) {	/* プレイメーカ 指定Ｆキック いないから個定 */
				kickPlNo = -1;					/* 初期化 */
				idProc = 2;

				/* FKで控えていれば能力値最も良い選手をキッカーにする	*/
				int maxAbility = 0;			/* FK能力最高値	*/
				for(int plNo = 0; plNo < GAME_TEAM_PLAYER_NUM; plNo++)
				{
					PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNo];
					if(plScr != null)
					{
						int nowAbility = (int)(plScr.Param.freeKickAbility * 10000f) + plNo;
						if(nowAbility > maxAbility)
						{
							kickPlNo = plNo;
							maxAbility = nowAbility;
						}
			 		}
				}
			}
			// The configured kicker is kept only when the ball is in the opponents' half outside
			// the goal area. In the goal area slot 0 takes it, and in the kicking team's own half
			// the nearest of slots 1 to 5 takes it.
			if(idProc == 1) {
						/* 単独フリーキックプレイヤー指示なし */
				if(!FieldScr.IsGoalArea(StartBallTeam, startBallPos)) {
								/* 自陣ならGK以外で最も近い選手	*/
					if(StartBallTeam == 0) {
						if(startBallPos.z < 0.0f) {
							/* GK以外の一番後ろを抽出 */
							float fNearDist = 1000f;		/* FK単独を1000に割り当てる	*/
							// Only slots 1 through 5 are considered, and the nearest to the ball
							// by 3D distance wins.
							for(int plNum = 1; plNum < 6; plNum++)
							{
								GameObject plGo = GmPlayerGos[StartBallTeam, plNum];
								if(plGo != null)
								{
									float nowNear = (startBallPos - plGo.transform.position).magnitude;
									if(fNearDist > nowNear) {
		  								fNearDist = nowNear;
										kickPlNo = plNum;
									}
								}
							}
						}
					} else {
						if(startBallPos.z > 0.0f) {
							/* GK以外の一番後ろを抽出 */
							float fNearDist = 1000f;		/* FK単独を1000に割り当てる	*/
							for(int plNum = 1; plNum < 6; plNum++)
							{
								GameObject plGo = GmPlayerGos[StartBallTeam, plNum];
								if(plGo != null)
								{
									float nowNear = (startBallPos - plGo.transform.position).magnitude;
									if(fNearDist > nowNear) {
		  								fNearDist = nowNear;
										kickPlNo = plNum;
									}
								}
							}
						}
					}
				} else {
								/* ゴールエリア内ならGK	*/
							kickPlNo = 0;
				}
			}
		}

		/* フリーキック選定 */
		MtcKickerPlNo = kickPlNo;

		/* フリーキック配置設定 */
		MtcFreeKickPlPosSet();

		/* プレイヤーからFK方向へベクトル取得 */
		MtcPlPosDismissFkVec();

		/* FK時のボール位置設定 */
		BallScr.SetNoFitBallPos( StartBallPos );

		/*****	キッカープレイヤー位置設定 *****/
		MtcFkKickerPosSet( MtcKickerPlNo );

		// Once the kicker is placed, others crowding it are moved; the following comments explain
		// how.
		GameObject KickerGO = GmPlayerGos[StartBallTeam, MtcKickerPlNo];
		PlayerScript KickerScr = GmPlayerScrs[StartBallTeam, MtcKickerPlNo];
		if(KickerGO != null && KickerScr != null) {
			Vector3 kickerPos = KickerGO.transform.position;		/* フリーキックキッカーの位置	*/
			for(int Team = 0; Team < GAME_TEAM_NUM; Team ++) {
        		for(int PlayerNo = 0; PlayerNo < GAME_TEAM_PLAYER_NUM; PlayerNo ++) {
					// A slot is handled only when both its game object and script exist.
					if(GmPlayerGos[Team, PlayerNo] != null && GmPlayerScrs[Team, PlayerNo] != null) {
						if(StartBallTeam == Team && MtcKickerPlNo == PlayerNo) continue;
						// Players flagged wallPosition are left where they are. Everyone else
						// inside the square of half-size 1.5 around the kicker
						// is shifted 5 units towards the pitch centre in X.
						if(!GmPlayerScrs[Team, PlayerNo].wallPosition)
						{
							Vector3 PlayerPos = GmPlayerGos[Team, PlayerNo].transform.position;		/* フリーキックキッカー以外の位置	*/
							float targetZ = kickerPos.z + 1.5f;
							float targetZ2 = kickerPos.z - 1.5f;							/* テロップで邪魔くさい本に当たっているので  */
							float targetX = kickerPos.x + 1.5f;
							float targetX2 = kickerPos.x - 1.5f;							/* テロップで邪魔くさい本に当たっているので  */
							// The bounds are strict, so a player exactly 1.5 from the kicker on
							// either axis is not moved. Example: with the kicker at x = -20, z =
							// 10, a player at (-19,0,10.5) moves to x = -14, then is clamped to
							// the pitch.
							if( targetZ > PlayerPos.z && targetZ2 < PlayerPos.z && targetX > PlayerPos.x && targetX2 < PlayerPos.x) 
							{
								if(kickerPos.x < 0.0f) {		/* Ｘ-側 */
									PlayerPos.x += 5.0f;		/* 揉み合わせで当っているかもしれないで選手をＸ+側へ移動 */
								} else {
									PlayerPos.x -= 5.0f;		/* 揉み合わせで当っているかもしれないで選手をＸ-側へ移動 */
								}
								/* プレイヤーがピッチより外にいないかチェック */
								PlayerPos = GetPitchOverPosAdjust( PlayerPos );
								GmPlayerGos[Team, PlayerNo].transform.position = PlayerPos;
							}
						}
					}
        		}
    		}
			
		}
	}

	/* フリーキック時のFK方向に立っている場合は別のFK方向を探し選手を相手側へ移動させる	*/
	//　概要：　　プレイヤー配置　フリーキック　FK方向にいたら衝突防止するの引き剥がす
	public void SpecialFKFormAdjust()
	{
		// Runs only for a kicker with SpecialFKFlag set. It compares the hip bones under root
		// rather than the transform origins, so it follows the current pose.
		PlayerScript kickerScr = GmPlayerScrs[StartBallTeam, MtcKickerPlNo];
		if(!kickerScr.SpecialFKFlag) return;

		Vector3 kickerPos = kickerScr.transform.FindChild("root").transform.FindChild("hip").position;		/* フリーキックキッカーの位置	*/
		for(int Team = 0; Team < GAME_TEAM_NUM; Team ++) {
       		for(int PlayerNo = 0; PlayerNo < GAME_TEAM_PLAYER_NUM; PlayerNo ++) {
				if(GmPlayerGos[Team, PlayerNo] != null && GmPlayerScrs[Team, PlayerNo] != null) {

					if(StartBallTeam == Team && MtcKickerPlNo == PlayerNo) continue;
					if(!GmPlayerScrs[Team, PlayerNo].wallPosition)
					{
						Vector3 PlayerPos = GmPlayerGos[Team, PlayerNo].transform.position;		/* フリーキックキッカー以外の位置	*/
						Vector3 plHipPos = GmPlayerGos[Team, PlayerNo].transform.FindChild("root").transform.FindChild("hip").position;		/* フリーキックキッカー以外の位置	*/
						float targetZ = kickerPos.z + 1.5f;
						float targetZ2 = kickerPos.z - 1.5f;							/* テロップで邪魔くさい本に当たっているので  */
						float targetX = kickerPos.x + 1.5f;
						float targetX2 = kickerPos.x - 1.5f;							/* テロップで邪魔くさい本に当たっているので  */
						// Other players are tested by their hip position, but the move is applied
						// to their transform origin.
						if( targetZ > plHipPos.z && targetZ2 < plHipPos.z && targetX > plHipPos.x && targetX2 < plHipPos.x) 
						{
							// The push direction comes from which side of the kicker's origin its
							// hip is on: a hip to the +X side pushes others toward +X.
							if(kickerScr.transform.position.x < kickerPos.x) {		/* Ｘ-側 */
								PlayerPos.x += 5.0f;		/* 揉み合わせで当っているかもしれないで選手をＸ+側へ移動 */
							} else {
								PlayerPos.x -= 5.0f;		/* 揉み合わせで当っているかもしれないで選手をＸ-側へ移動 */
							}
							/* プレイヤーがピッチより外にいないかチェック */
							PlayerPos = GetPitchOverPosAdjust( PlayerPos );
							GmPlayerGos[Team, PlayerNo].transform.position = PlayerPos;
						}
					}
				}
       		}
    	}
	}

	/* プレイヤー配置 線外チェック	*/
	public Vector3 GetPitchOverPosAdjust(Vector3 pos)
	{
		// Each bound is moved 1.5 inside the half-width or half-height.
		// Example: a half-width of 34 with the margin of 1.5 keeps X within -32.5 to 32.5.
		float pitchWidthHalfLeft  = -Singleton<FieldScript>.I.ptcWIDTH_H + 1.5f;
		// The clamp for each axis uses ±(half-size − 1.5) from the field's half-width and
		// half-height.
		float pitchWidthHalf = Singleton<FieldScript>.I.ptcWIDTH_H - 1.5f;
		float pitchHeightHalf = Singleton<FieldScript>.I.ptcHEIGHT_H - 1.5f;
		float pitchHeightLeftHalf = -Singleton<FieldScript>.I.ptcHEIGHT_H + 1.5f;

		/* プレイヤーがピッチより外にいないかチェック */
		float PosDist = 0.0f;
		if(pos.x < pitchWidthHalfLeft) {
			PosDist = (pitchWidthHalfLeft - pos.x);
			pos.x = pitchWidthHalfLeft;
		} else if(pos.x > pitchWidthHalf) {
			PosDist = (pos.x - pitchWidthHalf);
			pos.x = pitchWidthHalf;
		}
		// An X overshoot also pulls Z toward the halfway line by the same amount. With a bound of
		// 32.5, (35,0,20) becomes (32.5,0,17.5).
		if(PosDist > 0.0f) {
			if(pos.z > 0.0f) {
				pos.z -= PosDist;
			} else {
				pos.z += PosDist;
			}
		}
		// The Z check runs second and moves X toward the centre line by its overshoot, so the X
		// result is not clamped again.
		PosDist = 0.0f;
		if(pos.z > pitchHeightHalf) {
			PosDist = (pos.z - pitchHeightHalf);
			pos.z = pitchHeightHalf;
		} else if(pos.z < pitchHeightLeftHalf) {
			PosDist = (pitchHeightLeftHalf - pos.z);
			pos.z = pitchHeightLeftHalf;
		}
		if(PosDist > 0.0f) {
			if(pos.x > 0.0f) {
				pos.x -= PosDist;
			} else {
				pos.x += PosDist;
			}
		}

		return pos;
	}

	/* プレイヤー配置 オフサイドライン上の重なり調整	*/
	public void OffsideEqualPosAdjust()
	{
		Vector3[] plPos = new Vector3[GAME_TEAM_PLAYER_NUM];
		// The offside line is taken from the defending team, 1 - StartBallTeam, and compared
		// against the attacking team's players.
		float offsideLine = PlayerManagerScript.I.GetOffsideLineZ(1 - StartBallTeam);
		bool retryFlg;
		do
		{
			retryFlg = false;
			for(int plNo1 = 0; plNo1 < GAME_TEAM_PLAYER_NUM; plNo1 ++)
			{
				GameObject plGo1 = GmPlayerGos[StartBallTeam, plNo1];
				if(plGo1 == null) continue;

				// Exact float equality: only players standing exactly on the line are examined.
				if(plGo1.transform.position.z == offsideLine)
				{
					for(int plNo2 = plNo1 + 1; plNo2 < GAME_TEAM_PLAYER_NUM; plNo2 ++)
					{
						GameObject plGo2 = GmPlayerGos[StartBallTeam, plNo2];
						if(plGo2 == null) continue;

						// Two attackers at the identical position are moved 0.5 apart each way in
						// X, and their height is set to 0.
						if(plGo1.transform.position == plGo2.transform.position)
						{
							/* 重なったプレイヤーをずらす	*/
							plGo1.transform.position = new Vector3(plGo1.transform.position.x - 0.5f, 0f, plGo1.transform.position.z);
							plGo2.transform.position = new Vector3(plGo2.transform.position.x + 0.5f, 0f, plGo2.transform.position.z);
							// The scan restarts because a shifted player may now coincide with
							// another. It ends once a full pass finds no exact overlaps.
							retryFlg = true; /* 最初からやり直す */
							break;
						}
					}
				}
				if(retryFlg) break;
			}
		} while(retryFlg);
	}

	//　概要：　　プレイヤー配置　ペナルティーキック
	private void MtcSetplayPlPos_PenaltyKick()
	{
		// Selection mirrors the corner kick: per-match designation, then the configured kicker,
		// then the best penaltyKickAbility score, which includes the slot tiebreak.
		int kickPlNo = MtcPkKickPlNo[StartBallTeam];
		if(kickPlNo < 0) {
			kickPlNo = MtcCfgPkKickPlNo[StartBallTeam];	/* プレイメーカ 指定Ｐキック いるなら */
		}
		if(GmPlayerGos[StartBallTeam, kickPlNo] == null) {	/* 指定Ｐキック いないから個定 */
			kickPlNo = -1;									/* プレイメーカが退場しといるものから決める */
		}
		if(kickPlNo >= 0) {
			; /* プレイメーカが退場してまったことを想定 */
		} else {
			/* PKで控えていれば能力値最も良い選手をキッカーにする	*/
			int maxAbility = 0;			/* PK能力最高値	*/
			for(int plNo = 0; plNo < GAME_TEAM_PLAYER_NUM; plNo++)
			{
				PlayerScript plScr = GmPlayerScrs[StartBallTeam, plNo];
				if(plScr != null)
				{
					int nowAbility = (int)(plScr.Param.penaltyKickAbility * 10000f) + plNo;
					if(nowAbility > maxAbility)
					{
						kickPlNo = plNo;
						maxAbility = nowAbility;
					}
			 	}
			}
		}

		/* ペナルティーキック選定 */
		MtcKickerPlNo = kickPlNo;
		/* ペナルティーキック配置設定 */
		MtcPkPlPosSet();
		// The kicker is positioned after the table-driven formation, so the formation cannot
		// overwrite its spot.
		MtcPkKickerPosSet( MtcKickerPlNo );		 /* キッカープレイヤー位置設定 */
	}

	//　概要：プレイヤー配置　ペナルティーキック　プレイヤー設定処理
	private void MtcPkKickerPosSet(int plNo)
	{
		// An empty kicker slot leaves every position unchanged.
		if(GmPlayerGos[StartBallTeam, plNo] != null) {

			Vector3 PlayerPos;
			if(StartBallTeam == 0) {
				// The default spot is 0.6 off in X and 2.5 back in Z, mirrored by team. For team 0
				// with the ball at (0,0,40) this is (-0.6,0,37.5); the skill case gives
				// (-0.6,0,35.5).
				PlayerPos = new Vector3(StartBallPos.x-0.6f, 0, StartBallPos.z-2.5f);
			} else {
				PlayerPos = new Vector3(StartBallPos.x+0.6f, 0, StartBallPos.z+2.5f);
			}

			PlayerScript changeScr = GmPlayerScrs[startBallTeam, plNo];					/* チーム */
			// When actionSkillPKCheck2 passes, the kicker stands back an extra
			// 1.5 plus 3 instead of 2.5, on the side facing the kicking team's
			// own goal.
			if(changeScr.actionSkillPKCheck2(startBallTeam, plNo ,StartBallPos)) {
				if(StartBallTeam == 0) {
					PlayerPos = new Vector3(StartBallPos.x-0.6f, 0, StartBallPos.z - 1.5f - 3.0f);
				} else {
					PlayerPos = new Vector3(StartBallPos.x+0.6f, 0, StartBallPos.z + 1.5f + 3.0f);
				}
			}
			GmPlayerGos[StartBallTeam, plNo].transform.position = PlayerPos;
		}
	}
	//　概要：プレイヤー配置　フリーキック　プレイヤー設定処理
	private void MtcFkKickerPosSet(int plNo)
	{
		// The kind is reset on every call, so a boomerang kick from an earlier call does not carry
		// over.
		MtcFreeKickKind = MTC_FK_KIND.NORMAL_FK;
		if(GmPlayerGos[StartBallTeam, plNo] != null) {

			/* ベクトルを角度（度数法で）取得する */
			float RotYDig = Mathf.Atan2(MtcPkFkDirXZNml.x, MtcPkFkDirXZNml.z) * Mathf.Rad2Deg;
			if(RotYDig < 0.0f)
			{
				RotYDig += 360.0f;
				if(RotYDig >= 360.0f)
				{
					RotYDig = 0.0f;
				}
			}

			/* 静止位置 */
			Vector3 PlayerPos = new Vector3(-0.6f, 0, -1.5f);
			PlayerScript changeScr = GmPlayerScrs[startBallTeam, plNo];					/* チーム */
			// A result of 0 moves the kicker 8 units back, and 2 puts the kicker on the ball with
			// the boomerang kind. -1 and any other value keep the default offset.
			int retFKType = changeScr.actionSkillFKCheck2(startBallTeam, plNo ,StartBallPos);
			if(retFKType != -1) {
				if(retFKType == 0) {
					PlayerPos = new Vector3(-0.6f, 0, -8.0f);
				}
				if(retFKType == 2) {
					PlayerPos = new Vector3(0, 0, 0);
					MtcFreeKickKind = MTC_FK_KIND.BOOMERANG_FK;
				}
			}

			/* プレイヤーが顔を正面向いている状態に移動させたいのでY座標だけ回転させる */
			PlayerPos = Quaternion.Euler(0, RotYDig, 0) * PlayerPos;
			/* フリーキックボール座標を足す */
			PlayerPos += StartBallPos;

			GmPlayerGos[StartBallTeam, plNo].transform.position = PlayerPos;
		}
	}

	/* 退場になった時に次のキッカーを設定する	*/
	private void MtcKickerSentoffAutoChoice(int tmNo, int plNo)
	{
		/* CK指定キッカーが退場者なら次の退場しないキッカーを設定	*/
		int sentOffNear = -1;
		// For each of the CK, PK and FK configured kickers that equals the sent-off slot, the
		// highest-scoring other player with a script replaces it. Scores use the slot tiebreak as
		// at selection time; if no one scores above 0, the configuration is left unchanged.
		int maxAbility = 0;	/* 能力最高値	*/
		if(MtcCfgCkKickPlNo[tmNo] == plNo)
		{
			for(int plCnt = 0; plCnt < GAME_TEAM_PLAYER_NUM; plCnt++)
			{	/* 退場に指定された選手自身はじく	*/
				if(plCnt != plNo) {
					PlayerScript plScr = GmPlayerScrs[tmNo, plCnt];		/* チーム */
					if(plScr != null)
					{
						// The sent-off player is skipped by slot number, because its script may
						// still be in the grid.
						int nowAbility = (int)(plScr.Param.freeKickAbility * 10000f) + plCnt;
						if(nowAbility > maxAbility)
						{
							sentOffNear = plCnt;
							maxAbility = nowAbility;
						}
			 		}
				}
			}
		}
		if(sentOffNear >= 0) {
			MtcCfgCkKickPlNo[tmNo] = sentOffNear;
		}

		/* PK指定キッカーが退場者なら次の退場しないキッカーを設定	*/
		sentOffNear = -1;
		maxAbility = 0;	/* 能力最高値	*/
		if(MtcCfgPkKickPlNo[tmNo] == plNo)
		{
			for(int plCnt = 0; plCnt < GAME_TEAM_PLAYER_NUM; plCnt++)
			{	/* 退場に指定された選手自身はじく	*/
				if(plCnt != plNo) {
					PlayerScript plScr = GmPlayerScrs[tmNo, plCnt];		/* チーム */
					if(plScr != null)
					{
						// The PK replacement is ranked by penaltyKickAbility; the CK and FK
						// replacements use freeKickAbility.
						int nowAbility = (int)(plScr.Param.penaltyKickAbility * 10000f) + plCnt;
						if(nowAbility > maxAbility)
						{
							sentOffNear = plCnt;
							maxAbility = nowAbility;
						}
			 		}
				}
			}
		}
		if(sentOffNear >= 0) {
			MtcCfgPkKickPlNo[tmNo] = sentOffNear;
		}

		/* FK指定キッカーが退場者なら次の退場しないキッカーを設定	*/
		sentOffNear = -1;
		maxAbility = 0;	/* 能力最高値	*/
		if(MtcCfgFkKickPlNo[tmNo] == plNo)
		{
			for(int plCnt = 0; plCnt < GAME_TEAM_PLAYER_NUM; plCnt++)
			{	/* 退場に指定された選手自身はじく	*/
				if(plCnt != plNo) {
					PlayerScript plScr = GmPlayerScrs[tmNo, plCnt];		/* チーム */
					if(plScr != null)
					{
						int nowAbility = (int)(plScr.Param.freeKickAbility * 10000f) + plCnt;
						if(nowAbility > maxAbility)
						{
							sentOffNear = plCnt;
							maxAbility = nowAbility;
						}
			 		}
				}
			}
		}
		if(sentOffNear >= 0) {
			MtcCfgFkKickPlNo[tmNo] = sentOffNear;
		}
	}

	//　概要：プレイヤー配置　ペナルティーキック　プレイヤー設定処理
	private void MtcPkPlPosSet()
	{
		// ZAdj is +1 for team 0 and -1 for team 1, and it is passed to both formation placements.
		float ZAdj = 1.0f;
		if(StartBallTeam == 1) {
			ZAdj = -1.0f;
		}

		/* PKを蹴る側 プレイメーカの配置 */
		GameFForm SnAnnouce = GameFFormDatas.GetGameFFormData(0);
		// The kicking team is placed from form data 0 and the defending team from form data 10,
		// with the same ZAdj.
		MtcFoulPosSetByTbl( SnAnnouce, StartBallTeam, -1, ZAdj);

		/* PKを受ける側 プレイメーカの配置 */
		SnAnnouce = GameFFormDatas.GetGameFFormData(10);
		MtcFoulPosSetByTbl( SnAnnouce, 1-StartBallTeam, -1, ZAdj);
	}
}
